/*
 * Exposes PhoneCameraManager to Lua scripts through xLua. __Register builds the per-object method
 * table with ten methods and a ShowRawImage getter/setter, and it builds a class table whose
 * constructor is __CreateInstance. Every instance callback finds the ObjectTranslator for the Lua
 * state and reads the target object from stack slot 1. It then converts the remaining slots to C#
 * values, calls the matching PhoneCameraManager member, pushes any result and returns how many
 * values it pushed. Any C# exception is turned into a Lua error. The overloaded StartCamera and
 * CreateWebCameraToPic pick a branch from the argument count and slot types, and they raise an
 * "invalid arguments" Lua error when no branch matches.
 */
using System;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;
namespace XLua.CSObjectWrap
{
    public class PhoneCameraManagerWrap
    {
        /// <summary>
        /// Binds the type into Lua state L. It must run before Lua code can construct a
        /// PhoneCameraManager or call methods on one, and the callbacks registered here are the
        /// only routes from Lua into the type.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
			// Each Lua state has its own translator, so the one for L is looked up rather than
			// shared, and the registration goes into L's tables.
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(PhoneCameraManager);
			// The 10, 1 and 1 match the ten RegisterFunc calls on METHOD_IDX, the one on
			// GETTER_IDX and the one on SETTER_IDX below. Keep them in step when adding or
			// removing members.
			Utils.BeginObjectRegister(type, L, translator, 0, 10, 1, 1);
			
			// These strings are the exact keys Lua code uses, so getTemPicDir and isWebCamPlaying
			// keep their lowercase first letters on the Lua side as well.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "getTemPicDir", _m_getTemPicDir);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "StartCamera", _m_StartCamera);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "StopCamera", _m_StopCamera);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ZipCameraTemp", _m_ZipCameraTemp);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CreateCameraBuffer", _m_CreateCameraBuffer);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CreateWebCameraToPic", _m_CreateWebCameraToPic);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "CreateWebCameraToTexture2D", _m_CreateWebCameraToTexture2D);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "IsHaveWebCam", _m_IsHaveWebCam);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetAllDevices", _m_GetAllDevices);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "isWebCamPlaying", _m_isWebCamPlaying);
			
			// ShowRawImage is read in Lua as a field, obj.ShowRawImage, which routes to
			// _g_get_ShowRawImage instead of a method call.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "ShowRawImage", _g_get_ShowRawImage);
            
			// Assigning obj.ShowRawImage = x in Lua routes here, and x arrives in stack slot 2 of
			// the setter.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ShowRawImage", _s_set_ShowRawImage);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    // Sets up the class table so that calling PhoneCameraManager(...) from Lua runs
		    // __CreateInstance. Nothing static is registered between this call and
		    // EndClassRegister.
		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			
			
			
			Utils.EndClassRegister(type, L, translator);
        }

        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
			try {
				ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    PhoneCameraManager gen_ret = new PhoneCameraManager();
					// The translator wraps the new object as userdata in Lua, and returning 1
					// tells Lua that one value was pushed.
					translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // Concatenation uses the exception's full text, so the Lua error carries the C#
                // exception type, message and stack trace.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached only when an argument count other than zero was passed to the constructor.
            return LuaAPI.luaL_error(L, "invalid arguments to PhoneCameraManager constructor!");
            
        }
        
		
        
		
        
        
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_getTemPicDir(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                // FastGetCSObj reads slot 1 without a type check here. The cast then throws if
                // slot 1 holds an object of another type, and the catch below reports that as a
                // Lua error.
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                        string gen_ret = gen_to_be_invoked.getTemPicDir(  );
                        LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StartCamera(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
            	// The number of stack slots, including self in slot 1, decides which branch runs.
            	// Every branch checks the same leading slot types, so they differ only in how many
            	// trailing arguments they read.
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Full form with self and ten arguments. Slot 4 accepts nil or a string, slots
                // 5–7, 10 and 11 must be Lua numbers, slot 9 must be a real boolean, and slots 3
                // and 8 must be convertible to the given delegate types.
                if(gen_param_count == 11&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 7) == LuaTypes.LUA_TNUMBER)&& translator.Assignable<System.Action<byte[]>>(L, 8)&& LuaAPI.lua_type(L, 9) == LuaTypes.LUA_TBOOLEAN&& (LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 11) == LuaTypes.LUA_TNUMBER)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    // A nil in slot 4 passes the check above and reaches StartCamera as a null
                    // showText.
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    int _viewHeight = LuaAPI.xlua_tointeger(L, 6);
                    int _intervalFrameCB = LuaAPI.xlua_tointeger(L, 7);
                    System.Action<byte[]> _getCameraBuffer = translator.GetDelegate<System.Action<byte[]>>(L, 8);
                    // The check at slot 9 requires LUA_TBOOLEAN, so nil or a number there makes
                    // the whole branch fail instead of being read as false.
                    bool _canScan = LuaAPI.lua_toboolean(L, 9);
                    int _scanXonPercent = LuaAPI.xlua_tointeger(L, 10);
                    int _scanYonPercent = LuaAPI.xlua_tointeger(L, 11);
                    
