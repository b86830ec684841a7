/*
 * An arc-shaped slider. It maps a value between 0 and RealMaxValue to an angle between firstAngle
 * and secondAngle, and it moves a handle on a circle and fills an Image to match. The minus and
 * plus buttons step the value by valuestep and repeat every 0.1 s while held. Dragging is polled
 * each frame by TrackPointer, which starts when the pointer enters and moves the handle only while
 * the pointer is down. degreeCallback fires while dragging. exitCallback fires on pointer up and
 * on every SetRealValue. delCallback fires on the delete button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System;

/// <summary>
/// 圆弧拖动条
/// </summary>
public class UGUIArcSlider : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform handleButtonRtr;
    public Image filledImage;
    public Image baseCircle;

    public SButtonUGUI subSbut;
    public SButtonUGUI plusSbut;
    public SButtonUGUI delSbut;

    /// <summary>
    /// 半径
    /// </summary>
    private float circleRadius;
    /// <summary>
    /// Starts as a 24-unit inset. Awake turns it into circleRadius minus 24, the smallest pointer
    /// distance from the centre that moves the handle.
    /// </summary>
    private float ignoreInTouchRadiusHandleOffset = 24;
    private bool isPointerDown;
    /// <summary>
    /// 第一个点的角度，最小值
    /// </summary>
    private float firstAngle = 10;
    /// <summary>
    /// 第二个角度，最大值
    /// </summary>
    private float secondAngle = 250;
    /// <summary>
    /// 上一次的角度
    /// </summary>
    private float lastAngle = 30;
    /// <summary>
    /// Awake sets this to the fill at the maximum angle: 250/360 ≈ 0.694.
    /// </summary>
    private float maxFillAmount = 1;
    Action<float> degreeCallback;
    Action<float> exitCallback;
    Action delCallback;
    GraphicRaycaster raycaster;
    /// <summary>
    /// The buttons keep this within 0 to RealMaxValue, but SetRealValue stores whatever it is
    /// given.
    /// </summary>
    float nowrealvalue;
    public float RealMaxValue = 240;
    float valuestep = 1;

    public float NowRealValue
    {
        get { return nowrealvalue; }
    }

    void Awake()
    {
        // Pointer hits on pixels with alpha below 0.5 miss the circle, so its transparent areas
        // take no pointer events.
        baseCircle.alphaHitTestMinimumThreshold = 0.5f;
        maxFillAmount = secondAngle / 360;
        raycaster = GetComponentInParent<GraphicRaycaster>();

        // The radius is the handle's distance from the origin at Awake, so the handle has to be
        // placed on the arc in the scene.
        circleRadius = Mathf.Sqrt(Mathf.Pow(handleButtonRtr.localPosition.x, 2)
           + Mathf.Pow(handleButtonRtr.localPosition.y, 2));
        ignoreInTouchRadiusHandleOffset = circleRadius - ignoreInTouchRadiusHandleOffset;

        subSbut.SetClick(SubClick);
        plusSbut.SetClick(PlusClick);

        subSbut.SetPress(SubPress);
        plusSbut.SetPress(PlusPress);
        delSbut.SetClick(DelClick);
    }

    /// <summary>
    /// Sets the top of the range and how far one minus or plus click moves the value.
    /// </summary>
    public void InitSlider(float maxvalue, float valuestep)
    {
        RealMaxValue = maxvalue;
        this.valuestep = valuestep;
    }

    public void SetCallBack(Action<float> callback, Action delCallback, Action<float> fcallback)
    {
        degreeCallback = callback;
        this.delCallback = delCallback;
        exitCallback = fcallback;
    }

    public void DelClick(GameObject go)
    {
        if (delCallback != null)
        {
            delCallback();
        }
    }

    void SubClick(GameObject go)
    {
        nowrealvalue -= valuestep;
        NormValue();
    }

    void PlusClick(GameObject go)
    {
        nowrealvalue += valuestep;
        NormValue();
    }

    void SubPress(GameObject go, bool press)
    {
        if (press)
        {
            // While held, each 0.1 s tick steps once and queues the next tick. Releasing the
            // button clears the queue, which stops the chain.
            SingletonMono<DelayTimeexeManager>.I.Add(new DelayFunStruct(0.1f, () =>
            {
                SubClick(go);
                SubPress(null, press);

            }));
        }
        else
        {
            SingletonMono<DelayTimeexeManager>.I.Clear();
        }
    }

    void PlusPress(GameObject go, bool press)
    {
        if (press)
        {
            SingletonMono<DelayTimeexeManager>.I.Add(new DelayFunStruct(0.1f, () =>
            {
                PlusClick(go);
                PlusPress(null, press);
            }));
        }
        else
        {
            SingletonMono<DelayTimeexeManager>.I.Clear();
        }
    }

    /// <summary>
    /// Clamps, then redraws. For example, with max 240 and step 1, pressing minus at 0 stays at 0
    /// and pressing plus at 240 stays at 240.
    /// </summary>
    void NormValue()
    {
        if (nowrealvalue < 0)
        {
            nowrealvalue = 0;
        }
        else if (nowrealvalue > RealMaxValue)
        {
            nowrealvalue = RealMaxValue;
        }
        SetRealValue(nowrealvalue);
    }

    void SetAngle(float angle)
    {
        // The handle sits at circleRadius along the negated angle in radians plus a fixed offset.
        handleButtonRtr.localPosition = new Vector3(Mathf.Cos(-angle / Mathf.Rad2Deg + 141.37167f) * circleRadius,
                    Mathf.Sin(-angle / Mathf.Rad2Deg + 141.37167f) * circleRadius, 0);
        // Normalises the angle over the 240-degree span, then scales it by 250/360. Angle 130
        // gives 0.5 and a fillAmount of about 0.347.
        var value = (angle - firstAngle) / (secondAngle - firstAngle);
        filledImage.fillAmount = value * secondAngle / 360;
        // A drag then smooths from this angle.
        lastAngle = angle;
    }
    /// <summary>
    /// 设置实际的值
    /// </summary>
    /// <param name="value"></param>
    public void SetRealValue(float value)
    {
        nowrealvalue = value;
        // A value of 120 with max 240 gives v = 0.5 and an angle of 0.5 × 240 + 10 = 130. A
        // RealMaxValue of 0 makes v NaN or infinite.
        var v = value / RealMaxValue;
        var angle = v * (secondAngle - firstAngle) + firstAngle;
        SetAngle(angle);
        // This fires on every set, including each button step, not only on pointer up.
        if (exitCallback != null)
            exitCallback(nowrealvalue);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Dragging only follows the pointer after the pointer has entered once; the coroutine then
        // keeps looping while the app plays, one copy at a time.
        StopCoroutine("TrackPointer");
        StartCoroutine("TrackPointer");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the slider clears pending delayed calls, which stops a held button's repeat.
        SingletonMono<DelayTimeexeManager>.I.Clear();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // TrackPointer moves the handle only while this flag is set.
        isPointerDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
        if (exitCallback != null)
            exitCallback(nowrealvalue);
    }

    /// <summary>
    /// 刷新位置
    /// </summary>
    /// <returns></returns>
    IEnumerator TrackPointer()
    {
        // Without a GraphicRaycaster among the parents, the coroutine ends at once and dragging
        // does nothing.
        if (raycaster != null)
        {
            while (Application.isPlaying)
            {
                if (isPointerDown)
                {
                    Vector2 localPoint;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform,
                        Input.mousePosition, raycaster.eventCamera, out localPoint);
                    // The x axis is mirrored before the angle is taken.
                    localPoint.x = -localPoint.x;
                    var dist = Mathf.Sqrt(localPoint.x * localPoint.x + localPoint.y * localPoint.y);
                    // Points closer to the centre than circleRadius minus 24 are ignored, so
                    // touches inside the ring leave the handle still.
                    if (dist > ignoreInTouchRadiusHandleOffset)
                    {
                        var angle = Mathf.Atan2(localPoint.y, localPoint.x) * Mathf.Rad2Deg;
                        // Atan2 returns -180 to 180, and adding 360 maps negatives into 0 to 360.
                        // For example, -90 becomes 270, which the next step clamps to 250.
                        if (angle < 0)
                        {
                            angle = 360 + angle;
                        }
                        if (angle < firstAngle)
                        {
                            angle = firstAngle;
                        }
                        if (angle > secondAngle)
                        {
                            angle = secondAngle;
                        }
                        // Each frame the handle moves halfway to the pointer. From a last angle of
                        // 30 with the pointer held at 130, it goes to 80, then 105, then 117.5.
                        angle = (lastAngle + angle) / 2;
                        lastAngle = angle;
                        handleButtonRtr.localPosition = new Vector3(Mathf.Cos(-angle / Mathf.Rad2Deg + 141.37167f) * circleRadius,
                        Mathf.Sin(-angle / Mathf.Rad2Deg + 141.37167f) * circleRadius, 0);

                        var value = (angle - firstAngle) / (secondAngle - firstAngle);
                        filledImage.fillAmount = value * secondAngle / 360;
                        //显示实际的值
                        nowrealvalue = RealMaxValue * filledImage.fillAmount / maxFillAmount;
                        if (degreeCallback != null)
                            degreeCallback(nowrealvalue);
                    }
                }
                // Waits one frame per pass, so the drag is checked every frame while playing.
                yield return 0;
            }

        }
    }
}
