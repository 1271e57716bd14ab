using UnityEngine;

/// <summary>
/// Selects how a floating combat number is shown.
/// </summary>
public enum CombatTextType {
    Normal,
    Damage,
    Missed,
    Block,
    HPRegen,
    Critical,
    Reduce,
}

/// <summary>
/// Tells which combatant a combat text belongs to.
/// </summary>
public enum CombatTextSide {
    Hero,
    Monster,
}

/// <summary>
/// Read-only unit stats. AttackRating and Evasion are the inputs to the hit-chance formula.
/// </summary>
public interface IUnitData {
    int MinDamage { get; }
    int MaxDamage { get; }
    int AttackSpeed { get; }
    int AttackRating { get; }
    int Hp { get; }
    int Evasion { get; }
    int Defense { get; }
    int CriticalChance { get; }
    int DoubleTurnChance { get; }
    int DamageReflectPoint { get; }
    int DamageReflectPercent { get; }
    int DamageReducePoint { get; }
    int BlockChance { get; }
    int BlockEffectChance { get; }
    int LifeStealPercent { get; }
    int HpRecoveryPoint { get; }
    int HpRecoveryPercent { get; }
}
