// Stand-in for Unity's asset types (TextAsset, Sprite, Material) and Inspector attributes (Unity can't run here).
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ColorUsageAttribute : PropertyAttribute { public ColorUsageAttribute(bool showAlpha, bool hdr) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        /// <summary>
        /// Takes one type; Unity's RequireComponent also has two-type and three-type constructors.
        /// </summary>
        public RequireComponent(Type type) { this.type = type; }
    }
}
