/*
 * A Toggle that registers value-change listeners through SetChangeAction, and Clear removes all
 * the listeners added at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
/// <summary>
/// 扩展的toggle,为了不破坏原有的
/// </summary>
public class UGUIToggle : Toggle
{
    UnityAction<bool> OnChangeAction;
    void Start()
    {

    }
    public void SetChangeAction(UnityAction<bool> changeAction)
    {
        // Each call adds another listener. Earlier ones stay on onValueChanged until Clear, though
        // the field keeps only the latest.
        OnChangeAction = changeAction;
        this.onValueChanged.AddListener(OnChangeAction);

    }

    public void Clear()
    {
        OnChangeAction = null;
        this.onValueChanged.RemoveAllListeners();
    }
}
