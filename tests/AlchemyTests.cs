/// <summary>
/// Drives the alchemy forge screen through TestScene commands and checks both the dump and the
/// inventory underneath: enhancing a level 3 sword, upgrading a level 10 grade 2 cap, an enhance
/// greyed out for lack of shards, the running level that forged items map back to, and a seeded
/// failed enhance that still uses up the materials and gold. Open presses through the tutorial
/// before dumping the screen, and Icons reads the level labels of the listed items in order, so
/// each test can tie icon #0 and #1 to a known item.
/// </summary>
public class AlchemyTests
{
    /// <summary>
    /// Path prefix of the forge tab's widgets in the show output; assertions append a widget path
    /// and its text.
    /// </summary>
    const string Tab = "UITabAlchemyForgeItem/";

    /// <summary>
    /// Opens the alchemy panel, waits, completes the tutorial, waits again and returns the dump of
    /// the resulting screen.
    /// </summary>
    static string Open(TestScene scene) =>
        scene.Run("press PanelMain.OpenAlchemy", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");

    /// <summary>
    /// Keeps the lines of each item icon's addition label and returns the text after ": ", such as
    /// "+3" for a level 3 item, in screen order.
    /// </summary>
    static string[] Icons(string screen) =>
        screen.Split('\n').Where(l => l.Contains("ItemAlchemyIconUI(Clone)/addition")).Select(l => l.Split(": ")[1]).ToArray();

    [Fact]
    public void ForgeListsEquippedThenBagItemsEnhancesAndUpgrades()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        var sword = InventoryTests.Item(1, 3, extras: 1);
        var cap = InventoryTests.Item(3, 10, grade: 2);
        inventory.AddEquipItem(cap);
        inventory.weapon = sword;
        inventory.AddMiscItem(new ItemStackableData(101, 1, 5));
        inventory.AddMiscItem(new ItemStackableData(103, 1, 2));
        GameSystem.gameData.gold = 10000;
        // The equipped weapon is listed before the bag's cap, so icon #0 is the sword and #1 the
        // cap, as the presses below assume.
        Assert.Equal(new[] { "+3", "+10" }, Icons(Open(scene)));

        // Level 3 of grade 1: an enhance to level 4 for one shard and 50 + 2 x 25 gold.
        var screen = scene.Run("press ItemAlchemyIconUI#0.OnClick", "show");
        Assert.Contains(Tab + "itemInfoText: Mighty Iron Sword | Level : <color=green>3</color> -> <color=green>4</color> | Grade : <color=yellow>1</color> | <color=#4F9DFF>Magic</color>", screen);
        Assert.Contains(Tab + "itemRequirementUIs0/quantityText: <color=green>5</color>/1", screen);
        Assert.Contains(Tab + "alchemyCost: 100", screen);
        // At level 3 only an enhance is offered, so no upgrade button appears.
        Assert.DoesNotContain("upgradeButton", screen);
        screen = scene.Run("press UITabAlchemyForgeItem.ButtonEnhance", "show");
        Assert.Contains("HoverTextUI(Clone)/text: Enhanced item success", screen);
        Assert.Equal(4, sword.ILevel);
        Assert.Equal(new[] { "+4", "+10" }, Icons(screen));
        // 10000 starting gold less the 100 enhance cost; one of the five shards is used too.
        Assert.Contains("ShareContent/goldText: 9900", screen);
        Assert.Equal(4, inventory.GetCountOfMiscItemWithId(101));

        // Level 10 of grade 2: an upgrade to grade 3, at grade 2's cost of two stones and 1500 gold.
        screen = scene.Run("press ItemAlchemyIconUI#1.OnClick", "show");
        Assert.Contains("Level : <color=green>10</color> -> <color=red>1</color> | Grade : <color=yellow>2</color> -> <color=green>3</color>", screen);
        Assert.Contains(Tab + "itemRequirementUIs0/quantityText: <color=green>2</color>/2", screen);
        Assert.Contains(Tab + "alchemyCost: 1500", screen);
        screen = scene.Run("press UITabAlchemyForgeItem.ButtonUpgrade", "show");
        Assert.Contains("HoverTextUI(Clone)/text: Upgrade item success", screen);
        // The upgrade lifts the grade to 3, sets the level back to 1 and leaves the cap with one
        // extra option.
        Assert.Equal((3, 1, 1), (cap.IGrade, cap.ILevel, cap.extraOptionCount));
        // 9900 less the 1500 upgrade cost.
        Assert.Contains("ShareContent/goldText: 8400", screen);
        Assert.Equal(0, inventory.GetCountOfMiscItemWithId(103));
        // Now an enhance at running level 21: 7 shards (4 owned) and 550 gold.
        Assert.Contains(Tab + "itemRequirementUIs0/quantityText: <color=red>4</color>/7", screen);
        Assert.Contains(Tab + "alchemyCost: 550", screen);
        // With 4 shards of the 7 needed the button is disabled, and pressing it only makes the Run
        // output report that nothing happens.
        Assert.Contains(Tab + "enhanceButton: [disabled button]", screen);
        Assert.Contains("nothing happens", scene.Run("press UITabAlchemyForgeItem.ButtonEnhance"));
        Assert.DoesNotContain("error:", screen);

        // A forged item's level and grade give back the running level it was forged at.
        foreach (var (running, level, grade) in new[] { (10, 10, 1), (20, 10, 2), (21, 1, 3) })
        {
            // Running level 10 gives level 10 of grade 1, 20 gives level 10 of grade 2, and 21
            // gives level 1 of grade 3, the same running level as the capped cap above.
            var forged = DatabaseSystem.Get<RewardDatabase>().ItemGenerator.ForgeItemFromMonster(1, running, 0);
            Assert.Equal((level, grade), (forged.ILevel, forged.IGrade));
        }
    }

    [Fact]
    public void FailedEnhanceStillSpendsMaterialsAndGold()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var inventory = GameSystem.gameData.Inventory;
        var ring = InventoryTests.Item(6, 9, grade: 7);
        inventory.AddEquipItem(ring);
        // Exactly the 21 materials the enhance asks for, so a spent roll leaves none.
        inventory.AddMiscItem(new ItemStackableData(102, 1, 21));
        // Exactly the 1750 gold the enhance costs, so a spent roll leaves 0.
        GameSystem.gameData.gold = 1750;
        Open(scene);
        var screen = scene.Run("press ItemAlchemyIconUI#0.OnClick", "show");
        Assert.Contains(Tab + "itemRequirementUIs0/quantityText: <color=green>21</color>/21", screen);
        Assert.Contains(Tab + "alchemyCost: 1750", screen);
        // Grade 7 level 9 succeeds at about 59 in 100; seed 3 rolls above that.
        UnityEngine.Random.InitState(3);
        // Seeding just after the icon press means the enhance press is the first to draw from the
        // seeded sequence.
        screen = scene.Run("press UITabAlchemyForgeItem.ButtonEnhance", "show");
        Assert.Contains("HoverTextUI(Clone)/text: Enhanced item fail", screen);
        // The failed roll leaves the level at 9 while the next lines show gold and materials gone.
        Assert.Equal(9, ring.ILevel);
        Assert.Contains("ShareContent/goldText: 0", screen);
        Assert.Empty(inventory.miscItems);
        // With no gold and no materials left the enhance cannot be tried again.
        Assert.Contains(Tab + "enhanceButton: [disabled button]", screen);
        Assert.DoesNotContain("error:", screen);
    }
}