                    // Returns 0 because StartCamera produces nothing for Lua.
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth, _viewHeight, _intervalFrameCB, _getCameraBuffer, _canScan, _scanXonPercent, _scanYonPercent );
                    
                    
                    
                    return 0;
                }
                // Nine arguments: like the full form without scanYonPercent. The call below omits
                // that parameter, so whatever the C# signature supplies for it applies.
                if(gen_param_count == 10&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 7) == LuaTypes.LUA_TNUMBER)&& translator.Assignable<System.Action<byte[]>>(L, 8)&& LuaAPI.lua_type(L, 9) == LuaTypes.LUA_TBOOLEAN&& (LuaAPI.lua_type(L, 10) == LuaTypes.LUA_TNUMBER)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    int _viewHeight = LuaAPI.xlua_tointeger(L, 6);
                    int _intervalFrameCB = LuaAPI.xlua_tointeger(L, 7);
                    System.Action<byte[]> _getCameraBuffer = translator.GetDelegate<System.Action<byte[]>>(L, 8);
                    bool _canScan = LuaAPI.lua_toboolean(L, 9);
                    int _scanXonPercent = LuaAPI.xlua_tointeger(L, 10);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth, _viewHeight, _intervalFrameCB, _getCameraBuffer, _canScan, _scanXonPercent );
                    
                    
                    
                    return 0;
                }
                // Eight arguments, ending at canScan. Both scan percentages are left to the C#
                // signature.
                if(gen_param_count == 9&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 7) == LuaTypes.LUA_TNUMBER)&& translator.Assignable<System.Action<byte[]>>(L, 8)&& LuaAPI.lua_type(L, 9) == LuaTypes.LUA_TBOOLEAN) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    int _viewHeight = LuaAPI.xlua_tointeger(L, 6);
                    int _intervalFrameCB = LuaAPI.xlua_tointeger(L, 7);
                    System.Action<byte[]> _getCameraBuffer = translator.GetDelegate<System.Action<byte[]>>(L, 8);
                    bool _canScan = LuaAPI.lua_toboolean(L, 9);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth, _viewHeight, _intervalFrameCB, _getCameraBuffer, _canScan );
                    
                    
                    
                    return 0;
                }
                // Seven arguments, ending at the byte-array callback that receives camera buffers.
                if(gen_param_count == 8&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 7) == LuaTypes.LUA_TNUMBER)&& translator.Assignable<System.Action<byte[]>>(L, 8)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    int _viewHeight = LuaAPI.xlua_tointeger(L, 6);
                    int _intervalFrameCB = LuaAPI.xlua_tointeger(L, 7);
                    System.Action<byte[]> _getCameraBuffer = translator.GetDelegate<System.Action<byte[]>>(L, 8);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth, _viewHeight, _intervalFrameCB, _getCameraBuffer );
                    
                    
                    
                    return 0;
                }
                // Six arguments. For example, obj:StartCamera(img, cb, "scan", 640, 480, 5) gives
                // top 7, matches here, and passes viewWidth 640, viewHeight 480 and
                // intervalFrameCB 5 without a buffer callback.
                if(gen_param_count == 7&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 7) == LuaTypes.LUA_TNUMBER)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    int _viewHeight = LuaAPI.xlua_tointeger(L, 6);
                    int _intervalFrameCB = LuaAPI.xlua_tointeger(L, 7);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth, _viewHeight, _intervalFrameCB );
                    
                    
                    
                    return 0;
                }
                // Five arguments: view width and height but no frame interval.
                // obj:StartCamera(img, cb, nil, 640, 480) gives top 6 and lands here with a null
                // showText.
                if(gen_param_count == 6&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)&& (LuaAPI.lua_type(L, 6) == LuaTypes.LUA_TNUMBER)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    int _viewHeight = LuaAPI.xlua_tointeger(L, 6);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth, _viewHeight );
                    
                    
                    
                    return 0;
                }
                // Four arguments: only the view width among the numbers.
                if(gen_param_count == 5&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_type(L, 5) == LuaTypes.LUA_TNUMBER)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    int _viewWidth = LuaAPI.xlua_tointeger(L, 5);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText, _viewWidth );
                    
                    
                    
                    return 0;
                }
                // Minimal form of background image, string callback and text. Fewer than three
                // arguments, or any failed type check in every branch, falls through to the error
                // after the try block.
                if(gen_param_count == 4&& translator.Assignable<UnityEngine.UI.RawImage>(L, 2)&& translator.Assignable<System.Action<string>>(L, 3) && (LuaAPI.lua_isnil(L, 4) || LuaAPI.lua_type(L, 4) == LuaTypes.LUA_TSTRING)) 
                {
                    UnityEngine.UI.RawImage _backGround = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 3);
                    string _showText = LuaAPI.lua_tostring(L, 4);
                    
                    gen_to_be_invoked.StartCamera( _backGround, _cb, _showText );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached when no branch matched the argument count and types, for example
            // obj:StartCamera(img) with top 2, or a non-boolean in slot 9 with top 9.
            return LuaAPI.luaL_error(L, "invalid arguments to PhoneCameraManager.StartCamera!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_StopCamera(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    gen_to_be_invoked.StopCamera(  );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_ZipCameraTemp(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.ZipCameraTemp( path );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateCameraBuffer(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                        byte[] gen_ret = gen_to_be_invoked.CreateCameraBuffer(  );
                        // The byte[] overload of lua_pushstring hands the bytes to Lua as a binary
                        // string, not as a table, so Lua code should use string functions on the
                        // result.
                        LuaAPI.lua_pushstring(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateWebCameraToPic(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
            	int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Slot 3 is checked as a Lua string because byte data travels from Lua as a
                // string, and lua_tobytes below converts it to byte[]. Slots 2 and 3 may also be
                // nil.
                if(gen_param_count == 4&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& translator.Assignable<System.Action<string>>(L, 4)) 
                {
                    string _filePath = LuaAPI.lua_tostring(L, 2);
                    byte[] _bytes = LuaAPI.lua_tobytes(L, 3);
                    // With four slots, a callback must be convertible to Action<string>. For
                    // example, obj:CreateWebCameraToPic("a.png", data, function(s) end) gives top
                    // 4 and takes this branch.
                    System.Action<string> _cb = translator.GetDelegate<System.Action<string>>(L, 4);
                    
                    gen_to_be_invoked.CreateWebCameraToPic( _filePath, _bytes, _cb );
                    
                    
                    
                    return 0;
                }
                // Three slots call the overload without a callback.
                // obj:CreateWebCameraToPic("a.png", data) gives top 3 and lands here.
                if(gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)) 
                {
                    string _filePath = LuaAPI.lua_tostring(L, 2);
                    byte[] _bytes = LuaAPI.lua_tobytes(L, 3);
                    
                    gen_to_be_invoked.CreateWebCameraToPic( _filePath, _bytes );
                    
                    
                    
                    return 0;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for any other count, or when slot 2 or 3 is neither nil nor a string.
            return LuaAPI.luaL_error(L, "invalid arguments to PhoneCameraManager.CreateWebCameraToPic!");
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_CreateWebCameraToTexture2D(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                        UnityEngine.Texture2D gen_ret = gen_to_be_invoked.CreateWebCameraToTexture2D(  );
                        // The texture is pushed through the translator, so Lua gets a userdata
                        // reference to the C# object instead of a copy of its pixels.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_IsHaveWebCam(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                        bool gen_ret = gen_to_be_invoked.IsHaveWebCam(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_GetAllDevices(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                        string[] gen_ret = gen_to_be_invoked.GetAllDevices(  );
                        // The string array is pushed through the translator as one C# object and
                        // not unpacked into a Lua table here.
                        translator.Push(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _m_isWebCamPlaying(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                        bool gen_ret = gen_to_be_invoked.isWebCamPlaying(  );
                        LuaAPI.lua_pushboolean(L, gen_ret);
                    
                    
                    
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ShowRawImage(RealStatePtr L)
        {
		    try {
            
			    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
            
			
                translator.Push(L, gen_to_be_invoked.ShowRawImage);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // The push happens inside the try, and the count is returned after it. An exception
            // returns through luaL_error instead and never reaches this line.
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_ShowRawImage(RealStatePtr L)
        {
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
				PhoneCameraManager gen_to_be_invoked = (PhoneCameraManager)translator.FastGetCSObj(L, 1);
			
                // GetObject converts slot 2 to a RawImage, and the cast throws if the result has
                // another type. That exception becomes a Lua error through the catch below.
                gen_to_be_invoked.ShowRawImage = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Setters push nothing, so zero values are returned to Lua.
            return 0;
        }
        
        
    }
}
