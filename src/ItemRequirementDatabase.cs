using UnityEngine;

/// <summary>
/// Enhance and upgrade costs per item type.
/// </summary>
public class ItemRequirementDatabase : MonoBehaviour
{
	[SerializeField] private ItemEnhanceRequirement[] enhanceRequirements;
	[SerializeField] private ItemUpgradeRequirement[] upgradeRequirements;

	/// <summary>
	/// Linear search by type id. Returns null when the type is not present.
	/// </summary>
	public ItemEnhanceRequirement GetItemEnhanceRequirement(int typeId)
	{
		for (int i = 0; i < enhanceRequirements.Length; i++)
		{
			if (enhanceRequirements[i].typeId == typeId)
			{
				return enhanceRequirements[i];
			}
		}
		return null;
	}

	public ItemUpgradeRequirement GetItemUpgradeRequirement(int typeId)
	{
		for (int i = 0; i < upgradeRequirements.Length; i++)
		{
			if (upgradeRequirements[i].typeId == typeId)
			{
				return upgradeRequirements[i];
			}
		}
		return null;
	}
}
