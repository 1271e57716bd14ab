public class NavigationTests
{
    /// <summary>Opens a panel and checks it is current; a first opening's tutorial is left open.</summary>
    static string Open(TestScene scene, string press, string panel)
    {
        var screen = scene.Run(press, "wait 2.5", "show");
        Assert.Contains("panel: " + panel, screen);
        Assert.DoesNotContain("error:", screen);
        return screen;
    }

    [Fact]
    public void MainMenuOpensEachPanelAndTheBackKeyComesBack()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        foreach (var (method, panel, back) in new[] { ("OpenAdventure", "PanelAdventure", true), ("OpenShop", "PanelShop", true),
            ("OpenInstanceMap", "PanelInstance", true), ("OpenAlchemy", "PanelAlchemy", true), ("OpenChest", "PanelChest", false),
            ("OpenForgottenTower", "PanelForgottenTower", false) })
        {
            // The back key closes the tutorial popup first, then leaves a panel that has its own back.
            if (Open(scene, "press PanelMain." + method, panel).Contains("popups: PopupTutorial"))
                Assert.Contains("panel: " + panel + "\npopups: \n", scene.Run("key escape", "wait 0.5", "show"));
            if (!back)
                Open(scene, "key escape", panel);
            Open(scene, back ? "key escape" : "press ShareContent.ButtonTabMenu", "PanelMain");
        }

        foreach (var (method, panel) in new[] { ("ButtonTabEquipment", "PanelEquipment"), ("ButtonTabInventory", "PanelInventory"),
            ("ButtonTabSkill", "PanelSkills"), ("ButtonTabShop", "PanelShop"), ("ButtonTabMenu", "PanelMain") })
            Open(scene, "press ShareContent." + method, panel);

        // The shop's tab highlights follow the open tab, and go back to the default tab when the shop opens again.
        var shop = UISystem.GetPanel<PanelShop>();
        var marks = Enumerable.Range(0, 3).Select(_ => new UnityEngine.GameObject().AddComponent<UnityEngine.UI.Image>()).ToArray();
        foreach (var (field, value) in new (string, object)[] { ("tabSelects", marks), ("tabSelectOn", UnityEngine.Sprite.Create("on")), ("tabSelectOff", UnityEngine.Sprite.Create("off")) })
            typeof(sPanelTab).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(shop, value);
        Open(scene, "press ShareContent.ButtonTabShop", "PanelShop");
        scene.Run("press PanelShop.OpenTab 1", "press ShareContent.ButtonTabMenu", "wait 2.5");
        Open(scene, "press ShareContent.ButtonTabShop", "PanelShop");
        Assert.Equal(new[] { "on", "off", null }, marks.Select(m => m.sprite?.name));
        Open(scene, "press ShareContent.ButtonTabMenu", "PanelMain");

        // On the main menu the back key asks to quit; the quit prompt ignores it.
        var screen = scene.Run("key escape", "wait 0.5", "key escape", "wait 0.5", "show");
        Assert.Contains("panel: PanelMain\npopups: PopupQuit\n", screen);
        Assert.False(UnityEngine.Engine.quitRequested);
        scene.Run("press PopupQuit.Quit");
        Assert.True(UnityEngine.Engine.quitRequested);
    }

    /// <summary>
    /// The popup stack: closing a popup shown over another brings the one beneath back
    /// (shown again, so it is rebuilt) and current, so the back key closes it before the panel's own back.
    /// </summary>
    [Fact]
    public void ClosingATopPopupBringsBackTheOneBeneath()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var item = new ItemEquipmentData.Builder().CreateItem().SetItemLevel(2).SetItemGrade(1).SetTemplateId(1)
            .SetBaseProperties(new[] { new ItemPropertyValue(ItemStat.HITPOINT_POINT, 90) }).SetExtraProperties(new ItemPropertyValue[0]).Build();
        GameSystem.gameData.Inventory.weapon = item;
        scene.Run("press ShareContent.ButtonTabEquipment", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5");

        var screen = scene.Run("press PanelEquipment.OpenHeroInformationPopup", "press ItemEquipmentUI.OpenPopupInfo", "wait 0.5", "show");
        Assert.Contains("popups: PopupEquipmentItemInfo, PopupHeroInformation\n", screen);
        Assert.Contains("HP :338 <color=#9AEF3F>+90</color>", screen);

        screen = scene.Run("press PopupEquipmentItemInfo.Unload", "wait 0.5", "show");
        Assert.Contains("popups: PopupHeroInformation\n", screen);
        Assert.Contains("HP :338 <color=#9AEF3F>+0</color>", screen);

        Assert.Contains("panel: PanelEquipment\npopups: \n", scene.Run("key escape", "wait 0.5", "show"));
        screen = scene.Run("key escape", "wait 2.5", "show");
        Assert.Contains("panel: PanelMain\npopups: \n", screen);
        Assert.DoesNotContain("error:", screen);

        // Closing the popup registered first (combat) from under a dialog takes it off the stack like any other, so
        // closing the dialog does not show it again.
        UISystem.ShowPopup<PopupCombat>();
        UISystem.ShowPopup<PopupDialog>().ShowMessageDialog("Match", "Failed to get match! Please try again!");
        UISystem.GetPopup<PopupCombat>().Close();
        screen = scene.Run("wait 0.5", "press PopupDialog.Close", "wait 0.5", "show");
        Assert.Contains("panel: PanelMain\npopups: \n", screen);
        Assert.DoesNotContain("error:", screen);
    }
}
