// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (hierarchy, 2-D positions without rotation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // World position = parent position + local position scaled by the parent's lossy scale; no rotation.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localScl = new Vector3(1f, 1f, 1f);

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 lossyScale { get { return parentT is null ? localScl : Mul(parentT.lossyScale, localScl); } }
        public Vector3 position
        {
            get { return parentT is null ? localPos : Add(parentT.position, Mul(localPos, parentT.lossyScale)); }
            set { localPos = parentT is null ? value : Div(Sub(value, parentT.position), parentT.lossyScale); }
        }
        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT is null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = wp; localScl = p is null ? ws : Div(ws, p.lossyScale); }
            Engine.ActiveChanged(go, was);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetSiblingIndex(int index)
        {
            // Root objects have no order here: GetSiblingIndex gives 0 and this does nothing,
            // whereas Unity also orders the roots of a scene.
            if (parentT is null) return;
            var l = parentT.children;
            l.Remove(this);
            l.Insert(System.Math.Max(0, System.Math.Min(index, l.Count)), this);
        }
        public int GetSiblingIndex() { return parentT is null ? 0 : parentT.children.IndexOf(this); }
        public void Translate(Vector3 translation) { position = Add(position, translation); }

        internal void CopyFrom(Transform o) { localPos = o.localPos; localScl = o.localScl; }
        static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        static float D(float a, float b) { return b == 0f ? a : a / b; }
        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z)); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Anchors play no part: the size is sizeDelta alone, which matches Unity only when a
        /// RectTransform's anchors meet at one point.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        internal void CopyRect(RectTransform o) { pivot = o.pivot; sizeDelta = o.sizeDelta; }
    }
}
