/*
 * Declares the enums and interfaces shared by account, reporting, task, networking, table and user
 * code, with no implementation of its own. ITCPSocket keeps an ITCPSocketSink, and the sink's
 * three callbacks take link results, shutdown codes and incoming command data. ITableFrameView
 * works with numbered tables and chairs and hands out ITableView arrays, and both views pass
 * IUserItem arrays in and out. IUserManager looks up IUserItem objects, and IUserManagerSink takes
 * activation, update and deletion notices for them.
 */
#region


#endregion

#region C# Add 枚举
#region DCAccountType
/// <summary>
/// Only DC_Anonymous is set explicitly, so the other members count up from it: DC_Registered is 1,
/// DC_ND91 is 5, DC_Type1 is 6 and DC_Type10 is 15.
/// </summary>
public enum DCAccountType
{
    /**匿名登录*/
    DC_Anonymous = 0,
    /**注册用户登录*/
    DC_Registered,
    /**新浪微博用户登录*/
    DC_SianWeibo,
    /**QQ用户登录*/
    DC_QQ,
    /**腾讯微博用户登录*/
    DC_TencentWeibo,
    /**手机用户登录*/
    DC_ND91,

    /*自定义账号类型1*/
    DC_Type1,
    /*自定义账号类型2*/
    DC_Type2,
    /*自定义账号类型3*/
    DC_Type3,
    /*自定义账号类型4*/
    DC_Type4,
    /*自定义账号类型5*/
    DC_Type5,
    /*自定义账号类型6*/
    DC_Type6,
    /*自定义账号类型7*/
    DC_Type7,
    /*自定义账号类型8*/
    DC_Type8,
    /*自定义账号类型9*/
    DC_Type9,
    /*自定义账号类型10*/
    DC_Type10,
};
#endregion
#region DCGender
public enum DCGender
{
    DC_UNKNOWN = 0, //未知
    DC_MALE = 1,    //男
    /// <summary>
    /// Takes the next value after DC_MALE, so it is 2.
    /// </summary>
    DC_FEMALE       //女
};
#endregion
#region DCReportMode
/// <summary>
/// No member has the value 0, so a default or unset DCReportMode holds 0, which matches no named
/// mode.
/// </summary>
public enum DCReportMode
{
    /*立即发送模式*/
    DC_DEFAULT = 1, //!< @brief 玩家发生付费发生的时候立即发送，触发的时候开新线程发送
    /*登录后发送模式*/
    DC_AFTER_LOGIN  // !< @brief 在玩家登录后，清空之前所有已经记录的所有数据，此模式不用手动触发
};
#endregion
#region DCTaskType
/// <summary>
/// Values are set explicitly from 1 to 6 so each one matches the step number in its comment, and 0
/// names no task type.
/// </summary>
public enum DCTaskType
{
    DC_GuideLine = 1, //新手（step->1）
    DC_MainLine = 2, //主线（step->2）
    DC_BranchLine = 3,//支线（step->3）
    DC_Daily = 4,     //日常（step->4）
    DC_Activity = 5, //活动（step->5）
    DC_Other = 6,    //其他（step->6）
};
#endregion
#endregion

#region 接口
public interface ITCPSocket
{
    /// <summary>
    /// The sink is passed by ref, so callers must pass an assignable variable, and the
    /// implementation can write a value back into it.
    /// </summary>
    void SetTCPSocketSink(ref ITCPSocketSink socketSink);
    ITCPSocketSink GetTCPSocketSink();
    byte GetSocketStatus();
    /// <summary>
    /// Both codes default to 0, so a call with no arguments closes with zero codes.
    /// </summary>
    void CloseSocket(ushort wParam = 0, uint lParam = 0);
    void Connect(uint dwServerIP, ushort wPort);
    void Connect(string szServerIP, ushort wPort);
    void SendData(ushort wMainCmdID, ushort wSubCmdID);
    /// <summary>
    /// wDataSize is a ushort, so one payload can state at most 65535 bytes, and the overload above
    /// sends a command with no payload.
    /// </summary>
    void SendData(ushort wMainCmdID, ushort wSubCmdID, byte[] pData, ushort wDataSize);
}
public interface ITCPSocketSink
{
    bool OnEventTCPSocketLink(SocketModule.EnLinkCode nCode, int nLogonType);
    bool OnEventTCPSocketShut(SocketModule.EnShutCode nCode);
    bool OnEventTCPSocketRead(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize);
}
public interface ITableFrameView
{
    bool CreateTableFrame(object pParentWnd, uint uWndID);
    bool InitTableFrame(ushort wTableCount, ushort wPlayerCount, bool bHideInfo, GlobalDef.TagGameKind[] pGameKind, object[] pIUnknownEx);
    void DestroyTableFrame();
    void UpdateTableView(ushort wTableID, bool bMustUpdate);
    ITableView[] GetTableArrayPtr(ushort wTableID);
    bool ShowUserInfo(bool bShowUser);
    bool EnsureVisibleTable(ushort wTableID);
    bool FlashTable(ushort wTableID);
    bool FlashChair(ushort wTableID, ushort wChairID);
    ushort GetTableCount();
    ushort GetChairCount();
    bool SetUserInfo(ushort wTableID, ushort wChairID, IUserItem[] pIUserItem);
    void SetPlayFlag(ushort wTableID, bool bPlaying);
    void SetPassFlag(ushort wTableID, bool bPass);
    IUserItem[] GetUserInfo(ushort wTableID, ushort wChairID);
    /// <summary>
    /// Returns a count and writes a chair id into the ref argument, which the caller must assign
    /// before the call.
    /// </summary>
    ushort GetNullChairCount(ushort wTableID, ref ushort wNullChairID);
    bool QueryPlayFlag(ushort wTableID);
    bool QueryPassFlag(ushort wTableID);
    GlobalFrame.TagTableState[] GetTableAttrib(ushort wTableID);
}
public interface ITableView
{
    void InitTableView(ushort wTableID, ushort wChairCount, ITableFrameView[] pITableFrameView);
    bool SetUserInfo(ushort wChairID, IUserItem[] pIUserItem);
    void SetMouseDown(bool bMouseDown);
    void SetFocusFrame(bool bFocusFrame);
    void SetHoverChairID(ushort wHoverChairID);
    void SetPlayFlag(bool bPlaying);
    void SetPassFlag(bool bPass);
    void SetTableNote(string pszNote);
    IUserItem[] GetUserInfo(ushort wChairID);
    ushort GetNullChairCount(ref ushort wNullChairID);
    bool QueryFocusFrame();
    ushort QueryHoverChairID();
    bool QueryPlayFlag();
    bool QueryPassFlag();
    GlobalFrame.TagTableState[] GetTableAttrib();
}
public interface IUserItem
{
    bool GetActive();
    uint GetUserID();
    ushort GetChairID();
    string GetUserName();
    int GetUserPlayCount();
    GlobalDef.TagUserData GetUserData();
    void SetUserData(GlobalDef.TagUserData data);
    void SetUserScore(GlobalDef.tagUserScore pUserScore);
    void SetUserStatus(GlobalDef.tagUserStatus pUserStatus);
}
public interface IUserManager
{
    ushort GetOnLineCount();
    IUserItem EnumUserItem(ushort wEnumIndex);
    IUserItem SearchUserByUserID(uint dwUserID);
    IUserItem SearchUserByGameID(uint dwUserID);
}
public interface IUserManagerSink
{
    void OnUserItemAcitve(IUserItem pIUserItem);
    void OnUserItemUpdate(IUserItem pIUserItem);
    void OnUserItemDelete(IUserItem pIUserItem);
}
#endregion
