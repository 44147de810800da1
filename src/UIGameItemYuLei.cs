/*
 * Drives one button in the game's item bar in one of two modes. In torpedo mode, set by
 * SetTypeYuLei, it shows the owned count of a prop or, at zero, its shop diamond price, and a
 * click reports PropID after a diamond check and a 0.5 s click cooldown. In rate mode, set by
 * SetTypeRate, it shows the current entry of a rate array; each click steps to the next entry,
 * wrapping to the first, and reports that rate. UpdateCount only acts in torpedo mode.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

/// <summary>
/// 游戏界面中鱼雷类的item
/// </summary>
public class UIGameItemYuLei : MonoBehaviour
{
    private const string TAG = "UIGameItemYuLei-> ";

    // 点击按钮
    private Button m_btnItem;

    // 道具图片
    private Image m_imgIcon;

    // 捕获所需要的钻石显示文本
    private Text m_txDiamondCount;

    // 道具数量显示文本
    private Text m_txCount;

    // 捕获所需钻石显示面板
    private GameObject m_goDiamondCost;

    // 道具的总数量
    private int m_nCount;

    // 能否在商场购买此类型的道具
    private bool m_bCanBuy;

    // 在商场购买此类型的道具的价格
    private int m_nPriceDiamond;

    // 按钮点击时的操作类型
    enum EnBtnType
    {
        YuLei,  // 是鱼雷道具
        Rate,   // 个数显示 - 设置炮台的倍率大小的事件
    }
    private EnBtnType m_enBtnType;

    private bool m_bInited;

    #region 提供给外部的接口
    // 道具ID
    public int PropID { get; set; }

    // 鱼雷按钮点击后的回调
    Action<int> AcYuLeiCallBack;

    // 倍率按钮点击后的回调
    Action<int, bool> AcRateCallBack;


    // 当前选择的倍率ID
    private int m_nCurRateID;

    // 可以选择的倍率
    private int[] m_nRate = new int[0];

    // 防止快速点击鱼雷购买功能带来bug，此数值代表两次允许点击的时间间隔
    private float m_fClickCD = 0.5f;
    // 通过此数据来判断是否可以继续点击按钮
    private float m_fLastClickTime = -1;
    #endregion

    #region 提供给外部调用的接口
    private void CkeckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();

        m_goDiamondCost = transform.FindChild("PanelDiamond").gameObject;
        m_txDiamondCount = m_goDiamondCost.transform.FindChild("TextCount").GetComponent<Text>();

        m_txCount = transform.FindChild("TextCount").GetComponent<Text>();

        m_btnItem.onClick.AddListener(() => { OnClick(m_btnItem); });
    }

    #region UI事件
    /// <summary>
    /// 界面控件点击事件的响应
    /// </summary>
    /// <param name="btn">被单击的按钮控件</param>
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnItem)
        {
            if (m_enBtnType == EnBtnType.YuLei)
            {
                // The prompt appears only when none are owned, the local player is in s_dtyPlayers
                // and their diamonds are below the price; it returns before the cooldown check, so
                // the prompt is not throttled.
                if (m_nCount == 0 && GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID) && GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].m_lDiamond < m_nPriceDiamond)
                {
                    UIPublicPanelTipMore.instance.ShowWithBts("您的云钻不足，是否立即获得？", UIPublicPanelTipMore.EnBtnType.HuoDe, UIPublicPanelTipMore.EnBtnType.BuL,
                    (bFlag) =>
                    {
                        if (bFlag)
                        {
                            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond);
                        }
                    }, true);
                    return;
                }
                if (Time.time - m_fLastClickTime < m_fClickCD)
                {
                    return;
                }
                // The cooldown is stamped only on clicks that pass: clicks at 10.0 and 10.3 s send
                // one callback, and a third at 10.6 s sends another.
                m_fLastClickTime = Time.time;

                if (AcYuLeiCallBack != null)
                {
                    AcYuLeiCallBack(PropID);
                }
            }
            else if (m_enBtnType == EnBtnType.Rate)
            {
                SetRate(m_nCurRateID + 1,true);
            }
        }
    }

    /// <summary>
    /// 设置倍率
    /// </summary>
    /// <param name="nCurRateID">当前选择的倍率的ID</param>
    private void SetRate(int nCurRateID, bool bHideTip)
    {
        // Example: with rates {1, 5, 10} and current index 2, a click asks for 3, which wraps to 0
        // and shows rate 1.
        if (nCurRateID >= m_nRate.Length)
        {
            nCurRateID = 0;
        }
        m_nCurRateID = nCurRateID;

        // With an empty array the index stays 0 but fails this check, so there is no sprite change
        // and no callback.
        if (m_nCurRateID >= 0 &&
            m_nCurRateID < m_nRate.Length)
        {
            // 更换倍率图片
            string strSiglename = m_nRate[m_nCurRateID].ToString();
            Util.MatchingSpriteFromDty(m_imgIcon, strSiglename, AssetsLoadCtr.s_dtyMuchThrowRateSp);

            if (AcRateCallBack != null)
            {
                // bHideTip is true for clicks and false for the first call from SetTypeRate.
                AcRateCallBack(m_nRate[m_nCurRateID], bHideTip);
            }
        }
    }
    #endregion

    /// <summary>
    /// 设置为倍率类型的物品
    /// </summary>
    /// <param name="AcRateCallBack">倍率回调</param>
    public void SetTypeRate(int[] nRate, Action<int, bool> AcRateCallBack)
    {
        // The mode is set before CkeckInit; it steers later clicks and UpdateCount.
        m_enBtnType = EnBtnType.Rate;
        CkeckInit();

        m_nRate = nRate;

        this.AcRateCallBack = AcRateCallBack;

        // PropID -1 marks the rate button; its diamond panel and count text are hidden.
        PropID = -1;
        m_nCurRateID = 0;
        SetRate(m_nCurRateID, false);

        m_goDiamondCost.SetActive(false);
        m_txCount.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置为鱼雷类型的物品
    /// </summary>
    /// <param name="nYuLeiID">鱼雷ID</param>
    /// <param name="nPropID">道具ID</param>
    public void SetTypeYuLei(int nYuLeiID, int nPropID, Action<int> AcYuLeiCallBack)
    {
        m_enBtnType = EnBtnType.YuLei;
        CkeckInit();

        // 保存回调
        this.AcYuLeiCallBack = AcYuLeiCallBack;

        // 保存数据对象
        PropID = nPropID;

        // An unknown prop logs an error and returns before price, count and icon are set, leaving
        // whatever an earlier setup stored.
        if (!DataStorage.PropItemDty.ContainsKey(nPropID))
        {
            Debug.LogError("UIGameItemYuLei-> 未知的鱼雷ID：" + nPropID);
            return;
        }
        // The price stays 0 for props not sold in the shop, so the diamond check in OnClick
        // compares against 0.
        m_bCanBuy = DataStorage.PropItemDty[nPropID].cbCanBuySys > 0;
        m_nPriceDiamond = 0;
        if (m_bCanBuy)
        {
            m_nPriceDiamond = DataStorage.PropItemDty[nPropID].nBuySysDiamond;
        }

        m_nCount = 0;
        if (DataStorage.UserPropItemDty.ContainsKey(nPropID))
        {
            m_nCount = (int)DataStorage.UserPropItemDty[nPropID].dwPropCount;
        }

        // 更换图标
        Util.MatchingSpriteFromDty(m_imgIcon, nPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);

        // 更换当前数量 - 强制更换
        UpdateCount(m_nCount, true);
    }

    /// <summary>
    /// 更新数量
    /// </summary>
    /// <param name="nCount">增加的道具数目</param>
    /// <param name="bReset">为true是表示直接覆盖，为false时表示累加</param>
    public void UpdateCount(int nCount, bool bReset)
    {
        if (m_enBtnType != EnBtnType.YuLei)
        {
            return;
        }

        // Example: count 3 with UpdateCount(-5, false) gives -2, clamped to 0; UpdateCount(7,
        // true) sets 7.
        m_nCount = bReset ? nCount : m_nCount + nCount;

        // 当数目为负数时，置0
        if (m_nCount < 0)
        {
            m_nCount = 0;
        }
        // 当为0时要显示购买价格对应的钻石数量
        if (m_nCount==0)
        {
            // 当为0时要显示购买价格对应的钻石数量
            if (m_bCanBuy)
            {
                m_goDiamondCost.SetActive(true);
                m_txCount.gameObject.SetActive(false);
                m_txDiamondCount.text = m_nPriceDiamond.ToString();
            }
            else // 不能在商城购买时则显示零
            {
                m_goDiamondCost.SetActive(false);
                m_txCount.gameObject.SetActive(true);
                m_txCount.text = m_nCount.ToString();
            }
        }
        else
        {
            m_goDiamondCost.SetActive(false);
            m_txCount.gameObject.SetActive(true);
            m_txCount.text = m_nCount.ToString();
        }
    }
    #endregion
}
