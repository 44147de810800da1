/*
 * Drives a mission panel like UIGameItemMission, but it adds a text line built from the target
 * count and the fish's name. Set needs both a sprite and a name for the fish type, or it hides the
 * panel. Set shows the progress and description, hides the chest and slides the panel in from 123
 * units up. On completion a coroutine swaps the text for the chest in two half-second steps, then
 * opens it, shows the reward, bursts coins and hides after three seconds. Hide releases the object
 * to the pool, and Set must run first because only Set calls CheckInit.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
public class UIGameItemMission2 : MonoBehaviour
{
    Image m_imgFishIcon;
    Text m_txProgress;
    Text m_txDescribe;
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
    /// Caches the child lookups once. The timer key uses the same prefix as the other mission panel
    /// but is kept unique by the instance ID.
    /// </summary>
    void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;

        m_imgFishIcon = transform.FindChild("ImageFish").GetComponent<Image>();
        m_txProgress = transform.FindChild("TextProgress").GetComponent<Text>();
        m_txDescribe = transform.FindChild("TextDescribe").GetComponent<Text>();
        
        m_CLRewardGold = Util.AddChildListComponent(transform.FindChild("PanelRewardGold").gameObject);
        m_CLRewardGold.gameObject.SetActive(false);

        m_aniBox = transform.FindChild("ImageBaoXiang").GetComponent<Animator>();
        m_trBoomCoinPos = transform.FindChild("BoomCoinPos");

        m_sTimerName = "UIGameItemMission" + gameObject.GetInstanceID();
    }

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
        string sTypeID = SendMission.mission_bird_type_.ToString();
        // Both the icon lookup and the name lookup must succeed. A failure at either check logs
        // the type ID, hides the panel and returns it to the pool.
        if (!AssetsLoadCtr.s_dtyFishTypeSp.ContainsKey(sTypeID))
        {
            Debug.LogError("任务鱼种未找到:" + sTypeID);
            ShowState = false;
            Hide();
            return;
        }
        if (!AssetsLoadCtr.s_dtyFishName.ContainsKey(sTypeID))
        {
            Debug.LogError("任务鱼种名称未找到:" + sTypeID);
            ShowState = false;
            Hide();
            return;
        }

        // Clears any three-second Hide left over from a previous completion on this pooled object.
        CancelInvoke("Hide");
        ShowState = true;
        MissionState = true;
        m_fMsgDelayTime = fMsgDelayTime;

        // The description pairs the target count with the fish name taken from the name table.
        m_txDescribe.text = "捕获" + SendMission.mission_bird_count_ + "条" + AssetsLoadCtr.s_dtyFishName[sTypeID];
        m_imgFishIcon.sprite = AssetsLoadCtr.s_dtyFishTypeSp[sTypeID];
        m_CLRewardGold.gameObject.SetActive(false);

        m_CLRewardGold.SetList(SendMission.mission_reward_.ToString(), AssetsLoadCtr.s_dtyMissionGoldNumSp);

        m_iCurCount = 0;

        UpdataProgress(0, true);

        PlayAniOpen(false);
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        // The panel starts 123 units above rest and eases to zero over 0.5 s.
        rt.anchoredPosition = new Vector2(0, 123);
        gameObject.SetActive(true);
        rt.DOAnchorPos(Vector2.zero, 0.5f).SetEase(Ease.OutBack);

        // Completion hid the progress and description and showed the chest, so each Set restores
        // the starting layout.
        m_txProgress.gameObject.SetActive(true);
        m_txDescribe.gameObject.SetActive(true);
        m_aniBox.gameObject.SetActive(false);
        m_CLRewardGold.gameObject.SetActive(false);
    }

    public void Hide()
    {
        ShowState = false;
        MissionState = false;
        gameObject.SetActive(false);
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
        // A kill counts only while MissionState is on and its type matches the mission fish.
        if (nFishType != m_CurMission.mission_bird_type_)
        {
            return;
        }
        UpdataProgress(1, false);
    }

    public void MissionCompulete(long rewardGold)
    {
        AudioCtr.instance.PlayEffectAudio("CompuleteTask");
        // Forces the display to N/N before the reveal, even if kills were missed locally.
        UpdataProgress((int)m_CurMission.mission_bird_count_, true);
        StartCoroutine(PlayMissionCompuleteAni());
    }

    /// <summary>
    /// The first 0.5 s lets N/N stay visible. Then the text is swapped for the chest, and after
    /// another 0.5 s the chest opens. The whole sequence from completion to Hide takes about four
    /// seconds.
    /// </summary>
    IEnumerator PlayMissionCompuleteAni()
    {
        yield return new WaitForSeconds(0.5f);
        m_txProgress.gameObject.SetActive(false);
        m_txDescribe.gameObject.SetActive(false);

        m_aniBox.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);
        //完成任务动画
        PlayAniOpen(true);
        m_CLRewardGold.gameObject.SetActive(true);
        StartBoomCoin();
        Invoke("Hide", 3f);
    }
    void StartBoomCoin()
    {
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
        // Reset sets the count outright and otherwise adds nCount. Clamping to 0..N keeps a target
        // of 3 at 3/3 after extra kills.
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
        // The remaining time is the mission length minus the message delay, polled every 0.2 s.
        TimerUnAffectMgr.Register(m_sTimerName, m_CurMission.mission_time_ - m_fMsgDelayTime, 0.2f,(float fTime)=>
        {
            // Updates the text only when the whole-second value changes; the -1 reset forces the
            // first update.
            if (m_nCurSecond != (int)fTime)
            {
                m_nCurSecond = (int)fTime;
                UpdateTime(m_nCurSecond);
            }
        },
        () => 
        {
            // On timeout it plays the lose sound and hides, which also clears MissionState.
            AudioCtr.instance.PlayEffectAudio("TaskLose");

            Hide();
        });

    }


}
