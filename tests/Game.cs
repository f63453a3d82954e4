using System.Collections.Generic;
using System.IO;
using System.Linq;
using admob;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's scenes and actions, from empty PlayerPrefs and no banners.</summary>
public abstract class Game
{
    readonly StringWriter printed = new StringWriter();

    protected Game()
    {
        PlayerPrefs.DeleteAll();
        Banners.Clear();
        NativeBanners.Clear();
        Time.timeScale = 1;
        System.Console.SetOut(printed);
    }

    /// <summary>What the game printed: Debug.Log, the pages opened and the ads shown.</summary>
    protected string Said => printed.ToString();
    protected static List<string> Banners => Admob.Instance().Banners;
    protected static List<string> NativeBanners => Admob.Instance().NativeBanners;
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static bool Active(string name) => Scenes.Shown.Single(g => g.name == name).activeSelf;

    protected static void Act(params string[] lines)
    {
        foreach (var line in lines) Program.Act(line);
    }

    /// <summary>The race of that level, reached by its button on the menu, with what the menu printed left behind.</summary>
    protected void Race(string level)
    {
        Program.Start();
        Act("Levels " + level, "wait 4.1");
        printed.GetStringBuilder().Clear();
    }
}
