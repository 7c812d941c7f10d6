// Stand-in for Unity's Object.Instantiate copying (serialized fields, re-pointed references) (Unity can't run here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Stubs = typeof(Object).Assembly, Core = typeof(object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPose, Action<Transform> pose)
        {
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Tree(src, map);
            copy.self = false;
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) Fields(c, kv.Value, map);
            copy.name = src.name + "(Clone)";
            if (parent is null && !worldPose) { copy.tr.position = src.tr.position; copy.tr.rotation = src.tr.rotation; }
            copy.tr.SetParent(parent, false);
            pose?.Invoke(copy.tr);
            if (src.self) copy.SetActive(true);
            return (Object)map[original];
        }

        // Builds the objects and components with the root inactive, so nothing wakes before the fields are copied.
        static GameObject Tree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { self = false };
            if (src.tr is RectTransform sr)
            {
                var r = (RectTransform)g.AddComponent(typeof(RectTransform));
                r.anchorMin = sr.anchorMin; r.anchorMax = sr.anchorMax; r.pivot = sr.pivot; r.sizeDelta = sr.sizeDelta; r.anchoredPosition = sr.anchoredPosition;
            }
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            map[src] = g; map[src.tr] = g.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform || c.dead) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
            }
            foreach (var ch in src.tr.children)
            {
                var cg = Tree(ch.go, map);
                cg.tr.par = g.tr; g.tr.children.Add(cg.tr);
            }
            g.self = src.self;
            return g;
        }

        static void Fields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map, 0));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        // Unity's rule for scripts (public or [SerializeField], of a serializable type); stand-in components copy all their fields but [NonSerialized] ones.
        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute)) || f.DeclaringType == typeof(Behaviour)) return false;
            if (f.DeclaringType.Assembly == Stubs) return true;
            return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
        }
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.Assembly != Core && (t.Assembly == Stubs && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false)) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string: return v;
            }
            var t = v.GetType();
            // Beyond ten levels of nesting, the copy shares the original object; Unity's
            // serializer goes no deeper than ten levels.
            if (t.IsPrimitive || t.IsEnum || t.IsValueType && t.Assembly == Stubs || depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            if (t.Assembly == Core || !(t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == Stubs)) return v;
            var n = t.IsValueType ? v : t.GetConstructor(All & ~BindingFlags.DeclaredOnly, Type.EmptyTypes) is ConstructorInfo ci ? ci.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            for (var b = t; b != null && b != typeof(object); b = b.BaseType)
                foreach (var f in b.GetFields(All))
                    if (Serialized(f)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}
