// Stands in for the game's Android activity: the SDK methods the game calls on it (SDKForAndroid:
// WeChat, Alipay, device id, phone number, SIM, SMS, address book, QiYu customer service) and the
// android calls of UtilAndoird (startActivity, getPackageManager). Results go back as JSON to the
// object and method named in InitSDK.
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPhone
{
    public class GameActivity
    {
        private const string TAG = "Phone activity: ";
        private static string s_sCallBackObj = string.Empty;
        private static string s_sCallBackMethod = string.Empty;
        private static int s_nQiYuUserId = 0;

        private static void Send(string sType, string sResult, string sMsg)
        {
            JavaSide.SendResult(s_sCallBackObj, s_sCallBackMethod, sType, sResult, sMsg);
        }

        private static string OpenId()
        {
            return "wx" + JavaSide.DeviceId;
        }

        public static void SetDebugMode(bool bDebug)
        {
            Debug.Log(TAG + "SetDebugMode " + bDebug);
        }

        public static void InitSDK(string sObject, string sMethod)
        {
            s_sCallBackObj = sObject;
            s_sCallBackMethod = sMethod;
        }

        public static void QueryUpdate()
        {
            Debug.Log(TAG + "QueryUpdate: no update service on this device");
        }

        public static void SetGameID(string sGameID)
        {
            Debug.Log(TAG + "SetGameID " + sGameID);
        }

        public static void WX_Init(string sAppID, string sSecret)
        {
            Debug.Log(TAG + "WX_Init " + sAppID);
        }

        public static bool WX_CheckInstall()
        {
            return JavaSide.s_bWeChatInstalled;
        }

        // The user signs in to WeChat and allows the app: tokens for the open id of this device.
        public static void WX_Login()
        {
            Dictionary<string, string> msg = new Dictionary<string, string>
            {
                { "access_token", "at" + System.Guid.NewGuid().ToString("N") },
                { "openid", OpenId() },
                { "refresh_token", "rt" + System.Guid.NewGuid().ToString("N") },
            };
            Send("wx_login", "success", JavaSide.ToJson(msg));
        }

        public static string WX_Get_OpenId()
        {
            return OpenId();
        }

        public static void WX_Get_UserInfo()
        {
            Dictionary<string, object> msg = new Dictionary<string, object>
            {
                { "openid", OpenId() }, { "nickname", OpenId() }, { "sex", 0 }, { "province", "" },
                { "city", "" }, { "country", "" }, { "headimgurl", "" }, { "unionid", "" },
            };
            Send("wx_getUserInfo", "success", JavaSide.ToJson(msg));
        }

        private static void Share(string sWhat, int iType)
        {
            Debug.Log(TAG + "WeChat share to scene " + iType + ": " + sWhat);
            Send("wx_share", "success", string.Empty);
        }

        public static void WX_Share_Text(string sText, int iType)
        {
            Share(sText, iType);
        }

        public static void WX_Share_Image(string sUrl, int iType)
        {
            Share(sUrl, iType);
        }

        public static void WX_Share_Image(byte[] bytes, int iType)
        {
            Share("image of " + bytes.Length + " bytes", iType);
        }

        public static void WX_Share_WebPage_ByAn(string sUrl, int iType, string sIconName, string sTitle, string sDescription)
        {
            Share(sTitle + " " + sUrl, iType);
        }

        public static void WX_Share_WebPage(string sUrl, int iType, byte[] icon, string sTitle, string sDescription)
        {
            Share(sTitle + " " + sUrl, iType);
        }

        public static void WX_Share_WebPage(string sUrl, int iType, string sIconPath, string sTitle, string sDescription)
        {
            Share(sTitle + " " + sUrl, iType);
        }

        public static void WX_Share_WebPage(string sUrl, int iType, string sTitle, string sDescription)
        {
            Share(sTitle + " " + sUrl, iType);
        }

        public static void WX_Pay(string appId, string partnerId, string prepayId, string timeStamp, string nonceStr, string package, string sign)
        {
            Debug.Log(TAG + "WeChat pay " + prepayId);
            JavaSide.SendPayResult(s_sCallBackObj, s_sCallBackMethod, "wx_pay");
        }

        // The price list comes from the billing service, which this device can't reach.
        public static void Get_AmountInfo()
        {
            Send("get_amount_info", "fail", string.Empty);
        }

        public static void ALi_Pay(int userID, int payNum, int getGold)
        {
            Debug.Log(TAG + "Alipay for user " + userID + ": " + payNum);
            JavaSide.SendPayResult(s_sCallBackObj, s_sCallBackMethod, "ali_pay");
        }

        public static void Start_AliPay(string sOrder)
        {
            Debug.Log(TAG + "Alipay order " + sOrder);
            JavaSide.SendPayResult(s_sCallBackObj, s_sCallBackMethod, "ali_pay");
        }

        public static string Get_UniqueIdentifier()
        {
            return JavaSide.DeviceId;
        }

        public static string Get_PhoneNumber()
        {
            return JavaSide.s_sPhoneNumber;
        }

        public static int Get_SIM_Provider()
        {
            return JavaSide.s_iSimProvider;
        }

        public static void Send_SMS(string sPhone, string sMsg)
        {
            Debug.Log(TAG + "SMS to " + sPhone + ": " + sMsg);
        }

        // The quick-login SMS is sent and delivered.
        public static void Send_SMS_QuickLogin()
        {
            Send("send_sms_quick_login", "success", string.Empty);
            Send("deliver_sms_quick_login", "success", string.Empty);
        }

        public static void OpenAppDetailSetting()
        {
            Debug.Log(TAG + "app settings opened");
        }

        // This phone's address book is empty.
        public static void Get_AddressBook()
        {
            Send("get_address_book", "success", "[]");
        }

        // The account of this device, as the channel sign-in makes it.
        public static void Get_Account_By_Phone(string sMobile, string sMacSerial)
        {
            Dictionary<string, string> msg = new Dictionary<string, string>
            {
                { "Accounts", ThirdSdk.AccountOf(sMacSerial) }, { "Password", ThirdSdk.PasswordOf(sMacSerial) },
            };
            Send("get_account_by_phone", "success", JavaSide.ToJson(msg));
        }

        public static bool QiYuKeFu_Open(string sTitle, string sSourceUrl, string sSourceTitle, string sCustomInformation)
        {
            Debug.Log(TAG + "QiYu customer service opened: " + sTitle + " / " + sSourceUrl + " / " + sSourceTitle + " user " + s_nQiYuUserId);
            return true;
        }

        public static void QiYuKeFu_SetUserInfo(int userId, string sData)
        {
            s_nQiYuUserId = userId;
            Debug.Log(TAG + "QiYu user " + userId + ": " + sData);
        }

        public static void QiYuKeFu_LogOut()
        {
            s_nQiYuUserId = 0;
            Debug.Log(TAG + "QiYu logged out");
        }

        public void startActivity(Intent intent)
        {
            // Only logs: Activity.startActivity would launch what the intent names, so no viewer
            // or installer opens here.
            Debug.Log(TAG + "startActivity " + intent);
        }

        public PackageManager getPackageManager()
        {
            return new PackageManager();
        }
    }
}
