/*
 * Shows the details of one inventory item and lets the player use, sell or lock it. Each LoadItem
 * overload fills the Text and Image fields from the item's template and stores both the item and
 * its sale price. Use, Sell and LockFunction then act on that stored item. They only set
 * isModified, and ForceClose reloads the inventory panel and saves the game data when that flag is
 * set.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopupInventoryItemInfo : sPopup
{
	[SerializeField]
	private Text itemNameTxt;

	[SerializeField]
	private Text itemLevelTxt;

	[SerializeField]
	private Text itemGradeTxt;

	[SerializeField]
	private Text itemRarityTxt;

	[SerializeField]
	private Text itemDescription;

	[SerializeField]
	private Text itemTypeText;

	[SerializeField]
	private Text itemPriceText;

	[SerializeField]
	private Image itemIcon;

	[SerializeField]
	private Image itemGradeIcon;

	[SerializeField]
	private Image itemPropertyBG;

	[SerializeField]
	private Text buttonLockText;

	[SerializeField]
	private GameObject lockObj;

	[SerializeField]
	private Button sellButton;

	/// <summary>
	/// This is the last item loaded. Use, Sell, LockFunction and UpdateLockUI all read it, so a
	/// LoadItem call must come before any of them.
	/// </summary>
	private ItemData data;

	/// <summary>
	/// The sale price computed by the last LoadItem; Sell credits exactly this amount.
	/// </summary>
	private int itemPrice;

	[SerializeField]
	private ScrollRect scrollRect;

	public GameObject buttonUse;

	private StringBuilder statBuilder;

	private StringBuilder nameBuilder;

	/// <summary>
	/// Set by any action that changes the inventory, so that ForceClose reloads and saves once.
	/// </summary>
	private bool isModified;

	private string lockString = "Lock";

	public string unlockString = "Unlock";

	public override void Init()
	{
		base.Init();
		statBuilder = new StringBuilder();
		nameBuilder = new StringBuilder();
	}

	public override void Show()
	{
		base.Show();
		// A normalized position of 1 scrolls to the top, so each item's description opens at its
		// first line.
		scrollRect.verticalNormalizedPosition = 1f;
		isModified = false;
	}

	public void LoadItem(ItemStackableData data)
	{
		statBuilder.Length = 0;
		ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();
		ItemTemplate template = itemDatabase.templateDatabase.GetTemplate(data.TemplateId);
		itemNameTxt.text = template.baseName;
		int iLevel = data.ILevel;
		// Grade rises every ten item levels: ILevel 25 gives grade 3, and ILevels 0 to 9 give
		// grade 1.
		int grade = iLevel / 10 + 1;
		itemNameTxt.text = template.baseName;
		// For stackable items, the level label shows the quantity instead.
		itemLevelTxt.text = data.quantity.ToString();
		itemGradeTxt.text = string.Format("Grade: <color=green>{0}</color>", grade);
		// The price counts at most maxQuantity units: 120 units of a 5-gold item with a cap of 99
		// sell for 495.
		if (data.quantity > template.maxQuantity)
		{
			itemPrice = template.basePrice * template.maxQuantity;
		}
		else
		{
			itemPrice = template.basePrice * data.quantity;
		}
		itemPriceText.text = itemPrice.ToString();
		statBuilder.AppendLine(template.description);
		itemDescription.text = statBuilder.ToString();
		itemIcon.sprite = template.GetItemIconAtGrade(grade);
		this.data = data;
		// Stackable items are not used from this popup, so the use button is hidden.
		buttonUse.SetActive(false);
		UpdateLockUI();
	}

	public void LoadItem(ItemEquipmentData data)
	{
		statBuilder.Length = 0;
		nameBuilder.Length = 0;
		ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();
		ItemTemplate template = itemDatabase.templateDatabase.GetTemplate(data.TemplateId);
		ItemType type = itemDatabase.typeDatabase.GetType(template.typeId);
		ItemStatDatabase statDatabase = itemDatabase.statDatabase;
		// Rarity is looked up by the item's extra option count.
		ItemRarityInfo rarity = itemDatabase.itemUIDatabase.GetRarity(data.extraOptionCount);
		int iLevel = data.ILevel;
		int iGrade = data.IGrade;
		// Grade 8 and above shows Max instead of the +level text.
		if (iGrade >= 8)
		{
			itemLevelTxt.text = "Max";
		}
		else
		{
			itemLevelTxt.text = $"+{iLevel}";
		}
		itemGradeTxt.text = string.Format("Grade: <color=green>{0}</color>", iGrade);
		itemRarityTxt.text = $"Rarity: <color={rarity.rarityHexColor}>{rarity.rarityName}</color>";
		itemTypeText.text = type.name;
		itemGradeIcon.sprite = rarity.border;
		itemPropertyBG.sprite = itemDatabase.itemUIDatabase.GetGradeIcon(iGrade);
		// The price grows with total upgrade steps, ten per grade past the first: base 100,
		// goldPerLevel 5, ILevel 3 and grade 2 give 100 + 13 × 5 = 165.
		itemPrice = template.basePrice + (data.ILevel + (data.IGrade - 1) * 10) * template.goldPerLevel;
		itemPriceText.text = itemPrice.ToString();
		if (!string.IsNullOrEmpty(template.description))
		{
			statBuilder.AppendLine(template.description);
		}
		statBuilder.AppendLine("Information: ");
		statBuilder.AppendLine();
		// The rarity color tag opened here is closed and shown only when extra properties exist;
		// otherwise nameBuilder is left unused until the next load clears it.
		nameBuilder.Append($"<color={rarity.rarityHexColor}>");
		foreach (ItemPropertyValue basicP in data.basePs)
		{
			ItemStatInfo stat = statDatabase.GetStat(basicP.propertyId);
			string propertyDescription = stat.GetPropertyDescription(basicP.value);
			statBuilder.AppendLine($"<color=#565656>{propertyDescription}</color>");
		}
		if (data.hasExtraProperty())
		{
			statBuilder.AppendLine("Extra Stats :");
			foreach (ItemPropertyValue extraP in data.extraPs)
			{
				ItemStatInfo stat = statDatabase.GetStat(extraP.propertyId);
				string propertyDescription = stat.GetPropertyDescription(extraP.value);
				statBuilder.AppendLine($"<color=#003399>{propertyDescription}</color>");
			}
			// This second pass over the extra properties puts each non-empty affix and a space
			// before the base name, in property order.
			foreach (ItemPropertyValue extraP in data.extraPs)
			{
				ItemStatInfo stat = statDatabase.GetStat(extraP.propertyId);
				if (!string.IsNullOrEmpty(stat.GetAffixes(extraP.value)))
				{
					nameBuilder.Append(stat.GetAffixes(extraP.value));
					nameBuilder.Append(" ");
				}
			}
			nameBuilder.Append(template.baseName);
			nameBuilder.Append("</color>");
			itemNameTxt.text = nameBuilder.ToString();
		}
		else
		{
			itemNameTxt.text = template.baseName;
		}
		itemDescription.text = statBuilder.ToString();
		itemIcon.sprite = template.GetItemIconAtGrade(iGrade);
		this.data = data;
		buttonUse.SetActive(true);
		UpdateLockUI();
	}

	public void Use()
	{
		// Only equipment can be used; for any other item the call does nothing and the popup stays
		// open.
		if (data is ItemEquipmentData)
		{
			ItemEquipmentData equipment = data as ItemEquipmentData;
			// The flag is set only when the replace succeeds, but the popup closes either way.
			if (GameSystem.gameData.Inventory.ReplaceEquipItem(equipment))
			{
				isModified = true;
			}
			Close();
		}
	}

	public void Sell()
	{
		// Gold is credited and the event logged only when removal succeeds, using the price from
		// the last LoadItem.
		if (GameSystem.gameData.Inventory.RemoveInventoryItem(data))
		{
			GameSystem.gameData.gold += itemPrice;
			isModified = true;
			ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Trading", "Selling item", "Selling item id" + data.TemplateId, itemPrice);
		}
		Close();
	}

	public override void ForceClose()
	{
		base.ForceClose();
		if (isModified)
		{
			UISystem.GetPanel<PanelInventory>().ReloadInventory();
			GameSystem.gameData.Save();
		}
	}

	public void LockFunction()
	{
		// Toggling the lock marks the popup modified, so the new state is saved on ForceClose.
		data.isLocked = !data.isLocked;
		UpdateLockUI();
		isModified = true;
	}

	private void UpdateLockUI()
	{
		lockObj.SetActive(data.IsLocked);
		buttonLockText.text = (data.IsLocked ? unlockString : lockString);
		// Locked items cannot be sold, because the sell button is disabled while the item is
		// locked.
		sellButton.interactable = !data.IsLocked;
	}
}
