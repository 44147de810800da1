using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Payment-method chooser: shows the goods and price, lets the player pick Alipay or WeChat, and
/// hands the choice to the caller's callback on Pay, or GiveUp when closed. It stays open while
/// the payment runs; the caller hides it on success.
/// </summary>
public class UIPublicPanelOrderPay : UIPanelBase
{
    public static UIPublicPanelOrderPay instance;

    /// <summary>
    /// Gold and Diamond equal their prop ids (0 gold, 1 diamond), which pick the icon.
    /// </summary>
    public enum EmItemType
    {
        Gold = 0,
        Diamond = 1,
        Other,
    }

    /// <summary>
    /// The callers name the Alipay choice ALI, ALi or AliPay; the three are one value.
    /// </summary>
    public enum EmPaySelect
    {
        GiveUp,
        ALI,
        ALi = ALI,
        AliPay = ALI,
        WX,
    }

    private Transform m_trSelfPanel;
    private Image m_imgIcon;
    private Text m_txName;
    private Text m_txPrice;
    private Button m_btnPay;
    private Button m_btnExit;
    private Button m_btnBlack;
    private UIPublicItemPaySelect[] m_aryPaySelect;
    private EmPaySelect m_emPaySelect = EmPaySelect.ALI;
    private Action<EmPaySelect> AcPayCallBack;

    void Awake()
    {
        instance = this;
        m_trSelfPanel = transform.FindChild("PanelOrderPay");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);
        Hide(false);

        m_imgIcon = trContent.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = trContent.FindChild("TextName").GetComponent<Text>();
        m_txPrice = trContent.FindChild("TextPrice").GetComponent<Text>();
        m_btnPay = trContent.FindChild("ButtonPay").GetComponent<Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        Transform trPaySelect = trContent.FindChild("PanelPaySelect");
        m_aryPaySelect = new UIPublicItemPaySelect[] {
            Util.AddAnyComponent<UIPublicItemPaySelect>(trPaySelect.FindChild("ItemALI").gameObject),
            Util.AddAnyComponent<UIPublicItemPaySelect>(trPaySelect.FindChild("ItemWX").gameObject) };
        m_aryPaySelect[0].Set(EmPaySelect.ALI, false, OnPaySelect);
        m_aryPaySelect[1].Set(EmPaySelect.WX, false, OnPaySelect);
        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
    }

    /// <summary>
    /// Alipay is chosen at first.
    /// </summary>
    public UIPublicPanelOrderPay Set(EmItemType emItemType, string sName, int nPrice, Action<EmPaySelect> AcPayCallBack)
    {
        this.AcPayCallBack = AcPayCallBack;
        m_txName.text = sName;
        m_txPrice.text = nPrice + "元";
        m_imgIcon.gameObject.SetActive(emItemType != EmItemType.Other);
        Util.MatchingSpriteFromDty(m_imgIcon, ((int)emItemType).ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_aryPaySelect[0].SetSelect(true);
        return this;
    }

    private void OnPaySelect(EmPaySelect emPaySelect)
    {
        m_emPaySelect = emPaySelect;
        foreach (UIPublicItemPaySelect item in m_aryPaySelect)
        {
            if (item.PaySelect != emPaySelect)
            {
                item.SetSelect(false);
            }
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnPay)
        {
            AcPayCallBack(m_emPaySelect);
            return;
        }
        Hide(true);
        AcPayCallBack(EmPaySelect.GiveUp);
    }

    /// <summary>
    /// The order of a chosen payment, as the shop places it: the keep-out overlay blocks, the web
    /// server makes the order, and the Alipay or WeChat SDK pays it and answers AcPayResult.
    /// GiveUp does nothing.
    /// </summary>
    public void RequestOrder(EmPaySelect emPaySelect, int nPrice, int nSubPayType, Action<SDKCBResult> AcPayResult)
    {
        if (emPaySelect == EmPaySelect.GiveUp)
            return;
        UIPublicPanelKeepOut.instance.Show();
        WebInterface.EmPayType emPayType = emPaySelect == EmPaySelect.WX ? WebInterface.EmPayType.WX : WebInterface.EmPayType.ALI;
        WebInterface.instance.RequestPay((int)GlobalUnits.s_gUserData.dwUserID, (int)emPayType, nPrice, 688, nSubPayType, "PAY_SIGN_KEY_PLACEHOLDER", (RequestPayResult orderInfo) =>
        {
            if (emPayType == WebInterface.EmPayType.WX)
            {
                SDKFunction.instance.AcWXPayResult = AcPayResult;
                WebInterface.instance.RequestWXOrder(orderInfo.OrderNum, nPrice, PayFail);
            }
            else
            {
                SDKFunction.instance.AcAliPayResult = AcPayResult;
                WebInterface.instance.RequestALiOrder(orderInfo.OrderNum, nPrice, PayFail);
            }
        }, PayFail);
    }

    private void PayFail(string sFail)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        UIPublicPanelTip.instance.Show(sFail, null, false);
    }

    /// <summary>
    /// Set(..).Show() for a hall pack paid through RequestOrder. On the SDK's "success" the chooser
    /// closes, the payment is noted (DataStorage pay list, VIP data, balance) and AcPaySuc runs;
    /// "fail" and "nosure" show the SDK message.
    /// </summary>
    public void Pay(EmItemType emItemType, string sName, int nPrice, int nSubPayType, Action AcPaySuc)
    {
        Set(emItemType, sName, nPrice, (EmPaySelect emPaySelect) =>
        {
            RequestOrder(emPaySelect, nPrice, nSubPayType, (SDKCBResult sdkCBResult) =>
            {
                UIPublicPanelKeepOut.instance.Hide(true);
                if (sdkCBResult.result == "success")
                {
                    Hide(true);
                    DataStorage.AddAnPayItem(nPrice, nSubPayType);
                    DataStorage.RefreshVipData(null);
                    MsgHallDeal.instance.SendUpdateGold();
                    AcPaySuc();
                }
                else if (sdkCBResult.result == "fail" || sdkCBResult.result == "nosure")
                {
                    PayFail(sdkCBResult.msg);
                }
            });
        }).Show();
    }
}
