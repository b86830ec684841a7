/*
 * Start records each transform's local position. Exe moves every transform from its recorded start
 * to the paired target through AnimationUtil.SimpleMove with linear easing. Reset snaps them back.
 */
using DG.Tweening;
using UnityEngine;

public class MoveAction : BaseAction
{
    public Transform[] m_MoveTrs;
    public Vector3[] m_MoveTargetLocalPos;
    private Vector3[] m_StartLocalPos;


    void Start()
    {
        // Transforms and targets are paired by index, so the arrays need equal length. A mismatch
        // is only logged.
        if (m_MoveTrs.Length!= m_MoveTargetLocalPos.Length)
        {
            Debug.LogError("物体和移动的位置不匹配");
        }

        // Start must run before Exe or Reset, since both read these recorded positions.
        m_StartLocalPos = new Vector3[m_MoveTrs.Length];
        for (int i = 0; i < m_StartLocalPos.Length; i++)
        {
            m_StartLocalPos[i] = m_MoveTrs[i].localPosition;
        }
    }


    public override void Exe()
    {
        for (int i = 0; i < m_MoveTrs.Length; i++)
        {
            AnimationUtil.SimpleMove(m_MoveTrs[i], m_StartLocalPos[i], m_MoveTargetLocalPos[i], 0.5f, 0, true, Ease.Linear);
        }
    }

    public override void Reset()
    {
        for (int i = 0; i < m_MoveTrs.Length; i++)
        {
            m_MoveTrs[i].localPosition = m_StartLocalPos[i];
        }
    }

}
