/*
 * Acts as a ranking tab button that passes its stored ranking type to a callback when clicked, and
 * shows a cover image while it is disabled. Set stores the type and callback and re-enables the
 * button. SetClickState can be called on its own because it also runs the one-time child lookup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class UIItemRankingBtn : MonoBehaviour
{
    private GameObject m_goCover;
    private Button m_btnItem;

    private bool m_bInited = false;
    private Action<CMD_Plaza.enTopType> AcClickCallBack;

    private CMD_Plaza.enTopType m_enTopType;
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();
        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_btnItem.onClick.AddListener(() => { OnClick(m_btnItem); });
        m_goCover.SetActive(false);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem && AcClickCallBack != null)
        {
            AcClickCallBack(m_enTopType);
        }
    }

    public void Set(CMD_Plaza.enTopType enTopType, Action<CMD_Plaza.enTopType> AcClickCallBack)
    {
        CheckInit();
        m_enTopType = enTopType;
        this.AcClickCallBack = AcClickCallBack;
        
        SetClickState(true);
    }

    public void SetClickState(bool bCanClick)
    {
        CheckInit();
        // Disabling the Button component blocks clicks, and the cover, which is active only in
        // this state, marks the button visually.
        m_btnItem.enabled = bCanClick;
        m_goCover.SetActive(!bCanClick);
    }
}
