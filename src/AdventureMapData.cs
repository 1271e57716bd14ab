using UnityEngine;

/// <summary>
/// One adventure map; monsters holds monster ids in level order.
/// </summary>
[System.Serializable]
public class AdventureMapData
{
	public string name;
	public Sprite miniImg;
	public Sprite background;
	public int minLevelRequire;
	public int maxLevelRequire;
	public int[] monsters;
}
