// Stand-in for xLua's ObjectTranslator and ObjectTranslatorPool: moves values between C# and Lua 5.4 for one
// Lua state. C# objects live in Lua as 8-byte userdata (slot index + marker) with one metatable per type.
// Every C# function reaches Lua through one native dispatcher wrapped by a small Lua function, so a C#
// exception or a luaL_error becomes a Lua error raised by Lua itself: nothing unwinds across managed frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class ObjectTranslatorPool
    {
        private static readonly ObjectTranslatorPool s_Instance = new ObjectTranslatorPool();
        private readonly Dictionary<IntPtr, ObjectTranslator> m_Translators = new Dictionary<IntPtr, ObjectTranslator>();

        public static ObjectTranslatorPool Instance
        {
            get { return s_Instance; }
        }

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            m_Translators[L] = translator;
        }

        public void Remove(IntPtr L)
        {
            m_Translators.Remove(L);
        }

        /// <summary>The translator of the state L belongs to; L may be a coroutine thread of that state.</summary>
        public ObjectTranslator Find(IntPtr L)
        {
            ObjectTranslator translator;
            if (m_Translators.TryGetValue(L, out translator))
            {
                return translator;
            }
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, LuaAPI.LUA_RIDX_MAINTHREAD);
            IntPtr main = LuaAPI.lua_tothread(L, -1);
            LuaAPI.lua_pop(L, 1);
            m_Translators.TryGetValue(main, out translator);
            return translator;
        }
    }

    public class ObjectTranslator
    {
        private const int MARKER = 0x43534F42;
        private static readonly IntPtr s_Sentinel = new IntPtr(0x5E7C0DE);
        private static readonly LuaDLL.lua_CSFunction s_Dispatch = Dispatch;
        private static readonly IntPtr s_DispatchPtr = Marshal.GetFunctionPointerForDelegate(s_Dispatch);
        private static readonly LuaDLL.lua_CSFunction s_Collect = Collect;
        private static readonly IntPtr s_CollectPtr = Marshal.GetFunctionPointerForDelegate(s_Collect);
        private static readonly Dictionary<Type, Func<LuaDelegate, Delegate>> s_DelegateFactories = new Dictionary<Type, Func<LuaDelegate, Delegate>>();

        private const string PRELUDE = @"
local S, H = ...
local error, type, rawget, rawset, setmetatable, sub, select = error, type, rawget, rawset, setmetatable, string.sub, select
local function chk(...)
    if ... == S then error((select(2, ...)), 2) end
    return ...
end
function H.wrap(f) return function(...) return chk(f(...)) end end
function H.traceback(m) return debug.traceback(type(m) == 'string' and m or tostring(m), 2) end
function H.getf(t, k) return t[k] end
function H.setf(t, k, v) t[k] = v end
function H.callm(t, k, ...) return t[k](t, ...) end
H.tids = {}
function H.objindex(methods, getters, meta, tid, indexer)
    local base
    return function(o, k)
        local v = methods[k]
        if v ~= nil then return v end
        v = getters[k]
        if v ~= nil then return v(o) end
        if type(k) ~= 'string' then
            if indexer then return indexer(o, k) end
            return nil
        end
        if sub(k, 1, 2) ~= '__' then
            v = rawget(meta, k)
            if v ~= nil then return v end
        end
        if base == nil then base = H.getbase(tid, 1) or false end
        if base then return base(o, k) end
        return nil
    end
end
function H.objnewindex(setters, tid, newindexer)
    local base
    return function(o, k, v)
        local s = setters[k]
        if s ~= nil then s(o, v) return end
        if newindexer and type(k) ~= 'string' then newindexer(o, k, v) return end
        if base == nil then base = H.getbase(tid, 2) or false end
        if base then base(o, k, v) return end
        error('no member ' .. tostring(k) .. ' to set', 2)
    end
end
function H.clsindex(getters, tid)
    local base
    return function(c, k)
        local g = getters[k]
        if g ~= nil then return g() end
        if base == nil then base = H.getbase(tid, 3) or false end
        if base then return base[k] end
        return nil
    end
end
function H.clsnewindex(setters, tid)
    local base
    return function(c, k, v)
        local s = setters[k]
        if s ~= nil then s(v) return end
        if base == nil then base = H.getbase(tid, 3) or false end
        if base then base[k] = v return end
        error('no static member ' .. tostring(k) .. ' to set', 2)
    end
end
local function ns(prefix)
    return setmetatable({}, { __index = function(t, k)
        if type(k) ~= 'string' then return nil end
        local name = prefix and (prefix .. '.' .. k) or k
        local v = H.findtype(name)
        if v == nil and H.isns(name) then v = ns(name) end
        if v ~= nil then rawset(t, k, v) end
        return v
    end })
end
CS = ns(nil)
function typeof(c) return H.cstype(H.tids[c]) end
";

        private readonly LuaEnv m_Env;
        private readonly List<LuaDLL.lua_CSFunction> m_Funcs = new List<LuaDLL.lua_CSFunction>();
        private readonly Dictionary<LuaDLL.lua_CSFunction, int> m_FuncIds = new Dictionary<LuaDLL.lua_CSFunction, int>();
        private readonly List<object> m_Objects = new List<object>();
        private readonly Stack<int> m_FreeSlots = new Stack<int>();
        private readonly Dictionary<object, int> m_ObjectSlots = new Dictionary<object, int>(new ReferenceComparer());
        private readonly Dictionary<Type, int> m_TypeIds = new Dictionary<Type, int>();
        private readonly List<Type> m_Types = new List<Type>();
        private readonly HashSet<Type> m_Registered = new HashSet<Type>();
        private readonly Dictionary<Type, Action<IntPtr>> m_Loaders = new Dictionary<Type, Action<IntPtr>>();
        private readonly Dictionary<Type, Func<int, LuaEnv, LuaBase>> m_Bridges = new Dictionary<Type, Func<int, LuaEnv, LuaBase>>();
        private readonly Dictionary<string, Type> m_TypeByName = new Dictionary<string, Type>();
        private int m_HelpersRef;
        private int m_CacheRef;
        private int m_MetasRef;
        private int m_ClassesRef;

        public ObjectTranslator(LuaEnv luaenv, IntPtr L)
        {
            m_Env = luaenv;
            m_CacheRef = NewRegistryTable(L, "v");
            m_MetasRef = NewRegistryTable(L, null);
            m_ClassesRef = NewRegistryTable(L, null);
            m_HelpersRef = NewRegistryTable(L, null);
            if (LuaAPI.luaL_loadbuffer(L, System.Text.Encoding.UTF8.GetBytes(PRELUDE), "=xlua") != 0)
            {
                throw new LuaException(LuaAPI.lua_tostring(L, -1));
            }
            LuaAPI.lua_pushlightuserdata(L, s_Sentinel);
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, m_HelpersRef);
            Call(L, 2, 0);
            SetHelper(L, "getbase", GetBase);
            SetHelper(L, "findtype", FindTypeTable);
            SetHelper(L, "isns", IsNamespace);
            SetHelper(L, "cstype", PushTypeObject);
        }

        public void DelayWrapLoader(Type type, Action<IntPtr> loader)
        {
            m_Loaders[type] = loader;
        }

        public void AddInterfaceBridgeCreator(Type type, Func<int, LuaEnv, LuaBase> creator)
        {
            m_Bridges[type] = creator;
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int Dispatch(IntPtr L)
        {
            string error;
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int id = (int)LuaAPI.lua_toint64(L, LuaAPI.lua_upvalueindex(1));
                LuaAPI.s_PendingError = null;
                int n = translator.m_Funcs[id](L);
                error = LuaAPI.s_PendingError;
                if (error == null)
                {
                    return n;
                }
            }
            catch (Exception e)
            {
                error = "c# exception:" + e;
            }
            LuaAPI.s_PendingError = null;
            LuaAPI.lua_pushlightuserdata(L, s_Sentinel);
            LuaAPI.lua_pushstring(L, error);
            return 2;
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        private static int Collect(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int slot = UserdataSlot(L, 1);
                if (translator != null && slot >= 0)
                {
                    translator.FreeSlot(slot);
                }
            }
            catch (Exception e)
            {
                // A finalizer cannot raise into Lua; exceptions must not cross into native code.
                Console.Error.WriteLine("xlua __gc: " + e);
            }
            return 0;
        }

        private static int NewRegistryTable(IntPtr L, string weakMode)
        {
            LuaAPI.lua_newtable(L);
            if (weakMode != null)
            {
                LuaAPI.lua_newtable(L);
                LuaAPI.lua_pushstring(L, "__mode");
                LuaAPI.lua_pushstring(L, weakMode);
                LuaAPI.lua_rawset(L, -3);
                LuaAPI.lua_setmetatable(L, -2);
            }
            return LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
        }

        /// <summary>Protected call of the function below nargs arguments; a Lua error becomes a LuaException.</summary>
        internal static void Call(IntPtr L, int nargs, int nresults)
        {
            if (LuaAPI.lua_pcall(L, nargs, nresults, 0) != 0)
            {
                string message = LuaAPI.lua_tostring(L, -1);
                LuaAPI.lua_pop(L, 1);
                throw new LuaException(message);
            }
        }

        internal void PushHelper(IntPtr L, string name)
        {
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, m_HelpersRef);
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.lua_rawget(L, -2);
            LuaAPI.lua_remove(L, -2);
        }

        private void SetHelper(IntPtr L, string name, LuaDLL.lua_CSFunction function)
        {
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, m_HelpersRef);
            LuaAPI.lua_pushstring(L, name);
            PushFunction(L, function);
            LuaAPI.lua_rawset(L, -3);
            LuaAPI.lua_pop(L, 1);
        }

        /// <summary>Pushes a C# function as a Lua function (dispatcher closure wrapped by the Lua error check).</summary>
        internal void PushFunction(IntPtr L, LuaDLL.lua_CSFunction function)
        {
            int id;
            if (!m_FuncIds.TryGetValue(function, out id))
            {
                id = m_Funcs.Count;
                m_Funcs.Add(function);
                m_FuncIds[function] = id;
            }
            LuaAPI.lua_checkstack(L, 4);
            PushHelper(L, "wrap");
            LuaAPI.lua_pushinteger(L, id);
            LuaAPI.lua_pushcclosure(L, s_DispatchPtr, 1);
            Call(L, 1, 1);
        }

        internal void PushCollector(IntPtr L)
        {
            LuaAPI.lua_pushcclosure(L, s_CollectPtr, 0);
        }

        internal int GetTypeId(Type type)
        {
            int id;
            if (!m_TypeIds.TryGetValue(type, out id))
            {
                id = m_Types.Count;
                m_Types.Add(type);
                m_TypeIds[type] = id;
            }
            return id;
        }

        /// <summary>Runs the type's wrap (or the reflection registration) the first time the type is needed.</summary>
        private void EnsureRegistered(IntPtr L, Type type)
        {
            if (!m_Registered.Add(type))
            {
                return;
            }
            int top = LuaAPI.lua_gettop(L);
            LuaAPI.lua_checkstack(L, 32);
            try
            {
                Action<IntPtr> loader;
                if (m_Loaders.TryGetValue(type, out loader))
                {
                    loader(L);
                }
                else
                {
                    Utils.RegisterReflection(L, type);
                }
            }
            catch
            {
                m_Registered.Remove(type);
                throw;
            }
            finally
            {
                LuaAPI.lua_settop(L, top);
            }
        }

        internal void StoreTypeTable(IntPtr L, int typeId, int tableIdx, bool isClass)
        {
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, isClass ? m_ClassesRef : m_MetasRef);
            LuaAPI.lua_pushvalue(L, tableIdx);
            LuaAPI.lua_rawseti(L, -2, typeId);
            LuaAPI.lua_pop(L, 1);
            if (isClass)
            {
                PushHelper(L, "tids");
                LuaAPI.lua_pushvalue(L, tableIdx);
                LuaAPI.lua_pushinteger(L, typeId);
                LuaAPI.lua_rawset(L, -3);
                LuaAPI.lua_pop(L, 1);
            }
        }

        private void PushTypeTable(IntPtr L, Type type, bool isClass)
        {
            EnsureRegistered(L, type);
            LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, isClass ? m_ClassesRef : m_MetasRef);
            LuaAPI.lua_rawgeti(L, -1, GetTypeId(type));
            LuaAPI.lua_remove(L, -2);
            if (LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TTABLE)
            {
                LuaAPI.lua_pop(L, 1);
                throw new InvalidOperationException("no Lua registration for " + type);
            }
        }

        private int GetBase(IntPtr L)
        {
            int which = (int)LuaAPI.lua_toint64(L, 2);
            Type baseType = m_Types[(int)LuaAPI.lua_toint64(L, 1)].BaseType;
            if (baseType == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else if (which == 3)
            {
                PushTypeTable(L, baseType, true);
            }
            else
            {
                PushTypeTable(L, baseType, false);
                LuaAPI.lua_pushstring(L, which == 1 ? "__index" : "__newindex");
                LuaAPI.lua_rawget(L, -2);
                LuaAPI.lua_remove(L, -2);
            }
            return 1;
        }

        private int FindTypeTable(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            Type type;
            if (!m_TypeByName.TryGetValue(name, out type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.GetType(name, false))
                    .FirstOrDefault(t => t != null && (t.IsPublic || t.IsNestedPublic));
                m_TypeByName[name] = type;
            }
            if (type == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else
            {
                PushTypeTable(L, type, true);
            }
            return 1;
        }

        private int IsNamespace(IntPtr L)
        {
            string name = LuaAPI.lua_tostring(L, 1);
            string prefix = name + ".";
            LuaAPI.lua_pushboolean(L, AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(ExportedTypes)
                .Any(t => t.Namespace != null && (t.Namespace == name || t.Namespace.StartsWith(prefix))));
            return 1;
        }

        private static Type[] ExportedTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (Exception)
            {
                return new Type[0]; // an assembly whose references cannot load offers no namespaces
            }
        }

        private int PushTypeObject(IntPtr L)
        {
            if (LuaAPI.lua_type(L, 1) != LuaTypes.LUA_TNUMBER)
            {
                return LuaAPI.luaL_error(L, "typeof expects a class table from CS");
            }
            Push(L, m_Types[(int)LuaAPI.lua_toint64(L, 1)]);
            return 1;
        }

        private static int UserdataSlot(IntPtr L, int idx)
        {
            if (LuaAPI.lua_type(L, idx) != LuaTypes.LUA_TUSERDATA || LuaAPI.lua_rawlen(L, idx) != 8)
            {
                return -1;
            }
            IntPtr p = LuaAPI.lua_touserdata(L, idx);
            return Marshal.ReadInt32(p, 4) == MARKER ? Marshal.ReadInt32(p) : -1;
        }

        private void FreeSlot(int slot)
        {
            object obj = m_Objects[slot];
            m_Objects[slot] = null;
            m_FreeSlots.Push(slot);
            int current;
            if (obj != null && m_ObjectSlots.TryGetValue(obj, out current) && current == slot)
            {
                m_ObjectSlots.Remove(obj);
            }
        }

        /// <summary>The C# object of the userdata at idx, or null when the value is not one.</summary>
        public object FastGetCSObj(IntPtr L, int idx)
        {
            int slot = UserdataSlot(L, idx);
            return slot >= 0 ? m_Objects[slot] : null;
        }

        public void PushAny(IntPtr L, object o)
        {
            Push(L, o);
        }

        public void Push(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            Type type = o.GetType();
            if (o is bool)
            {
                LuaAPI.lua_pushboolean(L, (bool)o);
            }
            else if (o is double || o is float)
            {
                LuaAPI.lua_pushnumber(L, Convert.ToDouble(o));
            }
            else if (o is IntPtr)
            {
                LuaAPI.lua_pushlightuserdata(L, (IntPtr)o);
            }
            else if (type.IsPrimitive && type != typeof(UIntPtr))
            {
                LuaAPI.lua_pushinteger(L, o is ulong ? (long)(ulong)o : Convert.ToInt64(o));
            }
            else if (o is string)
            {
                LuaAPI.lua_pushstring(L, (string)o);
            }
            else if (o is byte[])
            {
                LuaAPI.lua_pushstring(L, (byte[])o);
            }
            else if (o is LuaBase)
            {
                ((LuaBase)o).Push(L);
            }
            else
            {
                PushObject(L, o, type);
            }
        }

        private void PushObject(IntPtr L, object o, Type type)
        {
            bool cached = !type.IsValueType;
            int slot;
            LuaAPI.lua_checkstack(L, 4);
            if (cached && m_ObjectSlots.TryGetValue(o, out slot))
            {
                LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, m_CacheRef);
                LuaAPI.lua_rawgeti(L, -1, slot);
                if (LuaAPI.lua_type(L, -1) == LuaTypes.LUA_TUSERDATA)
                {
                    LuaAPI.lua_remove(L, -2);
                    return;
                }
                LuaAPI.lua_pop(L, 2);
            }
            EnsureRegistered(L, type);
            if (m_FreeSlots.Count > 0)
            {
                slot = m_FreeSlots.Pop();
                m_Objects[slot] = o;
            }
            else
            {
                slot = m_Objects.Count;
                m_Objects.Add(o);
            }
            if (cached)
            {
                m_ObjectSlots[o] = slot;
            }
            IntPtr p = LuaAPI.lua_newuserdatauv(L, new UIntPtr(8), 0);
            Marshal.WriteInt32(p, slot);
            Marshal.WriteInt32(p, 4, MARKER);
            PushTypeTable(L, type, false);
            LuaAPI.lua_setmetatable(L, -2);
            if (cached)
            {
                LuaAPI.lua_rawgeti(L, LuaAPI.LUA_REGISTRYINDEX, m_CacheRef);
                LuaAPI.lua_pushvalue(L, -2);
                LuaAPI.lua_rawseti(L, -2, slot);
                LuaAPI.lua_pop(L, 1);
            }
        }

        public bool IsDecimal(IntPtr L, int idx)
        {
            return FastGetCSObj(L, idx) is decimal;
        }

        /// <summary>
        /// A decimal is stored as a boxed object in a slot, like any other value, and IsDecimal
        /// tests that boxed object. xLua instead copies the decimal's 16 bytes into a struct
        /// userdata tagged with a decimal type id.
        /// </summary>
        public void PushDecimal(IntPtr L, decimal val)
        {
            PushObject(L, val, typeof(decimal));
        }

        public void Get<T>(IntPtr L, int idx, out T val)
        {
            val = (T)GetObject(L, idx, typeof(T));
        }

        /// <summary>All values from idx to the top of the stack, as T.</summary>
        public T[] GetParams<T>(IntPtr L, int idx)
        {
            int n = Math.Max(0, LuaAPI.lua_gettop(L) - idx + 1);
            T[] result = new T[n];
            for (int i = 0; i < n; i++)
            {
                result[i] = (T)GetObject(L, idx + i, typeof(T));
            }
            return result;
        }

        public bool Assignable<T>(IntPtr L, int idx)
        {
            return Assignable(L, idx, typeof(T));
        }

        public bool Assignable(IntPtr L, int idx, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(object))
            {
                return true;
            }
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return !type.IsValueType || t != type;
                case LuaTypes.LUA_TBOOLEAN:
                    return t.IsAssignableFrom(typeof(bool));
                case LuaTypes.LUA_TNUMBER:
                    if (t.IsEnum || t == typeof(decimal) || t == typeof(float) || t == typeof(double))
                    {
                        return true;
                    }
                    if (!t.IsPrimitive || t == typeof(bool) || t == typeof(IntPtr) || t == typeof(UIntPtr))
                    {
                        return false;
                    }
                    double d = LuaAPI.lua_tonumber(L, idx);
                    return LuaAPI.lua_isinteger(L, idx) != 0 || d == Math.Floor(d);
                case LuaTypes.LUA_TSTRING:
                    return t.IsAssignableFrom(typeof(string)) || t == typeof(byte[]);
                case LuaTypes.LUA_TTABLE:
                    return t.IsAssignableFrom(typeof(LuaTable)) || m_Bridges.ContainsKey(t) || t.IsArray || IsListType(t);
                case LuaTypes.LUA_TFUNCTION:
                    return IsDelegateType(t);
                case LuaTypes.LUA_TUSERDATA:
                    return t.IsInstanceOfType(FastGetCSObj(L, idx));
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return t == typeof(IntPtr) || t == typeof(object);
            }
            return false;
        }

        private static bool IsListType(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        private static bool IsDelegateType(Type t)
        {
            return typeof(Delegate).IsAssignableFrom(t) && t != typeof(Delegate) && t != typeof(MulticastDelegate);
        }

        /// <summary>The value at idx converted to type (null/default for nil); an unconvertible value is returned as is.</summary>
        public object GetObject(IntPtr L, int idx, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TNONE:
                case LuaTypes.LUA_TNIL:
                    return type.IsValueType && t == type ? Activator.CreateInstance(type) : null;
                case LuaTypes.LUA_TNUMBER:
                    bool isInteger = LuaAPI.lua_isinteger(L, idx) != 0;
                    if (t.IsEnum)
                    {
                        return Enum.ToObject(t, LuaAPI.lua_toint64(L, idx));
                    }
                    if (t == typeof(decimal))
                    {
                        return isInteger ? (decimal)LuaAPI.lua_toint64(L, idx) : (decimal)LuaAPI.lua_tonumber(L, idx);
                    }
                    if (t.IsPrimitive && t != typeof(bool) && t != typeof(IntPtr) && t != typeof(UIntPtr))
                    {
                        return isInteger ? Convert.ChangeType(LuaAPI.lua_toint64(L, idx), t) : Convert.ChangeType(LuaAPI.lua_tonumber(L, idx), t);
                    }
                    break;
                case LuaTypes.LUA_TSTRING:
                    if (t == typeof(byte[]))
                    {
                        return LuaAPI.lua_tobytes(L, idx);
                    }
                    break;
                case LuaTypes.LUA_TTABLE:
                    Func<int, LuaEnv, LuaBase> creator;
                    if (m_Bridges.TryGetValue(t, out creator))
                    {
                        return creator(NewRef(L, idx), m_Env);
                    }
                    if (t.IsArray)
                    {
                        return TableToArray(L, idx, t.GetElementType());
                    }
                    if (IsListType(t))
                    {
                        return Activator.CreateInstance(t, new object[] { TableToArray(L, idx, t.GetGenericArguments()[0]) });
                    }
                    break;
                case LuaTypes.LUA_TFUNCTION:
                    if (IsDelegateType(t))
                    {
                        return GetDelegate(L, idx, t);
                    }
                    break;
                case LuaTypes.LUA_TUSERDATA:
                    object obj = FastGetCSObj(L, idx);
                    if (obj is IConvertible && !t.IsInstanceOfType(obj) && (t.IsPrimitive || t.IsEnum || t == typeof(decimal)))
                    {
                        return t.IsEnum ? Enum.ToObject(t, obj) : Convert.ChangeType(obj, t);
                    }
                    return obj;
            }
            return ToObject(L, idx);
        }

        /// <summary>The natural C# value of a Lua value: long or double for numbers, LuaTable for tables.</summary>
        private object ToObject(IntPtr L, int idx)
        {
            switch (LuaAPI.lua_type(L, idx))
            {
                case LuaTypes.LUA_TBOOLEAN:
                    return LuaAPI.lua_toboolean(L, idx);
                case LuaTypes.LUA_TNUMBER:
                    if (LuaAPI.lua_isinteger(L, idx) != 0)
                    {
                        return LuaAPI.lua_toint64(L, idx);
                    }
                    return LuaAPI.lua_tonumber(L, idx);
                case LuaTypes.LUA_TSTRING:
                    return LuaAPI.lua_tostring(L, idx);
                case LuaTypes.LUA_TTABLE:
                    return new LuaTable(NewRef(L, idx), m_Env);
                case LuaTypes.LUA_TUSERDATA:
                    return FastGetCSObj(L, idx);
                case LuaTypes.LUA_TLIGHTUSERDATA:
                    return LuaAPI.lua_touserdata(L, idx);
            }
            return null;
        }

        private static int NewRef(IntPtr L, int idx)
        {
            LuaAPI.lua_pushvalue(L, idx);
            return LuaAPI.luaL_ref(L, LuaAPI.LUA_REGISTRYINDEX);
        }

        private Array TableToArray(IntPtr L, int idx, Type elementType)
        {
            if (idx < 0)
            {
                idx = LuaAPI.lua_gettop(L) + idx + 1;
            }
            int n = (int)LuaAPI.lua_rawlen(L, idx);
            Array array = Array.CreateInstance(elementType, n);
            LuaAPI.lua_checkstack(L, 2);
            for (int i = 0; i < n; i++)
            {
                LuaAPI.lua_rawgeti(L, idx, i + 1);
                try
                {
                    array.SetValue(GetObject(L, -1, elementType), i);
                }
                finally
                {
                    LuaAPI.lua_pop(L, 1);
                }
            }
            return array;
        }

        /// <summary>The value at idx as a delegate of T: nil gives null, a Lua function gives a delegate calling it.</summary>
        public T GetDelegate<T>(IntPtr L, int idx) where T : class
        {
            return (T)(object)GetDelegate(L, idx, typeof(T));
        }

        private Delegate GetDelegate(IntPtr L, int idx, Type type)
        {
            LuaTypes luaType = LuaAPI.lua_type(L, idx);
            if (luaType == LuaTypes.LUA_TNIL || luaType == LuaTypes.LUA_TNONE)
            {
                return null;
            }
            if (luaType != LuaTypes.LUA_TFUNCTION)
            {
                Delegate d = FastGetCSObj(L, idx) as Delegate;
                if (d != null && type.IsInstanceOfType(d))
                {
                    return d;
                }
                throw new InvalidCastException("cannot convert a Lua " + luaType + " to " + type);
            }
            Func<LuaDelegate, Delegate> factory;
            lock (s_DelegateFactories)
            {
                if (!s_DelegateFactories.TryGetValue(type, out factory))
                {
                    factory = MakeDelegateFactory(type);
                    s_DelegateFactories[type] = factory;
                }
            }
            return factory(new LuaDelegate(NewRef(L, idx), m_Env));
        }

        /// <summary>Compiles target => (args) => target.Invoke(new object[] { args }, returnType) for a delegate type.</summary>
        private static Func<LuaDelegate, Delegate> MakeDelegateFactory(Type type)
        {
            MethodInfo invoke = type.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            ParameterExpression target = Expression.Parameter(typeof(LuaDelegate), "target");
            Expression call = Expression.Call(target, typeof(LuaDelegate).GetMethod("Invoke"),
                Expression.NewArrayInit(typeof(object), parameters.Select(p => (Expression)Expression.Convert(p, typeof(object)))),
                Expression.Constant(invoke.ReturnType, typeof(Type)));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            LambdaExpression inner = Expression.Lambda(type, body, parameters);
            return Expression.Lambda<Func<LuaDelegate, Delegate>>(inner, target).Compile();
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}
