using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// The SDKManager of the scene, set in Awake.
    /// </summary>
    public static SDKManager Instance { get; private set; }

    /// <summary>
    /// Host platform of the SDK, answered by GetPlatformType; set by the scene or the host.
    /// </summary>
    public int PlatformType;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public int GetPlatformType()
    {
        return PlatformType;
    }

#if UNITY_EDITOR == false
    [DllImport("__Internal")]
    extern static void SDKInit();
    [DllImport("__Internal")]
    extern static void SetScreen(int width, int height);
    [DllImport("__Internal", EntryPoint = "XFSDKInit")]
    extern static void _XFSDKInit(string str);
    [DllImport("__Internal", EntryPoint = "XFSDKInitCB")]
    extern static void _XFSDKInitCB(string goName);
    [DllImport("__Internal", EntryPoint = "XFStartSpeech")]
    extern static void _XFStartSpeech(string str);
    [DllImport("__Internal", EntryPoint = "XFResultCB")]
    extern static void _XFResultCB(string goName);
    [DllImport("__Internal", EntryPoint = "XFEndSpeech")]
    extern static void _XFEndSpeech();

    [DllImport("__Internal", EntryPoint = "BDSDKInit")]
    extern static void _BDSDKInit();
    [DllImport("__Internal", EntryPoint = "BDSDKInitCB")]
    extern static void _BDSDKInitCB(string goName);
    [DllImport("__Internal", EntryPoint = "BDStartSpeech")]
    extern static void _BDStartSpeech(string str);
    [DllImport("__Internal", EntryPoint = "BDResultCB")]
    extern static void _BDResultCB(string goName);
    [DllImport("__Internal", EntryPoint = "BDEndSpeech")]
    extern static void _BDEndSpeech();

    [DllImport("__Internal", EntryPoint = "GetLanguage")]
    extern static string _GetLanguage();
    [DllImport("__Internal")]
    extern static void SetGPS();
    [DllImport("__Internal", EntryPoint = "GPSEnable")]
    extern static int _GPSEnable();
    [DllImport("__Internal", EntryPoint = "GetVoice")]
    extern static int _GetVoice();
    [DllImport("__Internal", EntryPoint = "PlayMidi")]
    extern static void _PlayMidi(string str);
    [DllImport("__Internal", EntryPoint = "StopMidi")]
    extern static void _StopMidi();
    [DllImport("__Internal", EntryPoint = "ExitApp")]
    extern static void _ExitApp();
    [DllImport("__Internal", EntryPoint = "KeyboardHeight")]
    extern static float _KeyboardHeight();
    [DllImport("__Internal", EntryPoint = "WifiName")]
    extern static string _WifiName();
    [DllImport("__Internal", EntryPoint = "GoWifi")]
    extern static void _GoWifi();
    [DllImport("__Internal", EntryPoint = "OpenCamera")]
    extern static void _OpenCamera();
    [DllImport("__Internal", EntryPoint = "CloseCamera")]
    extern static void _CloseCamera();
    [DllImport("__Internal", EntryPoint = "GetImageBuffer")]
    extern static IntPtr _GetImageBuffer();
    [DllImport("__Internal")]
    extern static short GetImageSW();
    [DllImport("__Internal")]
    extern static short GetImageSH();
    [DllImport("__Internal")]
    extern static short GetImageW();
    [DllImport("__Internal")]
    extern static short GetImageH();
    [DllImport("__Internal", EntryPoint = "PlayBG")]
    extern static void _PlayBG(string str);
    [DllImport("__Internal", EntryPoint = "StopBG")]
    extern static void _StopBG();
    [DllImport("__Internal", EntryPoint = "SetWinPos")]
    extern static void _SetWinPos(int x, int y, int w, int h);


    

	public void Init()
    {
        SDKInit();
    }

    public delegate void SetGPSCB(string str);
    public Action<string> XFResultCallBack;
    public Action<string> BDResultCallBack;

    public void XFSDKInit(string str)
    {
        _XFSDKInit(str);
    }

    public void XFSDKInitCB(string str)
    {
        _XFSDKInitCB(str);
    }

    public void XFStartSpeech(string str)
    {
        _XFStartSpeech(str);
    }

    public void XFResultCB(string str)
    {
        _XFResultCB(str);
    }

    public void XFEndSpeech()
    {
        _XFEndSpeech();
    }

    public void BDSDKInit()
    {
        _BDSDKInit();
    }

    public void BDSDKInitCB(string str)
    {
        _BDSDKInitCB(str);
    }

    public void BDStartSpeech(string str)
    {
        _BDStartSpeech(str);
    }

    public void BDResultCB(string str)
    {
        _BDResultCB(str);
    }

    public void BDEndSpeech()
    {
        _BDEndSpeech();
    }

    public string GetLanguage()
    {
        return _GetLanguage();
    }

    public void SetGPS(Action<string> cb)
    {
        SetGPS();
    }

    public int GPSEnable()
    {
        return _GPSEnable();
    }

    public int GetVoice()
    {
        return _GetVoice();
    }

    public void PlayMidi(string str)
    {
        _PlayMidi(str);
    }

    public void StopMidi()
    {
        _StopMidi();
    }

    public void ExitApp()
    {
        _ExitApp();
    }

    public float KeyboardHeight()
    {
       return _KeyboardHeight();
    }

    public string WifiName()
    {
        return _WifiName();
    }

    public void GoWifi()
    {
        _GoWifi();
    }

    public void OpenCamera()
    {
        _OpenCamera();
    }

    public void CloseCamera()
    {
        _CloseCamera();
    }

    public Texture2D GetImageBuffer()
    {
        // The native side hands over its texture's pointer, wrapped here at the camera image's size.
        return Texture2D.CreateExternalTexture(GetImageW(), GetImageH(), TextureFormat.RGBA32, false, false, _GetImageBuffer());
    }

    public void PlayBG(string str)
    {
        _PlayBG(str);
    }

    public void StopBG()
    {
        _StopBG();
    }

    public void SetWinPos(int x, int y, int w, int h)
    {
        _SetWinPos(x,y,w,h);
    }
#else
    public void Init()
    {
     
    }

    public delegate void SetGPSCB(string str);
    public Action<string> XFResultCallBack;
    public Action<string> BDResultCallBack;

    public void XFSDKInit(string str)
    {
    }

    public void XFSDKInitCB(string str)
    {
    }

    public void XFStartSpeech(string str)
    {
    }

    public void XFResultCB(string str)
    {
    }

    public void XFEndSpeech()
    {
    }

    public void BDSDKInit()
    {
    }

    public void BDSDKInitCB(string str)
    {
    }

    public void BDStartSpeech(string str)
    {
    }

    public void BDResultCB(string str)
    {
    }

    public void BDEndSpeech()
    {
    }

    public string GetLanguage()
    {
        return "Unity";
    }

    public void SetGPS(Action<string> cb)
    {
    }

    public int GPSEnable()
    {
        return 0;
    }

    public int GetVoice()
    {
        return 0;
    }

    public void PlayMidi(string str)
    {
    }

    public void StopMidi()
    {
    }

    public void ExitApp()
    {
    }

    public float KeyboardHeight()
    {
        return 0;
    }

    public string WifiName()
    {
        return "aaa";
    }

    public void GoWifi()
    {
    }

    public void OpenCamera()
    {
    }

    public void CloseCamera()
    {
    }

    public Texture2D GetImageBuffer()
    {
        return null;
    }

    public void SetWinPos(int x, int y, int w, int h)
    {
    }
#endif


}
