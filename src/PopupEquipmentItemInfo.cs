/*
 * Fills an item info popup from the item database: coloured name with affixes, level and grade,
 * rarity, type, price, stat lines and icon. One LoadItem overload handles equipment in full, while
 * the other derives level and grade from ILevel alone. Both reuse the StringBuilders made in Init
 * and keep the shown item in data, which Unload passes to the inventory before refreshing the
 * equipment panel and saving.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PopupEquipmentItemInfo : sPopup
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
    private ScrollRect scrollRect;

    /// <summary>
    /// Created once in Init and emptied by setting Length to 0 on every load, so Init must run
    /// before LoadItem.
    /// </summary>
    private StringBuilder statBuilder;
    private StringBuilder nameBuilder;
    
    [SerializeField]
    private GameObject lockObj;

    private ItemEquipmentData data;

    public override void Init()
    {
        base.Init();
        statBuilder = new StringBuilder();
        nameBuilder = new StringBuilder();
    }

    public override void Show()
    {
        base.Show();
        // Resets the scroll view to the top each time the popup is shown.
        scrollRect.verticalNormalizedPosition = 1f;
    }

    public void LoadItem(ItemEquipmentData data)
    {
        statBuilder.Length = 0;
        nameBuilder.Length = 0;

		var db = DatabaseSystem.Get<ItemDatabase>();
		var template = db.templateDatabase.GetTemplate( data.TemplateId ); 
		var itemType = db.typeDatabase.GetType( template.typeId );
		var statDatabase = db.statDatabase;
		// Rarity is looked up from the number of extra options on the item.
		var rarityData = db.itemUIDatabase.GetRarity( data.extraOptionCount );
		int level = data.ILevel;
		int grade = data.IGrade;

		// Grade 8 or higher shows "Max" instead of the level.
		if ( grade >= 8 )
		{
			itemLevelTxt.text = "Max"; 
        }
		else
		{
			itemLevelTxt.text = string.Format( "+{0}", level ); 
		}	
		itemGradeTxt.text = string.Format( "Grade: <color=green>{0}</color>", grade );
        itemRarityTxt.text = string.Format( "Rarity: <color={0}>{1}</color>", rarityData.rarityHexColor, rarityData.rarityName );
        itemTypeText.text = itemType.name;

        itemGradeIcon.sprite = rarityData.border;
        itemPropertyBG.sprite = db.itemUIDatabase.GetGradeIcon( grade );

		// Each grade counts as ten levels: basePrice 100, goldPerLevel 5, ILevel 3 and IGrade 2
		// give 100 + (3 + 10) * 5 = 165.
		var price = template.basePrice + ( data.ILevel + ( data.IGrade - 1 ) * 10 ) * template.goldPerLevel;
		itemPriceText.text = price.ToString();

		if (!string.IsNullOrEmpty(template.description))
		{
            statBuilder.AppendLine( template.description );
        }
        
        statBuilder.AppendLine( "Information: " );
        statBuilder.AppendLine();

        // The colour tag is opened here in every case, but the builder is only used when extra
        // properties exist; otherwise the plain base name is shown.
        nameBuilder.Append( string.Format( "<color={0}>", rarityData.rarityHexColor ) );

        ItemStatInfo stat;
        // Base property lines and extra property lines get different colour tags so they read as
        // two groups.
        foreach(var property in data.basePs)
        {
            stat = statDatabase.GetStat( property.propertyId );
            var description = stat.GetPropertyDescription( property.value );
            statBuilder.AppendLine( string.Format( "<color=#565656>{0}</color>", description ) );
        }
        
        if (data.hasExtraProperty())
        {
            foreach ( var property in data.extraPs )
            {
                stat = statDatabase.GetStat( property.propertyId );
                var description = stat.GetPropertyDescription( property.value );
                statBuilder.AppendLine( string.Format("<color=#003399>{0}</color>", description ) );
            }

            // A second pass over the extra properties builds the name prefix, skipping empty
            // affixes: affixes "Sharp" and "" with base name "Sword" give "Sharp Sword" inside the
            // rarity colour.
            foreach (var property in data.extraPs)
            {
                stat = statDatabase.GetStat(property.propertyId);
                if (!string.IsNullOrEmpty(stat.GetAffixes(property.value)))
                {
                    nameBuilder.Append(stat.GetAffixes(property.value));
                    nameBuilder.Append(" ");
                }
            }
            nameBuilder.Append( template.baseName );
            nameBuilder.Append( "</color>" );
            itemNameTxt.text = nameBuilder.ToString();
        }
        else
        {
            
            itemNameTxt.text = template.baseName;
        }

        itemDescription.text = statBuilder.ToString();

		itemIcon.sprite = template.GetItemIconAtGrade(grade);

		this.data = data;
		lockObj.SetActive( data.IsLocked );
	}

    /// <summary>
    /// Level and grade come from ILevel alone: ILevel 23 shows "+3" and grade 3. Extra stats use
    /// statFormat directly, and only when the item is equipment.
    /// </summary>
    public void LoadItem(ItemData data)
    {
		statBuilder.Length = 0;

		var db = DatabaseSystem.Get<ItemDatabase>();
		var template = db.templateDatabase.GetTemplate( data.TemplateId ); 
		
		var statDatabase = db.statDatabase;

		ItemStatInfo stat;

		itemNameTxt.text = template.baseName; 

		int level = data.ILevel % 10;
		int grade = data.ILevel / 10 + 1;

		itemLevelTxt.text = string.Format( "+{0}", level );
		itemGradeTxt.text = string.Format( "Grade: <color=green>{0}</color>", grade );

		if (data is ItemEquipmentData)
		{
			var equipmentData = data as ItemEquipmentData;
			foreach ( var property in equipmentData.extraPs )
			{
				stat = statDatabase.GetStat( property.propertyId );
				statBuilder.AppendLine( string.Format( stat.statFormat, property.value ) );
			}
		}

		itemDescription.text = statBuilder.ToString();

		itemIcon.sprite = template.GetItemIconAtGrade(grade);

		// For an item that is not equipment, data becomes null.
		this.data = data as ItemEquipmentData;
		lockObj.SetActive( data.IsLocked );
	}

	public void Unload()
	{
        // data is the item shown last, by either LoadItem overload.
        GameSystem.gameData.Inventory.Unload( data );

        OnPhysicBackButtonDown();
        // The equipment panel is refreshed after the inventory changes, and the save follows.
        UISystem.GetPanel<PanelEquipment>().Refresh();
        GameSystem.gameData.Save();
    }
}
