// Stand-in for DOTween's DG.Tweening core: DOTween, Tween, Tweener, TweenCallback, the chained settings (Unity can't run here).
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.Unset;
        internal bool killed;
    }

    // One tween of a target's value. setup runs when the tween starts (after its delay), takes the
    // "from" value and returns what applies an eased progress to the target.
    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            this.target = target; this.duration = duration; this.setup = setup;
        }

        // Moves the tween on by dt; true when it has ended.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return false;
            apply ??= setup();
            float p = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
            apply(p >= 1 ? 1 : EaseManager.Evaluate(ease, p));
            return p >= 1;
        }
    }

    public static class DOTween
    {
        public static float timeScale = 1;
        static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.Tick += Update;
            Engine.Resetting += () => { tweens.Clear(); timeScale = 1; };
        }

        internal static Tweener Add(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener(target, duration, setup);
            tweens.Add(t);
            return t;
        }

        // Runs every frame on scaled time, also for targets on inactive objects.
        static void Update()
        {
            float dt = Time.deltaTime * timeScale;
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                // As DOTween's safe mode: a tween whose target was destroyed is killed silently.
                if (t.target is UnityEngine.Object o && o == null) { Remove(t); continue; }
                try
                {
                    if (!t.Advance(dt)) continue;
                    Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e) { Remove(t); Debug.LogWarning("DOTween: error in a tween: " + e); }
            }
        }

        static void Remove(Tweener t) { t.killed = true; tweens.Remove(t); }

        // Kills the tweens of that target; with complete, they first jump to their end and complete.
        public static int Kill(object targetOrId, bool complete = false)
        {
            var hit = tweens.FindAll(t => ReferenceEquals(t.target, targetOrId));
            foreach (var t in hit)
            {
                Remove(t);
                if (complete) { t.delay = 0; t.elapsed = t.duration; t.Advance(0); t.onComplete?.Invoke(); }
            }
            return hit.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
