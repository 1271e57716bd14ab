/*
 * Hero stat record that extends UnitData with exp, gold and luck rates. The nested Builder fills a
 * new instance field by field, and HeroDatabase drives it from a comma-separated row. CopyDataFrom
 * copies another hero's UnitData fields and rates into this one. AddItemBonus then raises this
 * same instance by an inventory's item stats: attribute points, scaled percent bonuses, flat point
 * bonuses and special chances.
 */
using UnityEngine;

[System.Serializable]
public class HeroData : UnitData
{
	[SerializeField] protected int expRate;
	[SerializeField] protected int goldRate;
	[SerializeField] protected int luckRate;

	// attribute
	public int ExpRate { get { return expRate; } }
	public int GoldRate { get { return goldRate; } }
	public int LuckRate { get { return luckRate; } }

	/// <summary>
	/// UnitData's fields go through the base overload, then the three rates; a HeroData field not
	/// listed here is not copied.
	/// </summary>
	public void CopyDataFrom(HeroData hero)
	{
		base.CopyDataFrom(hero);
		this.expRate = hero.expRate;
		this.goldRate = hero.goldRate;
		this.luckRate = hero.luckRate;
	}

	/// <summary>
	/// Adds onto the current values, so a second call on the same object counts the equipment
	/// twice; copying a clean record first with CopyDataFrom keeps the source hero untouched.
	/// </summary>
	public void AddItemBonus(GameInventory inventory)
	{
		// Attribute points are added before the percent lines read MinDamage, Hp and the rest, so
		// if those properties depend on attributes they already include the item bonus.
		baseStrength += Mathf.FloorToInt(inventory.GetStat(ItemStat.ATTRIBUTE_STRENGTH));
		baseAgility += Mathf.FloorToInt(inventory.GetStat(ItemStat.ATTRIBUTE_AGILITY));
		baseVitality += Mathf.FloorToInt(inventory.GetStat(ItemStat.ATTRIBUTE_VITALITY));
		baseEndurance += Mathf.FloorToInt(inventory.GetStat(ItemStat.ATTRIBUTE_ENDURANCE));

		// Percent stats are in thousandths of the current property value and floored:
		// ENHANCED_DAMAGE_PERCENT 150 with MinDamage 40 adds 150 * 40 / 1000 = 6. All percent
		// terms run before any flat point is added, so flat points never enter the percent base.
		minDamage += Mathf.FloorToInt(inventory.GetStat(ItemStat.ENHANCED_DAMAGE_PERCENT) * MinDamage * 1f / 1000);
		maxDamage += Mathf.FloorToInt(inventory.GetStat(ItemStat.ENHANCED_DAMAGE_PERCENT) * MaxDamage * 1f / 1000);
		attackRating += Mathf.FloorToInt(inventory.GetStat(ItemStat.ATTACK_RATING_PERCENT) * AttackRating * 1f / 1000);
		hp += Mathf.FloorToInt(inventory.GetStat(ItemStat.HITPOINT_PERCENT) * Hp * 1f / 1000);
		evasion += Mathf.FloorToInt(inventory.GetStat(ItemStat.EVASION_PERCENT) * Evasion * 1f / 1000);
		defense += Mathf.FloorToInt(inventory.GetStat(ItemStat.DEFENSE_PERCENT) * Defense * 1f / 1000);
		criticalChance += Mathf.FloorToInt(inventory.GetStat(ItemStat.CRITICAL_RATE_PERCENT) * CriticalChance * 1f / 1000);
		attackSpeed += Mathf.FloorToInt(inventory.GetStat(ItemStat.ATTACK_SPEED_PERCENT) * AttackSpeed * 1f / 1000);
		maxDamage += inventory.GetStat(ItemStat.MAX_DAMAGE_POINT);
		minDamage += inventory.GetStat(ItemStat.MIN_DAMAGE_POINT);
		attackRating += inventory.GetStat(ItemStat.ATTACK_RATING_POINT);
		hp += inventory.GetStat(ItemStat.HITPOINT_POINT);
		evasion += inventory.GetStat(ItemStat.EVASION_POINT);
		defense += inventory.GetStat(ItemStat.DEFENSE_POINT);
		criticalChance += inventory.GetStat(ItemStat.CRITICAL_RATE_POINT);
		attackSpeed += inventory.GetStat(ItemStat.ATTACK_SPEED_POINT);

		// Special chances and effects are added exactly as the inventory reports them, with no
		// scaling.
		doubleturnChance += inventory.GetStat(ItemStat.DOUBLE_TURN_PERCENT);
		damageReducePoint += inventory.GetStat(ItemStat.REDUCE_DAMAGE_POINT);
		damageReflectPoint += inventory.GetStat(ItemStat.DAMAGE_REFLECT_POINT);
		damageReflectPercent += inventory.GetStat(ItemStat.DAMAGE_REFLECT_PERCENT);
		blockChance += inventory.GetStat(ItemStat.BLOCK_DAMAGE_CHANCE);
		blockEffectChance += inventory.GetStat(ItemStat.BLOCK_EFFECT_CHANCE);
		lifeStealPercent += inventory.GetStat(ItemStat.LIFE_STEAL);
		hpRecoveryPoint += inventory.GetStat(ItemStat.HP_RECOVERY_POINT);
		hpRecoveryPercent += inventory.GetStat(ItemStat.HP_RECOVERY_PERCENT);

		// The rates are overwritten, not added, so any rate set through the builder or
		// CopyDataFrom is replaced by the inventory's value.
		expRate = inventory.GetStat(ItemStat.BONUS_EXP_PERCENT);
		goldRate = inventory.GetStat(ItemStat.BONUS_GOLD_PERCENT);
		luckRate = inventory.GetStat(ItemStat.BONUS_MAGIC_FIND_PERCENT);
	}

