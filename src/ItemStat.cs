/// <summary>
/// Item stat ids, as stored in ItemPropertyValue.propertyId. *_PERCENT stats are per mille.
/// </summary>
public class ItemStat
{
	/// <summary>
	/// Ids run from 1 to 31 with no gaps; ItemStatDatabase.GetStat finds the ItemStatInfo whose
	/// statId equals one of them and gives null for an id it lacks.
	/// </summary>
	public const int ATTRIBUTE_STRENGTH = 1;
	public const int ATTRIBUTE_AGILITY = 2;
	public const int ATTRIBUTE_VITALITY = 3;
	public const int ATTRIBUTE_ENDURANCE = 4;
	/// <summary>
	/// Minimum and maximum damage have separate ids, so each end of the damage range is its own
	/// stat.
	/// </summary>
	public const int MIN_DAMAGE_POINT = 5;
	public const int MAX_DAMAGE_POINT = 6;
	/// <summary>
	/// ENHANCED_DAMAGE_PERCENT has no point partner, while 8 to 19 pair up as point then percent.
	/// </summary>
	public const int ENHANCED_DAMAGE_PERCENT = 7;
	public const int ATTACK_RATING_POINT = 8;
	public const int ATTACK_RATING_PERCENT = 9;
	public const int HITPOINT_POINT = 10;
	public const int HITPOINT_PERCENT = 11;
	public const int EVASION_POINT = 12;
	public const int EVASION_PERCENT = 13;
	public const int DEFENSE_POINT = 14;
	public const int DEFENSE_PERCENT = 15;
	public const int CRITICAL_RATE_POINT = 16;
	public const int CRITICAL_RATE_PERCENT = 17;
	public const int ATTACK_SPEED_POINT = 18;
	public const int ATTACK_SPEED_PERCENT = 19;
	public const int DOUBLE_TURN_PERCENT = 20;
	public const int BONUS_EXP_PERCENT = 21;
	public const int BONUS_GOLD_PERCENT = 22;
	public const int BONUS_MAGIC_FIND_PERCENT = 23;
	public const int REDUCE_DAMAGE_POINT = 24;
	public const int DAMAGE_REFLECT_POINT = 25;
	public const int DAMAGE_REFLECT_PERCENT = 26;
	/// <summary>
	/// Ids 27 to 29 end in neither _POINT nor _PERCENT.
	/// </summary>
	public const int BLOCK_DAMAGE_CHANCE = 27;
	public const int BLOCK_EFFECT_CHANCE = 28;
	public const int LIFE_STEAL = 29;
	public const int HP_RECOVERY_POINT = 30;
	public const int HP_RECOVERY_PERCENT = 31;
}
