/*
 * Starts and stops one Lua script run through XLuaManager, keeping the running coroutine and error
 * callback in static fields shared by all calls. LoadLua replaces both; StopLua stops that
 * coroutine through App.I.
 */
using UnityEngine;
using XLua;

public class XLuaThreadRunner
{
    private static System.Action<string> m_ErrorCallBack;
    private static Coroutine m_luaCoroutine = null;

    public XLuaThreadRunner()
    {
    }

    public static void LoadLua(string lua, System.Action<string> errorCallback = null, string name = "scratch_lua")
    {
        Debug.Log("LoadLua");
        m_ErrorCallBack = errorCallback;
        try
        {
            SingletonMono<XLuaManager>.I.Env.ErrorCallBack = errorCallback;
            // The first result becomes the coroutine, or null if it is not one; an empty result
            // throws into the catch.
            m_luaCoroutine = SingletonMono<XLuaManager>.I.LoadLua(lua, name, null)[0] as Coroutine;
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            if (m_ErrorCallBack != null)
            {
                m_ErrorCallBack(e.ToString());
            }

            // Cleared so a later StopLua failure is not reported to this caller.
            m_ErrorCallBack = null;
        }
    }


    public Coroutine NowCoroutine
    {
        get { return m_luaCoroutine; }
    }

    public static void StopLua()
    {
        Debug.Log("StopLua");
        try
        {
            if (m_luaCoroutine != null)
            {
                if (App.I != null)
                {
                    App.I.StopCoroutine(m_luaCoroutine);
                }
                // Cleared even when App.I is null.
                m_luaCoroutine = null;
            }
        }
        catch (System.Exception e)
        {
            if (m_ErrorCallBack != null)
            {
                m_ErrorCallBack(e.ToString());
            }
        }
    }
}
