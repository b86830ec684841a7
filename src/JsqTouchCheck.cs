/*
 * Runs a four-step rotation cycle on m_CheckTr, one 90-degree turn every three seconds, and scores
 * the car on first contact. The car passes only while step 0 is showing. Start captures the base
 * check name and starts the cycle. Reset and Start share InitData, which restores the door
 * colliders, kills the tween by id 666 and restarts from step 0. Contact stops the cycle and
 * freezes the rotation where it is.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class JsqTouchCheck : ScoreCheck
{
    public Transform m_CheckTr;
    private float m_StartAngle = 270;
    public GameObject m_Door;
    private bool m_Success;
    private Coroutine m_NowCoroutine;
    private string m_CheckName = string.Empty;

    private MeshCollider[] m_DoorColliders;
    public override void Reset(bool showCheck = false)
    {
        base.Reset(showCheck);
        InitData();
    }

    private void InitData()
    {
        m_Success = false;
        m_StartAngle = 270;
        if (m_NowCoroutine != null)
        {
            StopCoroutine(m_NowCoroutine);
        }

        if (m_FinishAction!=null)
        {
            m_FinishAction.Reset();
        }

        if (m_DoorColliders != null)
        {
            for (int i = 0; i < m_DoorColliders.Length; i++)
            {
                m_DoorColliders[i].enabled = true;
            }
        }
        
        DOTween.Kill(666);
        CheckName.NowName = m_CheckName;
        m_NowCoroutine = StartCoroutine(StartRouteAni());
    }
    public override void Start()
    {
        base.Start();
        m_DoorColliders = m_Door.GetComponents<MeshCollider>();
        // Read before InitData so the step suffix is appended to the bare name rather than to an
        // already suffixed one.
        m_CheckName = CheckName.NowName;
        InitData();
    }
    public IEnumerator StartRouteAni(int index = 0)
    {
        // After step 3 the cycle wraps back to step 0.
        if (index > 3)
        {
            index = 0;
        }

        if(index == 0)
        {
            m_Success = true;
        }
        else
        {
            m_Success = false;
        }
        // With m_StartAngle 270: step 0 gives 270, step 1 gives 360, step 2 gives 450 and step 3
        // gives 540 degrees around local Z.
        int endZAngle = (int) Math.Floor(m_StartAngle + 90 * index);
        Vector3 endAngles = new Vector3(0, 0, endZAngle);
        // Appends _A for step 0, up to _D for step 3.
        CheckName.NowName = m_CheckName+"_"+Convert.ToChar(index+65);
        m_CheckTr.DOLocalRotate(endAngles, 0.5f, RotateMode.Fast).SetEase(Ease.Linear).SetId(666);
        yield return new WaitForSeconds(3);
        // Each step starts the next as a new coroutine, so m_NowCoroutine holds the latest one for
        // StopCoroutine.
        m_NowCoroutine = StartCoroutine(StartRouteAni(index+1));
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
            // Uses the step shown at the moment of contact, and the finish action runs only on a
            // pass.
            car.ReceiveScore(Score, CheckName.NowName, m_Success);
            if (m_FinishAction != null && m_Success)
                m_FinishAction.Exe();

            if (m_DoorColliders != null)
            {
                for (int i = 0; i < m_DoorColliders.Length; i++)
                {
                    m_DoorColliders[i].enabled = false;
                }
            }
            StopCoroutine(m_NowCoroutine);
            DOTween.Kill(666);
            m_IsFinish = true;
        }
    }
}
