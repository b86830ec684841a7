// Stand-in for Unity's Object (name, null-on-destroy, Instantiate as a deep copy, Destroy, Find) and the serialization attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class Object
    {
        static int s_NextId;
        internal readonly int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
        internal bool m_Destroyed;
        internal string m_Name = "";

        public string name
        {
            get { Component c = this as Component; return c != null ? c.gameObject.m_Name : m_Name; }
            set { Component c = this as Component; if (c != null) c.gameObject.m_Name = value; else m_Name = value ?? ""; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return m_InstanceID; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        /// <summary>Takes effect at the end of the current frame (after t seconds of loop time when t &gt; 0).</summary>
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) UnityHost.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) UnityHost.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored and the object is destroyed just as
        /// DestroyImmediate(obj) would do it, whereas Unity refuses to destroy an asset unless that
        /// flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }
        /// <summary>Kept for API parity: the stand-in has no scene loading, so every object already survives.</summary>
        public static void DontDestroyOnLoad(Object target) { if (IsNull(target)) throw new ArgumentNullException("target"); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in UnityHost.FindAll(type, false)) return o;
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type) { return UnityHost.FindAll(type, false).ToArray(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return UnityHost.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(RefComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)NewInstance(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            GameObject root = CloneTree(srcGo, map, null);
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
            {
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            }
            root.m_Name = srcGo.m_Name + "(Clone)";
            Transform t = root.transform;
            if (parent != null) t.SetParentNoNotify(parent, worldSpace);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            root.m_ActiveSelf = srcGo.m_ActiveSelf;
            UnityHost.ActivationChanged(root, false);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, Transform parent)
        {
            var go = new GameObject(src.m_Name, src.transform.GetType(), false);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            if (parent != null) t.SetParentNoNotify(parent, false);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component nc = go.AddComponentInternal(c.GetType(), false);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children) CloneTree(child.gameObject, map, t);
            if (parent != null) go.m_ActiveSelf = src.m_ActiveSelf;
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Fields copied like Unity serializes: public or [SerializeField]; engine (stand-in) types copy all their state fields.</summary>
        static List<FieldInfo> SerializedFields(Type type)
        {
            lock (s_Fields)
            {
                List<FieldInfo> list;
                if (s_Fields.TryGetValue(type, out list)) return list;
                list = new List<FieldInfo>();
                Assembly engine = typeof(Object).Assembly;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (t == typeof(Object) || t == typeof(Component) || t == typeof(Transform) || t == typeof(MonoBehaviour)) continue;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == engine) list.Add(f);
                    }
                }
                s_Fields[type] = list;
                return list;
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v;
                if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out v)) f.SetValue(dst, v);
            }
        }

        static object NewInstance(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
        }

        /// <summary>False when Unity would not serialize the value (delegates, non-serializable classes): the copy keeps its own.</summary>
        static bool CopyValue(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            // A null field of a serializable class type stays null in the copy, whereas Unity's
            // serializer fills such a field with a new default instance.
            if (v == null) return !typeof(Delegate).IsAssignableFrom(declared);
            Type t = v.GetType();
            if (t.IsValueType || v is string) return true;
            if (v is Object)
            {
                object m;
                if (map.TryGetValue(v, out m)) result = m;
                return true;
            }
            if (v is Delegate || depth > 8) return false;
            if (v is Array a)
            {
                Type et = t.GetElementType();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (CopyValue(a.GetValue(i), et, map, depth + 1, out e)) na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e;
                    if (CopyValue(item, et, map, depth + 1, out e)) nl.Add(e);
                }
                result = nl;
                return true;
            }
            if (t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false)) return false;
            object copy;
            // A serializable class object met twice in one Instantiate maps to one shared copy
            // here. Unity's default serializer writes each field's value inline, so after Unity's
            // Instantiate two fields that shared one object hold two separate objects.
            if (map.TryGetValue(v, out copy))
            {
                result = copy;
                return true;
            }
            copy = NewInstance(t);
            map[v] = copy;
            CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }

        sealed class RefComparer : IEqualityComparer<object>
        {
            public static readonly RefComparer Instance = new RefComparer();
            public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
