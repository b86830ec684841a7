/*
 * Turns pointer events on a UI object into click and hold callbacks. A click plays the object's
 * own AudioSource when sound is on, then calls the click delegate. A press shrinks the object and
 * reports true. The first release or exit after a press restores the scale and reports false.
 * Pointer down and Release share m_IsPress and the saved scale, so each press ends exactly once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 按钮：点击与按住回调
/// </summary>
public class SButtonUGUI : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private EventTriggerListener.VoidDelegate m_Click;
    private EventTriggerListener.BoolDelegate m_Press;
    private bool m_IsScale = true;
    private bool m_IsSound = true;
    private bool m_IsPress;
    private Vector3 m_Scale;

    /// <summary>
    /// 点击回调；isScale 按下时缩小，isSound 点击时播放物体上的 AudioSource
    /// </summary>
    public void SetClick(EventTriggerListener.VoidDelegate click, bool isScale = true, bool isSound = true)
    {
        m_Click = click;
        m_IsScale = isScale;
        m_IsSound = isSound;
    }

    /// <summary>
    /// 按住回调：按下 true，抬起或离开 false
    /// </summary>
    public void SetPress(EventTriggerListener.BoolDelegate press)
    {
        m_Press = press;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_IsSound)
        {
            AudioSource audio = GetComponent<AudioSource>();
            if (audio != null)
            {
                audio.Play();
            }
        }
        if (m_Click != null)
        {
            m_Click(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        m_IsPress = true;
        if (m_IsScale)
        {
            // Keeps the exact scale from before the press so Release can put it back without
            // dividing; for example, (1,1,1) becomes (0.9,0.9,0.9) and later returns to (1,1,1).
            m_Scale = transform.localScale;
            transform.localScale = m_Scale * 0.9f;
        }
        if (m_Press != null)
        {
            m_Press(gameObject, true);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Release();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Release();
    }

    void Release()
    {
        // Up and exit both land here, so without this guard a pointer leaving after a release
        // would restore the scale and report false a second time.
        if (!m_IsPress)
        {
            return;
        }
        m_IsPress = false;
        if (m_IsScale)
        {
            transform.localScale = m_Scale;
        }
        if (m_Press != null)
        {
            m_Press(gameObject, false);
        }
    }
}
