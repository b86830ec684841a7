// Stand-in for Unity's legacy Animation (clips of curves sampled onto the object as loop time passes), AnimationCurve and a plain Animator (state name and time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>Keys joined by cubic Hermite segments (their tangents), clamped outside the keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve(params Keyframe[] keys) { this.keys = (Keyframe[])keys.Clone(); Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }

        public int length { get { return keys.Length; } }

        public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
        {
            float s = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0;
            return new AnimationCurve(new Keyframe(t0, v0, 0, s), new Keyframe(t1, v1, s, 0));
        }

        public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }

        public float Evaluate(float t)
        {
            if (keys.Length == 0) return 0;
            // Times before the first key and after the last always give that key's value, whereas
            // Unity's AnimationCurve follows its preWrapMode and postWrapMode, which this stub
            // lacks.
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float d = b.time - a.time, u = d > 0 ? (t - a.time) / d : 1, u2 = u * u, u3 = u2 * u;
                return (2 * u3 - 3 * u2 + 1) * a.value + (u3 - 2 * u2 + u) * d * a.outTangent + (-2 * u3 + 3 * u2) * b.value + (u3 - u2) * d * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationClip : Object
    {
        [Serializable]
        class Binding
        {
            public string path;
            public string type;
            public string property;
            public AnimationCurve curve;
        }

        List<Binding> m_Bindings = new List<Binding>();
        float m_Length = -1;

        public bool legacy { get; set; } = true;
        public float frameRate { get; set; } = 60;
        public WrapMode wrapMode { get; set; }

        /// <summary>The last key time of its curves unless set by SetLength.</summary>
        public float length
        {
            get
            {
                if (m_Length >= 0) return m_Length;
                float l = 0;
                foreach (Binding b in m_Bindings) if (b.curve.length > 0) l = Math.Max(l, b.curve.keys[b.curve.length - 1].time);
                return l;
            }
        }

        /// <summary>Animates a property: Transform's localPosition/localScale/localEulerAngles/localRotation (".x" ...) or a float/bool field or property of the component type.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            m_Bindings.RemoveAll(b => b.path == relativePath && b.type == type.AssemblyQualifiedName && b.property == propertyName);
            if (curve != null) m_Bindings.Add(new Binding { path = relativePath, type = type.AssemblyQualifiedName, property = propertyName, curve = curve });
        }

        public void ClearCurves() { m_Bindings.Clear(); }

        public void SampleAnimation(GameObject go, float time)
        {
            foreach (Binding b in m_Bindings)
            {
                Transform t = string.IsNullOrEmpty(b.path) ? go.transform : go.transform.Find(b.path);
                Component c = t != null ? t.gameObject.GetComponent(Type.GetType(b.type)) : null;
                if (c != null) Apply(c, b.property, b.curve.Evaluate(time));
            }
        }

        static void Apply(Component c, string property, float v)
        {
            int dot = property.LastIndexOf('.');
            string member = dot > 0 ? property.Substring(0, dot) : property, part = dot > 0 ? property.Substring(dot + 1) : null;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            PropertyInfo p = c.GetType().GetProperty(member, flags);
            FieldInfo f = p == null ? c.GetType().GetField(member, flags) : null;
            // A member that is not found throws here, so one unresolved binding also stops every
            // later binding of the same SampleAnimation call, whereas Unity leaves a binding it
            // cannot resolve without effect.
            if (p == null && f == null) throw new MissingMemberException(c.GetType().Name, member);
            object value = p != null ? p.GetValue(c, null) : f.GetValue(c);
            if (part != null)
            {
                FieldInfo pf = value.GetType().GetField(part);
                object boxed = value;
                pf.SetValue(boxed, v);
                value = boxed;
            }
            else
            {
                value = value is bool ? (object)(v > 0.5f) : value is int ? (object)(int)Math.Round(v) : v;
            }
            if (p != null) p.SetValue(c, value, null);
            else f.SetValue(c, value);
        }
    }

    public class AnimationState
    {
        internal bool m_Playing;
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1;
        public float weight { get; set; } = 1;
        public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return length > 0 ? time / length : 0; } set { time = value * length; } }
    }

    public class Animation : Behaviour
    {
        List<AnimationClip> m_Clips = new List<AnimationClip>();
        List<string> m_Names = new List<string>();
        [NonSerialized] List<AnimationState> m_States;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        /// <summary>
        /// Stored but never read: every enabled Animation is stepped on each tick, unlike Unity,
        /// where BasedOnRenderers stops animating objects whose renderers are not visible.
        /// </summary>
        public AnimationCullingType cullingType { get; set; }

        List<AnimationState> States
        {
            get
            {
                if (m_States != null && m_States.Count == m_Clips.Count) return m_States;
                m_States = new List<AnimationState>();
                for (int i = 0; i < m_Clips.Count; i++) m_States.Add(new AnimationState { name = m_Names[i], clip = m_Clips[i], wrapMode = m_Clips[i].wrapMode });
                return m_States;
            }
        }

        public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }
        public bool isPlaying { get { return States.Exists(s => s.m_Playing); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.m_Playing; }
        public AnimationClip GetClip(string name) { int i = m_Names.IndexOf(name); return i >= 0 ? m_Clips[i] : null; }

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = m_Names.IndexOf(newName);
            if (i >= 0) m_Clips[i] = clip;
            else
            {
                m_Clips.Add(clip);
                m_Names.Add(newName);
            }
            m_States = null;
        }

        /// <summary>Plays the default clip (added under its own name if needed).</summary>
        public bool Play()
        {
            if (clip == null) return false;
            if (GetClip(clip.name) != clip) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState st = this[animation];
            if (st == null || !isActiveAndEnabled) return false;
            foreach (AnimationState s in States) s.m_Playing = false;
            if (!st.m_Playing) st.time = 0;
            st.m_Playing = true;
            st.clip.SampleAnimation(gameObject, st.time);
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in States)
            {
                s.m_Playing = false;
                s.time = 0;
            }
        }

        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.m_Playing = false; s.time = 0; } }

        /// <summary>Applies every playing state at its current time.</summary>
        public void Sample()
        {
            foreach (AnimationState s in States) if (s.m_Playing) s.clip.SampleAnimation(gameObject, s.time);
        }

        void Step(float dt)
        {
            foreach (AnimationState s in States)
            {
                if (!s.m_Playing) continue;
                float len = s.length, t = s.time + dt * s.speed;
                WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
                if (mode == WrapMode.Loop) t = len > 0 ? Mathf.Repeat(t, len) : 0;
                else if (mode == WrapMode.PingPong) t = len > 0 ? Mathf.PingPong(s.time + dt * s.speed, len) : 0;
                else if (t >= len)
                {
                    t = len;
                    if (mode != WrapMode.ClampForever) s.m_Playing = false;
                }
                s.time = mode == WrapMode.PingPong ? s.time + dt * s.speed : t;
                s.clip.SampleAnimation(gameObject, t);
                if (!s.m_Playing) s.time = 0;
            }
        }

        internal static void Tick(float dt)
        {
            foreach (Object o in UnityHost.FindAll(typeof(Animation), false))
            {
                var a = (Animation)o;
                if (!a.enabled) continue;
                if (a.playAutomatically && !a.m_AutoPlayed)
                {
                    a.m_AutoPlayed = true;
                    if (!a.isPlaying) a.Play();
                    continue;
                }
                a.Step(dt);
            }
            foreach (Object o in UnityHost.FindAll(typeof(Animator), false))
            {
                var an = (Animator)o;
                if (an.enabled) an.Step(dt);
            }
        }

        [NonSerialized] bool m_AutoPlayed;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
        public float speed { get; internal set; }
        /// <summary>
        /// Only the exact name given to Play matches here, while Unity's IsName also accepts the
        /// layer-qualified path such as "Base Layer.Idle".
        /// </summary>
        public bool IsName(string name) { return name == m_Name; }
    }

    /// <summary>Holds the current state by name; Play takes effect at the next animation step (as in Unity); each state lasts one second.</summary>
    public class Animator : Behaviour
    {
        const float StateLength = 1f;
        [NonSerialized] string m_State = "";
        [NonSerialized] float m_Time;
        [NonSerialized] string m_Pending;
        [NonSerialized] float m_PendingTime;

        public float speed { get; set; } = 1;

        /// <summary>
        /// layer is not used: the stub keeps one state for the whole Animator, where Unity keeps a
        /// current state for each layer.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            m_Pending = stateName;
            m_PendingTime = normalizedTime;
        }

        /// <summary>
        /// layerIndex is not read, so every index reports the same single state, whereas Unity
        /// reports the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State, normalizedTime = m_Time / StateLength, length = StateLength, speed = speed };
        }

        internal void Step(float dt)
        {
            if (m_Pending != null)
            {
                if (!float.IsNegativeInfinity(m_PendingTime)) m_Time = m_PendingTime * StateLength;
                else if (m_Pending != m_State) m_Time = 0;
                m_State = m_Pending;
                m_Pending = null;
                return;
            }
            m_Time += dt * speed;
        }
    }
}
