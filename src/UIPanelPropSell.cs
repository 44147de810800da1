/*
 * A confirmation popup for selling one batch of an owned prop back to the system. Show stores the
 * item data and caches the owned count. It also fills the name, batch label, price and VIP
 * condition. The Sell button goes through CustomEventTrigger to the GameObject overload of
 * OnClick. That overload checks that the owned count covers the batch, records a statistic, builds
 * a CMD_GP_UserPropSaleSys command and sends it through MsgHallDeal. Exit and the background
 * button hide the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPropSell : UIPanelBase {
    public static UIPanelPropSell instance;
    Transform m_trSelfPanel;
    Button m_btnExit;
    Button m_btnBlack;
    Button m_btnSell;
    Image m_imgIcon;
    Text m_txName;
    Text m_txCount;
    Text m_txPrice;
    Text m_txCondition;
    string m_sPropName = string.Empty;
    GlobalDef.tagPropItem m_PropItem;
    GlobalDef.tagUserPropItem m_UserPropItem;
    /// <summary>
    /// The owned count copied from UserPropItem when Show runs. The sell check compares against
    /// this value.
    /// </summary>
    uint m_uUserPropCount;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelPackage").FindChild("PanelPropSell");
        Transform trTmp = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trTmp, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);
        Hide(false);
        m_btnExit = trTmp.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trTmp.FindChild("ButtonBlack").GetComponent<Button>();
        m_btnSell = trTmp.FindChild("ButtonSell").GetComponent<Button>();

        m_imgIcon = trTmp.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = trTmp.FindChild("TextName2").GetComponent<Text>();
        m_txCount = trTmp.FindChild("TextCount2").GetComponent<Text>();
        m_txCondition = trTmp.FindChild("TextCondition2").GetComponent<Text>();
        m_txPrice = trTmp.FindChild("TextPrice2").GetComponent<Text>();

        m_btnExit.onClick.AddListener(() =>
        {
            OnClick(m_btnExit);
        });
        m_btnBlack.onClick.AddListener(() =>
        {
            OnClick(m_btnBlack);
        });
        // Sell is hooked through CustomEventTrigger with a 0.5f argument, so its clicks reach
        // OnClick(GameObject).
        CustomEventTrigger.Get(m_btnSell.gameObject, 0.5f).onClick += OnClick;
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(false);
        }
    }

    void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn == m_btnSell.gameObject)
        {
            Debug.Log("出售道具;");
            // For example, owning 2 of a prop sold in batches of 5 is rejected. A shortfall shows
            // a tip and closes the panel using Hide's default argument.
            if (m_uUserPropCount < m_PropItem.nBuySysCountMin)
            {
                UIPublicSmallTip.instance.AddMsg("道具数量不足，无法出售！");
                Hide();
                return;
            }
            //埋点：道具出售按钮
            DataeyeStatistic.Record("大厅-背包-出售-" + m_sPropName);
            CMD_Plaza.CMD_GP_UserPropSaleSys cmd = new CMD_Plaza.CMD_GP_UserPropSaleSys();
            cmd.dwUserID = GlobalUnits.s_gUserData.dwUserID;
            cmd.dwPropID = m_PropItem.dwPropID;
            // The sale quantity reuses nBuySysCountMin, the same batch size the buy panel uses.
            // The status is copied from the player's own item entry.
            cmd.dwPropCount = (uint)m_PropItem.nBuySysCountMin;
            cmd.dwPropStatus = m_UserPropItem.dwPropStatus;
            MsgHallDeal.instance.SendUserPropSaleSys(cmd);
        }
    }

    public void Show(GlobalDef.tagPropItem PropItem, GlobalDef.tagUserPropItem UserPropItem)
    {
        Show();
        m_PropItem = PropItem;
        m_UserPropItem = UserPropItem;

        Util.MatchingSpriteFromDty(m_imgIcon, PropItem.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_uUserPropCount = UserPropItem.dwPropCount;

        m_sPropName = DataConvert.ByteToString(PropItem.szName);
        m_txName.text = m_sPropName;

        m_txCount.text = PropItem.nBuySysCountMin + DataConvert.ByteToString(PropItem.szUnitName);

        // The total is the sale price per unit times the batch size. Below 1,000,000 it is shown
        // in plain coins, for example 999999 as "999999鱼币". At or above that it is shown in 万 with
        // truncation, so 2345678 becomes "234万鱼币".
        int nFishPrice = PropItem.nSaleSysMoney * PropItem.nBuySysCountMin;
        if (nFishPrice < 1000000)
        {
            m_txPrice.text = "XXX鱼币".Replace("XXX", nFishPrice.ToString());
        }
        else
        {
            m_txPrice.text = "XXX万鱼币".Replace("XXX", (nFishPrice / 10000).ToString());
        }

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
