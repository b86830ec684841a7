/*
 * Scores a car on its first contact with the trigger, without the false flag the other checks pass
 * for a failure, then runs the finish action if one is set.
 */
using UnityEngine;

public class TouchScoreCheck : ScoreCheck
{
    /// <summary>
    /// Also resets the finish action so a later contact can run it again.
    /// </summary>
    public override void Reset(bool showCheck = false)
    {
        base.Reset(showCheck);
        if (m_FinishAction != null)
        {
            m_FinishAction.Reset();
        }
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
            if (CheckName != null)
            {
                CheckName.SetShowText(false);
            }
            var car = other.transform.parent.GetComponent<RouteCar>();
            car.ReceiveScore(Score,CheckName != null ? CheckName.NowName : null);
            if (m_FinishAction != null)
                m_FinishAction.Exe();

            m_IsFinish = true;
        }
    }
}
