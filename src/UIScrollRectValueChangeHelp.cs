using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on an object with a ScrollRect and reports, with its tag, when the list is scrolled to
/// the top or to the bottom end (vertical normalized position 1 or 0).
/// </summary>
public class UIScrollRectValueChangeHelp<T> : MonoBehaviour
{
    private T m_tTag;
    private Action<T> AcTopEndCallBack;
    private Action<T> AcBottomEndCallBack;

    void Awake()
    {
        GetComponent<ScrollRect>().onValueChanged.AddListener(OnValueChanged);
    }

    public UIScrollRectValueChangeHelp<T> SetTag(T tTag)
    {
        m_tTag = tTag;
        return this;
    }

    public UIScrollRectValueChangeHelp<T> SetScrollUpDownEndCallBack(Action<T> AcTopEndCallBack, Action<T> AcBottomEndCallBack)
    {
        this.AcTopEndCallBack = AcTopEndCallBack;
        this.AcBottomEndCallBack = AcBottomEndCallBack;
        return this;
    }

    private void OnValueChanged(Vector2 v2Pos)
    {
        if (v2Pos.y >= 1 && AcTopEndCallBack != null)
        {
            AcTopEndCallBack(m_tTag);
        }
        else if (v2Pos.y <= 0 && AcBottomEndCallBack != null)
        {
            AcBottomEndCallBack(m_tTag);
        }
    }
}
