// Stand-in for Unity's Canvas, CanvasGroup, RectTransformUtility and the UI raycast (Unity can't run here).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

    // Every root canvas is laid out in screen pixels (world x/y = screen x/y), whatever its renderMode:
    // it drives its RectTransform to cover the screen, centred on it.
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;

        internal bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null;

        void Awake()
        {
            if (!isRootCanvas) return;
            var rt = (RectTransform)transform;
            rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.localScale = Vector3.one;
            rt.rotation = Quaternion.identity;
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        // UI world space is screen pixels, so the point lands on the rect's plane as it is.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }

    // What Unity's GraphicRaycaster finds: the UI graphics that take raycasts, in drawing order.
    internal static class UIRaycaster
    {
        // Screen-space bounds (xMin, yMin, xMax, yMax) of a rect transform.
        internal static Vector4 Bounds(RectTransform rt)
        {
            var r = rt.rect;
            var b = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                var p = rt.TransformPoint(new Vector3(r.x + (i & 1) * r.width, r.y + (i >> 1) * r.height, 0));
                b = new Vector4(Mathf.Min(b.x, p.x), Mathf.Min(b.y, p.y), Mathf.Max(b.z, p.x), Mathf.Max(b.w, p.y));
            }
            return b;
        }

        // The canvas an object is drawn on (its root canvas), or null when it is not UI.
        internal static Canvas RootCanvas(GameObject go)
        {
            Canvas root = null;
            for (var t = go.transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null && c.enabled) root = c;
            }
            return root;
        }

        // False when a CanvasGroup above (or on) the object is switched to ignore raycasts.
        internal static bool BlocksRaycasts(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.blocksRaycasts) return false;
            return true;
        }

        // The topmost graphic under the screen point that takes raycasts, or null.
        internal static GameObject Raycast(Vector2 p)
        {
            var hits = new List<(int mode, int order, int index, GameObject go)>();
            int n = 0;
            foreach (var root in Engine.Roots)
                foreach (var g in root.GetComponentsInChildren<Graphic>())
                {
                    n++;
                    var c = RootCanvas(g.gameObject);
                    if (c == null || !g.enabled || !g.raycastTarget || !(g.transform is RectTransform rt) || !BlocksRaycasts(g.gameObject)) continue;
                    var b = Bounds(rt);
                    if (p.x >= b.x && p.x <= b.z && p.y >= b.y && p.y <= b.w)
                        hits.Add((c.renderMode == RenderMode.ScreenSpaceOverlay ? 1 : 0, c.sortingOrder, n, g.gameObject));
                }
            hits.Sort((a, b) => (a.mode, a.order, a.index).CompareTo((b.mode, b.order, b.index)));
            return hits.Count == 0 ? null : hits[hits.Count - 1].go;
        }
    }
}
