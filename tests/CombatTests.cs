/*
 * Plays adventure and instance fights through TestScene and checks what a win or a loss pays into
 * the header and the inventory, then unit-tests the combat math directly. Until steps the scene in
 * half-second waits, failing on any error line, until a given text appears, and Text reads one
 * value from the screen dump; ChestTests reuses Until for its runs. CombatRuleTests seeds
 * UnityEngine.Random so the hit, critical and double-turn rolls repeat from run to run, and checks
 * how hero stats grow with level and that monster stats read back as stored.
 */
using Utils;

public class CombatTests
{
    /// <summary>
    /// First command of every adventure trip from the main menu.
    /// </summary>
    const string Adventure = "press PanelMain.OpenAdventure";

    /// <summary>Runs half-second waits until the screen shows text; returns that screen.</summary>
    internal static string Until(TestScene scene, string text)
    {
        // 240 steps of 0.5 s allow up to 120 s of game time before the test fails.
        for (int i = 0; i < 240; i++)
        {
            var screen = scene.Run("wait 0.5", "show");
            // Every intermediate screen is checked too, so an error partway through a fight fails
            // at once.
            Assert.DoesNotContain("error:", screen);
            if (screen.Contains(text)) return screen;
        }
        // Fails the test, naming the text that never appeared.
        throw new Xunit.Sdk.XunitException("never shown: " + text);
    }

    /// <summary>The text shown at a path ending in name.</summary>
    internal static string Text(string screen, string name) =>
        screen.Split('\n').First(l => l.Contains(name + ": ")).Split(name + ": ")[1];

    [Fact]
    public void AdventureWinAddsRewardsAndRaisesTheUnlockLevel()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var screen = scene.Run(Adventure, "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");
        Assert.Contains("mapName: Whispering Meadow", screen);
        // A fresh game shows only the first map.
        Assert.DoesNotContain("Goblin Woods", screen);

        screen = scene.Run("press AdventureMapSelectUI.OpenMapData", "wait 0.5", "press UITabSelectMonster.DecreaseTime", "show");
        Assert.Contains("monsterNameText: Slime", screen);
        Assert.DoesNotContain("Wild Rat", screen);
        Assert.Contains("timeText: 6/6", screen);
        // At unlock level 1 the level 1 Slime is fought once whatever the streak says.
        scene.Run("press MonsterSelectUI.Fight");
        screen = Until(scene, "headerText: Obtain reward");
        // One fight was made, 1/1, although the streak count read 6/6.
        Assert.Contains("currentRaidInfo: 1/1", screen);
        var gold = Text(screen, "winObj/goldText");
        // The reward is added to the 500 gems the game starts with.
        var gems = 500 + int.Parse(Text(screen, "winObj/gemText"));
        // 10 exp is 31.25% of a level, so level 1 takes 10 / 0.3125 = 32 exp.
        Assert.Contains("expText: 10 | (31.25%)", screen);
        Assert.Contains("soulText: 1", screen);
        // The soul counter's first part now reads 1 after one fight.
        Assert.Equal("1", DatabaseSystem.Get<RewardDatabase>().SpecialChest.currentSoulCountString.Split('/')[0]);

        screen = scene.Run("wait 1", "press PopupCombatResult.ReturnMainMenu", "wait 2.5", "show");
        Assert.Contains("panel: PanelMain", screen);
        // The popup list is empty after returning.
        Assert.Contains("popups: \n", screen);
        Assert.Contains("ShareContent/goldText: " + gold, screen);
        Assert.Contains("ShareContent/gemText: " + gems, screen);
        Assert.Contains("ShareContent/expText: 31.25%", screen);

        // The unlock level is now 2: the Wild Rat shows, and the Slime below it can be fought in a streak, enough to level up.
        screen = scene.Run(Adventure, "wait 2.5", "press AdventureMapSelectUI.OpenMapData", "wait 0.5",
            "press UITabSelectMonster.IncreaseTime", "press UITabSelectMonster.IncreaseTime", "press UITabSelectMonster.IncreaseTime",
            "press UITabSelectMonster.IncreaseTime", "show");
        Assert.Contains("monsterNameText: Wild Rat", screen);
        // Four IncreaseTime presses set the streak to 4 of 6.
        Assert.Contains("timeText: 4/6", screen);
        var inventory = GameSystem.gameData.Inventory;
        int bag = inventory.equipItems.Count + inventory.miscItems.Count;
        scene.Run("press MonsterSelectUI.Fight");
        screen = Until(scene, "headerText: Obtain reward");
        // All four fights of the streak were fought.
        Assert.Contains("currentRaidInfo: 4/4", screen);
        // 4 × 10 exp = 40, which is 40 / 32 = 125% of the level 1 threshold.
        Assert.Contains("expText: 40 | (125.00%)", screen);
        // Each root entry in the win popup should be one new bag entry; entries are counted, not
        // stack quantities.
        Assert.Equal(inventory.equipItems.Count + inventory.miscItems.Count,
            bag + screen.Split('\n').Count(l => l.Contains("PopupCombatResult/winObj/root/")));

