/// <summary>
/// Buys each of the three chests through TestScene commands and checks gold, gems and soul counts
/// and the bag against what each chest reveals: the normal chest one at a time and ten at once, the
/// soul chest that two Slime Cave runs fill, and the gem chest with its 120 s cooldown. Rewards
/// reads the revealed rewards from the screen dump and Count turns them into what they add to Bag,
/// so each purchase is checked by comparing Bag before and after it. Open presses through the
/// tutorial before dumping the screen.
/// </summary>
public class ChestTests
{
    /// <summary>
    /// Path prefix of the normal chest's popup in the show output.
    /// </summary>
    const string Normal = "PopupChestInfo/ChestInfoUINormal/";

    static string Open(TestScene scene) =>
        scene.Run("press PanelMain.OpenChest", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");

    /// <summary>Equipment count plus material quantities.</summary>
    static int Bag => GameSystem.gameData.Inventory.equipItems.Count + GameSystem.gameData.Inventory.miscItems.Sum(m => m.quantity);

    /// <summary>The revealed rewards of a chest: "+level" for equipment, the quantity for materials.</summary>
    static string[] Rewards(string screen, string chest = "ChestInfoUINormal") =>
        screen.Split('\n').Where(l => l.Contains(chest + "/afterOpenObject/itemReward")).Select(l => l.Split(": ")[1]).ToArray();

    /// <summary>How much the rewards add to Bag.</summary>
    static int Count(params string[] rewards) => rewards.Sum(r => r.StartsWith("+") ? 1 : int.Parse(r));

    [Fact]
    public void NormalChestBuyOneAndTenTakeGoldAndPutTheRolledItemsInTheBag()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        // 1650 is 150 + 150 + 1350: two single buys and one ten-buy use it up exactly.
        GameSystem.gameData.gold = 1650;
        // The price shows yellow while gold covers it; it turns red once gold runs out.
        Assert.Contains("PanelChest/normalChestRequire: <color=yellow>150</color>", Open(scene));
        var screen = scene.Run("press PanelChest.OpenChest 0", "wait 0.5", "show");
        Assert.Contains(Normal + "preOpenObj/buy1PriceText: <color=yellow>150</color>", screen);
        // 1350 is nine times the 150 single price.
        Assert.Contains(Normal + "preOpenObj/buy10PriceText: <color=yellow>1350</color>", screen);

        // Input is refused while the chest shakes and the items are revealed.
        Assert.Contains("input refused", scene.Run("press ChestInfoUINormal.Buy 1", "press ChestInfoUINormal.BuyAgain"));
        // Three seconds lets the reveal finish; gold is 1650 − 150 = 1500.
        screen = scene.Run("wait 3", "show");
        Assert.Contains("ShareContent/goldText: 1500", screen);
        // A single reward shows, and the bag held nothing before, so Bag equals that one reward's
        // count, for example 5 for a stack of five or 1 for "+3".
        Assert.Equal(Count(Assert.Single(Rewards(screen))), Bag);
        int bag = Bag;
        // BuyAgain buys one more at 150: 1500 − 150 = 1350.
        screen = scene.Run("press ChestInfoUINormal.BuyAgain", "wait 3", "show");
        Assert.Contains("ShareContent/goldText: 1350", screen);
        Assert.Equal(bag + Count(Assert.Single(Rewards(screen))), Bag);

        // Ten chests for the price of nine; then too little gold is left to try again.
        bag = Bag;
        // Closing and reopening the chest gets back to its buy buttons; eight seconds covers the
        // reveal of ten items.
        screen = scene.Run("press PopupChestInfo.Close", "wait 0.5", "press PanelChest.OpenChest 0", "wait 0.5", "press ChestInfoUINormal.Buy 10", "wait 8", "show");
        // 1350 − 1350 leaves no gold.
        Assert.Contains("ShareContent/goldText: 0", screen);
        Assert.Equal(10, Rewards(screen).Length);
        Assert.Equal(bag + Count(Rewards(screen)), Bag);
        // With 0 gold left the single price of 150 cannot be paid, so try again is disabled.
        Assert.Contains(Normal + "afterOpenObject/tryAgainButton: [disabled button]", screen);
        screen = scene.Run("press PopupChestInfo.Close", "wait 0.5", "show");
        // The same 150 price, now red because 0 gold cannot pay it.
        Assert.Contains("PanelChest/normalChestRequire: <color=red>150</color>", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void SoulsWonInFightsFillASoulChestThatBuyOpens()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var screen = Open(scene);
        // A fresh game has no soul chest, shown red.
        Assert.Contains("PanelChest/soulChestCurrentCount: <color=red>0</color>/5", screen);
        // With no chest filled its buy button is disabled.
        Assert.Contains("buyButton: [disabled button]", scene.Run("press PanelChest.OpenChest 1", "wait 0.5", "show"));
        // Back to the main menu for the instance map runs.
        scene.Run("press PopupChestInfo.Close", "wait 0.5", "press ShareContent.ButtonTabMenu", "wait 2.5");

        // Slime Cave's three units give three souls a run; five fill a chest.
        for (int i = 0; i < 2; i++)
        {
            // Opens the instance map list, skips its tutorial and fights map #0, Slime Cave.
            scene.Run("press PanelMain.OpenInstanceMap", "wait 2.5", "press TutorialUnit.CompleteTutorial", "press InstanceMapSelectUI#0.OpenMapData");
            // Until steps the fight to its reward popup; each run there pays three souls.
            Assert.Contains("soulText: 3", CombatTests.Until(scene, "headerText: Obtain reward"));
            // Leaves the reward popup and waits for the main menu before the next run.
            scene.Run("wait 1", "press PopupCombatResult.ReturnMainMenu", "wait 8");
        }
        screen = scene.Run("press PanelMain.OpenChest", "wait 2.5", "show");
        // Two runs give six souls: five fill the one chest soulChestCurrentCount now shows, and
        // the sixth is the 1 of soulChestCurrentMonster.
        Assert.Contains("PanelChest/soulChestCurrentCount: 1/5", screen);
        Assert.Contains("PanelChest/soulChestCurrentMonster: 1/5", screen);

        int bag = Bag;
        screen = scene.Run("press PanelChest.OpenChest 1", "wait 0.5", "press ChestInfoUISoul.Buy", "wait 4", "show");
        Assert.Matches("ChestInfoUISoul/afterOpenObject/itemName: .+", screen);
        // The only filled chest is being opened, so there is none to try again.
        Assert.Contains("ChestInfoUISoul/afterOpenObject/tryAgainButton: [disabled button]", screen);
        Assert.Equal(bag + Count(Assert.Single(Rewards(screen, "ChestInfoUISoul"))), Bag);
        screen = scene.Run("press PopupChestInfo.Close", "wait 0.5", "show");
        // Buying used the one chest; the spare soul stays at 1/5 below.
        Assert.Contains("PanelChest/soulChestCurrentCount: <color=red>0</color>/5", screen);
        Assert.Contains("PanelChest/soulChestCurrentMonster: 1/5", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void GemChestTakesGemsAndWaitsForItsCooldown()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        // A fresh game has no cooldown running.
        Assert.Contains("PanelChest/gemChestTimeRequire: Available", Open(scene));
        var screen = scene.Run("press PanelChest.OpenChest 2", "wait 0.5", "press ChestInfoUIGem.Buy", "wait 4", "show");
        // The game starts with 500 gems and a gem chest costs 50: 500 − 50 = 450.
        Assert.Contains("ShareContent/gemText: 450", screen);
        Assert.Matches("ChestInfoUIGem/afterOpenObject/itemName: .+", screen);
        Assert.Contains("ChestInfoUIGem/afterOpenObject/tryAgainButton: [disabled button]", screen);
        // The bag was empty, so its size is just this reward's count.
        int bag = Count(Assert.Single(Rewards(screen, "ChestInfoUIGem")));
        Assert.Equal(bag, Bag);

        // 120 s of cooldown, shown as minutes:seconds.
        screen = scene.Run("press PopupChestInfo.Close", "wait 0.5", "show");
        // A few seconds into the 120 s cooldown about 115 s remain, which prints as 1:5 followed
        // by one more digit.
        Assert.Matches(@"PanelChest/gemChestTimeRequire: Avaiable in 1:5\d\n", screen);
        screen = scene.Run("press PanelChest.OpenChest 2", "wait 0.5", "show");
        // The 50-gem price shows red during the cooldown though 450 gems would pay it, and the buy
        // press does nothing.
        Assert.Contains("ChestInfoUIGem/preOpenObj/chestRemaining: <color=red>50</color>", screen);
        Assert.Contains("nothing happens", scene.Run("press ChestInfoUIGem.Buy"));

        // Seconds take two digits.
        Assert.Matches(@"PanelChest/gemChestTimeRequire: Avaiable in 1:0\d\n", scene.Run("press PopupChestInfo.Close", "wait 50", "show"));
        // Seventy more seconds take the total wait past 120 s, ending the cooldown.
        screen = scene.Run("wait 70", "show");
        Assert.Contains("PanelChest/gemChestTimeRequire: Available", screen);
        screen = scene.Run("press PanelChest.OpenChest 2", "wait 0.5", "press ChestInfoUIGem.Buy", "wait 4", "show");
        // A second 50 gems: 450 − 50 = 400.
        Assert.Contains("ShareContent/gemText: 400", screen);
        Assert.Equal(bag + Count(Assert.Single(Rewards(screen, "ChestInfoUIGem"))), Bag);
        Assert.DoesNotContain("error:", screen);
    }
}
