/*
 * Turns a pointer drag over a UI canvas into a drawn path and a list of timed movement steps. A
 * press clears earlier state and puts the m_RoleTr marker under the pointer. Each drag event
 * appends the pointer's canvas-local position to m_LinePointPos and to the LineRenderer. Release
 * turns those points into consecutive segments, which CalcData converts to LineStruct entries
 * passed to the callback given in InitDrawLine. DragOut stops point collection until the next
 * press or Clear, and TestStart and SetIndex move the marker along the stored points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DrawLineLR : MonoBehaviour
{

    [SerializeField] LineRenderer m_lineRender;
    /// <summary>
    /// Marker placed at the press point and moved to stored points by SetIndex and TestStart;
    /// InitDrawLine hides it and a press shows it again.
    /// </summary>
    [SerializeField] Transform m_RoleTr;


    RectTransform m_CanvasRTr;
    /// <summary>
    /// Canvas-local points in draw order, one per accepted drag event; the LineRenderer holds the
    /// same points at the same indices.
    /// </summary>
    List<Vector3> m_LinePointPos = new List<Vector3>();

    List<Vector2> m_SegmentDirs = new List<Vector2>();
    List<Vector3> m_AccrateLs = new List<Vector3>();
    Camera m_UICamera;

    EventTriggerDragListener m_DragListener;
    private Action<List<LineStruct>> m_CallBack;
    private EventTriggerListener.BoolDelegate m_PressAction;
    /// <summary>
    /// These three values are used only in CalcData's time formulas; with them a straight segment's
    /// time reduces to segLength / (40π), and a 180° reversal's turn time to 1.5.
    /// </summary>
    float m_D = 60f;
    float m_L = 120f;
    float m_V = 40f;
    /// <summary>
    /// Reset to true by Clear and set to false by DragOut, so one pointer leaving the area ends
    /// drawing until the next press.
    /// </summary>
    bool m_CanDraw;
    /// <summary>
    /// Next point index for TestStart; Clear resets it to 0.
    /// </summary>
    int m_index;
    // Start is called before the first frame update
    void Start()
    {
        m_DragListener = gameObject.GetComponent<EventTriggerDragListener>();
        if (m_DragListener != null)
        {
            m_DragListener.onDrag = DragMove;
            m_DragListener.onDragOut = DragOut;
            m_DragListener.onPress = OnPress;
        }
        m_CanvasRTr = gameObject.GetComponent<RectTransform>();
        // GameObject.Find needs this exact hierarchy path, so that object must exist when Start
        // runs.
        m_UICamera = GameObject.Find("DontDestroy/UICamera").GetComponent<Camera>();

        // Local space makes the canvas-local points from Util.GetLocalPosition line up relative to
        // the renderer's own transform.
        m_lineRender.useWorldSpace = false;
        m_lineRender.startWidth = 0.02f;
        m_lineRender.endWidth = 0.02f;
        m_lineRender.sortingOrder = 1;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Steps the marker one point per call, waiting the z of the matching m_AccrateLs entry, or
    /// zero when there is none, and ends once m_index passes the last point.
    /// </summary>
    IEnumerator TestStart()
    {
        if(m_index >= m_LinePointPos.Count)
        {
            yield break;
        }
        m_RoleTr.localPosition = m_LinePointPos[m_index];

        float time = 0;
        if(m_index < m_AccrateLs.Count)
        {
            time = m_AccrateLs[m_index].z;
            Debug.Log(m_AccrateLs[m_index]);
        }
        m_index++;
        yield return new WaitForSeconds(time);

        // Each step starts a new coroutine rather than looping, so stopping playback needs the
        // latest coroutine stopped or m_index pushed past the end.
        StartCoroutine(TestStart());
    }

    /// <summary>
    /// 巡线画线
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="pressaction"></param>
    public void InitDrawLine(Action<List<LineStruct>> callback, EventTriggerListener.BoolDelegate pressaction)
    {
        m_RoleTr.gameObject.SetActive(false);
        m_CallBack = callback;
        m_PressAction = pressaction;
        // Clear also re-enables drawing and empties the rendered line, so a new callback starts
        // from an empty path.
        Clear();
    }


    /// <summary>
    /// Returns false without moving the marker for an index outside the stored points; unlike
    /// TestStart it does not change m_index.
    /// </summary>
    public bool SetIndex(int index)
    {
        if(index < 0 || index >= m_LinePointPos.Count)
        {
            return false;
        }
        if(m_RoleTr != null)
        {
            m_RoleTr.localPosition = m_LinePointPos[index];
        }
        return true;

    }


    public void Clear()
    {
        m_index = 0;
        m_LinePointPos.Clear();
        m_SegmentDirs.Clear();
        m_AccrateLs.Clear();
        m_CanDraw = true;
        m_lineRender.positionCount = 0;
    }

    /// <summary>
    /// The external press action is called first, for both press and release, before any local
    /// handling.
    /// </summary>
    void OnPress(GameObject go, bool state)
    {
        if(m_PressAction != null)
        {
            m_PressAction(go, state);
        }
        if(state)
        {
            // Pressing discards the previous path, so each press-to-release gesture yields a fresh
            // list.
            Clear();
            m_RoleTr.gameObject.SetActive(true);
            Vector3 pos = Util.GetLocalPosition(m_CanvasRTr, Input.mousePosition, m_UICamera);
            m_RoleTr.localPosition = pos;
        }
        else
        {
            if(m_LinePointPos.Count > 0)
            {
                List<float> linels = new List<float>();

                List<Vector3> pointls = new List<Vector3>();

                // Builds one entry per segment, so n points give n-1 entries, and the last drawn
                // point never enters pointls; a path with one point gives an empty list.
                for (int i = 0; i < m_LinePointPos.Count-1; i++)
                {
                    float dis = Vector3.Distance(m_LinePointPos[i], m_LinePointPos[i + 1]);

                    linels.Add(dis);

                    Vector3 dir = m_LinePointPos[i + 1] - m_LinePointPos[i];
                    Vector2 dirvec = new Vector2(dir.x, dir.y);

                    dirvec = dirvec.normalized;

                    m_SegmentDirs.Add(dirvec);

                    // Start points are doubled before timing, so every derived distance, and t1
                    // with it, is twice the canvas distance.
                    pointls.Add(m_LinePointPos[i] * 2);
                }

                if(m_CallBack != null)
                {
                    m_CallBack(CalcData(pointls));
                }

            }
        }
    }

    /// <summary>
    /// 数据运算
    /// </summary>
    /// <returns></returns>
    List<LineStruct> CalcData(List<Vector3> pointls)
    {
        List<LineStruct> calcarr = new List<LineStruct>();
        // Each index uses three consecutive points, so a pointls of length k yields k-2 step
        // entries (none when k < 3) before the two tail entries.
        for (int i = 0; i < pointls.Count - 2; i++)
        {
            int dir = 0;

            float dis = Vector3.Distance(pointls[i + 1], pointls[i]);

            // Planar length of segment i, ignoring z; e.g. points (0,0) and (30,40) give 50, so t1
            // = 50·60 / (60·π·40) ≈ 0.40.
            double segLength = Math.Pow(Math.Pow(pointls[i + 1].x - pointls[i].x, 2) + Math.Pow(pointls[i + 1].y - pointls[i].y, 2), 0.5);

            double t1 = segLength * 60 / (m_D * Math.PI * m_V);

            // Dot product of segment i and segment i+1, later divided by the product of their
            // lengths to get the cosine of the turn angle.
            double p1 = (pointls[i + 1].x - pointls[i].x) * (pointls[i + 2].x - pointls[i + 1].x) + (pointls[i + 2].y - pointls[i + 1].y) * (pointls[i + 1].y - pointls[i].y);
            double p2 = Math.Pow(Math.Pow(pointls[i + 1].x - pointls[i].x, 2) + Math.Pow(pointls[i + 1].y - pointls[i].y, 2), 0.5) * Math.Pow(Math.Pow(pointls[i + 2].x - pointls[i + 1].x, 2) + Math.Pow(pointls[i + 2].y - pointls[i + 1].y, 2), 0.5);

            // Radian lies in 0..π: 0 for straight on, π for a full reversal.
            double radian = Math.Acos((float)p1 / (float)p2);

            // Z part of the cross product of the two segments; its sign picks the turn side, and
            // zero means the segments are collinear.
            double p3 = (pointls[i + 1].x - pointls[i].x) * (pointls[i + 2].y - pointls[i + 1].y) - (pointls[i + 2].x - pointls[i + 1].x) * (pointls[i + 1].y - pointls[i].y);

            double t2 = 0;
            double turnDegrees = 180 * radian / Math.PI;

            if (p3 == 0)
            {
                if (p1 < 0)
                {
                    dir = 2;
                    // Collinear with a negative dot product is a reversal: dir 2 with a fixed turn
                    // time of 30·120 / (60·40) = 1.5.
                    t2 = 30 * m_L / (m_D * m_V);
                }
                else
                {
                    dir = 0;
                }
            }
            else if (p3 > 0)
            {
                dir = -1;
                // Positive cross product gives dir -1, negative gives dir 1; both use t2 =
                // radian·1.5/π, so a 90° turn gives 0.75.
                t2 = radian * m_L * 30 / (Math.PI * m_D * m_V);
            }
            else if (p3 < 0)
            {
                dir = 1;
                t2 = radian * m_L * 30 / (Math.PI * m_D * m_V);
            }

            //多段线段过近时特殊处理
            if (i > 0 && calcarr[i - 1].t2 < 0.08f)
            {
                // When the previous step's turn time is under 0.08, its angle and time are added
                // to this step as well, while that earlier entry stays in the list unchanged.
                turnDegrees += calcarr[i - 1].degree;
                t2 += calcarr[i - 1].t2;
            }
            double turnCompensation = 0;
            //时间过短，进行速度补偿
            if (t1 < 0.18f)
            {
                // Every step's straight time is floored at 0.18.
                t1 = 0.18f;
            }
            //角度过大，进行速度补偿
            if (turnDegrees > 20)
            {
                // Turns over 20° add 0.03 per 20°; e.g. 90° adds 0.135, making a 0.75 turn time
                // 0.885.
                turnCompensation = turnDegrees / 20 * 0.03f;
            }
            t2 += turnCompensation;
            LineStruct entry = new LineStruct();
            entry.dir = dir;
            entry.t1 = (float)t1;
            entry.degree = (float)turnDegrees;
            entry.t2 = (float)t2;
            calcarr.Add(entry);
            UnityEngine.Debug.Log("t1->" + t1 + " dis " + dis + " t2->" + t2 + " dir->" + dir + " degree->" + turnDegrees);
        }
        // Two fixed straight steps of 0.15 are always appended, so the result has at least two
        // entries even for a short path.
        LineStruct tailEntry1 = new LineStruct();
        tailEntry1.dir = 0;
        tailEntry1.t1 = 0.15f;
        tailEntry1.t2 = 0.15f;
        tailEntry1.degree = 0;

        LineStruct tailEntry2 = new LineStruct();
        tailEntry2.dir = 0;
        tailEntry2.t1 = 0.15f;
        tailEntry2.t2 = 0.15f;
        tailEntry2.degree = 0;

        calcarr.Add(tailEntry1);
        calcarr.Add(tailEntry2);

        return calcarr;
    }

    void DragOut(GameObject go)
    {
        // Stops collecting points without finishing the gesture; release still sends the points
        // gathered so far.
        m_CanDraw = false;
    }

    void DragMove(GameObject go, Vector2 delta)
    {
        if(!m_CanDraw)
        {
            return;
        }
        // The drag delta is ignored; each event samples the current mouse position and grows the
        // line by exactly one point.
        int linecount = m_lineRender.positionCount;

        linecount++;

        m_lineRender.positionCount = linecount;
        Vector3 localpos = Util.GetLocalPosition(m_CanvasRTr, Input.mousePosition, m_UICamera);

        m_LinePointPos.Add(localpos);
        m_lineRender.SetPosition(linecount-1, localpos);


    }
}
