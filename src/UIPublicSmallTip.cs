using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short toast messages: each message stays up for m_fShowTime seconds, and messages that arrive
/// meanwhile wait their turn in order.
/// </summary>
public class UIPublicSmallTip : UIPanelBase
{
    public static UIPublicSmallTip instance;

    private Transform m_trSelfPanel;
    private Text m_txTip;
    private Queue<string> m_quMsg = new Queue<string>();
    private float m_fShowTime = 2f;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelSmallTip");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        // No exit animation, so a message that comes while the last one closes is not hidden by
        // a late deactivate.
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.None, Ease.Linear);
        Hide(false);
        m_txTip = trContent.FindChild("Text").GetComponent<Text>();
    }

    /// <summary>
    /// nType is the tip style; every caller uses 0, the only style.
    /// </summary>
    public void AddMsg(string sMsg, int nType = 0)
    {
        m_quMsg.Enqueue(sMsg);
        if (!ShowState)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (m_quMsg.Count == 0)
        {
            Hide(false);
            return;
        }
        m_txTip.text = m_quMsg.Dequeue();
        Show();
        Invoke("ShowNext", m_fShowTime);
    }
}
