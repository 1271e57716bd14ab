/*
 * Tests for the Forgotten Tower screens, driven against the game server that TestScene starts.
 * Helpers chain together: OpenTower reaches the tower login tab, Register fills the form and
 * closes the dialog that follows, and Login reuses whatever the fields still hold. SignUp runs all
 * three for a new player. The tests cover client-side and server-side checks on names and
 * passwords, the leaderboard and its refresh wait, and the full MMR battle. That battle path runs
 * from revealing an opponent and paying to unlock it through the fight, the saved data and the
 * updated stats.
 */
using System.Text.RegularExpressions;

public class TowerTests
{
    /// <summary>
    /// Returns everything printed on the way, so callers can search the text up to the opened tab.
    /// </summary>
    static string OpenTower(TestScene scene) => scene.ToMainMenu() + scene.Run("press PanelMain.OpenForgottenTower", "wait 2.5");

    static string Register(TestScene scene, string name, string password) => scene.Run(
        "type TabForgottenTowerLogin.idField " + name, "type TabForgottenTowerLogin.pwField " + password,
        "press TabForgottenTowerLogin.Register", "wait 1", "show", "press PopupDialog.Close", "wait 1");

    /// <summary>
    /// Uses the name and password left in the fields by the last Register or type command.
    /// </summary>
    static string Login(TestScene scene) => scene.Run("press TabForgottenTowerLogin.Login", "wait 1", "show");

    /// <summary>A new player registered and logged in; returns what the login tab shows.</summary>
    static string SignUp(TestScene scene, string name) => OpenTower(scene) + Register(scene, name, "secret1") + Login(scene);

    [Fact]
    public void LoginTabRefusesBadNamesThenRegistersLogsInShowsStatsAndUploads()
    {
        using var scene = new TestScene();
        Assert.Contains("loginObj/logText: Server is online...", OpenTower(scene) + scene.Show());

        // "abcd" has 4 characters, below the minimum of 5.
        Assert.Contains("content: Username and password length must be between 5-15", Register(scene, "abcd", "secret1"));
        // A name starting with a digit is refused even though its length of 6 is allowed.
        Assert.Contains("content: Username must not contains special characters and not starts with numbers", Register(scene, "1tower", "secret1"));
        // The hyphen is what makes this password invalid, since "secret1" alone passes.
        Assert.Contains("content: Password must not contains special characters", Register(scene, "TowerLogin", "secret-1"));

        var registered = Register(scene, "TowerLogin", "secret1");
        Assert.Contains("logText: Register success!", registered);
        Assert.Contains("PopupDialog/header: Grinding Quest", registered);

        var stats = Login(scene);
        Assert.Contains("userDataObj/heroNameText: TowerLogin", stats);
        Assert.Contains("userDataObj/battleStatText: Total: 0 | Win: 0 | Lose: 0 | WR: 0%", stats);
        Assert.Matches(@"userDataObj/mmrStatText: Point: 0 \| Floor: \d+", stats);

        var upload = scene.Run("press TabForgottenTowerLogin.UploadData", "wait 1", "show");
        Assert.Contains("PopupDialog/content: Upload data success", upload);
        // The loading popup closed by type must not come back when the dialog over it closes.
        var closed = scene.Run("press PopupDialog.Close", "wait 1", "show");
        // Searching the whole text checks that the popup is neither listed nor shown anywhere.
        Assert.DoesNotContain("PopupLoading", closed);
        Assert.DoesNotContain("error:", registered + stats + upload + closed);
    }

    [Fact]
    public void ServerRefusesATakenNameAndAWrongPassword()
    {
        using var scene = new TestScene();
        OpenTower(scene);
        Assert.Contains("logText: Register success!", Register(scene, "TowerTwice", "secret1"));
        // A second registration with the same name gets past the client checks and is refused by
        // the server.
        Assert.Contains("logText: Username exists", Register(scene, "TowerTwice", "secret1"));

        // Only the password changes, and "wrong11" has 7 characters, so it passes the length check
        // and fails at the server.
        scene.Run("type TabForgottenTowerLogin.pwField wrong11");
        var login = Login(scene);
        Assert.Contains("loginObj/logText: Login failed!", login);
        // After the failure the login button is enabled again and the loading popup is closed.
        Assert.DoesNotContain("[disabled button]", login);
        Assert.DoesNotContain("PopupLoading", login);
        Assert.DoesNotContain("error:", login);
    }

    [Fact]
    public void LeaderboardShowsTopTenAndOwnRowAndRefusesAnEarlyRefresh()
    {
        using var scene = new TestScene();
        // The floor number shown at login is used as the player's own row number on the
        // leaderboard.
        var floor = int.Parse(Regex.Match(SignUp(scene, "TowerBoard"), @"Floor: (\d+)").Groups[1].Value);

        var board = scene.Run("press TabForgottenTowerLogin.GotoLeaderboard", "wait 2.5", "show");
        Assert.Contains("lbText:  1. hero_99", board);
        Assert.Contains("| 10. hero_18", board);
        // The rank is right-aligned in two characters and the name left-aligned in twenty, and a
        // new player has 0 points.
        Assert.Contains($"| ... | <color=#9AEF3F>{floor,2}. {"TowerBoard",-20} 0p</color>", board);

        var early = scene.Run("press TabForgottenTowerLeaderboard.RefreshLeaderboard", "wait 1", "show");
        // The refresh is pressed about 2.5 s after the board opened, so it falls inside the wait.
        Assert.Contains("PopupDialog/content: Need to wait 57s to refresh leaderboard", early);
        Assert.DoesNotContain("error:", board + early);
    }

