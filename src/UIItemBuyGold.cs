/*
 * Renders one coin purchase tier and reports its item ID and total coin count to the callback when
 * bought. Set fills the icon, name, price and bonus texts. Then UpdataActivity asks DataStorage
 * whether this price tier was already paid, and uses the answer to set both the visible bonus
 * marker and the total that the next click will send.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIItemBuyGold : MonoBehaviour
{
    private int m_iItemID = -1;
    private PayItemGold m_payItemGold;

    private Image m_imgIcon;
    private Text m_txName;
    private GameObject m_goHuoDong;

    private GameObject m_goPanelGiving;
    private Text m_txGivingCount;

    private Button m_btnBuy;
    private Text m_txCost;

    private int m_nToatlCount;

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
        if (btn == m_btnBuy)
        {
            if (AcClickCallBack != null)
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
        Util.MatchingSpriteFromDty(m_imgIcon, iItemID.ToString(), AssetsLoadCtr.s_dtySCGoldIconSp);
        // The name is shown in units of 10000 using integer division, so getjb 55000 shows "5万".
        // The bonus text below divides senddiamond the same way.
        m_txName.text = "XXX万".Replace("XXX", (payItemGold.getjb/ 10000 ).ToString());
        m_nToatlCount = payItemGold.getjb;
        // 赠送与价格
        try
        {
            double dPrice = payItemGold.amount;
            string sPrice = payItemGold.amount.ToString();
            // A whole-number price is printed without decimals, so amount 30.0 prints "30";
            // otherwise the amount's own text is used.
            if (dPrice==(int)dPrice)
            {
                sPrice = ((int)dPrice).ToString();
            }
            m_txCost.text = "XXX 元".Replace("XXX", sPrice);
            m_txGivingCount.text = "赠送  <color=#FFF600FF><size=25>XXX</size></color>  鱼币".Replace("XXX", (payItemGold.senddiamond/10000+"万"));
        }
        catch (Exception e)
        {
        }

        UpdataActivity();
        this.AcClickCallBack = AcClickCallBack;
    }

    public void UpdataActivity()
    {
        // The price is truncated to int to form the lookup key, so amount 6.5 is checked under 6.
        bool bBuyFirst = !DataStorage.GetPayed((int)m_payItemGold.amount, WebInterface.EmSubPayType.GOLD);
        // 此档还没买过，才有活动
        if (bBuyFirst)
        {
            m_nToatlCount = m_payItemGold.getjb + m_payItemGold.senddiamond;
            // When the bonus equals the base amount, the HuoDong image replaces the giving panel:
            // getjb 60000 and senddiamond 60000 give a total of 120000 with HuoDong shown. With
            // senddiamond 0, neither marker shows and the total is just getjb.
            if (m_payItemGold.getjb == m_payItemGold.senddiamond)
            {
                m_goHuoDong.SetActive(true);
                m_goPanelGiving.SetActive(false);
            }
            else
            {
                m_goHuoDong.SetActive(false);
                m_goPanelGiving.SetActive(m_payItemGold.senddiamond > 0);
            }
        }
        else
        {
            // Once the tier is paid, the bonus no longer counts toward the total and both markers
            // are hidden.
            m_nToatlCount = m_payItemGold.getjb;
            m_goPanelGiving.SetActive(false);
            m_goHuoDong.SetActive(false);
        }
    }
}
