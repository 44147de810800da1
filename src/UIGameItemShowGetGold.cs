/*
 * Animates one digit image: Set starts a run in which the sprite cycles through the digits held in
 * m_liNum, and once fChangeTime seconds have passed since the start it settles on the final digit.
 * Update drives the cycle from Time.time, stepping at most once per frame and only after
 * m_fChangeTimeDelta has elapsed since the last step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;

/// <summary>
/// 游戏界面中领取的金币从9往0变化的界面脚本
/// </summary>
public class UIGameItemShowGetGold : MonoBehaviour
{
    private Image m_imgNum;
    bool m_bInited = false;

    private float m_fChangeTime;  //间隔变化时间
    private int m_nFianlNum;      //最终要显示的数   
    private float m_fStartTime;   //开始时间
    private float m_fLastChangeTime;   //上次变化的时间
    private bool m_bStartChange;   // 是否开始变化

    //下面是每个周期的m_fChangeTimeDelta
    private int m_nCurNumID;    //当前数字的ID
    private float m_fChangeTimeDelta = 0.06f; //变化的间隔时间
    private List<int> m_liNum = new List<int>();

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }
        m_bInited = true;

        m_imgNum = transform.GetComponent<Image>();

        if (m_liNum == null)
        {
            m_liNum = new List<int>();
        }
        // Filled once, behind m_bInited, with the ten values 0 to 9; later calls only pass the
        // list through Util.RangeList.
        for (int i = 0; i < 10; i++)
        {
            m_liNum.Add(i);
        }
    }
    /// <summary>
    /// 进入时的初始化
    /// </summary>
    public void Set(int nFinalNum, float fChangeTime)
    {
        CheckInit();
        m_nFianlNum = nFinalNum;
        m_fChangeTime = fChangeTime;

        m_liNum = Util.RangeList(m_liNum);
        string info = Util.ToJsonStr(m_liNum);

        m_nCurNumID = 0;
        // Showing the first digit here also stamps m_fLastChangeTime, so the first Update step
        // waits a full interval.
        ChangeNum();

        m_fStartTime = Time.time;
        m_bStartChange = true;
    }

    // 每帧计算界面状态
    private void Update()
    {
        if (m_bStartChange)
        {
            // 如果过了切换时间
            if (Time.time - m_fLastChangeTime > m_fChangeTimeDelta)
            {
                // Example: with fChangeTime 1 and the 0.06 s interval, about 16 digits show before
                // EndChange puts up the final number.
                if (Time.time - m_fStartTime > m_fChangeTime)
                {
                    EndChange();
                }
                else
                {
                    ChangeNum();
                }
            }
        }
    }

    /// <summary>
    /// 变化数字显示
    /// </summary>
    private void ChangeNum()
    {
        m_fLastChangeTime = Time.time;

        // Past the end of the list the index wraps to 0 after the list is passed through
        // Util.RangeList again.
        if (m_nCurNumID >= m_liNum.Count)
        {
            m_nCurNumID = 0;
            m_liNum = Util.RangeList(m_liNum);
            string info = Util.ToJsonStr(m_liNum);
        }

        ChangeNumSprite(m_liNum[m_nCurNumID]);

        m_nCurNumID++;
    }

    private void EndChange()
    {
        m_bStartChange = false;

        ChangeNumSprite(m_nFianlNum);
    }
    private void ChangeNumSprite(int nNum)
    {
        Util.MatchingSpriteFromDty(m_imgNum, nNum.ToString(), AssetsLoadCtr.s_dtyColorRingNum);
    }
}
