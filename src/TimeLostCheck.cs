/*
 * Detects stalls by comparing how many FixedUpdate calls arrived with how many real time since the
 * first call says should have run. The lost seconds go to one registered callback. The expected
 * count is checked every m_iFixedTimeCount calls; if it runs ahead by more than
 * fixedTimeLostCount, the gap times fixedDeltaTime is reported and the counter is resynchronised.
 */
using System;
using UnityEngine;

public class TimeLostCheck : MonoBehaviour
{
    public static TimeLostCheck instance;

    private System.Action<float> timeLostAction;

    //防止FixedUpdate时间过短，判断的误差会变大

    /// <summary>
    /// FixedUpdate判断时间补偿
    /// </summary>
    [HideInInspector]
    public float m_fTimePix = 0.2f;

    [HideInInspector]
    public int m_iFixedTimeCount = 2;

    /// <summary>
    /// FixedUpdate计数补偿，理论值正负1即可
    /// </summary>
    [HideInInspector]
    public int fixedTimeLostCount = 8;

    void Awake()
    {
        // instance is static, so the last TimeLostCheck to wake replaces any earlier one.
        instance = GetComponent<TimeLostCheck>();
    }

    void FixedUpdate()
    {
        firstTime = fixedupdate == 0 ? Time.realtimeSinceStartup + m_fTimePix : firstTime;
        fixedupdate++;
        if (fixedupdate % m_iFixedTimeCount == 0)
        {
            fixedCount = (int)((Time.realtimeSinceStartup - firstTime) / Time.fixedDeltaTime);
            if (fixedCount - fixedupdate > fixedTimeLostCount)
            {
                // With fixedDeltaTime 0.02, an expected count of 120 against 100 received reports
                // 0.4 s and moves the counter to 120.
                TimeLost(Time.fixedDeltaTime*(fixedCount - fixedupdate));
                fixedupdate = fixedCount;
            }
        }
    }

    private float firstTime;

    private int fixedCount;

    private int fixedupdate;

    private void TimeLost(float losttime)
    {
        if (timeLostAction != null)
        {
            timeLostAction(losttime);
        }
    }

    public void SetTimeLostCallBack(Action<float> callback)
    {
        timeLostAction = callback;
    }
}
