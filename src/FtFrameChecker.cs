/*
 * Draws a smoothed frames-per-second counter on screen. Update blends each frame time into
 * deltaTime, and OnGUI turns that average into a whole fps value clamped to 0–60 and paints it at
 * (X, Y).
 */
using UnityEngine;
namespace Zensator.DreamTower
{
    public class FtFrameChecker : MonoBehaviour
    {
        public int FrameFontSize = 50;
        public Color FrameFontColor = Color.red;

        private float deltaTime = 0.0f;
        public float X;
        public float Y;

        void Start()
        {
            FrameFontColor = Color.black;

        }

        void Update()
        {
            // Moves the average 10% toward the newest frame time. From 0.02 with a 0.03 s frame it
            // becomes 0.021, shown as 47 fps.
            deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        }

        void OnGUI()
        {
            var w = Screen.width;
            var h = Screen.height;

            var style = new GUIStyle();

            var rect = new Rect(X, Y, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;

            style.fontSize = FrameFontSize;
            style.normal.textColor = new Color(FrameFontColor.r, FrameFontColor.g, FrameFontColor.b, 1.0f);
            var fps = (int)(1.0f / deltaTime);
            if (fps <= 0)
            {
                fps = 0;
            }
            else if (fps >= 60)
            {
                fps = 60;
            }

            GUI.Label(rect, string.Format(" [ {0} fps ] ", fps), style);
        }
    }
}
