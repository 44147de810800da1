/*
 * Rebuilds one reward row per entry of DataStorage.ShareRewardList on every Show, destroying the
 * previous rows first so reopening never stacks duplicates. Both buttons hide the panel; only the
 * share button first sends the claim to the room.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the share reward in the game (e.g. when a bankrupt player has no relief left): shows the
/// rewards of DataStorage.ShareRewardList; the share button claims them from the room
/// (ClientGetShareReward, answered by GameLogic.Sub_GetShareRewardResult).
/// </summary>
public class UIGamePanelShareGame : UIPanelBase
{
    const string TAG = "UIGamePanelShareGame-> ";

    public static UIGamePanelShareGame instance;

    private Transform m_trSelfPanel;
    private Button m_btnShare;
    private Button m_btnExit;
    private GameObject m_goItemModel;
    /// <summary>
    /// Holds the clones made by the last Show, so the next Show can destroy them.
    /// </summary>
    private List<GameObject> m_liItems = new List<GameObject>();

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelShareGame");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1);

        m_btnShare = trContent.FindChild("ButtonShare").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_goItemModel = trContent.FindChild("PanelReward/Item").gameObject;
        m_goItemModel.SetActive(false);

        m_btnShare.onClick.AddListener(() => { OnClick(m_btnShare); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        // Hide(false) closes the panel without animation, so it starts hidden.
        Hide(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnShare)
        {
            GameLogic.instance.ClientGetShareReward();
        }
        // Reached for both buttons; on share it runs after the request has been sent.
        Hide();
    }

    public override void Show()
    {
        foreach (GameObject goItem in m_liItems)
        {
            Destroy(goItem);
        }
        // Destroy takes effect later, so the list is emptied at once to keep the old objects out
        // of the new row list.
        m_liItems.Clear();

        List<GlobalDef.tagPropItemInfo> liReward = DataStorage.ShareRewardList;
        for (int i = 0; i < liReward.Count; i++)
        {
            GameObject goItem = UtilExtension.CloneItem(m_goItemModel);
            // Each row gets its index, prop ID and count as ints; an empty reward list leaves the
            // panel with no rows.
            Util.AddAnyComponent<UIItemShareReward>(goItem).Set(i, (int)liReward[i].dwPropID, (int)liReward[i].dwCount);
            m_liItems.Add(goItem);
        }
        // The rows are built before base.Show, so they already exist when the panel opens.
        base.Show();
    }
}
