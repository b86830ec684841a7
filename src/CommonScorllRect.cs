/*
 * ScrollRect that forwards every scroll position change to a parameterless action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CommonScorllRect : ScrollRect
{
    private Action m_ValueChangeAction;

    public void SetValueChange(Action action)
    {
        m_ValueChangeAction = action;
       
        // The listener reads the field when it fires, so the action from the latest call is the
        // one invoked.
        onValueChanged.AddListener(
             (pos) =>
             {
                 if (m_ValueChangeAction != null)
                 {
                     m_ValueChangeAction();
                 }
             });
    }
}
