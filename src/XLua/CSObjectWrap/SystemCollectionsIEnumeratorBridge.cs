using System;
using System.Collections;
using XLua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// A Lua table with MoveNext/Current/Reset seen from C# as an IEnumerator (for instance a coroutine run by
    /// StartCoroutine). A Lua error inside MoveNext goes to LuaEnv.ErrorCallBack and ends the enumerator.
    /// </summary>
    public class SystemCollectionsIEnumeratorBridge : LuaBase, IEnumerator
    {
        private bool m_Ended;

        public SystemCollectionsIEnumeratorBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public static LuaBase __Create(int reference, LuaEnv luaenv)
        {
            return new SystemCollectionsIEnumeratorBridge(reference, luaenv);
        }

        public object Current
        {
            get { return GetField("Current"); }
        }

        public bool MoveNext()
        {
            if (m_Ended)
            {
                return false;
            }
            try
            {
                object[] results = CallMethod("MoveNext");
                m_Ended = !(results.Length > 0 && results[0] is bool && (bool)results[0]);
            }
            catch (LuaException e)
            {
                m_Ended = true;
                if (m_LuaEnv.ErrorCallBack == null)
                {
                    throw;
                }
                m_LuaEnv.ErrorCallBack(e.Message);
            }
            return !m_Ended;
        }

        public void Reset()
        {
            m_Ended = false;
            CallMethod("Reset");
        }
    }
}
