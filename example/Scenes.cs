/*
 * Builds the two scenes in code: each builder clears Shown, makes GameObjects through the helpers
 * below, and stores their components in the public fields of the game's scripts. Engine.Load runs
 * a builder with loading set, so Wake does nothing until the whole scene exists, and each Awake
 * then finds the fields filled. Panel adds each panel to Shown, while At, Child, Car, Body and
 * Parts place objects and give them parts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code out of GameObjects that hold the game's scripts, with only what those
/// scripts look up or are handed. Scene 0 is the menu, scene 1 the race.
/// </summary>
public static class Scenes
{
    /// <summary>The panels, locks and levels whose being active the state line shows.</summary>
    public static readonly List<GameObject> Shown = new List<GameObject>();
    /// <summary>
    /// Menu refills this with ten fresh objects named 1 to 10. Race leaves it alone, so during a
    /// race it still holds the menu's destroyed buttons, which compare equal to null.
    /// </summary>
    public static GameObject[] LevelButtons = { };

    public static void Menu()
    {
        // Without clearing, the tests' lookup of a panel by name with Single would throw once a
        // scene had been built a second time.
        Shown.Clear();
        var menu = new GameObject("Main_Menu").AddComponent<Main_Menu>();
        menu.MainPanel = Panel("MainPanel", false);
        menu.CarSelectionPanel = Panel("CarSelectionPanel", false);
        // LoadingStart and rateuspanel start shown and the other panels hidden. The locks, sound
        // toggles, Removeads and Unlockalllevels all start active.
        menu.LoadingStart = Panel("LoadingStart", true);
        menu.loadingFinal = Panel("loadingFinal", false);
        menu.rateuspanel = Panel("rateuspanel", true);
        menu.levelselectionpanel = Panel("levelselectionpanel", false);
        menu.OptionPanel = Panel("OptionPanel", false);
        menu.Locks = Enumerable.Range(1, 9).Select(i => Panel("Lock" + i, true)).ToArray();
        menu.b1 = new GameObject("b1").AddComponent<AudioSource>();
        menu.b2 = new GameObject("b2").AddComponent<AudioSource>();
        menu.w1 = new GameObject("w1").AddComponent<AudioSource>();
        menu.Money = new GameObject("Money").AddComponent<Text>();
        menu.S_on = Panel("S_on", true);
        menu.S_Off = Panel("S_Off", true);
        menu.playercar = Body(new GameObject("playercar"));
        menu.Enemycar = Body(new GameObject("Enemycar"));
        menu.Pcars = Textures();
        menu.Removeads = Panel("Removeads", true);
        menu.Unlockalllevels = Panel("Unlockalllevels", true);
        // These do not go through Panel, so the level buttons stay off the state line. Program
        // picks one by its name, 1 to 10.
        LevelButtons = Enumerable.Range(1, 10).Select(i => new GameObject(i.ToString())).ToArray();
        new GameObject("EventSystem").AddComponent<EventSystem>();
    }

    public static void Race()
    {
        Shown.Clear();
        var manager = new GameObject("Level_Manager").AddComponent<Level_Manager>();
        manager.Panels = new[] { Panel("RacingPanel", false), Panel("PausePanel", false), Panel("WinPanel", false), Panel("LossPanel", false) };
        manager.Levels = Enumerable.Range(1, 10).Select(i => Panel("Level" + i, false)).ToArray();
        manager.Pcarsbody = Textures();
        manager.Startimage = new GameObject("Startimage").AddComponent<Text>();

        // Program.Act finds the player's car by its Player tag. The enemy starts 8 units further
        // along z.
        var player = Car("PlayerCar", "Player", 0);
        Parts(player, "PlayerParts").AddComponent<PCB>();
        var enemy = Car("EnemyCar", "Enemy", 8);
        enemy.AddComponent<RCC_AICarController>();
        Parts(enemy, "EnemyParts").AddComponent<ECB>();

        // One template is shared by the three links. Its copies are named Sparks(Clone), and the
        // state line counts them.
        var sparks = new GameObject("Sparks");
        for (int i = 0; i < 3; i++)
        {
            // The links sit at z 2, 4 and 6, between the player at 0 and the enemy at 8.
            var link = At(new GameObject("ChainLink" + i), 0, 2 + 2 * i);
            link.AddComponent<CharacterJoint>();
            link.AddComponent<OnJointBreaks>().Sparks = sparks;
            link.AddComponent<UltimateRopeLink>();
        }
        new GameObject("ChainStart") { tag = "Start" }.AddComponent<MeshRenderer>();
        new GameObject("ChainEnd") { tag = "End" }.AddComponent<MeshRenderer>();
        new GameObject("PD1") { tag = "PD1" }.AddComponent<Rigidbody>().isKinematic = true;
        new GameObject("PD2") { tag = "PD2" }.AddComponent<Rigidbody>().isKinematic = true;

        var camera = new GameObject("MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<RG_RotateAround>();
        At(new GameObject("Finish"), 0, 500).AddComponent<Level_Complete>();
        var slowMotion = At(new GameObject("SlowMotion"), 10, 100);
        slowMotion.AddComponent<Camerangles>();
        Child(slowMotion, "SlowMotionCamera").AddComponent<Camera>();

        // Point2 lies on the patrol car's starting spot, (20, 0, 0).
        var patrol = At(new GameObject("PatrolCar"), 20, 0);
        patrol.AddComponent<NavMeshAgent>();
        var route = patrol.AddComponent<agentpetroling>();
        route.points = new[] { At(new GameObject("Point0"), 20, 10), At(new GameObject("Point1"), 30, 10), At(new GameObject("Point2"), 20, 0) }
            .Select(p => p.transform).ToArray();
        route.Wheels = Enumerable.Range(0, 4).Select(i => Child(patrol, "Wheel" + i)).ToArray();
    }

    static GameObject Panel(string name, bool active)
    {
        var panel = new GameObject(name);
        panel.SetActive(active);
        Shown.Add(panel);
        return panel;
    }

    /// <summary>Blank placeholders for the eight body textures: car n wears n and n+4.</summary>
    static Texture[] Textures() => Enumerable.Range(1, 8).Select(i => new Texture { name = "body" + i }).ToArray();

    static MeshRenderer Body(GameObject car)
    {
        var body = car.AddComponent<MeshRenderer>();
        // Both materials have no texture, so Program.Body shows -+- until a script gives them
        // textures.
        body.sharedMaterials = new[] { new Material(), new Material() };
        return body;
    }

    static GameObject Car(string name, string tag, float z)
    {
        var car = At(new GameObject(name) { tag = tag }, 0, z);
        Body(car);
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>();
        car.AddComponent<RCC_CarControllerV3>();
        return car;
    }

    /// <summary>The object that blows a car apart, over a few mesh parts of it.</summary>
    static GameObject Parts(GameObject car, string name)
    {
        var parts = Child(car, name);
        for (int i = 0; i < 3; i++) Child(parts, name + i).AddComponent<MeshFilter>();
        return parts;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        // The position is copied once. The stub's Transform keeps world values, so a child placed
        // here does not move when its parent does later.
        child.transform.position = parent.transform.position;
        return child;
    }

    static GameObject At(GameObject g, float x, float z)
    {
        // y is always 0, and only x and z vary.
        g.transform.position = new Vector3(x, 0, z);
        return g;
    }
}
