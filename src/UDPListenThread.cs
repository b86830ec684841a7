/*
 * Receives camera image packets on SOURCE_UDP_PORT on a background thread and posts the results
 * through the handler. Run resets the counters and calls Connect, which binds a socket with a 500
 * ms receive timeout and starts ReceiveLoop. Each datagram goes to PacketUtilities.setPacket: a
 * one-byte result is posted as ErrorIndex and a longer one as JEPGBuffer, with
 * ERRCODE_CONNECT_SUCCESS posted before the first buffer. Receives that time out or return nothing
 * are timed, and after waitTime milliseconds without data the loop posts ERRCODE_GET_FAIL and
 * closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

using System.Collections.Generic;

public class UDPListenThread
{
    bool bRunning;
    Action<Dictionary<string, object> > mHandler;
    Socket datagramSocket;
    int ImageCount = 0;
    bool type;
    int length;
    long start_eTime;
    long now_eTime;
    long gap_eTime;
    bool eflag = false;
    public int SOURCE_UDP_PORT = 30865;
    EndPoint mReceiverAddress;
    Thread m_ListenThread;
    public static long FPS_MAX_INTERVAL = 1000000000L;
    //目标端口
    public const int TARGET_UDP_PORT = 30864;

    //数据包发送模式
    public const int UDP_MODE_SEND = 0X80;
    public const int UDP_MODE_ACK = 0X81;
    public const int UDP_MODE_IMAGE = 0X40;
    public const int UDP_MODE_MESSAGE = 0X41;
    public const int UDP_MODE_RESPONE = 0x42;
    //数据包返回结果类型
    public const int MSG_TYPE_RESULT = 0X01;
    public const int MSG_TYPE_SHOW_IMAGE = 0X02;
    public const int MSG_TYPE_SHOW_MESSAGE = 0X03;
    public const int MSG_TYPE_ERROR_CODE = 0X04;
    public const int MSG_TYPE_SHOW_STATUS = 0X05;
    public const int MSG_TYPE_GET_DEVICEIP = 0X06;

    public const int MSG_TYPE_JEPG_BUFFER = 0X07;//发送肯头识别图片

    public const int MSG_TYPE_WIFI_DISCONNECT = 0X08;//发送wifi断开


    public const int MSG_TYPE_ERROR_INDEX = 0X09;

    //返回结果
    public const int ERRCODE_OK = 0;
    public const int ERRCODE_CONNECT_INIT = 1;
    public const int ERRCODE_CONNECT_SUCCESS = 2;
    public const int ERRCODE_CONNECT_FAIL = 3;
    public const int ERRCODE_GET_IMAGE_FAIL = 4;
    public const int ERRCODE_GET_FAIL = 6;

    PacketUtilities packetUtilities = new PacketUtilities();

    bool mbConnected;
    int waitTime = 10000;

    public UDPListenThread(Action<Dictionary<string, object>> h)
    {
        mHandler = h;
    }

    public void setHandler(Action<Dictionary<string, object> > h)
    {
        mHandler = h;
    }

    public void PostErrorMessage(int iErrorCode)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["ErrorCode"] = iErrorCode;
        mHandler(msg);
    }

    public void PostErrorMessage(byte[] index)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["ErrorIndex"] = index;
        mHandler(msg);
    }

    public void PostJEPGBuffer(byte[] jepgbuffer)
    {
        if (mHandler == null)
        {
            return;
        }
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["JEPGBuffer"] = jepgbuffer;
        mHandler(msg);

    }
    
    /// <summary>
    /// Must be set true before Run, because ReceiveLoop tests bRunning before its first receive.
    /// </summary>
    public void setRunning(bool bRun)
    {
        bRunning = bRun;
    }


    public void setType(bool ic_type)
    {
        type = ic_type;
    }

    /// <summary>
    /// Milliseconds of continuous failure tolerated before ERRCODE_GET_FAIL is posted; the default
    /// is 10000.
    /// </summary>
    public void setWaitTime(int time)
    {
        waitTime = time;
    }

    public  bool Connect()
    {
        try
        {
            datagramSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // With this timeout, a silent link makes ReceiveFrom throw every 500 ms, which drives
            // the failure timing in ReceiveLoop.
            datagramSocket.ReceiveTimeout = 500;

           

            mReceiverAddress = new IPEndPoint(IPAddress.Any, SOURCE_UDP_PORT);
            datagramSocket.Bind(mReceiverAddress);

            packetUtilities = new PacketUtilities();

            // Set before the thread starts so that ReceiveLoop's check sees true. A failure
            // anywhere above returns false instead, and no thread runs.
            mbConnected = true;
            m_ListenThread = new Thread(ReceiveLoop);
            m_ListenThread.Start();
        } catch (Exception e)
        {
            Debug.Log(e.ToString());
            return false;
        }
        return true;
    }

    public void Run()
    {
        eflag = false;
        packetUtilities.setType(type);
        // ImageCount restarts at 0, so the first buffer after each Run posts
        // ERRCODE_CONNECT_SUCCESS again.
        ImageCount = 0;
        mbConnected = Connect();
    }

    private void ReceiveLoop()
    {
        byte[] buffer = new byte[1460];
        if (!mbConnected)
        {
            bRunning = false;
            return;
        }
        while (bRunning)
        {
            try
            {
                length = datagramSocket.ReceiveFrom(buffer, ref mReceiverAddress);
                if (length > 0)
                {
                    // Any non-empty datagram ends the current failure window, so the waitTime
                    // count starts over at the next failure.
                    eflag = false;
                    byte[] packetBuffer = PacketUtilities.setPacket(buffer, length);
                    // A one-byte result is forwarded as ErrorIndex and does not count as an image;
                    // a null result posts nothing for this datagram.
                    if (packetBuffer != null && packetBuffer.Length == 1)
                    {
                        PostErrorMessage(packetBuffer);//数据异常，发送异常提示
                    }
                    else if (packetBuffer != null)
                    {

                        ImageCount++;
                        // The check runs after the increment, so only the first image, at count 1,
                        // triggers the success message.
                        if (ImageCount == 1)
                        {
                            PostErrorMessage(UDPListenThread.ERRCODE_CONNECT_SUCCESS);
                        }
                        PostJEPGBuffer(packetBuffer);

                    }
                }
                else
                {
                    // A zero-length datagram is handled like a failed receive and uses the same
                    // timing as the catch block.
                    if (!eflag)
                    {
                        eflag = true;
                        start_eTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                    }
                    else
                    {
                        now_eTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

                        gap_eTime = (now_eTime - start_eTime);
                        if (gap_eTime > waitTime)
                        {
                            eflag = false;
                            PostErrorMessage(UDPListenThread.ERRCODE_GET_FAIL);
                            break;
                        }
                    }
                }
            } catch (Exception e)
            {
                Debug.Log(e.ToString());
                // Worked case with the default waitTime of 10000: the first timeout records
                // start_eTime, and a timeout 10500 ms later gives a gap of 10500 > 10000, so
                // ERRCODE_GET_FAIL is posted and the loop ends.
                if (!eflag)
                {
                    eflag = true;
                    start_eTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
                }
                else
                {
                    now_eTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;

                    gap_eTime = (now_eTime - start_eTime);
                    if (gap_eTime > waitTime)
                    {
                        eflag = false;
                        PostErrorMessage(UDPListenThread.ERRCODE_GET_FAIL);
                        break;
                    }
                }
            }
            
        }
        // The socket is closed and cleared whether the loop ended by timeout or because bRunning
        // went false.
        if (datagramSocket != null)
        {
            datagramSocket.Close();
            datagramSocket = null;
        }
    }
}
