/// <summary>
/// Globals of the client: the logged-in user, the hall and room sockets and the server list.
/// </summary>
public class GlobalUnits
{
    public static GlobalFrame.TagGlobalUserData s_gUserData;

    //大厅连接
    public static TCPSocket userLogin;
    //房间连接
    public static TCPSocket roomLogin;

    private static GlobalUnits s_Instance;

    private ServerListManager m_ServerListManager = new ServerListManager();

    //渠道号（登录成功时服务器返回）
    public uint ChannelID { get; set; }

    public static GlobalUnits Instance()
    {
        if (s_Instance == null)
        {
            s_Instance = new GlobalUnits();
        }
        return s_Instance;
    }

    public void CloseRoomLoginSocket()
    {
        if (roomLogin != null)
        {
            roomLogin.CloseSocket();
        }
    }

    public void CloseUserLoginSocket()
    {
        if (userLogin != null)
        {
            userLogin.CloseSocket();
        }
    }

    public ServerListManager GetSeverListManager()
    {
        return m_ServerListManager;
    }
}
