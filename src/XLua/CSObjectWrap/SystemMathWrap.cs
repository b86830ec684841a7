/*
 * Exposes the static members of System.Math to Lua scripts through xLua. __Register looks up the
 * ObjectTranslator for the Lua state, registers no instance members, then fills the class table
 * with one callback per Math method plus the E and PI constants. Each callback reads its arguments
 * from the Lua stack, calls the matching System.Math method, pushes the result and returns how
 * many values it pushed. Overloaded methods try their overloads in a fixed order, and the first
 * branch whose count and type checks pass handles the call. Any C# exception, and any argument
 * list that fits no branch, becomes a Lua error.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Static holder for the registration routine and the Lua-callable wrappers; the only state any
    /// member touches is the ObjectTranslator found from the Lua state pointer on each call.
    /// </summary>
    public class SystemMathWrap
    {
        public SystemMathWrap()
        {
        }

        /// <summary>
        /// Builds the Lua-side view of System.Math on the state L. The object register calls come
        /// first with zero member counts and null tables, so Math has no instance side. After that,
        /// every function and constant is registered between BeginClassRegister and
        /// EndClassRegister, and that order of calls has to be kept.
        /// </summary>
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator;
            System.Type type;

            // The translator is tied to this Lua state; the same lookup is repeated inside the
            // wrappers that need decimal or enum conversion.
            translator = ObjectTranslatorPool.Instance.Find(L);
            type = typeof(System.Math);

            // All the counts are zero and every table passed to EndObjectRegister is null, so
            // scripts get no instance methods, getters or setters for System.Math.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);
            // __CreateInstance is passed as the constructor callback, so calling the class from
            // Lua reaches the error in that method instead of creating an object.
            Utils.BeginClassRegister(type, L, __CreateInstance, 29, 0, 0);

            // Every function is registered at the same stack index, -4, so all of them land in the
            // one table set up by BeginClassRegister. The Lua-visible name is the string, and the
            // C# callback is the second argument.
            Utils.RegisterFunc(L, -4, "Abs", _m_Abs_xlua_st_);
            Utils.RegisterFunc(L, -4, "Ceiling", _m_Ceiling_xlua_st_);
            Utils.RegisterFunc(L, -4, "BigMul", _m_BigMul_xlua_st_);
            Utils.RegisterFunc(L, -4, "DivRem", _m_DivRem_xlua_st_);
            Utils.RegisterFunc(L, -4, "Floor", _m_Floor_xlua_st_);
            Utils.RegisterFunc(L, -4, "IEEERemainder", _m_IEEERemainder_xlua_st_);
            Utils.RegisterFunc(L, -4, "Log", _m_Log_xlua_st_);
            Utils.RegisterFunc(L, -4, "Max", _m_Max_xlua_st_);
            Utils.RegisterFunc(L, -4, "Min", _m_Min_xlua_st_);
            Utils.RegisterFunc(L, -4, "Round", _m_Round_xlua_st_);
            Utils.RegisterFunc(L, -4, "Truncate", _m_Truncate_xlua_st_);
            Utils.RegisterFunc(L, -4, "Sign", _m_Sign_xlua_st_);
            Utils.RegisterFunc(L, -4, "Sin", _m_Sin_xlua_st_);
            Utils.RegisterFunc(L, -4, "Cos", _m_Cos_xlua_st_);
            Utils.RegisterFunc(L, -4, "Tan", _m_Tan_xlua_st_);
            Utils.RegisterFunc(L, -4, "Sinh", _m_Sinh_xlua_st_);
            Utils.RegisterFunc(L, -4, "Cosh", _m_Cosh_xlua_st_);
            Utils.RegisterFunc(L, -4, "Tanh", _m_Tanh_xlua_st_);
            Utils.RegisterFunc(L, -4, "Acos", _m_Acos_xlua_st_);
            Utils.RegisterFunc(L, -4, "Asin", _m_Asin_xlua_st_);
            Utils.RegisterFunc(L, -4, "Atan", _m_Atan_xlua_st_);
            Utils.RegisterFunc(L, -4, "Atan2", _m_Atan2_xlua_st_);
            Utils.RegisterFunc(L, -4, "Exp", _m_Exp_xlua_st_);
            Utils.RegisterFunc(L, -4, "Log10", _m_Log10_xlua_st_);
            Utils.RegisterFunc(L, -4, "Pow", _m_Pow_xlua_st_);
            Utils.RegisterFunc(L, -4, "Sqrt", _m_Sqrt_xlua_st_);

            // E and PI are stored as plain double values rather than functions, so Lua reads them
            // as fields, for example Math.PI, with no call.
            Utils.RegisterObject(L, translator, -4, "E", 2.718281828459045);
            Utils.RegisterObject(L, translator, -4, "PI", 3.141592653589793);

            // Closes the class registration; any RegisterFunc or RegisterObject call added for
            // Math must come before this line.
            Utils.EndClassRegister(type, L, translator);
        }

        /// <summary>
        /// Constructor callback for System.Math; any attempt to create an instance from Lua ends
        /// here. MonoPInvokeCallback marks the static method as callable from native code under
        /// AOT, and every wrapper below carries it for the same reason.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            // Follows the Lua idiom of returning luaL_error, which raises the message as a Lua
            // error.
            return XLua.LuaDLL.Lua.luaL_error(L, "System.Math does not have a constructor!");
        }

        /// <summary>
        /// Wraps Math.Abs for one argument. The overload is chosen by Lua type alone, and every
        /// branch requires exactly one argument; zero or two arguments fall through to the
        /// invalid-arguments error at the end.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Abs_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                // lua_gettop gives the number of arguments on the stack, and every branch below
                // compares against it before reading anything.
                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Any single Lua number, whether integer or float, passes this check. It is
                // handled in double and pushed with lua_pushnumber; for example, -3 gives 3 as a
                // floating-point result.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    double gen_ret = System.Math.Abs(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    float gen_arg1 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    float gen_ret = System.Math.Abs(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    int gen_arg1 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);

                    int gen_ret = System.Math.Abs(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                // A plain number has already been handled by the first check, so this branch
                // receives a value for which lua_isint64 holds while its Lua type is not
                // LUA_TNUMBER. It keeps the value as a 64-bit integer and pushes it back with
                // lua_pushint64.
                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isint64(L, 1)))
                {
                    long gen_arg1 = XLua.LuaDLL.Lua.lua_toint64(L, 1);

                    long gen_ret = System.Math.Abs(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushint64(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    sbyte gen_arg1 = (sbyte)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);

                    sbyte gen_ret = System.Math.Abs(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    short gen_arg1 = (short)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);

                    short gen_ret = System.Math.Abs(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                // Same reasoning for decimals: numbers have been taken already, so this branch
                // serves a value that translator.IsDecimal recognises. The result goes back
                // through PushDecimal, so decimal stays decimal.
                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_ret = System.Math.Abs(gen_arg1);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                // Turns any C# exception, including an OverflowException from a Math call, into a
                // Lua error carrying the exception text, so the exception never unwinds across the
                // native Lua boundary.
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            // Reached only when no branch matched, for example when there is a wrong argument
            // count or a string argument.
            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Abs!");
        }

        /// <summary>
        /// Wraps Math.Ceiling with a double overload and a decimal overload, both taking exactly
        /// one argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Ceiling_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Any Lua number is rounded up as a double, for example 2.1 gives 3 and -2.1 gives
                // -2, and the result is pushed as a floating-point number.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    double gen_ret = System.Math.Ceiling(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                // A Lua number never gets here because the check above already took it; this
                // branch handles a value that the translator reports as decimal, and the result is
                // pushed back as decimal.
                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_ret = System.Math.Ceiling(gen_arg1);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Ceiling!");
        }

        /// <summary>
        /// Wraps Math.BigMul, which multiplies two 32-bit integers into a 64-bit product. There is
        /// no count or type check, so the first two stack slots are read whatever they hold.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_BigMul_xlua_st_(IntPtr L)
        {
            try
            {
                // Both factors go through xlua_tointeger and are cast to int before the multiply.
                int _a = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                int _b = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                {
                    // The product is computed in long, so 2147483647 times 2 gives 4294967294
                    // without overflowing. It is pushed with lua_pushint64 so the full 64-bit
                    // value reaches Lua.
                    long __result = System.Math.BigMul(_a, _b);
                    LuaAPI.lua_pushint64(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.DivRem and returns two Lua values: the quotient and then the remainder, which
        /// is the C# out parameter. Exactly two arguments are required.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_DivRem_xlua_st_(IntPtr L)
        {
            try
            {
                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Two Lua numbers take the 32-bit overload after xlua_tointeger conversion.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    int gen_arg1 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    int gen_out_arg3;
                    // The quotient truncates toward zero and the remainder takes the dividend's
                    // sign. For example, 7, 2 gives 3 and 1, while -7, 2 gives -3 and -1. A zero
                    // divisor throws DivideByZeroException, which the catch below reports as a Lua
                    // error.
                    int gen_ret = System.Math.DivRem(gen_arg1, gen_arg2, out gen_out_arg3);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_out_arg3);

                    return 2;
                }

                // Only reached when the 32-bit check failed, so at least one argument is an
                // lua_isint64 value that is not a plain number. Both are read as long, and both
                // results are pushed with lua_pushint64.
                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isint64(L, 1)) && (XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isint64(L, 2)))
                {
                    long gen_arg1 = XLua.LuaDLL.Lua.lua_toint64(L, 1);
                    long gen_arg2 = XLua.LuaDLL.Lua.lua_toint64(L, 2);

                    long gen_out_arg3;
                    long gen_ret = System.Math.DivRem(gen_arg1, gen_arg2, out gen_out_arg3);
                    XLua.LuaDLL.Lua.lua_pushint64(L, gen_ret);
                    XLua.LuaDLL.Lua.lua_pushint64(L, gen_out_arg3);

                    return 2;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.DivRem!");
        }

        /// <summary>
        /// Wraps Math.Floor with a double overload and a decimal overload, both taking exactly one
        /// argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Floor_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Any Lua number is rounded down as a double, for example 2.9 gives 2 and -2.1
                // gives -3, and the result is pushed as a floating-point number.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    double gen_ret = System.Math.Floor(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_ret = System.Math.Floor(gen_arg1);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Floor!");
        }

        /// <summary>
        /// Wraps Math.IEEERemainder without checking argument count or types. It returns x minus y
        /// times x/y rounded to the nearest integer, so it can differ from Lua's % operator.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_IEEERemainder_xlua_st_(IntPtr L)
        {
            try
            {
                double _x = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                double _y = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 2);
                {
                    // Traced: for 10 and 3, 10/3 is about 3.33, which rounds to 3, so the result
                    // is 10 - 9 = 1. For 11 and 3, 11/3 is about 3.67, which rounds to 4, so the
                    // result is 11 - 12 = -1, where Lua's 11 % 3 gives 2.
                    double __result = System.Math.IEEERemainder(_x, _y);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps both Math.Log overloads; which one runs depends only on the argument count, and a
        /// count other than 1 or 2 raises the invalid-arguments error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Log_xlua_st_(IntPtr L)
        {
            try
            {
                int xgen_param_count = LuaAPI.lua_gettop(L);

                // One argument gives the natural logarithm. Math.Log(0) returns negative infinity
                // and a negative input returns NaN, so neither raises an error.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    double gen_ret = System.Math.Log(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                // Two arguments give the logarithm of the first in the base of the second, for
                // example 8 and 2 give 3.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    double gen_arg2 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 2);

                    double gen_ret = System.Math.Log(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Log!");
        }

        /// <summary>
        /// Max tries its overloads in source order, and the first branch whose two checks pass
        /// handles the call. Two Lua integers take the long overload and give an integer; any other
        /// pair of numbers takes the double overload and gives a Lua float.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Max_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // For example, 3 and 7 take this branch and give the integer 7.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_isint64(L, 1) && XLua.LuaDLL.Lua.lua_isint64(L, 2))
                {
                    long gen_arg1 = XLua.LuaDLL.Lua.lua_toint64(L, 1);
                    long gen_arg2 = XLua.LuaDLL.Lua.lua_toint64(L, 2);

                    long gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushint64(L, gen_ret);

                    return 1;
                }

                // For example, 3 and 2.5 fail the int64 check but pass this one, so the result is
                // the floating-point 3.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    double gen_arg2 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 2);

                    double gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    float gen_arg1 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    float gen_arg2 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 2);

                    float gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    int gen_arg1 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    int gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    byte gen_arg1 = (byte)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    byte gen_arg2 = (byte)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    byte gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    LuaAPI.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    sbyte gen_arg1 = (sbyte)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    sbyte gen_arg2 = (sbyte)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    sbyte gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    short gen_arg1 = (short)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    short gen_arg2 = (short)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    short gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    uint gen_arg1 = (uint)XLua.LuaDLL.Lua.xlua_touint(L, 1);
                    uint gen_arg2 = (uint)XLua.LuaDLL.Lua.xlua_touint(L, 2);

                    uint gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    LuaAPI.xlua_pushuint(L, gen_ret);

                    return 1;
                }

                // Both arguments must each be either a Lua number or an lua_isint64 value. Because
                // plain numbers were already matched above, this branch handles pairs in which at
                // least one argument is an lua_isuint64 value that is not a plain number.
                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isuint64(L, 1)) && (XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isuint64(L, 2)))
                {
                    ulong gen_arg1 = XLua.LuaDLL.Lua.lua_touint64(L, 1);
                    ulong gen_arg2 = XLua.LuaDLL.Lua.lua_touint64(L, 2);

                    ulong gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    LuaAPI.lua_pushuint64(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    ushort gen_arg1 = (ushort)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    ushort gen_arg2 = (ushort)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    ushort gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                // Decimals arrive here when at least one argument is a translator decimal and the
                // other is a number or decimal. Both are converted with translator.Get and the
                // larger is pushed back as decimal.
                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)) && (XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 2)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_arg2;
                    translator.Get(L, 2, out gen_arg2);
                    decimal gen_ret = System.Math.Max(gen_arg1, gen_arg2);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Max!");
        }

        /// <summary>
        /// Min mirrors Max: the same overload order, integers to long and other numbers to double,
        /// and the same decimal handling.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Min_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Same gate as in Max: both arguments must satisfy lua_isint64, so Min(3, 7) gives
                // the integer 3.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_isint64(L, 1) && XLua.LuaDLL.Lua.lua_isint64(L, 2))
                {
                    long gen_arg1 = XLua.LuaDLL.Lua.lua_toint64(L, 1);
                    long gen_arg2 = XLua.LuaDLL.Lua.lua_toint64(L, 2);

                    long gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushint64(L, gen_ret);

                    return 1;
                }

                // A mixed pair such as 3 and 2.5 falls through to here and gives the
                // floating-point 2.5.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    double gen_arg2 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 2);

                    double gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    float gen_arg1 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    float gen_arg2 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 2);

                    float gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    int gen_arg1 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    int gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    byte gen_arg1 = (byte)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    byte gen_arg2 = (byte)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    byte gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    sbyte gen_arg1 = (sbyte)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    sbyte gen_arg2 = (sbyte)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    sbyte gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    short gen_arg1 = (short)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    short gen_arg2 = (short)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    short gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    uint gen_arg1 = (uint)XLua.LuaDLL.Lua.xlua_touint(L, 1);
                    uint gen_arg2 = (uint)XLua.LuaDLL.Lua.xlua_touint(L, 2);

                    uint gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    LuaAPI.xlua_pushuint(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isuint64(L, 1)) && (XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isuint64(L, 2)))
                {
                    ulong gen_arg1 = XLua.LuaDLL.Lua.lua_touint64(L, 1);
                    ulong gen_arg2 = XLua.LuaDLL.Lua.lua_touint64(L, 2);

                    ulong gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    LuaAPI.lua_pushuint64(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    ushort gen_arg1 = (ushort)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);
                    ushort gen_arg2 = (ushort)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    ushort gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                // As in Max, this branch serves pairs involving a translator decimal; the smaller
                // value is returned through PushDecimal.
                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)) && (XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 2)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_arg2;
                    translator.Get(L, 2, out gen_arg2);
                    decimal gen_ret = System.Math.Min(gen_arg1, gen_arg2);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Min!");
        }

        /// <summary>
        /// Wraps six Math.Round overloads. The order matters because several checks overlap: number
        /// branches come before decimal branches, and a numeric second argument is always read as a
        /// digit count before any MidpointRounding branch is tried.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Round_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // One Lua number rounds to the nearest integer with ties going to the even
                // neighbour, so 2.5 gives 2 and 3.5 gives 4.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    double gen_ret = System.Math.Round(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                // A second argument that is a Lua number is read as a digit count, for example
                // 1.2345 and 2 give 1.23. This also means a MidpointRounding passed as a plain Lua
                // number lands here, not in the enum branches. Math.Round throws
                // ArgumentOutOfRangeException for more than 15 digits, and the catch reports that
                // as a Lua error.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);

                    double gen_ret = System.Math.Round(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                // Single-argument decimal rounding, reached only by values that the translator
                // reports as decimal, since any Lua number was taken by the first branch.
                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_ret = System.Math.Round(gen_arg1);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }

                // Decimal value with a numeric digit count; the result is pushed back as decimal.
                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)) && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    decimal gen_ret = System.Math.Round(gen_arg1, gen_arg2);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }

                // The second argument must be assignable to MidpointRounding and not be a plain
                // number, since a plain number was taken above. For example, 2.5 with AwayFromZero
                // gives 3 instead of 2.
                if (xgen_param_count == 2 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && translator.Assignable<System.MidpointRounding>(L,2))
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    System.MidpointRounding gen_arg2;translator.Get(L, 2, out gen_arg2);

                    double gen_ret = System.Math.Round(gen_arg1, gen_arg2);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                // Three arguments: number, digit count, and rounding mode. For example, 1.25, 1
                // and AwayFromZero give 1.3.
                if (xgen_param_count == 3 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER && translator.Assignable<System.MidpointRounding>(L,3))
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    System.MidpointRounding gen_arg3;translator.Get(L, 3, out gen_arg3);

                    double gen_ret = System.Math.Round(gen_arg1, gen_arg2, gen_arg3);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                // Decimal value with a rounding mode, chosen when argument 1 is a translator
                // decimal.
                if (xgen_param_count == 2 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)) && translator.Assignable<System.MidpointRounding>(L,2))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    System.MidpointRounding gen_arg2;translator.Get(L, 2, out gen_arg2);
                    decimal gen_ret = System.Math.Round(gen_arg1, gen_arg2);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }

                // Decimal value, digit count and rounding mode; no other branch takes three
                // arguments with a decimal first.
                if (xgen_param_count == 3 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)) && XLua.LuaDLL.Lua.lua_type(L, 2) == XLua.LuaTypes.LUA_TNUMBER && translator.Assignable<System.MidpointRounding>(L,3))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    int gen_arg2 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 2);
                    System.MidpointRounding gen_arg3;translator.Get(L, 3, out gen_arg3);
                    decimal gen_ret = System.Math.Round(gen_arg1, gen_arg2, gen_arg3);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Round!");
        }

        /// <summary>
        /// Wraps Math.Truncate, which drops the fractional part toward zero, with a double overload
        /// and a decimal overload that each take one argument.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Truncate_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Any Lua number is truncated as a double, so -2.7 gives -2 and 2.7 gives 2,
                // pushed as a floating-point number.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    double gen_ret = System.Math.Truncate(gen_arg1);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    decimal gen_ret = System.Math.Truncate(gen_arg1);
                    translator.PushDecimal(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Truncate!");
        }

        /// <summary>
        /// Wraps Math.Sign. Every branch pushes the result as an integer, -1, 0 or 1, whatever the
        /// input type.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Sign_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);

                int xgen_param_count = LuaAPI.lua_gettop(L);

                // Any Lua number is tested as a double, so -0.5 gives -1 and 0 gives 0. Math.Sign
                // throws ArithmeticException for NaN, and the catch turns that into a Lua error.
                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    double gen_arg1 = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    float gen_arg1 = (float)XLua.LuaDLL.Lua.lua_tonumber(L, 1);

                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    int gen_arg1 = (int)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);

                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                // Plain numbers were taken by the first branch, so this serves an lua_isint64
                // value that is not a Lua number.
                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || XLua.LuaDLL.Lua.lua_isint64(L, 1)))
                {
                    long gen_arg1 = XLua.LuaDLL.Lua.lua_toint64(L, 1);

                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    sbyte gen_arg1 = (sbyte)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);

                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                if (xgen_param_count == 1 && XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER)
                {
                    short gen_arg1 = (short)XLua.LuaDLL.Lua.xlua_tointeger(L, 1);

                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }

                // Decimal input, recognised by the translator, also yields a plain Lua integer
                // sign rather than a decimal.
                if (xgen_param_count == 1 && (XLua.LuaDLL.Lua.lua_type(L, 1) == XLua.LuaTypes.LUA_TNUMBER || translator.IsDecimal(L, 1)))
                {
                    decimal gen_arg1;
                    translator.Get(L, 1, out gen_arg1);
                    int gen_ret = System.Math.Sign(gen_arg1);
                    XLua.LuaDLL.Lua.xlua_pushinteger(L, gen_ret);

                    return 1;
                }
            }
            catch (System.Exception gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }

            return XLua.LuaDLL.Lua.luaL_error(L, "invalid arguments to System.Math.Sign!");
        }

        /// <summary>
        /// Wraps Math.Sin with no argument count or type check; whatever lua_tonumber yields for
        /// slot 1 is used as an angle in radians.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Sin_xlua_st_(IntPtr L)
        {
            try
            {
                double _a = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Sin(_a);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Cos the same way, with the input in radians and the result in the range -1 to
        /// 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Cos_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Cos(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Tan on a radian angle with no argument checks; values close to an odd
        /// multiple of pi/2 give very large results rather than an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Tan_xlua_st_(IntPtr L)
        {
            try
            {
                double _a = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Tan(_a);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Sinh with no argument checks; large inputs overflow to positive or negative
        /// infinity instead of raising an error.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Sinh_xlua_st_(IntPtr L)
        {
            try
            {
                double _value = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Sinh(_value);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Cosh the same way; the result is at least 1, and large inputs of either sign
        /// give positive infinity.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Cosh_xlua_st_(IntPtr L)
        {
            try
            {
                double _value = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Cosh(_value);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Tanh; the result stays between -1 and 1, so large inputs settle at those
        /// limits.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Tanh_xlua_st_(IntPtr L)
        {
            try
            {
                double _value = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Tanh(_value);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Acos; inputs outside -1 to 1 give NaN instead of an exception, so no Lua
        /// error is raised for them.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Acos_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Acos(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Asin with the same domain of -1 to 1; out-of-range input returns NaN.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Asin_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Asin(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Atan on any number; the result lies between -pi/2 and pi/2.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Atan_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Atan(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Atan2, keeping the C# argument order with y in slot 1 and x in slot 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Atan2_xlua_st_(IntPtr L)
        {
            try
            {
                double _y = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                double _x = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 2);
                {
                    // Using both signs places the angle in the right quadrant; for example y = 1
                    // and x = -1 give about 2.356, or 3pi/4, where Atan(1 / -1) would give -pi/4.
                    double __result = System.Math.Atan2(_y, _x);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Exp with no argument checks; inputs above about 709.78 overflow to positive
        /// infinity.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Exp_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Exp(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Log10, so for example 100 gives 2; zero gives negative infinity and negative
        /// input gives NaN.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Log10_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Log10(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Pow with base in slot 1 and exponent in slot 2, both read as double. The
        /// result is always pushed as a floating-point number, so 2 and 3 give 8 in double form.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Pow_xlua_st_(IntPtr L)
        {
            try
            {
                double _x = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                double _y = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 2);
                {
                    double __result = System.Math.Pow(_x, _y);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }

        /// <summary>
        /// Wraps Math.Sqrt; negative input returns NaN instead of an error, so callers must test
        /// the result if they need a real root.
        /// </summary>
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Sqrt_xlua_st_(IntPtr L)
        {
            try
            {
                double _d = (double)XLua.LuaDLL.Lua.lua_tonumber(L, 1);
                {
                    double __result = System.Math.Sqrt(_d);
                    XLua.LuaDLL.Lua.lua_pushnumber(L, __result);
                }

                return 1;
            }
            catch (System.Exception __gen_e)
            {
                return XLua.LuaDLL.Lua.luaL_error(L, "c# exception:" + __gen_e);
            }

        }
    }
}
