/*
 * Holds a unit's stats in three groups: flat combat values, attribute bases and per-level
 * attribute growth. The Total properties combine base and growth at the current level, and each
 * combat property adds a bonus from those totals to its flat field. Nothing is cached, so every
 * read recomputes from the fields, and CopyDataFrom lets one instance take on another's stats.
 */
using UnityEngine;

/// <summary>
/// Unit stats. The fields are base values; the properties add the total attributes times the
/// HeroConst factors. Attributes grow per level above 1 (a monster has no growth).
/// </summary>
[System.Serializable]
public class UnitData : IUnitData
{
	public int id;
	public string unitName;
	/// <summary>
	/// Defaults to 1, where each (level - 1) growth term is zero and the totals equal the base
	/// attributes; below 1 the growth terms turn negative.
	/// </summary>
	public int level = 1;
	public Sprite icon;
	public Sprite sprite;

	public int hp;
	public int minDamage;
	public int maxDamage;
	public int attackRating;
	public int attackSpeed;
	public int evasion;
	public int defense;
	public int criticalChance;
	public int doubleturnChance;
	public int damageReflectPoint;
	public int damageReflectPercent;
	public int damageReducePoint;
	public int blockChance;
	public int blockEffectChance;
	public int lifeStealPercent;
	public int hpRecoveryPoint;
	public int hpRecoveryPercent;

	public int baseStrength;
	public int baseAgility;
	public int baseVitality;
	public int baseEndurance;

	/// <summary>
	/// Growth rates are floats, so totals can be fractional: base 10 with 1.5 per level gives 14.5
	/// at level 4.
	/// </summary>
	[SerializeField] protected float strengthPerLevel;
	[SerializeField] protected float agilityPerLevel;
	[SerializeField] protected float vitalityPerLevel;
	[SerializeField] protected float endurancePerLevel;

	public int Id { get { return id; } }
	public string Name { get { return unitName; } }

	public float TotalStrength { get { return baseStrength + strengthPerLevel * (level - 1); } }
	public float TotalAgility { get { return baseAgility + agilityPerLevel * (level - 1); } }
	public float TotalVitality { get { return baseVitality + vitalityPerLevel * (level - 1); } }
	public float TotalEndurance { get { return baseEndurance + endurancePerLevel * (level - 1); } }

	/// <summary>
	/// Each bonus is summed as a float and cast to int once, dropping the fraction: a bonus of 7.9
	/// over a minDamage of 3 reads as 10.
	/// </summary>
	public int MinDamage { get { return minDamage + (int)(TotalStrength * HeroConst.MinDamagePerStrength + TotalAgility * HeroConst.MinDamagePerAgility); } }
	/// <summary>
	/// Only strength raises the top of the damage range; MinDamage also takes agility.
	/// </summary>
	public int MaxDamage { get { return maxDamage + (int)(TotalStrength * HeroConst.MaxDamagePerStrength); } }
	public int AttackSpeed { get { return attackSpeed + (int)(TotalAgility * HeroConst.AttackSpeedPerAgility + TotalStrength * HeroConst.AttackSpeedPerStrength + TotalEndurance * HeroConst.AttackSpeedPerEndurance); } }
	public int AttackRating { get { return attackRating + (int)(TotalAgility * HeroConst.AttackRatingPerAgility + TotalStrength * HeroConst.AttackRatingPerStrength); } }
	/// <summary>
	/// Hp takes strength, vitality and endurance; agility gives no hit points.
	/// </summary>
	public int Hp { get { return hp + (int)(TotalStrength * HeroConst.HitPointPerStrength + TotalVitality * HeroConst.HitPointPerVitality + TotalEndurance * HeroConst.HitPointPerEndurance); } }
	public int Evasion { get { return evasion + (int)(TotalAgility * HeroConst.EvasionPerAgility + TotalEndurance * HeroConst.EvasionPerEndurance); } }
	public int Defense { get { return defense + (int)(TotalEndurance * HeroConst.DefensePerEndurance + TotalStrength * HeroConst.DefensePerStrength + TotalAgility * HeroConst.DefensePerAgility); } }
	public int CriticalChance { get { return criticalChance + (int)(TotalAgility * HeroConst.CriticalChancePerAgility + TotalStrength * HeroConst.CriticalChancePerStrength); } }
	/// <summary>
	/// HpRecoveryPoint grows with vitality only; HpRecoveryPercent below gets no attribute bonus.
	/// </summary>
	public int HpRecoveryPoint { get { return hpRecoveryPoint + (int)(TotalVitality * HeroConst.HitPointRecoveryPerVitality); } }
	/// <summary>
	/// From here on each property returns its field as stored, untouched by attributes or level.
	/// </summary>
	public int DoubleTurnChance { get { return doubleturnChance; } }
	public int DamageReflectPoint { get { return damageReflectPoint; } }
	public int DamageReflectPercent { get { return damageReflectPercent; } }
	public int DamageReducePoint { get { return damageReducePoint; } }
	public int BlockChance { get { return blockChance; } }
	public int BlockEffectChance { get { return blockEffectChance; } }
	public int LifeStealPercent { get { return lifeStealPercent; } }
	public int HpRecoveryPercent { get { return hpRecoveryPercent; } }

	/// <summary>
	/// Copies each field declared in UnitData, protected growth rates included, so the copy derives
	/// the same stats; the Sprite fields end up pointing at the same sprites, and fields a subclass
	/// such as MonsterData adds are left as they were.
	/// </summary>
	public void CopyDataFrom(UnitData unit)
	{
		id = unit.id;
		unitName = unit.unitName;
		level = unit.level;
		icon = unit.icon;
		sprite = unit.sprite;
		hp = unit.hp;
		minDamage = unit.minDamage;
		maxDamage = unit.maxDamage;
		attackRating = unit.attackRating;
		attackSpeed = unit.attackSpeed;
		evasion = unit.evasion;
		defense = unit.defense;
		criticalChance = unit.criticalChance;
		doubleturnChance = unit.doubleturnChance;
		damageReflectPoint = unit.damageReflectPoint;
		damageReflectPercent = unit.damageReflectPercent;
		damageReducePoint = unit.damageReducePoint;
		blockChance = unit.blockChance;
		blockEffectChance = unit.blockEffectChance;
		lifeStealPercent = unit.lifeStealPercent;
		hpRecoveryPoint = unit.hpRecoveryPoint;
		hpRecoveryPercent = unit.hpRecoveryPercent;
		baseStrength = unit.baseStrength;
		baseAgility = unit.baseAgility;
		baseVitality = unit.baseVitality;
		baseEndurance = unit.baseEndurance;
		strengthPerLevel = unit.strengthPerLevel;
		agilityPerLevel = unit.agilityPerLevel;
		vitalityPerLevel = unit.vitalityPerLevel;
		endurancePerLevel = unit.endurancePerLevel;
	}
}
