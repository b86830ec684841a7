/*
 * Exposes SerializeLangScript to Lua through xLua. __Register fills the instance metatable with
 * one method and getters and setters for LastLangSetting and Langls, then registers a class table
 * whose call creates instances. Each callback looks up the ObjectTranslator for the calling Lua
 * state and reads the target object from stack slot 1, the receiver of a colon call. It then
 * forwards to the C# member and returns how many values it left on the Lua stack. Any C# exception
 * is turned into a Lua error carrying the exception text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class SerializeLangScriptWrap
    {
        public static void __Register(IntPtr L)
        {
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(SerializeLangScript);
            // The trailing numbers are the metamethod, method, getter and setter counts, here 0,
            // 1, 2 and 2; they must agree with the RegisterFunc calls that follow, so adding or
            // removing a registration means updating them.
            Utils.BeginObjectRegister(type, L, translator, 0, 1, 2, 2);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RefreshLocalLangText", _m_RefreshLocalLangText);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "LastLangSetting", _g_get_LastLangSetting);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "Langls", _g_get_Langls);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "LastLangSetting", _s_set_LastLangSetting);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "Langls", _s_set_Langls);
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            
            Utils.EndClassRegister(type, L, translator);
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                
                // A call on the class table leaves only one value on the stack, so a count of one
                // means the Lua caller gave no arguments; passing any argument fails this check
                // and falls through to the invalid-arguments error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    var gen_ret = new SerializeLangScript();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SerializeLangScript constructor!");
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_RefreshLocalLangText(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerializeLangScript gen_to_be_invoked = (SerializeLangScript)translator.FastGetCSObj(L, 1);
				
                // Nothing is pushed back to Lua for this void call, so the result count is 0.
                gen_to_be_invoked.RefreshLocalLangText(  );

                return 0;
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_LastLangSetting(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerializeLangScript gen_to_be_invoked = (SerializeLangScript)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.LastLangSetting);
                return 1;
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }	
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_Langls(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerializeLangScript gen_to_be_invoked = (SerializeLangScript)translator.FastGetCSObj(L, 1);
                // Unlike the string getter, the list is pushed through the translator, so Lua
                // receives it as a C# object handle.
                translator.Push(L, gen_to_be_invoked.Langls);
                return 1;
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }	
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_LastLangSetting(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerializeLangScript gen_to_be_invoked = (SerializeLangScript)translator.FastGetCSObj(L, 1);
                // Stack slot 2 holds the value from a Lua assignment such as obj.LastLangSetting =
                // v; setters push nothing, hence the return of 0 after the try block.
                gen_to_be_invoked.LastLangSetting = LuaAPI.lua_tostring(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_Langls(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerializeLangScript gen_to_be_invoked = (SerializeLangScript)translator.FastGetCSObj(L, 1);
				// GetObject converts slot 2 and the result is cast to List<LangClass>; a failed
				// cast throws inside the try and is reported as a Lua error.
				gen_to_be_invoked.Langls = (System.Collections.Generic.List<LangClass>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<LangClass>));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
