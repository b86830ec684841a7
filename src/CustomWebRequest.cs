/*
 * Collects an MJPEG stream chunk by chunk into one buffer and cuts complete JPEGs out of it, so a
 * frame split across chunks is joined before decoding. Each frame is decoded into one reused
 * texture, which is then shown on webStream.frame.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Reads a multipart MJPEG stream: each JPEG in it (FF D8 ... FF D9) becomes the texture of
/// webStream.frame, and Framecount counts them.
/// </summary>
public class CustomWebRequest : DownloadHandlerScript
{
    public WebStream webStream;
    public int Framecount;
    private readonly MemoryStream m_Data = new MemoryStream();
    private Texture2D m_Texture;

    public CustomWebRequest(byte[] buffer) : base(buffer)
    {
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        if (data == null || dataLength < 1)
        {
            return false;
        }
        m_Data.Write(data, 0, dataLength);
        ReadFrames();
        return true;
    }

    private void ReadFrames()
    {
        byte[] buf = m_Data.GetBuffer();
        int len = (int)m_Data.Length;
        int start = -1;
        int used = 0;
        // Scans for FF D8 to open a frame and the next FF D9 to close it; for a 12-byte buffer
        // with FF D8 at 0 and FF D9 at 8, a 10-byte JPEG is shown, used becomes 10 and keep is
        // max(10, 11) = 11.
        for (int i = 0; i + 1 < len; i++)
        {
            if (buf[i] != 0xFF)
            {
                continue;
            }
            if (start < 0 && buf[i + 1] == 0xD8)
            {
                start = i;
            }
            else if (start >= 0 && buf[i + 1] == 0xD9)
            {
                byte[] jpg = new byte[i + 2 - start];
                Array.Copy(buf, start, jpg, 0, jpg.Length);
                ShowFrame(jpg);
                used = i + 2;
                start = -1;
                i++;
            }
        }
        // Keeps an unfinished frame, or the last byte in case a mark is split over two chunks.
        int keep = start >= 0 ? start : Math.Max(used, len - 1);
        int rest = len - keep;
        Array.Copy(buf, keep, buf, 0, rest);
        m_Data.SetLength(rest);
        m_Data.Position = rest;
    }

    private void ShowFrame(byte[] jpg)
    {
        if (m_Texture == null)
        {
            m_Texture = new Texture2D(2, 2);
        }
        // A frame that does not decode is logged and not counted.
        if (!m_Texture.LoadImage(jpg))
        {
            Debug.LogError("CustomWebRequest: frame " + Framecount + " is not a readable JPEG");
            return;
        }
        Framecount++;
        if (webStream != null && webStream.frame != null)
        {
            webStream.frame.texture = m_Texture;
        }
    }
}
