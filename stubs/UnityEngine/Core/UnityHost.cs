// Stand-in for Unity's player loop: the host (tests, example) steps frames; scripts get Unity's messages in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class UnityHost
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Queue<Action> s_Posted = new Queue<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly object[] s_NoArgs = new object[0];
        static double s_FixedAccum;

        /// <summary>Engine components (video, audio, web requests...) advance here each frame, before Update.</summary>
        public static event Action<float> EngineUpdate;
        /// <summary>The DOTween stand-in advances here, after coroutines and before LateUpdate.</summary>
        public static event Action<float> TweenUpdate;

        /// <summary>One frame: posted actions, Start, FixedUpdate + triggers, EngineUpdate, Update, coroutines, TweenUpdate, animations, LateUpdate, OnGUI, end of frame, pending destroys.</summary>
        public static void Step(float deltaTime = 0.02f)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            RunPosted();
            StartPending();
            s_FixedAccum += deltaTime * Time.timeScale;
            // Fixed steps catch up with no upper limit per frame, so one large deltaTime runs
            // FixedUpdate many times in a single Step, while Unity caps the catch-up through
            // Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && s_FixedAccum >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedAccum -= Time.fixedDeltaTime;
                Time.s_InFixed = true;
                try
                {
                    ForEach("FixedUpdate");
                    Physics.UpdateTriggers();
                }
                finally
                {
                    Time.s_InFixed = false;
                }
            }
            EngineUpdate?.Invoke(Time.deltaTime);
            ForEach("Update");
            RunCoroutines(false);
            TweenUpdate?.Invoke(Time.deltaTime);
            Animation.Tick(Time.deltaTime);
            ForEach("LateUpdate");
            // OnGUI is sent once per frame in this stub, while Unity sends it at least twice a
            // frame (for the Layout and Repaint events) and again for each input event.
            ForEach("OnGUI");
            RunCoroutines(true);
            RunDestroys();
        }

        public static void Run(int frames, float deltaTime = 0.02f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Steps whole frames until at least that much loop time has passed.</summary>
        public static void RunSeconds(float seconds, float deltaTime = 0.02f)
        {
            Run((int)Math.Ceiling(seconds / deltaTime - 1e-4), deltaTime);
        }

        /// <summary>Destroys every object (OnDisable/OnDestroy run) and clears time, input, coroutines, posted actions, Resources and asset bundles.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.transform.m_Parent == null) DestroyNow(go);
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Destroys.Clear();
            lock (s_Posted) s_Posted.Clear();
            s_FixedAccum = 0;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            GUI.Reset();
            Resources.Clear();
            AssetBundle.Clear();
            Screen.SetResolution(1920, 1080, false);
        }

        /// <summary>Sends OnApplicationQuit to every MonoBehaviour and saves PlayerPrefs.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent and PlayerPrefs saved. Unity then tears the scene
            // down with OnDisable and OnDestroy, but this stub disables and destroys nothing here.
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed) Call(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        /// <summary>Thread-safe: the action runs on the loop at the start of the next Step.</summary>
        public static void Post(Action action)
        {
            lock (s_Posted) s_Posted.Enqueue(action);
        }

        static void RunPosted()
        {
            Action[] actions;
            lock (s_Posted)
            {
                actions = s_Posted.ToArray();
                s_Posted.Clear();
            }
            foreach (Action a in actions)
            {
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        /// <summary>Takes a game object out of the scene to be an asset (prefab): no messages, not found; Instantiate makes live copies.</summary>
        internal static void MakeAsset(GameObject go)
        {
            if (go.m_IsAsset) return;
            if (go.activeInHierarchy) Walk(go, false, true);
            go.transform.SetParentNoNotify(null, true);
            go.m_IsAsset = true;
            Unregister(go);
        }

        static void Unregister(GameObject go)
        {
            s_Objects.Remove(go);
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)c);
            }
            foreach (Transform t in go.transform.m_Children) Unregister(t.gameObject);
        }
        internal static List<GameObject> Objects() { return new List<GameObject>(s_Objects); }

        internal static int RootIndex(Transform t) { return s_Objects.FindAll(o => o.transform.m_Parent == null).IndexOf(t.gameObject); }

        internal static void SetRootIndex(Transform t, int index)
        {
            List<GameObject> roots = s_Objects.FindAll(o => o.transform.m_Parent == null);
            s_Objects.Remove(t.gameObject);
            roots.Remove(t.gameObject);
            index = Mathf.Clamp(index, 0, roots.Count);
            s_Objects.Insert(index < roots.Count ? s_Objects.IndexOf(roots[index]) : s_Objects.Count, t.gameObject);
        }

        /// <summary>Live objects of that type on active game objects (or game objects themselves), in creation order.</summary>
        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
                }
            }
            return found;
        }

        internal static void Added(Component c, bool active)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            s_Behaviours.Add(mb);
            if (active) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (!mb.m_Destroyed && mb.enabled && !mb.m_OnEnabled && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnabled) return;
            mb.m_OnEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (go.activeInHierarchy != wasActive) Walk(go, !wasActive, true);
        }

        static void Walk(GameObject go, bool activating, bool root)
        {
            if (!root && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (activating)
                {
                    if (go.activeInHierarchy) AwakeAndEnable(mb);
                }
                else
                {
                    Disable(mb);
                    StopCoroutines(mb, x => true);
                }
            }
            foreach (Transform t in go.transform.m_Children.ToArray()) Walk(t.gameObject, activating, false);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, double> kv in s_Destroys.ToArray())
            {
                if (kv.Value > Time.s_Time + 1e-9) continue;
                s_Destroys.Remove(kv);
                if (kv.Key) DestroyNow(kv.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Walk(go, false, true);
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                DestroyTree(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject instead.");
            }
            else if (c != null)
            {
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                StopCoroutines(mb, x => true);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.m_OnEnabled || mb.m_Started) continue;
                mb.m_Started = true;
                var routine = Call(mb, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, "Start");
            }
        }

        static void ForEach(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_OnEnabled && mb.m_Started) Call(mb, method);
            }
        }

        /// <summary>Finds a method of that name and parameter count on the type or its bases (any access level); cached.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            lock (s_Methods)
            {
                MethodInfo found;
                if (s_Methods.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                s_Methods[key] = found;
                return found;
            }
        }

        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(mb, m, s_NoArgs);
        }

        /// <summary>Sends a one-argument message (OnTriggerEnter(Collider)...) to a behaviour of an active object (enabled only unless evenDisabled).</summary>
        internal static void Send(MonoBehaviour mb, string name, object arg, bool evenDisabled)
        {
            if (mb.m_Destroyed || !mb.m_Awoken || !(mb.m_OnEnabled || evenDisabled && mb.gameObject.activeInHierarchy)) return;
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m != null) Invoke(mb, m, new[] { arg });
        }

        internal static bool Message(MonoBehaviour mb, string name, object value)
        {
            MethodInfo one = FindMethod(mb.GetType(), name, 1), none = FindMethod(mb.GetType(), name, 0);
            MethodInfo m = value != null ? one ?? none : none ?? one;
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : s_NoArgs);
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(mb, routine, methodName);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == mb && match(c)) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) Finish(c);
                    continue;
                }
                object cur = top.Current;
                var nested = cur as IEnumerator;
                if (nested != null)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = cur;
                c.m_Frame = Time.frameCount;
                var w = cur as WaitForSeconds;
                c.m_Until = w != null ? Time.s_Time + w.m_Seconds : 0;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || c.m_Frame >= Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.s_Time >= c.m_Until - 1e-7;
            var other = w as Coroutine;
            if (other != null) return other.m_Done;
            var op = w as AsyncOperation;
            return op == null || op.isDone;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (!c.m_Done && Ready(c, endOfFrame)) Advance(c);
            }
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Root;
        internal readonly string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal double m_Until;
        internal int m_Frame;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
        {
            m_Owner = owner;
            m_Root = root;
            m_MethodName = methodName;
            m_Stack.Push(root);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Yielded, it is run as a nested IEnumerator: waits a frame at a time while keepWaiting.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public static class Time
    {
        internal static double s_Time;
        internal static bool s_InFixed;
        static double s_Realtime;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static double s_Unscaled;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float unscaledTime { get { return (float)s_Unscaled; } }
        /// <summary>
        /// This value advances only by the stepped deltaTime, unlike Unity, where it follows
        /// wall-clock time. Here it changes exactly as unscaledTime does.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
        public static float timeSinceLevelLoad { get { return (float)s_Time; } }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * timeScale;
            s_Time += s_DeltaTime;
            s_Unscaled += dt;
            s_Realtime += dt;
        }

        internal static void Reset()
        {
            s_Time = s_Realtime = s_Unscaled = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
