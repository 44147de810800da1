/*
 * Drives the lobby's two rows of function buttons. Awake reads each child of the two button panels
 * and takes the number after the underscore in its name as the enum value. It attaches a button
 * component that reports clicks and indexes the button by that value; row-one buttons that are
 * active are also tracked as shown. A click records a statistics event and opens the matching
 * panel. Start hooks friend news to a dot, works out whether the special-offer and daily-pack
 * buttons should show, and every five seconds makes a random shown row-one button jump.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPanelFunction : MonoBehaviour
{
    private const string TAG = "UIPanelFunction-> ";
    public static UIPanelFunction instance;

    /// <summary>
    /// The values must match the numbers in child names; a child named "Btn_3" maps to TeHui.
    /// </summary>
    public enum EmFuncBtns1
    {
        Vip = 0,//贵族
        YueKa,//月卡
        ShouChong,//首充
        TeHui,//特惠
        MeiRi,//每日礼包
        Share,//分享有好礼
    }
    public enum EmFuncBtns2
    {
        Activity = 0,//活动
        ShangCheng,//商城
        Ranking,//排行
        Friend,//好友
        Package,//背包
        XinShouKa,
        GongZhongHao,
        SmallGame,
    }
    private Transform m_trPanelFuncBtns1;
    Transform m_trPanelFuncBtns2;
    private Dictionary<EmFuncBtns1, UIItemFuncBtns1> m_dtyUIItemFuncBtns1 = new Dictionary<EmFuncBtns1, UIItemFuncBtns1>();
    /// <summary>
    /// The row-one buttons currently visible; the jump animation picks only from these.
    /// </summary>
    List<UIItemFuncBtns1> m_liShowedBtns1 = new List<UIItemFuncBtns1>();//已经展示的图标
    private Dictionary<EmFuncBtns2, UIItemFuncBtns2> m_dtyUIItemFuncBtns2 = new Dictionary<EmFuncBtns2, UIItemFuncBtns2>();


    void Awake()
    {
        // The instance keeps the first copy, but every copy still wires up its own children below.
        if (instance == null)
        {
            instance = this;
        }

        m_trPanelFuncBtns1 = transform.FindChild("PanelFuncBtns1");
        int nCount = m_trPanelFuncBtns1.childCount;
        for (int i = 0; i < nCount; i++)
        {
            GameObject delegateBtn = m_trPanelFuncBtns1.GetChild(i).gameObject;

            EmFuncBtns1 emFuncBtns1 = EmFuncBtns1.Vip;
            try
            {
                // A name with no underscore, or with a non-number after the first one, throws;
                // that child is logged and skipped.
                emFuncBtns1 = (EmFuncBtns1)int.Parse(delegateBtn.name.Split('_')[1]);
            }
            catch (Exception e)
            {
                Debug.Log(TAG + e);
                continue;
            }

            UIItemFuncBtns1 funcBtns1 = Util.AddAnyComponent<UIItemFuncBtns1>(delegateBtn);
            funcBtns1.Set(emFuncBtns1, OnClickFuncBtns1);

            // Add throws if two children carry the same number.
            m_dtyUIItemFuncBtns1.Add(emFuncBtns1, funcBtns1);

            // Uses activeSelf, so a button hidden only by an inactive parent still counts as
            // shown.
            if (delegateBtn.activeSelf)
            {
                m_liShowedBtns1.Add(funcBtns1);
            }
        }

        m_trPanelFuncBtns2 = transform.FindChild("PanelFuncBtns2");
        nCount = m_trPanelFuncBtns2.childCount;
        for (int i = 0; i < nCount; i++)
        {
            GameObject delegateBtn = m_trPanelFuncBtns2.GetChild(i).gameObject;

            EmFuncBtns2 emFuncBtns2 = EmFuncBtns2.Activity;
            try
            {
                emFuncBtns2 = (EmFuncBtns2)int.Parse(delegateBtn.name.Split('_')[1]);
            }
            catch (Exception e)
            {
                Debug.Log(TAG + e);
                continue;
            }

            UIItemFuncBtns2 funcBtns2 = Util.AddAnyComponent<UIItemFuncBtns2>(delegateBtn);
            funcBtns2.Set(emFuncBtns2, OnClickFuncBtns2);

            m_dtyUIItemFuncBtns2.Add(emFuncBtns2, funcBtns2);
        }
    }

    void Start()
    {
        // Friend-panel news turns the red dot on the Friend button on or off.
        UIPanelFriend.instance.SetHaveNewCallBack(OnHaveNewCallBack);

        //特惠检查
        CheckTeHuiShow();
        //每日礼包检查
        CheckMeiRiLiBaoShow();

        //开始播放功能按钮动画
        InvokeRepeating("CheckPlayFuncBtns1Ani", 5f, 5f);
    }

    void OnClickFuncBtns1(EmFuncBtns1 emFuncBtns1)
    {
        switch (emFuncBtns1)
        {
            case EmFuncBtns1.Vip:
                DataeyeStatistic.Record("大厅-主界面-贵族");
                UIPanelVip2.instance.Show();
                break;
            case EmFuncBtns1.YueKa:
                DataeyeStatistic.Record("大厅-主界面-月卡");
                UIPanelYueKaGuiZu.instance.Show();
                break;
            case EmFuncBtns1.ShouChong:
                UIPanelShouChong.instance.Show();
                break;
            case EmFuncBtns1.TeHui:
                DataeyeStatistic.Record("大厅-主界面-特惠");
                UIPanelTeHui.instance.Show();
                break;
            case EmFuncBtns1.MeiRi:
                DataeyeStatistic.Record("大厅-主界面-每日礼包");
                UIPanelMeiRiLiBao.instance.Show();
                break;
            case EmFuncBtns1.Share:
                DataeyeStatistic.Record("大厅-主界面-免费鱼币");
                UIPanelShareReward.instance.Show();
                break;
            default: break;
        }
    }
    void OnClickFuncBtns2(EmFuncBtns2 emFuncBtns2)
    {
        switch (emFuncBtns2)
        {
            case EmFuncBtns2.Activity:
                DataeyeStatistic.Record("大厅-主界面-活动");
                UIPanelActivity.instance.Show();
                break;
            case EmFuncBtns2.ShangCheng:
                DataeyeStatistic.Record("大厅-主界面-商城");
                // The store opens on the diamond-purchase tab.
                UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, true);
                break;
            case EmFuncBtns2.Ranking:
                DataeyeStatistic.Record("大厅-主界面-排行");
                UIPanelRankingList.instance.Show();
                break;
            case EmFuncBtns2.Friend:
                DataeyeStatistic.Record("大厅-主界面-好友");
                UIPanelFriend.instance.Show();
                break;
            case EmFuncBtns2.Package:
                DataeyeStatistic.Record("大厅-主界面-背包");
                UIPanelPackage.instance.Show();
                break;
            // These last three cases only record an event and open no panel.
            case EmFuncBtns2.XinShouKa:
                DataeyeStatistic.Record("大厅-主界面-新手卡");
                break;
            case EmFuncBtns2.GongZhongHao:
                DataeyeStatistic.Record("大厅-主界面-公众号");
                break;
            case EmFuncBtns2.SmallGame:
                DataeyeStatistic.Record("大厅-主界面-小游戏");
                break;

        }
    }
    void OnHaveNewCallBack(bool bHaveNew)
    {
        ShowFriendDot(bHaveNew);
    }

    void ShowFriendDot(bool bShow)
    {
        if (m_dtyUIItemFuncBtns2.ContainsKey(EmFuncBtns2.Friend))
        {
            m_dtyUIItemFuncBtns2[EmFuncBtns2.Friend].ShowDot(bShow);
        }
    }

    public void ShowButtonShare(bool bShow)
    {
        // When the channel value is 1, the share button is left as it is.
        if (Constant.s_nQudaoVersion == 1)
        {//对于facebook渠道，这个按钮不需要展示
            return;
        }

        ShowFuncBtn1(EmFuncBtns1.Share, bShow);
    }
    public void ShowBtnTeHui(bool bShow)
    {
        ShowFuncBtn1(EmFuncBtns1.TeHui, bShow);
    }

    public void ShowBtnMeiRi(bool bShow)
    {
        ShowFuncBtn1(EmFuncBtns1.MeiRi, bShow);
    }

    public void ShowFuncBtn1(EmFuncBtns1 emFuncBtns1, bool bShow)
    {
        if (m_dtyUIItemFuncBtns1 != null && m_dtyUIItemFuncBtns1.ContainsKey(emFuncBtns1))
        {
            UIItemFuncBtns1 funBtns1 = m_dtyUIItemFuncBtns1[emFuncBtns1];
            // Unity's bool test treats a destroyed component as false, so stale entries are
            // skipped.
            if (!funBtns1 || !funBtns1.gameObject)
            {
                return;
            }
            funBtns1.Show(bShow);
            if (bShow)
            {//展示了，记录
                // The Contains check keeps each button in the list at most once.
                if (!m_liShowedBtns1.Contains(funBtns1))
                {
                    m_liShowedBtns1.Add(funBtns1);
                }
            }
            else
            {//没有展示了，去除记录
                if (m_liShowedBtns1.Contains(funBtns1))
                {
                    m_liShowedBtns1.Remove(funBtns1);
                }
            }
        }
    }

    /// <summary>
    /// 检查播放功能按钮动画
    /// </summary>
    void CheckPlayFuncBtns1Ani()
    {
        if (m_liShowedBtns1 != null && m_liShowedBtns1.Count > 0)
        {
            // The integer Random.Range excludes its upper bound: with 3 shown buttons, the index
            // is 0, 1 or 2.
            int nRandomIndex = UnityEngine.Random.Range(0, m_liShowedBtns1.Count);
            // A destroyed entry is skipped for this tick.
            if (m_liShowedBtns1[nRandomIndex])
            {
                m_liShowedBtns1[nRandomIndex].PlayAniJump();
            }
        }
    }

    /// <summary>
    /// 检查特惠显示状态
    /// </summary>
    void CheckTeHuiShow()
    {
        // The button is hidden first, so it stays hidden until the pay list gives an answer.
        ShowBtnTeHui(false);

        if (DataStorage.HasGotPayList)
        {
            // Once the pay list is cached, no request is made; the button shows only while the
            // offer at TeHuiPrice is unpaid.
            ShowBtnTeHui(!DataStorage.GetPayedTeHui(DataStorage.TeHuiPrice)); return;
        }
        //回包列表
        WebInterface.instance.GetPayList(
            //成功
            (string sSucResult) =>
            {
                WebPayList webPayList = new WebPayList();
                // If parsing fails, the button stays hidden and HasGotPayList stays false, so the
                // next check requests the list again.
                if (ReadJson.ReadObj<WebPayList>(sSucResult, ref webPayList))
                {
                    DataStorage.PayList = webPayList.Data;
                    DataStorage.HasGotPayList = true;
                    ShowBtnTeHui(!DataStorage.GetPayedTeHui(DataStorage.TeHuiPrice));
                    //商城特惠充值状态也更新下
                    UIPanelShangCheng.instance.UpdataPayedState();

                    //每日礼包可能显示
                    CheckMeiRiLiBaoShow();
                }
            },
            //失败
            (string sFailResult) =>
            {
                ShowBtnTeHui(false);
            });
    }
    /// <summary>
    /// Same result as CheckIfBtnShowed(EmFuncBtns1.TeHui); a missing or destroyed button counts as
    /// not shown.
    /// </summary>
    public bool CheckIfTeHuiShowed()
    {
        if (m_dtyUIItemFuncBtns1.ContainsKey(EmFuncBtns1.TeHui))
        {
            UIItemFuncBtns1 delegateBtn = m_dtyUIItemFuncBtns1[UIPanelFunction.EmFuncBtns1.TeHui];
            if (delegateBtn.gameObject){ return delegateBtn.gameObject.activeSelf; }
        }

        return false;
    }
    /// <summary>
    /// 检测某个按钮有没有显示
    /// </summary>
    /// <param name="enBtn"></param>
    /// <returns></returns>
    public bool CheckIfBtnShowed(EmFuncBtns1 enBtn)
    {
        if (m_dtyUIItemFuncBtns1.ContainsKey(enBtn))
        {
            UIItemFuncBtns1 delegateBtn = m_dtyUIItemFuncBtns1[enBtn];
            if (delegateBtn.gameObject){ return delegateBtn.gameObject.activeSelf;}
        }

        return false;
    }

    public void CheckMeiRiLiBaoShow()
    {
        // The daily pack is considered only after the special offer has been paid.
        if (!DataStorage.GetPayedTeHui(DataStorage.TeHuiPrice))
        {//首先特惠要付费
            return;
        }

        //检查每日礼包
        DataStorage.GetMeiRiLiBaoPayed(
            (WebMeiRiLiBaoPayList webPayList) =>
            {
                // Non-null Data shows the button; null leaves the button as it was.
                if (webPayList.Data != null)
                {//回包了，说明可用
                    ShowFuncBtn1(EmFuncBtns1.MeiRi, true);
                }
            });

    }
}