	/// <summary>
	/// Build must run first because it creates the HeroData that every setter writes to; a setter
	/// called before it throws NullReferenceException. Calling Build again starts a new object.
	/// GetUnit returns the current object itself, so setters called later still change a hero
	/// already handed out.
	/// </summary>
	public class Builder
	{
		protected HeroData unit;

		public Builder Build()
		{
			unit = new HeroData();
			return this;
		}

		public Builder SetId(int id)
		{
			unit.id = id;
			return this;
		}

		public Builder SetMinDamage(int minDamage)
		{
			unit.minDamage = minDamage;
			return this;
		}

		public Builder SetMaxDamage(int maxDamage)
		{
			unit.maxDamage = maxDamage;
			return this;
		}

		public Builder SetAttackRating(int attackRating)
		{
			unit.attackRating = attackRating;
			return this;
		}

		public Builder SetHP(int hp)
		{
			unit.hp = hp;
			return this;
		}

		public Builder SetEvasion(int evasion)
		{
			unit.evasion = evasion;
			return this;
		}

		public Builder SetDefense(int defense)
		{
			unit.defense = defense;
			return this;
		}

		public Builder SetCriticalChance(int criticalChance)
		{
			unit.criticalChance = criticalChance;
			return this;
		}

		public Builder SetDoubleTurnChance(int doubleTurnChance)
		{
			unit.doubleturnChance = doubleTurnChance;
			return this;
		}

		public Builder SetDamageReflectPoint(int damageReflectPoint)
		{
			unit.damageReflectPoint = damageReflectPoint;
			return this;
		}

		public Builder SetDamageReflectPercent(int damageReflectPercent)
		{
			unit.damageReflectPercent = damageReflectPercent;
			return this;
		}

		public Builder SetBlockChance(int blockChance)
		{
			unit.blockChance = blockChance;
			return this;
		}

		public Builder SetBlockEffectChance(int blockEffectChance)
		{
			unit.blockEffectChance = blockEffectChance;
			return this;
		}

		public Builder SetLifeStealPercent(int lifeStealPercent)
		{
			unit.lifeStealPercent = lifeStealPercent;
			return this;
		}

		public Builder SetHPRecoveryPoint(int hpRecoveryPoint)
		{
			unit.hpRecoveryPoint = hpRecoveryPoint;
			return this;
		}

		public Builder SetHPRecoveryPercent(int hpRecoveryPercent)
		{
			unit.hpRecoveryPercent = hpRecoveryPercent;
			return this;
		}

		public Builder SetDamageReducePoint(int damageReducePoint)
		{
			unit.damageReducePoint = damageReducePoint;
			return this;
		}

		public Builder SetName(string name)
		{
			unit.unitName = name;
			return this;
		}

		public Builder SetGoldRate(int goldRate)
		{
			unit.goldRate = goldRate;
			return this;
		}

		public Builder SetExpRate(int expRate)
		{
			unit.expRate = expRate;
			return this;
		}

		public Builder SetLuckRate(int luckRate)
		{
			unit.luckRate = luckRate;
			return this;
		}

		public Builder SetAttackSpeed(int attackSpeed)
		{
			unit.attackSpeed = attackSpeed;
			return this;
		}

		public HeroData GetUnit()
		{
			return unit;
		}
	}
}
