/*
 * Awards Score to a car once, through one of two paths: any listed TouchCheck reporting a touch,
 * or a car-layer collider leaving this trigger. A car entering enables ShowCheck and sets
 * m_IsEnter, and on exit that flag is passed as the third argument of ReceiveScore. m_IsFinish
 * gates every path, so only the first award counts. Nothing runs while PltManager's IsRun is
 * false.
 */
using UnityEngine;

public class CrossOverScoreCheck : ScoreCheck
{
    public TouchCheck[] TouchCheck;

    private void OnTriggerEnter(Collider other)
    {
        if (m_IsFinish)
            return;
        if (!SingletonMono<PltManager>.I.IsRun)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if (ShowCheck != null)
                ShowCheck.enabled = true;
            m_IsEnter = true;
        }
    }

    /// <summary>
    /// Scans in array order and returns the first non-null entry with IsTouch set, or null if none
    /// has it.
    /// </summary>
    TouchCheck CheckIsTouch()
    {
        for (int i = 0; i < TouchCheck.Length; i++)
        {
            if (TouchCheck[i] != null && TouchCheck[i].IsTouch)
            {
                return TouchCheck[i];
            }
        }
        return null;
    }

    void Update()
    {
        if (!SingletonMono<PltManager>.I.IsRun)
            return;
        var touched= CheckIsTouch();
        if (touched!=null)
        {
            if (touched.Car!=null)
            {
                if (!m_IsFinish)
                {
                    // The flag is set before awarding, so a touch held over later frames scores
                    // only once.
                    m_IsFinish = true;
                    touched.Car.ReceiveScore(Score, this.CheckName.NowName, false, null);
                }
            }
        }
      
    }

    private void OnTriggerExit(Collider other)
    {
        if (m_IsFinish)
            return;
        if (!SingletonMono<PltManager>.I.IsRun)
            return;
        if (other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if (ShowCheck != null)
                ShowCheck.enabled = false;
            this.CheckName.SetShowText(false);
            // RouteCar is read from the parent of the collider that left, so the collider has to
            // sit on a child of the car.
            var car = other.transform.parent.GetComponent<RouteCar>();
            // True only if this check saw the car enter while running and not yet finished.
            if (m_IsEnter)
            {
                car.ReceiveScore(Score, this.CheckName.NowName, true, null);
            }
            else
            {
                car.ReceiveScore(Score, this.CheckName.NowName, false, null);
            }

            m_IsEnter = false;
            m_IsFinish = true;
        }
    }

    public override void Reset(bool showCheck = false)
    {
        base.Reset(showCheck);
        if (TouchCheck != null)
        {
            for (int i = 0; i < TouchCheck.Length; i++)
            {
                if (TouchCheck[i] != null)
                {
                    // Each non-null TouchCheck is reset after the base state.
                    TouchCheck[i].Reset();
                }
            }
        }
    }
}
