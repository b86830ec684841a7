/*
 * Exposes a ResourcesManager instance to Lua through xLua: __Register puts twelve callable methods
 * on the instance metatable and a constructor on the class table. Each wrapper finds the
 * ObjectTranslator for the Lua state, takes the C# instance from stack slot 1 (the Lua receiver of
 * a colon call), converts the remaining slots by position and calls the matching C# method.
 * Wrappers with several call shapes compare the stack size and the Lua types of the arguments,
 * trying the longest form first. Every wrapper turns a thrown C# exception into a Lua error, and
 * returns how many values it pushed for Lua to receive.
 */
using System;
using XLua;
using RealStatePtr = System.IntPtr;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds no state of its own; all work happens in the static callbacks, which are bound to Lua
    /// once __Register has run for a given Lua state.
    /// </summary>
    public class ResourcesManagerWrap
    {
        public ResourcesManagerWrap()
		{
		}
		
		
        /// <summary>
        /// Must run against a Lua state before Lua code can construct or call ResourcesManager,
        /// because it builds both the per-instance method table and the class table that Lua
        /// reaches by type.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
			// Translators are kept per Lua state, so the one found here is the one that will later
			// map Lua userdata back to ResourcesManager objects.
			XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(ResourcesManager);
			// The counts describe the registrations that follow: no metamethods, twelve methods,
			// no property getters or setters. The -1 is passed as the type id.
			XLua.Utils.BeginObjectRegister(type, L, translator, 0, 12, 0, 0, -1);
			// Methods registered under OBJ_META_IDX are found through an instance's metatable, so
			// Lua calls them with colon syntax such as res:Init(), which places the instance
			// itself in slot 1.
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "Init", _m_Init);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "PreLoad", _m_PreLoad);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "WWWLoadStremFilebytes", _m_WWWLoadStremFilebytes);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "Load", _m_Load);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "UnLoadAssetBundleAsset", _m_UnLoadAssetBundleAsset);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "UnloadResourcesAsset", _m_UnloadResourcesAsset);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "UnLoadForEveryObjct", _m_UnLoadForEveryObjct);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "CreateTexture", _m_CreateTexture);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "LoadNetTextureFile", _m_LoadNetTextureFile);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "ReleaseNetTexture", _m_ReleaseNetTexture);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "DeleteNetCacheTexture", _m_DeleteNetCacheTexture);
			XLua.Utils.RegisterFunc(L, Utils.OBJ_META_IDX, "DeleteAllNetCacheTexture", _m_DeleteAllNetCacheTexture);
			// Closes the instance registration, passing null for each of the optional hook
			// arguments.
			XLua.Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

			// Binds __CreateInstance as the creator, so calling the class table from Lua builds a
			// new instance; no static getters or setters are declared.
			XLua.Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			XLua.Utils.EndClassRegister(type, L, translator);
        }

		/// <summary>
		/// Builds a ResourcesManager when Lua calls the class table. Only the class table itself
		/// occupies the stack in that call, so a stack size of 1 means no constructor arguments
		/// were given.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
			
			try {
				XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					// The parameterless constructor is the only one reachable from Lua;
					// ResourcesManager(x) leaves two values on the stack and ends in the
					// invalid-arguments error below.
					ResourcesManager gen_ret = new ResourcesManager();
					translator.Push(L, gen_ret);
                    
					// One value, the new instance, was pushed and becomes the Lua return value.
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// The full exception text, including its stack trace, goes into the Lua error
				// message; luaL_error raises the error and does not come back, the return only
				// satisfies the C# signature.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
			// Reached for any stack size other than 1.
			return LuaAPI.luaL_error(L, "invalid arguments to ResourcesManager constructor!");
            
        }
		
		
		
		/// <summary>
		/// Calls Init on the receiver. The stack size is not checked, so extra Lua arguments are
		/// ignored.
		/// </summary>
		[MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Init(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    // If slot 1 does not hold a ResourcesManager (for example res.Init() with a dot
			    // instead of a colon), the cast or the call below throws, and the catch turns that
			    // into a Lua error.
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
                
                {
                    
                    gen_to_be_invoked.Init(  );
                    
                    
                    
                    // Zero results pushed, so the Lua call returns nothing.
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Chooses among three PreLoad forms: progress and load callbacks, progress callback only,
        /// or none.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_PreLoad(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
                // The count includes the receiver, so res:PreLoad(onProgress, onLoad) gives 3 and
                // res:PreLoad() gives 1.
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Both slots must be convertible to the named delegate types before anything is
                // read; if only slot 3 fails, the count of 3 matches no later test and the call
                // ends in the invalid-arguments error.
                if(gen_param_count == 3&& (translator.Assignable<System.Action<float>>(L, 2)) && (translator.Assignable<System.Action>(L, 3)))
                {
                    // The Lua functions are wrapped as C# delegates, so PreLoad can invoke them
                    // later and control returns into Lua at that point.
                    System.Action<float> _onProgress = translator.GetDelegate<System.Action<float>>(L, 2);
                    System.Action _onLoad = translator.GetDelegate<System.Action>(L, 3);
                    
                    gen_to_be_invoked.PreLoad( _onProgress, _onLoad );
                    
                    
                    
                    return 0;
                }
                // Only reached when the three-argument form did not match; a count of 2 with a
                // convertible slot 2 calls the progress-only form.
                if(gen_param_count == 2&& (translator.Assignable<System.Action<float>>(L, 2)))
                {
                    System.Action<float> _onProgress = translator.GetDelegate<System.Action<float>>(L, 2);
                    
                    gen_to_be_invoked.PreLoad( _onProgress );
                    
                    
                    
                    return 0;
                }
                // No Lua arguments beyond the receiver.
                if(gen_param_count == 1)
                {
                    
                    gen_to_be_invoked.PreLoad(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached when no shape matched, for example a count of 4, or a count of 2 whose slot
            // 2 is not convertible to Action<float>.
            return LuaAPI.luaL_error(L, "invalid arguments to ResourcesManager.PreLoad!");
        }
        
        /// <summary>
        /// Unlike the multi-form wrappers, this one checks neither the argument count nor the
        /// types; whatever slot 2 and slot 3 convert to is passed straight to
        /// WWWLoadStremFilebytes.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_WWWLoadStremFilebytes(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    string path = LuaAPI.lua_tostring(L, 2);
                    // The callback receives byte[]; xLua hands a byte array to Lua as a Lua
                    // string.
                    System.Action<byte[]> callBack = translator.GetDelegate<System.Action<byte[]>>(L, 3);
                    
                    gen_to_be_invoked.WWWLoadStremFilebytes( path, callBack );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Dispatches Load by argument count from 8 down to 5 (receiver included), so the trailing
        /// boolean flags may be left off from the right; a count below 5 or above 8 matches
        /// nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Load(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Slots 2 and 3 accept nil as well as a string, so a name may be passed as nil.
                // Slots 6 to 8 must be genuine Lua booleans: res:Load("b", "a", cb, t, true,
                // false, 1) has a number in slot 8, fails this test, and with no other 8-argument
                // form ends in the invalid-arguments error.
                if(gen_param_count == 8&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (translator.Assignable<System.Action<object>>(L, 4)) && (translator.Assignable<AssetType>(L, 5)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 6))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8)))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _assetName = LuaAPI.lua_tostring(L, 3);
                    System.Action<object> _callback = translator.GetDelegate<System.Action<object>>(L, 4);
                    // AssetType is read through the translator's typed Get with an out parameter;
                    // the Assignable test above has already checked slot 5.
                    AssetType _assetType;translator.Get(L, 5, out _assetType);
                    bool _isNet = LuaAPI.lua_toboolean(L, 6);
                    bool _isRemoveCahce = LuaAPI.lua_toboolean(L, 7);
                    bool _isGlobalRemove = LuaAPI.lua_toboolean(L, 8);
                    
                    // Seven values are forwarded, one for each slot from 2 to 8.
                    gen_to_be_invoked.Load( _bundleName, _assetName, _callback, _assetType, _isNet, _isRemoveCahce, _isGlobalRemove );
                    
                    
                    
                    return 0;
                }
                // Seven stack slots: _isGlobalRemove is left off, so Load is called with six
                // arguments.
                if(gen_param_count == 7&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (translator.Assignable<System.Action<object>>(L, 4)) && (translator.Assignable<AssetType>(L, 5)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 6))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7)))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _assetName = LuaAPI.lua_tostring(L, 3);
                    System.Action<object> _callback = translator.GetDelegate<System.Action<object>>(L, 4);
                    AssetType _assetType;translator.Get(L, 5, out _assetType);
                    bool _isNet = LuaAPI.lua_toboolean(L, 6);
                    bool _isRemoveCahce = LuaAPI.lua_toboolean(L, 7);
                    
                    gen_to_be_invoked.Load( _bundleName, _assetName, _callback, _assetType, _isNet, _isRemoveCahce );
                    
                    
                    
                    return 0;
                }
                // Six stack slots: only _isNet is given among the flags.
                if(gen_param_count == 6&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (translator.Assignable<System.Action<object>>(L, 4)) && (translator.Assignable<AssetType>(L, 5)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 6)))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _assetName = LuaAPI.lua_tostring(L, 3);
                    System.Action<object> _callback = translator.GetDelegate<System.Action<object>>(L, 4);
                    AssetType _assetType;translator.Get(L, 5, out _assetType);
                    bool _isNet = LuaAPI.lua_toboolean(L, 6);
                    
                    gen_to_be_invoked.Load( _bundleName, _assetName, _callback, _assetType, _isNet );
                    
                    
                    
                    return 0;
                }
                // The shortest accepted form: names, callback and asset type, with every flag left
                // to Load's own shorter form.
                if(gen_param_count == 5&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (translator.Assignable<System.Action<object>>(L, 4)) && (translator.Assignable<AssetType>(L, 5)))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _assetName = LuaAPI.lua_tostring(L, 3);
                    System.Action<object> _callback = translator.GetDelegate<System.Action<object>>(L, 4);
                    AssetType _assetType;translator.Get(L, 5, out _assetType);
                    
                    gen_to_be_invoked.Load( _bundleName, _assetName, _callback, _assetType );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Raised when the count is outside 5 to 8 or a slot's Lua type fails its test.
            return LuaAPI.luaL_error(L, "invalid arguments to ResourcesManager.Load!");
        }
        
        /// <summary>
        /// Dispatches UnLoadAssetBundleAsset by count from 5 down to 3, letting the two trailing
        /// boolean flags be omitted from the right.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnLoadAssetBundleAsset(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Both names may be nil or a string; the flags must be Lua booleans, so
                // res:UnLoadAssetBundleAsset("b", "r", 1, true) matches neither this test nor any
                // other and ends in the invalid-arguments error.
                if(gen_param_count == 5&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 5)))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _resName = LuaAPI.lua_tostring(L, 3);
                    bool _isDelNet = LuaAPI.lua_toboolean(L, 4);
                    bool _isRemoveCache = LuaAPI.lua_toboolean(L, 5);
                    
                    gen_to_be_invoked.UnLoadAssetBundleAsset( _bundleName, _resName, _isDelNet, _isRemoveCache );
                    
                    
                    
                    return 0;
                }
                // Four stack slots: only _isDelNet is supplied.
                if(gen_param_count == 4&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 4)))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _resName = LuaAPI.lua_tostring(L, 3);
                    bool _isDelNet = LuaAPI.lua_toboolean(L, 4);
                    
                    gen_to_be_invoked.UnLoadAssetBundleAsset( _bundleName, _resName, _isDelNet );
                    
                    
                    
                    return 0;
                }
                // Three stack slots: just the two names. For example
                // res:UnLoadAssetBundleAsset("b", nil) lands here.
                if(gen_param_count == 3&& (LuaAPI.lua_isnil(L, 2) || LuaAPI.lua_type(L, 2) == LuaTypes.LUA_TSTRING)&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING))
                {
                    string _bundleName = LuaAPI.lua_tostring(L, 2);
                    string _resName = LuaAPI.lua_tostring(L, 3);
                    
                    gen_to_be_invoked.UnLoadAssetBundleAsset( _bundleName, _resName );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Raised for counts outside 3 to 5 or for mistyped slots.
            return LuaAPI.luaL_error(L, "invalid arguments to ResourcesManager.UnLoadAssetBundleAsset!");
        }
        
        /// <summary>
        /// Reads slot 2 as a string with no count or type check and passes it to
        /// UnloadResourcesAsset.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnloadResourcesAsset(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    string assetName = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.UnloadResourcesAsset( assetName );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Two forms: with one boolean flag, or with no arguments beyond the receiver.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnLoadForEveryObjct(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Slot 2 must be a real Lua boolean; res:UnLoadForEveryObjct(1) has count 2 but
                // fails this test, and then also fails the count-1 test, so it raises the
                // invalid-arguments error.
                if(gen_param_count == 2&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 2)))
                {
                    bool _AllUnLoad = LuaAPI.lua_toboolean(L, 2);
                    
                    gen_to_be_invoked.UnLoadForEveryObjct( _AllUnLoad );
                    
                    
                    
                    return 0;
                }
                // Receiver only.
                if(gen_param_count == 1)
                {
                    
                    gen_to_be_invoked.UnLoadForEveryObjct(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached for any other count or a non-boolean slot 2.
            return LuaAPI.luaL_error(L, "invalid arguments to ResourcesManager.UnLoadForEveryObjct!");
        }
        
        /// <summary>
        /// The only instance wrapper here that returns a value: it builds a texture and pushes the
        /// Texture2D back to Lua. Slots are read by position with no count or type checks.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_CreateTexture(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    // Slot 2 is converted to a RawImage through the translator with the target
                    // type given.
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    // The byte data comes from a Lua string in slot 3.
                    byte[] _bytes = LuaAPI.lua_tobytes(L, 3);
                    // Width and height come from slots 4 and 5 as integers.
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    string _savePath = LuaAPI.lua_tostring(L, 6);
                    
                    UnityEngine.Texture2D gen_ret = gen_to_be_invoked.CreateTexture( _raw, _bytes, _width, _height, _savePath );
                    translator.Push(L, gen_ret);
                    
                    
                    // One result, the Texture2D pushed above, is returned to Lua.
                    return 1;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Dispatches LoadNetTextureFile by count from 10 down to 5. Every form calls the same
        /// nine-parameter method, and arguments missing from the right are filled in here with
        /// explicit values: null for the three callbacks and true for both flags.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadNetTextureFile(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
                int gen_param_count = LuaAPI.lua_gettop(L);
            
                // Width and height must be Lua numbers: a numeric string such as "256" has type
                // string and fails this test. The url may be nil or a string.
                if(gen_param_count == 10&& (translator.Assignable<UnityEngine.UI.RawImage>(L, 2))&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))&& (translator.Assignable<System.Action<string>>(L, 6)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (translator.Assignable<System.Action<int>>(L, 9)) && (translator.Assignable<System.Action<int>>(L, 10)))
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    string _url = LuaAPI.lua_tostring(L, 3);
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    System.Action<string> _errorAction = translator.GetDelegate<System.Action<string>>(L, 6);
                    bool _isCache = LuaAPI.lua_toboolean(L, 7);
                    bool _isSave = LuaAPI.lua_toboolean(L, 8);
                    System.Action<int> _progressAction = translator.GetDelegate<System.Action<int>>(L, 9);
                    // The delegates in slots 6, 9 and 10 wrap Lua functions, so the texture load
                    // can call back into Lua for errors, progress and completion.
                    System.Action<int> _callbackAction = translator.GetDelegate<System.Action<int>>(L, 10);
                    
                    gen_to_be_invoked.LoadNetTextureFile( _raw, _url, _width, _height, _errorAction, _isCache, _isSave, _progressAction, _callbackAction );
                    
                    
                    
                    return 0;
                }
                // Nine stack slots: the completion callback is absent and is passed as null.
                if(gen_param_count == 9&& (translator.Assignable<UnityEngine.UI.RawImage>(L, 2))&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))&& (translator.Assignable<System.Action<string>>(L, 6)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8))&& (translator.Assignable<System.Action<int>>(L, 9)))
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    string _url = LuaAPI.lua_tostring(L, 3);
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    System.Action<string> _errorAction = translator.GetDelegate<System.Action<string>>(L, 6);
                    bool _isCache = LuaAPI.lua_toboolean(L, 7);
                    bool _isSave = LuaAPI.lua_toboolean(L, 8);
                    System.Action<int> _progressAction = translator.GetDelegate<System.Action<int>>(L, 9);
                    
                    gen_to_be_invoked.LoadNetTextureFile( _raw, _url, _width, _height, _errorAction, _isCache, _isSave, _progressAction, null );
                    
                    
                    
                    return 0;
                }
                // Eight stack slots: progress and completion callbacks are both null.
                if(gen_param_count == 8&& (translator.Assignable<UnityEngine.UI.RawImage>(L, 2))&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))&& (translator.Assignable<System.Action<string>>(L, 6)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7))&& (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 8)))
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    string _url = LuaAPI.lua_tostring(L, 3);
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    System.Action<string> _errorAction = translator.GetDelegate<System.Action<string>>(L, 6);
                    bool _isCache = LuaAPI.lua_toboolean(L, 7);
                    bool _isSave = LuaAPI.lua_toboolean(L, 8);
                    
                    gen_to_be_invoked.LoadNetTextureFile( _raw, _url, _width, _height, _errorAction, _isCache, _isSave, null, null );
                    
                    
                    
                    return 0;
                }
                // Seven stack slots: _isSave is absent and is passed as true.
                if(gen_param_count == 7&& (translator.Assignable<UnityEngine.UI.RawImage>(L, 2))&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))&& (translator.Assignable<System.Action<string>>(L, 6)) && (LuaTypes.LUA_TBOOLEAN == LuaAPI.lua_type(L, 7)))
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    string _url = LuaAPI.lua_tostring(L, 3);
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    System.Action<string> _errorAction = translator.GetDelegate<System.Action<string>>(L, 6);
                    bool _isCache = LuaAPI.lua_toboolean(L, 7);
                    
                    // True is filled in for _isSave.
                    gen_to_be_invoked.LoadNetTextureFile( _raw, _url, _width, _height, _errorAction, _isCache, true, null, null );
                    
                    
                    
                    return 0;
                }
                // Six stack slots: only the error callback follows the size, and both flags
                // default to true.
                if(gen_param_count == 6&& (translator.Assignable<UnityEngine.UI.RawImage>(L, 2))&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5))&& (translator.Assignable<System.Action<string>>(L, 6)))
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    string _url = LuaAPI.lua_tostring(L, 3);
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    System.Action<string> _errorAction = translator.GetDelegate<System.Action<string>>(L, 6);
                    
                    gen_to_be_invoked.LoadNetTextureFile( _raw, _url, _width, _height, _errorAction, true, true, null, null );
                    
                    
                    
                    return 0;
                }
                // Five stack slots: res:LoadNetTextureFile(raw, url, 256, 256) lands here and
                // calls the method with no error callback, _isCache and _isSave true, and no
                // progress or completion callback.
                if(gen_param_count == 5&& (translator.Assignable<UnityEngine.UI.RawImage>(L, 2))&& (LuaAPI.lua_isnil(L, 3) || LuaAPI.lua_type(L, 3) == LuaTypes.LUA_TSTRING)&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 4))&& (LuaTypes.LUA_TNUMBER == LuaAPI.lua_type(L, 5)))
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    string _url = LuaAPI.lua_tostring(L, 3);
                    int _width = LuaAPI.xlua_tointeger(L, 4);
                    int _height = LuaAPI.xlua_tointeger(L, 5);
                    
                    gen_to_be_invoked.LoadNetTextureFile( _raw, _url, _width, _height, null, true, true, null, null );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Raised for counts outside 5 to 10, or when any checked slot has the wrong Lua type.
            return LuaAPI.luaL_error(L, "invalid arguments to ResourcesManager.LoadNetTextureFile!");
        }
        
        /// <summary>
        /// Reads a RawImage from slot 2 with no count check and passes it to ReleaseNetTexture.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReleaseNetTexture(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    UnityEngine.UI.RawImage _raw = (UnityEngine.UI.RawImage)translator.GetObject(L, 2, typeof(UnityEngine.UI.RawImage));
                    
                    gen_to_be_invoked.ReleaseNetTexture( _raw );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Reads slot 2 as a string and forwards it to DeleteNetCacheTexture; no count or type
        /// check is made.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_DeleteNetCacheTexture(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
            
                {
                    string _url = LuaAPI.lua_tostring(L, 2);
                    
                    gen_to_be_invoked.DeleteNetCacheTexture( _url );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        /// <summary>
        /// Calls DeleteAllNetCacheTexture on the receiver; any extra Lua arguments are ignored.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_DeleteAllNetCacheTexture(RealStatePtr L)
        {
            try {
            
			    XLua.ObjectTranslator translator = XLua.ObjectTranslatorPool.Instance.Find(L);
			    ResourcesManager gen_to_be_invoked = (ResourcesManager)translator.FastGetCSObj(L, 1);
            
            
                
                {
                    
                    gen_to_be_invoked.DeleteAllNetCacheTexture(  );
                    
                    
                    
                    return 0;
                }
                
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        
    }
}
