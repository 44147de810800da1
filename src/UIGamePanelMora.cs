/*
 * The start message is kept for the whole game, because each inning message carries only its
 * index; the inning count, time limit and reward table are read from the start message.
 * m_bCanPunch gates the three punch buttons: GameInning sets it, and a punch, a result or the end
 * clears it. A once-per-second InvokeRepeating counts the inning time down and is stopped by a
 * result, the end or a give-up. GameEnd credits the winnings and hides the panel after three
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rock-paper-scissors small game against a fish. The server starts it (Show), opens each inning
/// (GameInning), answers each punch (GameInningResult) and ends it (GameEnd); the player punches
/// or gives up.
/// </summary>
public class UIGamePanelMora : UIPanelBase
{
    const string TAG = "UIGamePanelMora-> ";

    public static UIGamePanelMora instance;

    private Transform m_trSelfPanel;
    private Button m_btnJianDao;
    private Button m_btnShiTou;
    private Button m_btnBu;
    private Button m_btnGiveUp;
    private Text m_txInning;
    private Text m_txTime;
    private Text m_txResult;
    private Text m_txWinGold;
    private Image m_imgFishPunch;
    private Image m_imgPlayerPunch;
    private ChildList m_CLReward;

    private CMD_GameScene.CMD_S_Mora_Start m_MoraStart;
    private int m_nInningID;
    /// <summary>
    /// Seconds left in the current inning, shown and then decremented by UpdateTime; it never goes
    /// below 0.
    /// </summary>
    private int m_nTimeLeft;
    private bool m_bCanPunch;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelMora");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1);

        m_btnJianDao = trContent.FindChild("ButtonJianDao").GetComponent<Button>();
        m_btnShiTou = trContent.FindChild("ButtonShiTou").GetComponent<Button>();
        m_btnBu = trContent.FindChild("ButtonBu").GetComponent<Button>();
        m_btnGiveUp = trContent.FindChild("ButtonGiveUp").GetComponent<Button>();
        m_txInning = trContent.FindChild("TextInning").GetComponent<Text>();
        m_txTime = trContent.FindChild("TextTime").GetComponent<Text>();
        m_txResult = trContent.FindChild("TextResult").GetComponent<Text>();
        m_txWinGold = trContent.FindChild("TextWinGold").GetComponent<Text>();
        m_imgFishPunch = trContent.FindChild("ImageFishPunch").GetComponent<Image>();
        m_imgPlayerPunch = trContent.FindChild("ImagePlayerPunch").GetComponent<Image>();
        m_CLReward = Util.AddChildListComponent(trContent.FindChild("PanelReward").gameObject);

        m_btnJianDao.onClick.AddListener(() => { OnClick(m_btnJianDao); });
        m_btnShiTou.onClick.AddListener(() => { OnClick(m_btnShiTou); });
        m_btnBu.onClick.AddListener(() => { OnClick(m_btnBu); });
        m_btnGiveUp.onClick.AddListener(() => { OnClick(m_btnGiveUp); });

        Hide(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnGiveUp)
        {
            // Giving up works at any time, even while punching is blocked, and closes the panel
            // without waiting for GameEnd.
            GameLogic.instance.ClientMoraGiveUp();
            StopTime();
            Hide();
            return;
        }
        if (!m_bCanPunch)
        {
            return;
        }
        // Any button other than the two checked below falls back to this punch, and only m_btnBu
        // reaches it.
        byte byPunch = CMD_GameScene.MORA_BU;
        if (btn == m_btnJianDao)
        {
            byPunch = CMD_GameScene.MORA_JIANDAO;
        }
        else if (btn == m_btnShiTou)
        {
            byPunch = CMD_GameScene.MORA_SHITOU;
        }
        // Cleared before sending so a second click cannot send another punch for the same inning;
        // only the next GameInning sets it again.
        m_bCanPunch = false;
        // The player's choice is shown at once; the result message later redraws both hands.
        ShowPunch(m_imgPlayerPunch, byPunch);
        GameLogic.instance.ClientMoraPunch(m_nInningID, byPunch);
    }

    public void Show(CMD_GameScene.CMD_S_Mora_Start MoraStart)
    {
        m_MoraStart = MoraStart;
        m_bCanPunch = false;
        m_txInning.text = string.Empty;
        m_txTime.text = string.Empty;
        m_txResult.text = string.Empty;
        // The running total starts at 0 and is then set from win_gold_total_ of each result.
        m_txWinGold.text = "0";
        m_imgFishPunch.gameObject.SetActive(false);
        m_imgPlayerPunch.gameObject.SetActive(false);
        base.Show();
    }

    public void GameInning(CMD_GameScene.CMD_S_Mora_Inning MoraInning)
    {
        m_nInningID = MoraInning.inning_id_;
        m_bCanPunch = true;
        // inning_id_ is zero-based: inning 0 of a 5-inning game is shown as 1/5.
        m_txInning.text = "第" + (m_nInningID + 1) + "/" + m_MoraStart.innings_count_ + "局";
        m_txResult.text = string.Empty;
        m_imgFishPunch.gameObject.SetActive(false);
        m_imgPlayerPunch.gameObject.SetActive(false);
        // This inning's reward is shown only when the ID indexes reward_gold_; otherwise the
        // previous value stays on screen.
        if (m_MoraStart.reward_gold_ != null && m_nInningID >= 0 && m_nInningID < m_MoraStart.reward_gold_.Length)
        {
            m_CLReward.SetList(m_MoraStart.reward_gold_[m_nInningID].ToString(), AssetsLoadCtr.s_dtyMoraGoldNumSp);
        }
        // The server punches for the player when the inning time runs out (system_aoto_).
        m_nTimeLeft = m_MoraStart.innings_time_;
        // Stopping before restarting keeps only one countdown running, even when innings follow
        // quickly. With innings_time_ 10 the text reads 10 at once and 9 a second later, then
        // reaches 0 after 10 seconds and stays there until stopped.
        StopTime();
        InvokeRepeating("UpdateTime", 0f, 1f);
    }

    public void GameInningResult(CMD_GameScene.CMD_S_Mora_Inning_Result MoraInningResult)
    {
        StopTime();
        m_bCanPunch = false;
        ShowPunch(m_imgFishPunch, MoraInningResult.fish_punch_);
        ShowPunch(m_imgPlayerPunch, MoraInningResult.player_punch_);
        // Any win_ value other than win or lose is shown as a draw.
        if (MoraInningResult.win_ == CMD_GameScene.MORA_RESULT_WIN)
        {
            m_txResult.text = "赢了！+" + MoraInningResult.win_gold_;
        }
        else if (MoraInningResult.win_ == CMD_GameScene.MORA_RESULT_LOSE)
        {
            m_txResult.text = "输了";
        }
        else
        {
            m_txResult.text = "平局";
        }
        m_txWinGold.text = MoraInningResult.win_gold_total_.ToString();
    }

    /// <summary>
    /// The winnings of the whole game go to the local seat's gold.
    /// </summary>
    public void GameEnd(CMD_GameScene.CMD_S_Mora_End MoraEnd)
    {
        StopTime();
        m_bCanPunch = false;
        m_txResult.text = "共" + MoraEnd.play_inning_count_ + "局，赢" + MoraEnd.win_inning_count_ + "局，获得" + MoraEnd.win_gold_ + "鱼币";
        // Only the end message adds gold to the seat; the per-inning win_gold_ values are only
        // displayed.
        GameLogic.instance.UpdateGoldCount(GameLogic.s_iSelfChairID, MoraEnd.win_gold_);
        // Cancelled first so a repeated end message restarts the 3-second delay instead of adding
        // a second hide.
        CancelInvoke("HideAfterEnd");
        Invoke("HideAfterEnd", 3f);
    }

    void ShowPunch(Image img, byte byPunch)
    {
        Util.MatchingSpriteFromDty(img, byPunch.ToString(), AssetsLoadCtr.s_dtyMoraSp);
        img.gameObject.SetActive(true);
    }

    void UpdateTime()
    {
        m_txTime.text = m_nTimeLeft.ToString();
        if (m_nTimeLeft > 0)
        {
            m_nTimeLeft--;
        }
    }

    void StopTime()
    {
        CancelInvoke("UpdateTime");
    }

    void HideAfterEnd()
    {
        Hide();
    }
}
