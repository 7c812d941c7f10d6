// Stand-in for Unity's world components: Camera, colliders and Physics raycasts, ParticleSystem, renderers (Unity can't run here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Looks straight down (-Y) from its position, whatever its rotation: screen x/y (origin bottom-left)
    // map to world x/z around the camera, orthographicSize world units per half screen height.
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        float PerPixel => 2 * orthographicSize / Screen.height;

        public Ray ScreenPointToRay(Vector3 p)
        {
            var c = transform.position;
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * PerPixel, c.y, c.z + (p.y - Screen.height / 2f) * PerPixel), Vector3.down);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            return new Vector3((w.x - c.x) / PerPixel + Screen.width / 2f, (w.z - c.z) / PerPixel + Screen.height / 2f, c.y - w.y);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    /// <summary>
    /// Only collider is filled in this stub; Unity's RaycastHit also carries point, normal and
    /// distance.
    /// </summary>
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual float Hit(Vector3 o, Vector3 d) => -1;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        // Slab test in the collider's local space (the parameter along the ray is the same there).
        internal override float Hit(Vector3 o, Vector3 d)
        {
            var lo = transform.InverseTransformPoint(o);
            var ld = transform.InverseTransformPoint(o + d) - lo;
            float t0 = 0, t1 = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float p = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, v = i == 0 ? ld.x : i == 1 ? ld.y : ld.z;
                float c = i == 0 ? center.x : i == 1 ? center.y : center.z, h = Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z) / 2;
                if (Math.Abs(v) < 1e-9f) { if (p < c - h || p > c + h) return -1; continue; }
                float a = (c - h - p) / v, b = (c + h - p) / v;
                if (a > b) (a, b) = (b, a);
                t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
                if (t0 > t1) return -1;
            }
            return t0;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override float Hit(Vector3 o, Vector3 d)
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            var m = o - transform.TransformPoint(center);
            float b = Vector3.Dot(m, d), c = m.sqrMagnitude - r * r;
            if (c > 0 && b > 0) return -1;
            float disc = b * b - c;
            return disc < 0 ? -1 : Math.Max(0, -b - MathF.Sqrt(disc));
        }
    }

    public static class Physics
    {
        // Every enabled Box/Sphere collider of an active object on the ray, in no particular order.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (var g in Engine.objects.ToArray())
                if (!g.dead && g.activeInHierarchy)
                    foreach (var c in g.comps)
                        if (c is Collider col && col.enabled && !c.dead)
                        {
                            float t = col.Hit(ray.origin, ray.direction);
                            if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { collider = col });
                        }
            return hits.ToArray();
        }
    }

    // Plays for main.duration seconds (scaled time) unless main.loop; starts when its object activates; it only runs while active.
    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
        }
        float duration = 5;
        bool loop = true;
        [NonSerialized] bool playing, paused;
        [NonSerialized] float time;

        public MainModule main => new MainModule { ps = this };
        public bool isPlaying => playing && !paused;
        public bool isStopped => !playing;

        void OnEnable() => Play();
        void OnDisable() { playing = paused = false; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (!p.playing) { p.playing = true; p.time = 0; } p.paused = false; });
        public void Pause() => Each(true, p => p.paused = p.playing);
        void Each(bool withChildren, Action<ParticleSystem> a)
        {
            foreach (var p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) if (p.go.activeInHierarchy) a(p);
        }

        internal override void Step()
        {
            if (!playing || paused || loop) return;
            time += Time.deltaTime;
            if (time >= duration) playing = false;
        }
    }

    public class Renderer : Component { }
    public sealed class SkinnedMeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public bool useWorldSpace = true;
        public float widthMultiplier = 1;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public Vector3 GetPosition(int i) => points[i];
        public void SetPosition(int i, Vector3 p) => points[i] = p;
    }
}
