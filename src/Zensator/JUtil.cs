/*
 * Shared helpers for random ranges, increasing ids, clearing children, easing, and mapping screen
 * or world points onto a full-screen canvas rect. Both easing entry points clamp t and scale the
 * 0..1 result of ease onto min..max. WorldToCanvasPosition goes from world to screen through the
 * camera, then from screen to rect.
 */
using System;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Zensator
{
    public enum eEaseCurveType
    {
        EaseOutCubic, EaseOutQuart, EaseOutCirc, EaseOutBounce,
        EaseInOutSine, EaseInOutCubic, EaseInOutQuart, EaseInOutCirc, EaseInOutElastic,
    }

    public static class JUtil
    {
        private static long _lastId;

        // Exclusive upper bound: RandomRange(0, 3) gives 0, 1 or 2.
        public static int RandomRange(int min, int max) => UnityEngine.Random.Range(min, max);

        /// <summary>
        /// Starts from 0, so the first id is 1; Interlocked keeps ids distinct across threads.
        /// </summary>
        public static long CreateUniqueId() => Interlocked.Increment(ref _lastId);

        public static void DestroyAllChildren(Transform parent)
        {
            // Unity's Destroy takes effect at the end of the frame, so the children stay in place
            // and counted for the whole loop.
            for (var i = parent.childCount - 1; i >= 0; --i)
                UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
        }

        // Eased value running from min (t = 0) to max (t = 1); t is clamped to 0..1.
        public static float GetEaseCurveValue(eEaseCurveType type, float t, float max = 1f, float min = 0f) =>
            min + (max - min) * ease(type, Math.Clamp(t, 0f, 1f));

        // The mirror: from max (t = 0) down to min (t = 1).
        public static float GetEaseCurveInverseValue(eEaseCurveType type, float t, float max = 1f, float min = 0f) =>
            min + (max - min) * (1f - ease(type, Math.Clamp(t, 0f, 1f)));

        // Standard Penner easing equations on 0..1.
        private static float ease(eEaseCurveType type, float t)
        {
            switch (type)
            {
                // For example, t = 0.5 gives 1 - 0.125 = 0.875, so max 10 and min 0 yield 8.75,
                // and the inverse yields 1.25.
                case eEaseCurveType.EaseOutCubic: return 1f - MathF.Pow(1f - t, 3f);
                case eEaseCurveType.EaseOutQuart: return 1f - MathF.Pow(1f - t, 4f);
                case eEaseCurveType.EaseOutCirc: return MathF.Sqrt(1f - (t - 1f) * (t - 1f));
                case eEaseCurveType.EaseOutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1f / d) return n * t * t;
                    // The compound assignment runs before the right-hand t is read, so each branch
                    // squares the shifted t.
                    if (t < 2f / d) return n * (t -= 1.5f / d) * t + 0.75f;
                    if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
                    return n * (t -= 2.625f / d) * t + 0.984375f;
                case eEaseCurveType.EaseInOutSine: return -(MathF.Cos(MathF.PI * t) - 1f) / 2f;
                case eEaseCurveType.EaseInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 3f) / 2f;
                case eEaseCurveType.EaseInOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - MathF.Pow(-2f * t + 2f, 4f) / 2f;
                case eEaseCurveType.EaseInOutCirc:
                    return t < 0.5f ? (1f - MathF.Sqrt(1f - 4f * t * t)) / 2f : (MathF.Sqrt(1f - MathF.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case eEaseCurveType.EaseInOutElastic:
                    // t is already clamped, so this returns exactly 0 or 1 at the ends.
                    if (t <= 0f || t >= 1f) return t;
                    var s = MathF.Sin((20f * t - 11.125f) * (2f * MathF.PI / 4.5f));
                    return t < 0.5f ? -MathF.Pow(2f, 20f * t - 10f) * s / 2f : MathF.Pow(2f, -20f * t + 10f) * s / 2f + 1f;
            }
            // Any value without a case returns t, a linear ease.
            return t;
        }

        // Screen point to a point in the rect, for a rect covering the whole screen (a screen-space canvas).
        public static void ScreenToRectTransform(RectTransform rect, Vector2 screen, out Vector2 local)
        {
            var r = rect.rect;
            // Scales by the screen fraction: on 1920x1080 with a rect from -960 to 960 wide,
            // screen x 960 is half across and maps to -960 + 0.5 * 1920 = 0.
            local = new Vector2(r.xMin + screen.x / Screen.width * r.width, r.yMin + screen.y / Screen.height * r.height);
        }

        public static void WorldToCanvasPosition(Canvas canvas, Vector3 world, out Vector2 canvasPos, Camera camera) =>
            ScreenToRectTransform(canvas.GetComponent<RectTransform>(), camera.WorldToScreenPoint(world), out canvasPos);

        /// <summary>
        /// Returns false, not an error, when the scene has no EventSystem.
        /// </summary>
        public static bool IsPointerOverUI() => EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
