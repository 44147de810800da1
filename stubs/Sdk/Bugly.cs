// Stands in for the Bugly crash-report agent: nothing is sent anywhere, each call is logged.
using UnityEngine;

public static class BuglyAgent
{
    private const string TAG = "Bugly: ";

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Debug.Log(TAG + "ConfigDefault channel=" + channel + " version=" + version + " user=" + user + " delay=" + delay);
    }

    public static void ConfigDebugMode(bool enable)
    {
        Debug.Log(TAG + "ConfigDebugMode " + enable);
    }

    public static void InitWithAppId(string appId)
    {
        Debug.Log(TAG + "InitWithAppId " + appId);
    }

    /// <summary>
    /// Installs no hook: unlike the real agent, exceptions go unreported.
    /// </summary>
    public static void EnableExceptionHandler()
    {
        Debug.Log(TAG + "EnableExceptionHandler");
    }

    public static void SetUserId(string userId)
    {
        Debug.Log(TAG + "SetUserId " + userId);
    }
}
