/// <summary>
/// Drives the equipment panel through TestScene command strings and checks both the text that
/// "show" returns and the inventory state behind it. Each test starts a new scene on the main menu
/// and sets items on GameSystem.gameData.Inventory directly. It then opens the equipment tab,
/// completes the tutorial that the first opening shows, and presses buttons. The tests cover the
/// slot display, the stat lines of the hero information popup, unloading an item back into the bag,
/// and the item popup that the test button opens.
/// </summary>
public class EquipmentTests
{
    /// <summary>
    /// Builds a grade 1 item from the given template and level, with one base strength bonus of 4
    /// and no extra options. That +4 is the value the hero popup shows beside Strength 10.
    /// </summary>
    static ItemEquipmentData Item(int template, int level) => new ItemEquipmentData.Builder().CreateItem().SetItemLevel(level).SetItemGrade(1)
        .SetTemplateId(template).SetBaseProperties(new[] { new ItemPropertyValue(ItemStat.ATTRIBUTE_STRENGTH, 4) })
        .SetExtraProperties(new ItemPropertyValue[0]).Build();

    [Fact]
    public void SlotsShowTheEquippedItemsAndUnloadPutsOneBackInTheBag()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        var sword = Item(1, 2);
        inventory.weapon = sword;
        inventory.AddEquipItem(Item(1, 5));
        // The first opening of the equipment panel starts a tutorial, so it is completed before
        // the screen is read. The waits let panel and popup transitions finish before "show"
        // captures the text.
        var screen = scene.Run("press ShareContent.ButtonTabEquipment", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");
        Assert.Contains("PanelEquipment/weapon/descriptionText: +2", screen);
        // Only filled slots produce lines, so the empty head slot leaves no text at all.
        Assert.DoesNotContain("PanelEquipment/head/", screen);

        screen = scene.Run("press PanelEquipment.OpenHeroInformationPopup", "wait 0.5", "show");
        Assert.Contains("heroClassText: Knight Lvl 1", screen);
        Assert.Contains("Strength :10 <color=#9AEF3F>+4</color>", screen);
        Assert.Contains("Bonus EXP: <color=#FFDE00>0</color> %", screen);
        Assert.Contains("Atk :38 - 73 <color=#9AEF3F>+(0-0)</color>", screen);
        Assert.Contains("HP :352 <color=#9AEF3F>+0</color>", screen);
        scene.Run("key escape", "wait 0.5");

        screen = scene.Run("press ItemEquipmentUI.OpenPopupInfo", "wait 0.5", "show");
        Assert.Contains("itemNameTxt: Iron Sword", screen);
        Assert.Contains("itemLevelTxt: +2", screen);
        Assert.Contains("itemTypeText: Weapon", screen);
        // Unload works on the item that the popup was opened from, which is the equipped +2 sword.
        screen = scene.Run("press PopupEquipmentItemInfo.Unload", "wait 0.5", "show");
        // The popup closes and the equipment panel is current again, with an empty popup list.
        Assert.Contains("panel: PanelEquipment\npopups: \n", screen);
        Assert.DoesNotContain("PanelEquipment/weapon/", screen);
        Assert.Null(inventory.weapon);
        Assert.Equal(2, inventory.equipItems.Count);
        // The unloaded sword is appended after the +5 item already in the bag, so it ends up at
        // index 1.
        Assert.Same(sword, inventory.equipItems[1]);
        Assert.DoesNotContain("error:", screen);

        // Unload after the item overload takes off the item it shows, not the one shown before.
        var other = inventory.equipItems[0];
        // The +5 item is equipped by hand rather than through the UI. The popup is therefore
        // filled through the LoadItem overload with the item cast to ItemData, and Unload must act
        // on that item.
        inventory.weapon = other;
        inventory.equipItems.Remove(other);
        UISystem.ShowPopup<PopupEquipmentItemInfo>().LoadItem((ItemData)other);
        screen = scene.Run("press PopupEquipmentItemInfo.Unload", "wait 0.5", "show");
        Assert.Null(inventory.weapon);
        Assert.Same(other, inventory.equipItems.Last());
        Assert.DoesNotContain("error:", screen);
    }

    /// <summary>A vitality item's hit points count as they do in a fight (they were taken at the endurance factor).</summary>
    [Fact]
    public void HeroInformationCountsVitalityItemsAsAFightDoes()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        inventory.weapon = new ItemEquipmentData.Builder().CreateItem().SetItemLevel(1).SetItemGrade(1).SetTemplateId(1)
            .SetBaseProperties(new[] { new ItemPropertyValue(ItemStat.ATTRIBUTE_VITALITY, 10) }).SetExtraProperties(new ItemPropertyValue[0]).Build();
        var fighter = new HeroData();
        fighter.CopyDataFrom(DatabaseSystem.Get<HeroDatabase>().GetHero(1));
        fighter.AddItemBonus(inventory);
        var screen = scene.Run("press ShareContent.ButtonTabEquipment", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5",
            "press PanelEquipment.OpenHeroInformationPopup", "wait 0.5", "show");
        // The expected HP comes from a HeroData built the way a fight builds one: a copy of hero 1
        // plus the inventory's item bonus. So the popup must match fighter.Hp whatever factor
        // vitality is counted at.
        Assert.Contains($"HP :{fighter.Hp} <color", screen);
        Assert.DoesNotContain("error:", screen);
    }

    /// <summary>The test item had no grade and no base properties, and loading it threw.</summary>
    [Fact]
    public void TestButtonShowsTheBuiltTestItem()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var screen = scene.Run("press ShareContent.ButtonTabEquipment", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5",
            "press PanelEquipment.TestButton", "wait 0.5", "show");
        // Only the item popup is open above the panel, filled with the item the test button
        // builds.
        Assert.Contains("popups: PopupEquipmentItemInfo\n", screen);
        Assert.Contains("itemNameTxt: <color=#B45CFF>Cruel Accurate Healthy Iron Sword</color>", screen);
        Assert.Contains("itemLevelTxt: +3", screen);
        Assert.Contains("+5 Min Damage</color> | <color=#003399>+10 Max Damage</color> | <color=#003399>+55 Attack Rating</color> | <color=#003399>+90 Hit Points", screen);
        Assert.DoesNotContain("error:", screen);
    }
}
