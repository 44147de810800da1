/*
 * Renders one purchase tier with an icon, an amount, a price and a bonus, and hands the tier's
 * item ID and total quantity to the callback when the buy button is clicked. Set fills the texts
 * from the PayItemGold data, then UpdataActivity decides whether the bonus panel shows and settles
 * the total. The value sent on click is whatever UpdataActivity last left in m_nToatlCount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemBuyDiamond : MonoBehaviour 
{
    private int m_iItemID=-1;
    private PayItemGold m_payItemGold;

    private Image m_imgIcon;
    private Text m_txName;
    private GameObject m_goHuoDong;

    private GameObject m_goPanelGiving;
    private Text m_txGivingCount;

    private Button m_btnBuy;
    private Text m_txCost;

    /// <summary>
    /// Amount passed to the click callback: getjb, plus senddiamond when that is positive.
    /// </summary>
    private int m_nToatlCount;
    private int m_nPrice;

    private bool m_bInited = false;

    private Action<int, int> AcClickCallBack;

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_goHuoDong = transform.FindChild("ImageHuoDong").gameObject;
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txName = transform.FindChild("TextName").GetComponent<Text>();
        m_goPanelGiving = transform.FindChild("PanelGiving").gameObject;
        m_txGivingCount = m_goPanelGiving.transform.FindChild("TextCount").GetComponent<Text>();
        m_btnBuy = transform.FindChild("ButtonBuy").GetComponent<Button>();
        m_txCost = m_btnBuy.transform.FindChild("TextCost").GetComponent<Text>();

        m_btnBuy.onClick.AddListener(delegate () { OnClick(m_btnBuy); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn==m_btnBuy)
        {
            if (AcClickCallBack!=null)
            {
                AcClickCallBack(m_iItemID, m_nToatlCount);
            }
        }
    }

    public void Set(int iItemID, PayItemGold payItemGold, Action<int, int> AcClickCallBack)
    {
        CheckInit();
        m_iItemID = iItemID;
        m_payItemGold = payItemGold;
        Util.MatchingSpriteFromDty(m_imgIcon, iItemID.ToString(), AssetsLoadCtr.s_dtySCDiamondIconSp);
        m_txName.text = "XXX 云钻".Replace("XXX", payItemGold.getjb.ToString());

        // 赠送与价格
        try
        {
            m_nToatlCount = payItemGold.getjb;
            double dPrice = payItemGold.amount;
            string sPrice = payItemGold.amount.ToString();
            // Whole prices drop the decimal part. Amount 6.0 gives m_nPrice 6, which equals it, so
            // the text is "6". Amount 6.5 gives 6, which differs, so its own text "6.5" is kept.
            m_nPrice = (int)dPrice;
            if (dPrice == m_nPrice)
            {
                sPrice = m_nPrice.ToString();
            }
            m_txCost.text = "XXX 元".Replace("XXX", sPrice);

            m_txGivingCount.text = "赠送  <color=#FFF600FF><size=25>XXX</size></color>  云钻".Replace("XXX", payItemGold.senddiamond.ToString());
        }
        catch (Exception e)
        {
        }
        // Runs after the try block, so the total it computes replaces the one set there.
        UpdataActivity();
        
        this.AcClickCallBack = AcClickCallBack;
    }

    /// <summary>
    /// Reads m_payItemGold and the objects found in CheckInit, so Set must have run first. The
    /// HuoDong image is always hidden here. With getjb 100 and senddiamond 10, the giving panel
    /// shows and the total becomes 110.
    /// </summary>
    public void UpdataActivity()
    {
        m_goHuoDong.SetActive(false);
        if (m_payItemGold.senddiamond > 0)
        {
            m_goPanelGiving.SetActive(true);
            m_nToatlCount = m_payItemGold.getjb + m_payItemGold.senddiamond;
        }
        else
        {
            m_goPanelGiving.SetActive(false);
        }
    }
}
