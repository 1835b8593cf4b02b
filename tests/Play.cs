using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's host: each test starts it anew on a reset stand-in.</summary>
static class Play
{
    /// <summary>Starts the game at the menu; a returning player has made the first-time free pick before.</summary>
    public static void Start(bool returning = false)
    {
        Host.Start();
        if (returning) PlayerPrefs.SetInt("FirstTimePlayer", 1);
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Do(line);
    }

    /// <summary>The live object of that name, the active one first.</summary>
    public static GameObject Obj(string name) =>
        EngineHost.SceneObjects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).First();

    public static T Get<T>(string name) => Obj(name).GetComponent<T>();

    public static float Alpha(string window) => Get<CanvasGroup>(window).alpha;

    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>The shop's item buttons of the open tab, in order.</summary>
    public static GameObject[] ItemButtons() =>
        EngineHost.SceneObjects.Where(g => g.name == "ItemButton(Clone)" && g.activeInHierarchy).ToArray();

    public static bool Logged(string text) => EngineHost.Logs.Any(l => l.Contains(text));

    /// <summary>Nothing the game ran threw.</summary>
    public static void NoErrors() => Assert.Empty(EngineHost.Exceptions);
}
