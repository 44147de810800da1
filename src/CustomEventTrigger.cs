/*
 * Forwards Unity pointer and selection events on a GameObject to optional delegates that receive
 * that object. Every event is gated by bEnable, and clicks are also throttled by a per-object
 * cooldown. Get attaches or reuses the component and resets its enable flag and cooldown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
///<summary>
/// 自定义消息触发管理器
///</summary>
public class CustomEventTrigger : EventTrigger
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;

    private float m_fLastClickTime;
    private float m_fClickCD;
    public bool bEnable = true;

    /// <summary>
    /// Delegates already assigned are kept; each call re-enables the trigger and replaces the
    /// cooldown.
    /// </summary>
    public static CustomEventTrigger Get(GameObject go, float fClickCD = 0)
    {
        CustomEventTrigger listener = go.GetComponent<CustomEventTrigger>();
        if (listener == null)
        {
            listener = go.AddComponent<CustomEventTrigger>();
        }
        listener.bEnable = true;
        listener.m_fClickCD = fClickCD;
        return listener;
    }
    public static void SetEnable(GameObject go, bool enable)//一次触发， cd中暂时触发多次
    {
        CustomEventTrigger triger = go.GetComponent<CustomEventTrigger>();
        // Objects without this component are left unchanged.
        if (triger) 
        {
            triger.bEnable = enable;
        }
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        // The last-click time starts at 0 and changes only when the handler runs. With a cooldown
        // of 0.5, clicks in the first half second after start are dropped. With 0, a second click
        // in the same frame is dropped, because the elapsed time must be strictly greater.
        if (onClick != null && bEnable && Time.time - m_fLastClickTime > m_fClickCD)
        {
            m_fLastClickTime = Time.time;
            onClick(gameObject);
        }
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null && bEnable)
        {
            onDown(gameObject);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null && bEnable)
        {
            onEnter(gameObject);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null && bEnable)
        {
            onExit(gameObject);
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null && bEnable)
        {
            onUp(gameObject);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null && bEnable)
        {
            onSelect(gameObject);
        }
    }

    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null && bEnable)
        {
            onUpdateSelect(gameObject);
        }
    }
}
