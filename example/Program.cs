using System.Globalization;
using System.Linq;
using admob;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The start: plays the Unity player's part. Hands the scenes to the engine as build indexes 0 and 1, loads
/// scene 0, then takes one action a line from standard input and prints a line of state after each.
/// </summary>
public static class Program
{
    static readonly string[] Buttons = "Play PlayerCars EnemyCars CSB CSNext LSB Setting S_close SoundOn SoundOff Rateus PP NO Pause Resume Restart Home".Split(' ');

    public static void Main()
    {
        Start();
        System.Console.WriteLine(State());
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            Act(line.Trim());
            System.Console.WriteLine(State());
        }
    }

    public static void Start()
    {
        Engine.Scenes = new System.Action[] { Scenes.Menu, Scenes.Race };
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>One action: a wait, a button's click, a level button, or what the player's car drives into.</summary>
    public static void Act(string line)
    {
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        var player = GameObject.FindGameObjectWithTag("Player")?.GetComponent<Collider>();
        var script = (Component)Object.FindObjectOfType<Main_Menu>() ?? Object.FindObjectOfType<Level_Manager>();
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            Engine.Run(seconds);
        else if (Click(line, words, script, player))
            Engine.Frame();
        else
            System.Console.WriteLine("no such action here: " + line);
        // A scene loaded at the end of the last frame starts in the next.
        if (script == null) Engine.Frame();
    }

    static bool Click(string line, string[] words, Component script, Collider player)
    {
        var level = words.Length == 2 && words[0] == "Levels" ? Scenes.LevelButtons.FirstOrDefault(b => b != null && b.name == words[1]) : null;
        if (Buttons.Contains(line))
            script.SendMessage(line);
        else if (level != null)
        {
            EventSystem.current.currentSelectedGameObject = level;
            script.SendMessage("Levels");
        }
        else if (line == "finish" && player != null)
            Object.FindObjectOfType<Level_Complete>().SendMessage("OnTriggerEnter", player);
        else if (line == "slowmo" && player != null)
            Object.FindObjectOfType<Camerangles>()?.SendMessage("OnTriggerEnter", player);
        else if (line == "snap" && player != null)
            Engine.Break(Object.FindObjectOfType<CharacterJoint>(), 1000f);
        else if (line == "hit" && player != null)
            Object.FindObjectOfType<OnJointBreaks>().SendMessage("OnCollisionEnter", new Collision());
        else
            return false;
        return true;
    }

    /// <summary>The scene, the panels that are active, the texts, the car bodies, timeScale, the saved prefs and the banners.</summary>
    public static string State()
    {
        var menu = Object.FindObjectOfType<Main_Menu>();
        var race = Object.FindObjectOfType<Level_Manager>();
        var patrol = Object.FindObjectOfType<agentpetroling>();
        var scene = menu != null
            ? $"Money {menu.Money.text} | cars {Body(menu.playercar)} {Body(menu.Enemycar)}"
            : $"Startimage {(race.Startimage != null ? race.Startimage.text : "-")} | cars {Body(race.playerbody)} {Body(race.Enemybody)}" +
              $" | patrol at {patrol.transform.position} for point {patrol.destPoint}" +
              $" | sparks {Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == "Sparks(Clone)")}";
        return $"scene {Application.loadedLevel} | active: {string.Join(" ", Scenes.Shown.Where(g => g != null && g.activeInHierarchy).Select(g => g.name))}" +
            $" | {scene} | timeScale {Time.timeScale} | prefs {string.Join(" ", PlayerPrefs.Saved.Select(p => p.Key + "=" + p.Value))}" +
            $" | banners {string.Join(" ", Admob.Instance().Banners)} native {string.Join(" ", Admob.Instance().NativeBanners)}";
    }

    public static string Body(MeshRenderer body) => string.Join("+", body.sharedMaterials.Select(m => m.mainTexture?.name ?? "-"));
}
