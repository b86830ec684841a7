/*
 * Runs the networking and browser components against real local endpoints and drives them through
 * the UnityHost loop. WebSocketMgr talks to a Node Socket.IO echo server started as a child
 * process. WebStream reads a multipart JPEG stream that a TcpListener thread serves.
 * BrowserManager is tested against an in-process Browser for calls in both directions, keys, frame
 * actions and quitting. Each test resets the host, builds its GameObjects, then steps frames until
 * a condition holds or a ten-second limit fails it. The server process and the camera listener are
 * kept in fields so Dispose can tear down whichever of them a test started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using Xunit;
using ZenFulcrum.EmbeddedBrowser;

public class NetworkTests : IDisposable
{
    /// <summary>
    /// Reflection flags for reaching private instance fields, here WebStream.req and
    /// BrowserManager.browser, which the tests read or inject.
    /// </summary>
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// Node child process set by StartSocket; it stays null in tests that never start it, which
    /// Dispose checks for.
    /// </summary>
    private Process m_Server;
    /// <summary>
    /// Listener set by StartCamera; the null-conditional Stop in Dispose covers tests that have no
    /// camera.
    /// </summary>
    private TcpListener m_Camera;

    public void Dispose()
    {
        // Only a server that is still running gets killed.
        if (m_Server != null && !m_Server.HasExited)
        {
            m_Server.Kill();
        }
        m_Camera?.Stop();
    }

    /// <summary>
    /// Pumps frames with a 5 ms sleep so socket and worker threads can make progress, checking done
    /// before each step. After 10 seconds of wall time the loop ends and the final assert fails
    /// with "timed out". done is checked once more after the loop, so a condition that became true
    /// on the last step still passes.
    /// </summary>
    private static void StepUntil(Func<bool> done)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done() && sw.Elapsed.TotalSeconds < 10)
        {
            UnityHost.Step();
            Thread.Sleep(5);
        }
        Assert.True(done(), "timed out");
    }

    /// <summary>Starts the Socket.IO echo server (tests/socketio) and a WebSocketMgr connected to it.</summary>
    private WebSocketMgr StartSocket()
    {
        string root = AppDomain.CurrentDomain.BaseDirectory;
        // Walks up from the test binaries' directory one parent at a time until it finds the
        // folder holding tests/socketio/server.js. That folder becomes node's working directory,
        // so the relative script path resolves.
        while (!File.Exists(Path.Combine(root, "tests", "socketio", "server.js")))
        {
            root = Path.GetDirectoryName(root);
        }
        ProcessStartInfo psi = new ProcessStartInfo("node", "tests/socketio/server.js")
        {
            WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true
        };
        m_Server = Process.Start(psi);
        // The server must print "PORT <n>" as its first stdout line. Reading that line blocks
        // until the server is listening, and Substring(5) strips the prefix: "PORT 40123" gives
        // 40123.
        string line = m_Server.StandardOutput.ReadLine();
        Assert.StartsWith("PORT ", line);
        // The host is reset after the server is up and before the manager is created, so
        // WebSocketMgr is built on a fresh loop.
        UnityHost.Reset();
        // WebSocketMgr.I is read only after this component exists, so Init has to follow it.
        new GameObject("App").AddComponent<WebSocketMgr>();
        WebSocketMgr.I.Init("http://127.0.0.1:" + line.Substring(5) + "/socket.io/");
        return WebSocketMgr.I;
    }

    [Fact]
    public void EventsComeBackOnTheLoopOnceFiresOnceAndCloseDisconnects()
    {
        WebSocketMgr ws = StartSocket();
        List<object[]> on = new List<object[]>();
        int once = 0, thread = 0;
        bool closed = false;
        // Records both the arguments and the thread the handler ran on, so the test can check that
        // events are delivered on the thread that steps the loop.
        ws.AddOnEvent("chat", (s, p, a) => { on.Add(a); thread = Thread.CurrentThread.ManagedThreadId; });
        ws.AddOnceEvent("chat", (s, p, a) => once++);
        ws.AddOnEvent("disconnect", (s, p, a) => closed = true);
        // The echoed 2 is compared as 2.0 below, so numeric arguments arrive as double.
        ws.Send("chat", "hi", 2);
        ws.Send("chat", "bye");
        StepUntil(() => on.Count == 2); 
        Assert.Equal(new object[] { "hi", 2.0 }, on[0]);
        Assert.Equal(new object[] { "bye" }, on[1]);
        // Two chat echoes arrived, but the once handler counted only the first.
        Assert.Equal(1, once);
        Assert.Equal(Thread.CurrentThread.ManagedThreadId, thread);
        ws.Close();
        StepUntil(() => closed); 
        // Once the disconnect event has fired, Send must throw InvalidOperationException.
        Assert.Throws<InvalidOperationException>(() => ws.Send("chat", "late"));
    }

    [Fact]
    public void XluaSendEmitsTheLuaTableAsNestedDictionaries()
    {
        WebSocketMgr ws = StartSocket();
        object[] got = null;
        ws.AddOnEvent("car", (s, p, a) => got = a);
        // XLuaManager exposes the LuaEnv. Setting the global "ws" lets Lua call XluaSend on the C#
        // object with colon syntax.
        LuaEnv env = new GameObject("Lua").AddComponent<XLuaManager>().Env;
        env.Global.Set("ws", ws);
        env.DoString("ws:XluaSend('car', {name = 'r1', speed = 2.5, pos = {x = 1}})");
        StepUntil(() => got != null);
        // The Lua table arrives as a single argument, a Dictionary<string, object>. Its nested
        // table pos is also a dictionary, and the numbers 2.5 and 1 come back as double.
        Dictionary<string, object> d = Assert.IsType<Dictionary<string, object>>(Assert.Single(got));
        Assert.Equal("r1", d["name"]);
        Assert.Equal(2.5, d["speed"]);
        Assert.Equal(1.0, ((Dictionary<string, object>)d["pos"])["x"]);
        ws.Close();
    }

    /// <summary>A camera on 127.0.0.1 serving a multipart MJPEG stream: the frames, then one more after 'more' is set.</summary>
    private int StartCamera(byte[][] frames, ManualResetEventSlim more, ManualResetEventSlim sent)
    {
        // Port 0 lets the OS choose a free loopback port, which is read back from LocalEndpoint
        // when the method returns.
        m_Camera = new TcpListener(IPAddress.Loopback, 0);
        m_Camera.Start();
        // Serves one client on a background thread so the test thread stays free to step the loop.
        new Thread(() =>
        {
            try
            {
                using (TcpClient c = m_Camera.AcceptTcpClient())
                {
                    c.NoDelay = true;
                    NetworkStream s = c.GetStream();
                    StreamReader r = new StreamReader(s, Encoding.ASCII);
                    // Reads and discards the HTTP request header lines up to the blank line before
                    // replying.
                    while (r.ReadLine().Length > 0) { }
                    // Each part that follows is introduced by the "--frame" boundary named here
                    // and carries its own Content-Length.
                    Write(s, "HTTP/1.1 200 OK\r\nContent-Type: multipart/x-mixed-replace; boundary=frame\r\nConnection: close\r\n\r\n");
                    for (int i = 0; i < frames.Length; i++)
                    {
                        if (i == frames.Length - 1)
                        {
                            // The last frame is held until the test sets more. The test can then
                            // stop recording first and check that a frame arriving later is not
                            // counted: with four frames, three are sent before this wait.
                            more.Wait(10000);
                        }
                        Write(s, "--frame\r\nContent-Type: image/jpeg\r\nContent-Length: " + frames[i].Length + "\r\n\r\n");
                        // The second frame comes in two parts, split between the FF and D9 of its end mark.
                        int cut = i == 1 ? frames[i].Length - 1 : frames[i].Length;
                        s.Write(frames[i], 0, cut);
                        // The pause between the two writes, with NoDelay set, lets the first part
                        // go out on its own before the rest.
                        Thread.Sleep(30);
                        s.Write(frames[i], cut, frames[i].Length - cut);
                        Write(s, "\r\n");
                    }
                    // sent tells the test that every frame has been written.
                    sent.Set();
                    more.Wait(10000);
                }
            }
            catch (Exception)
            {
                // Any failure on the camera thread still sets sent, so the test's Wait returns
                // instead of running to its timeout.
                sent.Set();
            }
        }) { IsBackground = true }.Start();
        return ((IPEndPoint)m_Camera.LocalEndpoint).Port;
    }

    private static void Write(Stream s, string text)
    {
        byte[] b = Encoding.ASCII.GetBytes(text);
        s.Write(b, 0, b.Length);
    }

    [Fact]
    public void CameraFramesReachTheRawImageUntilCloseRecord()
    {
        UnityHost.Reset();
        // Four JPEGs, 8, 16, 24 and 32 pixels wide and all 8 high. The third one, 24 wide, is what
        // the view must show after three frames.
        byte[][] frames = Enumerable.Range(1, 4).Select(i => new Texture2D(8 * i, 8).EncodeToJPG()).ToArray();
        ManualResetEventSlim more = new ManualResetEventSlim(), sent = new ManualResetEventSlim();
        WebStream ws = new GameObject("Camera").AddComponent<WebStream>();
        ws.frame = new GameObject("View").AddComponent<RawImage>();
        ws.url = "http://127.0.0.1:" + StartCamera(frames, more, sent) + "/";
        // StartRecord enables the RawImage right away; this is checked before any frame arrives.
        ws.StartRecord();
        Assert.True(ws.frame.enabled);
        // Reads the private req field to get the request's Framecount.
        CustomWebRequest req = (CustomWebRequest)typeof(WebStream).GetField("req", Private).GetValue(ws);
        // Three frames must arrive, including the second one, which was split across its end mark.
        StepUntil(() => req.Framecount == 3); 
        Assert.Equal(24, ws.frame.texture.width);
        Assert.Equal(8, ws.frame.texture.height);
        // Recording stops before the fourth frame is released, so afterwards Framecount must stay
        // at 3 and the texture width at 24.
        ws.CloseRecord();
        more.Set();
        Assert.True(sent.Wait(5000)); 
        // Gives the loop ten frames to handle anything that might still arrive.
        UnityHost.Run(10);
        Assert.Equal(3, req.Framecount);
        Assert.Equal(24, ws.frame.texture.width);
        Assert.False(ws.frame.enabled);
    }

    /// <summary>A browser object with its BrowserManager (the scene sets the serialized browser field), showing a loaded page.</summary>
    private static BrowserManager NewBrowser(out Browser browser, Action started = null, Action finished = null)
    {
        UnityHost.Reset();
        GameObject go = new GameObject("Browser");
        browser = go.AddComponent<Browser>();
        BrowserManager bm = go.AddComponent<BrowserManager>();
        typeof(BrowserManager).GetField("browser", Private).SetValue(bm, browser);
        // started and finished are the page-load callbacks; PageAndHostCallEachOther expects each
        // to fire exactly once.
        bm.SetBrowserUrl("file:///page/index.html", started, finished);
        return bm;
    }

    [Fact]
    public void PageAndHostCallEachOther()
    {
        int started = 0, finished = 0;
        BrowserManager bm = NewBrowser(out Browser page, () => started++, () => finished++);
        string fromPage = null, reopened = null;
        JSONNode[] seen = null;
        bm.RegisterBrowserFun("onRun", s => fromPage = s);
        // Registers a page function "run" that the host can call. It keeps its JSONNode arguments
        // and answers "ok".
        page.HostPageFunctions["run"] = a => { seen = a; return new JSONNode("ok"); };
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        // Call results show only as the "run back:" and "missing fail:" lines on stdout, so stdout
        // is captured. The finally restores it even if a call throws.
        Console.SetOut(log);
        try
        {
            bm.CallBrowseFun("run", "go", "1");
            // Calling a function the page doesn't have must log a failure rather than throw.
            bm.CallBrowseFun("missing");
            UnityHost.Run(3);
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Equal(new[] { 1, 1 }, new[] { started, finished });
        Assert.Equal(new[] { "go", "1" }, seen.Select(n => (string)n.Value));
        Assert.Contains("run back:", log.ToString());
        Assert.Contains("missing fail:", log.ToString());
        // A call from the page carries a JSON array. The handler receives it re-serialized without
        // spaces: ["car", {"v": 2}] becomes ["car",{"v":2}].
        page.HostCallFromPage("onRun", "[\"car\", {\"v\": 2}]");
        Assert.Equal("[\"car\",{\"v\":2}]", fromPage);
        // ReOpenBrowser reports the URL it reopened, which must be the one NewBrowser set.
        bm.ReOpenBrowser(u => reopened = u);
        UnityHost.Run(2);
        Assert.Equal("file:///page/index.html", reopened);
    }

    [Fact]
    public void KeysReportEachPressThenZeroWhenAllAreReleased()
    {
        List<int> keys = new List<int>();
        BrowserManager bm = NewBrowser(out Browser page);
        bm.SetKeyPressCallBack(keys.Add);
        Input.SetKey(KeyCode.A, true);
        Input.SetKey(KeyCode.Space, true);
        UnityHost.Run(2);
        Input.SetKey(KeyCode.A, false);
        UnityHost.Step();
        // Each press is reported once, Space before A. Releasing A while Space is still held adds
        // nothing.
        Assert.Equal(new[] { (int)KeyCode.Space, (int)KeyCode.A }, keys);
        Input.SetKey(KeyCode.Space, false);
        UnityHost.Run(2);
        // A single 0 is reported only after the last held key is released.
        Assert.Equal(new[] { (int)KeyCode.Space, (int)KeyCode.A, 0 }, keys);
    }

    [Fact]
    public void FrameActionsRunEachFrameUntilClearedAndThePageLoopStops()
    {
        int runs = 0;
        bool stopped = false;
        BrowserManager bm = NewBrowser(out Browser page);
        // The test expects BrowserManager to call the page's vbot_vm_stop when the frame action is
        // cleared.
        page.HostPageFunctions["vbot_vm_stop"] = a => { stopped = true; return new JSONNode(); };
        bm.SetFrameAction(() => runs++);
        UnityHost.Run(3);
        bm.ClearFrameAction();
        UnityHost.Run(3);
        // Three runs over six frames: the action runs once per frame and stops after
        // ClearFrameAction.
        Assert.Equal(3, runs);
        Assert.True(stopped);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void QuitUnloadsTheNativeBrowserOnlyWhenCanQuit(bool canQuit)
    {
        NewBrowser(out Browser page);
        // One step loads the native browser symbols before quitting.
        UnityHost.Step();
        Assert.True(BrowserNative.SymbolsLoaded);
        // CanQuit is static, so the finally puts it back to false to keep it from carrying into
        // other tests.
        GameSettingUtil.CanQuit = canQuit;
        try
        {
            UnityHost.Quit();
        }
        finally
        {
            GameSettingUtil.CanQuit = false;
        }
        // The symbols stay loaded when quitting isn't allowed and are unloaded when it is.
        Assert.Equal(!canQuit, BrowserNative.SymbolsLoaded);
    }
}
