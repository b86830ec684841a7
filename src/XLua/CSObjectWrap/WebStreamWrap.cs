/*
 * Exposes WebStream to Lua through xLua with a constructor, StartRecord, CloseRecord and a
 * read-write frame property. It uses the same xLua pattern as the other wrappers: __Register
 * installs static callbacks on the type's metatable. Each callback then resolves the translator
 * for the Lua state, reads self from slot 1 and forwards the call.
 */
using System;
using XLua;


namespace XLua.CSObjectWrap
{
    public class WebStreamWrap
    {
		
		
        public static void __Register(IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(WebStream);
			// The counts declare two methods, one getter and one setter, and they must stay in
			// step with the RegisterFunc calls that follow.
			Utils.BeginObjectRegister(type, L, translator, 0, 2, 1, 1);
			
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "StartRecord", _m_StartRecord);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CloseRecord", _m_CloseRecord);
			
			// Registering both a getter and a setter under the same name is what makes frame
			// readable and assignable as a field from Lua.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "frame", _g_get_frame);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "frame", _s_set_frame);
            
			
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(IntPtr L)
        {
            try
            {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // As with the other constructors, only a stack holding exactly one value
                // constructs an object, and any other count reports invalid arguments.
                if(LuaDLL.lua_gettop(L) == 1)
                {
                    
                    WebStream gen_ret = new WebStream();
					translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.luaL_error(L, "invalid arguments to WebStream constructor!");
            
        }
        
		
        
		
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StartRecord(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebStream gen_to_be_invoked = (WebStream)translator.FastGetCSObj(L, 1);
                // StartRecord and CloseRecord take no arguments beyond self and push nothing back,
                // so each returns 0.
                gen_to_be_invoked.StartRecord(  );
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CloseRecord(IntPtr L)
        {
            try {
            
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebStream gen_to_be_invoked = (WebStream)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.CloseRecord(  );
                
                
                return 0;
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_frame(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebStream gen_to_be_invoked = (WebStream)translator.FastGetCSObj(L, 1);
                    // The RawImage in frame is pushed as a Unity object userdata, and a null field
                    // reaches Lua as nil.
                    translator.Push(L, gen_to_be_invoked.frame);
                return 1;
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_frame(IntPtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                WebStream gen_to_be_invoked = (WebStream)translator.FastGetCSObj(L, 1);
                // For a property assignment, Lua places the object in slot 1 and the assigned
                // value in slot 2, which is converted to RawImage here.
                gen_to_be_invoked.frame = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
            } catch(Exception gen_e) {
                return LuaDLL.luaL_error(L, "c# exception:" + gen_e);
            }
            // The success return sits after the try block because the setter pushes no results,
            // while the catch exits earlier through luaL_error.
            return 0;
        }
        
        
		
		
		
		
    }
}
