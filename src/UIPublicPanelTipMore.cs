using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box whose two buttons are labelled by EnBtnType; the left button answers true.
/// </summary>
public class UIPublicPanelTipMore : UIPanelBase
{
    public static UIPublicPanelTipMore instance;

    public enum EnBtnType
    {
        HuoDe,// get
        BuL,// not now
        QianWang,// go
        KaiQi,// open
    }
    private string[] m_aryBtnText = { "获得", "不了", "前往", "开启" };

    private Transform m_trSelfPanel;
    private Text m_txTip;
    private Button m_btnLeft;
    private Button m_btnRight;
    private Button m_btnClose;
    private Text m_txLeft;
    private Text m_txRight;
    private Action<bool> AcChoiceCallBack;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelTipMore");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_txTip = trContent.FindChild("Text").GetComponent<Text>();
        m_btnLeft = trContent.FindChild("ButtonLeft").GetComponent<Button>();
        m_btnRight = trContent.FindChild("ButtonRight").GetComponent<Button>();
        m_btnClose = trContent.FindChild("ButtonClose").GetComponent<Button>();
        m_txLeft = m_btnLeft.transform.FindChild("Text").GetComponent<Text>();
        m_txRight = m_btnRight.transform.FindChild("Text").GetComponent<Text>();
        m_btnLeft.onClick.AddListener(() => { OnClick(m_btnLeft); });
        m_btnRight.onClick.AddListener(() => { OnClick(m_btnRight); });
        m_btnClose.onClick.AddListener(() => { OnClick(m_btnClose); });
    }

    public void ShowWithBts(string sMsg, EnBtnType enLeft, EnBtnType enRight, Action<bool> AcChoiceCallBack, bool bShowClose)
    {
        this.AcChoiceCallBack = AcChoiceCallBack;
        m_txTip.text = sMsg;
        m_txLeft.text = m_aryBtnText[(int)enLeft];
        m_txRight.text = m_aryBtnText[(int)enRight];
        m_btnClose.gameObject.SetActive(bShowClose);
        Show();
    }

    /// <summary>
    /// As in UIPublicPanelTip, the callback is taken first and the hide has no animation, since
    /// the answer may open another panel at once. Close counts as the right button.
    /// </summary>
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        Action<bool> AcChoice = AcChoiceCallBack;
        AcChoiceCallBack = null;
        Hide(false);
        if (AcChoice != null)
        {
            AcChoice(btn == m_btnLeft);
        }
    }
}
