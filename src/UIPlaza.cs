/*
 * Drives the main hall screen. Awake attaches every hall panel component to this object and wires
 * the menu buttons, and Start requests gold and red packets, plus friends and VIP data when
 * arriving from login. After a login it also runs a chain of startup pop-ups. Each pop-up it opens
 * receives a hide callback that calls ShowListPanel again to move to the next step. A collapsible
 * "more" button panel hides itself after a delay, and clicks on its buttons restart that delay.
 * The class also handles Escape, the exit back to the login scene and the switch to the game-table
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIPlaza : MonoBehaviour
{
    private const string TAG = "UIPlaza-> ";
    public static UIPlaza instance = null;

    public GameObject btnTipExit;
    public GameObject btnSet;
    public GameObject m_goBtnKefu;
    public GameObject m_goBtnHelp;
    public GameObject m_goBtnNotice;
    public GameObject m_goBtnMail;
    GameObject m_goBtnMailDot;
    public GameObject m_btnQuickStart;
    Button m_btnShare;
    List<GlobalDef.TagGameServer> roomList = new List<GlobalDef.TagGameServer>();
    /// <summary>
    /// 错误重新登录提示，全局变量
    /// </summary>
    public static bool m_bErrorLogin;

    public Transform m_trPanelBtnMore;
    public Transform m_trPanelPopBtns;
    Button m_btnMoreShow;
    Button m_btnMoreHide;
    /// <summary>
    /// Seconds the pop-up button panel stays open without a click on one of its buttons.
    /// </summary>
    float m_fPopBtnsAutoHide = 8f;
    
    /// <summary>
    /// Step counter for ShowListPanel; steps 1 to 4 select the notice, sign-in, month-card and
    /// promotion pop-ups.
    /// </summary>
    int m_nNowPanelID = 0;
    /// <summary>
    /// Most earlier pop-ups for which the step-4 promotion may still appear.
    /// </summary>
    int m_nMaxShowPanelCount = 3;
    /// <summary>
    /// Number of startup pop-ups actually opened in this chain.
    /// </summary>
    int m_nRealShowedCount = 0;
    void Awake()
    {
        GameScene.s_iCurSceneID = 3;
        // Each Awake overwrites instance, so it points at the newest hall.
        instance = this;
        // Panels are added here in Awake so their instances exist before Start and the coroutines
        // below use them.
        AddUIComponent();

        m_goBtnMailDot = m_goBtnMail.transform.FindChild("ImageDot").gameObject;
        m_goBtnMailDot.SetActive(false);

        CustomEventTrigger.Get(btnTipExit).onClick += OnClickDo;
        CustomEventTrigger.Get(btnSet).onClick += OnClickDo;
        CustomEventTrigger.Get(m_goBtnHelp).onClick += OnClickDo;
        CustomEventTrigger.Get(m_goBtnKefu).onClick += OnClickDo;
        CustomEventTrigger.Get(m_goBtnNotice).onClick += OnClickDo;
        CustomEventTrigger.Get(m_btnQuickStart).onClick += OnClickDo;
        CustomEventTrigger.Get(m_goBtnMail).onClick += OnClickDo;
        DataGameDeal.s_bPause = false;
        m_btnMoreShow = m_trPanelBtnMore.FindChild("ButtonShow").GetComponent<Button>();
        m_btnMoreHide = m_trPanelBtnMore.FindChild("ButtonHide").GetComponent<Button>();
        m_btnMoreShow.onClick.AddListener(() => { OnClick(m_btnMoreShow); });
        m_btnMoreHide.onClick.AddListener(() => { OnClick(m_btnMoreHide); });

        // Called last because it needs both "more" buttons found above.
        ShowPopBtns(false);
    }

    void Start()
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        SetsCtr.ForceModuleActive();
        UIPublicRollMessage.instance.ClearMsg();
        MsgHallDeal.instance.SendUpdateGold();
        AudioCtr.instance.PlayPlazaBgm();
        MsgHallDeal.instance.SendGetRedPacketList();
        //判断是否从登录界面进入游戏大厅
        if (Constant.s_bFromLogin)
        {
            // Clearing the flag means a later return to the hall from a game does not repeat the
            // login-only requests and pop-ups.
            Constant.s_bFromLogin = false;
            MsgHallDeal.instance.SendGetFriendList();
            //刷新一次vip数据
            DataStorage.RefreshVipData(null);
            StartCoroutine(CheckPanelShow());
        }

        UIPanelFunction.instance.ShowButtonShare(true);
        UIPanelMail.instance.SetMailStateCallBack(BtnMailStateCallBack);
    }

    IEnumerator CheckPanelShow()
    {
        // After 0.3 s, any first top-up amount is reported once and then zeroed so it is not
        // reported again; the pop-up chain then starts from step 0.
        yield return new WaitForSeconds(0.3f);
        if(GlobalUnits.s_gUserData.lFirstFillGold > 0)
        {
            //提示
            UIPublicSmallTip.instance.AddMsg("尊敬的VIP玩家，系统已为您补上XXX鱼币！".Replace("XXX", GlobalUnits.s_gUserData.lFirstFillGold.ToString()), 0);
            GlobalUnits.s_gUserData.lFirstFillGold = 0;
        }
        m_nNowPanelID = 0;
        ShowListPanel();
    }

    void Update()
    {
        // For one channel version, Escape calls the channel SDK's exit. Otherwise it toggles the
        // exit confirmation: it closes the confirmation if open, or else opens it with ExitHall as
        // the confirm action.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            //弹出是否退出游戏提示
            if (Constant.s_nQudaoVersion == (int)ConstantVersion.EmQuDaoVersion.HUAWEI)
            {
                QuDaoHelper.instance.QuDaoSDKExit();
            }
            else if (UIPublicPanelTipExit.instance.ShowState)
            {
                UIPublicPanelTipExit.instance.Hide(true);
            }
            else
            {
                UIPublicPanelTipExit.instance.Show(ExitHall);
            }
        }
    }

    void AddUIComponent()
    {
        Util.AddAnyComponent<UIPanelPersonInfo>(gameObject);
        Util.AddAnyComponent<UIPanelMeiRiLogonReward>(gameObject);
        Util.AddAnyComponent<UIPanelFunction>(gameObject);
        Util.AddAnyComponent<UIPanelRankingList>(gameObject);
        Util.AddAnyComponent<UIPanelYueKaGuiZu>(gameObject);
        Util.AddAnyComponent<UIPanelVip2>(gameObject);
        Util.AddAnyComponent<UIPanelPackage>(gameObject);
        Util.AddAnyComponent<UIPanelPropInfo>(gameObject);
        Util.AddAnyComponent<UIPanelPropGive>(gameObject);
        Util.AddAnyComponent<UIPanelPropBuy>(gameObject);
        Util.AddAnyComponent<UIPanelPropSell>(gameObject);
        Util.AddAnyComponent<UIPanelShareReward>(gameObject);
        Util.AddAnyComponent<UIPanelActivity>(gameObject);
        Util.AddAnyComponent<UIPanelYueKaLogonReward>(gameObject);
        Util.AddAnyComponent<UIPanelMail>(gameObject);
        Util.AddAnyComponent<UIPanelMailTip>(gameObject);
        //好友
        Util.AddAnyComponent<UIPanelFriend>(gameObject);
        Util.AddAnyComponent<UIPanelAddFriend>(gameObject);
        Util.AddAnyComponent<UIPanelAddFriendConform>(gameObject);
        Util.AddAnyComponent<UIPanelFriendSendGift>(gameObject);
        Util.AddAnyComponent<UIPanelFriendBecomeVipTip>(gameObject);
        Util.AddAnyComponent<UIPanelFriendNoItemTip>(gameObject);
        Util.AddAnyComponent<UIPanelFriendSelectCountTip>(gameObject);
        Util.AddAnyComponent<UIPanelFriendSendGiftSureTip>(gameObject);
        //商城
        Util.AddAnyComponent<UIPanelShangCheng>(gameObject);
        Util.AddAnyComponent<UIPanelSCPropBuy>(gameObject);
        Util.AddAnyComponent<UIPanelQuickUnlock>(gameObject);
        //特惠、每日礼包
        Util.AddAnyComponent<UIPanelTeHui>(gameObject);
        Util.AddAnyComponent<UIPanelMeiRiLiBao>(gameObject);
        Util.AddAnyComponent<UIPanelShouChong>(gameObject);
        Util.AddAnyComponent<UIPanelWXTeQuan>(gameObject);

        Util.AddAnyComponent<UIPanelHelp>(gameObject);
        Util.AddAnyComponent<UIPanelRoomMsg>(gameObject);
        Util.AddAnyComponent<UIPanelNotice>(gameObject);
        StartCoroutine(CheckUIInit());
    }

    IEnumerator CheckUIInit()
    {
        // The two Init calls run 0.2 s after the components were added.
        yield return new WaitForSeconds(0.2f);
        UIPanelRoomMsg.instance.Init();
        UIPanelNotice.instance.Init();
    }

    /// <summary>
    /// Advances one step per call. A step that opens a panel returns and passes a callback that
    /// calls this method again when the panel closes. A step with nothing to show falls through to
    /// the recursive call at the end. Steps 5 and up match no branch, so the chain runs on until
    /// the counter reaches 11 and the guard stops it. For example, if none of steps 1 to 4 show
    /// anything, one call recurses through steps 1 to 11 and returns.
    /// </summary>
    void ShowListPanel()
    {
        if(m_nNowPanelID > 10)
        {
            return;
        }
        m_nNowPanelID += 1;
        if (m_nNowPanelID == 1)
        {
            string sNoticeTipNeed = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.NoticeNeedTip, string.Empty);
            // The notice opens only while the stored flag is not "1", and the flag is saved as
            // soon as it opens, so it appears once per set of stored preferences.
            if (!sNoticeTipNeed.Equals("1"))
            {
                m_nRealShowedCount += 1;
                UIPanelNotice.instance.Show();
                UIPanelNotice.instance.SetHideCallBack(m_nNowPanelID, new Action(() =>
                {
                    ShowListPanel();
                }));
                LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.NoticeNeedTip, "1");
                return;
            }
        }
        else if(m_nNowPanelID == 2)
        {
            //显示签到界面
            UInt32 nDayFlag = GlobalUnits.s_gUserData.nDayFlag;
            // The sign-in pop-up opens when nDayFlag is non-zero and the player has not signed in
            // yet.
            if (nDayFlag > 0 && DataStorage.AlreadyQianDao == false)
            {
                m_nRealShowedCount += 1;
                UIPanelMeiRiLogonReward.instance.Show();
                UIPanelMeiRiLogonReward.instance.SetHideCallBack(m_nNowPanelID, new Action(() =>
                {
                    ShowListPanel();
                }));
                return;
            }
        }
        else if( m_nNowPanelID == 3)
        {
            int nMonth = DataStorage.FishParamResult.nVipMonth;
            bool bGetFlag = GlobalUnits.s_gUserData.bGetVipMonthRewardFlag;
            // The month-card pop-up opens when the player has a month-card level and the reward
            // flag is set.
            if (nMonth > 0 && bGetFlag == true)
            {
                m_nRealShowedCount += 1;
                UIPanelYueKaLogonReward.instance.Show();
                UIPanelYueKaLogonReward.instance.SetHideCallBack(m_nNowPanelID, new Action(() =>
                {
                    ShowListPanel();
                }));
                return;
            }
        }
        else if (m_nNowPanelID == 4)
        {
            // The special-offer branch comes first: if its button is showing, the daily gift
            // branch is not tried, even when the offer was already shown today. With the limit 3,
            // a count of 3 earlier pop-ups still passes and a count of 4 does not.
            if (UIPanelFunction.instance.CheckIfTeHuiShowed() && m_nRealShowedCount <= m_nMaxShowPanelCount)
            {
                DateTime dtLastShow;
                bool bNowShowing = false;
                // If reading or parsing the stored time throws, bNowShowing stays false and the
                // panel counts as not shown today.
                try
                {
                    dtLastShow = TimeUtil.StringToDateTime(LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.TeHuiLastShowedTime, string.Empty));
                    bNowShowing = TimeUtil.IsTheSameDay(dtLastShow, DateTime.Now);
                }
                catch (Exception)
                {
                }
                if (!bNowShowing)
                {
                    m_nRealShowedCount += 1;
                    UIPanelTeHui.instance.Show();
                    UIPanelTeHui.instance.SetHideCallBack(m_nNowPanelID, new Action(() =>
                    {
                        ShowListPanel();
                    }));
                    // Storing the current time limits the automatic offer to once per day.
                    LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.TeHuiLastShowedTime, DateTime.Now.ToString());
                    return;
                }
            }
            else if (UIPanelFunction.instance.CheckIfBtnShowed(UIPanelFunction.EmFuncBtns1.MeiRi) && m_nRealShowedCount <= m_nMaxShowPanelCount)
            {
                DateTime dtLastShow;
                bool bNowShowing = false;
                try
                {
                    dtLastShow = TimeUtil.StringToDateTime(LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.MeiRiLiBaoLastShowedTime, string.Empty));
                    bNowShowing = TimeUtil.IsTheSameDay(dtLastShow, DateTime.Now);
                }
                catch (Exception)
                {
                }
                // When the gift was not shown today, this step returns whether or not the gift can
                // be bought. If it cannot be bought, no callback is registered and no later step
                // runs.
                if (!bNowShowing)
                {
                   if (UIPanelMeiRiLiBao.instance.CanBuyNow)
                    {
                        m_nRealShowedCount += 1;
                        UIPanelMeiRiLiBao.instance.Show();
                        UIPanelMeiRiLiBao.instance.SetHideCallBack(m_nNowPanelID, new Action(() =>
                        {
                            ShowListPanel();
                        }));
                        LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.MeiRiLiBaoLastShowedTime, DateTime.Now.ToString());
                    }
                    return;
                }
            }
        }
        // A step that showed nothing moves straight on to the next step.
        ShowListPanel();
    }

    public void ShowTip(string msg)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        UIPublicPanelTip.instance.Show(msg, null, false);
    }

    public void LoadGame()
    {
        StartCoroutine(LoadTable());
    }

    IEnumerator LoadTable()
    {
        // Pauses game data handling, waits one frame, then stores table scene ID 4 in GameScene
        // before opening the loading scene.
        DataGameDeal.s_bPause = true;
        yield return new WaitForEndOfFrame();
        GameScene.s_iLoadingTargetSceneID = 4;
        AsyncOperation asyncLevel = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameScene.c_iSceneLoadingID);
        yield return asyncLevel;
    }

    uint m_uMailID = 100;
    uint m_uPropCount = 1;
    /// <summary>
    /// Builds a mail entry. Each call takes the next ID counting up from 100 and the next prop
    /// count counting up from 1, so the first call gives ID 100 with count 1 and the second gives
    /// ID 101 with count 2.
    /// </summary>
    GlobalDef.tagMailInfo CreateAMail()
    {
        GlobalDef.tagMailInfo info = new GlobalDef.tagMailInfo();
        info.dwID = m_uMailID++;
        info.wType = 1;
        info.wItemCount = 1;
        info.wReadGetFlag = 0;
        info.iSendTime = 1496992225L;
        info.PropItem = new GlobalDef.tagPropItemInfo[1];
        info.PropItem[0].dwPropID = 0;
        info.PropItem[0].dwCount = m_uPropCount++;
        return info;
    }

    void BtnMailStateCallBack(bool bNeedShow)
    {
        m_goBtnMailDot.SetActive(bNeedShow);
    }
    /// <summary>
    /// Shows exactly one of the show and hide buttons, and sets the pop-up panel to the requested
    /// state. Any pending auto-hide is cancelled first so at most one is queued, and a new one is
    /// queued only when opening.
    /// </summary>
    void ShowPopBtns(bool bShow)
    {
        CancelInvoke("AutoHidePopBtns");
        m_btnMoreShow.gameObject.SetActive(!bShow);
        m_btnMoreHide.gameObject.SetActive(bShow);
        m_trPanelPopBtns.gameObject.SetActive(bShow);
        if (bShow)
        {
            Invoke("AutoHidePopBtns", m_fPopBtnsAutoHide);
        }
    }

    /// <summary>
    /// Restarts the 8 s countdown; clicks on the buttons inside the pop-up panel call this.
    /// </summary>
    void ResetPopBtnsAutoHide()
    {
        CancelInvoke("AutoHidePopBtns");
        Invoke("AutoHidePopBtns", m_fPopBtnsAutoHide);
    }

    void AutoHidePopBtns()
    {
        ShowPopBtns(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if(btn == m_btnMoreShow)
        {
            ShowPopBtns(true);
            DataeyeStatistic.Record("大厅-主界面-船锚");
        }
        else if(btn == m_btnMoreHide)
        {
            ShowPopBtns(false);
        }
    }

    void OnClickDo(GameObject btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == btnTipExit)
        {
            UIPublicPanelTipExit.instance.Show(ExitHall);
            DataeyeStatistic.Record("大厅-主界面-返回");
        }
        else if (btn == btnSet)
        {
            ResetPopBtnsAutoHide();
            UIPublicPanelGameSet.instance.Show();
            DataeyeStatistic.Record("大厅-主界面-设置");
        }
        else if(btn == m_goBtnMail)
        {
            UIPanelMail.instance.Show();
            DataeyeStatistic.Record("大厅-主界面-邮件");
        }
        else if (btn == m_goBtnNotice)
        {
            ResetPopBtnsAutoHide();
            UIPanelNotice.instance.Show();
            DataeyeStatistic.Record("大厅-主界面-公告");
        }
        else if (btn == m_goBtnHelp)
        {
            ResetPopBtnsAutoHide();
            UIPanelHelp.instance.Show();
            DataeyeStatistic.Record("大厅-主界面-帮助");
        }
        else if (btn == m_btnQuickStart)
        {
            RoomList3D.instance.QuickLogon();
            DataeyeStatistic.Record("大厅-主界面-马上玩");
        }
        else if (btn == m_goBtnKefu)
        {
            ResetPopBtnsAutoHide();
            // Opens a confirmation dialog. On confirm, the game ID, VIP level and month-card level
            // are sent as JSON user data with the user ID, and then the service window opens. The
            // menu click itself is recorded whatever the answer.
            UIPublicPanelTip.instance.ShowWithBts("您正在联系客服，是否有问题需要反馈？", (bFlag) => {
                if (bFlag)
                {
                    DataeyeStatistic.Record("登录-客服-打开");
                    SDKFunction.QiYuUserDataItem[] liuserDatas = new SDKFunction.QiYuUserDataItem[3];
                    liuserDatas[0] = new SDKFunction.QiYuUserDataItem("account", "GameID", GlobalUnits.s_gUserData.dwGameID.ToString());
                    liuserDatas[1] = new SDKFunction.QiYuUserDataItem("account", "vip", DataStorage.FishParamResult.nVipOrder.ToString());
                    liuserDatas[2] = new SDKFunction.QiYuUserDataItem("account", "monthcard", DataStorage.FishParamResult.nVipMonth.ToString());
                    string sData = Util.ToJsonStr(liuserDatas);
                    Debug.Log("sData");
                    SDKFunction.instance.QiYuKeFu_SetUserInfo((int)GlobalUnits.s_gUserData.dwUserID, sData);
                    SDKFunction.instance.QiYuKeFu_Open("快乐渔夫", "大厅界面", "快乐渔夫", "");
                }
                else
                {
                    DataeyeStatistic.Record("登录-客服-关闭");
                }
            }, true);
            DataeyeStatistic.Record("大厅-主界面-客服");
        }
    }

    private void OnApplicationQuit()
    {
        // On quit, the room login socket is closed and the customer-service SDK is logged out.
        GlobalUnits.Instance().CloseRoomLoginSocket();
        SDKFunction.instance.QiYuKeFu_LogOut();
    }

    public void ShowTipErrorExit(string msg)
    {
        UIPublicPanelTip.instance.Show(msg, () =>
        {
            ExitHall();
        }, false);
    }

    /// <summary>
    /// 退出大厅流程
    /// </summary>
    public void ExitHall()
    {
        Debug.Log("UIPlaza-> ExitHall 关闭大厅socket");
        // The hall connection is closed first, and the login scene is loaded a frame later.
        GlobalUnits.Instance().CloseUserLoginSocket();
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForEndOfFrame();
        // The handler is subscribed before the load and removes itself on the first sceneLoaded,
        // so it hides the cover panel once in the new scene. Being static, it needs no reference
        // to this hall.
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnExitHallSceneLoaded;
        AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameScene.c_iSceneLoginID);
        yield return op;
        UIPublicPanelKeepOut.instance.Hide(true);
    }

    private static void OnExitHallSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnExitHallSceneLoaded;
        UIPublicPanelKeepOut.instance.Hide(true);
    }

    public void UpdateGoldAndDiamond()
    {
        // Pushes the current gold and diamond amounts to the three panels that display them.
        UIPanelPersonInfo.instance.UpdateGoldAndDiamondNum();
        UIPanelPackage.instance.UpdateGoldAndDiamondNum();
        UIPanelShangCheng.instance.UpdateGoldAndDiamondNum();
    }

}
