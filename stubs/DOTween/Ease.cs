// Stand-in for DOTween's DG.Tweening.Ease and its easing equations (Robert Penner's) (Unity can't run here).
using System;

namespace DG.Tweening
{
    // Numbered as in DOTween (families Sine to Bounce, each In, Out, InOut): EaseManager counts on it.
    public enum Ease
    {
        Unset, Linear, OutQuad = 6, InCubic = 8, OutCubic, InOutCubic, OutQuart = 12, InOutQuint = 16, InExpo, InOutExpo = 19,
        OutCirc = 21, InOutCirc, InBack = 26, OutBack, OutBounce = 30
    }
}

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        // Eased progress for t in [0,1]; Unset is DOTween's default, OutQuad.
        public static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = Ease.OutQuad;
            if (ease == Ease.Linear) return t;
            int i = (int)ease - 2, family = i / 3;
            switch (i % 3)
            {
                case 0: return In(family, t);
                case 1: return 1 - In(family, 1 - t);
                default: return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
            }
        }

        // The "in" curve of each family; the "out" and "in-out" curves mirror it.
        static float In(int family, float t)
        {
            switch (family)
            {
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case 6: return 1 - MathF.Sqrt(Math.Max(0, 1 - t * t));
                case 8: { const float s = 1.70158f; return t * t * ((s + 1) * t - s); }
                case 9: return 1 - OutBounce(1 - t);
                default: return MathF.Pow(t, family + 1);
            }
        }

        static float OutBounce(float t)
        {
            const float k = 7.5625f, d = 2.75f;
            if (t < 1 / d) return k * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return k * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return k * t * t + 0.9375f; }
            t -= 2.625f / d; return k * t * t + 0.984375f;
        }
    }
}
