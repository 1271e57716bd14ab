using UnityEngine;

/// <summary>
/// A monster: unit stats plus the rewards for beating it and the treasure chests it may drop.
/// </summary>
[System.Serializable]
public class MonsterData : UnitData
{
	public int exp;
	public int gold;
	[SerializeField] private int gem;
	public int[] treasureId;

	public int Gold { get { return gold; } }
	public int Gem { get { return gem; } }
}
