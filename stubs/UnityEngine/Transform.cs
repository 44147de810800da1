// Stand-in for UnityEngine.Transform and RectTransform: the object hierarchy and local/world placement
// (position, rotation, scale composed parent by parent). RectTransform adds uGUI anchoring over a
// 1280x738 screen for root rects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        // ---- hierarchy ----
        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>
        /// Enumerates a copy of the child list taken when the loop starts, so children moved or
        /// removed during a loop are still visited; Unity's enumerator reads the live list by
        /// index.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this) return;
            bool wasActive = m_go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool ddol = root.m_go.m_dontDestroy;
            Detach();
            if (p == null)
            {
                m_go.m_dontDestroy = ddol;
                EngineHost.AddRoot(m_go);
            }
            else
            {
                EngineHost.RemoveRoot(m_go);
                m_parent = p;
                p.m_children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = m_parent == null ? Vector3.one : m_parent.lossyScale;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.ActiveChanged(m_go, wasActive);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        internal void Detach()
        {
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent = null;
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        internal void SetSiblingIndex(int index)
        {
            // A root object keeps its place here because it has no sibling list; Unity reorders
            // root objects within their scene.
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        /// <summary>
        /// Every root reports 0 here, where Unity gives the object's position among the scene's
        /// root objects.
        /// </summary>
        public int GetSiblingIndex() { return m_parent == null ? 0 : m_parent.m_children.IndexOf(this); }

        // Find a child by name or "a/b" path (inactive children included). On art objects a missing
        // child is made blank.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_children)
                    if (c.m_go.name == part) { next = c; break; }
                if (next == null)
                {
                    // Unity's Find returns null whenever a path part is missing; here, for an
                    // object with m_lenient set, Art.BlankChild supplies the child instead and the
                    // walk goes on from it.
                    if (!t.m_go.m_lenient) return null;
                    next = Art.BlankChild(t, part);
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }

        // ---- placement ----
        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the scales axis by axis and leaves rotations out, so a child turned 90
            // degrees under a parent scaled (2,1,1) still gets (2,1,1); Unity's lossyScale takes
            // rotated parents into account.
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }

        /// <summary>
        /// Read-only here; in Unity, up can also be set to turn the transform.
        /// </summary>
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(float xAngle, float yAngle, float zAngle) { m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
        public void Rotate(Vector3 axis, float angle) { m_localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis); }

        // Local space of this transform -> world space.
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent == null ? v : m_parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = (m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_localPosition;
            v = Quaternion.Inverse(m_localRotation) * v;
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        // Replaces this Transform by a RectTransform in place (as Unity does when a UI component is added).
        internal void BecomeRect()
        {
            RectTransform rt = new RectTransform();
            rt.m_go = m_go;
            rt.m_awoken = true;
            rt.m_parent = m_parent;
            rt.m_localPosition = m_localPosition;
            rt.m_localRotation = m_localRotation;
            rt.m_localScale = m_localScale;
            rt.m_children.AddRange(m_children);
            foreach (Transform c in m_children) c.m_parent = rt;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = rt;
            m_go.m_components[m_go.m_components.IndexOf(this)] = rt;
            m_go.m_transform = rt;
            m_children.Clear();
            m_parent = null;
            m_destroyed = true;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        internal Vector2 m_sizeDelta = new Vector2(100f, 100f);

        internal RectTransform() { }

        Rect ParentRect
        {
            get
            {
                RectTransform p = m_parent as RectTransform;
                if (p != null) return p.rect;
                return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);
            }
        }

        // Where anchoredPosition (0,0) lies in the parent's local space.
        Vector2 AnchorReference
        {
            get
            {
                Rect pr = ParentRect;
                float ax = m_anchorMin.x + (m_anchorMax.x - m_anchorMin.x) * m_pivot.x;
                float ay = m_anchorMin.y + (m_anchorMax.y - m_anchorMin.y) * m_pivot.y;
                return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)m_localPosition - AnchorReference; }
            set
            {
                Vector2 p = value + AnchorReference;
                m_localPosition = new Vector3(p.x, p.y, m_localPosition.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, m_localPosition.z); }
            set { anchoredPosition = value; m_localPosition.z = value.z; }
        }

        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }

        // The rectangle in local space (pivot at the origin).
        public Rect rect
        {
            get
            {
                Rect pr = ParentRect;
                Vector2 size = new Vector2(pr.width * (m_anchorMax.x - m_anchorMin.x), pr.height * (m_anchorMax.y - m_anchorMin.y)) + m_sizeDelta;
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
