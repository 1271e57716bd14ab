/*
 * Renders one item slot from either equipment or stackable data, taking icon, background and
 * border sprites from the item database, and keeps that data so a tap can open the matching info
 * popup. The open mode set in the inspector decides which popup is used.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemEquipmentUI : FactoryInstance
{
	[SerializeField]
	private Image backgroundImg;
	[SerializeField]
	private Image borderImg;
	[SerializeField]
	private Image itemImg;
	[SerializeField]
	private Text descriptionText;
	[SerializeField]
	public GameObject lockIcon;
	[SerializeField]
	private ItemUIOpenMode openMode;
	private ItemData data;
	public void LoadItem(ItemEquipmentData equipment)
	{
		// A null equipment hides the slot instead of drawing it and leaves the previously stored
		// data in place.
		if (ItemEquipmentData.isNull(equipment))
		{
			gameObject.SetActive(false);
		}
		else
		{
			gameObject.SetActive(true);
			ItemTemplate template = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(equipment.TemplateId);
			ItemUIDatabase itemUIDatabase = DatabaseSystem.Get<ItemDatabase>().itemUIDatabase;
			// Border rarity follows the count of extra options, while icon and background follow
			// the grade.
			ItemRarityInfo rarity = itemUIDatabase.GetRarity(equipment.extraOptionCount);
			itemImg.sprite = template.GetItemIconAtGrade(equipment.IGrade);
			backgroundImg.sprite = itemUIDatabase.GetGradeIcon(equipment.IGrade);
			borderImg.sprite = rarity.border;
			// Grade 8 or above shows Max; below that the level is shown, e.g. level 3 shows +3.
			if (equipment.IGrade >= 8)
			{
				descriptionText.text = "Max";
			}
			else
			{
				descriptionText.text = $"+{equipment.ILevel}";
			}
			data = equipment;
			lockIcon.SetActive(equipment.IsLocked);
		}
	}
	public void LoadItem(ItemStackableData misc)
	{
		gameObject.SetActive(true);
		ItemTemplate template = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(misc.TemplateId);
		ItemUIDatabase itemUIDatabase = DatabaseSystem.Get<ItemDatabase>().itemUIDatabase;
		// Stackable items use rarity 0 and background 0 and show their quantity instead of a
		// level.
		ItemRarityInfo rarity = itemUIDatabase.GetRarity(0);
		itemImg.sprite = template.GetItemIconAtGrade(1);
		backgroundImg.sprite = itemUIDatabase.GetGradeIcon(0);
		borderImg.sprite = rarity.border;
		descriptionText.text = misc.quantity.ToString();
		data = misc;
		lockIcon.SetActive(misc.IsLocked);
	}
	public void OpenPopupInfo()
	{
		switch (openMode)
		{
		case ItemUIOpenMode.Inventory:
			// Inventory mode picks the popup overload by the runtime type of the stored data.
			if (data is ItemStackableData)
			{
				UISystem.ShowPopup<PopupInventoryItemInfo>().LoadItem(data as ItemStackableData);
			}
			else
			{
				UISystem.ShowPopup<PopupInventoryItemInfo>().LoadItem(data as ItemEquipmentData);
			}
			break;
		case ItemUIOpenMode.Equipment:
			UISystem.ShowPopup<PopupEquipmentItemInfo>().LoadItem(data as ItemEquipmentData);
			break;
		}
	}
	public override void ResetInstance()
	{
		transform.localScale = Vector3.one;
	}
}
