/*
 * A detail popup for one prop that shows its icon, name, description and unit price, with Give,
 * Sell and Buy buttons. Show stores the item data, records a click statistic per item, and shows
 * or hides each action button from the item's capability flags. OnClick passes the stored items to
 * UIPanelPropGive, UIPanelPropSell or UIPanelPropBuy, then hides this panel without animation.
 * Those three panels must already have run Awake so that their static instance fields are set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelPropInfo : UIPanelBase {
    public static UIPanelPropInfo instance;
    Transform m_trSelfPanel;
    Button m_btnExit;
    Button m_btnBlack;
    Button m_btnGive;
    Button m_btnSell;
    Button m_btnBuy;
    Image m_imgIcon;
    Text m_txPropName;
    Text m_txPrice;
    Text m_txExplain;
    string m_sName = string.Empty;
    string m_sUnitName = string.Empty;
    GlobalDef.tagPropItem m_PropItem;
    GlobalDef.tagUserPropItem m_UserPropItem;
    bool m_bUserHas;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelPackage").FindChild("PanelPropInfo");
        Transform trTmp = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trTmp, UIPanelBase.EmShowType.Shadow, DG.Tweening.Ease.Linear);
        Hide(false);
        m_btnExit = trTmp.FindChild("ButtonExit").GetComponent<Button>();
        m_btnBlack = trTmp.FindChild("ButtonBlack").GetComponent<Button>();
        Transform trBtns = trTmp.FindChild("PanelBtns");
        m_btnGive = trBtns.FindChild("ButtonGive").GetComponent<Button>();
        m_btnSell = trBtns.FindChild("ButtonSell").GetComponent<Button>();
        m_btnBuy = trBtns.FindChild("ButtonBuy").GetComponent<Button>();

        m_imgIcon = trTmp.FindChild("ImageIcon").GetComponent<Image>();
        m_txPropName = trTmp.FindChild("TextPropName").GetComponent<Text>();
        m_txPrice = trTmp.FindChild("TextPrice").GetComponent<Text>();
        m_txExplain = trTmp.FindChild("TextExplain").GetComponent<Text>();

        m_btnExit.onClick.AddListener(() =>
        {
            OnClick(m_btnExit);
        });
        m_btnBlack.onClick.AddListener(() =>
        {
            OnClick(m_btnBlack);
        });
        m_btnGive.onClick.AddListener(() =>
        {
            OnClick(m_btnGive);
        });
        m_btnSell.onClick.AddListener(() =>
        {
            OnClick(m_btnSell);
        });
        m_btnBuy.onClick.AddListener(() =>
        {
            OnClick(m_btnBuy);
        });
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide(false);
        }
        else if (btn == m_btnGive)
        {
            UIPanelPropGive.instance.Show(m_PropItem, m_UserPropItem);
            Hide(false);
        }
        else if (btn == m_btnSell)
        {
            UIPanelPropSell.instance.Show(m_PropItem, m_UserPropItem);
            Hide(false);
        }
        else if (btn == m_btnBuy)
        {
            // Diamond purchase takes priority. When both flags are set, the Buy panel opens in
            // diamond mode. This panel closes even if neither flag is set, but Show has already
            // hidden the Buy button in that case.
            if (m_PropItem.cbCanBuySys > 0)
            {
                UIPanelPropBuy.instance.Show(false, m_PropItem);
            }
            else if (m_PropItem.cbCanBuySysByGold > 0)
            {
                UIPanelPropBuy.instance.Show(true, m_PropItem);
            }
            Hide(false);
        }
    }

    public void Show(GlobalDef.tagPropItem PropItem, GlobalDef.tagUserPropItem UserPropItem, bool bUserHas)
    {
        Show();
        m_PropItem = PropItem;
        m_UserPropItem = UserPropItem;
        m_bUserHas = bUserHas;
        Util.MatchingSpriteFromDty(m_imgIcon, m_PropItem.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_sName = DataConvert.ByteToString(m_PropItem.szName);
        //埋点：统计每个道具点击次数
        DataeyeStatistic.Record("大厅-背包-道具-" + m_sName);
        m_sUnitName = DataConvert.ByteToString(m_PropItem.szUnitName);

        m_txPropName.text = m_sName;
        string sExplain = DataConvert.ByteToString(m_PropItem.szDescribe);
        sExplain = Util.ReplaceHuChang(sExplain);
        m_txExplain.text = sExplain;
        // A flag above 0 makes the matching button visible. The Show methods of the Give and Sell
        // panels depend on these same items.
        m_btnSell.gameObject.SetActive(PropItem.cbCanSaleSys > 0);
        m_btnGive.gameObject.SetActive(PropItem.cbCanLargess > 0);
        bool bTmp = false;
        if (PropItem.cbCanBuySys > 0)
        {
            bTmp = true;
            // The diamond price is for a single unit, not the purchase batch. The gold branch
            // shows the unit price in units of 万 with truncation, so 150000 becomes "15万鱼币".
            m_txPrice.text = "单价：XXX云钻".Replace("XXX", m_PropItem.nBuySysDiamond.ToString());
        }
        else if (PropItem.cbCanBuySysByGold > 0)
        {
            bTmp = true;
            m_txPrice.text = "单价：XXX万鱼币".Replace("XXX", (m_PropItem.nBuySysByGold / 10000).ToString());
        }
        //屏蔽掉红包显示和兑换
        if(Constant.s_bCancelRedPacket)
        {
            // For prop IDs 12 and 11 the early return skips the final SetActive(bTmp) calls. The
            // price and Buy button stay hidden even when a buy flag is set.
            if (PropItem.dwPropID == 12u || PropItem.dwPropID == 11u)
            {
                m_txPrice.gameObject.SetActive(false);
                m_btnBuy.gameObject.SetActive(false);
                return;
            }
        }
        // bTmp is true only when a buy flag is set. Without one, both controls are hidden, and any
        // earlier price text remains in the hidden label.
        m_txPrice.gameObject.SetActive(bTmp);

        m_btnBuy.gameObject.SetActive(bTmp);
    }
}
