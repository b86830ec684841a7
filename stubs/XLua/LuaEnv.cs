// Stand-in for xLua's LuaEnv, LuaBase, LuaTable and LuaException: a Lua 5.4 state with the standard libraries and the
// `CS` global, running the generated register's initers; every call from C# into Lua is a protected call.
using System;
using System.Collections.Generic;
using System.Text;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    public class LuaEnv : IDisposable
    {
        private const string REGISTER_TYPE = "XLua.CSObjectWrap.XLua_Gen_Initer_Register__";
        private static readonly List<Action<LuaEnv, ObjectTranslator>> s_Initers = new List<Action<LuaEnv, ObjectTranslator>>();
        private static bool s_RegisterFound;
        private readonly ObjectTranslator m_Translator;
        private readonly List<int> m_ReleasedRefs = new List<int>();
        private IntPtr m_L;
        private LuaTable m_Global;

        /// <summary>Called with the message when a Lua error surfaces while C# runs Lua for a bridge or a delegate.</summary>
        public Action<string> ErrorCallBack;

        public LuaEnv()
        {
            m_L = LuaAPI.luaL_newstate();
            LuaAPI.luaL_openlibs(m_L);
            m_Translator = new ObjectTranslator(this, m_L);
            ObjectTranslatorPool.Instance.Add(m_L, m_Translator);
            LuaAPI.lua_rawgeti(m_L, LuaAPI.LUA_REGISTRYINDEX, LuaAPI.LUA_RIDX_GLOBALS);
            m_Global = new LuaTable(LuaAPI.luaL_ref(m_L, LuaAPI.LUA_REGISTRYINDEX), this);
            RunRegister();
            Action<LuaEnv, ObjectTranslator>[] initers;
            lock (s_Initers)
            {
                initers = s_Initers.ToArray();
            }
            foreach (Action<LuaEnv, ObjectTranslator> initer in initers)
            {
                initer(this, m_Translator);
            }
        }

        public LuaTable Global
        {
            get { return m_Global; }
        }

        internal IntPtr L
        {
            get
            {
                if (m_L == IntPtr.Zero)
                {
                    throw new ObjectDisposedException("LuaEnv");
                }
                return m_L;
            }
        }

        internal ObjectTranslator Translator
        {
            get { return m_Translator; }
        }

        /// <summary>Adds a binding initializer run by every LuaEnv created afterwards.</summary>
        public static void AddIniter(Action<LuaEnv, ObjectTranslator> initer)
        {
            lock (s_Initers)
            {
                s_Initers.Add(initer);
            }
        }

        /// <summary>Runs the generated register's static constructor once, which adds its initer.</summary>
        private static void RunRegister()
        {
            if (s_RegisterFound)
            {
                return;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.IsDynamic ? null : assembly.GetType(REGISTER_TYPE, false);
                if (type != null)
                {
                    s_RegisterFound = true;
                    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    return;
                }
            }
        }

        /// <summary>Runs a chunk (with env as its _ENV when given) and returns its results; a Lua error throws LuaException.</summary>
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            IntPtr L = this.L;
            ReleaseRefs();
            int top = LuaAPI.lua_gettop(L);
            if (LuaAPI.luaL_loadbuffer(L, Encoding.UTF8.GetBytes(chunk), chunkName) != 0)
            {
                string message = LuaAPI.lua_tostring(L, -1);
                LuaAPI.lua_settop(L, top);
                throw new LuaException(message);
            }
            if (env != null)
            {
                env.Push(L);
                if (LuaAPI.lua_setupvalue(L, -2, 1) == IntPtr.Zero)
                {
                    LuaAPI.lua_pop(L, 1);
                }
            }
            return CallPushed(top, new object[0], null);
        }

        /// <summary>Calls the Lua value of a registry reference with args; the first result is converted to firstType.</summary>
        internal object[] CallRef(int reference, object[] args, Type firstType)
        {
            IntPtr L = this.L;
            ReleaseRefs();
            int top = LuaAPI.lua_gettop(L);
            LuaAPI.lua_checkstack(L, 4);
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, reference);
            return CallPushed(top, args, firstType);
        }

        /// <summary>Calls one of the runtime's Lua helpers (getf, setf, callm) with args.</summary>
        internal object[] CallHelper(string helper, object[] args, Type firstType)
        {
            IntPtr L = this.L;
            int top = LuaAPI.lua_gettop(L);
            LuaAPI.lua_checkstack(L, 4);
            m_Translator.PushHelper(L, helper);
            return CallPushed(top, args, firstType);
        }

        private object[] CallPushed(int top, object[] args, Type firstType)
        {
            IntPtr L = m_L;
            try
            {
                LuaAPI.lua_checkstack(L, args.Length + 4);
                m_Translator.PushHelper(L, "traceback");
                LuaAPI.lua_insert(L, top + 1);
                foreach (object arg in args)
                {
                    m_Translator.PushAny(L, arg);
                }
                if (LuaAPI.lua_pcall(L, args.Length, LuaAPI.LUA_MULTRET, top + 1) != 0)
                {
                    throw new LuaException(LuaAPI.lua_tostring(L, -1) ?? "error object is a " + LuaAPI.lua_type(L, -1) + " value");
                }
                object[] results = new object[LuaAPI.lua_gettop(L) - top - 1];
                for (int i = 0; i < results.Length; i++)
                {
                    results[i] = m_Translator.GetObject(L, top + 2 + i, i == 0 && firstType != null ? firstType : typeof(object));
                }
                return results;
            }
            finally
            {
                LuaAPI.lua_settop(L, top);
            }
        }

        /// <summary>Releases a registry reference; from a finalizer it is queued for the next call on the Lua thread.</summary>
        internal void ReleaseRef(int reference, bool fromFinalizer)
        {
            if (m_L == IntPtr.Zero)
            {
                return;
            }
            if (fromFinalizer)
            {
                lock (m_ReleasedRefs)
                {
                    m_ReleasedRefs.Add(reference);
                }
                return;
            }
            LuaAPI.luaL_unref(m_L, LuaAPI.LUA_REGISTRYINDEX, reference);
        }

        /// <summary>
        /// A reference queued by a finalizer is freed only when DoString or CallRef next runs
        /// (CallHelper does not drain the queue). xLua has no such path and drains its queue in
        /// LuaEnv.Tick.
        /// </summary>
        private void ReleaseRefs()
        {
            lock (m_ReleasedRefs)
            {
                foreach (int reference in m_ReleasedRefs)
                {
                    LuaAPI.luaL_unref(m_L, LuaAPI.LUA_REGISTRYINDEX, reference);
                }
                m_ReleasedRefs.Clear();
            }
        }

        /// <summary>
        /// Closes the state at once, even while LuaTable handles or delegates made from Lua
        /// functions are still alive. Their later Dispose or finalizer finds m_L zero and does
        /// nothing, and calls through this env then throw ObjectDisposedException from L. xLua's
        /// LuaEnv.Dispose instead throws InvalidOperationException while C# delegates made from Lua
        /// functions are still alive.
        /// </summary>
        public void Dispose()
        {
            if (m_L == IntPtr.Zero)
            {
                return;
            }
            IntPtr L = m_L;
            LuaAPI.lua_close(L);
            m_L = IntPtr.Zero;
            ObjectTranslatorPool.Instance.Remove(L);
        }
    }

    /// <summary>A C# handle on a Lua value held through a registry reference.</summary>
    public abstract class LuaBase : IDisposable
    {
        protected int m_LuaReference;
        protected LuaEnv m_LuaEnv;
        private bool m_Disposed;

        protected LuaBase(int reference, LuaEnv luaenv)
        {
            m_LuaReference = reference;
            m_LuaEnv = luaenv;
        }

        ~LuaBase()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposeManagedResources)
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
                m_LuaEnv.ReleaseRef(m_LuaReference, !disposeManagedResources);
            }
        }

        internal void Push(IntPtr L)
        {
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, m_LuaReference);
        }

        /// <summary>value[name] read in Lua (metamethods apply).</summary>
        protected object GetField(string name)
        {
            object[] results = m_LuaEnv.CallHelper("getf", new object[] { this, name }, null);
            return results.Length > 0 ? results[0] : null;
        }

        /// <summary>Calls value[name](value, args...) in Lua; a Lua error throws LuaException.</summary>
        protected object[] CallMethod(string name, params object[] args)
        {
            object[] all = new object[args.Length + 2];
            all[0] = this;
            all[1] = name;
            args.CopyTo(all, 2);
            return m_LuaEnv.CallHelper("callm", all, null);
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        public TValue Get<TKey, TValue>(TKey key)
        {
            object[] results = m_LuaEnv.CallHelper("getf", new object[] { this, key }, typeof(TValue));
            return results.Length > 0 ? (TValue)results[0] : default(TValue);
        }

        public void Set<TKey, TValue>(TKey key, TValue value)
        {
            m_LuaEnv.CallHelper("setf", new object[] { this, key, value }, null);
        }

        /// <summary>Calls action for each pair whose key and value convert to TKey and TValue.</summary>
        public void ForEach<TKey, TValue>(Action<TKey, TValue> action)
        {
            IntPtr L = m_LuaEnv.L;
            ObjectTranslator translator = m_LuaEnv.Translator;
            int top = LuaAPI.lua_gettop(L);
            try
            {
                LuaAPI.lua_checkstack(L, 4);
                Push(L);
                LuaAPI.lua_pushnil(L);
                while (LuaAPI.lua_next(L, top + 1) != 0)
                {
                    if (translator.Assignable(L, -2, typeof(TKey)) && translator.Assignable(L, -1, typeof(TValue)))
                    {
                        TKey key = (TKey)translator.GetObject(L, -2, typeof(TKey));
                        TValue value = (TValue)translator.GetObject(L, -1, typeof(TValue));
                        action(key, value);
                    }
                    LuaAPI.lua_pop(L, 1);
                }
            }
            finally
            {
                LuaAPI.lua_settop(L, top);
            }
        }

        public IEnumerable<object> GetKeys()
        {
            List<object> keys = new List<object>();
            ForEach<object, object>((k, v) => keys.Add(k));
            return keys;
        }
    }

    /// <summary>The target of a delegate made from a Lua function.</summary>
    internal class LuaDelegate : LuaBase
    {
        public LuaDelegate(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }

        /// <summary>Calls the Lua function; a Lua error goes to ErrorCallBack when set, else throws LuaException.</summary>
        public object Invoke(object[] args, Type returnType)
        {
            bool hasResult = returnType != typeof(void);
            try
            {
                object[] results = m_LuaEnv.CallRef(m_LuaReference, args, hasResult ? returnType : null);
                if (hasResult && results.Length > 0)
                {
                    return results[0];
                }
            }
            catch (LuaException e) when (m_LuaEnv.ErrorCallBack != null)
            {
                m_LuaEnv.ErrorCallBack(e.Message);
            }
            return hasResult && returnType.IsValueType ? Activator.CreateInstance(returnType) : null;
        }
    }
}