        screen = scene.Run("wait 1", "press PopupCombatResult.ReturnMainMenu", "wait 2.5", "show");
        Assert.Contains("ShareContent/levelText: 2", screen);
        Assert.Contains("ShareContent/expText: 0.00%", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void AdventureLossGivesNothing()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        // Unlocks every map, so the list ends on Dragon's Peak.
        GameSystem.gameData.levelUnlock = 60;
        var screen = scene.Run(Adventure, "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");
        Assert.Contains("mapName: Dragon's Peak", screen);
        // The back key on the monster list goes back to the map list.
        Assert.Contains("mapName: Dragon's Peak", scene.Run("press AdventureMapSelectUI#9.OpenMapData", "wait 0.5", "key escape", "wait 0.5", "show"));
        // Map #9's sixth monster is far beyond a fresh hero, so the fight is lost.
        scene.Run("press AdventureMapSelectUI#9.OpenMapData", "wait 0.5", "press MonsterSelectUI#5.Fight");
        screen = Until(scene, "headerText: Try again");
        Assert.Contains("monsterName: Ancient Dragon", screen);
        // A loss stops the music and plays the lose background effect.
        Assert.Contains("music: none", screen);
        Assert.Matches("effects: .*bg_lose", screen);

        screen = scene.Run("wait 1", "press PopupCombatResult.ReturnEquipment", "wait 2.5", "show");
        // ReturnEquipment lands on the equipment panel instead of the main menu.
        Assert.Contains("panel: PanelEquipment", screen);
        // The loss paid no gold, exp, equipment or souls, as these lines check one by one.
        Assert.Contains("ShareContent/goldText: 0", screen);
        Assert.Contains("ShareContent/expText: 0.00%", screen);
        Assert.Empty(GameSystem.gameData.Inventory.equipItems);
        Assert.StartsWith("0/", DatabaseSystem.Get<RewardDatabase>().SpecialChest.currentSoulCountString);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void InstanceFightsAllTheMapsUnitsInOneStreak()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        var screen = scene.Run("press PanelMain.OpenInstanceMap", "wait 2.5", "press TutorialUnit.CompleteTutorial", "wait 0.5", "show");
        Assert.Contains("InstanceMapSelectUI(Clone)/mapName: Slime Cave", screen);
        Assert.Contains("InstanceMapSelectUI(Clone)/mapName: Dragon Lair", screen);
        // The third loader of the instance list shows a level 60 unit in yellow.
        Assert.Contains("monsterLoaders2/monsterLevelText: Lv:<color=yellow>60</color>", screen);
        // A map with fewer units than loaders fills the loaders from the first.
        UnityEngine.Object.FindObjectOfType<InstanceMapSelectUI>().Load(new InstanceMapData { name = "Two Slimes",
            instanceUnits = new[] { new InstanceMapData.InstanceUnit { id = 1 }, new InstanceMapData.InstanceUnit { id = 2 } } });
        Assert.Contains("mapName: Two Slimes", scene.Show());
        // The panel is left and reopened before fighting; the three-unit raid below shows #0 is
        // Slime Cave again, not the two-slime map loaded above.
        scene.Run("press ShareContent.ButtonTabMenu", "wait 2.5", "press PanelMain.OpenInstanceMap", "wait 2.5");

        screen = scene.Run("press InstanceMapSelectUI#0.OpenMapData", "wait 1", "show");
        // The first of Slime Cave's three units is being fought.
        Assert.Contains("currentRaidInfo: 1/3", screen);
        Assert.Contains("monsterName: Slime", screen);
        screen = Until(scene, "headerText: Obtain reward");
        // One streak reached the last unit, Forest Wolf, and paid one soul for each of the three
        // units.
        Assert.Contains("currentRaidInfo: 3/3", screen);
        Assert.Contains("monsterName: Forest Wolf", screen);
        Assert.Contains("soulText: 3", screen);
        Assert.DoesNotContain("error:", screen);
    }

