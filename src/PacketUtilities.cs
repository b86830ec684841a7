/// <summary>
/// Joins the device's UDP image packets into JPEG frames. A packet is [0] UDP_MODE_IMAGE (0x40),
/// [1] its index, [2] the frame's packet count, then its part of the frame; packets come in index order.
/// </summary>
public class PacketUtilities
{
    public const int HEADER_SIZE = 3;
    private static readonly System.IO.MemoryStream m_Frame = new System.IO.MemoryStream();
    private static int m_Next;
    private static bool m_Type;

    /// <summary>
    /// Holds the device type and starts a new frame.
    /// </summary>
    public void setType(bool type)
    {
        lock (m_Frame)
        {
            m_Type = type;
            m_Frame.SetLength(0);
            m_Next = 0;
        }
    }

    /// <summary>
    /// Takes one packet (the first length bytes of buffer). Gives the frame this packet completes, null while
    /// the frame is incomplete, or for a bad or out-of-order packet a one-byte array holding its index (the
    /// unfinished frame is dropped). Index 0 starts a new frame.
    /// </summary>
    public static byte[] setPacket(byte[] buffer, int length)
    {
        lock (m_Frame)
        {
            byte index = length > 1 ? buffer[1] : (byte)0;
            if (length >= HEADER_SIZE && index == 0)
            {
                m_Frame.SetLength(0);
                m_Next = 0;
            }
            if (length < HEADER_SIZE || buffer[0] != UDPListenThread.UDP_MODE_IMAGE || index != m_Next || index >= buffer[2])
            {
                m_Frame.SetLength(0);
                m_Next = 0;
                return new byte[] { index };
            }
            m_Frame.Write(buffer, HEADER_SIZE, length - HEADER_SIZE);
            if (++m_Next < buffer[2])
            {
                return null;
            }
            byte[] frame = m_Frame.ToArray();
            m_Frame.SetLength(0);
            m_Next = 0;
            return frame;
        }
    }
}
