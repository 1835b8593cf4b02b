// Stand-in for the Unity engine's player loop: the one class of the stand-in's own, for the host program and tests.
// It sets up, runs frames of a fixed step (physics, Start, Update, coroutines, end of frame), copies objects as
// Instantiate does, loads scenes and resets everything as a new process would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float Step = 0.02f;
        public static bool QuitRequested;
        public static readonly List<string> Logs = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<string> buildSettings = new List<string>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static float drag;
        internal static int frameCount;
        internal static Scene activeScene = new Scene(-1, "");
        internal static int? pendingScene;
        internal static AsyncOperation pendingAsync;

        static int hold;
        static readonly List<Component> held = new List<Component>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

        public static IEnumerable<GameObject> SceneObjects => Live().ToList();
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.IsAsset);

        public static void Reset(params Assembly[] gameAssemblies)
        {
            foreach (var g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); comps.Clear(); destroyQueue.Clear(); coroutines.Clear(); resources.Clear(); buildSettings.Clear();
            keys.Clear(); held.Clear(); Logs.Clear(); Exceptions.Clear();
            hold = 0; drag = 0; frameCount = 0; QuitRequested = false;
            activeScene = new Scene(-1, ""); pendingScene = null; pendingAsync = null;
            Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
            PlayerPrefs.DeleteAll();
            Debug.isDebugBuild = false;
            Application.identifier = "";
            Application.platform = RuntimePlatform.Android;
            SceneManager.ClearHandlers();
            Purchasing.StoreStandIn.Reset();
            Advertisements.AdsStandIn.Reset();
            Analytics.Analytics.Reset();
            // The game's static fields go back to the values they had before any of its code ran.
            foreach (var type in gameAssemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    if (firstValues.TryGetValue(f, out var v)) f.SetValue(null, v); else firstValues[f] = f.GetValue(null);
                }
            }
        }

        public static void SetBuildSettings(params string[] sceneNames) { buildSettings.Clear(); buildSettings.AddRange(sceneNames); }
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void Drag(float amount) => drag = amount;

        public static GameObject Asset(GameObject go) { go.transform.root.gameObject.isAsset = true; return go; }

        public static void Build(Action build)
        {
            // Components added inside build get Awake and OnEnable only when the outermost Build
            // or Clone ends. Unity's AddComponent sends them at once on an active object.
            hold++;
            try { build(); } finally { hold--; }
            if (hold == 0) WakeHeld();
        }

        static void WakeHeld()
        {
            var list = held.ToList();
            held.Clear();
            foreach (var c in list)
                if (!c.destroyed && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void Added(Component c)
        {
            comps.Add(c);
            if (hold > 0) held.Add(c);
            else if (!c.gameObject.IsAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Invoke(c, "Awake"); }
            if (!(c is Behaviour b) || b.enabled) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.onEnabled || c.destroyed) return;
            c.onEnabled = true;
            Invoke(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.onEnabled) return;
            c.onEnabled = false;
            Invoke(c, "OnDisable");
        }

        internal static void ActivateTree(GameObject go)
        {
            if (hold > 0 || go.IsAsset) return;
            foreach (var c in go.components.ToArray()) if (!c.destroyed) Wake(c);
            foreach (var t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) ActivateTree(t.gameObject);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                Disable(c);
                coroutines.RemoveAll(co => co.owner == c);
            }
            foreach (var t in go.transform.children.ToArray()) if (t.gameObject.activeSelf) DeactivateTree(t.gameObject);
        }

        internal static IEnumerable<Object> FindAll(Type type) =>
            Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType);

        // ---- reflection: life-cycle methods by name, public or not, the most derived class first
        internal static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            return methods[(type, name, argc)] = found;
        }

        static void Invoke(Component c, string name)
        {
            var m = Method(c.GetType(), name, 0);
            if (m != null) Call(c, m, null);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException, target + "." + m.Name); }
            catch (ArgumentException e) { Report(e, target + "." + m.Name); }
            return null;
        }

        internal static void Report(Exception e, string where)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + where + ")\n" + e.StackTrace);
        }

        internal static void Print(string line) { Logs.Add(line); Console.WriteLine(line); }

        // ---- the frame
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Step) && !QuitRequested; i++) Frame();
        }

        public static void Frame()
        {
            frameCount++;
            // Every frame lasts exactly Step, scaled by timeScale, so Run(1) gives 50 frames of
            // 0.02 seconds each. In Unity the frame time varies with the real frame rate.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            // Bodies move once per frame, by the scaled frame time, before Start and Update. Unity
            // steps physics on its own fixed-time loop, which may run zero or several times in one
            // frame.
            foreach (var rb in comps.OfType<Rigidbody>().Where(Running).ToList()) rb.Simulate(Time.deltaTime);
            foreach (var c in comps.OfType<MonoBehaviour>().ToList())
                if (!c.started && Running(c) && c.enabled) { c.started = true; Invoke(c, "Start"); }
            // Only Start and Update are sent in the frame. FixedUpdate and LateUpdate, which Unity
            // also sends, are never called by this host.
            foreach (var c in comps.OfType<MonoBehaviour>().ToList())
                if (c.started && Running(c) && c.enabled) Invoke(c, "Update");
            foreach (var co in coroutines.ToList()) if (!co.done && coroutines.Contains(co) && Ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
            keys.Clear();
            drag = 0;
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            comps.RemoveAll(c => c.destroyed);
            objects.RemoveAll(g => g.destroyed);
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                var op = pendingAsync;
                pendingAsync = null;
                // An asynchronous load finishes in the first frame that allows activation, and its
                // progress goes straight to 1. In Unity the load takes several frames, and
                // progress stops at 0.9 while activation is held back.
                LoadNow(op.sceneIndex);
                op.progress = 1;
                op.isDone = true;
            }
            else if (pendingScene.HasValue)
            {
                int index = pendingScene.Value;
                pendingScene = null;
                LoadNow(index);
            }
        }

        static bool Running(Component c) => !c.destroyed && c.awoken && c.gameObject.activeInHierarchy && !c.gameObject.IsAsset;

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed) { co.done = true; return false; }
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return frameCount > co.frame;
            }
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e) { co.done = true; Report(e, co.owner + " coroutine"); return; }
            co.wait = co.routine.Current;
            co.frame = frameCount;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
        }

        // ---- destruction and scenes
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole object. Unity refuses this and
                // logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Disable(c);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy) DeactivateTree(go);
            DestroyTree(go);
            go.transform.parent?.children.Remove(go.transform);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            coroutines.RemoveAll(co => co.owner == c);
            if (c.awoken && !c.destroyed) Invoke(c, "OnDestroy");
            c.destroyed = true;
        }

        internal static void LoadNow(int index)
        {
            foreach (var g in Live().Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
            objects.RemoveAll(g => g.destroyed);
            comps.RemoveAll(c => c.destroyed);
            activeScene = new Scene(index, buildSettings[index]);
            Build(() => SceneManager.RaiseLoaded(activeScene));
        }

        // ---- Instantiate: a copy of the whole tree, its own serialised fields, inner references pointing at the copies
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            hold++;
            GameObject copy;
            try
            {
                copy = CopyTree(src, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from && !(from is Transform))
                        foreach (var f in SerializedFields(from.GetType()))
                            f.SetValue(pair.Value, CopyValue(f.GetValue(from), map, 0));
                copy.name = src.name + "(Clone)";
                copy.transform.position = position ?? src.transform.position;
                copy.transform.rotation = rotation ?? src.transform.rotation;
            }
            finally { hold--; }
            if (hold == 0) WakeHeld();
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                var nc = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            foreach (var t in src.transform.children)
            {
                var child = CopyTree(t.gameObject, map);
                child.transform.SetParent(go.transform);
                child.transform.localPosition = t.localPosition;
                child.transform.localRotation = t.localRotation;
            }
            return go;
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Events.UnityEventBase e: return e.Copy();
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) nl.Add(CopyValue(item, map, depth));
                    return nl;
            }
            var type = v.GetType();
            // A field whose class lacks [Serializable] is shared by reference between the original
            // and the copy. Unity does not serialise such a field, so its clone keeps the value
            // from its own field initialiser. Past depth 7, even [Serializable] objects are shared
            // here.
            if (!SerializableClass(type) || depth > 7) return v;
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }

        static bool SerializableClass(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false);

        // The fields Unity serialises: public or [SerializeField], declared below the engine's base classes.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        // A new component's serialised lists, arrays, strings and [Serializable] classes start empty, never null.
        internal static void InitFields(object target, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (SerializableClass(t) && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && depth < 7)
                {
                    var value = Activator.CreateInstance(t, true);
                    InitFields(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
    }
}
