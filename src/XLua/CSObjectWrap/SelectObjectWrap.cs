/*
 * Exposes SelectObject to Lua through xLua with a no-argument constructor and two instance
 * methods, Init and ResetPos. Each callback takes the SelectObject from stack slot 1, converts any
 * further arguments, calls the C# method and returns 0 because neither method pushes a result.
 * Exceptions are turned into Lua errors carrying the exception text.
 */
using LuaAPI = XLua.LuaDLL.Lua;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;

namespace XLua.CSObjectWrap
{
    public class SelectObjectWrap
    {
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            System.Type type = typeof(SelectObject);
            // The method table is sized for exactly the two registrations below; with no getters
            // or setters, Lua sees no fields of SelectObject.
            Utils.BeginObjectRegister(type, L, translator, 0, 2, 0, 0, -1);

            Utils.RegisterFunc(L, -3, "Init", _m_Init);
            Utils.RegisterFunc(L, -3, "ResetPos", _m_ResetPos);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Exactly one stack value is the class table passed by the call itself, so any
                // constructor argument leads to the error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    SelectObject instance = new SelectObject();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (System.Exception ex)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + ex);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to SelectObject constructor!");
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_Init(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SelectObject self = (SelectObject)translator.FastGetCSObj(L, 1);
                // The type argument tells the translator to read slot 2 as a Camera.
                UnityEngine.Camera cam = (UnityEngine.Camera)translator.GetObject(L, 2, typeof(UnityEngine.Camera));
                // A nil layer arrives as null.
                string layer = LuaAPI.lua_tostring(L, 3);
                // The Lua function in slot 4 is wrapped as an Action<GameObject>, giving Init a C#
                // delegate that calls into Lua with a GameObject.
                System.Action<UnityEngine.GameObject> cb = translator.GetDelegate<System.Action<UnityEngine.GameObject>>(L, 4);
                self.Init(cam, layer, cb);
                return 0;
            }
            catch (System.Exception ex)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + ex);
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_ResetPos(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                SelectObject self = (SelectObject)translator.FastGetCSObj(L, 1);
                self.ResetPos();
                return 0;
            }
            catch (System.Exception ex)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + ex);
            }
        }
    }
}
