// The start: does the engine's host part. It builds the scenes "Menu" and "Scene_1" on the engine
// stand-in as their scene files would, opens "Menu" and plays it from commands on standard input,
// printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ControlFreak2;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Keeps the scripts of the scene last built in static fields, so that commands and the tests can
/// reach them; Build fills these fields on each scene load.
/// </summary>
public static class Program
{
    /// <summary>
    /// Real seconds a frame; a power of two, so that scaled times add up exactly.
    /// </summary>
    public const float Step = 1f / 32;
    /// <summary>
    /// menu and game are set to null at each build, so menu is null in Scene_1 and game is null in
    /// Menu; Do and Print test game to tell the scenes apart.
    /// </summary>
    public static MenuManager menu;
    public static GameManager game;
    /// <summary>
    /// train, brake and look are set only when Scene_1 is built and are not cleared by a later Menu
    /// build, so they can still point at objects of a scene that has been left.
    /// </summary>
    public static MoveTrain train;
    public static LongPressEvent brake;
    public static MouseLook look;
    /// <summary>
    /// Objects made through Make, in creation order, which Print lists when active; objects made
    /// through Add and Paths are not in it.
    /// </summary>
    static readonly List<GameObject> shown = new List<GameObject>();

    /// <summary>
    /// Prints the opening screen, then for each input line runs the command with one frame and
    /// prints again, until ReadLine gives null at the end of input.
    /// </summary>
    static void Main()
    {
        Open();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
            Print();
        }
    }

    public static void Open()
    {
        // Must be set before the first Frame, which calls it for the pending scene; LoadSceneAsync
        // only records the name, and the Frame below builds Menu and runs Awake, Start and Update
        // once.
        Engine.sceneBuilder = Build;
        SceneManager.LoadSceneAsync("Menu");
        Engine.Frame(Step);
    }

    /// <summary>
    /// Called by Engine.Frame with the scene name after it has cleared its object list, so every
    /// object made here joins the fresh list; any name other than Menu builds the level scene.
    /// </summary>
    static void Build(string scene)
    {
        shown.Clear();
        menu = null;
        game = null;
        // Both scenes get a playerBody with one white Material; that first material is what Print
        // and the tests read as the body colour.
        var body = Make("playerBody", true);
        body.AddComponent<MeshRenderer>().materials = new[] { new Material() };
        if (scene == "Menu")
        {
            menu = Add<MenuManager>("MenuManager");
            menu.levelsPanel = Make("levelsPanel");
            menu.gamePlayPanel = Make("gamePlayPanel", true);
            menu.levels = Many("levels", 14, true);
            menu.soundBtn = Make("soundBtn", true);
            menu.playerBody = body;
            return;
        }
        // MoveTrain goes on the chairLift's own object, because the enter, stay and exit commands
        // send their trigger message to train.gameObject.
        var lift = Add<splineMove>("chairLift");
        train = lift.gameObject.AddComponent<MoveTrain>();
        game = Add<GameManager>("GameManager");
        // The chained assignments hand one instance to both GameManager and MoveTrain, so a change
        // made by one script is seen by the other.
        game.chairLift = train.chairLift = lift;
        game.boxLift = Add<splineMove>("boxLift");
        game.path = Paths("path");
        game.path2 = Paths("path2");
        game.mainCamera = train.mainCamera = Make("mainCamera", true);
        game.mainCameraZoom = game.mainCamera.AddComponent<Camera>();
        game.leftCamera = Make("leftCamera");
        game.rightCamera = Make("rightCamera");
        game.bridgeCamera = train.bridgeCamera = Make("bridgeCamera");
        game.interiorCamera = Make("interiorCamera");
        look = game.interiorCamera.AddComponent<MouseLook>();
        game.outPassengers = train.outPassengers = Make("outPassengers", true);
        game.gamePlay = Make("gamePlay", true);
        game.instructPanel = Make("instructPanel");
        game.playerBody = body;
        // The per-level arrays hold 15 entries, index 0 to 14; the tests reach the entry for level
        // n at index n - 1.
        game.stationCamera = train.stationCamera = Many("stationCamera", 15);
        game.stationPassengers = Many("stationPassengers", 15);
        game.stationSound = train.stationSound = Add<AudioSource>("stationSound");
        game._slider = train._slider = Add<Slider>("_slider");
        game.sliderZoom = Add<Slider>("sliderZoom");
        // The zoom slider starts at 60, the same as the stub Camera's default fieldOfView.
        game.sliderZoom.value = 60;
        game.speedText = Add<Text>("speedText");
        // Each tagged entry carries a Collider for the trigger commands to pass along. All start
        // inactive, so a trigger command finds one only after a script has activated it.
        train.stationBarriers = Many("stationBarriers", 15, false, "StationBarrier");
        train.cameraBarrier = Many("cameraBarrier", 15, false, "CamBarrier");
        // StationStop is the only tagged object made active.
        Make("StationStop", true, "StationStop");
        train.arrivalPassengers = Many("arrivalPassengers", 15);
        train.gameOverPanel = Make("gameOverPanel");
        train.gamePlayPanel = Make("gamePlayPanel", true);
        train.nextLevelPanel = Make("nextLevelPanel");
        train.snowFall = Make("snowFall");
        train.lightRain = Make("lightRain");
        train.stopPanel = Make("stopPanel");
        train.snowSkybox = new Material { name = "snowSkybox" };
        train.forestSkybox = new Material { name = "forestSkybox" };
        train.timerText = Add<Text>("timerText");
        train.crashSound = Add<AudioSource>("crashSound");
        // brake's long press calls game.onStopTrain; the down, up and leave commands drive it with
        // null event data.
        brake = Add<LongPressEvent>("brake");
        brake.onLongPress.AddListener(game.onStopTrain);
    }

    /// <summary>
    /// An object for a GameObject field; a tagged one is a trigger and carries a Collider.
    /// </summary>
    static GameObject Make(string name, bool active = false, string tag = null)
    {
        // new GameObject also adds the object to Engine.objects, which is how the engine and Do
        // find it; adding it to shown as well makes Print list it.
        var item = new GameObject(name);
        item.SetActive(active);
        if (tag != null)
        {
            item.tag = tag;
            item.AddComponent<Collider>();
        }
        shown.Add(item);
        return item;
    }

    static GameObject[] Many(string name, int count, bool active = false, string tag = null)
    {
        // Each name gets its index in brackets, so Many("levels", 14, true) gives levels[0] to
        // levels[13], all active.
        return Enumerable.Range(0, count).Select(i => Make($"{name}[{i}]", active, tag)).ToArray();
    }

    static T Add<T>(string name) where T : Component, new()
    {
        // The object keeps its default active state and is not added to shown.
        return new GameObject(name).AddComponent<T>();
    }

    static BezierPathManager[] Paths(string name)
    {
        // Fifteen path holders, path[0] to path[14], each on its own object.
        return Enumerable.Range(0, 15).Select(i => Add<BezierPathManager>($"{name}[{i}]")).ToArray();
    }

    /// <summary>
    /// Carries out one command, then plays one frame.
    /// </summary>
    public static void Run(string line)
    {
        // Runs of spaces are dropped; an empty or blank line runs no command but still plays one
        // frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0)
        {
            Do(words);
        }
        Engine.Frame(Step);
    }

    static void Do(string[] words)
    {
        // Parses with the invariant culture, so "2.5" means two and a half in any locale; a
        // missing word throws IndexOutOfRangeException.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // These commands touch level objects. In Menu, where game is null, they are refused with a
        // message instead of failing on null fields; wait works in both scenes.
        var inLevel = "slider zoom down up leave look enter stay exit".Split(' ').Contains(words[0]);
        if (inLevel && game == null)
        {
            Console.WriteLine(words[0] + ": not in this scene");
            return;
        }
        switch (words[0])
        {
            case "slider":
                Move(game._slider, Number(1));
                return;
            case "zoom":
                Move(game.sliderZoom, Number(1));
                return;
            case "down":
                brake.OnPointerDown(null);
                return;
            case "up":
                brake.OnPointerUp(null);
                return;
            case "leave":
                brake.OnPointerExit(null);
                return;
            case "look":
                // The axes last for the frame that Run plays next, and Engine.Frame clears them at
                // its end, so each look command moves the mouse for one frame only.
                CF2Input.SetAxis("Mouse X", Number(1));
                CF2Input.SetAxis("Mouse Y", Number(2));
                return;
            case "enter":
            case "stay":
            case "exit":
                // Takes the first active object in creation order whose tag equals the second
                // word; if there is none, the command only plays its frame.
                var other = Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == words[1]);
                if (other != null)
                {
                    // enter becomes OnTriggerEnter, stay OnTriggerStay and exit OnTriggerExit; the
                    // message goes with the other object's Collider to each MonoBehaviour on the
                    // chairLift object.
                    var message = "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1);
                    train.gameObject.SendMessage(message, other.GetComponent<Collider>());
                }
                return;
            case "wait":
                // Plays the frames for the given seconds less one, because Run plays the last. For
                // wait 1, 1 / Step = 32, so the loop runs for i = 1 to 31 and Run adds the 32nd
                // frame. For wait 0.9, 28.8 rounds to 29 frames. wait 0 plays only Run's frame.
                for (var i = 1; i < Math.Round(Number(1) / Step); i++)
                {
                    Engine.Frame(Step);
                }
                return;
        }
        // Any other first word names a button method. The remaining words must parse as ints, or
        // FormatException is thrown. The first behaviour in Engine.objects order whose own type
        // declares a public instance method of that name, taking exactly that many int parameters,
        // is called.
        var args = words.Skip(1).Select(w => (object)int.Parse(w, CultureInfo.InvariantCulture)).ToArray();
        foreach (var script in Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()))
        {
            var method = script.GetType().GetMethod(words[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (method != null && method.GetParameters().All(p => p.ParameterType == typeof(int)) && method.GetParameters().Length == args.Length)
            {
                // DoNotWrapExceptions lets an exception from the script surface as itself, not
                // wrapped in TargetInvocationException.
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }
        Console.WriteLine(words[0] + ": no such button here");
    }

    static void Move(Slider slider, float value)
    {
        // A disabled slider ignores the command and keeps its value.
        if (slider.enabled)
        {
            slider.value = value;
        }
    }

    static void Print()
    {
        // PlayerPrefs.GetInt gives 0 for a key that has not been saved yet.
        Console.WriteLine($"[{Engine.sceneName}] time scale {Time.timeScale}, volume {AudioListener.volume}, LevelNumber {PlayerPrefs.GetInt("LevelNumber")}, UnlockedLevelNumber {PlayerPrefs.GetInt("UnlockedLevelNumber")}");
        Console.WriteLine("  active: " + string.Join(" ", shown.Where(o => o.activeSelf).Select(o => o.name)));
        // Build makes playerBody in both scenes, so First always finds it here.
        var body = shown.First(o => o.name == "playerBody").GetComponent<MeshRenderer>().materials[0].color;
        Console.WriteLine($"  body {body}");
        // The Menu scene has no level fields to print.
        if (game == null)
        {
            return;
        }
        var sounds = new[] { game.stationSound, train.crashSound }.Where(s => s.isPlaying).Select(s => s.gameObject.name);
        Console.WriteLine($"  speedText \"{game.speedText.text}\" {game.speedText.color}, timerText \"{train.timerText.text}\" {train.timerText.color}");
        Console.WriteLine($"  speed {game.chairLift.speed}, field of view {game.mainCameraZoom.fieldOfView}, playing: {string.Join(" ", sounds)}");
        // RenderSettings.skybox is null until a script sets one, and then the name prints empty.
        Console.WriteLine($"  skybox {RenderSettings.skybox?.name}, fog {RenderSettings.fog}, interior camera {look.transform.localRotation}");
    }
}
