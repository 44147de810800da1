/*
 * Shows a monthly-card panel built around a horizontally scrolling list of card pages that snaps
 * to a focused page, with left and right arrows and buy or renew buttons. Awake fills
 * DataStorage.YueKaPriceList with one card priced 28 and activates as many pre-built pages as
 * there are prices. FocusScrollViewHelp callbacks block the buttons while the list is pressed and
 * record the focused item ID when it settles. Show and each focus change re-read the VIP state,
 * and a repeating TimeCheck chooses between the buy and renew panels and draws the remaining days
 * or clock time with sprite digits.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIPanelYueKaGuiZu1 : UIPanelBase
{
    private const string TAG = "UIPanelYueKaGuiZu1-> ";

    public static UIPanelYueKaGuiZu1 instance;

    private Transform m_trSelfPanel;
    
    private Button m_btnExit;
    private Button m_btnLeft;
    private Button m_btnRight;
    private ScrollRect m_ScrollRect;
    /// <summary>
    /// The ScrollRect's content; its children are pre-built pages, one used per price entry.
    /// </summary>
    private RectTransform rtrSRContent;
    private Scrollbar m_Scrollbar;
    private GameObject m_goPanelBuy;

    private GameObject m_goPanelXuqi;
    private Button m_btnBuy;
    private Button m_btnXuQi;
    private GameObject m_goPanelLeftTime1;
    private GameObject m_goPanelLeftTime2;
    private ChildList m_CLLeftDay;
    private ChildList m_CLLeftHour;

    private FocusScrollViewHelp m_FSVH;
    /// <summary>
    /// Index of the focused page, reported by FocusScrollViewHelp and used as the index into
    /// YueKaPriceList.
    /// </summary>
    private int m_iItemID;
    /// <summary>
    /// False from a press on the list until it reports a settled item; while false, every button
    /// except exit is ignored.
    /// </summary>
    private bool m_bActiveButton;


    /// <summary>
    /// One day in seconds; below it the hour panel shows, otherwise the day panel.
    /// </summary>
    private int m_nTotalSecondTip = 24 * 60 * 60;
    /// <summary>
    /// TimeCheck period in seconds, five ticks a second.
    /// </summary>
    private float m_fRefreshSecond = 0.2f;

    private bool m_bCheckState;
    private DateTime m_DTVipEndTime;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelYueKaGuiZu");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        this.SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnLeft = trContent.FindChild("ButtonLeft").GetComponent<Button>();
        m_btnRight = trContent.FindChild("ButtonRight").GetComponent<Button>();
        m_ScrollRect = trContent.FindChild("ScrollViewYueKa").GetComponent<ScrollRect>();

        Transform trPanelButtons = trContent.FindChild("PanelButtons");
        m_goPanelBuy = trPanelButtons.FindChild("PanelBuy").gameObject;
        m_goPanelXuqi = trPanelButtons.FindChild("PanelXuQi").gameObject;
        m_btnBuy = m_goPanelBuy.transform.FindChild("ButtonBuy").GetComponent<Button>();
        m_btnXuQi = m_goPanelXuqi.transform.FindChild("ButtonXuQi").GetComponent<Button>();
        m_goPanelLeftTime1 = m_goPanelXuqi.transform.FindChild("PanelLeftTime1").gameObject;
        m_goPanelLeftTime2 = m_goPanelXuqi.transform.FindChild("PanelLeftTime2").gameObject;
        // Each ChildList renders a string as images; the day and clock digits use separate sprite
        // sets.
        m_CLLeftDay = m_goPanelLeftTime1.transform.FindChild("PanelLeftDay").gameObject.AddChildListComponent();
        m_CLLeftHour = m_goPanelLeftTime2.AddChildListComponent();

        this.m_btnExit.onClick.AddListener(() => {
            this.OnClick(m_btnExit);
        });
        this.m_btnLeft.onClick.AddListener(() => {
            this.OnClick(m_btnLeft);
        });
        this.m_btnRight.onClick.AddListener(() => {
            this.OnClick(m_btnRight);
        });
        this.m_btnBuy.onClick.AddListener(() => {
            this.OnClick(m_btnBuy);
        });
        this.m_btnXuQi.onClick.AddListener(() => {
            this.OnClick(m_btnXuQi);
        });

        rtrSRContent = m_ScrollRect.content;
        m_Scrollbar = m_ScrollRect.horizontalScrollbar;
        m_FSVH = m_ScrollRect.GetComponent<FocusScrollViewHelp>();
        GridLayoutGroup GLGContent = rtrSRContent.GetComponent<GridLayoutGroup>();

        // Calls base.Hide directly, so the override's StopTimeCheck is skipped; no timer has been
        // started yet.
        base.Hide(false);

        // The press, focus-change and tween-end callbacks drive m_bActiveButton and m_iItemID.
        m_FSVH.SetCallBack(OnMouseDownCallBack, OnItemIDChangeCallBack, OnTweenDoneCallBack);

        m_bActiveButton = true;

        // Cleared first so the shared list holds exactly the one entry added next.
        DataStorage.YueKaPriceList.Clear();
        AddYueKa(0, 28);
        CreateYueKaList();
    }

    private void AddYueKa(int nId, int nPrice)
    {
        YueKaItem yuekaItem = new YueKaItem();
        yuekaItem.nId = nId;
        yuekaItem.nPrice = nPrice;
        DataStorage.YueKaPriceList.Add(yuekaItem);
    }

    private void CreateYueKaList()
    {
        int contentCount = DataStorage.YueKaPriceList.Count;
         
        int transformCount = this.rtrSRContent.childCount;

        // Enables at most as many pages as exist; for example, one price and three pages activates
        // page 0, and the second loop hides pages 1 and 2.
        for (int i = 0; i < contentCount; i++)
        {
            if (i < transformCount)
            {
                this.rtrSRContent.GetChild(i).gameObject.SetActive(true);
            }
        }

        for (int i = contentCount; i < transformCount; i++)
        {
            this.rtrSRContent.GetChild(i).gameObject.SetActive(false);
        }

        // Arrows show only with more than one price and more than one page; with the single entry
        // added in Awake they are hidden.
        ShowLeftRightButton(contentCount > 1 && transformCount > 1);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        // Exit is handled before the drag check so the panel can close while the list is moving.
        if (btn == m_btnExit)
        {
            Hide();
            return;
        }

        if (!m_bActiveButton)
        {
            return;
        }

        if (btn == m_btnBuy)
        {
            Debug.Log("ItemID:" + m_iItemID);
            BuyYueKa(m_iItemID);
        }
        else if (btn == m_btnXuQi)
        {
            Debug.Log("ItemID:" + m_iItemID);
            BuyYueKa(m_iItemID);
        }
        else if (btn == m_btnLeft)
        {
            // The left arrow moves the focus back and the right arrow forward, through the
            // helper's snapping.
            this.m_FSVH.MoveToNext(false);
        }
        else if (btn == m_btnRight)
        {
            this.m_FSVH.MoveToNext(true);
        }
    }

    public override void Show()
    {
        base.Show();

        // Re-evaluates buy versus renew each time the panel opens.
        CheckYueKaData();
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);
        StopTimeCheck();
    }

    #region 逻辑部分

    private void CheckYueKaData()
    {
        int nMonth = DataStorage.FishParamResult.nVipMonth;
        double dwTimeEnd = DataStorage.FishParamResult.Viptime;
        if (nMonth > 0)
        {
            m_DTVipEndTime = TimeUtil.TimeStampToDateTime((long)dwTimeEnd);
            // Keeps a focus change from restarting a running timer; the updated end time is still
            // used by the next tick.
            if (!m_bCheckState)
            {
                StartTimeCheck(m_fRefreshSecond);
            }
        }
        else
        {
            ShowBtnBuy();
        }
    }

    private void TimeCheck()
    {
        TimeSpan tsLeft = (m_DTVipEndTime - DateTime.Now);
        double dTotalSeconds = tsLeft.TotalSeconds;
        if (dTotalSeconds < 0)
        {
            ShowBtnBuy();
            StopTimeCheck();
        }
        else
        {
            ShowBtnXuqi(tsLeft);
        }
    }

    private void StartTimeCheck(float fTimeDelta)
    {
        CancelInvoke("TimeCheck");
        m_bCheckState = true;
        // Ticks at once, then every fTimeDelta seconds.
        InvokeRepeating("TimeCheck", 0, fTimeDelta);
    }

    private void StopTimeCheck()
    {
        CancelInvoke("TimeCheck");
        m_bCheckState = false;
    }

    private void ShowBtnBuy()
    {
        m_goPanelBuy.SetActive(true);
        m_goPanelXuqi.SetActive(false);
    }

    private void ShowBtnXuqi(TimeSpan TSLeft)
    {
        m_goPanelBuy.SetActive(false);
        m_goPanelXuqi.SetActive(true);

        if (TSLeft.TotalSeconds < m_nTotalSecondTip)
        {
            m_goPanelLeftTime1.SetActive(false);
            m_goPanelLeftTime2.SetActive(true);
            // Colons become full-width colons before the string is rendered with the hour-digit
            // sprites.
            m_CLLeftHour.SetList(TimeUtil.SecondToStrTime((int)TSLeft.TotalSeconds).Replace(":", "："), AssetsLoadCtr.s_dtyYueKaLeftHourNumSp);
        }
        else
        {
            m_goPanelLeftTime1.SetActive(true);
            m_goPanelLeftTime2.SetActive(false);
            // Whole days only; for example, 6 days 23 hours shows 6.
            m_CLLeftDay.SetList(TSLeft.Days.ToString(), AssetsLoadCtr.s_dtyYueKaLeftDayNumSp);
        }
    }

    private void OnMouseDownCallBack()
    {
        // Blocks the buy, renew and arrow buttons until the list reports a settled item.
        m_bActiveButton = false;
        Debug.Log("OnMouseDownCallBack:m_bActiveButton" + false);
    }

    private void OnItemIDChangeCallBack(int iItemID)
    {
        m_iItemID = iItemID;
        m_bActiveButton = true;
        Debug.Log("OnItemIDChangeCallBack:m_bActiveButton" + true);
        // A focus change also re-reads the VIP state, which starts the timer if a card is held.
        CheckYueKaData();
    }

    private void OnTweenDoneCallBack(int iItemID)
    {
        m_iItemID = iItemID;
        m_bActiveButton = true;
      Debug.Log("OnTweenDoneCallBack:m_bActiveButton" + true);
    }

    private void CheckLeftRightButtonShow()
    {
        int nTransformCount = 0;
        for (int i = 0; i < this.rtrSRContent.childCount; i++)
        {
            if (this.rtrSRContent.GetChild(i).gameObject.activeSelf)
            {
                nTransformCount++;
            }
        }

        if (nTransformCount > 1)
        {
            ShowLeftRightButton(true);
        }
        else
        {
            ShowLeftRightButton(false);
        }
    }

    private void ShowLeftRightButton(bool bShow)
    {
        m_btnLeft.gameObject.SetActive(bShow);
        m_btnRight.gameObject.SetActive(bShow);
    }

    private void BuyYueKa(int nItemID)
    {
        // Returns without a pop-up if the focused index is past the end of the price list, for
        // example index 1 with one entry.
        if(DataStorage.YueKaPriceList.Count <= m_iItemID)
        {
            return;
        }
        // Opens the order-pay pop-up with the focused card's price.
        UIPublicPanelOrderPay.instance.Set(
            UIPublicPanelOrderPay.EmItemType.Other,
            "月卡",
            DataStorage.YueKaPriceList[m_iItemID].nPrice,
            (UIPublicPanelOrderPay.EmPaySelect emPaySelect) =>
            {
            }
        ).Show();
    }

    private void PayResult(SDKCBResult sdkCBResult)
    {
        //服务器最终结果以服务器校验为准
        UIPublicPanelKeepOut.instance.Hide();
        // Only success leads to PaySuc; cancel only logs, while fail and nosure also show the SDK
        // message.
        switch (sdkCBResult.result)
        {
            case "success":
                Debug.Log(TAG + "支付成功");
                //根据用户购买的支付方式,给付用户对应的支付品
                PaySuc();
                break;
            case "cancel":
                Debug.Log(TAG + "用户取消了支付：" + sdkCBResult.msg);
                break;
            case "fail":
                Debug.Log(TAG + "支付失败：" + sdkCBResult.msg);
                UIPlaza.instance.ShowTip(sdkCBResult.msg);
                break;
            case "nosure":
                Debug.Log(TAG + "支付结果未知：" + sdkCBResult.msg);
                UIPlaza.instance.ShowTip(sdkCBResult.msg);
                break;
        }
    }

    void PaySuc()
    {
        // Closes the order pop-up, then requests fresh VIP data; CheckYueKaData then reads
        // whatever VIP values are stored when it runs.
        UIPublicPanelOrderPay.instance.Hide();

        DataStorage.RefreshVipData(null);
        CheckYueKaData();
    }
    #endregion
}
