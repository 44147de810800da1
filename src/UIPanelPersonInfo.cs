/*
 * Fills the hall's player header: head image, nickname, level bar, gold, diamond and red-packet
 * balances, plus a free red-packet button with an unlock countdown. Awake finds widgets and hooks
 * buttons, Start fills everything once through SetUserInfo, and the public Update methods refresh
 * single values later. Most buttons go through OnClick(Button) to open other panels; the
 * red-packet button uses a CustomEventTrigger and the OnClick(GameObject) overload. The countdown
 * is a TimerUnAffectMgr timer registered under a key built from the type name. It is unregistered
 * before each restart and when the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using RENLADOR;

public class UIPanelPersonInfo : MonoBehaviour
{
    private const string TAG = "UIPanelPersonInfo-> ";

    public static UIPanelPersonInfo instance;

    private Transform m_trSelfPanel;

    private Image m_imgHead;
    private Button m_btnHead;
    private Text m_txUserName;
    private Text m_txLevel;
    private Image m_imgLevel;
    private Button m_btnWXTeQuan;

    private Text m_txGoldNum;
    private Button m_btnGetGold;

    private Text m_txDiamondNum;
    private Button m_btnGetDiamond;

    private Text m_txHongBao;
    private Button m_btnDuiHuan;

    private Transform m_trPanelGetHongBao;
    private Button m_btnGetHongBao;
    private Text m_txGetHongBaoTimeDone;
    private GameObject m_goHongBaoFocus;

    private Transform m_trPanelInfo;

    private Transform trPanelHongBao;

    /// <summary>
    /// The first free packet (wType 1) found by SetFreeRedPackets; its dwID is sent when the button
    /// is pressed. If a later call finds none, the previous value stays.
    /// </summary>
    GlobalDef.tagRedPacketsInfo m_FreeRedPacketsInfo;

    /// <summary>
    /// Display caps only: a balance above the cap shows as the cap, and the real value is not
    /// changed.
    /// </summary>
    long m_lMaxShowGoldNum = 9999999999;      //最大显示的金币数（不同于真实的最大显示鱼币数）
    long m_lMaxShowDiamondNum = 99999999;    //最大显示的钻石数（不同于真实的最大显示云钻数）


    ///倒计时
    private int m_nLastSecond = -1;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        m_trSelfPanel = transform.FindChild("PanelPersonInfo");
        m_trPanelInfo = m_trSelfPanel.FindChild("PanelInfo");
        m_imgHead = m_trPanelInfo.FindChild("ButtonHead").GetComponent<Image>();
        m_btnHead = m_trPanelInfo.FindChild("ButtonHead").GetComponent<Button>();
        m_txUserName = m_trPanelInfo.FindChild("TextName").GetComponent<Text>();
        m_txLevel = m_trPanelInfo.FindChild("TextLevel").GetComponent<Text>();
        m_imgLevel = m_trPanelInfo.FindChild("ImageLevel").GetComponent<Image>();
        m_btnWXTeQuan = m_trPanelInfo.FindChild("ButtonWXTeQuan").GetComponent<Button>();

        Transform trPanelGold = m_trSelfPanel.FindChild("PanelGold");
        m_txGoldNum = trPanelGold.FindChild("TextNum").GetComponent<Text>();
        m_btnGetGold = trPanelGold.FindChild("ButtonAddGold").GetComponent<Button>();

        Transform trPanelDiamond = m_trSelfPanel.FindChild("PanelDiamond");
        m_txDiamondNum = trPanelDiamond.FindChild("TextNum").GetComponent<Text>();
        m_btnGetDiamond = trPanelDiamond.FindChild("ButtonAddDiamond").GetComponent<Button>();

        trPanelHongBao = m_trSelfPanel.FindChild("PanelHongBao");
        m_txHongBao = trPanelHongBao.FindChild("TextNum").GetComponent<Text>();
        m_btnDuiHuan = trPanelHongBao.FindChild("ButtonDuiHuan").GetComponent<Button>();

       m_trPanelGetHongBao = m_trSelfPanel.FindChild("PanelGetHongBao");
        m_txGetHongBaoTimeDone = m_trPanelGetHongBao.FindChild("TextTimeDone").GetComponent<Text>();
        m_btnGetHongBao = m_trPanelGetHongBao.FindChild("ButtonGetHongBao").GetComponent<Button>();
        m_goHongBaoFocus = m_trPanelGetHongBao.FindChild("PanelFocus").gameObject;
        m_goHongBaoFocus.SetActive(false);

        m_btnWXTeQuan.onClick.AddListener(delegate { OnClick(m_btnWXTeQuan); });
        m_btnGetGold.onClick.AddListener(delegate { OnClick(m_btnGetGold); });
        m_btnGetDiamond.onClick.AddListener(delegate { OnClick(m_btnGetDiamond); });
        m_btnDuiHuan.onClick.AddListener(delegate { OnClick(m_btnDuiHuan); });
        // This button's click passes the GameObject, so the OnClick(GameObject) overload handles
        // it instead of a Button listener.
        CustomEventTrigger.Get(m_btnGetHongBao.gameObject,2).onClick += OnClick;
        m_btnHead.onClick.AddListener(delegate { OnClick(m_btnHead); });
    }

    void Start()
    {
        SetUserInfo();
        // When red packets are cancelled, the balance panel is hidden. SetFreeRedPackets hides the
        // free-packet panel separately.
        if (Constant.s_bCancelRedPacket)
        {
            trPanelHongBao.gameObject.SetActive(false);
        }
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnGetGold)
        {
            DataeyeStatistic.Record("大厅-主界面-加鱼币");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, true);
        }
        else if (btn == m_btnGetDiamond)
        {
            DataeyeStatistic.Record("大厅-主界面-加钻石");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, true);
        }
        else if (btn == m_btnHead)
        {
            DataeyeStatistic.Record("大厅-主界面-头像");
            // The head button opens the backpack panel through its shared instance.
            UIPanelPackage.instance.Show();
        }
        else if (btn == m_btnDuiHuan)
        {
            DataeyeStatistic.Record("大厅-主界面-兑换");
            UIPanelActivity.instance.Show();
        }
        else if (btn == m_btnWXTeQuan)
        {
            DataeyeStatistic.Record("大厅-主界面-微信特权");
            UIPanelWXTeQuan.instance.Show();
        }
    }

    void OnClick(GameObject goBtn)
    {
        // Clicks are ignored while the button component is disabled, which StartTimeDone does
        // during the countdown. A dwID of 0 or less sends nothing.
        if (goBtn == m_btnGetHongBao.gameObject && m_btnGetHongBao.enabled)
        {
            AudioCtr.instance.PlayKeySound();

            if (m_FreeRedPacketsInfo.dwID > 0)
            {
                DataeyeStatistic.Record("大厅-主界面-红包");
                MsgHallDeal.instance.SendOpenRedPacket(m_FreeRedPacketsInfo.dwID);
            }
        }
    }

    /// <summary>
    /// 设置用户信息
    /// </summary>
    void SetUserInfo()
    {
        string strHeadKey = GlobalUnits.s_gUserData.wFaceID.ToString();
        // The sprite is assigned directly, and the current one is kept when the face ID has no
        // entry.
        if (AssetsLoadCtr.s_dtyHeadImgSp.ContainsKey(strHeadKey))
        {
            m_imgHead.sprite = AssetsLoadCtr.s_dtyHeadImgSp[strHeadKey];
        }
        m_txUserName.text = GlobalUnits.s_gUserData.szNickName;

        UpdateGoldNum();
        UpdateDiamondNum();
        UpdateGameLevel();

        UpdateHongBaoNum();
        SetFreeRedPackets();

        // The WX button is shown only for the WX logon type.
        m_btnWXTeQuan.gameObject.SetActive(DataStorage.LogonType == DataStorage.EmLogonType.WX);
    }

    /// <summary>
    /// 更新游戏等级
    /// </summary>
    public void UpdateGameLevel()
    {
        m_txLevel.text = "Lv." + DataStorage.FishParamResult.nGameLevel.ToString();

        long nCurValue = DataStorage.FishParamResult.nExperience;
        long nMaxValue = DataStorage.FishParamResult.nUpValue;

        if (nMaxValue > 0)
        {
            // For example, 50 / 200 gives a fill of 0.25. A requirement of 0 or less shows a full
            // bar.
            m_imgLevel.fillAmount = (float)nCurValue / (float)nMaxValue;
        }
        else
        {
            m_imgLevel.fillAmount = 1.0f;
        }
    }

    /// <summary>
    /// 更新自身金币数量
    /// </summary>
    public void UpdateGoldNum()
    {
        // Clamped before formatting, so a very large balance is shown as the display cap.
        long lShowGoldNum = GlobalUnits.s_gUserData.lGameGold > m_lMaxShowGoldNum ? m_lMaxShowGoldNum : GlobalUnits.s_gUserData.lGameGold;
        m_txGoldNum.text = Util.NumToStrWithComma4(lShowGoldNum);
    }

    /// <summary>
    /// 更新自身钻石数量
    /// </summary>
    public void UpdateDiamondNum()
    {
        long lShowDiamondNum = GlobalUnits.s_gUserData.lDiamond > m_lMaxShowDiamondNum ? m_lMaxShowDiamondNum : GlobalUnits.s_gUserData.lDiamond;
        m_txDiamondNum.text = Util.NumToStrWithComma4(lShowDiamondNum);
    }

    /// <summary>
    /// 更新自身金币和钻石数量
    /// </summary>
    public void UpdateGoldAndDiamondNum()
    {
        UpdateGoldNum();
        UpdateDiamondNum();
        // The red-packet balance is refreshed together with gold and diamond.
        UpdateHongBaoNum();
    }

    /// <summary>
    /// 更新红包数量
    /// </summary>
    public void UpdateHongBaoNum()
    {
        // lRedPackage is kept in hundredths; for example, 250 becomes 2.5 followed by "元". Float
        // formatting drops trailing zeros, so 200 shows as "2".
        float fShowHongBaoNum = GlobalUnits.s_gUserData.lRedPackage/100f;
        m_txHongBao.text = fShowHongBaoNum + "元";
    }

    public void SetFreeRedPackets()
    {
        // Any running countdown is removed first, so calling this again never leaves two timers
        // under the same key.
        StopTimeDone();

        bool bHaveFree = false;
        // Takes the first entry with wType 1, in the order of the dictionary's Values.
        for (int i = 0; i < DataStorage.RedPacketsDty.Count; i++)
        {
            if (DataStorage.RedPacketsDty.Values[i].wType == 1)
            {
                bHaveFree = true;
                m_FreeRedPacketsInfo = DataStorage.RedPacketsDty.Values[i];
                break;
            }
        }
        if (!bHaveFree)
        {
            m_trPanelGetHongBao.gameObject.SetActive(false);    
        }
        else
        {
            if (Constant.s_bCancelRedPacket)
            {
                m_trPanelGetHongBao.gameObject.SetActive(false);   
                return;
            }
            m_trPanelGetHongBao.gameObject.SetActive(true);
            StartTimeDone();

        }
    }

    private void StartTimeDone()
    {
        // dwUnLockTime is the number of seconds until the packet can be opened. A value of 0 or
        // less makes the button usable at once.
        float fTimeDone = m_FreeRedPacketsInfo.dwUnLockTime;
        if (fTimeDone <= 0)
        {
            SetCanOpenRedPackets();
            return;
        }

        // Adds the 0.2 s tick interval to the duration. For example, 10 s becomes 10.2, the first
        // text shows (int)10.2 = 10, and the button unlocks after the full 10.2 s.
        fTimeDone += 0.2f;
        m_btnGetHongBao.enabled = false;
        m_goHongBaoFocus.SetActive(false);

        m_nLastSecond = -1;
        SetTimeDoneText((int)fTimeDone);
        // The tick callback receives the remaining time every 0.2 s, and SetTimeDoneText changes
        // the text only when the whole second changes. The completion callback unlocks the button.
        TimerUnAffectMgr.Register(this.GetType().Name + "-> FreeRedPackets", fTimeDone, 0.2f, (float fLeftTime) =>
        {
            SetTimeDoneText((int)fLeftTime);
        }, delegate
        {
            SetCanOpenRedPackets();
        });
    }

    private void SetTimeDoneText(int nSecond)
    {
        // Avoids rewriting the same text five times a second.
        if (nSecond != m_nLastSecond)
        {
            m_nLastSecond = nSecond;
            m_txGetHongBaoTimeDone.text = TimeUtil.SecondToStrTime(nSecond);
        }
    }

    private void StopTimeDone()
    {
        TimerUnAffectMgr.UnRegister(this.GetType().Name + "-> FreeRedPackets");
    }

    private void SetCanOpenRedPackets()
    {
        // Once unlocked, the button text changes, the button is enabled and the focus effect is
        // shown.
        m_txGetHongBaoTimeDone.text = "打开红包";
        m_btnGetHongBao.enabled = true;
        m_goHongBaoFocus.SetActive(true);
    }

    void OnDestroy()
    {
        // Unregisters the timer so its callbacks never touch the widgets of a destroyed object.
        StopTimeDone();
    }
}
