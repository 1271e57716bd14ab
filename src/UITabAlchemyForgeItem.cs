/*
 * Alchemy tab that lists equipped and stored equipment and lets the player raise an item's level
 * or grade by spending materials and gold. Open rebuilds the icon list through the factory,
 * equipped items first, and each icon calls back SelectItem, which loads the item's details, costs
 * and button. Below a multiple of ten a level takes an enhance, and at a multiple of ten an
 * upgrade to the next grade is offered instead. Both buttons take the costs, roll the result
 * through the item generator, save, and redraw the same icon through RefreshItem.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class UITabAlchemyForgeItem : sTab
{
    [SerializeField]
    private Text itemInfoText;
    [SerializeField]
    private Text alchemyCost;
    [SerializeField]
    private ItemRequirementIconUI[] itemRequirementUIs;
    /// <summary>
    /// Shared builder for the info text, created in Init.
    /// </summary>
    private StringBuilder textBuilder;

    [SerializeField]
    private Button upgradeButton;
    [SerializeField]
    private Button enhanceButton;

    [SerializeField]
    private ItemAlchemyIconUIFactory factory;

    [SerializeField]
    private GameObject infoObj;

    /// <summary>
    /// Item shown in the info area; Load sets it, and both buttons and RefreshItem use it, so they
    /// need an item to have been selected.
    /// </summary>
    private ItemEquipmentData item;
    /// <summary>
    /// Kept from the last Open so RefreshItem can tell whether the selected item is equipped.
    /// </summary>
    private List<ItemEquipmentData> equippedList;

    private ItemAlchemyIconUI selectedUI;

    public override void Init()
    {
        base.Init();
        textBuilder = new StringBuilder();
        upgradeButton.onClick.AddListener(ButtonUpgrade);
        enhanceButton.onClick.AddListener(ButtonEnhance);
        factory.Init();
    }

    public override void Open()
    {
        base.Open();
        // The info area and both buttons stay hidden until an item is selected.
        infoObj.SetActive(false);
        upgradeButton.gameObject.SetActive(false);
        enhanceButton.gameObject.SetActive(false);

        factory.ClearAll();
        GameInventory inventory = GameSystem.gameData.Inventory;


        List<ItemEquipmentData> itemList = inventory.GetEquippedItems();

        equippedList = itemList;

        for (int i = 0; i < itemList.Count; ++i)
        {
            ItemAlchemyIconUI ui = factory.GetInstance();
            ui.SetCallback(this);
            // The second argument marks equipped items; stored items below get false.
            ui.LoadItem(itemList[i], true);
        }

        itemList = GameSystem.gameData.Inventory.equipItems;

        for (int i = 0; i < itemList.Count; ++i)
        {
            ItemAlchemyIconUI ui = factory.GetInstance();
            ui.SetCallback(this);
            ui.LoadItem(itemList[i], false);
        }
    }


    private void Load(ItemEquipmentData item)
    {
        infoObj.SetActive(true);
        this.item = item;

        ItemDatabase itemDB = DatabaseSystem.Get<ItemDatabase>();
        ItemTemplate template = itemDB.templateDatabase.GetTemplate(item.TemplateId);
        ItemStatDatabase statDB = itemDB.statDatabase;

        textBuilder.Length = 0;

        // Affixes of extra properties that have a stat name come before the base name, each
        // followed by a space.
        if (item.hasExtraProperty())
        {

            foreach (ItemPropertyValue property in item.extraPs)
            {
                ItemStatInfo stat = statDB.GetStat(property.propertyId);

                if (!string.IsNullOrEmpty(stat.statName))
                {

                    textBuilder.Append(stat.GetAffixes(property.value)).Append(" ");
                }
            }

        }

        textBuilder.AppendLine(template.baseName);

        // Overall level counts ten levels per grade: grade 3, level 4 gives (3 - 1) * 10 + 4 = 24;
        // it prices enhances.
        int iLevel = (item.IGrade - 1) * 10 + item.ILevel;

        // Grade 8 or higher is treated as the top: both buttons and all requirement icons hide and
        // the cost reads 0.
        if (item.IGrade >= 8)
        {
            textBuilder.AppendLine("Item is already at max level");
            upgradeButton.gameObject.SetActive(false);
            enhanceButton.gameObject.SetActive(false);

            for (int i = 0; i < itemRequirementUIs.Length; ++i)
            {
                itemRequirementUIs[i].SetActive(false);
            }

            alchemyCost.text = (0).ToString();
        }
        else
        {

            // Level 7 previews 7 -> 8 in the same grade, while level 10 previews a reset to level
            // 1 and the next grade.
            if (item.ILevel % 10 != 0)
            {
                textBuilder.AppendLine(string.Format("Level : <color=green>{0}</color> -> <color=green>{1}</color>", item.ILevel, item.ILevel + 1));
                textBuilder.AppendLine(string.Format("Grade : <color=yellow>{0}</color>", item.IGrade));
            }
            else
            {
                textBuilder.AppendLine(string.Format("Level : <color=green>{0}</color> -> <color=red>{1}</color>", item.ILevel, 1));
                textBuilder.AppendLine(string.Format("Grade : <color=yellow>{0}</color> -> <color=green>{1}</color>", item.IGrade, item.IGrade + 1));
            }


            // Rarity is looked up by the number of extra options.
            ItemRarityInfo rarity = itemDB.itemUIDatabase.GetRarity(item.extraOptionCount);
            textBuilder.AppendLine(string.Format("<color={0}>{1}</color>", rarity.rarityHexColor, rarity.rarityName));

            textBuilder.AppendLine();

            // Item base stats and template base stats are paired by index, so the template needs
            // at least as many entries; the preview adds the per-level minimum and maximum to the
            // current value.
            for (int i = 0; i < item.basePs.Length; ++i)
            {
                ItemStatInfo stat = statDB.GetStat(item.basePs[i].propertyId);
                int value = item.basePs[i].value;
                TemplateStat templateStat = template.baseStats[i];
                textBuilder.AppendLine(string.Format("{0}->(<color=green>+{1}</color> - <color=green>+{2}</color>)",
                    stat.GetPropertyDescription(value), value + templateStat.minPerLevel, value + templateStat.maxPerLevel));
            }

            // An upgrade is priced by grade, while an enhance is priced by the overall level.
            if (item.ILevel % 10 == 0)
            {
                textBuilder.AppendLine();
                textBuilder.AppendLine("Chance to get new extra option.");

                upgradeButton.gameObject.SetActive(true);
                enhanceButton.gameObject.SetActive(false);
                ItemUpgradeRequirement upgradeRequirement = itemDB.itemRequirementDatabase.GetItemUpgradeRequirement(template.typeId);
                LoadRequirement(upgradeRequirement, item.IGrade);
            }
            else
            {
                upgradeButton.gameObject.SetActive(false);
                enhanceButton.gameObject.SetActive(true);
                ItemEnhanceRequirement enhanceRequirement = itemDB.itemRequirementDatabase.GetItemEnhanceRequirement(template.typeId);
                LoadRequirement(enhanceRequirement, iLevel);
            }

            
        }
        itemInfoText.text = textBuilder.ToString();
    }

    /// <summary>
    /// Fills requirement icons in order, one per material, and hides the rest; materials beyond the
    /// icon count go unshown though CheckRequirement still tests them all.
    /// </summary>
    private void LoadRequirement(ItemEnhanceRequirement requirement,int iLevel)
    {
        GameInventory inventory = GameSystem.gameData.Inventory;
        ItemEnhanceRequirement.Requirement[] requirements = requirement.requirements;
        ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();

        int count = 0;
        int itemId = 0;
        for (int i = 0; i < itemRequirementUIs.Length; ++i)
        {
            if (count < requirements.Length)
            {
                itemRequirementUIs[i].SetActive(true);
                itemId = requirements[count].stackableId;
                itemRequirementUIs[i].LoadRequireItem(itemDatabase.templateDatabase.GetTemplate(itemId), inventory.GetCountOfMiscItemWithId(itemId), requirements[count].GetRequireStack(iLevel));
                count++;
            }
            else
            {
                itemRequirementUIs[i].SetActive(false);
            }

        }

        if (CheckRequirement(requirement, iLevel))
        {
            // Only the enhance button is set here; the upgrade button was already hidden by Load.
            enhanceButton.interactable = true;
        }
        else
        {
            enhanceButton.interactable = false;
        }

        // The gold shown uses the same overall level as the material stacks above.
        alchemyCost.text = requirement.GetRequireGold(iLevel).ToString();
    }

    private void LoadRequirement(ItemUpgradeRequirement requirement, int iGrade)
    {
        GameInventory inventory = GameSystem.gameData.Inventory;
        // Materials and gold both come from the single requirement entry for the item's current
        // grade.
        ItemUpgradeRequirement.Requirement mainReq = requirement.GetRequirement(iGrade);
        ItemUpgradeRequirement.Requirement.ItemInfo[] requires = mainReq.requires;

        ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();

        int count = 0;
        int itemId = 0;
        for (int i = 0; i < itemRequirementUIs.Length; ++i)
        {
            if (count < requires.Length)
            {
                itemRequirementUIs[i].SetActive(true);
                itemId = requires[count].id;
                itemRequirementUIs[i].LoadRequireItem(itemDatabase.templateDatabase.GetTemplate(itemId), inventory.GetCountOfMiscItemWithId(itemId), requires[count].stack);
                count++;
            }
            else
            {
                itemRequirementUIs[i].SetActive(false);
            }

        }

        if (CheckRequirement(mainReq))
        {
            upgradeButton.interactable = true;
        }
        else
        {
            upgradeButton.interactable = false;
        }

        alchemyCost.text = mainReq.goldCost.ToString();
    }



    public void SelectItem(ItemAlchemyIconUI item)
    {
        if (selectedUI != null)
        {
            selectedUI.UnSelect();
        }

        selectedUI = item;
        Load(item.Data);
        selectedUI.Select();
    }

    public void RefreshItem()
    {

        // Contains searches the list saved by the last Open, so it reflects equip state at that
        // time.
        if (equippedList.Contains(item))
        {
            selectedUI.LoadItem(item, true);
        }
        else
        {
            selectedUI.LoadItem(item, false);
        }

        // SelectItem unselects and reselects the same icon, which reloads the info text and
        // buttons from the changed item.
        SelectItem(selectedUI);
    }

    public bool CheckRequirement(ItemUpgradeRequirement.Requirement info)
    {
        GameInventory inventory = GameSystem.gameData.Inventory;
        bool valid = true;
        // Stops at the first material the player is short of; gold is then checked separately.
        for (int i = 0; i < info.requires.Length; ++i)
        {
            if (inventory.GetCountOfMiscItemWithId(info.requires[i].id) < info.requires[i].stack)
            {
                valid = false;
                break;
            }

        }

        if (GameSystem.gameData.gold < info.goldCost)
        {
            valid = false;
        }

        return valid;
    }

    public bool CheckRequirement(ItemEnhanceRequirement info,int level)
    {

        // Overall level 70 or more always fails: 69 / 10 is 6 and passes on, 70 / 10 is 7 and
        // returns false.
        if (level / 10 >= 7)
        {
            return false;
        }

        GameInventory inventory = GameSystem.gameData.Inventory;

        bool valid = true;
        for (int i = 0; i < info.requirements.Length; ++i)
        {
            if (inventory.GetCountOfMiscItemWithId(info.requirements[i].stackableId) < info.requirements[i].GetRequireStack(level))
            {
                valid = false;
                break;
            }

        }

        if (GameSystem.gameData.gold < info.GetRequireGold(level))
        {
            valid = false;
        }

        return valid;
    }

    public void ButtonEnhance()
    {
        // Recomputed here, so it matches the overall level Load used to price the enhance.
        int iLevel = (item.IGrade - 1)* 10 + item.ILevel;

        GameInventory inventory = GameSystem.gameData.Inventory;
        ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();
        ItemTemplate template = itemDatabase.templateDatabase.GetTemplate(item.TemplateId);
        ItemEnhanceRequirement requirement = itemDatabase.itemRequirementDatabase.GetItemEnhanceRequirement(template.typeId);

        // Costs are taken before the roll and kept whether it succeeds or fails; this method does
        // not check requirements itself and relies on the button being interactable only when
        // CheckRequirement passed.
        foreach (ItemEnhanceRequirement.Requirement req in requirement.requirements)
        {
            inventory.RemoveMiscItem(req.stackableId, req.GetRequireStack(iLevel));
        }

        GameSystem.gameData.gold -= requirement.GetRequireGold(iLevel);

        if (DatabaseSystem.Get<RewardDatabase>().ItemGenerator.EnhanceItem(item))
        {
            // The label names the level aimed for, overall level plus one.
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Alchemy", "Enhance Item", "Enhance Item Success to " + (iLevel + 1), iLevel);
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Alchemy", "Enhance Item Type", "Item Type " + template.typeId, iLevel);
            UISystem.GetHelper<HoverTextFactory>().SpawnText("Enhanced item success", HoverTextFactory.COLOR_GREEN);
        }
        else
        {
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Alchemy", "Enhance Item", "Enhance Item Fail to " + (iLevel + 1), iLevel);
            UISystem.GetHelper<HoverTextFactory>().SpawnText("Enhanced item fail", HoverTextFactory.COLOR_RED);
        }

        // Saving after both the deduction and the roll keeps spent costs and the result together
        // in the save.
        GameSystem.gameData.Save();
        RefreshItem();
    }

    public void ButtonUpgrade()
    {
        GameInventory inventory = GameSystem.gameData.Inventory;
        ItemDatabase itemDatabase = DatabaseSystem.Get<ItemDatabase>();
        ItemTemplate template = itemDatabase.templateDatabase.GetTemplate(item.TemplateId);
        ItemUpgradeRequirement requirements = itemDatabase.itemRequirementDatabase.GetItemUpgradeRequirement(template.typeId);
        // The requirement is picked by the grade before the upgrade, the same one Load showed.
        ItemUpgradeRequirement.Requirement requirement = requirements.GetRequirement(item.IGrade);

        foreach (ItemUpgradeRequirement.Requirement.ItemInfo req in requirement.requires)
        {
            inventory.RemoveMiscItem(req.id, req.stack);
        }

        GameSystem.gameData.gold -= requirement.goldCost;


        if (DatabaseSystem.Get<RewardDatabase>().ItemGenerator.UpgradeItem(item))
        {
            // UpgradeItem has already raised IGrade, so the grade before it is IGrade - 1.
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Alchemy", "Upgrade Item", "Upgrade Item Success to " + item.IGrade, item.IGrade - 1);
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Alchemy", "Upgraded Item Type", "Item Type " + template.typeId, item.IGrade);
            UISystem.GetHelper<HoverTextFactory>().SpawnText("Upgrade item success", HoverTextFactory.COLOR_GREEN);
        }
        else
        {
            // On failure the grade is unchanged, so the grade aimed for is IGrade + 1.
            ThirdPartySystem.Get<GoogleAnalytics>().LogEvent("Alchemy", "Upgrade Item", "Upgrade Item Fail to " + (item.IGrade + 1), item.IGrade);
            UISystem.GetHelper<HoverTextFactory>().SpawnText("Upgrade item fail", HoverTextFactory.COLOR_RED);
        }

        GameSystem.gameData.Save();

        // Redraws the icon and info, which may now show max grade or enhance costs for the new
        // grade.
        RefreshItem();
    }

    

}
