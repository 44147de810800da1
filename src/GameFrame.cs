/*
 * Acts as the hall connection's socket sink. The constructor stores the socket and publishes it as
 * GlobalUnits.userLogin. Each link event is recorded in DataGameCache and switches
 * MsgHallDeal.instance.CanSend; on a successful link, the login packet chosen by nLoginType is
 * sent at once. Received packets are not handled here: they are queued into DataGameCache under
 * the Hall type. Closing the socket drops the stored reference, so SetSocket must supply one again
 * before another login packet is sent.
 */
using UnityEngine;
using static CMD_Plaza;
using static GlobalDef;
using static SocketModule;
/// <summary>
/// 客户端内核
/// </summary>
public class GameFrame : CMD_Plaza, ITCPSocketSink
{
    const string TAG = "GameFrame-> ";
    protected TCPSocket m_ClientSocket = null;
    public GameFrame(ref TCPSocket socket)
    {
        m_ClientSocket = socket;
        GlobalUnits.userLogin = null;
        GlobalUnits.userLogin = socket;
    }

    /// <summary>
    /// 设置客户端Socket
    /// </summary>
    /// <param name="socket"></param>
    public void SetSocket(TCPSocket socket)
    {
        m_ClientSocket = socket;
    }

    /// <summary>
    ///  TCPSocket连接回调
    /// </summary>
    /// <param name="enCode">连接结果</param>
    /// <param name="nLoginType">登录类型</param>
    /// <remarks> 0-外网请求(1:快速登陆,2:游戏登陆,3-账号登陆,5-手机账户登陆,) 登陆类型为2可以忽略</remarks>
    /// <returns></returns>
    public bool OnEventTCPSocketLink(EnLinkCode enCode, int nLoginType)
    {
        switch (enCode)
        {
            case EnLinkCode.Suc:
                {
                    // The link result is queued first for every code, so listeners see the connect
                    // event before the server's login reply.
                    DataGameCache.PushSocketEventData(DataGameCache.EnSocketType.Hall, 0, (int)enCode);
                    MsgHallDeal.instance.CanSend = true;
                    if (nLoginType == 0)
                    {
                        // Type 0 only logs; no packet is sent.
                        Debug.Log("GameFrame-> OnEventTCPSocketLink>>> : 登录类型为空......");
                    }
                    else if (nLoginType == 1)  //快速登陆
                    {
                        SendLogonPacket(1);
                    }
                    else if (nLoginType == 3) //账号登陆
                    {
                        // Type 3 goes through SendQuickLogonPacket. Type 2 and any other value
                        // send nothing.
                        SendQuickLogonPacket(); //账号登陆与快速登陆公用一个方法
                    }
                    else if (nLoginType == 5) //手机账户登陆
                    {
                        SendLogonPacket(5);
                    }

                }
                break;
            // Failure and interruption both stop further hall sends and still queue the code.
            case EnLinkCode.Fail:
            case EnLinkCode.Interrupt:
                {
                    MsgHallDeal.instance.CanSend = false;
                    DataGameCache.PushSocketEventData(DataGameCache.EnSocketType.Hall, 0, (int)enCode);
                }
                break;
            default:
                {
                    DataGameCache.PushSocketEventData(DataGameCache.EnSocketType.Hall, 0, (int)enCode);
                    break;
                }
        }

        // Returns true for every link code.
        return true;
    }

    /// <summary>
    /// TCPSocket连接关闭回调
    /// </summary>
    /// <param name="nCode">关闭代码</param>
    /// <returns></returns>
    public bool OnEventTCPSocketShut(EnShutCode nCode)
    {
        // Unlike the link callback, this pushes no event to DataGameCache; it only blocks sending
        // and drops the socket.
        MsgHallDeal.instance.CanSend = false;
        m_ClientSocket = null;
        return true;
    }

    /// <summary>
    /// TCPSocket数据读取回调
    /// </summary>
    /// <param name="Command">命令和子命令</param>
    /// <param name="pData">数据包</param>
    /// <param name="wDataSize">数据大小</param>
    /// <returns></returns>
    public bool OnEventTCPSocketRead(CMD_Command Command, byte[] pData, ushort wDataSize)
    {
        // Every packet is queued under the Hall data type and handled later by whatever drains
        // DataGameCache.
        DataGameCache.PushData(DataGameCache.EnDataType.Hall, Command, pData, wDataSize);
        return true;
    }

