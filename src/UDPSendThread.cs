/*
 * Broadcasts a fixed packet to BroadcastAddress on TARGET_UDP_PORT at a fixed interval from a
 * background thread. setRunning(true) must come before run, because Send checks bRunning before
 * its first packet. Send failures are reported as Status messages and the loop keeps going. When
 * the flag is cleared, the thread posts ERRCODE_CMD_SEND_FINISH and closes the socket.
 */
using System;   
using System.Net;   
using System.Net.Sockets;   
using System.Threading;
using System.Collections.Generic;

public class UDPSendThread {   
   
    public const int SOURCE_UDP_PORT = 13398;    
    
    public const int TARGET_UDP_PORT = 30864;

    public  const int UDP_MODE_SEND = 0X80;
    public  const int UDP_MODE_ACK = 0X81;
    public  const int UDP_MODE_IMAGE = 0X40;
    public  const int UDP_MODE_MESSAGE = 0X41;

    public  const int MSG_TYPE_RESULT = 0X01;
    public  const int MSG_TYPE_SHOW_IMAGE = 0X02;
    public  const int MSG_TYPE_SHOW_MESSAGE = 0X03;
    public  const int MSG_TYPE_ERROR_CODE = 0X04;
    public  const int MSG_TYPE_SHOW_STATUS = 0X05;
    public const int ERRCODE_OK = 0;
    public const int ERRCODE_CONNECT_FAIL = 1;
    public const int ERRCODE_SEND_FAIL = 2;
    public const int ERRCODE_GET_FAIL = 3;
    public  const int ERRCODE_CONFIG_FAIL = 0;
    public  const int ERRCODE_CONFIG_OK = 1;
    public  const int ERRCODE_CMD_SEND_FINISH = 0X10;

    bool bRunning;
    Action<Dictionary<string, object> > mHandler;

    EndPoint mSendAddress;


    Socket datagramSocket;

    byte[] buffer;

    int intervalMs;

    Thread m_SendThread;

    /// <summary>
    /// The broadcast address of the device's network (a setting).
    /// </summary>
    public static string BroadcastAddress = "192.168.123.255";

    /// <summary>
    /// The packet is copied so the caller can reuse its array; sendTime is the pause between
    /// packets in milliseconds.
    /// </summary>
    public UDPSendThread(Action<Dictionary<string, object> > h,byte[] SendBuffer,int sendTime)
    {
        mHandler = h;
        buffer = new byte[SendBuffer.Length];
        Array.Copy(SendBuffer, 0, buffer, 0, buffer.Length);
        intervalMs = sendTime;
        

    }

    public void setRunning(bool bRun)
    {
        bRunning = bRun;
    }

    /// <summary>
    /// Uses the Status key, unlike PostErrorMessage's ErrorCode, so a handler has to check both
    /// keys to see send results.
    /// </summary>
    public void PostStatusMessage(int iErrorCode)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["Status"] = iErrorCode;
        mHandler(msg);
    }

    public void PostErrorMessage(int iErrorCode)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string,object>();
        msg["ErrorCode"] = iErrorCode;
        mHandler(msg);
    }

    public void run()
    {
        try
        {
            mSendAddress = new IPEndPoint(IPAddress.Parse(BroadcastAddress), TARGET_UDP_PORT);

            datagramSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // The broadcast option is needed before the socket will send to a broadcast address
            // such as BroadcastAddress.
            datagramSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            datagramSocket.SendTimeout = 500;

            //启动发送广播的线程
            m_SendThread = new Thread(Send);
            m_SendThread.Start();
        }
        catch (Exception e)
        {
            // Any failure here, including a bad BroadcastAddress, is logged, and no thread starts.
            UnityEngine.Debug.LogError(e.ToString());
        }
    }

    

    private void Send()
    {
        while (bRunning)
        {
            if (buffer != null)
            {
                try
                {
                    datagramSocket.SendTo(buffer,mSendAddress);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.ToString());
                    // A failed packet does not stop the loop; the next attempt follows after the
                    // usual interval.
                    PostStatusMessage(ERRCODE_SEND_FAIL);
                }
            }

            try
            {
                // With an intervalMs of 1000, for example, clearing bRunning can take up to a
                // second to end the loop, because the flag is read only after the sleep.
                Thread.Sleep(intervalMs);
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.ToString());
            }
        }

        // If Destroy has already nulled the socket, the finish status is not posted.
        if (datagramSocket != null)
        {
            PostStatusMessage(ERRCODE_CMD_SEND_FINISH);
            datagramSocket.Close();
        }
    }   

    private void Destroy()
    {
        if (datagramSocket != null)
        {
            datagramSocket.Close();
            datagramSocket = null;
        }
        if (m_SendThread != null)
        {
            m_SendThread.Interrupt();
            m_SendThread.Abort();
            m_SendThread = null;
        }
    }
}
