/*
 * SetUpdate opens the panel only when the web info names a non-empty version that differs from
 * Application.version; otherwise it returns without changing anything. It stores the download URL
 * for the update button, shows the description, and removes the exit button when the update is
 * forced.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Update notice: shown when the web server names a version other than this one. Update opens
/// the download URL; a forced update has no way to close the panel.
/// </summary>
public class UILoginPanelCheckUpdate : UIPanelBase
{
    public static UILoginPanelCheckUpdate instance;

    private Transform m_trSelfPanel;
    private Text m_txContent;
    private Button m_btnUpdate;
    private Button m_btnExit;
    /// <summary>
    /// Empty until SetUpdate accepts an update.
    /// </summary>
    private string m_sUrl = string.Empty;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelCheckUpdate");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_txContent = trContent.FindChild("TextContent").GetComponent<Text>();
        m_btnUpdate = trContent.FindChild("ButtonUpdate").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnUpdate.onClick.AddListener(() => { OnClick(m_btnUpdate); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
    }

    public void SetUpdate(IsCheckGameUpdate isCheckGameUpdate)
    {
        if (string.IsNullOrEmpty(isCheckGameUpdate.Version) || isCheckGameUpdate.Version.Equals(Application.version))
        {
            return;
        }
        m_sUrl = isCheckGameUpdate.URL;
        m_txContent.text = isCheckGameUpdate.ContentDescription;
        // Only the exact string "1" forces the update; any other value leaves the exit button
        // visible.
        m_btnExit.gameObject.SetActive(isCheckGameUpdate.IsforceUpdate != "1");
        Show();
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnUpdate)
        {
            // The panel is not hidden here, so a forced update stays on screen after the URL
            // opens.
            Application.OpenURL(m_sUrl);
        }
        else if (btn == m_btnExit)
        {
            Hide(true);
        }
    }
}
