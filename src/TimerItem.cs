using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// TimerManager's timer: every delayTime seconds (game time) it counts one tick; callback gets the
/// ticks left, and endCallback runs at the totalNum-th tick.
/// </summary>
public class TimerItem : MonoBehaviour
{
    private int totalNum;
    private int curNum;
    private float delayTime;
    private Action<int> callback;
    private Action endCallback;

    public void Run(int totalNum, float delayTime, Action<int> callback, Action endCallback)
    {
        Stop();
        this.totalNum = totalNum;
        this.curNum = 0;
        this.delayTime = delayTime;
        this.callback = callback;
        this.endCallback = endCallback;
        StartCoroutine("EnumeratorAction");
    }

    public void Stop()
    {
        StopCoroutine("EnumeratorAction");
    }

    IEnumerator EnumeratorAction()
    {
        while (++curNum <= totalNum)
        {
            yield return new WaitForSeconds(delayTime);
            if (curNum < totalNum)
            {
                if (callback != null)
                {
                    callback(totalNum - curNum);
                }
            }
            else if (endCallback != null)
            {
                endCallback();
            }
        }
    }
}
