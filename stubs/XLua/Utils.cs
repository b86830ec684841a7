// Stand-in for xLua's Utils: the Begin/End registration that generated wraps call, building per type an object
// metatable (meta, methods, getters, setters) and a class table (class, its metatable, static getters, setters),
// and RegisterReflection, the same registration made from a type's public members for types with no generated wrap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public static class Utils
    {
        public const int OBJ_META_IDX = -4;
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;
        public const int CLS_META_IDX = -3;
        public const int CLS_GETTER_IDX = -2;
        public const int CLS_SETTER_IDX = -1;

        private static readonly Dictionary<string, string> s_Operators = new Dictionary<string, string>
        {
            { "op_Addition", "__add" }, { "op_Subtraction", "__sub" }, { "op_Multiply", "__mul" },
            { "op_Division", "__div" }, { "op_Equality", "__eq" },
        };

        /// <summary>Pushes four tables: object metatable, methods, getters, setters (at -4, -3, -2, -1).</summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            LuaAPI.lua_checkstack(L, 16);
            // Unlike xLua, which looks up or creates the metatable registered under the type's
            // full name (or reads it from the registry by type_id when type is null), this stub
            // always creates a fresh table, ignores type and type_id, and needs no type to be
            // given.
            LuaAPI.lua_createtable(L, 0, meta_count + 4);
            LuaAPI.lua_createtable(L, 0, method_count);
            LuaAPI.lua_createtable(L, 0, getter_count);
            LuaAPI.lua_createtable(L, 0, setter_count);
        }

        /// <summary>Sets __index/__newindex (own tables, then the base type's), __gc, __eq, __tostring; pops the four tables.</summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer,
            LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            int top = LuaAPI.lua_gettop(L);
            int meta = top - 3;
            int typeId = translator.GetTypeId(type);
            LuaAPI.lua_pushstring(L, "__index");
            translator.PushHelper(L, "objindex");
            LuaAPI.lua_pushvalue(L, top - 2);
            LuaAPI.lua_pushvalue(L, top - 1);
            LuaAPI.lua_pushvalue(L, meta);
            LuaAPI.lua_pushinteger(L, typeId);
            PushOptional(L, translator, arrayIndexer ?? csIndexer);
            ObjectTranslator.Call(L, 5, 1);
            LuaAPI.lua_rawset(L, meta);
            LuaAPI.lua_pushstring(L, "__newindex");
            translator.PushHelper(L, "objnewindex");
            LuaAPI.lua_pushvalue(L, top);
            LuaAPI.lua_pushinteger(L, typeId);
            PushOptional(L, translator, arrayNewIndexer ?? csNewIndexer);
            ObjectTranslator.Call(L, 3, 1);
            LuaAPI.lua_rawset(L, meta);
            LuaAPI.lua_pushstring(L, "__gc");
            translator.PushCollector(L);
            LuaAPI.lua_rawset(L, meta);
            SetDefault(L, translator, meta, "__eq", ObjectEquals);
            SetDefault(L, translator, meta, "__tostring", ObjectToString);
            translator.StoreTypeTable(L, typeId, meta, false);
            LuaAPI.lua_settop(L, top - 4);
        }

        /// <summary>Pushes four tables: class table, its metatable (with __call = creator), static getters, setters.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            LuaAPI.lua_checkstack(L, 16);
            // xLua puts an UnderlyingSystemType entry holding the type into the class table and
            // hooks the table into the CS namespace tree; this stub does neither, so the class
            // table holds only what is registered into it afterwards.
            LuaAPI.lua_createtable(L, 0, class_field_count);
            LuaAPI.lua_createtable(L, 0, 3);
            if (creator != null)
            {
                LuaAPI.lua_pushstring(L, "__call");
                ObjectTranslatorPool.Instance.Find(L).PushFunction(L, creator);
                LuaAPI.lua_rawset(L, -3);
            }
            LuaAPI.lua_createtable(L, 0, static_getter_count);
            LuaAPI.lua_createtable(L, 0, static_setter_count);
        }

        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            int top = LuaAPI.lua_gettop(L);
            int cls = top - 3;
            int clsMeta = top - 2;
            int typeId = translator.GetTypeId(type);
            LuaAPI.lua_pushstring(L, "__index");
            translator.PushHelper(L, "clsindex");
            LuaAPI.lua_pushvalue(L, top - 1);
            LuaAPI.lua_pushinteger(L, typeId);
            ObjectTranslator.Call(L, 2, 1);
            LuaAPI.lua_rawset(L, clsMeta);
            LuaAPI.lua_pushstring(L, "__newindex");
            translator.PushHelper(L, "clsnewindex");
            LuaAPI.lua_pushvalue(L, top);
            LuaAPI.lua_pushinteger(L, typeId);
            ObjectTranslator.Call(L, 2, 1);
            LuaAPI.lua_rawset(L, clsMeta);
            LuaAPI.lua_pushvalue(L, clsMeta);
            LuaAPI.lua_setmetatable(L, cls);
            translator.StoreTypeTable(L, typeId, cls, true);
            LuaAPI.lua_settop(L, top - 4);
        }

        /// <summary>table[name] = C# function, for the table at idx (e.g. METHOD_IDX or CLS_IDX).</summary>
        public static void RegisterFunc(IntPtr L, int idx, string name, LuaDLL.lua_CSFunction func)
        {
            idx = AbsIndex(L, idx);
            LuaAPI.lua_pushstring(L, name);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(L, func);
            LuaAPI.lua_rawset(L, idx);
        }

        /// <summary>table[name] = obj pushed as a Lua value, for the table at idx.</summary>
        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = AbsIndex(L, idx);
            LuaAPI.lua_pushstring(L, name);
            translator.PushAny(L, obj);
            LuaAPI.lua_rawset(L, idx);
        }

        private static int AbsIndex(IntPtr L, int idx)
        {
            return idx < 0 && idx > LuaAPI.LUA_REGISTRYINDEX ? LuaAPI.lua_gettop(L) + idx + 1 : idx;
        }

        private static void PushOptional(IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction func)
        {
            if (func == null)
            {
                LuaAPI.lua_pushnil(L);
            }
            else
            {
                translator.PushFunction(L, func);
            }
        }

        private static void SetDefault(IntPtr L, ObjectTranslator translator, int table, string name, LuaDLL.lua_CSFunction func)
        {
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.lua_rawget(L, table);
            bool present = LuaAPI.lua_type(L, -1) != LuaTypes.LUA_TNIL;
            LuaAPI.lua_pop(L, 1);
            if (!present)
            {
                LuaAPI.lua_pushstring(L, name);
                translator.PushFunction(L, func);
                LuaAPI.lua_rawset(L, table);
            }
        }

        private static int ObjectEquals(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            LuaAPI.lua_pushboolean(L, Equals(translator.FastGetCSObj(L, 1), translator.FastGetCSObj(L, 2)));
            return 1;
        }

        private static int ObjectToString(IntPtr L)
        {
            object obj = ObjectTranslatorPool.Instance.Find(L).FastGetCSObj(L, 1);
            LuaAPI.lua_pushstring(L, obj == null ? "null" : obj.ToString());
            return 1;
        }

        /// <summary>
        /// Registers a type from its public declared members, as a generated wrap would: instance methods
        /// (overloads picked by argument count and types), properties, fields, indexers and operators on the
        /// object side; static methods, properties, fields, enum values (with __CastFrom) and constructors on the
        /// class side. Inherited members come from the base type's registration.
        /// </summary>
        public static void RegisterReflection(IntPtr L, Type type)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            const BindingFlags instance = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            const BindingFlags statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly;
            BeginObjectRegister(type, L, translator, 0, 0, 0, 0);
            foreach (IGrouping<string, MethodInfo> group in type.GetMethods(instance).Where(m => !m.IsSpecialName && !m.ContainsGenericParameters).GroupBy(m => m.Name))
            {
                RegisterFunc(L, METHOD_IDX, group.Key, new ReflectionCall(translator, type, group.Key, group.ToArray(), true).Invoke);
            }
            foreach (IGrouping<string, MethodInfo> group in type.GetMethods(statics).Where(m => s_Operators.ContainsKey(m.Name)).GroupBy(m => m.Name))
            {
                RegisterFunc(L, OBJ_META_IDX, s_Operators[group.Key], new ReflectionCall(translator, type, group.Key, group.ToArray(), false).Invoke);
            }
            LuaDLL.lua_CSFunction indexer = null;
            LuaDLL.lua_CSFunction newIndexer = null;
            foreach (PropertyInfo p in type.GetProperties(instance))
            {
                PropertyInfo property = p;
                ParameterInfo[] index = property.GetIndexParameters();
                if (index.Length == 1)
                {
                    Type keyType = index[0].ParameterType;
                    if (property.GetGetMethod() != null)
                    {
                        indexer = l => Result(l, translator, property.GetValue(translator.FastGetCSObj(l, 1), new[] { translator.GetObject(l, 2, keyType) }));
                    }
                    if (property.GetSetMethod() != null)
                    {
                        newIndexer = l => { property.SetValue(translator.FastGetCSObj(l, 1), translator.GetObject(l, 3, property.PropertyType), new[] { translator.GetObject(l, 2, keyType) }); return 0; };
                    }
                }
                else if (index.Length == 0)
                {
                    if (property.GetGetMethod() != null)
                    {
                        RegisterFunc(L, GETTER_IDX, property.Name, l => Result(l, translator, property.GetValue(translator.FastGetCSObj(l, 1), null)));
                    }
                    if (property.GetSetMethod() != null)
                    {
                        RegisterFunc(L, SETTER_IDX, property.Name, l => { property.SetValue(translator.FastGetCSObj(l, 1), translator.GetObject(l, 2, property.PropertyType), null); return 0; });
                    }
                }
            }
            foreach (FieldInfo f in type.GetFields(instance))
            {
                FieldInfo field = f;
                RegisterFunc(L, GETTER_IDX, field.Name, l => Result(l, translator, field.GetValue(translator.FastGetCSObj(l, 1))));
                if (!field.IsInitOnly)
                {
                    RegisterFunc(L, SETTER_IDX, field.Name, l => { field.SetValue(translator.FastGetCSObj(l, 1), translator.GetObject(l, 2, field.FieldType)); return 0; });
                }
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                indexer = l => Result(l, translator, ((Array)translator.FastGetCSObj(l, 1)).GetValue(LuaAPI.xlua_tointeger(l, 2)));
                newIndexer = l => { ((Array)translator.FastGetCSObj(l, 1)).SetValue(translator.GetObject(l, 3, element), LuaAPI.xlua_tointeger(l, 2)); return 0; };
                RegisterFunc(L, OBJ_META_IDX, "__len", l => Result(l, translator, ((Array)translator.FastGetCSObj(l, 1)).Length));
            }
            EndObjectRegister(type, L, translator, indexer, newIndexer, null, null, null);

            ConstructorInfo[] constructors = type.IsAbstract ? new ConstructorInfo[0] : type.GetConstructors();
            LuaDLL.lua_CSFunction creator = null;
            if (constructors.Length > 0 || type.IsValueType)
            {
                creator = new ReflectionCall(translator, type, "constructor", constructors, false).Invoke;
            }
            BeginClassRegister(type, L, creator, 0, 0, 0);
            foreach (IGrouping<string, MethodInfo> group in type.GetMethods(statics).Where(m => !m.IsSpecialName && !m.ContainsGenericParameters).GroupBy(m => m.Name))
            {
                RegisterFunc(L, CLS_IDX, group.Key, new ReflectionCall(translator, type, group.Key, group.ToArray(), false).Invoke);
            }
            foreach (PropertyInfo p in type.GetProperties(statics).Where(p => p.GetIndexParameters().Length == 0))
            {
                PropertyInfo property = p;
                if (property.GetGetMethod() != null)
                {
                    RegisterFunc(L, CLS_GETTER_IDX, property.Name, l => Result(l, translator, property.GetValue(null, null)));
                }
                if (property.GetSetMethod() != null)
                {
                    RegisterFunc(L, CLS_SETTER_IDX, property.Name, l => { property.SetValue(null, translator.GetObject(l, 1, property.PropertyType), null); return 0; });
                }
            }
            foreach (FieldInfo f in type.GetFields(statics))
            {
                FieldInfo field = f;
                if (field.IsLiteral && type.IsEnum)
                {
                    RegisterObject(L, translator, CLS_IDX, field.Name, field.GetValue(null));
                    continue;
                }
                RegisterFunc(L, CLS_GETTER_IDX, field.Name, l => Result(l, translator, field.GetValue(null)));
                if (!field.IsInitOnly && !field.IsLiteral)
                {
                    RegisterFunc(L, CLS_SETTER_IDX, field.Name, l => { field.SetValue(null, translator.GetObject(l, 1, field.FieldType)); return 0; });
                }
            }
            if (type.IsEnum)
            {
                RegisterFunc(L, CLS_IDX, "__CastFrom", l => CastToEnum(l, translator, type));
            }
            EndClassRegister(type, L, translator);
        }

        private static int Result(IntPtr L, ObjectTranslator translator, object value)
        {
            translator.PushAny(L, value);
            return 1;
        }

        private static int CastToEnum(IntPtr L, ObjectTranslator translator, Type type)
        {
            LuaTypes luaType = LuaAPI.lua_type(L, 1);
            if (luaType == LuaTypes.LUA_TNUMBER)
            {
                return Result(L, translator, Enum.ToObject(type, LuaAPI.lua_toint64(L, 1)));
            }
            string name = luaType == LuaTypes.LUA_TSTRING ? LuaAPI.lua_tostring(L, 1) : null;
            if (name != null && Enum.GetNames(type).Contains(name))
            {
                return Result(L, translator, Enum.Parse(type, name));
            }
            return LuaAPI.luaL_error(L, name != null ? "invalid string for " + type.Name + "!" : "invalid lua type for " + type.Name + "! Expect number or string, got " + luaType);
        }

        /// <summary>A reflected method group (or constructors): picks the overload that fits the Lua arguments and calls it.</summary>
        private class ReflectionCall
        {
            private readonly ObjectTranslator m_Translator;
            private readonly Type m_Type;
            private readonly string m_Name;
            private readonly MethodBase[] m_Methods;
            private readonly bool m_IsInstance;

            public ReflectionCall(ObjectTranslator translator, Type type, string name, MethodBase[] methods, bool isInstance)
            {
                m_Translator = translator;
                m_Type = type;
                m_Name = name;
                m_Methods = methods;
                m_IsInstance = isInstance;
            }

            public int Invoke(IntPtr L)
            {
                bool isConstructor = m_Name == "constructor";
                int first = m_IsInstance || isConstructor ? 2 : 1;
                int count = LuaAPI.lua_gettop(L) - first + 1;
                object self = null;
                if (m_IsInstance)
                {
                    self = m_Translator.FastGetCSObj(L, 1);
                    if (!m_Type.IsInstanceOfType(self))
                    {
                        return LuaAPI.luaL_error(L, "invalid self for " + m_Type.Name + "." + m_Name + ", call it with ':'");
                    }
                }
                if (isConstructor && count == 0 && m_Type.IsValueType)
                {
                    return Result(L, m_Translator, Activator.CreateInstance(m_Type));
                }
                MethodBase best = null;
                int bestScore = -1;
                foreach (MethodBase method in m_Methods)
                {
                    int score = Score(L, method.GetParameters(), first, count);
                    if (score > bestScore)
                    {
                        best = method;
                        bestScore = score;
                    }
                }
                if (best == null)
                {
                    return LuaAPI.luaL_error(L, "invalid arguments to " + m_Type.Name + "." + m_Name + "!");
                }
                ParameterInfo[] ps = best.GetParameters();
                object[] args = new object[ps.Length];
                int arg = first;
                for (int i = 0; i < ps.Length; i++)
                {
                    Type pt = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
                    if (IsParams(ps[i]))
                    {
                        Array rest = Array.CreateInstance(pt.GetElementType(), Math.Max(0, first + count - arg));
                        for (int j = 0; j < rest.Length; j++)
                        {
                            rest.SetValue(m_Translator.GetObject(L, arg++, pt.GetElementType()), j);
                        }
                        args[i] = rest;
                    }
                    else if (ps[i].IsOut && ps[i].ParameterType.IsByRef)
                    {
                        args[i] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                    }
                    else if (arg < first + count)
                    {
                        args[i] = m_Translator.GetObject(L, arg++, pt);
                    }
                    else
                    {
                        args[i] = ps[i].DefaultValue;
                    }
                }
                object result;
                try
                {
                    result = isConstructor ? ((ConstructorInfo)best).Invoke(args) : best.Invoke(self, args);
                }
                catch (TargetInvocationException e)
                {
                    return LuaAPI.luaL_error(L, "c# exception:" + e.InnerException);
                }
                int n = 0;
                if (isConstructor || ((MethodInfo)best).ReturnType != typeof(void))
                {
                    m_Translator.PushAny(L, result);
                    n++;
                }
                for (int i = 0; i < ps.Length; i++)
                {
                    if (ps[i].ParameterType.IsByRef)
                    {
                        m_Translator.PushAny(L, args[i]);
                        n++;
                    }
                }
                return n;
            }

            private static bool IsParams(ParameterInfo p)
            {
                return p.ParameterType.IsArray && p.IsDefined(typeof(ParamArrayAttribute), false);
            }

            /// <summary>-1 when the arguments do not fit; otherwise higher for closer matches.</summary>
            private int Score(IntPtr L, ParameterInfo[] ps, int first, int count)
            {
                int score = 1;
                int arg = first;
                int end = first + count;
                foreach (ParameterInfo p in ps)
                {
                    Type pt = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                    if (IsParams(p))
                    {
                        for (; arg < end; arg++)
                        {
                            if (!m_Translator.Assignable(L, arg, pt.GetElementType()))
                            {
                                return -1;
                            }
                        }
                        continue;
                    }
                    if (p.IsOut && p.ParameterType.IsByRef)
                    {
                        continue;
                    }
                    if (arg >= end)
                    {
                        if (!p.HasDefaultValue)
                        {
                            return -1;
                        }
                        continue;
                    }
                    if (!m_Translator.Assignable(L, arg, pt))
                    {
                        return -1;
                    }
                    score += Exactness(L, arg, pt);
                    arg++;
                }
                return arg == end ? score : -1;
            }

            private int Exactness(IntPtr L, int idx, Type pt)
            {
                switch (LuaAPI.lua_type(L, idx))
                {
                    case LuaTypes.LUA_TNUMBER:
                        bool floating = pt == typeof(float) || pt == typeof(double);
                        return (LuaAPI.lua_isinteger(L, idx) != 0) != floating && pt != typeof(object) ? 2 : 0;
                    case LuaTypes.LUA_TSTRING:
                        return pt == typeof(string) ? 2 : 0;
                    case LuaTypes.LUA_TUSERDATA:
                        object obj = m_Translator.FastGetCSObj(L, idx);
                        return obj != null && obj.GetType() == pt ? 2 : 1;
                }
                return 1;
            }
        }
    }
}
