/*
 * Shows the mission reward popup. Awake registers the panel and its content with UIPanelBase,
 * hides it and builds a digit list for the gold. Set stores the amount and renders its digits,
 * returning instance so a caller can write Set(x).Show(). Show hides the digits and reveals them
 * after 1.333s with a coin burst. It closes the panel at 3s.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 【该类描述】：任务完成奖励界面
/// 备注：
/// </summary>
public class UIGamePanelMissionComplete : UIPanelBase
{
    /// <summary>
    /// 托管实例化类
    /// </summary>
    public static UIGamePanelMissionComplete instance = null;
    /// <summary>
    /// 自己对象
    /// </summary>
    private Transform m_trSelfPanel;
    /// <summary>
    /// 系统赠送分
    /// </summary>
    private ChildList m_CLGold;
    /// <summary>
    /// 飞金币节点位置
    /// </summary>
    private Transform m_trCoinPos;
    /// <summary>
    /// 游戏分数
    /// </summary>
    private long m_lGold;

    /// ------------------------------分割线-------------------------------

    void Awake()
    {
        if (instance == null)
            instance = this;

        m_trSelfPanel = transform.FindChild("PanelMissionComplete");
        Transform trPanelContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trPanelContent, EmShowType.Shadow, Ease.Linear);
        // The panel starts hidden until Show is called.
        Hide(false);
        m_CLGold = Util.AddChildListComponent(trPanelContent.FindChild("PanelGold").gameObject);
        m_trCoinPos = trPanelContent.FindChild("PosCoin");
    }
    /// <summary>
    /// 设置
    /// </summary>
    /// <param name="lGold">奖励系统分</param>
    public UIGamePanelMissionComplete Set(long lGold)
    {
        m_lGold = lGold;
        // Each character of the amount is drawn with the color ring number sprites, e.g. 500 gives
        // three digit images.
        m_CLGold.SetList(lGold.ToString(), AssetsLoadCtr.s_dtyColorRingNum);
        return instance;
    }
    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        //飞
        m_CLGold.gameObject.SetActive(false);
        // These timers are not cancelled, so each call to Show queues its own DelayShow and
        // DelayHide.
        Invoke("DelayShow", 1.333f);
        Invoke("DelayHide", 3f);
    }
    private void DelayShow()
    {
        m_CLGold.gameObject.SetActive(true);
        // The coin burst plays only when the local chair has a player entry; gold is cast to int
        // for the burst.
        if (GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID))
        {
            GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].BoomJumpCoin((int)m_lGold, m_trCoinPos.position);
        }
    }
    private void DelayHide()
    {
        Hide(true);
    }
}
