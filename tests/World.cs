using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: its own save folder, the host's build list, scene 0 loaded and the
/// garage started. The game's log is captured; an exception in it fails the test.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "cargame-tests", Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected World()
    {
        Console.SetOut(log);
        Start();
    }

    /// <summary>Starts the game as the player does, on this test's saves.</summary>
    protected void Start()
    {
        Player.Reset();
        Application.persistentDataPath = saves;
        Boot.Start();
    }

    /// <summary>Quits as the player does (saves on quit), then starts again on the same saves.</summary>
    protected void Restart()
    {
        Run("quit");
        Start();
    }

    /// <summary>Runs host commands in order and returns what they printed.</summary>
    protected static string Run(params string[] lines)
    {
        return string.Concat(lines.Select(l => Commands.Run(l) + "\n"));
    }

    /// <summary>A live scene object by name, active or not.</summary>
    protected static GameObject Obj(string name)
    {
        return Player.Objects.Last(o => o.name == name);
    }

    protected static T Get<T>(string name) where T : Component
    {
        return Obj(name).GetComponent<T>();
    }

    protected static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    protected static string Scene()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Player.Reset();
        try { Directory.Delete(saves, true); } catch (IOException) { }
        Assert.DoesNotContain("Exception", log.ToString());
    }
}
