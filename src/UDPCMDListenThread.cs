/*
 * Runs one command exchange with the device over UDP on a background thread. After setSending and
 * setRunning(true), Run creates the socket and starts SendAndRecv, which first sends sendbuffer up
 * to five times, 50 ms apart. With start_end set, the thread ends right after those sends.
 * Otherwise it switches to receiving and ends at the first reply whose header it recognises,
 * posting a status, key, data or error message through the handler. The socket and thread are
 * released when the loop ends or when Destroy is called.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using System.Collections.Generic;

public class UDPCMDListenThread 
{
    public static int ERRCODE_SEND_AUDIO_OK = 7; 

    public static int ERRCODE_TYPE_7312 = 12;
    public static int ERRCODE_TYPE_7300 = 10;

    public static int ERRCODE_CONFIG_OK = 1;

    public static int ERRCODE_CONFIG_TIMEOUT = 16;

    public static int ERRCODE_SOCKET_FAIL = 15;

    public const int TARGET_UDP_PORT = 30863;

    public const int UDP_MODE_SEND = 0X80;
    public const int UDP_MODE_ACK = 0X81;
    public const int UDP_MODE_IMAGE = 0X40;
    public const int UDP_MODE_MESSAGE = 0X41;
    public const int UDP_MODE_RESPONE = 0x42;

    public const int MSG_TYPE_RESULT = 0X01;
    public const int MSG_TYPE_SHOW_IMAGE = 0X02;
    public const int MSG_TYPE_SHOW_MESSAGE = 0X03;
    public const int MSG_TYPE_ERROR_CODE = 0X04;
    public const int MSG_TYPE_SHOW_STATUS = 0X05;

    public const int MSG_TYPE_GET_DEVICEIP = 0X06;
    public const int MSG_TYPE_DEVICE_SET = 0X07;

    public const int MSG_TYPE_DEVICE_KEY = 18;

    public const int ERRCODE_OK = 0;
    public const int ERRCODE_CONNECT_FAIL = 1;
    public const int ERRCODE_SEND_FAIL = 2;
    public const int ERRCODE_GET_FAIL = 3;
    public const int ERRCODE_GET_MESSAGE = 4;
    public static int ERRCODE_CONFIG_FAIL = 17;

    public bool bRunning;

    Action<Dictionary<string, object> > mHandler;

    IPEndPoint mSendAddress;

    EndPoint mReceiverAddress;

    Socket datagramSocket;

    bool mbSending;

    bool start_end;

    public int SOURCE_UDP_PORT = 13398;

    /// <summary>
    /// Counts consecutive receive failures; any successful receive resets it to zero.
    /// </summary>
    int receiveFailCount = 0;

    byte[] sendbuffer;

    Thread m_udpThread;

    /// <summary>
    /// The device's address on its own network (a setting).
    /// </summary>
    public static string DeviceAddress = "192.168.123.1";

    public UDPCMDListenThread(Action<Dictionary<string, object>> h)
    {
        mHandler = h;
    }

    public void PostStatusMessage(int iErrorCode)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["ErrorCode"] = iErrorCode;
        mHandler(msg);
    }

    /// <summary>
    /// Copies Buffer so the caller may reuse its array; start_end chooses between send-only and
    /// send-then-receive in SendAndRecv.
    /// </summary>
    public void setSending(bool bSending,bool startend,byte[] Buffer)
    {
        mbSending = bSending;
        start_end = startend;
        sendbuffer = new byte[Buffer.Length];
        for (int i = 0;i<sendbuffer.Length;i++)
        {
            sendbuffer[i] = Buffer[i];
        }
    }

    public void setRunning(bool bRun)
    {
        bRunning = bRun;
    }

    public void setStopSend(bool bRun)
    {
        mbSending = bRun;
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

    public void PostDataMessage(byte[] data)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string,object>();
        msg["DeviceData"] = data;
        mHandler(msg);
    }

    public void PostKeyMessage(byte[] Key)
    {
        if (mHandler == null)
        {
            return;
        }

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["DeviceKey"] = Key;
        mHandler(msg);
    }

    public void Run()
    {
        try
        {
            // ReceiveFrom overwrites mReceiverAddress with the address of each reply's sender.
            mReceiverAddress = new IPEndPoint(IPAddress.Any, SOURCE_UDP_PORT);
            mSendAddress = new IPEndPoint(IPAddress.Parse(DeviceAddress), TARGET_UDP_PORT);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
        try
        {
            datagramSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            datagramSocket.SendTimeout = 500;

            m_udpThread = new Thread(SendAndRecv);
            m_udpThread.Start();
        }
        catch (SocketException e)
        {
            Debug.Log(e.ToString());
            // A socket failure is reported to the handler as ERRCODE_SOCKET_FAIL, and no thread is
            // started.
            PostErrorMessage(UDPCMDListenThread.ERRCODE_SOCKET_FAIL);
        }
    }

    private void SendAndRecv()
    {
        // Replies are read into this fixed 132-byte buffer, which is reused on every pass.
        byte[] buffer = new byte[132];
        while (bRunning)
        {
            if (mbSending)
            {
                if (start_end)
                {
                    // All five sends happen even after the first succeeds, because mbSending is
                    // read only at the top of the outer loop. The break that follows then ends the
                    // thread's work without any receive.
                    for (int i=0;i<5;i++)
                    {
                        if (sendbuffer != null)
                        {
                            try
                            {
                                datagramSocket.SendTo(sendbuffer, mSendAddress);
                                mbSending = false;
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                            }
                        }

                        try
                        {
                            Thread.Sleep(50);
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e.ToString());
                        }
                    }
                    break;
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        if (sendbuffer != null)
                        {
                            try
                            {
                                datagramSocket.SendTo(sendbuffer, mSendAddress);
                                mbSending = false;
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                            }

                            try
                            {
                                Thread.Sleep(50);
                            }
                            catch (Exception e)
                            {
                                Debug.Log(e.ToString());
                            }
                        }
                        // When the second byte of sendbuffer is 0x64, only one send is made;
                        // otherwise up to five. mbSending is then false, so the next pass takes
                        // the receive branch, but if every send failed it stays true and the sends
                        // repeat.
                        if ((sendbuffer[1] & 0xff) == 0x64) { break; }
                    }
                }
            }else
            {
                if (buffer != null)
                {
                    try
                    {
                        // A failed receive, including one caused by Destroy closing the socket, is
                        // counted. The continue returns to the while test, so after Destroy the
                        // loop ends because bRunning is false.
                        datagramSocket.ReceiveFrom(buffer, ref mReceiverAddress);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.ToString());
                        receiveFailCount++;
                        // Seven failures in a row with no success between them take the count from
                        // 1 to 7; since 7 > 6, this posts ERRCODE_CONFIG_TIMEOUT and stops the
                        // exchange.
                        if (receiveFailCount > 6)
                        {
                            PostErrorMessage(ERRCODE_CONFIG_TIMEOUT);
                            break;
                        }
                        continue;
                    }

                    receiveFailCount = 0;

                    // The copy is handed to the handler only by the 0x20 data branch. The key
                    // branch passes buffer itself, which is not reused once the loop breaks.
                    byte[] newbuffer = new byte[buffer.Length];
                    Array.Copy(buffer, 0, newbuffer, 0, buffer.Length);
                    // Replies starting with 'C' are told apart by their second byte. Each
                    // recognised reply posts one message and ends the loop; any other reply is
                    // ignored and the next receive follows.
                    if ((buffer[0] & 0xff) == 'C' && (buffer[1] & 0xFF) == 0xC8)
                    {
                        // PostStatusMessage and PostErrorMessage build the same ErrorCode entry,
                        // so the handler cannot tell which method posted.
                        PostStatusMessage(ERRCODE_SEND_AUDIO_OK);
                        break;
                    }

                    if ((buffer[0] & 0xff) == 'C' && (buffer[1] & 0xFF) == 0xC9)
                    {
                        PostStatusMessage(ERRCODE_TYPE_7312);
                        break;
                    }

                    if ((buffer[0] & 0xff) == 'C' && (buffer[1] & 0xFF) == 0xe0)
                    {
                        PostKeyMessage(buffer);
                        break;
                    }

                    // Data replies are recognised by the first byte alone, and the whole 132-byte
                    // copy is posted whatever the datagram's length.
                    if ((buffer[0] & 0xff) == 0x20)
                    {
                        PostDataMessage(newbuffer);
                        break;
                    }

                    if ((buffer[0] & 0xff) == 'C' && (buffer[1] & 0xFF) == 0x10)
                    {
                        PostErrorMessage(ERRCODE_CONFIG_OK);
                        break;
                    }
                    if ((buffer[0] & 0xff) == 'C' && (buffer[1] & 0xFF) == 0x11)
                    {
                        PostErrorMessage(ERRCODE_CONFIG_FAIL);
                        break;
                    }
                }
            }
            
           
        }
       


        // The loop ends after the first recognised reply, so the socket is closed here and one
        // instance handles one exchange. Destroy may run at the same time on the main thread, so
        // each field is taken once.
        Socket socket = Interlocked.Exchange(ref datagramSocket, null);
        if (socket != null)
        {
            socket.Close();
        }
        Thread thread = Interlocked.Exchange(ref m_udpThread, null);
        if (thread != null)
        {
            thread.Interrupt();
            thread.Abort();
        }
    }

    public void Destroy()
    {
        // Both flags are cleared before the socket is closed, so a receive that fails because of
        // the close leads straight to the loop exit.
        mbSending = false;
        bRunning = false;
        // Exchange gives the socket to whichever of Destroy and the end of SendAndRecv gets it
        // first, so it is closed once.
        Socket socket = Interlocked.Exchange(ref datagramSocket, null);
        if (socket != null)
        {
            socket.Close();
        }

        Thread thread = Interlocked.Exchange(ref m_udpThread, null);
        if (thread != null)
        {
            thread.Interrupt();
            thread.Abort();
        }
    }
}
