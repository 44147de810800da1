/// <summary>
/// Globals of the client: the logged-in user, the hall and room sockets and the server list.
/// </summary>
public class GlobalUnits
{
    public static GlobalFrame.TagGlobalUserData s_gUserData;

    //hall connection
    public static TCPSocket userLogin;
    //room connection
    public static TCPSocket roomLogin;

    private static GlobalUnits s_Instance;

    private ServerListManager m_ServerListManager = new ServerListManager();

    //channel id (the server sends it with the logon success)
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
