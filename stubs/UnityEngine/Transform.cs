// Stand-in for Unity's UnityEngine.Transform and RectTransform (Unity can't run here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform par;
        internal readonly List<Transform> children = new();

        public Transform parent { get => par; set => SetParent(value, true); }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the List's ArgumentOutOfRangeException in this stub,
        /// whereas Unity throws a UnityException.
        /// </summary>
        public Transform GetChild(int i) => children[i];

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, par)) return;
            for (var a = p; !(a is null); a = a.par)
                if (a == (object)this) { Debug.LogError("Can't parent a transform under itself."); return; }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            par?.children.Remove(this);
            par = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var s = p is null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            Engine.Activation(go, was);
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public virtual Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => TransformPoint(Vector3.zero);
            set => localPosition = par is null ? value : par.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => par is null ? lr : par.rotation * lr;
            set => lr = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }
        /// <summary>
        /// This stub multiplies scales component by component and ignores rotation, whereas Unity
        /// derives lossyScale from the world matrix, so a rotated parent with non-uniform scale
        /// gives other values there.
        /// </summary>
        public Vector3 lossyScale => par is null ? ls : Vector3.Scale(par.lossyScale, ls);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + lr * Vector3.Scale(ls, p);
            return par is null ? v : par.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            var q = Quaternion.Inverse(lr) * ((par is null ? w : par.InverseTransformPoint(w)) - localPosition);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }

        // Swaps this plain Transform for a RectTransform (AddComponent<RectTransform>).
        internal RectTransform ToRect()
        {
            var r = new RectTransform { go = go, lp = lp, lr = lr, ls = ls, par = par };
            if (!(par is null)) par.children[par.children.IndexOf(this)] = r;
            r.children.AddRange(children);
            foreach (var c in children) c.par = r;
            dead = true;
            return r;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100), anchoredPosition;

        public Rect rect
        {
            get
            {
                var ps = par is RectTransform p ? p.rect.size : Vector2.zero;
                float w = ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
        // The anchor reference point in the parent's local space; anchoredPosition is the pivot relative to it.
        Vector2 AnchorRef
        {
            get
            {
                if (!(par is RectTransform p)) return Vector2.zero;
                var pr = p.rect;
                return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                                   pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
            }
        }
        public override Vector3 localPosition
        {
            get { var a = AnchorRef; return new Vector3(anchoredPosition.x + a.x, anchoredPosition.y + a.y, lp.z); }
            set { var a = AnchorRef; anchoredPosition = new Vector2(value.x - a.x, value.y - a.y); lp.z = value.z; }
        }
    }
}
