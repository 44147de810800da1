/*
 * Caches the in-game side buttons for the online reward, the gold shop and the Mora mini-game.
 * Each click records an analytics event, then opens the matching panel or asks GameLogic to open
 * mini-game 1. The Mora button also shows a per-second countdown driven by InvokeRepeating, and
 * its panel hides when the countdown runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGamePanelBtns : MonoBehaviour 
{
    /// <summary>
    /// Set by the first instance to wake; later instances still work but cannot be reached through
    /// this field.
    /// </summary>
    public static UIGamePanelBtns instance;
    private Transform m_trSelfPanel;

    private Button m_btnOnline;
    private GameObject m_goOnlineLight;
    private GameObject m_goPanelOnline;

    private GameObject m_goPanelGetGold;
    private Button m_btnGetGold;

    private GameObject m_goPanelMora;
    private Button m_btnMora;
    private Text m_txMoraTime;
    int m_nMoraTimeDone;

    void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }
        m_trSelfPanel = transform.FindChild("PanelBtns");
        Transform trChild = m_trSelfPanel.FindChild("PanelOnline");
        m_goPanelOnline = trChild.gameObject;
        m_goOnlineLight = trChild.FindChild("ImageLight").gameObject;

        // The glow behind the online button spins all the time but starts hidden until
        // ShowBtnOnline enables it.
        SelfRotate mSelfRotate = Util.AddAnyComponent<SelfRotate>(m_goOnlineLight);
        mSelfRotate.m_RotateDir = SelfRotate.EmRotateDir.Forward;
        mSelfRotate.m_fRotateSpeed = 80f;
        m_goOnlineLight.SetActive(false);
        m_btnOnline = trChild.FindChild("ButtonOnline").gameObject.GetComponent<Button>();
        m_btnOnline.onClick.AddListener(delegate { OnClick(m_btnOnline); });

        //购金
        m_goPanelGetGold = m_trSelfPanel.FindChild("PanelGetGold").gameObject;
        m_btnGetGold = m_goPanelGetGold.transform.FindChild("ButtonGetGold").GetComponent<Button>();
        m_btnGetGold.onClick.AddListener(delegate { OnClick(m_btnGetGold); });

        //猜拳
        m_goPanelMora = m_trSelfPanel.FindChild("PanelMora").gameObject;
        m_btnMora = m_goPanelMora.transform.FindChild("ButtonMora").GetComponent<Button>();
        m_btnMora.onClick.AddListener(delegate { OnClick(m_btnMora); });
        m_txMoraTime = m_btnMora.transform.FindChild("TextTime").GetComponent<Text>();

        m_goPanelMora.SetActive(false);
    }

    void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();
        if (btn == m_btnOnline)
        {
            DataeyeStatistic.Record("游戏-主界面-在线");
            UIGamePanelOnline.instance.Show();
        }
        else if (btn == m_btnGetGold)
        {
            DataeyeStatistic.Record("游戏-主界面-商城");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
        }
        else if (btn == m_btnMora)
        {
            DataeyeStatistic.Record("游戏-主界面-猜拳");
            GameLogic.instance.ClientOpenSmallGame(1);
        }
    }

    /// <summary>
    /// Hiding the button always hides its glow too, whatever bLightShow says.
    /// </summary>
    public void ShowBtnOnline(bool bBtnShow, bool bLightShow)
    {
        m_goOnlineLight.SetActive(bLightShow);
        m_btnOnline.gameObject.SetActive(bBtnShow);
        if (false == bBtnShow)
        {
            m_goOnlineLight.SetActive(false);
        }
    }

    public void SetPanelOnlineShow(bool flag)
    {
        m_goPanelOnline.SetActive(flag);
        m_goPanelGetGold.SetActive(flag);
    }

    public void ShowBtnMora(int nTimeDone)
    {
        // Cancelling first stops repeated calls from stacking several one-second timers on the
        // same counter.
        CancelInvoke("UpdateMoraTimeDone");
        if (nTimeDone > 0)
        {
            m_goPanelMora.SetActive(true);
            m_nMoraTimeDone = nTimeDone;
            InvokeRepeating("UpdateMoraTimeDone", 0f, 1f);
        }
        else
        {
            m_goPanelMora.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the current value before lowering it. For nTimeDone 3 the text reads 3, 2 and 1 at 0,
    /// 1 and 2 seconds, and the panel hides on the tick at 3 seconds.
    /// </summary>
    void UpdateMoraTimeDone()
    {
        if (m_nMoraTimeDone > 0)
        {
            m_txMoraTime.text = TimeUtil.SecondToStrTime(m_nMoraTimeDone);
            m_nMoraTimeDone--;
        }
        else
        {
            HideBtnMora();
        }
    }

    public void HideBtnMora()
    {
        // Stops the timer as well as hiding, so a hidden Mora panel no longer updates its text.
        CancelInvoke("UpdateMoraTimeDone");
        m_goPanelMora.SetActive(false);
    }
}
