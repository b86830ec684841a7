// Stand-in for DOTween (DG.Tweening): tweens that the Unity stand-in's loop advances through UnityHost.TweenUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub has only two eases, while DOTween's Ease has many more, such as InOutSine and
    /// OutBack.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    /// <summary>
    /// DOTween's RotateMode also has FastBeyond360 and WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    /// <summary>One running tween: delay, duration, eased progress, loops, callbacks.</summary>
    public abstract class Tween
    {
        internal object m_Id;
        internal object m_Target;
        internal Ease m_Ease = Ease.OutQuad;
        internal float m_Duration;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal TweenCallback m_OnComplete;
        internal bool m_Active = true;
        internal bool m_Started;
        internal float m_Elapsed;
        internal Action<float> m_Apply;

        /// <summary>Reads the start value and returns the setter for an eased progress (0 start, 1 end).</summary>
        internal Func<Action<float>> m_Setup;

        internal void Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            float t = m_Elapsed - m_Delay;
            if (t < 0f)
            {
                return;
            }
            if (!m_Started)
            {
                m_Started = true;
                m_Apply = m_Setup();
            }
            int loop = m_Duration > 0f ? (int)(t / m_Duration) : int.MaxValue;
            if (m_Duration <= 0f || (m_Loops >= 0 && loop >= Math.Max(m_Loops, 1)))
            {
                Complete();
                return;
            }
            m_Apply(DOTween.Evaluate(m_Ease, (t - loop * m_Duration) / m_Duration));
        }

        internal void Complete()
        {
            if (!m_Started)
            {
                m_Started = true;
                m_Apply = m_Setup();
            }
            m_Apply(1f);
            m_Active = false;
            m_OnComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Func<Action<float>> setup)
        {
            m_Target = target;
            m_Duration = duration;
            m_Setup = setup;
            DOTween.Add(this);
        }
    }

    /// <summary>The tween list and its update on the host loop.</summary>
    public static class DOTween
    {
        private static readonly List<Tween> s_Tweens = new List<Tween>();
        private static bool s_Hooked;

        internal static void Add(Tween t)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                UnityHost.TweenUpdate += Update;
            }
            s_Tweens.Add(t);
        }

        private static void Update(float deltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Active && t.m_Target is UnityEngine.Object o && o == null)
                {
                    t.m_Active = false;
                }
                if (t.m_Active)
                {
                    t.Advance(deltaTime);
                }
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        /// <summary>Kills every tween whose id or target equals targetOrId; complete first sets their end values.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Active && (Equals(t.m_Id, targetOrId) || Equals(t.m_Target, targetOrId)))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        /// <summary>Tweens a float from what getter gives when the tween starts (after its delay) to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                float from = getter();
                return p => setter(from + (endValue - from) * p);
            });
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                default:
                    return t * (2f - t);
            }
        }
    }

    /// <summary>
    /// Only these six settings exist in this stub. DOTween's TweenSettingsExtensions also has
    /// SetUpdate, SetRelative, OnStart, OnUpdate and a SetLoops overload that takes a LoopType.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.m_Id = id; return t; }

        public static T SetTarget<T>(this T t, object target) where T : Tween { t.m_Target = target; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }

        /// <summary>loops -1 repeats forever; each loop restarts from the start value.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
    }

    /// <summary>
    /// This stub has only Kill and IsActive. DOTween's TweenExtensions also has Play, Pause,
    /// Restart, Complete and more, so a tween here cannot be paused or restarted.
    /// </summary>
    public static class TweenExtensions
    {
        /// <summary>Stops the tween; complete first sets its end value and runs OnComplete.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (!t.m_Active)
            {
                return;
            }
            if (complete)
            {
                t.Complete();
            }
            t.m_Active = false;
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.m_Active;
        }
    }

    /// <summary>The DO shortcuts on Unity components.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = from + (endValue - from) * p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = from + (endValue - from) * p;
            });
        }

        /// <summary>Fast: each Euler angle takes the shortest way to endValue; LocalAxisAdd: endValue is added in local axes.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                if (mode == RotateMode.LocalAxisAdd)
                {
                    Quaternion start = target.localRotation;
                    return p => target.localRotation = start * Quaternion.Euler(endValue * p);
                }
                Vector3 from = target.localEulerAngles;
                Vector3 by = new Vector3(Mathf.DeltaAngle(from.x, endValue.x), Mathf.DeltaAngle(from.y, endValue.y), Mathf.DeltaAngle(from.z, endValue.z));
                return p => target.localEulerAngles = from + by * p;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return p => target.alpha = from + (endValue - from) * p;
            });
        }

        /// <summary>Kills the tweens whose target is this component.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
