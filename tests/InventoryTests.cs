/// <summary>
/// Exercises the equipment and misc tabs of the inventory panel: paging at 20 tiles a page, sort
/// order, the filter popup, lock and sell in the item popup, and sell all. Items are built by the
/// Item helper and added to GameSystem.gameData.Inventory before the panel opens. Open switches to
/// the panel and completes its tutorial. The screen text is then parsed by Tiles and Page, which
/// pick lines by a tab's path prefix. Gold is read from the shared header line, and bag contents
/// from the inventory lists.
/// </summary>
public class InventoryTests
{
    /// <summary>
    /// These are the path prefixes of the two tabs' elements in the "show" text. Tiles and Page
    /// pick lines that contain them.
    /// </summary>
    const string ItemTab = "UIInventoryTabItem/", MiscTab = "UIInventoryTabMisc/";

    /// <summary>
    /// Defaults give grade 1 and an unlocked item. extras adds that many extra options with ids 1
    /// to extras and value 10 each, so extras: 2 gives (1,10) and (2,10). The sort and rarity
    /// filter checks below go by this count.
    /// </summary>
    internal static ItemEquipmentData Item(int template, int level, int extras = 0, int grade = 1, bool locked = false)
    {
        var item = new ItemEquipmentData.Builder().CreateItem().SetTemplateId(template).SetItemLevel(level).SetItemGrade(grade)
            .SetBaseProperties(new[] { new ItemPropertyValue(5, 1) })
            .SetExtraProperties(Enumerable.Range(1, extras).Select(i => new ItemPropertyValue(i, 10)).ToArray()).Build();
        item.isLocked = locked;
        return item;
    }

