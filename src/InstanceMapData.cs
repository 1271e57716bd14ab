using UnityEngine;

/// <summary>
/// One instance map and the monsters fought in it, in order.
/// </summary>
[System.Serializable]
public class InstanceMapData
{
	public int id;
	public string name;
	public Sprite background;
	public InstanceUnit[] instanceUnits;

	[System.Serializable]
	public class InstanceUnit
	{
		public int id;
		public float factor = 1;
	}
}
