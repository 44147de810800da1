// Stands in for the game's servers: one client connection speaking the game's packet protocol
// (8-byte CMD_Head + body, the socket cipher of MD5Help), and the listener that accepts them and
// hands each packet to the handler registered for its main/sub command.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Server
{
    public delegate void PacketHandler(PacketLink link, byte[] aBody);

    public class PacketLink
    {
        private const string TAG = "PacketLink-> ";
        private const int c_nMaxPacket = 40960;          // TCPSocket's receive buffer

        private readonly TcpClient m_Client;
        private readonly NetworkStream m_Stream;
        private readonly MD5Help m_Cipher = new MD5Help();
        private readonly object m_SendLock = new object();

        public UserRecord User;                         // set by the logon handler
        public object Seat;                             // what a room keeps for this link

        public PacketLink(TcpClient client)
        {
            m_Client = client;
            m_Client.NoDelay = true;
            m_Stream = client.GetStream();
        }

        public void Send(ushort wMain, ushort wSub, byte[] aBody)
        {
            int nBody = aBody == null ? 0 : aBody.Length;
            byte[] aPacket = new byte[GlobalFrame.SOCKET_HEAD + nBody];
            BitConverter.GetBytes((ushort)aPacket.Length).CopyTo(aPacket, 2);
            BitConverter.GetBytes(wMain).CopyTo(aPacket, 4);
            BitConverter.GetBytes(wSub).CopyTo(aPacket, 6);
            if (nBody > 0)
            {
                aBody.CopyTo(aPacket, GlobalFrame.SOCKET_HEAD);
            }
            try
            {
                lock (m_SendLock)
                {
                    m_Cipher.EncryptBuffer(ref aPacket, (ushort)aPacket.Length);
                    m_Stream.Write(aPacket, 0, aPacket.Length);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(TAG + "send " + wMain + "/" + wSub + " failed: " + e.Message);
            }
        }

        public void Send(ushort wMain, ushort wSub, object data)
        {
            Send(wMain, wSub, DataConvert.StructToBytes(data));
        }

        /// <summary>
        /// For tests only: the connection drops with a reset, as a lost line does (the error exits). The
        /// server itself never closes a link.
        /// </summary>
        public void Close()
        {
            m_Client.LingerState = new LingerOption(true, 0);
            m_Client.Close();
        }

        // Reads packets until the client goes; the server never closes a client's socket itself.
        public async Task Run(Dictionary<uint, PacketHandler> dtyHandlers, Action<PacketLink> acClosed)
        {
            byte[] aBuffer = new byte[c_nMaxPacket];
            int nHave = 0;
            try
            {
                while (true)
                {
                    int nRead = await m_Stream.ReadAsync(aBuffer, nHave, aBuffer.Length - nHave);
                    if (nRead <= 0)
                    {
                        break;
                    }
                    nHave += nRead;
                    while (nHave >= GlobalFrame.SOCKET_HEAD)
                    {
                        int nSize = BitConverter.ToUInt16(aBuffer, 2);
                        if (nSize < GlobalFrame.SOCKET_HEAD)
                        {
                            nHave = 0;
                            break;
                        }
                        if (nHave < nSize)
                        {
                            break;
                        }
                        byte[] aPacket = new byte[nSize + 3];
                        Array.Copy(aBuffer, aPacket, nSize);
                        Array.Copy(aBuffer, nSize, aBuffer, 0, nHave - nSize);
                        nHave -= nSize;
                        Dispatch(dtyHandlers, aPacket, m_Cipher.CrevasseBuffer(ref aPacket, (ushort)nSize));
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(TAG + "link ended: " + e.Message);
            }
            acClosed(this);
        }

        private void Dispatch(Dictionary<uint, PacketHandler> dtyHandlers, byte[] aPacket, int nSize)
        {
            if (nSize < GlobalFrame.SOCKET_HEAD)
            {
                return;
            }
            ushort wMain = BitConverter.ToUInt16(aPacket, 4);
            ushort wSub = BitConverter.ToUInt16(aPacket, 6);
            byte[] aBody = new byte[nSize - GlobalFrame.SOCKET_HEAD];
            Array.Copy(aPacket, GlobalFrame.SOCKET_HEAD, aBody, 0, aBody.Length);
            PacketHandler handler;
            if (!dtyHandlers.TryGetValue(Key(wMain, wSub), out handler))
            {
                Console.WriteLine(TAG + "no handler for " + wMain + "/" + wSub);
                return;
            }
            try
            {
                handler(this, aBody);
            }
            catch (Exception e)
            {
                Console.WriteLine(TAG + wMain + "/" + wSub + ": " + e);
            }
        }

        public static uint Key(ushort wMain, ushort wSub)
        {
            return ((uint)wMain << 16) | wSub;
        }
    }

    /// <summary>
    /// Accepts connections on 127.0.0.1:port and runs a PacketLink for each with the handler table.
    /// </summary>
    public class PacketListener
    {
        private readonly TcpListener m_Listener;
        private readonly Dictionary<uint, PacketHandler> m_dtyHandlers;
        private readonly Action<PacketLink> m_acClosed;

        public PacketListener(int nPort, Dictionary<uint, PacketHandler> dtyHandlers, Action<PacketLink> acClosed)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, nPort);
            m_dtyHandlers = dtyHandlers;
            m_acClosed = acClosed;
        }

        public void Start()
        {
            m_Listener.Start();
            Task.Run(Accept);
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        private async Task Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_Listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;     // listener stopped
                }
                _ = new PacketLink(client).Run(m_dtyHandlers, m_acClosed);
            }
        }
    }
}
