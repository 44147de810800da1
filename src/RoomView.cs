/*
 * Client side of a game-room TCP connection: socket callbacks are forwarded into DataGameCache
 * queues or DataGameDeal flags, and the send methods build the room's request packets (logon, sit,
 * stand, leave, ready, online reward, game messages). A successful link immediately sends the
 * logon packet, and Reconnect resends it on a live socket. The local player (m_pMeUserItem), the
 * four-slot seat array m_pTableUser and the UserManager are static, so every instance and static
 * helpers such as SwitchViewChairID and GetUserData read the same state. The socket-taking
 * constructor must run before any send method, since only it stores m_ClientSocket.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//房间视图
public class RoomView : CMD_Game, ITCPSocketSink
{
    private const string TAG = "RoomView-> ";

    public const byte SR_CREATE_ERROR = 0;						//创建失败
    public const byte SR_CREATE_SUCCESS = 1;					//创建成功
    public const byte SR_ALREADY_EXIST = 2;						//已经存在


    public static bool m_bLoginFinsh = false;
    /// <summary>
    /// 是否尝试重新连接      
    /// </summary>
    public static bool m_TryConnect = false;

    public static RoomView m_RoomInstance = null;

    /// <summary>
    /// Indexed by server chair ID, so only chairs 0 to 3 fit. It is shared by all instances and
    /// refilled by OnPerpareGame.
    /// </summary>
    public static UserItem[] m_pTableUser = new UserItem[4];//玩家数组

    protected byte m_cbGameStatus;

    public ushort m_wGameGenre;
    public UInt32 m_dwVideoAddr;

    public byte m_cbHideUserInfo = 0;
    public ushort m_wMatchType = 0;
    public byte m_cbFrameType = 0;

    /// <summary>
    /// Static so SwitchViewChairID can read it. It stays 0 until the socket constructor sets it to
    /// 4, and while it is 0 SwitchViewChairID returns 0 for every chair.
    /// </summary>
    private static ushort m_wPlayerCount;
    /// <summary>
    /// 游戏类型
    /// </summary>
    private ushort m_wKindID;
    /// <summary>
    /// 游戏房间ID
    /// </summary>
    private ushort m_wRoomID;

    /// <summary>
    /// Both start as INVALID_TABLE and INVALID_CHAIR; OnBnClickedAutoSit reads any other value as a
    /// request still waiting for a reply.
    /// </summary>
    private ushort m_wReqTableID;
    private ushort m_wReqChairID;

    /// <summary>
    /// Starts at ServiceStatus_Null.
    /// </summary>
    private EnServiceStatus m_ServiceStatus = EnServiceStatus.ServiceStatus_Null;
    private ListServer m_pListServer;
    //连接socket
    private TCPSocket m_ClientSocket;

    public static IUserItem m_pMeUserItem;				//自己信息
    public static UserManager m_UserManager;

    private GlobalDef.TagGameServiceOptionEx m_GameServiceOptionEx;

    public RoomView()
    {
    }

    /// <summary>
    /// The socket is stored both here and in GlobalUnits.roomLogin. Creating the UserManager
    /// replaces its static user dictionary, so every user known from an earlier room is dropped.
    /// </summary>
    public RoomView(ref TCPSocket socket)
    {
        m_wPlayerCount = 4;
        m_wReqTableID = GlobalDef.INVALID_TABLE;//65535
        m_wReqChairID = GlobalDef.INVALID_CHAIR;//65535
        m_ClientSocket = socket;
        GlobalUnits.roomLogin = socket;
        m_pMeUserItem = null;
        m_UserManager = new UserManager();
    }

    /// <summary>
    /// 连接结果
    /// </summary>
    /// <param name="enCode">En code.</param>
    /// <param name="nLoginType">登录类型</param>
    public bool OnEventTCPSocketLink(SocketModule.EnLinkCode enCode, int nLoginType)
    {
        // Every link result is queued for the room socket before anything else happens; only a
        // successful link goes on to send the logon packet.
        DataGameCache.PushSocketEventData(DataGameCache.EnSocketType.Room, DataGameCache.SocketEventType.Link, (int)enCode);

        if (enCode != SocketModule.EnLinkCode.Suc)
        {
            Debug.Log(TAG + "OnEventTCPSocketLink >>> : 连接失败......");
            return true;
        }
        SendLogonPacket();
        return true;
    }

    /// <summary>
    /// 关闭事件
    /// </summary>
    /// <param name="nCode">Code.</param>
    public bool OnEventTCPSocketShut(SocketModule.EnShutCode nCode)
    {
        // Close events are only queued; no reconnection is started here.
        DataGameCache.PushSocketEventData(DataGameCache.EnSocketType.Room, DataGameCache.SocketEventType.Close, (int)nCode);


        return true;
    }

    /// <summary>
    /// 连接服务器失败
    /// </summary>
    public bool OnEventTCPSocketConnectFailed()
    {
        Debug.Log(TAG + "连接服务器失败");
        // Failure is reported through a static flag for other code to read, not through the return
        // value, which is true in every case.
        DataGameDeal.s_bSocketFailed = true;
        return true;
    }

    public bool OnEventTCPSocketConnectInterrupt()
    {
        Debug.Log(TAG + "网络连接中断");
        DataGameDeal.s_bSocketInterrupt = true;
        return true;
    }

    /// <summary>
    /// 读取事件
    /// </summary>
    /// <param name="Command">Command.</param>
    /// <param name="pData">Data.</param>
    /// <param name="wDataSize">Size.</param>
    public bool OnEventTCPSocketRead(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Packets are not parsed here; each one is queued as room data with its command and size
        // for later handling.
        DataGameCache.PushData(DataGameCache.EnDataType.Room, Command, pData, wDataSize);
        return true;
    }

    public void SendGetOneOnLineReward(ushort uOnlineRewardTypeID)
    {
        // An index past the end of the reward type table sends nothing instead of throwing.
        if (GlobalDef.g_dwOnlineRewardType.Length > uOnlineRewardTypeID)
            SendGetOnLineReward(GlobalDef.g_dwOnlineRewardType[uOnlineRewardTypeID]);
    }

    public void SendGetAllOnLineReward()
    {
        Debug.Log(TAG + "一键领取在线奖励");
        // Skips the type table and sends one fixed value in a single packet.
        SendGetOnLineReward(131071); //全部领取
    }

    private void SendGetOnLineReward(UInt32 uOnlineRewardType)
    {
        CMD_GR_GET_ONLINEREWARD packet = new CMD_GR_GET_ONLINEREWARD();
        packet.uOnlineRewardType = uOnlineRewardType;
        byte[] buff = DataConvert.StructToBytes(packet);
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_USER, SUB_GR_GET_ONLINEREWARD, buff, (ushort)buff.Length);
    }

    //发送站起消息
    public bool SendStandUpPacket()
    {
        // Header-only request with no payload.
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_USER, (ushort)GlobalDef.SUB_GR_USER_STANDUP_REQ);
        return true;
    }

    public bool SendLeftRoom()
    {
        // Uses the logon main command, unlike the stand-up and leave-game requests, which go under
        // MDM_GR_USER.
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_LOGON, SUB_GR_LOGON_LEAVE);
        return true;
    }

    //发送离开消息
    public bool SendLeftGamePacket()
    {
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_USER, (ushort)GlobalDef.SUB_GR_USER_LEFT_GAME_REQ);
        return true;
    }

    //用户坐下
    public bool PerformSitDownAction(ushort wTableID, ushort wChairID)
    {
        return true;
    }

    //登录房间
    public bool SendLogonPacket()
    {
        //构造数据
        GlobalFrame.TagGlobalUserData pGlobalUserData = GlobalUnits.s_gUserData;

        //变量定义
        CMD_GR_LogonByUserID LogonByUserID = new CMD_GR_LogonByUserID();
        //变量定义
        LogonByUserID.bAndroid = 0;
        // The user ID comes from the global user data. OnEventTCPSocketLink and Reconnect call
        // this only once the socket is connected.
        LogonByUserID.dwUserID = pGlobalUserData.dwUserID;
        LogonByUserID.dwPlazaVersion = 1;
        //ID信息
        LogonByUserID.uChannelID = (UInt32)(Constant.c_nUnionid);
        LogonByUserID.uSiteID = (UInt32)(Constant.c_nSiteid);


        byte[] szPassWord = DataConvert.StringToByte(GlobalUnits.s_gUserData.szPassWord);
        // The validate field is an MD5 string of a fixed text and does not depend on the user.
        byte[] szPassWordByte = DataConvert.StringToByte(MD5Help.GetMD5Code1("<VALIDATE_KEY>"));

        LogonByUserID.szPassWord = DataConvert.GetFixLengByteGroup(szPassWord, GlobalDef.LEN_PASSWORD);
        LogonByUserID.szValidate = DataConvert.GetFixLengByteGroup(szPassWordByte, GlobalDef.LEN_PASSWORD);

        byte[] buff = DataConvert.StructToBytes(LogonByUserID);
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_LOGON, (ushort)GlobalDef.SUB_GR_LOGON_USERID, buff, (ushort)buff.Length);

        return true;
    }

    //获取服务器信息
    public GlobalDef.TagGameServer GetServerInfo()
    {
        if (m_pListServer == null)
        {
            Debug.Log(TAG + "GetServerInfo >>> : 房间信息为空......");
        }
        return m_pListServer.GetItemInfo();
    }
    //自动坐下
    public void OnBnClickedAutoSit()
    {
        if (m_wReqChairID != GlobalDef.INVALID_CHAIR || m_wReqTableID != GlobalDef.INVALID_TABLE)
        {
            Debug.Log(TAG + "OnBnClickedAutoSit >>> : 上次请求还没响应......");
        }
        // Requires m_pMeUserItem to be set. A player whose status is playing sends nothing.
        if (m_pMeUserItem.GetUserData().cbUserStatus == GlobalDef.US_PLAYING)
        {
            Debug.Log(TAG + "OnBnClickedAutoSit >>> : 已经在游戏中，不能加入其他游戏......");
            return;
        }
        // The packet names no table, no chair and no password.
        SendSitDownPacket(GlobalDef.INVALID_TABLE, GlobalDef.INVALID_CHAIR, null);
    }

    //发送坐下
    //参数列表
    //wTableID：桌子号
    //wChairID：椅子号
    //pszTablePass：桌子密码
    public void SendSitDownPacket(ushort wTableID, ushort wChairID, string pszTablePass)
    {
        //构造数据
        CMD_GR_UserSitReq pSitDown = new CMD_GR_UserSitReq();
        pSitDown.wTableID = wTableID;
        pSitDown.wChairID = wChairID;
        // Without a password an empty-string array is still assigned, so the Length read in the
        // size calculation below has an array to read.
        if (pszTablePass != null)
        {
            pSitDown.szTablePass = DataConvert.StringToByte(pszTablePass);
            pSitDown.cbPassLen = (byte)pSitDown.szTablePass.Length;
        }
        else
        {
            pSitDown.szTablePass = DataConvert.StringToByte(string.Empty);
            pSitDown.cbPassLen = 0;
        }
        // The sent length is the struct size with the password array's length replaced by
        // cbPassLen. With a password the two are equal, so the whole struct goes out. With none,
        // the length of the empty-string array is subtracted and 0 is added.
        ushort wSize = (ushort)(DataConvert.GetStructSize(typeof(CMD_GR_UserSitReq)) - pSitDown.szTablePass.Length + pSitDown.cbPassLen);
        byte[] buff = DataConvert.StructToBytes(pSitDown);
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_USER, (ushort)GlobalDef.SUB_GR_USER_SITDOWN_REQ, buff, wSize);
    }

    /// <summary>
    /// 游戏规则。发送客户端准备无效
    /// </summary>
    public void OnClientKernel()
    {
        try
        {
            // Sends the frame info packet with lookon set to 0; OnPerpareGame sends the same
            // packet after rebuilding the seat array.
            GlobalFrame.CMD_GF_Info pGFInfo = new GlobalFrame.CMD_GF_Info();
            pGFInfo.bAllowLookon = 0;

            byte[] buff = DataConvert.StructToBytes(pGFInfo);

            m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GF_FRAME, (ushort)GlobalDef.SUB_GF_INFO, buff, (ushort)buff.Length);
        }
        catch (Exception e)
        {
            // Errors are logged and not rethrown, so callers cannot tell whether the packet went
            // out.
            Debug.Log(TAG + " OnClientKernel >>> : " + e.Message);
        }
    }

    /// <summary>
    /// 准备
    /// </summary>
    public void OnPerpareGame()
    {
        try
        {

            // In self-test mode a chair request, or a connect attempt when disconnected, goes out
            // before the seat rebuild below.
            if (Constant.c_bSelfTest)
            {
                SendStartGame();
            }
            // Needs m_pMeUserItem to be set; its table ID decides who is seated. If that ID is
            // INVALID_TABLE, nobody is added and the array stays empty.
            GlobalDef.TagUserData data = m_pMeUserItem.GetUserData();
            Array.Clear(m_pTableUser, 0, m_pTableUser.Length);
            foreach (UserItem item in UserManager.m_AllUserItem.Values)
            {
                // Rebuilds m_pTableUser from every known user at our table before telling the
                // server the frame is ready. Entries from earlier tables are cleared first.
                if (data.wTableID != GlobalDef.INVALID_TABLE && item.GetTableID() == data.wTableID)
                {

                    m_pTableUser[item.GetChairID()] = item;
                    // Each user at the table is reported to MsgGameDeal by chair, in dictionary
                    // order.
                    MsgGameDeal.instance.OnUserSitTable(item.m_UserData.wChairID);
                }

            }

            GlobalFrame.CMD_GF_Info pGFInfo = new GlobalFrame.CMD_GF_Info();
            pGFInfo.bAllowLookon = 0;

            byte[] buff = DataConvert.StructToBytes(pGFInfo);

            m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GF_FRAME, (ushort)GlobalDef.SUB_GF_INFO, buff, (ushort)buff.Length);
        }
        catch (Exception e)
        {
            // Any exception in the rebuild, such as a chair ID past the four slots, is logged
            // here, and the frame info packet is then not sent.
            Debug.Log(TAG + " OnClientKernel >>> : " + e.Message);
        }
    }

    /// <summary>
    /// 请求座椅
    /// </summary>
    public void SendStartGame()
    {
        // When disconnected, only Connect is called. The resulting link sends the logon packet,
        // and no chair request follows from this call on that path.
        if (m_ClientSocket.IsConnected())
        {
            ChangeTable();
        }
        else
        {
            m_ClientSocket.Connect();
        }
    }

    /// <summary>
    /// 换桌子
    /// </summary>
    public void ChangeTable()
    {
        // A seated player is stood up first, so the stand-up packet goes out on the socket before
        // the chair request.
        if (m_pMeUserItem.GetUserData().wTableID != GlobalDef.INVALID_TABLE)
            SendStandUpPacket();

        // Null payload with size 0 sends only the command.
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_USER, (ushort)GlobalDef.SUB_GR_USER_CHAIR_REQ, null, 0);
    }

    /// <summary>
    /// 发送准备
    /// </summary>
    public void SendUserReady()
    {
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GF_FRAME, (ushort)GlobalDef.SUB_GF_USER_READY);
    }


    /// <summary>
    /// 发送离开读写
    /// </summary>
    public void SendLeftGame()
    {
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GR_USER, (ushort)GlobalDef.SUB_GR_USER_LEFT_GAME_REQ);
    }

    /// <summary>
    /// 在游戏中的视图位置
    /// </summary>
    /// <returns>The view chair I.</returns>
    /// <param name="wChairID">椅子.</param>
    public static ushort SwitchViewChairID(ushort wChairID)
    {
        if (m_wPlayerCount == 0)
        {
            return 0;
        }

        // Rotates seats so the local player lands on a fixed view slot. Example with 4 players and
        // own chair 1: own chair gives 1+4-1=4, plus 2 is 6, and 6%4=2; chair 3 gives 3+4-1=6,
        // plus 2 is 8, and 8%4=0. Adding m_wPlayerCount before subtracting keeps the sum from
        // going below zero. Requires m_pMeUserItem to be set.
        ushort wViewChairID = (ushort)(wChairID + m_wPlayerCount - m_pMeUserItem.GetChairID());
        // For counts 2 to 8 the offset is m_wPlayerCount/2 rounded down. Any other count gets no
        // offset, which puts the local player at view 0.
        switch (m_wPlayerCount)
        {
            case 2:  { wViewChairID += 1; break; }
            case 3:  { wViewChairID += 1; break; }
            case 4:  { wViewChairID += 2; break; }
            case 5:  { wViewChairID += 2; break; }
            case 6:  { wViewChairID += 3; break; }
            case 7:  { wViewChairID += 3; break; }
            case 8:  { wViewChairID += 4; break; }
        }

        return (ushort)(wViewChairID % m_wPlayerCount);
    }

    public static GlobalDef.TagUserData GetUserData(ushort wChairID)
    {
        // An empty seat returns a default-initialized struct, so callers get zeroed fields rather
        // than null. wChairID must be below 4, or indexing the array throws.
        GlobalDef.TagUserData pIUserData = new GlobalDef.TagUserData();
        // The array is created with the class and never set to null here. An empty slot takes
        // the else branch.
        if (m_pTableUser != null && m_pTableUser[wChairID] != null)
        {
            pIUserData = m_pTableUser[wChairID].m_UserData;
        }
        else
        {
            Debug.Log("GetUserData >>> : 桌子用户不存在......");
        }

        return pIUserData;
    }

    public static GlobalDef.TagUserData GetTagUserData(UInt32 dwUserID)
    {
        // Looks the user up in UserManager's static dictionary, so it finds any known user, not
        // only those at this table. A miss returns a default-initialized struct.
        GlobalDef.TagUserData pIUserData = new GlobalDef.TagUserData();
        var pUserItem = m_UserManager.SearchUserByUserID(dwUserID);
        if (pUserItem != null)
        {
            // A user ID not in UserManager returns null from the search, and takes the else
            // branch.
            pIUserData = pUserItem.m_UserData;
        }
        else
        {
            Debug.Log(TAG + "SearchUserByUserID >>> : 桌子用户不存在......");
        }

        return pIUserData;
    }

    public bool IsSocketConnected()
    {
        // With no socket stored, as after the parameterless constructor, this counts as
        // disconnected.
        if (m_ClientSocket != null)
        {
            return m_ClientSocket.IsConnected();
        }
        return false;
    }

    public static ushort GetMeChairID()
    {
        // Before the local user is known, this returns INVALID_CHAIR instead of throwing.
        if (m_pMeUserItem == null)
        {
            return GlobalDef.INVALID_CHAIR;
        }
        return m_pMeUserItem.GetChairID();
    }

    /// <summary>
    /// 发送游戏消息
    /// </summary>
    /// <param name="wSubCmd">子命令.</param>
    /// <param name="pData">数据.</param>
    /// <param name="wDataSize">数据长度.</param>
    public void SendGameMessage(ushort wSubCmd, byte[] pData, ushort wDataSize)
    {
        // All in-game traffic uses the MDM_GF_GAME main command. Callers choose only the sub
        // command and payload, and wDataSize is passed on as given.
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GF_GAME, wSubCmd, pData, wDataSize);

    }

    /// <summary>
    /// 发送游戏消息
    /// </summary>
    /// <param name="wSubCmd">子命令.</param>
    public void SendGameMessage(ushort wSubCmd)
    {
        m_ClientSocket.SendData((ushort)GlobalDef.MainCmdID.MDM_GF_GAME, wSubCmd);
    }

    /// <summary>
    /// 获取财富等级索引
    /// </summary>
    /// <param name="dwScore">玩家分数.</param>
    public static UInt32 GetLevelIndex(UInt32 dwScore)
    {
        return 0;
    }

    /// <summary>
    /// 尝试重新连接
    /// </summary>
    public bool Reconnect()
    {
        // Only resends the logon on a connection that is already live. It opens no connection and
        // returns false when there is none.
        if (m_ClientSocket != null && m_ClientSocket.IsConnected())
        {
            SendLogonPacket();
            return true;
        }
        return false;
    }

    private enum EnServiceStatus
    {
        ServiceStatus_Null = 0,							//无效状态
        ServiceStatus_Connecting,						//正在连接
        ServiceStatus_EfficacyUser,						//效验帐号
        ServiceStatus_RecvConfigInfo,					//效验信息
        ServiceStatus_RecvRoomInfo,						//接受信息
        ServiceStatus_Serviceing,						//房间服务
        ServiceStatus_NetShutDown,						//网络关闭
    };
}
