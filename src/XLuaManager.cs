using UnityEngine;
using XLua;

/// <summary>
/// Holds the one Lua environment the program runs its Lua chunks in (created on first use).
/// </summary>
public class XLuaManager : SingletonMono<XLuaManager>
{
    private LuaEnv m_Env;

    public LuaEnv Env
    {
        get
        {
            if (m_Env == null)
            {
                m_Env = new LuaEnv();
            }
            return m_Env;
        }
    }

    /// <summary>
    /// Runs a chunk on Env and returns its results; a Lua error throws XLua.LuaException.
    /// </summary>
    public object[] LoadLua(string lua, string name, LuaTable env)
    {
        return Env.DoString(lua, name, env);
    }

    private void OnDestroy()
    {
        if (m_Env != null)
        {
            m_Env.Dispose();
            m_Env = null;
        }
    }
}
