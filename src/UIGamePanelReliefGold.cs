/*
 * Runs the relief-gold panel through three states. Show places the wait and got panels at the left
 * or right marker and starts a countdown, and the countdown's finish callback swaps in the claim
 * button. ShowGot shows the claimed amount and hides everything three seconds later, while
 * clicking the claim button asks GameLogic to apply for the gold. The countdown is registered with
 * TimerUnAffectMgr under a fixed name, and StopTimer uses that name to unregister it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 救济金面板
/// </summary>
public class UIGamePanelReliefGold : MonoBehaviour
{
    //单例
    public static UIGamePanelReliefGold instance;
    //是否显示
    public bool ShowState { get; set; }
    //画布
    private GameObject m_goSelfPanel;
    //2个位置
    private Vector3 m_v3PosLeft;
    private Vector3 m_v3PosRight;
    //2个面板
    private GameObject m_goPanelWait;
    private GameObject m_goPanelGot;
    //2个小面板
    private GameObject m_goPanelTimer;
    private GameObject m_goPanelGet;
    //组件
    private Text m_txTimer;
    private Button m_btnGet;
    private Text m_txGotTip;

    //消息延迟时间
    private float m_fMsgDelayTime;

    //当前秒数
    private int m_nCurSecond;
    //时限秒
    private float m_fLastTime;
    
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        
        Transform trPanel = transform.Find("PanelReliefGold");
        m_goSelfPanel = trPanel.gameObject;
        m_v3PosLeft = trPanel.Find("PosLeft").position;
        m_v3PosRight = trPanel.Find("PosRight").position;
        //2个面板
        Transform trPanelWait = trPanel.Find("PanelWait");
        m_goPanelWait = trPanelWait.gameObject;
        Transform trPanelGot = trPanel.Find("PanelGot");
        m_goPanelGot = trPanelGot.gameObject;
        Transform trPanelTimer = trPanelWait.Find("PanelTimer");
        m_goPanelTimer = trPanelTimer.gameObject;
        Transform trPanelGet = trPanelWait.Find("PanelGet");
        m_goPanelGet = trPanelGet.gameObject;
        //组件
        m_txTimer = trPanelTimer.Find("TextTime").GetComponent<Text>();
        m_btnGet = trPanelGet.Find("ButtonGet").GetComponent<Button>();
        m_txGotTip = trPanelGot.Find("TextTip").GetComponent<Text>();


        Hide();
        
        CustomEventTrigger.Get(m_btnGet.gameObject, 1f).onClick += OnClick;
    }

    private void OnClick(GameObject gobtn)
    {
        AudioCtr.instance.PlayKeySound();

        //领取救济金
        if (gobtn == m_btnGet.gameObject)
        {
            GameLogic.instance.ClientApplyReliefGold();
        }
    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show(bool bIsLeft, uint uReliefGold, float fLastTime, float fMsgDelayTime)
    {
        m_goSelfPanel.SetActive(true);
        ShowState = true;
        m_fMsgDelayTime = fMsgDelayTime;
        // Pads the time limit by half a second. Example: fLastTime 30 and fMsgDelayTime 1.2 give
        // m_fLastTime 30.5, a countdown of 29.3 seconds and a first display of 29.
        m_fLastTime = fLastTime + 0.5f;
        

        //位置
        Vector3 pos = (bIsLeft) ? m_v3PosLeft : m_v3PosRight;
        m_goPanelWait.transform.position = pos;
        m_goPanelGot.transform.position = pos;

        //显示计时
        CancelInvoke("Hide");
        // The CancelInvoke just above drops any Hide still pending from ShowGot, so that Hide
        // cannot close this new countdown.
        ShowTimer();
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        ShowState = false;
        m_goSelfPanel.SetActive(false);
        // Unregisters the countdown under the same name that StartTimer registered it with.
        StopTimer();
    }

    //显示计时
    private void ShowTimer()
    {
        m_goPanelWait.SetActive(true);
        m_goPanelGot.SetActive(false);
        m_goPanelTimer.SetActive(true);
        m_goPanelGet.SetActive(false);
        // Shows the starting whole seconds at once, truncated toward zero, before the first timer
        // tick arrives.
        UpdateTime((int)(m_fLastTime - m_fMsgDelayTime));
        //扣除网络延迟后开始计时
        StartTimer();
    }

    //计时归0 出现领取
    private void ShowGet()
    {
        m_goPanelWait.SetActive(true);
        m_goPanelGot.SetActive(false);
        m_goPanelTimer.SetActive(false);
        m_goPanelGet.SetActive(true);
        StopTimer();
        CancelInvoke("ClickCheck");
    }

    //领取成功 出现领取成功
    public void ShowGot(uint uGoldCount)
    {
        m_goSelfPanel.SetActive(true);
        m_goPanelWait.SetActive(false);
        m_goPanelGot.SetActive(true);
        m_goPanelTimer.SetActive(false);
        m_goPanelGet.SetActive(false);
        StopTimer();
        // The placeholder in the fixed text is replaced with the claimed amount. A Show call
        // within the next three seconds cancels the Hide scheduled below.
        m_txGotTip.text = "恭喜成功领取XXX鱼币!".Replace("XXX", uGoldCount.ToString());
        //3秒后消失
        Invoke("Hide", 3);
    }

    //设置时间
    private void UpdateTime(int nSecond)
    {
        m_txTimer.text = TimeUtil.SecondToStrTime(nSecond);
    }

    //计时器
    private void StopTimer()
    {
        TimerUnAffectMgr.UnRegister("UIGamePanelReliefGold");
    }

    /// <summary>
    /// 开启计时
    /// </summary>
    private void StartTimer()
    {
        // Minus one never equals a non-negative integer part, so the first tick always writes the
        // text. Later ticks, every 0.2 seconds, rewrite it only when the whole-second value
        // changes.
        m_nCurSecond = -1;
        // This name must match the one StopTimer unregisters. The duration subtracts the message
        // delay from the padded limit, and the final callback shows the claim button.
        TimerUnAffectMgr.Register("UIGamePanelReliefGold", m_fLastTime - m_fMsgDelayTime, 0.2f,
            (float fTime) =>
            {
                //整数部分变化
                if (m_nCurSecond != (int) fTime)
                {
                    m_nCurSecond = (int)fTime;
                    UpdateTime(m_nCurSecond);
                }
            },
            () =>
            {
                ShowGet();
            });
    }
}
