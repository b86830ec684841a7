/*
 * Tests the resource, data, camera, main-thread callback and FFmpeg managers on the UnityHost
 * loop. Each test gets a fresh temporary host root, so files written under persistent or resource
 * paths stay within that test. Loads come from Resources or from a registered AssetBundle
 * depending on GameSettingUtil.IsAssetBundle, which tests switch and then set back to true.
 * Network textures come from a local HttpListener thread, camera frames from WebCamTexture host
 * devices, and FFmpeg from a shell script written where FFmpegMgr looks. The helpers Fresh, Add,
 * RunUntil and Errors are internal, so other test classes in the assembly can use them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZXing;
using ZXing.QrCode;

public class ResourceTests
{
    /// <summary>Fresh loop and host folder.</summary>
    internal static void Fresh()
    {
        UnityHost.Reset();
        // A GUID-named folder under the temp directory gives each test an empty host root.
        Application.HostRoot = Path.Combine(Path.GetTempPath(), "host-" + Guid.NewGuid().ToString("N"));
    }

    internal static T Add<T>(string name) where T : Component
    {
        return new GameObject(name).AddComponent<T>();
    }

    internal static void RunUntil(Func<bool> done)
    {
        // Up to 2000 steps with a 2 ms sleep each, at least four seconds of sleeping, before the
        // final assert fails.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            UnityHost.Step();
            Thread.Sleep(2);
        }
        Assert.True(done());
    }

    /// <summary>Runs act with Console.Error (Debug.LogError's sink) captured (then steps until wait is logged) and gives what was logged.</summary>
    internal static string Errors(Action act, string wait = null)
    {
        // Debug.LogError writes to Console.Error, so swapping the writer captures errors. The
        // finally restores the old writer even if act or the wait throws.
        TextWriter old = Console.Error;
        var sw = new StringWriter();
        Console.SetError(sw);
        try
        {
            act();
            if (wait != null)
            {
                // With wait given, keeps stepping until that text appears, for errors that are
                // logged asynchronously.
                RunUntil(() => sw.ToString().Contains(wait));
            }
        }
        finally
        {
            Console.SetError(old);
        }
        return sw.ToString();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LoadAnswersFromResourcesOrABundle(bool bundles)
    {
        Fresh();
        var rm = Add<ResourcesManager>("Res");
        var prefab = new GameObject("showScore");
        // IsAssetBundle chooses the source Load reads from; the finally sets it back to true.
        GameSettingUtil.IsAssetBundle = bundles;
        try
        {
            if (bundles)
            {
                var b = new AssetBundle("gameviewui");
                b.AddAsset("showScore", prefab);
                // The bundle is registered under ResLocalPath plus the load path, which is where
                // bundle mode looks.
                AssetBundle.AddBundle(rm.ResLocalPath + "/prefab/UI/GameViewUI", b);
            }
            else
            {
                Resources.Add("prefab/UI/GameViewUI/showScore", prefab);
            }
            object got = null;
            rm.Load("prefab/UI/GameViewUI", "showScore", o => got = o, AssetType.GameObjct);
            // Load answers asynchronously in both modes: nothing is delivered until the next Step.
            Assert.Null(got);
            UnityHost.Step();
            Assert.Equal("showScore", ((GameObject)got).name);
        }
        finally
        {
            GameSettingUtil.IsAssetBundle = true;
        }
    }

    [Fact]
    public void DataAndFilesComeFromDisk()
    {
        Fresh();
        var rm = Add<ResourcesManager>("Res");
        Directory.CreateDirectory(rm.ResLocalPath + "/data");
        File.WriteAllText(rm.ResLocalPath + "/data/cars.txt", "red\tblue");
        // GetData reads ResLocalPath/data/cars.txt synchronously.
        Assert.Equal("red\tblue", DataMagager.I.GetData<string>("data", "cars.txt"));
        object bytes = null;
        rm.Load("data", "cars.txt", o => bytes = o, AssetType.File);
        // AssetType.File hands back the raw bytes with no step needed. "red\tblue" is 8 bytes: 3,
        // the tab, then 4.
        Assert.Equal(8, ((byte[])bytes).Length);
        byte[] read = null;
        // The streamed read is asynchronous and only finishes while the loop is stepped.
        rm.WWWLoadStremFilebytes(rm.ResLocalPath + "/data/cars.txt", b => read = b);
        RunUntil(() => read != null);
        Assert.Equal("red\tblue", System.Text.Encoding.UTF8.GetString(read));
    }

    [Fact]
    public void LoadOfAnAssetNobodyAddedLogsAndNeverCallsBack()
    {
        Fresh();
        var rm = Add<ResourcesManager>("Res");
        GameSettingUtil.IsAssetBundle = false;
        int calls = 0;
        string log = Errors(() =>
        {
            // Neither missing asset triggers its callback; each one only logs an error.
            rm.Load("prefab/UI", "nothing", o => calls++, AssetType.GameObjct);
            rm.Load("data", "none.txt", o => calls++, AssetType.Data);
            UnityHost.Run(3);
        });
        GameSettingUtil.IsAssetBundle = true;
        Assert.Equal(0, calls);
        Assert.Contains("no asset nothing in prefab/UI", log);
        Assert.Contains("no file", log);
        Assert.Null(DataMagager.I.GetData<string>("data", "none.txt"));
    }

    [Fact]
    public void PreLoadReportsProgressAndFindKnowsOnlyItsPaths()
    {
        Fresh();
        var rm = Add<ResourcesManager>("Res");
        GameSettingUtil.IsAssetBundle = false;
        Resources.Add("ui/a", new GameObject("a"));
        Resources.Add("ui/b", new GameObject("b"));
        var list = ScriptableObject.CreateInstance<DependScripteObjcet>();
        var info = new DependInfo { Path = "ui" };
        info.AssetsList.Add(new DependSingle { Type = AssetType.GameObjct, AssetBundleName = "ui", AssetName = "a" });
        info.AssetsList.Add(new DependSingle { Type = AssetType.GameObjct, AssetBundleName = "ui", AssetName = "b" });
        list.InfoList.Add(info);
        rm.PreLoadList = list;
        // Init runs after PreLoadList is assigned, so preloading sees the list of two assets under
        // "ui".
        rm.Init();
        var progress = new List<float>();
        bool done = false;
        rm.PreLoad(progress.Add, () => done = true);
        UnityHost.Run(3);
        GameSettingUtil.IsAssetBundle = true;
        Assert.True(done);
        // Progress is reported per loaded asset as a fraction: 1 of 2 gives 0.5, 2 of 2 gives 1.
        Assert.Equal(new[] { 0.5f, 1f }, progress);
        Assert.Same(info, list.Find("ui"));
        DependInfo missing = null;
        // Find on an unknown path logs this message and returns null.
        Assert.Contains("没有发现加载的依赖关系", Errors(() => missing = list.Find("nope")));
        Assert.Null(missing);
    }

    [Fact]
    public void NetTextureIsDownloadedOnceThenServedFromDisk()
    {
        Fresh();
        var rm = Add<ResourcesManager>("Res");
        var raw = Add<RawImage>("Raw");
        byte[] jpg = new Texture2D(8, 6).EncodeToJPG();
        int port;
        // Finds a free port by binding port 0 and releasing it right away; HttpListener then
        // claims the same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var http = new HttpListener();
        http.Prefixes.Add("http://" + IPAddress.Loopback + ":" + port + "/");
        http.Start();
        int hits = 0;
        new Thread(() =>
        {
            try
            {
                // Serves requests until http.Close makes GetContext throw; the empty catch ends
                // the thread quietly.
                while (true)
                {
                    HttpListenerContext c = http.GetContext();
                    // Counted with Interlocked because the test thread reads hits while this
                    // thread writes it.
                    Interlocked.Increment(ref hits);
                    // Only /car.jpg exists; any other path gets 404 and an empty body.
                    c.Response.StatusCode = c.Request.Url.AbsolutePath == "/car.jpg" ? 200 : 404;
                    if (c.Response.StatusCode == 200)
                    {
                        c.Response.OutputStream.Write(jpg, 0, jpg.Length);
                    }
                    c.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();
        try
        {
            string url = "http://" + IPAddress.Loopback + ":" + port + "/car.jpg";
            int size = -1;
            var progress = new List<int>();
            // The progress callback must end at 100, and the size callback must receive the
            // downloaded byte count.
            rm.LoadNetTextureFile(raw, url, 8, 6, null, true, true, progress.Add, n => size = n);
            RunUntil(() => size >= 0);
            Assert.Equal(jpg.Length, size);
            Assert.Equal(100, progress.Last());
            Assert.Equal(8, raw.texture.width);
            // Releasing clears the RawImage texture.
            rm.ReleaseNetTexture(raw);
            Assert.Null(raw.texture);
            size = -1;
            rm.LoadNetTextureFile(raw, url, 8, 6, null, true, true, null, n => size = n);
            RunUntil(() => size >= 0);
            // The second load of the same URL never reached the server: hits is still 1, so it was
            // served from the copy saved on disk.
            Assert.Equal(1, hits);
            Assert.Equal(6, raw.texture.height);
            string error = null;
            // The server's 404 comes back through the error callback, whose text contains the
            // status code.
            rm.LoadNetTextureFile(raw, url.Replace("car", "bus"), 8, 6, e => error = e);
            RunUntil(() => error != null);
            Assert.Contains("404", error);
        }
        finally
        {
            http.Close();
        }
    }

    [Fact]
    public void CameraPreviewHandsFramesAndReadsAQrCode()
    {
        Fresh();
        WebCamTexture.SetHostDevices(new WebCamDevice("cam0"));
        // The host device returns a 160x120 frame holding a QR code of "car-7".
        WebCamTexture.SetHostFrame("cam0", 160, 120, QrFrame("car-7", 160, 120));
        var pcm = Add<PhoneCameraManager>("Cam");
        var raw = Add<RawImage>("Raw");
        Assert.Equal(new[] { "cam0" }, pcm.GetAllDevices());
        var buffers = new List<byte[]>();
        string text = null;
        pcm.StartCamera(raw, s => text = s, "scan", 160, 120, 3, buffers.Add, true, 90, 90);
        Assert.IsType<WebCamTexture>(raw.texture);
        UnityHost.Run(7);
        // Seven frames give two JPEG buffers, each beginning with the FF D8 start-of-image marker.
        Assert.Equal(2, buffers.Count);
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, buffers[0].Take(2));
        Assert.Equal("car-7", text);
        pcm.StopCamera();
        Assert.False(pcm.isWebCamPlaying());
        // StopCamera stops playback and clears the preview texture.
        Assert.Null(raw.texture);
    }

    /// <summary>A width x height frame (Unity rows bottom-up) holding a QR code of text in its middle.</summary>
    static Color32[] QrFrame(string text, int width, int height)
    {
        // The QR matrix is 100x100 and centred: a 160x120 frame places it at offset (30, 10).
        var m = new QRCodeWriter().encode(text, BarcodeFormat.QR_CODE, 100, 100);
        var px = new Color32[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int qx = x - (width - 100) / 2, qy = y - (height - 100) / 2;
                bool dark = qx >= 0 && qy >= 0 && qx < 100 && qy < 100 && m[qx, qy];
                byte v = dark ? (byte)0 : (byte)255;
                // The row index is flipped because Unity pixel arrays start at the bottom row;
                // without the flip the code would be upside down.
                px[(height - 1 - y) * width + x] = new Color32(v, v, v, 255);
            }
        }
        return px;
    }

    [Fact]
    public void APictureIsSavedAndZipped()
    {
        Fresh();
        WebCamTexture.SetHostDevices(new WebCamDevice("cam0"));
        // A default Color32 array is all zero bytes, which is enough here because only saving and
        // zipping are checked.
        WebCamTexture.SetHostFrame("cam0", 32, 24, new Color32[32 * 24]);
        var pcm = Add<PhoneCameraManager>("Cam");
        pcm.StartCamera(null, null, null);
        UnityHost.Step();
        string saved = null;
        pcm.CreateWebCameraToPic("shot.jpg", null, p => saved = p);
        Assert.Equal(pcm.getTemPicDir() + "shot.jpg", saved);
        string zip = Application.persistentDataPath + "/pics.zip";
        pcm.ZipCameraTemp(zip);
        using (ZipArchive a = ZipFile.OpenRead(zip))
        {
            // An entry's Length is its uncompressed size, so it must equal the saved file's size.
            Assert.Equal(File.ReadAllBytes(saved).Length, a.GetEntry("shot.jpg").Length);
        }
    }

    [Fact]
    public void CallbacksQueuedBeforeTheFirstFrameRunTwoAFrame()
    {
        Fresh();
        var m = Add<MainThreadCallBackManger>("Main");
        m.gameObject.AddComponent<App>();
        var frames = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            m.AddOperation(() => frames.Add(Time.frameCount));
        }
        UnityHost.Run(4);
        // Five callbacks queued before the first frame run two per frame: two in frame 1, two in
        // frame 2 and the last in frame 3. Frame 4 finds the queue empty.
        Assert.Equal(new[] { 1, 1, 2, 2, 3 }, frames);
        Assert.True(m.IsFree());
    }

    [Fact]
    public void CallbacksQueuedFromAWorkerThreadWhileFramesRunAllRun()
    {
        Fresh();
        var m = Add<MainThreadCallBackManger>("Main");
        // Update is private, so it is bound by name to run frames directly and without sleeps
        // while the worker keeps queuing.
        var frame = (Action)Delegate.CreateDelegate(typeof(Action), m, "Update");
        int ran = 0;
        var worker = new Thread(() =>
        {
            // 500000 adds from another thread while the main thread drains the queue at the same
            // time; any lost or repeated callback changes the count.
            for (int i = 0; i < 500000; i++)
            {
                m.AddOperation(() => ran++);
            }
        });
        worker.Start();
        // Keeps running frames until the worker has finished and the queue is empty.
        while (worker.IsAlive || !m.IsFree())
        {
            frame();
        }
        Assert.Equal(500000, ran);
    }

    [Fact]
    public void FFmpegRunsTheProgramBesideTheExecutableAndCallsBackWithItsExitCodeAndOutput()
    {
        Fresh();
        var f = Add<FFmpegMgr>("FFmpeg");
        // getFFmpegPath is private and called through reflection. The path must lie under
        // HostRoot, with backslashes turned into forward slashes for the comparison.
        string path = (string)typeof(FFmpegMgr).GetMethod("getFFmpegPath", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, null);
        Assert.StartsWith(Application.HostRoot.Replace('\\', '/') + "/", path);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // The script prints its argument count to stdout and "warn" to stderr, then exits 3, so
        // the callback's exit code and both streams can be checked. chmod needs a Unix-like host.
        File.WriteAllText(path, "#!/bin/sh\necho ran $#\necho warn >&2\nexit 3\n");
        System.Diagnostics.Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        int code = 0;
        string text = null;
        f.StartExeFFmpeg((c, t) => { code = c; text = t; });
        RunUntil(() => text != null);
        Assert.Equal(3, code);
        // "ran 0" shows the program got no arguments. Stdout and stderr are joined into one text,
        // stdout first.
        Assert.Equal("ran 0\nwarn\n", text);
    }
}
