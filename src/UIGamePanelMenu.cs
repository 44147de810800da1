/*
 * Slides a game menu panel in and out and sends clicks on its four list buttons to other panels.
 * Awake finds the buttons by child name and wires each one to the shared OnClick. OnClick plays a
 * key sound and pulses the list buttons. The show and hide buttons go to ShowPanel; the list
 * buttons restart the auto-hide timer and open their panel. ShowPanel stores m_bCurrentShowState,
 * swaps which toggle button is visible and tweens the panel's anchor. It also schedules AutoHide
 * through Invoke, so the menu closes 5 seconds after the last action. The lower-right button bar
 * is hidden while the menu is shown and restored when it is hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 【该类描述】：游戏界面菜单界面
/// 备注：
/// </summary>
public class UIGamePanelMenu : MonoBehaviour
{
    /// <summary>
    /// 自己对象
    /// </summary>
    private Transform m_trSelfPanel;
    /// <summary>
    /// 菜单按钮1 （展示）
    /// </summary>
    private Button m_btnMenuShow;
    /// <summary>
    /// 菜单按钮2（隐藏）
    /// </summary>
    private Button m_btnMenuHide;
    /// <summary>
    /// 鱼种按钮
    /// </summary>
    private Button m_btnFishs;
    /// <summary>
    /// 充值按钮
    /// </summary>
    private Button m_btnPay;
    /// <summary>
    /// 设置按钮
    /// </summary>
    private Button m_btnSet;
    /// <summary>
    /// 返回按钮
    /// </summary>
    private Button m_btnReturn;
    /// <summary>
    /// 当前显示状态
    /// </summary>
    private bool m_bCurrentShowState;
    /// <summary>
    /// 移动的起始位置
    /// </summary>
    private Vector3 m_v3MoveStartPos = new Vector3(42f, -5f, 0f);
    /// <summary>
    /// 移动的结束位置
    /// </summary>
    private Vector3 m_v3MoveEndPos = new Vector3(-70f, -5f, 0f);

    /// <summary>
    /// 自动隐藏时间
    /// </summary>
    private float m_fAutoHideTime = 5f;
    /// ------------------------------分割线---------------------------------


    void Awake()
    {
        // Child names must match the hierarchy; a missing child gives null here and the following
        // lookups throw.
        m_trSelfPanel = transform.FindChild("PanelMenu");
        m_btnMenuShow = m_trSelfPanel.FindChild("ButtonShow").GetComponent<Button>();
        m_btnMenuHide = m_trSelfPanel.FindChild("ButtonHide").GetComponent<Button>();
        Transform trPanelCaidan = m_trSelfPanel.FindChild("PanelList");
        m_btnFishs = trPanelCaidan.FindChild("ButtonFishs").GetComponent<Button>();
        m_btnPay = trPanelCaidan.FindChild("ButtonPay").GetComponent<Button>();
        m_btnSet = trPanelCaidan.FindChild("ButtonSet").GetComponent<Button>();
        m_btnReturn = trPanelCaidan.FindChild("ButtonReturn").GetComponent<Button>();

        // Each lambda passes its own button, so the single OnClick can branch by reference
        // comparison.
        m_btnMenuShow.onClick.AddListener(() => { OnClick(m_btnMenuShow); });
        m_btnMenuHide.onClick.AddListener(() => { OnClick(m_btnMenuHide); });
        m_btnFishs.onClick.AddListener(() => { OnClick(m_btnFishs); });
        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });
        m_btnSet.onClick.AddListener(() => { OnClick(m_btnSet); });
        m_btnReturn.onClick.AddListener(() => { OnClick(m_btnReturn); });
    }
    /// <summary>
    /// 按钮点击
    /// </summary>
    /// <param name="btn"></param>
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        // 除了菜单按钮（自动隐藏文本不需要缩放）
        if (btn != m_btnMenuShow && btn != m_btnMenuHide)
        {
            // Scale goes to 0.6 in 0.08s and back (Yoyo, 2 loops, 0.16s in all); OnComplete then
            // sets scale 1 exactly.
            btn.transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.08f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
            {
                // 解决显示问题
                btn.transform.localScale = new Vector3(1, 1, 1);
            });
        }

        // 菜单按钮展示菜单
        if (btn == m_btnMenuShow)
        {
            DataeyeStatistic.Record("游戏-菜单-显示");
            ShowPanel(true);
            // Returns before ResetTimeInvoke because ShowPanel already schedules or cancels
            // AutoHide itself.
            return;
        }
        // 菜单按钮隐藏菜单
        if (btn == m_btnMenuHide)
        {
            ShowPanel(false);
            return;
        }

        // Any list-button click restarts the 5-second countdown, so the menu stays open while it
        // is being used.
        ResetTimeInvoke();
        // 鱼种
        if (btn == m_btnFishs)
        {
            DataeyeStatistic.Record("游戏-菜单-鱼种");
            UIGamePanelYuZhong.instance.Show();
        }
        // 充值
        else if (btn == m_btnPay)
        {
            DataeyeStatistic.Record("游戏-菜单-充值");
            // Opens the shop on its gold-purchase page.
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
        }
        // 设置
        else if (btn == m_btnSet)
        {
            DataeyeStatistic.Record("游戏-菜单-设置");
            UIPublicPanelGameSet.instance.Show();
        }
        // 返回
        else if (btn == m_btnReturn)
        {
            DataeyeStatistic.Record("游戏-菜单-返回");
            UICtr.instance.ShowTipExit();
        }
    }
    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="bShow"></param>
    private void ShowPanel(bool bShow)
    {
        // Cancelling first means a manual toggle drops any pending AutoHide, and repeated shows
        // leave at most one timer.
        CancelInvoke("AutoHide");

        m_bCurrentShowState = bShow;
        if (bShow)
        {
            m_btnMenuShow.gameObject.SetActive(false);
            m_btnMenuHide.gameObject.SetActive(true);
            // 自动隐藏
            Invoke("AutoHide", m_fAutoHideTime);
            // 隐藏右下角按钮栏
            UIGamePanelBtns.instance.SetPanelOnlineShow(false);
        }
        else
        {
            m_btnMenuShow.gameObject.SetActive(true);
            m_btnMenuHide.gameObject.SetActive(false);
            // 显示右下角按钮栏
            UIGamePanelBtns.instance.SetPanelOnlineShow(true);
        }

        // Showing tweens the anchor from x=42 to x=-70 (112 units left) over 0.5s with OutCubic;
        // hiding tweens it back to x=42.
        m_trSelfPanel.GetComponent<RectTransform>().DOAnchorPos((m_bCurrentShowState ? m_v3MoveEndPos : m_v3MoveStartPos), 0.5f).OnComplete(() =>
        {
            OnMoveDone(bShow);
        }).SetEase(Ease.OutCubic);
    }
    /// <summary>
    /// 移动结束
    /// </summary>
    /// <param name="bShow"></param>
    private void OnMoveDone(bool bShow)
    {

    }
    /// <summary>
    /// 自动隐藏
    /// </summary>
    private void AutoHide()
    {
        // Runs through ShowPanel(false), so the toggle buttons and the button bar are restored as
        // on a manual hide.
        ShowPanel(false);
    }
    /// <summary>
    /// 自动复位 自动隐藏 时间重置
    /// </summary>
    private void ResetTimeInvoke()
    {
        // Cancel before Invoke so only one AutoHide is pending at a time.
        CancelInvoke("AutoHide");
        Invoke("AutoHide", m_fAutoHideTime);
    }
}
