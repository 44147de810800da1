/*
 * Drains the shared DataGameCache once per frame and turns each queued hall or room socket message
 * into updates of global state and UI. Update calls CheckData, which first acts on the close flags
 * raised by the cache's overflow callbacks, and otherwise reads up to m_iMaxRead items, taking
 * socket-status events before data messages. Data messages are dropped, and the whole cache
 * cleared, when their age passes the limit for the current scene. The rest are routed by main
 * command id and then sub command id to handlers that unmarshal byte payloads with DataConvert and
 * write GlobalUnits.s_gUserData, DataStorage, RoomView or FishGameCfg before refreshing whichever
 * panel belongs to the active scene. Several public methods ending in 1 build a server-style reply
 * locally and push it through the same private handlers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Events;
using DG.Tweening;

public class DataGameDeal : MonoBehaviour
{
    /// <summary>
    /// Prefix prepended to this component's log lines so they can be filtered in the console.
    /// </summary>
    private const string TAG = "DataGameDeal-> ";
    /// <summary>
    /// Singleton handle. Only the first Awake assigns it and registers the cache overflow
    /// callbacks; other code reaches the component through this field.
    /// </summary>
    public static DataGameDeal instance = null;

    /// <summary>
    /// Reused receive buffer: ReadData fills it by ref on every call, so it only holds the most
    /// recent data message.
    /// </summary>
    private DataGameCache.DataGame m_DataGame;
    /// <summary>
    /// Reused buffer for socket-status events, overwritten by each ReadSocketData call.
    /// </summary>
    private DataGameCache.SocketEventData m_SocketData;
    /// <summary>
    /// Game status byte from the last SUB_GF_OPTION frame message; it is handed to
    /// OnGameSceneMessage. A scene message that arrives before any option message gets 0 or a value
    /// left from an earlier table.
    /// </summary>
    private byte m_bGameStatus = 0;

    //最大读取条数
    private int m_iMaxRead = 3;
    //缓冲区最大长度
    private int m_iMaxSize = 1000;
    //缓冲区最大长度
    private int m_iMaxHallSize = 1000;
    //缓冲区最大长度
    private int m_iMaxRoomSize = 500;
    //最大允许通讯延时
    private float m_fMaxDelayTimeHall = 600.0f;
    //最大允许通讯延时
    private float m_fMaxDelayTimeGame = 300.0f;
    //延迟时间
    private float m_fFinalDelayTime = 0.0f;
    //消息时间
    private float m_fMsgDelayTime = 0.0f;

    //等待中转场景
    private bool m_bWaitCloseGame = false;
    /// <summary>
    /// Set by the overflow callbacks and consumed by CheckData on a later Update, where the cache
    /// is cleared and the game closed or the app sent back to the pre-logo scene. m_bWaitCloseGame
    /// is the game-side flag.
    /// </summary>
    private bool m_bWaitCloseHall = false;

    //游戏状态
    public static bool s_bPause = false;

    /// <summary>
    /// Cached in Start. Some handlers use these fields while others call MsgHallDeal.instance and
    /// MsgGameDeal.instance directly.
    /// </summary>
    private MsgHallDeal m_MsgHallDeal = null;
    private MsgGameDeal m_MsgGameDeal = null;

    //连接失败
    public static bool s_bSocketFailed = false;

    //连接中断
    public static bool s_bSocketInterrupt = false;

    //应用程序暂停时间
    private float m_fPauseTime = 0;
    //应用程序恢复时间
    private float m_fResumeTime;
    //游戏丢失时间
    private float m_fLostTime;

    /// <summary>
    /// Registers the hall and room overflow callbacks with the cache once, for the first instance
    /// only.
    /// </summary>
    private void Awake()
    {
        // A later copy of the component leaves here, before it touches the singleton or the cache.
        if (instance != null)
        {
            return;
        }
        instance = this;

        // The hall buffer gets m_iMaxHallSize (1000) entries and the room buffer m_iMaxRoomSize
        // (500). When either fills, the cache calls HallOutOfSizeCallBack or
        // RoomOutOfSizeCallBack.
        DataGameCache.Init(HallOutOfSizeCallBack, RoomOutOfSizeCallBack, m_iMaxHallSize, m_iMaxRoomSize);

        // Both close flags start false, so the first CheckData reads messages instead of closing
        // anything.
        m_bWaitCloseGame = false;
        m_bWaitCloseHall = false;
    }

    /// <summary>
    /// Reads the two handler singletons in Start rather than Awake. Start runs after the Awake of
    /// objects loaded with this one, so their instance fields are set by then.
    /// </summary>
    void Start()
    {
        m_MsgHallDeal = MsgHallDeal.instance;
        m_MsgGameDeal = MsgGameDeal.instance;
    }

    /// <summary>
    /// While s_bPause is true nothing is read. Messages keep piling up in the cache and can reach
    /// the overflow limits during a long pause.
    /// </summary>
    void Update()
    {
        if (!s_bPause)
        {
            CheckData();
        }
    }

    /// <summary>
    /// Does at most one kind of work per frame, in priority order: closing the game, closing the
    /// hall, or reading messages. A pending close therefore delays message reading by one frame.
    /// </summary>
    private void CheckData()
    {
        // Raised by an overflow callback in the fish scene. The flag is cleared before acting so
        // the close runs once. The cache is emptied after CBCloseClientDo, so messages queued
        // before the close are never dispatched.
        if (m_bWaitCloseGame)
        {
            Debug.Log(TAG + "退出场景");
            m_bWaitCloseGame = false;
            MsgGameDeal.instance.CBCloseClientDo();
            DataGameCache.ClearData();
        }
        else if (m_bWaitCloseHall)
        {
            // Raised by the hall overflow callback in the plaza. Queued messages are dropped and
            // the pre-logo scene is loaded asynchronously.
            Debug.Log(TAG + "退出大厅");
            m_bWaitCloseHall = false;
            DataGameCache.ClearData();
            SceneManager.LoadSceneAsync(GameScene.ScenePreLogo);
        }
        else
        {
            // Each frame reads at most m_iMaxRead (3) items, and each pass prefers a socket event
            // over a data message. Example: with 2 events and 5 messages queued, frame one handles
            // both events and 1 message, frame two 3 messages, frame three the last message.
            for (int i = 0; i < m_iMaxRead; ++i)
            {
                if (DataGameCache.CanReadSocket())
                {
                    ReadSocketData();
                }
                else if (DataGameCache.CanRead())
                {
                    ReadData();
                }
                else
                {
                    // Both queues are empty, so the frame's reading stops early.
                    break;
                }
            }
        }
    }

    //读取Socket状态数据
    private void ReadSocketData()
    {
        // Pulls the next status event into m_SocketData and routes it by source socket. Event
        // types other than Hall and Room have no case.
        DataGameCache.ReadSocketData(ref m_SocketData);
        switch (m_SocketData.enType)
        {
            case DataGameCache.EnSocketType.Hall:
            {
                SolveSocketEventHall(m_SocketData);
                break;
            }
            case DataGameCache.EnSocketType.Room:
            {
                SolveSocketEventRoom(m_SocketData);
                break;
            }
        }
    }
    //处理Hall的Socket状态
    private void SolveSocketEventHall(DataGameCache.SocketEventData socketEventData)
    {
        // A hall event older than m_fMaxDelayTimeHall (600 s) has its result code replaced with
        // GAME_SOCKET_EVENT_CONNECT, so the switch below handles it as a connect failure.
        if (CheckTimeOver(socketEventData.dtInTime, m_fMaxDelayTimeHall))
        {
            Debug.Log("大厅socket event消息超时");
            socketEventData.nResultCode = GlobalDef.GAME_SOCKET_EVENT_CONNECT;
        }

        // Only SOCKET_STATUS_MESSAGE events are acted on; any other event code passes through with
        // no effect.
        switch (socketEventData.nEventCode)
        {
            case GlobalDef.SOCKET_STATUS_MESSAGE:
            {
                // On a failed connect the cache is emptied and a scene-specific tip is shown: a
                // plain tip at the pre-logo screen, and error-then-exit tips in the plaza and the
                // fish scene. Other scenes get no tip.
                if (socketEventData.nResultCode == GlobalDef.GAME_SOCKET_EVENT_CONNECT)
                {
                    //连接失败
                    Debug.Log("大厅socket连接失败");
                    DataGameCache.ClearData();

                    if (GameScene.CheckScene(GameScene.ScenePreLogo))
                    {
                        UIPublicPanelTip.instance.Show("连接服务器失败，请检查网络或者稍后再试！");
                    }
                    else if (GameScene.CheckScene(GameScene.ScenePlaza))
                    {
                        UIPlaza.instance.ShowTipErrorExit("连接服务器失败，请重新登录！");
                    }
                    else if (GameScene.CheckScene(GameScene.SceneFish))
                    {
                        UICtr.instance.ShowTipErrorExit("连接服务器失败，请重新登录！");
                    }
                }
                else if (socketEventData.nResultCode == GlobalDef.GAME_SOCKET_EVENT_SHUT)
                {
                    //连接中断
                    Debug.Log("大厅socket连接中断");

                    // An interrupted hall socket does nothing in the fish scene and only logs in
                    // the plaza. The branch that follows stops MsgHallDeal's reconnect once the
                    // socket reports it is connecting.
                    if (GameScene.CheckScene(GameScene.SceneFish))
                    {
                    }
                    else if (GameScene.CheckScene(GameScene.ScenePlaza))
                    {
                        Debug.Log("DataGameDeal-> 当前场景：大厅，尝试重连");
                    }
                }
                else if (socketEventData.nResultCode == GlobalDef.GAME_SOCKET_EVENT_CONNECTING)
                {
                    //正常连接
                    MsgHallDeal.instance.StopReconnect();
                }
                break;
            }
        }
    }
    //处理Room的Socket状态
    private void SolveSocketEventRoom(DataGameCache.SocketEventData socketEventData)
    {
        // A room event older than m_fMaxDelayTimeGame (300 s) is logged and the method returns, so
        // a stale room event is never acted on.
        if (CheckTimeOver(socketEventData.dtInTime, m_fMaxDelayTimeGame))
        {
            Debug.Log("房间socket event消息超时");
            socketEventData.nResultCode = GlobalDef.GAME_SOCKET_EVENT_CONNECT;
            return;
        }
        // As for the hall, only status events are handled; a connect failure clears all queued
        // messages before the tip.
        switch (socketEventData.nEventCode)
        {
            case GlobalDef.SOCKET_STATUS_MESSAGE:
                {
                    if (socketEventData.nResultCode == GlobalDef.GAME_SOCKET_EVENT_CONNECT)
                    {
                        //连接失败，请重新进入房间
                        DataGameCache.ClearData();
                        // In the fish scene the tip's confirm callback calls UICtr.ExitGame, so
                        // the player leaves the game only after closing the message. In the plaza
                        // a plain tip is shown.
                        if (GameScene.CheckScene(GameScene.SceneFish))
                        {
                            UIPublicPanelTip.instance.Show("连接服务器失败，请重新进入房间！",()=>{
                                UICtr.instance.ExitGame();
                            });
                        }
                        else if (GameScene.CheckScene(GameScene.ScenePlaza))
                        {
                            UIPlaza.instance.ShowTip("房间进入失败，请检查网络或者稍后再试！");
                        }
                    }
                    else if (socketEventData.nResultCode == GlobalDef.GAME_SOCKET_EVENT_SHUT)
                    {
                        //连接中断
                        Debug.Log("房间socket连接中断");
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Returns true when the item's age in seconds, from TimeUtil.GetDiffToSecond, is strictly
    /// greater than the limit. With the 300 s room limit, an age of exactly 300 passes and 300.5 is
    /// over.
    /// </summary>
    private bool CheckTimeOver(DateTime dtInTime, float fMaxDelayTime)
    {
        float fArrivalTime = TimeUtil.GetDiffToSecond(dtInTime);

        if (fArrivalTime > fMaxDelayTime)
        {
            return true;
        }
        return false;
    }

    //读取数据
    private void ReadData()
    {
        // Takes the next data message into m_DataGame. Its age is computed once here and later
        // handed to room game handlers as msgDelayTime.
        DataGameCache.ReadData(ref m_DataGame);
        m_fMsgDelayTime = TimeUtil.GetDiffToSecond(m_DataGame.dtInTime);

        // The age limit depends on the current scene, not on the message source. In the fish scene
        // both hall and room messages get 300 s; everywhere else both get 600 s.
        if (GameScene.s_iCurSceneID == GameScene.SceneFish)
        {
            m_fFinalDelayTime = m_fMaxDelayTimeGame;
        }
        else
        {
            m_fFinalDelayTime = m_fMaxDelayTimeHall;
        }

        // One stale message discards the whole cache, both hall and room queues, and hands off to
        // MsgHallDeal.DelayDeal. The stale message itself is not dispatched.
        if (m_fMsgDelayTime > m_fFinalDelayTime)
        {
            DataGameCache.ClearData();
            Debug.Log(TAG + "消息延时超限:" + m_fMsgDelayTime);
            DelayDeal();
            return;
        }

        // Routes by which socket queued the message. Hall handlers do not receive the delay; room
        // handlers do.
        switch (m_DataGame.uType)
        {
            case DataGameCache.EnDataType.Hall:
                {
                    OnSocketMainHall(m_DataGame.cmd, m_DataGame.bData, m_DataGame.uSize);
                    break;
                }

            case DataGameCache.EnDataType.Room:
                {
                    OnSocketMainRoom(m_DataGame.cmd, m_DataGame.bData, m_DataGame.uSize, m_fMsgDelayTime);
                    break;
                }
        }
    }

    //连接Server服务器异常
    private void SocketFailedDeal()
    {
        // Empties the cache before passing the failure to MsgHallDeal, so nothing queued earlier
        // is processed afterwards.
        DataGameCache.ClearData();
        m_MsgHallDeal.SocketFailedDeal();
    }
    //socket传输中断
    private void SocketInterruptDeal()
    {
        // Same order as SocketFailedDeal: drop queued data first, then let MsgHallDeal handle the
        // interruption.
        DataGameCache.ClearData();
        m_MsgHallDeal.SocketInterruptDeal();
    }

    //大厅数据缓冲区溢出
    private void HallOutOfSizeCallBack()
    {
        // Invoked by DataGameCache when the hall buffer is full. In the fish scene it closes the
        // room socket and raises m_bWaitCloseGame. In the plaza it closes the user login socket
        // and raises m_bWaitCloseHall. The cleanup itself runs in CheckData on a later Update.
        if (GameScene.CheckScene2(GameScene.SceneFish))
        {
            // Guard so repeated overflow reports before the next Update close the room socket only
            // once.
            if (!m_bWaitCloseGame)
            {
                Debug.Log(TAG + "大厅消息数量超限，关闭socket");
                GlobalUnits.Instance().CloseRoomLoginSocket();
                m_bWaitCloseGame = true;
            }
        }
        else if (GameScene.CheckScene2(GameScene.ScenePlaza))
        {
            Debug.Log("HallOutOfSizeCallBack 关闭大厅socket");
            GlobalUnits.Instance().CloseUserLoginSocket();
            m_bWaitCloseHall = true;
        }
    }
    //房间数据缓冲区溢出
    private void RoomOutOfSizeCallBack()
    {
        // Room buffer overflow only matters in the fish scene. There it uses the same once-only
        // close and deferred cleanup as the hall case; elsewhere it does nothing.
        if (GameScene.CheckScene2(GameScene.SceneFish))
        {
            if (!m_bWaitCloseGame)
            {
                Debug.Log(TAG + "房间消息数量超限，关闭socket");
                GlobalUnits.Instance().CloseRoomLoginSocket();
                m_bWaitCloseGame = true;
            }
        }
    }

    /// <summary>
    /// Forwards the stale-message case to MsgHallDeal; ReadData calls this after clearing the
    /// cache.
    /// </summary>
    private void DelayDeal()
    {
        m_MsgHallDeal.DelayDeal();
    }

    //----------------------------------------------------------------------
    //房间逻辑
    private void OnRoomLogonSuccess()
    {
    }

    /// <summary>
    /// Shows the server's reason for a failed room login. In the plaza an empty reason falls back
    /// to a default tip. In the fish scene both paths show a tip whose confirm callback exits the
    /// game.
    /// </summary>
    private void OnRoomLogonFail(int errcode, string msg)
    {
        Debug.Log(TAG + "OnRoomLogonFail:房间登录失败 ErrorID : " + errcode + "  msg: " + msg);

        // msg comes from ByteToString(...).Trim() in OnSocketMainLogonRoom, so an all-blank
        // description arrives here as an empty string.
        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            if (!msg.Equals(string.Empty))
            {
                UIPlaza.instance.ShowTip(msg);
            }
            else
            {
                UIPlaza.instance.ShowTip("房间登录失败！");
            }
        }
        else if (GameScene.CheckScene(GameScene.SceneFish))
        {
                Debug.Log("重连结果失败："+ MsgGameDeal.instance.ReConnectState);
                // While MsgGameDeal is in its reconnect state, a fixed message replaces the
                // server's text, because the player was already in the room.
                if (MsgGameDeal.instance.ReConnectState)
                {
                    UIPublicPanelTip.instance.Show("连接服务器失败，请重新进入房间！", () => {

                    UICtr.instance.ExitGame();
                });
                }
                else
                {
                    UIPublicPanelTip.instance.Show(msg,()=> {

                        UICtr.instance.ExitGame();
                    });

                }
        }
    }

    /// <summary>
    /// Final step of the room login sequence. It marks login done, re-enables sending on the game
    /// channel and clears the reconnect state. From the plaza it then loads the game; inside the
    /// fish scene it initialises the client kernel in place.
    /// </summary>
    private void OnRoomLogonFinish()
    {
        RoomView.m_bLoginFinsh = true;
        MsgGameDeal.instance.CanSend = true;
        MsgGameDeal.instance.ReConnectState = false;

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPublicRollMessage.instance.ClearMsg();
            UIPlaza.instance.LoadGame();

        }
        else if (GameScene.CheckScene(GameScene.SceneFish))
        {
            GameLogic.instance.InitClientKernel();
        }
    }

    /// <summary>
    /// First-level room dispatch on wMainCmdID. The three frame and game ids share one handler,
    /// which also receives the message's age. Mobile-game, activity, WX and unknown ids are
    /// consumed with no action, and the boolean results of the sub-handlers are discarded.
    /// </summary>
    private void OnSocketMainRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize,float msgDelayTime)
    {
        switch (Command.wMainCmdID)
        {
            case GlobalDef.MDM_GR_LOGON:            //房间登录
                {
                    OnSocketMainLogonRoom(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GR_USER:             //用户信息
                {
                    OnSocketMainUserRoom(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GR_INFO:             //配置信息
                {
                    OnSocketMainInfoRoom(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GR_STATUS:           //状态信息
                {
                    OnSocketMainStatusRoom(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GR_SYSTEM:           //系统消息
                {
                    OnSocketMainSystemRoom(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GR_SERVER_INFO:      //房间信息
                {
                    OnSocketMainServerInfoRoom(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GF_GAME:             //游戏消息
            case GlobalDef.MDM_GF_FRAME:            //桌子框架消息
            case GlobalDef.MDM_GF_GAME_READY:
                {
                    OnSocketMainGameFrameRoom(Command, pData, wDataSize, msgDelayTime);
                    break;
                }
            case GlobalDef.MDM_GR_MOB_GAME:         //手机服游戏消息
                {

                    break;
                }
            case GlobalDef.MDM_C_ACTIVITIES:        //活动相关
                {
                   
                    break;
                }
            case GlobalDef.MDM_GR_WX:               //微信处理
                {
                   
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    //房间登录命令
    private bool OnSocketMainLogonRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Any exception while unmarshalling a login reply is logged and swallowed, and the method
        // still returns true.
        try
        {
            // The blocking keep-out panel is hidden for every login sub-command, including unknown
            // ones.
            UIPublicPanelKeepOut.instance.Hide(true);

            switch (Command.wSubCmdID)
            {
                case GlobalDef.SUB_GR_LOGON_SUCCESS:        //登录成功
                    {
                        // The login-success struct is kept in FishGameCfg.RoomLogonSuccess for
                        // later use. OnRoomLogonSuccess itself has an empty body.
                        CMD_Game.CMD_GR_LogonSuccess pLogonSuccess = (CMD_Game.CMD_GR_LogonSuccess)DataConvert.BytesToStruct(pData, typeof(CMD_Game.CMD_GR_LogonSuccess), true);
                        FishGameCfg.RoomLogonSuccess = pLogonSuccess;

                        OnRoomLogonSuccess();
                        return true;
                    }
                case GlobalDef.SUB_GR_LOGON_ERROR:          //登录失败
                    {
                        // The error payload may be shorter or longer than the struct. It is copied
                        // into a zero-filled buffer of exact struct size, keeping min(wDataSize,
                        // struct size) bytes. If the struct is 132 bytes and 40 arrive, bytes 40
                        // to 131 stay zero; a longer payload is cut and logged.
                        int nStructSize = DataConvert.GetStructSize(typeof(CMD_Game.CMD_GR_LogonError));
                        if (wDataSize > nStructSize)
                        {
                            Debug.Log(TAG + "SUB_GR_LOGON_ERROR >>> : 消息长度异常......");
                        }
                        byte[] tmpData = new byte[nStructSize];
                        Array.Copy(pData, tmpData, Math.Min((int)wDataSize, nStructSize));
                        CMD_Game.CMD_GR_LogonError pLogonError = (CMD_Game.CMD_GR_LogonError)DataConvert.BytesToStruct(tmpData, typeof(CMD_Game.CMD_GR_LogonError), true);
                        // The description bytes are decoded, then Trim removes surrounding
                        // whitespace so OnRoomLogonFail can detect a blank reason.
                        string szDescribe = DataConvert.ByteToString(pLogonError.szErrorDescribe, true).ToString().Trim();

                        OnRoomLogonFail(pLogonError.lErrorCode, szDescribe);
                        return true;
                    }
                case GlobalDef.SUB_GR_LOGON_FINISH:         //登录完成
                    {
                        OnRoomLogonFinish();
                        return true;
                    }
            }
        }
        catch(Exception e)
        {
            Debug.Log(TAG + "OnSocketMainLogon >>> : " + e.Message);
        }

        return true;
    }

    //房间用户命令
    private bool OnSocketMainUserRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Only user enter, user status, score and online-reward results do work here. The other
        // listed sub ids, and unknown ones, return true with no effect.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GR_USER_ENTER:       //用户进入
                {
                    return OnSocketSubUserComeRoom(Command, pData, wDataSize);
                }
            case GlobalDef.SUB_GR_USER_STATUS:      //用户状态
                {
                    return OnSocketSubStatusRoom(Command, pData, wDataSize);
                }
            case GlobalDef.SUB_GR_USER_SEND_YULEI:  //赠送鱼雷
                {
                    return true;
                }
            case GlobalDef.SUB_GR_USER_SCORE:       //用户积分
                {
                    // The score handler's false results, such as an unknown user, are not passed
                    // on; this case always reports true.
                    OnSocketSubScoreRoom(Command, pData, wDataSize);
                    return true;
                }
            case GlobalDef.SUB_GF_UNLOCK_CHANGE:    //解锁炮台状态改变
                {
                    return true;
                }
            case GlobalDef.SUB_GF_CANNON_SWITCH:    //改变炮台
                {
                    return true;
                }
            case GlobalDef.MDM_C_BENEFIT_INFO:      //领取救济金 从服务器获取信息
                {
                    return true;
                }
            case GlobalDef.MDM_C_CHAT_INFO:         //聊天内容
                {
                    return true;
                }
            case GlobalDef.SUB_GF_UPGRADE_FOR_COST: //兑换炮台
                {
                    return true;
                }
            case GlobalDef.SUB_GR_ONLINE_REWARD_RESULT:
                {
                    // The whole payload is unmarshalled as the online-reward result and handed
                    // straight to GameLogic.
                    GameLogic.instance.Sub_GetOnlineReward((CMD_Game.CMD_GR_GetOneLineReward)DataConvert.BytesToStruct(pData, typeof(CMD_Game.CMD_GR_GetOneLineReward), true));
                    return true;
                }
            default:
                {
                    return true;
                }
        }
    }

    //房间配置信息
    private bool OnSocketMainInfoRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {

        // Exceptions from the reward-config parsing are logged and swallowed; the method returns
        // true either way.
        try {
            switch (Command.wSubCmdID)
            {
                case GlobalDef.SUB_GR_SERVER_INFO:      //房间配置
                    {
                        return true;
                    }
                case GlobalDef.SUB_GR_COLUMN_INFO:      //列表配置
                    {
                        return true;
                    }
                case GlobalDef.SUB_GR_CONFIG_FINISH:    //配置完成
                    {
                        return true;
                    }
                case GlobalDef.SUB_GR_SPECIAL_ACCOUNT:  //特殊用户
                    {

                        return true;
                    }
                case GlobalDef.SUB_GR_ONLINE_REWARD_CONFIG:
                    {
                        // The list is cleared before parsing, so each config message replaces the
                        // previous one. A malformed message leaves the list empty.
                        FishGameCfg.OnlineRewardConfigList.Clear();

                        int nStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagOnlineRewardInfo));
                        // The payload must be a whole number of tagOnlineRewardInfo records. With
                        // 12-byte records, 36 bytes give 3 entries; 40 bytes are only logged and
                        // nothing is added.
                        if(wDataSize % nStructSize == 0)
                        {
                            int n = wDataSize / nStructSize;
                            for (int i = 0; i < n; i++)
                            {
                                byte[] tmpData = new byte[nStructSize];
                                // Record i is the slice starting at byte i * nStructSize, copied
                                // into a fresh buffer before unmarshalling.
                                Array.Copy(pData, i * nStructSize, tmpData, 0, nStructSize);
                                GlobalDef.tagOnlineRewardInfo pTmp = (GlobalDef.tagOnlineRewardInfo)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.tagOnlineRewardInfo), true);

                                FishGameCfg.OnlineRewardConfigList.Add(pTmp);
                            }
                        }
                        else
                        {
                            Debug.Log(TAG + "在线奖励配置数据错误：收到数据长度：" + wDataSize);
                        }
                        return true;
                    }
            }
        }
        catch(Exception e)
        {
            Debug.Log(TAG + "OnSocketMainInfo >>> : " + e.Message);
        }
        return true;
    }

    //房间状态信息
    private bool OnSocketMainStatusRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Table detail and table status messages are accepted and not processed.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GR_TABLE_INFO:       //桌子详情
                {
                    return true;
                }
            case GlobalDef.SUB_GR_TABLE_STATUS:     //桌子状态
                {
                    return true;
                }
            default:
                {
                    return true;
                }
        }
    }

    //房间系统命令
    private bool OnSocketMainSystemRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Handles room system messages. Close-game and close-room flags shut sockets and disable
        // sending before telling the player.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GR_MESSAGE:              //系统消息
                {
                    // The message struct is built from the whole payload. wMessageLength gives how
                    // many content bytes are meaningful.
                    CMD_Game.CMD_GR_Message pSystemMessage = (CMD_Game.CMD_GR_Message)DataConvert.BytesToStruct(pData, typeof(CMD_Game.CMD_GR_Message), false);
                    // Usable length is min(wMessageLength, content array length), or 0 when there
                    // is no array. With a length of 50 and a 1024-byte array, 50 bytes are taken.
                    int tmpLen = pSystemMessage.szContent == null ? 0 : Math.Min((int)pSystemMessage.wMessageLength, pSystemMessage.szContent.Length);
                    byte[] szData = new byte[tmpLen];
                    Array.Copy(pSystemMessage.szContent, 0, szData, 0, tmpLen);

                    // The close-game bit is tested first, so a message with both close bits set
                    // takes only this branch.
                    if ((pSystemMessage.wMessageType & GlobalDef.SMT_CLOSE_GAME) > 0)       //强制退出
                    {
                        // Both sockets are closed and both senders disabled before the tip, so
                        // nothing more is sent while it is on screen. Confirming starts the
                        // LoadScene coroutine toward the pre-logo scene.
                        GlobalUnits.Instance().CloseRoomLoginSocket();
                        GlobalUnits.Instance().CloseUserLoginSocket();

                        MsgHallDeal.instance.CanSend = false;
                        MsgGameDeal.instance.CanSend = false;

                        if (GameScene.CheckScene(GameScene.ScenePlaza) || GameScene.CheckScene(GameScene.SceneFish))
                        {
                            UIPublicPanelTip.instance.Show(DataConvert.ByteToString(szData, true),()=>StartCoroutine(LoadScene(GameScene.ScenePreLogo)));
                        }
                    }
                    else if ((pSystemMessage.wMessageType & GlobalDef.SMT_CLOSE_ROOM) > 0)  //关闭房间
                    {
                        // Close-room shuts only the room socket and game sender. The hall
                        // connection stays up and the player is returned to the plaza on confirm.
                        GlobalUnits.Instance().CloseRoomLoginSocket();
                        MsgGameDeal.instance.CanSend = false;

                        if (GameScene.CheckScene(GameScene.ScenePlaza) || GameScene.CheckScene(GameScene.SceneFish))
                        {
                            UIPublicPanelTip.instance.Show(DataConvert.ByteToString(szData, true),()=> StartCoroutine(LoadScene(GameScene.ScenePlaza)));
                        }
                    }

                    return true;
                }
            default:
                {
                    return true;
                }
        }
    }

    /// <summary>
    /// Loads the target scene asynchronously at the end of the current frame, and does nothing if
    /// that scene is already active.
    /// </summary>
    private IEnumerator LoadScene(int nSceneID)
    {
        if (!GameScene.CheckScene(nSceneID))
        {
            yield return new WaitForEndOfFrame();
            SceneManager.LoadSceneAsync(nSceneID);
        }
    }

    //房间房间信息
    private bool OnSocketMainServerInfoRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Room server-info messages are accepted with no action.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GR_SERVER_INFO:      //房间配置
                {
                    return true;
                }
            default:
                {
                    return true;
                }
        }
    }

    //桌子框架信息
    private bool OnSocketMainGameFrameRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize, float msgDelayTime)
    {
        // Frame and game messages are only used inside the fish scene; elsewhere they are consumed
        // and reported as handled.
        if (!GameScene.CheckScene(GameScene.SceneFish))
        {
            return true;
        }

        // Branches again on the main id. MDM_GF_GAME_READY matches neither case and falls through
        // to the final return true.
        switch (Command.wMainCmdID)
        {
            case GlobalDef.MDM_GF_FRAME:            //框架消息
                {
                    switch (Command.wSubCmdID)
                    {
                        case GlobalDef.SUB_GF_OPTION:       //游戏配置
                            {
                                // The option payload must match the struct size exactly. Otherwise
                                // the game status is not updated and false is returned.
                                if (wDataSize != DataConvert.GetStructSize(typeof(GlobalFrame.CMD_GF_Option)))
                                {
                                    return false;
                                }
                                GlobalFrame.CMD_GF_Option pOption = (GlobalFrame.CMD_GF_Option)DataConvert.BytesToStruct(pData, typeof(GlobalFrame.CMD_GF_Option), true);
                                // Stored for the SUB_GF_SCENE message, which uses it to interpret
                                // the scene data.
                                m_bGameStatus = pOption.bGameStatus;
                                return true;
                            }
                        case GlobalDef.SUB_GF_USER_CHAT:    //聊天消息
                            {
                                // Chat payloads have a variable length. The fixed part is the
                                // struct size minus the message buffer, and the total must equal
                                // that plus wChatLength. Example: a 520-byte struct with a
                                // 512-byte buffer leaves 8 bytes of header; wChatLength 20
                                // requires exactly 28 bytes.
                                GlobalDef.CMD_GF_UserChat pUserChat = (GlobalDef.CMD_GF_UserChat)DataConvert.BytesToStruct(pData, typeof(GlobalDef.CMD_GF_UserChat), true);
                                int nStructSize = DataConvert.GetStructSize(typeof(GlobalDef.CMD_GF_UserChat));
                                if (wDataSize < nStructSize - pUserChat.szChatMessage.Length)
                                {
                                    return false;
                                }
                                if (wDataSize != nStructSize - pUserChat.szChatMessage.Length + pUserChat.wChatLength)
                                {
                                    return false;
                                }
                                return true;
                            }
                        case GlobalDef.SUB_GF_MESSAGE:      //系统消息
                            {
                                // Non-popup messages with type 32 are dropped. Other non-popup
                                // messages are added to the rolling banner. Popup-flagged messages
                                // are not shown here.
                                CMD_Game.CMD_GR_Message pMessage = (CMD_Game.CMD_GR_Message)DataConvert.BytesToStruct(pData, typeof(CMD_Game.CMD_GR_Message), false);
                                if ((pMessage.wMessageType & GlobalDef.SMT_POP) == 0)
                                {
                                    if (pMessage.wMessageType == 32)
                                    {
                                        return true;
                                    }
                                    if (GameScene.CheckScene(GameScene.SceneFish))
                                    {
                                        UIPublicRollMessage.instance.AddMsg(DataConvert.ByteToString(pMessage.szContent, true));
                                    }
                                }
                                return true;
                            }
                        case GlobalDef.SUB_GF_SCENE:        //游戏场景
                            {
                                // Scene data is interpreted with the status saved from the last
                                // option message.
                                return m_MsgGameDeal.OnGameSceneMessage(m_bGameStatus, false, pData, wDataSize);
                            }
                        default:
                            {
                                return true;
                            }
                    }
                }
            case GlobalDef.MDM_GF_GAME:             //游戏消息
                {
                    // Game sub-messages go to MsgGameDeal together with their age, so the handler
                    // can account for how long they sat in the cache.
                    return m_MsgGameDeal.OnGameMessage(Command.wSubCmdID, pData, wDataSize, msgDelayTime);
                }
        }
        return true;
    }

    //房间玩家进入
    private bool OnSocketSubUserComeRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        
        // The payload is a fixed TagUserInfoHead followed by tagged variable fields. The header is
        // copied out first; the remainder is parsed after the user record is built.
        int nStructSize = DataConvert.GetStructSize(typeof(GlobalDef.TagUserInfoHead));
        byte[] tmpData = new byte[nStructSize];
        Array.Copy(pData, 0, tmpData, 0, nStructSize);
        GlobalDef.TagUserInfoHead pUserInfoHead = (GlobalDef.TagUserInfoHead)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.TagUserInfoHead), true);

        // Gender is forced into 1..2: 0 becomes 1, and 7 becomes 2.
        if (pUserInfoHead.cbGender > 2)
        {
            pUserInfoHead.cbGender = 2;
        }

        if (pUserInfoHead.cbGender < 1)
        {
            pUserInfoHead.cbGender = 1;
        }

        // Face ids above 5 are wrapped with modulo 5. For example 7 becomes 2 and 10 becomes 0,
        // while 5 stays 5, so stored ids end up in 0..5.
        if (pUserInfoHead.wFaceID > 5)
        {
            pUserInfoHead.wFaceID = (ushort)(pUserInfoHead.wFaceID % 5);
        }

        if (pUserInfoHead.wFaceID < 0)
        {
            pUserInfoHead.wFaceID = 0;
        }

        // Builds the room's user record field by field from the header. Score, game gold, bank
        // score, win and loss counts and experience come from the nested UserScoreInfo, and
        // diamonds from its nDiamond.
        GlobalDef.TagUserData pUserData;
        pUserData = new GlobalDef.TagUserData();
        pUserData.dwUserID = pUserInfoHead.dwUserID;
        pUserData.wTableID = pUserInfoHead.wTableID;
        pUserData.wChairID = pUserInfoHead.wChairID;
        pUserData.cbUserStatus = pUserInfoHead.cbUserStatus;
        pUserData.dwUserRight = pUserInfoHead.dwUserRight;
        pUserData.wFaceID = pUserInfoHead.wFaceID;
        pUserData.dwCustomFaceVer = pUserInfoHead.dwCustomFaceVer;
        pUserData.cbGender = pUserInfoHead.cbGender;
        pUserData.cbMemberOrder = pUserInfoHead.cbMemberOrder;
        pUserData.cbMasterOrder = pUserInfoHead.cbMasterOrder;
        pUserData.dwGameID = (uint)pUserInfoHead.dwGameID;
        pUserData.dwGroupID = pUserInfoHead.dwGroupID;
        pUserData.lScore = pUserInfoHead.UserScoreInfo.lScore;
        pUserData.lGameGold = pUserInfoHead.UserScoreInfo.lGameGold;
        pUserData.lInsureScore = pUserInfoHead.UserScoreInfo.lInsureScore;
        pUserData.lWinCount = pUserInfoHead.UserScoreInfo.lWinCount;
        pUserData.lLostCount = pUserInfoHead.UserScoreInfo.lLostCount;
        pUserData.lDrawCount = pUserInfoHead.UserScoreInfo.lDrawCount;
        pUserData.lFleeCount = pUserInfoHead.UserScoreInfo.lFleeCount;
        pUserData.lExperience = pUserInfoHead.UserScoreInfo.lExperience;

        pUserData.nMissionID = pUserInfoHead.nMissionID;
        pUserData.lGameLevel = pUserInfoHead.lGameLevel;
        pUserData.lGunLockLevel = pUserInfoHead.lGunLockLevel;
        pUserData.nVipMonth = pUserInfoHead.lVipMonth;
        pUserData.nVipOrder = pUserInfoHead.lVipOrder;
        pUserData.dVipEndTime = pUserInfoHead.dVipEndTime;
        pUserData.lLevelUpValue = pUserInfoHead.lLevelUpValue;
        pUserData.lGetReliefGoldTimes = pUserInfoHead.lGetReliefGoldTimes;
        pUserData.lMaxGetReliefGoldTimes = pUserInfoHead.lMaxGetReliefGoldTimes;
        pUserData.nVip2 = pUserInfoHead.nVip2;
        pUserData.nVip2Experience = pUserInfoHead.nVip2Experience;

        pUserData.lDiamond = pUserInfoHead.UserScoreInfo.nDiamond;

        // The tagged fields occupy wDataSize - nStructSize bytes after the header. For a 300-byte
        // payload with a 260-byte header that is 40 bytes.
        byte[] pdwUserData = new byte[wDataSize - nStructSize];
        Array.Copy(pData, nStructSize, pdwUserData, 0, (wDataSize - nStructSize));
        CRecvPacketHelper pDataHelper = new CRecvPacketHelper(pdwUserData, wDataSize - (ushort)nStructSize);
        GlobalField.tagDataDescribe DataDescribe;
        DataDescribe = new GlobalField.tagDataDescribe();


        // Reads descriptors until the helper reports DTP_NULL. Nickname, signature and group name
        // are stored as raw byte arrays; other descriptor types are skipped.
        while (true)
        {
            byte[] pType = pDataHelper.GetData(ref DataDescribe);
            if (DataDescribe.wDataDescribe == GlobalField.DTP_NULL)
            {
                break;
            }


            switch (DataDescribe.wDataDescribe)
            {
                case GlobalField.DTP_USER_NICKNAME:
                    {
                         pUserData.szNickName = pType;
                        break;
                    }
                case GlobalField.DTP_UNDER_WRITE:
                    {
                        pUserData.szUnderWrite = pType;
                        break;
                    }
                case GlobalField.DTP_USER_GROUP_NAME:
                    {
                         pUserData.szGroupName = pType;
                        break;
                    }
            }
        }


        // The user is stored or refreshed in the room's manager first, then looked up again so the
        // stored item can be used.
        RoomView.m_UserManager.UpdateUserItem(pUserData);
        IUserItem pUserItem = RoomView.m_UserManager.SearchUserByUserID(pUserData.dwUserID);


        // The first entering user whose id matches the logged-in account becomes
        // RoomView.m_pMeUserItem. Status and score handlers need that item before they can do any
        // work.
        if (RoomView.m_pMeUserItem == null && pUserData.dwUserID == GlobalUnits.s_gUserData.dwUserID)
        {
            RoomView.m_pMeUserItem = pUserItem;
            return true;

        }
        return true;
    }

    //房间玩家状态信息
    private bool OnSocketSubStatusRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Rejects short payloads and status updates that arrive before the local player's item
        // exists. An update for a user this room does not know is logged and treated as handled.
        if (wDataSize < DataConvert.GetStructSize(typeof(CMD_Game.CMD_GR_UserStatus)))
        {
            Debug.Log(TAG + "OnSocketSubStatus >>> : 消息长度异常.......");
            return false;
        }

        if (RoomView.m_pMeUserItem == null)
        {
            Debug.Log(TAG + "OnSocketSubStatus >>> : 玩家自己为空.......");
            return false;
        }

        CMD_Game.CMD_GR_UserStatus userstatus = (CMD_Game.CMD_GR_UserStatus)DataConvert.BytesToStruct(pData, typeof(CMD_Game.CMD_GR_UserStatus), true);
        UserItem pUserItem = RoomView.m_UserManager.SearchUserByUserID(userstatus.dwUserID);
        if (pUserItem == null)
        {
            Debug.Log(TAG + "OnSocketSubStatus >>> : 玩家不在当前房间.......");
            return true;
        }

        GlobalDef.TagUserData pUserData = pUserItem.GetUserData();
        GlobalDef.TagUserData pMeUserData = RoomView.m_pMeUserItem.GetUserData();

        // Despite their names, wOldTableID, wOldChairID and cbOldStatus hold the values just
        // received, while wMeTableID, wMeChairID and cbMeStatus hold this user's stored values
        // from before the update. The seat logic below depends on that reading.
        ushort wOldTableID = userstatus.wTableID;
        ushort wMeTableID = pUserData.wTableID;
        ushort wOldChairID = userstatus.wChairID;
        ushort wMeChairID = pUserData.wChairID;
        byte cbOldStatus = userstatus.cbUserStatus;
        byte cbMeStatus = pUserData.cbUserStatus;

        // The new seat and status are written into the user's record and saved back to the manager
        // before any seat bookkeeping.
        pUserData.wChairID = userstatus.wChairID;
        pUserData.wTableID = userstatus.wTableID;
        pUserData.cbUserStatus = userstatus.cbUserStatus;
        RoomView.m_UserManager.UpdateUserItem(pUserData);

        // When the update is for the local player, the same fields are mirrored into pMeUserData
        // and the me item, so later comparisons use the player's new table.
        if (pUserData.dwUserID == RoomView.m_pMeUserItem.GetUserData().dwUserID)
        {
            pMeUserData.wChairID = userstatus.wChairID;
            pMeUserData.wTableID = userstatus.wTableID;
            pMeUserData.cbUserStatus = userstatus.cbUserStatus;
            RoomView.m_pMeUserItem.SetUserData(pUserData);
        }

        // US_NULL means the user has left the room. If the local player sits at the user's
        // previous table, that user's previous chair is cleared in m_pTableUser, provided it is in
        // range. The user item is then moved in the manager and processing stops.
        if (cbOldStatus == GlobalDef.US_NULL)
        {
            if (pMeUserData.wTableID != GlobalDef.INVALID_TABLE)
            {
                if (pMeUserData.wTableID == wMeTableID && wMeChairID < RoomView.m_pTableUser.Length)
                {
                    RoomView.m_pTableUser[wMeChairID] = null;
                }
            }

            //移动用户
            RoomView.m_UserManager.MoveUserItem(pUserItem);

            return true;
        }


        // For every other status the manager receives the new table, chair, status and extended
        // status.
        GlobalDef.tagUserStatus pUserStatus;
        pUserStatus = new GlobalDef.tagUserStatus();
        pUserStatus.wTableID = wOldTableID;
        pUserStatus.wChairID = wOldChairID;
        pUserStatus.cbUserStatus = cbOldStatus;
        pUserStatus.cbUserStatusEx = userstatus.cbUserStatusEx;
        RoomView.m_UserManager.UpdateUserStatus(pUserItem, pUserStatus);


        // Another user moved onto a seat at the local player's table. The seat array is filled and
        // MsgGameDeal is told about the sit-down. The early return skips the notification block
        // below.
        if (wOldTableID != GlobalDef.INVALID_TABLE)
        {
            if (wOldTableID != wMeTableID || wOldChairID != wMeChairID)
            {
                if (RoomView.m_pMeUserItem.GetUserID() != pUserItem.GetUserID())
                {
                    if (pMeUserData.wTableID == wOldTableID && wOldChairID < RoomView.m_pTableUser.Length)
                    {
                        RoomView.m_pTableUser[wOldChairID] = pUserItem;
                        m_MsgGameDeal.OnUserSitTable(wOldChairID);
                        return true;
                    }
                }
            }
        }

        // When the local player changes seat, the four seat slots are rebuilt. They are cleared,
        // then filled from every known user at the player's new table, stopping after four are
        // placed.
        if (pUserItem.GetUserID() == RoomView.m_pMeUserItem.GetUserID())
        {

            if (wOldTableID != GlobalDef.INVALID_TABLE)
            {
                if (wOldTableID != wMeTableID || wOldChairID != wMeChairID)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        RoomView.m_pTableUser[i] = null;
                    }

                    byte n = 0;
                    foreach (UserItem mUserItem in UserManager.m_AllUserItem.Values)
                    {
                        if (pMeUserData.wTableID != GlobalDef.INVALID_TABLE && mUserItem.GetTableID() == pMeUserData.wTableID
                            && mUserItem.GetChairID() >= 0 && mUserItem.GetChairID() < RoomView.m_pTableUser.Length)
                        {
                            RoomView.m_pTableUser[mUserItem.GetChairID()] = mUserItem;
                            m_MsgGameDeal.OnUserSitTable(mUserItem.GetChairID());
                            ++n;
                            if (n == 4)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        //更新到游戏场景
        bool bSendToGame = false;
        // The game layer is notified for the local player, or for another user whose new or
        // previous table is the player's table.
        if (pUserItem.GetUserID() == RoomView.m_pMeUserItem.GetUserID())
        {
            bSendToGame = true;
        }
        else if (pMeUserData.wTableID != GlobalDef.INVALID_TABLE && pMeUserData.wTableID == wOldTableID)
        {
            bSendToGame = true;
        }
        else if (pMeUserData.wTableID != GlobalDef.INVALID_TABLE && pMeUserData.wTableID == wMeTableID)
        {
            bSendToGame = true;
        }

        if (bSendToGame)
        {
            // A user going free is reported as leaving from their previous chair. Any other status
            // is reported with the new chair and new status.
            if (userstatus.cbUserStatus == GlobalDef.US_FREE)
            {
                m_MsgGameDeal.OnUserLeaveTable(wMeChairID);
            }
            else
            {
                m_MsgGameDeal.OnUserStatus(wOldChairID, cbOldStatus);
            }
        }

        return true;
    }

    //房间玩家积分
    private bool OnSocketSubScoreRoom(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Applies a score update to a known room user. It returns false for short payloads, when
        // the local player is not known yet, or when the user is not in the manager.
        if (wDataSize < DataConvert.GetStructSize(typeof(CMD_Game.CMD_GR_UserScore)))
        {
            return false;
        }

        if (RoomView.m_pMeUserItem == null)
        {
            return false;
        }

        CMD_Game.CMD_GR_UserScore userscore = (CMD_Game.CMD_GR_UserScore)DataConvert.BytesToStruct(pData, typeof(CMD_Game.CMD_GR_UserScore), true);
        UserItem pUserItem = RoomView.m_UserManager.SearchUserByUserID(userscore.dwUserID);
        if (null == pUserItem)
        {
            return false;
        }

        // Read before the update, but the table comparison below only needs the local player's
        // table, which a score message does not change.
        GlobalDef.TagUserData pMeUserData = RoomView.m_pMeUserItem.GetUserData();
        GlobalDef.TagUserData pUserData = pUserItem.GetUserData();

        pUserData.lLoveliness = userscore.lLoveliness;
        pUserData.lGameGold = userscore.UserScore.lGameGold;
        pUserData.lInsureScore = userscore.UserScore.lInsureScore;
        pUserData.lGoldEgg = userscore.UserScore.lGoldEgg;
        pUserData.lMatchProve = userscore.UserScore.lMatchProve;

        pUserData.dwLevelScore = userscore.UserScore.dwLevelScore;  //dwLevelScore 切炮
        pUserData.lScore = userscore.UserScore.lScore;
        pUserData.lWinCount = userscore.UserScore.lWinCount;
        pUserData.lLostCount = userscore.UserScore.lLostCount;
        pUserData.lDrawCount = userscore.UserScore.lDrawCount;
        pUserData.lFleeCount = userscore.UserScore.lFleeCount;
        pUserData.lExperience = userscore.UserScore.lExperience;
        pUserData.wSortID = userscore.UserScore.wSortID;
        RoomView.m_UserManager.UpdateUserItem(pUserData);

        // For the local player the global account data is also updated with gold, loveliness, gold
        // eggs and match proof. The signed loveliness is cast to uint on the way.
        if (pUserItem.GetUserID() == RoomView.m_pMeUserItem.GetUserID())
        {
            RoomView.m_pMeUserItem.SetUserData(pUserData);
            GlobalUnits.s_gUserData.lGameGold = userscore.UserScore.lGameGold;
            GlobalUnits.s_gUserData.dwLoveliness = (uint)userscore.lLoveliness;
            GlobalUnits.s_gUserData.lGoldEgg = userscore.UserScore.lGoldEgg;
            GlobalUnits.s_gUserData.lMatchProve = userscore.UserScore.lMatchProve;
        }

        // Only score changes for users at the local player's table reach the game layer,
        // identified by their chair.
        if (pMeUserData.wTableID != GlobalDef.INVALID_TABLE && pMeUserData.wTableID == pUserData.wTableID)
        {
            m_MsgGameDeal.OnUserScore(pUserData.wChairID);
        }
        return true;
    }

    //大厅逻辑-----------------------------------------------------------------------------
    private void OnSocketMainHall(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // First-level hall dispatch on wMainCmdID. Unknown main ids are dropped, and the
        // sub-handlers' return values are discarded.
        switch (Command.wMainCmdID)
        {
            case GlobalDef.MDM_GP_LOGON:            //大厅登录
                {
                    OnSocketMainLogonHall(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_SERVER_LIST:      //房间列表
                {
                    OnSocketMainServerListHall(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_SYSTEM:           //系统信息
                {
                    OnSocketMainSystemHall(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_USER:             //用户信息
                {
                    OnSocketMainUserHall(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_PROTECT_ACCOUNT:  //密保账号
                {
                    OnSocketMainProtectAccountHall(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_BANK:            //银行
                {
                    OnSocketBankHall(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_PROP:            //道具系统（接收）
                {
                    OnSocketProp(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_FRIEND:            //好友系统（接收）
                {
                    OnSocketFriend(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_GP_MAIL:            //邮件系统（接收）
                {
                    OnSocketMail(Command, pData, wDataSize);
                    break;
                }
            case GlobalDef.MDM_C_REDPACKET:
                {
                    OnSocketRedPacket(Command, pData, wDataSize);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    //大厅登录命令
    private bool OnSocketMainLogonHall(GlobalDef.CMD_Command Command, byte[] data, ushort wDataSize)
    {
        // Handles hall login plus a set of config and reward replies that share this main id.
        // Known sub ids return true, and unknown ones return false.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GP_LOGON_SUCCESS:    //登录成功
                {
                    // The success payload is a fixed CMD_GP_PhoneLogonSuccess header followed by
                    // tagged fields. Account fields are copied into pUser, a value taken from the
                    // global user data.
                    int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_PhoneLogonSuccess));
                    byte[] tmpData = new byte[nStructSize];
                    Array.Copy(data, 0, tmpData, 0, nStructSize);
                    CMD_Plaza.CMD_GP_PhoneLogonSuccess pLogonSuccess = (CMD_Plaza.CMD_GP_PhoneLogonSuccess)DataConvert.BytesToStruct(tmpData, typeof(CMD_Plaza.CMD_GP_PhoneLogonSuccess), true);
                    GlobalFrame.TagGlobalUserData pUser = GlobalUnits.s_gUserData;

                    pUser.dwUserID = pLogonSuccess.dwUserID;
                    pUser.dwGameID = pLogonSuccess.dwGameID;
                    pUser.iProtectType = pLogonSuccess.iProtectType;
                    pUser.cbGender = pLogonSuccess.cbGender;
                    pUser.wFaceID = pLogonSuccess.wFaceID;
                    pUser.dwCustomFaceVer = pLogonSuccess.dwCustomFaceVer;
                    pUser.cbMember = pLogonSuccess.cbMember;
                    pUser.cbMasterOrder = pLogonSuccess.cbMasterOrder;
                    pUser.dwExperience = pLogonSuccess.dwExperience;
                    pUser.lGoldEgg = pLogonSuccess.lGoldEgg;
                    pUser.lGameGold = pLogonSuccess.lGameGold;
                    pUser.lInsureGold = pLogonSuccess.lInsureGold;
                    pUser.lMatchProve = pLogonSuccess.lMatchProve;
                    pUser.dwLoveliness = pLogonSuccess.dwLoveliness;
                    pUser.lRedPackage = pLogonSuccess.lRedPackage;
                    pUser.dwShared = pLogonSuccess.dwShared;
                    pUser.nDayFlag = pLogonSuccess.nDayFlag;
                    pUser.lFirstFillGold = pLogonSuccess.lFirstFillGold;
                    // The server sends this flag as a number; any nonzero value means true.
                    pUser.bGetVipMonthRewardFlag = pLogonSuccess.bGetVipMonthRewardFlag > 0;

                    GlobalUnits.Instance().ChannelID = pLogonSuccess.dwChannelId;

                    // The tagged tail holds the account name and nickname, decoded to strings.
                    // Other descriptor types are skipped.
                    int nLoadLength = wDataSize - nStructSize;
                    byte[] pdwUserData = new byte[nLoadLength];
                    Array.Copy(data, nStructSize, pdwUserData, 0, (nLoadLength));
                    CRecvPacketHelper pDataHelper = new CRecvPacketHelper(pdwUserData, (ushort)nLoadLength);
                    GlobalField.tagDataDescribe DataDescribe;
                    DataDescribe = new GlobalField.tagDataDescribe();

                    while (true)
                    {
                        byte[] pType = pDataHelper.GetData(ref DataDescribe);
                        if (DataDescribe.wDataDescribe == GlobalField.DTP_NULL)
                        {
                            break;
                        }

                        switch (DataDescribe.wDataDescribe)
                        {
                            case GlobalField.DTP_USER_ACCOUNTS:
                                {
                                    pUser.szAccounts = DataConvert.ByteToString(pType, true);
                                    break;
                                }
                            case GlobalField.DTP_USER_NICKNAME:
                                {
                                    pUser.szNickName = DataConvert.ByteToString(pType, true);
                                    break;
                                }
                            default: break;
                        }
                    }

                    // pUser is written back to the global before the tracking id calls and
                    // OnHallLogonSuccess, so they see the new game id and account.
                    GlobalUnits.s_gUserData = pUser;

                    // 建立Bugly统一标识
                    BuglyAgent.SetUserId(GlobalUnits.s_gUserData.dwGameID.ToString());

                    // Dc统计用户登录
                    DCAccount.login(pUser.dwGameID.ToString());

                    m_MsgHallDeal.OnHallLogonSuccess(pUser);

                    break;
                }
            case GlobalDef.SUB_GP_LOGON_ERROR:      //登录失败
                {
                    int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_LogonError));
                    byte[] tmpData = new byte[nStructSize];
                    // Same zero-padded, length-capped copy as the room login error, so a short
                    // payload still unmarshals.
                    Array.Copy(data, tmpData, Math.Min((int)wDataSize, nStructSize));
                    CMD_Plaza.CMD_GP_LogonError pLogonError = (CMD_Plaza.CMD_GP_LogonError)DataConvert.BytesToStruct(tmpData, typeof(CMD_Plaza.CMD_GP_LogonError), true);
                    string szDescribe = DataConvert.ByteToString(pLogonError.szErrorDescribe, true);

                    m_MsgHallDeal.OnHallLogonFail(pLogonError.lErrorCode, szDescribe);
                    break;
                }
            case GlobalDef.SUB_GP_LOGON_FINISH:     //登录完成
                {
                    m_MsgHallDeal.OnHallLogonFinish();

                    break;
                }
            case GlobalDef.SUB_GP_UPDATE_NOTIFY:      //更新提示
                {
                    break;
                }
            case GlobalDef.SUB_GP_SIGNIN_RESULT:    //签到配置
                {
                    SolveQianDaoConfigResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_PHONE_GET_QIANDAO:    //签到结果
                {
                    SolveQianDaoResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_VIP_PLUS:             //VIP配置
                {
                    SolveVipPlusConfigResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_START_VIP_PLUS:       //VIP配置开始
                {
                    SolveVipPlusConfigStartResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GUNLOCK_CONFIG:
                {
                    SolveGunlockConfigResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GUNLOCK_RESULT:
                {
                    SolveQucikUnlockResult(Command, data, wDataSize);
                    break;
                }

            case GlobalDef.SUB_GP_GET_FISH_PARAM_RESULT:
                {
                    SolveFishParamResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_SEND_YULEI_RESULT:
                {
                    SolveFishSendYuLeiResult(Command, data, wDataSize);
                    break;
                }

            case GlobalDef.SUB_GP_GET_DIAMOND_GOLD_LIST_RESULT:
                {
                    SolveDiamondGoldExchangeListResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_DIAMOND_GOLD_CS_RESULT:
                {
                    SolveDiamondGoldExchangeCSResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_VIP2_EXPERIENCE_LIST_RESULT:
                {
                    SolveVip2ExperienceListResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_VIP_MONTH_REWARD_CONFIG_RESULT:
                {
                    SolveVipMonthRewardConfigResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_VIP_MONTH_REWARD_RESULT_RESULT:
                {
                    SolveVipMonthRewardResultResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_SHARE_REWARD_CONFIG_RESULT:
                {
                    SolveShareRewardConfigResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_SHARE_REWARD_RESULT_RESULT:
                {
                    SolveShareRewardResultResult(Command, data, wDataSize);
                    break;
                }
            // Unknown hall login sub-commands report false. The dispatcher ignores the result.
            default:
                {
                    return false;
                }
        }

        return true;
    }

    //大厅房间列表命令
    private bool OnSocketMainServerListHall(GlobalDef.CMD_Command Command, byte[] data, ushort wDataSize)
    {
        switch (Command.wSubCmdID)
        {
            // Game types arrive as back-to-back fixed-size records. The count uses integer
            // division, so a trailing partial record is skipped: with 40-byte records, 130 bytes
            // give 3 records and the last 10 bytes are unused.
            case GlobalDef.SUB_GP_LIST_TYPE:                //种类列表
                {
                    int nOffset = 0;
                    int nStructSize = Marshal.SizeOf(typeof(GlobalDef.TagGameType));
                    byte[] tmpData = new byte[nStructSize];

                    for (int i = 0; i < (wDataSize / nStructSize); ++i)
                    {
                        Array.Copy(data, nOffset, tmpData, 0, nStructSize);
                        nOffset += nStructSize;

                        GlobalDef.TagGameType pGameType = (GlobalDef.TagGameType)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.TagGameType), true);
                        GlobalUnits.Instance().GetSeverListManager().InsertTypeItem(pGameType);

                    }
                    break;
                }
            // Same fixed-record walk as the type list, inserting each game kind into the server
            // list manager.
            case GlobalDef.SUB_GP_LIST_KIND:                //种类列表
                {
                    int nOffset = 0;
                    int nStructSize = Marshal.SizeOf(typeof(GlobalDef.TagGameKind));
                    byte[] tmpData = new byte[nStructSize];

                    for (int i = 0; i < (wDataSize / nStructSize); ++i)
                    {
                        Array.Copy(data, nOffset, tmpData, 0, nStructSize);
                        nOffset += nStructSize;

                        GlobalDef.TagGameKind pGameKind = (GlobalDef.TagGameKind)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.TagGameKind), true);
                        GlobalUnits.Instance().GetSeverListManager().InsertKindItem(pGameKind);
                    }
                    break;
                }
            case GlobalDef.SUB_GP_LIST_NODE:                //种类列表
                {


                    break;
                }
            // Every server record is parsed, but only those with wKindID 688 are inserted into the
            // server list.
            case GlobalDef.SUB_GP_LIST_SERVER:              //房间列表
                {
                    int nOffset = 0;
                    int nStructSize = Marshal.SizeOf(typeof(GlobalDef.TagGameServer));
                    byte[] tmpData = new byte[nStructSize];

                    for (int i = 0; i < (wDataSize / nStructSize); ++i)
                    {
                        Array.Copy(data, nOffset, tmpData, 0, nStructSize);
                        nOffset += nStructSize;

                        GlobalDef.TagGameServer pGameServer = (GlobalDef.TagGameServer)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.TagGameServer), true);

                        if (pGameServer.wKindID == 688)
                        {
                            GlobalUnits.Instance().GetSeverListManager().InsertServerItem(pGameServer);
                        }
                    }
                    break;
                }
            case GlobalDef.SUB_GP_LIST_FINISH:              //列表完成
                {

                    break;
                }
            case GlobalDef.SUB_GP_SERVER_FINISH:            //房间完成
                {

                    break;
                }
            case GlobalDef.SUB_GP_LIST_CONFIG:              //房间配置（增加道具开关，公聊开关）
                {

                    break;
                }
            case GlobalDef.SUB_GP_PHONE_ONLINE_COUNT_INFO:  //在线人数
                {
                    // A size mismatch is only logged. The online count is still parsed, and
                    // applied when the kind id is 688.
                    int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_CS_ServerOnLineCount));
                    if (nStructSize != wDataSize)
                    {
                        Debug.Log(TAG + " 更新在线人数 >>> : " + nStructSize + " wDataSize : " + wDataSize);
                    }
                    CMD_Plaza.CMD_CS_ServerOnLineCount serveronline = (CMD_Plaza.CMD_CS_ServerOnLineCount)DataConvert.BytesToStruct(data, typeof(CMD_Plaza.CMD_CS_ServerOnLineCount), true);
                    if (serveronline.wKindID == 688)
                    {
                        GlobalUnits.Instance().GetSeverListManager().UpdateGameServerOnLine(serveronline.wKindID, serveronline.wServerID, serveronline.dwOnLineCount, serveronline.dwJoinMatchCount);
                    }
                    break;
                }
            case GlobalDef.SUB_GP_LIST_UPDATE_KINDVER:  //最新版本 更换最新房间ip
                {
                    // Updates the stored maximum version for one game kind. A size mismatch is
                    // logged but parsing continues.
                    int nStructSize = DataConvert.GetStructSize(typeof(GlobalDef.TagGameKind));
                    if (nStructSize != wDataSize)
                    {
                        Debug.Log(TAG + " SUB_GP_LIST_UPDATE_KINDVER >>> : " + nStructSize + " wDataSize : " + wDataSize);
                    }
                    GlobalDef.TagGameKind pGameKind = (GlobalDef.TagGameKind)DataConvert.BytesToStruct(data, typeof(GlobalDef.TagGameKind), true);

                    GlobalUnits.Instance().GetSeverListManager().UpdateGameKindVer(pGameKind.wKindID, pGameKind.dwMaxVersion);

                    break;
                }

            default:
                {
                    break;
                }
        }

        return true;
    }

    //大厅系统命令
    private bool OnSocketMainSystemHall(GlobalDef.CMD_Command Command, byte[] data, ushort wDataSize)
    {
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GP_VERSION:                  //系统版本
                {

                    break;
                }
            case GlobalDef.SUB_GP_SKIN:                     //皮肤配置
                {
                    break;
                }
            case GlobalDef.SUB_GP_SYSTEM_MESSAGE:           //系统消息
                {
                    // Broadcasts are ignored unless dwGameID is 688 and cbPop is nonzero.
                    // Popup-typed ones are then not shown. The rest are added to the rolling
                    // banner, but only while in the plaza.
                    CMD_Plaza.CMD_CS_AllServerMessage pMessage = (CMD_Plaza.CMD_CS_AllServerMessage)DataConvert.BytesToStruct(data, typeof(CMD_Plaza.CMD_CS_AllServerMessage), false);
                    if (pMessage.dwGameID != 688 || pMessage.cbPop == 0)
                    {
                        return true;
                    }

                    Debug.Log(TAG + "大厅消息播报：" + pMessage.wType);

                    if ((pMessage.wType & GlobalDef.SMT_POP) != 0)
                    {
                    }
                    else if (GameScene.CheckScene(GameScene.ScenePlaza))
                    {
                        UIPublicRollMessage.instance.AddMsg(DataConvert.ByteToString(pMessage.szSystemMessage, true));
                    }

                    break;
                }
            default:
                {
                    break;
                }
        }

        return true;
    }

    //大厅用户命令
    private bool OnSocketMainUserHall(GlobalDef.CMD_Command Command, byte[] data, ushort wDataSize)
    {
        // Most user sub-commands are accepted with no action. Ranking pages, VIP reward results
        // and fish level config are forwarded to their handlers.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GP_USER_UPLOAD_FACE_SUCCESS://上传头像成功
                {


                    break;
                }
            case GlobalDef.SUB_GP_USER_UPLOAD_FACE_FAILURE://上传头像失败
                {


                    break;
                }
            case GlobalDef.SUB_GP_UPDATE_FACEID_SUCCESS://头像id更新成功
                {
                    break;
                }
            case GlobalDef.SUB_GP_UPDATE_FACEID_FAILURE://头像id更新失败
                {
                    break;
                }
            case GlobalDef.SUB_GP_USER_PROP:        //道具购买
                {

                    break;
                }
            case GlobalDef.SUB_GP_USER_INSURE_INFO: //银行资料【银行成功】
                {


                    break;
                }
            case GlobalDef.SUB_GP_USER_GROUP_INFO:  //用户宗派
                {

                    break;
                }
            case GlobalDef.SUB_GP_RELIEF_AWAKE:     //救济提醒
                {

                    break;
                }
            case GlobalDef.SUB_GP_ACT_EVERYDAY_LOGON_REWARD://每日登陆奖励
                {
                    if (DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_EveryDayLogonReward)) != wDataSize)
                    {
                        Debug.Log(TAG + " OnSocketMainUserHall : CMD_GP_EveryDayLogonReward>>> : " + DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_EveryDayLogonReward)) + " wDataSize : " + wDataSize);
                    }

                    CMD_Plaza.CMD_GP_EveryDayLogonReward pDayLogonReward = (CMD_Plaza.CMD_GP_EveryDayLogonReward)DataConvert.BytesToStruct(data, typeof(CMD_Plaza.CMD_GP_EveryDayLogonReward), true);
                    break;
                }
            case GlobalDef.SUB_GP_QRCODE_REWARD:       //领取二维码回复
                {


                    break;
                }
            case GlobalDef.SUB_GP_BIND_INFO:
                {

                    break;
                }
            case GlobalDef.SUB_GP_BIND_TIP:
                {
                    break;
                }
            case GlobalDef.SUB_GP_GET_ALM_MESSAGE:
                {
                    break;
                }
            case GlobalDef.SUB_GP_TOP_GET:
                {
                    SolveTopGetResult(Command, data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_VIP_REWARD_RESULT:
                {
                    SolveGetVipRewardResult(Command,data, wDataSize);
                    break;
                }
            case GlobalDef.SUB_GP_GET_FISH_LEVEL_RESULT:
                {
                    SolveGetFishGameLevelResult(Command, data, wDataSize);
                    break;
                }
        }

        return true;
    }

    //排行榜数据
    private void SolveTopGetResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Ranking lists arrive in pages. A page is appended only when wStartIndex equals the
        // number of entries already stored, so pages must come in order from 0. With 20 stored
        // entries, a page starting at 20 is added and one starting at 40 is ignored.
        CMD_Plaza.CMD_GP_TopInfoList TopInfoList = (CMD_Plaza.CMD_GP_TopInfoList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_TopInfoList), false);

        CMD_Plaza.enTopType enType = (CMD_Plaza.enTopType)TopInfoList.wType;
        List<CMD_Plaza.tagTopInfo> tmpTopInfoList = null;
        bool isKeyExist = false;
        // A list already in TotalRankingList is extended in place. A new list is added to the
        // dictionary only after its first page is appended.
        if (DataStorage.TotalRankingList.ContainsKey(enType))
        {
            isKeyExist = true;
            tmpTopInfoList = DataStorage.TotalRankingList[enType];
        }
        else
        {
            isKeyExist = false;
        }
        if (tmpTopInfoList == null)
        {
            tmpTopInfoList = new List<CMD_Plaza.tagTopInfo>();
        }
        if (tmpTopInfoList.Count == TopInfoList.wStartIndex)
        {
            // At most wCount entries are taken, and never more than the fixed TopInfo array holds.
            for (int i = 0; i < TopInfoList.wCount && i < TopInfoList.TopInfo.Length; i++)
            {
                tmpTopInfoList.Add(TopInfoList.TopInfo[i]);
            }
            if (!isKeyExist)
            {
                DataStorage.TotalRankingList.Add(enType, tmpTopInfoList);
            }


            if (GameScene.CheckScene(GameScene.ScenePlaza))
            {
                UIPanelRankingList.instance.UpdateList(enType, TopInfoList.wStartIndex);
            }
        }
    }

    private void SolveGetVipRewardResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // CheckStructSize is run on the payload size before the reply is unmarshalled.
        DataConvert.CheckStructSize(typeof(CMD_Plaza.CMD_GP_GetVipReward_Result), wDataSize, "CMD_GP_GetVipReward_Result");

        CMD_Plaza.CMD_GP_GetVipReward_Result pVipRewardResult = (CMD_Plaza.CMD_GP_GetVipReward_Result)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_GetVipReward_Result), true);

        List<GlobalDef.tagPropItemInfo> propItemList = new List<GlobalDef.tagPropItemInfo>();

        // Positive gold and diamond rewards are added to the global totals and collected into the
        // list shown in the reward popup.
        if (pVipRewardResult.lRewardGold > 0)
        {
            propItemList.Add(Util.CreateAnPropItemInfo(GlobalDef.PROP_INGOT, (uint)pVipRewardResult.lRewardGold));

            GlobalUnits.s_gUserData.lGameGold += pVipRewardResult.lRewardGold;
        }

        if(pVipRewardResult.lRewardDiamond > 0)
        {
            propItemList.Add(Util.CreateAnPropItemInfo(GlobalDef.PROP_DIAMOND, (uint)pVipRewardResult.lRewardDiamond));

            GlobalUnits.s_gUserData.lDiamond += pVipRewardResult.lRewardDiamond;
        }


        // The VIP level indexes g_dwVipOneTimeReward, and its bits are OR'ed into the
        // one-time-reward mask. Level 0 and levels at or past the table's length add nothing; with
        // a 10-entry table, level 3 adds entry 3.
        int nLen = (int)pVipRewardResult.dwVipLevel;
        if(nLen>0 && nLen < GlobalDef.g_dwVipOneTimeReward.Length)
        {
            DataStorage.FishParamResult.nVipOneTimeRewardType |= GlobalDef.g_dwVipOneTimeReward[nLen];
        }

        // UI refresh and the popup run only in the plaza; elsewhere only the stored values change.
        if(GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPlaza.instance.UpdateGoldAndDiamond();

            UIPanelVip2.instance.UpdateRewardGetState();
            if (propItemList.Count > 0)
            {
                UIPublicPanelGetItem.instance.Set(propItemList).Show();
            }
        }
    }
    //登录服务器返回关卡配置
    private void SolveGetFishGameLevelResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Rebuilds the level table from the first 25 wLevel/iUpExp pairs, keyed by level.
        CMD_Plaza.CMD_GP_FishGameLevelList pResult = (CMD_Plaza.CMD_GP_FishGameLevelList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FishGameLevelList), false);
        DataStorage.Clear_FishGameLevelDty();
        for (int i = 0; i < 25; i++)
        {
            DataStorage.FishGameLevelDty.Add(pResult.wLevel[i], pResult.iUpExp[i]);
        }
    }

    //大厅安全命令
    private bool OnSocketMainProtectAccountHall(GlobalDef.CMD_Command Command, byte[] data, ushort wDataSize)
    {
        // Phone verification and binding replies are accepted with no action.
        switch (Command.wSubCmdID)
        {
            case GlobalDef.SUB_GP_PHONE_VERIFY_PASS:                  //验证通过
                {

                    break;
                }
            case GlobalDef.SUB_GP_PHONE_BIND_SUCCESS:                  //绑定成功
                {
                    break;
                }
            case GlobalDef.SUB_GP_PHONE_BIND_FAILURE:                  //验证失败
                {

                    break;
                }
        }

        return true;
    }

    //大厅银行命令
    private bool OnSocketBankHall(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Bank storage results go to MsgHallDeal.BankStorgeChange. Parsing errors are logged and
        // swallowed.
        try
        {
            switch (Command.wSubCmdID)
            {
                case GlobalDef.SUB_GP_BANK_PHONE_STORAGE_RESUL://存取结果（银行）
                    {
                        CMD_Plaza.CMD_GP_BankStorageGetResul pBankStorageResult = (CMD_Plaza.CMD_GP_BankStorageGetResul)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_BankStorageGetResul), true);
                        m_MsgHallDeal.BankStorgeChange(pBankStorageResult);
                        break;
                    }
                case GlobalDef.SUB_GP_BANK_USERINFO_RESUL://用户资料
                    {

                        break;
                    }
            }
        }
        catch(Exception e)
        {
            Debug.LogError(TAG + "error in OnSocketBankHall:" + e);
        }
        return true;
    }
    //返回的用户可赠送的鱼雷
    private void SolveFishSendYuLeiResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Per-level counts of torpedoes the player can still gift. Entry i is keyed by
        // Util.YuLeiLevelList[i], up to the shorter of the two lists. The dictionary is not
        // cleared first.
        DataConvert.CheckStructSize(typeof(CMD_Plaza.CMD_GP_Fish_Send_Yulei_Result), wDataSize, "获取玩家当日可赠送鱼雷数量异常，CMD_GP_Fish_Send_Yulei_Result");

        CMD_Plaza.CMD_GP_Fish_Send_Yulei_Result pResult = (CMD_Plaza.CMD_GP_Fish_Send_Yulei_Result)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_Fish_Send_Yulei_Result), true);
        string strDescribe = DataConvert.ByteToString(pResult.szDescribe, true);

        for (int i = 0; i < pResult.nCanSendYuLeiCount.Length && i < Util.YuLeiLevelList.Count; i++)
        {
            DataStorage.FishCanSendYuLeiCountDty.Add(Util.YuLeiLevelList[i], pResult.nCanSendYuLeiCount[i]);
        }
    }

    //大厅道具命令
    private bool OnSocketProp(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Prop catalogue sync runs as a sequence. PROP_INFO resets the type and item dictionaries,
        // the type and item messages refill them, and ITEM_FINISH saves the catalogue version
        // locally.
        try
        {
            switch (Command.wSubCmdID)
            {
                case GlobalDef.SUB_GP_PROP_INFO:                  //道具信息
                    {
                        GlobalDef.tagPropInfo pPropInfo = (GlobalDef.tagPropInfo)DataConvert.BytesToStruct(pData, typeof(GlobalDef.tagPropInfo), true);
                        DataStorage.PropInfo = pPropInfo;
                        DataStorage.PropItemDty.Clear();
                        DataStorage.PropTypeDty.Clear();

                        break;
                    }
                case GlobalDef.SUB_GP_PROP_TYPE_ITEM:                  //道具类型
                    {
                        int nStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagPropType));
                        int count = wDataSize / nStructSize;
                        // Records are only parsed when the payload is an exact multiple of
                        // tagPropType; otherwise the message adds nothing.
                        if (wDataSize == count * nStructSize)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                byte[] tmpData = new byte[nStructSize];
                                System.Array.Copy(pData, i * nStructSize, tmpData, 0, nStructSize);
                                GlobalDef.tagPropType pPropType = (GlobalDef.tagPropType)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.tagPropType), true);
                                DataStorage.PropTypeDty.Add((int)pPropType.dwTypeID, pPropType);
                            }
                        }
                        break;
                    }
                case GlobalDef.SUB_GP_PROP_ITEM:                  //道具子项
                    {
                        int nStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagPropItem));
                        int count = wDataSize / nStructSize;

                        RENLADOR.ArrangeDictionary<int, GlobalDef.tagPropItem> pPropItemDty = DataStorage.PropItemDty;
                        if (wDataSize == count * nStructSize)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                byte[] tmpData = new byte[nStructSize];
                                System.Array.Copy(pData, i * nStructSize, tmpData, 0, nStructSize);
                                GlobalDef.tagPropItem pPropItem = (GlobalDef.tagPropItem)DataConvert.BytesToStruct(tmpData, typeof(GlobalDef.tagPropItem), true);

                                // Keeps PropItemDty ordered by dwSortID by inserting after every
                                // entry with an equal or smaller sort id. With existing sort ids
                                // 1, 3, 3, 5, a new item with 3 goes to index 3, so ties keep
                                // arrival order.
                                int nIndex = 0;
                                for (int j = 0; j < pPropItemDty.Count; j++)
                                {
                                    if (pPropItemDty.Values[j].dwSortID > pPropItem.dwSortID)
                                    {
                                        break;
                                    }
                                    nIndex++;
                                }
                                pPropItemDty.Insert(nIndex, (int)pPropItem.dwPropID, pPropItem);
                            }
                        }

                        break;
                    }
                case GlobalDef.SUB_GP_PROP_ITEM_FINISH:                  //道具完毕
                    {
                        LocalCacheCtr.instance.SavePropVersion();
                        break;
                    }
                case GlobalDef.SUB_GP_QUERY_BAG_OK:       //背包查询完成
                    {
                        // A bag query starts by replacing UserPropInfo and emptying the user's
                        // item dictionary. The SUB_GP_GET_USER_PROP_ITEM records that follow
                        // refill it.
                        CMD_Plaza.CMD_GP_UserPropInfo pUserPropInfo = (CMD_Plaza.CMD_GP_UserPropInfo)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropInfo), true);
                        DataStorage.UserPropInfo = pUserPropInfo;
                        DataStorage.UserPropItemDty.Clear();
                        break;
                    }
                case GlobalDef.SUB_GP_GET_USER_PROP_ITEM:       //背包查询道具
                    {

                        int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_GetUserPropItem));
                        int nCount = wDataSize / nStructSize;
                        // Only whole multiples of CMD_GP_GetUserPropItem are parsed, each keyed by
                        // its prop id.
                        if (wDataSize == nCount * nStructSize)
                        {
                            for (int i = 0; i < nCount; i++)
                            {
                                byte[] tmpData = new byte[nStructSize];
                                System.Array.Copy(pData, i * nStructSize, tmpData, 0, nStructSize);
                                CMD_Plaza.CMD_GP_GetUserPropItem pUserPropItem = (CMD_Plaza.CMD_GP_GetUserPropItem)DataConvert.BytesToStruct(tmpData, typeof(CMD_Plaza.CMD_GP_GetUserPropItem), true);
                                DataStorage.UserPropItemDty.Add((int)pUserPropItem.UserPropItem.dwPropID, pUserPropItem.UserPropItem);

                            }
                        }

                        break;
                    }
                case GlobalDef.SUB_GP_CLEAR_USER_PROP_ITEM:       //背包命名清空数据
                    {

                        break;
                    }
                case GlobalDef.MDM_USER_PROP_LARGESS_GET:
                    {
                        SolveUserPropLargessResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_SALESSYS_GET:
                    {
                        SolveUserPropSalesSysResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_USE_GET:
                    {
                        SolveUserPropUseResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_COST_GET:
                    {
                        SolveUserPropCostResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_BUYSYS_GET:
                    {
                        SolveUserPropBuySysResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_BUYSYS_BYGOLD_GET:
                    {
                        SolveUserPropBuySysByGoldResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_ADD_GET:
                    {
                        SolveUserPropAddResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_USER_PROP_ERROR: //道具错误返回
                    {
                        SolveUserPropErrorResult(Command, pData, wDataSize);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        catch(Exception e)
        {
            Debug.LogError(TAG + "error in OnSocketBankHall:" + e);
        }
        return true;
    }
    //大厅好友命令
    private bool OnSocketFriend(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Routes friend sub-commands to their handlers. Exceptions from any of them are logged and
        // swallowed.
        try
        {
            switch (Command.wSubCmdID)
            {
                case GlobalDef.MDM_FRIEND_LIST_GET:
                    {
                        SolveFriendListResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_ADD_GET:
                    {
                        SolveFriendAddResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_DELETE_GET:
                    {
                        SolveFriendDeleteResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_LIKES_GET:
                    {
                        SolveFriendLikesResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_MSG_GET:  //接收到好友消息
                    {
                        SolveFriendMsgResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_SEARCH_GET:
                    {
                        SolveFriendSearchResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_RAND_OK:  //随机推荐成功
                    {
                        SolveFriendRandResult(Command, pData, wDataSize);
                        break;
                    }

                case GlobalDef.MDM_FRIEND_PROVING_LIST_GET:   //获取验证列表
                    {
                        SolveFriendProvingListResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_PROVING_RESULT:   //同意或忽略未成为好的添加请求
                    {
                        SolveFriendProvingResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_PROVING_CONTENT:  //获取验证请求内容
                    {
                        SolveProvingContentResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_FRIEND_PROVING_IGNORE:   //忽略
                    {
                        SolveFriendProvingIgnoreResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_ERRORMSG_RESULT:         //失败信息
                    {
                        SolveErrorMsgResult(Command, pData, wDataSize);
                        break;
                    }
            }
        }
        catch(Exception e)
        {
            Debug.LogError(TAG + "error in OnSocketBankHall:" + e);
        }
        return true;
    }

    //大厅邮件命令
    private bool OnSocketMail(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Routes mail sub-commands. The public methods ending in 1 further down feed locally built
        // payloads into the same private handlers.
        try
        {
            switch (Command.wSubCmdID)
            {
                case GlobalDef.MDM_MAIL_LIST_GET:
                    {
                        SolveMailListResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_SEND_RESULT:
                    {
                        SolveMailSendResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_READ_GET:
                    {
                        SolveMailReadResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_GETPROP_GET:
                    {
                        SolveMailGetPropResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_DELETE_GET:
                    {
                        SolveMailDeleteResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_DELETE_ALL_GET:
                    {
                        SolveMailDeleteAllResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_RECEIVE_RESULT:  //有新邮件要来
                    {
                        SolveMailReceiveResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_MAIL_ERRORMSG_RESULT:         //邮件错误信息
                    {
                        SolveMailErrorMsgResult(Command, pData, wDataSize);
                        break;
                    }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "error in OnSocketBankHall:" + e);
        }
        return true;
    }

    //大厅红包命令
    private bool OnSocketRedPacket(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // While red packets are switched off through Constant.s_bCancelRedPacket, every red-packet
        // message is dropped unparsed.
        if(Constant.s_bCancelRedPacket)
        {
            return true;
        }
        try
        {
            switch (Command.wSubCmdID)
            {
                case GlobalDef.MDM_REDPACKETS_LIST:
                    {
                        SolveRedPacketListResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_REDPACKETS_UNLOCK_RESULT:
                    {
                        SolveRedPacketUnlockResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_REDPACKETS_OPEN_RESULT:
                    {
                        SolveRedPacketOpenResultResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_REDPACKETS_GET_RESULT:  //客户端接收到场景发过来的红包数据消息处理
                    {
                        SolveGetRedPacketResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.SUB_GP_PHONE_REDPACKETS_DIAMONDLOCK_RESULT:
                    {
                        SolveRedPacketDiamondUnlockResult(Command, pData, wDataSize);
                        break;
                    }
                case GlobalDef.MDM_REDPACKETS_LEVELCONFIG_RESULT: 
                    {
                        SolveRedPacketShowLevelConfigResult(Command, pData, wDataSize);
                        break;
                    }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(TAG + "error in OnSocketBankHall:" + e);
        }
        return true;
    }

    /// <summary>
    /// 解析签到配置数据
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveQianDaoConfigResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // A size mismatch is only logged; the config is still unmarshalled and stored.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_PhoneGetQianDaoConfig)))
        {
            Debug.Log(TAG + "签到数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_PhoneGetQianDaoConfig pQianDaoConfig = (CMD_Plaza.CMD_GP_PhoneGetQianDaoConfig)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_PhoneGetQianDaoConfig), true);
        DataStorage.PhoneGetQianDaoConfig = pQianDaoConfig;
    }

    /// <summary>
    /// 解析签到数据
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveQianDaoResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        
        // Sign-in results are only used in the plaza. In any other scene they are dropped without
        // being stored.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_PhoneGetQianDao)))
        {
            Debug.Log(TAG + "签到数据长度异常，收到的长度：" + wDataSize);
        }

        if (!GameScene.CheckScene(GameScene.ScenePlaza))
        {
            return;
        }

        UIPublicPanelKeepOut.instance.Hide(true);

        CMD_Plaza.CMD_GP_PhoneGetQianDao pQianDao = (CMD_Plaza.CMD_GP_PhoneGetQianDao)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_PhoneGetQianDao), true);
        DataStorage.PhoneGetQianDao = pQianDao;

        UIPanelMeiRiLogonReward.instance.GetMeiRiReward();
        // A positive nSendGold marks today as signed: the day flag is copied and a single-item
        // gold popup is built from the reward.
        if (pQianDao.nSendGold > 0)
        {
            GlobalUnits.s_gUserData.nDayFlag = pQianDao.nDay;
            DataStorage.AlreadyQianDao = true;
            GlobalDef.tagPropItemInfo[] propItemInfo = new GlobalDef.tagPropItemInfo[1];
            propItemInfo[0].dwPropID = GlobalDef.PROP_INGOT;
            propItemInfo[0].dwCount = pQianDao.nSendGold;

            UIPublicPanelGetItem.instance.Set(propItemInfo).Show();
        }
    }


    /// <summary>
    /// Sent before the VIP describe entries, so the dictionary is rebuilt rather than merged.
    /// </summary>
    private void SolveVipPlusConfigStartResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        DataStorage.VIPDescribeInfoDty.Clear();
    }

    /// <summary>
    /// Each message carries one VIP level's description, stored under its level in the dictionary
    /// emptied by SolveVipPlusConfigStartResult.
    /// </summary>
    private void SolveVipPlusConfigResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        GlobalDef.tagVIPDescribeInfo pVIPDescribeInfo = (GlobalDef.tagVIPDescribeInfo)DataConvert.BytesToStruct(pData, typeof(GlobalDef.tagVIPDescribeInfo), true);

        ClVIPDescribeInfo pInfo = new ClVIPDescribeInfo(pVIPDescribeInfo);
        DataStorage.VIPDescribeInfoDty.Add(pInfo.nVipLevel, pInfo);
    }
    /// <summary>
    /// 解析炮台解锁配置数据
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveGunlockConfigResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Rebuilds the cannon unlock table, keyed by lock level, from at most nCount entries
        // within the LockInfo array.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_PhoneGetGunlockConfig)))
        {
            Debug.Log(TAG + "手机解锁炮配置数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_PhoneGetGunlockConfig pLockConfig = (CMD_Plaza.CMD_GP_PhoneGetGunlockConfig)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_PhoneGetGunlockConfig), true);
        DataStorage.GunlockConfig.Clear();
        for (int i = 0; i < (int)pLockConfig.nCount && i < pLockConfig.LockInfo.Length; i++)
        {
            DataStorage.GunlockConfig.Add(pLockConfig.LockInfo[i].lLockLevel, pLockConfig.LockInfo[i]);
        }
    }
    /// <summary>
    /// 一键解锁返回，主要解析解锁得到的奖励数量，扣除的云钻
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveQucikUnlockResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // The server sends gold and diamonds as absolute after-values, not deltas. The bullet
        // value is looked up in GunlockConfig, so it changes only when the unlock config has
        // already arrived.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_PhoneGetReqUnlock)))
        {
            Debug.Log(TAG + "一键解锁成功数据长度异常，收到的长度：" + wDataSize);
        }
        DataeyeStatistic.Record("大厅-一键解锁-成功");
        CMD_Plaza.CMD_GP_PhoneGetReqUnlock pReqUnlockInfo = (CMD_Plaza.CMD_GP_PhoneGetReqUnlock)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_PhoneGetReqUnlock), true);
        GlobalUnits.s_gUserData.lGameGold = pReqUnlockInfo.lAfterGold;
        GlobalUnits.s_gUserData.lDiamond = pReqUnlockInfo.lAfterDiamond;
        DataStorage.FishParamResult.nLockLevel = pReqUnlockInfo.lLockLevel;
        RENLADOR.ArrangeDictionary<int, GlobalDef.tagLockInfo> gunlockConfig = DataStorage.GunlockConfig;
        if (gunlockConfig.ContainsKey(pReqUnlockInfo.lLockLevel))
        {
            DataStorage.FishParamResult.nBulletValue = gunlockConfig[pReqUnlockInfo.lLockLevel].lGunValue;
        }
        // In the plaza the totals are refreshed, lLockAward is shown as a gold reward, and a new
        // red packet list is requested.
        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPlaza.instance.UpdateGoldAndDiamond();
            GlobalDef.tagPropItemInfo[] propItemInfo = new GlobalDef.tagPropItemInfo[1];
            propItemInfo[0].dwPropID = GlobalDef.PROP_INGOT;
            propItemInfo[0].dwCount = (uint)pReqUnlockInfo.lLockAward;


            UIPublicPanelGetItem.instance.Set(propItemInfo);
            UIPublicPanelGetItem.instance.Show();

            MsgHallDeal.instance.SendGetRedPacketList();
        }
    }

    /// <summary>
    /// VIP经验列表
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveVip2ExperienceListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Stores the VIP experience list as received.
        CMD_Plaza.CMD_GP_Vip2_Experience_List pResult = (CMD_Plaza.CMD_GP_Vip2_Experience_List)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_Vip2_Experience_List), false);

        DataStorage.VipExperience = pResult;
    }

    /// <summary>
    /// 查询鱼币云钻兑换列表
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveDiamondGoldExchangeListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Exchange-list replies are only stored while in the plaza.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_Diamond_Gold_Exchange)))
        {
            Debug.Log(TAG + "鱼币云钻兑换列表数据长度异常，收到的长度：" + wDataSize);
        }


        if (!GameScene.CheckScene(GameScene.ScenePlaza))
        {
            return;
        }

        CMD_Plaza.CMD_GP_Diamond_Gold_Exchange pResult = (CMD_Plaza.CMD_GP_Diamond_Gold_Exchange)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_Diamond_Gold_Exchange), true);

        DataStorage.DiamondGoldExchange = pResult;

    }

    /// <summary>
    /// 鱼币云钻兑换  结果
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveDiamondGoldExchangeCSResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Exchange results are likewise only stored in the plaza.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_Diamond_Gold_Exchange_cs)))
        {
            Debug.Log(TAG + "鱼币云钻兑换操作结果数据长度异常，收到的长度：" + wDataSize);
        }


        if (!GameScene.CheckScene(GameScene.ScenePlaza))
        {
            return;
        }

        CMD_Plaza.CMD_GP_Diamond_Gold_Exchange_cs pResult = (CMD_Plaza.CMD_GP_Diamond_Gold_Exchange_cs)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_Diamond_Gold_Exchange_cs), true);

        DataStorage.DiamondGoldExchangeCS = pResult;

    }


    /// <summary>
    /// 玩家捕鱼参数消息
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveFishParamResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Parameters for the logged-in user replace FishParamResult. Those for other users are
        // added to OthersFishParamResultDty keyed by user id.
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_Fish_Param_Result)))
        {
            Debug.Log(TAG + "捕鱼玩家参数结果数据长度异常，收到的长度：" + wDataSize);
        }

        
        CMD_Plaza.CMD_GP_Fish_Param_Result pResult = (CMD_Plaza.CMD_GP_Fish_Param_Result)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_Fish_Param_Result), true);

        if (pResult.dwUserID == GlobalUnits.s_gUserData.dwUserID)
        {
            DataStorage.FishParamResult = pResult;
        }
        else
        {
            DataStorage.OthersFishParamResultDty.Add((int)pResult.dwUserID, pResult);
        }
    }

    /// <summary>
    ///  解析排行榜结果数据
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveRankingListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
       
    }

    /// <summary>
    /// Each message adds one VIP month reward config keyed by wVipMonthLevel.
    /// </summary>
    private void SolveVipMonthRewardConfigResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_VipMonthRewardConfig pResult = (CMD_Plaza.CMD_GP_VipMonthRewardConfig)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_VipMonthRewardConfig), false);
        DataStorage.VipMonthRewardConfigDty.Add(pResult.wVipMonthLevel, pResult);
    }

    /// <summary>
    /// Replaces the share reward list and sets ShareRewardChanged. At most wCount items are taken
    /// within the array bounds.
    /// </summary>
    private void SolveShareRewardConfigResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_ShareRewardConfig pResult = (CMD_Plaza.CMD_GP_ShareRewardConfig)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_ShareRewardConfig), false);

        DataStorage.ShareRewardList.Clear();
        DataStorage.ShareRewardChanged = true;

        for (int i=0;i< pResult.wCount && i < pResult.PropItem.Length;++i)
        {
            DataStorage.ShareRewardList.Add(pResult.PropItem[i]);
        }
    }
    /// <summary>
    /// On lCode 0 the items of the first VIP month config entry are added to the bag and shown in
    /// the plaza. Any other code shows the server description when wLength is positive.
    /// </summary>
    public void SolveVipMonthRewardResultResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_GetVipMonthRewardResult pResult = (CMD_Plaza.CMD_GP_GetVipMonthRewardResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_GetVipMonthRewardResult), false);
        if (pResult.lCode == 0)
        {
            RENLADOR.ArrangeDictionary<int, CMD_Plaza.CMD_GP_VipMonthRewardConfig> tmpDty = DataStorage.VipMonthRewardConfigDty;

            if (tmpDty.Count > 0)
            {
                CMD_Plaza.CMD_GP_VipMonthRewardConfig pVipMonthReward = tmpDty[tmpDty.Keys[0]];
                if (pVipMonthReward.wCount > 0)
                {
                    List<GlobalDef.tagPropItemInfo> tmpList = new List<GlobalDef.tagPropItemInfo>();
                    for (int i = 0; i < pVipMonthReward.wCount && i < pVipMonthReward.PropItem.Length; ++i)
                    {
                        tmpList.Add(pVipMonthReward.PropItem[i]);
                    }

                    DataStorage.UpdateUserPropCount(tmpList, false);

                    UIPlaza.instance.UpdateGoldAndDiamond();
                    if (GameScene.CheckScene(GameScene.ScenePlaza))
                    {
                        UIPublicPanelGetItem.instance.Set(tmpList).Show();
                    }
                }
            }
        }
        else
        {
            if (pResult.wLength > 0)
            {
                UIPublicSmallTip.instance.AddMsg(DataConvert.ByteToString(pResult.szDescribe, true), 0);
            }
        }
    }

    /// <summary>
    /// On success dwShared becomes 2 and the stored ShareRewardList is granted, so the share config
    /// must have been received first. The share panel is hidden in the plaza whatever the outcome.
    /// </summary>
    public void SolveShareRewardResultResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelShareReward.instance.Hide(false);
        }
        CMD_Plaza.CMD_GP_GetShareRewardResult pResult = (CMD_Plaza.CMD_GP_GetShareRewardResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_GetShareRewardResult), false);
        if (pResult.lCode == 0)
        {
            GlobalUnits.s_gUserData.dwShared = 2;

            List<GlobalDef.tagPropItemInfo> tmpList = DataStorage.ShareRewardList;
            if (tmpList.Count > 0)
            {
                DataStorage.UpdateUserPropCount(tmpList, false);

                if (GameScene.CheckScene(GameScene.ScenePlaza))
                {
                    UIPlaza.instance.UpdateGoldAndDiamond();
                    UIPublicPanelGetItem.instance.Set(tmpList).Show();
                }
            }
        }
    }

    /// <summary>
    /// One message serves both sides of a gift. When the player is the sender their count is set
    /// from dwPropCount and the giftable torpedo count is reduced; when the player is the receiver
    /// dwToPropCount is used. Nothing happens unless dwLargessPropCount is positive.
    /// </summary>
    private void SolveUserPropLargessResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropLargessGet)))
        {
            Debug.Log(TAG + "道具赠送结果数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_UserPropLargessGet pLargessResult = (CMD_Plaza.CMD_GP_UserPropLargessGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropLargessGet), true);
        if (pLargessResult.dwLargessPropCount > 0)
        {
            if (pLargessResult.dwUserID == GlobalUnits.s_gUserData.dwUserID)
            {
                UIPublicPanelKeepOut.instance.Hide(true);
                UIPanelPropSell.instance.Hide(true);
                DataStorage.UpdateUserPropCount((int)pLargessResult.dwPropID, (int)pLargessResult.dwPropCount, true);
                DataStorage.UpdateCanSendYuLeiCount((int)pLargessResult.dwPropID, (int)pLargessResult.dwLargessPropCount);

                UIPanelPackage.instance.UpdatePropCount((int)pLargessResult.dwPropID, (int)pLargessResult.dwPropCount, true);
                UIPanelPropGive.instance.Hide(true);
                UIPublicSmallTip.instance.AddMsg("赠送成功", 0);
            }
            else if (pLargessResult.dwToUserID == GlobalUnits.s_gUserData.dwUserID)
            {

                DataStorage.UpdateUserPropCount((int)pLargessResult.dwPropID, (int)pLargessResult.dwToPropCount, true);
                if (GameScene.CheckScene(GameScene.ScenePlaza))
                {
                    UIPanelPackage.instance.UpdatePropCount((int)pLargessResult.dwPropID, (int)pLargessResult.dwToPropCount, true);
                }

                UIPublicSmallTip.instance.AddMsg("收到道具", 0);
            }
        }

    }

    /// <summary>
    /// A successful sale sets the bag count from dwPropCount and replaces game gold with nScore.
    /// </summary>
    private void SolveUserPropSalesSysResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropSaleSysGet)))
        {
            Debug.Log(TAG + "道具卖还系统结果数据长度异常，收到的长度：" + wDataSize);
        }


        UIPublicPanelKeepOut.instance.Hide(true);
        UIPanelPropSell.instance.Hide(true);
        CMD_Plaza.CMD_GP_UserPropSaleSysGet pSalesResult = (CMD_Plaza.CMD_GP_UserPropSaleSysGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropSaleSysGet), true);
        if (pSalesResult.dwSalePropCount > 0)
        {
            DataStorage.UpdateUserPropCount((int)pSalesResult.dwPropID, (int)pSalesResult.dwPropCount, true);
            GlobalUnits.s_gUserData.lGameGold = pSalesResult.nScore;
            UIPlaza.instance.UpdateGoldAndDiamond();
            UIPanelPackage.instance.UpdatePropCount((int)pSalesResult.dwPropID, (int)pSalesResult.dwPropCount, true);
            UIPublicSmallTip.instance.AddMsg(" 出售成功！", 0);
        }
    }

    private void SolveUserPropUseResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropUseGet)))
        {
            Debug.Log(TAG + "道具使用结果数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_UserPropUseGet pUserPropUse = (CMD_Plaza.CMD_GP_UserPropUseGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropUseGet), true);
    }
    private void SolveUserPropCostResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropCostGet)))
        {
            Debug.Log(TAG + "消费道具结果数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_UserPropCostGet pUserPropCost = (CMD_Plaza.CMD_GP_UserPropCostGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropCostGet), true);

    }

    /// <summary>
    /// The payload is a CMD_GP_UserPropBuySysGet header followed by dwBuyTypeCount tagPropBuySysGet
    /// records. The diamond total and success tip are applied once the header is present. Records
    /// are read only when the length matches exactly: a 16-byte header and two 24-byte records need
    /// 64 bytes.
    /// </summary>
    private void SolveUserPropBuySysResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {

        UIPublicPanelKeepOut.instance.Hide(true);
        UIPanelPropBuy.instance.Hide(true);

        UIPanelSCPropBuy.instance.Hide(true);

        int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropBuySysGet));
        int tStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagPropBuySysGet));
        if (wDataSize > nStructSize)
        {
            byte[] tmpData = new byte[nStructSize];
            System.Array.Copy(pData, tmpData, nStructSize);
            CMD_Plaza.CMD_GP_UserPropBuySysGet pUserPropBuySysResult = (CMD_Plaza.CMD_GP_UserPropBuySysGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropBuySysGet), false);

            GlobalUnits.s_gUserData.lDiamond = pUserPropBuySysResult.nDiamond;
            UIPlaza.instance.UpdateGoldAndDiamond();
            UIPublicSmallTip.instance.AddMsg(" 购买成功！", 0);
            if (wDataSize == (nStructSize + tStructSize * pUserPropBuySysResult.dwBuyTypeCount))
            {
                for (int i = 0; i < pUserPropBuySysResult.dwBuyTypeCount; i++)
                {
                    byte[] tmpData1 = new byte[tStructSize];
                    System.Array.Copy(pData, nStructSize + i * tStructSize, tmpData1, 0, tStructSize);
                    GlobalDef.tagPropBuySysGet pPropBuySysGet = (GlobalDef.tagPropBuySysGet)DataConvert.BytesToStruct(tmpData1, typeof(GlobalDef.tagPropBuySysGet), true);

                    // Only records with a positive dwBuyCount update the stored item and the
                    // package panel.
                    if (pPropBuySysGet.dwBuyCount > 0)
                    {
                        DataStorage.UpdateUserPropItem(pPropBuySysGet.UserPropItem);
                        UIPanelPackage.instance.UpdatePropCount((int)pPropBuySysGet.UserPropItem.dwPropID, (int)pPropBuySysGet.UserPropItem.dwPropCount, true);
                    }
                }
            }
            else
            {
                Debug.Log(TAG + "道具购买结果数据长度异常：" + wDataSize);
            }
        }
        else
        {
            Debug.Log(TAG + "道具购买结果数据长度异常：" + wDataSize);
        }
    }

    //云钻购买的返回结果
    private void SolveUserPropBuySysByGoldResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Same layout as the diamond purchase, but the header carries the new gold total. A
        // payload of exactly the header size returns right after the panels are hidden.
        UIPublicPanelKeepOut.instance.Hide(true);
        UIPanelPropBuy.instance.Hide(true);
       
        UIPanelSCPropBuy.instance.Hide(true);

        int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropBuySysByGoldGet));
        int tStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagPropBuySysGet));
        if (wDataSize == nStructSize)
        {
            return;
        }
        if (wDataSize > nStructSize)
        {
            byte[] tmpData = new byte[nStructSize];
            System.Array.Copy(pData, tmpData, nStructSize);
            CMD_Plaza.CMD_GP_UserPropBuySysByGoldGet pUserPropBuySysResult = (CMD_Plaza.CMD_GP_UserPropBuySysByGoldGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropBuySysByGoldGet), false);
            GlobalUnits.s_gUserData.lGameGold = pUserPropBuySysResult.nGold;
            UIPlaza.instance.UpdateGoldAndDiamond();
            UIPublicSmallTip.instance.AddMsg(" 购买成功！", 0);
            if (wDataSize == (nStructSize + tStructSize * pUserPropBuySysResult.dwBuyTypeCount))
            {
                for (int i = 0; i < pUserPropBuySysResult.dwBuyTypeCount; i++)
                {
                    byte[] tmpData1 = new byte[tStructSize];
                    System.Array.Copy(pData, nStructSize + i * tStructSize, tmpData1, 0, tStructSize);
                    GlobalDef.tagPropBuySysGet pPropBuySysGet = (GlobalDef.tagPropBuySysGet)DataConvert.BytesToStruct(tmpData1, typeof(GlobalDef.tagPropBuySysGet), true);

                    if (pPropBuySysGet.dwBuyCount > 0)
                    {
                        DataStorage.UpdateUserPropItem(pPropBuySysGet.UserPropItem);
                        UIPanelPackage.instance.UpdatePropCount((int)pPropBuySysGet.UserPropItem.dwPropID, (int)pPropBuySysGet.UserPropItem.dwPropCount, true);
                    }
                }
            }
            else
            {
                Debug.Log(TAG + "道具购买结果数据长度异常：" + wDataSize);
            }
        }
        else
        {
            Debug.Log(TAG + "道具购买结果数据长度异常：" + wDataSize);
        }
    }
    /// <summary>
    /// Reward grants use the same header-plus-records layout. Each record with a positive
    /// dwAddCount updates the stored item and the package panel.
    /// </summary>
    private void SolveUserPropAddResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        Debug.Log(TAG + "奖励道具结果数据收到的长度：" + wDataSize);

        int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserPropAddGet));
        int tStructSize = DataConvert.GetStructSize(typeof(GlobalDef.tagUserPropAddGet));
        if (wDataSize > nStructSize)
        {
            byte[] tmpData = new byte[nStructSize];
            System.Array.Copy(pData, tmpData, nStructSize);
            CMD_Plaza.CMD_GP_UserPropAddGet pPropAddGetResult = (CMD_Plaza.CMD_GP_UserPropAddGet)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserPropAddGet), true);

            if (wDataSize == (nStructSize + tStructSize * pPropAddGetResult.dwAddTypeCount))
            {
                List<GlobalDef.tagUserPropAddGet> rewardPropList = new List<GlobalDef.tagUserPropAddGet>();
                for (int i = 0; i < pPropAddGetResult.dwAddTypeCount; i++)
                {
                    byte[] tmpData1 = new byte[tStructSize];
                    System.Array.Copy(pData, nStructSize + i * tStructSize, tmpData1, 0, tStructSize);
                    GlobalDef.tagUserPropAddGet pUserPropAddGet = (GlobalDef.tagUserPropAddGet)DataConvert.BytesToStruct(tmpData1, typeof(GlobalDef.tagUserPropAddGet), true);

                    if (pUserPropAddGet.dwAddCount > 0)
                    {
                        rewardPropList.Add(pUserPropAddGet);
                        DataStorage.UpdateUserPropItem(pUserPropAddGet.UserPropItem);
                        UIPanelPackage.instance.UpdatePropCount((int)pUserPropAddGet.UserPropItem.dwPropID, (int)pUserPropAddGet.UserPropItem.dwPropCount, true);
                    }
                }
            }
            else
            {
                Debug.Log(TAG + "奖励道具结果数据长度异常：" + wDataSize);
            }
        }
        else
        {
            Debug.Log(TAG + "道具购买结果数据长度异常：" + wDataSize);
        }
    }


    /// <summary>
    /// Hides the blocking panel and shows the decoded error text, but only in the plaza.
    /// </summary>
    private void SolveUserPropErrorResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        UIPublicPanelKeepOut.instance.Hide(true);
        CMD_Plaza.CMD_GP_PropError pPropError = (CMD_Plaza.CMD_GP_PropError)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_PropError), false);

        string strDescribe = DataConvert.ByteToString(pPropError.szErrorDescribe, true);

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPublicSmallTip.instance.AddMsg(strDescribe, 0);
        }

    }

    /// <summary>
    /// 获取玩家好友
    /// </summary>
    /// <param name="Command"></param>
    /// <param name="pData"></param>
    /// <param name="wDataSize"></param>
    private void SolveFriendListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Rebuilds the friend dictionary keyed by dwGameID. Entries are added only when the array
        // holds at least dwFriendCount items, so a short array leaves the list empty. The update
        // flag is set either way.
        CMD_Plaza.CMD_GP_FriendList pFriendListResult = (CMD_Plaza.CMD_GP_FriendList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FriendList), false);

        DataStorage.FriendListDty.Clear();
        if ((pFriendListResult.FriendInfo != null) && (pFriendListResult.FriendInfo.Length >= pFriendListResult.dwFriendCount))
        {
            for (int i = 0; i < pFriendListResult.dwFriendCount; i++)
            {
                DataStorage.FriendListDty.Add(pFriendListResult.FriendInfo[i].dwGameID, pFriendListResult.FriendInfo[i]);
            }
        }


        DataStorage.FriendListNeedUpdate = true;


        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelFriend.instance.UpdateFriendList();
        }
    }

    private void SolveFriendAddResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_PS_FriendAddResult)))
        {
            Debug.Log(TAG + "添加好友数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_PS_FriendAddResult pFriendAddResult = (CMD_Plaza.CMD_PS_FriendAddResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_PS_FriendAddResult), true);

        // A zero lCode with a nonzero ProvingInfo.dwUserID is an incoming friend request; it is
        // stored by user id and the new-request tip is raised. A zero lCode with a zero
        // dwAddUserID is the confirmation that the player's own request was sent.
        if (pFriendAddResult.lCode == 0 && pFriendAddResult.ProvingInfo.dwUserID != 0)
        {
            DataStorage.FriendApplyDty.Add((uint)pFriendAddResult.ProvingInfo.dwUserID, pFriendAddResult.ProvingInfo);
            

            DataStorage.FriendApplyTip = true;


            if (GameScene.CheckScene(GameScene.ScenePlaza))
            {
                UIPanelFriend.instance.AddFriendApply(pFriendAddResult.ProvingInfo);
                UIPanelFriend.instance.ShowFriendApplyHaveNew(true);
            }
        }
        else if (pFriendAddResult.lCode == 0 && pFriendAddResult.ProvingInfo.dwAddUserID == 0)
        {
            UIPublicSmallTip.instance.AddMsg("添加好友发送成功！", 0);
        }
    }

    private void SolveFriendDeleteResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_FriendDelete)))
        {
            Debug.Log(TAG + "删除好友数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_FriendDelete pDeleteResult = (CMD_Plaza.CMD_GP_FriendDelete)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FriendDelete), true);

        // The entry is removed only if present, and the panel is told to drop the friend in the
        // plaza.
        if (DataStorage.FriendListDty.ContainsKey(pDeleteResult.dwFriendID))
        {
            DataStorage.FriendListDty.Remove(pDeleteResult.dwFriendID);
        }


        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelFriend.instance.RemoveFriend(pDeleteResult.dwFriendID);
        }
    }

    private void SolveFriendLikesResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_FriendLikes)))
        {
            Debug.Log(TAG + "好友点赞数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_FriendLikes pFriendLikes = (CMD_Plaza.CMD_GP_FriendLikes)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FriendLikes), true);
    }

    private void SolveFriendMsgResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_FriendMSG)))
        {
            Debug.Log(TAG + "好友消息数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_FriendMSG pFriendLikes = (CMD_Plaza.CMD_GP_FriendMSG)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FriendMSG), true);
    }

    private void SolveFriendSearchResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_FriendSearchResult)))
        {
            Debug.Log(TAG + "搜索好友数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_FriendSearchResult pFriendLikes = (CMD_Plaza.CMD_GP_FriendSearchResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FriendSearchResult), true);

        // A search hit opens the add-friend confirmation with the found game id and decoded
        // nickname.
        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            string strName = DataConvert.ByteToString(pFriendLikes.FriendInfo.szNickname, true);
            UIPanelAddFriendConform.instance.Set(pFriendLikes.FriendInfo.dwGameID, strName, null).Show();
        }
    }

    private void SolveFriendRandResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // The whole random recommendation list is passed to the add-friend panel unchanged.
        CMD_Plaza.CMD_GP_RandFriendList pRandFriendList = (CMD_Plaza.CMD_GP_RandFriendList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_RandFriendList), false);

        UIPanelAddFriend.instance.SetRandFriend(pRandFriendList);
    }

    private void SolveFriendProvingListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_FriendProvingList pFriendProvingList = (CMD_Plaza.CMD_GP_FriendProvingList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_FriendProvingList), false);

        // Rebuilds pending requests by user id, with the same array-length guard as the friend
        // list. The red-dot tip is on only when the count is nonzero.
        DataStorage.FriendApplyDty.Clear();
        if ((pFriendProvingList.ProvingInfo != null) && (pFriendProvingList.ProvingInfo.Length >= pFriendProvingList.dwCount))
        {
            for (int i = 0; i < pFriendProvingList.dwCount; i++)
            {
                DataStorage.FriendApplyDty.Add(pFriendProvingList.ProvingInfo[i].dwUserID, pFriendProvingList.ProvingInfo[i]);
            }
        }


        DataStorage.FriendApplyListNeedUpdate = true;
        DataStorage.FriendApplyTip = pFriendProvingList.dwCount != 0;

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelFriend.instance.UpdateFriendApply();
            UIPanelFriend.instance.ShowFriendApplyHaveNew(pFriendProvingList.dwCount != 0);
        }
    }

    private void SolveFriendProvingResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_PS_FriendProvingResult)))
        {
            Debug.Log(TAG + "验证结果消息数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_PS_FriendProvingResult pFriendProvingList = (CMD_Plaza.CMD_PS_FriendProvingResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_PS_FriendProvingResult), true);

        // Type 2 accepts the request: the friend is added by game id and the request removed by
        // user id. In the plaza the request row is removed for any type.
        if (pFriendProvingList.wType == 2)
        {
            DataStorage.FriendListDty.Add(pFriendProvingList.FriendInfo.dwGameID, pFriendProvingList.FriendInfo);
            DataStorage.FriendApplyDty.Remove(pFriendProvingList.FriendInfo.dwUserID);
        }

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelFriend.instance.RemoveFriendApply(pFriendProvingList.FriendInfo.dwUserID);
            if (pFriendProvingList.wType == 2)
            {
                UIPanelFriend.instance.AddFriend(pFriendProvingList.FriendInfo);
            }
        }
    }

    private void SolveProvingContentResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_ProvingContentList pFriendLikes = (CMD_Plaza.CMD_GP_ProvingContentList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_ProvingContentList), true);

        // Both lists are rebuilt in step, so index i of the raw list and of the decoded list refer
        // to the same preset message.
        DataStorage.AddFriendTipList.Clear();
        DataStorage.AddFriendTipOriList.Clear();
        List<byte[]> pArr = DataConvert.OneToArrayList<byte>(pFriendLikes.szContent, CMD_Plaza.CMD_GP_ProvingContentList.CHAT_MESSAGE_LENGTH);//33长度

        for (int i = 0; i < pArr.Count; ++i)
        {
            DataStorage.AddFriendTipOriList.Add(pArr[i]);
            string strTip = DataConvert.ByteToString(pArr[i], true);
            DataStorage.AddFriendTipList.Add(strTip);
        }

    }

    private void SolveFriendProvingIgnoreResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        int nStructSize = DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_Friend_Proving_Ignore));
        // The payload must be a whole number of ignore records. Each removes the matching request,
        // and rows naming the local player are not removed from the panel.
        if (wDataSize % nStructSize == 0)
        {
            List<byte[]> pArr = DataConvert.OneToArrayList<byte>(pData, nStructSize);

            for (int i = 0; i < pArr.Count; ++i)
            {
                CMD_Plaza.CMD_GP_Friend_Proving_Ignore pInfo = (CMD_Plaza.CMD_GP_Friend_Proving_Ignore)DataConvert.BytesToStruct(pArr[i], typeof(CMD_Plaza.CMD_GP_Friend_Proving_Ignore), true);
                if (DataStorage.FriendApplyDty.ContainsKey(pInfo.dwUserID))
                {
                    DataStorage.FriendApplyDty.Remove(pInfo.dwUserID);//删除申请记录

                }

                if (pInfo.dwUserID != GlobalUnits.s_gUserData.dwUserID)
                {
                    if (GameScene.CheckScene(GameScene.ScenePlaza))
                    {
                        UIPanelFriend.instance.RemoveFriendApply(pInfo.dwUserID);
                    }
                }
            }
        }
    }

    private void SolveErrorMsgResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_ErrorMSG pErrorMsg = (CMD_Plaza.CMD_GP_ErrorMSG)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_ErrorMSG), false);

        // Only the first lLength bytes of szDescribe are decoded, and only when the array is that
        // long. An empty result shows no tip.
        if (pErrorMsg.szDescribe != null && pErrorMsg.szDescribe.Length >= pErrorMsg.lLength)
        {
            byte[] tmpData = new byte[pErrorMsg.lLength];
            System.Array.Copy(pErrorMsg.szDescribe, 0, tmpData, 0, pErrorMsg.lLength);
            String strErrMsg = DataConvert.ByteToString(tmpData, true);
            if (strErrMsg.Length > 0)
            {
                UIPublicSmallTip.instance.AddMsg(strErrMsg, 0);
            }
        }
    }
    /// <summary>
    /// Public entry for a mail list payload obtained elsewhere. It passes an empty command and size
    /// 0; the list handler uses neither.
    /// </summary>
    public void SolveMailListResult1(byte[] pData)
    {
        SolveMailListResult(new GlobalDef.CMD_Command(), pData, 0);
    }
    private void SolveMailListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Rebuilds the mail dictionary from up to dwMailCount entries within the array and sets
        // the refresh flag for the mail panel.
        CMD_Plaza.CMD_GP_UserMailList pMailListResult = (CMD_Plaza.CMD_GP_UserMailList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserMailList), false);

        DataStorage.MailListDty.Clear();
        for (int i=0;i< pMailListResult.dwMailCount && i < pMailListResult.MailInfo.Length;++i)
        {
            DataStorage.AddToMailList(pMailListResult.MailInfo[i]);
        }

        DataStorage.MailNeedRefreshFlag = true;

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelMail.instance.RefreshMailList();
            UIPanelMail.instance.CheckMail();
        }   
    }

    private void SolveMailSendResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_SendUserMailSendResult pMailSendQResult = (CMD_Plaza.CMD_GP_SendUserMailSendResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_SendUserMailSendResult), false);

        // The receiver is found by scanning the friend dictionary for a matching dwUserID; if no
        // friend matches, the reply has no effect.
        int nIndex = -1;
        RENLADOR.ArrangeDictionary<uint, GlobalDef.tagFriendInfo> tmpDty = DataStorage.FriendListDty;

        for (int i = 0; i < tmpDty.Count; ++i)
        {
            if (tmpDty[tmpDty.Keys[i]].dwUserID == pMailSendQResult.dwRecvUserID)
            {
                nIndex = i;
                break;
            }
        }
        if (nIndex >= 0)
        {
            // A default-type mail whose first item is gold counts as one of the free daily gifts.
            // The friend's send count is incremented and saved by game id, and the plaza tip
            // replaces XXX with the amount; 500 gold gives a message naming 500.
            if (pMailSendQResult.wType == CMD_Plaza.CMD_GP_SEND_USER_MAIL_ITEM_COUNT_DEFAULT)
            {
                GlobalDef.tagFriendInfo tmpInfo = tmpDty[tmpDty.Keys[nIndex]];
                if (pMailSendQResult.wItemCount >= 1 && pMailSendQResult.PropItem.Length >= 1 && pMailSendQResult.PropItem[0].dwPropID == GlobalDef.PROP_INGOT)
                {
                    tmpInfo.dwSendCount++;//免费赠送鱼币1次
                    DataStorage.FriendListDty.UpdateValue(tmpInfo.dwGameID, tmpInfo);
                    if (GameScene.CheckScene(GameScene.ScenePlaza))
                    {
                        UIPanelFriend.instance.UpdataFriendSendCount(pMailSendQResult.dwRecvUserID, tmpInfo.dwSendCount);
                        int nCount = (int)pMailSendQResult.PropItem[0].dwCount;
                        if (nCount > 0)
                        {
                            String strTip = "免费成功给好友赠送了XXX鱼币！";
                            UIPublicSmallTip.instance.AddMsg(strTip.Replace("XXX", nCount.ToString()));
                        }
                    }
                }
            }
            else if (pMailSendQResult.wType == CMD_Plaza.CMD_GP_SEND_USER_MAIL_ITEM_COUNT_YULEI)
            {
                // For torpedo gifts each sent item is taken out of the bag and out of the giftable
                // count.
                for(int i=0;i< pMailSendQResult.wItemCount && i < pMailSendQResult.PropItem.Length;++i)
                {
                    GlobalDef.tagPropItemInfo itemInfo = pMailSendQResult.PropItem[i];
                    DataStorage.UpdateUserPropCount((int)itemInfo.dwPropID, -(int)itemInfo.dwCount);
                    DataStorage.UpdateCanSendYuLeiCount((int)itemInfo.dwPropID, (int)itemInfo.dwCount);
                }

                if (GameScene.CheckScene(GameScene.ScenePlaza))
                {
                    UIPanelFriendSendGift.instance.Hide();
                    UIPublicSmallTip.instance.AddMsg("鱼雷赠送成功！", 0);
                }
            }
        }
    }
    /// <summary>
    /// Marks a mail as read locally. It builds a read result whose flag is the mail's current flag
    /// with CMD_GP_MAIL_READ_MASK_READ OR'ed in, serialises it with StructToBytes and runs it
    /// through SolveMailReadResult as if the server had replied.
    /// </summary>
    public void SolveMailReadResult1(uint uMailID)
    {
        if(DataStorage.MailListDty.ContainsKey(uMailID))
        {
            CMD_Plaza.CMD_GP_UserMailReadResult msgdata = new CMD_Plaza.CMD_GP_UserMailReadResult();
            msgdata.dwID = uMailID;
            ushort wTmpValue = DataStorage.MailListDty[uMailID].wReadGetFlag;
            wTmpValue |= CMD_Plaza.CMD_GP_MAIL_READ_MASK_READ;
            msgdata.wReadGetFlag = wTmpValue;
            byte[] tmpData = DataConvert.StructToBytes(msgdata);
            SolveMailReadResult(new GlobalDef.CMD_Command(), tmpData, (ushort)tmpData.Length);

        }
        else
        {
            UIPublicSmallTip.instance.AddMsg("邮件不存在", 0);
        }
    }
    private void SolveMailReadResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserMailReadResult)))
        {
            Debug.Log(TAG + "邮件读取结果数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_UserMailReadResult pMailReadResult = (CMD_Plaza.CMD_GP_UserMailReadResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserMailReadResult), true);

        // The flag from the reply replaces the stored one, and the mail panel shows it in the
        // plaza.
        DataStorage.UpdateMailReadGetState(pMailReadResult.dwID, pMailReadResult.wReadGetFlag);

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelMail.instance.SetReadGetState(pMailReadResult.dwID, pMailReadResult.wReadGetFlag);
        }
    }

    /// <summary>
    /// Sets the GET mask on a mail that has attachments, through the same local read-result route
    /// as SolveMailReadResult1. That route only updates flags, so the bag is not changed here.
    /// </summary>
    public void SolveMailGetPropResult1(uint uMailID)
    {
        if(DataStorage.MailListDty.ContainsKey(uMailID))
        {
            CMD_Plaza.CMD_GP_UserMailReadResult msgdata = new CMD_Plaza.CMD_GP_UserMailReadResult();
            msgdata.dwID = uMailID;
            GlobalDef.tagMailInfo tmpInfo = DataStorage.MailListDty[uMailID];
            if (tmpInfo.wItemCount > 0)
            {
                ushort wTmpValue = tmpInfo.wReadGetFlag;
                wTmpValue |= CMD_Plaza.CMD_GP_MAIL_READ_MASK_GET;
                msgdata.wReadGetFlag = wTmpValue;
                byte[] tmpData = DataConvert.StructToBytes(msgdata);
                SolveMailReadResult(new GlobalDef.CMD_Command(), tmpData, (ushort)tmpData.Length);
            }
            else
            {
                UIPublicSmallTip.instance.AddMsg("无附件可领取", 0);
            }
        }
        else
        {
            UIPublicSmallTip.instance.AddMsg("邮件不存在", 0);
        }
    }
    private void SolveMailGetPropResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if(wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_UserMailReadResult)))
        {
            Debug.Log(TAG + "邮件领取结果数据长度异常，收到的长度：" + wDataSize);
        }

        // Updates the mail's flag, then adds the mail's attachments, up to wItemCount, to the bag
        // and shows them in the plaza. Items are only found while the mail is still in
        // MailListDty.
        CMD_Plaza.CMD_GP_UserMailReadResult pMailGetPropResult  = (CMD_Plaza.CMD_GP_UserMailReadResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserMailReadResult), true);

        DataStorage.UpdateMailReadGetState(pMailGetPropResult.dwID, pMailGetPropResult.wReadGetFlag);
        if(GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelMail.instance.SetReadGetState(pMailGetPropResult.dwID, pMailGetPropResult.wReadGetFlag);
        }

        List<GlobalDef.tagPropItemInfo> propItemList = new List<GlobalDef.tagPropItemInfo>();

        if(DataStorage.MailListDty.ContainsKey(pMailGetPropResult.dwID))
        {
            GlobalDef.tagMailInfo tmpInfo = DataStorage.MailListDty[pMailGetPropResult.dwID];
            for(int i=0;i<tmpInfo.wItemCount && i < tmpInfo.PropItem.Length;++i)
            {
                propItemList.Add(tmpInfo.PropItem[i]);
            }
        }


        if(propItemList.Count>0)
        {
            DataStorage.UpdateUserPropCount(propItemList, false);


            if (GameScene.CheckScene(GameScene.ScenePlaza))
            {
                UIPlaza.instance.UpdateGoldAndDiamond();
                UIPublicPanelGetItem.instance.Set(propItemList).Show();
            }
        }
    }

    public void SolveMailDeleteResult1(uint uMailID, ushort uMailType)
    {
        // Builds a one-entry delete result with the mail id and type and applies it locally
        // through SolveMailDeleteResult.
        if (DataStorage.MailListDty.ContainsKey(uMailID))
        {
            CMD_Plaza.CMD_GP_UserMailDeleteResult msgdata = new CMD_Plaza.CMD_GP_UserMailDeleteResult();
            msgdata.wItemCount = 1;
            msgdata.UserMailRead = new CMD_Plaza.CMD_GP_UserMailRead[1];
            msgdata.UserMailRead[0].dwID = uMailID;
            msgdata.UserMailRead[0].wType = uMailType;
            byte[] tmpData = DataConvert.StructToBytes(msgdata);

            SolveMailDeleteResult(new GlobalDef.CMD_Command(), tmpData, (ushort)tmpData.Length);
        }
        else
        {
            UIPublicSmallTip.instance.AddMsg("邮件不存在", 0);
        }
    }
    //删除全部邮件
    public void SolveMailDeleteAllResult1()
    {
        // Builds a delete result covering every stored mail, with ids from Keys and types from
        // Values at the same index, and applies it locally. An empty mailbox only shows a tip.
        if(DataStorage.MailListDty.Count==0)
        {
            UIPublicSmallTip.instance.AddMsg("无邮件可删除", 0);
            return;
        }

        CMD_Plaza.CMD_GP_UserMailDeleteResult msgdata = new CMD_Plaza.CMD_GP_UserMailDeleteResult();
        msgdata.wItemCount = (ushort)DataStorage.MailListDty.Count;
        msgdata.UserMailRead = new CMD_Plaza.CMD_GP_UserMailRead[DataStorage.MailListDty.Count];
        for (int i=0;i< DataStorage.MailListDty.Count;i++)
        {
            msgdata.UserMailRead[i].dwID = DataStorage.MailListDty.Keys[i];
            msgdata.UserMailRead[i].wType = DataStorage.MailListDty.Values[i].wType;
        }

        byte[] tmpData = DataConvert.StructToBytes(msgdata);
        SolveMailDeleteResult(new GlobalDef.CMD_Command(), tmpData, (ushort)tmpData.Length);
    }
    /// <summary>
    /// The server's delete-all reply is only logged; local removal happens in
    /// SolveMailDeleteAllResult1.
    /// </summary>
    private void SolveMailDeleteAllResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        Debug.Log("删除所有邮件");
    }
    private void SolveMailDeleteResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // DataStorage.DeleteMail takes the whole result. The panel then drops up to wItemCount
        // mails in the plaza.
        CMD_Plaza.CMD_GP_UserMailDeleteResult pMailDeleteResult = (CMD_Plaza.CMD_GP_UserMailDeleteResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_UserMailDeleteResult), false);

        DataStorage.DeleteMail(pMailDeleteResult);

        if(GameScene.CheckScene(GameScene.ScenePlaza))
        {
            for(int i=0;i<pMailDeleteResult.wItemCount && i < pMailDeleteResult.UserMailRead.Length;++i)
            {
                UIPanelMail.instance.DelAMail(pMailDeleteResult.UserMailRead[i].dwID);
            }
        }
    }

    /// <summary>
    /// Feeds an externally received mail payload into the receive handler, using the array length
    /// as the size.
    /// </summary>
    public void SolveMailReceiveResult1(byte[] pData)
    {
        SolveMailReceiveResult(new GlobalDef.CMD_Command(), pData, (ushort)pData.Length);
    } 

    private void SolveMailReceiveResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // A size mismatch is only logged; the mail is still added to storage and to the plaza
        // panel.
        if(wDataSize != DataConvert.GetStructSize(typeof(GlobalDef.tagMailInfo)))
        {
            Debug.Log(TAG + "接收邮件数据长度异常，收到的长度：" + wDataSize);
        }

        GlobalDef.tagMailInfo pMailInfo = (GlobalDef.tagMailInfo)DataConvert.BytesToStruct(pData, typeof(GlobalDef.tagMailInfo), true);
        DataStorage.AddToMailList(pMailInfo);
        if(GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelMail.instance.AddAMail(pMailInfo.dwID);
        }
    }

    private void SolveMailErrorMsgResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_ErrorMSG pErrorMsg = (CMD_Plaza.CMD_GP_ErrorMSG)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_ErrorMSG), false);

        // Unlike SolveErrorMsgResult, the whole szDescribe buffer is decoded here without using a
        // length field.
        String strErrMsg = DataConvert.ByteToString(pErrorMsg.szDescribe, true);
        if (strErrMsg.Length > 0)
        {
            UIPublicSmallTip.instance.AddMsg(strErrMsg, 0);
        }
    }

    private void SolveRedPacketListResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        
        // Rebuilds the red packet dictionary keyed by dwID from up to wCount entries, then
        // refreshes the free packets on the personal info panel in the plaza.
        CMD_Plaza.CMD_GP_RedPacketsList pResult = (CMD_Plaza.CMD_GP_RedPacketsList)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_RedPacketsList), false);
        
        DataStorage.RedPacketsDty.Clear();
        for (int i = 0; i < pResult.wCount && i < pResult.RedPacketsInfo.Length; ++i)
        {
            DataStorage.RedPacketsDty.Add(pResult.RedPacketsInfo[i].dwID, pResult.RedPacketsInfo[i]);
        }


        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            UIPanelPersonInfo.instance.SetFreeRedPackets();
        }
    }

    private void SolveRedPacketUnlockResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_RedPacketsUnLockResult)))
        {
            Debug.Log(TAG + "红包解锁结果数据长度异常，收到的长度：" + wDataSize);
        }
        CMD_Plaza.CMD_GP_RedPacketsUnLockResult pResult = (CMD_Plaza.CMD_GP_RedPacketsUnLockResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_RedPacketsUnLockResult), false);
        
        // A timed unlock sets the packet to RED_PACKET_STATUS_OPENING with the server's start and
        // duration times. Unknown packet ids are ignored.
        if (DataStorage.RedPacketsDty.ContainsKey(pResult.dwID))
        {
            GlobalDef.tagRedPacketsInfo tmpInfo = DataStorage.RedPacketsDty[pResult.dwID];
            tmpInfo.wStatus = CMD_Plaza.RED_PACKET_STATUS_OPENING;
            tmpInfo.dwStartUnLockTime = pResult.dwStartUnLockTime;
            tmpInfo.dwUnLockTime = pResult.dwUnLockTime;
            DataStorage.RedPacketsDty.UpdateValue(tmpInfo.dwID, tmpInfo);
        }
    }

    private void SolveRedPacketDiamondUnlockResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        if (wDataSize != DataConvert.GetStructSize(typeof(CMD_Plaza.CMD_GP_RedPacketsDiamondUnLockResult)))
        {
            Debug.Log(TAG + "红包云钻解锁结果数据长度异常，收到的长度：" + wDataSize);
        }

        CMD_Plaza.CMD_GP_RedPacketsDiamondUnLockResult pResult = (CMD_Plaza.CMD_GP_RedPacketsDiamondUnLockResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_RedPacketsDiamondUnLockResult), false);

        // The diamond cost is always taken from the global total. The packet's status changes to
        // RED_PACKET_STATUS_CAN_OPEN and the fish scene seat display is updated only when the
        // packet is known.
        GlobalUnits.s_gUserData.lDiamond -= (int)pResult.dwDiamond;

        if (DataStorage.RedPacketsDty.ContainsKey(pResult.dwID))
        {
            GlobalDef.tagRedPacketsInfo tmpInfo = DataStorage.RedPacketsDty[pResult.dwID];
            tmpInfo.wStatus = CMD_Plaza.RED_PACKET_STATUS_CAN_OPEN;
            tmpInfo.dwStartUnLockTime = pResult.dwStartUnLockTime;
            tmpInfo.dwUnLockTime = pResult.dwUnLockTime;
            DataStorage.RedPacketsDty.UpdateValue(tmpInfo.dwID, tmpInfo);

            if (GameScene.CheckScene(GameScene.SceneFish))
            {
                GameLogic.instance.UpdateDiamondCount(GameLogic.s_iSelfChairID, -(int)pResult.dwDiamond, false);
            }
        }
    }

    public void SolveRedPacketOpenResultResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        CMD_Plaza.CMD_GP_RedPacketsOpenResult pResult = (CMD_Plaza.CMD_GP_RedPacketsOpenResult)DataConvert.BytesToStruct(pData, typeof(CMD_Plaza.CMD_GP_RedPacketsOpenResult), false);

        // Opening removes the packet, then grants its items. The plaza shows a popup; the fish
        // scene also updates the player's seat display.
        if (DataStorage.RedPacketsDty.ContainsKey(pResult.dwID))
        {
            DataStorage.RedPacketsDty.Remove(pResult.dwID);
        }

        if (pResult.wCount > 0)
        {
            
            List<GlobalDef.tagPropItemInfo> propItemList = new List<GlobalDef.tagPropItemInfo>();
            for (int i = 0; i < pResult.wCount && i < pResult.PropItem.Length; ++i)
            {
                propItemList.Add(pResult.PropItem[i]);
            }

            DataStorage.UpdateUserPropCount(propItemList, false);


            if (GameScene.CheckScene(GameScene.ScenePlaza))
            {
                UIPlaza.instance.UpdateGoldAndDiamond();
                UIPublicPanelGetItem.instance.Set(propItemList).Show();
            }
            else if (GameScene.CheckScene(GameScene.SceneFish))
            {
                GameLogic.instance.UpdateSelfGoldAndDiamondAndPropCount(propItemList);
                UIPublicPanelGetItem.instance.Set(propItemList).Show();
            }
        }
    }

    public void SolveGetRedPacketResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Adds or replaces the packet by dwID. Person-info packets refresh the plaza panel, and
        // fish-room packets play a drop at screen centre for the local chair.
        GlobalDef.tagRedPacketsInfo pResult = (GlobalDef.tagRedPacketsInfo)DataConvert.BytesToStruct(pData, typeof(GlobalDef.tagRedPacketsInfo), true);

        if (DataStorage.RedPacketsDty.ContainsKey(pResult.dwID))
        {
            DataStorage.RedPacketsDty.UpdateValue(pResult.dwID, pResult);
        }
        else
        {
            DataStorage.RedPacketsDty.Add(pResult.dwID, pResult);
        }

        if (GameScene.CheckScene(GameScene.ScenePlaza))
        {
            if (pResult.wType == CMD_Plaza.RED_PACKET_TYPE_PERSONINFO)
            {
                UIPanelPersonInfo.instance.SetFreeRedPackets();
            }
        }
        else if (GameScene.CheckScene(GameScene.SceneFish))
        {
            if (pResult.wType == CMD_Plaza.RED_PACKET_TYPE_FISHROOM)
            {
                UIDropsCtr.instance.DropRedPackets(GameLogic.s_iSelfChairID, pResult.wRedLevel, 1, Util.GetSceenMiddlePos());
            }
        }
    }

    private void SolveRedPacketShowLevelConfigResult(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // A size mismatch is only logged. The table is rebuilt from exactly three LevelConfig
        // entries keyed by wType.
        if (wDataSize != DataConvert.GetStructSize(typeof(GlobalDef.tagRedPacketsShowLevelConfig)))
        {
            Debug.Log(TAG + "红包解锁配置数据长度异常，收到的长度：" + wDataSize);
        }

        GlobalDef.tagRedPacketsShowLevelConfig pShowLevelConfig = (GlobalDef.tagRedPacketsShowLevelConfig)DataConvert.BytesToStruct(pData, typeof(GlobalDef.tagRedPacketsShowLevelConfig), false);
        DataStorage.ShowLevelConfigDty.Clear();
        for (int i = 0; i < 3; i++)
        {
            DataStorage.ShowLevelConfigDty.Add(pShowLevelConfig.LevelConfig[i].wType, pShowLevelConfig.LevelConfig[i]);
        }
    }
    
	/// <summary>
	/// Frees the message cache and closes the hall socket when the application exits.
	/// </summary>
	void OnApplicationQuit()
	{
        DataGameCache.FreeCache();

        GlobalUnits.Instance().CloseUserLoginSocket();
    }

    /// <summary>
    /// Measures real time spent paused with Time.realtimeSinceStartup. On resume in the fish scene
    /// GameLogic is given the gap, e.g. a pause at 100.0 s and a resume at 130.5 s gives 30.5 s. A
    /// resume with no earlier pause is skipped because m_fPauseTime is still 0.
    /// </summary>
    private void OnApplicationPause(bool value)
    {
        
        Debug.Log("OnApplicationPause:" + value);
        if(value)
        {
            //暂停
            m_fPauseTime = Time.realtimeSinceStartup;
        }
        else
        {
            //恢复
            m_fResumeTime = Time.realtimeSinceStartup;

            //游戏丢失时间
            if(m_fPauseTime>0)
            {
                m_fLostTime = m_fResumeTime - m_fPauseTime;
                //让游戏进行补偿
                if(GameScene.CheckScene(GameScene.SceneFish))
                {
                    GameLogic.instance.TimeLostCallBack(m_fLostTime);
                }
            }
        }
    }
}
