// Stand-in for DOTween's shortcut extensions (ShortcutExtensions, DOTweenModuleUI) (Unity can't run here).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                float from = target.color.a;
                return p => { var c = target.color; c.a = from + (endValue - from) * p; target.color = c; };
            });

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return p => target.anchoredPosition = from + (endValue - from) * p;
            });

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
            DOTween.Add(target, duration, () =>
            {
                Vector2 from = target.sizeDelta;
                return p =>
                {
                    Vector2 v = from + (endValue - from) * p;
                    target.sizeDelta = snapping ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v;
                };
            });

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (endValue - from) * p;
            });

        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Add(target, duration, () =>
            {
                // No snapping argument here, unlike DOTween's DOPunchAnchorPos, which takes one.
                Vector2 from = target.anchoredPosition;
                var shake = Punch(punch, duration, vibrato, elasticity);
                return p => target.anchoredPosition = from + (Vector2)shake(p);
            });

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10) =>
            DOTween.Add(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                // Elasticity is fixed at 1 in this stub; DOTween's DOPunchRotation takes it as an
                // optional argument.
                var shake = Punch(punch, duration, vibrato, 1);
                return p => target.localEulerAngles = from + shake(p);
            });

        // Types the text in: after progress p the first p of endValue's visible characters show
        // (rich-text tags are put in whole), followed by what is left of the old text.
        public static Tweener DOText(this Text target, string endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                // Rich-text tags are always kept whole and there is no scramble mode here;
                // DOTween's DOText takes both as optional arguments.
                string from = target.text ?? "";
                endValue ??= "";
                int total = Typed(endValue, int.MaxValue, out _);
                return p =>
                {
                    int n = (int)(total * Math.Max(0, p));
                    Typed(endValue, n, out string head);
                    target.text = p >= 1 ? endValue : from.Length > n ? head + from.Substring(n) : head;
                };
            });

        /// <summary>
        /// This stub's DOKill has no complete flag; DOTween's takes an optional one that completes
        /// the tweens before killing them.
        /// </summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);

        static int Typed(string text, int count, out string head)
        {
            int shown = 0, i = 0;
            for (; i < text.Length && shown < count; i++)
            {
                int close = text[i] == '<' ? text.IndexOf('>', i) : -1;
                if (close > i) i = close; else shown++;
            }
            head = text.Substring(0, i);
            return shown;
        }

        // A decaying back-and-forth shake: vibrato * duration swings (at least 2) of linearly
        // falling strength, the backward ones scaled by elasticity, ending back at zero.
        static Func<float, Vector3> Punch(Vector3 punch, float duration, int vibrato, float elasticity)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n + 1];
            for (int i = 1; i < n; i++) pts[i] = punch * ((1 - (i - 1f) / n) * (i % 2 == 1 ? 1 : -elasticity));
            return p =>
            {
                float f = Math.Clamp(p, 0, 1) * n;
                int i = Math.Min((int)f, n - 1);
                return pts[i] + (pts[i + 1] - pts[i]) * (f - i);
            };
        }
    }
}
