// Stand-in for Unity's Animator: a plain state machine given by the prefab through AddState (Unity can't run here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        sealed class State { public string trigger, next; public AnimationClip clip; public bool loop; public (float time, string method)[] events; }
        List<State> states = new();
        [NonSerialized] State cur;
        [NonSerialized] float t;
        public float speed = 1;

        // Stand-in only: trigger = the trigger that enters the state (also its name); a non-loop clip ends in `next` (null = hold the last frame;
        // its own trigger = a final state, such as Die, that no trigger leaves).
        // Events are method names called at normalized times on the components of this GameObject. The first state added is the entry state.
        public void AddState(string trigger, string clip, float length, bool loop, string next, params (float time, string method)[] events)
            => states.Add(new State { trigger = trigger, clip = new AnimationClip { name = clip, length = length }, loop = loop, next = next, events = events });

        State Cur { get { if (cur == null && states.Count > 0) Enter(states[0]); return cur; } }
        void Enter(State s) { cur = s; t = 0; }
        void OnDisable() => cur = null;

        public void SetTrigger(string name)
        {
            var s = states.Find(x => x.trigger == name);
            if (s != null && s != Cur && cur.next != cur.trigger) Enter(s);
        }
        public void ResetTrigger(string name) { }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
            => Cur == null ? default : new AnimatorStateInfo { normalizedTime = t };
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer)
            => Cur == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = cur.clip } };

        internal override void Step()
        {
            var s = Cur;
            if (s == null) return;
            float a = t, b = t + Time.deltaTime * speed / Math.Max(s.clip.length, 1e-4f);
            t = b;
            foreach (var e in s.events)
            {
                if (s.loop) { for (var k = MathF.Floor(a); k <= b; k++) if (a <= k + e.time && k + e.time < b) Send(e.method); }
                else if (a <= e.time && (e.time < b || e.time >= 1 && a < 1 && b >= 1)) Send(e.method);
                if (cur != s) return;
            }
            if (!s.loop && s.next != null && s.next != s.trigger && b >= 1)
            {
                var n = states.Find(x => x.trigger == s.next);
                if (n != null) Enter(n);
            }
        }

        // Sent as Unity's animation events are: to every component on this GameObject that has the method, whatever its visibility.
        void Send(string method)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (c.dead || c is Animator) continue;
                var mi = Find(c.GetType(), method);
                if (mi != null) Run(c, mi);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
    }
}
