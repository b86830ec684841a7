/*
 * Tests the input widgets: line drawing with DrawLineLR, the UGUIArcSlider dial, CmdItemUGUI
 * presses through an EventSystem, UGUIToggle, and the two scroll rects. Pointer events are usually
 * called directly on the components, while Input.SetMousePosition feeds the screen positions that
 * the widgets read. Results are collected through the callbacks into fields of the test instance;
 * xUnit makes a new instance for each test, and the constructor resets UnityHost.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    public WidgetTests()
    {
        UnityHost.Reset();
    }

    /// <summary>Sets a serialized private field, as the Inspector would.</summary>
    internal static void SetField(object target, string name, object value)
    {
        // Only private instance fields are found, so a misspelled or static field name makes
        // GetField return null and throws.
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>A child UI object (with a RectTransform) holding a new T.</summary>
    internal static T Child<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // The RectTransform is added before parenting, so the object is laid out as UI from the
        // start.
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static PointerEventData Pointer()
    {
        return new PointerEventData(null) { button = PointerEventData.InputButton.Left };
    }

    // ---- DrawLineLR ----

    List<LineStruct> m_Sent;
    Transform m_Role;
    readonly List<bool> m_Presses = new List<bool>();

    /// <summary>A drawing area whose local points equal screen points through the orthographic UI camera.</summary>
    DrawLineLR DrawArea(out EventTriggerDragListener listener, out LineRenderer line)
    {
        GameObject root = new GameObject("DontDestroy");
        Camera cam = Child<Camera>(root, "UICamera");
        cam.orthographic = true;
        // An orthographic size of half the screen height, centred on the screen, makes one world
        // unit equal one pixel, so stroke coordinates pass through unchanged.
        cam.orthographicSize = Screen.height / 2f;
        cam.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10);
        GameObject go = new GameObject("DrawArea");
        go.AddComponent<RectTransform>();
        listener = go.AddComponent<EventTriggerDragListener>();
        line = go.AddComponent<LineRenderer>();
        DrawLineLR draw = go.AddComponent<DrawLineLR>();
        // Both references are private serialized fields and are set by reflection before
        // InitDrawLine.
        SetField(draw, "m_lineRender", line);
        m_Role = Child<RectTransform>(go, "Role");
        SetField(draw, "m_RoleTr", m_Role);
        UnityHost.Step();
        // The first callback keeps the last list of lines sent, and the second records each press
        // (true) and release (false).
        draw.InitDrawLine(ls => m_Sent = ls, (g, s) => m_Presses.Add(s));
        return draw;
    }

    /// <summary>Press at the first point, drag through the others, release.</summary>
    static void Stroke(EventTriggerDragListener l, params float[] xy)
    {
        PointerEventData e = Pointer();
        // The first coordinate pair is the press point.
        Input.SetMousePosition(new Vector3(xy[0], xy[1]));
        l.OnPointerDown(e);
        l.OnBeginDrag(e);
        // Every following pair is one drag step, read from the mouse position.
        for (int i = 2; i < xy.Length; i += 2)
        {
            Input.SetMousePosition(new Vector3(xy[i], xy[i + 1]));
            l.OnDrag(e);
        }
        // Pointer-up comes before end-drag, matching the order in which the widget receives them.
        l.OnPointerUp(e);
        l.OnEndDrag(e);
    }

    [Fact]
    public void DrawnStrokeIsSentAsLineTimings()
    {
        EventTriggerDragListener l;
        LineRenderer line;
        DrawLineLR draw = DrawArea(out l, out line);
        // The role marker stays hidden until a stroke starts.
        Assert.False(m_Role.gameObject.activeSelf);
        Stroke(l, 90, 90, 100, 100, 150, 100, 200, 100, 250, 100);
        Assert.True(m_Role.gameObject.activeSelf);
        // The role is placed at the press point (90, 90), while the line holds only the four
        // dragged points.
        Assert.Equal(new Vector3(90, 90, 0), m_Role.localPosition);
        Assert.Equal(4, line.positionCount);
        Assert.True(Vector3.Distance(new Vector3(250, 100, 0), line.GetPosition(3)) < 1e-3f);
        Assert.Equal(new[] { true, false }, m_Presses);
        // Four points give three segments.
        Assert.Equal(3, m_Sent.Count);
        Assert.Equal(0, m_Sent[0].dir);
        // The expected first duration is 100 × 60 / (60 × π × 40) ≈ 0.796, with no turn time on a
        // straight start.
        Assert.Equal(100 * 60 / (60 * Math.PI * 40), m_Sent[0].t1, 4);
        Assert.Equal(0f, m_Sent[0].t2);
        // Straight segments after the first each get 0.15 for both timings.
        Assert.All(m_Sent.GetRange(1, 2), s => Assert.True(s.dir == 0 && s.t1 == 0.15f && s.t2 == 0.15f));
    }

    [Theory]
    [InlineData(150, 150, -1, 90, 0.885)]
    [InlineData(150, 50, 1, 90, 0.885)]
    [InlineData(100, 100, 2, 180, 1.77)]
    public void TurnGivesSideAngleAndTurnTime(float x, float y, int dir, float degree, double t2)
    {
        EventTriggerDragListener l;
        LineRenderer line;
        DrawArea(out l, out line);
        // The stroke heads along +x to (150, 100), then turns toward (x, y); the final point adds
        // another segment.
        Stroke(l, 100, 100, 100, 100, 150, 100, x, y, 0, 0);
        Assert.Equal(3, m_Sent.Count);
        Assert.Equal(dir, m_Sent[0].dir);
        Assert.Equal(degree, m_Sent[0].degree, 3);
        // Turn time scales with the angle: 0.885 for 90°, 1.77 for the 180° reversal. The left
        // turn up is dir -1, the right turn down is 1, and the reversal is 2.
        Assert.Equal(t2, m_Sent[0].t2, 3);
    }

    [Fact]
    public void ReleaseWithoutPointsSendsNothingAndDragOutStopsDrawing()
    {
        EventTriggerDragListener l;
        LineRenderer line;
        DrawArea(out l, out line);
        // A press and release with no drag sends nothing.
        Stroke(l, 100, 100);
        PointerEventData e = Pointer();
        l.OnPointerDown(e);
        // Leaving the area before dragging stops drawing, so the later OnDrag adds no point.
        l.OnPointerExit(e);
        l.OnDrag(e);
        l.OnPointerUp(e);
        Assert.Null(m_Sent);
        Assert.Equal(0, line.positionCount);
        // Both gestures still report a press and a release.
        Assert.Equal(new[] { true, false, true, false }, m_Presses);
    }

    [Fact]
    public void SetIndexMovesTheRoleAndClearDropsThePoints()
    {
        EventTriggerDragListener l;
        LineRenderer line;
        DrawLineLR draw = DrawArea(out l, out line);
        Stroke(l, 0, 0, 100, 100, 150, 120);
        // Index 1 is the second dragged point (150, 120); the press point (0, 0) is not counted.
        Assert.True(draw.SetIndex(1));
        Assert.Equal(new Vector3(150, 120, 0), m_Role.localPosition);
        Assert.False(draw.SetIndex(2));
        // Only 0 and 1 are valid for two points; anything outside that range returns false without
        // moving the role.
        Assert.False(draw.SetIndex(-1));
        draw.Clear();
        Assert.Equal(0, line.positionCount);
        // Clear drops the points, so even index 0 is rejected.
        Assert.False(draw.SetIndex(0));
    }

    // ---- UGUIArcSlider ----

    readonly List<float> m_Degrees = new List<float>(), m_Exits = new List<float>();
    int m_Deletes;

    /// <summary>A slider of radius 100 at screen (400, 300) on an overlay canvas, with a DelayTimeexeManager.</summary>
    UGUIArcSlider Arc()
    {
        // The slider needs a DelayTimeexeManager in the scene before it is enabled.
        new GameObject("Delay").AddComponent<DelayTimeexeManager>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        GameObject go = new GameObject("Arc");
        // The object stays inactive until every reference is assigned, so its startup code sees
        // them all.
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(canvas.transform);
        go.transform.position = new Vector3(400, 300, 0);
        UGUIArcSlider s = go.AddComponent<UGUIArcSlider>();
        s.baseCircle = Child<Image>(go, "Base");
        s.filledImage = Child<Image>(go, "Fill");
        s.handleButtonRtr = Child<RectTransform>(go, "Handle");
        // The handle starts 100 to the left of the centre, on the circle of radius 100.
        s.handleButtonRtr.localPosition = new Vector3(-100, 0, 0);
        s.subSbut = Child<SButtonUGUI>(go, "Sub");
        s.plusSbut = Child<SButtonUGUI>(go, "Plus");
        s.delSbut = Child<SButtonUGUI>(go, "Del");
        go.SetActive(true);
        // The callbacks record the degree reported on each change, count deletes, and record each
        // final value.
        s.SetCallBack(m_Degrees.Add, () => m_Deletes++, m_Exits.Add);
        UnityHost.Step(0.04f);
        return s;
    }

    [Fact]
    public void StepButtonsDeleteAndSetRealValueDriveTheArc()
    {
        UGUIArcSlider s = Arc();
        s.plusSbut.OnPointerClick(Pointer());
        s.delSbut.OnPointerClick(Pointer());
        // One plus click ends on value 1, and delete raises the delete callback once.
        Assert.Equal(new[] { 1f }, m_Exits);
        Assert.Equal(1, m_Deletes);
        s.SetRealValue(120);
        Vector3 h = s.handleButtonRtr.localPosition;
        // For 120 the handle sits at 130°, i.e. x = -100·cos 130° ≈ 64.28 and y = 100·sin 130° ≈
        // 76.60.
        Assert.Equal(-100 * Math.Cos(130 * Math.PI / 180), h.x, 0.01);
        Assert.Equal(100 * Math.Sin(130 * Math.PI / 180), h.y, 0.01);
        // The fill is 0.5 × 250 / 360 ≈ 0.347.
        Assert.Equal(0.5 * 250 / 360, s.filledImage.fillAmount, 4);
    }

    [Fact]
    public void StepButtonsClampAtZeroAndTheMaximum()
    {
        UGUIArcSlider s = Arc();
        // With a maximum of 5 and a step of 2, a subtract at 0 stays at 0, and the plus clicks
        // give 2 and 4 before clamping at 5.
        s.InitSlider(5, 2);
        s.subSbut.OnPointerClick(Pointer());
        for (int i = 0; i < 3; i++)
        {
            s.plusSbut.OnPointerClick(Pointer());
        }
        Assert.Equal(new[] { 0f, 2f, 4f, 5f }, m_Exits);
        Assert.Equal(5f, s.NowRealValue);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HeldPlusRepeatsEveryTenthUntilReleasedOrLeft(bool leave)
    {
        UGUIArcSlider s = Arc();
        s.plusSbut.OnPointerDown(Pointer());
        // Holding plus for 7 frames of 0.04 s (0.28 s) repeats it up to value 2.
        UnityHost.Run(7, 0.04f);
        Assert.Equal(2f, s.NowRealValue);
        if (leave)
        {
            s.OnPointerExit(Pointer());
        }
        else
        {
            s.plusSbut.OnPointerUp(Pointer());
        }
        // After release or exit, 10 more frames (0.4 s) add nothing, so the repeat has stopped.
        UnityHost.Run(10, 0.04f);
        Assert.Equal(2f, s.NowRealValue);
    }

    [Fact]
    public void DraggingOnTheArcReportsSmoothedValues()
    {
        UGUIArcSlider s = Arc();
        // Entering, leaving and re-entering before the press leaves the slider armed for dragging.
        s.OnPointerEnter(Pointer());
        s.OnPointerExit(Pointer());
        s.OnPointerEnter(Pointer());
        s.OnPointerDown(Pointer());
        // (400, 400) is 100 above the centre, and (400, 350) below is 50 above it.
        Input.SetMousePosition(new Vector3(400, 400));
        UnityHost.Run(3);
        Input.SetMousePosition(new Vector3(400, 350));
        UnityHost.Run(2);
        s.OnPointerUp(Pointer());
        // The reported degrees approach the target in halving increments, 50, then +15, then +7.5,
        // and the release reports the last value, 72.5.
        Assert.Equal(new[] { 50.0, 65.0, 72.5 }, m_Degrees.ConvertAll(v => Math.Round(v, 3)));
        Assert.Equal(72.5, m_Exits[0], 3);
    }

    // ---- Buttons, toggle, scroll rects ----

    [Fact]
    public void CmdItemClicksAndPressesThroughTheEventSystem()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        // A CmdItemUGUI on an Image at (200, 200) can be hit by the canvas raycaster.
        CmdItemUGUI b = Child<Image>(canvas, "Cmd").gameObject.AddComponent<CmdItemUGUI>();
        b.transform.position = new Vector3(200, 200, 0);
        int clicks = 0;
        List<bool> presses = new List<bool>();
        b.SetClick(go => clicks++);
        b.SetPress((go, s) => presses.Add(s));
        Input.SetMousePosition(new Vector3(210, 190));
        Input.SetMouseButton(0, true);
        UnityHost.Step();
        // While pressed, the item is scaled down to 0.9.
        Assert.Equal(0.9f, b.transform.localScale.x, 4);
        Input.SetMouseButton(0, false);
        UnityHost.Step();
        Input.SetMouseButton(0, true);
        UnityHost.Step();
        // The second press is dragged off the item before release, so it does not count as a
        // click.
        Input.SetMousePosition(new Vector3(600, 600));
        UnityHost.Step();
        Input.SetMouseButton(0, false);
        UnityHost.Step();
        Assert.Equal(1, clicks);
        Assert.Equal(new[] { true, false, true, false }, presses);
        // Releasing restores the scale to 1 even after leaving the item.
        Assert.Equal(1f, b.transform.localScale.x, 4);
    }

    [Fact]
    public void ToggleChangeActionRunsUntilCleared()
    {
        UGUIToggle t = new GameObject("Toggle").AddComponent<UGUIToggle>();
        List<bool> got = new List<bool>();
        t.SetChangeAction(got.Add);
        t.OnPointerClick(Pointer());
        // Clear removes the change action, so the second click toggles silently.
        t.Clear();
        t.OnPointerClick(Pointer());
        Assert.Equal(new[] { true }, got);
        // Two clicks toggle the state on and back off.
        Assert.False(t.isOn);
    }

    static RectTransform Content(ScrollRect s)
    {
        // A RectTransform is added so the ScrollRect has a viewport-sized rect.
        s.gameObject.AddComponent<RectTransform>();
        s.content = Child<RectTransform>(s.gameObject, "Content");
        // The content is taller than wide (100 × 300), so it can scroll vertically.
        s.content.sizeDelta = new Vector2(100, 300);
        return s.content;
    }

    [Fact]
    public void CommonScrollRectRunsTheValueChangeAction()
    {
        CommonScorllRect s = new GameObject("Scroll").AddComponent<CommonScorllRect>();
        Content(s);
        int changes = 0;
        s.SetValueChange(() => changes++);
        s.verticalNormalizedPosition = 0.25f;
        // A single position change runs the action exactly once.
        Assert.Equal(1, changes);
    }

    [Fact]
    public void DragListenerRaisesItsDelegatesAndScrollsTheList()
    {
        UGUIScrollRect s = new GameObject("Scroll").AddComponent<UGUIScrollRect>();
        RectTransform content = Content(s);
        EventTriggerDragListener l = Child<EventTriggerDragListener>(s.gameObject, "Item");
        // The listener forwards its drag events to this scroll rect, as well as to its own
        // delegates.
        l.ScrollRect = s;
        List<string> got = new List<string>();
        l.onDragStart = go => got.Add("start");
        l.onDrag = (go, d) => got.Add("drag " + d.y);
        l.onDragEnd = go => got.Add("end");
        PointerEventData e = Pointer();
        e.position = new Vector2(0, 0);
        l.OnBeginDrag(e);
        e.position = new Vector2(0, 50);
        e.delta = new Vector2(0, 50);
        l.OnDrag(e);
        l.OnEndDrag(e);
        Assert.Equal(new[] { "start", "drag 50", "end" }, got);
        // The drag delta of 50 moves the content up by 50.
        Assert.Equal(50f, content.anchoredPosition.y, 3);
    }
}
