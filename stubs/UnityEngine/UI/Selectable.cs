// Stand-in for UnityEngine.UI.Selectable, Button and InputField: a button's click (a pointer click while
// it is active and interactable) runs its onClick listeners; an input field takes typed text and then
// reports the end of editing.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }

        string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>Host: the user selects the field, types text in place of what was there and leaves
        /// it, which ends editing (onEndEdit). False when the field can't be selected.</summary>
        public bool Type(string typed)
        {
            if (!IsActive() || !IsInteractable()) return false;
            text = typed;
            onEndEdit.Invoke(m_text);
            return true;
        }
    }
}
