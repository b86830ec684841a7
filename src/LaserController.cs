/*
 * On mouse press, casts a camera ray through the pointer against a layer mask, up to 800 units. On
 * a hit, it draws a straight line from StartTr to the hit point plus a zigzag line along it. On
 * mouse release, both lines are hidden and their point counts reset to zero.
 */
using UnityEngine;

public class LaserController : MonoBehaviour
{

    public Camera MainCamera;

    public LineRenderer LineRenderer;

    public LineRenderer LineLightingRender;

    public Transform StartTr;

    public float RayCurrentWidth = 0.1f;

    public float EachEleLightDistance = 0.2f;

    public float EleLightOffset = 0.5f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            SetLine();
        }
        if (Input.GetMouseButtonUp(0))
        {
            HiddenLine();
        }
    }


    /// <summary>
    /// 船体射线数据设置显示
    /// </summary>
    public void SetLine(string rayMask = "model")
    {
        // The hit result is discarded; on a miss nothing is drawn and the lines keep their
        // previous state.
        StartCheckLine(rayMask);
    }

    public void HiddenLine()
    {
        LineRenderer.enabled = false;
        LineLightingRender.enabled = false;
        LineRenderer.positionCount = 0;
        LineLightingRender.positionCount = 0;
    }

    /// <summary>
    /// 设置底部激光雷达显示
    /// </summary>
    /// <param name="hitPos"></param>
    /// <param name="lineDis"></param>
    public void SetLightingLine(Vector3 hitPos, float lineDis)
    {
        LineLightingRender.enabled = true;

        // Points are spaced by EachEleLightDistance and truncated; e.g. a distance of 1.0 with 0.2
        // spacing gives 5 points, while a distance under 0.2 gives none.
        int pointCount = (int)(lineDis / EachEleLightDistance);

        LineLightingRender.positionCount = pointCount;

        for(int i = 0; i < pointCount; i++)
        {
            // With the defaults, each point sits 0.05 + 0.5 = 0.55 units off the centre line.
            float sideOffset = RayCurrentWidth * 0.5f + EleLightOffset;
            // (i+1)/pointCount puts the last point at the hit and none at StartTr itself.
            Vector3 currentCenterStartPos = StartTr.position + (hitPos - StartTr.position) * (i + 1) / pointCount; //当前线段起点
            // Even indices go to the left of StartTr and odd ones to its right, so consecutive
            // points form a zigzag.
            Vector3 currentFirstPoint = (i % 2 == 0 ? currentCenterStartPos - sideOffset * StartTr.right : currentCenterStartPos + sideOffset * StartTr.right); //当前线段起点

            LineLightingRender.SetPosition(i, currentFirstPoint);
        }
    }

    // 开始激光线段检测
    bool StartCheckLine(string rayMask = "model")
    {
        RaycastHit hit;

        Ray ray = MainCamera.ScreenPointToRay(Input.mousePosition);//从摄像机发出到点击坐标的射线

        // A null or empty mask name falls back to "model".
        string maskName = string.IsNullOrEmpty(rayMask) ? "model" : rayMask;
        if (Physics.Raycast(ray, out hit, 800f, LayerMask.GetMask(maskName)))
        {
            LineRenderer.positionCount = 2;
            // The straight beam uses RayCurrentWidth at both ends, the same width that sets the
            // zigzag's side offset.
            LineRenderer.SetWidth(RayCurrentWidth, RayCurrentWidth);
            LineRenderer.enabled = true;
            LineRenderer.SetPosition(0, StartTr.position);
            LineRenderer.SetPosition(1, hit.point);

            Vector3 distance = hit.point - StartTr.position; //用两点位置相减
            SetLightingLine(hit.point, distance.magnitude); //uinty计算的两点之间距离  用sqrMagntidude就是距离的平方 节省性能
            return true;
        }
        return false;
    }

}
