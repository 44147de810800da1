/*
 * Set fills the slot from a reward record and picks one of three states: already claimed,
 * claimable now, or waiting. While waiting, a TimerUnAffectMgr timer named after ItemID calls
 * SetCanGet once the time of day arrives, and SetAlreadyGot and OnDestroy cancel that timer.
 * SetCanGet also tells the owner through the callback passed to Set. A click sends the claim to
 * the room at most once per 5 seconds. The slot then keeps its claim button until SetAlreadyGot is
 * called from outside.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One fixed-time reward slot of the online panel, the twin of UIGameItemOnline: its
/// dwOnlineTime is a time of day (seconds after midnight); from then on the reward can be claimed,
/// once.
/// </summary>
public class UIGameItemFixedOnline : MonoBehaviour
{
    Button m_btnGet;
    GameObject m_goBgLight;
    GameObject m_goGot;
    GameObject m_goCover;
    Image m_imgIcon;
    Text m_txTime;
    ChildList m_CLCount;
    bool m_bInited;

    float m_fClickGetCD = 5;
    /// <summary>
    /// The value starts at -5 so a click at game start passes: with Time.time 0, the gap is 0 -
    /// (-5) = 5, which is not below the cooldown.
    /// </summary>
    float m_fLastClickGetTime = -5.0f;

    EmState m_emState;

    Action<int, bool> AcCanGetCallBack;

    /// <summary>
    /// This is true only in WAITGET, so a slot whose time has passed but whose timer has not fired
    /// yet still reads false.
    /// </summary>
    public bool CanGet
    {
        get { return m_emState == EmState.WAITGET; }
    }

    public int ItemID
    {
        get;
        set;
    }

    enum EmState
    {
        TIMING,
        WAITGET,
        ALGET
    }

    /// <summary>
    /// The children are looked up once, on the first Set, so the click listener is added only once.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_goGot = transform.FindChild("ImageGot").gameObject;
        m_goBgLight = transform.FindChild("ImageBgLight").gameObject;
        m_goCover = transform.FindChild("ImageCover").gameObject;
        m_btnGet = transform.FindChild("ButtonGet").GetComponent<Button>();
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txTime = transform.FindChild("TextTime").GetComponent<Text>();
        m_CLCount = Util.AddChildListComponent(transform.FindChild("PanelCount").gameObject);

        m_btnGet.onClick.AddListener(() =>
        {
            OnClick(m_btnGet);
        });
    }

    void OnClick(Button btn)
    {
        // The key sound plays even when the cooldown drops the click.
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnGet)
        {
            // For example, clicks at 10.0 and 12.0 are 2 s apart, which is below 5, so the second
            // is ignored and the next send can happen at 15.0.
            if (Time.time - m_fLastClickGetTime < m_fClickGetCD)
            {
                return;
            }
            m_fLastClickGetTime = Time.time;
            RoomView.m_RoomInstance.SendGetOneOnLineReward((ushort)ItemID);
        }
    }

    public void Set(int nItemId, GlobalDef.tagOnlineRewardInfo OnlineRewardInfo, bool bAlGot, Action<int, bool> AcCanGetCallBack)
    {
        CheckInit();
        this.AcCanGetCallBack = AcCanGetCallBack;

        ItemID = nItemId;
        TimeSpan tsFixed = TimeSpan.FromSeconds(OnlineRewardInfo.dwOnlineTime);
        // For example, a dwOnlineTime of 45000 s shows as 12:30.
        m_txTime.text = tsFixed.Hours.ToString("00") + ":" + tsFixed.Minutes.ToString("00");
        Util.MatchingSpriteFromDty(m_imgIcon, OnlineRewardInfo.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_CLCount.SetList(OnlineRewardInfo.dwCount.ToString(), AssetsLoadCtr.s_dtyRoomGoldNumSp);

        // This compares against the device's local time of day. With the reward at 12:30 (45000 s)
        // and the time now 12:00 (43200 s), the timer runs for 1800 s.
        double dLeft = tsFixed.TotalSeconds - DateTime.Now.TimeOfDay.TotalSeconds;
        // An already claimed reward wins over the time check.
        if (bAlGot)
        {
            SetAlreadyGot();
        }
        else if (dLeft <= 0)
        {
            SetCanGet();
        }
        else
        {
            SetState(EmState.TIMING);
            TimerUnAffectMgr.Register("UIGameItemFixedOnline" + ItemID, (float)dLeft, 1, null, SetCanGet);
        }
    }

    /// <summary>
    /// TIMING hides all four children. The button and its light show only in WAITGET, and the cover
    /// and the got image only in ALGET.
    /// </summary>
    void SetState(EmState emState)
    {
        m_emState = emState;
        m_btnGet.gameObject.SetActive(emState == EmState.WAITGET);
        m_goBgLight.SetActive(emState == EmState.WAITGET);
        m_goCover.SetActive(emState == EmState.ALGET);
        m_goGot.SetActive(emState == EmState.ALGET);
    }

    void SetCanGet()
    {
        SetState(EmState.WAITGET);
        if (AcCanGetCallBack != null)
        {
            AcCanGetCallBack(ItemID, true);
        }
    }

    /// <summary>
    /// Cancelling the timer keeps a late firing from turning a claimed slot back to WAITGET.
    /// </summary>
    public void SetAlreadyGot()
    {
        SetState(EmState.ALGET);
        TimerUnAffectMgr.UnRegister("UIGameItemFixedOnline" + ItemID);
    }

    void OnDestroy()
    {
        TimerUnAffectMgr.UnRegister("UIGameItemFixedOnline" + ItemID);
    }

    /// <summary>
    /// Nothing to redraw: the slot shows its fixed time, not a countdown.
    /// </summary>
    public void SetShowState(bool bShow)
    {
    }
}
