/// <summary>
/// Joins the device's UDP image packets into JPEG frames. A packet is
/// [0] UDP_MODE_IMAGE (0x40), [1] frame number, [2] packet index, [3] packet count,
/// [4..5] payload length (big-endian), then the payload; a frame is its packets' payloads in index order.
/// </summary>
public class PacketUtilities
{
    public const int HEADER_SIZE = 6;
    private static readonly object m_Lock = new object();
    /// <summary>
    /// True: a joined frame must start with the JPEG mark FF D8, or packet 0 is reported bad.
    /// </summary>
    private static bool m_CheckJpeg;
    private static int m_FrameNo = -1;
    private static byte[][] m_Parts;
    private static int m_Received;

    public void setType(bool type)
    {
        lock (m_Lock)
        {
            m_CheckJpeg = type;
            m_FrameNo = -1;
            m_Parts = null;
            m_Received = 0;
        }
    }

    /// <summary>
    /// Takes one packet (its first length bytes of buffer). Gives the whole frame when this packet
    /// completes it, a one-byte array holding the index of a bad packet, or null while the frame is
    /// incomplete. A packet of a new frame drops the unfinished one.
    /// </summary>
    public static byte[] setPacket(byte[] buffer, int length)
    {
        if (buffer == null || length < HEADER_SIZE)
        {
            return new byte[] { (byte)(buffer != null && length > 2 ? buffer[2] : 0) };
        }
        int frameNo = buffer[1];
        int index = buffer[2];
        int count = buffer[3];
        int size = (buffer[4] << 8) | buffer[5];
        if (buffer[0] != UDPListenThread.UDP_MODE_IMAGE || count == 0 || index >= count || HEADER_SIZE + size > length)
        {
            return new byte[] { buffer[2] };
        }
        lock (m_Lock)
        {
            if (frameNo != m_FrameNo || m_Parts == null || m_Parts.Length != count)
            {
                m_FrameNo = frameNo;
                m_Parts = new byte[count][];
                m_Received = 0;
            }
            if (m_Parts[index] == null)
            {
                m_Received++;
            }
            m_Parts[index] = new byte[size];
            System.Array.Copy(buffer, HEADER_SIZE, m_Parts[index], 0, size);
            if (m_Received < count)
            {
                return null;
            }
            int total = 0;
            for (int i = 0; i < count; i++)
            {
                total += m_Parts[i].Length;
            }
            byte[] frame = new byte[total];
            int pos = 0;
            for (int i = 0; i < count; i++)
            {
                System.Array.Copy(m_Parts[i], 0, frame, pos, m_Parts[i].Length);
                pos += m_Parts[i].Length;
            }
            m_Parts = null;
            m_FrameNo = -1;
            m_Received = 0;
            if (m_CheckJpeg && (frame.Length < 2 || frame[0] != 0xFF || frame[1] != 0xD8))
            {
                return new byte[] { 0 };
            }
            return frame;
        }
    }
}
