// Stand-in for UnityEngine.UI.ScrollRect and Scrollbar. The scroll rect's own rectangle is the view
// over its content; the normalized position (0..1 per axis, 1 = top) comes from where the content lies
// in the view. When it changes (the content moved or resized), onValueChanged reports it in
// LateUpdate and the linked horizontal scrollbar follows; setting its value scrolls the content.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        float m_value;
        internal Action<float> m_onValue;        // the scroll rect this bar is linked to

        public float value
        {
            get { return m_value; }
            set
            {
                m_value = Mathf.Clamp01(value);
                // Unity's Scrollbar also invokes its onValueChanged event here; this stub has none
                // and only moves the linked scroll rect.
                if (m_onValue != null) m_onValue(m_value);
            }
        }

        /// <summary>
        /// Setting size directly is not clamped in this stub, unlike Unity, which clamps it to
        /// 0..1.
        /// </summary>
        public float size { get; set; }

        internal void Show(float v, float s)
        {
            m_value = Mathf.Clamp01(v);
            size = Mathf.Clamp01(s);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        RectTransform m_Content;
        Scrollbar m_horizontalScrollbar;
        Vector2 m_prev;
        bool m_hasPrev;

        // Art that names no content gets the usual Viewport/Content child.
        public RectTransform content
        {
            get
            {
                // When lenient, this stub finds an unset content at Viewport/Content; Unity does
                // no such lookup and leaves it null.
                if (m_Content == null && gameObject.m_lenient) m_Content = transform.Find("Viewport/Content").GetComponent<RectTransform>();
                return m_Content;
            }
            set { m_Content = value; }
        }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Scrollbar horizontalScrollbar
        {
            get { return m_horizontalScrollbar; }
            set
            {
                if (m_horizontalScrollbar != null) m_horizontalScrollbar.m_onValue = null;
                if (value != null) value.m_onValue = v => SetNormalized(0, v);
                m_horizontalScrollbar = value;
            }
        }

        static float Min(Rect r, int axis) { return axis == 0 ? r.x : r.y; }
        static float Size(Rect r, int axis) { return axis == 0 ? r.width : r.height; }

        // The view and the content's rectangle in this object's local space.
        bool Bounds(out Rect view, out Rect cont)
        {
            RectTransform vt = transform as RectTransform;
            view = vt != null ? vt.rect : new Rect(0f, 0f, 0f, 0f);
            cont = view;
            if (content == null) return false;
            Rect r = content.rect;
            Vector3 a = transform.InverseTransformPoint(content.TransformPoint(new Vector3(r.x, r.y, 0f)));
            Vector3 b = transform.InverseTransformPoint(content.TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f)));
            cont = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y));
            return true;
        }

        float GetNormalized(int axis)
        {
            Rect view, cont;
            if (!Bounds(out view, out cont)) return 0f;
            float hidden = Size(cont, axis) - Size(view, axis);
            float offset = Min(view, axis) - Min(cont, axis);
            if (hidden <= 0f) return offset > 0f ? 1f : 0f;
            return offset / hidden;
        }

        void SetNormalized(int axis, float value)
        {
            Rect view, cont;
            if (!Bounds(out view, out cont)) return;
            float hidden = Math.Max(0f, Size(cont, axis) - Size(view, axis));
            float delta = Min(view, axis) - value * hidden - Min(cont, axis);
            Vector3 p = content.localPosition;
            if (axis == 0) p.x += delta;
            else p.y += delta;
            content.localPosition = p;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
            set { SetNormalized(0, value.x); SetNormalized(1, value.y); }
        }

        /// <summary>
        /// This stub runs no inertia, elastic or clamped movement, unlike Unity's ScrollRect.
        /// </summary>
        void LateUpdate()
        {
            Vector2 pos = normalizedPosition;
            if (m_hasPrev && pos == m_prev) return;
            bool changed = m_hasPrev;
            m_prev = pos;
            m_hasPrev = true;
            Rect view, cont;
            if (m_horizontalScrollbar != null && Bounds(out view, out cont)) m_horizontalScrollbar.Show(pos.x, cont.width > 0f ? view.width / cont.width : 1f);
            if (changed) onValueChanged.Invoke(pos);
        }
    }
}
