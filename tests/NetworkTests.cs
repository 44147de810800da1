/*
 * Drives the client's TCPSocket against a loopback TcpListener whose accepted stream plays the
 * server. ServerEnd frames and ciphers packets by hand with its own MD5Help, and Sink observes the
 * client side by recording the link event and queueing each delivered command with its body. The
 * remaining tests exercise the helpers underneath without a socket: DataConvert struct packing,
 * CRecvPacketHelper descriptors, ArrangeDictionary through its JSON form, DESHelp, and the static
 * DataGameCache queue, whose starting state comes from Init inside its own test.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// The socket layer and the data helpers under it: packets through TCPSocket and the cipher in
/// both directions, struct conversion, descriptors, the ordered dictionary and the DES files.
/// </summary>
public class NetworkTests
{
    private class Sink : ITCPSocketSink
    {
        /// <summary>
        /// Set only on a successful link; the ServerEnd constructor waits on it so no test sends
        /// before the client reports it is connected.
        /// </summary>
        public readonly ManualResetEventSlim Linked = new ManualResetEventSlim();
        /// <summary>
        /// A thread-safe queue that tests drain with TryTake and a timeout, so a delivery that
        /// arrives after the send returns is still seen.
        /// </summary>
        public readonly BlockingCollection<Tuple<GlobalDef.CMD_Command, byte[]>> Read = new BlockingCollection<Tuple<GlobalDef.CMD_Command, byte[]>>();

        public bool OnEventTCPSocketLink(SocketModule.EnLinkCode nCode, int nLogonType)
        {
            if (nCode == SocketModule.EnLinkCode.Suc)
            {
                Linked.Set();
            }
            return true;
        }

        public bool OnEventTCPSocketShut(SocketModule.EnShutCode nCode)
        {
            return true;
        }

        public bool OnEventTCPSocketRead(GlobalDef.CMD_Command Command, byte[] pData, ushort wDataSize)
        {
            Read.Add(Tuple.Create(Command, pData));
            return true;
        }
    }

    /// <summary>
    /// The server's end of one connection, with its own MD5Help.
    /// </summary>
    private class ServerEnd : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free loopback port, which is read back from LocalEndpoint when
        /// the client connects.
        /// </summary>
        private readonly TcpListener m_Listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// The same instance encrypts what Send writes and decrypts what Receive reads on this
        /// connection.
        /// </summary>
        private readonly MD5Help m_Cipher = new MD5Help();
        private TcpClient m_Accepted;
        private NetworkStream m_Stream;

        public readonly TCPSocket Client = new TCPSocket();
        public readonly Sink ClientSink = new Sink();

        public ServerEnd()
        {
            m_Listener.Start();
            ITCPSocketSink sink = ClientSink;
            Client.SetTCPSocketSink(ref sink);
            Client.Connect("127.0.0.1", (ushort)((IPEndPoint)m_Listener.LocalEndpoint).Port);
            // The client connects first, then AcceptTcpClient picks that connection up; in the
            // reverse order this single thread would block in Accept forever.
            m_Accepted = m_Listener.AcceptTcpClient();
            m_Stream = m_Accepted.GetStream();
            // Bounds each Read in ReadExactly, so a missing reply fails the test with an
            // IOException instead of hanging it.
            m_Stream.ReadTimeout = 5000;
            Assert.True(ClientSink.Linked.Wait(5000));
        }

        public void Send(ushort wMain, ushort wSub, byte[] body)
        {
            // Layout: two header bytes left zero, the total length (header plus body) at offset 2,
            // main and sub command at 4 and 6, then the body; a 4-byte body gives a length of 12.
            byte[] packet = new byte[8 + body.Length];
            BitConverter.GetBytes((ushort)packet.Length).CopyTo(packet, 2);
            BitConverter.GetBytes(wMain).CopyTo(packet, 4);
            BitConverter.GetBytes(wSub).CopyTo(packet, 6);
            body.CopyTo(packet, 8);
            // The whole packet, header included, is encrypted in place before it is written.
            m_Cipher.EncryptBuffer(ref packet, (ushort)packet.Length);
            m_Stream.Write(packet, 0, packet.Length);
        }

        /// <summary>
        /// Reads one packet and returns it decrypted (header + body).
        /// </summary>
        public byte[] Receive()
        {
            byte[] head = ReadExactly(8);
            // The size is taken from the bytes as received, before decryption, and it counts the 8
            // header bytes, so wSize - 8 body bytes follow.
            ushort wSize = BitConverter.ToUInt16(head, 2);
            // The buffer is three bytes longer than what is read, but only wSize bytes are passed
            // to CrevasseBuffer; the Resize below trims it to the plain length it returns.
            byte[] packet = new byte[wSize + 3];
            head.CopyTo(packet, 0);
            ReadExactly(wSize - 8).CopyTo(packet, 8);
            ushort wPlain = m_Cipher.CrevasseBuffer(ref packet, wSize);
            // A result under 8 would leave no complete header after decryption.
            Assert.True(wPlain >= 8);
            Array.Resize(ref packet, wPlain);
            return packet;
        }

        private byte[] ReadExactly(int nCount)
        {
            byte[] data = new byte[nCount];
            // Read may return fewer bytes than asked, so this loops until the count is reached; a
            // return of 0 means the peer closed and fails the assertion.
            for (int n = 0; n < nCount; )
            {
                int nRead = m_Stream.Read(data, n, nCount - n);
                Assert.True(nRead > 0);
                n += nRead;
            }
            return data;
        }

        public void Dispose()
        {
            Client.CloseSocket();
            m_Accepted.Close();
            m_Listener.Stop();
        }
    }

    private static byte[] Body(string text)
    {
        return Encoding.ASCII.GetBytes(text);
    }

    [Fact]
    public void ClientPacketsReachTheServerIntact()
    {
        using (ServerEnd server = new ServerEnd())
        {
            byte[] body = Body("logon-body-0123456789");
            // Passing body.Length - 3 sends only the first 18 of the 21 bytes, which is why the
            // server sees "logon-body-0123456".
            server.Client.SendData(1, 50, body, (ushort)(body.Length - 3));
            // With no body the packet is just the 8-byte header, as second.Length confirms below.
            server.Client.SendData(12, 300);

            byte[] first = server.Receive();
            Assert.Equal(new ushort[] { 1, 50 }, new[] { BitConverter.ToUInt16(first, 4), BitConverter.ToUInt16(first, 6) });
            Assert.Equal(Body("logon-body-0123456"), first[8..]);

            byte[] second = server.Receive();
            Assert.Equal(8, second.Length);
            Assert.Equal(new ushort[] { 12, 300 }, new[] { BitConverter.ToUInt16(second, 4), BitConverter.ToUInt16(second, 6) });
        }
    }

    /// <summary>
    /// Server packets reach the sink with command and body; a keep-alive is echoed (the whole
    /// packet as body) and not delivered; a header-only packet is handled with nothing after it.
    /// </summary>
    [Fact]
    public void ServerPacketsReachTheSinkAndKeepAliveIsEchoed()
    {
        using (ServerEnd server = new ServerEnd())
        {
            // Main 0, sub 10 is the keep-alive; it goes first so that its echo is the first packet
            // the server reads back.
            server.Send(0, 10, Body("ping"));
            server.Send(2, 100, Body("user-enter"));
            server.Send(1, 102, new byte[0]);

            byte[] echo = server.Receive();
            Assert.Equal(new ushort[] { 0, 10 }, new[] { BitConverter.ToUInt16(echo, 4), BitConverter.ToUInt16(echo, 6) });
            // The echo's body is the decrypted packet as the client received it: its size 12 (8 +
            // 4) at packet offset 10, main 0 and sub 10 at 12 and 14, and the text from offset 16.
            Assert.Equal(new ushort[] { 12, 0, 10 }, new[] { BitConverter.ToUInt16(echo, 10), BitConverter.ToUInt16(echo, 12), BitConverter.ToUInt16(echo, 14) });
            Assert.Equal(Body("ping"), echo[16..]);

            Tuple<GlobalDef.CMD_Command, byte[]> read;
            // The keep-alive is not handed to the sink, so the first delivery is the 2/100 packet.
            Assert.True(server.ClientSink.Read.TryTake(out read, 5000));
            Assert.Equal(new ushort[] { 2, 100 }, new[] { read.Item1.wMainCmdID, read.Item1.wSubCmdID });
            Assert.Equal(Body("user-enter"), read.Item2);
            Assert.True(server.ClientSink.Read.TryTake(out read, 5000));
            Assert.Equal(new ushort[] { 1, 102 }, new[] { read.Item1.wMainCmdID, read.Item1.wSubCmdID });
            Assert.Empty(read.Item2);
            // An empty keep-alive is echoed as well; its body is only the 8-byte header, whose
            // command sits at packet offsets 12 and 14.
            server.Send(0, 10, new byte[0]);
            echo = server.Receive();
            Assert.Equal(new ushort[] { 0, 10, 0, 10 }, new[] { BitConverter.ToUInt16(echo, 4), BitConverter.ToUInt16(echo, 6), BitConverter.ToUInt16(echo, 12), BitConverter.ToUInt16(echo, 14) });
        }
    }

    [Fact]
    public void StructConversionPadsShortDataAndIgnoresTheTail()
    {
        // Only four bytes are supplied, and StructToBytes shows every byte after them as zero.
        CMD_Game.CMD_GR_LogonSuccess shortData = (CMD_Game.CMD_GR_LogonSuccess)DataConvert.BytesToStruct(new byte[] { 7, 0, 0, 0 }, typeof(CMD_Game.CMD_GR_LogonSuccess), false);
        Assert.Equal(new byte[] { 7, 0, 0, 0 }, DataConvert.StructToBytes(shortData)[..4]);
        Assert.All(DataConvert.StructToBytes(shortData)[4..], b => Assert.Equal(0, b));

        // Five bytes longer than CMD_Head needs; the conversion must still read the 1234 written
        // at offset 2 as wPacketSize.
        byte[] longData = new byte[DataConvert.GetStructSize(typeof(GlobalDef.CMD_Head)) + 5];
        BitConverter.GetBytes((ushort)1234).CopyTo(longData, 2);
        longData[8] = 0xFF;
        GlobalDef.CMD_Head head = (GlobalDef.CMD_Head)DataConvert.BytesToStruct(longData, typeof(GlobalDef.CMD_Head), true);
        Assert.Equal(1234, head.CmdInfo.wPacketSize);

        // The sit-down request puts a password shorter than its 33-byte field into the struct.
        CMD_Game.CMD_GR_UserSitReq sit = new CMD_Game.CMD_GR_UserSitReq();
        sit.szTablePass = DataConvert.StringToByte("ab");
        Assert.Equal(DataConvert.GetStructSize(typeof(CMD_Game.CMD_GR_UserSitReq)), DataConvert.StructToBytes(sit).Length);
    }

    [Fact]
    public void DescriptorsEndOnDtpNull()
    {
        byte[] nick = DataConvert.StringToByte("渔夫");
        // Layout: the nickname descriptor (size, type, bytes), then a second descriptor header
        // followed by only 2 bytes of data.
        byte[] data = new byte[4 + nick.Length + 4 + 2];
        BitConverter.GetBytes((ushort)nick.Length).CopyTo(data, 0);
        BitConverter.GetBytes(GlobalField.DTP_USER_NICKNAME).CopyTo(data, 2);
        nick.CopyTo(data, 4);
        BitConverter.GetBytes((ushort)9).CopyTo(data, 4 + nick.Length);       // claims more than is left
        BitConverter.GetBytes(GlobalField.DTP_UNDER_WRITE).CopyTo(data, 6 + nick.Length);

        CRecvPacketHelper helper = new CRecvPacketHelper(data, data.Length);
        GlobalField.tagDataDescribe describe = new GlobalField.tagDataDescribe();
        Assert.Equal("渔夫", DataConvert.ByteToString(helper.GetData(ref describe), true));
        Assert.Equal(GlobalField.DTP_USER_NICKNAME, describe.wDataDescribe);
        // The second descriptor claims 9 bytes while 2 remain, so GetData reports DTP_NULL instead
        // of a value.
        helper.GetData(ref describe);
        Assert.Equal(GlobalField.DTP_NULL, describe.wDataDescribe);
    }

    /// <summary>
    /// The prop catalogue keeps its order (Insert by sort id, updates in place) through the local
    /// cache's JSON form.
    /// </summary>
    [Fact]
    public void ArrangeDictionaryKeepsOrderThroughTheJsonCache()
    {
        RENLADOR.ArrangeDictionary<int, GlobalDef.tagPropItem> dty = new RENLADOR.ArrangeDictionary<int, GlobalDef.tagPropItem>();
        // Trace: the adds give 5,1,9; Insert at position 1 gives 5,7,1,9; UpdateValue and the
        // repeated Add of 9 replace values in place; Remove(5) leaves keys 7,1,9 with values
        // 7,100,90.
        foreach (int id in new[] { 5, 1, 9 })
        {
            dty.Add(id, new GlobalDef.tagPropItem { dwPropID = (uint)id });
        }
        dty.Insert(1, 7, new GlobalDef.tagPropItem { dwPropID = 7, szName = DataConvert.StringToByte("鱼雷") });
        dty.UpdateValue(1, new GlobalDef.tagPropItem { dwPropID = 100 });
        dty.Add(9, new GlobalDef.tagPropItem { dwPropID = 90 });
        dty.Remove(5);

        // The dictionary goes to JSON and back, so both the order and the non-ASCII name must
        // survive the cache form.
        RENLADOR.ArrangeDictionary<int, GlobalDef.tagPropItem> read = ReadJson.JsonToIntKeyArrangeDty<GlobalDef.tagPropItem>(ReadJson.ArrangeDtyToJson(dty));
        Assert.Equal(new[] { 7, 1, 9 }, read.Keys);
        Assert.Equal(new uint[] { 7, 100, 90 }, read.Values.ConvertAll(v => v.dwPropID));
        Assert.Equal("鱼雷", DataConvert.ByteToString(read[7].szName, true));
    }

    [Fact]
    public void LocalFileTextRoundTripsThroughDes()
    {
        string sCipher = DESHelp.Encrypt("{\"PropInfo\":\"道具\"}", "KEY_HERE", CipherMode.ECB, PaddingMode.PKCS7);
        Assert.NotEqual("{\"PropInfo\":\"道具\"}", sCipher);
        Assert.Equal("{\"PropInfo\":\"道具\"}", DESHelp.Decipher(sCipher, "KEY_HERE", CipherMode.ECB, PaddingMode.PKCS7));
        // Empty input and text that is not cipher text both come back as an empty string rather
        // than an exception.
        Assert.Equal(string.Empty, DESHelp.Decipher(string.Empty, "KEY_HERE", CipherMode.ECB, PaddingMode.PKCS7));
        Assert.Equal(string.Empty, DESHelp.Decipher("not a cipher", "KEY_HERE", CipherMode.ECB, PaddingMode.PKCS7));
    }

    /// <summary>
    /// The queue between the sockets and the main loop keeps at most the limit plus one hall messages
    /// unread and tells of each one dropped; reading the queue or clearing it makes room again.
    /// </summary>
    [Fact]
    public void DataGameCacheHasRoomAgainOnceReadOrCleared()
    {
        int nDropped = 0;
        // The cache is static, so this Init sets the limits and the drop callback that the test
        // relies on; the callback counts each dropped message.
        DataGameCache.Init(() => nDropped++, null, 2, 2);
        Action<int> push = n =>
        {
            for (int i = 0; i < n; i++)
            {
                DataGameCache.PushData(DataGameCache.EnDataType.Hall, new GlobalDef.CMD_Command(), new byte[0], 0);
            }
        };
        // Four hall messages with a limit of 2: three are kept, and the fourth is dropped and
        // counted once.
        push(4);
        Assert.Equal((3, 1), (DataGameCache.GetDataCount(), nDropped));
        DataGameCache.DataGame data = new DataGameCache.DataGame();
        // Draining the queue frees its room, so the next three pushes fit without a drop;
        // ClearData below frees it the same way.
        while (DataGameCache.CanRead())
        {
            DataGameCache.ReadData(ref data);
        }
        push(3);
        Assert.Equal((3, 1), (DataGameCache.GetDataCount(), nDropped));
        DataGameCache.ClearData();
        push(3);
        Assert.Equal((3, 1), (DataGameCache.GetDataCount(), nDropped));
    }
}
