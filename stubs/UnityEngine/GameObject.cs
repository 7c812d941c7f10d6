// Stand-in for Unity's UnityEngine.GameObject (Unity can't run here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new();
        internal Transform tr;
        internal bool self = true, asset;

        /// <summary>
        /// A plain field, so any string is accepted here, unlike Unity, whose tag setter throws for
        /// a tag that is not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => self;
        // Own flags up the tree; a prefab (Engine.CreatePrefab) is never active in the scene.
        internal bool ActiveTree => self && (tr.parent is null || tr.parent.go.ActiveTree);
        internal bool Asset => tr.parent is null ? asset : tr.parent.go.Asset;
        public bool activeInHierarchy => self && (tr.parent is null ? !asset : tr.parent.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value || dead) return;
            bool was = activeInHierarchy;
            self = value;
            Engine.Activation(this, was);
        }

        /// <summary>
        /// Compares the whole name only, unlike Unity, whose GameObject.Find also takes a
        /// '/'-separated path and walks it down the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (var g in Engine.objects) if (!g.dead && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is Animator || c is ParticleSystem) Engine.steppers.Add(c);
            if (Component.Find(c.GetType(), "Update") != null || Component.Find(c.GetType(), "Start") != null || Component.Find(c.GetType(), "LateUpdate") != null)
                Engine.scripts.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c;
            if (typeof(RectTransform).IsAssignableFrom(t))
            {
                if (tr is RectTransform) return tr;
                c = tr = tr.ToRect();
                comps[0] = c;
                return c;
            }
            c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            if (activeInHierarchy)
            {
                c.Wake();
                if (activeInHierarchy && c.Alive) c.TryEnable();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t && !c.dead) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.dead) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in comps) if (c is T t && !c.dead) l.Add(t);
            return l.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !ActiveTree) return default;
            var t = GetComponent<T>();
            if (t != null) return t;
            foreach (var ch in tr.children)
            {
                t = ch.go.GetComponentInChildren<T>(includeInactive);
                if (t != null) return t;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool includeInactive)
        {
            if (!includeInactive && !ActiveTree) return;
            foreach (var c in comps) if (c is T t && !c.dead) l.Add(t);
            foreach (var ch in tr.children) ch.go.Collect(l, includeInactive);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = tr; !(t is null); t = t.parent)
                if (includeInactive || t.go.ActiveTree)
                {
                    var c = t.go.GetComponent<T>();
                    if (c != null) return c;
                }
            return default;
        }
    }
}
