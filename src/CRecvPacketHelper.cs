using System;

/// <summary>
/// Reads the descriptors that follow a packet's struct: repeated { ushort wDataSize;
/// ushort wDataDescribe } headers each followed by wDataSize bytes. When the data runs out the
/// descriptor reads DTP_NULL.
/// </summary>
public class CRecvPacketHelper
{
    private int m_wDataPos;
    private int m_wDataSize;
    private byte[] m_pcbBuffer;

    public CRecvPacketHelper(byte[] pcbBuffer, int wDataSize)
    {
        m_wDataPos = 0;
        m_wDataSize = pcbBuffer == null ? 0 : Math.Min(wDataSize, pcbBuffer.Length);
        m_pcbBuffer = pcbBuffer;
    }

    public byte[] GetData(ref GlobalField.tagDataDescribe DataDescribe)
    {
        DataDescribe.wDataSize = 0;
        DataDescribe.wDataDescribe = GlobalField.DTP_NULL;
        if (m_wDataPos + 4 > m_wDataSize)
        {
            return null;
        }
        ushort wSize = BitConverter.ToUInt16(m_pcbBuffer, m_wDataPos);
        if (m_wDataPos + 4 + wSize > m_wDataSize)
        {
            return null;
        }
        DataDescribe.wDataSize = wSize;
        DataDescribe.wDataDescribe = BitConverter.ToUInt16(m_pcbBuffer, m_wDataPos + 2);
        byte[] data = new byte[wSize];
        Array.Copy(m_pcbBuffer, m_wDataPos + 4, data, 0, wSize);
        m_wDataPos += 4 + wSize;
        return data;
    }
}
