/*
 * Tests for the debug tools, the test data scripts and several lookup helpers. They cover the log
 * picker's double tap, the "add Test" and "add PowerfulScript" commands, and the inventory
 * serializer round trip. The rest cover effect pooling in the visual dictionary, sprite lookup by
 * name and random tips. Each test builds its own TestScene, and every check works on the objects
 * or files that scene produces.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

public class ToolsTests
{
    [Fact]
    public void DoubleTapOnLogPickerShowsTheGatheredLines()
    {
        using var scene = new TestScene();
        scene.ToMainMenu();
        // A single press followed by a 1 s wait must not open the log panel.
        var single = scene.Run("press HelperLogPicker.OnPointerDown", "wait 1", "show");
        Assert.DoesNotContain("logPanel/logText", single);

        // Two presses with no wait between them count as a double tap.
        var twice = scene.Run("press HelperLogPicker.OnPointerDown", "press HelperLogPicker.OnPointerDown", "show");
        // The log line is wrapped in a white color tag with a bracketed prefix before the
        // analytics text.
        Assert.Matches(@"logPanel/logText: .*<color=white>\[[^\]]+\]GoogleAnalyticsV4 LogScreen Main Menu</color>", twice);
        Assert.DoesNotContain("error:", single + twice);
    }

    [Fact]
    public void AddTestWritesSampleUsersHeroesAndLeaderboardRows()
    {
        using var scene = new TestScene();
        string cwd = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory().FullName, added;
        // "add Test" writes query.txt into the current directory, so it runs in a temporary one,
        // and finally restores the old directory even if the command throws.
        Directory.SetCurrentDirectory(dir);
        try { added = scene.Run("add Test"); }
        finally { Directory.SetCurrentDirectory(cwd); }
        var query = File.ReadAllLines(Path.Combine(dir, "query.txt"));
        Directory.Delete(dir, true);

        Assert.DoesNotContain("error:", added);
        // The three lines are the user inserts, the hero inserts and the leaderboard inserts, in
        // that order.
        Assert.Equal(3, query.Length);
        Assert.StartsWith("insert into dbuser(uname,upass) values ('hero_0','123'),", query[0]);
        Assert.EndsWith(", ('hero_99','123');", query[0]);
        // Every hero row holds eight forged (non-empty) slots; levels run from 10 to 69.
        Assert.Equal(100, Regex.Matches(query[1], @"NOW\(\),'hero_\d+',\d+,'([^'|]+\|){7}[^'|]+'\)").Count);
        Assert.Contains("'hero_0',10,'", query[1]);
        Assert.Contains("'hero_99',69,'", query[1]);
        // Each leaderboard row finds its user through a subquery on the name, so it depends on the
        // user insert in the first line.
        Assert.Equal(100, Regex.Matches(query[2], @"\(\(select uid from dbuser where uname = 'hero_\d+'\),\d+,\d+,\d+,NOW\(\)\)").Count);
    }

    [Fact]
    public void AddPowerfulScriptSharesTreasureIdsAmongMonsters42To59()
    {
        using var scene = new TestScene();
        var monsters = DatabaseSystem.Get<MonsterDatabase>().Monsters;
        // Before the script runs, 42 and 49 still have their own treasure lists.
        Assert.NotEqual(monsters[42].treasureId, monsters[49].treasureId);
        Assert.DoesNotContain("error:", scene.Run("add PowerfulScript"));

        // Six triples cover monsters 42 to 59, eighteen in all.
        int[][] shares = { new[] { 42, 49, 55 }, new[] { 43, 51, 54 }, new[] { 44, 50, 57 }, new[] { 45, 52, 56 }, new[] { 46, 48, 58 }, new[] { 47, 53, 59 } };
        foreach (var s in shares)
        {
            // Assert.Same requires the very same array object, not just equal contents.
            Assert.Same(monsters[s[0]].treasureId, monsters[s[1]].treasureId);
            Assert.Same(monsters[s[0]].treasureId, monsters[s[2]].treasureId);
        }
        Assert.Equal(new[] { 8, 13 }, monsters[58].treasureId);
        Assert.Equal(new[] { 20, 8, 13 }, monsters[59].treasureId);
    }

    [Fact]
    public void InventorySerializerWritesEightSlotsAndReadsThemBack()
    {
        using var scene = new TestScene();
        var gen = DatabaseSystem.Get<RewardDatabase>().ItemGenerator;
        var ser = NetworkSystem.InventorySerializer;
        var inv = new GameInventory
        {
            head = gen.ForgeItemFromMonster(3, 30, 0), armor = gen.ForgeItemFromMonster(4, 30, 0), shield = gen.ForgeItemFromMonster(2, 30, 0),
            amulet = gen.ForgeItemFromMonster(5, 30, 0), leftRing = gen.ForgeItemFromMonster(6, 30, 0), rightRing = gen.ForgeItemFromMonster(6, 45, 0),
            weapon = gen.ForgeItemFromMonster(1, 30, 0), charm = gen.ForgeItemFromMonster(7, 30, 0),
        };
        inv.weapon.isLocked = true;
        inv.weapon.enchantP = new ItemPropertyValue(5, 12);

        string text = ser.SerializeInventory(inv);
        // Each of the eight equipped slots gives one non-empty part between the separators.
        Assert.Equal(8, text.Split('|').Count(s => s.Length > 0));
        var back = new GameInventory();
        ser.DeserializeInventory(text, back);
        // Serializing the read-back inventory must give the identical text.
        Assert.Equal(text, ser.SerializeInventory(back));
        Assert.Equal(inv.rightRing.ILevel, back.rightRing.ILevel);
        Assert.True(back.weapon.IsLocked);
        Assert.Equal(12, back.weapon.enchantP.value);

        // An empty inventory still writes seven separators, one boundary between each pair of the
        // eight empty slots.
        Assert.Equal("|||||||", ser.SerializeInventory(new GameInventory()));
        // Reading empty text into the filled inventory must clear its slots to null.
        ser.DeserializeInventory("|||||||", back);
        Assert.Null(back.head);
        Assert.Null(back.charm);
    }

    [Fact]
    public void VisualDictionaryReusesAnIdleEffectAndCreatesOneWhenAllAreBusy()
    {
        using var scene = new TestScene();
        var dict = VisualSystem.GetVisualEffectDict<BaseVisualDictionary>();
        var first = dict.GetEffect<VisualEffect>("hit");
        Assert.NotNull(first);
        Assert.Same(first, dict.GetEffect<VisualEffect>("hit"));
        first.Spawn(UnityEngine.Vector3.one);
        // Once spawned, the first effect is busy, so the next request must get a different
        // instance.
        Assert.NotSame(first, dict.GetEffect<VisualEffect>("hit"));
        Assert.Null(dict.GetEffect<VisualEffect>("none"));
    }

    [Fact]
    public void SpriteMapperFindsASpriteByName()
    {
        using var scene = new TestScene();
        Assert.Equal("gem", ResourceSystem.spriteMapper.GetSprite("gem").name);
        Assert.Null(ResourceSystem.spriteMapper.GetSprite("ruby"));
    }

    [Fact]
    public void TipDatabaseGivesRandomTipsFromItsList()
    {
        using var scene = new TestScene();
        // The expected tips come from the same TipDatabase.json in the data directory that
        // Host.FindDataDir finds.
        var all = JsonDocument.Parse(File.ReadAllText(Path.Combine(Host.FindDataDir(), "TipDatabase.json")))
            .RootElement.GetProperty("tips").EnumerateArray().Select(e => e.GetString()).ToList();
        var tipDatabase = DatabaseSystem.Get<InformationDatabase>().TipDatabase;
        // Twenty draws must give more than one distinct tip, each found in the file's list.
        var got = Enumerable.Range(0, 20).Select(_ => tipDatabase.GetRandomTip()).Distinct().ToList();
        Assert.True(got.Count > 1);
        Assert.All(got, tip => Assert.Contains(tip, all));
    }
}
