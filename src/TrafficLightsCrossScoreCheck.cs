/*
 * Cycles three light objects through red, green and yellow on the real-time clock, and sets the
 * check name to match the phase. A car passes only if green was showing when it entered the
 * trigger. Start validates the lights, begins with red and draws the phase lengths. Update
 * switches phases, and the trigger handlers score once until Reset.
 */
using UnityEngine;

public class TrafficLightsCrossScoreCheck : ScoreCheck
{
    public GameObject RedObj;
    public GameObject YellowObj;
    public GameObject GreenObj;

    private float m_StartTime;
    private float m_RedTime = 10;
    private float m_GreenTime = 20;
    private float m_YellowTime = 3;
    public override void Start()
    {
        base.Start();
        if (RedObj == null || YellowObj == null || GreenObj == null)
        {
            Debug.LogError("红绿灯设置错误");
            return;
        }
        CheckName.NowName = "61";
        RedObj.SetActive(true);
        YellowObj.SetActive(false);
        GreenObj.SetActive(false);
        m_StartTime = Time.realtimeSinceStartup;
        // The integer Range excludes its maximum, so red lasts 6 to 10 whole seconds and yellow
        // lasts 3 or 4.
        m_RedTime = Random.Range(6, 11);
        m_GreenTime = Random.Range(25, 21);
        m_YellowTime = Random.Range(3, 5);
    }

    private void Update()
    {
        float nowTime = Time.realtimeSinceStartup - m_StartTime;
        // Until the red time passes, no branch matches and the red state set in Start or on the
        // last wrap stays. A time exactly on a boundary also matches no branch for that frame.
        if (nowTime > m_RedTime && nowTime < m_RedTime + m_GreenTime)
        {
            CheckName.NowName = "62";
            RedObj.SetActive(false);
            YellowObj.SetActive(false);
            GreenObj.SetActive(true);
        }else if(nowTime > m_RedTime + m_GreenTime && nowTime < m_RedTime + m_GreenTime + m_YellowTime)
        {
            CheckName.NowName = "63";
            RedObj.SetActive(false);
            YellowObj.SetActive(true);
            GreenObj.SetActive(false);
        }
        else if (nowTime > m_RedTime + m_GreenTime + m_YellowTime)
        {
            // After yellow, the cycle wraps back to red and restarts the timer from now.
            CheckName.NowName = "61";
            RedObj.SetActive(true);
            YellowObj.SetActive(false);
            GreenObj.SetActive(false);
            m_StartTime = Time.realtimeSinceStartup;
            nowTime = 0;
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
            // Entering on red or yellow fails and finishes the check at once, so the exit handler
            // then does nothing.
            if (GreenObj.activeInHierarchy)
            {
                m_IsEnter = true;
            }
            else
            {
                var car = other.transform.parent.GetComponent<RouteCar>();
                car.ReceiveScore(Score,CheckName.NowName,false);
                m_IsFinish = true;
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(m_IsFinish)
            return;

        if(!PltManager.I.IsRun)
            return;
        if(other.gameObject.layer == LayerMask.NameToLayer("car"))
        {
            if(ShowCheck != null)
            {
                ShowCheck.enabled = false;
            }
            CheckName.SetShowText(false);
            var car = other.transform.parent.GetComponent<RouteCar>();
            // The light at exit is not consulted; only the state at entry decides.
            if (m_IsEnter)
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
