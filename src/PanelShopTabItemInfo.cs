/*
 * Activates itself and fills in one sellable entry: its itemId is read as a template id, and that
 * template's icon, name, description and base price are shown beside the entry's quantity.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail view of the shop item chosen on the goods tab.
/// </summary>
public class PanelShopTabItemInfo : MonoBehaviour
{
    [SerializeField]
    private Image itemImg;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Text quantityText;

    public void Load(SellableItemInfo sellableInfo)
    {
        this.gameObject.SetActive(true);
        ItemTemplate template = DatabaseSystem.Get<ItemDatabase>().templateDatabase.GetTemplate(sellableInfo.itemId);
        itemImg.sprite = template.GetItemIconAtGrade(0);
        nameText.text = template.baseName;
        descriptionText.text = template.description;
        // Shows basePrice alone, not multiplied by the quantity.
        priceText.text = template.basePrice.ToString();
        quantityText.text = sellableInfo.quantity.ToString();
    }
}
