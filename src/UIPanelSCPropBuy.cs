/*
 * A shop dialog for buying one prop. Show fills in the icon, name, count, price and VIP condition
 * from a prop record, and it stores the record and the currency that will be charged. The buy
 * button checks the user's balance against the unit price times the minimum count. If the balance
 * is enough, it shows a blocking overlay and sends a purchase request through the hall message
 * handler. The exit and backdrop buttons hide the panel. Awake must run before Show, because it
 * finds the child widgets and wires up the clicks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelSCPropBuy : UIPanelBase
{
    /// <summary>
    /// Only the first panel to wake becomes the shared instance; later ones leave it unchanged.
    /// </summary>
    public static UIPanelSCPropBuy instance;
    Transform m_trSelfPanel;
    Button m_btnExit;
    Button m_btnBlack;
    Button m_btnBuy;
    Image m_imgIcon;
    Text m_txName;
    Text m_txCount;
    Text m_txPrice;
    Text m_txCondition;

    GlobalDef.tagPropItem m_PropItem;
    bool m_bGold;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        //灵活配置界面
        m_trSelfPanel = transform.FindChild("PanelShangCheng").FindChild("PanelShangChengPropBuy");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, UIPanelBase.EmShowType.Shadow, Ease.Linear);
        // The panel starts hidden and stays so until Show is called.
        base.Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnBuy = trContent.FindChild("ButtonBuy").GetComponent<Button>();
        m_imgIcon = trContent.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = trContent.FindChild("TextName2").GetComponent<Text>();
        m_txCount = trContent.FindChild("TextCount2").GetComponent<Text>();
        m_txCondition = trContent.FindChild("TextCondition2").GetComponent<Text>();
        m_txPrice = trContent.FindChild("TextPrice2").GetComponent<Text>();

        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        m_btnBuy.onClick.AddListener(() => { OnClick(m_btnBuy); });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit || btn == m_btnBlack)
        {
            base.Hide(false);
        }
        else if (btn == m_btnBuy)
        {
            if (m_bGold)
            {
                // The charge is the gold unit price times the minimum count, so 5000 gold times 10
                // units needs 50000 gold. A lower balance only shows a tip and sends nothing.
                if (GlobalUnits.s_gUserData.lGameGold < m_PropItem.nBuySysByGold * m_PropItem.nBuySysCountMin)
                {
                    UIPublicSmallTip.instance.AddMsg("鱼币不足！");
                }
                else
                {
                    // The overlay goes up before the request is sent, so the user can't click
                    // again while the purchase is pending.
                    UIPublicPanelKeepOut.instance.Show();
                    MsgHallDeal.instance.SendUserPropBuySysByGold(m_PropItem.dwPropID, (uint)m_PropItem.nBuySysCountMin, m_PropItem.nBuySysByGold * m_PropItem.nBuySysCountMin);
                }
            }
            else
            {
                if (GlobalUnits.s_gUserData.lDiamond < m_PropItem.nBuySysDiamond * m_PropItem.nBuySysCountMin)
                {
                    UIPublicSmallTip.instance.AddMsg("云钻不足！");
                }
                else
                {
                    UIPublicPanelKeepOut.instance.Show();
                    MsgHallDeal.instance.SendUserPropBuySys(m_PropItem.dwPropID, (uint)m_PropItem.nBuySysCountMin, m_PropItem.nBuySysDiamond * m_PropItem.nBuySysCountMin);
                }
            }
        }
    }

    public void Show(bool bGold, GlobalDef.tagPropItem PropItem)
    {
        base.Show();

        // m_bGold is true only when gold was requested and the item allows buying with gold;
        // otherwise diamonds are charged.
        m_bGold = bGold && PropItem.cbCanBuySysByGold > 0;
        m_PropItem = PropItem;

        Util.MatchingSpriteFromDty(m_imgIcon, PropItem.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_txName.text = DataConvert.ByteToString(PropItem.szName, true);
        // The count and the unit name are joined with no separator.
        m_txCount.text = PropItem.nBuySysCountMin + DataConvert.ByteToString(PropItem.szUnitName, true);
        // The price falls back to diamonds whenever gold is requested but the item cannot be
        // bought with gold, and OnClick charges the same currency through m_bGold.
        if (bGold && PropItem.cbCanBuySysByGold > 0)
        {
            // The gold total is shown in units of ten thousand. With integer fields, a total of
            // 50000 shows as 5 and 25000 shows as 2, because the division truncates.
            m_txPrice.text = "XXX万鱼币".Replace("XXX", (PropItem.nBuySysByGold * PropItem.nBuySysCountMin / 10000).ToString());
        }
        else
        {
            m_txPrice.text = "XXX云钻".Replace("XXX", (PropItem.nBuySysDiamond * PropItem.nBuySysCountMin).ToString());
        }
        // A nonzero VIP flag shows the required VIP level; otherwise the text says there is no
        // restriction.
        if (PropItem.cbVIPUse > 0)
        {
            m_txCondition.text = "VIP XXX".Replace("XXX", PropItem.nVIPLevel.ToString());
        }
        else
        {
            m_txCondition.text = "无限制";
        }
    }
}
