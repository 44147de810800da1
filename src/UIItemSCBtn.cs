/*
 * Acts as a shop category button that reports its category type to a callback on click, and can be
 * disabled with a cover or hidden entirely. The Button sits on this object itself rather than on a
 * child. Set supplies the callback that clicks are passed to. SetClickState runs the lookup
 * itself, so it can be called first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIItemSCBtn : MonoBehaviour
{
    private GameObject m_goCover;
    private Button m_btnItem;

    private bool m_bInited = false;
    private Action<UIPanelShangCheng.EmShangChengType> AcClickCallBack;

    private UIPanelShangCheng.EmShangChengType m_emSCType;

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        // The Button is read from this same object, so the object must carry one.
        m_btnItem = transform.GetComponent<Button>();
        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_btnItem.onClick.AddListener(()=>{
            OnClick(m_btnItem);
        });
        
        m_goCover.SetActive(false);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem && AcClickCallBack != null)
        {
            AcClickCallBack(m_emSCType);
        }
    }

    public void Set(UIPanelShangCheng.EmShangChengType emSCType, Action<UIPanelShangCheng.EmShangChengType> AcClickCallBack)
    {
        CheckInit();
        m_emSCType = emSCType;
        this.AcClickCallBack = AcClickCallBack;
        SetClickState(true);
    }

    public void SetClickState(bool bCanClick)
    {
        CheckInit();
        // Turning off the Button component stops clicks, and the cover image shows only in that
        // state.
        m_btnItem.enabled = bCanClick;
        m_goCover.SetActive(!bCanClick);
    }

    public void SetShowState(bool bShow)
    {
        // SetActive is called only when the requested state differs from the current one.
        if (gameObject.activeSelf != bShow)
        {
            gameObject.SetActive(bShow);
        }
    }
}
