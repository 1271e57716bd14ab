/*
 * Icon for one equipment item in the alchemy forge list. LoadItem draws the item's grade icon,
 * rarity border and level label from the item database and sets the lock or equipped marker.
 * Clicks are passed to the tab given through SetCallback, and Select and UnSelect toggle the
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemAlchemyIconUI : FactoryInstance
{
    private ItemEquipmentData data;

    [SerializeField]
    private Image itemIcon;
    [SerializeField]
    private Image itemBg;
    [SerializeField]
    private Image itemFg;
    [SerializeField]
    private Text addition;
    [SerializeField]
    private GameObject selection;
    [SerializeField]
    private GameObject lockObj;
    [SerializeField]
    private GameObject equipObj;
    
    private UITabAlchemyForgeItem rootUI;

    public ItemEquipmentData Data
    {
        get
        {
            return this.data;
        }
    }
    public void LoadItem(ItemEquipmentData data, bool isEquipped = false )
    {
        this.gameObject.SetActive(true);
        this.transform.localScale = Vector3.one;
        this.data = data;
        ItemDatabase database = DatabaseSystem.Get<ItemDatabase>();
        ItemTemplate template = database.templateDatabase.GetTemplate(data.TemplateId);
        // The rarity frame is chosen by the number of extra options, not by grade.
        ItemRarityInfo rarityInfo = database.itemUIDatabase.GetRarity(data.extraOptionCount);

        this.itemIcon.sprite = template.GetItemIconAtGrade(data.IGrade);
        this.itemFg.sprite = rarityInfo.border;
        this.itemBg.sprite = database.itemUIDatabase.GetGradeIcon(data.IGrade);
        // At grade 8 or higher the label reads "Max"; below that, a level of 3 shows "+3".
        if (data.IGrade >= 8)
        {
            this.addition.text = "Max";
        }
        else
        {
            addition.text = string.Format("+{0}", data.ILevel);
        }

        selection.SetActive(false);

        // An equipped item shows only the equip marker and hides the lock even if IsLocked is set.
        if (isEquipped)
        {
            lockObj.SetActive(false);
            equipObj.SetActive(true);
        }
        else
        {
            lockObj.SetActive(data.IsLocked);
            equipObj.SetActive(false);
        }

    }
    public void SetCallback(UITabAlchemyForgeItem rootUI)
    {
        this.rootUI = rootUI;
    }
    public void OnClick()
    {
        rootUI.SelectItem(this);
    }
    public void Select()
    {
        selection.SetActive(true);
    }
    public void UnSelect()
    {
        selection.SetActive(false);
    }
}
