/*
 * Exposes several C# types to Lua scripts through xLua: the DragRouteAround fields, three
 * DrawLineLR methods, and the members of the UIID, UIAnimationState and AssetType enums. Each
 * wrapper's __Register runs once per Lua state and fills the tables that xLua left on the Lua
 * stack. It registers getter and setter callbacks for fields, method callbacks for instance
 * methods, or constant fields plus a __CastFrom converter for enums. Every callback looks up the
 * ObjectTranslator for the calling state, reads its arguments from fixed Lua stack slots, and
 * pushes its results back. Any C# exception is turned into a Lua error instead of crossing into
 * native code.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;
    using LuaAPI = XLua.LuaDLL.Lua;
    using Utils = XLua.Utils;
    /// <summary>
    /// Binds DragRouteAround to Lua as plain fields: Lua reads and writes the nine members through
    /// the getter and setter callbacks below, and can construct an instance with no arguments.
    /// </summary>
    public class DragRouteAroundWrap
    {
        public DragRouteAroundWrap()
        {
        }
        
        /// <summary>
        /// Must run while the object-register and class-register stack layout from xLua is in
        /// place, because every RegisterFunc call below addresses tables by negative stack index
        /// relative to that layout.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator;
            System.Type type;
            // The translator is tied to this Lua state, so it is looked up from L here and again
            // inside every callback rather than cached in a static field.
            translator = ObjectTranslatorPool.Instance.Find(L);
            type = typeof(DragRouteAround);
            // The trailing counts size the tables for this type: no metamethods, no methods, nine
            // getters and nine setters, which matches the eighteen RegisterFunc calls that follow.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 9, 9, -1);
            // Index -2 is the getter table, so Lua code reading obj.RouteSpeed runs
            // _g_get_RouteSpeed; the name string must match the Lua-side field name exactly,
            // including StopAroud as spelled.
            Utils.RegisterFunc(L, -2, "RouteSpeed", _g_get_RouteSpeed);
            Utils.RegisterFunc(L, -2, "ScaleSpeed", _g_get_ScaleSpeed);
            Utils.RegisterFunc(L, -2, "MoveSpeed", _g_get_MoveSpeed);
            Utils.RegisterFunc(L, -2, "RightCursorTex", _g_get_RightCursorTex);
            Utils.RegisterFunc(L, -2, "MoveCursorTex", _g_get_MoveCursorTex);
            Utils.RegisterFunc(L, -2, "Camera", _g_get_Camera);
            Utils.RegisterFunc(L, -2, "RouteTr", _g_get_RouteTr);
            Utils.RegisterFunc(L, -2, "TargetTr", _g_get_TargetTr);
            Utils.RegisterFunc(L, -2, "StopAroud", _g_get_StopAroud);
            // Index -1 is the setter table, so an assignment such as obj.RouteSpeed = 3 in Lua
            // runs _s_set_RouteSpeed.
            Utils.RegisterFunc(L, -1, "RouteSpeed", _s_set_RouteSpeed);
            Utils.RegisterFunc(L, -1, "ScaleSpeed", _s_set_ScaleSpeed);
            Utils.RegisterFunc(L, -1, "MoveSpeed", _s_set_MoveSpeed);
            Utils.RegisterFunc(L, -1, "RightCursorTex", _s_set_RightCursorTex);
            Utils.RegisterFunc(L, -1, "MoveCursorTex", _s_set_MoveCursorTex);
            Utils.RegisterFunc(L, -1, "Camera", _s_set_Camera);
            Utils.RegisterFunc(L, -1, "RouteTr", _s_set_RouteTr);
            Utils.RegisterFunc(L, -1, "TargetTr", _s_set_TargetTr);
            Utils.RegisterFunc(L, -1, "StopAroud", _s_set_StopAroud);
            // No extra metamethods or fallback indexers are supplied, so field names not
            // registered above are not found through these tables.
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // Registers __CreateInstance as the constructor, so calling the class table from Lua
            // creates a new DragRouteAround.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// The MonoPInvokeCallback attribute lets this static method be handed to the native Lua
        /// library as a C function pointer under ahead-of-time compilation; every callback in this
        /// file carries it for the same reason.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                // When the class table is called as a constructor, the class table itself is
                // argument 1, so a stack of exactly one value means a call with no user arguments;
                // any other count skips this block.
                if ((LuaAPI.lua_gettop(L) == 1))
                {
                    DragRouteAround gen_ret;
                    gen_ret = new DragRouteAround();
                    // The new object is pushed as the single return value, which is why the branch
                    // returns 1.
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch (System.Exception gen_e)
            {
                // Converting the exception into a Lua error with its text keeps the managed
                // exception from unwinding through native Lua frames.
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            // Reached only when argument count did not match the parameterless constructor, for
            // example DragRouteAround(5) gives a stack top of 2.
            return LuaAPI.luaL_error(L, "invalid arguments to DragRouteAround constructor!");
        }
        
        /// <summary>
        /// Getter callbacks share one shape: slot 1 holds the Lua-side object, the field value is
        /// pushed, and 1 is returned to report one result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_RouteSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                // If slot 1 holds something that is not a DragRouteAround, the cast throws and the
                // catch below reports it as a Lua error.
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // The float field is widened to a Lua number, so a value of 0.1f reaches Lua as
                // its double equivalent rather than exactly 0.1.
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.RouteSpeed);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            // Returning 1 tells Lua that one value, the pushed field, is the result of the read.
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_ScaleSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.ScaleSpeed);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_MoveSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushnumber(L, gen_to_be_invoked.MoveSpeed);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_RightCursorTex(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // Reference-typed fields such as textures, the camera and transforms go through
                // translator.Push, which hands Lua a reference to the C# object.
                translator.Push(L, gen_to_be_invoked.RightCursorTex);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_MoveCursorTex(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.MoveCursorTex);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_Camera(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.Camera);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_RouteTr(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.RouteTr);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_TargetTr(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.TargetTr);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _g_get_StopAroud(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // The bool field becomes a Lua boolean, so Lua conditionals test it directly.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.StopAroud);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 1;
        }
        
        /// <summary>
        /// Setter callbacks share one shape: slot 1 is the target object and slot 2 is the value
        /// being assigned, and 0 is returned because an assignment yields nothing.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_RouteSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // Lua numbers are doubles, so the value is narrowed to float; for example
                // 1.23456789 from Lua is stored with float precision.
                gen_to_be_invoked.RouteSpeed = (float)LuaAPI.lua_tonumber(L, 2);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            // Returning 0 pushes no results back to Lua after the field has been written.
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_ScaleSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.ScaleSpeed = (float)LuaAPI.lua_tonumber(L, 2);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_MoveSpeed(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.MoveSpeed = (float)LuaAPI.lua_tonumber(L, 2);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_RightCursorTex(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // GetObject is given the expected type so the translator can convert slot 2 into a
                // Texture2D before the cast is applied.
                gen_to_be_invoked.RightCursorTex = (UnityEngine.Texture2D)translator.GetObject(L, 2, typeof(UnityEngine.Texture2D));
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_MoveCursorTex(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.MoveCursorTex = (UnityEngine.Texture2D)translator.GetObject(L, 2, typeof(UnityEngine.Texture2D));
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_Camera(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // Same conversion pattern as the texture setters, here targeting
                // UnityEngine.Camera.
                gen_to_be_invoked.Camera = (UnityEngine.Camera)translator.GetObject(L, 2, typeof(UnityEngine.Camera));
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_RouteTr(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // RouteTr and TargetTr both accept a UnityEngine.Transform converted from slot 2
                // in the same way.
                gen_to_be_invoked.RouteTr = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_TargetTr(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.TargetTr = (UnityEngine.Transform)translator.GetObject(L, 2, typeof(UnityEngine.Transform));
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _s_set_StopAroud(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DragRouteAround gen_to_be_invoked;
                gen_to_be_invoked = (DragRouteAround)translator.FastGetCSObj(L, 1);
                // Lua truthiness decides the value: nil and false give false, while any other
                // value, including 0 or an empty table, gives true.
                gen_to_be_invoked.StopAroud = LuaAPI.lua_toboolean(L, 2);
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return 0;
        }
    }
    /// <summary>
    /// Binds DrawLineLR to Lua as an object with three callable methods and a parameterless
    /// constructor; it exposes no fields.
    /// </summary>
    public class DrawLineLRWrap
    {
        public DrawLineLRWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator;
            System.Type type;
            translator = ObjectTranslatorPool.Instance.Find(L);
            type = typeof(DrawLineLR);
            // Counts here declare three methods and no getters or setters, and index -3 below is
            // the method table that Lua searches when code calls obj:InitDrawLine and the others.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0, -1);
            Utils.RegisterFunc(L, -3, "InitDrawLine", _m_InitDrawLine);
            Utils.RegisterFunc(L, -3, "SetIndex", _m_SetIndex);
            Utils.RegisterFunc(L, -3, "Clear", _m_Clear);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }
        
        /// <summary>
        /// Works like the DragRouteAround constructor: only a call with no user arguments, giving a
        /// stack top of 1, creates an instance.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                if ((LuaAPI.lua_gettop(L) == 1))
                {
                    DrawLineLR gen_ret;
                    gen_ret = new DrawLineLR();
                    translator.Push(L, gen_ret);
                    
                    return 1;
                }
                
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
            return LuaAPI.luaL_error(L, "invalid arguments to DrawLineLR constructor!");
        }
        
        /// <summary>
        /// Lua calls this as obj:InitDrawLine(fun, cb): slot 1 is the object, slot 2 a function
        /// taking a list of LineStruct, and slot 3 a function matching
        /// EventTriggerListener.BoolDelegate.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_InitDrawLine(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DrawLineLR gen_to_be_invoked;
                gen_to_be_invoked = (DrawLineLR)translator.FastGetCSObj(L, 1);
                System.Action<System.Collections.Generic.List<LineStruct>> _fun;
                EventTriggerListener.BoolDelegate _cb;
                
                // GetDelegate wraps the Lua function at that slot as a C# delegate of the
                // requested type, so DrawLineLR can later invoke Lua code through it.
                _fun = translator.GetDelegate<System.Action<System.Collections.Generic.List<LineStruct>>>(L, 2);
                _cb = translator.GetDelegate<EventTriggerListener.BoolDelegate>(L, 3);
                
                // Both delegates are passed in the same order they were read from the stack;
                // swapping slots 2 and 3 in Lua would hand them to the wrong parameters.
                gen_to_be_invoked.InitDrawLine( _fun, _cb );
                
                // InitDrawLine returns nothing, so no values are pushed and 0 is returned.
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
        
        /// <summary>
        /// Lua calls this as obj:SetIndex(n) and receives the boolean that SetIndex returns.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_SetIndex(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DrawLineLR gen_to_be_invoked;
                gen_to_be_invoked = (DrawLineLR)translator.FastGetCSObj(L, 1);
                int index;
                // The index is read from slot 2 as an integer.
                index = LuaAPI.xlua_tointeger(L, 2);
                
                var gen_ret = gen_to_be_invoked.SetIndex( index );
                // Pushing the result and returning 1 gives the Lua caller exactly one boolean.
                LuaAPI.lua_pushboolean(L, gen_ret);
                
                return 1;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
        
        /// <summary>
        /// Takes only the object in slot 1; any extra Lua arguments are ignored because nothing
        /// beyond slot 1 is read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int _m_Clear(System.IntPtr L)
        {
            try
            {
                ObjectTranslator translator;
                translator = ObjectTranslatorPool.Instance.Find(L);
                DrawLineLR gen_to_be_invoked;
                gen_to_be_invoked = (DrawLineLR)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.Clear(  );
                
                return 0;
            }
            catch (System.Exception gen_e)
            {
                return LuaAPI.luaL_error(L, ("c# exception:" + gen_e));
            }
        }
    }
    /// <summary>
    /// Exposes the UIID enum to Lua as a table of named constants plus a __CastFrom converter from
    /// numbers or names.
    /// </summary>
    public class UIIDWrap
    {
        public UIIDWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator;
            translator = ObjectTranslatorPool.Instance.Find(L);
            // Enums have no instance members here, so the object-register step is called with all
            // counts at zero and only sets up the type's metatable.
            Utils.BeginObjectRegister(typeof(UIID), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(UIID), L, translator, null, null, null, null, null);
            // No constructor is passed, so Lua cannot call UIID(...); the count of 6 covers the
            // five enum constants plus __CastFrom.
            Utils.BeginClassRegister(typeof(UIID), L, null, 6, 0, 0);
            // Index -4 is the class field table, so Lua reads UIID.Login as the boxed enum value
            // registered here.
            Utils.RegisterObject(L, translator, -4, "None", UIID.None);
            Utils.RegisterObject(L, translator, -4, "Login", UIID.Login);
            Utils.RegisterObject(L, translator, -4, "Game", UIID.Game);
            Utils.RegisterObject(L, translator, -4, "SelectMatch", UIID.SelectMatch);
            Utils.RegisterObject(L, translator, -4, "MapEditor", UIID.MapEditor);
            // Also placed in the class field table, making UIID.__CastFrom(x) callable from Lua.
            Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(typeof(UIID), L, translator);
        }
        
        /// <summary>
        /// Converts slot 1 into a UIID and pushes it: numbers are cast directly, strings are
        /// matched by name, and any other Lua type raises an error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(System.IntPtr L)
        {
            ObjectTranslator translator;
            translator = ObjectTranslatorPool.Instance.Find(L);
            
            var lua_type = LuaAPI.lua_type(L, 1);
            // A number is cast without a range check, so 2 becomes whatever UIID has value 2 and a
            // value that names no member is still pushed as a UIID.
            if (lua_type == LuaTypes.LUA_TNUMBER) {
                translator.PushUIID(L, (UIID)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) {
                // Strings are compared case-sensitively against each member name in turn; the
                // first match is pushed, and a string matching none of them raises the
                // invalid-string error.
                if (LuaAPI.xlua_is_eq_str(L, 1, "None")) {
                    translator.PushUIID(L, UIID.None);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Login")) {
                    translator.PushUIID(L, UIID.Login);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Game")) {
                    translator.PushUIID(L, UIID.Game);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "SelectMatch")) {
                    translator.PushUIID(L, UIID.SelectMatch);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "MapEditor")) {
                    translator.PushUIID(L, UIID.MapEditor);
                }
                else return LuaAPI.luaL_error(L, "invalid string for UIID!");
            }
            else {
                // Reached for tables, booleans, nil and other non-number, non-string values; the
                // message ends with the Lua type code that was found.
                return LuaAPI.luaL_error(L, "invalid lua type for UIID! Expect number or string, got + " + lua_type);
            }
            
            // One enum value was pushed on every path that reaches here, so one result is
            // returned.
            return 1;
        }
    }
    /// <summary>
    /// Exposes the UIAnimationState enum to Lua the same way as UIID: constant fields plus a
    /// __CastFrom converter.
    /// </summary>
    public class UIAnimationStateWrap
    {
        public UIAnimationStateWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator;
            translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(UIAnimationState), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(UIAnimationState), L, translator, null, null, null, null, null);
            // The class field count of 3 is the two enum constants, Fade and Move, plus
            // __CastFrom.
            Utils.BeginClassRegister(typeof(UIAnimationState), L, null, 3, 0, 0);
            Utils.RegisterObject(L, translator, -4, "Fade", UIAnimationState.Fade);
            Utils.RegisterObject(L, translator, -4, "Move", UIAnimationState.Move);
            Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(typeof(UIAnimationState), L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(System.IntPtr L)
        {
            ObjectTranslator translator;
            translator = ObjectTranslatorPool.Instance.Find(L);
            
            var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) {
                // Any integer is cast to UIAnimationState without checking that it names Fade or
                // Move.
                translator.PushUIAnimationState(L, (UIAnimationState)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) {
                // Only the exact strings Fade and Move are accepted; any other string falls
                // through to the invalid-string error.
                if (LuaAPI.xlua_is_eq_str(L, 1, "Fade")) {
                    translator.PushUIAnimationState(L, UIAnimationState.Fade);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Move")) {
                    translator.PushUIAnimationState(L, UIAnimationState.Move);
                }
                else return LuaAPI.luaL_error(L, "invalid string for UIAnimationState!");
            }
            else {
                // Non-number, non-string arguments raise an error that names the Lua type code
                // found in slot 1.
                return LuaAPI.luaL_error(L, "invalid lua type for UIAnimationState! Expect number or string, got + " + lua_type);
            }
            
            return 1;
        }
    }
    /// <summary>
    /// Exposes the AssetType enum to Lua as constant fields plus a __CastFrom converter, following
    /// the same pattern as the other enum wrappers.
    /// </summary>
    public class AssetTypeWrap
    {
        public AssetTypeWrap()
        {
        }
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator;
            translator = ObjectTranslatorPool.Instance.Find(L);
            Utils.BeginObjectRegister(typeof(AssetType), L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(typeof(AssetType), L, translator, null, null, null, null, null);
            // The count of 11 is the ten AssetType constants plus __CastFrom.
            Utils.BeginClassRegister(typeof(AssetType), L, null, 11, 0, 0);
            Utils.RegisterObject(L, translator, -4, "None", AssetType.None);
            Utils.RegisterObject(L, translator, -4, "Texture", AssetType.Texture);
            // The Lua-side name is GameObjct exactly as the enum member is spelled, so Lua code
            // must use that spelling to read it.
            Utils.RegisterObject(L, translator, -4, "GameObjct", AssetType.GameObjct);
            Utils.RegisterObject(L, translator, -4, "AudioClip", AssetType.AudioClip);
            Utils.RegisterObject(L, translator, -4, "Mesh", AssetType.Mesh);
            Utils.RegisterObject(L, translator, -4, "AnimationClip", AssetType.AnimationClip);
            Utils.RegisterObject(L, translator, -4, "Material", AssetType.Material);
            Utils.RegisterObject(L, translator, -4, "Shader", AssetType.Shader);
            Utils.RegisterObject(L, translator, -4, "File", AssetType.File);
            Utils.RegisterObject(L, translator, -4, "Data", AssetType.Data);
            Utils.RegisterFunc(L, -4, "__CastFrom", __CastFrom);
            Utils.EndClassRegister(typeof(AssetType), L, translator);
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        private static int __CastFrom(System.IntPtr L)
        {
            ObjectTranslator translator;
            translator = ObjectTranslatorPool.Instance.Find(L);
            
            var lua_type = LuaAPI.lua_type(L, 1);
            if (lua_type == LuaTypes.LUA_TNUMBER) {
                // A number such as 3 is cast straight to AssetType, yielding the member with that
                // underlying value if one exists and an unnamed value otherwise.
                translator.PushAssetType(L, (AssetType)LuaAPI.xlua_tointeger(L, 1));
            }
            else if (lua_type == LuaTypes.LUA_TSTRING) {
                // Names are checked in declaration order until one matches; for example the string
                // Mesh fails the first four comparisons and is pushed as AssetType.Mesh.
                if (LuaAPI.xlua_is_eq_str(L, 1, "None")) {
                    translator.PushAssetType(L, AssetType.None);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Texture")) {
                    translator.PushAssetType(L, AssetType.Texture);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "GameObjct")) {
                    translator.PushAssetType(L, AssetType.GameObjct);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "AudioClip")) {
                    translator.PushAssetType(L, AssetType.AudioClip);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Mesh")) {
                    translator.PushAssetType(L, AssetType.Mesh);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "AnimationClip")) {
                    translator.PushAssetType(L, AssetType.AnimationClip);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Material")) {
                    translator.PushAssetType(L, AssetType.Material);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Shader")) {
                    translator.PushAssetType(L, AssetType.Shader);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "File")) {
                    translator.PushAssetType(L, AssetType.File);
                }
                else if (LuaAPI.xlua_is_eq_str(L, 1, "Data")) {
                    translator.PushAssetType(L, AssetType.Data);
                }
                else return LuaAPI.luaL_error(L, "invalid string for AssetType!");
            }
            else {
                // Raised for any argument that is neither a number nor a string, reporting the Lua
                // type code found.
                return LuaAPI.luaL_error(L, "invalid lua type for AssetType! Expect number or string, got + " + lua_type);
            }
            
            // Every successful branch pushed exactly one AssetType, matching the single declared
            // result.
            return 1;
        }
    }
}
