using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonScorllRect : ScrollRect
{
    private Action m_EndAction;

    /// <summary>
    /// Each call adds another listener, and every listener runs the latest action.
    /// </summary>
    public void SetValueChange(Action action)
    {
        m_EndAction = action;
       
        onValueChanged.AddListener(
             (pos) =>
             {
                 if (m_EndAction != null)
                 {
                     m_EndAction();
                 }
             });
    }
}
