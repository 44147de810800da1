/*
 * Shared static configuration and session state for SDK calls: a fixed key, a WX installed flag,
 * WX app credentials and login tokens, device and phone details, and an account pair. Every field
 * except the const is a mutable static, so any writer changes the value that all readers see.
 */
using UnityEngine;

public class SDKConstant {
    public const string c_sUMengKey = "YOUR_UMENG_APP_KEY";

    public static bool s_bWXInstalled = false;

    public static string c_sWXAppID = "YOUR_WECHAT_APP_ID";
    public static string c_sWXAppSecret = "YOUR_WECHAT_APP_SECRET";
    public static string s_sWX_AccessToken = "";
    public static string s_sWX_OpenId = "";
    public static string s_sWX_RefreshToken = "";
    /// <summary>
    /// Resets only the three WX token fields to empty strings; the app ID, the secret and
    /// s_bWXInstalled are left as they are.
    /// </summary>
    public static void ClearWXData() {
        s_sWX_AccessToken = "";
        s_sWX_OpenId = "";
        s_sWX_RefreshToken = "";
    }
    
    public static string s_sPhoneNumber = "";
    public static string s_sUniqueIdentifier = "";
    public static string s_strDeviceString = "";
    public static string s_sOSVersion = "";
    /// <summary>
    /// Holds -1 until something assigns a provider value.
    /// </summary>
    public static int s_iSimProvider = -1;

    //联众支付SDK账号密码
    public static string s_sWX91YAccount = "";
    public static string s_sWX91YPassword = "";


}
