/*
 * Controls the summon-horn button panel. Awake binds the nested widgets, hides the panel and
 * registers the click handler. Start then shows it, since CheckShow returns true, and SetPanel
 * reads prop 14 from DataStorage to learn whether it can be bought with diamonds, its price and
 * the user's count. UpdateCount keeps that count and switches between showing the count text and
 * the diamond price. A click passes a VIP check, then a room-attribute check, then a confirmation
 * dialog before GameLogic is asked to use the horn.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelZhaohuan : MonoBehaviour
{
    public static UIGamePanelZhaohuan instance;

    private Transform m_trPanelZhaohuan;

    private Button m_btnZhaohuan;
    private GameObject m_goPropZhaohuanCount;
    private GameObject m_goPropZhaohuanCost;

    private Text m_txDiamondCost;

    private Text m_txZhaohuanCount;

    /// <summary>
    /// 是否可用钻石购买；
    /// </summary>
    private bool m_bCanBuy;
    /// <summary>
    /// 钻石购买价格；
    /// </summary>
    private int m_nPriceDiamond;
    /// <summary>
    /// 召唤号角数量；
    /// </summary>
    private int m_nPropZhaohuanCount;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        // The outer PanelZhaohuan is the one shown and hidden; the widgets live in a child of the
        // same name below it.
        m_trPanelZhaohuan = transform.FindChild("PanelZhaohuan");


        Transform panelZhaoHuan = m_trPanelZhaohuan.FindChild("PanelZhaohuan");
        m_btnZhaohuan = panelZhaoHuan.FindChild("ButtonZhaohuan").GetComponent<Button>();
        m_goPropZhaohuanCount = panelZhaoHuan.FindChild("TextCount").gameObject;
        m_txZhaohuanCount = m_goPropZhaohuanCount.GetComponent<Text>();
        m_goPropZhaohuanCost = panelZhaoHuan.FindChild("ImageDiamond").gameObject;
        m_txDiamondCost = m_goPropZhaohuanCost.transform.FindChild("TextDiamondCost").GetComponent<Text>();

        m_trPanelZhaohuan.gameObject.SetActive(false);

        CustomEventTrigger.Get(m_btnZhaohuan.gameObject, 1f).onClick += OnClick;
    }

    private void Start()
    {
        ShowPanel(CheckShow());
        SetPanel();
    }

    void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn == m_btnZhaohuan.gameObject)
        {
            DataeyeStatistic.Record("游戏-主界面-召唤");
            // The VIP gate applies only when prop 14 is configured; without that entry the click
            // goes straight to the room check.
            if (DataStorage.PropItemDty.ContainsKey(14))
            {
                var prop = DataStorage.PropItemDty[14];
                // A user whose VIP order is below the prop's cbVIPUse gets a prompt whose confirm
                // button opens the shop on the BuyGold page, and the horn is not used.
                if (DataStorage.FishParamResult.nVipOrder < prop.cbVIPUse)
                {
                    UIPublicPanelTipMore.instance.ShowWithBts("VIP" + prop.cbVIPUse + "以上才可使用号角，您的VIP等级不够，是否立即前往提升？",
                        UIPublicPanelTipMore.EnBtnType.QianWang, UIPublicPanelTipMore.EnBtnType.BuL, (bFlag) =>
                        {
                            if (bFlag)
                            {
                                UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
                            }
                        }, true);

                    return;
                }
            }
            // Bit 1024 of the room's dwAttributeEx must be set; otherwise a small tip is queued
            // and the click ends there.
            if ((RoomConnectCtr.instance.m_RoomServer.dwAttributeEx & 1024u) == 0u)
            {
                UIPublicSmallTip.instance.AddMsg("只有在海盗峡谷房间中才可以使用号角哦！", 0);
                return;
            }
            UIPublicPanelTip.instance.ShowWithBts("确认使用号角召唤海盗船？",
                bFlag =>
                {
                    if (bFlag)
                    {
                        GameLogic.instance.ClientUseHaoJiao();
                    }
                },
                true);

        }
    }
    public bool CheckShow()
    {
        return true;
    }
    public void ShowPanel(bool flag)
    {
        m_trPanelZhaohuan.gameObject.SetActive(flag);
    }

    public void SetPanel()
    {
        int propID = 14;
        if (!DataStorage.PropItemDty.ContainsKey(propID))
        {
            Debug.LogError("未知的召唤号角ID：" + propID);
            return;
        }

        // The price is reset to 0 and filled in only when the prop is marked buyable.
        m_bCanBuy = DataStorage.PropItemDty[propID].cbCanBuySys > 0;
        m_nPriceDiamond = 0;
        if (m_bCanBuy)
        {
            m_nPriceDiamond = DataStorage.PropItemDty[propID].nBuySysDiamond;
        }

        m_nPropZhaohuanCount = 0;
        if (DataStorage.UserPropItemDty.ContainsKey(propID))
        {
            m_nPropZhaohuanCount = (int)DataStorage.UserPropItemDty[propID].dwPropCount;
        }
        UpdateCount(m_nPropZhaohuanCount, true);
    }

    public void UpdateCount(int nCount, bool bReset = false)
    {
        // With bReset the value replaces the count; otherwise it is added as a delta. For example,
        // a count of 2 updated by -3 becomes -1 and is clamped to 0.
        m_nPropZhaohuanCount= bReset ? nCount : m_nPropZhaohuanCount + nCount;
        if (m_nPropZhaohuanCount < 0)
        {
            m_nPropZhaohuanCount = 0;
        }
        // At zero, a buyable horn shows its diamond price in place of the count, and a non-buyable
        // one shows 0.
        if (m_nPropZhaohuanCount == 0)
        {
            if (m_bCanBuy)
            {
                m_goPropZhaohuanCost.SetActive(true);
                m_goPropZhaohuanCount.SetActive(false);
                m_txDiamondCost.text = m_nPriceDiamond.ToString();
            }
            else
            {
                m_goPropZhaohuanCost.SetActive(false);
                m_goPropZhaohuanCount.SetActive(true);
                m_txZhaohuanCount.text = m_nPropZhaohuanCount.ToString();
            }
        }
        else
        {
            m_goPropZhaohuanCost.SetActive(false);
            m_goPropZhaohuanCount.SetActive(true);
            m_txZhaohuanCount.text = m_nPropZhaohuanCount.ToString();
        }

    }
}
