/*
 * Drives scene components through a host that advances frames on demand (UnityHost.Reset, Step,
 * Run, RunSeconds) with scripted mouse, key and axis input, then asserts on transforms, physics
 * flags, callbacks and renderer state. Helpers build objects on named layers, a top-down 1920x1080
 * camera and a fully wired RouteCar. Each test begins with UnityHost.Reset, and the tests that
 * change the screen resolution set it back, so Mid keeps mapping to the world origin. Input is set
 * before a step and read during it, which is why Click spans two steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CarTests
{
    /// <summary>
    /// Mid is the centre of the 1920x1080 screen, so through Cam it falls on the world origin.
    /// Aside lies right of and above the centre, which under Cam means +x and +z.
    /// </summary>
    static readonly Vector3 Mid = new Vector3(960, 540, 0), Aside = new Vector3(1400, 700, 0);

    /// <summary>
    /// With a null parent the object stays at the scene root, so pos is effectively a world
    /// position. Otherwise pos is relative to the parent.
    /// </summary>
    static GameObject Obj(string name, Vector3 pos, Transform parent = null, string layer = "Default")
    {
        var go = new GameObject(name);
        // Passing false makes pos a position local to the new parent instead of keeping the world
        // pose.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = pos;
        go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    /// <summary>
    /// Builds an unparented collider of the given size, used here for tracks, lines, signs,
    /// obstacles and walls that sensors and raycasts are meant to hit or miss by layer.
    /// </summary>
    static GameObject Box(string name, Vector3 pos, Vector3 size, string layer)
    {
        GameObject go = Obj(name, pos, null, layer);
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>A camera 20 above the origin looking straight down (screen right = +x, screen up = +z).</summary>
    static Camera Cam(string tag = "MainCamera")
    {
        // Resetting the resolution on every call keeps Mid at the screen centre even after a test
        // that resized the screen.
        Screen.SetResolution(1920, 1080, false);
        GameObject go = Obj("cam", new Vector3(0, 20, 0));
        go.tag = tag;
        // A pitch of 90 points the view down -y. With zero yaw, the camera's up becomes +z and its
        // right stays +x.
        go.transform.eulerAngles = new Vector3(90, 0, 0);
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// Creates a named child of parent at the local pos and returns the component added to it.
    /// </summary>
    static T Add<T>(GameObject parent, string name, Vector3 pos) where T : Component
    {
        return Obj(name, pos, parent.transform).AddComponent<T>();
    }

    /// <summary>Fresh scene with a main camera and a car (its collider on the child Body): AI sensors, five gray sensors 3 behind (x -2..2), one forward sensor.</summary>
    static RouteCar Car(Vector3 pos, float fDis = 5, float gDis = 5)
    {
        UnityHost.Reset();
        GameObject go = Obj("car", pos, null, "car");
        // The object stays inactive while its components are wired, so Unity delays their Awake
        // and OnEnable until SetActive(true) below, when every reference is assigned.
        go.SetActive(false);
        // The collider sits on a child on the "car" layer, so a pick raycast hits Body rather than
        // the object that carries RouteCar.
        Obj("Body", Vector3.zero, go.transform, "car").AddComponent<BoxCollider>();
        go.AddComponent<Rigidbody>();
        var car = go.AddComponent<RouteCar>();
        car.FDis = fDis;
        car.GDis = gDis;
        car.LeftWheelCollider = Add<WheelCollider>(go, "lw", Vector3.left);
        car.RightWheelCollider = Add<WheelCollider>(go, "rw", Vector3.right);
        car.L_MeshTr = Obj("lm", Vector3.left, go.transform).transform;
        car.R_MeshTr = Obj("rm", Vector3.right, go.transform).transform;
        car.LeftCCheck = Add<AICameraCheck>(go, "lc", Vector3.zero);
        car.RightCCheck = Add<AICameraCheck>(go, "rc", Vector3.zero);
        // The end points sit 5 units to the left and right of each camera check. They bound the
        // span in which the AI sensors look for lines.
        car.LeftCCheck.EndTr = Obj("end", new Vector3(-5, 0, 0), car.LeftCCheck.transform).transform;
        car.RightCCheck.EndTr = Obj("end", new Vector3(5, 0, 0), car.RightCCheck.transform).transform;
        car.GrayCheckArry = new GrayCheck[5];
        // Sensor i sits at x = i - 2 and z = -3, giving g0..g4 at x -2, -1, 0, 1, 2 behind the
        // car. The gray test places its boxes against these positions.
        for (int i = 0; i < 5; i++) car.GrayCheckArry[i] = Add<GrayCheck>(go, "g" + i, new Vector3(i - 2, 0, -3));
        var fc = Add<ForwardCheck>(go, "fc", new Vector3(0, 0, 0.6f));
        fc.CarTr = go.transform;
        car.ForwardCheckArry = new[] { fc };
        car.CarCamera = Add<Camera>(go, "carcam", Vector3.zero);
        go.SetActive(true);
        // The camera tagged MainCamera is the one Camera.main returns, and UnderCursor and the
        // pick tests rely on it.
        car.SetMainCamera(Cam());
        return car;
    }

    /// <summary>
    /// Presses the left button for one step and releases it on the next. The pick tests read the
    /// outcome after the release step.
    /// </summary>
    static void Click()
    {
        Input.SetMouseButton(0, true);
        UnityHost.Step();
        Input.SetMouseButton(0, false);
        UnityHost.Step();
    }

    static void Near(float want, float got, float tol = 0.01f)
    {
        // The range is inclusive on both ends, so a value exactly tol away still passes.
        Assert.InRange(got, want - tol, want + tol);
    }

    static void Near(Vector3 want, Vector3 got)
    {
        Assert.True(Vector3.Distance(want, got) < 0.01f, want + " != " + got);
    }

    /// <summary>
    /// Compares only the screen x and y of the object's pivot with the mouse, to half a pixel.
    /// Depth is ignored.
    /// </summary>
    static void UnderCursor(Vector3 mouse, Transform tr)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(tr.position);
        Near(mouse.x, s.x, 0.5f);
        Near(mouse.y, s.y, 0.5f);
    }

    [Fact]
    public void PowersBecomeWheelTorqueWhileRunningAndStopCarLevelsAndBrakes()
    {
        RouteCar car = Car(Vector3.zero);
        var rb = car.GetComponent<Rigidbody>();
        int[] wheels = null;
        car.SetLeftAndRightCallBack(d => wheels = d);
        // The body starts kinematic. It turns dynamic only after StartFMoveCar and a step.
        Assert.True(rb.isKinematic);
        car.StartFMoveCar();
        // Powers are truncated toward zero: 30.7 becomes 30 and -3.7 becomes -3. The later
        // right-only call replaces the right value of 20.
        car.AddCarPower(30.7f, 20);
        car.AddCarRightPower(-3.7f);
        UnityHost.Step();
        Assert.Equal(new[] { 30, -3 }, wheels);
        Assert.False(rb.isKinematic);
        car.AddCarLeftPower(12);
        UnityHost.Step();
        Assert.Equal(new[] { 12, -3 }, car.GetWheelData());
        car.transform.eulerAngles = new Vector3(10, 45, 5);
        // After StopCar, the following AddCarPower(50, 50) is ignored. The wheels report 0, 0 and
        // a brake torque of 10 is applied.
        car.StopCar();
        car.AddCarPower(50, 50);
        UnityHost.Step();
        Assert.Equal(new[] { 0, 0 }, wheels);
        Assert.Equal(10, car.LeftWheelCollider.brakeTorque);
        Assert.True(rb.isKinematic);
        // Stopping levels the car: the tilt of 10 and 5 degrees is cleared and only the yaw of 45
        // survives.
        Near(new Vector3(0, 45, 0), car.transform.eulerAngles);
    }

    [Fact]
    public void CarCameraRendersIntoOneTextureUntilReleased()
    {
        RouteCar car = Car(Vector3.zero);
        // The sized call creates the texture, and the parameterless call returns that same object.
        // After ReleaseCameraTex, the next call yields a different texture and the car camera
        // stays disabled.
        Texture tex = car.CarCameraTex(128, 64);
        Assert.Same(tex, car.CarCameraTex());
        car.SetCarCameraTex(tex);
        Assert.Same(tex, car.CarCamera.targetTexture);
        Assert.True(car.CarCamera.enabled);
        car.ReleaseCameraTex();
        Assert.False(car.CarCamera.enabled);
        Assert.NotSame(tex, car.CarCameraTex());
    }

    [Fact]
    public void GraySensorsReadOneOverCheckTrackWithinGDis()
    {
        // Worked case with gDis 2, car at y 0.5 and floor tops at y 0. The track spans x
        // -2.5..-0.5 under g0 and g1, so they read 1. The mat under g2 is on the "model" layer, so
        // it reads 0. The deep box under g4 is on checktrack but about 3 down, beyond gDis, so it
        // reads 0. Nothing lies under g3.
        RouteCar car = Car(new Vector3(0, 0.5f, 0), gDis: 2);
        Box("track", new Vector3(-1.5f, -0.05f, -3), new Vector3(2, 0.1f, 1), "checktrack");
        Box("mat", new Vector3(0, -0.05f, -3), new Vector3(0.5f, 0.1f, 1), "model");
        Box("deep", new Vector3(2, -3, -3), new Vector3(1, 0.1f, 1), "checktrack");
        int[] gray = null;
        car.SetGrayCallBack(d => gray = d);
        UnityHost.Run(2);
        Assert.Equal(new[] { 1, 1, 0, 0, 0 }, gray);
    }

    [Theory]
    [InlineData(95, 64, 31, -1.7f, -1.5f, 3.5f, 3.7f)]
    [InlineData(127, 127, 0, 2.5f, 2.7f)]
    [InlineData(0, -127, 127, -2.7f, -2.5f)]
    [InlineData(0, 0, 0)]
    [InlineData(127, 0, 127, -1f, 1f)]
    public void AICameraScalesTheDistancesToLinesOnEitherSide(int left, int center, int right, params float[] lines)
    {
        // Each pair in lines is an x range for a checktrack box level with the sensors. In every
        // row the centre value equals left minus right, for example 95 - 31 = 64, and with no
        // lines all three values are 0.
        RouteCar car = Car(new Vector3(0, 0.5f, 0));
        car.SetAICheckDepth(0.5f, 0, 0);
        for (int i = 0; i < lines.Length; i += 2)
        {
            Box("line", new Vector3((lines[i] + lines[i + 1]) / 2, 0.5f, 0), new Vector3(lines[i + 1] - lines[i], 1, 1), "checktrack");
        }
        int[] ai = null;
        car.SetAICameraCallBack(d => ai = d);
        UnityHost.Run(2);
        Assert.Equal(new[] { left, center, right }, ai);
    }

    [Fact]
    public void CameraForwardNamesTheModelAheadWithinFDis()
    {
        // With fDis 2, the sign 4 ahead is out of range and gives null. Moved to 2 ahead, it
        // reports its CheckName.NowName. A second camera is tagged "modelcamera" before the sign
        // is checked.
        RouteCar car = Car(new Vector3(0, 0.5f, 0), fDis: 2);
        Cam("modelcamera");
        GameObject sign = Box("sign", new Vector3(0, 0.5f, 4), Vector3.one, "modelname");
        sign.AddComponent<CheckName>().NowName = "stop";
        UnityHost.Run(2);
        Assert.Null(car.GetCameraForward());
        sign.transform.position = new Vector3(0, 0.5f, 2);
        UnityHost.Run(2);
        Assert.Equal("stop", car.GetCameraForward());
    }

    [Fact]
    public void ReleaseOverCarPicksItDragsItOntoTheTrackTurnsRaisesAndNextReleaseDrops()
    {
        // The track top is at y 1, since the box centre is 0.5 and its height 1. Clicking over the
        // car reports 1 and lowers the car from y 3 to the track surface. Moving the mouse then
        // keeps the car under the cursor.
        RouteCar car = Car(new Vector3(0, 3, 0));
        Box("track", new Vector3(0, 0.5f, 0), new Vector3(40, 1, 40), "checktrack");
        var picks = new List<int>();
        car.SetSelectModelCallBack(picks.Add);
        Input.SetMousePosition(Mid);
        Click();
        Assert.Equal(new[] { 1 }, picks);
        Near(1, car.transform.position.y);
        Input.SetMousePosition(Aside);
        UnityHost.Step();
        UnderCursor(Aside, car.transform);
        Input.SetKey(KeyCode.RightArrow, true);
        Input.SetKey(KeyCode.UpArrow, true);
        // After ten steps with both arrows held, the yaw reads 4 and the height has risen from 1
        // to 2. That works out to 0.4 degrees and 0.1 units per step if each step applies the
        // keys.
        UnityHost.Run(10);
        Input.SetKey(KeyCode.RightArrow, false);
        Input.SetKey(KeyCode.UpArrow, false);
        Near(4, car.transform.eulerAngles.y);
        Near(2, car.transform.position.y);
        // The second click drops the car, so moving the mouse afterwards leaves it in place, and
        // the drop reports nothing more to the callback.
        Click();
        Vector3 dropped = car.transform.position;
        Input.SetMousePosition(Mid);
        UnityHost.Step();
        Near(dropped, car.transform.position);
        Assert.Equal(new[] { 1 }, picks);
    }

    [Fact]
    public void CarPickIsRefusedWithZeroWhileTheTrackRuns()
    {
        // Once PltManager.BeginCalcTime has started the run, the pick click reports 0 and the car
        // neither snaps to a track nor follows the mouse.
        RouteCar car = Car(new Vector3(0, 3, 0));
        new GameObject("plt").AddComponent<PltManager>().BeginCalcTime();
        var picks = new List<int>();
        car.SetSelectModelCallBack(picks.Add);
        Input.SetMousePosition(Mid);
        Click();
        Input.SetMousePosition(Aside);
        UnityHost.Step();
        Assert.Equal(new[] { 0 }, picks);
        Near(new Vector3(0, 3, 0), car.transform.position);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SelectObjectPicksDragsTurnsAndDeletesUnlessRunning(bool running)
    {
        UnityHost.Reset();
        Camera cam = Cam();
        GameObject cone = Box("cone", new Vector3(0, 1, 0), Vector3.one, "obstacle");
        GameObject deleted = null;
        // When not running, the cone follows the cursor, LeftArrow turns it to a yaw of 359 (one
        // degree below zero), and Delete passes the cone to the callback. When IsRun is set, the
        // cone is neither moved, turned nor deleted.
        cone.AddComponent<SelectObject>().Init(cam, "obstacle", g => deleted = g);
        new GameObject("plt").AddComponent<PltManager>().IsRun = running;
        Input.SetMousePosition(Mid);
        Click();
        Input.SetMousePosition(Aside);
        Input.SetKey(KeyCode.LeftArrow, true);
        Input.SetKey(KeyCode.Delete, true);
        UnityHost.Run(5);
        Assert.Same(running ? null : cone, deleted);
        UnderCursor(running ? Mid : Aside, cone.transform);
        Near(running ? 0 : 359, cone.transform.eulerAngles.y);
    }

    [Fact]
    public void DragRouteAroundOrbitsPansAndZoomsWithinBounds()
    {
        UnityHost.Reset();
        GameObject rig = Obj("rig", Vector3.zero);
        Camera cam = Add<Camera>(rig, "cam", Vector3.zero);
        Transform model = Obj("model", new Vector3(0, 0, 10)).transform;
        var drag = rig.AddComponent<DragRouteAround>();
        drag.Camera = cam;
        drag.RouteTr = model;
        drag.TargetTr = Obj("target", Vector3.zero).transform;
        drag.RouteSpeed = 50;
        drag.RightCursorTex = new Texture2D(2, 2);
        drag.MoveCursorTex = new Texture2D(2, 2);
        // The right button orbits. A 100 pixel move over three steps swings the model, which sits
        // 10 from the target, by one degree about y, hence the expected (10 sin 1°, 0, 10 cos 1°).
        Input.SetMousePosition(Mid);
        Input.SetMouseButton(1, true);
        UnityHost.Step();
        Assert.Same(drag.RightCursorTex, Cursor.current);
        Input.SetMousePosition(Mid + new Vector3(100, 0, 0));
        UnityHost.Run(3);
        Near(new Vector3(10 * Mathf.Sin(Mathf.Deg2Rad), 0, 10 * Mathf.Cos(Mathf.Deg2Rad)), model.position);
        Input.SetMouseButton(1, false);
        UnityHost.Step();
        Assert.Null(Cursor.current);
        // The middle button pans. A move of 100 pixels right and up shifts the model to y -1, and
        // the custom cursor shows only while a button is held.
        Input.SetMouseButton(2, true);
        UnityHost.Step();
        Assert.Same(drag.MoveCursorTex, Cursor.current);
        Input.SetMousePosition(Mid + new Vector3(100, 100, 0));
        UnityHost.Step();
        Near(-1, model.position.y);
        Input.SetMouseButton(2, false);
        UnityHost.Step();
        Assert.Null(Cursor.current);
        // Negative scroll widens the field of view and positive scroll narrows it. Each three-step
        // scroll ends only one degree past the start, even near 200 or near 0.
        cam.fieldOfView = 199.5f;
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        UnityHost.Run(3);
        Near(200.5f, cam.fieldOfView);
        cam.fieldOfView = 1.5f;
        Input.SetAxis("Mouse ScrollWheel", 0.1f);
        UnityHost.Run(3);
        Near(0.5f, cam.fieldOfView);
        // With StopAroud set, scrolling leaves the field of view unchanged.
        drag.StopAroud = true;
        Input.SetAxis("Mouse ScrollWheel", -0.1f);
        UnityHost.Run(3);
        Near(0.5f, cam.fieldOfView);
    }

    [Theory]
    [InlineData(1.1f, 5)]
    [InlineData(0.1f, 0)]
    public void LaserDrawsBeamAndZigZagToTheClickedModelAndHidesOnRelease(float dis, int points)
    {
        UnityHost.Reset();
        var laser = new GameObject("laser").AddComponent<LaserController>();
        laser.MainCamera = Cam();
        laser.LineRenderer = laser.gameObject.AddComponent<LineRenderer>();
        laser.LineLightingRender = Add<LineRenderer>(laser.gameObject, "light", Vector3.zero);
        // The hull top centre at (0, 1, 0) is what a click at Mid hits, so the beam runs from
        // StartTr at (0, 1, -dis) to there.
        laser.StartTr = Obj("start", new Vector3(0, 1, -dis)).transform;
        Box("hull", new Vector3(0, 0.5f, 0), Vector3.one, "model");
        Input.SetMousePosition(Mid);
        Input.SetMouseButton(0, true);
        UnityHost.Step();
        Near(new Vector3(0, 1, 0), laser.LineRenderer.GetPosition(1));
        Assert.Equal(points, laser.LineLightingRender.positionCount);
        // Zigzag point i alternates x -0.55 and 0.55 at z = -dis + dis*(i+1)/points. For dis 1.1
        // and 5 points that gives z -0.88, -0.66, -0.44, -0.22, 0. With 0 points the loop never
        // runs, so nothing divides by zero.
        for (int i = 0; i < points; i++)
        {
            Near(new Vector3(i % 2 == 0 ? -0.55f : 0.55f, 1, -dis + dis * (i + 1) / points), laser.LineLightingRender.GetPosition(i));
        }
        Input.SetMouseButton(0, false);
        UnityHost.Step();
        Assert.False(laser.LineRenderer.enabled || laser.LineLightingRender.enabled);
        Assert.Equal(0, laser.LineRenderer.positionCount + laser.LineLightingRender.positionCount);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void GripperCatchesOnlyWhatBothSidesTouchAndOpenReleasesItToTheModelRoot(bool bothSides)
    {
        UnityHost.Reset();
        Transform root = Obj("ModelRoot", Vector3.zero, Obj("DontDestroy", Vector3.zero).transform).transform;
        GameObject gripper = Obj("gripper", Vector3.zero);
        gripper.AddComponent<Animator>();
        var grip = gripper.AddComponent<GripperController>();
        // Item boxes are 0.4 triggers. At x ±0.6 they span 0.4..0.8 and overlap the unit cube's
        // faces at ±0.5. At x -3 the left side touches nothing.
        Func<float, float, GripperItem> item = (x, z) =>
        {
            GameObject go = Obj("item", new Vector3(x, 0, z), gripper.transform);
            var box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(0.4f, 0.4f, 0.4f);
            box.isTrigger = true;
            return go.AddComponent<GripperItem>();
        };
        float lx = bothSides ? -0.6f : -3;
        grip.GripperRightItems = new[] { item(0.6f, 0.3f), item(0.6f, -0.3f) };
        grip.GripperLeftItems = new[] { item(lx, 0.3f), item(lx, -0.3f) };
        GameObject cube = Box("cube", Vector3.zero, Vector3.one, "pickup");
        var rb = cube.AddComponent<Rigidbody>();
        bool? caught = null, opened = null;
        // One step before closing lets the trigger overlaps register.
        UnityHost.Step();
        grip.CloseJz(c => caught = c);
        // At 1.1 s a caught cube is already kinematic and parented to the gripper, but the
        // callback only reports by 1.3 s. A one-sided touch catches nothing and reports false.
        UnityHost.RunSeconds(1.1f);
        Assert.Null(caught);
        Assert.Equal(bothSides, rb.isKinematic);
        Assert.Same(bothSides ? gripper.transform : null, cube.transform.parent);
        UnityHost.RunSeconds(0.2f);
        Assert.Equal(bothSides, caught);
        grip.OpenJz(o => opened = o);
        // Opening hands the cube to DontDestroy/ModelRoot and makes it dynamic within 0.3 s. The
        // open callback arrives only after about another second.
        UnityHost.RunSeconds(0.3f);
        Assert.Same(bothSides ? root : null, cube.transform.parent);
        Assert.False(rb.isKinematic);
        Assert.Null(opened);
        UnityHost.RunSeconds(1f);
        Assert.True(opened);
    }

    [Fact]
    public void AddForceAndTheTestButtonPushTheirBodies()
    {
        UnityHost.Reset();
        GameObject a = Obj("a", Vector3.zero);
        var ra = a.AddComponent<Rigidbody>();
        var force = a.AddComponent<AddForce>();
        force.Dir = Vector3.up;
        force.ForceFactor = 2;
        // With EnableForce off, no force accumulates. Once it is on, a step adds Dir times
        // ForceFactor, which is (0, 2, 0).
        UnityHost.Step();
        Near(Vector3.zero, ra.GetAccumulatedForce());
        force.EnableForce = true;
        UnityHost.Step();
        Near(new Vector3(0, 2, 0), ra.GetAccumulatedForce());
        GameObject b = Obj("b", Vector3.zero);
        b.transform.eulerAngles = new Vector3(0, 90, 0);
        var mgr = b.AddComponent<TestModelMgr>();
        mgr.target = b.AddComponent<Rigidbody>();
        mgr.Rate = 2;
        // The body is yawed 90 degrees, so its local left (-x) points along world +z. The button
        // push therefore shows up as (0, 0, 20) with Rate 2.
        GUI.HostPress("left addforce");
        UnityHost.Step();
        Near(new Vector3(0, 0, 20), mgr.target.GetAccumulatedForce());
    }

    [Fact]
    public void ExampleBoxCastLogsWhatItsBoxSweepsInto()
    {
        UnityHost.Reset();
        Box("probe", Vector3.zero, Vector3.one, "Default").AddComponent<ExampleBoxCast>();
        Box("wall", new Vector3(0, 0, 4.5f), Vector3.one, "Default");
        var log = new StringWriter();
        TextWriter old = Console.Out;
        // Console output is captured so the hit log can be asserted. The finally restores the
        // previous writer even if the step throws.
        Console.SetOut(log);
        try
        {
            UnityHost.Step();
        }
        finally
        {
            Console.SetOut(old);
        }
        Assert.Contains("Hit : wall", log.ToString());
    }

    [Fact]
    public void FullScreenMgrFillsTheDesktopAtItsWidthAndEscapeGoesBackToAWindow()
    {
        UnityHost.Reset();
        // The desktop is 1600x900 and the window 1600x700. One step fills the desktop height of
        // 900, and Escape returns to a window 1280 wide.
        Screen.currentResolution = new Resolution { width = 1600, height = 900 };
        Screen.SetResolution(1600, 700, false);
        new GameObject("fs").AddComponent<FullScreenMgr>();
        UnityHost.Step();
        Assert.True(Screen.fullScreen);
        Assert.Equal(900, Screen.height);
        Input.SetKey(KeyCode.Escape, true);
        UnityHost.Run(2);
        Assert.False(Screen.fullScreen);
        Assert.Equal(1280, Screen.width);
        // Restores the 1920x1080 screen that Mid and the other tests expect.
        Screen.currentResolution = new Resolution { width = 1920, height = 1080 };
        Screen.SetResolution(1920, 1080, false);
    }
}
