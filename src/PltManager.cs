using System;
using UnityEngine;

/// <summary>
/// The track run: the run clock and every zone (ScoreCheck) and score text (CheckName) of the scene.
/// </summary>
public class PltManager : SingletonMono<PltManager>
{
    /// <summary>
    /// Seconds since BeginCalcTime while the clock runs.
    /// </summary>
    public float NowRunTime;
    public ScoreCheck[] ScoreArry;
    public CheckName[] CheckNameArry;
    /// <summary>
    /// While false every zone ignores the car.
    /// </summary>
    public bool IsRun;
    /// <summary>
    /// True while the clock runs.
    /// </summary>
    public bool m_CanStartTime;
    private Action<int> m_NowTimeCallBack;
    private int m_LastSecond = -1;

    /// <summary>
    /// callBack gets the run time in whole seconds each time it changes.
    /// </summary>
    public void SetNowTimeCallBack(Action<int> callBack)
    {
        m_NowTimeCallBack = callBack;
    }

    /// <summary>
    /// Starts a run: the clock from 0, and the zones score.
    /// </summary>
    public void BeginCalcTime()
    {
        NowRunTime = 0;
        m_LastSecond = -1;
        m_CanStartTime = true;
        IsRun = true;
        ReportTime();
    }

    /// <summary>
    /// Ends the run: the clock stops at its time and the zones stop scoring.
    /// </summary>
    public void StopCalcTime()
    {
        m_CanStartTime = false;
        IsRun = false;
    }

    void Update()
    {
        if (!m_CanStartTime)
        {
            return;
        }
        NowRunTime += Time.deltaTime;
        ReportTime();
    }

    private void ReportTime()
    {
        int second = (int)NowRunTime;
        if (second == m_LastSecond)
        {
            return;
        }
        m_LastSecond = second;
        if (m_NowTimeCallBack != null)
        {
            m_NowTimeCallBack(second);
        }
    }

    /// <summary>
    /// Gathers the active zones and score texts of the scene.
    /// </summary>
    public void SerializScoreAndCheckName()
    {
        ScoreArry = FindObjectsOfType<ScoreCheck>();
        CheckNameArry = FindObjectsOfType<CheckName>();
    }

    /// <summary>
    /// Shows or hides the zone marks and their score texts.
    /// </summary>
    public void SetScoreState(bool state)
    {
        if (ScoreArry != null)
        {
            for (int i = 0; i < ScoreArry.Length; i++)
            {
                if (ScoreArry[i] != null)
                {
                    ScoreArry[i].SetShowCheckState(state);
                }
            }
        }
        SetShowText(state);
    }

    /// <summary>
    /// Back to before a run: clock stopped at 0, every zone ready to score again, score texts shown.
    /// </summary>
    public void Reset(bool showCheck = false)
    {
        if (ScoreArry == null)
        {
            SerializScoreAndCheckName();
        }
        StopCalcTime();
        NowRunTime = 0;
        m_LastSecond = -1;
        for (int i = 0; i < ScoreArry.Length; i++)
        {
            if (ScoreArry[i] != null)
            {
                ScoreArry[i].Reset(showCheck);
            }
        }
        SetShowText(true);
    }

    /// <summary>
    /// Removes the score texts.
    /// </summary>
    public void DeleteScore()
    {
        if (CheckNameArry == null)
        {
            return;
        }
        for (int i = 0; i < CheckNameArry.Length; i++)
        {
            if (CheckNameArry[i] != null)
            {
                CheckNameArry[i].DeleteText();
            }
        }
    }

    private void SetShowText(bool state)
    {
        if (CheckNameArry == null)
        {
            return;
        }
        for (int i = 0; i < CheckNameArry.Length; i++)
        {
            if (CheckNameArry[i] != null)
            {
                CheckNameArry[i].SetShowText(state);
            }
        }
    }
}
