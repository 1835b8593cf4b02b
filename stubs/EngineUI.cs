// Stand-in for the Unity engine's UI, events and scene manager (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): the members the game's scripts use, nothing drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour { public string text; }
    public class Image : MonoBehaviour { public Sprite sprite; }

    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase Copy();
    }

    // Instantiate gives each copy its own event with the same listeners; a listener that throws is reported, as Unity does.
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                try { call(); }
                catch (Exception e) { EngineHost.Report(e, "UnityEvent listener " + call.Method.Name); }
            }
        }

        internal override UnityEventBase Copy()
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            copy.calls = new List<UnityAction>(calls);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
        public int buildIndex { get; }
        public string name { get; }
    }

    // The build settings come from the host (EngineHost.SetBuildSettings); a load takes effect at the end of the frame.
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void ClearHandlers() => sceneLoaded = null;

        public static Scene GetActiveScene() => EngineHost.activeScene;
        public static void LoadScene(int sceneBuildIndex) { if (Valid(sceneBuildIndex, sceneBuildIndex.ToString())) EngineHost.pendingScene = sceneBuildIndex; }
        public static void LoadScene(string sceneName) => LoadScene(EngineHost.buildSettings.IndexOf(sceneName), sceneName);
        static void LoadScene(int index, string sceneName) { if (Valid(index, sceneName)) EngineHost.pendingScene = index; }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(EngineHost.buildSettings.IndexOf(sceneName));
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // This stub reports 0.9 at once; in Unity, progress climbs from 0 while the scene
            // loads and holds at 0.9 only while allowSceneActivation is false.
            var op = new AsyncOperation { sceneIndex = sceneBuildIndex, progress = 0.9f };
            if (Valid(sceneBuildIndex, sceneBuildIndex.ToString())) EngineHost.pendingAsync = op;
            return op;
        }

        static bool Valid(int index, string sceneName)
        {
            if (index >= 0 && index < EngineHost.buildSettings.Count) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }
    }
}
