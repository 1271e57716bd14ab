using UnityEngine;

/// <summary>
/// Display and forge information for each item stat id.
/// </summary>
public class ItemStatDatabase : MonoBehaviour
{
	[SerializeField] private ItemStatInfo[] stats;

	/// <summary>
	/// Linear search by id. Returns null when the id is not present.
	/// </summary>
	public ItemStatInfo GetStat(int id)
	{
		for (int i = 0; i < stats.Length; i++)
		{
			if (stats[i].statId == id)
			{
				return stats[i];
			}
		}
		return null;
	}
}
