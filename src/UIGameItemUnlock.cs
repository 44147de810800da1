/*
 * Shows one cannon in the unlock list. Set fills the cannon value, diamond cost and reward from
 * FishGameCfg, highlights the item next in order and shows either the locked or the unlocked
 * panel. The unlock button sends an unlock request only when the player has enough diamonds and
 * this item is exactly one past the current unlocked cannon type; otherwise it shows a tip or an
 * offer to buy diamonds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏UI中炮台解锁列表的小item
/// </summary>
public class UIGameItemUnlock : MonoBehaviour
{
    private GameObject m_goPanelLock;
    private GameObject m_PanelHasUnlock;
    private GameObject m_goLightBg;

    //游戏中的炮倍显示
    private Text m_txtCannonType;

    //所需钻石
    private Text m_extDiomandCost;
    //解锁获得
    private Text m_extAward;

    private int m_iItemId = -1;

    //解锁按钮
    private Button m_btnUnlockItem;


    //當前炮台類型
    private int icurcannontype;

    //是否创建属性
    private bool m_bInited = false;

    //进入时的检测属性是否初始化
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_goPanelLock= transform.FindChild("PanelLock").gameObject;
        m_PanelHasUnlock = transform.FindChild("PanelHasUnlock").gameObject;
        m_txtCannonType = transform.FindChild("TextCannonType").GetComponent<Text>();
        m_extDiomandCost = m_goPanelLock.transform.FindChild("Textdiamondcost").GetComponent<Text>();
        m_extAward = m_goPanelLock.transform.FindChild("TextAward").GetComponent<Text>();
        m_btnUnlockItem= m_goPanelLock.transform.FindChild("Buttonunlock").GetComponent<Button>();
        m_btnUnlockItem.onClick.AddListener(() => { OnClick(m_btnUnlockItem); });

        m_goLightBg= transform.FindChild("ImageLightbg").gameObject;
        m_goLightBg.SetActive(false);
    }

    #region UI事件
    /// <summary>
    /// 本界面上的按钮全部在这里写点击事件
    /// </summary>
    /// <param name="btn"> 点击的按钮</param>
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnUnlockItem)
        {
            // Checkdiamond decides affordability; the order check then compares with the local
            // player's m_nNowUnlockCannonType, so levels cannot be skipped: with type 3 unlocked
            // only item 4 proceeds.
            if (GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].Checkdiamond())
            {
                if (m_iItemId == GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].m_nNowUnlockCannonType + 1)
                {
                    GameLogic.instance.ClientUnlockCannon();
                }
                else
                {
                    UIPublicSmallTip.instance.AddMsg("请按照次序解锁炮台");
                }
            }
            else
            {
                // Declining does nothing; accepting hides the unlock info panel and opens the shop
                // on its diamond page.
                UIPublicPanelTipMore.instance.ShowWithBts("您的云钻不足，是否立即获得？", UIPublicPanelTipMore.EnBtnType.HuoDe, UIPublicPanelTipMore.EnBtnType.BuL,
                (bFlag) =>
                {
                    if (bFlag)
                    {
                        UIGamePanelUnlockInfo.instance.Hide();
                        UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond);
                    }
                }, true);
            }
        }
    }
    #endregion

    #region 提供给外部使用的接口

    public void Set(int iItemID,bool bhasUnLocked)
    {
        CheckInit();
        m_iItemId = iItemID;

        icurcannontype= iItemID;

        m_txtCannonType.text = FishGameCfg.GetLockInfo_GunValue(icurcannontype).ToString();

        // Cost and award are read with the item id minus one while the cannon value uses the id
        // itself, so item 1 reads cost and award entry 0.
        m_extDiomandCost.text = FishGameCfg.GetLockInfo_DiamondCost(icurcannontype - 1).ToString();

        m_extAward.text = FishGameCfg.GetLockInfo_Award(icurcannontype - 1).ToString();


        if (m_iItemId == GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].m_nNowUnlockCannonType + 1)
        {
            // The highlight is only switched on here, never off.
            m_goLightBg.SetActive(true);
        }

        m_goPanelLock.SetActive(!bhasUnLocked);
        m_PanelHasUnlock.SetActive(bhasUnLocked);
    }

    /// <summary>
    /// Only swaps the panels; the highlight and texts keep what Set gave them.
    /// </summary>
    public void UnLock()
    {
        m_goPanelLock.SetActive(false);
        m_PanelHasUnlock.SetActive(true);
    }

    #endregion
}
