/*
 * Applies the base screen, frame-rate and input settings in Awake and then sets up the analytics
 * agent in Start. Start also resets a notice preference when the stored app version differs from
 * the current one. SetAppVersionType chooses server addresses by build type and a union ID plus WX
 * credentials by platform, then builds the union-site string. Start hands Constant.s_sUnionSiteid
 * to the analytics init, so it uses whatever value that string holds at that moment. Static
 * helpers toggle multitouch and force the EventSystem's input modules active.
 */
using UnityEngine;
using System.IO;
using UnityEngine.EventSystems;

public class SetsCtr : MonoBehaviour
{
    const string TAG = "SetsCtr-> ";

    public static SetsCtr instance;

    void Awake()
    {
        // A later instance skips the setup but is not destroyed, so its Start still runs.
        if (instance != null)
        {
            return;
        }
        instance = this;
        Debug.Log(TAG + "Awake");
        SetBaseGameSet();
    }

    void Start()
    {
        Debug.Log(TAG + "当前运行平台：" + Application.platform);
        DCAgent.setReportMode(DCReportMode.DC_AFTER_LOGIN);//setReportMode需设置在日志初始化方法initWithAppIdAndChannelId之前
        DCAgent.setVersion(Constant.s_sApplicationVersion);
        DCAgent.setDebugMode(false);
        DCAgent.getInstance().initWithAppIdAndChannelId("YOUR_DATAEYE_APP_ID", Constant.s_sUnionSiteid);

        // When the stored version differs, the current version is saved and NoticeNeedTip is
        // reset. This happens once per version change.
        string sVersionCache = LocalCacheCtr.instance.ReadPrefs(LocalCacheCtr.EmPrefsKey.AppVersion);
        if (!sVersionCache.Equals(Constant.s_sApplicationVersion))
        {
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.AppVersion, Constant.s_sApplicationVersion);
            LocalCacheCtr.instance.SaveToPrefs(LocalCacheCtr.EmPrefsKey.NoticeNeedTip, "");
        }

    }

    void SetBaseGameSet()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // unchecked is needed because the NeverSleep constant is cast straight to int; the setting
        // keeps the screen from dimming.
        Screen.sleepTimeout = unchecked((int)SleepTimeout.NeverSleep);
        Application.targetFrameRate = 30;
        Input.multiTouchEnabled = true;
        // The screen size is recorded before SetResolution below changes it.
        Constant.OriScreenWidth = Screen.width;
        Constant.OriScreenHeight = Screen.height;

        Screen.SetResolution(1280, 738, false);
    }

    public static bool MultiTouchEnabled
    {
        get { return Input.multiTouchEnabled; }
        set { Input.multiTouchEnabled = value; }
    }

    // 当程序从状态栏启动时候，由于Application 获得焦点时在调整分数，导致EventSystem没法获得焦点。所以在Awake的时候强制获得焦点
    public static void ForceModuleActive()
    {
        // The lookup matches the exact object name "EventSystem" and only active objects. Each
        // input module found on that object is forced active.
        GameObject objEvent = GameObject.Find("EventSystem");
        if (objEvent)
        {
            StandaloneInputModule inputModule = objEvent.GetComponent<StandaloneInputModule>();
            if (inputModule)
            {
                inputModule.forceModuleActive = true;
            }
            TouchInputModule tchModule = objEvent.GetComponent<TouchInputModule>();
            if (tchModule)
            {
                tchModule.forceModuleActive = true;
            }
        }
    }

    /// <summary>
    /// Returns the battery percentage parsed from the system's battery capacity file. It returns -1
    /// on any exception, such as a missing file or text that is not an integer.
    /// </summary>
    public int GetBatteryLevel()
    {
        try
        {
            string sPower = File.ReadAllText("/sys/class/power_supply/battery/capacity");
            return int.Parse(sPower);
        }
        catch (System.Exception)
        {
        }
        return -1;
    }

    void OnApplicationQuit()
    {
        // Tells the analytics agent that the process is ending.
        DCAgent.onKillProcessOrExit();
    }

    // 获取配置的development
    public void SetSetAppdevelopmentmodel()
    {
        string sAppdevelopmentmodel = QuDaoHelper.instance.getMetaDataSdk("developmentmodel");
        // Only the exact, case-sensitive meta-data value "debug" selects the intranet test type.
        // Any other value selects the official type.
        if (sAppdevelopmentmodel.Equals("debug"))
        {
            Constant.s_enAppVersionType = Constant.EnAppVersionType.IntranetTest; // 内网测试
        }
        else
        {
            Constant.s_enAppVersionType = Constant.EnAppVersionType.Official; // 正式版
        }
    }

    //设置当前游戏是哪个版本，内网，换皮，正式
    public void SetAppVersionType()
    {
        Debug.Log(TAG + "SetAppVersionType");
        string sHttpType = "http";
        // The flag is reset first; only the two test build types turn it back on.
        Constant.s_bCanBuyLeiByGold = false;//是否能鱼币购买超级炮，在下面判断方法里赋值。
        switch (Constant.s_enAppVersionType)
        {
            case Constant.EnAppVersionType.Official:
                Constant.s_sIP = "logon.game.example";
                Constant.WebUrl = sHttpType + "://mb.game.example/do_prop.aspx?";
                Constant.ActivitysUrl = sHttpType + "://mb.game.example/center.aspx?";
                break;
            // BanHao leaves ActivitysUrl unchanged, and any build type not listed changes none of
            // the three values.
            case Constant.EnAppVersionType.BanHao:
                Constant.s_sIP = "203.0.113.122";
                Constant.WebUrl = "";
                break;
            case Constant.EnAppVersionType.IntranetTest:
                Constant.s_sIP = "203.0.113.102";
                Constant.WebUrl = sHttpType + "://mbtest.game.example/do_prop.aspx?";
                Constant.ActivitysUrl = sHttpType + "://mbtest.game.example/center.aspx?";
                Constant.s_bCanBuyLeiByGold = true;
                break;
            case Constant.EnAppVersionType.LocalTest:
                Constant.s_sIP = "127.0.0.1";
                Constant.WebUrl = sHttpType + "://mbtest.game.example/do_prop.aspx?";
                Constant.ActivitysUrl = sHttpType + "://mbtest.game.example/center.aspx?";
                Constant.s_bCanBuyLeiByGold = true;
                break;
        }
        Constant.c_nSiteid = 688;
        // Android gets one union ID. iPhone and the Windows editor choose by s_nTargetVersion 0 or
        // 1. Any other platform or target value keeps the previous union ID and credentials.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                Constant.c_nUnionid = 164;
                SDKConstant.c_sWXAppID = "YOUR_WX_APP_ID";
                SDKConstant.c_sWXAppSecret = "YOUR_WX_APP_SECRET";
                break;
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.WindowsEditor:
                if (Constant.s_nTargetVersion == 0)
                {
                    Constant.c_nUnionid = 172;
                    SDKConstant.c_sWXAppID = "YOUR_WX_APP_ID";
                    SDKConstant.c_sWXAppSecret = "YOUR_WX_APP_SECRET";
                }
                else
                    if (Constant.s_nTargetVersion == 1)
                {
                    Constant.c_nUnionid = 173;
                    SDKConstant.c_sWXAppID = "YOUR_WX_APP_ID_2";
                    SDKConstant.c_sWXAppSecret = "YOUR_WX_APP_SECRET_2";
                }
                break;
        }

        // Example: union 164 and site 688 give "164-688".
        Constant.s_sUnionSiteid = Constant.c_nUnionid + "-" + Constant.c_nSiteid;
    }
}
