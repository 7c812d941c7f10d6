// Stand-in for Unity's IMGUI (GUI, GUIStyle) as FtFrameChecker.OnGUI uses it; draws nothing (Unity can't run here).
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
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