    /// <summary>A hit that defense and damage reduction absorb whole used to deal -1, healing the defender.</summary>
    [Fact]
    public void AHitAbsorbedWholeStillDealsOne()
    {
        // A fixed 10-damage attacker, so no roll changes the hit before reduction.
        var attacker = new UnitCombatElement { minDamage = 10, maxDamage = 10 };
        // Defense 100 and damage reduction 50 each absorb the whole 10 on their own.
        foreach (var defender in new[] { new UnitCombatElement { defense = 100 }, new UnitCombatElement { damageReducePoint = 50 } })
        {
            attacker.ProcessAttack(defender, out int damage, out bool critical, out _);
            Assert.False(critical);
            // ProcessAttack raises an absorbed hit to 1, while CalculateDamage below floors at 0.
            Assert.Equal(1, damage);
        }
    }
}

/// <summary>The rolls and stat derivation the fights rest on.</summary>
public class CombatRuleTests
{
    /// <summary>
    /// Runs IsAttackHit 4000 times with attack rating ar and evasion eva, the other two arguments
    /// fixed at 10, and returns the share that hit.
    /// </summary>
    static double HitRate(int ar, int eva)
    {
        // A fixed seed makes the sampled rate the same on every run.
        UnityEngine.Random.InitState(7);
        return Enumerable.Range(0, 4000).Count(_ => Calculator.IsAttackHit(10, ar, 10, eva)) / 4000.0;
    }

    [Fact]
    public void HitChanceIsKeptBetweenFiveAndNinetyFivePercent()
    {
        // Rating far above evasion caps near 95%; the ±2% band is about six standard deviations of
        // 4000 rolls, since √(0.95 × 0.05 / 4000) ≈ 0.0034.
        Assert.InRange(HitRate(100000, 0), 0.93, 0.97);
        // Evasion far above rating leaves about 5%.
        Assert.InRange(HitRate(0, 100000), 0.03, 0.07);
    }

    [Fact]
    public void PerMilleRollsAndDamageFloor()
    {
        // Chances of 0 and 1000 must give never and always on each of 500 seeded rolls.
        UnityEngine.Random.InitState(3);
        for (int i = 0; i < 500; i++)
        {
            Assert.False(Calculator.IsCriticalHit(0));
            Assert.True(Calculator.IsCriticalHit(1000));
            Assert.False(Calculator.canTakeDoubleTurn(0));
            Assert.True(Calculator.canTakeDoubleTurn(1000));
        }
        // Defense above damage gives 0 rather than a negative value; otherwise defense is
        // subtracted, 10 − 3 = 7.
        Assert.Equal(0, Calculator.CalculateDamage(5, 10));
        Assert.Equal(7, Calculator.CalculateDamage(10, 3));
    }

    [Fact]
    public void HeroStatsGrowWithLevelAndMonsterStatsAreItsFields()
    {
        using var scene = new TestScene();
        var hero = DatabaseSystem.Get<HeroDatabase>().GetHero(1);
        // Hero 1's stored base Hp.
        Assert.Equal(338, hero.Hp);
        var unit = new UnitCombatElement { unitSr = new UnityEngine.GameObject().AddComponent<UnityEngine.SpriteRenderer>() };
        unit.LoadHeroData(hero, 10);
        // Level 10: strength, agility, vitality 10 + 9 * 2, endurance 10 + 9 * 1.5.
        Assert.Equal(10, unit.level);
        Assert.Equal(28f, unit.TotalStrength);
        Assert.Equal(23.5f, unit.TotalEndurance);
        // 28 × 3.5 + 28 × 21.5 − 23.5 × 1.2 = 98 + 602 − 28.2 = 671.8, cut to 671, so Hp is 771.
        Assert.Equal(100 + (int)(28 * 3.5f + 28 * 21.5f - 23.5f * 1.2f), unit.Hp);
        // 28 × 4.5 = 126, so MaxDamage is 136.
        Assert.Equal(10 + (int)(28 * 4.5f), unit.MaxDamage);
        // 23.5 × 2.5 + 28 × 0.6 − 28 × 1.5 = 58.75 + 16.8 − 42 = 33.55, cut to 33, so Defense is
        // 38.
        Assert.Equal(5 + (int)(23.5f * 2.5f + 28 * 0.6f - 28 * 1.5f), unit.Defense);
        // Loading the hero at level 10 leaves the database hero at level 1.
        Assert.Equal(1, hero.level);

        var monster = DatabaseSystem.Get<MonsterDatabase>().GetMonster(1);
        // A monster's stats are its stored fields, read back unchanged.
        Assert.Equal((185, 17, 30, 144, 64, 88, 11, 42), (monster.Hp, monster.MinDamage, monster.MaxDamage, monster.AttackRating,
            monster.AttackSpeed, monster.Evasion, monster.Defense, monster.CriticalChance));
    }
}
