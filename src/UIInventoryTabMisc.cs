/*
 * Paged view of stackable misc items, built the same way as the equipment tab. FilterItems copies
 * the inventory's misc items into filterList and sorts them by TemplateId, lowest first; Reload
 * returns to the first page, and LoadItems fills up to 20 slots. MiscItemFilter's
 * IsItemMatchRequirement accepts every item, so the list holds the whole misc inventory. SellAll
 * sells everything in the list, then repaginates through ReloadFrequently.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class MiscItemFilter
{
	/// <summary>
	/// Same bit-mask and inclusive-range layout as the equipment filter, with grades 1 to 7 by
	/// default; FilterItems calls only IsItemMatchRequirement.
	/// </summary>
	public int typeFilter;
	public int rarityFilter;
	public int minGradeFilter;
	public int maxGradeFilter;

	public MiscItemFilter()
	{
		typeFilter = -1;
		rarityFilter = -1;
		minGradeFilter = 1;
		maxGradeFilter = 7;
	}

	public bool CheckRaritySuitable(int rarity)
	{
		return (rarityFilter == -1 || (rarityFilter & (1 << rarity)) > 0);
	}

	public bool CheckTypeSuitable(int type)
	{
		return (typeFilter == -1 || (typeFilter & (1 << type)) > 0);
	}

	public bool CheckGradeSuitable(int grade)
	{
		return (grade >= minGradeFilter && grade <= maxGradeFilter);
	}

	public bool IsItemMatchRequirement(ItemStackableData itemData)
	{
		return true;
	}
}

public class UIInventoryTabMisc : sTab, InventoryFunc
{
	private const int ITEM_PER_PAGE = 20;

	[SerializeField]
	ItemEquipmentUI[] itemEquipments;

	private List<ItemStackableData> filterList;
	
	ItemMiscComparer comparer = new ItemMiscComparer();
	int currentPage;
	int maxPage;

	MiscItemFilter itemFiltering;

	[SerializeField]
	private Text pageCountText;

	public override void Init()
	{
		base.Init();

		filterList = new List<ItemStackableData>();

		itemFiltering = new MiscItemFilter();
	}

	public override void Open()
	{
		base.Open();

		Reload();
	}

	public void Reload()
	{
		FilterItems();
		
		currentPage = 0;

		// Ceiling division by 20: 21 items give 2 pages, and an empty list gives 0.
		if (filterList.Count % ITEM_PER_PAGE == 0)
		{
			maxPage = filterList.Count / ITEM_PER_PAGE;
		}
		else
		{
			maxPage = filterList.Count / ITEM_PER_PAGE + 1;
		}

		LoadItems();

		UpdatePageIndexUI();
	}

	public void ReloadFrequently()
	{
		if (filterList.Count % ITEM_PER_PAGE == 0)
		{
			maxPage = filterList.Count / ITEM_PER_PAGE;
		}
		else
		{
			maxPage = filterList.Count / ITEM_PER_PAGE + 1;
		}

		// If a sale removes the current page, the view falls back to page 0.
		if (currentPage >= maxPage)
		{
			currentPage = 0;
		}
		UpdatePageIndexUI();

		LoadItems();
	}

	private void LoadItems()
	{
		int start = currentPage * ITEM_PER_PAGE;

		int end = start + ITEM_PER_PAGE;

		if (end > filterList.Count)
		{
			end = filterList.Count;
		}

		int i = 0;
		for (int k = start; k < end; k++)
		{
			// A full page writes ITEM_PER_PAGE slots, so itemEquipments needs at least that many
			// entries.
			itemEquipments[i++].LoadItem(filterList[k]);
		}

		for (int k = i; k < itemEquipments.Length; k++)
		{
            itemEquipments [k].gameObject.SetActive (false);
		}
	}

	public void PreviousPage()
	{
		if (currentPage > 0)
		{
			currentPage--;
			LoadItems();
			UpdatePageIndexUI();
		}
	}

	public void NextPage()
	{
		if (currentPage < maxPage - 1)
		{
			currentPage++;
			LoadItems();
			UpdatePageIndexUI();
		}
	}

	public void FirstPage()
	{
		if (currentPage != 0)
		{
			currentPage = 0;
			LoadItems();
			UpdatePageIndexUI();
		}
	}

	public void LastPage()
	{
		if (maxPage > 0 && currentPage != maxPage - 1)
		{
			currentPage = maxPage - 1;
			LoadItems();
			UpdatePageIndexUI();
		}
	}

	void UpdatePageIndexUI()
	{
		pageCountText.text = string.Format("{0}/{1}", currentPage + 1, maxPage);
	}

	public void FilterItems()
	{
		filterList.Clear();

		List<ItemStackableData> miscItems = GameSystem.gameData.Inventory.miscItems;

		for (int i = 0; i < miscItems.Count; i++)
		{
			ItemStackableData miscItem = miscItems[i];
			if (itemFiltering.IsItemMatchRequirement(miscItem))
			{
				filterList.Add(miscItem);
			}
		}

		filterList.Sort(comparer);

		Debug.Log(filterList.Count);
	}

	public void OpenFilterSetting()
	{
	}

	public void SellAll()
	{
		GameInventory inventory = GameSystem.gameData.Inventory;
		ItemDatabase database = DatabaseSystem.Get<ItemDatabase>();
		ItemTemplate template;
		ItemStackableData miscItem;
		int totalGoldAdd = 0;
		for (int i = 0; i < filterList.Count; i++)
		{
			miscItem = filterList[i];
			if (inventory.RemoveInventoryItem(miscItem))
			{
				template = database.templateDatabase.GetTemplate(miscItem.TemplateId);
				// Stepping i back after RemoveAt stops the loop from skipping the next item. Items
				// the inventory won't remove stay listed and add no gold.
				filterList.RemoveAt(i--);

				// The quantity sold is capped at the template's maxQuantity: 120 items with
				// maxQuantity 99 and basePrice 5 give 99 * 5 = 495 gold.
				if (miscItem.quantity > template.maxQuantity)
				{
					totalGoldAdd += template.maxQuantity * template.basePrice;
				}
				else
				{
					totalGoldAdd += miscItem.quantity * template.basePrice;
				}
			}
		}

		GameSystem.gameData.gold += totalGoldAdd;
		GameSystem.gameData.Save();

		ReloadFrequently();
	}
}

public class ItemMiscComparer : IComparer<ItemStackableData>
{
	public int Compare(ItemStackableData x, ItemStackableData y)
	{
		// Lower TemplateId sorts first, so items of the same template end up next to each other.
		if (x.TemplateId > y.TemplateId)
		{
			return 1;
		}
		else if (x.TemplateId < y.TemplateId)
		{
			return -1;
		}

		return 0;
	}
}
