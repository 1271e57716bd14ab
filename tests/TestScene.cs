using System.Net;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene from the example host for one test, with its own PlayerPrefs file. The server
/// stand-in runs once per test process on a free loopback port (ConnectAPI reads its address once).
/// </summary>
public sealed class TestScene : IDisposable
{
    static readonly int port = StartServer();
    readonly string prefs;
    public readonly Host host = new Host();

    static TestScene() { }

    public TestScene(string prefsPath = null, int seed = 1)
    {
        prefs = prefsPath ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        host.Build();
        UnityEngine.Random.InitState(seed);
    }

    public string PrefsPath => prefs;

    static int StartServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int p = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer.Start(p);
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + p);
        return p;
    }

    /// <summary>Runs the commands in order and returns all they printed.</summary>
    public string Run(params string[] lines) => string.Concat(lines.Select(host.Run));

    public string Show() => host.Run("show");

    /// <summary>The intro to the main menu, its tutorial finished.</summary>
    public string ToMainMenu() => Run("wait 8", "press PanelIntro.OpenMainMenu", "wait 3", "press TutorialUnit.CompleteTutorial", "wait 1");

    public void Dispose()
    {
        host.Teardown();
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", null);
    }

    /// <summary>Tears the scene down and builds it again on the same save, as a restart does.</summary>
    public void Restart()
    {
        host.Teardown();
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        host.Build();
    }
}
