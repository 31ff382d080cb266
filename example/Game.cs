// Does the engine's part for the game's scripts, in place of scene files and a device: builds each
// scene's objects in code as the inspector would fill them, runs frames, and delivers the player's
// clicks and the bus driving into and out of stations, read as typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Game
{
    /// <summary>
    /// Game time each frame advances before Time.timeScale is applied; "wait 1" runs Math.Round(1 /
    /// 0.02) = 50 frames, and "wait 0.005" runs none.
    /// </summary>
    const float FrameSeconds = 0.02f;
    /// <summary>
    /// Station s stands at (stationX[s], 0, stationZ[s]), so Station4 is at (0, 0, 100); both
    /// arrays need five entries, one per station that BuildGameplay makes.
    /// </summary>
    static readonly float[] stationX = { -50, 50, 50, -50, 0 };
    static readonly float[] stationZ = { 50, 50, -50, -50, 100 };
    /// <summary>
    /// The station trigger the bus is inside, or null; Frame sends it OnTriggerStay and Leave sends
    /// it OnTriggerExit.
    /// </summary>
    static GameObject inside;
    static Collider busCollider;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Starts the game at scene 0, as a new run of the engine does.</summary>
    public static void Start()
    {
        // The position in this array is the build index used by LoadLevel(int) and
        // Application.loadedLevel, so index 0 is Splash.
        Engine.scenes = new[] { "Splash", "MainMenu", "UILevelSelection", "Gameplay" };
        Engine.buildScene = Build;
        Engine.quit = false;
        Time.timeScale = 1f;
        inside = null;
        // LoadLevel only marks the scene as pending; LoadPending builds it, and Settle runs its
        // frames before the first command is read.
        Application.LoadLevel(0);
        Settle(Engine.LoadPending());
    }

    public static void Run(string line)
    {
        // Empty entries are dropped, so a blank line has no words and FirstOrDefault gives the
        // null case.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Find sees only objects active in the hierarchy, so naming a hidden or unknown object
        // leaves target null, and the command falls through to "Cannot do".
        var target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                var loaded = false;
                // The frame count is rounded, so "wait 0.1" runs 5 frames; the wait stops early if
                // the game quits.
                for (var i = 0; i < Math.Round(seconds / FrameSeconds) && !Engine.quit; i++)
                {
                    loaded = Frame();
                }
                // Only the last frame's result counts, because a load on an earlier frame has
                // already had the frames after it run.
                Settle(loaded);
                return;
            case "click" when target && words.Length > 2:
                // A fourth word that parses as an int becomes the one argument, so "click Name
                // Method 3" passes 3; Send only calls a method whose parameter count matches, so a
                // wrong count also ends in "Cannot do".
                var args = words.Length > 3 && int.TryParse(words[3], out var number) ? new object[] { number } : new object[0];
                if (Engine.Send(target, words[2], args))
                {
                    // A click that asks for a scene has it built and run now, not on the next
                    // wait.
                    Settle(Engine.LoadPending());
                    return;
                }
                break;
            case "enter" when target && GameObject.FindGameObjectWithTag("Drivable") is GameObject bus && target.GetComponent<Collider>() is Collider trigger && trigger.enabled:
                // Leaving first sends OnTriggerExit to the previous station, so the bus is inside
                // at most one station.
                Leave();
                // The bus drives straight in, so it faces the way it came.
                bus.transform.LookAt(target.transform);
                // The move must follow LookAt: from the station's own position the direction would
                // be zero, and LookAt would keep the old rotation.
                bus.transform.position = target.transform.position;
                busCollider = bus.GetComponent<Collider>();
                inside = target;
                Engine.Send(target, "OnTriggerEnter", busCollider);
                return;
            case "leave" when target && target == inside:
                Leave();
                return;
            case "show":
                // Only active roots are printed, and Show skips inactive children, so hidden
                // dialogs and stations don't appear.
                foreach (var root in Engine.objects.Where(g => g.transform.parent == null && g.activeSelf))
                {
                    Show(root.transform, "");
                }
                return;
        }
        Console.WriteLine("Cannot do: " + line);
    }

    static bool Frame()
    {
        // The stay message goes out before the step, and only while the station, its parents and
        // its collider are all switched on.
        if (inside && busCollider && inside.activeInHierarchy && inside.GetComponent<Collider>().enabled)
        {
            Engine.Send(inside, "OnTriggerStay", busCollider);
        }
        return Engine.Step(FrameSeconds);
    }

    // A scene that has just loaded runs its first frame before the player can act in it.
    static void Settle(bool loaded)
    {
        // A frame of the new scene can ask for yet another load, which is then built and run in
        // turn.
        while (loaded && !Engine.quit)
        {
            loaded = Frame();
        }
    }

    static void Leave()
    {
        if (inside)
        {
            Engine.Send(inside, "OnTriggerExit", busCollider);
        }
        inside = null;
    }

    static void Show(Transform transform, string indent)
    {
        var p = transform.position;
        var image = transform.GetComponent<Image>();
        var look = image == null ? "" : FormattableString.Invariant($", sprite {image.sprite?.name ?? "none"}, fill {image.fillAmount:0.##}");
        // Invariant culture keeps "." as the decimal point on any locale, and "0.##" drops
        // trailing zeros, so a spawn point prints as "BusSpawn1 (10, 0, -20) heading 0".
        Console.WriteLine(FormattableString.Invariant($"{indent}{transform.gameObject.name} ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) heading {transform.eulerAngles.y:0.#}{look}"));
        for (var i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                Show(transform.GetChild(i), indent + "  ");
            }
        }
    }

    static void Build(string scene)
    {
        // Called by Engine.LoadPending with the scene's name; a name with no case builds an empty
        // scene.
        switch (scene)
        {
            case "Splash":
                Make("UISplashScreen").AddComponent<UISplashScreen>();
                break;
            case "MainMenu":
                Make("InputController").AddComponent<InputController>().exitMenu = Make("ExitMenu", active: false);
                break;
            case "UILevelSelection":
                var selection = Make("UILevelSelection").AddComponent<UILevelSelection>();
                selection.totalLevels = 11;
                selection.levelsSelection = Make("Levels");
                for (var level = 1; level <= 11; level++)
                {
                    var entry = Make("Level" + level, selection.levelsSelection);
                    // The script leaves level 1's lock to the scene.
                    Make("Lock", entry, level > 1);
                    Make("Selected", entry, false);
                }
                selection.loadingScreen = Make("LoadingScreen", active: false);
                break;
            case "Gameplay":
                BuildGameplay();
                break;
        }
    }

    static void BuildGameplay()
    {
        var quest = Make("QuestManager").AddComponent<QuestManager>();
        quest.StationsArray = new GameObject[5];
        quest.station_Spawn_points_Array = new GameObject[25];
        // Station s owns spawn points 5 * s to 5 * s + 4, placed 6 to its +x side and 2 apart
        // along z, so Station0's run from (-44, 0, 50) to (-44, 0, 58).
        for (var s = 0; s < 5; s++)
        {
            var station = quest.StationsArray[s] = Make("Station" + s, active: false, x: stationX[s], z: stationZ[s]);
            station.AddComponent<MeshRenderer>();
            station.AddComponent<Collider>();
            var spot = station.AddComponent<ParkingSpotCollider>();
            spot.Spinner = Make("Spinner" + s, station, false);
            spot.Spinner.AddComponent<Image>();
            for (var k = 0; k < 5; k++)
            {
                quest.station_Spawn_points_Array[5 * s + k] = Make("SpawnPoint" + (5 * s + k), station, x: stationX[s] + 6, z: stationZ[s] + 2 * k);
            }
        }
        quest.passenger_Holding_Array = new GameObject[2];
        quest.PickObjects = new GameObject[2];
        quest.bus_Spawn_Points_Array = new GameObject[2];
        for (var i = 0; i < 2; i++)
        {
            // Lookups find these objects by tag: the enter command takes the first active
            // Drivable, which is Bus0 if both buses are on.
            quest.passenger_Holding_Array[i] = Make("Passenger" + i, active: false, tag: "Passenger");
            quest.passenger_Holding_Array[i].AddComponent<LookAtPassenger>();
            var bus = quest.PickObjects[i] = Make("Bus" + i, active: false, tag: "Drivable");
            bus.AddComponent<Collider>();
            var follow = Make("Camera" + i, bus, z: -10).AddComponent<SmoothFollow>();
            Set(follow, "target", bus.transform);
            Set(follow, "distance", 10f);
            Set(follow, "height", 5f);
            Set(follow, "rotationDamping", 2f);
            Set(follow, "heightDamping", 2f);
            quest.bus_Spawn_Points_Array[i] = Make("BusSpawn" + i, x: 10 * i, z: -20);
        }
        Make("Arrow").AddComponent<ArrowMovement>();
        quest.exit_Dialog = Make("ExitDialog", active: false);
        quest.levelcomplete_Dialog = Make("LevelCompleteDialog", active: false);
        quest.pause_Dialog = Make("PauseDialog", active: false);
        quest.setting_Dialog = Make("SettingDialog", active: false);
        quest.soundOn = new Sprite { name = "soundOn" };
        quest.soundOff = new Sprite { name = "soundOff" };
        var sound = Make("SoundButton", quest.setting_Dialog);
        quest.soundButton = sound.AddComponent<Button>();
        sound.AddComponent<Image>();
        quest.SelectionPanel = Make("SelectionPanel");
        quest.SelectionPanel.AddComponent<ButtonClicks>();

        // A parking hint that comes after 3 s and goes at 10 s, and a welcome that goes at 5 s.
        var parkHint = Make("ParkHint", active: false);
        var hints = Make("Hints", active: false);
        hints.AddComponent<TimedObjectActivator>().entries.entries = new[]
        {
            new TimedObjectActivator.Entry { target = parkHint, action = TimedObjectActivator.Action.Activate, delay = 3 },
            new TimedObjectActivator.Entry { target = parkHint, action = TimedObjectActivator.Action.Deactivate, delay = 10 },
        };
        hints.SetActive(true);
        var welcome = Make("WelcomeHint", active: false);
        Make("WelcomeText", welcome);
        // m_TimeOut is private, so it is filled through Set, and before SetActive so that the
        // script wakes with it in place.
        Set(welcome.AddComponent<TimedObjectDestructor>(), "m_TimeOut", 5f);
        welcome.SetActive(true);
    }

    /// <summary>
    /// A new object, placed and parented; one made inactive wakes its scripts when switched on,
    /// after its fields are filled.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float z = 0, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.parent = parent?.transform;
        // This is always a world position with y at 0, so a child's x and z are not offsets from
        // its parent.
        gameObject.transform.position = new Vector3(x, 0, z);
        // A fresh object has no scripts yet, so switching it on wakes nothing; each later
        // AddComponent wakes its script if the object is active.
        gameObject.SetActive(active);
        return gameObject;
    }

    // The engine's loader fills private [SerializeField] fields.
    public static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
