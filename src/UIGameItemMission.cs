/*
 * Drives one mission panel in the game scene, fed by a server mission message. Set runs the lazy
 * CheckInit, fills the fish icon, the reward digits and a 0/N progress count, then slides the
 * panel into place and turns on MissionState. While that flag is on, CheckMission adds one per
 * matching kill. MissionCompulete jumps the count to N, flashes the bottom image, opens the chest,
 * bursts coins at the local seat and hides after four seconds. Hide clears both flags and returns
 * the object to the pool, so Set must come before the other public calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
public class UIGameItemMission : MonoBehaviour
{
    Image m_imgBottomFlash;
    Image m_imgFishIcon;
    Text m_txProgress;
    Text m_txLeftTime;
    ChildList m_CLRewardGold;

    private int m_nFishType;

    public CMD_GameScene.CMD_S_Send_Mission m_CurMission;
    float m_fMsgDelayTime;

    int m_iCurCount;

    Animator m_aniBox;

    Transform m_trBoomCoinPos;

    bool m_bInited;
    int m_nCurSecond = -1;
    string m_sTimerName = string.Empty;

    public bool ShowState { get; set; }
    public bool MissionState { get; set; }

    /// <summary>
    /// Finds and caches the child components on first use only; every later call returns at once.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;

        m_imgBottomFlash = transform.FindChild("ImageBottomFlash").GetComponent<Image>();
        m_imgFishIcon = transform.FindChild("ImageFish").GetComponent<Image>();
        m_txProgress = transform.FindChild("TextProgress").GetComponent<Text>();
        m_txLeftTime = transform.FindChild("TextLeftTime").GetComponent<Text>();
        m_CLRewardGold = Util.AddChildListComponent(transform.FindChild("PanelRewardGold").gameObject);
        m_CLRewardGold.gameObject.SetActive(false);
        m_imgBottomFlash.gameObject.SetActive(false);

        m_aniBox = transform.FindChild("ImageBaoXiang").GetComponent<Animator>();
        m_trBoomCoinPos = transform.FindChild("BoomCoinPos");

        // The instance ID makes the timer key unique per panel, so pooled copies never share one
        // countdown.
        m_sTimerName = "UIGameItemMission" + gameObject.GetInstanceID();
    }

    /// <summary>
    /// Unity's bool test on the Animator is false when the chest has no Animator, so the "open"
    /// parameter is only set when one exists.
    /// </summary>
    void PlayAniOpen(bool open)
    {
        if (m_aniBox)
        {
            m_aniBox.SetBool("open", open);
        }
    }

    public void Set(CMD_GameScene.CMD_S_Send_Mission SendMission, float fMsgDelayTime)
    {
        CheckInit();
        m_CurMission = SendMission;

        // A fish type with no loaded sprite cannot be shown, so the panel is logged, hidden and
        // sent back to the pool instead of displayed.
        if (!AssetsLoadCtr.s_dtyFishTypeSp.ContainsKey(SendMission.mission_bird_type_.ToString()))
        {
            Debug.LogError("任务鱼种未找到:" + SendMission.mission_bird_type_);
            ShowState = false;
            Hide();
            return;
        }

        // A reused panel may still have the four-second Hide queued from its last completion;
        // cancelling it keeps the new mission from vanishing early.
        CancelInvoke("Hide");
        ShowState = true;
        MissionState = true;
        m_fMsgDelayTime = fMsgDelayTime;

        m_imgFishIcon.sprite = AssetsLoadCtr.s_dtyFishTypeSp[SendMission.mission_bird_type_.ToString()];
        m_CLRewardGold.gameObject.SetActive(false);

        m_CLRewardGold.SetList(SendMission.mission_reward_.ToString(), AssetsLoadCtr.s_dtyMissionGoldNumSp);

        m_iCurCount = 0;

        m_imgBottomFlash.gameObject.SetActive(false);

        // Resetting to zero shows "0/N", where N is mission_bird_count_.
        UpdataProgress(0, true);

        PlayAniOpen(false);
        // The panel starts 139 units above its rest anchor and eases to zero over 0.5 s,
        // overshooting slightly with OutBack.
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(0, 139);
        gameObject.SetActive(true);
        rt.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutBack);
    }

    public void Hide()
    {
        ShowState = false;
        MissionState = false;
        gameObject.SetActive(false);
        // MissionState is already false, so CheckMission ignores kills until the next Set,
        // whatever the fresh message holds.
        m_CurMission = new CMD_GameScene.CMD_S_Send_Mission();
        GameObjPoolCtr.instance.FreeItemMission(gameObject);
    }
    /// <summary>
    /// 检测杀main掉的鱼种是不是与任务相符
    /// </summary>
    /// <param name="nFishType">本次杀死的鱼种</param>
    public void CheckMission(int nFishType)
    {
        if (MissionState == false)
        {
            return;
        }
        // Only kills of the mission's fish type count; every other type is ignored.
        if (nFishType != m_CurMission.mission_bird_type_)
        {
            return;
        }
        UpdataProgress(1, false);
    }

    public void MissionCompulete(long rewardGold)
    {
        AudioCtr.instance.PlayEffectAudio("CompuleteTask");
        // A reset to the full target makes the text read N/N even if some kills were never counted
        // locally.
        UpdataProgress((int)m_CurMission.mission_bird_count_, true);
        m_imgBottomFlash.gameObject.SetActive(true);
        CreateFlashTween(m_imgBottomFlash, () =>
        {
            //完成任务动画
            m_imgBottomFlash.gameObject.SetActive(false);
            PlayAniOpen(true);
            m_CLRewardGold.gameObject.SetActive(true);
            StartBoomCoin();
            Invoke("Hide", 4f);
        });
    }

    /// <summary>
    /// Each loop sets alpha to 0, fades in over 0.3 s, holds 0.2 s and fades out over 0.3 s, which
    /// is 0.8 s. Three loops give about 2.4 s before AcComplete runs.
    /// </summary>
    void CreateFlashTween(Image image, Action AcComplete)
    {
        Color oriColor = image.color;
        Color fadeColor = image.color;
        fadeColor.a = 0;
        Color showColor = image.color;
        showColor.a = 1;
        Sequence sq = DOTween.Sequence();
        image.color = fadeColor;
        Tween t1 = image.DOColor(showColor, 0.3f);
        sq.Append(t1);
        sq.AppendInterval(0.2f);
        Tween t2 = image.DOColor(fadeColor, 0.3f);
        sq.Append(t2);

        sq.SetLoops(3);
        if (AcComplete != null)
        {
            sq.OnComplete(() => { AcComplete(); });
        }
    }

    void StartBoomCoin()
    {
        // Coins burst only when the local player's seat is in the player table; otherwise nothing
        // is spawned.
        if (GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID))
        {
            GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].BoomJumpCoin(0, m_trBoomCoinPos.position);
        }
    }
    /// <summary>
    /// 更新任务进度条
    /// </summary>
    /// <param name="nCount">捕鱼数量</param>
    /// <param name="bReset">是否重置计数,一定要设置为true才是重置计数,刚开始有个初始化的时候要重置计数设置为true,接着就设置为false</param>
    void UpdataProgress(int nCount, bool bReset = false)
    {
        // Reset replaces the count and a non-reset adds to it, then it is clamped to 0..N. With N
        // = 5, a sixth matching kill still shows 5/5.
        m_iCurCount = bReset == true ? nCount : m_iCurCount + nCount;
        m_iCurCount = Mathf.Clamp(m_iCurCount, 0, (int)m_CurMission.mission_bird_count_);
        m_txProgress.text = m_iCurCount + "/" + m_CurMission.mission_bird_count_;
    }

    void UpdateTime(int nSecond)
    {
        m_txLeftTime.text = TimeUtil.SecondToStrTime(nSecond);
    }

    public void StopTimer()
    {
        MissionState = false;
        TimerUnAffectMgr.UnRegister(m_sTimerName);
    }

    void StartTimer()
    {
        m_nCurSecond = -1;
        // The countdown runs for mission_time_ minus the delay the message spent in transit,
        // ticking every 0.2 s.
        TimerUnAffectMgr.Register(m_sTimerName, m_CurMission.mission_time_ - m_fMsgDelayTime, 0.2f,(float fTime)=>
        {
            // Ticks come five times a second, but the text is rewritten only when the whole second
            // changes. The -1 start forces the first write.
            if (m_nCurSecond != (int)fTime)
            {
                m_nCurSecond = (int)fTime;
                UpdateTime(m_nCurSecond);
            }
        },
        () => 
        {
            // Running out of time plays the lose sound and releases the panel, just as a missing
            // fish sprite does.
            AudioCtr.instance.PlayEffectAudio("TaskLose");

            Hide();
        });

    }


}
