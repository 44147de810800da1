/*
 * SetData stores the level-up message, then Show rebuilds the reward row from it and hides the
 * panel after m_fShowTime seconds. SetData returns the panel, so a caller can write
 * SetData(x).Show().
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-up notice of the local seat: the new level and what came with it (diamonds, energy and
/// focus props), shown for a few seconds.
/// </summary>
public class UIGamePanelLevelUp : UIPanelBase
{
    const string TAG = "UIGamePanelLevelUp-> ";

    public static UIGamePanelLevelUp instance;

    private Transform m_trSelfPanel;
    private Text m_txTip;
    private GameObject m_goItemModel;
    private List<GameObject> m_liItems = new List<GameObject>();
    private CMD_GameScene.CMD_S_Level_Up_Score m_LevelUpScore;
    private float m_fShowTime = 3f;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelLevelUp");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1);

        m_txTip = trContent.FindChild("TextTip").GetComponent<Text>();
        m_goItemModel = trContent.FindChild("PanelReward/Item").gameObject;
        m_goItemModel.SetActive(false);
        Hide(false);
    }

    public UIGamePanelLevelUp SetData(CMD_GameScene.CMD_S_Level_Up_Score LevelUpScore)
    {
        m_LevelUpScore = LevelUpScore;
        return this;
    }

    public override void Show()
    {
        // Items of an earlier notice are destroyed first, so the row holds only this level-up's
        // rewards.
        foreach (GameObject goItem in m_liItems)
        {
            Destroy(goItem);
        }
        m_liItems.Clear();

        // The XXX placeholder in the tip text is replaced by the new level.
        m_txTip.text = Constant.c_sLevelUpTip.Replace("XXX", m_LevelUpScore.user_level_.ToString());
        AddReward(1, (int)m_LevelUpScore.daimond_count_);
        AddReward(5, m_LevelUpScore.energy_count_);
        // Zero counts add nothing, and each shown item's index is m_liItems.Count, so slots stay
        // contiguous: with no diamonds, energy takes index 0 and focus index 1.
        AddReward(3, m_LevelUpScore.focus_count_);

        base.Show();
        // Cancelling first restarts the timer when a second level-up arrives within 3 seconds, so
        // the newer notice stays up for its full time.
        CancelInvoke("HidePanel");
        Invoke("HidePanel", m_fShowTime);
    }

    void AddReward(int nPropID, int nCount)
    {
        if (nCount <= 0)
        {
            return;
        }
        GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
        Util.AddAnyComponent<UIItemShareReward>(goItem).Set(m_liItems.Count, nPropID, nCount);
        m_liItems.Add(goItem);
    }

    void HidePanel()
    {
        Hide();
    }
}
