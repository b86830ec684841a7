/*
 * Pointer listener added to a UI object through Get, which reuses an existing one. It reports
 * presses and releases through onPress, and reports the pointer leaving while held through
 * onDragOut.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// UI 事件监听：按下/抬起、拖动、拖出
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    /// <summary>
    /// 按住时指针离开
    /// </summary>
    public VoidDelegate onDragOut;
    /// <summary>
    /// 按下为 true，抬起为 false
    /// </summary>
    public BoolDelegate onPress;

    /// <summary>
    /// Set on pointer down and cleared on pointer up, so an exit counts as a drag out only between
    /// the two.
    /// </summary>
    private bool m_IsPress;

    /// <summary>
    /// 取得物体上的监听，没有就添加
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_IsPress = true;
        if (onPress != null)
        {
            onPress(gameObject, true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        m_IsPress = false;
        if (onPress != null)
        {
            onPress(gameObject, false);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Nothing is called when no listener is set or the pointer is not held.
        if (m_IsPress && onDragOut != null)
        {
            onDragOut(gameObject);
        }
    }
}