    /// <summary>
    /// Opens the inventory panel, completes the tutorial shown on its first opening, and returns
    /// the screen text.
    /// </summary>
    static string Open(TestScene scene) =>
        scene.Run("press ShareContent.ButtonTabInventory", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");

    /// <summary>The texts of the shown tiles of a tab, in slot order.</summary>
    static string[] Tiles(string screen, string tab) =>
        screen.Split('\n').Where(l => l.Contains(tab + "itemEquipments")).Select(l => l.Split(": ")[1]).ToArray();

    /// <summary>
    /// Takes the last matching pageCountText line and returns the text after ": ", for example
    /// "2/3".
    /// </summary>
    static string Page(string screen, string tab) => screen.Split('\n').Last(l => l.Contains(tab + "pageCountText")).Split(": ")[1];

    /// <summary>
    /// Opens the sell popup and confirms it. What gets sold is whatever the tab's current, filtered
    /// list holds, except locked items.
    /// </summary>
    static string SellAll(TestScene scene) => scene.Run("press PanelInventory.OpenSellPopup", "wait 0.5", "press PopupSellAll.Sell", "wait 0.5", "show");

    [Fact]
    public void EquipmentPagesAndTheItemPopupUseSellLockAndUnlock()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        var oldSword = Item(1, 7, extras: 1);
        inventory.weapon = oldSword;
        // 40 filler items plus the new sword make 41 in the bag. At 20 tiles a page that is 3
        // pages of 20, 20 and 1, which the page checks below expect.
        for (int i = 0; i < 40; i++) inventory.AddEquipItem(Item(3, 1));
        var sword = Item(1, 3, extras: 2, grade: 2);
        inventory.AddEquipItem(sword);

        var screen = Open(scene);
        Assert.Equal("1/3", Page(screen, ItemTab));
        Assert.Equal(20, Tiles(screen, ItemTab).Length);
        Assert.Equal("2/3", Page(scene.Run("press UIInventoryTabItem.NextPage", "show"), ItemTab));
        Assert.Equal("1/3", Page(scene.Run("press UIInventoryTabItem.PreviousPage", "show"), ItemTab));
        screen = scene.Run("press UIInventoryTabItem.LastPage", "show");
        Assert.Equal("3/3", Page(screen, ItemTab));
        Assert.Single(Tiles(screen, ItemTab));
        Assert.Equal("1/3", Page(scene.Run("press UIInventoryTabItem.FirstPage", "show"), ItemTab));

        // The sword with two extra options sorts first.
        screen = scene.Run("press ItemEquipmentUI#0.OpenPopupInfo", "wait 0.5", "show");
        Assert.Contains("itemNameTxt: <color=#FFDE00>Mighty Swift Iron Sword</color>", screen);
        Assert.Contains("itemTypeText: Weapon", screen);
        Assert.Contains("itemRarityTxt: Rarity: <color=#FFDE00>Rare</color>", screen);
        Assert.Contains("<color=#565656>+1 Min Damage</color> | Extra Stats : | <color=#003399>+10 Strength</color>", screen);
        Assert.Contains("itemPriceText: 85", screen);
        // While the item is locked the sell button is disabled and pressing Sell does nothing.
        // Unlocking restores the button.
        screen = scene.Run("press PopupInventoryItemInfo.LockFunction", "show");
        Assert.Contains("buttonLockText: Unlock", screen);
        Assert.Contains("PopupInventoryItemInfo/sellButton: [disabled button]", screen);
        Assert.Contains("nothing happens", scene.Run("press PopupInventoryItemInfo.Sell"));
        screen = scene.Run("press PopupInventoryItemInfo.LockFunction", "show");
        Assert.Contains("buttonLockText: Lock", screen);
        Assert.DoesNotContain("sellButton: [disabled button]", screen);

        // Use equips the sword and puts the old one back in the bag.
        screen = scene.Run("press PopupInventoryItemInfo.Use", "wait 0.5", "show");
        Assert.Contains("popups: \n", screen);
        Assert.Same(sword, inventory.weapon);
        Assert.Contains(oldSword, inventory.equipItems);
        Assert.DoesNotContain(sword, inventory.equipItems);
        // After the swap, the old sword with its one extra option outranks the 40 fillers with
        // none, so it takes the first tile.
        Assert.Equal("+7", Tiles(screen, ItemTab)[0]);

        screen = scene.Run("press ItemEquipmentUI#0.OpenPopupInfo", "wait 0.5", "show");
        Assert.Contains("itemPriceText: 55", screen);
        // Gold shows 55, exactly the listed price, and the bag drops to 40 items, so the page
        // count falls to 2.
        screen = scene.Run("press PopupInventoryItemInfo.Sell", "wait 0.5", "show");
        Assert.Contains("ShareContent/goldText: 55", screen);
        Assert.Equal(40, inventory.equipItems.Count);
        Assert.Equal("1/2", Page(screen, ItemTab));
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void FilterByTypeGradeAndRaritySortsByExtrasAndSellAllSellsWhatItShowsButLockedItems()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        var swordRare = Item(1, 2, extras: 3, grade: 3);
        // Extra counts are: +2 has 3, +4 has 2, +3 has 1, and +1 and +5 have none. The first three
        // tiles are fixed, but the last two tie, so they are compared after sorting.
        foreach (var item in new[] { Item(1, 1), swordRare, Item(2, 3, extras: 1, grade: 2), Item(2, 4, extras: 2, grade: 3), Item(2, 5, grade: 4) })
            inventory.AddEquipItem(item);
        var tiles = Tiles(Open(scene), ItemTab);
        Assert.Equal(new[] { "+2", "+4", "+3" }, tiles.Take(3));
        Assert.Equal(new[] { "+1", "+5" }, tiles.Skip(3).Order());

        // "All" off clears every category; then shields only (type bit 2), grade 3 to 8, two extra options (rarity
        // bit 2): one shield of the three passes.
        var screen = scene.Run("press UIInventoryTabItem.OpenFilterSetting", "wait 0.5",
            "press EToggle#0.Toggle", "press UIFilterToggle#0.ToggleAll", "press EToggle#2.Toggle", "press UIFilterToggle#0.ToggleAny",
            "press UIFilterRange.IncreaseMin", "press UIFilterRange.IncreaseMin",
            "press EToggle#8.Toggle", "press UIFilterToggle#1.ToggleAll", "press EToggle#11.Toggle", "press UIFilterToggle#1.ToggleAny", "show");
        Assert.Contains("gradeFilter/minText: 3", screen);
        screen = scene.Run("press PopupConfigFiltering.ApplyFilter", "wait 0.5", "show");
        // Of the three shields, +3 is grade 2 and +5 has no extra option, which leaves only +4
        // (grade 3, two extras).
        Assert.Equal(new[] { "+4" }, Tiles(screen, ItemTab));
        Assert.Equal("1/1", Page(screen, ItemTab));

        screen = SellAll(scene);
        // Sell all sells only the filtered +4 shield, for 140 gold, and leaves four items in the
        // bag.
        Assert.Contains("ShareContent/goldText: 140", screen);
        Assert.Empty(Tiles(screen, ItemTab));
        Assert.Equal(4, inventory.equipItems.Count);
        // The last page of an empty list stays on page one.
        Assert.DoesNotContain("error:", scene.Run("press UIInventoryTabItem.LastPage"));

        // After the reset all four items show again. The first tile is swordRare with three
        // extras, and it is locked before the second sale.
        screen = scene.Run("press UIInventoryTabItem.OpenFilterSetting", "wait 0.5", "press PopupConfigFiltering.ResetFilter",
            "press PopupConfigFiltering.ApplyFilter", "wait 0.5", "press ItemEquipmentUI#0.OpenPopupInfo", "wait 0.5",
            "press PopupInventoryItemInfo.LockFunction", "press PopupInventoryItemInfo.Close", "wait 0.5", "show");
        Assert.Equal(4, Tiles(screen, ItemTab).Length);
        screen = SellAll(scene);
        // The three unlocked items add 305 gold to the earlier 140.
        Assert.Contains("ShareContent/goldText: 445", screen);
        Assert.Equal(new[] { "+2" }, Tiles(screen, ItemTab));
        Assert.Same(swordRare, Assert.Single(inventory.equipItems));
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void MiscPagesAndSellAllPayAtMostTheStackLimit()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var misc = GameSystem.gameData.Inventory.miscItems;
        // The stack of 150 is added first but shows last, alone on page 2 after the twenty stacks
        // of 2.
        misc.Add(new ItemStackableData(104, 1, 150));
        for (int i = 0; i < 20; i++) misc.Add(new ItemStackableData(101, 1, 2));
        Open(scene);
        var screen = scene.Run("press PanelInventory.OpenTab 1", "show");
        Assert.Equal("1/2", Page(screen, MiscTab));
        Assert.Equal(Enumerable.Repeat("2", 20), Tiles(screen, MiscTab));
        screen = scene.Run("press UIInventoryTabMisc.NextPage", "show");
        Assert.Equal("2/2", Page(screen, MiscTab));
        Assert.Equal(new[] { "150" }, Tiles(screen, MiscTab));

        // 20 x 2 x 10 for the shards, and only 99 of the 150 cores at 200.
        screen = SellAll(scene);
        // 400 + 19800 = 20200. The misc list still empties completely, including the 51 cores that
        // were not paid for.
        Assert.Contains("ShareContent/goldText: 20200", screen);
        Assert.Empty(Tiles(screen, MiscTab));
        Assert.Empty(misc);
        Assert.DoesNotContain("error:", scene.Run("press UIInventoryTabMisc.LastPage"));
        Assert.DoesNotContain("error:", screen);
    }

