using UnityEngine;

/// <summary>
/// Item types. Ids 1 to 7 are the equipment slots (weapon, shield, hat, armor, amulet, ring,
/// charm); stackable types hold materials.
/// </summary>
public class ItemTypeDatabase : MonoBehaviour
{
	[SerializeField] private ItemType[] types;

	/// <summary>
	/// Linear search by id. Returns null when the id is not present.
	/// </summary>
	public ItemType GetType(int id)
	{
		for (int i = 0; i < types.Length; i++)
		{
			if (types[i].id == id)
			{
				return types[i];
			}
		}
		return null;
	}
}
