/// <summary>
/// Checks state that lasts through a session or a restart: finished tutorials, the rate prompt's
/// session timer with its Later, Never and Rate answers, music and effects with their mute toggles,
/// and saved progress and inventory. TestScene.Restart starts the game again from its stored data.
/// After that the intro is waited out and the main menu opened by a press. Fights start from the
/// adventure panel and run to their result through CombatTests.Until.
/// </summary>
public class SessionTests
{
    /// <summary>
    /// This command opens the equipment panel, whose first opening shows a tutorial.
    /// </summary>
    const string Equipment = "press ShareContent.ButtonTabEquipment";

    [Fact]
    public void TutorialShowsUntilFinishedAndStaysFinishedAfterRestart()
    {
        using var scene = new TestScene();
        // The test waits 8 seconds on the intro before pressing OpenMainMenu. A new profile then
        // gets the main menu tutorial.
        var screen = scene.Run("wait 8", "press PanelIntro.OpenMainMenu", "wait 2.5", "show");
        Assert.Contains("popups: PopupTutorial\n", screen);
        // Closing it with the back key does not finish it.
        scene.Run("key escape", "wait 0.5", Equipment, "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5");
        // Back on the main menu the unfinished tutorial shows again, because only CompleteTutorial
        // finishes it.
        Assert.Contains("popups: PopupTutorial\n", scene.Run("key escape", "wait 2.5", "show"));
        screen = scene.Run("press TutorialUnit.CompleteTutorial", "wait 0.5", "show");
        Assert.Contains("panel: PanelMain\npopups: \n", screen);

        // Restart keeps the finished tutorials, so neither the main menu nor the equipment panel
        // shows one afterwards.
        scene.Restart();
        Assert.Contains("panel: PanelMain\npopups: \n", scene.Run("wait 8", "press PanelIntro.OpenMainMenu", "wait 2.5", "show"));
        screen = scene.Run(Equipment, "wait 2.5", "show");
        Assert.Contains("panel: PanelEquipment\npopups: \n", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void RatePromptWaitsForSessionTimeLaterPutsItOffAndNeverStopsIt()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        // Before any session time has built up, the back key shows only the quit prompt.
        Assert.Contains("popups: PopupQuit\n", scene.Run("key escape", "wait 0.5", "show"));
        var screen = scene.Run("press PopupQuit.Close", "wait 120", "key escape", "wait 0.5", "show");
        // After 120 seconds the rate prompt appears above the quit prompt. The list is top first,
        // which is why PopupRate is named before PopupQuit.
        Assert.Contains("popups: PopupRate, PopupQuit\n", screen);
        Assert.Contains("popups: PopupQuit\n", scene.Run("press PopupRate.Later", "wait 0.5", "show"));
        // Later adds two minutes to the session time it needs.
        Assert.Contains("popups: PopupQuit\n", scene.Run("press PopupQuit.Close", "wait 60", "key escape", "wait 0.5", "show"));
        // Later was pressed at about 120 seconds, so no prompt shows at 180 and it comes back at
        // 240.
        screen = scene.Run("press PopupQuit.Close", "wait 60", "key escape", "wait 0.5", "show");
        Assert.Contains("popups: PopupRate, PopupQuit\n", screen);
        // Never is kept through the restart: 130 seconds into the new session, only the quit
        // prompt shows.
        scene.Run("press PopupRate.Never", "press PopupQuit.Close");

        scene.Restart();
        scene.ToMainMenu();
        screen = scene.Run("wait 130", "key escape", "wait 0.5", "show");
        Assert.Contains("popups: PopupQuit\n", screen);
        Assert.DoesNotContain("error:", screen);
    }

    /// <summary>The rate prompt left showing over a fight's result, after the popup stack was cleared, still closes.</summary>
    [Fact]
    public void RatePromptLeftOverAResultClosesCleanly()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        // Waiting 120 seconds first makes the rate prompt come up when the fight ends.
        scene.Run("wait 120", "press PanelMain.OpenAdventure", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5",
            "press AdventureMapSelectUI.OpenMapData", "wait 0.5", "press MonsterSelectUI.Fight");
        Assert.Contains("PopupRate", CombatTests.Until(scene, "headerText: Obtain reward"));
        // ReturnEquipment opens the equipment panel, whose first opening shows a tutorial. Later
        // closes the rate prompt and the back key closes the tutorial, and neither may stay in the
        // popup list.
        var screen = scene.Run("wait 1", "press PopupCombatResult.ReturnEquipment", "wait 2.5", "press PopupRate.Later", "wait 0.5", "key escape", "wait 0.5");
        Assert.DoesNotContain("error:", screen);
        var popups = scene.Show().Split('\n').First(l => l.StartsWith("popups:"));
        Assert.DoesNotContain("PopupRate", popups);
        Assert.DoesNotContain("PopupTutorial", popups);
    }

