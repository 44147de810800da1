/*
 * Controls the cannon-unlock side popup, which a toggle button slides in or out.
 * UpdateNowCannonType refreshes the diamond progress, reward and next-cannon cost text from
 * FishGameCfg. It then calls CheckLvUpCannontype, which shows either the unlock button or the
 * diamond progress. When the popup opens with progress below full, an AutoHide timer slides it
 * away after m_fAutoHideTime seconds; a full bar keeps it open. m_bCurrentShowState tracks the
 * last requested state so the toggle knows which way to go.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelUnlockGun : MonoBehaviour
{
    public static UIGamePanelUnlockGun instance;

    private Transform m_trPanelParent;
    private GameObject m_goPanelParent;
    private GameObject m_goPopupParent;
    private GameObject m_goHideParent;
    private GameObject m_goContantParent;
    private Button m_btnPanelContantShow;

    private GameObject m_goPanelPresent;
    private GameObject m_goPanelDiamond;
    private GameObject m_goUnlockTip;

    private Button m_btnUnlockGun;
    private Button m_btnUnlockCheck;

    private Text m_sNowDiamond;
    private Text m_sNextCannontypeCost;
    private Text m_sUnlockPresent;

    private Image m_DiamondRate;
    private Transform m_trCoinShowPos;

    private bool m_bCurrentShowState;
    /// <summary>
    /// Anchored positions the popup tweens to: x 150 when shown, x -156 when hidden.
    /// </summary>
    private Vector3 m_v3MoveShowPos = new Vector3(150, 0, 0);
    private Vector3 m_v3MoveHidePos = new Vector3(-156, 0, 0);
    private float m_fAutoHideTime = 5f;

    /// <summary>
    /// Values shown as text; Start seeds placeholders that UpdateNowCannonType later overwrites.
    /// </summary>
    public long m_lNowDiamond { get; set; }
    public int m_nNextDiamond { get; set; }
    public int m_nUnlockAward { get; set; }
    public int m_nNextCoinCost { get; set; }

    private void Awake()
    {
        // Each Awake overwrites the singleton, so the most recently woken instance is the one
        // other code reaches.
        instance = this;
        m_trPanelParent = transform.FindChild("PanelUnlockParent");
        m_goPanelParent = m_trPanelParent.gameObject;
        m_goPopupParent = m_trPanelParent.FindChild("popupParent").gameObject;
        m_btnPanelContantShow = m_trPanelParent.FindChild("BtnPanelContantShow").GetComponent<Button>();

        m_goHideParent = m_goPopupParent.transform.FindChild("HideParent").gameObject;

        m_btnUnlockGun = m_goHideParent.transform.FindChild("PanelPresent").FindChild("ButtonUnlockAlready")
            .GetComponent<Button>();
        m_btnUnlockCheck = m_goHideParent.transform.FindChild("PanelDiamond").FindChild("ButtonChek")
            .GetComponent<Button>();

        m_btnPanelContantShow.onClick.AddListener(() => { OnClick(m_btnPanelContantShow); });

        // HideParent and popupParent both start inactive; ShowPanel(true) reactivates them before
        // sliding in.
        m_goHideParent.SetActive(false);

        m_sNowDiamond = m_goHideParent.transform.FindChild("PanelDiamond").FindChild("TextNowDiamond")
            .GetComponent<Text>();
        m_sNextCannontypeCost = m_goHideParent.transform.FindChild("UnlockGunInfoParent").FindChild("TextNextCannontype")
            .GetComponent<Text>();
        m_sUnlockPresent = m_goHideParent.transform.FindChild("PanelPresent").FindChild("TextPresent")
            .GetComponent<Text>();

        m_goPanelPresent = m_goHideParent.transform.FindChild("PanelPresent").gameObject;
        m_goPanelDiamond = m_goHideParent.transform.FindChild("PanelDiamond").gameObject;
        m_DiamondRate = m_goHideParent.transform.FindChild("PanelDiamond").FindChild("ImageDiamondRate")
            .GetComponent<Image>();

        m_goUnlockTip = m_goPopupParent.transform.FindChild("ImageAni").gameObject;
        m_goUnlockTip.SetActive(false);

        m_trCoinShowPos = m_goPopupParent.transform.FindChild("PosCoinShow");
        m_goPopupParent.SetActive(false);

        // Both inner buttons route to OnClickOther, which tells them apart by comparing the
        // clicked GameObject.
        CustomEventTrigger.Get(m_btnUnlockGun.gameObject, 2).onClick += OnClickOther;
        CustomEventTrigger.Get(m_btnUnlockCheck.gameObject, 0).onClick += OnClickOther;
    }

    private void Start()
    {
        m_lNowDiamond = 0;
        m_nNextDiamond = 0;
        m_nUnlockAward = 100;
        m_nNextCoinCost = 8;

        m_sNowDiamond.text = m_lNowDiamond + "/" + m_nNextDiamond;
        m_sUnlockPresent.text = m_nUnlockAward.ToString();
        m_sNextCannontypeCost.text = m_nNextCoinCost.ToString();
    }

    private void OnClickOther(GameObject btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnUnlockGun.gameObject)
        {
            GameLogic.instance.ClientUnlockCannon();
            DataeyeStatistic.Record("游戏-主界面-解锁炮");
        }
        else if (btn == m_btnUnlockCheck.gameObject)
        {
            DataeyeStatistic.Record("游戏-主界面-解锁炮信息");
            UIGamePanelUnlockInfo.instance.Show();
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnPanelContantShow)
        {
            // The toggle flips the last requested state, so a second click hides even if the
            // slide-in tween has not finished.
            ShowPanel(!m_bCurrentShowState);
            return;
        }
    }

    public void ShowPanel(bool bShow)
    {
        // Any pending auto-hide is cancelled before every show or hide request, so at most one
        // timer is armed.
        CancelInvoke(nameof(AutoHide));
        if (bShow)
        {
            m_goHideParent.SetActive(true);
            m_goPopupParent.SetActive(true);
            m_goPopupParent.GetComponent<RectTransform>().DOAnchorPos(m_v3MoveShowPos, 0.25f)
                .OnComplete(() => { OnMoveDone(bShow); });
            // Auto-hide is armed only while the diamond bar is below full; with a full bar the
            // unlock offer stays on screen.
            if (m_DiamondRate.fillAmount < 1)
            {
                Invoke(nameof(AutoHide), m_fAutoHideTime);
            }
        }
        else
        {
            // With a full bar the hide request moves nothing, yet m_bCurrentShowState still
            // becomes false, so the next toggle click asks to show again.
            if (m_DiamondRate.fillAmount < 1)
            {
                m_goPopupParent.GetComponent<RectTransform>().DOAnchorPos(m_v3MoveHidePos, .25f)
                    .OnComplete(() => { OnMoveDone(bShow); });
            }
        }

        m_bCurrentShowState = bShow;
    }

    /// <summary>
    /// Runs when a slide finishes: after hiding, both containers are deactivated; after showing,
    /// HideParent is kept active.
    /// </summary>
    private void OnMoveDone(bool bShow)
    {
        if (!bShow)
        {
            m_goHideParent.SetActive(false);
            m_goPopupParent.SetActive(false);
        }
        else
        {
            m_goHideParent.SetActive(true);
        }
    }

    void AutoHide()
    {
        ShowPanel(false);
    }

    void ResetTimeInvoke()
    {
        CancelInvoke(nameof(AutoHide));
        Invoke(nameof(AutoHide), m_fAutoHideTime);
    }

    /// <summary>
    /// Acts only when LockInfoDty holds a type above nNowtype. With enough diamonds it shows the
    /// reward panel and unlock tip and opens the popup without auto-hide. Otherwise it shows the
    /// diamond progress: with bIsAdd true it opens the popup with a fresh timer. With bIsAdd false
    /// it only restarts the timer, and only when the popup is already open.
    /// </summary>
    void CheckLvUpCannontype(int nNowtype, long lNowdiamond, bool bIsAdd)
    {
        if (FishGameCfg.LockInfoDty.ContainsKey(nNowtype + 1))
        {
            m_nNextDiamond = FishGameCfg.GetLockInfo_DiamondCost(nNowtype);
            if (lNowdiamond >= m_nNextDiamond)
            {
                m_goPanelPresent.SetActive(true);
                m_goPanelDiamond.SetActive(false);
                m_goUnlockTip.SetActive(true);
                if (m_nNextDiamond > 0)
                {
                    // Fill is the stored diamond count over the cost, e.g. 30 of 120 gives 0.25;
                    // UpdateNowCannonType has already set m_lNowDiamond to lNowdiamond. A cost of
                    // 0 or less shows a full bar instead of dividing.
                    m_DiamondRate.fillAmount = (float)m_lNowDiamond / m_nNextDiamond;
                }
                else
                {
                    m_DiamondRate.fillAmount = 1;
                }

                m_goUnlockTip.SetActive(true);
                // The fill is set before ShowPanel reads it; diamonds meet the cost here, so the
                // fill is at least 1 and ShowPanel arms no auto-hide.
                ShowPanel(true);

                CancelInvoke(nameof(AutoHide));
            }
            else
            {
                m_goPanelPresent.SetActive(false);
                m_goPanelDiamond.SetActive(true);
                m_goUnlockTip.SetActive(false);
                if (m_nNextDiamond > 0)
                {
                    m_DiamondRate.fillAmount = (float)m_lNowDiamond / m_nNextDiamond;
                }
                else
                {
                    m_DiamondRate.fillAmount = 1;
                }

                // A quiet update (bIsAdd false) never pops the popup open; it only extends the
                // timer of one already showing.
                if (bIsAdd)
                {
                    ShowPanel(true);

                    CancelInvoke(nameof(AutoHide));
                    Invoke(nameof(AutoHide), m_fAutoHideTime);
                }
                else
                {
                    if (m_bCurrentShowState)
                    {
                        CancelInvoke(nameof(AutoHide));
                        Invoke(nameof(AutoHide), m_fAutoHideTime);
                    }
                }
            }
        }
        else
        {
            Debug.LogError("全部炮塔已解锁");
        }
    }

    /// <summary>
    /// Cost and award are read for the current type, while the gun value is read for nNowCannonType
    /// + 1. The texts are written before CheckLvUpCannontype reads the cost again and picks the
    /// layout.
    /// </summary>
    public void UpdateNowCannonType(int nNowCannonType, long lDiamond, bool bIsAdd)
    {
        m_lNowDiamond = lDiamond;
        m_nNextDiamond = FishGameCfg.GetLockInfo_DiamondCost(nNowCannonType);
        m_nUnlockAward = FishGameCfg.GetLockInfo_Award(nNowCannonType);
        m_nNextCoinCost = FishGameCfg.GetLockInfo_GunValue(nNowCannonType + 1);

        m_sNowDiamond.text = m_lNowDiamond + "/" + m_nNextDiamond;
        m_sUnlockPresent.text = m_nUnlockAward.ToString();
        m_sNextCannontypeCost.text = m_nNextCoinCost.ToString();
        CheckLvUpCannontype(nNowCannonType, lDiamond, bIsAdd);
    }

    public void Show(bool bShow)
    {
        // The active state is changed only when it differs from the requested one.
        if (bShow != m_goPanelParent.activeSelf)
        {
            m_goPanelParent.SetActive(bShow);
        }
    }

    public void UnlockSuc(int nRewardGold)
    {
        if (GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID))
        {
            // Reward coins burst from the popup's PosCoinShow anchor, and only when the local
            // player's chair is in the player table.
            GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].BoomJumpCoin(nRewardGold, m_trCoinShowPos.position);
        }


        // Hides the popup 1.6 s later; ShowPanel(false) slides it out only if the bar is below
        // full at that moment.
        Invoke(nameof(AutoHide), 1.6f);
        AudioCtr.instance.PlayEffectAudio("unlockgun");
    }
}
