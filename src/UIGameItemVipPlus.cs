/*
 * Shows one VIP+ multiplier entry. Set stores the VIP level and VIP+ value, picks the sprite by
 * the VIP+ value, keeps both callbacks and applies the lock state. Clicking an unlocked entry
 * reports its VIP level and marks it selected, while clicking a locked one runs the hide callback
 * and offers to open the shop's gold page. The selection mark can also be set from outside by VIP
 * level or by VIP+ value.
 */
using UnityEngine;
using System;

using UnityEngine.UI;
/// <summary>
/// 游戏界面VIP+item
/// </summary>
public class UIGameItemVipPlus : MonoBehaviour
{

    private Image m_imgVipPlus;     // vip+图片
    private Button m_btnItem;

    private GameObject m_goPaneLock;   // 锁定状态的面板
    private GameObject m_goSelectImage;

    // 是否创建过
    private bool m_bInited = false;

    private bool m_bUnocked;

    private uint m_uVipLevel;
    // 子界面点击时的回调
    Action<uint> AcClickCallBack;

    Action AcHideCallBack;
    #region 提供给外部使用的接口
    public uint VipPlus { get; set; }
    #endregion



    /// <summary>
    /// 进入界面时把类初始化
    /// </summary>
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_imgVipPlus = transform.FindChild("ImageVipPlus").GetComponent<Image>();

        m_goSelectImage=transform.FindChild("ImageXuanZhong").gameObject;
        m_goSelectImage.SetActive(false);

        m_goPaneLock = transform.FindChild("PanelLock").gameObject;

        m_btnItem = transform.FindChild("ButtonItem").GetComponent<Button>();
        m_btnItem.onClick.AddListener(() => { OnClick(m_btnItem); });
    }

    /// <summary>
    /// Selects by VIP level; the uint field is compared with an int argument, so a negative
    /// argument never matches.
    /// </summary>
    public void SetSelect(int nowvipplus)
    {
        if (m_uVipLevel == nowvipplus)
        {
            m_goSelectImage.SetActive(true);
        }
        else
        {
            m_goSelectImage.SetActive(false);
        }
    }

    /// <summary>
    /// Selects by VIP+ value instead of VIP level; a non-matching entry is unmarked.
    /// </summary>
    public void SetSeletVipPlus(uint uVipPlus)
    {
        if (VipPlus == uVipPlus)
        {
            m_goSelectImage.SetActive(true);
        }
        else
        {
            m_goSelectImage.SetActive(false);
        }
    }

    #region UI事件
    /// <summary>
    /// 界面按钮点击事情
    /// </summary>
    /// <param name="btn">被点击的按钮</param>
    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnItem)
        {
            // The mark is only set when a click callback exists, and this method does not clear
            // the marks of other entries.
            if (m_bUnocked)
            {
                if (AcClickCallBack != null)
                {
                    AcClickCallBack(m_uVipLevel);

                    m_goSelectImage.SetActive(true);
                }
            }
            else
            {
                if (AcHideCallBack != null)
                {
                    AcHideCallBack();
                }
                string str = string.Empty;
                // A positive nVipOrder picks the prompt about reaching a higher VIP tier;
                // otherwise the prompt asks about becoming VIP at all.
                if (DataStorage.FishParamResult.nVipOrder > 0)
                {
                    str = "是否成为更高级VIP，开启高级VIP专属倍率？";
                }
                else
                {
                    str = "是否成为VIP，开启VIP专属倍率？";
                }

                UIPublicPanelTipMore.instance.ShowWithBts(str, UIPublicPanelTipMore.EnBtnType.KaiQi, UIPublicPanelTipMore.EnBtnType.BuL,
                (bFlag) =>
                {
                    if (bFlag)
                    {
                        // Accepting opens the shop on its gold page; declining does nothing.
                        UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold);
                    }
                }, true);
            }
        }
    }
    #endregion
    /// <summary>
    /// 获得Vip+时创建滚图字幕中的Vip+item对象
    /// </summary>
    /// <param name="uVipLevel">对应的vip等级</param>
    /// <param name="uVipPlus">vip+的等级</param>
    public void Set(uint uVipLevel, uint uVipPlus, bool bUnLocked, Action<uint> AcClickCallBack, Action AcHideCallBack)
    {
        CheckInit();
        VipPlus = uVipPlus;
        m_uVipLevel = uVipLevel;
        Util.MatchingSpriteFromDty(m_imgVipPlus, uVipPlus.ToString(), AssetsLoadCtr.s_dtyVipPlusSp);
        this.AcClickCallBack = AcClickCallBack;
        this.AcHideCallBack = AcHideCallBack;
        UpdateUnlockState(bUnLocked);
    }

    /// <summary>
    /// 更新解锁的状态
    /// </summary>
    /// <param name="bUnLocked">解锁与否</param>
    public void UpdateUnlockState(bool bUnLocked)
    {
        // m_bUnocked decides which branch OnClick takes, and the lock panel is its visible
        // counterpart.
        m_bUnocked = bUnLocked;
        m_goPaneLock.SetActive(!bUnLocked);
    }
}
