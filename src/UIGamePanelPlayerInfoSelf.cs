/*
 * Player info panel for the local seat. It shows capped gold and diamond counts, exposes coin and
 * diamond targets for flying-reward effects, draws the VIP multiplier as sprite digits, and has
 * buttons for shop top-ups, the VIP multiplier, chat and auto fire. Children are looked up lazily
 * in CheckInit, which most public methods call first. Each click records a statistics event, then
 * opens the matching panel. For auto fire it either toggles the local player's auto fire or offers
 * the gold shop when the player does not qualify.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePanelPlayerInfoSelf : UIGamePanelPlayerInfoBase
{
    private Transform m_trCoinsTarPos;
    private Transform m_trDiamondTarPos;

    private Text m_txGold;
    private Text m_txDiamond;

    private bool m_bInited = false;

    private GameObject m_goPanelPersonInfoBox;
    private UIGamePanelPlayerPersonInfoBox m_UIPersonInfoBox;

    /// <summary>
    /// Display caps: gold shows at most 9999999999 and diamonds at most 999999999. Larger values
    /// are clamped only for the text.
    /// </summary>
    private long m_lMaxShowGoldNum = 9999999999;
    private long m_lMaxShowDiamondNum = 999999999;

    private Animator m_aniUIGold;
    private GameObject m_goUIGoldFlash;
    private Button m_btnAddGold;

    private Animator m_aniUIDiamond;
    private GameObject m_goUIDiamondFlash;
    private Button m_btnAddDiamond;

    private Transform m_trPanelVipPlus;
    private Button m_btnVipPlus;
    private ChildList m_CLVipPlus;

    private Button m_btnChat;

    private Transform m_trPanelAutoFire;
    private Button m_btnAutoFire;
    private GameObject m_goChatEffect;

    private void CheckInit()
    {
        if (m_bInited)
        {
            return;
        }

        m_bInited = true;

        m_trCoinsTarPos = transform.FindChild("CoinsTarPos");
        m_trDiamondTarPos = transform.FindChild("DiamondTarPos");

        m_txGold = transform.FindChild("TextGold").GetComponent<Text>();
        m_txDiamond = transform.FindChild("TextDiamond").GetComponent<Text>();

        Transform trImageGoldIcon = transform.FindChild("ImageGoldIcon");
        m_aniUIGold = trImageGoldIcon.GetComponent<Animator>();
        m_goUIGoldFlash = trImageGoldIcon.FindChild("GoldFlash").gameObject;
        m_goUIGoldFlash.SetActive(false);
        m_btnAddGold = trImageGoldIcon.FindChild("ButtonAdd").GetComponent<Button>();

        Transform trImageDiamondIcon = transform.FindChild("ImageDiamondIcon");
        m_aniUIDiamond = trImageDiamondIcon.GetComponent<Animator>();
        // The diamond icon's flash child has the same name as the gold icon's.
        m_goUIDiamondFlash = trImageDiamondIcon.FindChild("GoldFlash").gameObject;
        m_goUIDiamondFlash.SetActive(false);
        m_btnAddDiamond = trImageDiamondIcon.FindChild("ButtonAdd").GetComponent<Button>();

        m_trPanelVipPlus = transform.FindChild("PanelVipPlus");
        m_btnVipPlus = m_trPanelVipPlus.FindChild("ButtonVipPlus").GetComponent<Button>();
        m_CLVipPlus = Util.AddAnyComponent<ChildList>(m_trPanelVipPlus.FindChild("PanelVipPlusNum"));

        // A slash path reaches ButtonChat under PanelChat in one lookup.
        m_btnChat = transform.FindChild("PanelChat/ButtonChat").GetComponent<Button>();

        m_trPanelAutoFire = transform.FindChild("PanelAutoFire");
        m_btnAutoFire = m_trPanelAutoFire.FindChild("ButtonAutoFire").GetComponent<Button>();
        // The effect object under PanelAutoFire that SetAutoFireState switches.
        m_goChatEffect = m_trPanelAutoFire.FindChild("PanelEffect").gameObject;


        m_btnAddGold.onClick.AddListener(delegate { OnClick(m_btnAddGold); });
        m_btnAddDiamond.onClick.AddListener(delegate { OnClick(m_btnAddDiamond); });

        m_btnVipPlus.onClick.AddListener(delegate { OnClick(m_btnVipPlus); });

        m_btnChat.onClick.AddListener(delegate { OnClick(m_btnChat); });

        m_btnAutoFire.onClick.AddListener(delegate { OnClick(m_btnAutoFire); });

        // Starts with the auto fire effect off.
        SetAutoFireState(false);
    }

    private void OnClick(Button btn)
    {
        AudioCtr.instance.PlayKeySound();

        if (btn == m_btnAddGold)
        {
            DataeyeStatistic.Record("游戏-主界面-加鱼币");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
        }
        else if (btn == m_btnAddDiamond)
        {
            DataeyeStatistic.Record("游戏-主界面-加钻石");
            UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyDiamond, false);
        }
        else if (btn == m_btnVipPlus)
        {
            DataeyeStatistic.Record("游戏-主界面-VipPlus");
            // When the room's lMatchDraw is 1, the multiplier panel does not open and a tip is
            // shown instead.
            if (RoomConnectCtr.instance.m_RoomServer.lMatchDraw == 1)
            {
                UIPublicSmallTip.instance.AddMsg("当前房间无法使用VIP倍率哦！", 0);
            }
            else 
            {
                UIGamePanelVipPlus.instance.Show();
            }
        }
        else if (btn == m_btnChat)
        {
            DataeyeStatistic.Record("游戏-主界面-聊天");
            // Passes Util.IsPlayerLeft for the local chair to the chat panel.
            UIGamePanelChat.instance.Show(Util.IsPlayerLeft(GameLogic.s_iSelfChairID));
        }
        else if (btn == m_btnAutoFire)
        {
            DataeyeStatistic.Record("游戏-主界面-自动开炮");
            // Auto fire is allowed when nVip2Experience reaches AutoFirePrice or nVipOrder is
            // above 0. With a price of 30, experience 30 qualifies and 29 does not unless
            // nVipOrder > 0.
            if (DataStorage.FishParamResult.nVip2Experience >= DataStorage.AutoFirePrice
                || DataStorage.FishParamResult.nVipOrder > 0)
            {
                // If the local chair is not in s_dtyPlayers, the click does nothing.
                if (GameLogic.s_dtyPlayers.ContainsKey(GameLogic.s_iSelfChairID))
                {
                    GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].SetAutoFire();
                }
            }
            else
            {
                // Otherwise a two-button tip quotes AutoFirePrice, and only the positive answer
                // opens the gold shop.
                UIPublicPanelTipMore.instance.ShowWithBts("累积充值" + DataStorage.AutoFirePrice + "元即可开启自动发炮，是否立即获得？", UIPublicPanelTipMore.EnBtnType.HuoDe, UIPublicPanelTipMore.EnBtnType.BuL, (bool bFlag) =>
                {
                    if (bFlag)
                    {
                        UIPanelShangCheng.instance.ShowByType(UIPanelShangCheng.EmShangChengType.BuyGold, false);
                    }
                }, true);
            }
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

    public override Vector3 GetDiamondTargetPos()
    {
        CheckInit();

        if (m_trDiamondTarPos != null)
        {
            return m_trDiamondTarPos.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Only ensures initialization; the local panel takes nothing from UserData.
    /// </summary>
    public override void SetPlayerInfo(GlobalDef.TagUserData UserData)
    {
        CheckInit();
    }

    public override void SetVipPlus(int nVipPlus)
    {
        CheckInit();

        // The multiplier is turned into a digit string (15 becomes "15") and drawn with sprites
        // from AssetsLoadCtr.s_dtyVipPlusNumSp.
        m_CLVipPlus.SetList(nVipPlus.ToString(), AssetsLoadCtr.s_dtyVipPlusNumSp);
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

            m_goUIGoldFlash.SetActive(false);
            m_goUIGoldFlash.SetActive(true);
        }
    }

    public override void ShowDiamondMoveDoneEffect()
    {
        CheckInit();

        if (m_aniUIDiamond)
        {
            m_aniUIDiamond.SetTrigger("show");

            m_goUIDiamondFlash.SetActive(false);
            m_goUIDiamondFlash.SetActive(true);
        }
    }

    public override void HideGoldAndDiamondMoveDoneEffect()
    {
        CheckInit();

        m_goUIGoldFlash.SetActive(false);

        m_goUIDiamondFlash.SetActive(false);
    }

    public override void UpdateDiamond(long lDiamond)
    {
        CheckInit();

        if (lDiamond > m_lMaxShowDiamondNum)
        {
            lDiamond = m_lMaxShowDiamondNum;
        }

        m_txDiamond.text = Util.NumToStrWithComma4(lDiamond);
    }

    public override Transform GetCoinsTarget()
    {
        return m_trCoinsTarPos;
    }

    public override Transform GetDiamondTarget()
    {
        return m_trDiamondTarPos;
    }

    /// <summary>
    /// The effect follows the state only while the auto fire panel is itself active; otherwise the
    /// call changes nothing.
    /// </summary>
    public override void SetAutoFireState(bool bAutoFire)
    {
        if (m_trPanelAutoFire.gameObject.activeSelf)
        {
            m_goChatEffect.SetActive(bAutoFire);
        }
    }
}
