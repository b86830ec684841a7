// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent lists of listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners, called in the order they were added; a listener may remove itself while called.</summary>
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only runtime listeners are kept; Unity's UnityEvent also invokes persistent listeners
        /// set up in the Inspector.
        /// </summary>
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        protected void Add(Delegate d)
        {
            if (d == null)
            {
                throw new ArgumentNullException("call");
            }
            m_Listeners.Add(d);
        }

        protected void Remove(Delegate d)
        {
            m_Listeners.Remove(d);
        }

        protected Delegate[] Calls()
        {
            return m_Listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls())
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
