using UnityEngine;

/// <summary>
/// Per-point contributions of each attribute to derived stats. Negative values are trade-offs, e.g.
/// strength lowers attack rating by 1.5 per point.
/// </summary>
public struct HeroConst
{
	//training damage 5
	public static readonly float MaxDamagePerStrength = 4.5f;
	//training damage 2
	public static readonly float MinDamagePerStrength = 1.85f;
	//training damage 20% main 1 ~ 2
	public static readonly float MinDamagePerAgility = 0.8f;
	//training attack ratting 20% main 5 
	public static readonly float AttackRatingPerAgility = 5.9f;
	//training attack ratting 20% sub -1~ -2
	public static readonly float AttackRatingPerStrength = -1.5f;
	//training attack speed main 2 ~ 4
	public static readonly float AttackSpeedPerAgility = 3.2f;
	//training attack speed sub -0.5
	public static readonly float AttackSpeedPerStrength = -0.6f;
	//training attack speed sub -0.5
	public static readonly float AttackSpeedPerEndurance = -0.8f;
	//training hitpoint 5
	public static readonly float HitPointPerStrength = 3.5f;
	//training hitpoint 20 vit
	public static readonly float HitPointPerVitality = 21.5f;
	//training hitpoint sub -1
	public static readonly float HitPointPerEndurance = -1.2f;
	/// <summary>
	/// Hit point recovery gained per point of vitality.
	/// </summary>
	public static readonly float HitPointRecoveryPerVitality = 0.3f;
	//training evasion 5
	public static readonly float EvasionPerAgility = 5.1f;
	//training evasion per endurance
	public static readonly float EvasionPerEndurance = -1.3f;
	//tranining defense main 2
	public static readonly float DefensePerEndurance = 2.5f;
	//tranining defense sub 0.4
	public static readonly float DefensePerStrength = 0.6f;
	//tranining defense sub -1
	public static readonly float DefensePerAgility = -1.5f;
	//training critical rate main 2-3
	public static readonly float CriticalChancePerAgility = 3.5f;
	//training critical rate sub -0.5
	public static readonly float CriticalChancePerStrength = -0.8f;
}
