/*
 * Asks the player to confirm leaving, with a sure button and optional cancel and close buttons.
 * Show stores the two callbacks and which buttons appear. A click closes the panel with its
 * animation, then runs the sure callback for sure, or the cancel callback for both cancel and
 * close.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exit question with sure, cancel and close buttons; close counts as cancel.
/// </summary>
public class UIPublicPanelTipExit : UIPanelBase
{
    public static UIPublicPanelTipExit instance;

    private Transform m_trSelfPanel;
    private Button m_btnSure;
    private Button m_btnCancel;
    private Button m_btnClose;
    private Action AcSureCallBack;
    private Action AcCancelCallBack;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelTipExit");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnCancel = trContent.FindChild("ButtonCancel").GetComponent<Button>();
        m_btnClose = trContent.FindChild("ButtonClose").GetComponent<Button>();
        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnCancel.onClick.AddListener(() => { OnClick(m_btnCancel); });
        m_btnClose.onClick.AddListener(() => { OnClick(m_btnClose); });
    }

    public void Show(Action AcSureCallBack, Action AcCancelCallBack = null, bool bShowCancel = true, bool bShowClose = true)
    {
        this.AcSureCallBack = AcSureCallBack;
        // Both callbacks are replaced on each Show, so passing a null cancel clears one left from
        // an earlier call.
        this.AcCancelCallBack = AcCancelCallBack;
        m_btnCancel.gameObject.SetActive(bShowCancel);
        m_btnClose.gameObject.SetActive(bShowClose);
        Show();
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        // The hide starts before the callback runs. The callbacks stay stored after the click
        // until the next Show replaces them.
        Hide(true);
        Action AcCallBack = btn == m_btnSure ? AcSureCallBack : AcCancelCallBack;
        if (AcCallBack != null)
        {
            AcCallBack();
        }
    }
}
