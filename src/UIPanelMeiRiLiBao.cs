using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily gift pack: the first pack of the web list (isusereverydaypay) not yet paid today is
/// offered at its price, with a countdown that starts at the pack's RemTime.
/// </summary>
public class UIPanelMeiRiLiBao : UIPanelListBase
{
    const string TAG = "UIPanelMeiRiLiBao-> ";
    public static UIPanelMeiRiLiBao instance;

    private Transform m_trSelfPanel;
    private Button m_btnExit;
    private Button m_btnBlack;
    private Button m_btnPay;
    private Text m_txPrice;
    private Text m_txTime;
    private WebMeiRiLiBaoPayListItem m_PayItem;

    /// <summary>
    /// True once the list has come and holds a pack not paid yet.
    /// </summary>
    public bool CanBuyNow
    {
        get { return m_PayItem != null; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelMeiRiLiBao");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnPay = trContent.FindChild("ButtonPay").GetComponent<Button>();
        m_txPrice = m_btnPay.transform.FindChild("TextPrice").GetComponent<Text>();
        m_txTime = trContent.FindChild("TextTime").GetComponent<Text>();
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });
    }

    void Start()
    {
        DataStorage.GetMeiRiLiBaoPayed(SetPayList);
    }

    private void SetPayList(WebMeiRiLiBaoPayList webPayList)
    {
        m_PayItem = webPayList.Data == null ? null : webPayList.Data.Find(item => item.Payed != "True");
        if (m_PayItem == null)
        {
            return;
        }
        m_txPrice.text = m_PayItem.RMB + "元";
        // The countdown target is taken once per login (DataStorage.Clear_AllNeeded resets it).
        if (!DataStorage.DateTimeMeiRiGet)
        {
            DataStorage.DateTimeMeiRiGet = true;
            DataStorage.DateTimeMeiRiTarget = DateTime.Now.AddSeconds(m_PayItem.RemTime);
        }
    }

    public override void Show()
    {
        base.Show();
        DataeyeStatistic.Record("大厅-每日礼包-显示");
        m_btnPay.gameObject.SetActive(CanBuyNow);
        InvokeRepeating("ShowLeftTime", 0, 1);
    }

    public override void Hide(bool bHasAni = true)
    {
        CancelInvoke("ShowLeftTime");
        base.Hide(bHasAni);
    }

    private void ShowLeftTime()
    {
        double dLeft = (DataStorage.DateTimeMeiRiTarget - DateTime.Now).TotalSeconds;
        m_txTime.text = TimeUtil.SecondToStrTime((int)Math.Max(0, dLeft));
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnPay)
        {
            DataeyeStatistic.Record("大厅-每日礼包-购买");
            UIPublicPanelOrderPay.instance.Pay(UIPublicPanelOrderPay.EmItemType.Other, "每日礼包", m_PayItem.RMB, (int)WebInterface.EmSubPayType.MEIRILIBAO, PaySuc);
        }
        else
        {
            Hide(true);
        }
    }

    /// <summary>
    /// The server adds the pack's contents; the list is asked for again.
    /// </summary>
    private void PaySuc()
    {
        Debug.Log(TAG + "支付成功");
        DataeyeStatistic.Record("大厅-每日礼包-支付成功");
        Hide(true);
        UIPublicSmallTip.instance.AddMsg("购买成功！");
        DataStorage.GetMeiRiLiBaoPayed(SetPayList);
    }
}
