/*
 * Runs one TCP client connection. Connect starts an asynchronous connect plus a watchdog thread
 * that fails the link after about six seconds, and the connect callback reports to the sink and
 * starts a chain of 4096-byte reads. Read data is appended under a lock to a 40960-byte buffer and
 * cut into packets by an 8-byte header. Each packet is decrypted through MD5Help, then either
 * answered (main 0, sub 10) or handed to the sink as a command plus payload. The sink must be set
 * before connecting or closing, and its events arrive on background threads.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public partial class TCPSocket : ITCPSocket
{
    private const string TAG = "TCPSocket-> ";

    private string ip;
    private UInt16 port;
   
    /// <summary>
    /// 接收缓冲
    /// </summary>
    protected int m_wRecvSize;
    /// <summary>
    /// Holds received bytes not yet split, with m_wRecvSize counting the valid bytes at its front.
    /// It is also the lock object for appending and splitting.
    /// </summary>
    protected byte[] m_cbRecvBuf;
    protected byte m_cbSocketStatus;
    protected MD5Help m_MDHelp;
    protected  TcpClient m_TCPClient;
    protected NetworkStream  m_TCPStream;

    protected ITCPSocketSink m_pITCPSocketSink;

    /// <summary>
    /// 检查超时线程
    /// </summary>
    private Thread m_threadCkeckConnect;
    /// <summary>
    /// 是否超时
    /// </summary>
    private bool m_bConnectTimeOut = false;

    //登录类型枚举
    public enum LoginType
    {
        /// <summary>
        /// The sink receives this enum's ordinal on a successful link, so reordering the members
        /// changes the number sent.
        /// </summary>
        Login_Null,
        Login_Andriod,
        Login_Ios,
        Login_Quick,
        Login_Regist,
        Login_WeiXin
    }
    //登录类型
    public LoginType m_bLoginType = LoginType.Login_Andriod;

    //检查连接超时(s为单位)
    private int m_nConnectTimeOut = 7;



   
    public TCPSocket(){        
        m_MDHelp = new MD5Help();

        m_cbSocketStatus = 0;

        // Ten 4096-byte reads fit; a packet size above this length is treated as invalid.
        m_cbRecvBuf = new byte[40960];
        
       
    }

    public bool IsConnected()
    {
        if (m_TCPClient != null)
        {
            return m_TCPClient.Connected;
        }
        else
        {
            return false;
        }
    }
    //设置接口
    public void SetMDHelp(ref MD5Help mdHelp)
    {
        m_MDHelp = mdHelp;
    } 
    //设置回调
    public void SetTCPSocketSink(ref ITCPSocketSink SocketSink)
    {
        m_pITCPSocketSink= SocketSink;
    } 
    //获取回调
    public ITCPSocketSink GetTCPSocketSink()
    {
        return m_pITCPSocketSink;
    }

    //读取状态
    public byte GetSocketStatus()
    {
        return m_cbSocketStatus;
    }
    //关闭连接
    public void CloseSocket(UInt16 wParam = 0, UInt32 lParam = 0)
    {
        // Clears the saved address, port and MD5Help data after closing, and tells the sink Suc
        // whether or not a connection existed. Until another Connect(address, port), the
        // parameterless Connect has no saved address.
        if (m_TCPClient != null)
        {
            m_TCPClient.Close();
        }
        if (m_TCPStream != null)
        {
            m_TCPStream.Close();
            m_TCPStream = null;
        }
        m_pITCPSocketSink.OnEventTCPSocketShut(SocketModule.EnShutCode.Suc);
        ip = null;
        port = 0 ;
        m_wRecvSize = 0;
        m_MDHelp.ClearData();
    }

    public void Connect()
    {
        Connect(ip, port);
    }

    // 连接服务器消息，存放位置， （ 长度(net 端会压缩这段数据)，小包头，ip， 小包数据）
    public void Connect(UInt32 dwServerIP, UInt16 wPort)
    {
        // Zero values are only logged; the connect attempt still goes ahead.
        if (dwServerIP == 0 || wPort == 0)
        {
            UnityEngine.Debug.Log(TAG+"Connect >>> : 服务器地址和端口错误.................");
        }

        string szServerIP = DataConvert.GetIPforUint(dwServerIP);
              
        Connect(szServerIP, wPort);
    }

    public void Connect(string szServerIP, UInt16 wPort)
    {
        if (szServerIP == string.Empty || wPort == 0)
        {
            UnityEngine.Debug.Log(TAG+"Connect >>> : 服务器地址和端口错误!!!!!");
        }
        
        ip = szServerIP;
        port= wPort;
        
        // Cleared for this attempt. The watchdog sets it on timeout, and ConnectCallBack then
        // returns without reporting.
        m_bConnectTimeOut = false;
        try 
        {
            if (LoginConnectCtr.s_bIsIPV6)
            {
                m_TCPClient = new TcpClient(AddressFamily.InterNetworkV6); 
            }
            else
            {
                m_TCPClient = new TcpClient(AddressFamily.InterNetwork);            
            }
            
            m_TCPClient.NoDelay = true;
            m_TCPClient.ReceiveBufferSize = 4096;
            if (LoginConnectCtr.s_bIsIPV6)
            {
                string host = GetIpv6(szServerIP,wPort.ToString()); 
                // The host is cut to the part before "&&" only when the tag after it is "ipv6";
                // any other result goes to BeginConnect whole.
                if (!string.IsNullOrEmpty(host))
                {
                    string[] hostMsg = System.Text.RegularExpressions.Regex.Split(host, "&&");
                    if(hostMsg!=null&& hostMsg.Length >=2)
                    {
                        string ipType = hostMsg[1];
                        if (ipType == "ipv6")
                        {                           
                            host = hostMsg[0];
                        }
                    }
                }
                m_TCPClient.BeginConnect(host, wPort, new AsyncCallback(ConnectCallBack), m_TCPClient);
            }
            else
            {
                m_TCPClient.BeginConnect(szServerIP, wPort, new AsyncCallback(ConnectCallBack), m_TCPClient);
            }
           
            //开启超时线程
            m_threadCkeckConnect = new Thread(CheckConnect);
            // Started after BeginConnect; ConnectCallBack interrupts it when the connect completes
            // first.
            m_threadCkeckConnect.Start();                                                
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log(TAG + "Connect >>> : 连接异常..." + e.Message);
            // On a setup failure the sink gets a Suc shut event from CloseSocket, followed by a
            // Fail link event.
            CloseSocket();
            m_pITCPSocketSink.OnEventTCPSocketLink(SocketModule.EnLinkCode.Fail,0);
            CloseTimeOutThread();
            
            return ;
        }
    }

    private void CloseTimeOutThread()
    {
        if (m_threadCkeckConnect != null)
        {
            m_threadCkeckConnect.Interrupt();
            m_threadCkeckConnect = null;
        }
    }
    /// <summary>
    /// Polls Connected once per second. With m_nConnectTimeOut at 7, the seventh check, about six
    /// seconds in, marks the timeout, closes the client and reports Fail. An interrupt during the
    /// sleep ends the thread quietly.
    /// </summary>
    private void CheckConnect()
    {
        int nTotalCheckCount = 0;
        while (true)
        {
            nTotalCheckCount++;
            if (m_TCPClient.Connected)
            {
                break;
            }
            else
            {
                //超时
                if (nTotalCheckCount >= m_nConnectTimeOut)
                {
                    m_bConnectTimeOut = true;
                    //关闭TCP
                    m_TCPClient.Close();
                    //线程里不能访问UI等对象
                    if (m_pITCPSocketSink != null)
                    {
                        m_pITCPSocketSink.OnEventTCPSocketLink(SocketModule.EnLinkCode.Fail, 0);
                    }
                    break;
                }
                else
                {
                    try { Thread.Sleep(1000); } catch (ThreadInterruptedException) { break; }
                }
            }
        }
    }

    private void ConnectCallBack(IAsyncResult result)
    {
        //如果超时直接返回
        if (m_bConnectTimeOut)
        {
            // After a timeout, EndConnect is never called, and the watchdog's Fail is the only
            // link event.
            return;
        }
        //关闭线程
        CloseTimeOutThread();
        try
        {
            TcpClient s = (TcpClient)result.AsyncState;
            // EndConnect throws when the connect failed, so a refused or unreachable server takes
            // the catch and reports Fail.
            s.EndConnect(result);
            //TCP已连接
            if (s.Connected)
            {
                // The sink is told Suc before the stream is taken and reading starts.
                m_pITCPSocketSink.OnEventTCPSocketLink(SocketModule.EnLinkCode.Suc, (int)m_bLoginType);// 我们的链接函数没有等服务器返回，是可以立即返回的，如果连接的服务器没有open那么在这里会捕获一个错误，捕获到链接失败，
                m_TCPStream = m_TCPClient.GetStream();
                //异步接收数据
                ReceiveData(m_TCPStream);
            }
            else
            {
                UnityEngine.Debug.Log(TAG+"ConnectCallBack >>> : connect Failed");
                m_pITCPSocketSink.OnEventTCPSocketLink(SocketModule.EnLinkCode.Fail, 0);
            }
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log(TAG+"ConnectCallBack >>> : " + e.ToString());
            m_pITCPSocketSink.OnEventTCPSocketLink(SocketModule.EnLinkCode.Fail, 0);                      
            return ;
        }
    }

    /// <summary>
    /// Per-read state: the stream and a fresh 4096-byte chunk, so each BeginRead fills its own
    /// array.
    /// </summary>
    internal class AsyncState
    {
        public NetworkStream m_TCPStream;

        public byte[] data;
    }

   


    //异步读取
    private void ReceiveData(NetworkStream m_TCPStream)
    {
        if (m_TCPStream.CanRead)
        {
            AsyncState state = new AsyncState();

            state.m_TCPStream = m_TCPStream;
            state.data = new byte[4096];
            m_TCPStream.BeginRead(state.data, 0, state.data.Length, new AsyncCallback(ReadCallBack), state);
        }
        else
        {
            UnityEngine.Debug.Log(TAG+"网络流异常 >>>..............? ");
        }
    }
    private void ReadCallBack(IAsyncResult result)
    {
        AsyncState state = (AsyncState)result.AsyncState;
        //结束读取
        int nDataLen;
        try { nDataLen = state.m_TCPStream.EndRead(result); } catch (Exception e) { UnityEngine.Debug.Log(TAG + "ReadCallBack >>> : " + e.Message); return; }
        // A zero-length read means the peer closed; nothing is appended then and reading stops.
        if (nDataLen > 0)
        {
            //先保存接收到的数据，等待被处理线程处理，不阻塞网络线程
            lock (m_cbRecvBuf)
            {
                if (nDataLen < 0 || m_wRecvSize < 0 || m_wRecvSize + nDataLen > m_cbRecvBuf.Length)
                {
                    // The whole buffer is dropped together with this chunk, so any partial packet
                    // is lost and splitting restarts with the next bytes received.
                    UnityEngine.Debug.LogError(TAG + "ReadCallBack >>> : 接收缓冲区溢出......");
                    m_wRecvSize = 0;
                }
                else
                {
                    //收到的数据赋予到buffer中
                    Array.Copy(state.data, 0, m_cbRecvBuf, m_wRecvSize, nDataLen);
                    m_wRecvSize += nDataLen;
                    //数据解包
                    SplitBufferData(ref m_cbRecvBuf);
                }
            }
        }
        // Re-arms the read only after data while connected; at end of stream or after a close the
        // callback chain stops here.
        if (nDataLen > 0 && m_TCPClient.Connected && m_TCPStream != null)
        {

            //继续接收数据
            ReceiveData(m_TCPStream);
        }
    }
    //解包
    private void SplitBufferData(ref byte[] sourceArray)
    {
        try
        {
            // Reads a header once 8 bytes are in, so a header-only packet is handled at once.
            while (m_wRecvSize >= 8)
            {
                byte[] headInfoBytes = new byte[8];
                Array.Copy(sourceArray, 0, headInfoBytes, 0, 8);

                GlobalDef.CMD_Head headInfo = (GlobalDef.CMD_Head)DataConvert.BytesToStruct(   //拿出消息头
                        headInfoBytes,
                        typeof(GlobalDef.CMD_Head),
                        true);      //需要小数据包
                
                // The size comes from the header as received, before decryption.
                UInt16 wPackSize = headInfo.CmdInfo.wPacketSize;

                // A size below the header length or above the buffer cannot be split, so all
                // buffered bytes are dropped.
                if (wPackSize < 8 || wPackSize > sourceArray.Length)
                {
                    UnityEngine.Debug.LogError(TAG + "SplitBufferData >>> : 数据包长度错误......" + wPackSize);
                    m_wRecvSize = 0;
                    break;
                }

                //判断数据长度（总长度消息体）
                if (m_wRecvSize >= wPackSize)
                {
                    // Example: 30 bytes held and a 20-byte packet leave 10 bytes, which are moved
                    // to the front below. The loop then reads the next header and waits for more
                    // data if that size exceeds 10. The count drops before decryption, so a packet
                    // whose handling throws is still consumed.
                    m_wRecvSize -= wPackSize;
                    // Three spare bytes follow the copied packet in the array handed to
                    // CrevasseBuffer.
                    byte[] cbDataBuffer = new byte[wPackSize+3];
					Array.Copy(sourceArray, 0, cbDataBuffer, 0, (int)wPackSize);

                    //移除剩余数据，此办法有严重的效率缺陷
					byte[] remainingArray = new byte[sourceArray.Length];
					Array.Copy(sourceArray, (int)wPackSize, remainingArray, 0, sourceArray.Length - wPackSize);
                    Array.Clear(sourceArray, 0, sourceArray.Length);
                    Array.Copy(remainingArray, 0, sourceArray, 0, sourceArray.Length);
                    //------解密部分-------------
                    UInt16 uiCrevasseSize = m_MDHelp.CrevasseBuffer(ref cbDataBuffer, wPackSize);
                    //--------将缓冲区转换为命令头-----------
                    Array.Copy(cbDataBuffer, 0, headInfoBytes, 0, 8);
                    // The header is read again from the decrypted bytes, and the command IDs come
                    // only from this copy.
                    headInfo = (GlobalDef.CMD_Head)DataConvert.BytesToStruct(headInfoBytes, typeof(GlobalDef.CMD_Head),true);
                    GlobalDef.CMD_Command Command = headInfo.CommandInfo;

                    // 登录、主命令
                    // 判断命令是不是网络连接命令，是的话反馈网络连接命令
				if (Command.wMainCmdID == 0) {
					switch (Command.wSubCmdID) {
					case 10: {
                        //反馈网络连接命令
							SendData((UInt16)0, (UInt16)10, cbDataBuffer, headInfo.CmdInfo.wPacketSize);
							continue;
						}
					default: {
							UnityEngine.Debug.Log(TAG + "SplitBufferData >>>> : 无效命令......");
							continue;           //继续守候接收数据
						}
					}

				}
		              



                    //去掉包头的数据
                    if (uiCrevasseSize < 8 || uiCrevasseSize > cbDataBuffer.Length)
                    {
                        UnityEngine.Debug.LogError(TAG + "SplitBufferData >>> : 解密长度错误......" + uiCrevasseSize);
                        continue;
                    }
                    // The payload is the decrypted length minus the 8-byte header; lengths outside
                    // the range from 8 to the buffer size are skipped above.
                    UInt16 nDataLen = (UInt16)(uiCrevasseSize - 8);
                    byte[] cbBufferData = new byte[nDataLen];
                    Array.Copy(cbDataBuffer, 8, cbBufferData, 0, nDataLen);

					// A false result is only logged, and the packet has already been removed.
					bool bSuccess = m_pITCPSocketSink.OnEventTCPSocketRead (Command, cbBufferData, nDataLen);
					if (!bSuccess) {
						UnityEngine.Debug.Log (TAG + "SplitBufferData>>> : 网络数据包处理错误......");
					}
                }
                else
                {
                    break;
                }
            }
        }
        catch(Exception e)
        {
            // An exception stops splitting for this read; the bytes still buffered are split again
            // on the next read.
            UnityEngine.Debug.LogError(TAG+"SplitBufferData >>> : 解析数据失败......" + e.Message);
        }
    }

    //检查socket
    public bool CkeckConnect()
    {
        //check socket state
        if (m_TCPClient != null
            && m_TCPClient.Connected)
            return true;
        else
            return false;
    }

    //////////////////////////////////////////////////////////////////////////


    //发送网络数据
    public void SendDataBuffer(byte[] data)
    {
        // Each send takes the stream from the client again; on a closed connection the sink is
        // told Fail instead.
        if (m_TCPClient.Connected)
        {
            //连接服务器
            NetworkStream m_ClientStream = m_TCPClient.GetStream();
            if (m_ClientStream.CanWrite)
            {
                //发起异步发送
                m_ClientStream.BeginWrite(data, 0, data.Length, new AsyncCallback(WriteCallBack), m_ClientStream);
            }
        }
        else
        {
            UnityEngine.Debug.Log(TAG+"SendData >>> : 连接已经断开........................");
            m_pITCPSocketSink.OnEventTCPSocketLink(SocketModule.EnLinkCode.Fail, 0);
        }
    }
    private void WriteCallBack(IAsyncResult result)
    {
        NetworkStream m_TCPStream = (NetworkStream)result.AsyncState;

        // Write errors are only logged, and the sink is not told.
        try { m_TCPStream.EndWrite(result); } catch (Exception e) { UnityEngine.Debug.Log(TAG + "WriteCallBack >>> : " + e.Message); }

    }

    public string GetIpv6(string host, string port)
    {
        // The port is not used, and the tag appended here is never "ipv6".
        return host+"&&ipv4";
    }
}
