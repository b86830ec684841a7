using System;
using System.Collections.Generic;

/// <summary>
/// Event hub: listeners added under an event name are called with the data of each DispatchEvent.
/// </summary>
public class DispatchManager
{
    private static DispatchManager m_Instance;
    private readonly Dictionary<string, List<Action<object>>> m_Listeners = new Dictionary<string, List<Action<object>>>();

    /// <summary>
    /// The one instance, made on first call.
    /// </summary>
    public static DispatchManager CreateInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new DispatchManager();
        }
        return m_Instance;
    }

    public void AddEventListener(string eventName, Action<object> listener)
    {
        List<Action<object>> list;
        if (!m_Listeners.TryGetValue(eventName, out list))
        {
            list = new List<Action<object>>();
            m_Listeners[eventName] = list;
        }
        list.Add(listener);
    }

    /// <summary>
    /// Calls every listener of eventName with data.
    /// </summary>
    public void DispatchEvent(string eventName, object data = null)
    {
        List<Action<object>> list;
        if (!m_Listeners.TryGetValue(eventName, out list))
        {
            return;
        }
        foreach (var listener in list.ToArray())
        {
            listener(data);
        }
    }
}
