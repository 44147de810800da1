/*
 * Drives the login screen. Awake creates the shared AssetLoad object, finds the login, terms,
 * settings and exit buttons, routes them to OnClickDo, and sets the version string for the current
 * platform. Start schedules ActiveGame, which resets state and sends the check, update,
 * WX-availability and notice steps. On the first open in a process, ActiveGame waits
 * s_fStartWaitTime and audio is loaded; on later opens it runs at once and the old session is
 * logged out. Update ignores input until ActiveGame sets s_bCanStart. Every login button except
 * the channel one needs the terms checkbox ticked first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class UILogin : MonoBehaviour
{
    const string TAG = "UILogin-> ";
    /// <summary>
    /// Set in Awake to this object's own UILogin component, so the login screen that woke most
    /// recently is the one reachable through this field.
    /// </summary>
    public static UILogin instance;
    //登录快捷按键
    public GameObject btnQuickLogin1;
    public GameObject btnQuickLogin2;
    public GameObject btnQuickLogin3;
    public GameObject btnQuickLogin4;
    /// <summary>
    /// These four are found by path under LoginBtns in Awake rather than assigned in the inspector,
    /// so the child names must match those paths or Awake fails.
    /// </summary>
    private GameObject btnQuickLogin;
    private GameObject btn91YLogin;
    private GameObject btnWXLogin;
    private GameObject m_goBtnQuDaoLogin;
    //客服设置按键
    public GameObject btnKeFu;
    public GameObject btnExit;
    public GameObject btnSet;
    public GameObject btnIsCheckSet;
    private bool m_bSendActive;
    public static bool startLoadingScene;
    private bool m_bTipExitShowed;
    private float m_fKeepOutTime;
    private bool m_bSendWait;
    private GameObject m_btnServiceCkeck;
    private GameObject m_goImgServiceCover;
    private GameObject m_btnService;
    public Text m_teVersion;
    /// <summary>
    /// Delay in seconds before ActiveGame runs on the first open; later opens run it with no delay.
    /// </summary>
    public static float s_fStartWaitTime;
    /// <summary>
    /// Gates Update: it is false until ActiveGame has run, so Escape is ignored during the start
    /// delay. Being static, it stays true when this screen is loaded again.
    /// </summary>
    public static bool s_bCanStart;
    /// <summary>
    /// Single-field structs wrapping a long, a double and an int.
    /// </summary>
    public struct StLong
    {
        public long a;
    };

    public struct StDouble
    {
        public double a;
    };

    public struct StInt
    {
        public int a;
    };

    /// <summary>
    /// Runs before Start, so the button fields and the version string are ready before ActiveGame
    /// or any click needs them.
    /// </summary>
    void Awake()
    {
        //初始化ASSETLOAD
        CreatePrefab("AssetLoad");
        // Records scene ID 1 as the current scene in GameScene.
        GameScene.s_iCurSceneID = 1;
        instance = gameObject.GetComponent<UILogin>();
        //添加组件
        AddComponent();
        //添加UI点击事件
        btnQuickLogin = transform.FindChild("LoginBtns/BtnQuickLogin").gameObject;
        btn91YLogin = transform.FindChild("LoginBtns/Btn91YLogin").gameObject;
        btnWXLogin = transform.FindChild("LoginBtns/BtnWXLogin").gameObject;
        m_goBtnQuDaoLogin = transform.FindChild("LoginBtns/BtnQuDaoLogin").gameObject;
        // The four inspector-assigned quick-login buttons share one handler. All other buttons go
        // to OnClickDo, which tells them apart by comparing references.
        CustomEventTrigger.Get(btnQuickLogin1).onClick += OnClickQuickLoginDo;
        CustomEventTrigger.Get(btnQuickLogin2).onClick += OnClickQuickLoginDo;
        CustomEventTrigger.Get(btnQuickLogin3).onClick += OnClickQuickLoginDo;
        CustomEventTrigger.Get(btnQuickLogin4).onClick += OnClickQuickLoginDo;
        CustomEventTrigger.Get(btnQuickLogin).onClick += OnClickDo;
        CustomEventTrigger.Get(btn91YLogin).onClick += OnClickDo;
        CustomEventTrigger.Get(btnWXLogin).onClick += OnClickDo;
        CustomEventTrigger.Get(m_goBtnQuDaoLogin).onClick += OnClickDo;
        CustomEventTrigger.Get(btnKeFu).onClick += OnClickDo;
        CustomEventTrigger.Get(btnExit).onClick += OnClickDo;
        CustomEventTrigger.Get(btnSet).onClick += OnClickDo;   
        CustomEventTrigger.Get(btnIsCheckSet).onClick += OnClickDo;
        // PanelService holds the terms checkbox. Its ImageCover child is the tick:
        // CheckTipServiceSure reads whether it is active, and m_btnServiceCkeck toggles it.
        Transform panelService = transform.FindChild("PanelService");
        m_btnServiceCkeck = panelService.FindChild("ButtonCheck").gameObject;
        m_goImgServiceCover = m_btnServiceCkeck.transform.FindChild("ImageCover").gameObject;
        m_btnService = panelService.FindChild("BtnService").gameObject;
        CustomEventTrigger.Get(m_btnServiceCkeck).onClick += OnClickDo;
        CustomEventTrigger.Get(m_btnService).onClick += OnClickDo;      
        // Cleared first so the version never keeps a value from an earlier load, then filled in
        // for each platform.
        Constant.s_sApplicationVersion = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            Constant.s_sApplicationVersion = Application.version;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Constant.s_strApplicationVersionNoSite = SDKFunction.instance.IOS_Get_Version();
            // On iOS the version is the native app version with unionid and siteid appended. For
            // example, 1.2.0 with ids 5 and 12 gives 1.2.0.5.12. The bare version is kept in
            // s_strApplicationVersionNoSite.
            Constant.s_sApplicationVersion = Constant.s_strApplicationVersionNoSite + "." + Constant.c_nUnionid + "." + Constant.c_nSiteid;
            Debug.Log("s_strApplicationVersionNoSite:" + Constant.s_strApplicationVersionNoSite);
            Debug.Log("s_sApplicationVersion:" + Constant.s_sApplicationVersion);
        }
        else
        {
            Constant.s_sApplicationVersion = Application.version;
        }

		// Shown with a leading v, as in v1.2.0.
		m_teVersion.text = "v" + Constant.s_sApplicationVersion;
        // Crash reporting is configured with the union-site id and the version just built, so this
        // call must come after the platform branch.
        BuglyAgent.ConfigDefault("" + Constant.s_sUnionSiteid, Constant.s_sApplicationVersion, string.Empty, 0);

        //HK专用处理
        btnIsCheckSet.SetActive(false);
        btnQuickLogin.SetActive(false);
        btn91YLogin.SetActive(true);
        btnWXLogin.SetActive(true);
        m_goBtnQuDaoLogin.SetActive(false);
    }

    void Start()
    {
        Constant.s_bFromLogin = true;
        // s_bFirstOpen stays true only until the first login screen is destroyed, so this branch
        // is the cold-start path.
        if (s_bFirstOpen)
        {
            //激活游戏流程
            Invoke("ActiveGame", s_fStartWaitTime);
            //加载音效
            Invoke("LoadAudio", 1f);
        }
        else
        {
            //激活游戏流程
            Invoke("ActiveGame", 0);
            //播放登录音乐
            AudioCtr.instance.PlayLoginBgm();
            // When a channel build returns to this screen, the channel SDK session is logged out
            // before any new login.
            if (Constant.s_nQudaoVersion == 1)
            {
                QuDaoHelper.instance.LogoutSdk();
            }
        }

        if (Constant.s_enAppVersionType == Constant.EnAppVersionType.LocalTest)
        {
            BuglyAgent.ConfigDebugMode(false);
        }
        else
        {
            BuglyAgent.ConfigDebugMode(true);
        }

        BuglyAgent.InitWithAppId(Constant.s_strBuglyAPPIDAndroid);
        // Two seconds after InitWithAppId, BuglyAgentcatch enables the exception handler, and it
        // does so only for LocalTest builds.
        Invoke("BuglyAgentcatch", 2);

        // Channel builds replace the login buttons set up in Awake with the single channel login
        // button.
        if (Constant.s_nQudaoVersion == 1)
        {
            SetQudaoLoginUI();
        } 

        if ( Constant.s_enAppVersionType == Constant.EnAppVersionType.LocalTest )
        {
            // The IP-select panel is created only if no active object of that name exists. It is
            // parented to this screen with unit scale at the local origin.
            GameObject panelIPsetEdit = GameObject.Find("PanelIPsetToggleGroup");
            if (panelIPsetEdit == null)
            {
                panelIPsetEdit = (GameObject)GameObject.Instantiate(AssetsLoadCtr.GetUIPrefab("Login/PanelIPsetToggleGroup"));
                panelIPsetEdit.transform.parent = transform;
                panelIPsetEdit.transform.localScale = Vector3.one;
                panelIPsetEdit.transform.localPosition = Vector3.zero;
                panelIPsetEdit.SetActive(true);
                panelIPsetEdit.name = "PanelIPsetToggleGroup";
            }
        }

        if ( Constant.s_enAppVersionType == Constant.EnAppVersionType.LocalTest || Constant.s_enAppVersionType == Constant.EnAppVersionType.IntranetTest )
        {
            // The log canvas is left unparented at scene root. The name lookup prevents a second
            // copy while one is active.
            GameObject canvasLog = GameObject.Find("CanvasLog");
            if (canvasLog == null)
            {
                canvasLog = (GameObject)GameObject.Instantiate(AssetsLoadCtr.GetUIPrefab("Public/CanvasLog"));
				canvasLog.SetActive(true);
				canvasLog.name = "CanvasLog";
            }
			
        }
    }
    /// <summary>
    /// Instantiates Resources/Prefab/&lt;sName&gt; and names it sName, unless an active object of
    /// that name already exists. If the resource is missing, nothing is created.
    /// </summary>
    void CreatePrefab(string sName)
    {
        GameObject go = GameObject.Find(sName);
        if (go == null)
        {
            GameObject originGameObject = Resources.Load<GameObject>("Prefab/" + sName);
            if (originGameObject)
            {
                go = (GameObject)Instantiate(originGameObject);
                go.SetActive(true);
                go.name = sName;
            }
        }
    }

    /// <summary>
    /// Asks the web interface for check mode. An isCheck of 1 sets s_bIsCheck and replaces s_sIP;
    /// any other number clears the flag. Both paths then call SetIpv6 and CheckShowLoginUI. A
    /// failure only shows its message as a small tip.
    /// </summary>
    private void DelayCheckConfirm()
    {
        WebInterface.instance.GetGameIsCheck(
            delegate (IsCheckResult isCheckResult)
            {          
                if (int.Parse(isCheckResult.isCheck) == 1)
                {
                    Constant.s_bIsCheck = true;
                    SetHongkongIP();
                }
                else
                {
                    Constant.s_bIsCheck = false;
                }
                LoginConnectCtr.instance.SetIpv6();
                CheckShowLoginUI();
            }
            ,
            delegate (string sFailResult)
            {
                UIPublicSmallTip.instance.AddMsg(sFailResult);
            }
            );
    }
    /// <summary>
    /// Passes the fetched update info unchanged to UILoginPanelCheckUpdate, which decides what to
    /// show; a failure goes to the small tip.
    /// </summary>
    private void CheckUpdate()
    {
        //从服务器拉去更新信息
        WebInterface.instance.GetGameIsUpdateNew(
            delegate (IsCheckGameUpdate isUpdateNewResult)
            {
                UILoginPanelCheckUpdate.instance.SetUpdate(isUpdateNewResult);
            },
            delegate (string sFailResult)
            {
                UIPublicSmallTip.instance.AddMsg(sFailResult);
            }
        );
    }
    /// <summary>
    /// Only hides the WX button; nothing in this method shows it again.
    /// </summary>
    private void CheckShowWXBtn()
    {
        if (!SDKConstant.s_bWXInstalled)
        {
            btnWXLogin.SetActive(false);
        }
    }

    private void SetHongkongIP()
    {
        // Overwrites the shared server IP. It is called after a check result of 1, and on every
        // press of btnIsCheckSet whichever way the flag flips.
        Constant.s_sIP = "login-server.example";
    }

    private void CheckShowLoginUI()
    {

    }


    private void BuglyAgentcatch()
    {
        if (Constant.s_enAppVersionType == Constant.EnAppVersionType.LocalTest)
		{
			BuglyAgent.EnableExceptionHandler();
		}
    }
    //激活整个游戏流程
    private void ActiveGame()
    {
        // Opens the Update gate first, so Escape handling starts as soon as the game flow does.
        s_bCanStart = true;

        //模块激活
        SetsCtr.ForceModuleActive();

        // s_sOSVersion is set only on Android and iOS; other platforms keep whatever it already
        // held.
        if (Application.platform == RuntimePlatform.Android)
        {
            SDKConstant.s_sOSVersion = "Android " + UtilAndoird.GetSystemVersion();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SDKConstant.s_sOSVersion = "IOS " + SDKFunction.instance.IOS_Get_OSVersion();
        }

        UIPublicRollMessage.instance.ClearMsg();
        // A cold start records the open time; a return to the login screen logs the DCAccount out
        // instead.
        if (s_bFirstOpen)
        {
            Util.RecordOpenTime();
        }
        else
        {

            DCAccount.logout();
        }
        // Stored data is cleared before the check, update and notice steps below run.
        DataStorage.Clear_AllNeeded();
        DelayCheckConfirm();
        CheckUpdate();
        CheckShowWXBtn();
        ShowNotice();
    }
    //加载音效资源
    private void LoadAudio()
    {
        // Runs one second after Start, on cold start only. Return visits skip loading and play the
        // music straight from Start.
        AssetsLoadCtr.instance.LoadAudioFromResources();
        AudioCtr.instance.PlayLoginBgm();
    }


    void OnDestroy()
    {
        // Clearing the static flag here sends every later Start down the return-visit path for the
        // rest of the process.
        s_bFirstOpen = false;
    }


    void Update()
    {
        if (!s_bCanStart)
        {
            return;
        }

        //Android返回键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape priority: in channel builds the SDK exit always wins. Otherwise an open exit
            // dialog is closed, and a new dialog is shown only when none is open.
            if (Constant.s_nQudaoVersion == 1)
            {
                QuDaoHelper.instance.QuDaoSDKExit();
            }
            else if (UIPublicPanelTipExit.instance.ShowState)
            {
                UIPublicPanelTipExit.instance.Hide(true);
            }
            else
            {
                DataeyeStatistic.Record("登录-主界面-返回(实体键)");
                ShowExit();
            }
        }
    }

    /// <summary>
    /// Confirming the dialog disables the EventSystem so no input lands during the 0.4 second wait
    /// before Application.Quit. Cancelling only records the event.
    /// </summary>
    private void ShowExit()
    {
        //显示退出
        DataeyeStatistic.Record("登录-返回-显示");
        UIPublicPanelTipExit.instance.Show(
            delegate() {
                DataeyeStatistic.Record("登录-返回-退出");
                GameObject.Find("EventSystem").SetActive(false);
                Invoke("DelayQuit", 0.4f);
            }
            ,
            delegate() {
                DataeyeStatistic.Record("登录-返回-取消");
            }
            ,
            true,
            true);
    }

    private void DelayQuit()
    {
        Application.Quit();
    }

    private void AddComponent()
    {
        // Ensures a UI91YNormalRegisterPanel component is on this object; Awake calls it before
        // the buttons are found.
        Util.AddAnyComponent<UI91YNormalRegisterPanel>(this.gameObject);
    }

    //显示公告
    private void ShowNotice()
    {
        //查看是否今天首次登陆
        Constant.s_bIsFirstOpenTheDay = Util.IsFirstOpenTheDay();
        // The notice shows at most once per process, and only on the day's first open.
        // s_bHasShowNotice is set before the saved preference is read, so a saved value of "1"
        // still counts as shown.
        if (Constant.s_bIsFirstOpenTheDay && !Constant.s_bHasShowNotice)
        {
            //显示公告面板
            Constant.s_bHasShowNotice = true;

            string sIsNoShow = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.LoginNoticeNoTip, string.Empty);
            if (!sIsNoShow.Equals("1"))
            {
                UILoginPanelNotice.instance.Show();
            }
        }
    }

    //跳转场景
    public IEnumerator LoadScene(int nTargetScene)
    {
        // Coroutine, so it must be started with StartCoroutine. It pauses game-data handling,
        // waits for the end of the frame, loads the scene asynchronously, then hides the keep-out
        // overlay. s_bPause is not cleared in this method.
        DataGameDeal.s_bPause = true;

        // Only target 3 updates s_iLoadingTargetSceneID; any other target leaves the previous
        // value.
        if (nTargetScene == 3)//跳转场景3为大厅
        {
            GameScene.s_iLoadingTargetSceneID = 3;
        }

        yield return new WaitForEndOfFrame();
        AsyncOperation op = SceneManager.LoadSceneAsync(nTargetScene);
        yield return op;
        UIPublicPanelKeepOut.instance.Hide(true);
    }

    private bool CheckTipServiceSure()
    {
        // The checkbox counts as ticked when ImageCover is active.
        if (!m_goImgServiceCover.activeSelf)
        {
            UIPublicSmallTip.instance.AddMsg("请确认服务条款！");
            return false;
        }
        return true;
    }
    //// 点击按键 触发的事件
    public void OnClickDo(GameObject btn)
    {
        AudioCtr.instance.PlayKeySound();
        // A button not matched by any branch below only plays the key sound. Quick login passes
        // the terms check and then does nothing further.
        if (btn == btnQuickLogin)
        {
            if (!CheckTipServiceSure())
            {
                return;
            }
        }
        else if (btn == btn91YLogin)
        {
            if (!CheckTipServiceSure())
            {
                return;
            }
            DataeyeStatistic.Record("登录-主界面-91Y登录");
            UILoginPanel91YLogin.instance.Show();
        }
        else if (btn == btnWXLogin)
        {
            if (!CheckTipServiceSure())
            {
                return;
            }
            DataeyeStatistic.Record("登录-主界面-微信登录");
            DataStorage.LogonType = DataStorage.EmLogonType.WX;
                // In the Windows editor, the SDK is skipped and the preset token and open id go
                // straight to LoginConnectCtr.WX_Login.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    SDKConstant.s_sWX_AccessToken = "YOUR_WX_ACCESS_TOKEN";
                    SDKConstant.s_sWX_OpenId = "YOUR_WX_OPEN_ID";
                    SDKConstant.s_sWX_RefreshToken = "YOUR_WX_REFRESH_TOKEN";
                    LoginConnectCtr.instance.WX_Login(SDKConstant.s_sWX_AccessToken, SDKConstant.s_sWX_OpenId);
                    return;
                }
            if (SDKConstant.s_bWXInstalled)
            {
                // The keep-out overlay stays up after the SDK call; only the unsupported-platform
                // branch hides it here.
                UIPublicPanelKeepOut.instance.Show("正在请求微信登录...");
                if (Application.platform == RuntimePlatform.Android)
                {
                    SDKFunction.instance.AN_WX_Login();
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    SDKFunction.instance.IOS_WX_Login();
                }
                else
                {
                    UIPublicPanelKeepOut.instance.Hide(true);
                    UIPublicSmallTip.instance.AddMsg("当前平台不支持微信登录！");
                }
            }
            else
            {
                UIPublicPanelTip.instance.Show("系统检测到您未安装微信，暂时无法使用微信登录功能！", null, false);
            }
        }
        else if (btn == m_goBtnQuDaoLogin)
        {
            // Channel login does not require the terms checkbox.
            DataeyeStatistic.Record("登录-主界面-渠道包登录");
            UIPublicPanelKeepOut.instance.Show("正在请求登录...");
            QuDaoHelper.instance.QuDaoLogin();
        }
        else if (btn == btnKeFu)
        {
            DataeyeStatistic.Record("登录-主界面-客服");
            UIPublicPanelTip.instance.ShowWithBts("您正在联系客服，是否有问题需要反馈？",
                delegate (bool bFlag)
                {
                    if (bFlag)
                    {
                        DataeyeStatistic.Record("登录-客服-打开");
                        SDKFunction.instance.QiYuKeFu_Open("快乐渔夫", "登录界面", "快乐渔夫");
                    }
                    else
                    {
                        DataeyeStatistic.Record("登录-客服-关闭");
                    }
                },
                true
                );
        }
        else if (btn == btnIsCheckSet)
        {
            // Flips check mode locally without asking the server, then reapplies the IP even when
            // the flag turns false.
            Constant.s_bIsCheck = !Constant.s_bIsCheck;
            CheckShowLoginUI();
            SetHongkongIP();
        }
        else if (btn == btnSet)
        {
            DataeyeStatistic.Record("登录-主界面-设置");
            UIPublicPanelGameSet.instance.Show();
        }
        else if (btn == btnExit)
        {
            DataeyeStatistic.Record("登录-主界面-返回");
            ShowExit();
        }
        else if (btn == m_btnServiceCkeck)
        {
            DataeyeStatistic.Record("登录-主界面-条款勾");
            // The active state of ImageCover is the whole checkbox state; nothing in this class
            // saves it.
            m_goImgServiceCover.SetActive(!m_goImgServiceCover.activeSelf);
        }
        else if (btn == m_btnService)
        {
            DataeyeStatistic.Record("登录-主界面-条款");
            Application.OpenURL("http://register.example/service.html");
        }
    }
    //// 判断手机号
    private bool CheckPhoneNumber(char[] sznumber)
    {
        // Accepts exactly 11 ASCII digits starting with 1. For example, 12345678901 passes,
        // 1234567890 fails on length, and 22345678901 fails on the first digit.
        int n = 0;
        int length = sznumber.Length;

        //电话号码不等于11位，返回false
        if (length != 11)
        {
            return false;
        }

        //第一个字符不是1，返回false
        if (sznumber[0] != '1')
        {
            return false;
        }

        for (n = 0; n < length; n++)
        {
            if (sznumber[n] < '0' || sznumber[n] > '9')
            {
                return false;
            }
        }

        return true;
    }

    private void UserQuickLogin()
    {
    }
    // 点击按键 触发的事件
    private void OnClickQuickLoginDo(GameObject obj)
    {
    }

    private void CheckIsPhone5s()
    {
        // Exact string match; this method only sets the flag and never clears it.
        if(SDKConstant.s_strDeviceString == "iPhone5S" || SDKConstant.s_strDeviceString == "iPhone5")
        {
            Constant.s_bIsIphone5s = true;
        }
    }

    private void CheckIsPhoneX()
    {
        // Matches only this exact spelling, with a lowercase x.
        if(SDKConstant.s_strDeviceString == "iPhonex")
        {
            Constant.s_bIsIphoneX = true;
        }
    }

    private void SetQudaoLoginUI()
    {
        // The reverse of the Awake defaults: only the channel login button stays visible.
        btnQuickLogin.SetActive(false);
        btn91YLogin.SetActive(false);
        btnWXLogin.SetActive(false);
        m_goBtnQuDaoLogin.SetActive(true);
    }

    /// <summary>
    /// Static, so it survives scene reloads; it is true until the first login screen is destroyed.
    /// </summary>
    private static bool s_bFirstOpen = true;
}
