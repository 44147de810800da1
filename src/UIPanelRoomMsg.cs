/*
 * Shows one island's room figures in a small panel placed over that island. Init must run once the
 * islands exist: it stores a screen point for each island id it finds. ShowMsg then fills the
 * three texts, moves the content to the stored point for that id and opens the panel with its
 * scale animation.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chosen island's room facts (cannon range, least gold to enter, most gold allowed), shown
/// over that island.
/// </summary>
public class UIPanelRoomMsg : UIPanelBase
{
    /// <summary>
    /// Set only by the first Awake; a later copy of the panel leaves this pointing at the first.
    /// </summary>
    public static UIPanelRoomMsg instance;

    private Transform m_trSelfPanel;
    private Transform m_trContent;
    private Text m_txPao;
    private Text m_txLessScore;
    private Text m_txMaxScore;
    /// <summary>
    /// Filled by Init. An id whose island was missing, or any id before Init runs, has no entry
    /// here.
    /// </summary>
    private Dictionary<int, Vector3> m_dtyIslandScreenPos = new Dictionary<int, Vector3>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelRoomMsg");
        m_trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, m_trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_txPao = m_trContent.FindChild("TextPao").GetComponent<Text>();
        m_txLessScore = m_trContent.FindChild("TextLessScore").GetComponent<Text>();
        m_txMaxScore = m_trContent.FindChild("TextMaxScore").GetComponent<Text>();
    }

    /// <summary>
    /// Notes where islands 1-4 are on the screen; it runs after RoomList3D has shown them.
    /// </summary>
    public void Init()
    {
        for (int nId = 1; nId <= 4; nId++)
        {
            GameObject goIsland = TempPool3DIsland.instance.Get3DIsland(nId);
            if (goIsland)
            {
                // The point is computed once here; ShowMsg reuses it without asking the camera
                // again.
                m_dtyIslandScreenPos[nId] = Camera.main.WorldToScreenPoint(goIsland.transform.position);
            }
        }
    }

    public void ShowMsg(int nIslandID, long lMatchDraw, long lMatchDraw2, long lLessScore, long lMaxScore)
    {
        m_txPao.text = "炮倍：" + lMatchDraw + "-" + lMatchDraw2;
        m_txLessScore.text = "入场：" + lLessScore;
        // A max of 0 or less shows the fixed word instead of a number: 0 gives that word, 5000
        // gives "5000".
        m_txMaxScore.text = "上限：" + (lMaxScore > 0 ? lMaxScore.ToString() : "无");
        // An id with no stored point leaves the content wherever it last stood.
        if (m_dtyIslandScreenPos.ContainsKey(nIslandID))
        {
            m_trContent.position = m_dtyIslandScreenPos[nIslandID];
        }
        Show();
    }

    public void HideMsg()
    {
        Hide(true);
    }
}
