/*
 * Drives one red-packet slot in the game panel. Set binds the slot's id and the panel callbacks
 * and shows the slot empty; SetRedPacket then takes a data record and picks a layout from its
 * wType and wStatus. Boss packets (wType 2) that are unlocking run a countdown keyed by TAG plus
 * ItemID. Its ticks refresh the time text, and its end marks the packet openable and reports the
 * dwID. Silver-coin packets (wType 3) show a now/target count instead. Clicks send the dwID, the
 * current click type and a diamond cost to the panel, and destruction saves boss data back to
 * DataStorage.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

/// <summary>
/// 游戏UI中的每一个红包界面
/// </summary>
public class UIGameItemRedPacket : MonoBehaviour
{
    private const string TAG = "UIGameItemRedPacket-> ";

    // 红包信息对象
    public GlobalDef.tagRedPacketsInfo m_RedPacketsInfo;

    //图片一：为空闲红包时显示
    private GameObject m_goImgEmpty;

    //面板二：非空闲时显示
    private GameObject m_goPanelNoEmpty;

    //面板三：主按钮，根据不同的状态显示
    private GameObject m_goPanelBoss;

    //面板四：获得金额，当倍率为99时显示
    private GameObject m_goPanelGold;

    // 红包图标
    private Image m_imgIcon;

    //锁定图标
    private GameObject m_goImgLock;

    //解锁CD图标
    private Image m_imgCD;

    //解锁CD时间文本
    private Text m_txTimeDone;

    //唤醒或者可开状态的图片
    private GameObject m_goImgUnlock;

    //打开倒计时8s文本
    private Text m_txCount;

    //点红包可点击状态时显示的图标
    private GameObject m_goImgOpen;

    // 红包按钮
    private Button m_btnItem;

    /// <summary>
    /// Guards CheckInit so the child lookups and click hookup happen once; Set is its only caller,
    /// so Set must run before SetRedPacket or any state setter touches these fields.
    /// </summary>
    private bool m_bInited = false;

    /// <summary>
    /// Display states. CanDiamondUnlock is only entered from CanUnlock through SetToDiamondUnlock
    /// and left through CancelDiamondUnlock, both limited to wType 2.
    /// </summary>
    enum EmState
    {
        Empty,

        CanUnlock,
        Unlocking,
        CanDiamondUnlock,

        CanOpen,
    }
    private EmState m_emState;

    // 红包的外光边框
    private GameObject m_goStarLight;

    #region 红包显示倒计时的周期
    private int m_nLastCostDiamond = 0;

    /// <summary>
    /// Diamond cost sent with a click is the remaining seconds divided by 60 and rounded up: 61 s
    /// gives 1.02, truncated to 1 and bumped to 2, while 120 s gives exactly 2 and 0 s gives 0.
    /// </summary>
    private int m_nCostDiamond = 0;
    #endregion

    // 当前点击红包时的操作类型
    private UIGamePanelRedPacket.EmItemClickType m_emCurClickType;

    // 剩余解锁时间（秒）
    private float m_fLeftTime;

    // 上一次显示的剩余解锁时间
    private int m_nLastTime = -1;

    #region 提供给外部的接口
    // 红包数据所在数据字典的ID
    public int ItemID { get; set; }

    // 红包被点击的回调 转发至面板回调
    Action<uint, UIGamePanelRedPacket.EmItemClickType, int> AcClickCallBack;

    // 花费改变的回调
    Action<uint, int> AcCostChangeCallBack;

    // 解锁时间完成的回调
    Action<uint> AcUnlockTimeCallBack;
    #endregion

    #region 提供给外部调用的接口
    //进入前检测类中的初始化是否完成
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;
        
        m_goImgEmpty = transform.FindChild("ImageEmpty").gameObject;

        Transform PanelNoEmpty = transform.FindChild("PanelNoEmpty");
        m_goPanelNoEmpty = PanelNoEmpty.gameObject;

        m_btnItem = PanelNoEmpty.FindChild("ButtonIcon").GetComponent<Button>();
        m_imgIcon = m_btnItem.GetComponent<Image>();

        Transform PanelBoss = PanelNoEmpty.FindChild("PanelBoss");
        m_goPanelBoss = PanelBoss.gameObject;

        Transform PanelGold = PanelNoEmpty.FindChild("PanelGold");
        m_goPanelGold = PanelGold.gameObject;

        m_goImgLock = PanelBoss.FindChild("ImageLock").gameObject;

        m_imgCD = PanelBoss.FindChild("ImageCD").GetComponent<Image>();

        m_goImgUnlock = PanelBoss.FindChild("ImageUnlock").gameObject;

        m_txTimeDone = PanelBoss.FindChild("TextTimeDone").GetComponent<Text>();

        m_txCount = PanelGold.FindChild("TextCount").GetComponent<Text>();

        m_goStarLight = PanelNoEmpty.FindChild("PanelStarLight").gameObject;
        m_goStarLight.SetActive(false);

        m_goImgOpen = PanelNoEmpty.FindChild("ImageOpen").gameObject;

        // Clicks are routed through CustomEventTrigger rather than the Button's own onClick list.
        CustomEventTrigger.Get(m_btnItem.gameObject, 1f).onClick += OnClick;
    }

    private void OnClick(GameObject goBtn)
    {
        AudioCtr.instance.PlayKeySound();
        if (goBtn == m_btnItem.gameObject)
        {
            if (AcClickCallBack != null)
            {
                // Recomputed on each click from m_fLeftTime, which the countdown tick keeps
                // current, so the cost follows the time still left.
                float temp = m_fLeftTime / 60f;
                m_nCostDiamond = (int)temp;
                m_nCostDiamond = temp > m_nCostDiamond ? m_nCostDiamond + 1 : m_nCostDiamond;

                AcClickCallBack(m_RedPacketsInfo.dwID, m_emCurClickType, 
                                m_nCostDiamond);
            }
        }
    }

    private void CalCostDiamond()
    {
        float temp = m_fLeftTime / 60f;
        m_nCostDiamond = (int)temp;
        m_nCostDiamond = temp > m_nCostDiamond ? m_nCostDiamond + 1 : m_nCostDiamond;
    }    

    /// <summary>
    /// 设置红包信息
    /// </summary>
    /// <param name="RedPacketsInfo">红包数据对象</param>
    public void SetRedPacket(GlobalDef.tagRedPacketsInfo RedPacketsInfo)
    {
        m_RedPacketsInfo = RedPacketsInfo;
        // SetState runs before m_fLeftTime is assigned below; for an unlocking boss packet the
        // timer starts from dwUnLockTime and its ticks overwrite m_fLeftTime afterwards.
        SetState();

        // The icon sprite is looked up by red level, except for silver-coin packets, which use the
        // key 99.
        string strSigle = RedPacketsInfo.wRedLevel.ToString();
        if (RedPacketsInfo.wType == 2) // BOSS红包
        {
            SetTypeBoss();
            m_fLeftTime = RedPacketsInfo.dwUnLockTime;
        }
        else if (RedPacketsInfo.wType == 3) // 银币红包
        {
            strSigle = "99";
            SetTypeGold();
            // For silver-coin packets dwStartUnLockTime and dwUnLockTime serve as the current and
            // target counts; when the first is not below the second the slot switches straight to
            // CanOpen.
            UpdateGoldCount(RedPacketsInfo.dwStartUnLockTime,RedPacketsInfo.dwUnLockTime);
        }
        Util.MatchingSpriteFromDty(m_imgIcon, strSigle, AssetsLoadCtr.s_dtyRedPacketSp);
    }

      #region 空状态/空闲
    /// <summary>
    /// 在红包面板初始化时将每个界面的红包界面进行初始化
    /// </summary>
    /// <param name="nItemId">红包ItemID</param>
    /// <param name="AcClickCallBack">红包点击回调</param>
    /// <param name="AcUnlockTimeCallBack">解锁时间完成回调</param>
    public void Set(int nItemId, Action<uint, UIGamePanelRedPacket.EmItemClickType, int> AcClickCallBack, Action<uint> AcUnlockTimeCallBack)
    {
        CheckInit();

        ItemID = nItemId;
        // Showing empty also stops any timer under this ItemID and resets the record, so a reused
        // slot starts clean.
        SetStateEmpty();

        // 点击回调
        this.AcClickCallBack = AcClickCallBack;

        // 解锁时间完成回调
        this.AcUnlockTimeCallBack = AcUnlockTimeCallBack;
    }

    //根据data数据设置不同的状态
    private void SetState()
    {
        if (m_RedPacketsInfo.wType == 3) // 金币类型
        {
            // Silver-coin packets take the Unlocking layout whatever wStatus says; UpdateUnlocking
            // does nothing for them, and SetRedPacket then picks between the count and CanOpen.
            SetStateUnlocking();
        }
        else // 普通红包类型
        {
            // 不同状态时的显示方式
            switch (m_RedPacketsInfo.wStatus)
            {
                case (int)GlobalDef.EnRedPacketsStatus.eRed_Can_Unlock: // 可以解锁的状态
                    SetStateCanUnlock();
                    break;
                case (int)GlobalDef.EnRedPacketsStatus.eRed_Unlocking: // 解锁中状态
                    SetStateUnlocking();
                    break;
                case (int)GlobalDef.EnRedPacketsStatus.eRed_Is_CanOpen: // 可以开启的状态
                    // The countdown is cancelled before showing CanOpen so a timer from an earlier
                    // unlocking record cannot fire its completion on this one.
                    StopTimeDone();
                    SetStateCanOpen();
                    break;
                case (int)GlobalDef.EnRedPacketsStatus.eRed_Empty: // 空的状态
                    SetStateEmpty();
                    break;
            }
        }
    }

    /// <summary>
    /// 清除数据
    /// </summary>
    private void ClearData()
    {
        m_RedPacketsInfo = new GlobalDef.tagRedPacketsInfo();
        m_emState = EmState.Empty;
        // Unless is the click type an empty slot reports; each non-empty state setter replaces it.
        m_emCurClickType = UIGamePanelRedPacket.EmItemClickType.Unless;
    }

    /// <summary>
    /// 开始一个解锁时间的倒计时
    /// </summary>
    private void StartTimeDone()
    {
        uint uTime = m_RedPacketsInfo.dwUnLockTime;

        // dwUnLockTime is unsigned, so this only holds at zero: the packet opens at once and the
        // unlock callback fires without a timer.
        if (uTime <= 0)
        {
            m_RedPacketsInfo.wStatus = (int)GlobalDef.EnRedPacketsStatus.eRed_Is_CanOpen;
            if (AcUnlockTimeCallBack != null)
            {
                AcUnlockTimeCallBack(m_RedPacketsInfo.dwID);
            }
            SetStateCanOpen();
        }
        else
        {
            float fTime = (float)uTime;
            // Reset so the immediate SetTimeDoneText call always writes the text, even if the
            // value equals the one last shown.
            m_nLastTime = -1;
            SetTimeDoneText((int)fTime);

            // StopTimeDone cancels by the same TAG plus ItemID key, so each slot owns one timer
            // name; each tick's value is stored as the seconds left.
            TimerUnAffectMgr.Register(TAG + ItemID, fTime, 0.3f,
            (fTempTime) =>
            {
                m_fLeftTime = fTempTime;
                SetTimeDoneText((int)fTempTime);
            },
            ()=>
            { // 解锁时间完成回调
                // Completion mirrors the zero-time branch: mark openable locally, report the dwID,
                // then switch the layout.
                m_RedPacketsInfo.wStatus = (int)GlobalDef.EnRedPacketsStatus.eRed_Is_CanOpen;
                if (AcUnlockTimeCallBack != null)
                {
                    AcUnlockTimeCallBack(m_RedPacketsInfo.dwID);
                }
                SetStateCanOpen();
            });
        }
    }

    // 取消解锁时间的倒计时
    private void StopTimeDone()
    {
        TimerUnAffectMgr.UnRegister(TAG + ItemID);
    }

    /// <summary>
    /// 更新剩余解锁时间文本和剩余解锁时间进度条
    /// </summary>
    /// <param name="nTime">剩余解锁时间（秒）</param>
    private void SetTimeDoneText(int nTime)
    {
        // Only redraws when the whole-second value changes; ticks of 59.9 and 59.6 both truncate
        // to 59 and draw once.
        if (nTime != m_nLastTime)
        {
            // Writing the remaining seconds back into the record is what lets OnDestroy save the
            // countdown's progress.
            m_RedPacketsInfo.dwUnLockTime = (uint)nTime;
            m_nLastTime = nTime;
            m_txTimeDone.text = TimeUtil.SecondToStrTime((int)nTime);
        }
    }

    /// <summary>
    /// 计数次数
    /// </summary>
    /// <param name="uNow">已领取金币</param>
    /// <param name="uTarget">需要领的金币</param>
    private void SetCountText(uint uNow, uint uTarget)
    {
        // Shows the count as now/target, for example 3/10.
        m_txCount.text = uNow + "/" + uTarget;
    }
    /// <summary>
    /// 设置一个红包的空状态
    /// </summary>
    public void SetStateEmpty()
    {
        m_emState = EmState.Empty;
        StopTimeDone();
        m_goImgEmpty.gameObject.SetActive(true);
        m_goPanelNoEmpty.gameObject.SetActive(false);
        // ClearData runs after the panels are switched and sets m_emState to Empty again and the
        // click type to Unless.
        ClearData();
    }
    #endregion

    #region 可以解锁状态
    /// <summary>
    /// 设置红包的可以解锁状态
    /// </summary>
    private void SetStateCanUnlock()
    {
        m_emState = EmState.CanUnlock;
        m_emCurClickType = UIGamePanelRedPacket.EmItemClickType.Unlock;

        m_goImgEmpty.gameObject.SetActive(false);
        m_goPanelNoEmpty.gameObject.SetActive(true);

        m_goImgLock.SetActive(false);
        m_imgCD.gameObject.SetActive(false);
        m_goImgUnlock.SetActive(true);
        m_txTimeDone.gameObject.SetActive(false);

        m_goImgOpen.SetActive(false);

        m_goStarLight.SetActive(false);
    }
    #endregion

    #region 解锁中解锁状态
    /// <summary>
    /// 设置红包的解锁中的状态
    /// </summary>
    private void SetStateUnlocking()
    {
        m_emState = EmState.Unlocking;
        m_emCurClickType = UIGamePanelRedPacket.EmItemClickType.DiamondUnlock;

        m_goImgEmpty.gameObject.SetActive(false);
        m_goPanelNoEmpty.gameObject.SetActive(true);

        m_goImgLock.SetActive(false);
        m_imgCD.gameObject.SetActive(true);
        m_goImgUnlock.SetActive(false);
        m_txTimeDone.gameObject.SetActive(true);

        m_goImgOpen.SetActive(false);

        UpdateUnlocking();

        m_goStarLight.SetActive(false);
    }
    #endregion

    #region 金钻解锁状态
    /// <summary>
    /// 设置红包的钻石解锁状态
    /// </summary>
    private void SetStateDiamondUnlock()
    {
        m_emState = EmState.CanDiamondUnlock;
        m_emCurClickType = UIGamePanelRedPacket.EmItemClickType.DiamondUnlock;

        m_goImgEmpty.gameObject.SetActive(false);
        m_goPanelNoEmpty.gameObject.SetActive(true);

        m_goImgLock.SetActive(true);
        m_imgCD.gameObject.SetActive(false);
        m_goImgUnlock.SetActive(true);
        m_txTimeDone.gameObject.SetActive(false);

        m_goImgOpen.SetActive(false);

        m_goStarLight.SetActive(false);
    }
    #endregion

    #region 可以开启状态
    /// <summary>
    /// 设置红包的可以开启的状态
    /// </summary>
    private void SetStateCanOpen()
    {
        m_emState = EmState.CanOpen;
        m_emCurClickType = UIGamePanelRedPacket.EmItemClickType.Open;

        m_goImgEmpty.gameObject.SetActive(false);
        m_goPanelNoEmpty.gameObject.SetActive(true);

        m_goImgLock.SetActive(false);
        m_imgCD.gameObject.SetActive(false);
        m_goImgUnlock.SetActive(false);
        m_txTimeDone.gameObject.SetActive(false);

        m_goImgOpen.SetActive(true);

        m_goStarLight.SetActive(true);
    }
    #endregion

    #region BOSS红包类型
    /// <summary>
    /// BOSS红包类型
    /// </summary>
    private void SetTypeBoss()
    {
        m_goPanelGold.SetActive(false);
        m_goPanelBoss.SetActive(true);

        m_txCount.gameObject.SetActive(true);
    }
    #endregion

    #region 金币红包类型
    /// <summary>
    /// 金币红包类型
    /// </summary>
    private void SetTypeGold()
    {
        m_goPanelGold.SetActive(true);
        m_goPanelBoss.SetActive(false);
    }
    #endregion

    /// <summary>
    /// 状态为解锁中时的进度更新
    /// </summary>
    private void UpdateUnlocking()
    {
        // 普通红包类型
        if (m_RedPacketsInfo.wType == 2)
        {
            // Only boss packets run a countdown; other types in Unlocking show the CD layout
            // without a timer.
            StartTimeDone();
        }
    }

    /// <summary>
    /// 更新红包的金币数量
    /// </summary>
    /// <param name="uNow">当前金币数量</param>
    /// <param name="uTarget">目标金币数量</param>
    public void UpdateGoldCount(uint uNow, uint uTarget)
    {
        // Example: 10/10 hides the count and shows CanOpen; 4/10 keeps the count visible with the
        // text 4/10.
        if (uNow >= uTarget)
        {
            m_txCount.gameObject.SetActive(false);

            SetStateCanOpen();
        }
        else
        {
            m_txCount.gameObject.SetActive(true);

            SetCountText(uNow, uTarget);
        }
    }

    /// <summary>
    /// 转换为钻石解锁状态
    /// </summary>
    public void SetToDiamondUnlock()
    {
        // Ignored unless the slot is a boss packet sitting in CanUnlock, so repeated calls do
        // nothing.
        if (m_emState == EmState.CanUnlock &&
            m_RedPacketsInfo.wType == 2)
        {
            SetStateDiamondUnlock();
        }
    }

    /// <summary>
    /// 取消钻石解锁状态
    /// </summary>
    public void CancelDiamondUnlock()
    {
        if (m_emState == EmState.CanDiamondUnlock &&
            m_RedPacketsInfo.wType == 2)
        {
            SetStateCanUnlock();
        }
    }

    /// <summary>
    /// 界面被销毁时做一些善后
    /// </summary>
    private void OnDestroy()
    {
        // The timer is stopped before saving so no later tick changes dwUnLockTime after it is
        // stored.
        StopTimeDone();

        UpdateStoredDataLeftTime(); // 更新本地数据保存时间
    }

    /// <summary>
    /// 同步本地保存的红包数据的时间
    /// </summary>
    private void UpdateStoredDataLeftTime()
    {
        // Only boss packets are written back, keyed by dwID and carrying the dwUnLockTime last set
        // by SetTimeDoneText.
        if (m_RedPacketsInfo.wType == 2)
        {
            DataStorage.RedPacketsDty.UpdateValue(m_RedPacketsInfo.dwID, m_RedPacketsInfo);
        }
    }
    #endregion
}
