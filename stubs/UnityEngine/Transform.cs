// Stand-in for Unity's Transform and RectTransform: hierarchy, positions without rotation, rects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform up;
        internal readonly List<Transform> kids = new List<Transform>();
        [SerializeField] internal Vector3 lp, ls = Vector3.one;
        [SerializeField] internal Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 position
        {
            get => up == null ? lp : up.TransformPoint(lp);
            set => lp = up == null ? value : up.InverseTransformPoint(value);
        }
        public Vector3 lossyScale => up == null ? ls : Vector3.Scale(up.lossyScale, ls);
        /// <summary>
        /// Always world +Z in this stub, whatever rotation Rotate has stored in lr; Unity's forward
        /// turns with the transform's rotation.
        /// </summary>
        public Vector3 forward => Vector3.forward;
        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
        public Vector3 TransformVector(Vector3 v) => Vector3.Scale(lossyScale, v);
        public Vector3 InverseTransformPoint(Vector3 p) => Div(p - position, lossyScale);
        public Vector3 InverseTransformVector(Vector3 v) => Div(v, lossyScale);
        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);
        public void Rotate(float x, float y, float z) => lr = Quaternion.Euler(lr.eulerAngles + new Vector3(x, y, z));

        public Transform parent { get => up; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Vector3 wp = position, ws = lossyScale;
            bool was = go.activeInHierarchy;
            Detach();
            up = p;
            p?.kids.Add(this);
            // Only world position and scale are kept here and lr is left as it was, whereas Unity
            // also keeps the world rotation when worldPositionStays is true.
            if (worldPositionStays)
            {
                position = wp;
                ls = up == null ? ws : Div(ws, up.lossyScale);
            }
            Life.Changed(go, was);
        }
        internal void Detach() { up?.kids.Remove(this); up = null; }
        public Transform root => up == null ? this : up.root;
        public int childCount => kids.Count;
        public Transform GetChild(int i) => kids[i];
        public int GetSiblingIndex() => up == null ? EngineLoop.objects.IndexOf(go) : up.kids.IndexOf(this);
        public void SetSiblingIndex(int i)
        {
            // A root transform keeps its place in this stub, even though GetSiblingIndex reads its
            // index from EngineLoop.objects; Unity reorders root objects in the scene.
            if (up == null) return;
            up.kids.Remove(this);
            up.kids.Insert(Mathf.Clamp(i, 0, up.kids.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) => this == p || (up != null && up.IsChildOf(p));
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
                if ((t = t.kids.Find(k => k.name == part)) == null) return null;
            return t;
        }
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100, 100);
        public Vector2 anchorMin { get => aMin; set => aMin = value; }
        public Vector2 anchorMax { get => aMax; set => aMax = value; }
        public Vector2 pivot { get => piv; set => piv = value; }
        public Vector2 sizeDelta { get => size; set => size = value; }
        Vector2 ParentSize => up is RectTransform p ? p.rect.size : Vector2.zero;
        Vector2 AnchorRef
        {
            get
            {
                if (!(up is RectTransform p)) return Vector2.zero;
                Rect r = p.rect;
                return r.min + Vector2.Scale(r.size, aMin + Vector2.Scale(aMax - aMin, piv));
            }
        }
        public Vector2 anchoredPosition
        {
            get => (Vector2)lp - AnchorRef;
            set { Vector2 v = value + AnchorRef; lp = new Vector3(v.x, v.y, lp.z); }
        }
        public Rect rect
        {
            get
            {
                Vector2 s = size + Vector2.Scale(ParentSize, aMax - aMin);
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(size, piv);
            set { Vector2 d = value - offsetMin; size -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - piv); }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(size, Vector2.one - piv);
            set { Vector2 d = value - offsetMax; size += d; anchoredPosition += Vector2.Scale(d, piv); }
        }
    }
}
