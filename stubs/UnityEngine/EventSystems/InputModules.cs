// Stand-in for the UnityEngine.EventSystems input modules (BaseInputModule, StandaloneInputModule,
// TouchInputModule): the module of the current EventSystem turns a mouse press and release into
// pointer down, up and click events on the UI graphic under the pointer. Click() does the same for a
// given object (the host's "click" command).
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        internal static readonly List<BaseInputModule> s_active = new List<BaseInputModule>();
        PointerEventData m_press;

        public bool forceModuleActive { get; set; }

        void OnEnable() { s_active.Add(this); }
        void OnDisable() { s_active.Remove(this); }

        static GameObject TopHit(Vector2 position)
        {
            List<Graphic> hits = Graphic.HitAt(position);
            return hits.Count > 0 ? hits[0].gameObject : null;
        }

        static PointerEventData Press(GameObject target, Vector2 position)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = position };
            GameObject press = ExecuteEvents.ExecuteHierarchy(target, data, ExecuteEvents.pointerDownHandler);
            data.pointerPress = press ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            return data;
        }

        // Up goes to the pressed object; the click only when the release is over the same object.
        static bool Release(PointerEventData data, GameObject target)
        {
            if (data.pointerPress == null) return false;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) != data.pointerPress) return false;
            return ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
        }

        internal void Process()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) m_press = Press(TopHit(position), position);
            if (Input.GetMouseButtonUp(0) && m_press != null)
            {
                Release(m_press, TopHit(position));
                m_press = null;
            }
        }

        /// <summary>Host: a tap on target (pointer down, up and click to it or its nearest parent
        /// with a handler), at the centre of its screen rectangle; false when nothing took the click.</summary>
        public static bool Click(GameObject target)
        {
            Graphic g = Graphic.Peek<Graphic>(target);
            Vector2 position = Input.mousePosition;
            if (g != null)
            {
                Rect r = g.ScreenRect();
                position = new Vector2(r.x + r.width / 2f, r.y + r.height / 2f);
            }
            return Release(Press(target, position), target);
        }
    }

    public class StandaloneInputModule : BaseInputModule { }

    public class TouchInputModule : BaseInputModule { }
}
