/*
 * Opens the room-server socket. Connect stores the server for Reconnect, wires a new TCPSocket to
 * a RoomView sink that it publishes as RoomView.m_RoomInstance, and picks the address by SIM
 * provider.
 */
using UnityEngine;

public class RoomConnectCtr : MonoBehaviour
{
    public const string TAG = "RoomConnectCtr-> ";
	public static RoomConnectCtr instance;
    public GlobalDef.TagGameServer m_RoomServer;

	void Awake()
	{
		instance = this;
	}

    public void Reconnect()
    {
        // Reconnects only when the stored server has a non-zero wServerID.
        if (m_RoomServer.wServerID != 0)
        {
            Connect(m_RoomServer);
        }
    }

    public void Connect(GlobalDef.TagGameServer RoomServer)
    {
        m_RoomServer = RoomServer;
        TCPSocket socket = new TCPSocket();
        socket.m_bLoginType = TCPSocket.LoginType.Login_Null;
        ITCPSocketSink iRoomSocketSink = new RoomView(ref socket);
        socket.SetTCPSocketSink(ref iRoomSocketSink);
        RoomView.m_RoomInstance = (RoomView)iRoomSocketSink;

        socket.Connect(GetIP(RoomServer.dwServerAddr), RoomServer.wServerPort);
    }

    private uint GetIP(uint[] aIp)
    {
        int index = 0;
        // Provider 1 picks address 1 and provider 2 picks address 2; 3 or any other value picks
        // address 0. If the array is too short, for example provider 2 with only two addresses, 0
        // is returned.
        switch (SDKConstant.s_iSimProvider)
        {
            case 1:
                index = 1;
                break;
            case 2:
                index = 2;
                break;
            case 3:
                index = 0;
                break;
        }
        if (aIp.Length > index)
        {
            return aIp[index];
        }
        return 0;
    }
}
