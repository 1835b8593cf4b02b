/*
 * Runs the game's scripts without a window, driven by text commands. Start prepares the engine
 * with the build scene list, the app identity, registered resources, store prices and ready ad
 * placements. It then subscribes BuildScene to sceneLoaded, loads build index 0 and runs a frame.
 * Main feeds each line from standard input to Do, which turns it into a wait, an inspection, a key
 * press, a drag, a tap, a two-way collision, a scene load or a message to a component, and then
 * advances a frame. The static loaded flag, set by the sceneLoaded handler, tells Frame to run one
 * extra frame after a load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Unity's host part: build settings, scenes, services, then the player's commands.</summary>
public static partial class Host
{
    /// <summary>
    /// Invariant culture for every number parsed from a command or printed by look, so 0.5 reads
    /// the same whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo CI = CultureInfo.InvariantCulture;

    /// <summary>Scene names by build index: menu, level selection, store, levels 1-42, mega tracks.</summary>
    public static readonly string[] SceneNames = new[] { "Menu", "LevelSelection(Original)", "Store" }
        .Concat(Enumerable.Range(1, 42).Select(i => i.ToString(CI)))
        .Concat(Enumerable.Range(1, 5).Select(i => "MegaTrack" + i)).ToArray();

    /// <summary>
    /// Product id to displayed price, handed to StoreStandIn in Start; the five unlockhugelevel
    /// products are added there in a loop instead of listed here.
    /// </summary>
    static readonly Dictionary<string, string> Prices = new Dictionary<string, string>
    {
        { "com.sportier.removeads", "$1.99" }, { "com.sportier.250coins", "$0.99" },
        { "com.sportier.500coins", "$1.99" }, { "com.sportier.1000coins", "$2.99" },
        { "com.sportier.2500coins", "$4.99" }, { "com.sportier.10000coins", "$9.99" },
        { "com.sportier.unlockeverything", "$9.99" }, { "com.sportier.muricaball", "$0.99" },
        { "com.sportier.turdball", "$0.99" },
    };

    public static void Start()
    {
        EngineHost.Reset(typeof(GameScript).Assembly);
        // A scene's build index is its place in SceneNames: 0 is Menu, 3 is level "1", 44 is level
        // "42" and 45 to 49 are MegaTrack1 to MegaTrack5, 50 entries in all.
        EngineHost.SetBuildSettings(SceneNames);
        Application.identifier = "com.sportier.minigolf";
        Application.platform = RuntimePlatform.Android;
        // Subscribed before LoadScene(0) below, so the first scene is built too; every load builds
        // that scene's objects by name and sets loaded for Frame.
        SceneManager.sceneLoaded += (scene, mode) => { loaded = true; BuildScene(scene.name); };
        // The callback makes a Handlers object carrying the ads handler and registers it, with two
        // further prefabs, as resources under those same names.
        EngineHost.Build(() =>
        {
            var handlers = Make("Handlers");
            handlers.AddComponent<Torlarix_AdsHandler>();
            EngineHost.RegisterResource("Handlers", EngineHost.Asset(handlers));
            EngineHost.RegisterResource("ZenmerexGames_banner", Prefab("ZenmerexGames_banner"));
            EngineHost.RegisterResource("ZenmerexGames_ha", Prefab("ZenmerexGames_ha"));
        });
        foreach (var p in Prices) StoreStandIn.SetPrice(p.Key, p.Value);
        // Product ids unlockhugelevel1 to unlockhugelevel5, the codes of the five MegaTracks items
        // in the store scene, all at $0.99.
        for (int i = 1; i <= 5; i++) StoreStandIn.SetPrice("com.sportier.unlockhugelevel" + i, "$0.99");
        // These three placements report ready, and showing any of them answers Finished to its
        // callback; any other placement is not ready and shows as Failed.
        foreach (var id in new[] { "rewardedVideo", "doubleCurrency", "25coins" }) AdsStandIn.MakeReady(id, ShowResult.Finished);
        // Index 0 is Menu; Frame then runs it, with its extra frame once the load has happened.
        SceneManager.LoadScene(0);
        Frame();
    }

    static bool loaded;

    /// <summary>One frame; when it loaded a scene, one more, so the new scene has started before the next tap.</summary>
    static void Frame()
    {
        // Cleared before each frame, so only a load during this frame asks for another; a scene
        // that loads another scene as it starts keeps chaining frames until one passes without a
        // load.
        loaded = false;
        EngineHost.Frame();
        if (loaded) Frame();
    }

    /// <summary>Runs one command line; prints why a line cannot be carried out and goes on.</summary>
    public static void Do(string line)
    {
        // Runs of spaces count as one separator; an empty line, or one starting with #, does
        // nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                // wait and look return without the closing Frame: wait hands the time to
                // EngineHost.Run and look only prints.
                case "wait": EngineHost.Run(float.Parse(Need(w, 1), CI)); return;
                case "look": Look(Need(w, 1)); return;
                // Key names are KeyCode names in any case, so "key escape" presses KeyCode.Escape;
                // an unknown name throws ArgumentException and is reported.
                case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(Need(w, 1), true)); break;
                case "drag": EngineHost.Drag(float.Parse(Need(w, 1), CI)); break;
                // The optional number counts from 1 among active objects of that name, so "tap
                // ItemButton 3" taps the third; without it the first is tapped.
                case "tap": Tap(Need(w, 1), w.Length > 2 ? int.Parse(w[2], CI) : 1); break;
                case "collide":
                    // Both objects are found before either call, and each side receives the other
                    // only if it has a one-parameter OnCollisionEnter.
                    GameObject a = First(Need(w, 1)), b = First(Need(w, 2));
                    Collide(a, b);
                    Collide(b, a);
                    break;
                case "load":
                    int index;
                    // A word that is a scene name loads by name, so "load 5" loads level 5 (build
                    // index 7); any other integer loads by build index, so "load 0" loads Menu;
                    // anything else goes to LoadScene by name.
                    if (!SceneNames.Contains(Need(w, 1)) && int.TryParse(w[1], out index)) SceneManager.LoadScene(index);
                    else SceneManager.LoadScene(w[1]);
                    break;
                // Any other first word names an active object and the second names a method on it;
                // the remaining words are joined back into one argument, so "PowerBar PressShot"
                // calls PressShot() with none.
                default: Send(First(w[0]), Need(w, 1), w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
            }
            // Every command except wait and look ends with one frame, so its effects have run
            // before the next line is read.
            Frame();
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is InvalidOperationException)
        {
            // Catches parse failures, missing arguments, unknown key names and failed lookups; any
            // other exception thrown by a game script leaves Do and ends Main.
            Console.WriteLine("cannot do '" + line.Trim() + "': " + e.Message);
        }
    }

    public static void Main()
    {
        Start();
        // Reading stops at end of input or once the engine reports a quit request.
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) Do(line);
    }

    static string Need(string[] w, int i)
    {
        // Turns a missing word into an ArgumentException, which Do reports instead of failing on
        // an index.
        if (w.Length <= i) throw new ArgumentException("missing argument");
        return w[i];
    }

    static IEnumerable<GameObject> Active(string name) => EngineHost.SceneObjects.Where(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// Only active objects count here; Named below also finds inactive ones, for GameObject
    /// arguments and for look.
    /// </summary>
    static GameObject First(string name) => Active(name).FirstOrDefault() ?? throw new InvalidOperationException("no active object named " + name);

    static GameObject Named(string name) => EngineHost.SceneObjects.FirstOrDefault(g => g.name == name) ?? throw new InvalidOperationException("no object named " + name);

    /// <summary>
    /// Looks through every MonoBehaviour on the object, public and private instance methods alike,
    /// and takes the first whose name and parameter count match.
    /// </summary>
    static MethodInfo Method(GameObject go, string name, int args) => go.GetComponents<MonoBehaviour>()
        .SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);

    static void Send(GameObject go, string method, string arg)
    {
        // Checking first turns a missing receiver into a reported error; the parameter count
        // looked for is 0 with no argument and 1 otherwise.
        var m = Method(go, method, arg == null ? 0 : 1)
            ?? throw new InvalidOperationException(go.name + " has no method " + method + (arg == null ? "()" : "(arg)"));
        if (arg == null) { go.SendMessage(method); return; }
        // The text is converted to the found method's parameter type: int, float, bool, a
        // GameObject looked up by name even when inactive, or else the string itself.
        var t = m.GetParameters()[0].ParameterType;
        go.SendMessage(method, t == typeof(int) ? int.Parse(arg, CI) : t == typeof(float) ? float.Parse(arg, CI)
            : t == typeof(bool) ? bool.Parse(arg) : t == typeof(GameObject) ? Named(arg) : (object)arg);
    }

    static void Tap(string name, int n)
    {
        var go = Active(name).ElementAtOrDefault(n - 1) ?? throw new InvalidOperationException("no active object " + name + " number " + n);
        var button = go.GetComponent<Button>();
        // Object's bool conversion makes a missing Button read false.
        if (!button) throw new InvalidOperationException(name + " has no Button");
        button.onClick.Invoke();
    }

    static void Collide(GameObject go, GameObject other)
    {
        if (Method(go, "OnCollisionEnter", 1) != null) go.SendMessage("OnCollisionEnter", new Collision(other));
    }

    static void Look(string name)
    {
        // Prefers an active object of that name and falls back to any object, so hidden windows
        // and panels can still be inspected.
        var go = Active(name).FirstOrDefault() ?? Named(name);
        var s = name + ": active " + go.activeInHierarchy;
        var text = go.GetComponent<Text>();
        // Each part is added only when its component exists: a label adds its text, an image its
        // sprite name or none, and a window its alpha.
        if (text) s += ", text \"" + text.text + "\"";
        var image = go.GetComponent<Image>();
        if (image) s += ", sprite " + (image.sprite ? image.sprite.name : "none");
        var group = go.GetComponent<CanvasGroup>();
        if (group) s += ", alpha " + group.alpha.ToString(CI);
        Console.WriteLine(s);
    }
}