    [Fact]
    public void MMRBattleRevealsUnlocksFightsAndMarksTheBeatenOpponent()
    {
        using var scene = new TestScene();
        SignUp(scene, "TowerFight");
        var list = scene.Run("press TabForgottenTowerLogin.GotoMMRBattle", "wait 2.5", "show");
        // Opponents' names are hidden until one is selected.
        Assert.Contains("units0/heroNameText: ?", list);
        Assert.Contains("unitInfo/content: Select one opponent to reveal his/her name", list);

        var revealed = scene.Run("press MMRBattleUnitUI#0.ToggleClick", "wait 0.5", "show");
        Assert.Matches(@"units0/heroLevelText: Level \d+", revealed);
        Assert.Contains("unitInfo/content: Pay <color=aqua>5 gems</color> to get more information", revealed);

        var unlocked = scene.Run("press TabForgottenTowerMMRBattle.UnlockCurrentHeroUI", "wait 0.5", "press PopupDialog.OptDialog_OK", "wait 0.5", "show");
        // Unlocking costs 5 gems, so a new save's 500 drops to 495.
        Assert.Contains("gemText: 495", unlocked);
        Assert.Matches(@"unitInfo/content: MMR: \d+ \| Total: \d+ \| Win: \d+ \| Lose: \d+ \| Winrate : [\d.]+%", unlocked);

        // The server fights the stored levels: a changed level is uploaded before the match, and level 100 wins.
        GameSystem.gameData.level = 100;
        // An upload the server refuses (it no longer knows this player) closes the loading popup and says so.
        int uid = NetworkSystem.UserData.connectData.uid;
        // A uid of 0 makes the server refuse the upload; the real uid is put back before the next
        // attempt.
        NetworkSystem.UserData.connectData.uid = 0;
        var refused = scene.Run("press TabForgottenTowerMMRBattle.Battle", "wait 1", "show");
        Assert.Contains("popups: PopupDialog\n", refused);
        Assert.Contains("PopupDialog/content: Failed to get match! Please try again!", refused);
        NetworkSystem.UserData.connectData.uid = uid;
        scene.Run("press PopupDialog.Close", "wait 0.5");
        var fight = scene.Run("press TabForgottenTowerMMRBattle.Battle", "wait 1", "show");
        // The loader shows level 100, so the changed level reached the match.
        Assert.Contains("uiLoader/heroIconLevelText: 100", fight);
        // Twenty seconds are given for the fight to end, and the gained points are kept to check
        // against the stats later.
        var result = scene.Run("wait 20", "show");
        var gain = Regex.Match(result, @"mmrObj/myMMR: Your point <color=#01ff13>\+(\d+)</color>").Groups[1].Value;
        Assert.NotEmpty(gain);
        Assert.Matches(@"mmrObj/opMMR: Opp's point <color=#f64000>-\d+</color>", result);
        Assert.Matches(@"mmrObj/myDamageText: [1-9]\d*", result);
        // The upload saved the connect data, without the password.
        var saved = File.ReadAllText(scene.PrefsPath);
        Assert.Contains("TowerFight", saved);
        Assert.DoesNotContain("secret1", saved);

        // A beaten opponent is also locked; the win line must still be reached.
        var marked = scene.Run("press PopupCombatResult.CloseAll", "wait 1", "show");
        Assert.Contains("unitInfo/content: Goodjob ! Choose another opponent !", marked);
        // The beaten opponent stays selected; unlocking it asks nothing and takes no gems.
        marked += scene.Run("press TabForgottenTowerMMRBattle.UnlockCurrentHeroUI", "wait 0.5", "show");
        Assert.DoesNotContain("PopupDialog/header: Unlock Information", marked);
        // Gems stay at 495, so unlocking the beaten opponent charged nothing.
        Assert.Contains("gemText: 495", marked);
        var again = scene.Run("press MMRBattleUnitUI#0.ToggleClick", "press TabForgottenTowerMMRBattle.Battle", "wait 1", "show");
        // Fighting the beaten opponent again opens no combat popup.
        Assert.DoesNotContain("popupRoot/PopupCombat/", again);

        GameSystem.gameData.gem = 3;
        // With 3 gems, fewer than the 5 an unlock costs, the unlock is refused.
        var poor = scene.Run("press MMRBattleUnitUI#1.ToggleClick", "press TabForgottenTowerMMRBattle.UnlockCurrentHeroUI", "wait 0.5", "show");
        Assert.Contains("PopupDialog/header: Not enough Gems", poor);
        Assert.Matches("popups: .*PopupFreeGems", scene.Run("press PopupDialog.OptDialog_OK", "wait 1", "show"));

        var stats = scene.Run("press TabForgottenTowerMMRBattle.BackToInfo", "wait 2.5", "show");
        // The single fight was won, so the stats show 1 win out of 1.
        Assert.Contains("battleStatText: Total: 1 | Win: 1 | Lose: 0 | WR: 100.00%", stats);
        // The player started at 0 points, so the point total equals the gain from that fight.
        Assert.Contains("mmrStatText: Point: " + gain + " |", stats);
        Assert.DoesNotContain("error:", list + revealed + unlocked + refused + fight + result + marked + again + poor + stats);
    }
}
