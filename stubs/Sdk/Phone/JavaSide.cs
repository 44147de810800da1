// Stands in for the phone itself: registers the Java classes the game reaches through
// AndroidJavaObject/AndroidJavaClass, holds what the phone knows (device id, SIM, phone number,
// whether WeChat is installed) and sends messages back to the game as UnitySendMessage does.
// Sign-in answers success; every payment answers unpaid unless a test sets s_bPaymentsPaid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

namespace AndroidPhone
{
    public static class JavaSide
    {
        // Only a test may set this: with it, payments answer paid.
        public static bool s_bPaymentsPaid = false;
        public static bool s_bWeChatInstalled = true;
        // The phone's own number as the SIM reports it; empty when unknown.
        public static string s_sPhoneNumber = string.Empty;
        // The SIM card's operator; 0 when this phone has no SIM card.
        public static int s_iSimProvider = 0;
        public const string c_sUnpaid = "支付未完成";

        private static readonly JsonSerializerOptions s_JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static string s_sDeviceId;

        // The player and the tests call this at start, before the first scene.
        public static void Register()
        {
            AndroidJavaObject.RegisterJavaClass("com.unity3d.player.UnityPlayer", typeof(UnityPlayer));
            AndroidJavaObject.RegisterJavaClass("com.garsazo.fishjoy3d.ThirdSdk", typeof(ThirdSdk));
            AndroidJavaObject.RegisterJavaClass("com.renlador.webtool.WebViewWindow", typeof(WebViewWindow));
            AndroidJavaObject.RegisterJavaClass("android.os.Build$VERSION", typeof(BuildVersion));
            AndroidJavaObject.RegisterJavaClass("android.os.Environment", typeof(AndroidEnvironment));
            AndroidJavaObject.RegisterJavaClass("android.content.Intent", typeof(Intent));
            AndroidJavaObject.RegisterJavaClass("android.net.Uri", typeof(AndroidUri));
            AndroidJavaObject.RegisterJavaClass("java.io.File", typeof(JavaFile));
            s_sDeviceId = null;
        }

        // Made once per app data folder and kept in it, as an install-wide id.
        public static string DeviceId
        {
            get
            {
                if (s_sDeviceId == null)
                {
                    string sPath = Path.Combine(Application.persistentDataPath, "phone_device_id");
                    if (!File.Exists(sPath))
                    {
                        Directory.CreateDirectory(Application.persistentDataPath);
                        File.WriteAllText(sPath, Guid.NewGuid().ToString("N").Substring(0, 16));
                    }
                    s_sDeviceId = File.ReadAllText(sPath).Trim();
                }
                return s_sDeviceId;
            }
        }

        public static string ToJson(object value)
        {
            return JsonSerializer.Serialize(value, s_JsonOptions);
        }

        // An SDK result as the game reads it: {"type","result","msg"}.
        public static void SendResult(string sObject, string sMethod, string sType, string sResult, string sMsg)
        {
            UnityPlayer.UnitySendMessage(sObject, sMethod, ToJson(new Dictionary<string, string> { { "type", sType }, { "result", sResult }, { "msg", sMsg } }));
        }

        // The player's "phone" command: "web" shows the shown web views, "tap <label>" taps a link.
        public static string Command(string sArgs)
        {
            string[] parts = sArgs.Trim().Split(new[] { ' ' }, 2);
            switch (parts[0])
            {
                case "web":
                    return WebViewWindow.Describe();
                case "tap":
                    return WebViewWindow.Tap(parts.Length > 1 ? parts[1] : string.Empty);
            }
            return "phone commands: web | tap <label>";
        }

        // A payment's answer: unpaid (fail) unless a test made payments paid.
        public static void SendPayResult(string sObject, string sMethod, string sType)
        {
            SendResult(sObject, sMethod, sType, s_bPaymentsPaid ? "success" : "fail", s_bPaymentsPaid ? string.Empty : c_sUnpaid);
        }
    }
}
