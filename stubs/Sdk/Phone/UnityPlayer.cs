// Stands in for com.unity3d.player.UnityPlayer on the phone: the current activity, and
// UnitySendMessage, which hands a string to a method of a named GameObject on the main thread at
// the next frame.
using UnityEngine;

namespace AndroidPhone
{
    public class UnityPlayer
    {
        public static GameActivity currentActivity = new GameActivity();

        public static void UnitySendMessage(string sObject, string sMethod, string sMessage)
        {
            Debug.Log("UnitySendMessage " + sObject + "." + sMethod + " " + sMessage);
            EngineHost.Post(() =>
            {
                GameObject go = GameObject.Find(sObject);
                if (go == null)
                {
                    Debug.Log("UnitySendMessage: object " + sObject + " not found");
                    return;
                }
                go.SendMessage(sMethod, sMessage);
            });
        }
    }
}
