// Stands in for the DataEye analytics SDK (DCAgent, DCEvent, DCAccount, DCVirtualCurrency):
// nothing is reported anywhere, each call is logged.
using System;
using UnityEngine;

public class DCAgent
{
    private const string TAG = "DataEye: ";
    private static DCAgent s_instance = new DCAgent();

    public static DCAgent getInstance()
    {
        return s_instance;
    }

    // The game's DCReportMode enum lives in the game's assembly, which this one can't see.
    public static void setReportMode(Enum mode)
    {
        Debug.Log(TAG + "setReportMode " + mode);
    }

    public static void setVersion(string version)
    {
        Debug.Log(TAG + "setVersion " + version);
    }

    public static void setDebugMode(bool debug)
    {
        Debug.Log(TAG + "setDebugMode " + debug);
    }

    public static void onKillProcessOrExit()
    {
        Debug.Log(TAG + "onKillProcessOrExit");
    }

    public void initWithAppIdAndChannelId(string appId, string channelId)
    {
        Debug.Log(TAG + "initWithAppIdAndChannelId " + appId + " " + channelId);
    }
}

public static class DCEvent
{
    public static void onEvent(string eventId)
    {
        Debug.Log("DataEye: onEvent " + eventId);
    }
}

public static class DCAccount
{
    public static void login(string accountId)
    {
        Debug.Log("DataEye: login " + accountId);
    }

    public static void logout()
    {
        Debug.Log("DataEye: logout");
    }
}

public static class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, int amount, string currencyType, string paymentType)
    {
        Debug.Log("DataEye: paymentSuccess " + orderId + " " + iapId + " " + amount + " " + currencyType + " " + paymentType);
    }
}
