/*
 * Sends the lobby's network requests and reacts to lobby login and socket events, choosing each
 * reaction by the current GameScene. Request methods pack their fields into CMD_Plaza structs or
 * raw user-ID bytes and serialize them with DataConvert.StructToBytes. They then pass the bytes to
 * the SendData overloads, which drop the request while CanSend is false and, when the user-login
 * socket is down, restart the reconnect coroutine instead of sending. The login callbacks run in
 * sequence: success clears ReconnectState, finish queues the startup data requests and loads the
 * next scene, and failure closes both sockets before showing an error. ReconnectState is static
 * and is shared by the reconnect coroutine, the send path and the failure handler.
 */
using UnityEngine;
using System.Collections;
using RENLADOR;

public class MsgHallDeal : MonoBehaviour {
    const string TAG = "MsgHallDeal-> ";
    /// <summary>
    /// 主（大厅）界面里的数据处理
    /// 与大厅有关的一些功能
    /// （好友，邮件等）
    /// </summary>

    /// <summary>
    /// 模拟单一的类
    /// </summary>
    public static MsgHallDeal instance=null;
    /// <summary>
    /// Seconds that ReconnectHallSocket waits before calling LoginConnectCtr.Reconnect; as a static
    /// field it is shared by every MsgHallDeal object.
    /// </summary>
    private static float s_fReconnectWaitTime;
    private WaitForSeconds m_wait2s = new WaitForSeconds(2);

