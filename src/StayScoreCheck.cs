/*
 * Passes a car that stays inside the trigger longer than InterTime seconds. The stay is timed on
 * the real-time clock, from the car's latest entry to its exit.
 */
using UnityEngine;

public class StayScoreCheck : ScoreCheck
{
    public float InterTime = 3;     //合格时间间隔 默认3秒

    private float m_EnterTime;
    void OnTriggerEnter(Collider other)
    {
        if (m_IsFinish)
            return;

        if (!PltManager.I.IsRun)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if (ShowCheck != null)
            {
                ShowCheck.enabled = true;
            }

            m_IsEnter = true;
            // Each entering car collider restarts the timer, so the stay is measured from the last
            // entry.
            m_EnterTime = Time.realtimeSinceStartup;
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if(!PltManager.I.IsRun)
            return;
        if(m_IsFinish)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if (ShowCheck != null)
            {
                ShowCheck.enabled = false;
            }
            CheckName.SetShowText(false);
            var car = other.transform.parent.GetComponent<RouteCar>();
            var stayTime = (Time.realtimeSinceStartup - m_EnterTime);
            Debug.Log("nowInterTime:"+stayTime);
            // The stay must be strictly longer than InterTime. With InterTime 3, entering at 10.0
            // and leaving at 12.5 gives 2.5 seconds and a failure.
            if (m_IsEnter&&stayTime>InterTime)
            {
                car.ReceiveScore(Score,CheckName.NowName);
            }
            else
            {
                car.ReceiveScore(Score,CheckName.NowName,false);
            }
            m_IsEnter = false;
            m_IsFinish = true;
        }
    }
}
