/*
 * Starts the camera's network side and collects incoming frames. InitCamera starts a heartbeat
 * sender once. OpenCamera starts a video thread, a command thread that sends startbuffer, and a
 * listen thread. These threads report through HandlerMsg, which queues only JEPGBuffer payloads,
 * and the video thread drains that queue under the same lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

public class CameraNetManager
{
    bool isRunning = false;
    private int heartBeatTime = 10000;
    HeartbeatThread mHeartbeatThread;

    //图像线程
    Thread m_VideoThread;
    private byte[] startbuffer = new byte[2] { (byte)'B', (byte)'v' };
    Queue<byte[]> FrameQueue = new Queue<byte[]>(10000);
    byte[] tmpBuffer;


    UDPCMDListenThread mUDPCMDListenThread;
    UDPListenThread mUDPListenThread;

    public void InitCamera()
    {
        // Sends startbuffer[1] as the command byte, so the heartbeat packet is the bytes 'B','v'.
        SendHeartBeat(startbuffer[1]);
    }

    public void OpenCamera()
    {
        isRunning = true;
        StartUDPListenThread();
    }

    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="msgdic"></param>
    public void HandlerMsg(Dictionary<string,object> msgdic)
    {
        // Called on worker threads. Messages without a JEPGBuffer entry, such as ErrorCode or
        // DeviceKey ones, are dropped here.
        object obj;
        if (msgdic.TryGetValue("JEPGBuffer", out obj))
        {
            lock (FrameQueue)
            {
                FrameQueue.Enqueue((byte[])obj);
            }
        }
    }

    //发送广播
    private void SendHeartBeat(int command)
    {
        byte[] sendbuffer =new byte[2] { (byte)'B', (byte)command };

        // Only the first call creates the thread; later calls with a different command send
        // nothing new.
        if (mHeartbeatThread == null)
        {
            mHeartbeatThread = new HeartbeatThread(HandlerMsg, sendbuffer, heartBeatTime);
            mHeartbeatThread.setRunning(true);
            mHeartbeatThread.Run();
        }
    }

    private void StartUDPListenThread()
    {
        //视频线程
        if (m_VideoThread == null)
        {
            m_VideoThread = new Thread(VideoRunnable);
            m_VideoThread.Start();
        }

        if (mUDPCMDListenThread == null)
        {
            mUDPCMDListenThread = new UDPCMDListenThread(HandlerMsg);
            mUDPCMDListenThread.setSending(true, true, startbuffer);
            mUDPCMDListenThread.setRunning(true);
            mUDPCMDListenThread.Run();
        }

        if (mUDPListenThread == null)
        {
            mUDPListenThread = new UDPListenThread(HandlerMsg);
            mUDPListenThread.setRunning(true);
            mUDPListenThread.Run();
        }
    }

    private void VideoRunnable()
    {
        while (isRunning)
        {
            byte[] buffer;
            // TakeFrame touches FrameQueue without its own lock, so it must be called inside this
            // lock.
            lock (FrameQueue)
            {
                buffer = TakeFrame();
            }

            if (buffer == null)
            {
                // Sleeps 50 ms only when the queue was empty; while frames are queued, the loop
                // takes them back to back.
                Thread.Sleep(50);
            }
        }
    }

    private byte[] TakeFrame()
    {
        if (FrameQueue.Count != 0)
        {
            byte[] frame = FrameQueue.Dequeue();
            tmpBuffer = new byte[frame.Length];
            System.Array.Copy(frame, 0, tmpBuffer, 0, frame.Length);
            return frame;
        }
        return null;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
