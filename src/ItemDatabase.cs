/*
 * Database entry grouping the item sub-databases for templates, types, stats, UI, shop and
 * requirements, each assigned in the inspector and exposed read-only. Other code reaches it
 * through DatabaseSystem.Get<ItemDatabase>(), as ItemStackableData does for templates. Its Init
 * does nothing.
 */
using UnityEngine;

public class ItemDatabase : BaseDatabase
{
	[SerializeField] protected ItemTemplateDatabase template;
	[SerializeField] protected ItemTypeDatabase type;
	[SerializeField] protected ItemStatDatabase stat;
	[SerializeField] protected ItemUIDatabase itemUI;
	[SerializeField] protected ItemShopDatabase itemShop;
	[SerializeField] ItemRequirementDatabase itemRequirement;

	//for test mode
	[Header("Test mode")]
	[SerializeField] UnityEngine.Sprite itemIcon;

	public ItemTemplateDatabase templateDatabase { get { return template; } }
	public ItemTypeDatabase typeDatabase { get { return type; } }
	public ItemStatDatabase statDatabase { get { return stat; } }
	public ItemUIDatabase itemUIDatabase { get { return itemUI; } }
	public ItemShopDatabase itemShopDatabase { get { return itemShop; } }
	public ItemRequirementDatabase itemRequirementDatabase { get { return itemRequirement; } }

	public override void Init()
	{
	}
}
