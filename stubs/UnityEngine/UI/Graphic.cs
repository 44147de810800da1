// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic (colour, raycastTarget, and the hit test
// behind EventSystem.RaycastAll) and UnityEngine.Canvas. As in Unity, only graphics under an enabled
// Canvas are hit. A canvas with no canvas above it (not in world space) stands for the screen: it is
// stretched over the screen, and a point's screen pixel is the screen centre plus its offset from
// the canvas, divided by the canvas's scale.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }

        void Awake()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || renderMode == RenderMode.WorldSpace || UI.Graphic.TopCanvas(transform.parent) != null) return;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static readonly List<Graphic> s_all = new List<Graphic>();
        Color m_color = Color.white;

        protected Graphic()
        {
            s_all.Add(this);
        }

        public virtual Color color { get { return m_color; } set { m_color = value; } }
        public bool raycastTarget { get; set; } = true;

        // A component of go without the lenient add of GetComponent.
        internal static T Peek<T>(GameObject go) where T : class
        {
            if (go == null) return null;
            foreach (Component c in go.m_components)
                if (c is T t && !c.m_destroyed) return t;
            return null;
        }

        // The topmost enabled canvas on t or above it.
        internal static Canvas TopCanvas(Transform t)
        {
            Canvas top = null;
            for (; t != null; t = t.parent)
            {
                Canvas c = Peek<Canvas>(t.gameObject);
                if (c != null && c.enabled) top = c;
            }
            return top;
        }

        static Vector2 ToScreen(Vector3 world, Canvas canvas)
        {
            if (canvas != null && canvas.renderMode == RenderMode.WorldSpace && Camera.main != null)
                return Camera.main.WorldToScreenPoint(world);
            Vector3 origin = canvas != null ? canvas.transform.position : Vector3.zero;
            Vector3 scale = canvas != null ? canvas.transform.lossyScale : Vector3.one;
            return new Vector2(Screen.width / 2f + (world.x - origin.x) / (scale.x == 0f ? 1f : scale.x),
                Screen.height / 2f + (world.y - origin.y) / (scale.y == 0f ? 1f : scale.y));
        }

        // This graphic's rectangle in screen pixels (origin bottom-left).
        internal Rect ScreenRect()
        {
            return ScreenRect(TopCanvas(transform));
        }

        Rect ScreenRect(Canvas canvas)
        {
            RectTransform rt = transform as RectTransform;
            Rect r = rt != null ? rt.rect : new Rect(0f, 0f, 0f, 0f);
            float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = new Vector3(i % 2 == 0 ? r.x : r.x + r.width, i < 2 ? r.y : r.y + r.height, 0f);
                Vector2 s = ToScreen(transform.TransformPoint(corner), canvas);
                x0 = Math.Min(x0, s.x); y0 = Math.Min(y0, s.y);
                x1 = Math.Max(x1, s.x); y1 = Math.Max(y1, s.y);
            }
            return new Rect(x0, y0, x1 - x0, y1 - y0);
        }

        // Draw order: the canvas's sortingOrder, then later roots over earlier ones, then hierarchy
        // order (a child over its parent, a later sibling over an earlier one).
        static List<int> DrawOrder(Graphic g, Canvas canvas)
        {
            List<int> key = new List<int>();
            Transform t = g.transform;
            for (; t.parent != null; t = t.parent) key.Insert(0, t.GetSiblingIndex());
            key.Insert(0, -t.gameObject.GetInstanceID());
            key.Insert(0, canvas.sortingOrder);
            return key;
        }

        static int Compare(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }

        // The active raycast targets whose screen rectangle holds position, topmost first.
        internal static List<Graphic> HitAt(Vector2 position)
        {
            s_all.RemoveAll(g => g.m_destroyed);
            List<KeyValuePair<Graphic, List<int>>> hits = new List<KeyValuePair<Graphic, List<int>>>();
            foreach (Graphic g in s_all)
            {
                if (g.m_go == null || !g.raycastTarget || !g.IsActive()) continue;
                Canvas canvas = TopCanvas(g.transform);
                if (canvas == null || !g.ScreenRect(canvas).Contains(position)) continue;
                hits.Add(new KeyValuePair<Graphic, List<int>>(g, DrawOrder(g, canvas)));
            }
            hits.Sort((a, b) => Compare(b.Value, a.Value));
            return hits.ConvertAll(h => h.Key);
        }
    }

    public abstract class MaskableGraphic : Graphic { }
}
