using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the player does: a reset engine, the scenes registered, a scene loaded, then
/// frames, clicks and taps. Fails the test if the game's code threw.
/// </summary>
public sealed class Play : IDisposable
{
    readonly StringWriter log = new();
    readonly TextWriter console = Console.Out;
    public readonly string Folder;
    readonly bool madeFolder;
    public string Log => log.ToString();

    public Play(string scene, params (string key, int value)[] prefs) : this(scene, null, prefs) { }

    public Play(string scene, string folder, params (string key, int value)[] prefs)
    {
        madeFolder = folder == null;
        Folder = folder ?? Directory.CreateTempSubdirectory().FullName;
        Engine.Reset(Folder);
        Console.SetOut(log);
        Scenes.Register();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Engine.Load(scene);
    }

    public void Wait(float seconds) => Engine.Run(seconds);

    public void Click(string name, float thenWait = 1)
    {
        Assert.True(Engine.Click(name), "nothing to click named " + name);
        Wait(thenWait);
    }

    public void Tap(Vector2 point) => Engine.Tap(point.x, point.y);

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    public void Until(Func<bool> condition, float seconds = 30)
    {
        for (int frames = (int)(seconds * 60); !condition(); frames--)
        {
            Assert.True(frames > 0, "timed out\n" + Log);
            Engine.Frame();
        }
    }

    /// <summary>From the main menu, after the tutorial was played once, the Classic button.</summary>
    public static Play Classic(params (string key, int value)[] prefs)
    {
        var play = new Play("MainMenu", prefs.Append(("TotalGames", 1)).ToArray());
        play.Click("Classic");
        Assert.Equal("Game", Engine.SceneName);
        return play;
    }

    /// <summary>The board's dots in the active colour, or in the others.</summary>
    public static Dot[] Dots(bool active) =>
        Object.FindObjectsOfType<Dot>().Where(d => (d.dotColor == GameManager.instance.activeColor) == active).ToArray();

    /// <summary>Once the player may pick: taps every dot of the active colour, or one of another.</summary>
    public void Pick(bool right)
    {
        Until(() => GameManager.instance.isPicking);
        foreach (var dot in right ? Dots(true) : Dots(false).Take(1)) Tap(dot.position);
    }

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<Text>(name).text;
    public static bool Shown(string name) => GameObject.Find(name) != null;

    public void Dispose()
    {
        Console.SetOut(console);
        if (madeFolder) Directory.Delete(Folder, true);
        Assert.True(Engine.errors == 0, Log);
    }
}
