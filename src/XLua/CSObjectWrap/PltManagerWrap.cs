/*
 * Exposes PltManager to Lua through xLua: __Register fills the instance metatable with seven
 * methods and five read/write members, and builds a class table whose call constructs a new
 * PltManager. Each callback looks up the ObjectTranslator for the calling Lua state, reads the
 * target object from stack slot 1 and any arguments from later slots, then calls into PltManager.
 * It returns how many values it pushed back. Every callback catches C# exceptions and raises them
 * as Lua errors, so failures reach the Lua caller instead of crossing the native boundary.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;


namespace XLua.CSObjectWrap
{
    public class PltManagerWrap
    {  
        /// <summary>
        /// Registration has to run for a Lua state before scripts there index a PltManager, because
        /// the method and member entries exist only once these calls are made.
        /// </summary>
        public static void __Register(IntPtr L)
        {
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(PltManager);
            // The 0, 7, 5, 5 arguments reserve space for no metamethods, seven methods, five
            // getters and five setters, which matches the RegisterFunc calls below; adding a
            // member means updating these counts too.
            Utils.BeginObjectRegister(type, L, translator, 0, 7, 5, 5, -1);
            
			
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetNowTimeCallBack", _m_SetNowTimeCallBack);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "BeginCalcTime", _m_BeginCalcTime);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "StopCalcTime", _m_StopCalcTime);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SerializScoreAndCheckName", _m_SerializScoreAndCheckName);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetScoreState", _m_SetScoreState);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Reset", _m_Reset);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "DeleteScore", _m_DeleteScore);
            
			
			
			
			
            // Getters and setters are registered under the same names, so a Lua script reads and
            // assigns these members like plain fields, e.g. obj.IsRun = true.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "NowRunTime", _g_get_NowRunTime);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ScoreArry", _g_get_ScoreArry);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CheckNameArry", _g_get_CheckNameArry);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsRun", _g_get_IsRun);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "m_CanStartTime", _g_get_m_CanStartTime);
            
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NowRunTime", _s_set_NowRunTime);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "ScoreArry", _s_set_ScoreArry);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CheckNameArry", _s_set_CheckNameArry);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsRun", _s_set_IsRun);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "m_CanStartTime", _s_set_m_CanStartTime);
            
			
            // All of the nulls pass no extra metatable handlers, so only the entries registered
            // above are available on instances.
            Utils.EndObjectRegister(type, L, translator, null, null,
                null, null, null);

            // __CreateInstance becomes the handler for calling the class table, so a Lua call such
            // as PltManager() runs it.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
            
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// The attribute marks the static method as a native Lua callback, which ahead-of-time
        /// compiled platforms need so that Lua can call it through a function pointer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            
            try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // When the class table is called, Lua passes the table itself as the first
                // argument, so a stack depth of exactly 1 means the constructor was called with no
                // arguments; any extra argument falls through to the error below.
                if(LuaAPI.lua_gettop(L) == 1 )
                {
                    
                    PltManager gen_ret = new PltManager();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                // luaL_error raises a Lua error carrying the exception text, and the return only
                // satisfies the callback signature.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to PltManager constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetNowTimeCallBack(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the object from a colon call such as obj:SetNowTimeCallBack(f); if
                // that slot does not resolve to a PltManager, the cast or the call throws and the
                // catch turns it into a Lua error.
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
                {
                    // The Lua function in slot 2 is wrapped as an Action<int>, so PltManager can
                    // later invoke it from C# with an integer argument.
                    System.Action<System.Int32> _callBack = translator.GetDelegate<System.Action<System.Int32>>(L, 2);
                    
                    gen_to_be_invoked.SetNowTimeCallBack( _callBack );
                    
                    
                    
                    
                    // Zero results tells Lua that nothing was pushed, so the call yields no
                    // values.
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BeginCalcTime(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
                {
                    
                    // No arguments are read beyond the target object, so any extra Lua arguments
                    // are ignored.
                    gen_to_be_invoked.BeginCalcTime(  );
                    
                    
                    
                    
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_StopCalcTime(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
                {
                    
                    gen_to_be_invoked.StopCalcTime(  );
                    
                    
                    
                    
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SerializScoreAndCheckName(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
                {
                    
                    // Like the other no-argument methods, this forwards the call and returns
                    // nothing to Lua.
                    gen_to_be_invoked.SerializScoreAndCheckName(  );
                    
                    
                    
                    
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetScoreState(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
                
                {
                    // lua_toboolean applies Lua truthiness: only nil and false give false, so
                    // passing 0 or an empty string sets the state to true, and leaving the
                    // argument out reads an empty slot and gives false.
                    System.Boolean _b = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.SetScoreState( _b );
                    
                    
                    
                    
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Reset(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
			    // Reset is dispatched by argument count because Lua has no overloads; slot 1 is
			    // the object, so a count of 2 means one extra argument was given.
			    int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Unlike SetScoreState, this path checks the type strictly: obj:Reset(true) passes
                // here, but obj:Reset(1) or obj:Reset(nil) matches neither branch and ends in the
                // invalid-arguments error.
                if(gen_param_count == 2&& (LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TBOOLEAN)) 
                {
                    System.Boolean _b = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.Reset( _b );
                    
                    
                    
                    
                    return 0;
                }
                if(gen_param_count == 1) 
                {
                    
                    // A bare obj:Reset() is treated as Reset(false).
                    gen_to_be_invoked.Reset( false );
                    
                    
                    
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when no branch matched and nothing threw, i.e. for a wrong argument
            // count or a non-boolean second argument.
            return LuaAPI.luaL_error(L, "invalid arguments to PltManager.Reset!");
            
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_DeleteScore(IntPtr L)
        {
            try {
            
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                
                
                {
                    
                    // This call forwards to PltManager.DeleteScore and returns no values.
                    gen_to_be_invoked.DeleteScore(  );
                    
                    
                    
                    
                    return 0;
                }
                
            }
            catch (Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
			
        
		
        
        
        
        
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_NowRunTime(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // The value is pushed as a Lua number, and the return of 1 after the try tells Lua
                // that one result is on the stack.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.NowRunTime);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_ScoreArry(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // Push hands Lua a reference to the array object held by PltManager, so a script
                // that edits its elements changes the array that PltManager keeps.
                translator.Push(L, gen_to_be_invoked.ScoreArry);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_CheckNameArry(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // As with ScoreArry, Lua gets a reference to the array object that PltManager
                // holds.
                translator.Push(L, gen_to_be_invoked.CheckNameArry);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_IsRun(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // This pushes a real Lua boolean, so scripts can compare the result directly with
                // true or false.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsRun);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_m_CanStartTime(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // Exposed as a boolean like IsRun; in Lua it is read and written under its m_
                // name.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.m_CanStartTime);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_NowRunTime(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // Lua numbers are doubles and the cast narrows them to single precision, so
                // assigning 0.1 reads back as about 0.100000001490116; a value that is neither a
                // number nor a numeric string becomes 0 under lua_tonumber.
                gen_to_be_invoked.NowRunTime = (float)LuaAPI.lua_tonumber(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_ScoreArry(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // GetObject converts the value in slot 2 to a ScoreCheck[] and the whole array
                // reference is replaced, not copied element by element.
                gen_to_be_invoked.ScoreArry = (ScoreCheck[])translator.GetObject(L, 2, typeof(ScoreCheck[]));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_CheckNameArry(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // This replaces the CheckName array reference in the same way as the ScoreArry
                // setter.
                gen_to_be_invoked.CheckNameArry = (CheckName[])translator.GetObject(L, 2, typeof(CheckName[]));
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_IsRun(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // Same truthiness rule as SetScoreState: any value except nil or false sets IsRun
                // to true.
                gen_to_be_invoked.IsRun = LuaAPI.lua_toboolean(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_m_CanStartTime(IntPtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PltManager gen_to_be_invoked = (PltManager)translator.FastGetCSObj(L, 1);
                // Follows the same truthiness rule, so assigning 0 from Lua enables the flag
                // rather than clearing it.
                gen_to_be_invoked.m_CanStartTime = LuaAPI.lua_toboolean(L, 2);
            } catch(Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
		
		
		
		
    }
}
