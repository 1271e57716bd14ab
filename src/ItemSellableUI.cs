/*
 * Draws a shop entry for a sellable item with grade-0 and rarity-0 art and its quantity, and on
 * tap passes its info to the item info panel given at Load.
 */
using UnityEngine;
using UnityEngine.UI;
public class ItemSellableUI : FactoryInstance
{
	[SerializeField]
	private Image backgroundImg;
	[SerializeField]
	private Image borderImg;
	[SerializeField]
	private Image itemImg;
	[SerializeField]
	private Text itemQuantityText;
	private SellableItemInfo sellableInfo;
	private PanelShopTabItemInfo itemInfo;
	public void Load(SellableItemInfo sellableInfo, PanelShopTabItemInfo itemInfo)
	{
		gameObject.SetActive(true);
		// Scale is reset here because ResetInstance only clears the references.
		transform.localScale = Vector3.one;
		ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();
		ItemTemplateDatabase templateDatabase = itemDatabase.templateDatabase;
		ItemTemplate template = templateDatabase.GetTemplate(sellableInfo.itemId);
		borderImg.sprite = itemDatabase.itemUIDatabase.GetRarity(0).border;
		backgroundImg.sprite = itemDatabase.itemUIDatabase.GetGradeIcon(0);
		itemImg.sprite = template.GetItemIconAtGrade(0);
		itemQuantityText.text = sellableInfo.quantity.ToString();
		this.itemInfo = itemInfo;
		this.sellableInfo = sellableInfo;
	}
	public void OpenUIItem()
	{
		// Both references are set only by Load and cleared by ResetInstance, so a tap on a reset
		// entry only logs.
		if (itemInfo != null && sellableInfo != null)
		{
			itemInfo.Load(sellableInfo);
		}
		else
		{
			Debug.Log("Wtf man");
		}
	}
	public override void ResetInstance()
	{
		sellableInfo = null;
		itemInfo = null;
	}
}
