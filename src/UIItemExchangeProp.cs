/*
 * Displays one exchangeable prop priced in either gold or diamonds. The row button shows the
 * prop's name-and-description text through the explain callback. The buy button reports the prop
 * ID and the currency flag to the purchase callback. Set picks the currency from its bool, toggles
 * the matching price icon, computes the cost and builds the explanation string.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemExchangeProp : MonoBehaviour
{
    private int m_iItemID=-1;
    private GlobalDef.tagPropItem m_PropItem;
    private string m_sExplain=string.Empty;
    /// <summary>
    /// True when the price is in gold; it picks both the icon and the cost formula in Set and is
    /// passed back on buy.
    /// </summary>
    private bool m_bByGold;

    private bool m_bInited = false;

    private Button m_btnItem;
    private Image m_imgIcon;
    private Text m_txName;
    private Text m_txCost;

    private GameObject m_goPanelGiving;
    private Text m_txGivingCount;

    private Button m_btnBuy;
    private GameObject m_goImgGold;
    private GameObject m_goImgDiamond;

    private Action<int, bool> AcClickCallBack;
    private Action<string> AcShowExplainCallBack;

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_goPanelGiving = transform.FindChild("PanelGiving").gameObject;
        // The giving panel is hidden once here, and nothing in this class shows it again.
        m_goPanelGiving.SetActive(false);
        Transform trBtnBuy = transform.FindChild("ButtonBuy");
        m_btnBuy = trBtnBuy.GetComponent<Button>();
        m_txCost = trBtnBuy.FindChild("TextCost").GetComponent<Text>();
        m_goImgGold = trBtnBuy.FindChild("ImageGold").gameObject;
        m_goImgDiamond = trBtnBuy.FindChild("ImageDiamond").gameObject;
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

        m_btnItem.onClick.AddListener(delegate () { OnClick(m_btnItem); });
        m_btnBuy.onClick.AddListener(delegate () { OnClick(m_btnBuy); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            // m_sExplain starts empty, so clicks before Set are ignored.
            if (AcShowExplainCallBack!=null && m_sExplain.Length>0)
            {
                AcShowExplainCallBack(m_sExplain);
            }
        }
        else if (btn == m_btnBuy)
        {
            if (AcClickCallBack!=null)
            {
                // The prop's own ID is reported, not the iItemID given to Set.
                AcClickCallBack((int)m_PropItem.dwPropID, m_bByGold);
            }
        }
    }

    public void Set(int  iItemID, bool bGold, GlobalDef.tagPropItem PropItem, Action<string> AcShowExplainCallBack, Action<int, bool> AcClickCallBack)
    {
        CheckInit();
        m_bByGold = bGold;
        m_iItemID = iItemID;
        m_PropItem = PropItem;
        Util.MatchingSpriteFromDty(m_imgIcon, PropItem.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_txName.text = DataConvert.ByteToString(PropItem.szName, true);
        // 价格单位
        m_goImgGold.SetActive(bGold);
        m_goImgDiamond.SetActive(!bGold);
        if (bGold)
        {
            // Gold cost is the minimum count times the unit gold price, shown in units of 10000: a
            // count of 5 at 30000 gives "15万".
            m_txCost.text = (PropItem.nBuySysCountMin*PropItem.nBuySysByGold/10000) +"万";
        }
        else
        {
            // Diamond cost is shown in full: a count of 5 at 20 diamonds gives "100".
            m_txCost.text = (PropItem.nBuySysCountMin * PropItem.nBuySysDiamond).ToString();
        }
        // 道具名称:显示规则
        m_sExplain = DataConvert.ByteToString(PropItem.szName, true) + "：" + DataConvert.ByteToString(PropItem.szDescribe, true);
        m_sExplain = Util.ReplaceHuChang(m_sExplain);

        this.AcShowExplainCallBack = AcShowExplainCallBack;
        this.AcClickCallBack = AcClickCallBack;
    }

}
