/*
 * Runs named countdowns on unscaled real time, each a TimerUnAffectItem on its own GameObject,
 * held in a static dictionary managed the same way as TimerManager's. Run records the start time
 * and starts a coroutine that waits delayTime real seconds. If totalTime has not yet passed, it
 * gives the remaining time to callback and starts itself again; otherwise it calls endCallback and
 * ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 不受时间影响的计时器，需要独立的功能添加.
/// 避免与游戏逻辑复用，不安全.
/// </summary>
public class TimerUnAffectMgr
{
    private static Dictionary<string, TimerUnAffectItem> dictList = new Dictionary<string, TimerUnAffectItem>();

    /// <summary>
    /// 添加定时器
    /// </summary>
    /// <param name="timerKey"></param>
    /// <param name="totalTime"></param>
    /// <param name="delayTime"></param>
    /// <param name="callback"></param>
    public static void Register(string timerKey, float totalTime, float delayTime, Action<float> callback, Action endCallback)
    {
        TimerUnAffectItem timerItem = null;
        if (dictList.ContainsKey(timerKey))
        {
            UnRegister(timerKey);
            dictList.Remove(timerKey);
        }
        GameObject gameObject = new GameObject();
        gameObject.name = timerKey;
        timerItem = gameObject.AddComponent<TimerUnAffectItem>();
        dictList.Add(timerKey, timerItem);

        if (timerItem != null)
        {
            timerItem.Run(totalTime, delayTime, callback, endCallback);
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
        TimerUnAffectItem timerItem = dictList[timerKey];
        if (timerItem != null)
        {
            timerItem.Stop();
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
            TimerUnAffectItem timerItem = dictList[keys[i]];
            if (timerItem != null)
            {
                timerItem.Stop();
                GameObject.Destroy(timerItem.gameObject);
            }
        }
    }
}

/// <summary>
/// Created by TimerUnAffectMgr.Register, which adds it to a new GameObject named after the key.
/// </summary>
class TimerUnAffectItem : MonoBehaviour
{
    private float startTime;
    private float totalTime;
    private float delayTime;
    private Action<float> callback;
    private Action endCallback;

    public void Run(float totalTime, float delayTime, Action<float> callback, Action endCallback)
    {
        // Stopping first keeps a repeated Run on the same item from leaving two coroutine chains
        // running.
        Stop();
        this.startTime = Time.realtimeSinceStartup;
        this.totalTime = totalTime;
        this.delayTime = delayTime;
        this.callback = callback;
        this.endCallback = endCallback;
        // Started by name so that Stop can end it with StopCoroutine using the same string.
        StartCoroutine("EnumeratorAction");
    }

    public void Stop()
    {
        StopCoroutine("EnumeratorAction");
    }

    IEnumerator EnumeratorAction()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so pausing the game does not pause the
        // countdown.
        yield return new WaitForSecondsRealtime(delayTime);
        float curTotalTime = Time.realtimeSinceStartup - startTime;
        if (curTotalTime < totalTime)
        {
            if (callback != null)
            {
                // With totalTime 10 and delayTime 1, callback receives about 9, 8 and so on down
                // to about 1, and endCallback fires at about 10 s.
                callback(totalTime - curTotalTime);
            }
        }
        else
        {
            if (endCallback != null)
            {
                endCallback();
            }
            yield break;
        }
        // Each tick starts a fresh coroutine under the same name, so Stop still ends whichever one
        // is waiting.
        StartCoroutine("EnumeratorAction");
    }
}