    [Fact]
    public void RateOpensTheStorePageAndStopsAsking()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var log = new List<string>();
        // Collects log lines, because the store page opening is seen only as a log line that
        // starts with Application.OpenURL.
        UnityEngine.Application.logMessageReceived += (line, _, _) => log.Add(line);
        scene.Run("wait 120", "key escape", "wait 0.5", "press PopupRate.Rate", "press PopupQuit.Close");
        Assert.Contains(log, l => l.StartsWith("Application.OpenURL"));
        // After Rate, the prompt stays away even 300 seconds later.
        var screen = scene.Run("wait 300", "key escape", "wait 0.5", "show");
        Assert.Contains("popups: PopupQuit\n", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void ScreensPlayTheirMusicFightsPlayEffectsAndMuteTogglesAreStored()
    {
        using var scene = new TestScene();
        Assert.Contains("music: bg_main\n", scene.ToMainMenu() + scene.Show());
        scene.Run("press PanelMain.OpenAdventure", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5",
            "press AdventureMapSelectUI.OpenMapData", "wait 0.5", "press MonsterSelectUI.Fight");
        // Until runs the scene until the text appears. The first sfx_ effect shows the fight is
        // underway, with combat music playing.
        var screen = CombatTests.Until(scene, "effects: sfx_");
        Assert.Contains("music: bg_combat\n", screen);
        screen = CombatTests.Until(scene, "headerText: Obtain reward");
        // On the result screen the music stops and the win sound plays as an effect.
        Assert.Contains("music: none\n", screen);
        Assert.Matches("effects: .*bg_win", screen);
        Assert.Contains("music: bg_main\n", scene.Run("wait 1", "press PopupCombatResult.ReturnMainMenu", "wait 2.5", "show"));

        // Both toggles are switched off. After Restart the main menu still lists music and effects
        // as muted, and the fight prints no effects line.
        scene.Run("press SoundBG.Toggle", "press SoundEffect.Toggle");
        scene.Restart();
        scene.Run("wait 8", "press PanelIntro.OpenMainMenu", "wait 2.5");
        Assert.Contains("music: bg_main (muted), effects muted\n", scene.Show());
        scene.Run("press PanelMain.OpenAdventure", "wait 2.5", "press AdventureMapSelectUI.OpenMapData", "wait 0.5", "press MonsterSelectUI.Fight");
        screen = scene.Run("wait 3", "show");
        Assert.Contains("music: bg_combat (muted), effects muted\n", screen);
        Assert.DoesNotContain("effects: ", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void ProgressAndInventoryAreThereAgainAfterRestart()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        GameSystem.gameData.gem = 123;
        GameSystem.gameData.level = 3;
        GameSystem.gameData.Inventory.AddEquipItem(new ItemEquipmentData.Builder().CreateItem().SetItemLevel(4).SetItemGrade(2).SetTemplateId(1)
            .SetBaseProperties(new ItemPropertyValue[0]).SetExtraProperties(new ItemPropertyValue[0]).Build());
        scene.Run("press PanelMain.OpenAdventure", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5",
            "press AdventureMapSelectUI.OpenMapData", "wait 0.5", "press MonsterSelectUI.Fight");
        CombatTests.Until(scene, "headerText: Obtain reward");
        var before = scene.Run("wait 1", "press PopupCombatResult.ReturnMainMenu", "wait 2.5", "show");
        // The shared header lines, titles excluded, are kept for comparison after the restart. The
        // exp line must have moved off 0.00%, since the fight gave experience.
        var header = before.Split('\n').Where(l => l.StartsWith("ShareContent/") && !l.Contains("title")).ToList();
        Assert.Equal(4, header.Count);
        Assert.Contains("ShareContent/gemText: 123", header);
        Assert.Contains("ShareContent/levelText: 3", header);
        Assert.DoesNotContain("ShareContent/expText: 0.00%", header);
        int items = GameSystem.gameData.Inventory.equipItems.Count;

        scene.Restart();
        var screen = scene.Run("wait 8", "press PanelIntro.OpenMainMenu", "wait 2.5", "show");
        foreach (var line in header) Assert.Contains(line + "\n", screen);
        // The won fight leaves levelUnlock at 2 after the restart.
        Assert.Equal(2, GameSystem.gameData.levelUnlock);
        var bag = GameSystem.gameData.Inventory.equipItems;
        Assert.Equal(items, bag.Count);
        // The item added before the fight comes back first in the bag, with template 1, level 4
        // and grade 2.
        Assert.Equal((1, 4, 2), (bag[0].TemplateId, bag[0].ILevel, bag[0].IGrade));
        screen = scene.Run("press PanelMain.OpenAdventure", "wait 2.5", "press AdventureMapSelectUI.OpenMapData", "wait 0.5", "show");
        Assert.Contains("monsterNameText: Wild Rat", screen);
        Assert.DoesNotContain("error:", screen);
        // Profile values set where no screen listens, level-up included.
        var unwatched = new GameData();
        unwatched.gold = 7;
        unwatched.exp = 5000;
        // The gold of 7 and the level-up from 5000 exp are set on a new GameData, yet they are
        // expected back through GameSystem.gameData, with level 3 becoming 4.
        Assert.Equal((7, 4), (GameSystem.gameData.gold, GameSystem.gameData.level));
    }
}
