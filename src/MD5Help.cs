using UnityEngine;
using System;

public class MD5Help
{

    #region 属性变量
    // 发送数据
    protected byte m_cbSendRound;                       // 字节映射
    protected uint m_dwSendXorKey;                      // 发送密钥
    protected uint m_dwSendTickCount;                   // 发送时间
    protected uint m_dwSendPacketCount;                 // 发送计数

    // 接收数据
    protected byte m_cbRecvRound;                       // 字节映射
    protected uint m_dwRecvXorKey;                      // 接收密钥
    protected uint m_dwRecvTickCount;                   // 接收时间
    protected uint m_dwRecvPacketCount;                 // 接收计数
    #endregion

    #region 静态函数
    /// <summary>
    /// MD5加密 
    /// 有较高安全级别的请不要使用该加密接口
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static string GetMD5Code1(string text)
    {
        //把需要加密内容转换为hash值
        byte[] value = System.Text.Encoding.Default.GetBytes(text.Trim());
        // The input is trimmed before hashing, so leading and trailing spaces do not change the
        // result.
        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] result = md5.ComputeHash(value);
        // BitConverter gives uppercase pairs joined by "-"; removing the dashes leaves 32
        // uppercase hex characters.
        text = BitConverter.ToString(result).Replace("-", String.Empty);
        return text.Trim();
    }

    /// <summary>
    /// MD5加密
    /// 有较高安全级别的请不要使用该加密接口
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string GetMD5Code2(string input)
    {
        // Unlike GetMD5Code1, the input is not trimmed and the hex is lowercase, so the two
        // results are not interchangeable as strings.
        System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] result = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(input));
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < result.Length; i++)
        {
            sb.Append(result[i].ToString("x2"));
        }
        return sb.ToString().Trim();
    }

    private static ushort SeedRandMap(ushort wSeed)
    {
        uint dwHold = wSeed;
        return (ushort)((dwHold = (uint)(dwHold * 241103UL + 2533101UL)) >> 16);
    }
    #endregion

    #region 私有函数
    /// <summary>
    /// 映射发送数据
    /// </summary>
    /// <param name="cbData"></param>
    /// <returns></returns>
    private byte MapSendByte(byte cbData)
    {
        byte cbMap = GlobalDef.g_SendByteMap[(byte)(cbData + m_cbSendRound)];
        m_cbSendRound += 3;
        return cbMap;
    }

    /// <summary>
    /// 映射接收数据
    /// </summary>
    /// <param name="cbData"></param>
    /// <returns></returns>
    private byte MapRecvByte(byte cbData)
    {
        byte cbMap = (byte)(GlobalDef.g_RecvByteMap[cbData] - m_cbRecvRound);
        m_cbRecvRound += 3;
        return cbMap;
    }
    #endregion

    #region Public函数
    /// <summary>
    /// Resets the send and receive round, key, tick and packet counters together, so neither
    /// direction keeps state from before.
    /// </summary>
    public void ClearData()
    {
        m_cbSendRound = 0;
        m_cbRecvRound = 0;
        m_dwSendXorKey = 0;
        m_dwRecvXorKey = 0;
        m_dwSendTickCount = 0;
        m_dwRecvTickCount = 0;
        m_dwSendPacketCount = 0;
        m_dwRecvPacketCount = 0;
    }

    /// <summary>
    /// Encrypts one packet (header + body, wDataSize bytes) in place and returns the size to send.
    /// Bytes 0-3 stay readable except byte 1, the check code; from byte 4 on, each byte is mapped
    /// and then xored word by word. The first packet of a connection also carries this side's
    /// random key in 4 bytes put after the header, so buf is then replaced by a longer array.
    /// </summary>
    public ushort EncryptBuffer(ref byte[] buf, ushort wDataSize)
    {
        uint dwXorKey = m_dwSendXorKey;
        if (m_dwSendPacketCount == 0)
        {
            dwXorKey = c_dwPacketKey;
            m_dwSendXorKey = (uint)System.Random.Shared.Next();
            byte[] cbKeyed = new byte[wDataSize + 4];
            Array.Copy(buf, cbKeyed, GlobalFrame.SOCKET_HEAD);
            BitConverter.GetBytes(m_dwSendXorKey).CopyTo(cbKeyed, GlobalFrame.SOCKET_HEAD);
            Array.Copy(buf, GlobalFrame.SOCKET_HEAD, cbKeyed, GlobalFrame.SOCKET_HEAD + 4, wDataSize - GlobalFrame.SOCKET_HEAD);
            buf = cbKeyed;
            wDataSize += 4;
        }
        BitConverter.GetBytes(wDataSize).CopyTo(buf, 2);

        byte cbCheckCode = 0;
        for (int i = 4; i < wDataSize; i++)
        {
            cbCheckCode += buf[i];
            buf[i] = MapSendByte(buf[i]);
        }
        buf[1] = (byte)(~cbCheckCode + 1);

        dwXorKey = XorBuffer(buf, wDataSize, dwXorKey, true);
        if (m_dwSendPacketCount++ > 0)
        {
            m_dwSendXorKey = dwXorKey;
        }
        return wDataSize;
    }

    /// <summary>
    /// Decrypts one received packet in place (the twin of EncryptBuffer) and returns its size
    /// without the key of a first packet; 0 when the check code does not match.
    /// </summary>
    public ushort CrevasseBuffer(ref byte[] buf, ushort wDataSize)
    {
        uint dwXorKey = XorBuffer(buf, wDataSize, m_dwRecvPacketCount == 0 ? c_dwPacketKey : m_dwRecvXorKey, false);

        byte cbCheckCode = buf[1];
        for (int i = 4; i < wDataSize; i++)
        {
            buf[i] = MapRecvByte(buf[i]);
            cbCheckCode += buf[i];
        }

        if (m_dwRecvPacketCount++ == 0)
        {
            dwXorKey = BitConverter.ToUInt32(buf, GlobalFrame.SOCKET_HEAD);
            wDataSize -= 4;
            Array.Copy(buf, GlobalFrame.SOCKET_HEAD + 4, buf, GlobalFrame.SOCKET_HEAD, wDataSize - GlobalFrame.SOCKET_HEAD);
            BitConverter.GetBytes(wDataSize).CopyTo(buf, 2);
        }
        m_dwRecvXorKey = dwXorKey;
        return cbCheckCode == 0 ? wDataSize : (ushort)0;
    }
    #endregion

    // Starting key of each direction's first packet.
    private const uint c_dwPacketKey = 0xA55AA55A;

    /// <summary>
    /// Xors the bytes from offset 4 in 4-byte words. The key of each next word comes from the
    /// word's cipher text through SeedRandMap (bytes past wDataSize count as zero). Returns the key
    /// that follows the last word.
    /// </summary>
    private static uint XorBuffer(byte[] buf, ushort wDataSize, uint dwXorKey, bool bEncrypt)
    {
        for (int i = 4; i < wDataSize; i += 4)
        {
            uint dwCipher = 0;
            for (int j = 0; j < 4 && i + j < wDataSize; j++)
            {
                byte cbKey = (byte)(dwXorKey >> (8 * j));
                byte cbCipher = bEncrypt ? (byte)(buf[i + j] ^ cbKey) : buf[i + j];
                buf[i + j] ^= cbKey;
                dwCipher |= (uint)cbCipher << (8 * j);
            }
            dwXorKey = ((uint)SeedRandMap((ushort)dwCipher) | ((uint)SeedRandMap((ushort)(dwCipher >> 16)) << 16)) ^ c_dwPacketKey;
        }
        return dwXorKey;
    }

}
