/*
 * Uses a cover image as the "don't show again" tick, flipping it on each press, and writes its
 * state to the prefs only when the exit button closes the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Login notice. Its "don't show again" tick is kept in the prefs (LoginNoticeNoTip = "1"), which
/// UILogin reads before showing it.
/// </summary>
public class UILoginPanelNotice : UIPanelBase
{
    public static UILoginPanelNotice instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnNoTip;
    private GameObject m_goNoTipCover;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelLoginNotice");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnNoTip = trContent.FindChild("ButtonNoTip").GetComponent<Button>();
        m_goNoTipCover = m_btnNoTip.transform.FindChild("ImageCover").gameObject;
        // The tick starts cleared whenever the object wakes, whatever value the prefs already
        // hold.
        m_goNoTipCover.SetActive(false);
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnNoTip.onClick.AddListener(() => { OnClick(m_btnNoTip); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnNoTip)
        {
            // Toggling alone saves nothing; leaving the panel any other way keeps the stored
            // value.
            m_goNoTipCover.SetActive(!m_goNoTipCover.activeSelf);
        }
        else if (btn == m_btnExit)
        {
            // "0" is written when unticked, so clearing the tick on a later view removes the
            // earlier choice.
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.LoginNoticeNoTip, m_goNoTipCover.activeSelf ? "1" : "0");
            Hide(true);
        }
    }
}
