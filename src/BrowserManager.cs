/*
 * Singleton wrapper around one embedded Browser component. It loads URLs with load and ready
 * callbacks, registers and calls page functions, and runs a list of per-frame actions. It also
 * polls Unity key input each frame and forwards pressed keys to m_KeyPressCallBack as integer
 * KeyCode values, sending KeyCode.None once all keys are released. Shutdown stops the browser only
 * when native symbols are loaded, then unloads the native layer.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenFulcrum.EmbeddedBrowser;
using System;

public class BrowserManager : SingletonMono<BrowserManager>
{
    [SerializeField]
    private Browser browser;
    public Browser NowBrowser
    {
        get
        {
            return browser;
        }
    }
    // Use this for initialization
    void Start()
    {
    }

    private bool m_KeyWasDown;




    void OnEnable()
    {
        // Cleared on enable so that a press made before the component was disabled does not
        // produce a KeyCode.None release report.
        m_KeyWasDown = false;
    }


    List<System.Action> m_FrameActions = new List<System.Action>();

    public void Init()
    {
       
       
    }


    System.Action<int> m_KeyPressCallBack;
    System.Action m_StartCallBack;
    System.Action m_FinishCallBack;

    /// <summary>
    /// Callbacks are registered with the browser before being stored. Passing no keyPressCallBack
    /// replaces any earlier one with null, so key forwarding stops until SetKeyPressCallBack is
    /// called.
    /// </summary>
    public void SetBrowserUrl(string url, System.Action startCallBack = null, System.Action finishCallBack = null, System.Action<int> keyPressCallBack = null)
    {
        NowBrowser.LoadURL(url, true);
        if (finishCallBack != null)
        {
            NowBrowser.WhenLoaded(finishCallBack);
        }
        if (startCallBack != null)
        {
            NowBrowser.WhenReady(startCallBack);
        }

        m_StartCallBack = startCallBack;
        m_FinishCallBack = finishCallBack;
        m_KeyPressCallBack = keyPressCallBack;
    }

    public void SetKeyPressCallBack(System.Action<int> keyPressCallBack)
    {
        m_KeyPressCallBack = keyPressCallBack;
    }

    // Update is called once per frame
    private bool m_CanCallNext = true;

    private float lastTime = 0.0f; 

    void Update()
    {
      
        if (Input.anyKeyDown)
        {
            // Every KeyCode value is checked, so several keys pressed in the same frame each
            // produce a callback, in enum order.
            foreach (KeyCode keyCode in Enum.GetValues(typeof(KeyCode)))
            {
                if (Input.GetKeyDown(keyCode))
                {
                    if (m_KeyPressCallBack != null)
                    {
                        m_KeyPressCallBack((int)keyCode);
                    }
                    m_KeyWasDown = true;
                }
            }
        }
        // A release is reported once per burst: after any press, the first frame with no key held
        // sends KeyCode.None and clears the flag.
        if (!Input.anyKey && m_KeyWasDown)
        {
            if (m_KeyPressCallBack != null)
            {
                m_KeyPressCallBack((int)KeyCode.None);
            }
            m_KeyWasDown = false;
        }
        // Count is read on each pass, so an action added during this loop also runs in the same
        // frame.
        for (int i = 0; i < m_FrameActions.Count; i++)
        {
            m_FrameActions[i]();
        }
    }

    public void SetFrameAction(System.Action action)
    {
        m_FrameActions.Add(action);
    }

    public void ClearFrameAction()
    {
        NowBrowser.CallFunction("vbot_vm_stop");//先让浏览器结束循环
        m_FrameActions.Clear();
    }

    public void RegisterBrowserFun(string funname, System.Action<string> callback)
    {
        // The page's arguments arrive as one JSON string from AsJSON. A null callback is accepted,
        // and the page call is then ignored.
        NowBrowser.RegisterFunction(funname, (args) =>
        {
            if (callback != null)
            {
                callback(args.AsJSON);
            }
        });
    }

    public void CallBrowseFun(string funname, params string[] args)
    {
        JSONNode[] js = new JSONNode[args.Length];
        for (int i = 0; i < args.Length; i++)
        {
            js[i] = new JSONNode(args[i]);
        }

        // Real time is used so the logged round trip is not scaled by Time.timeScale; a call made
        // at 12.0 s and resolved at 12.3 s logs 0.3.
        float time = Time.realtimeSinceStartup;
        NowBrowser.CallFunction(funname, js).Done(res =>
        {
            Debug.Log(funname + " back:" + (Time.realtimeSinceStartup - time));
        }, rej =>
        {
            Debug.Log(funname + " fail:" + (Time.realtimeSinceStartup - time) + " " + rej);
        });
    }

    private void OnApplicationQuit()
    {
        Debug.Log("brower OnApplicationQuit" + GameSettingUtil.CanQuit);
        // Quitting does nothing here unless GameSettingUtil.CanQuit is true; UnLoadBrowser runs
        // the same stop-and-unload steps without this gate.
        if (!GameSettingUtil.CanQuit)
        {
            return;
        }

        if (NowBrowser != null && BrowserNative.SymbolsLoaded)
        {
            NowBrowser.Stop();
        }

        BrowserNative.UnloadNative();
    }

    public void SetQuickGPU(bool enable)
    {
        if (enable)
        {
            BrowserNative.commandLineSwitches = new System.Collections.Generic.List<string>() { "--disable-smooth-scrolling", "--enable-system-flash", "--disable-gpu-vsync", "--gpu", "--enable-gpu-rasterization", "--enable-zero-copy" };
        }
        else
        {
            BrowserNative.commandLineSwitches = new System.Collections.Generic.List<string>() { "--disable-smooth-scrolling", "--enable-system-flash", "--disable-gpu-vsync", "--disable-accelerated-2d-canvas", "--disable-gpu", "--disable-gpu-program-cache" };
        }
    }
    public void ReOpenBrowser(System.Action<string> openReady)
    {
        NowBrowser.ReOpen(openReady);
    }
    public void UnLoadBrowser()
    {
        if (NowBrowser != null && BrowserNative.SymbolsLoaded)
        {
            NowBrowser.Stop();
        }

        BrowserNative.UnloadNative();
    }
}