    /// <summary>
    /// 发送登陆包
    /// </summary>
    public void SendLogonPacket(int loginType)
    {
        // Sends cbLogonType 0 and the stored szPassWord string as it is, without the conversion
        // SendQuickLogonPacket applies.
        CMD_GP_PhoneLogonByAccounts LogonByAccounts = new CMD_GP_PhoneLogonByAccounts();
        string szPassWord = GlobalUnits.s_gUserData.szPassWord;
        LogonByAccounts.dwPlazaVersion = 1835041u;
        LogonByAccounts.uChannelID = (uint)Constant.c_nUnionid;
        LogonByAccounts.uSiteID = (uint)Constant.c_nSiteid;
        LogonByAccounts.cbLogonType = 0;
        // cbSystemType is 1 only in the iPhone player and 2 on every other platform, the editor
        // included.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LogonByAccounts.cbSystemType = 1;
        }
        else
        {
            LogonByAccounts.cbSystemType = 2;
        }
        LogonByAccounts.cbSpID = 2;
        byte[] AccountsByte = DataConvert.StringToByte(GlobalUnits.s_gUserData.szAccounts);
        // The account and password are fitted to fixed fields of 32 and 33 bytes so the struct
        // serializes to a fixed layout.
        LogonByAccounts.szAccounts = DataConvert.GetFixLengByteGroup(AccountsByte, 32);
        byte[] bPassWord = DataConvert.StringToByte(szPassWord);
        LogonByAccounts.szPassWord = DataConvert.GetFixLengByteGroup(bPassWord, 33);
        byte[] szSendData = DataConvert.StructToBytes(LogonByAccounts);
        // Uses main command 1 with the phone-accounts sub command; the length comes from the
        // serialized struct.
        m_ClientSocket.SendData(1, (ushort)LOGON_SUBCMD.SUB_GP_LOGON_PHONE_ACCOUNTS, szSendData, (ushort)szSendData.Length);
    }

    /// <summary>
    /// 发送账号登陆包
    /// </summary>
    public void SendQuickLogonPacket()
    {
        CMD_GP_PhoneLogonByAccounts LogonByAccounts = new CMD_GP_PhoneLogonByAccounts();

        string szAccounts = GlobalUnits.s_gUserData.szAccounts;
        string szPassWord = GlobalUnits.s_gUserData.szPassWord;
        // The password is trimmed and passed through MD5Help.GetMD5Code1, and that result is what
        // goes into the packet.
        string szMD5Password = MD5Help.GetMD5Code1(szPassWord.Trim());

        LogonByAccounts.dwPlazaVersion = 1835041u;
        LogonByAccounts.uChannelID = (uint)Constant.c_nUnionid;
        LogonByAccounts.uSiteID = (uint)Constant.c_nSiteid;
        // cbLogonType 1 sets this packet apart from SendLogonPacket's 0; otherwise the two packets
        // carry the same fields.
        LogonByAccounts.cbLogonType = 1;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LogonByAccounts.cbSystemType = 1;
        }
        else
        {
            LogonByAccounts.cbSystemType = 2;
        }
        LogonByAccounts.cbSpID = 2;
        byte[] bAccounts = DataConvert.StringToByte(szAccounts.Trim());
        byte[] bPassWord = DataConvert.StringToByte(szMD5Password);
        LogonByAccounts.szAccounts = DataConvert.GetFixLengByteGroup(bAccounts, 32);
        LogonByAccounts.szPassWord = DataConvert.GetFixLengByteGroup(bPassWord, 33);
        byte[] szSendData = DataConvert.StructToBytes(LogonByAccounts);

        // The user data keeps the untrimmed account but replaces szPassWord with the converted
        // value sent in the packet.
        GlobalUnits.s_gUserData.szAccounts = szAccounts;
        GlobalUnits.s_gUserData.szPassWord = szMD5Password;

        // Sent with the same command pair as SendLogonPacket.
        m_ClientSocket.SendData(1, (ushort)LOGON_SUBCMD.SUB_GP_LOGON_PHONE_ACCOUNTS, szSendData, (ushort)szSendData.Length);
    }
}
