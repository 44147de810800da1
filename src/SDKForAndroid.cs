/*
 * Forwards game calls to static Java methods on the class of the current Android activity. These
 * cover setup, login and sharing, payments, device queries, SMS, app settings, contacts, account
 * lookup and a customer-service screen. Callers go through the lazily created Instance, whose
 * constructor fetches the activity into the static ajo that every wrapper shares. Each wrapper
 * checks ajo for null and, when it is unset, skips the call or returns a fixed fallback: false, -1
 * or an empty string.
 */
using UnityEngine;

/// <summary>
/// 与安卓SDK交互类
/// </summary>
public class SDKForAndroid
{
    /// <summary>
    /// Singleton backing field, filled on the first read of Instance.
    /// </summary>
    private static SDKForAndroid _instance;

    /// <summary>
    /// Current activity, shared by every instance because it is static. CallStatic on it invokes a
    /// static method of the activity's Java class, not a method on the activity object.
    /// </summary>
    private static AndroidJavaObject ajo;

    /// <summary>
    /// Looks up UnityPlayer.currentActivity through JNI. Because ajo is static, constructing
    /// another instance directly also replaces the reference that the singleton uses.
    /// </summary>
    public SDKForAndroid()
    {
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static SDKForAndroid Instance
    {
        get
        {
            // The JNI lookup is deferred until Instance is first read.
            if (_instance == null)
            {
                _instance = new SDKForAndroid();
            }

            return _instance;
        }
    }

    /// <summary>
    /// With no activity the flag is silently dropped, as in every void wrapper below.
    /// </summary>
    public void SetDebugMode(bool bIsDebug)
    {
        if (ajo != null)
        {
            ajo.CallStatic("SetDebugMode", bIsDebug);
        }
    }

    /// 初始化SDK，只需初始化一次，将游戏主类设置进来
    public void InitSDK(string sCallBackObjName, string sCallBackMethodName)
    {
        if (ajo != null)
        {
            // The names are sent as plain strings, and nothing here checks that an object or
            // method with those names exists.
            ajo.CallStatic("InitSDK", sCallBackObjName, sCallBackMethodName);
        }
    }

    public void QueryUpdate()
    {
        if (ajo != null)
        {
            ajo.CallStatic("QueryUpdate");
        }
    }

    public void SetGameID(string sGameID)
    {
        if (ajo != null)
        {
            ajo.CallStatic("SetGameID", sGameID);
        }
    }

    #region 测试按钮方法
    /// 测试按钮方法
    public void _Test(params string[] sParm)
    {
        if (ajo != null)
        {
            // A string[] converts to object[], so C# uses it as the params array itself. For
            // example, _Test("a", "b") reaches Java as two separate string arguments, so the Java
            // side must declare a matching number of parameters.
            ajo.CallStatic("_Test", sParm);
        }
    }
    #endregion

    #region SDK微信登陆接口
    /// 初始化，注册app到微信
    public void WX_Init(string sAppID, string sSecret)
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Init", sAppID, sSecret);
        }
    }

    /// 检查是否安装了微信
    public bool WX_CheckInstall()
    {
        if (ajo != null)
        {
            // Returns false both when Java reports false and when there is no activity, so callers
            // cannot tell the two apart.
            return ajo.CallStatic<bool>("WX_CheckInstall");
        }

        return false;
    }

    /// 检查微信是否支持SDK2.0
    public bool WX_CheckAppSupportAPI()
    {
        if (ajo != null)
        {
            return ajo.CallStatic<bool>("WX_CheckAppSupportAPI");
        }

        return false;
    }

    /// 获取微信支持的SDK版本
    public int WX_GetAppSupportAPI()
    {
        if (ajo != null)
        {
            return ajo.CallStatic<int>("WX_GetAppSupportAPI");
        }

        // -1 is only the no-activity fallback.
        return -1;
    }

    /// 点击微信登陆
    public void WX_Login()
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Login");
        }
    }

    // 获取玩家个人信息
    public void WX_Get_UserInfo()
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Get_UserInfo");
        }
    }

    public string WX_Get_OpenId()
    {
        if (ajo != null)
        {
            return ajo.CallStatic<string>("WX_Get_OpenId");
        }

        // An empty string here means no activity was available.
        return string.Empty;
    }

    /// 分享文本
    /// iType：0朋友圈
    /// iType：1收藏
    /// iType：2会话
    public void WX_Share_Text(string sText, int iType)
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Share_Text", sText, iType);
        }
    }

    /// 分享图片
    /// iType：0朋友圈
    /// iType：1收藏
    /// iType：2会话
    public void WX_Share_Image(string sUrl, int iType)
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Share_Image", sUrl, iType);
        }
    }

    public void WX_Share_Image(byte[] bytes, int iType)
    {
        if (ajo != null)
        {
            // A byte[] is not an object[], so the whole array travels as one argument. The JNI
            // signature built from the argument types tells this overload apart from the string
            // one of the same Java name.
            ajo.CallStatic("WX_Share_Image", bytes, iType);
        }
    }

    /// 分享链接
    /// iType：0朋友圈
    /// iType：1收藏
    /// iType：2会话
    public void WX_Share_WebPage_ByAn(string sHttpUrl, int iType, string sIconName, string sTitle, string sDescription)
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Share_WebPage_ByAn", sHttpUrl, iType, sIconName, sTitle, sDescription);
        }
    }

    /// 分享链接
    /// iType：0朋友圈
    /// iType：1收藏
    /// iType：2会话
    public void WX_Share_WebPage(string sHttpUrl, int iType, byte[] bytesIcon, string sTitle, string sDescription)
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Share_WebPage", sHttpUrl, iType, bytesIcon, sTitle, sDescription);
        }
    }

    /// 分享链接
    /// iType：0朋友圈
    /// iType：1收藏
    /// iType：2会话
    public void WX_Share_WebPage(string sHttpUrl, int iType, string sIconPath, string sTitle, string sDescription)
    {
        if (ajo != null)
        {
            ajo.CallStatic("WX_Share_WebPage", sHttpUrl, iType, sIconPath, sTitle, sDescription);
        }
    }

    /// 分享链接
    /// iType：0朋友圈
    /// iType：1收藏
    /// iType：2会话
    public void WX_Share_WebPage(string sHttpUrl, int iType, string sTitle, string sDescription)
    {
        // The four-argument form sends no icon. All three WX_Share_WebPage overloads rely on Java
        // overloads with the same parameter order.
        if (ajo != null)
        {
            ajo.CallStatic("WX_Share_WebPage", sHttpUrl, iType, sTitle, sDescription);
        }
    }
    #endregion

    #region 微信支付
    public void WX_Pay(string appId, string partnerid, string prepayid, string timeStamp, string nonceStr, string package, string sign)
    {
        if (ajo != null)
        {
            // All seven arguments are strings, so Java matches them purely by position. Passing
            // them in another order would not fail but would put values in the wrong fields.
            ajo.CallStatic("WX_Pay", appId, partnerid, prepayid, timeStamp, nonceStr, package, sign);
        }
    }

    /// 获取充值选项
    public void Get_AmountInfo()
    {
        if (ajo != null)
        {
            ajo.CallStatic("Get_AmountInfo");
        }
    }
    #endregion
    #region 支付宝支付
    public void ALi_Pay(int userID, int payNum, int getGold)
    {
        if (ajo != null)
        {
            // Three ints in the order userID, payNum, getGold, and only position ties each one to
            // its Java parameter.
            ajo.CallStatic("ALi_Pay", userID, payNum, getGold);
        }
    }

    public void Start_AliPay(string info)
    {
        if (ajo != null)
        {
            // The info string is forwarded unchanged.
            ajo.CallStatic("Start_AliPay", info);
        }
    }
    #endregion

    #region 获取设备唯一标识
    /// 获取设备唯一标识
    public string Get_UniqueIdentifier()
    {
        if (ajo != null)
        {
            // Empty string is the fallback when no activity is set.
            return ajo.CallStatic<string>("Get_UniqueIdentifier");
        }

        return string.Empty;
    }
    #endregion


    #region 获取手机号
    /// 获取手机号
    public string Get_PhoneNumber()
    {
        if (ajo != null)
        {
            // Same empty-string fallback as Get_UniqueIdentifier.
            return ajo.CallStatic<string>("Get_PhoneNumber");
        }

        return string.Empty;
    }
    #endregion


    #region 发送短信
    /// 发送短信
    public void Send_SMS(string sPhone, string sMsg)
    {
        if (ajo != null)
        {
            ajo.CallStatic("Send_SMS", sPhone, sMsg);
        }
    }

    public void Send_SMS_QuickLogin()
    {
        if (ajo != null)
        {
            // Takes no arguments, unlike Send_SMS.
            ajo.CallStatic("Send_SMS_QuickLogin");
        }
    }
    #endregion

    #region 打开应用设置
    public void OpenAppDetailSetting()
    {
        if (ajo != null)
        {
            ajo.CallStatic("OpenAppDetailSetting");
        }
    }
    #endregion

    #region 获取手机通讯录
    public void Get_AddressBook()
    {
        if (ajo != null)
        {
            // Returns nothing here, so any contact data is not delivered through this call.
            ajo.CallStatic("Get_AddressBook");
        }
    }
    #endregion


    #region 获取游戏帐号
    public void Get_Account_By_Phone(string sMobile, string sMacserial)
    {
        if (ajo != null)
        {
            // Both values go to Java as strings in this order.
            ajo.CallStatic("Get_Account_By_Phone", sMobile, sMacserial);
        }
    }
    #endregion
    public int Get_SIM_Provider()
    {
        if (ajo != null)
        {
            // -1 without an activity, the same convention as WX_GetAppSupportAPI.
            return ajo.CallStatic<int>("Get_SIM_Provider");
        }
        return -1;
    }
    # region 七鱼
    /// <summary> 七鱼客服，打开客服界面</summary>
    /// <returns>是否初始化成功</returns>
    public bool QiYuKeFu_Open(string title, string sourceUrl, string sourceTitle, string customInformation)
    {
        if (ajo != null)
        {
            // false is also returned when there is no activity, not only when Java reports a
            // failure.
            return ajo.CallStatic<bool>("QiYuKeFu_Open", title, sourceUrl, sourceTitle, customInformation);
        }

        return false;
    }
    /// <summary> 七鱼客服，用户信息接口</summary>
    public void QiYuKeFu_SetUserInfo(int userid, string data)
    {
        if (ajo != null)
        {
            // The matching Java method must accept an int followed by a string.
            ajo.CallStatic("QiYuKeFu_SetUserInfo", userid, data);
        }
    }
    /// <summary>七鱼客服，退出登陆（中断服务）</summary>
    public void QiYuKeFu_LogOut()
    {
        if (ajo != null)
        {
            // Like the other void wrappers, this does nothing when no activity is set.
            ajo.CallStatic("QiYuKeFu_LogOut");
        }

    }
    #endregion
}
