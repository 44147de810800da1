/*
 * Shows one online-play reward slot in one of three states: counting down, ready to claim, or
 * already claimed. Set picks the state from the claimed flag and the seconds already played. A
 * counting slot registers a one-second timer keyed by ItemID, and when it ends the slot moves to
 * the claimable state and tells the caller through the callback. Clicking claim sends a reward
 * request at most once every five seconds. The countdown text is only written while
 * SetShowState(true) is in force, and showing the slot again refreshes the text from the last
 * remaining time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIGameItemOnline : MonoBehaviour
{
    bool m_bShowState;
    Button m_btnGet;
    GameObject m_goBgLight;
    GameObject m_goGot;
    Text m_txBYTime;
    Image m_imgIcon;
    GameObject m_goCover;
    ChildList m_CLCount;
    Text m_txTimeDown;
    bool m_bInited;

    float m_fClickGetCD = 5;
    /// <summary>
    /// Starting at -5 with a five-second cooldown lets the first click through at any Time.time of
    /// zero or more.
    /// </summary>
    float m_fLastClickGetTime = -5.0f;

    float m_fLeftTime;

    EmState m_emState;

    public bool CanGet
    {
        get { return m_emState == EmState.WAITGET; }
    }

    public int ItemID
    {
        get;
        set;
    }

    System.Action<int, bool> AcCanGetCallBack;

    enum EmState
    {
        TIMING,
        WAITGET,
        ALGET
    }

    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;

        m_bShowState = false;

        m_goGot = transform.FindChild("ImageGot").gameObject;
        m_goBgLight = transform.FindChild("ImageBgLight").gameObject;
        m_btnGet = transform.FindChild("ButtonGet").GetComponent<Button>();
        m_imgIcon = transform.FindChild("ImageIcon").GetComponent<Image>();
        m_txBYTime = transform.FindChild("TextBYTime").GetComponent<Text>();
        m_goCover = transform.FindChild("ImageCover").gameObject;

        m_CLCount = Util.AddChildListComponent(transform.FindChild("PanelCount").gameObject);

        m_txTimeDown = transform.FindChild("TextTime").GetComponent<Text>();



        m_btnGet.onClick.AddListener(() =>
        {
            OnClick(m_btnGet);
        });
    }

    /// <summary>
    /// Repeat clicks inside the cooldown still play the key sound but send nothing. The item number
    /// is sent as a ushort.
    /// </summary>
    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnGet)
        {
            if (Time.time - m_fLastClickGetTime < m_fClickGetCD)
            {
                return;
            }
            m_fLastClickGetTime = Time.time;
            
            RoomView.m_RoomInstance.SendGetOneOnLineReward((ushort)ItemID);
        }

    }
    /// <param name="nItemId">快乐捕鱼第几个item,从1开始</param>
    public void Set(int nItemId, GlobalDef.tagOnlineRewardInfo OnlineRewardInfo, int nAlOnlineTime, bool bAlGot, System.Action<int,bool> AcCanGetCallBack)
    {
        CheckInit();
        this.AcCanGetCallBack = AcCanGetCallBack;

        ItemID = nItemId;
        // The required time is in seconds, shown as whole minutes; 600 shows 10 and 90 shows 1.
        m_txBYTime.text = "捕鱼" + (int)(OnlineRewardInfo.dwOnlineTime / 60) + "分钟";
        Util.MatchingSpriteFromDty(m_imgIcon, OnlineRewardInfo.dwPropID.ToString(), AssetsLoadCtr.s_dtyPropIconSp);
        m_CLCount.SetList(OnlineRewardInfo.dwCount.ToString(), AssetsLoadCtr.s_dtyRoomGoldNumSp);

        // A claimed slot wins over everything else. Otherwise enough playtime makes it claimable,
        // and less playtime starts a countdown of the gap, so 600 required with 450 played counts
        // down 150 seconds.
        if (bAlGot)
        {
            SetAlreadyGot();
        }
        else if (nAlOnlineTime >= OnlineRewardInfo.dwOnlineTime)
        {
            SetCanGet();
        }
        else if (nAlOnlineTime < OnlineRewardInfo.dwOnlineTime)
        {
            SetTimingState();
            StartTimeDone(OnlineRewardInfo.dwOnlineTime - nAlOnlineTime);

        }
    }

    void SetTimingState()
    {
        m_emState = EmState.TIMING;
        // The text is first set to zero; StartTimeDone then writes the real remaining time if the
        // slot is shown.
        m_txTimeDown.text = TimeUtil.SecondToStrTime(0);
        m_txTimeDown.gameObject.SetActive(true);
        m_btnGet.gameObject.SetActive(false);
        m_goBgLight.SetActive(false);
        m_goCover.SetActive(false);
        m_goGot.SetActive(false);
    }

    void StartTimeDone(float fTotalTime)
    {
        UpdateTime((int)fTotalTime);

        // The key is built from ItemID alone, so it must be unique among live slots. StopTimeDone
        // and OnDestroy remove the timer with the same key.
        TimerUnAffectMgr.Register("UIGameItemOnline" + ItemID, fTotalTime, 1, (float fTime)=>
        {
            // The latest remaining time is stored so SetShowState can redraw it when the slot is
            // shown again.
            m_fLeftTime = fTime;
            UpdateTime((int)fTime);
        },
        () => 
        {
            SetCanGet();
        });
    }

    void StopTimeDone()
    {
        TimerUnAffectMgr.UnRegister("UIGameItemOnline" + ItemID);
    }

    void OnDestroy()
    {
        StopTimeDone();
    }

    void SetCanGet()
    {
        m_emState = EmState.WAITGET;
        m_txTimeDown.gameObject.SetActive(false);
        m_btnGet.gameObject.SetActive(true);
        m_goBgLight.SetActive(true);
        m_goCover.SetActive(false);
        m_goGot.SetActive(false);
        // Tells the owner this item is now claimable; it runs both from Set and when the countdown
        // ends.
        if (AcCanGetCallBack != null)
        {
            AcCanGetCallBack(ItemID, true);
        }
    }

    void UpdateTime(int nSecond)
    {
        if (m_bShowState)
        {
            m_txTimeDown.text = TimeUtil.SecondToStrTime(nSecond);
        }
    }

    /// <summary>
    /// Shows the cover and the claimed mark and also stops any countdown still running for this
    /// ItemID.
    /// </summary>
    public void SetAlreadyGot()
    {
        m_emState = EmState.ALGET;
        m_txTimeDown.text = TimeUtil.SecondToStrTime(0);
        m_txTimeDown.gameObject.SetActive(false);
        m_btnGet.gameObject.SetActive(false);
        m_goBgLight.SetActive(false);
        m_goCover.SetActive(true);
        m_goGot.SetActive(true);
        StopTimeDone();
    }

    public void SetShowState(bool bShow)
    {
        m_bShowState = bShow;
        if (bShow)
        {
            UpdateTime((int)m_fLeftTime);
        }
    }
}
