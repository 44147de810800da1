/*
 * Carries game-room traffic in both directions between the room connection and the game logic
 * singleton. Incoming sub-commands arrive in OnGameMessage, which turns the raw byte buffer into
 * the matching CMD_GameScene struct with DataConvert.BytesToStruct and passes it to a
 * GameLogic.instance handler. Time-dependent events also get msgDelayTime. Table status snapshots
 * go through OnGameSceneMessage, and outgoing commands go through ClientSendDataDo.
 * ClientSendDataDo is gated by CanSend, and when the socket is down it clears CanSend and calls
 * StartReconnect. StartReconnect tears down the play state and schedules a delayed Reconnect
 * coroutine on the one shared instance.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A scene component used as a singleton. The static entry points (StartReconnect, Changeconnect,
/// ClientSendDataDo) all go through the static instance, so they need an Awake to have run first;
/// before that, instance is null and any of them would throw a NullReferenceException.
/// </summary>
public class MsgGameDeal : MonoBehaviour
{

    /// <summary>
    /// Prefix for most log lines from the message switch. The group-formation case and
    /// OnGameSceneMessage write the same text as a literal instead, so changing TAG does not change
    /// those lines.
    /// </summary>
    private const string TAG = "MsgGameDeal-> ";

    /// <summary>
    /// Set by the first component to run Awake and never replaced or cleared here. Coroutines
    /// started through it run on that component, so they stop if its GameObject is disabled or
    /// destroyed.
    /// </summary>
    public static MsgGameDeal instance;
    /// <summary>
    /// Seconds DelayReconnect waits before calling RoomConnectCtr.instance.Reconnect. It is static,
    /// so StartReconnect and Changeconnect share the same delay.
    /// </summary>
    static float s_fReconnectWaitTime = 1f;         // 检测到断线后的等待时间

    /// <summary>
    /// Seeded in Start from Time.realtimeSinceStartup, which keeps counting while the game is
    /// paused or Time.timeScale is zero.
    /// </summary>
    private float m_fLastCheckTime = 0;
    private float m_fCurTimeSinceStartUp = 0;
    private float m_fCheckInterval = 5;

    /// <summary>
    /// Checked first by ClientSendDataDo, which returns false without sending while it is false.
    /// CBCloseClientDo and the lost-socket branch of ClientSendDataDo set it to false, and nothing
    /// in this class sets it back to true.
    /// </summary>
    public bool CanSend { get; set; }
    /// <summary>
    /// Records which path started the pending reconnect. StartReconnect sets it to true, and it
    /// also closes the room login socket. Changeconnect sets it to false and leaves that socket
    /// alone.
    /// </summary>
    public bool ReConnectState  { get; set; }     //是否使用断线重连

    // Use this for initialization
    private void Awake()
    {
        // A second copy of this component returns here and leaves the first as instance. The copy
        // is not destroyed, so it still gets its own Start and other Unity callbacks.
        if (MsgGameDeal.instance != null)
            return;
        instance = this;
    }

    void Start()
    {
        // Marks the start time once, when the component first becomes active.
        m_fLastCheckTime = Time.realtimeSinceStartup;
    }

    void FixedUpdate()
    {
    }

    // 用户数据
    public bool OnUserScore(ushort wChairID)
    {
        // The two lookups, first by chair and then by the user ID read from that chair's data, are
        // used only as a check. The method returns false only when one of them throws, and it logs
        // the message with LogError.
        try
        {
            GlobalDef.TagUserData tagUserData = RoomView.GetUserData(wChairID);
            tagUserData = RoomView.GetTagUserData(tagUserData.dwUserID);
        }
        catch (System.Exception ex)
        {
            Debug.LogError("OnUserScore>>>:" + ex.Message);
            return false;
        }
        return true;
    }

    //玩家离开
    public bool OnUserLeaveTable(ushort wChairID)
    {
        // Always returns true. An exception from the leave handler is logged with the chair ID and
        // the full exception, then swallowed so the caller keeps processing messages.
        try
        {
            GameLogic.instance.Sub_OnUserLeaveTable(wChairID, true);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Error OnUserLeaveTable>>>chairid:" + wChairID + "__" + e);
        }
        return true;
    }

    /// <summary>
    /// Tears down the room session and goes back to the hall. The steps are: block sends, clear
    /// game data, close the room login socket, hide the overlay, then switch scene.
    /// </summary>
    public void CBCloseClientDo()
    {
        // This has to come first. With CanSend still true, any send made during teardown would
        // reach the socket check in ClientSendDataDo, find the socket closed and call
        // StartReconnect, bringing up the reconnect overlay on the way out.
        CanSend = false;

        GameLogic.instance.ClearData();

        //清除房间信息                
        GlobalUnits.Instance().CloseRoomLoginSocket();
        // Hides the same keep-out overlay that StartReconnect and Changeconnect show, so a close
        // during reconnection does not leave the screen blocked.
        UIPublicPanelKeepOut.instance.Hide(false);
        // The scene switch runs as a coroutine on this component, so it needs this GameObject to
        // stay active until at least the end of the frame.
        StartCoroutine(LoadScene());
       
    }

    /// <summary>
    /// Loads the hall only while the game scene is current; in any other scene the coroutine ends
    /// and does nothing. The load uses the hall enum value as the build index, so the two must
    /// match in the build settings.
    /// </summary>
    IEnumerator LoadScene()
    {
        if (GameScene.CheckScene(GlobalDef.EScene.EScene_Game))
        {
            // Waits until the current frame has finished before starting the async load, so the
            // frame's work runs before the scene change begins.
            yield return new WaitForEndOfFrame();
            SceneManager.LoadSceneAsync((int)GlobalDef.EScene.EScene_Hall);
        }

    }
    // 玩家状态
    public bool OnUserStatus(ushort wChairID, byte cbStatus)
    {
        try
        {
            // The converted view chair is not kept. Any exception from the conversion is logged
            // with Debug.Log rather than LogError, and the method returns true either way.
            int viewChairID = RoomView.SwitchViewChairID(wChairID);
        }
        catch (System.Exception ex)
        {
            Debug.Log("OnUserStatus>>>:" + ex.Message);
        }

        return true;
    }

    // 玩家进入
    public bool OnUserSitTable(ushort wChairID)
    {
        // Player arrivals are handed to the game logic only while the game scene is current. In
        // any other scene the arrival is dropped, and the method still returns true.
        if (GameScene.CheckScene(GlobalDef.EScene.EScene_Game))
        {
            GameLogic.instance.PlayerEnter(wChairID);
        }
        return true;
    }

    /// <summary>
    /// Routes one game sub-command by wSubCmdID. Most cases compare wDataSize with the expected
    /// struct size. A mismatch is only logged: decoding and dispatch go ahead anyway, so a short or
    /// long buffer still reaches BytesToStruct. Sub-commands with an empty case, and unknown IDs,
    /// are dropped. The method always returns true, so the caller cannot tell handled messages from
    /// ignored ones.
    /// </summary>
    public bool OnGameMessage(ushort wSubCmdID, byte[] pBuffer, ushort wDataSize, float msgDelayTime)
    {
        switch (wSubCmdID)
        {
            // Scene change has no length check and is decoded with the last BytesToStruct argument
            // set to false, like the bird-group, torpedo-result and formation messages below.
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Scene:
                CMD_GameScene.CMD_S_Change_Scene ss = (CMD_GameScene.CMD_S_Change_Scene)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Change_Scene), false);
                GameLogic.instance.Sub_ChangeScene(ss);
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Buy_Bullet_Success:
                // For example, if the struct measures 12 bytes and 10 arrive, this logs the 10.
                // The next line still decodes the buffer and calls the buy-bullet handler.
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Buy_Bullet_Success)))
                {
                    Debug.Log(TAG + "游戏消息:买入子弹成功:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_BuyBulletOK((CMD_GameScene.CMD_S_Buy_Bullet_Success)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Buy_Bullet_Success), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Buy_Bullet_Failed: //购买子弹失败
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Buy_Bullet_Failed)))
                {
                    Debug.Log(TAG + "游戏消息:购买子弹失败:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_BuyBulletFail((CMD_GameScene.CMD_S_Buy_Bullet_Failed)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Buy_Bullet_Failed), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_System_Add_Success:
                // This is the only game message that is also gated on the game scene being
                // current. Outside it, the message is dropped without logging, while the other
                // cases dispatch whatever the scene.
                if (GameScene.CheckScene(GlobalDef.EScene.EScene_Game))
                {
                    if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_System_Add_Success)))
                    {
                        Debug.Log(TAG + "游戏消息:增加成功（充值系统赠送鱼币、云钻等）:数据长度异常:" + wDataSize);
                    }
                    GameLogic.instance.Sub_SystemAddSuccess((CMD_GameScene.CMD_S_System_Add_Success)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_System_Add_Success), true));
                }
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Fire_Failed: //发射子弹失败
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Fire_Failed)))
                {
                    Debug.Log(TAG + "游戏消息:发射子弹失败:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_SendBulletFail((CMD_GameScene.CMD_S_Fire_Failed)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Fire_Failed), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Change_Cannon: //切换炮等级
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Change_Cannon)))
                {
                    Debug.Log(TAG + "游戏消息:切换炮等级:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_ChangeCannon((CMD_GameScene.CMD_S_Change_Cannon)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Change_Cannon), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Path_Bird: //新出现鱼
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Send_Path_Bird)))
                {
                    Debug.Log(TAG + "游戏消息:新出现鱼:数据长度异常:" + wDataSize);
                }
                // msgDelayTime is passed through unchanged to the handlers that take it, here and
                // in the other cases that create or time an effect. The handlers that are not
                // passed it never receive it.
                GameLogic.instance.Sub_CreateOneFish((CMD_GameScene.CMD_S_Send_Path_Bird)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Path_Bird), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_AutoFire: //自动射击
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_AutoFire)))
                {
                    Debug.Log(TAG + "游戏消息:自动发炮:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_AutoFire((CMD_GameScene.CMD_S_AutoFire)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_AutoFire), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Bullet: //发射子弹
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Send_Bullet)))
                {
                    Debug.Log(TAG + "游戏消息:发射子弹:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_SendBulletOK((CMD_GameScene.CMD_S_Send_Bullet)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Bullet), true));


                break;
            // The payload of this message is discarded and nothing is called.
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Catch_Bird_Setle: //捕获鱼结算只实现客户端结算
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_TimeCheck: //对时间
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_TimeCheck)))
                {
                    Debug.Log(TAG + "游戏消息:对时间:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_TimeCheck((CMD_GameScene.CMD_S_TimeCheck)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_TimeCheck), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_OrderTimeCheck: //强制对时
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_OrderTimeCheck)))
                {
                    Debug.Log(TAG + "游戏消息:强制对时:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_OrderTimeCheck((CMD_GameScene.CMD_S_OrderTimeCheck)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_OrderTimeCheck), true));
                break;
            // No length check here. The struct is decoded with the false flag, the same way as the
            // scene change.
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Catch_Bird_Group: //捕获鱼群（豹子，大闹水宫等）
                GameLogic.instance.Sub_CatchBirdGroup((CMD_GameScene.CMD_S_Catch_Bird_Group)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Catch_Bird_Group), false));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Change_Energy_Connon:  //使用能量炮
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Change_Energy_Connon)))
                {
                    Debug.Log(TAG + "游戏消息:使用能量炮:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_ChangeEnergyCannon((CMD_GameScene.CMD_S_Change_Energy_Connon)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Change_Energy_Connon), true));

                break;
            // This and the next empty cases accept the sub-command and drop its payload without
            // logging.
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Cannon_Energy:  //充能

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Set_Auto_Fire: // 设置自动射击发射结果
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Prop_AUTOFIRE:   //使用自动开炮
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Invite:   //邀请信息
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Buy_Cannon_Level:   //购买炮等级
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Cannon_Level:   //炮台等级
                // Unlike the buy-cannon-level case just above, which is ignored, a cannon-level
                // change is checked and passed on.
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Cannon_Level)))
                {
                    Debug.Log(TAG + "游戏消息:炮塔等级改变:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_ChangeCannonLevel((CMD_GameScene.CMD_S_Cannon_Level)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Cannon_Level), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Huge_Dragon_Bird:    //出巨龙
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Send_Huge_Dragon_Bird)))
                {
                    Debug.Log(TAG + "游戏消息:出巨龙:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_SendHugeDragonBird((CMD_GameScene.CMD_S_Send_Huge_Dragon_Bird)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Huge_Dragon_Bird), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Freeze_Fish:    //冰冻道具
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Freeze_Fish)))
                {
                    Debug.Log(TAG + "游戏消息:冰冻道具:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_FreezeFish((CMD_GameScene.CMD_S_Freeze_Fish)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Freeze_Fish), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Locking_Fish:    //锁定大鱼
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Locking_Fish)))
                {
                    Debug.Log(TAG + "游戏消息:锁定大鱼:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Subs_LockingFish((CMD_GameScene.CMD_S_Locking_Fish)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Locking_Fish), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Multi_Fire:   //分身道具
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Multi_Fire)))
                {
                    Debug.Log(TAG + "游戏消息:分身道具:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_MultiFire((CMD_GameScene.CMD_S_Multi_Fire)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Multi_Fire), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Update_Cannon:    //召回炮台
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Power_Bullet: // 无双能量道具
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Power_Bullet)))
                {
                    Debug.Log(TAG + "游戏消息:无双能量道具:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Subs_PowerBullet((CMD_GameScene.CMD_S_Power_Bullet)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Power_Bullet), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Call_Boss:   //召唤boss道具
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Call_Boss)))
                {
                    Debug.Log(TAG + "游戏消息:召唤boss道具:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_CallBoss((CMD_GameScene.CMD_S_Call_Boss)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Call_Boss), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Item_FAILED:    //使用道具失败
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Item_FAILED)))
                {
                    Debug.Log(TAG + "游戏消息:使用道具失败:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_PropFail((CMD_GameScene.CMD_S_Item_FAILED)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Item_FAILED), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Mission:    //任务
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Send_Mission)))
                {
                    Debug.Log(TAG + "游戏消息:任务:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_SendMission((CMD_GameScene.CMD_S_Send_Mission)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Mission), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Compulete_Mission:    //任务完成
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Compulete_Mission)))
                {
                    Debug.Log(TAG + "游戏消息:任务完成:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_CompuleteMission((CMD_GameScene.CMD_S_Compulete_Mission)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Compulete_Mission), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Unlock_Cannon:    //解锁炮台
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Unlock_Cannon)))
                {
                    Debug.Log(TAG + "游戏消息:解锁炮台:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_UnlockCannon((CMD_GameScene.CMD_S_Unlock_Cannon)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Unlock_Cannon), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_LEVEL_UP_SCORE:    //升级加鱼币
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Level_Up_Score)))
                {
                    Debug.Log(TAG + "游戏消息:升级加鱼币:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_LevelUpScore((CMD_GameScene.CMD_S_Level_Up_Score)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Level_Up_Score), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Group_Bullet:    //散弹
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Send_Group_Bullet)))
                {
                    Debug.Log(TAG + "游戏消息:散弹:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_SendGroupBullet((CMD_GameScene.CMD_S_Send_Group_Bullet)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Group_Bullet), true), msgDelayTime);
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Drop_Diamond_Item:    //掉落道具
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Drop_Diamond_Item)))
                {
                    Debug.Log(TAG + "游戏消息:掉落道具:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_DropItem((CMD_GameScene.CMD_S_Drop_Diamond_Item)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Drop_Diamond_Item), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Send_Path_Mix_Group_Bird:      //混批大鱼
                // No length check is done before decoding the mixed-group fish message, although
                // it is decoded with the true flag like the checked cases.
                GameLogic.instance.Sub_CreateMixGroupFish((CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Path_Mix_Group_Bird), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Relief_Gold:       //救济金激活
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Relief_Gold)))
                {
                    Debug.Log(TAG + "游戏消息:救济金激活:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_ReliefGold((CMD_GameScene.CMD_S_Relief_Gold)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Relief_Gold), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Add_Relief_Gold:   //增加救济金
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Add_Relief_Gold)))
                {
                    Debug.Log(TAG + "游戏消息:增加救济金:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_AddReliefGold((CMD_GameScene.CMD_S_Add_Relief_Gold)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Add_Relief_Gold), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_YuLei_Failed:    //鱼雷失败
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_YuLei_Failed)))
                {
                    Debug.Log(TAG + "游戏消息:使用鱼雷失败:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_YuLeiFailed((CMD_GameScene.CMD_S_YuLei_Failed)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_YuLei_Failed), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Yu_Lei:    //使用鱼雷成功
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Use_Yu_Lei)))
                {
                    Debug.Log(TAG + "游戏消息:使用鱼雷成功:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_UseYuLei((CMD_GameScene.CMD_S_Use_Yu_Lei)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Use_Yu_Lei), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Drop_YuLei:    //掉落鱼雷
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Drop_YuLei)))
                {
                    Debug.Log(TAG + "游戏消息:掉落鱼雷:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_DropYuLei((CMD_GameScene.CMD_S_Drop_YuLei)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Drop_YuLei), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Yu_Lei_Result:    //鱼雷使用结果
                // The torpedo result has no length check and uses the false flag, unlike the other
                // torpedo messages around it.
                GameLogic.instance.Sub_UseYuLeiResult((CMD_GameScene.CMD_S_Yu_Lei_Result)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Yu_Lei_Result), false));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Scene_Coming:   //即将切换场景
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Scene_Coming)))
                {
                    Debug.Log(TAG + "游戏消息:即将切换场景:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_SceneComming((CMD_GameScene.CMD_S_Scene_Coming)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Scene_Coming), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Use_Hao_Jiao:    //使用号角
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Use_Hao_Jiao)))
                {
                    Debug.Log(TAG + "游戏消息:使用号角:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_UseHaoJiao((CMD_GameScene.CMD_S_Use_Hao_Jiao)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Use_Hao_Jiao), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_ShareReward:
                // Share-reward messages are dropped here; only the share-reward result further
                // down is passed on.
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_YuLei_Succes:    //鱼雷请求成功
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_YuLei_Succes)))
                {
                    Debug.Log(TAG + "游戏消息:鱼雷请求成功:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_YuLeiApplySucces((CMD_GameScene.CMD_S_YuLei_Succes)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_YuLei_Succes), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_StatusFree_Freeze_Bird:    //场景消息中冰冻的鱼
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_StatusFree_Freeze_Bird)))
                {
                    Debug.Log(TAG + "游戏消息:场景消息中冰冻的鱼:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_StatusfreeFreezeBird((CMD_GameScene.CMD_S_StatusFree_Freeze_Bird)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_StatusFree_Freeze_Bird), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Canncle_Pochan:    //取消破产
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Canncle_Pochan)))
                {
                    Debug.Log(TAG + "游戏消息:取消破产:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_CannclePochan((CMD_GameScene.CMD_S_Canncle_Pochan)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Canncle_Pochan), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Hao_Jiao_FAILED:    //号角失败
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Hao_Jiao_FAILED)))
                {
                    Debug.Log(TAG + "游戏消息:号角失败:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_HaoJiaoFailed((CMD_GameScene.CMD_S_Hao_Jiao_FAILED)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Hao_Jiao_FAILED), true));

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Fast:   //极速道具
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Fast)))
                {
                    Debug.Log(TAG + "游戏消息:极速道具:数据长度异常:" + wDataSize);
                }
                GameLogic.instance.Sub_Fast((CMD_GameScene.CMD_S_Fast)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Fast), true), msgDelayTime);

                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_CREATE_GROUP_BIRD: // 组合线路鱼阵
                // Logs every arrival of this message with its sub-command ID, before any decoding.
                Debug.Log("MsgGameDeal-> 游戏消息：组合线路鱼阵:wSubCmdID:" + wSubCmdID);
                GameLogic.instance.Sub_CreateGroupFish((CMD_GameScene.CMD_S_Send_Combine_Bird_Group)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Combine_Bird_Group), false), msgDelayTime);
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Vip_Plus:  //Vip_Plus切换
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Vip_Plus)))
                {
                    Debug.Log(TAG + "游戏消息：Vip_Plus切换数据长度异常：" + wDataSize);
                }
                GameLogic.instance.Sub_ChangeVipPlus((CMD_GameScene.CMD_S_Vip_Plus)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Vip_Plus), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Need_Change_Room:  //新手房间跳转
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Need_Change_Room)))
                {
                    Debug.Log(TAG + "游戏消息：新手房跳转数据长度异常：" + wDataSize);
                }
                GameLogic.instance.Sub_ChangeRoom((CMD_GameScene.CMD_S_Need_Change_Room)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Need_Change_Room), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Drop_Red_Star:  //掉落红星
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Drop_Red_Star)))
                {
                    Debug.Log(TAG + "游戏消息：炮塔消耗等级切换数据长度异常：" + wDataSize);
                }
                GameLogic.instance.Sub_DropRedStar((CMD_GameScene.CMD_S_Drop_Red_Star)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Drop_Red_Star), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_SIT_DOWN:  //玩家入座
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Sit_Down)))
                {
                    Debug.Log(TAG + "游戏消息：其他玩家入座数据长度异常：" + wDataSize);
                }
                GameLogic.instance.Sub_PlayerSitDown((CMD_GameScene.CMD_S_Sit_Down)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Sit_Down), true));
                break;
            // This and the following mini-game and rock-paper-scissors cases decode and dispatch
            // without any length check.
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Small_Game:  //开启小游戏
                GameLogic.instance.Sub_SendSmallGame((CMD_GameScene.CMD_S_Send_Small_Game)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Send_Small_Game), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Small_Game_Open_Result:  //解锁小游戏
                GameLogic.instance.Sub_SmallGameOpenResult((CMD_GameScene.CMD_S_Small_Game_Open_Result)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Small_Game_Open_Result), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_Start:  //猜拳开始
                GameLogic.instance.Sub_MoraStart((CMD_GameScene.CMD_S_Mora_Start)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Mora_Start), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_Inning:  //开始一局
                GameLogic.instance.Sub_MoraInning((CMD_GameScene.CMD_S_Mora_Inning)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Mora_Inning), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_Inning_Result:  //猜拳结果
                GameLogic.instance.Sub_MoraInningResult((CMD_GameScene.CMD_S_Mora_Inning_Result)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Mora_Inning_Result), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Mora_End:  //猜拳结束
                GameLogic.instance.Sub_MoraEnd((CMD_GameScene.CMD_S_Mora_End)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Mora_End), true));
                break;
            // The cases from here to the default all accept the sub-command and drop it.
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Chain_Shoot_Bird_Group:    //电鱼
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Base_Bird:
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Spring_Bird:
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Power_Bullet_Bird_On:
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Power_Bullet_Bird_Off:
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_LockTime:
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_CLEAR_SCREEN:
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_ShareRewardResult: //分享奖励结果
                GameLogic.instance.Sub_GetShareRewardResult((CMD_GameScene.CMD_S_ShareRewardResult)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_ShareRewardResult), true));
                break;
            case GlobalDef.SUBJECT_TO_CLIENT_MESSAGE.MDM_GF_Chat://聊天消息
                if (wDataSize != DataConvert.GetStructSize(typeof(CMD_GameScene.CMD_S_Chat)))
                {
                    Debug.Log(TAG + "游戏消息：聊天消息数据长度异常：" + wDataSize);
                }
                GameLogic.instance.Sub_Chat((CMD_GameScene.CMD_S_Chat)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_Chat), true));
                break;
            // Unknown sub-commands fall through silently and still count as handled by the return
            // value below.
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Handles the table status snapshot. Free and Play are both decoded as the free-status struct
    /// and passed to Sub_GameScene. Any other status is logged by the line below and then ignored.
    /// The payload is decoded without checking wDatasize, and bLookonOther is not read.
    /// </summary>
    public bool OnGameSceneMessage(byte cbGameStatus, bool bLookonOther, byte[] pBuffer, ushort wDatasize)
    {
        Debug.Log("MsgGameDeal-> 场景消息 ：cbGameStatus : " + cbGameStatus);
        switch (cbGameStatus)
        {

            case GlobalDef.EStatus.EStatus_Free:
            case GlobalDef.EStatus.EStatus_Play:
                CMD_GameScene.CMD_S_StatusFree ces = (CMD_GameScene.CMD_S_StatusFree)DataConvert.BytesToStruct(pBuffer, typeof(CMD_GameScene.CMD_S_StatusFree), false);
                GameLogic.instance.Sub_GameScene(ces);
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Full reconnect after a lost room connection. It shows the blocking overlay, stops auto fire
    /// before clearing game data, closes the room login socket, removes every fish and marks
    /// ReConnectState as true. The actual reconnect is left to DelayReconnect. Each call starts
    /// another coroutine, so two calls within the wait time schedule two Reconnect calls.
    /// </summary>
    public static void StartReconnect()
    {
        Debug.Log("房间连接已断开，尝试重连...");

        //设置重连界面        
        UIPublicPanelKeepOut.instance.Show("与服务器连接已断开，正在重连...", true);
        // Auto fire is turned off before the data is cleared, so it is stopped while the game
        // logic still has its current state.
        GameLogic.instance.CloseAutoFire();
        GameLogic.instance.ClearData();
        GlobalUnits.Instance().CloseRoomLoginSocket();
        FishCtr.instance.KillAllFish();
        
        instance.ReConnectState  = true;
        // Started by string name, so the string must match the coroutine method's name exactly. A
        // rename would only fail at run time, and the same name is what StopCoroutine would need
        // to cancel it.
        instance.StartCoroutine("DelayReconnect");
    }

    /// <summary>
    /// Uses WaitForSeconds, which counts scaled time. With Time.timeScale at zero the reconnect
    /// never fires, and a larger timeScale shortens the wait.
    /// </summary>
    IEnumerator DelayReconnect()
    {
        yield return new WaitForSeconds(s_fReconnectWaitTime);
        RoomConnectCtr.instance.Reconnect();
    }

    /// <summary>
    /// Same teardown and delayed reconnect as StartReconnect, with two differences: the room login
    /// socket is not closed here, and ReConnectState is set to false so the reconnect can tell the
    /// two paths apart.
    /// </summary>
    public static void Changeconnect()
    { 
        Debug.Log("房间连接已断开，尝试重连...");
        UIPublicPanelKeepOut.instance.Show("与服务器连接已断开，正在重连...", true);
        GameLogic.instance.CloseAutoFire();
        GameLogic.instance.ClearData();
        FishCtr.instance.KillAllFish();
         
        instance.ReConnectState = false;
        instance.StartCoroutine("DelayReconnect");
    }

    /// <summary>
    /// Sends one game command and returns whether it was handed to the room socket, which does not
    /// confirm delivery. The checks run in order: first CanSend, then the socket state, then
    /// payload handling. A null obj sends the bare sub-command with no body.
    /// </summary>
    public static bool ClientSendDataDo(ushort wSubCmdID, object obj = null)
    {
        if (!instance.CanSend)
        {
            return false;
        }
        if (!RoomView.m_RoomInstance.IsSocketConnected())
        {
            // CanSend is cleared before the reconnect starts. Further sends made while
            // reconnecting then stop at the first check, instead of each one finding the dead
            // socket and calling StartReconnect again.
            instance.CanSend = false;
            StartReconnect();
            return false;
        }
        if (obj != null)
        {
            // Marshal.SizeOf measures the unmanaged layout of the boxed struct, which is the size
            // StructToBytes is expected to produce. The cast to ushort below keeps only the low 16
            // bits: a 70000-byte struct would be sent with a length of 4464.
            int length = Marshal.SizeOf(obj);
            byte[] b = DataConvert.StructToBytes(obj);
            RoomView.m_RoomInstance.SendGameMessage(wSubCmdID, b, (ushort)length);
        }
        else
        {
            // The overload with no payload is used when there is no struct to send.
            RoomView.m_RoomInstance.SendGameMessage(wSubCmdID);
        }
        return true;
    }
}
