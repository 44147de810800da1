// Stands in for the channel SDK com.garsazo.fishjoy3d.ThirdSdk: sign-in gives the channel account
// of this device, payment answers unpaid, metadata is the APK's channel settings. The channel build
// never calls InitSDK, so results go to the object the game keeps its SDK component on (the login
// scene's "SDKFunction") as AndroidCallBack(json).
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace AndroidPhone
{
    public class ThirdSdk
    {
        private const string TAG = "Phone channel SDK: ";
        public const string c_sSdkObject = "SDKFunction";
        public const string c_sSdkMethod = "AndroidCallBack";

        // The <meta-data> of the channel build's manifest.
        public static Dictionary<string, string> s_dtyMetaData = new Dictionary<string, string>
        {
            { "DC_CHANNEL", "1001-1" },
            { "payType", "9999" },
            { "thowPayResult", "Yes" },
            { "developmentmodel", "release" },
        };

        public static string AccountOf(string sDeviceId)
        {
            return "u8" + sDeviceId;
        }

        // The channel hands out the password already hashed, as 32 upper-case hex digits.
        public static string PasswordOf(string sDeviceId)
        {
            return System.Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(AccountOf(sDeviceId))));
        }

        private static void Send(string sType, string sResult, string sMsg)
        {
            JavaSide.SendResult(c_sSdkObject, c_sSdkMethod, sType, sResult, sMsg);
        }

        public static void initSdk()
        {
            Debug.Log(TAG + "initSdk");
        }

        public static void loginSdk()
        {
            string sId = JavaSide.DeviceId;
            Dictionary<string, string> msg = new Dictionary<string, string> { { "Account", AccountOf(sId) }, { "Password", PasswordOf(sId) } };
            Send("u8_login", "success", JavaSide.ToJson(msg));
        }

        public static void paySdk(int nBuyType, int nPayType, string sOrderId, int nAmount, int nGetGold, string sUserId, string sProductName)
        {
            Debug.Log(TAG + "pay order " + sOrderId + " user " + sUserId + ": " + sProductName + " " + nAmount);
            JavaSide.SendPayResult(c_sSdkObject, c_sSdkMethod, "u8_refreshCoin");
        }

        public static string getMetaDataSdk(string sName)
        {
            string sValue;
            return s_dtyMetaData.TryGetValue(sName, out sValue) ? sValue : null;
        }

        public static void exitSdk()
        {
            Debug.Log(TAG + "exitSdk: the game is closed");
            Application.Quit();
        }

        public static void logoutSdk()
        {
            Debug.Log(TAG + "logoutSdk");
        }
    }
}
