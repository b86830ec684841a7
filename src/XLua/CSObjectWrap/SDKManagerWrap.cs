/*
 * Exposes an SDKManager object to Lua scripts through xLua. __Register fills the type's method,
 * getter and setter tables with static callbacks; each callback takes the SDKManager from Lua
 * stack slot 1, reads any arguments from slot 2 onward, calls the matching C# method and pushes
 * its result. Every callback does its work inside try and passes a thrown exception to Error, so
 * the script gets a Lua error carrying the exception text. The returned integer is the number of
 * values left on the Lua stack: 0 for void methods and setters, 1 for getters and value-returning
 * methods.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class SDKManagerWrap
    {
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(SDKManager);
            // The counts 0, 25, 2 and 2 size the metamethod, method, getter and setter tables and
            // match the registrations below: 25 methods, with XFResultCallBack and
            // BDResultCallBack each registered once as a getter and once as a setter. After this
            // call the method, getter and setter tables sit at -3, -2 and -1 from the stack top,
            // so every RegisterFunc must run before EndObjectRegister pops them.
            Utils.BeginObjectRegister(type, L, translator, 0, 25, 2, 2, -1);

            // Each name is the key Lua uses with method syntax, so obj:XFStartSpeech("x") reaches
            // _m_XFStartSpeech with obj in slot 1 and "x" in slot 2. GetPlatformType,
            // PlatformType, Instance, PlayBG and StopBG are not registered here, so Lua cannot
            // reach them through this wrapper.
            Utils.RegisterFunc(L, -3, "Init", _m_Init);
            Utils.RegisterFunc(L, -3, "XFSDKInit", _m_XFSDKInit);
            Utils.RegisterFunc(L, -3, "XFSDKInitCB", _m_XFSDKInitCB);
            Utils.RegisterFunc(L, -3, "XFStartSpeech", _m_XFStartSpeech);
            Utils.RegisterFunc(L, -3, "XFResultCB", _m_XFResultCB);
            Utils.RegisterFunc(L, -3, "XFEndSpeech", _m_XFEndSpeech);
            Utils.RegisterFunc(L, -3, "BDSDKInit", _m_BDSDKInit);
            Utils.RegisterFunc(L, -3, "BDSDKInitCB", _m_BDSDKInitCB);
            Utils.RegisterFunc(L, -3, "BDStartSpeech", _m_BDStartSpeech);
            Utils.RegisterFunc(L, -3, "BDResultCB", _m_BDResultCB);
            Utils.RegisterFunc(L, -3, "BDEndSpeech", _m_BDEndSpeech);
            Utils.RegisterFunc(L, -3, "GetLanguage", _m_GetLanguage);
            Utils.RegisterFunc(L, -3, "SetGPS", _m_SetGPS);
            Utils.RegisterFunc(L, -3, "GPSEnable", _m_GPSEnable);
            Utils.RegisterFunc(L, -3, "GetVoice", _m_GetVoice);
            Utils.RegisterFunc(L, -3, "PlayMidi", _m_PlayMidi);
            Utils.RegisterFunc(L, -3, "StopMidi", _m_StopMidi);
            Utils.RegisterFunc(L, -3, "ExitApp", _m_ExitApp);
            Utils.RegisterFunc(L, -3, "KeyboardHeight", _m_KeyboardHeight);
            Utils.RegisterFunc(L, -3, "WifiName", _m_WifiName);
            Utils.RegisterFunc(L, -3, "GoWifi", _m_GoWifi);
            Utils.RegisterFunc(L, -3, "OpenCamera", _m_OpenCamera);
            Utils.RegisterFunc(L, -3, "CloseCamera", _m_CloseCamera);
            Utils.RegisterFunc(L, -3, "GetImageBuffer", _m_GetImageBuffer);
            Utils.RegisterFunc(L, -3, "SetWinPos", _m_SetWinPos);

            // Getters under -2 answer reads such as obj.XFResultCallBack with whatever delegate
            // the object currently holds.
            Utils.RegisterFunc(L, -2, "XFResultCallBack", _g_get_XFResultCallBack);
            Utils.RegisterFunc(L, -2, "BDResultCallBack", _g_get_BDResultCallBack);

            // Setters under -1 answer assignments such as obj.BDResultCallBack = fn, with slot 1
            // holding obj and slot 2 holding fn.
            Utils.RegisterFunc(L, -1, "XFResultCallBack", _s_set_XFResultCallBack);
            Utils.RegisterFunc(L, -1, "BDResultCallBack", _s_set_BDResultCallBack);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The class table gets __CreateInstance as its constructor and has no static getters
            // or setters.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        static int Error(System.IntPtr L, System.Exception ex)
        {
            // The message is "c# exception:" followed by the exception's ToString text, so the
            // script sees the C# exception type, message and stack trace instead of the exception
            // crossing into native Lua code.
            return LuaAPI.luaL_error(L, "c# exception:" + ex);
        }

        static SDKManager Self(ObjectTranslator translator, System.IntPtr L)
        {
            // FastGetCSObj reads slot 1 without a type check. A receiver that is not an SDKManager
            // fails in the cast instead, and that happens inside each caller's try block, so the
            // failure becomes a Lua error.
            return (SDKManager)translator.FastGetCSObj(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // When a class table is called, Lua passes the table itself as the first argument,
                // so a stack of exactly one value means the script gave no constructor arguments.
                // Any other count skips this branch.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // The new SDKManager is pushed onto the stack as the single result.
                    SDKManager instance = new SDKManager();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
            // Reached only when the argument count is wrong: success returns inside the try, and
            // an exception returns through Error.
            return LuaAPI.luaL_error(L, "invalid arguments to SDKManager constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Init(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // On device builds Init calls the native SDKInit. In the editor build it does
                // nothing, and Lua still receives zero results.
                Self(translator, L).Init();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_XFSDKInit(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // lua_tostring turns a number argument into its text and yields null for a nil or
                // missing argument. That null is passed on to XFSDKInit unchanged.
                string str = LuaAPI.lua_tostring(L, 2);
                self.XFSDKInit(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_XFSDKInitCB(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // Same conversion as in _m_XFSDKInit: a nil or absent slot 2 reaches XFSDKInitCB
                // as null.
                string str = LuaAPI.lua_tostring(L, 2);
                self.XFSDKInitCB(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_XFStartSpeech(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // The string in slot 2 is forwarded to the native speech start on devices; in the
                // editor the call has no effect.
                string str = LuaAPI.lua_tostring(L, 2);
                self.XFStartSpeech(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_XFResultCB(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // On devices the string in slot 2 is handed to the native XFResultCB entry point.
                string str = LuaAPI.lua_tostring(L, 2);
                self.XFResultCB(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_XFEndSpeech(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The method takes no arguments, so only slot 1 is read and any extra Lua
                // arguments are ignored.
                Self(translator, L).XFEndSpeech();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BDSDKInit(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Same pattern as _m_Init: no arguments and zero results, with a no-op body in the
                // editor build.
                Self(translator, L).BDSDKInit();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BDSDKInitCB(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // A nil slot 2 arrives as null, the same as in the XF callbacks.
                string str = LuaAPI.lua_tostring(L, 2);
                self.BDSDKInitCB(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BDStartSpeech(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // The string in slot 2 is passed to the native speech start on devices.
                string str = LuaAPI.lua_tostring(L, 2);
                self.BDStartSpeech(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BDResultCB(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                string str = LuaAPI.lua_tostring(L, 2);
                self.BDResultCB(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_BDEndSpeech(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Self(translator, L).BDEndSpeech();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetLanguage(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The editor build answers the fixed string "Unity"; device builds return the
                // native GetLanguage string. Either way it is pushed as one Lua string.
                string language = Self(translator, L).GetLanguage();
                LuaAPI.lua_pushstring(L, language);
                return 1;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetGPS(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // GetDelegate wraps the Lua function in slot 2 as an Action<string> before SetGPS
                // is called with it.
                System.Action<string> cb = translator.GetDelegate<System.Action<string>>(L, 2);
                self.SetGPS(cb);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GPSEnable(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int enabled = Self(translator, L).GPSEnable();
                // The int is pushed as a Lua integer. The editor build always yields 0 here, as
                // does _m_GetVoice.
                LuaAPI.xlua_pushinteger(L, enabled);
                return 1;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetVoice(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                int voice = Self(translator, L).GetVoice();
                LuaAPI.xlua_pushinteger(L, voice);
                return 1;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_PlayMidi(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                string str = LuaAPI.lua_tostring(L, 2);
                // A nil slot 2 reaches PlayMidi as null, which on devices goes straight to the
                // native _PlayMidi.
                self.PlayMidi(str);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_StopMidi(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Self(translator, L).StopMidi();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ExitApp(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // On devices this forwards to the native ExitApp; in the editor it returns with no
                // effect, and Lua gets no result in either case.
                Self(translator, L).ExitApp();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_KeyboardHeight(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                float height = Self(translator, L).KeyboardHeight();
                // The float is widened to a Lua number, so a height of 0.5f reads as 0.5 in Lua.
                // The editor build always returns 0.
                LuaAPI.lua_pushnumber(L, height);
                return 1;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_WifiName(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The editor build returns the fixed string "aaa", so scripts under the editor
                // never see a real network name.
                string name = Self(translator, L).WifiName();
                LuaAPI.lua_pushstring(L, name);
                return 1;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GoWifi(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Self(translator, L).GoWifi();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_OpenCamera(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // On devices this starts the native camera that GetImageBuffer later reads; in the
                // editor it does nothing.
                Self(translator, L).OpenCamera();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_CloseCamera(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                Self(translator, L).CloseCamera();
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_GetImageBuffer(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // On devices the texture wraps the native image pointer at the size reported by
                // GetImageW and GetImageH. The editor build returns null, which is what gets
                // pushed then.
                UnityEngine.Texture2D image = Self(translator, L).GetImageBuffer();
                translator.Push(L, image);
                return 1;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_SetWinPos(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // Slots 2 to 5 map in order to x, y, w and h, so obj:SetWinPos(10, 20, 300, 200)
                // gives x=10, y=20, w=300, h=200. Per standard Lua conversion, a value that is not
                // a number reads as 0.
                int x = LuaAPI.xlua_tointeger(L, 2);
                int y = LuaAPI.xlua_tointeger(L, 3);
                int w = LuaAPI.xlua_tointeger(L, 4);
                int h = LuaAPI.xlua_tointeger(L, 5);
                self.SetWinPos(x, y, w, h);
                return 0;
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_XFResultCallBack(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Pushes the delegate stored on the object; the count of 1 is returned after the
                // try.
                translator.Push(L, Self(translator, L).XFResultCallBack);
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_BDResultCallBack(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                translator.Push(L, Self(translator, L).BDResultCallBack);
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_XFResultCallBack(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // The converted slot-2 value replaces whatever delegate the field held before, so
                // only the latest assignment is kept.
                self.XFResultCallBack = translator.GetDelegate<System.Action<string>>(L, 2);
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_BDResultCallBack(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SDKManager self = Self(translator, L);
                // Same as the XF setter, but for BDResultCallBack.
                self.BDResultCallBack = translator.GetDelegate<System.Action<string>>(L, 2);
            }
            catch (System.Exception ex)
            {
                return Error(L, ex);
            }
            return 0;
        }
    }
}
