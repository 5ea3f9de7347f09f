// The player executable: plays the engine's part. It builds each scene's root objects, runs the
// frame loop and reads typed commands, one a line, from a file or standard input.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZendaRa;

public static class Program
{
    public static int Main(string[] arguments)
    {
        // The config server starts only for a positive port. The same test before Stop means Stop
        // runs only after a Start.
        int port = Settings.Int("CONFIG_SERVER_PORT", 0);
        if (port > 0)
        {
            ConfigServer.Start(port);
        }
        Boot();
        // A first argument names a command file that is read one line at a time. With no argument,
        // commands come from standard input, so the same loop serves scripted and interactive
        // runs.
        var input = arguments.Length > 0 ? new StreamReader(arguments[0]) : Console.In;
        string line;
        // The quit flag is checked before each read, so a quit request set during the previous
        // command ends the loop without reading another line. The end of input also ends it.
        while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
        {
            // Run returns false only for the quit command.
            if (!Run(line))
            {
                break;
            }
        }
        if (port > 0)
        {
            ConfigServer.Stop();
        }
        return 0;
    }

    /// <summary>Starts the game as the player does: a fresh world with the start scene loaded.</summary>
    public static void Boot()
    {
        EngineHost.Reset();
        EngineHost.SceneBuilder = BuildScene;
        EngineHost.LoadScene("StartScene");
    }

    public static void BuildScene(string name)
    {
        switch (name)
        {
            case "StartScene":
                Camera("Main Camera");
                new GameObject("StartSceneManager").AddComponent<StartSceneManager>();
                break;
            case "HomeScene":
                Camera("Main Camera");
                UiRoots();
                var guide = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/GuideCanvas"));
                // Instantiate names the copy with a (Clone) suffix. Renaming it lets hierarchy
                // paths that start with GuideCanvas find it.
                guide.name = "GuideCanvas";
                // Each scene manager is added after its scene's objects exist, because
                // AddComponent runs Awake at once and the manager may look them up.
                new GameObject("HomeSceneManager").AddComponent<HomeSceneManager>();
                break;
            case "FightScene":
                Camera("Main Camera").gameObject.AddComponent<CameraMove>();
                UiRoots();
                var ground = new GameObject("Ground");
                ground.layer = LayerMask.NameToLayer("Ground");
                // The collider is centred at y -2.3 and is 1 unit tall, so its top edge, the
                // floor, is at -1.8.
                ground.transform.position = new Vector3(0, -2.3f, 0);
                ground.AddComponent<BoxCollider2D>().size = new Vector2(100, 1);
                var manager = new GameObject("FightSceneManager");
                new GameObject("bg_hunt").transform.SetParent(manager.transform);
                new GameObject("bg_main").transform.SetParent(manager.transform);
                manager.AddComponent<FightSceneManager>();
                break;
        }
    }

    static Camera Camera(string name)
    {
        var go = new GameObject(name);
        // The MainCamera tag is what Camera.main looks up.
        go.tag = "MainCamera";
        // At z -10 the camera, which faces +z by default, sees objects placed at z 0.
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    static void UiRoots()
    {
        // UI input reaches the canvas through the EventSystem and the GraphicRaycaster; without
        // either one, clicks on UI elements are not delivered.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
    }

    /// <summary>Runs one typed command; false for quit.</summary>
    public static bool Run(string line)
    {
        // Blank lines and lines that start with # are skipped and keep the loop going.
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        // The command is the text before the first space and the argument is the trimmed rest. For
        // example, "drag Canvas/a Canvas/b" gives the command drag and the argument "Canvas/a
        // Canvas/b".
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same on any locale. A malformed number
                // throws out of Run, as int.Parse does below.
                EngineHost.RunSeconds(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "frames":
                EngineHost.RunFrames(int.Parse(argument));
                break;
            case "click":
                var clicked = Target(argument);
                if (clicked != null)
                {
                    EngineHost.Click(clicked);
                }
                break;
            case "press":
                var pressed = Target(argument);
                if (pressed != null)
                {
                    EngineHost.Press(pressed);
                }
                break;
            case "release":
                EngineHost.Release();
                break;
            case "drag":
                // Exactly two paths are needed. With any other count, nothing is dragged and no
                // message is printed.
                var parts = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var from = parts.Length == 2 ? Target(parts[0]) : null;
                var to = parts.Length == 2 ? Target(parts[1]) : null;
                if (from != null && to != null)
                {
                    EngineHost.Drag(from, to);
                }
                break;
            case "key":
                KeyCode key;
                // Enum.TryParse matches KeyCode names case-sensitively, e.g. Space or Escape. A
                // numeric string also parses, as the raw value.
                if (Enum.TryParse(argument, out key))
                {
                    EngineHost.Key(key);
                }
                else
                {
                    Console.WriteLine("unknown key: " + argument);
                }
                break;
            case "show":
                if (argument.Length == 0)
                {
                    foreach (var root in EngineHost.Roots())
                    {
                        Console.Write(EngineHost.Describe(root));
                    }
                }
                else if (Target(argument) != null)
                {
                    Console.Write(EngineHost.Describe(Target(argument)));
                }
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + command);
                break;
        }
        return true;
    }

    /// <summary>The active object at a hierarchy path, or null with a message.</summary>
    static GameObject Target(string path)
    {
        // When nothing is found, the message is printed and the null from Find is returned.
        var go = EngineHost.Find(path);
        if (go == null)
        {
            Console.WriteLine("no object at " + path);
        }
        else if (!go.activeInHierarchy)
        {
            // An object that exists but is inactive in the hierarchy is refused like a missing
            // one.
            Console.WriteLine("inactive: " + path);
            return null;
        }
        return go;
    }
}
