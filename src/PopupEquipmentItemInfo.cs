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
        scrollRect.verticalNormalizedPosition = 1f;
    }

    public void LoadItem(ItemEquipmentData data)
    {
        // Both builders are reused across loads, so they are emptied first.
        statBuilder.Length = 0;
        nameBuilder.Length = 0;

		var db = DatabaseSystem.Get<ItemDatabase>();
		var temp = db.templateDatabase.GetTemplate( data.TemplateId ); 
		var itemType = db.typeDatabase.GetType( temp.typeId );
		var myStats = db.statDatabase;
		var rarityData = db.itemUIDatabase.GetRarity( data.extraOptionCount );
		int Lvl = data.ILevel;
		int grd = data.IGrade;

		// Grade 8 and above shows "Max" instead of the +level.
		if ( grd >= 8 )
		{
			itemLevelTxt.text = "Max"; 
        }
		else
		{
			itemLevelTxt.text = string.Format( "+{0}", Lvl ); 
		}	
		itemGradeTxt.text = string.Format( "Grade: <color=green>{0}</color>", grd );
        itemRarityTxt.text = string.Format( "Rarity: <color={0}>{1}</color>", rarityData.rarityHexColor, rarityData.rarityName );
        itemTypeText.text = itemType.name;

        itemGradeIcon.sprite = rarityData.border;
        itemPropertyBG.sprite = db.itemUIDatabase.GetGradeIcon( grd );

		// Grade contributes 10 levels each, e.g. level 3 grade 2 gives basePrice + 13 *
		// goldPerLevel.
		var price = temp.basePrice + ( data.ILevel + ( data.IGrade - 1 ) * 10 ) * temp.goldPerLevel;
		itemPriceText.text = price.ToString();

		if (!string.IsNullOrEmpty(temp.description))
		{
            statBuilder.AppendLine( temp.description );
        }
        
        statBuilder.AppendLine( "Information: " );
        statBuilder.AppendLine();

        // The colour tag opened here is closed only in the extra-property branch, which is the
        // only one that uses nameBuilder.
        nameBuilder.Append( string.Format( "<color={0}>", rarityData.rarityHexColor ) );

        ItemStatInfo stat;
        foreach(var anPro in data.basePs)
        {
            stat = myStats.GetStat( anPro.propertyId );
            var des = stat.GetPropertyDescription( anPro.value );
            statBuilder.AppendLine( string.Format( "<color=#565656>{0}</color>", des ) );
        }
        
        if (data.hasExtraProperty())
        {
            foreach ( var an in data.extraPs )
            {
                stat = myStats.GetStat( an.propertyId );
                var des = stat.GetPropertyDescription( an.value );
                statBuilder.AppendLine( string.Format("<color=#003399>{0}</color>", des ) );
            }

            // Affixes from extra properties prefix the base name, each followed by a space.
            foreach (var an in data.extraPs)
            {
                stat = myStats.GetStat(an.propertyId);
                if (!string.IsNullOrEmpty(stat.GetAffixes(an.value)))
                {
                    nameBuilder.Append(stat.GetAffixes(an.value));
                    nameBuilder.Append(" ");
                }
            }
            nameBuilder.Append( temp.baseName );
            nameBuilder.Append( "</color>" );
            itemNameTxt.text = nameBuilder.ToString();
        }
        else
        {
            
            itemNameTxt.text = temp.baseName;
        }

        itemDescription.text = statBuilder.ToString();

		itemIcon.sprite = temp.GetItemIconAtGrade(grd);

		this.data = data;
		lockObj.SetActive( data.IsLocked );
	}

    public void LoadItem(ItemData data)
    {
		statBuilder.Length = 0;

		var db = DatabaseSystem.Get<ItemDatabase>();
		var temp = db.templateDatabase.GetTemplate( data.TemplateId ); 
		
		var myStats = db.statDatabase;

		ItemStatInfo stat;

		itemNameTxt.text = temp.baseName; 

		// This overload derives both values from ILevel alone, e.g. ILevel 23 gives +3 at grade 3.
		int Lvl = data.ILevel % 10;
		int grd = data.ILevel / 10 + 1;

		itemLevelTxt.text = string.Format( "+{0}", Lvl );
		itemGradeTxt.text = string.Format( "Grade: <color=green>{0}</color>", grd );

		if (data is ItemEquipmentData)
		{
			var dat = data as ItemEquipmentData;
			foreach ( var an in dat.extraPs )
			{
				stat = myStats.GetStat( an.propertyId );
				statBuilder.AppendLine( string.Format( stat.statFormat, an.value ) );
			}
		}

		itemDescription.text = statBuilder.ToString();

		itemIcon.sprite = temp.GetItemIconAtGrade(grd);

		this.data = data as ItemEquipmentData;
		lockObj.SetActive( data.IsLocked );
	}

	public void Unload()
	{
        // data is the item shown last, by either LoadItem overload.
        GameSystem.gameData.Inventory.Unload( data );

        OnPhysicBackButtonDown();
        UISystem.GetPanel<PanelEquipment>().Refresh();
        GameSystem.gameData.Save();
    }
}
