/// <summary>
/// Tests for the start of the game and for the singleton systems. Two tests drive the intro panel
/// through scripted presses and waits. They check that input is refused while loading and that both
/// the direct path and the What's New path reach the main menu with a new save's values. The last
/// test checks that a SU_SingletonSystem keeps a single instance when its Instance is read early
/// and when copies are created and destroyed.
/// </summary>
public class StartTests
{
    [Fact]
    public void IntroEndsOnTapToContinueAndOpensTheMainMenu()
    {
        using var scene = new TestScene();
        // The back key during the intro (input off) must not skip it.
        var intro = scene.Run("wait 2.5", "key escape", "wait 5.5", "show");
        Assert.Contains("panel: PanelIntro", intro);
        Assert.Contains("Tap to continue...", intro);
        var screen = scene.Run("press PanelIntro.OpenMainMenu", "wait 3", "show");
        Assert.Contains("panel: PanelMain", screen);
        Assert.Contains("ShareContent/gemText: 500", screen);
        Assert.Contains("ShareContent/levelText: 1", screen);
        Assert.DoesNotContain("error:", screen);
    }

    [Fact]
    public void IntroRefusesInputWhileLoadingAndWhatsNewLeadsToTheMainMenu()
    {
        using var scene = new TestScene();
        // At 2.5 s the monsters are still loading, so the press is answered with a refusal.
        var screen = scene.Run("wait 2.5", "show", "press PanelIntro.OpenWhatNewPanel");
        Assert.Contains("loadingText: Loading Monsters...", screen);
        Assert.Contains("input refused", screen);

        // After 8.5 s in total, loading is over and the same press is accepted.
        screen = scene.Run("wait 6", "press PanelIntro.OpenWhatNewPanel", "wait 2.5", "show");
        Assert.Contains("panel: PanelWhatNew", screen);
        Assert.Contains("ShareContent/title: What's New?", screen);
        screen = scene.Run("press PanelWhatNew.OpenMainmenu", "wait 2.5", "show");
        // This path does not complete the tutorial, so the tutorial popup is still open over the
        // main menu.
        Assert.Contains("panel: PanelMain\npopups: PopupTutorial\n", screen);
        Assert.Contains("ShareContent/title: Main Menu", screen);
        Assert.Contains("ShareContent/goldText: 0", screen);
        Assert.Contains("ShareContent/expText: 0.00%", screen);
        Assert.DoesNotContain("error:", screen);
    }

    class Probe : SU_SingletonSystem<Probe> { }
    /// <summary>
    /// Reads Probe.Instance from inside Awake, so the singleton is looked up while the object is
    /// still being set up.
    /// </summary>
    class ReadsProbeOnAwake : UnityEngine.MonoBehaviour { void Awake() { _ = Probe.Instance; } }

    /// <summary>A system is kept when its Instance is read before its Awake, and a destroyed copy does not clear it.</summary>
    [Fact]
    public void SystemsStayOneInstance()
    {
        using var scene = new TestScene();
        var prefab = new UnityEngine.GameObject("probe");
        UnityEngine.Engine.MarkAsset(prefab);
        prefab.AddComponent<ReadsProbeOnAwake>();
        // ReadsProbeOnAwake goes on the prefab before Probe, and the test expects the Probe on the
        // instantiated object to be the one kept.
        prefab.AddComponent<Probe>();
        var probe = UnityEngine.Object.Instantiate(prefab).GetComponent<Probe>();
        scene.Run("wait 0.1");
        // The UnityEngine.Object boolean conversion is false for a destroyed object, so this
        // checks the probe survived.
        Assert.True(probe);
        Assert.Same(probe, Probe.Instance);

        var network = NetworkSystem.Instance;
        for (int i = 0; i < 2; i++)
        {
            // Each copy gets a frame to run its Awake before the next one is made.
            new UnityEngine.GameObject("copy").AddComponent<NetworkSystem>();
            scene.Run("wait 0.1");
        }
        Assert.Same(network, NetworkSystem.Instance);
        // Both extra copies are gone, and only the first NetworkSystem remains.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(NetworkSystem)));
    }
}
