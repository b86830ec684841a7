/*
 * Adds value, drag-start and drag-end callbacks to a Slider. The value listener is registered only
 * once and reads whichever action was set last, while the start and end callbacks follow
 * Selectable's isPointerDown flag.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 扩展的 Slider：值改变、按下开始拖动、松开结束拖动的回调
/// </summary>
public class UGUISlider : Slider
{
    private Action<float> m_ChangeAction;
    private Action m_FinishAction;
    private Action m_StartAction;
    private bool m_IsListen;

    public void SetSliderChangeActionAndFinishAction(Action<float> changeAction, Action finishAction)
    {
        m_ChangeAction = changeAction;
        m_FinishAction = finishAction;
        if (!m_IsListen)
        {
            m_IsListen = true;
            onValueChanged.AddListener(v =>
            {
                if (m_ChangeAction != null)
                {
                    m_ChangeAction(v);
                }
            });
        }
    }

    public void SetStartAction(Action startAction)
    {
        m_StartAction = startAction;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // Checked after base runs, so the start action fires only when the base class accepted the
        // press.
        if (isPointerDown && m_StartAction != null)
        {
            m_StartAction();
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // Captured before base clears it, so the finish action fires only for a press that was
        // accepted and has now ended.
        bool wasDown = isPointerDown;
        base.OnPointerUp(eventData);
        if (wasDown && !isPointerDown && m_FinishAction != null)
        {
            m_FinishAction();
        }
    }
}
