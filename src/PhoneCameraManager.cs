using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

/// <summary>
/// Camera preview on a RawImage (WebCamTexture): frame buffers every few frames, QR scan of the
/// middle of the frame, pictures saved to a temp folder and zipped.
/// </summary>
public class PhoneCameraManager : SingletonMono<PhoneCameraManager>
{
    public RawImage ShowRawImage;
    private WebCamTexture m_WebCam;
    private Action<string> m_ScanCallBack;
    private Action<byte[]> m_GetCameraBuffer;
    private int m_IntervalFrame;
    private int m_FrameCount;
    private bool m_CanScan;
    private int m_ScanXPercent;
    private int m_ScanYPercent;
    private BarcodeReaderGeneric m_Reader;

    /// <summary>
    /// Folder of the camera pictures (made if missing).
    /// </summary>
    public string getTemPicDir()
    {
        string dir = Application.persistentDataPath + "/CameraTemp/";
        Directory.CreateDirectory(dir);
        return dir;
    }

    public string[] GetAllDevices()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        string[] names = new string[devices.Length];
        for (int i = 0; i < devices.Length; i++)
        {
            names[i] = devices[i].name;
        }
        return names;
    }

    public bool IsHaveWebCam()
    {
        return WebCamTexture.devices.Length > 0;
    }

    public bool isWebCamPlaying()
    {
        return m_WebCam != null && m_WebCam.isPlaying;
    }

    /// <summary>
    /// Shows the first camera on backGround (showText on its label, if it has one). Every
    /// intervalFrameCB frames getCameraBuffer gets the frame as JPEG; with canScan, cb gets the text of
    /// the first QR code read in the middle scanXonPercent x scanYonPercent of the frame.
    /// </summary>
    public void StartCamera(RawImage backGround, Action<string> cb, string showText, int viewWidth = 640, int viewHeight = 480, int intervalFrameCB = 0, Action<byte[]> getCameraBuffer = null, bool canScan = false, int scanXonPercent = 100, int scanYonPercent = 100)
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
            Debug.LogError("PhoneCameraManager: no camera");
            return;
        }
        StopCamera();
        ShowRawImage = backGround;
        m_ScanCallBack = cb;
        m_GetCameraBuffer = getCameraBuffer;
        m_IntervalFrame = intervalFrameCB;
        m_FrameCount = 0;
        m_CanScan = canScan;
        m_ScanXPercent = Mathf.Clamp(scanXonPercent, 1, 100);
        m_ScanYPercent = Mathf.Clamp(scanYonPercent, 1, 100);
        m_WebCam = new WebCamTexture(devices[0].name, viewWidth, viewHeight);
        if (backGround != null)
        {
            backGround.texture = m_WebCam;
            Text label = backGround.GetComponentInChildren<Text>();
            if (label != null && showText != null)
            {
                label.text = showText;
            }
        }
        m_WebCam.Play();
    }

    public void StopCamera()
    {
        if (m_WebCam == null)
        {
            return;
        }
        m_WebCam.Stop();
        if (ShowRawImage != null && ShowRawImage.texture == m_WebCam)
        {
            ShowRawImage.texture = null;
        }
        m_WebCam = null;
        m_CanScan = false;
    }

    void Update()
    {
        if (!isWebCamPlaying())
        {
            return;
        }
        m_FrameCount++;
        if (m_GetCameraBuffer != null && m_IntervalFrame > 0 && m_FrameCount % m_IntervalFrame == 0)
        {
            m_GetCameraBuffer(CreateCameraBuffer());
        }
        if (m_CanScan)
        {
            string scannedText = Scan();
            if (scannedText != null)
            {
                m_CanScan = false;
                if (m_ScanCallBack != null)
                {
                    m_ScanCallBack(scannedText);
                }
            }
        }
    }

    private string Scan()
    {
        int w = m_WebCam.width;
        int h = m_WebCam.height;
        Color32[] pixels = m_WebCam.GetPixels32();
        if (w <= 0 || h <= 0 || pixels.Length < w * h)
        {
            return null;
        }
        int sw = w * m_ScanXPercent / 100;
        int sh = h * m_ScanYPercent / 100;
        int x0 = (w - sw) / 2;
        int y0 = (h - sh) / 2;
        byte[] rgba = new byte[sw * sh * 4];
        // Unity rows run bottom-up; the reader takes them top-down.
        for (int y = 0; y < sh; y++)
        {
            int src = (y0 + sh - 1 - y) * w + x0;
            for (int x = 0; x < sw; x++)
            {
                Color32 c = pixels[src + x];
                int i = (y * sw + x) * 4;
                rgba[i] = c.r;
                rgba[i + 1] = c.g;
                rgba[i + 2] = c.b;
                rgba[i + 3] = c.a;
            }
        }
        if (m_Reader == null)
        {
            m_Reader = new BarcodeReaderGeneric();
        }
        Result result = m_Reader.Decode(rgba, sw, sh, RGBLuminanceSource.BitmapFormat.RGBA32);
        return result == null ? null : result.Text;
    }

    /// <summary>
    /// The current frame as a new texture; null when no camera plays.
    /// </summary>
    public Texture2D CreateWebCameraToTexture2D()
    {
        if (!isWebCamPlaying())
        {
            Debug.LogError("PhoneCameraManager: no camera playing");
            return null;
        }
        Texture2D tex = new Texture2D(m_WebCam.width, m_WebCam.height);
        tex.SetPixels32(m_WebCam.GetPixels32());
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// The current frame as JPEG bytes; null when no camera plays.
    /// </summary>
    public byte[] CreateCameraBuffer()
    {
        Texture2D tex = CreateWebCameraToTexture2D();
        if (tex == null)
        {
            return null;
        }
        byte[] bytes = tex.EncodeToJPG();
        Destroy(tex);
        return bytes;
    }

    /// <summary>
    /// Writes bytes (or the current frame when null) to filePath, under getTemPicDir when relative,
    /// and calls cb with the full path.
    /// </summary>
    public void CreateWebCameraToPic(string filePath, byte[] bytes, Action<string> cb = null)
    {
        if (string.IsNullOrEmpty(filePath))
        {
            Debug.LogError("PhoneCameraManager: empty picture path");
            return;
        }
        if (bytes == null)
        {
            bytes = CreateCameraBuffer();
            if (bytes == null)
            {
                return;
            }
        }
        string path = Path.IsPathRooted(filePath) ? filePath : Path.Combine(getTemPicDir(), filePath);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
        if (cb != null)
        {
            cb(path);
        }
    }

    /// <summary>
    /// Zips the files of getTemPicDir into the zip file path (replaced if present).
    /// </summary>
    public void ZipCameraTemp(string path)
    {
        string dir = getTemPicDir();
        string zip = Path.GetFullPath(path);
        if (File.Exists(zip))
        {
            File.Delete(zip);
        }
        using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
        {
            foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
            {
                if (Path.GetFullPath(file) != zip)
                {
                    archive.CreateEntryFromFile(file, file.Substring(dir.Length).Replace('\\', '/'));
                }
            }
        }
    }
}
