/// <summary>
/// Tests for the shop and the ad flows, each on a fresh TestScene that has already passed the intro
/// and the tutorial. The shop test checks the listed item quantities and the info panel for one
/// item. The free gems test checks a rewarded video and that its gems survive a restart. The ads
/// test checks the banner during fights and the interstitial countdown after a win, which shows
/// only once the cooldown has passed and can be cancelled.
/// </summary>
public class ShopAndAdsTests
{
    [Fact]
    public void GoodsListTheShopItemsAndOneOpensInTheInfoPanel()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var screen = scene.Run("press PanelMain.OpenShop", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");
        // Each quantity line of the item list is reduced to its value, in screen order, so the
        // third item (index 2) is the one holding 3.
        Assert.Equal(new[] { "10", "10", "3", "1" },
            screen.Split('\n').Where(l => l.Contains("ItemSellableUI(Clone)/itemQuantityText")).Select(l => l.Split(": ")[1]));
        Assert.DoesNotContain("tabItemInfo/", screen);
        // Index 2 is zero-based, so it opens the third item, the one whose quantity was 3 above.
        screen = scene.Run("press ItemSellableUI#2.OpenUIItem", "show");
        Assert.Contains("tabItemInfo/nameText: Upgrade Stone", screen);
        Assert.Contains("tabItemInfo/descriptionText: Raises an item's grade.", screen);
        Assert.Contains("tabItemInfo/priceText: 60", screen);
        Assert.Contains("tabItemInfo/quantityText: 3", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void FreeGemsVideoAddsFifteenToTwentyFourGems()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        Assert.Contains("popups: PopupFreeGems", scene.Run("press ShareContent.GetFreeGems", "wait 0.5", "show"));
        var screen = scene.Run("press PopupFreeGems.OpenAds", "wait 0.5", "show");
        // An empty popup list means the free gems popup closed once the video ended.
        Assert.Contains("popups: \n", screen);
        int gems = int.Parse(CombatTests.Text(screen, "ShareContent/gemText"));
        // A new save starts at 500 gems, so a reward of 15 to 24 gives 515 to 524.
        Assert.InRange(gems, 515, 524);
        // Restart rebuilds on the same PlayerPrefs file, so the gem count must be read back from
        // the save.
        scene.Restart();
        Assert.Contains("ShareContent/gemText: " + gems, scene.Show());
        Assert.DoesNotContain("error:", screen);
    }

    /// <summary>
    /// Last is used so that the most recent popup list wins when the text holds several show
    /// outputs.
    /// </summary>
    static string Popups(string screen) => screen.Split('\n').Last(l => l.StartsWith("popups: "));

    static string Win(TestScene scene)
    {
        scene.Run("press PanelMain.OpenAdventure", "wait 2.5", "press TutorialUnit.CompleteTutorial", "press AdventureMapSelectUI.OpenMapData",
            "wait 0.5", "press MonsterSelectUI.Fight");
        // Returns the screen text once the combat result header appears, so callers can check the
        // banner state during that fight.
        return CombatTests.Until(scene, "headerText: Obtain reward");
    }

    [Fact]
    public void BannerDuringFightsAndACountdownAdAfterAWinOncePerCooldown()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        Assert.Contains("banner: hidden", scene.Show());
        // Past the 60 s cooldown of session time the first win counts down 5 s, then shows the interstitial.
        scene.Run("wait 50");
        Assert.Contains("banner: shown, interstitials shown: 0", Win(scene));
        var screen = scene.Run("wait 1", "show");
        Assert.Contains("PopupAds", Popups(screen));
        Assert.Contains("PopupAds/adsText: 5", screen);
        // Three seconds after the count read 5 it reads 2.
        Assert.Contains("PopupAds/adsText: 2", scene.Run("wait 3", "show"));
        // Two more seconds end the countdown, so the popup is gone and the interstitial count
        // rises to 1.
        screen = scene.Run("wait 2", "show");
        Assert.DoesNotContain("PopupAds", Popups(screen));
        Assert.Contains("banner: shown, interstitials shown: 1", screen);
        Assert.Contains("banner: hidden, interstitials shown: 1", scene.Run("press PopupCombatResult.ReturnMainMenu", "wait 2.5", "show"));

        // A second win within the cooldown shows no ad.
        Win(scene);
        Assert.DoesNotContain("PopupAds", Popups(scene.Run("wait 6", "show")));
        // Another 60 s puts the next win past the cooldown again.
        scene.Run("press PopupCombatResult.ReturnMainMenu", "wait 60");

        // Past it again, cancelling the countdown keeps the interstitial from showing.
        Win(scene);
        Assert.Contains("PopupAds", Popups(scene.Run("wait 3", "show")));
        // The 5 s wait is longer than what is left of the countdown, so an uncancelled ad would
        // have shown by now.
        screen = scene.Run("press PopupAds.CancelAds", "wait 5", "show");
        Assert.DoesNotContain("PopupAds", Popups(screen));
        Assert.Contains("interstitials shown: 1", screen);
        Assert.DoesNotContain("error:", screen);
    }
}
