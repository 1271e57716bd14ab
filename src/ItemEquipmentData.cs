/*
 * Equipment item whose properties are id/value pairs in a base list, one enchant entry and an
 * optional extra list. Each named stat property calls GetTotalProperties with an ItemStat id,
 * which adds the first matching base value and the first matching extra value; enchantP is not
 * part of that sum. isNull treats an item with no base properties as absent. The nested Builder
 * creates an instance with CreateItem and hands it out with Build.
 */
using UnityEngine;

[System.Serializable]
public class ItemEquipmentData : ItemData
{
    public ItemPropertyValue[] basePs;
    public ItemPropertyValue enchantP;
    public ItemPropertyValue[] extraPs;

    /// <summary>
    /// Static so it can take a null reference; a null or empty basePs also counts as null, and that
    /// guards the loops below, which read basePs without a null check.
    /// </summary>
    public static bool isNull(ItemEquipmentData data)
    {
        return data == null || data.basePs == null || data.basePs.Length == 0;
    }

    public bool hasExtraProperty()
    {
        return extraPs != null && extraPs.Length > 0;
    }

    public int extraOptionCount
    {
        get {
            if (extraPs == null)
                return 0;
            return extraPs.Length;
        }
    }

    /// <summary>
    /// Returns 0 when no base property matches, so a missing property and a stored 0 look the same;
    /// a null basePs throws NullReferenceException.
    /// </summary>
    public int GetBaseProperties(int id)
    {
        foreach (var ip in basePs)
        {
            if (ip.propertyId == id)
                return ip.value;
        }
        return 0;
    }

    /// <summary>
    /// Same lookup over extraPs, except that a null array yields 0.
    /// </summary>
    public int GetExtraProperties(int id)
    {
        if (extraPs == null)
            return 0;
        foreach (var ip in extraPs)
        {
            if (ip.propertyId == id)
                return ip.value;
        }
        return 0;
    }

    /// <summary>
    /// The breaks let each list give at most one value: base (5,10) with extras (5,3),(5,4) gives
    /// 10 + 3 = 13 for id 5.
    /// </summary>
    public int GetTotalProperties(int id)
    {
        int value = 0;
        foreach (var ip in basePs)
        {
            if (ip.propertyId == id)
            {
                value += ip.value;
                break;
            }
        }
        if (hasExtraProperty())
        {
            foreach (var ip in extraPs)
            {
                if (ip.propertyId == id)
                {
                    value += ip.value;
                    break;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Every read scans the arrays again; nothing is cached.
    /// </summary>
    public int MaxDamagePoint { get => GetTotalProperties(ItemStat.MAX_DAMAGE_POINT);}
    public int MinDamagePoint { get => GetTotalProperties(ItemStat.MIN_DAMAGE_POINT);}
    public int EnhancedDamagePercent { get => GetTotalProperties(ItemStat.ENHANCED_DAMAGE_PERCENT);}
    public int AttackRatingPoint { get => GetTotalProperties(ItemStat.ATTACK_RATING_POINT);}
    public int AttackRatingPercent { get => GetTotalProperties(ItemStat.ATTACK_RATING_PERCENT);}
    public int HitpointPoint { get => GetTotalProperties(ItemStat.HITPOINT_POINT);}
    public int HitpointPercent { get => GetTotalProperties(ItemStat.HITPOINT_PERCENT);}
    public int EvasionPoint { get => GetTotalProperties(ItemStat.EVASION_POINT);}
    public int EvasionPercent { get => GetTotalProperties(ItemStat.EVASION_PERCENT);}
    public int DefensePoint { get => GetTotalProperties(ItemStat.DEFENSE_POINT);}
    public int DefensePercent { get => GetTotalProperties(ItemStat.DEFENSE_PERCENT);}
    public int CriticalRatePoint { get => GetTotalProperties(ItemStat.CRITICAL_RATE_POINT);}
    public int CriticalRatePercent { get => GetTotalProperties(ItemStat.CRITICAL_RATE_PERCENT);}
    public int AttackSpeedPoint { get => GetTotalProperties(ItemStat.ATTACK_SPEED_POINT);}
    public int AttackSpeedPercent { get => GetTotalProperties(ItemStat.ATTACK_SPEED_PERCENT);}
    public int DoubleTurnPercent { get => GetTotalProperties(ItemStat.DOUBLE_TURN_PERCENT);}
    public int BonusExpPercent { get => GetTotalProperties(ItemStat.BONUS_EXP_PERCENT);}
    public int BonusMagicFindPercent { get => GetTotalProperties(ItemStat.BONUS_MAGIC_FIND_PERCENT);}
    public int BonusGoldPercent { get => GetTotalProperties(ItemStat.BONUS_GOLD_PERCENT);}
    public int ReduceDamagePoint { get => GetTotalProperties(ItemStat.REDUCE_DAMAGE_POINT);}
    public int DamageReflectPoint { get => GetTotalProperties(ItemStat.DAMAGE_REFLECT_POINT);}
    public int DamageReflectPercent { get => GetTotalProperties(ItemStat.DAMAGE_REFLECT_PERCENT);}
    public int BlockDamageChance { get => GetTotalProperties(ItemStat.BLOCK_DAMAGE_CHANCE);}
    public int BlockEffectChance { get => GetTotalProperties(ItemStat.BLOCK_EFFECT_CHANCE);}
    public int LifeSteal { get => GetTotalProperties(ItemStat.LIFE_STEAL);}
    public int HpRecoveryPoint { get => GetTotalProperties(ItemStat.HP_RECOVERY_POINT);}
    public int HpRecoveryPercent { get => GetTotalProperties(ItemStat.HP_RECOVERY_PERCENT);}

    /// <summary>
    /// Unlike HeroData.Builder, CreateItem makes the instance and Build only returns it, so setters
    /// called before CreateItem throw NullReferenceException. No setter covers enchantP or
    /// isLocked.
    /// </summary>
    public class Builder
    {
        private ItemEquipmentData item;

        public Builder SetTemplateId(int templateId) { item.templateId = templateId; return this; }
        public Builder SetItemLevel(int iLevel) { item.ilevel = iLevel; return this; }
        public Builder SetItemGrade(int iGrade) { item.iGrade = iGrade; return this; }
        public Builder SetBaseProperties(ItemPropertyValue[] properties) { item.basePs = properties; return this; }
        public Builder SetExtraProperties(ItemPropertyValue[] properties) { item.extraPs = properties; return this; }
        public Builder CreateItem() { item = new ItemEquipmentData(); return this; }
        public ItemEquipmentData Build() { return item; }

    }
}
