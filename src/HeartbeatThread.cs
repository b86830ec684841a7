/*
 * Sends a fixed UDP packet to DeviceAddress on TARGET_UDP_PORT from a background thread, repeating
 * every intervalMs until stopped. The caller must call setRunning(true) before Run, because the
 * send loop checks bRunning first and would otherwise exit at once. Destroy clears the flag,
 * closes the socket and interrupts the sleeping thread.
 */
using System;   
using System.Net;   
using System.Net.Sockets;   
using System.Threading;
using UnityEngine;
using System.Collections.Generic;

public class HeartbeatThread
{
    public  static int ERRCODE_CONNECT_FAIL = 1;
    public  static int ERRCODE_SEND_FAIL = 2;
    public  static int ERRCODE_GET_FAIL = 3;
    public  static int ERRCODE_CONFIG_OK = 1;
    public  static int ERRCODE_CMD_SEND_FINISH = 0X10;

    public  const int SOURCE_UDP_PORT = 13398;
    public  const int TARGET_UDP_PORT = 30864;

    public  const int UDP_MODE_SEND = 0X80;
    public  const int UDP_MODE_ACK = 0X81;
    public  const int UDP_MODE_IMAGE = 0X40;
    public  const int UDP_MODE_MESSAGE = 0X41;

    public  const int MSG_TYPE_RESULT = 0X01;
    public  const int MSG_TYPE_SHOW_IMAGE = 0X02;
    public  const int MSG_TYPE_SHOW_MESSAGE = 0X03;
    public  const int MSG_TYPE_ERROR_CODE = 0X04;
    public  const int MSG_TYPE_SHOW_STATUS = 0X05;

    public  static int ERRCODE_OK;
    public  static int ERRCODE_CONFIG_FAIL;

    bool bRunning;

    Action<Dictionary<string, object>> mHandler;

    IPEndPoint mSendAddress;

    Socket datagramSocket;

    byte[] buffer;

    Thread m_HeartThread;

    int intervalMs = 1000;  

    /// <summary>
    /// The device's address on its own network (a setting).
    /// </summary>
    public static string DeviceAddress = "192.168.123.1";

    /// <summary>
    /// The packet is copied, so later changes to the caller's array do not alter what is sent.
    /// sendTime is the gap in milliseconds, which is 10000 when CameraNetManager creates the
    /// thread.
    /// </summary>
    public HeartbeatThread(Action<Dictionary<string, object>> h,byte[] SendBuffer,int sendTime)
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

    public void PostStatusMessage(int iErrorCode)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string,object>();
        msg["ErrorCode"] = iErrorCode;
        mHandler(msg);
    }

    public void Run()
    {
        try
        {
             // Unicast to the device at DeviceAddress.
             mSendAddress = new IPEndPoint(IPAddress.Parse(DeviceAddress), TARGET_UDP_PORT);
        }
        catch (Exception e)
        {
            // A bad DeviceAddress is only logged; mSendAddress then stays null, and each later
            // SendTo fails and is logged inside the loop.
            Debug.Log(e.ToString());
        }

        try
        {
            datagramSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            datagramSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            // A send that blocks longer than 500 ms throws and is caught per packet in Send, so
            // one failure does not stop the heartbeat.
            datagramSocket.SendTimeout = 500;

            //启动发送广播的线程
            m_HeartThread = new Thread(Send);
            m_HeartThread.Start();
        }
        catch (SocketException e)
        {
            Debug.Log(e.ToString());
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
                    datagramSocket.SendTo(buffer, mSendAddress);
                } 
                catch (Exception e)
                {
                    Debug.Log(e.ToString());
                }
            }

            try
            {
                // Destroy's Interrupt wakes this sleep with an exception that is logged here; the
                // loop then sees bRunning false and exits.
                Thread.Sleep(intervalMs);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
    }

    public  void Destroy()
    {
        // Cleared first so that the thread, once woken, leaves its loop instead of sending again.
        bRunning = false;
        if (datagramSocket != null)
        {
            datagramSocket.Close();
            datagramSocket = null;
        }
        if(m_HeartThread != null)
        {
            m_HeartThread.Interrupt();
            m_HeartThread.Abort();
            m_HeartThread = null;
        }
    }

}
