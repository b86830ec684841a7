/*
 * Shared base for trigger checks. Subclasses set m_IsEnter while a car is inside and set
 * m_IsFinish once they score, which blocks further scoring until Reset clears both flags and sets
 * the marker's visibility.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class ScoreCheck : MonoBehaviour
{
    public MeshRenderer ShowCheck;
    public int Score=100;
    public CheckName CheckName;
    protected bool m_IsFinish =false;
    protected bool m_IsEnter = false;
    public BaseAction m_FinishAction;

    public virtual void Start()
    {
        if (CheckName != null)
        {
            CheckName.InitShowText(Score);
        }
    }
    public void SetShowCheckState(bool state)
    {
        if(ShowCheck != null)
        {
            ShowCheck.enabled = state;
        }
    }

    public virtual void Reset(bool showCheck = false)
    {
        m_IsEnter = false;
        m_IsFinish = false;
        SetShowCheckState(showCheck);
    }
}
