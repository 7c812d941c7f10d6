/*
 * Routes errors and colored messages to Unity's log; color names go lowercase into rich-text color
 * tags.
 */
using UnityEngine;

namespace Zensator
{
    public enum eLogColor { RED }

    public static class JLogger
    {
        public static void WriteError(string msg) => Debug.LogError(msg);

        public static void ColorWrite(eLogColor color, string msg) =>
            Debug.Log($"<color={color.ToString().ToLowerInvariant()}>{msg}</color>");
    }
}
