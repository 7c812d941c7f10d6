// Stand-in for Unity's UnityEngine.Object, Component, Behaviour and MonoBehaviour (Unity can't run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        string _name;
        internal virtual bool Alive => !dead;
        /// <summary>
        /// A destroyed object's name can still be read and set here, unlike Unity, which throws
        /// MissingReferenceException on that access.
        /// </summary>
        public virtual string name { get => _name; set => _name = value; }

        // Unity's fake null: a destroyed object equals null and is false.
        public static implicit operator bool(Object o) => !(o is null) && o.Alive;
        public static bool operator ==(Object a, Object b) { bool x = a, y = b; return x || y ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object o) => Engine.MarkDestroy(o);

        // Live scene objects only (not prefab assets), in creation order.
        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            foreach (var g in Engine.objects)
                if (!g.dead && (includeInactive ? !g.Asset : g.activeInHierarchy))
                    foreach (var c in g.comps) if (c is T t && !c.dead && (includeInactive || c.On)) return t;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)Cloner.Clone(original, parent, true, t => { t.position = position; t.rotation = rotation; });
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, onEnabled, started;
        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go.name; set => go.name = value; }
        internal override bool Alive => !dead && !go.dead;
        internal virtual bool On => true;

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);

        // Life-cycle methods are found by name on the most derived type, whatever their visibility.
        static readonly Dictionary<(Type, string), MethodInfo> found = new();
        internal static MethodInfo Find(Type t, string m)
        {
            if (found.TryGetValue((t, m), out var mi)) return mi;
            for (var b = t; mi == null && b != null && b != typeof(Object); b = b.BaseType)
                mi = b.GetMethod(m, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return found[(t, m)] = mi;
        }
        internal static object Run(object target, MethodInfo mi)
        {
            try { return mi.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(Engine.Describe(e.InnerException)); return null; }
        }
        internal void Call(string m)
        {
            var mi = Find(GetType(), m);
            if (mi == null) return;
            var r = Run(this, mi);
            if (r is IEnumerator e && this is MonoBehaviour mb && Alive && go.activeInHierarchy) mb.StartCoroutine(e);
        }
        internal void Wake() { if (!awoken) { awoken = true; Call("Awake"); } }
        internal void TryEnable() { if (!onEnabled && On && Alive) { onEnabled = true; Call("OnEnable"); } }
        internal void TryDisable() { if (onEnabled) { onEnabled = false; Call("OnDisable"); } }
        internal virtual void Step() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal override bool On => _enabled;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!Alive || !go.activeInHierarchy) return;
                if (value) TryEnable(); else TryDisable();
            }
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.done = true; }
        internal void StopAll() { foreach (var c in Engine.routines) if (c.owner == (object)this) c.done = true; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new();
        internal bool done;
        internal int frame;
        internal float until;
        internal Coroutine waitFor;

        internal bool Ready => frame != Time.frameCount && Time.time >= until && (waitFor == null || waitFor.done);

        // Runs the iterator (and nested ones) up to its next yield.
        internal void Step()
        {
            frame = Time.frameCount; until = 0; waitFor = null;
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(Engine.Describe(e)); done = true; return; }
                if (done) return;
                if (!moved) { stack.Pop(); done = stack.Count == 0; continue; }
                switch (top.Current)
                {
                    case IEnumerator inner: stack.Push(inner); continue;
                    case WaitForSeconds w: until = Time.time + w.seconds; return;
                    case Coroutine c: waitFor = c; return;
                    default: return;
                }
            }
        }
    }
}