    /// <summary>
    /// 保证 游戏中打开xxx窗口,退出游戏后 游戏里大厅按钮不会出现
    /// </summary>
    [HideInInspector]
    public bool m_bWaitCloseGame = false;
    /// <summary>
    /// Set by the hall branch of OutOfSizeCallBack right after it closes the user-login socket;
    /// like m_bWaitCloseGame, it is not reset anywhere in this class.
    /// </summary>
    [HideInInspector]
    public bool m_bWaitCloseHall = false;
    /// <summary>
    /// The first MsgHallDeal to wake becomes instance and keeps it; any later copy returns early
    /// and is never registered, though it still exists as a component.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            return;
        }
        instance = this;
    }

    //平台
    public void SocketFailedDeal()
    {
        // Only Room and STARTUP react, and a failed connect in any other scene is silent. Room
        // gets a short tip in the plaza, while STARTUP gets a panel asking the player to check the
        // network or try later.
        if (GameScene.CheckScene(GameScene.Room))
        {
            UIPlaza.instance.ShowTip("连接房间失败！");
        }
        else if (GameScene.CheckScene(GameScene.STARTUP))
        {
            UIPublicPanelTip.instance.Show("连接服务器失败，请检查网络或者稍后再试！", null);
        }
    }
    public void SocketInterruptDeal()
    {
        // Auto-fire is stopped first so that it is already off when the in-game error-exit tip
        // appears; Room uses the plaza's own error-exit tip, and other scenes ignore the
        // interruption.
        if (GameScene.CheckScene(GameScene.Game))
        {
            GameLogic.instance.CloseAutoFire();
			UICtr.instance.ShowTipErrorExit("网络连接中断！");
        }
		else if(GameScene.CheckScene(GameScene.Room))
        {
			UIPlaza.instance.ShowTipErrorExit("网络连接中断！");
        }
    }
    /// <summary>
    /// 消息数量超限回调
    /// </summary>
    void OutOfSizeCallBack()
    {
		// In the first branch, m_bWaitCloseGame makes the room socket close only once, however
		// many overflow callbacks arrive; the second branch has no such flag check and closes the
		// user-login socket on every call.
		if (GameScene.CheckScene2(4))
		{
			//游戏中
			if (!m_bWaitCloseGame)
			{
				Debug.Log("消息数量超限，关闭socket");
				GlobalUnits.Instance().CloseRoomLoginSocket();
				m_bWaitCloseGame = true;
			}
		}
		else if(GameScene.CheckScene2(3))
		{
            //大厅里
            Debug.Log("OutOfSizeCallBack 关闭大厅socket");
            GlobalUnits.Instance().CloseUserLoginSocket();
			m_bWaitCloseHall = true;
		}
    }
    /// <summary>
    /// The scene decides the delayed action: in Game it hands off to MsgGameDeal.CBCloseClientDo,
    /// in Room the plaza exits the hall, and elsewhere nothing happens.
    /// </summary>
    public void DelayDeal()
    {
        if (GameScene.CheckScene(GameScene.Game))
        {
            Debug.Log("DataGameDeal DelayDeal");
            MsgGameDeal.instance.CBCloseClientDo();
        }
        else if (GameScene.CheckScene(GameScene.Room))
        {
            UIPlaza.instance.ExitHall();
        }
    }
    /// <summary>
    /// 是否可以发送网络协议
    /// </summary>
    public bool CanSend { get; set; }
    /// <summary>
    /// After waiting s_fReconnectWaitTime seconds it asks LoginConnectCtr to reconnect;
    /// ReconnectState stays true until a login callback or StopReconnect clears it.
    /// </summary>
    IEnumerator ReconnectHallSocket()
    {
        yield return new WaitForSeconds(s_fReconnectWaitTime);
        LoginConnectCtr.instance.Reconnect();
    }
    /// <summary>
    /// True from StartReconnect until StopReconnect, OnHallLogonSuccess or a failure branch resets
    /// it; OnHallLogonFail reads it to tell a failed reconnect apart from an ordinary login
    /// rejection.
    /// </summary>
    public static bool ReconnectState { get; set; }
    public void StartReconnect()
    {
        ReconnectState = true;
        // Started by string name because Unity's StopCoroutine(string) only stops coroutines begun
        // with that same string; starting it with an IEnumerator would leave StopReconnect unable
        // to cancel it.
        StartCoroutine("ReconnectHallSocket");
    }
    public void StopReconnect()
    {
        ReconnectState = false;
        StopCoroutine("ReconnectHallSocket");
    }
    /// <summary>
    /// 发送数据
    /// </summary>
    void SendData(ushort mainCmdID, ushort subCmdID)
    {
        // Every public request reaches the socket through this overload, SendEmptyData or the
        // byte-array overload, and each returns when CanSend is false. CanSend is an
        // auto-property, so it starts false and nothing is sent until something sets it true.
        if (!CanSend)
        {
            return;
        }
        //userid
        byte[] uidSign = DataConvert.StructToBytes(GlobalUnits.s_gUserData.dwUserID);
        // The payload is just the current user's dwUserID serialized, so each two-argument request
        // identifies the sender without a command struct.
        SendData(mainCmdID, subCmdID, uidSign, uidSign.Length);
    }
    /// <summary>
    /// Same CanSend gate, but the call goes out with null data and size 0, for commands that carry
    /// no body at all.
    /// </summary>
    void SendEmptyData(ushort mainCmdID, ushort subCmdID)
    {
        if (!CanSend)
        {
            return;
        }
        SendData(mainCmdID, subCmdID, null, 0);
    }
    void SendData(ushort mainCmdID, ushort subCmdID, byte[] bData)
    {
        if (!CanSend)
        {
            return;
        }
        // bData must not be null: its Length is read here, so a null array throws instead of
        // sending an empty body.
        SendData(mainCmdID, subCmdID, bData, bData.Length);
    }
    /// <summary>
    /// This is the only overload that touches the socket and the only one without a CanSend check,
    /// so requests must enter through the gated overloads. dataSize is cast to ushort, so it must
    /// stay at or below 65535.
    /// </summary>
    void SendData(ushort mainCmdID, ushort subCmdID, byte[] data, int dataSize)
    {
        if (GlobalUnits.userLogin.IsConnected())
        {
            GlobalUnits.userLogin.SendData((ushort)mainCmdID, (ushort)subCmdID, data, (ushort)dataSize);
        }
        else
        {
            // Stopping before starting keeps a single pending reconnect, so repeated sends on a
            // dead socket restart the wait instead of stacking coroutines. The payload itself is
            // dropped, not queued for after reconnection.
            StopReconnect();
            StartReconnect();
        }

    }

    /// <summary>
    /// 大厅登录成功
    /// </summary>
    /// <param name="PhoneLogonData"></param>
    public void OnHallLogonSuccess(GlobalFrame.TagGlobalUserData PhoneLogonData)
    {
        // Because the flag is cleared here, a later OnHallLogonFail shows the server's message
        // rather than the fixed reconnect-failed text.
        ReconnectState = false;
        // Midnight today plus one day and one second, so a login at any hour of a given day yields
        // 00:00:01 of the following day.
        DataStorage.DateTimeShareNextDay = System.DateTime.Today.AddDays(1).AddSeconds(1);
        // Only the startup scene shows the keep-out panel while personal info is fetched; a login
        // from Room or Game goes on without it.
        if (GameScene.CheckScene(GameScene.STARTUP))
        {
            UIPublicPanelKeepOut.instance.Show("正在获取个人信息...",true);
        }
    }
    public void OnHallLogonFail(int errcode, string msg)
    {
        Debug.Log(TAG+"OnHallLogonFail:大厅登录失败:" + errcode + "__" + msg);
        // Both sockets are closed first in every scene, so the scene branches below only deal with
        // the UI and the flags.
        GlobalUnits.Instance().CloseRoomLoginSocket();
        GlobalUnits.Instance().CloseUserLoginSocket();
        if (GameScene.CheckScene(GameScene.STARTUP))
        {
            UIPublicPanelKeepOut.instance.Hide(true);
            // msg must not be null, because Equals is called on it; an empty string falls back to
            // the generic login-failed text.
            if (msg.Equals(string.Empty))
            {
                UIPublicPanelTip.instance.Show("登录失败！", null);
            }
            else
            {
                UIPublicPanelTip.instance.Show(msg, null);
            }
        }
        else if (GameScene.CheckScene(GameScene.Room))
        {
            // If a reconnect was in progress, the flag is cleared and the fixed relogin message is
            // shown. Otherwise CanSend is set false, which blocks every later request from this
            // class, and the server's msg is shown.
            if (ReconnectState)
            {
                ReconnectState = false;
                UIPlaza.instance.ShowTipErrorExit("连接服务器失败，请重新登录！");
            }
            else
            {
                CanSend = false;
                UIPlaza.instance.ShowTipErrorExit(msg);
            }
        }
        else if (GameScene.CheckScene(GameScene.Game))
        {
            // Auto-fire is stopped before either tip is shown, the same as in SocketInterruptDeal.
            GameLogic.instance.CloseAutoFire();
			// Same rule as the room branch, but both tips go through the in-game UI
			// controller.
			if (ReconnectState)
			{
				ReconnectState = false;
				UICtr.instance.ShowTipErrorExit("连接服务器失败，请重新登录！");
			}
			else
			{
				CanSend = false;
				UICtr.instance.ShowTipErrorExit(msg);
			}
        }
    }
    /// <summary>
    /// 大厅登录完成 开始进入游戏
    /// </summary>
    public void OnHallLogonFinish()
    {
        // At startup the initial data requests go out in this order before a scene is loaded. Each
        // one passes the CanSend gate, so while CanSend is false they are dropped without notice.
        // Outside startup the keep-out panel is hidden and only a gold refresh is sent.
        if (GameScene.CheckScene(GameScene.STARTUP))
        {
            UIPublicPanelKeepOut.instance.Show("正在进入游戏...",true);
            Util.RecordLoginTime();
            // Wraps the cached DataStorage.PropInfo in a fresh CMD_GP_PropInfo for the request.
            CMD_Plaza.CMD_GP_PropInfo PropInfo = new CMD_Plaza.CMD_GP_PropInfo();
            PropInfo.PropInfo = DataStorage.PropInfo;
            SendGetPropInfo(PropInfo);
            SendGetVipExperienceList();
            SendGetVipPlusConfig();
            SendGetPhoneGunlockConfig();
            SendGetMailList();
            SendGetProvingConfigContentList();
        }
        else
        {
            UIPublicPanelKeepOut.instance.Hide(false);
            SendUpdateGold();
        }
        // This runs after the requests are issued. Room is loaded directly when AssetsLoadCtr
        // reports the assets loaded; otherwise the Loading scene is loaded.
        if (GameScene.CheckScene(GameScene.STARTUP))
        {
            if (AssetsLoadCtr.AssetLoaded)
            {
                StartCoroutine(UILogin.instance.LoadScene(GameScene.Room));
            }
            else
            {
                StartCoroutine(UILogin.instance.LoadScene(GameScene.Loading));
            }
        }
    }
    /// <summary>
    /// 冲至成功刷新界面
    /// </summary>
    /// <param name="pBankStorageGetResul"></param>
	public void BankStorgeChange(CMD_Plaza.CMD_GP_BankStorageGetResul pBankStorageGetResul)
    {
       // An lCode of 0 is the success path: the three balances are overwritten from the result and
       // the current scene's gold display is refreshed. Any other code only shows szDescribe, and
       // only in Room when the text is non-empty; Game and other scenes get no message.
       if(pBankStorageGetResul.lCode == 0)
       {
           GlobalUnits.s_gUserData.lGameGold = pBankStorageGetResul.iScore;

           GlobalUnits.s_gUserData.lDiamond = pBankStorageGetResul.lDiamond;

           // lMoney is cast to int before it is stored, so the value must fit in an int.
           GlobalUnits.s_gUserData.lRedPackage = (int)pBankStorageGetResul.lMoney;

           if(GameScene.CheckScene(GameScene.Room))
           {
               UIPlaza.instance.UpdateGoldAndDiamond();
           }
           else if(GameScene.CheckScene(GameScene.Game))
           {
               GameLogic.instance.UpdateSelfGoldAndDiamondCount();
           }
       }
       else if(GameScene.CheckScene(GameScene.Room))
       {
           string bufferDesc = DataConvert.ByteToString(pBankStorageGetResul.szDescribe, true);

           if(bufferDesc.Length > 0)
           {
               UIPlaza.instance.ShowTip(bufferDesc);
           }
       }
    }


    #region 排行榜 和签到
    /// <summary>
    /// 获取排行榜
    /// </summary>
    /// <param name="enTopType"></param>
    /// <param name="uStartIndex"></param>
    public void SendGetRankingList(CMD_Plaza.enTopType enTopType, ushort uStartIndex)
    {
        // The enum value is cast to ushort for wType, and uStartIndex is copied into wStartIndex
        // unchanged.
        CMD_Plaza.CMD_GP_GetTopInfoList pGetTopInfoList = new CMD_Plaza.CMD_GP_GetTopInfoList();
        pGetTopInfoList.wType = ((ushort)enTopType);
        pGetTopInfoList.wStartIndex = uStartIndex;

        byte[] sendData = DataConvert.StructToBytes(pGetTopInfoList);

        SendData(CMD_Plaza.MDM_GP_USER, CMD_Plaza.SUB_GP_TOP_GET, sendData);
    }

    /// <summary>
    /// 获取签到配置列表
    /// </summary>
    public void SendGetQianDaoConfig()
    {
        // Uses the two-argument SendData, so the body is the user ID; SendGetYueKaLogonReward
        // below uses SendEmptyData and sends no body.
        SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_QIANDAOCONFIG);
    }

    /// <summary>
    /// 执行签到
    /// </summary>
    public void SendGetQianDao()
    {
        SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_QIANDAO);
    }

    /// <summary>
    /// 月卡领取
    /// </summary>
    public void SendGetYueKaLogonReward()
    {
        SendEmptyData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_GETVIPMONTHREWARD);
    }

	/// <summary>
	/// 获取所有优惠配置
	/// </summary>
	public void SendGetVipPlusConfig()
	{
		SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_VIP_PLUS_CONFIG);
	}

	/// <summary>
	/// 获取奖券解锁炮台配置
	/// </summary>
	public void SendGetPhoneGunlockConfig()
	{
		SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_GUNLOCK_CONFIG);
	}

	/// <summary>
	/// 请求解锁炮台（快速）
	/// </summary>
	public void SendPhoneReqQuickUnlock(ushort uServerID)
	{
		// Only wServerID is filled in; every other field of CMD_GP_PhoneReqUnlock keeps its
		// default value.
		CMD_Plaza.CMD_GP_PhoneReqUnlock pPhoneReqUnlock = new CMD_Plaza.CMD_GP_PhoneReqUnlock();
		pPhoneReqUnlock.wServerID = uServerID;

		byte[] sendData = DataConvert.StructToBytes(pPhoneReqUnlock);

		SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_PHONE_REQ_QUICK_UNLOCK, sendData);
	}

	/// <summary>
	/// 获取记牌卡、自动兑换开关配置
	/// </summary>
	public void SendGetVipExperienceList()
	{
		SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_VIP2_EXPERIENCE_LIST);
	}

    /// <summary>
    /// 获取钻石金币互兑列表
    /// </summary>
    public void SendGetDiamondGoldExchangeList()
    {
        SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_DIAMOND_GOLD_EXCHANGE_LIST);
    }
    /// <summary>
    /// 获取该微信用户领取分享奖励
    /// </summary>
    /// <param name="sOpenID"></param>
    public void SendGetShareReward(string sOpenID, string sPhoneCode)
    {
        CMD_Plaza.CMD_GP_GetShareReward pGetShareReward = new CMD_Plaza.CMD_GP_GetShareReward();
        // Each string is converted with DataConvert.StringToByte and passed through
        // GetFixLengByteGroup with length 64 before the struct is serialized.
        pGetShareReward.szOpenID = DataConvert.GetFixLengByteGroup(DataConvert.StringToByte(sOpenID), 64);
        pGetShareReward.szMobileCode = DataConvert.GetFixLengByteGroup(DataConvert.StringToByte(sPhoneCode), 64);

        byte[] sendData = DataConvert.StructToBytes(pGetShareReward);

        SendData(CMD_Plaza.MDM_GP_LOGON, CMD_Plaza.SUB_GP_GETSHAREREWARD, sendData);
    }
    #endregion

    #region 钱柜 财富榜 vip
    /// <summary>
    /// 获取用户一个钓鱼场最高的鱼的级别
    /// </summary>
    public void SendGetUserFishParam()
    {
        // The user ID is cast to int before serialization, while the two-argument SendData
        // serializes dwUserID as it is.
        byte[] sByte = DataConvert.StructToBytes((int)GlobalUnits.s_gUserData.dwUserID);
        SendData(CMD_Plaza.MDM_GP_USER, CMD_Plaza.SUB_GP_USER_FISH_PARAM, sByte);
    }

    /// <summary>
    /// 领取vip奖励
    /// </summary>
    /// <param name="uVipLevel"></param>
    public void SendGetVipReward(uint uVipLevel)
    {
        CMD_Plaza.CMD_GP_GetVipReward pGetVipReward = new CMD_Plaza.CMD_GP_GetVipReward();
        pGetVipReward.dwVipLevel = uVipLevel;

        byte[] sendData = DataConvert.StructToBytes(pGetVipReward);

        SendData(CMD_Plaza.MDM_GP_USER, CMD_Plaza.SUB_GP_GET_VIP_REWARD, sendData);
    }
    /// <summary>
    /// 刷新存储数据
    /// </summary>
    public void SendRefreshBank()
    {
        SendData(CMD_Plaza.MDM_GP_USER, CMD_Plaza.SUB_GP_REFRESH_BANK);
    }
    /// <summary>
    /// 当前金币发送到服务器
    /// </summary>
    public void SendUpdateGold()
    {
        SendData(CMD_Plaza.MDM_GP_BANK, CMD_Plaza.SUB_GP_BANK_REFRESH);
    }
    /// <summary>
    /// 保险柜存钱（金币）
    /// </summary>
    /// <param name="lGold"></param>
    public void SafeBoxSave(long lGold)
    {
        // The deposit carries the current user's ID in dwUserID along with the amount.
        CMD_Plaza.CMD_GP_BankStorage pBankStorage = new CMD_Plaza.CMD_GP_BankStorage();
        pBankStorage.dwUserID = GlobalUnits.s_gUserData.dwUserID;
        pBankStorage.iStorageValue = lGold;

        byte[] sendData = DataConvert.StructToBytes(pBankStorage);

        SendData(CMD_Plaza.MDM_GP_BANK, CMD_Plaza.SUB_GP_BANK_STORAGE, sendData);
    }
    /// <summary>
    /// 保险柜取钱
    /// </summary>
    /// <param name="lGold"></param>
    /// <param name="sPwd"></param>
    public void SafeBoxGet(long lGold, string sPwd)
    {
        CMD_Plaza.CMD_GP_BankGet pBankGet = new CMD_Plaza.CMD_GP_BankGet();
        pBankGet.dwUserID = GlobalUnits.s_gUserData.dwUserID;
        pBankGet.iGetValue = lGold;
        //密码加密MD5
        byte[] bPassByte = DataConvert.StringToByte(MD5Help.GetMD5Code1(sPwd));

        // Only the MD5 string from MD5Help.GetMD5Code1 goes into szInsurePass, after
        // GetFixLengByteGroup with length 33; sPwd itself is never put into the packet.
        pBankGet.szInsurePass = DataConvert.GetFixLengByteGroup(bPassByte, 33);
        byte[] sendData = DataConvert.StructToBytes(pBankGet);
        SendData(CMD_Plaza.MDM_GP_BANK, CMD_Plaza.SUB_GP_BANK_GET, sendData);
    }
    #endregion

    #region 道具（背包）   //道具背包（钱柜 背包）
    /// <summary>
    /// 获取用户道具
    /// </summary>
    public void SendGetUserPropList()
    {
        // Same int-cast user-ID body as SendGetUserFishParam, sent under the props command.
        byte[] bSendData = DataConvert.StructToBytes((int)GlobalUnits.s_gUserData.dwUserID);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_MANAGER_LOADUSERPROPLIST, bSendData);
    }

    #endregion

    #region 好友
    /// <summary>
    /// 获取好友列表
    /// </summary>
    public void SendGetFriendList()
    {
        SendEmptyData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_LIST);
    }
    /// <summary>
    /// 添加好友
    /// </summary>
    /// <param name="nFriendId"></param>
    /// <param name="cbData"></param>
    public void SendFriendAdd(uint nFriendId, byte[] cbData)
    {
        CMD_Plaza.CMD_GP_FriendAdd pFriendAdd = new CMD_Plaza.CMD_GP_FriendAdd();
        pFriendAdd.dwFriendID = nFriendId;
        // cbData goes through GetFixLengByteGroup with length 33 into szProvingString and is used
        // as given, with no string conversion here.
        pFriendAdd.szProvingString = DataConvert.GetFixLengByteGroup(cbData, 33);

        byte[] sendData = DataConvert.StructToBytes(pFriendAdd);

        SendData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_ADD, sendData);
    }
    public void SendFriendDelete(uint nFriendId)
    {
        CMD_Plaza.CMD_GP_FriendDelete pFriendDelete = new CMD_Plaza.CMD_GP_FriendDelete();
        pFriendDelete.dwFriendID = nFriendId;

        byte[] sendData = DataConvert.StructToBytes(pFriendDelete);

        SendData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_DELETE, sendData);
    }
    public void SendFriendLikes(uint nFriendId)
    {
        CMD_Plaza.CMD_GP_FriendLikes pFriendLikes = new CMD_Plaza.CMD_GP_FriendLikes();
        pFriendLikes.dwFriendID = nFriendId;

        byte[] sendData = DataConvert.StructToBytes(pFriendLikes);

        SendData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_LIKES, sendData);
    }

    public void SendSendFriendMsg(int nFriendId, string sMsg)
    {
        byte[] bSendData = DataConvert.StringToByte(sMsg);
        CMD_Plaza.CMD_GP_FriendMSG pFriendMsg = new CMD_Plaza.CMD_GP_FriendMSG();
        pFriendMsg.dwFriendID = (uint)nFriendId;
        // wChatLength is the byte count of the converted text, not its character count. It is cast
        // to ushort and taken before the bytes go through GetFixLengByteGroup with length 1024.
        pFriendMsg.wChatLength = (ushort)bSendData.Length;
        pFriendMsg.szChatMessage = DataConvert.GetFixLengByteGroup(bSendData, 1024);

        byte[] sendData = DataConvert.StructToBytes(pFriendMsg);

        SendData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_SEND_FRIEND_MSG, sendData);
    }

    /// <summary>
    /// 添加好友查找
    /// </summary>
    /// <param name="uFriendId"></param>
    public void SendSearchFriend(uint uFriendId)
    {
        CMD_Plaza.CMD_GP_FriendSearch pFriendSearch = new CMD_Plaza.CMD_GP_FriendSearch();
        // The search key is stored in dwGameID, so callers pass a game ID in uFriendId.
        pFriendSearch.dwGameID = uFriendId;
        byte[] sendData = DataConvert.StructToBytes(pFriendSearch);

        SendData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_SEARCH_FRIEND, sendData);
    }
    public void SendRandFriend()
    {
        SendEmptyData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_RAND_FRIEND);
    }

    /// <summary>
    /// 获取请求验证消息
    /// </summary>
    public void SendGetFriendProvingList()
    {
        SendEmptyData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_PROVING_LIST);
    }
    /// <summary>
    /// 验证回应消息
    /// </summary>
    public void SendGetProvingConfigContentList()
    {
        SendEmptyData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_PROVING_CONTENT_LIST);
    }
    /// <summary>
    /// All three arguments are copied unchanged into CMD_GP_FriendProving, and none of them is
    /// checked here.
    /// </summary>
    public void SendFriendProving(uint uFriendID, ushort wType, ushort wAllFlag)
    {
        CMD_Plaza.CMD_GP_FriendProving pFriendProving = new CMD_Plaza.CMD_GP_FriendProving();
        pFriendProving.dwFriendID = uFriendID;
        pFriendProving.wType = wType;
        pFriendProving.wAllFlag = wAllFlag;

        byte[] sendData = DataConvert.StructToBytes(pFriendProving);

        SendData(CMD_Plaza.MDM_GP_FRIEND, CMD_Plaza.SUB_GP_FRIEND_PROVING, sendData);
    }
    #endregion

    #region 邮件系统
    /// <summary>
    /// 测试邮件
    /// </summary>
    /// <returns></returns>
    GlobalDef.tagMailInfo CreateAMail()
    {
        // Builds one mail in memory with hard-coded fields and a single attachment of prop 0 with
        // count 1000; nothing is sent.
        GlobalDef.tagMailInfo pMailInfo = new GlobalDef.tagMailInfo();

        pMailInfo.dwID = 1;
        pMailInfo.wType = 1;
        pMailInfo.wItemCount = 1;
        pMailInfo.wReadGetFlag = 0;
        pMailInfo.iSendTime = 1496992225;
        GlobalDef.tagPropItemInfo[] Array0 = new GlobalDef.tagPropItemInfo[1];
        Array0[0].dwPropID = 0;
        Array0[0].dwCount = 1000;
        pMailInfo.PropItem = Array0;
        return pMailInfo;
    }
    /// <summary>
    /// 获取我的所有邮件
    /// </summary>
    public void SendGetMailList()
    {
        SendData(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_LIST);
    }
    /// <summary>
    /// Thin wrapper over SendMail: mail type 2 with one attachment of prop 0 and count 1000, plus
    /// empty title and content strings.
    /// </summary>
    public void SendFreeGoldMail(uint uRecvUserID)
    {
        uint uiPropId = 0;

        uint uiPropNum = 1000;

        SendMail(uRecvUserID, (ushort)2, uiPropId, uiPropNum, string.Empty, string.Empty);
    }
    /// <summary>
    /// 发送玉垒（300w）游戏币
    /// </summary>
    /// <param name="uRecvUserID"></param>
    public void SendYuLeiMail(uint uRecvUserID, uint uPropID, uint uPropCount)
    {
        // Same as SendFreeGoldMail but with mail type 3 and the caller's prop ID and count.
        SendMail(uRecvUserID, (ushort)3, uPropID, uPropCount, string.Empty, string.Empty);
    }
    public void SendMail(uint uRecvUserID, ushort uMailType, uint uPropID, uint uPropCount, string sTitle, string sContent)
    {

        // Four slots are allocated but only slot 0 is filled, and wItemCount 1 marks one item. The
        // element is written in place without new, which needs tagPropItemInfo to be a value type,
        // because a reference-type element would still be null.
        GlobalDef.tagPropItemInfo[] tagPropItemInfoList = new GlobalDef.tagPropItemInfo[4];
        tagPropItemInfoList[0].dwPropID = uPropID;
        tagPropItemInfoList[0].dwCount = uPropCount;

        CMD_Plaza.CMD_GP_UserMailSend cmdGPUserMailSend = new CMD_Plaza.CMD_GP_UserMailSend();
        cmdGPUserMailSend.dwRecvUserID = uRecvUserID;
        cmdGPUserMailSend.wType = uMailType;
        cmdGPUserMailSend.wItemCount = 1;
        cmdGPUserMailSend.PropItem = tagPropItemInfoList;
        cmdGPUserMailSend.szMailTitle = new byte[21];
        cmdGPUserMailSend.szMailContant = new byte[256];
        byte[] sendData = DataConvert.StructToBytes(cmdGPUserMailSend);

        SendData(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_SEND, sendData);

    }
    /// <summary>
    /// 邮件已读
    /// </summary>
    /// <param name="uMailID"></param>
    public void SendMailRead(uint uMailID, ushort uMailType)
    {
        // Read, get-attachment and delete all send the same CMD_GP_UserMailRead body with dwID and
        // wType; only the sub-command differs.
        CMD_Plaza.CMD_GP_UserMailRead cmdGPUserMailRead = new CMD_Plaza.CMD_GP_UserMailRead();
        cmdGPUserMailRead.dwID = uMailID;
        cmdGPUserMailRead.wType = uMailType;
        byte[] sendData = DataConvert.StructToBytes(cmdGPUserMailRead);

        SendData(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_READ, sendData);
    }
    /// <summary>
    /// 领取附件
    /// </summary>
    /// <param name="uMailID"></param>
    public void SendMailGetProp(uint uMailID, ushort uMailType)
    {
        CMD_Plaza.CMD_GP_UserMailRead cmdGPUserMailRead = new CMD_Plaza.CMD_GP_UserMailRead();
        cmdGPUserMailRead.dwID = uMailID;
        cmdGPUserMailRead.wType = uMailType;
        byte[] sendData = DataConvert.StructToBytes(cmdGPUserMailRead);

        SendData(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_GETPROP, sendData);
    }
    /// <summary>
    /// 邮件删除
    /// </summary>
    /// <param name="uMailID"></param>
    public void SendMailDelete(uint uMailID, ushort uMailType)
    {
        CMD_Plaza.CMD_GP_UserMailRead cmdGPUserMailRead = new CMD_Plaza.CMD_GP_UserMailRead();
        cmdGPUserMailRead.dwID = uMailID;
        cmdGPUserMailRead.wType = uMailType;
        byte[] sendData = DataConvert.StructToBytes(cmdGPUserMailRead);

        SendData(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_DELETE, sendData);
    }
    /// <summary>
    /// 全部删除
    /// </summary>
    public void SendMailDeleteAll()
    {
        Debug.Log("删除所有邮件");
        // Uses the two-argument SendData, so the body is only the user ID and no mail IDs are
        // listed.
        SendData(CMD_Plaza.MDM_GP_MAIL, CMD_Plaza.SUB_GP_MAIL_DELETE_ALL);
    }
    #endregion

    #region 红包
    /// <summary>
    /// 获取红包列表
    /// </summary>
    public void SendGetRedPacketList()
    {
        // When Constant.s_bCancelRedPacket is set, the request is dropped here, before the CanSend
        // check in SendData. The same early return guards the unlock and open requests.
        if (Constant.s_bCancelRedPacket) return;
        SendData(CMD_Plaza.MDM_GP_REDPACKETS, CMD_Plaza.SUB_GP_REDPACKETS_LIST);
    }
    /// <summary>
    /// 红包解锁（完成任务解锁）
    /// </summary>
    /// <param name="uRedPacketID"></param>
    public void SendUnlockRedPacket(uint uRedPacketID)
    {
        if (Constant.s_bCancelRedPacket) return;
        CMD_Plaza.CMD_GP_RedPacketsUnLock pRedPacketUnLock = new CMD_Plaza.CMD_GP_RedPacketsUnLock();
        pRedPacketUnLock.dwID = uRedPacketID;

        byte[] sendData = DataConvert.StructToBytes(pRedPacketUnLock);
        SendData(CMD_Plaza.MDM_GP_REDPACKETS, CMD_Plaza.SUB_GP_REDPACKETS_UNLOCK, sendData);
    }
    
    /// <summary>
    /// 钻石解锁红包
    /// </summary>
    /// <param name="uRedPacketID"></param>
    public void SendUnlockRedPacketByDiamond(uint uRedPacketID)
    {
        CMD_Plaza.CMD_GP_RedPacketsUnLock pRedPacketUnLock = new CMD_Plaza.CMD_GP_RedPacketsUnLock();
        pRedPacketUnLock.dwID = uRedPacketID;

        byte[] sendData = DataConvert.StructToBytes(pRedPacketUnLock);
        SendData(CMD_Plaza.MDM_GP_REDPACKETS, CMD_Plaza.SUB_GP_REDPACKETS_DIAMOND_UNLOCK, sendData);
    }

    /// <summary>
    /// 红包开启（开启并领取奖励）
    /// </summary>
    /// <param name="uRedPacketID"></param>
    public void SendOpenRedPacket(uint uRedPacketID)
    {
        if (Constant.s_bCancelRedPacket) return;
        CMD_Plaza.CMD_GP_RedPacketsOpen pRedPacketsOpen = new CMD_Plaza.CMD_GP_RedPacketsOpen();
        pRedPacketsOpen.dwID = uRedPacketID;

        byte[] sendData = DataConvert.StructToBytes(pRedPacketsOpen);
        SendData(CMD_Plaza.MDM_GP_REDPACKETS, CMD_Plaza.SUB_GP_REDPACKETS_OPEN, sendData);
    }



    #endregion

    #region 道具（钱柜商店）
    /// <summary>
    /// Serializes the caller's struct as it is; OnHallLogonFinish builds one from
    /// DataStorage.PropInfo during startup.
    /// </summary>
    public void SendGetPropInfo(CMD_Plaza.CMD_GP_PropInfo PropInfo)
    {
        byte[] bSendData = DataConvert.StructToBytes(PropInfo);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_PROPINFO, bSendData);
    }
    public void SendUserPropLargess(uint uPropID, uint uLargessCount, uint uToUserID)
    {
        CMD_Plaza.CMD_GP_UserPropLargess userPropLargess = new CMD_Plaza.CMD_GP_UserPropLargess();
        userPropLargess.dwUserID = GlobalUnits.s_gUserData.dwUserID;
        userPropLargess.dwPropID = uPropID;
        // Both prop status fields are set to 1 and the sender is the current user; the overload
        // below sends a caller-built struct unchanged instead.
        userPropLargess.dwPropStatus = 1;
        userPropLargess.dwLargessPropCount = uLargessCount;
        userPropLargess.dwToUserID = uToUserID;
        userPropLargess.dwToPropStatus = 1;
        userPropLargess.wKindID = 688;//暂时使用 金花炸弹 的模处
        userPropLargess.wRoomID = 0;//不绑定任何房间
        byte[] bSendData = DataConvert.StructToBytes(userPropLargess);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_LARGESS, bSendData);
    }
    public void SendUserPropLargess(CMD_Plaza.CMD_GP_UserPropLargess UserPropLargess)
    {

        byte[] bSendData = DataConvert.StructToBytes(UserPropLargess);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_LARGESS, bSendData);
    }
    public void SendUserPropSaleSys(CMD_Plaza.CMD_GP_UserPropSaleSys UserPropSaleSys)
    {
        byte[] bSendData = DataConvert.StructToBytes(UserPropSaleSys);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_SALESYS, bSendData);
    }
    public void SendUserPropUse(CMD_Plaza.CMD_GP_UserPropUse UserPropUse)
    {

        byte[] bSendData = DataConvert.StructToBytes(UserPropUse);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_USE, bSendData);
    }
    public void SendUserPropCost(CMD_Plaza.CMD_GP_UserPropCost UserPropCost)
    {
        byte[] bSendData = DataConvert.StructToBytes(UserPropCost);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_COST, bSendData);
    }
    /// <summary>
    /// 购买道具升级填充钻石的道具（只兼容低转高，高转低的算法不确定，目前客户端没有此需求）
    /// 用钻石购买金币的道具
    /// </summary>
    /// <param name="uPropID"></param>
    /// <param name="uPropCount"></param>
    /// <param name="lTotalCostDiamond"></param>
    public void SendUserPropBuySys(uint uPropID, uint uPropCount, long lTotalCostDiamond)
    {
        // The body is a CMD_GP_UserPropBuySys header followed by one tagPropBuySys entry, and
        // dwBuyTypeCount 1 matches that single appended entry.
        CMD_Plaza.CMD_GP_UserPropBuySys pUserPropBuySys = new CMD_Plaza.CMD_GP_UserPropBuySys();
        pUserPropBuySys.dwUserID = GlobalUnits.s_gUserData.dwUserID;
        pUserPropBuySys.dwBuyTypeCount = 1;
        GlobalDef.tagPropBuySys pPropBuySys = new GlobalDef.tagPropBuySys();
        pPropBuySys.dwPropID = uPropID;
        pPropBuySys.dwBuyCount = uPropCount;
        pPropBuySys.dwPropStatus = 1;
        pPropBuySys.nCostDiamond = lTotalCostDiamond;

        byte[] bSendData = DataConvert.StructToBytes(pUserPropBuySys);
        byte[] bSendData1 = DataConvert.StructToBytes(pPropBuySys);
        // The two serialized parts are concatenated: with a header of H bytes and an entry of E
        // bytes, mergeData is H+E bytes long, with the header at offset 0 and the entry starting
        // at offset H.
        byte[] mergeData = new byte[bSendData.Length + bSendData1.Length];

        System.Array.Copy(bSendData, mergeData, bSendData.Length);
        System.Array.Copy(bSendData1, 0, mergeData, bSendData.Length, bSendData1.Length);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_BUYSYS, mergeData);
    }
    /// <summary>
    /// 使用金币购买道具（发送）
    /// </summary>
    /// <param name="uPropID"></param>
    /// <param name="uPropCount"></param>
    /// <param name="lTotalCostGold"></param>
    public void SendUserPropBuySysByGold(uint uPropID, uint uPropCount, long lTotalCostGold)
    {

        // Same header-plus-one-entry layout as SendUserPropBuySys, with the gold total carried in
        // the entry's nCostDiamond field and a different sub-command.
        CMD_Plaza.CMD_GP_UserPropBuySysByGold pUserPropBuySys = new CMD_Plaza.CMD_GP_UserPropBuySysByGold();
        pUserPropBuySys.dwUserID = GlobalUnits.s_gUserData.dwUserID;
        pUserPropBuySys.dwBuyTypeCount = 1;
        GlobalDef.tagPropBuySys pPropBuySys = new GlobalDef.tagPropBuySys();
        pPropBuySys.dwPropID = uPropID;
        pPropBuySys.dwBuyCount = uPropCount;
        pPropBuySys.dwPropStatus = 1;
        pPropBuySys.nCostDiamond = lTotalCostGold;

        byte[] bSendData = DataConvert.StructToBytes(pUserPropBuySys);
        byte[] bSendData1 = DataConvert.StructToBytes(pPropBuySys);
        byte[] mergeData = new byte[bSendData.Length + bSendData1.Length];
        System.Array.Copy(bSendData, mergeData, bSendData.Length);
        System.Array.Copy(bSendData1, 0, mergeData, bSendData.Length, bSendData1.Length);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_BUYSYS_BY_GOLD, mergeData);
    }
    /// <summary>
    /// Serializes the caller's struct unchanged under the props add sub-command.
    /// </summary>
    public void SendUserPropAdd(CMD_Plaza.CMD_GP_UserPropAdd UserPropAdd)
    {
        byte[] bSendData = DataConvert.StructToBytes(UserPropAdd);
        SendData(CMD_Plaza.MDM_GP_PROPS, CMD_Plaza.SUB_GP_USERPROP_ADD, bSendData);
    }
    #endregion

}
