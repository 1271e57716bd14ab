/*
 * Defines combat text categories, the side a number belongs to, and a read-only set of unit combat
 * stats, plus a component that shows one coloured number and hides it after a fixed delay.
 */
using UnityEngine;

public enum CombatTextType {
    Normal,
    Damage,
    Missed,
    Block,
    HPRegen,
    Critical,
    Reduce,
}

public enum CombatTextSide {
    Hero,
    Monster,
}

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

/// <summary>
/// A floating combat number over one side; it shows for a short time, coloured by its type.
/// </summary>
public class CombatText : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance: seconds a number stays visible after the latest SetText.
    /// </summary>
    private static float showTime = 0.8f;

    [SerializeField]
    private UnityEngine.UI.Text text;

    public void SetText(string text, CombatTextType type = CombatTextType.Normal)
    {
        this.text.text = text;
        this.text.color = GetColor(type);
        // The object is activated before the coroutine starts because Unity cannot run a coroutine
        // on an inactive GameObject.
        this.gameObject.SetActive(true);
        // Stopping earlier coroutines cancels a pending hide, so a new number restarts the full
        // 0.8 s timer instead of vanishing early.
        StopAllCoroutines();
        StartCoroutine(Hide());
    }

    private System.Collections.IEnumerator Hide()
    {
        yield return Utils.Yielder.GetTimeYielder(showTime);
        this.gameObject.SetActive(false);
    }

    private static Color GetColor(CombatTextType type)
    {
        switch (type)
        {
            case CombatTextType.Damage:
                return Color.red;
            case CombatTextType.Critical:
                return Color.yellow;
            case CombatTextType.HPRegen:
                return Color.green;
            case CombatTextType.Missed:
            case CombatTextType.Block:
            case CombatTextType.Reduce:
                return Color.gray;
            default:
                return Color.white;
        }
    }
}
