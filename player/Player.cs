// The Unity player's part: starts the content server stand-in, builds each scene from code, runs
// the frames and gives the console as touch screen and display.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using cn.sharesdk.unity3d;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Player
{
    /// <summary>
    /// Upper bound on the frames one Settle runs, so a request that never finishes still lets the
    /// command return after at most 600 frames.
    /// </summary>
    const int MaxFrames = 600;
    /// <summary>
    /// Created by the first Boot and kept for the life of the process; its Address is the base of
    /// both web paths.
    /// </summary>
    static ContentServer server;

    public static string Scene { get; private set; }

    /// <summary>
    /// The first argument picks the start scene, else GameScene.INIT; then each non-blank input
    /// line is one command, until end of input.
    /// </summary>
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Boot(args.Length > 0 ? args[0] : GameScene.INIT);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (line.Trim() != string.Empty)
                PlayerLoop.Safely(() => Run(line));
    }

    /// <summary>Starts the content server (once), points the game at it and loads the scene.</summary>
    public static void Boot(string scene)
    {
        // Guarded so that a second Boot neither starts another server nor adds Build to
        // sceneLoaded again, which would build every scene twice.
        if (server == null)
        {
            server = new ContentServer();
            SceneManager.sceneLoaded += Build;
        }
        // Set before LoadScene, so they are in place by the time Build creates the scene's
        // objects.
        GameModel.inst.strWebPath = server.Address + "api/q/1/";
        GameModel.inst.strWebProducts = server.Address + "api/q/products/1/titles";
        SceneManager.LoadScene(scene);
        Settle();
        Print();
    }

    /// <summary>Runs one command (click PATH, key KEY, wait SECONDS, net on|off) and prints the screen.</summary>
    public static void Run(string command)
    {
        Console.WriteLine("> " + command);
        // Splits at the first space only, so the argument keeps any spaces of its own: "wait 1.5"
        // gives "wait" and "1.5".
        var words = command.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "click":
                Click(arg);
                break;
            case "key":
                // Enum.Parse throws for a name that is no KeyCode member, and Run then ends before
                // Settle and Print.
                PlayerLoop.PressKey(Enum.Parse<KeyCode>(arg));
                break;
            case "wait":
                // Parsed with the invariant culture, so "0.5" means half a second whatever the
                // machine's locale; "wait 0" runs no frame here, but Settle still runs one.
                var end = PlayerLoop.GameTime + float.Parse(arg, CultureInfo.InvariantCulture);
                while (PlayerLoop.GameTime < end)
                    PlayerLoop.RunFrame();
                break;
            case "net":
                // Only "off" cuts the network; any other argument counts as on.
                Application.internetReachability = arg == "off"
                    ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            default:
                Console.WriteLine("commands: click PATH, key KEY, wait SECONDS, net on|off");
                // An unknown command returns before Settle, so it runs no frame and prints no
                // screen.
                return;
        }
        Settle();
        Print();
    }

    /// <summary>Runs frames until no request is pending (bounded).</summary>
    static void Settle()
    {
        // A do-while, so at least one frame runs even with nothing pending, letting a click's
        // effects show. After k frames the counter is k, so at most 600 frames run.
        var frames = 0;
        do
            PlayerLoop.RunFrame();
        while (PlayerLoop.Pending && ++frames < MaxFrames);
    }

    public static GComponent Frame
    {
        // The frame is the root's last-added child; null while the root is empty.
        get { return GRoot.inst.numChildren > 0 ? (GComponent)GRoot.inst.GetChildAt(GRoot.inst.numChildren - 1) : null; }
    }

    /// <summary>Child names joined by '.', a list item by its index; else an IMGUI button's label.</summary>
    static void Click(string path)
    {
        // Walks the path from the frame. Once a part finds nothing, target stays null, because
        // parent?.GetChild on null gives null. Inside a GList, a number picks an item by index, so
        // "levels.2" is the third item; an index past the end gives null.
        GObject target = Frame;
        foreach (var part in path.Split('.'))
        {
            var parent = target as GComponent;
            int index;
            if (parent is GList && int.TryParse(part, out index))
                target = index < parent.numChildren ? parent.GetChildAt(index) : null;
            else
                target = parent?.GetChild(part);
        }
        if (target == null)
        {
            // The whole path is matched against the IMGUI labels, so a label with dots in it still
            // works.
            if (PlayerLoop.GUILabels.Contains(path))
                PlayerLoop.ClickGUI(path);
            else
                Console.WriteLine("nothing named " + path);
            return;
        }
        PlayerLoop.Safely(() =>
        {
            // Click gives false while the object or any parent is hidden, disabled or not on its
            // controller's page.
            if (!target.Click())
                Console.WriteLine(path + " does not take a touch now");
        });
    }

    /// <summary>
    /// Runs on each sceneLoaded, with the scene name that Scene and Print then show.
    /// </summary>
    static void Build(string scene)
    {
        Scene = scene;
        // Dispose takes the frame out of the root, so the root shrinks each pass and the loop
        // ends.
        while (GRoot.inst.numChildren > 0)
            Frame.Dispose();
        if (scene == "Example")
        {
            new GameObject("Example").AddComponent<Example>();
            return;
        }
        if (scene == GameScene.TIPS)
        {
            Console.WriteLine("FirstTips has no frame in this project");
            return;
        }
        if (scene == GameScene.INIT)
        {
            new GameObject("Core").AddComponent<Core>();
            var audio = new GameObject("GlobalAudio");
            // In Unity, a component added to an inactive object gets Awake only when the object is
            // activated, so the clips are set before GlobalAudio wakes. The same holds for
            // namePack below.
            audio.SetActive(false);
            var clips = audio.AddComponent<GlobalAudio>();
            clips.ButtonClick = new AudioClip("ButtonClick");
            clips.Win = new AudioClip("Win");
            clips.Lose = new AudioClip("Lose");
            clips.Start = new AudioClip("Start");
            audio.SetActive(true);
            new GameObject("AdMobBorker").AddComponent<AdMobBorker>();
            new GameObject("GDTMobBorker").AddComponent<GDTMobBorker>();
            var share = new GameObject("ShareMob");
            share.AddComponent<ShareSDK>();
            share.AddComponent<ShareMob>();
        }
        var pack = new GameObject("InitUIPack");
        pack.SetActive(false);
        pack.AddComponent<InitUIPack>().namePack = "Localism";
        pack.SetActive(true);
        // Only these two scenes get a SoundTicker.
        if (scene == GameScene.CHALLENGE || scene == GameScene.CHOISE)
        {
            var ticker = new GameObject("SoundTicker");
            ticker.AddComponent<AudioSource>();
            ticker.AddComponent<SoundTicker>();
        }
        // The frame is the package component named after the scene plus "Frame", for example
        // "Challenge" gives "ChallengeFrame".
        GRoot.inst.AddChild(UIPackage.CreateObject("Localism", scene + "Frame"));
    }

    /// <summary>The screen: scene, frame height, controllers, every visible named object with its text, IMGUI labels.</summary>
    static void Print()
    {
        var screen = new StringBuilder("== " + Scene);
        var frame = Frame;
        if (frame != null)
        {
            // Example header: "== Challenge  height 1920  state 0", where each controller is
            // printed as its name and selected page.
            screen.Append("  height " + frame.height);
            foreach (var c in frame.Controllers)
                screen.Append("  " + c.name + " " + c.selectedIndex);
        }
        screen.AppendLine();
        if (frame != null)
            PrintChildren(frame, string.Empty, screen);
        if (PlayerLoop.GUILabels.Count > 0)
            screen.AppendLine("  [" + string.Join("] [", PlayerLoop.GUILabels) + "]");
        Console.Write(screen);
    }

    static void PrintChildren(GComponent parent, string path, StringBuilder screen)
    {
        for (int i = 0; i < parent.numChildren; i++)
        {
            var child = parent.GetChildAt(i);
            // Hidden objects and images are left out, so only what can be read or touched is
            // printed.
            if (!child.OnScreen || child is GImage)
                continue;
            var name = path + child.name;
            if (child is GList)
            {
                var list = (GList)child;
                // Each shown item prints as "index (off) text", and the index is what Click takes
                // as a path part.
                var items = Enumerable.Range(0, list.numChildren).Where(n => list.GetChildAt(n).OnScreen)
                    .Select(n => n + Off(list.GetChildAt(n)) + " " + TextOf(list.GetChildAt(n)));
                screen.AppendLine("  " + name + ": " + string.Join(" | ", items));
                continue;
            }
            // The text is printed only when it is not empty.
            screen.AppendLine("  " + name + Off(child) + (child.text == string.Empty ? string.Empty : ": " + child.text));
            if (child is GComponent)
                PrintChildren((GComponent)child, name + ".", screen);
        }
    }

    static string Off(GObject obj)
    {
        // Marks disabled objects, which still print but whose Click gives false.
        return obj.enabled ? string.Empty : " (off)";
    }

    /// <summary>A list item's text, else the texts of its visible children; "_" when empty.</summary>
    static string TextOf(GObject obj)
    {
        var parent = obj as GComponent;
        // For example, an item without text whose shown children read "Lv 3" and "Locked" gives
        // "Lv 3 Locked".
        var text = obj.text != string.Empty || parent == null ? obj.text : string.Join(" ",
            Enumerable.Range(0, parent.numChildren).Select(parent.GetChildAt).Where(c => c.OnScreen && c.text != string.Empty).Select(c => c.text));
        return text == string.Empty ? "_" : text;
    }
}
