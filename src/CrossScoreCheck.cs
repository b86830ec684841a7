/*
 * Scores a car for passing fully through a trigger. The entry marks the car, and on exit it
 * receives a pass if the entry was seen, otherwise a failure. Either way the check then finishes
 * until Reset.
 */
using DG.Tweening;
using UnityEngine;

public class CrossScoreCheck : ScoreCheck
{
    [SerializeField] private Renderer m_ShowRender;
    public override void Reset(bool showCheck = false)
    {
        base.Reset(showCheck);
        // Restores the marker renderer that a passing exit hides.
        if(m_ShowRender != null)
            m_ShowRender.enabled = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if(m_IsFinish)
            return;

        if(!PltManager.I.IsRun)
            return;
        if(other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if(ShowCheck != null)
            {
                ShowCheck.enabled = true;
            }
            m_IsEnter = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(!PltManager.I.IsRun)
            return;
        if(m_IsFinish)
            return;
        if(other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if(ShowCheck != null)
            {
                ShowCheck.enabled = false;
            }
            CheckName.SetShowText(false);
            // The RouteCar sits on the parent of the car collider's transform.
            var car = other.transform.parent.GetComponent<RouteCar>();
            if(m_IsEnter)
            {
                if(m_ShowRender != null)
                    m_ShowRender.enabled = false;
                car.ReceiveScore(Score,CheckName.NowName);
            }
            else
            {
                // Reached when the exit comes without a recorded entry, for example when the car
                // entered before the run was active.
                car.ReceiveScore(Score,CheckName.NowName,false);
            }
            m_IsEnter = false;
            m_IsFinish = true;
        }
    }
}
