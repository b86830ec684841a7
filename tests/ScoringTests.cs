/*
 * Drives a RouteCar through score zones on the UnityHost loop by moving it and running simulated
 * time. Each score report is recorded in m_Scores as "score id ok". Scene builds the cameras, the
 * score-text bundle, PltManager and a car parked at x -5. Zone places a trigger box at the origin,
 * so moving the car to x 0 enters it and moving it to x 5 leaves it. Tests start a run with
 * BeginCalcTime before the car enters a zone, and check that PltManager.Reset returns zones, the
 * clock and finish actions to their starting state.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScoringTests
{
    /// <summary>
    /// Each entry is score, id and result joined by spaces, e.g. "100 c1 True".
    /// </summary>
    readonly List<string> m_Scores = new List<string>();
    PltManager m_Plt;
    RouteCar m_Car;

    /// <summary>Cameras, the score-text asset, ResourcesManager, PltManager and a car at x -5 reporting into m_Scores.</summary>
    void Scene()
    {
        UnityHost.Reset();
        var cam = new GameObject("Main Camera");
        // The MainCamera tag makes this Camera.main; its Canvas child is where the score text is
        // placed.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        Child(cam, "Canvas");
        var model = new GameObject("ModelCamera");
        model.tag = "modelcamera";
        model.AddComponent<Camera>().transform.position = new Vector3(0, 5, -20);
        new GameObject("Res").AddComponent<ResourcesManager>();
        var text = new GameObject("showScore");
        text.AddComponent<Text>();
        var bundle = new AssetBundle("gameviewui");
        bundle.AddAsset("showScore", text);
        // Registers the showScore prefab under dataPath/Res/prefab/UI/GameViewUI so the score text
        // can be loaded from the bundle.
        AssetBundle.AddBundle(Application.dataPath + "/Res/prefab/UI/GameViewUI", bundle);
        m_Plt = new GameObject("Plt").AddComponent<PltManager>();

        var go = new GameObject("car");
        // The car is built inactive and activated only after every field is assigned, so its
        // components start up with all parts in place.
        go.SetActive(false);
        go.AddComponent<Rigidbody>();
        m_Car = go.AddComponent<RouteCar>();
        m_Car.ForwardCheckArry = new ForwardCheck[0];
        m_Car.GrayCheckArry = new GrayCheck[0];
        m_Car.LeftWheelCollider = Child(go, "lw").AddComponent<WheelCollider>();
        m_Car.RightWheelCollider = Child(go, "rw").AddComponent<WheelCollider>();
        m_Car.L_MeshTr = Child(go, "lm").transform;
        m_Car.R_MeshTr = Child(go, "rm").transform;
        m_Car.LeftCCheck = Child(go, "lc").AddComponent<AICameraCheck>();
        m_Car.RightCCheck = Child(go, "rc").AddComponent<AICameraCheck>();
        m_Car.LeftCCheck.EndTr = m_Car.LeftCCheck.transform;
        m_Car.RightCCheck.EndTr = m_Car.RightCCheck.transform;
        var body = Child(go, "body");
        // Gives the car a collider on the "car" layer that touches zone triggers.
        body.layer = LayerMask.NameToLayer("car");
        body.AddComponent<BoxCollider>();
        go.transform.position = new Vector3(-5, 0, 0);
        go.SetActive(true);
        m_Car.SetReceiveScore((score, id, ok) => m_Scores.Add(score + " " + id + " " + ok));
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A zone of kind T at the origin: a 2x2x4 trigger box with its CheckName named name.</summary>
    static T Zone<T>(string name, int score = 100) where T : ScoreCheck
    {
        var go = new GameObject(name);
        var box = go.AddComponent<BoxCollider>();
        // The box is 2 wide, 2 tall and 4 deep around the origin, spanning x -1 to 1 and z -2 to
        // 2. Positions x -5 and 5 are outside it, x 0 is inside.
        box.size = new Vector3(2, 2, 4);
        box.isTrigger = true;
        var zone = go.AddComponent<T>();
        zone.Score = score;
        zone.CheckName = go.AddComponent<CheckName>();
        zone.CheckName.NowName = name;
        return zone;
    }

    /// <summary>Moves the car to x (and z), then runs the loop for that long.</summary>
    void Drive(float x, float seconds = 0.1f, float z = 0)
    {
        m_Car.transform.position = new Vector3(x, 0, z);
        UnityHost.RunSeconds(seconds);
    }

    void Through(float seconds = 0.1f)
    {
        // Enters at x 0 for the given time, then leaves at x 5 for the default 0.1 s.
        Drive(0, seconds);
        Drive(5);
    }

    [Fact]
    public void CrossZoneScoresAPassOnceAndFailsAnEntryBeforeTheRun()
    {
        Scene();
        Zone<CrossScoreCheck>("c1");
        m_Plt.BeginCalcTime();
        Through();
        // Coming back in and leaving backwards adds no second report.
        Drive(0);
        Drive(-5);
        Assert.Equal(new[] { "100 c1 True" }, m_Scores);

        m_Plt.Reset();
        Drive(0);
        // Entering before BeginCalcTime and leaving after it is reported as a fail.
        m_Plt.BeginCalcTime();
        Drive(5);
        Assert.Equal("100 c1 False", m_Scores[1]);
    }

    [Theory]
    [InlineData(false, "100 co True")]
    [InlineData(true, "100 co False")]
    public void CrossOverZoneFailsWhenATouchSensorIsHit(bool touch, string expected)
    {
        Scene();
        var zone = Zone<CrossOverScoreCheck>("co");
        var sensor = new GameObject("sensor");
        // The default 1-unit sensor box at z 1.6 spans z 1.1 to 2.1. The car's body at z 1.5
        // overlaps it while still inside the zone; at z 0 it does not.
        sensor.transform.position = new Vector3(0, 0, 1.6f);
        sensor.AddComponent<BoxCollider>().isTrigger = true;
        // The array holds a null entry alongside the real sensor.
        zone.TouchCheck = new[] { null, sensor.AddComponent<TouchCheck>() };
        m_Plt.BeginCalcTime();
        Drive(0);
        Drive(0, 0.1f, touch ? 1.5f : 0);
        Drive(5);
        Assert.Equal(new[] { expected }, m_Scores);
    }

    [Theory]
    [InlineData(1, 30, 30, true)]
    [InlineData(1, 35, 35, false)]
    [InlineData(2, 35, 35, false)]
    [InlineData(2, 40, 40, true)]
    [InlineData(1, 30, 40, false)]
    public void SpeedZoneComparesTheWheelSpeedAtEntryAndExit(int type, int entry, int exit, bool ok)
    {
        Scene();
        var zone = Zone<SpeedModularScoreCheck>("sp");
        zone.Speed = 35;
        zone.CheckType = type;
        m_Car.StartFMoveCar();
        m_Plt.BeginCalcTime();
        // Per the cases, type 1 passes only when entry and exit power are both below 35, so 30
        // then 40 fails on exit. Type 2 passes at 40 and 40, and 35 fails under either type.
        m_Car.AddCarPower(entry, entry);
        Drive(0);
        m_Car.AddCarPower(exit, exit);
        Drive(0);
        Drive(5);
        Assert.Equal(new[] { "100 sp " + ok }, m_Scores);
    }

    [Theory]
    [InlineData(0.5f, false)]
    [InlineData(1.5f, true)]
    public void StayZoneNeedsAStayLongerThanInterTime(float stay, bool ok)
    {
        Scene();
        Zone<StayScoreCheck>("st").InterTime = 1;
        m_Plt.BeginCalcTime();
        // A 0.5 s stay is shorter than InterTime 1 and fails; 1.5 s passes.
        Through(stay);
        Assert.Equal(new[] { "100 st " + ok }, m_Scores);
    }

    [Fact]
    public void TrafficLightZoneFailsOnRedAndPassesOnGreen()
    {
        Scene();
        var zone = Zone<TrafficLightsCrossScoreCheck>("tl");
        zone.RedObj = new GameObject("red");
        zone.YellowObj = new GameObject("yellow");
        zone.GreenObj = new GameObject("green");
        UnityHost.RunSeconds(1);
        m_Plt.BeginCalcTime();
        Drive(0);
        // The light is red when the car enters, so it fails. The report carries an id that differs
        // from the zone name.
        Assert.Equal(new[] { "100 61 False" }, m_Scores);

        // Waiting 10.5 s outside the zone brings the lights round to green.
        Drive(-5, 10.5f);
        Assert.True(zone.GreenObj.activeSelf && !zone.RedObj.activeSelf);
        m_Plt.Reset();
        m_Plt.BeginCalcTime();
        Through();
        Assert.Equal("100 62 True", m_Scores[1]);
    }

    [Fact]
    public void JsqGateTurnsAndOnlyItsFirstStepPassesWithTheFinishAnimation()
    {
        Scene();
        var zone = Zone<JsqTouchCheck>("j");
        zone.m_CheckTr = new GameObject("gate").transform;
        zone.m_Door = new GameObject("door");
        var door = zone.m_Door.AddComponent<MeshCollider>();
        var anim = new GameObject("anim");
        var action = anim.AddComponent<AnimationAction>();
        var animation = anim.AddComponent<Animation>();
        animation.playAutomatically = false;
        animation.clip = new AnimationClip { name = "open" };
        animation.clip.SetCurve("", typeof(Transform), "localPosition.y", AnimationCurve.Linear(0, 0, 1, 2));
        typeof(AnimationAction).GetField("m_Animation", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(action, animation);
        zone.m_FinishAction = action;
        m_Plt.BeginCalcTime();
        UnityHost.RunSeconds(1);
        // After one second the gate has turned to 270 degrees. DeltaAngle handles wrap-around,
        // compared to 3 decimal places.
        Assert.Equal(0, Mathf.DeltaAngle(zone.m_CheckTr.localEulerAngles.z, 270), 3);
        Drive(0, 0.5f);
        Assert.Equal(new[] { "100 j_A True" }, m_Scores);
        Assert.False(door.enabled);
        // Half a second into the 0-to-2, one-second "open" clip, y should be near 1.
        Assert.InRange(anim.transform.localPosition.y, 0.8f, 1.2f);

        m_Plt.Reset();
        // Reset rewinds the clip and re-enables the door collider.
        Assert.Equal(0, anim.transform.localPosition.y);
        Assert.True(door.enabled);
        m_Plt.BeginCalcTime();
        // After 3.8 s the gate is back at 0 degrees, and entering then counts as step B, which
        // fails.
        Drive(-5, 3.8f);
        Assert.Equal(0, Mathf.DeltaAngle(zone.m_CheckTr.localEulerAngles.z, 0), 3);
        Drive(0);
        Assert.Equal("100 j_B False", m_Scores[1]);
    }

    [Fact]
    public void TouchZoneScoresOnEntryAndItsMoveActionReachesTheTargetsUntilReset()
    {
        Scene();
        var zone = Zone<TouchScoreCheck>("t");
        var mover = new GameObject("mover");
        var moved = Child(mover, "wall").transform;
        var action = mover.AddComponent<MoveAction>();
        action.m_MoveTrs = new[] { moved };
        action.m_MoveTargetLocalPos = new[] { new Vector3(0, 4, 0) };
        zone.m_FinishAction = action;
        m_Plt.BeginCalcTime();
        Drive(0, 0.02f);
        UnityHost.RunSeconds(0.24f);
        // The wall moves toward y 4. It is about halfway at 0.26 s and exactly at the target by
        // 0.56 s, where it stops.
        Assert.InRange(moved.localPosition.y, 1.7f, 2.3f);
        UnityHost.RunSeconds(0.3f);
        Assert.Equal(new Vector3(0, 4, 0), moved.localPosition);
        Drive(5);
        // Leaving and entering again adds no second score.
        Drive(0);
        Assert.Equal(new[] { "100 t True" }, m_Scores);

        m_Plt.Reset();
        // Reset returns the moved wall to its start position.
        Assert.Equal(Vector3.zero, moved.localPosition);
    }

    [Fact]
    public void RunClockReportsWholeSecondsAndResetLetsAZoneScoreAgain()
    {
        Scene();
        Zone<CrossScoreCheck>("c");
        var seconds = new List<int>();
        m_Plt.SetNowTimeCallBack(seconds.Add);
        m_Plt.BeginCalcTime();
        Through(2.5f);
        m_Plt.StopCalcTime();
        Drive(-5);
        Through();
        // The clock reports each whole second reached. The 2.6 s run (2.5 s inside plus 0.1 s
        // leaving) gives 0, 1, 2. NowRunTime holds there after StopCalcTime, and the later pass
        // scores nothing.
        Assert.Equal(new[] { 0, 1, 2 }, seconds);
        Assert.InRange(m_Plt.NowRunTime, 2.5f, 2.7f);
        Assert.Equal(new[] { "100 c True" }, m_Scores);

        m_Plt.Reset();
        // Reset zeroes the clock and re-arms the zone, so the next run scores again.
        Assert.Equal(0, m_Plt.NowRunTime);
        Drive(-5);
        m_Plt.BeginCalcTime();
        Through();
        Assert.Equal(new[] { "100 c True", "100 c True" }, m_Scores);
    }

    [Theory]
    [InlineData(100, "+100", 0f, 1f, 1f)]
    [InlineData(-5, "-5", 1f, 0f, 0.39215687f)]
    public void CheckNameShowsTheScoreInItsColourFollowsTheZoneAndIsHiddenAndDeleted(int score, string text, float r, float g, float b)
    {
        Scene();
        var zone = Zone<CrossScoreCheck>("n", score);
        zone.ShowCheck = zone.gameObject.AddComponent<MeshRenderer>();
        UnityHost.Run(3);
        Transform canvas = Camera.main.transform.Find("Canvas");
        var shown = canvas.GetChild(0).GetComponent<Text>();
        Assert.Equal(text, shown.text);
        Assert.Equal(new Color(r, g, b, 1), shown.color);
        Vector3 at = shown.transform.position;
        zone.transform.position = new Vector3(3, 0, 0);
        UnityHost.Step();
        // The shown text follows the zone when the zone moves.
        Assert.NotEqual(at, shown.transform.position);

        m_Plt.SerializScoreAndCheckName();
        m_Plt.SetScoreState(false);
        // SetScoreState(false) hides both the zone's renderer and its score text.
        Assert.False(zone.ShowCheck.enabled || shown.gameObject.activeSelf);
        m_Plt.DeleteScore();
        UnityHost.Step();
        // DeleteScore removes the text from the canvas by the next step.
        Assert.Equal(0, canvas.childCount);
    }
}