    // After a sell all the page count was not refreshed, and the page just past the new last one stayed
    // shown, empty, under the old page count.
    [Fact]
    public void SellAllOnTheLastPageRefreshesThePageCountAndShowsNoEmptyPage()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        // 21 items of which only the first can be sold.
        void Add(bool misc)
        {
            // Only i == 0 stays unlocked, so each sell all removes exactly one item from the tab.
            for (int i = 0; i < 21; i++)
                if (misc) inventory.miscItems.Add(new ItemStackableData(101, 1, 1) { isLocked = i > 0 });
                else inventory.AddEquipItem(Item(1, 1, locked: i > 0));
        }
        Add(false);
        Add(true);
        Open(scene);
        foreach (var (tab, index) in new[] { (ItemTab, 0), (MiscTab, 1) })
        {
            // TrimEnd gives the component name used in press commands, for example
            // "UIInventoryTabItem".
            var name = tab.TrimEnd('/');
            var screen = scene.Run($"press PanelInventory.OpenTab {index}", $"press {name}.NextPage", "show");
            Assert.Equal("2/2", Page(screen, tab));
            Assert.Single(Tiles(screen, tab));
            screen = SellAll(scene);
            // Selling the one unlocked item leaves 20 locked items, a single page, so the view
            // falls back to page 1 of 1.
            Assert.Equal("1/1", Page(screen, tab));
            Assert.Equal(20, Tiles(screen, tab).Length);

            // Another 21 items, one of them unlocked, make 41 in the tab, or three pages. After
            // ReloadInventory and NextPage the view is on page 2.
            Add(tab == MiscTab);
            screen = scene.Run("press PanelInventory.ReloadInventory", $"press {name}.NextPage", "show");
            Assert.Equal("2/3", Page(screen, tab));
            screen = SellAll(scene);
            // Selling that one item leaves 40, two full pages, and the view stays on page 2.
            Assert.Equal("2/2", Page(screen, tab));
            Assert.Equal(20, Tiles(screen, tab).Length);
            Assert.DoesNotContain("error:", screen);
        }
    }
}
