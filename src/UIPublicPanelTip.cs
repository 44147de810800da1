using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box: Show has one sure button, ShowWithBts a yes and a no button. bShowClose shows the
/// corner close button; callers leave it off where the sure callback must run (error exits).
/// </summary>
public class UIPublicPanelTip : UIPanelBase
{
    public static UIPublicPanelTip instance;

    private Transform m_trSelfPanel;
    private Text m_txTip;
    private Button m_btnSure;
    private Button m_btnYes;
    private Button m_btnNo;
    private Button m_btnClose;
    private Action AcSureCallBack;
    private Action<bool> AcChoiceCallBack;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelTip");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_txTip = trContent.FindChild("Text").GetComponent<Text>();
        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
        m_btnYes = trContent.FindChild("ButtonYes").GetComponent<Button>();
        m_btnNo = trContent.FindChild("ButtonNo").GetComponent<Button>();
        m_btnClose = trContent.FindChild("ButtonClose").GetComponent<Button>();
        m_btnSure.onClick.AddListener(() => { OnClick(m_btnSure); });
        m_btnYes.onClick.AddListener(() => { OnClick(m_btnYes); });
        m_btnNo.onClick.AddListener(() => { OnClick(m_btnNo); });
        m_btnClose.onClick.AddListener(() => { OnClick(m_btnClose); });
    }

    public void Show(string sMsg, Action AcSureCallBack = null, bool bShowClose = false)
    {
        SetMsg(sMsg, false, bShowClose);
        this.AcSureCallBack = AcSureCallBack;
    }

    public void ShowWithBts(string sMsg, Action<bool> AcChoiceCallBack, bool bShowClose = true)
    {
        SetMsg(sMsg, true, bShowClose);
        this.AcChoiceCallBack = AcChoiceCallBack;
    }

    private void SetMsg(string sMsg, bool bWithBts, bool bShowClose)
    {
        AcSureCallBack = null;
        AcChoiceCallBack = null;
        m_txTip.text = sMsg;
        m_btnSure.gameObject.SetActive(!bWithBts);
        m_btnYes.gameObject.SetActive(bWithBts);
        m_btnNo.gameObject.SetActive(bWithBts);
        m_btnClose.gameObject.SetActive(bShowClose);
        base.Show();
    }

    /// <summary>
    /// The callbacks are taken before they run, and the panel hides without animation, because a
    /// callback may open the next tip at once. Close counts as no.
    /// </summary>
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        Action AcSure = AcSureCallBack;
        Action<bool> AcChoice = AcChoiceCallBack;
        AcSureCallBack = null;
        AcChoiceCallBack = null;
        Hide(false);
        if (btn == m_btnSure && AcSure != null)
        {
            AcSure();
        }
        else if (AcChoice != null)
        {
            AcChoice(btn == m_btnYes);
        }
    }
}
