/*
 * A Unity VIP panel with an upper part showing the player's level and progress, and a lower part
 * for browsing each level's privileges, cannon sprites and one-time gold and diamond awards. Show
 * fills the progress through ShowCurVipPay. FindCurVip then selects the player's level, or level 1
 * at level 0, through ShowVip and closes the details dialog. m_nCurVipID is the browsed level,
 * shared by the arrow buttons, the claim request and UpdateRewardGetState, which shows the claim
 * button only for reached levels whose reward bit is clear. All buttons go through OnClick, and
 * most record an analytics event there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

public class UIPanelVip2 : UIPanelBase
{
    private const string TAG = "UIPanelVip2-> ";

    public static UIPanelVip2 instance;

    private Transform m_trSelfPanel;

    private UnityEngine.UI.Button m_btnPay;
    private UnityEngine.UI.Button m_btnExit;
    private UnityEngine.UI.Button m_btnBlack;

    private UnityEngine.UI.Image m_imgCurVip;
    private UnityEngine.UI.Image m_imgArrow;
    private Text m_txRMB;
    private Text m_txNextVip;
    private Text m_txProgress;
    private GameObject m_goPanelTipNormal;
    private GameObject m_goPanelTipFull;

    private Text m_txShowVip;
    private Text m_txTeQuan;
    private Button m_btnXiangQing;

    private RectTransform m_rtrTeQuan;
    /// <summary>
    /// A default only; Awake overwrites it with the privilege scroll view's height.
    /// </summary>
    private float m_fTxTeQuanMinHeight = 310.0f;
    private float m_fTxTeQuanHeightAddPerLine = 36.0f;

    private UnityEngine.UI.Image m_imgPao;
    private UnityEngine.UI.Image m_imgPaoName;
    private UnityEngine.UI.Button m_btnLingQu;
    private UnityEngine.UI.Button m_btnLeft;
    private UnityEngine.UI.Button m_btnRight;
    private GameObject m_goImageLeft;
    private GameObject m_goImageRight;

    private GameObject m_goPanelDialog;
    private UnityEngine.UI.Button m_btnDialogBlack;
    private UnityEngine.UI.Text m_txDialog;

    private GameObject m_goItemProp;
    private List<UIItemVipProp> m_liUIItemVipProp = new List<UIItemVipProp>();

    /// <summary>
    /// Claim clicks less than this many seconds after the last accepted one are dropped.
    /// </summary>
    private float m_fLingQuClickCD = 2.0f;
    private float m_fLingQuLastClickTime = 0.0f;

    /// <summary>
    /// Level currently browsed; starts at 1 and is the level sent in a claim request.
    /// </summary>
    private int m_nCurVipID = 1;

    private void Awake()
    {
        if (null == instance)
            instance = this;

        m_trSelfPanel = transform.FindChild("PanelVip2");
        Transform trContent = m_trSelfPanel.FindChild("PanelContent");
        SetSelfAndContent(m_trSelfPanel, trContent, EmShowType.Shadow, DG.Tweening.Ease.Linear);

        m_btnBlack = trContent.FindChild("ButtonBlack").GetComponent<UnityEngine.UI.Button>();
        m_btnExit = trContent.FindChild("ButtonExit").GetComponent<UnityEngine.UI.Button>();

        Transform trPanelVipPay = trContent.FindChild("PanelVipPay");
        m_imgCurVip = trPanelVipPay.FindChild("ImageCurVIP").GetComponent<UnityEngine.UI.Image>();
        m_btnPay = trPanelVipPay.FindChild("ButtonPay").GetComponent<UnityEngine.UI.Button>();
        m_imgArrow = trPanelVipPay.FindChild("ImageArrow").GetComponent<UnityEngine.UI.Image>();
        m_txProgress = trPanelVipPay.FindChild("TextProgress").GetComponent<Text>();

        m_goPanelTipNormal = trPanelVipPay.FindChild("PanelTipNormal").gameObject;
        m_txRMB = m_goPanelTipNormal.transform.FindChild("TextRMB").GetComponent<Text>();
        m_txNextVip = m_goPanelTipNormal.transform.FindChild("TextVIP").GetComponent<Text>();

        m_goPanelTipFull = trPanelVipPay.FindChild("PanelTipFull").gameObject;

        m_txShowVip = trContent.FindChild("TextVIP").GetComponent<UnityEngine.UI.Text>();
        m_txTeQuan = trContent.FindChild("ScrollViewVIPTeQuan").GetComponent<ScrollRect>().content.GetComponent<Text>();
        m_rtrTeQuan = m_txTeQuan.GetComponent<RectTransform>();
        // The privilege text is never made shorter than the scroll view that holds it.
        m_fTxTeQuanMinHeight = trContent.FindChild("ScrollViewVIPTeQuan").GetComponent<RectTransform>().sizeDelta.y;

        m_btnXiangQing = trContent.FindChild("ButtonXiangQing").GetComponent<Button>();

        m_imgPao = trContent.FindChild("ImagePao").GetComponent<UnityEngine.UI.Image>();
        m_imgPaoName = trContent.FindChild("ImagePaoName").GetComponent<UnityEngine.UI.Image>();
        
        // The template stays hidden; the loop below makes exactly two clones, used in ShowVip as
        // slot 0 for gold and slot 1 for diamonds.
        m_goItemProp = trContent.FindChild("PanelSendList").FindChild("ItemProp").gameObject;
        m_goItemProp.SetActive(false);

        // 奖励物品
        {
            m_liUIItemVipProp.Clear();

            for (int i = 0; i < 2; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(m_goItemProp);
                go.transform.SetParent(m_goItemProp.transform.parent);
                go.transform.localScale = Vector3.one;

                UIItemVipProp itemProp = Util.AddAnyComponent<UIItemVipProp>(go);
                m_liUIItemVipProp.Add(itemProp);
            }
        }

        m_btnLingQu = trContent.FindChild("ButtonLingQu").GetComponent<UnityEngine.UI.Button>();

        m_btnLeft = trContent.FindChild("ButtonLeft").GetComponent<UnityEngine.UI.Button>();
        m_btnRight = trContent.FindChild("ButtonRight").GetComponent<UnityEngine.UI.Button>();
        m_goImageLeft = trContent.FindChild("ImageLeft").gameObject;
        m_goImageRight = trContent.FindChild("ImageRight").gameObject;

        m_goPanelDialog = trContent.FindChild("PanelDialog").gameObject;
        m_btnDialogBlack = m_goPanelDialog.transform.FindChild("ButtonBlack").GetComponent<UnityEngine.UI.Button>();
        m_txDialog = m_goPanelDialog.transform.FindChild("PanelDialog").FindChild("Text").GetComponent<UnityEngine.UI.Text>();

        // The panel is hidden before the listeners are added.
        Hide(false);

        // 添加按键回调
        m_btnPay.onClick.AddListener(() => { OnClick(m_btnPay); });
        m_btnExit.onClick.AddListener(() => { OnClick(m_btnExit); });
        m_btnBlack.onClick.AddListener(() => { OnClick(m_btnBlack); });
        m_btnDialogBlack.onClick.AddListener(() => { OnClick(m_btnDialogBlack); });
        m_btnLingQu.onClick.AddListener(() => { OnClick(m_btnLingQu); });
        m_btnXiangQing.onClick.AddListener(() => { OnClick(m_btnXiangQing); });
        m_btnLeft.onClick.AddListener(() => { OnClick(m_btnLeft); });
        m_btnRight.onClick.AddListener(() => { OnClick(m_btnRight); });
    }

    void OnClick(UnityEngine.UI.Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnExit || btn == m_btnBlack)
        {
            Hide();
        }
        else if (btn == m_btnPay)
        {
            DataeyeStatistic.Record("大厅-VIP-充值");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond);
            Hide(false);
        }
        else if (btn == m_btnDialogBlack)
        {
            ShowPanelDialog(false);
        }
        else if (btn == m_btnLingQu)
        {
            DataeyeStatistic.Record("大厅-VIP-领取");
            // Accepted only when more than 2 seconds have passed, e.g. last accepted at 10.0: a
            // click at 11.5 is dropped, a click at 12.1 is sent. The event is recorded even for
            // dropped clicks.
            if (Time.time - m_fLingQuLastClickTime > m_fLingQuClickCD)
            {
                m_fLingQuLastClickTime = Time.time;
                // The time is stored before this check, so a click at level 0 still starts the
                // cooldown without sending anything.
                if (m_nCurVipID > 0)
                    MsgHallDeal.instance.SendGetVipReward((uint)m_nCurVipID);
            }
        }
        else if (btn == m_btnXiangQing)
        {
            DataeyeStatistic.Record("大厅-VIP-详情");
            ShowPanelDialog(true);
        }
        else if (btn == m_btnLeft)
        {
            DataeyeStatistic.Record("大厅-VIP-左右");
            // 上一个
            ShowNextVip(false);
        }
        else if (btn == m_btnRight)
        {
            DataeyeStatistic.Record("大厅-VIP-左右");
            // 下一个
            ShowNextVip(true);
        }
    }

    public override void Show()
    {
        // 上方两部分
        ShowCurVipPay();

        // 找到图标对应的VIPID，并显示
        FindCurVip();

        // 隐藏特权bg
        ShowPanelDialog(false);

        base.Show();

        DataeyeStatistic.Record("大厅-VIP-显示");
    }

    void ShowCurVipPay()
    {
        CMD_Plaza.CMD_GP_Vip2_Experience_List _vip2Exp = DataStorage.VipExperience;
        CMD_Plaza.CMD_GP_Fish_Param_Result _info = DataStorage.FishParamResult;
        int nVipOrder = _info.nVipOrder;

        // 当前VIP
        Util.MatchingSpriteFromDty(m_imgCurVip, nVipOrder.ToString(), AssetsLoadCtr.s_dtyVipSp);

        // A next level exists; e.g. level 2, threshold 500, experience 300 gives fill 0.6,
        // "300/500", "VIP 3" and "200元".
        if (nVipOrder < _vip2Exp.nCount)
        {
            m_goPanelTipNormal.SetActive(true);
            m_goPanelTipFull.SetActive(false);

            if (_vip2Exp.nCount > nVipOrder)
            {
                int nNextVipExp = _vip2Exp.nExperience[nVipOrder];

                m_imgArrow.fillAmount = (float)_info.nVip2Experience / (float)nNextVipExp;
                m_txProgress.text = _info.nVip2Experience.ToString() + "/" + nNextVipExp.ToString();

                m_txNextVip.text = "VIP XXX".Replace("XXX", (nVipOrder + 1).ToString());

                m_txRMB.text = "XXX元".Replace("XXX", (nNextVipExp - _info.nVip2Experience).ToString());
            }
        }
        else if (nVipOrder > 0 && nVipOrder == _vip2Exp.nCount)
        {
            int nNextVipExp = _vip2Exp.nExperience[nVipOrder - 1];

            m_imgArrow.fillAmount = 1.0f;
            m_txProgress.text = nNextVipExp.ToString() + "/" + nNextVipExp.ToString();

            m_goPanelTipNormal.SetActive(false);
            m_goPanelTipFull.SetActive(true);
        }
    }

    void FindCurVip()
    {
        CMD_Plaza.CMD_GP_Fish_Param_Result _info = DataStorage.FishParamResult;

        // Browsing starts at level 1, so a player at level 0 sees level 1.
        if (_info.nVipOrder == 0)
        {
            ShowVip(1);
        }
        else
        {
            ShowVip(_info.nVipOrder);
        }
    }

    void ShowPanelDialog(bool bShow)
    {
        m_goPanelDialog.SetActive(bShow);
    }

    void ShowNextVip(bool bNext)
    {
        // Steps the browsed level, then clamps it to 1 through VIPDescribeInfoDty.Count - 1. A
        // clamped step does not redraw, e.g. with Count 8 at level 7, Right gives 8, which is set
        // back to 7. The arrows at the ends are normally hidden by ShowVip anyway.
        m_nCurVipID += bNext ? 1 : -1;

        if (m_nCurVipID < 1)
        {
            m_nCurVipID = 1;
        }
        else if (m_nCurVipID > DataStorage.VIPDescribeInfoDty.Count - 1)
        {
            m_nCurVipID = DataStorage.VIPDescribeInfoDty.Count - 1;
        }
        else
        {
            ShowVip(m_nCurVipID);
        }
    }

    void ShowVip(int nVipLevel)
    {
        // Arrow state depends only on the level: at 1 only Right is shown, at Count - 1 only Left,
        // otherwise both. The disabled side shows its plain image instead.
        if (nVipLevel < 1)
            return;
        else if (nVipLevel == 1)
        {
            EnableBtnLeft(false);
            EnableBtnRight(true);
        }
        else if (nVipLevel == DataStorage.VIPDescribeInfoDty.Count - 1)
        {
            EnableBtnLeft(true);
            EnableBtnRight(false);
        }
        else
        {
            EnableBtnLeft(true);
            EnableBtnRight(true);
        }

        // A level missing from the dictionary stops here after the arrows are updated, leaving the
        // previous content on screen.
        if (!DataStorage.VIPDescribeInfoDty.ContainsKey((uint)nVipLevel))
            return;

        m_nCurVipID = nVipLevel;

        ClVIPDescribeInfo info = DataStorage.VIPDescribeInfoDty[(uint)nVipLevel];

        string sLevel = info.nVipLevel.ToString();
        m_txShowVip.text = "VIP XXX".Replace("XXX", sLevel);
        
        int nLineCount = 0;
        // Privilege lines are joined with newlines; see GetCombineString for which entries are
        // kept.
        m_txTeQuan.text = GetCombineString(info.sTeQuanDescribe, ref nLineCount);

        // Height is the larger of the scroll view height and the text's preferred height, e.g. 500
        // over 310 gives 500.
        Vector2 v2 = m_rtrTeQuan.sizeDelta;
        v2.y = Mathf.Max(m_fTxTeQuanMinHeight, m_txTeQuan.preferredHeight);
        m_rtrTeQuan.sizeDelta = v2;
        
        Vector2 v2a = m_rtrTeQuan.anchoredPosition;
        // Moves the text down by half its height, e.g. a height of 500 gives y = -250.
        v2a.y = -v2.y * 0.5f;
        m_rtrTeQuan.anchoredPosition = v2a;

        m_txDialog.text = GetCombineString(info.sSendYuLeiDescribe, ref nLineCount);

        Util.MatchingSpriteFromDty(m_imgPao, sLevel, AssetsLoadCtr.s_dtyVipPaoSp, true);
        Util.MatchingSpriteFromDty(m_imgPaoName, sLevel, AssetsLoadCtr.s_dtyVipPaoNameSp, true);

        // Runs only when both prop slots exist. A slot whose amount is 0 is hidden rather than
        // showing a zero award.
        if (m_liUIItemVipProp.Count == 2)
        {
            if (info.nAwardOneTimeGold > 0)
            {
                m_liUIItemVipProp[0].Set(0, 0, (int)info.nAwardOneTimeGold);
                m_liUIItemVipProp[0].gameObject.SetActive(true);
            }
            else
                m_liUIItemVipProp[0].gameObject.SetActive(false);

            if (info.nAwardOneTimeDiamond > 0)
            {
                m_liUIItemVipProp[1].Set(1, 1, (int)info.nAwardOneTimeDiamond);
                m_liUIItemVipProp[1].gameObject.SetActive(true);
            }
            else
                m_liUIItemVipProp[1].gameObject.SetActive(false);
        }

        // Refreshes the claim button for the level just shown.
        UpdateRewardGetState();
    }

    void EnableBtnLeft(bool bEnable)
    {
        UnityEngine.UI.Button btn = m_btnLeft;
        btn.gameObject.SetActive(bEnable);
        m_goImageLeft.SetActive(!bEnable);
    }

    void EnableBtnRight(bool bEnable)
    {
        UnityEngine.UI.Button btn = m_btnRight;
        btn.gameObject.SetActive(bEnable);
        m_goImageRight.SetActive(!bEnable);
    }

    /// <summary>
    /// Appends each non-null, non-empty entry and counts it in nLineCount. A newline follows any
    /// kept entry that is not at the array's last index, so ["a","b",""] gives "a\nb\n" with a
    /// count of 2. An empty array gives "".
    /// </summary>
    string GetCombineString(string[] stringArray, ref int nLineCount)
    {
        nLineCount = 0;

        StringBuilder sbTxt = new StringBuilder();
        for (int i = 0; i < stringArray.Length; i++)
        {
            if (null != stringArray[i] && stringArray[i].Length > 0)
            {
                nLineCount += 1;

                sbTxt.Append(stringArray[i]);

                if (i < stringArray.Length - 1)
                    sbTxt.Append("\n");
            }
        }

        return sbTxt.ToString();
    }

    /// <summary>
    /// Public so the claim button can be refreshed from outside this panel.
    /// </summary>
    public void UpdateRewardGetState()
    {
        uint curVIPRewardType = (uint)DataStorage.FishParamResult.nVipOneTimeRewardType;

        // The button shows only when the browsed level is positive, has been reached, has an entry
        // in g_dwVipOneTimeReward, and that entry's bits are all clear in nVipOneTimeRewardType.
        // For example, browsing level 3 at player level 2 hides it.
        if (m_nCurVipID > 0 && m_nCurVipID <= DataStorage.FishParamResult.nVipOrder 
            && m_nCurVipID < GlobalDef.g_dwVipOneTimeReward.Length
            && ((curVIPRewardType & GlobalDef.g_dwVipOneTimeReward[m_nCurVipID]) == 0))
        {
            m_btnLingQu.gameObject.SetActive(true);
        }
        else
        {
            m_btnLingQu.gameObject.SetActive(false);
        }
    }
}
