// Stand-in for Unity's player loop, Time, Input, Screen, Application, Debug, Resources (Unity can't run here). Prefab: var p = Engine.CreatePrefab("Name"); parent children under p before adding their components; Resources.Register(path, p).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        public static float FrameStep = 1f / 30f;
        public static bool Quit;
        public static event Action Tick;
        public static event Action Resetting;

        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Component> scripts = new(), steppers = new();
        internal static readonly List<Coroutine> routines = new();
        static readonly List<Object> doomed = new();

        public static IEnumerable<GameObject> Roots => objects.Where(g => !g.dead && !g.asset && g.tr.parent is null).ToList();

        // A prefab asset: kept out of the scene (no callbacks, not in Roots, not found by GameObject.Find); Instantiate makes live copies.
        public static GameObject CreatePrefab(string name) => new GameObject(name) { asset = true };

        public static void RunFrame()
        {
            Time.Advance();
            var list = scripts.ToArray();
            foreach (var c in list)
                if (!c.started && c.awoken && Live(c)) { c.started = true; c.Call("Start"); }
            foreach (var c in list)
                if (c.started && Live(c)) c.Call("Update");
            foreach (var co in routines.ToArray())
            {
                if (!co.done && !co.owner.Alive) co.done = true;
                if (!co.done && co.Ready) co.Step();
            }
            routines.RemoveAll(co => co.done);
            foreach (var c in steppers.ToArray()) if (Live(c)) c.Step();
            if (Tick != null)
                foreach (Action a in Tick.GetInvocationList())
                    try { a(); } catch (Exception e) { Debug.LogError(Describe(e)); }
            foreach (var c in list)
                if (c.started && Live(c)) c.Call("LateUpdate");
            GUI.drawn.Clear();
            // OnGUI runs once per frame here; Unity calls it once per GUI event, several times a
            // frame.
            foreach (var c in list)
                if (c.started && Live(c)) c.Call("OnGUI");
            while (doomed.Count > 0)
            {
                var d = doomed.ToArray();
                doomed.Clear();
                foreach (var o in d) DestroyNow(o);
            }
            scripts.RemoveAll(c => !c.Alive);
            steppers.RemoveAll(c => !c.Alive);
            Input.Clear();
        }
        static bool Live(Component c) => c.Alive && c.On && c.go.activeInHierarchy;

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameStep - 1e-3); n > 0 && !Quit; n--) RunFrame();
        }

        public static void Reset()
        {
            foreach (var g in objects) { g.dead = true; foreach (var c in g.comps) c.dead = true; }
            objects.Clear(); scripts.Clear(); steppers.Clear(); routines.Clear(); doomed.Clear();
            Resources.registry.Clear();
            Time.Reset();
            Input.Clear();
            Quit = false;
            Random.InitState(0);
            Resetting?.Invoke();
        }

        internal static string Describe(Exception e)
        {
            var at = e.StackTrace?.Split('\n')[0].Trim();
            return $"{e.GetType().Name}: {e.Message} {at}";
        }

        // Calls Awake/OnEnable or OnDisable after go's activeInHierarchy may have changed from `was`.
        internal static void Activation(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }
        static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c.dead) continue;
                c.Wake();
                if (go.activeInHierarchy) c.TryEnable();
            }
            foreach (var ch in go.tr.children.ToArray())
                if (go.activeInHierarchy && ch.par == (object)go.tr && ch.go.self && !ch.go.dead) Activate(ch.go);
        }
        static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                c.TryDisable();
                if (c is MonoBehaviour mb) mb.StopAll();
            }
            foreach (var ch in go.tr.children.ToArray()) if (ch.go.self) Deactivate(ch.go);
        }

        internal static void MarkDestroy(Object o)
        {
            if (o is Transform) Debug.LogError($"Can't destroy Transform component of '{o.name}'.");
            else if (o && !doomed.Contains(o)) doomed.Add(o);
        }
        static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is Component c)
            {
                c.TryDisable();
                if (c.awoken) c.Call("OnDestroy");
                if (c is MonoBehaviour mb) mb.StopAll();
                c.dead = true;
                c.go.comps.Remove(c);
                return;
            }
            var g = (GameObject)o;
            if (g.activeInHierarchy) Deactivate(g);
            CallDestroy(g);
            Kill(g);
            g.tr.par?.children.Remove(g.tr);
            g.tr.par = null;
        }
        static void CallDestroy(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) if (c.awoken && !c.dead) c.Call("OnDestroy");
            foreach (var ch in g.tr.children.ToArray()) CallDestroy(ch.go);
        }
        static void Kill(GameObject g)
        {
            g.dead = true;
            objects.Remove(g);
            foreach (var c in g.comps) { c.dead = true; if (c is MonoBehaviour mb) mb.StopAll(); }
            foreach (var ch in g.tr.children) Kill(ch.go);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Each frame adds a fixed Engine.FrameStep times timeScale, and the value is 0 before any
        /// frame has run; Unity measures each frame's real duration.
        /// </summary>
        public static float deltaTime => FrameDelta * timeScale;
        public static float timeScale = 1;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        static float FrameDelta => frameCount == 0 ? 0 : Engine.FrameStep;
        internal static void Advance() { frameCount++; time += deltaTime; }
        internal static void Reset() { timeScale = 1; time = 0; frameCount = 0; }
    }

    public enum KeyCode { Return = 13, Space = 32, F1 = 282 }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> keys = new();
        static bool mouse;
        public static Vector3 mousePosition { get; private set; }
        public static void PressKey(KeyCode k) => keys.Add(k);
        public static void PressMouse(Vector3 screenPos) { mouse = true; mousePosition = screenPos; }
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
        /// <summary>
        /// True only in the frame the key was pressed, as GetKeyDown is; Unity's GetKey stays true
        /// while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) => keys.Contains(k);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
        internal static void Clear() { keys.Clear(); mouse = false; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here; Unity reports the real window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Only sets Engine.Quit, which stops Run before further frames; Unity shuts the player
        /// down, and the Editor ignores the call.
        /// </summary>
        public static void Quit() => Engine.Quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Warnings and errors print like plain messages; Unity's console marks their level.
        /// </summary>
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static partial class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new();
        public static void Register(string path, Object asset) => registry[path] = asset;
        public static T Load<T>(string path) where T : Object
        {
            // Finds only what Register stored; Unity loads assets kept under Resources folders.
            if (path == null || !registry.TryGetValue(path, out var a)) return null;
            if (a is T t) return t;
            return typeof(Component).IsAssignableFrom(typeof(T)) && a is GameObject g ? g.GetComponent<T>() : null;
        }
    }
}
