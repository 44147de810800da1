using System;

/// <summary>
/// The sending half of TCPSocket: header + body, encrypted, written with SendDataBuffer.
/// </summary>
public partial class TCPSocket
{
    // Sends come from the main thread and from the read thread (keep-alive echo); the cipher order
    // must match the write order.
    private readonly object m_SendLock = new object();

    public void SendData(ushort wMainCmdID, ushort wSubCmdID)
    {
        SendData(wMainCmdID, wSubCmdID, null, 0);
    }

    /// <summary>
    /// Sends the first wDataSize bytes of pData (pData may be null when wDataSize is 0).
    /// </summary>
    public void SendData(ushort wMainCmdID, ushort wSubCmdID, byte[] pData, ushort wDataSize)
    {
        GlobalDef.CMD_Head head = new GlobalDef.CMD_Head();
        head.CmdInfo.wPacketSize = (ushort)(GlobalFrame.SOCKET_HEAD + wDataSize);
        head.CommandInfo.wMainCmdID = wMainCmdID;
        head.CommandInfo.wSubCmdID = wSubCmdID;

        byte[] cbBuffer = new byte[head.CmdInfo.wPacketSize];
        DataConvert.StructToBytes(head).CopyTo(cbBuffer, 0);
        if (wDataSize > 0)
        {
            Array.Copy(pData, 0, cbBuffer, GlobalFrame.SOCKET_HEAD, wDataSize);
        }

        lock (m_SendLock)
        {
            m_MDHelp.EncryptBuffer(ref cbBuffer, head.CmdInfo.wPacketSize);
            SendDataBuffer(cbBuffer);
        }
    }
}
