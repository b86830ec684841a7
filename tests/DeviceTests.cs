/*
 * Runs the camera, heartbeat, command and send threads against a loopback UDP socket, redirected
 * there by the constructor, and checks both what they send and what their handlers report. Each
 * handler is m_Msgs.Add, so worker threads post dictionaries into one blocking queue that Next
 * filters by key. Private thread and buffer fields are read by reflection so that every test can
 * stop its threads and join them before it ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

public class DeviceTests : IDisposable
{
    /// <summary>
    /// UDP stand-in of the robot on 127.0.0.1: receives what the app sends and answers the last sender.
    /// </summary>
    sealed class Robot : IDisposable
    {
        /// <summary>
        /// One bound socket both receives from the app and answers it. Binding to a fixed port
        /// makes the app's sends arrive here.
        /// </summary>
        readonly UdpClient m_Udp;
        /// <summary>
        /// The endpoint of the most recent sender, refreshed by Receive and used by Reply.
        /// </summary>
        IPEndPoint m_Last;

        public Robot(int port = 0)
        {
            m_Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        }

        public byte[] Receive(int timeout = 2000)
        {
            // When nothing arrives within the timeout, Receive throws a SocketException instead of
            // blocking forever.
            m_Udp.Client.ReceiveTimeout = timeout;
            m_Last = new IPEndPoint(IPAddress.Any, 0);
            return m_Udp.Receive(ref m_Last);
        }

        /// <summary>
        /// Counts datagrams until one 150 ms wait comes up empty. The tests use it to count
        /// repeated sends after the first.
        /// </summary>
        public int Drain()
        {
            int n = 0;
            try
            {
                for (; ; n++)
                {
                    Receive(150);
                }
            }
            catch (SocketException)
            {
                return n;
            }
        }

        public void Reply(params byte[] data) => m_Udp.Send(data, data.Length, m_Last);

        public void SendTo(int port, params byte[] data) => m_Udp.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));

        public void Dispose() => m_Udp.Close();
    }

    /// <summary>
    /// A thread-safe queue, since the handlers run on the app's worker threads.
    /// </summary>
    readonly BlockingCollection<Dictionary<string, object>> m_Msgs = new BlockingCollection<Dictionary<string, object>>();
    readonly List<IDisposable> m_Robots = new List<IDisposable>();

    /// <summary>
    /// xUnit builds a new instance for each test, so the static addresses are pointed at loopback
    /// before every test.
    /// </summary>
    public DeviceTests()
    {
        HeartbeatThread.DeviceAddress = "127.0.0.1";
        UDPCMDListenThread.DeviceAddress = "127.0.0.1";
        UDPSendThread.BroadcastAddress = "127.0.0.1";
    }

    /// <summary>
    /// Closes every socket after each test so the fixed ports are free for the next one.
    /// </summary>
    public void Dispose()
    {
        m_Robots.ForEach(r => r.Dispose());
    }

    Robot NewRobot(int port = 0)
    {
        Robot r = new Robot(port);
        m_Robots.Add(r);
        return r;
    }

    /// <summary>
    /// Skips messages without the key. Each TryTake waits up to 3 s, so the timeout comes only
    /// after 3 s with no message at all.
    /// </summary>
    Dictionary<string, object> Next(string key)
    {
        Dictionary<string, object> msg;
        while (m_Msgs.TryTake(out msg, 3000))
        {
            if (msg.ContainsKey(key))
            {
                return msg;
            }
        }
        throw new TimeoutException("no " + key);
    }

    static T Field<T>(object o, string name)
    {
        // GetField returns null for an unknown name, so a misspelled field fails with
        // NullReferenceException.
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    static void Ended(Thread t)
    {
        // A null thread counts as already ended.
        Assert.True(t == null || t.Join(3000), "thread still running");
    }

    static void StopListen(UDPListenThread listen)
    {
        // The thread is read before stopping so it can still be joined after setRunning(false).
        Thread t = Field<Thread>(listen, "m_ListenThread");
        listen.setRunning(false);
        Ended(t);
    }

    [Fact]
    public void InitCameraSendsAHeartbeatToTheDevice()
    {
        Robot robot = NewRobot(HeartbeatThread.TARGET_UDP_PORT);
        CameraNetManager camera = new CameraNetManager();
        camera.InitCamera();
        HeartbeatThread heart = Field<HeartbeatThread>(camera, "mHeartbeatThread");
        Thread t = Field<Thread>(heart, "m_HeartThread");
        try
        {
            Assert.Equal(new byte[] { (byte)'B', (byte)'v' }, robot.Receive());
        }
        finally
        {
            // Destroy runs in finally so the heartbeat thread stops even when the receive times
            // out.
            heart.Destroy();
            Ended(t);
        }
    }

    [Fact]
    public void OpenCameraJoinsAFrameSplitOverPacketsIntoTheQueue()
    {
        Robot robot = NewRobot(UDPCMDListenThread.TARGET_UDP_PORT);
        CameraNetManager camera = new CameraNetManager();
        camera.OpenCamera();
        UDPListenThread listen = Field<UDPListenThread>(camera, "mUDPListenThread");
        Thread cmd = Field<Thread>(Field<UDPCMDListenThread>(camera, "mUDPCMDListenThread"), "m_udpThread");
        try
        {
            Assert.Equal(new byte[] { (byte)'B', (byte)'v' }, robot.Receive());
            // In these three packets the second byte counts 0, 1, 2 and the third is 3. The
            // expected buffer is the bytes after those three header bytes, joined in order.
            robot.SendTo(30865, 0x40, 0, 3, 0xFF, 0xD8);
            robot.SendTo(30865, 0x40, 1, 3, 1, 2, 3);
            robot.SendTo(30865, 0x40, 2, 3, 0xFF, 0xD9);
            DateTime end = DateTime.Now.AddSeconds(3);
            while (Field<byte[]>(camera, "tmpBuffer") == null && DateTime.Now < end)
            {
                Thread.Sleep(20);
            }
            Assert.Equal(new byte[] { 0xFF, 0xD8, 1, 2, 3, 0xFF, 0xD9 }, Field<byte[]>(camera, "tmpBuffer"));
        }
        finally
        {
            // The test clears isRunning through reflection and then stops the listener, letting
            // the video thread loop finish before it is joined.
            typeof(CameraNetManager).GetField("isRunning", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(camera, false);
            StopListen(listen);
            Ended(Field<Thread>(camera, "m_VideoThread"));
            Ended(cmd);
        }
    }

    [Theory]
    [InlineData(0x64, 1, 0x43, 0xC8, "ErrorCode")]
    [InlineData(0x64, 1, 0x43, 0x11, "ErrorCode")]
    [InlineData(0x01, 5, 0x43, 0xE0, "DeviceKey")]
    [InlineData(0x01, 5, 0x20, 0x07, "DeviceData")]
    public void CommandIsSentAndTheReplyReachesTheHandler(int cmd, int sends, int r0, int r1, string key)
    {
        // sends is how many copies of the command the device sees. The first is received, and
        // Drain must count the remaining sends - 1. For ErrorCode, a reply second byte of 0x11
        // maps to ERRCODE_CONFIG_FAIL and 0xC8 to ERRCODE_SEND_AUDIO_OK. DeviceKey and DeviceData
        // carry the raw reply bytes.
        Robot robot = NewRobot(UDPCMDListenThread.TARGET_UDP_PORT);
        UDPCMDListenThread link = new UDPCMDListenThread(m_Msgs.Add);
        link.setSending(true, false, new byte[] { (byte)'S', (byte)cmd });
        link.setRunning(true);
        link.Run();
        Thread t = Field<Thread>(link, "m_udpThread");
        try
        {
            Assert.Equal(new byte[] { (byte)'S', (byte)cmd }, robot.Receive());
            robot.Reply((byte)r0, (byte)r1, 9);
            object value = Next(key)[key];
            if (key == "ErrorCode")
            {
                Assert.Equal(r1 == 0x11 ? UDPCMDListenThread.ERRCODE_CONFIG_FAIL : UDPCMDListenThread.ERRCODE_SEND_AUDIO_OK, value);
                Assert.NotEqual(UDPCMDListenThread.ERRCODE_OK, value);
            }
            else
            {
                Assert.Equal(new byte[] { (byte)r0, (byte)r1, 9 }, ((byte[])value).Take(3));
            }
            Assert.Equal(sends - 1, robot.Drain());
            // After a reply is handled, the command thread ends on its own.
            Ended(t);
        }
        finally
        {
            link.Destroy();
        }
    }

    [Fact]
    public void DestroyEndsAThreadWaitingForAReply()
    {
        Robot robot = NewRobot(UDPCMDListenThread.TARGET_UDP_PORT);
        UDPCMDListenThread link = new UDPCMDListenThread(m_Msgs.Add);
        link.setSending(true, false, new byte[] { (byte)'S', 0x64 });
        link.setRunning(true);
        link.Run();
        Thread t = Field<Thread>(link, "m_udpThread");
        robot.Receive();
        Thread.Sleep(100);
        // Destroy while the thread still waits for a reply must end it without posting any
        // message.
        link.Destroy();
        Ended(t);
        Assert.Empty(m_Msgs);
    }

    [Theory]
    [InlineData(new byte[] { 0x41, 2, 3, 1 }, 2)]
    [InlineData(new byte[] { 0x40, 0, 3, 1, 0x40, 2, 3, 1 }, 2)]
    [InlineData(new byte[] { 0x40, 0, 0, 7 }, 0)]
    public void ABadPacketGivesItsErrorIndex(byte[] packets, int index)
    {
        Robot robot = NewRobot();
        UDPListenThread listen = new UDPListenThread(m_Msgs.Add);
        listen.setRunning(true);
        listen.Run();
        try
        {
            // Each four-byte group goes out as its own datagram. The expected ErrorIndex arrives
            // as a one-byte array.
            for (int i = 0; i < packets.Length; i += 4)
            {
                robot.SendTo(listen.SOURCE_UDP_PORT, packets.Skip(i).Take(4).ToArray());
            }
            Assert.Equal(new byte[] { (byte)index }, Next("ErrorIndex")["ErrorIndex"]);
        }
        finally
        {
            StopListen(listen);
        }
    }

    [Fact]
    public void NoDataForWaitTimeGivesGetFailAndEndsListening()
    {
        // No socket sends anything here, so after the 100 wait time the listener posts
        // ERRCODE_GET_FAIL and its thread exits without being stopped.
        UDPListenThread listen = new UDPListenThread(m_Msgs.Add);
        listen.setWaitTime(100);
        listen.setRunning(true);
        listen.Run();
        try
        {
            Assert.Equal(UDPListenThread.ERRCODE_GET_FAIL, Next("ErrorCode")["ErrorCode"]);
            Ended(Field<Thread>(listen, "m_ListenThread"));
        }
        finally
        {
            StopListen(listen);
        }
    }

    [Fact]
    public void SendThreadRepeatsItsBufferAndPostsFinishWhenStopped()
    {
        Robot robot = NewRobot(UDPSendThread.TARGET_UDP_PORT);
        // Two identical receives show that the buffer is sent again, at the interval given as the
        // third argument.
        UDPSendThread sender = new UDPSendThread(m_Msgs.Add, new byte[] { (byte)'B', 1 }, 30);
        sender.setRunning(true);
        sender.run();
        try
        {
            Assert.Equal(new byte[] { (byte)'B', 1 }, robot.Receive());
            Assert.Equal(new byte[] { (byte)'B', 1 }, robot.Receive());
        }
        finally
        {
            sender.setRunning(false);
        }
        // Stopping the sender posts ERRCODE_CMD_SEND_FINISH under "Status" before its thread ends.
        Assert.Equal(UDPSendThread.ERRCODE_CMD_SEND_FINISH, Next("Status")["Status"]);
        Ended(Field<Thread>(sender, "m_SendThread"));
    }
}
