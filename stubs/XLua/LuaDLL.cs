// Stand-in for xLua's native layer (LuaDLL.Lua, lua_CSFunction, LuaTypes): the Lua 5.4 C API of Debian's liblua5.4,
// with the xlua_* helpers written in C# on top of it. luaL_error never longjmps: it records the message and the
// dispatcher in ObjectTranslator hands it to a Lua-side wrapper that raises it (see ObjectTranslator.Dispatch).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    /// <summary>Marks a static method handed to Lua as a native callback.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    public class LuaDLL
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int lua_CSFunction(IntPtr L);

        public static int lua_gettop(IntPtr L)
        {
            return Lua.lua_gettop(L);
        }

        public static int luaL_error(IntPtr L, string message)
        {
            return Lua.luaL_error(L, message);
        }

        public static class Lua
        {
            const string LIB = "lua5.4";
            public const int LUA_REGISTRYINDEX = -1001000;
            public const int LUA_RIDX_MAINTHREAD = 1;
            public const int LUA_RIDX_GLOBALS = 2;
            public const int LUA_MULTRET = -1;

            /// <summary>Message set by luaL_error during the current C# call; the dispatcher raises it in Lua.</summary>
            [ThreadStatic]
            internal static string s_PendingError;

            [DllImport(LIB)]
            public static extern IntPtr luaL_newstate();
            [DllImport(LIB)]
            public static extern void luaL_openlibs(IntPtr L);
            [DllImport(LIB)]
            public static extern void lua_close(IntPtr L);
            [DllImport(LIB)]
            public static extern int lua_gettop(IntPtr L);
            [DllImport(LIB)]
            public static extern void lua_settop(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern void lua_pushvalue(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern void lua_rotate(IntPtr L, int idx, int n);
            [DllImport(LIB)]
            public static extern int lua_checkstack(IntPtr L, int n);
            [DllImport(LIB, EntryPoint = "lua_type")]
            public static extern LuaTypes lua_type(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern int lua_isinteger(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern double lua_tonumberx(IntPtr L, int idx, out int isnum);
            [DllImport(LIB)]
            public static extern long lua_tointegerx(IntPtr L, int idx, out int isnum);
            [DllImport(LIB, EntryPoint = "lua_toboolean")]
            static extern int lua_toboolean_(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
            [DllImport(LIB)]
            public static extern ulong lua_rawlen(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern IntPtr lua_touserdata(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern IntPtr lua_tothread(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern void lua_pushnil(IntPtr L);
            [DllImport(LIB)]
            public static extern void lua_pushnumber(IntPtr L, double n);
            [DllImport(LIB)]
            public static extern void lua_pushinteger(IntPtr L, long n);
            [DllImport(LIB)]
            public static extern IntPtr lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
            [DllImport(LIB)]
            public static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);
            [DllImport(LIB, EntryPoint = "lua_pushboolean")]
            static extern void lua_pushboolean_(IntPtr L, int b);
            [DllImport(LIB)]
            public static extern void lua_pushlightuserdata(IntPtr L, IntPtr p);
            [DllImport(LIB)]
            public static extern int lua_rawget(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern int lua_rawgeti(IntPtr L, int idx, long n);
            [DllImport(LIB)]
            public static extern void lua_createtable(IntPtr L, int narr, int nrec);
            [DllImport(LIB)]
            public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);
            [DllImport(LIB)]
            public static extern void lua_rawset(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern void lua_rawseti(IntPtr L, int idx, long n);
            [DllImport(LIB)]
            public static extern int lua_setmetatable(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);
            [DllImport(LIB)]
            public static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr size, string name, string mode);
            [DllImport(LIB)]
            public static extern int lua_next(IntPtr L, int idx);
            [DllImport(LIB)]
            public static extern IntPtr lua_setupvalue(IntPtr L, int funcindex, int n);
            [DllImport(LIB)]
            public static extern int luaL_ref(IntPtr L, int t);
            [DllImport(LIB)]
            public static extern void luaL_unref(IntPtr L, int t, int r);

            public static int lua_upvalueindex(int i)
            {
                return LUA_REGISTRYINDEX - i;
            }

            public static void lua_pop(IntPtr L, int n)
            {
                lua_settop(L, -n - 1);
            }

            public static void lua_insert(IntPtr L, int idx)
            {
                lua_rotate(L, idx, 1);
            }

            public static void lua_remove(IntPtr L, int idx)
            {
                lua_rotate(L, idx, -1);
                lua_pop(L, 1);
            }

            public static void lua_newtable(IntPtr L)
            {
                lua_createtable(L, 0, 0);
            }

            /// <summary>Protected call; returns the Lua status (0 on success).</summary>
            public static int lua_pcall(IntPtr L, int nargs, int nresults, int errfunc)
            {
                return lua_pcallk(L, nargs, nresults, errfunc, IntPtr.Zero, IntPtr.Zero);
            }

            public static int luaL_loadbuffer(IntPtr L, byte[] buff, string name)
            {
                return luaL_loadbufferx(L, buff, new UIntPtr((uint)buff.Length), name, null);
            }

            public static bool lua_isnil(IntPtr L, int idx)
            {
                return lua_type(L, idx) == LuaTypes.LUA_TNIL;
            }

            public static bool lua_toboolean(IntPtr L, int idx)
            {
                return lua_toboolean_(L, idx) != 0;
            }

            public static void lua_pushboolean(IntPtr L, bool b)
            {
                lua_pushboolean_(L, b ? 1 : 0);
            }

            public static double lua_tonumber(IntPtr L, int idx)
            {
                int isnum;
                return lua_tonumberx(L, idx, out isnum);
            }

            /// <summary>Integer value of a number; a float with a fraction is truncated.</summary>
            public static long lua_toint64(IntPtr L, int idx)
            {
                int isnum;
                long v = lua_tointegerx(L, idx, out isnum);
                return isnum != 0 ? v : (long)lua_tonumberx(L, idx, out isnum);
            }

            public static ulong lua_touint64(IntPtr L, int idx)
            {
                return (ulong)lua_toint64(L, idx);
            }

            public static bool lua_isint64(IntPtr L, int idx)
            {
                return lua_isinteger(L, idx) != 0;
            }

            public static bool lua_isuint64(IntPtr L, int idx)
            {
                return lua_isinteger(L, idx) != 0;
            }

            public static void lua_pushint64(IntPtr L, long n)
            {
                lua_pushinteger(L, n);
            }

            public static void lua_pushuint64(IntPtr L, ulong n)
            {
                lua_pushinteger(L, (long)n);
            }

            public static int xlua_tointeger(IntPtr L, int idx)
            {
                return (int)lua_toint64(L, idx);
            }

            public static void xlua_pushinteger(IntPtr L, int n)
            {
                lua_pushinteger(L, n);
            }

            public static uint xlua_touint(IntPtr L, int idx)
            {
                return (uint)lua_toint64(L, idx);
            }

            public static void xlua_pushuint(IntPtr L, uint n)
            {
                lua_pushinteger(L, n);
            }

            /// <summary>Raw bytes of a Lua string (or of a number converted to one); null for other values.</summary>
            public static byte[] lua_tobytes(IntPtr L, int idx)
            {
                LuaTypes t = lua_type(L, idx);
                if (t != LuaTypes.LUA_TSTRING && t != LuaTypes.LUA_TNUMBER)
                {
                    return null;
                }
                UIntPtr len;
                IntPtr p = lua_tolstring(L, idx, out len);
                byte[] bytes = new byte[(int)len.ToUInt64()];
                Marshal.Copy(p, bytes, 0, bytes.Length);
                return bytes;
            }

            /// <summary>UTF-8 text of a Lua string or number; null for other values.</summary>
            public static string lua_tostring(IntPtr L, int idx)
            {
                byte[] bytes = lua_tobytes(L, idx);
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }

            public static void lua_pushstring(IntPtr L, string s)
            {
                if (s == null)
                {
                    lua_pushnil(L);
                    return;
                }
                lua_pushstring(L, Encoding.UTF8.GetBytes(s));
            }

            public static void lua_pushstring(IntPtr L, byte[] bytes)
            {
                if (bytes == null)
                {
                    lua_pushnil(L);
                    return;
                }
                lua_pushlstring(L, bytes, new UIntPtr((uint)bytes.Length));
            }

            public static bool xlua_is_eq_str(IntPtr L, int idx, string s)
            {
                return lua_type(L, idx) == LuaTypes.LUA_TSTRING && lua_tostring(L, idx) == s;
            }

            /// <summary>
            /// Raises a Lua error from a C# function: the message is recorded, and when the C# function returns,
            /// the dispatcher makes its Lua wrapper call error() on the Lua side. Use as `return luaL_error(L, msg)`.
            /// </summary>
            public static int luaL_error(IntPtr L, string message)
            {
                // Lua's own luaL_error never returns, but this one returns 0 and the calling C#
                // code keeps running. Any code after a call not written as `return
                // luaL_error(...)` still executes, and a later call overwrites the recorded
                // message. A null message becomes "error".
                s_PendingError = message ?? "error";
                return 0;
            }
        }
    }
}
