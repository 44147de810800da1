/*
 * Runs the client side of a four-chair fish-shooting table. Server messages arrive through the
 * Sub_ handlers, which update static tables keyed by chair, bullet or bird id and push results to
 * each seat's PlayerCtr and to UI panel singletons. The Client methods build request structs and
 * pass them to MsgGameDeal.ClientSendDataDo with a numeric command. Awake resets the tables and
 * room config, and Start calls InitClientKernel, which marks the client ready and starts a
 * repeating clock check. The local seat id is known only after PlayerEnter sees the local user,
 * and most handlers ignore chairs missing from s_dtyPlayers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RENLADOR;

/// <summary>
/// Reached through the static instance, which Awake sets. Most game state is static, so other
/// components can read seats and bullets without holding a reference to this object.
/// </summary>
public class GameLogic : MonoBehaviour
{
    const string TAG = "GameLogic-> ";

    /// <summary>
    /// Seated players keyed by chair id. An entry exists only between PlayerEnter and a leave or
    /// clear, and almost every handler checks ContainsKey before touching a chair.
    /// </summary>
    public static Dictionary<int, PlayerCtr> s_dtyPlayers = new Dictionary<int, PlayerCtr>();
    /// <summary>
    /// Bullets by bullet id. OperateDtyBulletsAdd fills it and replaces an existing id instead of
    /// throwing.
    /// </summary>
    public static Dictionary<int, GameObject> s_dtyBullets = new Dictionary<int, GameObject>();
    /// <summary>
    /// Fish objects by bird id. Sub_StatusfreeFreezeBird looks fish up here before freezing them.
    /// </summary>
    public static Dictionary<int, GameObject> s_dtyFishs = new Dictionary<int, GameObject>();
    public static Dictionary<int, GameObject> s_dtyFishClones = new Dictionary<int, GameObject>();
    public static Dictionary<int, GameObject> s_dtyMyNoIDBullets = new Dictionary<int, GameObject>();
    public static long MaxScore = 10000000000;
    public static int s_iCurBulletCount = 0;

    /// <summary>
    /// Stays -1 until PlayerEnter recognises the local user. Until then CheckOrderTime sends
    /// nothing and every handler's local-seat test fails, so all chairs are treated as other
    /// players.
    /// </summary>
    public static int s_iSelfChairID = -1;
    public static bool s_bIsInitSelf = false;
    /// <summary>
    /// Set by Sub_GameScene, true only when room_down_cannon_ is 1.
    /// </summary>
    public static bool s_bIsXinShouChang = false;
    /// <summary>
    /// Local cannon type. Sub_GameScene stores unlock_cannon_type_ minus one, while
    /// Sub_UnlockCannon stores cannon_type_ as received.
    /// </summary>
    public static int s_nSelfCannontype = 0;
    /// <summary>
    /// Set true by InitClientKernel and reset by ClearData.
    /// </summary>
    public static bool s_bReady = false;
    public static Queue<ushort> s_quWaitSitUser = new Queue<ushort>();

    public static GameLogic instance;
    public GameObject m_goFishDialog;

    public GameObject m_goBulletNet;
    public Transform m_trFatherFish;
    public Transform m_trFatherFishClone;
    public Transform m_trFatherNet;

    public GameObject m_goBaoXiangModel;
    public GameObject m_goCleanModel;
    public GameObject m_goSmallCleanModel;
    public GameObject m_goBoomExplode;
    public GameObject m_goImageYueKa;
    public Transform players;

    /// <summary>
    /// Real time of the last clock check sent. Together with m_fOderInterval it keeps sends at
    /// least 3 s apart, even if CheckOrderTime is invoked more often than that.
    /// </summary>
    private float m_fLastOdertime = 0;
    private GameObjPoolCtr m_GameObjPoolCtr;
    private FishCtr m_FishCtr;

    /// <summary>
    /// CloseAutoFire clears this to stop the clock checks, and InitClientKernel sets it again. The
    /// repeating invoke keeps running but does nothing while it is false.
    /// </summary>
    private bool m_bOderTime = true;
    private float m_fOderInterval = 3.0f;

    /// <summary>
    /// One struct reused for every local check request; only chair_id_ is written before each use.
    /// </summary>
    private CMD_GameScene.CMD_S_OrderTimeCheck m_OTCTimeOrder = new CMD_GameScene.CMD_S_OrderTimeCheck();
    /// <summary>
    /// Reused by ClientTimeCheck, which rewrites both fields before each send.
    /// </summary>
    private CMD_GameScene.CMD_C_TimeCheck m_TimeCheck = new CMD_GameScene.CMD_C_TimeCheck();

    /// <summary>
    /// The last torpedo-use message. Sub_UseYuLeiResult reads its hit point when no fish were
    /// removed, so it must come after a Sub_UseYuLei. It stays null until the first one arrives.
    /// </summary>
    private CMD_GameScene.CMD_S_Use_Yu_Lei m_UseYuLei;

    /// <summary>
    /// Sets the singleton, hides the dialog and model objects, resets the room config, clears
    /// DataGameDeal.s_bPause and empties the shared tables. The four SetActive calls need those
    /// inspector references assigned.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_goFishDialog.SetActive(false);
        m_goBaoXiangModel.SetActive(false);
        m_goCleanModel.SetActive(false);
        m_goSmallCleanModel.SetActive(false);

        FishGameCfg.ResetRoomCfg();
        DataGameDeal.s_bPause = false;
        ClearData();
    }

    // Use this for initialization
    void Start()
    {
        // Cached here. The fish-creation handlers, Sub_CatchBirdGroup, Sub_ChangeScene and
        // TimeLostCallBack all go through m_FishCtr, so they depend on Start having run.
        m_GameObjPoolCtr = GameObjPoolCtr.instance;
        m_FishCtr = FishCtr.instance;

        UIPublicPanelKeepOut.instance.Hide(false);
        // Runs ClearData a second time after Awake and starts the clock-check loop.
        InitClientKernel();
    }

    /// <summary>
    /// Empties the clone and bullet tables, zeroes the bullet counter, sets the local seat back to
    /// unknown and clears the ready flag. It then removes every player through ClearAllPlayer,
    /// which hides each seat's UI, and resets the room config.
    /// </summary>
    public void ClearData()
    {
        s_dtyFishClones.Clear();
        s_dtyBullets.Clear();
        s_dtyMyNoIDBullets.Clear();

        s_iCurBulletCount = 0;
        s_bIsInitSelf = false;
        s_iSelfChairID = -1;
        s_bReady = false;
        ClearAllPlayer();
        FishGameCfg.ResetRoomCfg();
    }

    /// <summary>
    /// Resets state, marks the room login unfinished and asks RoomView to prepare the game. It then
    /// enables the clock check and schedules CheckOrderTime every 3 s.
    /// </summary>
    public void InitClientKernel()
    {
        ClearData();

        //设置状态
        RoomView.m_bLoginFinsh = false;

        RoomView.m_RoomInstance.OnPerpareGame();

        m_bOderTime = true;
        s_bReady = true;

        // With a zero first delay the first check runs immediately. It sends nothing until
        // s_iSelfChairID is known.
        InvokeRepeating("CheckOrderTime", 0, 3.0f);
    }

    /// <summary>
    /// The lock-fire, power-bullet and speed-up requests carry no payload.
    /// </summary>
    public void ClientOpenLockFire()
    {
        MsgGameDeal.ClientSendDataDo(209, null);
    }

    public void ClientOpenFrozen()
    {
        // Only the freeze request carries data: the unified clock time from Timers.
        CMD_GameScene.CMD_C_Freeze_Fish FreezeFish = new CMD_GameScene.CMD_C_Freeze_Fish();
        FreezeFish.time_ = Timers.GetInstance().get_unified_time();

        MsgGameDeal.ClientSendDataDo(208, FreezeFish);
    }

    public void ClientOpenPowerbullet()
    {
        MsgGameDeal.ClientSendDataDo(210, null);
    }

    public void ClientOpenSpeedUp()
    {
        MsgGameDeal.ClientSendDataDo(219, null);
    }

    public void ClientCloseFrozen()
    {

    }

    /// <summary>
    /// For WX logins the open id is the platform open id; otherwise it is the user id as a decimal
    /// string. Both strings are turned into bytes and fixed to 64 bytes by GetFixLengByteGroup
    /// before sending.
    /// </summary>
    public void ClientGetShareReward()
    {
        string szOpenID = DataStorage.LogonType == DataStorage.EmLogonType.WX ? SDKConstant.s_sWX_OpenId : GlobalUnits.s_gUserData.dwUserID + "";
        string szMobileCode = SDKConstant.s_sUniqueIdentifier;

        CMD_Plaza.CMD_GP_GetShareReward GetShareReward = new CMD_Plaza.CMD_GP_GetShareReward();
        GetShareReward.szOpenID = DataConvert.GetFixLengByteGroup(DataConvert.StringToByte(szOpenID), 64);
        GetShareReward.szMobileCode = DataConvert.GetFixLengByteGroup(DataConvert.StringToByte(szMobileCode), 64);

        MsgGameDeal.ClientSendDataDo(300, GetShareReward);
    }

    /// <summary>
    /// Either id may be 0. Sub_Chat shows the emoticon when its id is positive and shows the phrase
    /// only when it is not.
    /// </summary>
    public void ClientSendChat(uint uEmoticonID, uint uPhrasesID)
    {
        CMD_GameScene.CMD_C_Chat Chat = new CMD_GameScene.CMD_C_Chat();
        Chat.emoticon_id_ = uEmoticonID;
        Chat.phrases_id_ = uPhrasesID;

        MsgGameDeal.ClientSendDataDo(600, Chat);
    }

    /// <summary>
    /// Maps prop ids 3, 4, 5 and 6 to the lock-fire, freeze, power-bullet and speed-up requests.
    /// Any other id is ignored without a message.
    /// </summary>
    public void UseProp(int nPropID)
    {
        switch (nPropID)
        {
            case 3:
                ClientOpenLockFire();
                break;
            case 4:
                ClientOpenFrozen();
                break;
            case 5:
                ClientOpenPowerbullet();
                break;
            case 6:
                ClientOpenSpeedUp();
                break;
        }
    }

    /// <summary>
    /// Stops the clock checks as well as the local cannon's auto fire. The auto-fire part is
    /// skipped when the local seat is not in the table.
    /// </summary>
    public void CloseAutoFire()
    {
        CloseOrderTime();

        if (s_dtyPlayers.ContainsKey(s_iSelfChairID))
        {
            s_dtyPlayers[s_iSelfChairID].CloseAutoFire();

        }
    }

    /// <summary>
    /// Called by InvokeRepeating. It does not wait for a server order; it calls Sub_OrderTimeCheck
    /// locally with the local chair id, which always passes that method's seat test and sends a
    /// check. Example: last send at 10.0 s; a call at 12.9 s does nothing and a call at 13.0 s
    /// sends.
    /// </summary>
    void CheckOrderTime()
    {
        if (m_bOderTime && (s_iSelfChairID != -1) && Time.realtimeSinceStartup >= m_fLastOdertime + m_fOderInterval)
        {
            m_fLastOdertime = Time.realtimeSinceStartup;
            m_OTCTimeOrder.chair_id_ = (ushort)s_iSelfChairID;
            Sub_OrderTimeCheck(m_OTCTimeOrder);
        }
    }

    void CloseOrderTime()
    {
        m_bOderTime = false;
    }

    /// <summary>
    /// Copies the keys first because Sub_OnUserLeaveTable removes entries, and a Dictionary cannot
    /// be changed while it is being enumerated. Passing bSelfClose false removes the local seat as
    /// well instead of closing the client. The final Clear drops anything left over.
    /// </summary>
    public void ClearAllPlayer()
    {
        List<int> Players = new List<int>(s_dtyPlayers.Keys);
        int nPlayerCount = Players.Count;
        for (int i = 0; i < nPlayerCount; i++)
        {
            Sub_OnUserLeaveTable((ushort)Players[i],false);
        }
        s_dtyPlayers.Clear();
    }

    /// <summary>
    /// Seats a chair from RoomView's user data. A chair already in the table is hidden and removed
    /// first, so a repeated entry rebuilds the seat with fresh data. For the local user the seat id
    /// is recorded here, before the overload runs, because the overload compares against
    /// s_iSelfChairID to decide on buttons and the sit-down request.
    /// </summary>
    public void PlayerEnter(ushort wChairID)
    {
        if (s_dtyPlayers.ContainsKey((int)wChairID))
        {
            PlayerCtr player = s_dtyPlayers[(int)wChairID];
            Transform playerUI = UICtr.instance.GetPlayerUI(wChairID);
            player.UpdateUIInfo(false, playerUI);
            s_dtyPlayers.Remove(wChairID);
        }

        //服务器信息
        GlobalDef.TagUserData pUserData = RoomView.GetUserData(wChairID);
        string name = RoomView.m_pTableUser[wChairID].GetUserName();
        //玩家自己
        if (pUserData.wChairID == RoomView.m_pMeUserItem.GetUserData().wChairID)
        {
            s_bIsInitSelf = true;
            s_iSelfChairID = wChairID;
            // Chairs 0 and 1 get one view point; chairs 2 and above get the other.
            if (s_iSelfChairID < 2)
            {
                ViewPointCtr.instance.SetViewPoint(true);
            }
            else
            {
                ViewPointCtr.instance.SetViewPoint(false);
            }
        }
        if (s_dtyPlayers.ContainsKey((int)wChairID))
        {
            Debug.LogError("Error>>>>>>>>>>Client Repeat ChairID：" + wChairID);
            return;
        }
        PlayerEnter(pUserData, wChairID, name); 
    }

    /// <summary>
    /// Binds the child of players named "Player" plus the chair id to the seat. Nothing is added if
    /// that object's ChairId differs from the chair. lGunLockLevel is treated as one-based: level 3
    /// gives unlocked cannon index 2. The local seat gets its buttons and sends the sit-down
    /// request; other seats have their buttons hidden.
    /// </summary>
    public void PlayerEnter(GlobalDef.TagUserData user, ushort chairID, string name)
    {
        if (s_dtyPlayers.ContainsKey(chairID))
        {
            Debug.Log("Player Exist:" + chairID);
            return;
        }

        Transform playerUI = UICtr.instance.GetPlayerUI(chairID);

        Transform tfPlayer = players.FindChild(("Player" + chairID).Trim());
        PlayerCtr playerCtr = tfPlayer.GetComponent<PlayerCtr>();
        if ((int)playerCtr.ChairId == chairID)
        {
            playerCtr.userData = user;
            playerCtr.m_nNowUnlockCannonType = (int)user.lGunLockLevel-1;

            s_dtyPlayers.Add(chairID, playerCtr);
            playerCtr.UpdateUIInfo(true, playerUI, name);
            if (chairID == s_iSelfChairID)
            {
                playerCtr.ShowButton(true);
                ClientSitDowm();
            }
            else
            {
                playerCtr.ShowButton(false);
            }
        }
    }

    /// <summary>
    /// If the local player leaves by its own close, MsgGameDeal's close path runs and the entry is
    /// kept. Any other leave hides the seat UI and removes the entry. Unknown chairs are only
    /// logged.
    /// </summary>
    public void Sub_OnUserLeaveTable(ushort wChairID,bool bSelfClose)
    {
        if (!s_dtyPlayers.ContainsKey(wChairID))
        {
            Debug.Log("Error No This Player!!wChairID:" + wChairID);
            return;
        }
        if (s_iSelfChairID == wChairID && bSelfClose)
        {

            MsgGameDeal.instance.CBCloseClientDo();
        }
        else
        {
            PlayerCtr player = s_dtyPlayers[wChairID];
            Transform playerUI = UICtr.instance.GetPlayerUI(wChairID);
            player.UpdateUIInfo(false, playerUI);
            s_dtyPlayers.Remove(wChairID);
        }
    }

    /// <summary>
    /// Applies to the local seat only. success_ 1 turns auto fire on; any other value turns it off
    /// and shows the server's back_info_ text as a tip.
    /// </summary>
    public void Sub_AutoFire(CMD_GameScene.CMD_S_AutoFire AutoFire, float fMsgDelay)
    {

        if (AutoFire.success_ == 1)
        {
            if (s_dtyPlayers.ContainsKey(s_iSelfChairID))
            {
                s_dtyPlayers[s_iSelfChairID].SetAutoFire();
            }
        }
        else
        {
            if (s_dtyPlayers.ContainsKey(s_iSelfChairID))
            {
                s_dtyPlayers[s_iSelfChairID].CloseAutoFire();
            }
            UIPublicSmallTip.instance.AddMsg(DataConvert.ByteToString(AutoFire.back_info_, true));
        }
    }

    /// <summary>
    /// The three creation handlers pass the message and its delay on to FishCtr unchanged.
    /// </summary>
    public void Sub_CreateOneFish(CMD_GameScene.CMD_S_Send_Path_Bird pathBird, float fMsgDelay)
    {
        m_FishCtr.CreateFish(pathBird, fMsgDelay);
    }

    public void Sub_CreateMixGroupFish(CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird SubsMix_GroupFish, float fMsgDelay)
    {
        m_FishCtr.CreateMixGroupFish(SubsMix_GroupFish, fMsgDelay);
    }

    public void Sub_CreateGroupFish(CMD_GameScene.CMD_S_Send_Combine_Bird_Group groupFish, float fMsgDelay)
    {
        m_FishCtr.CreateGroupFish(groupFish, fMsgDelay);
    }

    /// <summary>
    /// Marks any seated chair as broke. The relief panel opens only for the local seat with a
    /// positive amount, on the side given by Util.IsPlayerLeft and carrying the message delay.
    /// </summary>
    public void Sub_ReliefGold(CMD_GameScene.CMD_S_Relief_Gold ReliefGold,float fMsgDelayTime)
    {
        ShowPoChan(true, ReliefGold.chair_id_);
        if (ReliefGold.chair_id_ == s_iSelfChairID && ReliefGold.relief_gold_ > 0)
        {
            UIGamePanelReliefGold.instance.Show(Util.IsPlayerLeft(s_iSelfChairID), ReliefGold.relief_gold_, ReliefGold.last_time_, fMsgDelayTime);
        }
    }

    public void Sub_GetOnlineReward(CMD_Game.CMD_GR_GetOneLineReward GetOneLineReward)
    {
        // Ignored outside the game scene.
        if (!GameScene.CheckScene(GameScene.enScene.GameScene))
            return;

        List<GlobalDef.tagOnlineRewardInfo> OnlineRewardConfigList = FishGameCfg.OnlineRewardConfigList;

        // Bit i of dwSubFlag selects config entry i, for i below the number of reward types.
        // Entries with the same prop id are merged, and each count is multiplied by dwVIPplus when
        // that is positive. Example: bits 0 and 2 set, both entries prop 7 with count 10,
        // dwVIPplus 2: the first adds 20, the second adds 20, giving one item of 40.
        int nCanGetCount = GlobalDef.g_dwOnlineRewardType.Length;
        RENLADOR.ArrangeDictionary<uint, GlobalDef.tagPropItemInfo> dtyRewardInfo = new RENLADOR.ArrangeDictionary<uint, GlobalDef.tagPropItemInfo>();
        for (int i = 0; i < nCanGetCount; i++)
        {
            if (((GetOneLineReward.dwSubFlag >> i) & 1) == 1)
            {
                //赋值时乘得到的倍数
                if (dtyRewardInfo.ContainsKey(OnlineRewardConfigList[i].dwPropID))
                {
                    GlobalDef.tagPropItemInfo PropItemInfo = dtyRewardInfo[OnlineRewardConfigList[i].dwPropID];
                    PropItemInfo.dwCount += GetOneLineReward.dwVIPplus > 0 ? (OnlineRewardConfigList[i].dwCount * GetOneLineReward.dwVIPplus) : OnlineRewardConfigList[i].dwCount;
                    dtyRewardInfo.UpdateValue(PropItemInfo.dwPropID, PropItemInfo);
                }
                else
                {
                    GlobalDef.tagPropItemInfo PropItemInfo = new GlobalDef.tagPropItemInfo();
                    PropItemInfo.dwPropID = OnlineRewardConfigList[i].dwPropID;
                    PropItemInfo.dwCount = GetOneLineReward.dwVIPplus > 0 ? (OnlineRewardConfigList[i].dwCount * GetOneLineReward.dwVIPplus) : OnlineRewardConfigList[i].dwCount;
                    dtyRewardInfo.Add(PropItemInfo.dwPropID, PropItemInfo);
                }
            }
        }
        if (dtyRewardInfo.Count > 0)
        {
            // Clears the claimed bits from the stored flag. Example: flag 0b0111 with sub flag
            // 0b0101 leaves 0b0010.
            FishGameCfg.RoomLogonSuccess.dwOnlineRewardFlag &= ~GetOneLineReward.dwSubFlag;
            // The online panel is hidden only when UpdateAlGet returns false.
            bool bIsGetAll = UIGamePanelOnline.instance.UpdateAlGet();
            List<GlobalDef.tagPropItemInfo> liItem = new List<GlobalDef.tagPropItemInfo>();
            foreach (GlobalDef.tagPropItemInfo PropItemInfo in dtyRewardInfo.Values)
            {
                liItem.Add(PropItemInfo);
            }
            // Stored counts are updated before the seat displays, then the item panel shows the
            // merged list.
            DataStorage.UpdateUserPropCount(liItem);
            GameLogic.instance.UpdateSelfGoldAndDiamondAndPropCount(liItem);
            UIPublicPanelGetItem.instance.Set(liItem).Show();
            if (!bIsGetAll)
            {
                UIGamePanelOnline.instance.Hide(true);
            }
        }
    }

    /// <summary>
    /// Clears the broke mark and adds the gold to the seat display. For the local seat with a
    /// positive amount it also counts one more relief taken and shows the received panel.
    /// </summary>
    public void Sub_AddReliefGold(CMD_GameScene.CMD_S_Add_Relief_Gold AddReliefGold)
    {
        ShowPoChan(false, AddReliefGold.chair_id_);
        if (s_dtyPlayers.ContainsKey(AddReliefGold.chair_id_))
        {
            s_dtyPlayers[AddReliefGold.chair_id_].UpdatePlayerGold(AddReliefGold.relief_gold_, false);
        }
        if ((AddReliefGold.chair_id_ == s_iSelfChairID) && (AddReliefGold.relief_gold_ > 0))
        {
            FishGameCfg.RoomLogonSuccess.lGetReliefGoldTimes++;
            UIGamePanelReliefGold.instance.ShowGot(AddReliefGold.relief_gold_);
        }
    }

    public void Sub_CannclePochan(CMD_GameScene.CMD_S_Canncle_Pochan CannclePochan)
    {
        ShowPoChan(false, CannclePochan.chair_id_);
    }

    /// <summary>
    /// Chairs that are not seated are ignored.
    /// </summary>
    void ShowPoChan(bool bPoChan, ushort uChairID)
    {
        if (s_dtyPlayers.ContainsKey(uChairID))
        {
            s_dtyPlayers[uChairID].ShowPoChan(bPoChan);
        }
    }

    /// <summary>
    /// The server's failure bytes are decoded to text and shown as a short tip; Sub_HaoJiaoFailed
    /// does the same.
    /// </summary>
    public void Sub_YuLeiFailed(CMD_GameScene.CMD_S_YuLei_Failed YuLeiFailed)
    {
        string sFailedInfo = DataConvert.ByteToString(YuLeiFailed.failed_info_, true);
        UIPublicSmallTip.instance.AddMsg(sFailedInfo);
    }

    public void Sub_SendGroupBullet(CMD_GameScene.CMD_S_Send_Group_Bullet GroupBullet, float fMsgDelay)
    {
    }

    public void Sub_HaoJiaoFailed(CMD_GameScene.CMD_S_Hao_Jiao_FAILED HaoJiaoFAILED)
    {
        string sFailedInfo = DataConvert.ByteToString(HaoJiaoFAILED.failed_info_, true);
        UIPublicSmallTip.instance.AddMsg(sFailedInfo);
    }

    /// <summary>
    /// Closes the torpedo list and starts the use flow for the given type, count and chair. A chair
    /// that is not seated is only logged.
    /// </summary>
    public void Sub_YuLeiApplySucces(CMD_GameScene.CMD_S_YuLei_Succes YuLeiSucces)
    {
        Debug.Log("GameLogic-> 鱼雷请求成功:" + Util.ToJsonStr(YuLeiSucces));
        if (s_dtyPlayers.ContainsKey(YuLeiSucces.chair_id_))
        {
            UIGamePanelYuLei.instance.HidePanelYuLeiList();
            UIGamePanelYuLeiUse.instance.UseYuLei(YuLeiSucces.yulei_type_, (int)YuLeiSucces.yulei_count_, YuLeiSucces.chair_id_);
        }
        else
        {
            Debug.Log("鱼雷请求成功chairID不存在！");
        }
    }

    /// <summary>
    /// Payment is either diamonds, taken from the chair's display when cost_daimond_ is positive,
    /// or, for the local seat only, the torpedo props themselves. The hit point is converted from
    /// server to screen space, mirrored when the view is reversed, then converted to scene space
    /// for the fire animation.
    /// </summary>
    public void Sub_UseYuLei(CMD_GameScene.CMD_S_Use_Yu_Lei UseYuLei)
    {
        Debug.Log("GameLogic-> 使用鱼雷成功:" + UseYuLei.hit_pt_.x + "," + UseYuLei.hit_pt_.y);
        if(UseYuLei.cost_daimond_ > 0)
        {
            UpdateDiamondCount(UseYuLei.chair_id_, -UseYuLei.cost_daimond_);
        }
        else
        if (UseYuLei.chair_id_ == s_iSelfChairID)
        {           
            DataStorage.UpdateUserPropCount((int)UseYuLei.yulei_type_, -(int)UseYuLei.yulei_count_);
            UIGamePanelYuLei.instance.UpdateYuLeiCount((int)UseYuLei.yulei_type_, -(int)UseYuLei.yulei_count_);
        }
        Vector2 vScreenPos = Util.PointToVector3(UseYuLei.hit_pt_);
        vScreenPos = Util.ScreenServerPosChange(vScreenPos);
        if(Constant.s_bReverseView)
        {
            vScreenPos = Util.ScreenReverse(vScreenPos);
        }

        UIGamePanelYuLeiUse.instance.YuLeiFire(UseYuLei.chair_id_, (int)UseYuLei.yulei_type_, (int)UseYuLei.yulei_count_, Util.ScreenToScene(vScreenPos));
        m_UseYuLei = UseYuLei;
    }

    public void Sub_UseHaoJiao(CMD_GameScene.CMD_S_Use_Hao_Jiao UseHaoJiao)
    {
        // Each horn use takes one of prop 14 from the local store and panel, whatever chair the
        // message names, and charges that chair's diamonds.
        DataStorage.UpdateUserPropCount(14, -1);
        UIGamePanelZhaohuan.instance.UpdateCount(-1);
        UpdateDiamondCount(UseHaoJiao.chair_id_, -UseHaoJiao.cost_daimond_);  
    }

    /// <summary>
    /// Each removed bird is caught with no delay and gets a zero-gold coin burst at its position.
    /// If no birds were removed, all of catch_gold_ bursts at the hit point stored by Sub_UseYuLei,
    /// with a fish time of 100000000. Otherwise the gold is added straight to the seat. The local
    /// seat also gets the gold summary panel.
    /// </summary>
    public void Sub_UseYuLeiResult(CMD_GameScene.CMD_S_Yu_Lei_Result UseYuLeiResult)
    {
        Debug.Log("GameLogic-> 使用鱼雷结果:" + UseYuLeiResult.catch_gold_);
        float fDelaytime = 0.0f;
        int nFishCount = UseYuLeiResult.remove_bird_count_;
        bool bRealFish = UseYuLeiResult.remove_bird_count_ > 0;
        for (int i = 0; i < UseYuLeiResult.remove_bird_count_; i++)
        {
            Vector3 FishPos3D;
            if (FishCtr.instance.CatchBird((int)UseYuLeiResult.bird_id_[i], 0, out FishPos3D))
            {
                fDelaytime += 0.04f;
                Vector3 v3FishPos = FishPos3D;
                if (s_dtyPlayers.ContainsKey((int)UseYuLeiResult.chair_id_))
                {
                    s_dtyPlayers[UseYuLeiResult.chair_id_].BoomFishCoin(0, v3FishPos, 1.0f, nFishCount);
                }
            }
        }
        if (s_dtyPlayers.ContainsKey((int)UseYuLeiResult.chair_id_))
        {
            if (!bRealFish)
            {
                // The same server-to-scene conversion as Sub_UseYuLei, including the mirroring for
                // a reversed view.
                Vector2 vScreenPos = Util.PointToVector3(m_UseYuLei.hit_pt_);
                vScreenPos = Util.ScreenServerPosChange(vScreenPos);
                if (Constant.s_bReverseView)
                {
                    vScreenPos = Util.ScreenReverse(vScreenPos);
                }
                s_dtyPlayers[(int)UseYuLeiResult.chair_id_].BoomFishCoin((int)UseYuLeiResult.catch_gold_, Util.ScreenToScene(vScreenPos), 100000000.0f, nFishCount);
            }
            else
            {
                s_dtyPlayers[(int)UseYuLeiResult.chair_id_].UpdatePlayerGold((int)UseYuLeiResult.catch_gold_, false);
            }
        }
        if (UseYuLeiResult.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelShowGetGold.instance.Set((int)UseYuLeiResult.catch_gold_).Show();
        }
    }

    public void Sub_DropItem(CMD_GameScene.CMD_S_Drop_Diamond_Item DropItem)
    {
        // Drops appear at the fish's screen position, or at the screen middle when the fish can no
        // longer be found.
        Vector2 v2DropPos;
        if (!FishCtr.instance.GetFishPos2D((int)DropItem.bird_id_, out v2DropPos))
        {
            v2DropPos = Util.GetSceenMiddlePos();
        }

        if (DropItem.drop_diamond_count_ > 0)
        {
            if (DropItem.chair_id_ == s_iSelfChairID)
            {
                // Only the local stored total is raised here; the display of whichever chair
                // received the drop is raised through UpdateDiamondCount.
                GlobalUnits.s_gUserData.lDiamond += DropItem.drop_diamond_count_;
            }
            UpdateDiamondCount(DropItem.chair_id_, DropItem.drop_diamond_count_);
            AudioCtr.instance.PlayEffectAudio("diamondChange");
            UIDropsCtr.instance.DropDiamond(DropItem.chair_id_, (int)DropItem.drop_diamond_count_, v2DropPos, false);
        }
        // drop_item_ holds four pairs, with the prop id at the even index and the count at the odd
        // one. Example: drop_item_[2] = 5 and drop_item_[3] = 2 give prop 5 twice from slot 1.
        // Pairs with count 0 are skipped.
        for (int i = 0; i < 4; i++)
        {
            if ((DropItem.drop_item_[i * 2 + 1] > 0))
            {
                if (DropItem.chair_id_ == s_iSelfChairID)
                {
                    DataStorage.UpdateUserPropCount((int)DropItem.drop_item_[i * 2], (int)DropItem.drop_item_[i * 2 + 1]);
                    UpdateSelfPropCount(DropItem.drop_item_[i * 2], DropItem.drop_item_[i * 2 + 1], false);
                }
                UIDropsCtr.instance.DropMultipyProp(DropItem.chair_id_, DropItem.drop_item_[i * 2], DropItem.drop_item_[i * 2 + 1], v2DropPos, false);
            }
        }
        
    }

    /// <summary>
    /// One message covers all four chairs. drop_gold_[i] is chair i's gold, and drop_yulei_count_
    /// holds six torpedo counts per chair at i * 6 + j, which Util.GetYuLeiItemID turns into item
    /// ids.
    /// </summary>
    public void Sub_DropYuLei(CMD_GameScene.CMD_S_Drop_YuLei DropYuLei)
    {
        Debug.Log("GameLogic-> 掉落鱼雷：" + Util.ToJsonStr(DropYuLei));
        Vector2 v2DropPos;

        v2DropPos = Util.GetSceenMiddlePos();
        Vector2 v2PlayerPos = v2DropPos;
        // The ring point is 5 units above the screen middle.
        v2PlayerPos.y += 5.0f;
        for (int i = 0; i < 4; i++)
        {
            if (DropYuLei.drop_gold_[i] > 0)
            {
                if (s_dtyPlayers.ContainsKey(i))
                {
                    s_dtyPlayers[i].UpdatePlayerGold((int)DropYuLei.drop_gold_[i], false);
                }
                if (i == s_iSelfChairID)
                {
                    UIGamePanelShowGetGold.instance.Set((int)DropYuLei.drop_gold_[i]).Show();
                }

            }
            bool bNeedShowRing = false;
            List<GlobalDef.tagPropItemInfo> liShowRing = new List<GlobalDef.tagPropItemInfo>();
            for (int j = 0; j < 6; j++)
            {
                int iCount = DropYuLei.drop_yulei_count_[i * 6 + j];
                if (iCount == 0)
                {
                    continue;
                }
                int iYuLeiID = Util.GetYuLeiItemID(j);
                // Item 15 on its own triggers the ring only at 5 or more, while any other item
                // always triggers it. Item 15 is inserted first so it leads the list. Example: 3
                // of item 15 alone shows no ring; 3 of item 15 plus 1 of another shows both, with
                // 15 first.
                if (iYuLeiID == 15)
                {
                    if (iCount >= 5)
                    {
                        bNeedShowRing = true;
                    }
                    liShowRing.Insert(0, Util.CreateAnPropItemInfo((uint)iYuLeiID, (uint)iCount));
                }
                else
                {
                    bNeedShowRing = true;
                    liShowRing.Add(Util.CreateAnPropItemInfo((uint)iYuLeiID, (uint)iCount));
                }

                if (i == s_iSelfChairID)
                {                    
                    DataStorage.UpdateUserPropCount(iYuLeiID, iCount);
                    UIGamePanelYuLei.instance.UpdateYuLeiCount(iYuLeiID, iCount);
                }
                UIDropsCtr.instance.DropMultipyYuLei(i, iYuLeiID, iCount, v2DropPos, false);

            }
            if (liShowRing.Count > 0 && bNeedShowRing)
            {
                // The local seat and unseated chairs use the raised middle point; other seated
                // chairs use their own ring position.
                Vector2 v2RingPos = v2PlayerPos;
                if (i != s_iSelfChairID && s_dtyPlayers.ContainsKey(i))
                {
                    v2RingPos = s_dtyPlayers[i].PosColorRing;
                }
                UIDropsCtr.instance.DropYuLeiUI(i, v2RingPos, liShowRing);
            }
        }
    }

    /// <summary>
    /// Tips delayed more than 3 s are dropped. A bird type above 0 and below uint.MaxValue shows
    /// the boss tip; 0 or MaxValue shows the group tip.
    /// </summary>
    public void Sub_SceneComming(CMD_GameScene.CMD_S_Scene_Coming SceneComing, float fMsgDelayTime)
    {
        if (fMsgDelayTime > 3.0f)
        {
            return;
        }
        if (SceneComing.bird_type_ > 0 && SceneComing.bird_type_ != uint.MaxValue)
        {
            UIGamePanelTipFishCome.instance.Set(UIGamePanelTipFishCome.EmTipType.BossFish, (int)SceneComing.bird_type_).Show();
        }
        else
        {
            UIGamePanelTipFishCome.instance.Set(UIGamePanelTipFishCome.EmTipType.GroupFish, (int)SceneComing.bird_type_).Show();
        }
    }

    /// <summary>
    /// For the local seat the lock config is looked up by cannon_type_ + 1 to update lock level and
    /// bullet value, and the reward gold goes through the unlock panel instead of UpdatePlayerGold.
    /// Other seats add the reward directly. Every seated chair then gets its new cannon UI and
    /// unlock level, and the diamond cost is deducted. The unlock info panel refreshes for the
    /// local seat even when it is not seated.
    /// </summary>
    public void Sub_UnlockCannon(CMD_GameScene.CMD_S_Unlock_Cannon UnlockCannon)
    {
        if (s_dtyPlayers.ContainsKey(UnlockCannon.chair_id_))
        {
            if (UnlockCannon.chair_id_ == s_iSelfChairID)
            {
                if(DataStorage.GunlockConfig.ContainsKey(UnlockCannon.cannon_type_ + 1))
                {
                    GlobalDef.tagLockInfo LockInfo = DataStorage.GunlockConfig[UnlockCannon.cannon_type_ + 1];
                    DataStorage.FishParamResult.nLockLevel = LockInfo.lLockLevel;
                    DataStorage.FishParamResult.nBulletValue = LockInfo.lGunValue;
                }
               
                UIGamePanelUnlockGun.instance.UnlockSuc((int)UnlockCannon.reward_gold_);
                s_nSelfCannontype = UnlockCannon.cannon_type_;
            }
            else
            {
                s_dtyPlayers[UnlockCannon.chair_id_].UpdatePlayerGold(UnlockCannon.reward_gold_, false);
            }
            s_dtyPlayers[UnlockCannon.chair_id_].UpdateCannonTypeUI(UnlockCannon.cannon_type_, false);
            s_dtyPlayers[UnlockCannon.chair_id_].UpdateUnlockCannontype(UnlockCannon.cannon_type_);
            s_dtyPlayers[UnlockCannon.chair_id_].UpdatePlayerDiamond(-UnlockCannon.diamond_cost_, false);
        }
        else
        {
            Debug.Log("不含有此玩家");
        }
        if (UnlockCannon.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelUnlockInfo.instance.UpdateShow();
        }
    }

    /// <summary>
    /// Local seat: the level is set, experience is reset to 0, and diamonds are added to both the
    /// stored total and the display. Prop 5 and prop 3 rise by energy_count_ and focus_count_, then
    /// the level-up panel opens. Other seats only have the diamond display raised.
    /// </summary>
    public void Sub_LevelUpScore(CMD_GameScene.CMD_S_Level_Up_Score LevelUpScore)
    {
        if (s_dtyPlayers.ContainsKey(LevelUpScore.chair_id_))
        {
            if (LevelUpScore.chair_id_ == s_iSelfChairID)
            {
                DataStorage.FishParamResult.nGameLevel = (int)LevelUpScore.user_level_;
                DataStorage.FishParamResult.nExperience = 0;
                if (LevelUpScore.daimond_count_ > 0)
                {
                    GlobalUnits.s_gUserData.lDiamond += LevelUpScore.daimond_count_;
                    UpdateDiamondCount(s_iSelfChairID, (int)LevelUpScore.daimond_count_);
                }

                if (LevelUpScore.energy_count_ > 0)
                {
                    DataStorage.UpdateUserPropCount(5, (int)LevelUpScore.energy_count_);
                    UIGamePanelProp.instance.ChangePropCount(5, (int)LevelUpScore.energy_count_);
                }

                if (LevelUpScore.focus_count_ > 0)
                {
                    DataStorage.UpdateUserPropCount(3, (int)LevelUpScore.focus_count_);
                    UIGamePanelProp.instance.ChangePropCount(3, (int)LevelUpScore.focus_count_);
                }

                UIGamePanelLevelUp.instance.SetData(LevelUpScore).Show();
            }
            else
            {
                s_dtyPlayers[LevelUpScore.chair_id_].UpdatePlayerDiamond((int)LevelUpScore.daimond_count_, false);
            }
        }
        else
        {
            Debug.LogError("GameLogic-> 不含有此升级玩家chairid：：" + LevelUpScore.chair_id_);
        }
    }

    public void Sub_PropFail(CMD_GameScene.CMD_S_Item_FAILED ItemFailed)
    {

        // Auto play for the failing item type is cancelled before the reason is shown.
        UIGamePanelProp.instance.CancelAutoPlay(ItemFailed.item_type_);
         string sFailedInfo = DataConvert.ByteToString(ItemFailed.failed_info_, true);
         UIPublicSmallTip.instance.AddMsg(sFailedInfo);
        
    }
    
    public void Sub_SendMission(CMD_GameScene.CMD_S_Send_Mission SendMission, float fMsgDelayTime)
    {
        UIGamePanelMission.instance.Show(SendMission, fMsgDelayTime);
    }

    public void Sub_CompuleteMission(CMD_GameScene.CMD_S_Compulete_Mission CompuleteMission)
    {
        
        // Reward gold goes to any seated chair; only the local seat's mission panel is told.
        if (!s_dtyPlayers.ContainsKey(CompuleteMission.chair_id_))
        {
            return;
        }

        PlayerCtr Player = s_dtyPlayers[CompuleteMission.chair_id_];
        Player.UpdatePlayerGold(CompuleteMission.mission_reward_,false);
        if (CompuleteMission.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelMission.instance.MissionCompulete(CompuleteMission.mission_reward_);
        }
        
    }

    public void Sub_BuyBulletOK(CMD_GameScene.CMD_S_Buy_Bullet_Success success)
    {
        if (s_dtyPlayers.ContainsKey(success.chair_id_))
        {
            // The bought count is added to the seat's gold display.
            s_dtyPlayers[success.chair_id_].UpdatePlayerGold(success.count_,false);
        }
    }

    public void Sub_BuyBulletFail(CMD_GameScene.CMD_S_Buy_Bullet_Failed failed)
    {
        if (s_dtyPlayers.ContainsKey(failed.chair_id_))
        {
        }
    }
    public void Sub_SystemAddSuccess(CMD_GameScene.CMD_S_System_Add_Success AddSuccess)
    {
        // Diamond and score changes are applied only for other chairs; nothing happens for the
        // local seat.
        if (AddSuccess.wChairID != s_iSelfChairID)
        {
            UpdateDiamondCount(AddSuccess.wChairID, AddSuccess.nAddDiamond);
            UpdateGoldCount(AddSuccess.wChairID, AddSuccess.iAddScore);
        }
        
        if(AddSuccess.wChairID == s_iSelfChairID)
        {
            return;
        }

    }

    public void Sub_ChangeCannon(CMD_GameScene.CMD_S_Change_Cannon cannon)
    {
        if (!s_dtyPlayers.ContainsKey(cannon.chair_id_))
        {
            return;
        }
        // Passes true to UpdateCannonTypeUI, unlike the unlock handler, which passes false.
        s_dtyPlayers[cannon.chair_id_].UpdateCannonTypeUI(cannon.cannon_type_,true);
    }

    public void Sub_SendHugeDragonBird(CMD_GameScene.CMD_S_Send_Huge_Dragon_Bird HugeDragonBird, float fMsgDelay)
    {
    }

    public void Sub_CallBoss(CMD_GameScene.CMD_S_Call_Boss CallBoss, float fMsgDelay)
    {
    }
   
    /// <summary>
    /// Diamonds are charged and the effect is shown for any chair. The remaining freeze time
    /// subtracts the message delay plus the clock difference from time_, converted from
    /// milliseconds to seconds. Example: last_time_ 10, fMsgDelay 0.5, difference 300 ms: total
    /// delay 0.8 s, so fish stay frozen and the background hides after 9.2 s, while the local prop
    /// panel counts 9.5 s.
    /// </summary>
    public void Sub_FreezeFish(CMD_GameScene.CMD_S_Freeze_Fish FreezeFish, float fMsgDelay)
    {
        UpdateDiamondCount(FreezeFish.chair_id_, -FreezeFish.cost_daimond_);

        UIGamePanelPropIDEffect.instance.CreatPropIDEffect(4, FreezeFish.chair_id_);
        if (FreezeFish.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelProp.instance.PropUseSuc(4, FreezeFish.last_time_ - fMsgDelay, FreezeFish.cost_daimond_);
        }
        uint sTimedifference = Timers.GetInstance().GetTimeDifference(FreezeFish.time_);
        float fMsgTotalDelay = fMsgDelay + (float)sTimedifference * 0.001f;
        UIGamePanelFrozenBg.instance.SetFrozenBgState(true);
        // A pending hide is cancelled first, so a second freeze is not cut short by the first
        // one's timer.
        CancelInvoke("DelayHideFrozenBg");
        Invoke("DelayHideFrozenBg", FreezeFish.last_time_ - fMsgTotalDelay);

        Subs_OpenFrozen(FreezeFish.last_time_ - fMsgTotalDelay);
    }

    /// <summary>
    /// The buff is set only on a seated chair, but the effect is created for any chair id.
    /// </summary>
    void ShowBuff(int nChairID,ushort uItemProdID,float fLasttime)
    {
        if (s_dtyPlayers.ContainsKey(nChairID))
        {
            s_dtyPlayers[nChairID].SetBuff(uItemProdID, fLasttime);
        }         
        UIGamePanelPropIDEffect.instance.CreatPropIDEffect(uItemProdID, nChairID);
    }
    public void DelayHideFrozenBg()
    {
        UIGamePanelFrozenBg.instance.SetFrozenBgState(false);
    }

    /// <summary>
    /// Freezes every object tagged Fish that has a OneFish component; objects without one are
    /// skipped.
    /// </summary>
    public void Subs_OpenFrozen(float fFrozenLastTime)
    {
        GameObject[] gosFish = GameObject.FindGameObjectsWithTag("Fish");
        for (int iGoIdx = 0, iGoCount = gosFish.Length; iGoIdx < iGoCount; iGoIdx++)
        {
            OneFish fish = gosFish[iGoIdx].GetComponent<OneFish>();
            if (fish)
            {
                fish.OpenFishFrozen(fFrozenLastTime);
            }
        }
    }

    /// <summary>
    /// Charges diamonds and shows prop 3's buff for last_time_ minus the delay, updates the local
    /// prop panel, then starts the seat's lock fire. Example: a 15 s buff received 0.4 s late runs
    /// 14.6 s.
    /// </summary>
    public void Subs_LockingFish(CMD_GameScene.CMD_S_Locking_Fish LockingFish, float fMsgDelay)
    {
        UpdateDiamondCount(LockingFish.chair_id_, -LockingFish.cost_daimond_);
        
        ShowBuff(LockingFish.chair_id_, 3, LockingFish.last_time_ - fMsgDelay);
        if (LockingFish.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelProp.instance.PropUseSuc(3, LockingFish.last_time_ - fMsgDelay, LockingFish.cost_daimond_);
        }
        if (s_dtyPlayers.ContainsKey(LockingFish.chair_id_))
        {
            s_dtyPlayers[LockingFish.chair_id_].Subs_OpenLockFire(LockingFish.last_time_ - fMsgDelay);
        }
    }

    /// <summary>
    /// Only diamonds and the local panel for item 8 are updated; no buff is set on the seat.
    /// </summary>
    public void Sub_MultiFire(CMD_GameScene.CMD_S_Multi_Fire MultiFire, float fMsgDelay)
    {
        UpdateDiamondCount(MultiFire.chair_id_, -MultiFire.cost_daimond_);
        if (MultiFire.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelProp.instance.PropUseSuc(8, MultiFire.last_time_ - fMsgDelay, MultiFire.cost_daimond_);
        }
    }

    public void Subs_PowerBullet(CMD_GameScene.CMD_S_Power_Bullet PowerBullet, float fMsgDelay)
    {
        // Unlike the other prop handlers, nothing happens for an unseated chair, not even the
        // diamond charge.
        if (s_dtyPlayers.ContainsKey(PowerBullet.chair_id_))
        {
            UpdateDiamondCount(PowerBullet.chair_id_, -PowerBullet.cost_daimond_);

            ShowBuff(PowerBullet.chair_id_, 5, PowerBullet.last_time_ - fMsgDelay);
            s_dtyPlayers[PowerBullet.chair_id_].OpenPowerbullet(PowerBullet.last_time_ - fMsgDelay);
            if (PowerBullet.chair_id_ == s_iSelfChairID)
            {
                UIGamePanelProp.instance.PropUseSuc(5, PowerBullet.last_time_ - fMsgDelay, PowerBullet.cost_daimond_);
            }
        }
    }

    /// <summary>
    /// Skips birds not in s_dtyFishs and freezes already over by the time the message arrives.
    /// Example: freeze_left_time_ 5, fMsgDelay 0.2, difference 1000 ms: 1.2 s total, frozen for 3.8
    /// s; a 6000 ms difference skips it.
    /// </summary>
    public void Sub_StatusfreeFreezeBird(CMD_GameScene.CMD_S_StatusFree_Freeze_Bird FreezeBird, float fMsgDelay)
    {
        int birdID = (int)FreezeBird.bird_id_;

        if (!s_dtyFishs.ContainsKey(birdID))
        {
            return;
        }

        uint sTimedifference = Timers.GetInstance().GetTimeDifference(FreezeBird.time_);
        float fMsgTotalDelay = fMsgDelay + (float)sTimedifference * 0.001f;
        if (fMsgTotalDelay >= FreezeBird.freeze_left_time_)
        {
            return;
        }

        // OneFish freezes the move and the animation and thaws them when the time is up.
        OneFish AddMeComponent = Util.AddAnyComponent<OneFish>(s_dtyFishs[birdID]);
        AddMeComponent.OpenFishFrozen(FreezeBird.freeze_left_time_ - fMsgTotalDelay);
    }

    /// <summary>
    /// Same pattern as the lock handler, with prop 6's buff followed by the seat's speed-up.
    /// </summary>
    public void Sub_Fast(CMD_GameScene.CMD_S_Fast Fast, float fMsgDelay)
    {
        UpdateDiamondCount(Fast.chair_id_, -Fast.cost_daimond_);
        
        ShowBuff(Fast.chair_id_, 6, Fast.last_time_ - fMsgDelay);
        if (Fast.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelProp.instance.PropUseSuc(6, Fast.last_time_ - fMsgDelay, Fast.cost_daimond_);
        }
        if (s_dtyPlayers.ContainsKey(Fast.chair_id_))
        {
            s_dtyPlayers[Fast.chair_id_].SubsOpenSpeedUp(Fast.last_time_ - fMsgDelay);
        }
    }

    /// <summary>
    /// Overwrites the local seat's displays with the stored totals, passing reset true instead of
    /// adding.
    /// </summary>
    public void UpdateSelfGoldAndDiamondCount()
    {
        UpdateDiamondCount(s_iSelfChairID, GlobalUnits.s_gUserData.lDiamond, true);
        UpdateGoldCount(s_iSelfChairID, GlobalUnits.s_gUserData.lGameGold, true);
    }

    /// <summary>
    /// A value of 0 is ignored, even with bReset true, and unseated chairs are skipped.
    /// UpdateGoldCount follows the same rule.
    /// </summary>
    public void UpdateDiamondCount(int nChairID,long nDiamond,bool bReset=false)
    {
        if (s_dtyPlayers.ContainsKey(nChairID)&&(nDiamond!=0))
        {
            s_dtyPlayers[nChairID].UpdatePlayerDiamond(nDiamond, bReset);
        }
    }

    public void UpdateGoldCount(int nChairID, long nGold, bool bReset = false)
    {
        if (s_dtyPlayers.ContainsKey(nChairID) && (nGold != 0))
        {
            s_dtyPlayers[nChairID].UpdatePlayerGold(nGold, bReset);
        }
    }

    /// <summary>
    /// Both overloads handle any props, not only gold and diamonds, by routing each item through
    /// UpdateSelfPropCount.
    /// </summary>
    public void UpdateSelfGoldAndDiamondAndPropCount(GlobalDef.tagPropItemInfo PropItemInfo)
    {
         UpdateSelfPropCount(PropItemInfo.dwPropID, PropItemInfo.dwCount, false);        
    }

    public void UpdateSelfGoldAndDiamondAndPropCount(List<GlobalDef.tagPropItemInfo> liItem)
    {
        for (int i = 0; i < liItem.Count; i++)
        {
             UpdateSelfPropCount(liItem[i].dwPropID, liItem[i].dwCount, false);            
        }
    }

    /// <summary>
    /// Prop 0 is gold, prop 1 diamonds, ids in Util.YuLeiList go to the torpedo panel and every
    /// other id to the prop panel. Nothing happens until the local seat is in s_dtyPlayers.
    /// </summary>
    public void UpdateSelfPropCount(uint uPropID,uint uPropCount,bool bReset)
    {
        if (s_dtyPlayers.ContainsKey(s_iSelfChairID))
        {
            if (uPropID == 0)
            {
                s_dtyPlayers[s_iSelfChairID].UpdatePlayerGold(uPropCount,bReset);
            }
            else if (uPropID == 1)
            {
                s_dtyPlayers[s_iSelfChairID].UpdatePlayerDiamond(uPropCount, bReset);
            }
            else if(Util.YuLeiList.Contains((int)uPropID))
            {
                UIGamePanelYuLei.instance.UpdateYuLeiCount((int)uPropID, (int)uPropCount, bReset);
            }
            else
            {
                UIGamePanelProp.instance.ChangePropCount((int)uPropID, (int)uPropCount, bReset);
            }
        }
    }

    /// <summary>
    /// The cannon model list is refreshed after any seated chair's level changes.
    /// </summary>
    public void Sub_ChangeCannonLevel(CMD_GameScene.CMD_S_Cannon_Level level)
    {
        if (s_dtyPlayers.ContainsKey(level.chair_id_))
        {
            s_dtyPlayers[level.chair_id_].UpdateCannonLevel(level.level_);
            UIGamePanelCannonModel.instance.SetItemList();
        }
        else
        {
            Debug.LogError("客户端和服务端传的游戏id不符合");
        }
    }

    /// <summary>
    /// Only the local seat reacts. A positive change_type_gold_ shows a two-button prompt whose
    /// confirm callback starts a quick logon, but only while the current scene is the room list.
    /// Otherwise a single tip is shown with no callback.
    /// </summary>
    public void Sub_ChangeRoom(CMD_GameScene.CMD_S_Need_Change_Room ChangeRoom)
    {
        if (ChangeRoom.chair_id_ == s_iSelfChairID)
        {
            if (ChangeRoom.change_type_gold_ > 0)
            {
                UIPublicPanelTipMore.instance.ShowWithBts("土豪，您的鱼币数大于房间限制，去更高级的房间玩吧！", UIPublicPanelTipMore.EnBtnType.QianWang, UIPublicPanelTipMore.EnBtnType.BuL,
                    (bFlag) =>
                {
                    if (bFlag)
                    {
                        if (GameScene.CheckScene(GameScene.enScene.RoomList))
                        {
                            RoomList3D.instance.QuickLogon();
                        }

                    }
                }, true);
            }
            else
            {
                UIPublicPanelTip.instance.Show("您的炮台等级大于房间最大限制，试试其他房间吧！", null, false);
            }
        }
    }

    public void Sub_ChangeVipPlus(CMD_GameScene.CMD_S_Vip_Plus vipplus)
    {
        if (s_dtyPlayers.ContainsKey(vipplus.chair_id_))
        {
            s_dtyPlayers[vipplus.chair_id_].UpdateVipPlus(vipplus.level_);
        }
        else
        {
            Debug.LogError("客户端和服务端传的游戏id不符合");
        }
    }

    /// <summary>
    /// The prop 17 animation plays only if the bird is still found. For the local seat the stored
    /// count is set to total_count_ with reset true. The first red packet of wType 3 then has
    /// dwStartUnLockTime raised by one, and the loop stops at that packet.
    /// </summary>
    public void Sub_DropRedStar(CMD_GameScene.CMD_S_Drop_Red_Star DropRedStar)
    {
        if (s_dtyPlayers.ContainsKey(DropRedStar.chair_id_))
        {
            Vector2 v2FishPos;
            if(FishCtr.instance.GetFishPos2D((int)DropRedStar.bird_id_,out v2FishPos))
            {
                UIDropsCtr.instance.DropMultipyProp(DropRedStar.chair_id_, 17, DropRedStar.drop_count_, v2FishPos, false);
            }
            if (DropRedStar.chair_id_ == s_iSelfChairID)
            {
                DataStorage.UpdateUserPropCount(17, (int)DropRedStar.total_count_, true);

                for (int i = 0,count = DataStorage.RedPacketsDty.Count;i<count;i++)
                {
                    if (DataStorage.RedPacketsDty.Values[i].wType == 3)
                    {
                        GlobalDef.tagRedPacketsInfo RedPagekageInfo = DataStorage.RedPacketsDty.Values[i];
                        RedPagekageInfo.dwStartUnLockTime++;
                        DataStorage.RedPacketsDty.UpdateValue(RedPagekageInfo.dwID, RedPagekageInfo);
                        break;
                    }
                }
            }
        }

    }

    public void Sub_GetShareRewardResult(CMD_GameScene.CMD_S_ShareRewardResult ShareRewardResult)
    {
        // Code 0 sets dwShared to 2 and grants the configured share rewards, if any. Other codes
        // are only logged.
        if (ShareRewardResult.lCode == 0)
        {
            GlobalUnits.s_gUserData.dwShared = 2;
            List<GlobalDef.tagPropItemInfo> liReward = DataStorage.ShareRewardList;
            if (liReward.Count > 0)
            {
                DataStorage.UpdateUserPropCount(liReward);
                UpdateSelfGoldAndDiamondAndPropCount(liReward);
                UIPublicPanelGetItem.instance.Set(liReward).Show();
            }
          
        }
        else
        {
            Debug.Log("游戏内获取分享奖励失败：" + ShareRewardResult.lCode);
        }

    }

    public void Sub_Chat(CMD_GameScene.CMD_S_Chat Chat)
    {
        if (!s_dtyPlayers.ContainsKey((int)Chat.chair_id_))
        {
            Debug.Log("没有此玩家");
            return;
        }
        Debug.Log("收到聊天消息：" + Util.ToJsonStr(Chat));
        // The emoticon wins when both ids are positive.
        if (Chat.emoticon_id_ > 0)
        {
            UIGamePanelChatShow.instance.ShowChatEmoticon(Chat.chair_id_,(int)Chat.emoticon_id_);
        }
        else
        if (Chat.phrases_id_ > 0)
        {
            UIGamePanelChatShow.instance.ShowChatPhrases(Chat.chair_id_, (int)Chat.phrases_id_);
        }
    }

    /// <summary>
    /// Only the local seat gets the button, and only for the Mora type.
    /// </summary>
    public void Sub_SendSmallGame(CMD_GameScene.CMD_S_Send_Small_Game Small_Game)
    {
        Debug.Log("收到触发小游戏消息："+Util.ToJsonStr(Small_Game));
        if (!s_dtyPlayers.ContainsKey((int)Small_Game.chair_id_))
        {
            return;
        }
        if(Small_Game.chair_id_ == s_iSelfChairID)
        {
            Debug.Log("显示小游戏按钮");
            if(Small_Game.type_ == (byte)enSmallGameType.Mora)
            {
                UIGamePanelBtns.instance.ShowBtnMora(Small_Game.over_time_);
            }
          
        }
    }

    public void Sub_SmallGameOpenResult(CMD_GameScene.CMD_S_Small_Game_Open_Result Open_Result)
    {
        Debug.Log("收到小游戏开启消息："+ Util.ToJsonStr(Open_Result));
        // A failure code is only logged; for the local seat with the Mora type the button is
        // hidden regardless.
        if(Open_Result.code_!=0)
        {
            Debug.Log("小游戏开启失败："+DataConvert.ByteToString(Open_Result.failed_info_, true));
        }
        if (!s_dtyPlayers.ContainsKey((int)Open_Result.chair_id_))
        {
            return;
        }
        if (Open_Result.chair_id_ == s_iSelfChairID)
        {
            Debug.Log("隐藏小游戏按钮");
            if (Open_Result.type_ == (byte)enSmallGameType.Mora)
            {
                UIGamePanelBtns.instance.HideBtnMora();
            }
        }
    }

    /// <summary>
    /// Each Mora handler drops messages for unseated chairs and forwards only the local seat's
    /// messages to the Mora panel.
    /// </summary>
    public void Sub_MoraStart(CMD_GameScene.CMD_S_Mora_Start MoraStart)
    {
        Debug.Log("收到猜拳开始消息："+ Util.ToJsonStr(MoraStart));
        if (!s_dtyPlayers.ContainsKey((int)MoraStart.chair_id_))
        {
            return;
        }
        if (MoraStart.chair_id_ == s_iSelfChairID)
        {
            Debug.Log("开始猜拳游戏");
            UIGamePanelMora.instance.Show(MoraStart);
        }
    }

    public void Sub_MoraInning(CMD_GameScene.CMD_S_Mora_Inning MoraInning)
    {
        Debug.Log("当局猜拳："+ Util.ToJsonStr(MoraInning));
        if (!s_dtyPlayers.ContainsKey((int)MoraInning.chair_id_))
        {
            return;
        }
        if (MoraInning.chair_id_ == s_iSelfChairID)
        {
            Debug.Log("第"+(MoraInning.inning_id_+1)+"局");
            UIGamePanelMora.instance.GameInning(MoraInning);
        }
    }

    public void Sub_MoraInningResult(CMD_GameScene.CMD_S_Mora_Inning_Result MoraInningResult)
    {
        Debug.Log("当局猜拳结果："+ Util.ToJsonStr(MoraInningResult));
        if (!s_dtyPlayers.ContainsKey((int)MoraInningResult.chair_id_))
        {
            return;
        }
        if (MoraInningResult.chair_id_ == s_iSelfChairID)
        {
            Debug.Log("第" + (MoraInningResult.inning_id_ + 1) + "局结果");
            UIGamePanelMora.instance.GameInningResult(MoraInningResult);
        }
    }

    public void Sub_MoraEnd(CMD_GameScene.CMD_S_Mora_End MoraEnd)
    {
        Debug.Log("猜拳结束："+ Util.ToJsonStr(MoraEnd));
        if (!s_dtyPlayers.ContainsKey((int)MoraEnd.chair_id_))
        {
            return;
        }
        if (MoraEnd.chair_id_ == s_iSelfChairID)
        {
            UIGamePanelMora.instance.GameEnd(MoraEnd);
        }
    }

    /// <summary>
    /// The local seat is skipped; other seated chairs refresh from the message.
    /// </summary>
    public void Sub_PlayerSitDown(CMD_GameScene.CMD_S_Sit_Down SitDown)
    {
        if (!s_dtyPlayers.ContainsKey((int)SitDown.chair_id_))
        {
            Debug.Log("没有此玩家");
            return;
        }
        if (SitDown.chair_id_ == s_iSelfChairID)
        {
            return;
        }
        s_dtyPlayers[(int)SitDown.chair_id_].UpdatePlayerInfo(SitDown);
    }

    public void Sub_SendBulletOK(CMD_GameScene.CMD_S_Send_Bullet bullet)
    {
        if (!s_dtyPlayers.ContainsKey((int)bullet.chair_id_))
        {
            return;
        }
        // Each accepted shot becomes a Bullet and is fired by the owning seat.
        Bullet myBullet = new Bullet(bullet);

        s_dtyPlayers[(int)bullet.chair_id_].OpenFire(myBullet);
    }

    public void Sub_SendBulletFail(CMD_GameScene.CMD_S_Fire_Failed failed)
    {
        if (s_dtyPlayers.ContainsKey((int)failed.chair_id_))
        {
            // Reason 2 shows the rest tip on that seat.
            if(failed.reason_ == 2)
            {
                s_dtyPlayers[(int)failed.chair_id_].ShowRestTip();
            }
            OperateDtyNoIDBulletsRemove();
        }
    }

    #region 捕获一群鱼
    /// <summary>
    /// Applies a multi-fish catch. Gold for each fish is added to the seat at once, each fish is
    /// caught in FishCtr with a staggered delay, and per-fish coin and effect coroutines follow.
    /// The seat's power-bullet state is passed on to the coin display.
    /// </summary>
    public void Sub_CatchBirdGroup(CMD_GameScene.CMD_S_Catch_Bird_Group fishgroup)
    {
        int chair_id = fishgroup.chair_id_;
        if (!s_dtyPlayers.ContainsKey(chair_id))
        {
            return;
        }

        bool bIsPowerBullet = s_dtyPlayers[fishgroup.chair_id_].IsPowerBullet();
        int nFishCount = fishgroup.count_;
        Vector3 fishPos;
        int fishid = 0;
        float fishtime = 0f;
        float fishtimetotal = 0f;
        int goldAll;
        int iCatchGold = 0;
        bool bForzenFish = false;

        bool bIsLihgtingFstAni = false;
        LightingShow.EnLightColor lightColor = LightingShow.EnLightColor.Normal;
        Vector3 v3StartFishPos = Vector3.zero;
        List<Vector3> liVFishPos = new List<Vector3>();

        float fBirdDelay = 0.0f;
        float iFirstGetGoldSoundTime = 0F;
        float fBirdInterval = 0.02f;
        int iFishTypeID = -1;
        bool bAutoShowCoin = false;
        // Special types 81, 86 and 87 add a lightning chain in the matching colour, delay every
        // coin by 1.2 s and suppress the big effects. Example with 3 fish: delays of 1.2, 1.22 and
        // 1.24 s.
        if ((fishgroup.special_bird_type_ == 81) || (fishgroup.special_bird_type_ == 86) || (fishgroup.special_bird_type_ == 87))
        {
            bIsLihgtingFstAni = true;
            bAutoShowCoin = true;
            iFirstGetGoldSoundTime = 1.2f;
            if (fishgroup.special_bird_type_ == 81)
            {
                lightColor = LightingShow.EnLightColor.Normal;
            }
            else if(fishgroup.special_bird_type_ == 86)
            {
                lightColor = LightingShow.EnLightColor.Yellow;
            }
            else if (fishgroup.special_bird_type_ == 87)
            {
                lightColor = LightingShow.EnLightColor.Blue;
            }
        }
        else
        if (fishgroup.special_bird_type_ == 83)
        {
            Debug.Log("捕获到旋风鱼:"+fishgroup.count_);

            bForzenFish = true;
            bAutoShowCoin = true;
            iFirstGetGoldSoundTime = 0.0f;
            // Type 83 spreads the catches over about 3 s: the interval is 3 divided by the count,
            // capped at 1 s. Example: 6 fish give 0.5 s steps; 2 fish would give 1.5 and are
            // capped to 1.
            fBirdInterval = 3.0f / nFishCount;
            if(fBirdInterval > 1.0f)
            {
                fBirdInterval = 1.0f;
            }
            GameLogic.s_dtyPlayers[GameLogic.s_iSelfChairID].CloseLockFire();
        }

        bool bNeedShow = false;
        for (int i = 0; i < nFishCount; i++)
        {
            fishid = (int)fishgroup.catch_bird[i].bird_id_;
            iFishTypeID = FishCtr.instance.GetFishType(fishid);
            
            if (s_iSelfChairID == chair_id)
            {
                UIGamePanelMission.instance.CheckMission(iFishTypeID);
            }
            // The first fish gets no extra delay; each later one adds the interval.
            if(i > 0)
            {
                fBirdDelay += fBirdInterval;
            }
            goldAll = (int)fishgroup.catch_bird[i].catch_gold_;
            iCatchGold += goldAll;
            // Gold is credited before CatchBird, so it counts even when the fish object is already
            // gone.
            s_dtyPlayers[chair_id].UpdatePlayerGold(goldAll, false);
            int nCannonType = fishgroup.cannon_type_;
            int nVipPlus = (int)DataStorage.VIPDescribeInfoDty[fishgroup.vip_plus_].nVipPlus;
            // Integer division, truncated at each step: gold divided by the VIP multiplier, then
            // by the cannon type. Example: 1000 gold, multiplier 2, cannon 3 gives 500, then 166.
            fishtime = goldAll / nVipPlus / nCannonType;
            fishtimetotal += fishtime;
            if (m_FishCtr.CatchBird(fishid, fBirdDelay + iFirstGetGoldSoundTime, out fishPos))
            {
                // The coin number uses the fish position scaled by 10 in x and y. The effect
                // position keeps x and y, with z set to -2, for the lightning list.
                Vector3 v3CoinPos = new Vector3(10.0f * fishPos.x, 10.0f * fishPos.y, 0);
                Vector3 v3EffectCoinPos = fishPos;

                v3EffectCoinPos.z = -2.0f;
                liVFishPos.Add(v3EffectCoinPos);
                // Type 64 passes a fish time of 9999 instead of the computed one.
                if(iFishTypeID == 64)
                {
                    StartCoroutine(DelayShowCoinAndShakeCamera(fBirdDelay + iFirstGetGoldSoundTime, goldAll, chair_id,
                        bIsPowerBullet, v3CoinPos, fishPos, 9999, bAutoShowCoin, nFishCount));
                }
                else
                if (iFishTypeID == 80)
                {
                    Vector3 v3BoomPos = fishPos;
                    v3BoomPos.z = 0.0f;
                    GameObject goBoomExplode = (GameObject)Instantiate(m_goBoomExplode, v3BoomPos, m_goBoomExplode.transform.rotation);
                    Destroy(goBoomExplode, 2.0f);

                    CameraControl.instance.ShakeCamera1();
                }
                else if (iFishTypeID == 83)
                {
                    // Type 83 projects the fish onto the last fish layer. With z forced to 1000,
                    // pos = camera + (pos - camera) * (K * (1000 - StartZ) + B); z is then reset
                    // to 1000 and the Game/XuanFeng prefab is placed there for 6 s.
                    FishLayerCtr.StFishLayer LayerInfo = FishLayerCtr.GetLastFishLayer();
                    Vector3 v3PosTemp = fishPos;
                    v3PosTemp.z = 1000.0f;
                    v3PosTemp = LayerInfo.v3CameraPos + (v3PosTemp - LayerInfo.v3CameraPos) * ((LayerInfo.fScaleRateK) * ((v3PosTemp.z - LayerInfo.fStartZ)) + LayerInfo.fScaleRateB);
                    v3PosTemp.z = 1000.0f;
                    GameObject goXuanFeng = AssetsLoadCtr.GetPrefab("Game/XuanFeng");
                    GameObject goXuanFengClone = (GameObject)Instantiate(goXuanFeng, v3PosTemp, goXuanFeng.transform.rotation);
                    Destroy(goXuanFengClone, 6.0f);
                }
                else
                {
                    StartCoroutine(DelayShowCoinAndShakeCamera(fBirdDelay + iFirstGetGoldSoundTime, goldAll, chair_id,
                       bIsPowerBullet, v3CoinPos, fishPos, fishtime, bAutoShowCoin, nFishCount));

                }
                // If any fish qualifies for the colour ring, it is shown per fish and the summed
                // ring below is skipped.
                if ((goldAll > 0) && UIGamePanelColorRing.instance.CheckShowColorRing(iFishTypeID))
                {
                    bNeedShow = true;
                    UIGamePanelColorRing.instance.ShowColorRing(chair_id, iFishTypeID, goldAll);
                }
                
            }
        }
        if (bIsLihgtingFstAni && (liVFishPos.Count > 0))
        {
            LightingShow.instance.Show(liVFishPos, lightColor);
        }
        if (!bNeedShow)
        {
            // Otherwise the summed ring may show after the first-coin delay, based on the total
            // fish time and total gold.
            StartCoroutine(DelayShowColorRing(iFirstGetGoldSoundTime, chair_id, fishtimetotal, iCatchGold));
        }
        


        // Flying gold appears only for the local seat with a positive total.
        if ((chair_id == s_iSelfChairID) && (iCatchGold > 0))
        {
            UIPanelGoldFly.instance.SetGlodShow(chair_id, iCatchGold);
        }
    }

    /// <summary>
    /// After the delay, shows the coin number and burst when gold is positive; bNoBigEffect stops
    /// there. Otherwise fish time picks the effect tier by testing the Constant thresholds in
    /// order: below the first nothing, then effects 0, 1 and 2 (2 with shake 1), and past the last
    /// effect 3 with shake 2.
    /// </summary>
    IEnumerator DelayShowCoinAndShakeCamera(float fDelayTime, int iCatchGold,int iChairID,bool bBaoJi,
        Vector3 v3CoinPos, Vector3 v3FishPos,float fFishTime, bool bNoBigEffect, int nFishCount)
    {
        yield return new WaitForSeconds(fDelayTime);
        if (iCatchGold > 0)
        {
            UICtr.instance.ShowCoinNum(bBaoJi, iChairID == s_iSelfChairID, iCatchGold, v3CoinPos);
            // The seat may have left during the wait, so it is checked again.
            if (s_dtyPlayers.ContainsKey(iChairID))
            {
                s_dtyPlayers[iChairID].BoomFishCoin(0, v3FishPos, fFishTime, nFishCount);
            }
        }

        if (bNoBigEffect)
        {
            yield break;
        }
        if(fFishTime < Constant.s_iBoomCoinFx0Time)
        {
        }
        else if(fFishTime < Constant.s_iBoomCoinFx1Time)
        {
            BoomCoinCtr.instance.BoomFishCoinFx(0, v3FishPos);
        }
       else if(fFishTime < Constant.s_iBoomCoinFx2Time)
        {
            BoomCoinCtr.instance.BoomFishCoinFx(1, v3FishPos);
        }
        else if(fFishTime < Constant.s_iBoomCoinFx3Time)
        {
            BoomCoinCtr.instance.BoomFishCoinFx(2, v3FishPos);
            CameraControl.instance.ShakeCamera1();
        }
        else
        {
            BoomCoinCtr.instance.BoomFishCoinFx(3, v3FishPos);
            CameraControl.instance.ShakeCamera2();
        }
    }

    /// <summary>
    /// Shows the summed ring only if the total fish time reaches Constant.s_iShowColorRingTime and
    /// the seat is still present after the wait.
    /// </summary>
    IEnumerator DelayShowColorRing(float fDelayTime, int iChairID,float fFishTimeTotal, int iCatchGoldTotal)
    {
        yield return new WaitForSeconds(fDelayTime);
        if(fFishTimeTotal >= Constant.s_iShowColorRingTime)
        {
            if (s_dtyPlayers.ContainsKey(iChairID))
            {
                s_dtyPlayers[iChairID].ShowColorRing(iCatchGoldTotal);
            } 
        }
        
    }
    #endregion

    /// <summary>
    /// Passes the echoed client time and the server time to Timers to correct the shared clock.
    /// Ignored for unseated chairs.
    /// </summary>
    public void Sub_TimeCheck(CMD_GameScene.CMD_S_TimeCheck timeCheck)
    {
        if (s_dtyPlayers.ContainsKey(timeCheck.chair_id_))
        {
            Timers.GetInstance().Time_Check(timeCheck.client_time_, timeCheck.server_time_);
        }
    }

    /// <summary>
    /// Sends a check only for the local seat; CheckOrderTime calls this directly.
    /// </summary>
    public void Sub_OrderTimeCheck(CMD_GameScene.CMD_S_OrderTimeCheck timeOrder)
    {
        if (s_iSelfChairID == timeOrder.chair_id_)
        {
            ClientTimeCheck();
        }

    }

    /// <summary>
    /// Room config and scene visuals are set first, then the four role entries are applied. A
    /// chair_id of ushort.MaxValue marks an empty entry; seated chairs are shown and updated. For
    /// the local seat the cannon type becomes unlock_cannon_type_ - 1, the room's cannon limits are
    /// set and the position hint goes left or right. All prop auto play is cancelled at the end.
    /// </summary>
    public void Sub_GameScene(CMD_GameScene.CMD_S_StatusFree free)
    {
        FishGameCfg.SetRoomCfg(free);

        if (free.room_down_cannon_ == 1)
        {
            s_bIsXinShouChang = true;
        }
        else
        {
            s_bIsXinShouChang = false;
        }


        AudioCtr.instance.PlayGameBGM(free.scene_);
        BGControl.instance.ShowBg(free.scene_);
        for (int i = 0; i < 4; i++)
        {
            int chair_id = free.role_objects[i].chair_id_;
            if ((chair_id != ushort.MaxValue) && (s_dtyPlayers.ContainsKey(chair_id)))
            {
                s_dtyPlayers[chair_id].ShowHasPlayer(true);
                if (chair_id == s_iSelfChairID)
                {
                    s_nSelfCannontype = free.role_objects[i].unlock_cannon_type_ - 1;
                    s_dtyPlayers[chair_id].SetMaxCannontype(free.room_up_cannon_);
                    s_dtyPlayers[chair_id].SetMinCannontype(free.room_down_cannon_);


                    if (Util.IsPlayerLeft(s_iSelfChairID))
                    {
                        UIGamePanelShowPos.instance.SetPosition(true);
                    }
                    else
                    {
                        UIGamePanelShowPos.instance.SetPosition(false);
                    }
                }

                s_dtyPlayers[chair_id].UpdateRoleInfo(free.role_objects[i]);
            }
        }
        UIGamePanelProp.instance.CancelAutoPlayAll();
    }

    public void Sub_ChangeEnergyCannon(CMD_GameScene.CMD_S_Change_Energy_Connon ChangeEnergyCannon)
    {
        if (s_dtyPlayers.ContainsKey(ChangeEnergyCannon.chair_id_))
        {
            s_dtyPlayers[ChangeEnergyCannon.chair_id_].UpdateEnergyCannon(ChangeEnergyCannon.energy_cannon_);
            // A positive energy value also bursts an energy object at the bird point, with z set
            // to 0.
            if(ChangeEnergyCannon.energy_cannon_ > 0)
            {
                s_dtyPlayers[ChangeEnergyCannon.chair_id_].BoomEnergyObj(new Vector3(ChangeEnergyCannon.pt_brid_.x, ChangeEnergyCannon.pt_brid_.y,0));
            }
        }
        else
        {
            Debug.LogError("客户端和服务端传的游戏id不符合");
        }
    }

    /// <summary>
    /// Plays the wave and its sound and clears the local seat's lock target before FishCtr changes
    /// the scene.
    /// </summary>
    public void Sub_ChangeScene(CMD_GameScene.CMD_S_Change_Scene changescene)
    {
        UIGamePanelWave.instance.StarMove();
        AudioCtr.instance.PlayEffectAudio("fishwave");
        if (s_dtyPlayers.ContainsKey(s_iSelfChairID))
        {
            s_dtyPlayers[s_iSelfChairID].ClearLockTarget();
        }
        m_FishCtr.ChangeScene();
    }

    /// <summary>
    /// Sends the cannon rotation, the unified time and the locked bird id.
    /// </summary>
    public void ClientOpenFire(float rota, int targetfishid)
    {
        CMD_GameScene.CMD_C_Fire fire = new CMD_GameScene.CMD_C_Fire();
        fire.rote_ = rota;
        fire.time_ = Timers.GetInstance().get_unified_time();
        fire.locking_bird_id_ = targetfishid;
        MsgGameDeal.ClientSendDataDo(201, fire);
    }

    /// <summary>
    /// Needs the local seat in s_dtyPlayers, because the indexer throws KeyNotFoundException
    /// otherwise. Sends the cannon's current type with both step fields set to 0.
    /// </summary>
    public void ClientChangeCannonType()
    {        
        PlayerCtr player = s_dtyPlayers[s_iSelfChairID];
        CMD_GameScene.CMD_C_Change_Cannon cannon = new CMD_GameScene.CMD_C_Change_Cannon();
        cannon.cannon_type_ = player.GetCannonType();
        cannon.add_cannon_ = 0;
        cannon.decrease_cannon_ = 0;
        MsgGameDeal.ClientSendDataDo(202, cannon);
    }

    public void ClientChangeCannonLevel(int newLevel)
    {
        CMD_GameScene.CMD_C_Cannon_Level change = new CMD_GameScene.CMD_C_Cannon_Level();
        // The cast to ushort wraps values outside 0..65535.
        change.level_ = (ushort)newLevel;
        MsgGameDeal.ClientSendDataDo(205, change);
    }

    public void ClientChangeVipPlusLevel(uint uVipLv)
    {
        CMD_GameScene.CMD_C_Cannon_Vip_Plus change = new CMD_GameScene.CMD_C_Cannon_Vip_Plus();
        change.level_ = uVipLv;
        MsgGameDeal.ClientSendDataDo(222, change);
    }

    /// <summary>
    /// Stamps the reused struct with Timers.GetTimeCheck; the reply comes back through
    /// Sub_TimeCheck.
    /// </summary>
    public void ClientTimeCheck()
    {
        
        m_TimeCheck.chair_id_ = (ushort)s_iSelfChairID;
        m_TimeCheck.time_ = Timers.GetInstance().GetTimeCheck();
        MsgGameDeal.ClientSendDataDo(204, m_TimeCheck);
    }

    public void ClientUnlockCannon()
    {
        MsgGameDeal.ClientSendDataDo(213, null);
    }


    public void ClientAutoFire()
    {
        MsgGameDeal.ClientSendDataDo(220, null);
    }

    public void ClientSitDowm()
    {
        MsgGameDeal.ClientSendDataDo(221, null);
    }

    public void ClientYuleiApply(int nYuLeiType, int nCount)
    {
        CMD_GameScene.CMD_C_Yu_Lei_Apply YuLeiApply = new CMD_GameScene.CMD_C_Yu_Lei_Apply();
        YuLeiApply.yulei_type_ = (uint)nYuLeiType;
        YuLeiApply.yulei_count_ =(uint)nCount;
        MsgGameDeal.ClientSendDataDo(218, YuLeiApply);
    }

    /// <summary>
    /// The point is converted from the Vector2 by Util.Vector3ToPoint and stamped with the unified
    /// time.
    /// </summary>
    public void ClientYulei(int nYuLeiType, int nCount, Vector2 v2Pos)
    {
        CMD_GameScene.CMD_C_Use_Yu_Lei UseYuLei = new CMD_GameScene.CMD_C_Use_Yu_Lei();
        UseYuLei.hit_pt_ = Util.Vector3ToPoint(v2Pos);
        UseYuLei.yulei_type_ = (uint)nYuLeiType;
        UseYuLei.yulei_count_ = (uint)nCount;
        UseYuLei.time_ = Timers.GetInstance().get_unified_time();
        MsgGameDeal.ClientSendDataDo(216, UseYuLei);
    }

    public void ClientUseHaoJiao()
    {
        MsgGameDeal.ClientSendDataDo(217, null);
    }

    public void ClientApplyReliefGold()
    {
        MsgGameDeal.ClientSendDataDo(215, null);
    }

    public void ClientOpenSmallGame(byte byGameType)
    {
        CMD_GameScene.CMD_C_Open_Small_Game OpenSmallGame = new CMD_GameScene.CMD_C_Open_Small_Game();
        OpenSmallGame.type_ = byGameType;
        MsgGameDeal.ClientSendDataDo(223, OpenSmallGame);
    }

    public void ClientMoraPunch(int nInningId, byte nPlayerPunch)
    {
        CMD_GameScene.CMD_C_Mora_Inning MoraInning = new CMD_GameScene.CMD_C_Mora_Inning();
        MoraInning.inning_id_ = nInningId;
        MoraInning.player_punch_ = nPlayerPunch;
        MsgGameDeal.ClientSendDataDo(224, MoraInning);
    }

    public void ClientMoraGiveUp()
    {
        MsgGameDeal.ClientSendDataDo(225, null);
    }

    /// <summary>
    /// Passes the lost time straight to FishCtr.SpeedUp.
    /// </summary>
    public void TimeLostCallBack(float fLostTime)
    {
        m_FishCtr.SpeedUp(fLostTime);
    }

    /// <summary>
    /// The static tables outlive this component, so they are cleared here to keep a later table
    /// from seeing old seats and bullets.
    /// </summary>
    void OnDestroy()
    {
        s_quWaitSitUser.Clear();
        s_dtyFishClones.Clear();
        s_dtyBullets.Clear();
        s_dtyMyNoIDBullets.Clear();
        s_dtyPlayers.Clear();
    }

    /// <summary>
    /// Type 0 bullets are not tracked. An existing id is removed first because Dictionary.Add
    /// throws on a duplicate key.
    /// </summary>
    public static void OperateDtyBulletsAdd(int type, int bulletId,GameObject bullet)
    {
        if (type == 0)
        {
            return;
        }
        if (s_dtyBullets.ContainsKey(bulletId))
        {
            s_dtyBullets.Remove(bulletId);
        }
        s_dtyBullets.Add(bulletId, bullet);
    }


    public static void OperateDtyBulletsChange(int bulletId)
    {
    }

    public static void OperateDtyBulletsRemove(int bulletId)
    {
        if (s_dtyBullets.ContainsKey(bulletId))
        {
            s_dtyBullets.Remove(bulletId);
            return;
        }
    }

    public static void OperateDtyNoIDBulletsRemove()
    {

    }
}
