/*
 * Drives a pop-up where the player enters a card number and a password to redeem a reward.
 * Pressing confirm with both fields filled shows the shared blocking panel and starts ExchangeXsk.
 * ExchangeXsk sends the pair with the user ID and re-schedules itself every two seconds while the
 * server answers 120, until 120 seconds have passed since the press. A 10000 answer adds each
 * returned prop to local storage, refreshes the gold and diamond display and shows the reward
 * panel; other answers and failures show a tip.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelXinShouKa : UIPanelBase
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it pointing at that first one.
    /// </summary>
    public static UIPanelXinShouKa instance;

    private const string TAG = "UIPanelXinShouKa-> ";

    private Transform m_trSelfPanel;

    private Button m_btnExit;
    private Button m_btnSure;
    private InputField m_inputKaHao;
    private InputField m_inputMiMa;

    /// <summary>
    /// Time.time at the confirm press; the limit is measured from here, so retries do not extend
    /// the window.
    /// </summary>
    private float m_fStartTime;
    /// <summary>
    /// Seconds, compared with Time.time minus m_fStartTime; for example, a press at t=10 gives up
    /// on the first attempt that runs after t=130.
    /// </summary>
    private float m_fTimeOut = 120;
    /// <summary>
    /// Delay in seconds between attempts while the server answers 120.
    /// </summary>
    private float m_fCheckTimeUnit = 2;
    /// <summary>
    /// Counts the 120 answers; only the log line reads it.
    /// </summary>
    private float m_fWaitCount;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelXinShouKa");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        this.SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Scale1, Ease.Linear);

        this.Hide(false);

        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<Button>();
        m_btnSure = trContent.FindChild("ButtonSure").GetComponent<Button>();
		m_inputKaHao = trContent.FindChild("InputFieldKaHao").GetComponent<InputField>();
		m_inputMiMa = trContent.FindChild("InputFieldMiMa").GetComponent<InputField>();

        m_btnExit.onClick.AddListener(() => {
            this.OnClick(m_btnExit);
        });
        m_btnSure.onClick.AddListener(() => {
            this.OnClick(m_btnSure);
        });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit)
        {
            this.Hide(true);
        }
        else if(btn == m_btnSure)
        {
            // An empty card number or password makes the press do nothing, with no tip.
            if (m_inputKaHao.text.Length > 0 && m_inputMiMa.text.Length > 0)
            {
                UIPublicPanelKeepOut.instance.Show();
                // Reset both the start time and the retry count so each redemption gets a fresh
                // 120-second window.
                m_fStartTime = Time.time;
                m_fWaitCount = 0;
                // Scheduled by name through Invoke, the same mechanism the 120 branch uses to
                // re-schedule it.
                Invoke("ExchangeXsk", 0);
            }
        }
    }

    private void ExchangeXsk()
    {
        Debug.Log(TAG + "新手卡等待次数：" + m_fWaitCount);
        // Checked at the start of each attempt, so an attempt that lands past the limit hides the
        // blocker and stops without sending another request.
        if (Time.time - m_fStartTime > m_fTimeOut)
        {
            UIPublicPanelKeepOut.instance.Hide();
            UIPublicPanelTip.instance.Show("新手卡兑换超时", null, false);
            return;
        }
        WebInterface.instance.ExchangeXsk(m_inputKaHao.text, m_inputMiMa.text, GlobalUnits.s_gUserData.dwUserID.ToString(), 
            (string sSucData) => {
                // Both the blocker and this panel are hidden before parsing, so after a 120 answer
                // the next attempts run with neither of them visible.
                UIPublicPanelKeepOut.instance.Hide();
                this.Hide(false);
                XSKData data = new XSKData();
                if(ReadJson.ReadObj<XSKData>(sSucData, ref data))
                {
                    if(data.Result == 10000)
                    {
                        // A 10000 result with no Data entries closes the panel without showing a
                        // reward or a tip.
                        if (data.Data != null && data.Data.Length > 0)
                        {
                            GlobalDef.tagPropItemInfo[] aryPropItemInfo = new GlobalDef.tagPropItemInfo[data.Data.Length];
                            for (int i = 0; i < data.Data.Length; i++)
                            {
                                GlobalDef.tagPropItemInfo itemInfo = new GlobalDef.tagPropItemInfo();
                                itemInfo.dwPropID = (uint)data.Data[i].ID;
                                itemInfo.dwCount = (uint)data.Data[i].Value;
                                aryPropItemInfo[i] = itemInfo;
                                // Each granted prop is applied to the local counts before
                                // UpdateGoldAndDiamond below reads them.
                                DataStorage.UpdateUserPropCount((int)itemInfo.dwPropID, (int)itemInfo.dwCount);
                            }
                            
                            UIPlaza.instance.UpdateGoldAndDiamond();
                            UIPublicPanelGetItem.instance.Set(aryPropItemInfo);
                            UIPublicPanelGetItem.instance.Show();
                        }
                    }
                    else if(data.Result == 120)
                    {
                        m_fWaitCount++;
                        // Re-schedules this method; the loop ends on any answer other than 120, on
                        // the failure callback, or on the timeout check at the top.
                        Invoke("ExchangeXsk", m_fCheckTimeUnit);
                    }
                    else
                    {
                        UIPublicPanelTip.instance.Show(data.Message, null, false);
                    }
                }
                else
                {
                    UIPublicPanelTip.instance.Show("数据解析失败", null, false);
                }
            }, 
            (string sFailData) => {
                // Failure callback: there is no retry, and the failure text is shown as the tip.
                UIPublicPanelKeepOut.instance.Hide();
                UIPublicPanelTip.instance.Show(sFailData, null, false);
            }
        );

    }

    public override void Show()
    {
        base.Show();
        // Both fields are cleared on each Show so a previous entry is not submitted again.
        m_inputKaHao.text = string.Empty;
        m_inputMiMa.text = string.Empty;
    }
}
