using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs each added DelayFunStruct once, DelayTime seconds after Add, on the main loop.
/// </summary>
public class DelayTimeexeManager : SingletonMono<DelayTimeexeManager>
{
    private readonly List<DelayFunStruct> m_Funs = new List<DelayFunStruct>();
    private readonly List<float> m_DueTimes = new List<float>();

    public void Add(DelayFunStruct fun)
    {
        m_Funs.Add(fun);
        m_DueTimes.Add(Time.time + fun.DelayTime);
    }

    /// <summary>
    /// Drops every pending function.
    /// </summary>
    public void Clear()
    {
        m_Funs.Clear();
        m_DueTimes.Clear();
    }

    void Update()
    {
        List<DelayFunStruct> due = null;
        for (int i = m_Funs.Count - 1; i >= 0; i--)
        {
            if (m_DueTimes[i] <= Time.time)
            {
                if (due == null)
                {
                    due = new List<DelayFunStruct>();
                }
                due.Insert(0, m_Funs[i]);
                m_Funs.RemoveAt(i);
                m_DueTimes.RemoveAt(i);
            }
        }
        if (due == null)
        {
            return;
        }
        // Taken out first, so a function may add itself again or Clear while running.
        for (int i = 0; i < due.Count; i++)
        {
            if (due[i].Fun != null)
            {
                due[i].Fun();
            }
        }
    }
}
