/// <summary>
/// Holds a caller-supplied send buffer and a count of bytes written; the count starts at zero and
/// CleanData resets it without touching the buffer bytes.
/// </summary>
public class CSendPacketHelper
{
    private int m_wDataSize;
    private int m_wBufferSize;
    public byte[] m_pcbBuffer;

    public CSendPacketHelper(byte[] pcbBuffer, ushort wBufferSize)
    {
        m_wDataSize = 0;
        m_wBufferSize = wBufferSize;
        m_pcbBuffer = pcbBuffer;
    }

    public void CleanData()
    {
        m_wDataSize = 0;
    }

    public int GetDataSize()
    {
        return m_wDataSize;
    }

    public byte[] GetDataBuffer()
    {
        return m_pcbBuffer;
    }
}
