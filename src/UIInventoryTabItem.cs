/*
 * Paged, filtered view of equipment items. FilterItems rebuilds filterList from the inventory
 * through EquipmentItemFilter and sorts it by extra option count, highest first. Reload then
 * returns to page 0 and recomputes the page count, and LoadItems fills up to 20 UI slots from that
 * page. SellAll sells every filtered item, not just the visible page, and ReloadFrequently then
 * repaginates the shorter list without filtering again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EquipmentItemFilter
{
	/// <summary>
	/// Bit masks: if bit n is set, value n is allowed, and -1 allows everything. A rarityFilter of
	/// 5, binary 101, allows rarities 0 and 2.
	/// </summary>
	public int typeFilter;
	public int rarityFilter;
	/// <summary>
	/// Inclusive grade range, 1 to 8 by default.
	/// </summary>
	public int minGradeFilter;
	public int maxGradeFilter;

	public EquipmentItemFilter()
	{
		typeFilter = -1;
		rarityFilter = -1;
		minGradeFilter = 1;
		maxGradeFilter = 8;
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

	public bool IsItemMatchRequirement(ItemEquipmentData equipData)
	{
		// Rarity is read from extraOptionCount, and type comes from the item's template.
		return CheckRaritySuitable(equipData.extraOptionCount) &&
		CheckGradeSuitable(equipData.IGrade) &&
		CheckTypeSuitable(DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(equipData.TemplateId).typeId);
	}
}

public class UIInventoryTabItem : sTab, InventoryFunc, IFilterCallback
{
	private const int ITEM_PER_PAGE = 20;

	[SerializeField]
	ItemEquipmentUI[] itemEquipments;

	private List<ItemEquipmentData> filterList;
	ItemEquipmentComparer comparer = new ItemEquipmentComparer();
	int currentPage;
	int maxPage;

	EquipmentItemFilter itemFiltering;

	[SerializeField]
	private Text pageCountText;

	[SerializeField]
	private GameObject filterObj;

	public override void Init()
	{
		base.Init();

		filterList = new List<ItemEquipmentData>();

		itemFiltering = new EquipmentItemFilter();
	}

	public override void Open()
	{
		base.Open();

		Reload();
		filterObj.SetActive(true);
	}

    public override void Close()
    {
        base.Close();
        filterObj.SetActive(false);
    }
    public void Reload()
	{
		FilterItems();
		
		currentPage = 0;

		// Ceiling division: 45 items give 3 pages, 40 give 2, and an empty list gives 0, which
		// shows as "1/0".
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

	/// <summary>
	/// Repaginates without filtering or sorting again, and keeps the current page while it still
	/// exists.
	/// </summary>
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

		// Reset when the page is past the last one.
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

		// Slots past the last item on this page are hidden.
		for (int k = i; k < itemEquipments.Length; k++)
		{
            itemEquipments[k].gameObject.SetActive (false);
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

		List<ItemEquipmentData> equipItems = GameSystem.gameData.Inventory.equipItems;

		for (int i = 0; i < equipItems.Count; i++)
		{
			ItemEquipmentData equip = equipItems[i];
			if (itemFiltering.IsItemMatchRequirement(equip))
			{
				filterList.Add(equip);
			}
		}

		filterList.Sort(comparer);
	}

	public void OpenFilterSetting()
	{
		// The popup receives the same filter object this tab uses, since it is a class, along with
		// this tab as the callback target.
		UISystem.ShowPopup<PopupConfigFiltering>().Load(itemFiltering, this);
	}

	public void SellAll()
	{
		GameInventory inventory = GameSystem.gameData.Inventory;
		ItemDatabase database = DatabaseSystem.Get<ItemDatabase>();
		ItemTemplate template;
		ItemEquipmentData equip;
		int totalGoldAdd = 0;
		int extraSum = 0;

		for (int i = 0; i < filterList.Count; i++)
		{
			equip = filterList[i];
			if (inventory.RemoveInventoryItem(equip))
			{
				template = database.templateDatabase.GetTemplate(equip.TemplateId);
				// Stepping i back after RemoveAt stops the loop from skipping the next item. Items
				// the inventory won't remove stay in the list and earn nothing.
				filterList.RemoveAt(i--);

				// Price rises with grade and level, capped at 99 steps. Grade 3 at level 5 gives
				// 20 + 5 = 25, so the item earns basePrice + 25 * goldPerLevel; grade 8 at level
				// 30 gives 100, which is capped to 99.
				extraSum = ((equip.IGrade - 1) * 10 + equip.ILevel);
				if (extraSum > 99) extraSum = 99;

				totalGoldAdd += template.basePrice + extraSum * template.goldPerLevel;
			}
		}

		GameSystem.gameData.gold += totalGoldAdd;
		GameSystem.gameData.Save();
		ReloadFrequently();
	}
}

public class ItemEquipmentComparer : IComparer<ItemEquipmentData>
{
	/// <summary>
	/// A higher extraOptionCount sorts first. Equal counts compare as 0, and List.Sort is not
	/// stable, so their order can change between reloads.
	/// </summary>
	public int Compare(ItemEquipmentData x, ItemEquipmentData y)
	{
		if (x.extraOptionCount > y.extraOptionCount)
		{
			return -1;
		}
		else if (x.extraOptionCount < y.extraOptionCount)
		{
			return 1;
		}

		return 0;
	}
}
