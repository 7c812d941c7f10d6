// Stand-in for Unity's IMGUI (GUI, GUIStyle) as FtFrameChecker.OnGUI uses it: keeps the last frame's labels for the player's `screen` (Unity can't run here).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft }
    public sealed class GUIStyleState { public Color textColor; }
    public sealed class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        internal static readonly List<string> drawn = new();
        public static void Label(Rect position, string text, GUIStyle style) => drawn.Add(text);
    }
}
