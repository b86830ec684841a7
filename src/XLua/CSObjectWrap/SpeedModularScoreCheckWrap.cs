/*
 * Exposes SpeedModularScoreCheck to Lua through xLua as a constructor plus read and write access
 * to two integer members, CheckType and Speed. __Register installs the four accessor callbacks and
 * the constructor; each accessor finds the translator for the Lua state, casts the first stack
 * value to SpeedModularScoreCheck and moves one integer between Lua and C#, turning any exception
 * into a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;

    public class SpeedModularScoreCheckWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(SpeedModularScoreCheck);
            // After the leading 0, the 0, 2 and 2 match the method, getter and setter
            // registrations below: no methods, two getters, two setters.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 2, 2, -1);

            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CheckType", _g_get_CheckType);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Speed", _g_get_Speed);

            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CheckType", _s_set_CheckType);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Speed", _s_set_Speed);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a one-value stack is accepted, so the object can be built from Lua only
                // without arguments; anything else reaches the invalid-arguments error.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    SpeedModularScoreCheck created = new SpeedModularScoreCheck();
                    translator.Push(L, created);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SpeedModularScoreCheck constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CheckType(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpeedModularScoreCheck self = (SpeedModularScoreCheck)translator.FastGetCSObj(L, 1);
                // xlua_pushinteger pushes CheckType as a Lua integer, and the getter returns 1 for
                // that single value.
                LuaAPI.xlua_pushinteger(L, self.CheckType);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Speed(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpeedModularScoreCheck self = (SpeedModularScoreCheck)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, self.Speed);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CheckType(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpeedModularScoreCheck self = (SpeedModularScoreCheck)translator.FastGetCSObj(L, 1);
                // Reads slot 2 with xlua_tointeger without checking its Lua type; slot 1 holds the
                // object being changed.
                self.CheckType = LuaAPI.xlua_tointeger(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Speed(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SpeedModularScoreCheck self = (SpeedModularScoreCheck)translator.FastGetCSObj(L, 1);
                // Speed is written the same way as CheckType; the setter leaves nothing on the
                // stack and returns 0.
                self.Speed = LuaAPI.xlua_tointeger(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }
    }
}
