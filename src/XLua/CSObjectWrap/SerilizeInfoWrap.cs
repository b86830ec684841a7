/*
 * Binds SerilizeInfo to Lua through xLua. __Register puts five instance methods into the object
 * metatable and registers a class table whose call builds a new SerilizeInfo with no arguments.
 * Each method callback resolves the ObjectTranslator for the Lua state, takes the receiver from
 * stack slot 1, and forwards to the C# method. Every callback returns 0 because none pushes a
 * result. LoadSerizeInfoAsset is the only callback that checks its argument count, choosing
 * between a Lua-supplied callback and null; the others read their fixed slots directly. Exceptions
 * from any call are reported back as Lua errors with the exception text.
 */
using System;
using UnityEngine;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class SerilizeInfoWrap
    {
        public static void __Register(IntPtr L)
        {
        	ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(SerilizeInfo);
            // The counts are 0 metamethods, 5 methods and no getters or setters, matching the five
            // RegisterFunc calls below.
            Utils.BeginObjectRegister(type, L, translator, 0, 5, 0, 0);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Serilize", _m_Serilize);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ClearAsset", _m_ClearAsset);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadSerizeInfoAsset", _m_LoadSerizeInfoAsset);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnloadSerizeInfoAsset_Single", _m_UnloadSerizeInfoAsset_Single);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnLoadSerizeInfoAsset", _m_UnLoadSerizeInfoAsset);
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
                
                // Exactly one stack value means no constructor arguments were passed; anything
                // else reaches the error after the catch.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    var gen_ret = new SerilizeInfo();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SerilizeInfo constructor!");
        }
        
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Serilize(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // A receiver of another type makes this cast throw, and the catch turns that into
                // a Lua error.
                SerilizeInfo gen_to_be_invoked = (SerilizeInfo)translator.FastGetCSObj(L, 1);
				
				{
					
                        gen_to_be_invoked.Serilize(  );

						return 0;
					
				}
                
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ClearAsset(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerilizeInfo gen_to_be_invoked = (SerilizeInfo)translator.FastGetCSObj(L, 1);
				
				{
					
                    gen_to_be_invoked.ClearAsset(  );

					return 0;
				}
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_LoadSerizeInfoAsset(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerilizeInfo gen_to_be_invoked = (SerilizeInfo)translator.FastGetCSObj(L, 1);
				
                // The count includes the receiver, so 2 means one Lua argument and 1 means none.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // With two values the second must convert to System.Action. For example,
                // obj:LoadSerizeInfoAsset(function() end) takes this branch.
                // obj:LoadSerizeInfoAsset(42) fails the check, also skips the next branch, and
                // ends in the invalid-arguments error.
                if(gen_param_count == 2&& translator.Assignable<System.Action>(L, 2))
                {
                    System.Action _cb = translator.GetDelegate<System.Action>(L, 2);
                    
                    gen_to_be_invoked.LoadSerizeInfoAsset( _cb );
                    return 0;
                }
                else if(gen_param_count == 1)
                {
                    // Called with no Lua argument, the C# method receives a null callback.
                    gen_to_be_invoked.LoadSerizeInfoAsset(null);

                    return 0;
                }
                
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached for any other argument count or a second value that is not assignable to
            // System.Action.
            return LuaAPI.luaL_error(L, "invalid arguments to SerilizeInfo.LoadSerizeInfoAsset!");
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_UnloadSerizeInfoAsset_Single(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerilizeInfo gen_to_be_invoked = (SerilizeInfo)translator.FastGetCSObj(L, 1);
				
				{
					// There is no argument count check here: slot 2 is converted to
					// UnityEngine.Object whatever the caller passed, and a failed cast is caught
					// and raised as a Lua error.
					UnityEngine.Object _asset = (UnityEngine.Object)translator.GetObject(L, 2, typeof(UnityEngine.Object));
					
                        gen_to_be_invoked.UnloadSerizeInfoAsset_Single( _asset );
						return 0;
				}
                
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_UnLoadSerizeInfoAsset(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SerilizeInfo gen_to_be_invoked = (SerilizeInfo)translator.FastGetCSObj(L, 1);
				
				{
					
                        gen_to_be_invoked.UnLoadSerizeInfoAsset(  );

						return 0;
				}
                
            }
            catch(Exception gen_e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
    }
}
