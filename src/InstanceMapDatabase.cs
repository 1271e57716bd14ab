using UnityEngine;

/// <summary>
/// Instance maps, each fought as one streak.
/// </summary>
public class InstanceMapDatabase : MonoBehaviour
{
	[SerializeField] private InstanceMapData[] mapDatas;

	public InstanceMapData[] MapDatas { get { return mapDatas; } }
}
