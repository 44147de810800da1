/*
 * Keeps named timers in a static dictionary, each backed by a TimerItem component on a new
 * GameObject of its own. Register first stops and destroys any timer already under the key, then
 * starts the new one with Run. UnRegister and ClearAllTimer stop and destroy items without
 * removing their keys; Register removes a key it finds before adding the new entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerManager
{
    private static Dictionary<string, TimerItem> dictList = new Dictionary<string, TimerItem>();

    /// <summary>
    /// 添加定时器
    /// totalNum：计数
    /// delayTime:循环时间
    /// callback：回调
    /// endCallback
    /// </summary>
    /// <param name="timerKey"></param>
    /// <param name="totalNum"></param>
    /// <param name="delayTime"></param>
    /// <param name="callback"></param>
    public static void Register(string timerKey,int totalNum, float delayTime, Action<int> callback, Action endCallback)
    {
        TimerItem timerItem = null;
        if (dictList.ContainsKey(timerKey))
        {
            UnRegister(timerKey);
            // The key is removed before Add because Dictionary.Add throws ArgumentException on a
            // key that is already present.
            dictList.Remove(timerKey);
        }
        GameObject gameObject = new GameObject();
        gameObject.name = timerKey;
        timerItem = gameObject.AddComponent<TimerItem>();
        dictList.Add(timerKey, timerItem);

        if (timerItem != null)
        {
            timerItem.Run(totalNum,delayTime, callback, endCallback);
        }

    }

    /// <summary>
    /// 注销定时器
    /// </summary>
    /// <param name="timerKey"></param>
    public static void UnRegister(string timerKey)
    {
        if (!dictList.ContainsKey(timerKey))
        {
            return;
        }
        TimerItem timerItem = dictList[timerKey];
        if (timerItem != null)
        {
            timerItem.Stop();
            // The dictionary entry stays, so ContainsKey still returns true for this key
            // afterwards.
            GameObject.Destroy(timerItem.gameObject);
        }
    }

    /// <summary>
    /// 注销所有定时器
    /// </summary>
    public static void ClearAllTimer()
    {
        if (dictList.Keys.Count == 0)
        {
            return;
        }
        List<string> keys = new List<string>(dictList.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            TimerItem timerItem = dictList[keys[i]];
            // A destroyed Unity object compares equal to null, so items destroyed earlier are
            // skipped.
            if (timerItem != null)
            {
                timerItem.Stop();
                GameObject.Destroy(timerItem.gameObject);
            }
        }
    }
}
