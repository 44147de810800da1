using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolling system messages: each message runs right to left across the mask, one after the
/// other, and the bar hides when none is left.
/// </summary>
public class UIPublicRollMessage : UIPanelBase
{
    public static UIPublicRollMessage instance;

    private Transform m_trSelfPanel;
    private Text m_txMsg;
    private RectTransform m_rtMsg;
    private RectTransform m_rtMask;
    private Queue<string> m_quMsg = new Queue<string>();
    /// <summary>
    /// Scroll speed in UI units per second.
    /// </summary>
    private float m_fSpeed = 120f;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelRollMessage");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.None, Ease.Linear);
        Hide(false);

        m_rtMask = trContent.FindChild("PanelMask").GetComponent<RectTransform>();
        m_txMsg = m_rtMask.FindChild("Text").GetComponent<Text>();
        m_rtMsg = m_txMsg.GetComponent<RectTransform>();
    }

    public void AddMsg(string sMsg)
    {
        m_quMsg.Enqueue(sMsg);
        if (!ShowState)
        {
            RollNext();
        }
    }

    public void ClearMsg()
    {
        m_quMsg.Clear();
        Hide(false);
    }

    private void RollNext()
    {
        if (m_quMsg.Count == 0)
        {
            Hide(false);
            return;
        }
        m_txMsg.text = m_quMsg.Dequeue();
        // Starts just past the right edge of the mask.
        m_rtMsg.anchoredPosition = new Vector2(m_rtMask.sizeDelta.x, m_rtMsg.anchoredPosition.y);
        Show();
    }

    void Update()
    {
        if (!ShowState)
        {
            return;
        }
        Vector2 v2Pos = m_rtMsg.anchoredPosition;
        v2Pos.x -= m_fSpeed * Time.deltaTime;
        m_rtMsg.anchoredPosition = v2Pos;
        // The next message starts once this one has left the mask on the left.
        if (v2Pos.x < -m_txMsg.preferredWidth)
        {
            RollNext();
        }
    }
}
