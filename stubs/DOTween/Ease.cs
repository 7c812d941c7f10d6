// Stand-in for DOTween's DG.Tweening.Ease and its easing equations (Robert Penner's) (Unity can't run here).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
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
                case 0: return In(family, t, false);
                case 1: return 1 - In(family, 1 - t, false);
                default: return t < 0.5f ? In(family, 2 * t, true) / 2 : 1 - In(family, 2 - 2 * t, true) / 2;
            }
        }

        // The "in" curve of each family; the "out" and "in-out" curves mirror it.
        static float In(int family, float t, bool inOut)
        {
            switch (family)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 5: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
                case 6: return 1 - MathF.Sqrt(Math.Max(0, 1 - t * t));
                case 7:
                    {
                        if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
                        float p = inOut ? 0.45f : 0.3f;
                        return -MathF.Pow(2, 10 * (t - 1)) * MathF.Sin((t - 1 - p / 4) * 2 * MathF.PI / p);
                    }
                case 8:
                    {
                        float s = inOut ? 1.70158f * 1.525f : 1.70158f;
                        return t * t * ((s + 1) * t - s);
                    }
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
