/*
 * Shows a monthly-card panel with four fixed reward rows cloned from a template, a buy button and
 * a renewal section with a remaining-time label. Show reads the VIP month count and end timestamp;
 * while a card is held, a repeating TimeCheck updates the countdown and swaps back to the buy
 * button on expiry, and Hide stops that timer. Both purchase buttons run BuyYueKa, which uses
 * either the channel payment path or the order-pay pop-up with Alipay or WeChat, and passes
 * PayResult to the SDK. On success, PaySuc records the payment and re-reads the VIP data several
 * times on a coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIPanelYueKaGuiZu : UIPanelBase
{
    private const string TAG = "UIPanelYueKaGuiZu-> ";

    public static UIPanelYueKaGuiZu instance;

    private Transform m_trSelfPanel;

    private Button m_btnExit;
    private Button m_btnBlack;
    private ScrollRect m_ScrollRect;
    private GameObject m_goItemModel;
    private Button m_btnBuy;

    private GameObject m_goPanelXuQi;
    private Button m_btnXuQi;
    private Text m_txLeftTime;

    /// <summary>
    /// One day in seconds (86400); below it the label shows a clock string, and at or above it a
    /// whole-day count.
    /// </summary>
    private int m_nTotalSecondTip = 24 * 60 * 60;
    /// <summary>
    /// Period in seconds of the repeating TimeCheck, so the countdown updates four times a second.
    /// </summary>
    private float m_fRefreshSecond = 0.25f;

    /// <summary>
    /// True while TimeCheck is scheduled; CheckYueKaData uses it to avoid restarting a timer that
    /// is already running.
    /// </summary>
    private bool m_bCheckState;
    /// <summary>
    /// Local DateTime at which the card ends, built from the stored VIP timestamp; TimeCheck
    /// subtracts DateTime.Now from it.
    /// </summary>
    private DateTime m_DTVipEndTime;
    /// <summary>
    /// Price passed to both payment paths, to the order-pay pop-up and to the payment records on
    /// success.
    /// </summary>
    private int m_nYueKaPrice = 28;
    /// <summary>
    /// Only the channel payment helper receives this value.
    /// </summary>
    private int m_nYueKaTeHuiRate = 300;

    /// <summary>
    /// Reward entries for the list; Set fills it once.
    /// </summary>
    private List<GlobalDef.tagPropItemInfo> m_liItem = new List<GlobalDef.tagPropItemInfo>();

    private string m_sPayName = "月卡";

    /// <summary>
    /// Order number from the latest pay request, sent with the success record; it is cleared each
    /// time a choice comes back from the order-pay pop-up.
    /// </summary>
    private string m_sCurOrder = string.Empty;
    /// <summary>
    /// Payment type of the latest order, reported with the success record.
    /// </summary>
    private WebInterface.EmPayType m_emPayType;


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelYueKaGuiZu");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        this.SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);

        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        
        // Template row kept inactive; CreateItemList clones it under the same parent once per
        // reward.
        m_goItemModel = trContent.FindChild("PanelRewardList").FindChild("Item").gameObject;
        m_goItemModel.SetActive(false);

        m_btnBuy = trContent.FindChild("ButtonPay").GetComponent<Button>();
        m_goPanelXuQi = trContent.FindChild("PanelXuQi").gameObject;
        m_btnXuQi = m_goPanelXuQi.transform.FindChild("ButtonXuFei").GetComponent<Button>();
        m_txLeftTime = m_goPanelXuQi.transform.FindChild("TextLeftTime").GetComponent<Text>();
        
        this.m_btnExit.onClick.AddListener(() => {
            this.OnClick(m_btnExit);
        });
        this.m_btnBlack.onClick.AddListener(() => {
            this.OnClick(m_btnBlack);
        });

        // The buy and renew buttons go through CustomEventTrigger to the GameObject overload of
        // OnClick, while exit and backdrop use the Button overload.
        CustomEventTrigger.Get(m_btnBuy.gameObject).onClick += this.OnClick;
        CustomEventTrigger.Get(m_btnXuQi.gameObject).onClick += this.OnClick;

        // Starts hidden, and then the reward rows are built once during Awake.
        Hide(false);
        Set();
    }

    private void Set()
    {
        // Guard so that the reward rows are not cloned a second time if Set runs again.
        if (m_liItem.Count > 0)
            return;

        m_liItem.Clear();
        // Fixed rewards; CreateItemList reads each entry's dwPropID and dwCount.
        m_liItem.Add(Util.CreateAnPropItemInfo(0, 50000));
        m_liItem.Add(Util.CreateAnPropItemInfo(1, 10));
        m_liItem.Add(Util.CreateAnPropItemInfo(3, 5));
        m_liItem.Add(Util.CreateAnPropItemInfo(4, 5));

        CreateItemList();
    }

    private void CreateItemList()
    {
        int index = 0;
        foreach (var item in m_liItem)
        {
            GameObject goItem = GameObject.Instantiate(m_goItemModel) as GameObject;
            goItem.transform.SetParent(m_goItemModel.transform.parent);
            // Scale is reset after reparenting because SetParent keeps the world scale by default,
            // which would otherwise distort the clone.
            goItem.transform.localScale = Vector3.one;
            goItem.SetActive(true);
            UIItemYueKaGuiZu itemYueKaGuiZu = goItem.AddAnyComponent<UIItemYueKaGuiZu>();
            // The index gives each row its position, 0 to 3 for the four entries.
            itemYueKaGuiZu.Set(index++, (int)item.dwPropID, (int)item.dwCount);
        }
    }

    private void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn == m_btnBuy.gameObject)
        {
            DataeyeStatistic.Record("大厅-月卡-购买");
            BuyYueKa();
        }
        else if (goBtn == m_btnXuQi.gameObject)
        {
            BuyYueKa();
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        // Exit and backdrop both close the panel, and the Hide override also stops the countdown.
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide();
            return;
        }
    }

    public override void Show()
    {
        base.Show();

        // Re-decides which button shows every time the panel opens.
        CheckYueKaData();

        DataeyeStatistic.Record("大厅-月卡-显示");
    }

    public override void Hide(bool bHasAni = true)
    {
        base.Hide(bHasAni);
        // Stopping the timer here keeps TimeCheck running only while the panel is shown; the next
        // Show restarts it through CheckYueKaData.
        StopTimeCheck();
    }

    #region 逻辑部分

    private void CheckYueKaData()
    {
        // An nVipMonth above zero counts as holding a card; Viptime is a timestamp that is
        // converted to a local DateTime below.
        int nMonth = DataStorage.FishParamResult.nVipMonth;
        double dwTimeEnd = DataStorage.FishParamResult.Viptime;
        if (nMonth > 0)
        {
            m_DTVipEndTime = TimeUtil.TimeStampToDateTime((long)dwTimeEnd);
            // Skipped while the timer is running so repeated calls, such as the post-payment
            // refreshes, do not restart it; the new end time stored above is used by the next
            // tick.
            if (!m_bCheckState)
            {
                StartTimeCheck(m_fRefreshSecond);
            }
        }
        else
        {
            // No card is held, so only the buy button is shown.
            ShowBtnBuy();
        }
    }

    private void TimeCheck()
    {
        TimeSpan tsLeft = (m_DTVipEndTime - DateTime.Now);
        double dTotalSeconds = tsLeft.TotalSeconds;
        // Expired: swap back to the buy button and stop ticking; for example, an end time 0.1 s in
        // the past gives -0.1 and ends the timer.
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
        // Cancelling first leaves exactly one repeating TimeCheck after a restart.
        CancelInvoke("TimeCheck");
        m_bCheckState = true;
        // The first call has zero delay so the label is correct at once, followed by one call
        // every fTimeDelta seconds.
        InvokeRepeating("TimeCheck", 0, fTimeDelta);
    }

    private void StopTimeCheck()
    {
        CancelInvoke("TimeCheck");
        m_bCheckState = false;
    }

    private void ShowBtnBuy()
    {
        m_btnBuy.gameObject.SetActive(true);
        m_goPanelXuQi.SetActive(false);
    }

    private void ShowBtnXuqi(TimeSpan TSLeft)
    {
        m_btnBuy.gameObject.SetActive(false);
        m_goPanelXuQi.SetActive(true);

        // Example: 3 h 20 min left is 12000 s, under 86400, so a clock string is shown; 2 days 5
        // hours gives TimeSpan.Days = 2 and shows 2 with the day character, dropping the hours.
        if (TSLeft.TotalSeconds < m_nTotalSecondTip)
        {
            m_txLeftTime.text = TimeUtil.SecondToStrTime((int)TSLeft.TotalSeconds);
        }
        else
        {
            m_txLeftTime.text = TSLeft.Days + "天";
        }
    }

    private void BuyYueKa()
    {
        // Channel build path: request an order from the web interface, then hand its order number
        // to the channel helper, skipping the order-pay pop-up.
        if (Constant.s_nQudaoVersion == 1)
        {
            WebInterface.instance.RequestQuDaoPay((int)GlobalUnits.s_gUserData.dwUserID, Constant.s_nQuDaoPayType, m_nYueKaPrice, 688, 3, "YOUR_PAY_SIGN_KEY", (RequestPayResult orderInfo) =>
            {
                // The SDK result callback is set before the channel payment starts so that its
                // outcome reaches PayResult.
                SDKFunction.instance.AcQuDaoPayResult = PayResult;
                string strPayStr = orderInfo.OrderNum;
                m_sCurOrder = orderInfo.OrderNum;
                m_emPayType = (WebInterface.EmPayType)Constant.s_nQuDaoPayType;
                QuDaoHelper.instance.PayWithQudao(3, Constant.s_nQuDaoPayType, strPayStr, m_nYueKaPrice, m_nYueKaTeHuiRate, GlobalUnits.s_gUserData.dwUserID.ToString(), m_sPayName);
            },
            sResult =>
            {
                PayFail(sResult);
            });
            return;
        }
        UIPublicPanelOrderPay.instance.Set(
            UIPublicPanelOrderPay.EmItemType.Other,
            m_sPayName,
            m_nYueKaPrice,
            (UIPublicPanelOrderPay.EmPaySelect emPaySelect) =>
            {
                // Cleared for every choice, including GiveUp, before any new order exists.
                m_sCurOrder = string.Empty;
                if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.GiveUp)
                    return;
                UIPublicPanelKeepOut.instance.Show();
                // Defaults to Alipay; only the WX choice changes it.
                m_emPayType = WebInterface.EmPayType.ALI;
                if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.ALi)
                {
                    m_emPayType = WebInterface.EmPayType.ALI;
                }
                else if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.WX)
                {
                    m_emPayType = WebInterface.EmPayType.WX;
                }
                DataeyeStatistic.Record("大厅-月卡-下单");
                WebInterface.instance.RequestPay(
                (int)GlobalUnits.s_gUserData.dwUserID,
                (int)m_emPayType,
                m_nYueKaPrice,
                688,
                3,
                "YOUR_PAY_SIGN_KEY",
                (RequestPayResult orderInfo) =>
                {
                    m_sCurOrder = orderInfo.OrderNum;
                    // The choice captured from the pop-up decides which SDK callback is set and
                    // which order request is sent.
                    if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.ALi)
                    {
                        SDKFunction.instance.AcAliPayResult = PayResult;
                        WebInterface.instance.RequestALiOrder(orderInfo.OrderNum, m_nYueKaPrice,
                            sResult =>
                            {
                                PayFail(sResult);
                            });
                    }
                    else if (emPaySelect == UIPublicPanelOrderPay.EmPaySelect.WX)
                    {
                        SDKFunction.instance.AcWXPayResult = PayResult;
                        WebInterface.instance.RequestWXOrder(orderInfo.OrderNum, m_nYueKaPrice, 
                            sResult => 
                        {
                            PayFail(sResult);
                        });
                    }
                }, 
                sResult =>
                {
                    PayFail(sResult);
                });
            }
        ).Show();
    }

    private void PayFail(string sFail)
    {
        // Removes the blocker shown before ordering so the player can act on the tip.
        UIPublicPanelKeepOut.instance.Hide();
        UIPublicPanelTip.instance.Show(sFail);
    }

    /// <summary>
    /// 支付结果
    /// </summary>
    /// <param name="sdkCBResult"></param>
    private void PayResult(SDKCBResult sdkCBResult)
    {
        //服务器最终结果以服务器校验为准
        UIPublicPanelKeepOut.instance.Hide();
        // Result strings not listed here fall through with no tip; the blocker has already been
        // hidden above.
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
        UIPublicSmallTip.instance.AddMsg("购买成功！", 0);
        DataeyeStatistic.Record("大厅-月卡-支付成功");
        UIPublicPanelOrderPay.instance.Hide();
        
        DataStorage.AddAnPayItem(m_nYueKaPrice, 3);
        // The buy button is hidden at once; the renewal section appears when a refreshed VIP state
        // reaches CheckYueKaData.
        m_btnBuy.gameObject.SetActive(false);
        if (Constant.s_nQudaoVersion == 1)
        {
            // Channel builds wait 5 s and then refresh four times, 5 s apart (at 5, 10, 15 and 20
            // s); other builds refresh at once and once more after 3 s.
            StartCoroutine(IEDelayCheckYueKaData(5, 5, 3));
        }
        else
        {
            StartCoroutine(IEDelayCheckYueKaData(0, 3, 1));
        }

        WebInterface.instance.RecordPaySuc(m_sCurOrder, "月卡", m_nYueKaPrice, m_emPayType);
    }

    /// <summary>
    /// Refreshes the VIP data once after fFirstDelay, then nTime more times fDelayPer apart; each
    /// completion runs CheckYueKaData.
    /// </summary>
    private IEnumerator<WaitForSeconds> IEDelayCheckYueKaData(float fFirstDelay, float fDelayPer, int nTime)
    {
        yield return new WaitForSeconds(fFirstDelay);

        DataStorage.RefreshVipData(()=> {
            CheckYueKaData();
        });

        for (int i = 0; i < nTime; i++)
        {
            yield return new WaitForSeconds(fDelayPer);

            DataStorage.RefreshVipData(() => {
                CheckYueKaData();
            });
        }
    }
    #endregion
}
