// Stand-in for the Unity engine (UnityEngine): time, input, logging, saved preferences, the application, resources,
// audio, art, canvas groups, plain physics and the inspector attributes, as far as the game's scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape }

    // Keys and the drag come from the host (EngineHost.PressKey, EngineHost.Drag) for one frame.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.keys.Contains(key);
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? EngineHost.drag : 0;
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }
        public static void Log(object message) => EngineHost.Print(message + "");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => EngineHost.Print("Warning: " + message);
        public static void LogError(object message) => EngineHost.Print("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
    }

    // Kept in memory, as on a fresh install; a value read as another type gives the default, as Unity does.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, LinuxPlayer, WindowsPlayer }

    public static class Application
    {
        public static string identifier { get; set; } = "";
        public static RuntimePlatform platform { get; set; }
        public static int loadedLevel => SceneManagement.SceneManager.GetActiveScene().buildIndex;
        public static void Quit() { EngineHost.QuitRequested = true; EngineHost.Print("Application.Quit"); }
        public static void OpenURL(string url) => EngineHost.Print("OpenURL " + url);

        // The renderer's stand-in: the screenshot is a blank 1x1 PNG.
        public static void CaptureScreenshot(string filename)
        {
            System.IO.File.WriteAllBytes(filename, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
            EngineHost.Print("CaptureScreenshot " + filename);
        }
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out var o) ? o : null;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    // Blank art: a sprite is only its name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public void PlayOneShot(AudioClip clip) => EngineHost.Print("PlayOneShot " + (clip ? clip.name : "nothing") + " at volume " + volume);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
        public bool interactable = true;
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    // Plain motion: each frame a body that is not kinematic moves by its velocity and loses speed by its drag.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public float mass = 1, drag;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (EngineHost.Step / mass); break;
                case ForceMode.Acceleration: velocity += force * EngineHost.Step; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            transform.position += velocity * dt;
            velocity *= Math.Max(0, 1 - drag * dt);
        }
    }

    // No collision detection: the host reports a contact by sending OnCollisionEnter to both objects.
    public class Collider : Component { }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; collider = other.GetComponent<Collider>(); }
        public Collider collider { get; }
        public GameObject gameObject { get; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
