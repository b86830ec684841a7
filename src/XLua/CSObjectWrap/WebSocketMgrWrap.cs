/*
 * Exposes WebSocketMgr to Lua through xLua by registering a constructor and six instance methods
 * on the type's Lua metatable. __Register must run once per Lua state before scripts touch the
 * type. After that, every Lua call enters one of the static callbacks below. Each callback finds
 * the ObjectTranslator bound to that state and reads the target object from stack slot 1, which is
 * the self argument of a colon call. It converts the remaining slots to C# values, forwards to the
 * real method and turns any C# exception into a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    public class WebSocketMgrWrap
    {
		
		
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(WebSocketMgr);
			// The trailing counts size the object's meta, method, getter and setter tables, so the
			// 6 must be changed together with the RegisterFunc calls below when a method is added
			// or removed.
			Utils.BeginObjectRegister(type, L, translator, 0, 6, 0, 0);
			
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Init", _m_Init);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnceEvent", _m_AddOnceEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "AddOnEvent", _m_AddOnEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Send", _m_Send);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "XluaSend", _m_XluaSend);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Close", _m_Close);
			
			
			// The null arguments leave the index and newindex handlers without extra fallbacks, so
			// Lua can reach only the names registered above.
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Binds __CreateInstance as the function that runs when Lua calls the class table,
		    // which is how scripts construct a WebSocketMgr.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Only a stack holding exactly one value is accepted, so any extra constructor
                // argument falls through to the invalid-arguments error below.
                if(LuaDLL.lua_gettop(L) == 1)
                {
                    
                    WebSocketMgr gen_ret = new WebSocketMgr();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                // luaL_error raises the message as a Lua error, so the caller sees the full
                // exception text instead of a crash across the native boundary.
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.luaL_error(L, "invalid arguments to WebSocketMgr constructor!");
            
        }
        
		
        
		
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Init(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebSocketMgr gen_to_be_invoked = (WebSocketMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    // Slot 2 is read as a string, so a Lua number is converted to its text and a
                    // missing argument yields null.
                    string url = LuaAPI.lua_tostring(L, 2);
                    
                        BestHTTP.SocketIO.SocketManager gen_ret = gen_to_be_invoked.Init( url );
                        // The returned SocketManager is pushed back to Lua as a userdata object,
                        // and the 1 tells Lua that one result was left on the stack.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddOnceEvent(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebSocketMgr gen_to_be_invoked = (WebSocketMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    string eventName = LuaAPI.lua_tostring(L, 2);
                    // The Lua function in slot 3 is wrapped as a C# delegate, so the manager can
                    // invoke the script later with the socket, packet and argument array.
                    System.Action<BestHTTP.SocketIO.Socket, BestHTTP.SocketIO.Packet, object[]> callback = translator.GetDelegate<System.Action<BestHTTP.SocketIO.Socket, BestHTTP.SocketIO.Packet, object[]>>(L, 3);
                    
                    gen_to_be_invoked.AddOnceEvent( eventName, callback );
                    
                    
                    
                    // Returning 0 tells Lua that no results were pushed, because AddOnceEvent
                    // returns void.
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_AddOnEvent(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebSocketMgr gen_to_be_invoked = (WebSocketMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    string eventName = LuaAPI.lua_tostring(L, 2);
                    System.Action<BestHTTP.SocketIO.Socket, BestHTTP.SocketIO.Packet, object[]> callback = translator.GetDelegate<System.Action<BestHTTP.SocketIO.Socket, BestHTTP.SocketIO.Packet, object[]>>(L, 3);
                    
                    // This uses the same slot layout as AddOnceEvent and differs only in which
                    // manager method receives the event name and callback.
                    gen_to_be_invoked.AddOnEvent( eventName, callback );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Send(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebSocketMgr gen_to_be_invoked = (WebSocketMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    string eventName = LuaAPI.lua_tostring(L, 2);
                    // Collects every argument from slot 3 onward into the array, so a call with
                    // only an event name passes an empty array.
                    object[] objs = translator.GetParams<object>(L, 3);
                    
                    gen_to_be_invoked.Send( eventName, objs );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_XluaSend(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebSocketMgr gen_to_be_invoked = (WebSocketMgr)translator.FastGetCSObj(L, 1);
            
            
                {
                    string eventName = LuaAPI.lua_tostring(L, 2);
                    // Slot 3 is converted to a LuaTable reference, which lets the manager read the
                    // script's table on the C# side.
                    XLua.LuaTable table = (XLua.LuaTable)translator.GetObject(L, 3, typeof(XLua.LuaTable));
                    
                    gen_to_be_invoked.XluaSend( eventName, table );
                    
                    
                    
                    return 0;
                }
                
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_Close(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebSocketMgr gen_to_be_invoked = (WebSocketMgr)translator.FastGetCSObj(L, 1);
                // Close takes no arguments, so no slots after self are read.
                gen_to_be_invoked.Close(  );
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        
		
		
		
		
    }
}
