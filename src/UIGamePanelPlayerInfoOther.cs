/*
 * Player info panel for other seats. It shows gold and a VIP multiplier, exposes a coin target for
 * flying-coin effects, and has a button that slides out a UIGamePanelPlayerPersonInfoBox. Child
 * lookups happen lazily in CheckInit, which most public methods call first. Opening the box hides
 * the button, and the box's hide-done callback brings it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelPlayerInfoOther : UIGamePanelPlayerInfoBase
{
    private Transform m_trCoinsTarPos;

    private Text m_txGold;
    private Text m_txVipPlus;

    private Button m_btnShowPersonInfo;

    private Button m_btnHide;

    private Vector3 m_v3ShowStartPos;
    private Vector3 m_v3ShowEndPos;

    private bool m_bInited = false;

    private GameObject m_goPanelPersonInfoBox;
    private UIGamePanelPlayerPersonInfoBox m_UIPersonInfoBox;

    /// <summary>
    /// Larger gold values are shown as this cap; 12345678901 displays as 9999999999 formatted by
    /// Util.NumToStrWithComma4.
    /// </summary>
    private long m_lMaxShowGoldNum = 9999999999;

    //ui动画
    private Animator m_aniUIGold;
    private GameObject m_goUIGoldFlash;

    /// <summary>
    /// Runs its lookups once; m_bInited is set before them, so later calls skip straight past even
    /// if a lookup failed.
    /// </summary>
    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;

        m_trCoinsTarPos = transform.FindChild("CoinsTarPos");

        m_txGold = transform.FindChild("TextGold").GetComponent<Text>();
        m_txVipPlus = transform.FindChild("TextVipPlus").GetComponent<Text>();

        m_btnShowPersonInfo = transform.FindChild("ButtonShowPersonInfo").GetComponent<Button>();

        Transform trImageGoldIcon = transform.FindChild("ImageGoldIcon");
        m_aniUIGold = trImageGoldIcon.GetComponent<Animator>();
        m_goUIGoldFlash = trImageGoldIcon.FindChild("GoldFlash").gameObject;
        m_goUIGoldFlash.SetActive(false);

        // Start and end are world positions captured once at init and then handed to the box in
        // SetPlayerInfo.
        m_v3ShowStartPos = transform.FindChild("PosPersonInfoStart").position;
        m_v3ShowEndPos = transform.FindChild("PosPersonInfoEnd").position;
        m_goPanelPersonInfoBox = transform.FindChild("PanelPersonInfoBox").gameObject;

        m_UIPersonInfoBox = Util.AddAnyComponent<UIGamePanelPlayerPersonInfoBox>(m_goPanelPersonInfoBox);

        m_btnShowPersonInfo.onClick.AddListener(delegate { OnClick(m_btnShowPersonInfo); });
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnShowPersonInfo)
        {
            DataeyeStatistic.Record("游戏-主界面-个人信息");
            ShowPersonInfoBox();
        }
    }

    public override Vector3 GetCoinsTargetPos()
    {
        CheckInit();

        if (m_trCoinsTarPos != null)
        {
            return m_trCoinsTarPos.position;
        }

        return Vector3.zero;
    }
    public override void SetPlayerInfo(GlobalDef.TagUserData UserData)
    {
        CheckInit();

        // The box's Show uses the positions stored here, so this call must come before
        // ShowPersonInfoBox.
        m_UIPersonInfoBox.SetPlayerInfo(UserData, m_v3ShowStartPos, m_v3ShowEndPos, OnPlayerInfoBoxHideDoneCallBack);
    }

    //隐藏个人信息面板
    void OnPlayerInfoBoxHideDoneCallBack()
    {
        m_btnShowPersonInfo.gameObject.SetActive(true);
        // Unity's overloaded bool check also treats a destroyed box as false, so the callback does
        // nothing to it in that case.
        if (m_UIPersonInfoBox && m_UIPersonInfoBox.gameObject)
        {
            m_UIPersonInfoBox.gameObject.SetActive(false);
        }
    }

    public override void SetVipPlus(int nVipPlus)
    {
        CheckInit();

        m_txVipPlus.text = "x" + nVipPlus + " 倍";
    }

    public override void UpdateGold(long lGold)
    {
        CheckInit();

        if (lGold > m_lMaxShowGoldNum)
        {
            lGold = m_lMaxShowGoldNum;
        }

        m_txGold.text = Util.NumToStrWithComma4(lGold);
    }

    public override void ShowGoldMoveDoneEffect()
    {
        CheckInit();

        if (m_aniUIGold)
        {
            m_aniUIGold.SetTrigger("show");

            // Turning the flash off and on again restarts it, so it replays even while still
            // showing.
            m_goUIGoldFlash.SetActive(false);
            m_goUIGoldFlash.SetActive(true);
        }
    }

    public override void HideGoldAndDiamondMoveDoneEffect()
    {
        CheckInit();

        m_goUIGoldFlash.SetActive(false);
    }

    public override Transform GetCoinsTarget()
    {
        return m_trCoinsTarPos;
    }

    /// <summary>
    /// Hides the open button while the box is out; OnPlayerInfoBoxHideDoneCallBack shows it again.
    /// </summary>
    public override void ShowPersonInfoBox()
    {
        m_btnShowPersonInfo.gameObject.SetActive(false);
        m_goPanelPersonInfoBox.SetActive(true);
        m_UIPersonInfoBox.Show();
    }
}
