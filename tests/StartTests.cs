public class StartTests
{
    [Fact]
    public void IntroEndsOnTapToContinueAndOpensTheMainMenu()
    {
        using var scene = new TestScene();
        Assert.Contains("Tap to continue...", scene.Run("wait 8", "show"));
        var screen = scene.Run("press PanelIntro.OpenMainMenu", "wait 3", "show");
        Assert.Contains("panel: PanelMain", screen);
        Assert.Contains("ShareContent/gemText: 500", screen);
        Assert.Contains("ShareContent/levelText: 1", screen);
        Assert.DoesNotContain("error:", screen);
    }
}
