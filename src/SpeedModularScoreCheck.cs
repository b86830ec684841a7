/*
 * Scores a car on its speed. The condition chosen by CheckType is tested when a car collider
 * enters and again when it exits, and the car passes only if the condition held both times.
 */
using UnityEngine;

public class SpeedModularScoreCheck : ScoreCheck
{
    public int Speed;
    public int CheckType = 1; //检测类型：1：小于检测速度合格，2：大于检测速度合格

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
            var car = other.transform.parent.GetComponent<RouteCar>();
            var wheelData = car.GetWheelData();
            // Speed is the mean of the first two wheel values. For example, with Speed 20 and
            // CheckType 1, values 18 and 20 give 19, which is below 20 and qualifies.
            var speed = (wheelData[0] + wheelData[1]) / 2;
            // Equal speed qualifies for neither type. Any CheckType other than 1 or 2 never sets
            // m_IsEnter, so the exit scores a failure.
            if (CheckType == 1)
            {
                if (speed < Speed)
                {
                    m_IsEnter = true;
                }
            }else if (CheckType == 2)
            {
                if (speed > Speed)
                {
                    m_IsEnter = true;
                }
            }

        }
    }

    void OnTriggerExit(Collider other)
    {
        if(m_IsFinish)
            return;

        if(!PltManager.I.IsRun)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if (ShowCheck != null)
            {
                ShowCheck.enabled = false;
            }
            CheckName.SetShowText(false);
            var car = other.transform.parent.GetComponent<RouteCar>();
            var wheelData = car.GetWheelData();
            var speed = (wheelData[0] + wheelData[1]) / 2;
            // Entry only ever sets m_IsEnter and never clears it, so one qualifying entry of any
            // car collider satisfies the first half of the test.
            if (m_IsEnter)
            {
                if (CheckType == 1)
                {
                    if (speed < Speed)
                    {
                        car.ReceiveScore(Score,CheckName.NowName);
                    }
                    else
                    {
                        car.ReceiveScore(Score,CheckName.NowName,false);   
                    }
                }else if(CheckType == 2)
                {
                    if (speed > Speed)
                    {
                        car.ReceiveScore(Score,CheckName.NowName);
                    }
                    else
                    {
                        car.ReceiveScore(Score,CheckName.NowName,false);   
                    }
                }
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
