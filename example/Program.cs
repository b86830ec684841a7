/*
 * Sets up a scene and drives one scripted run on it. BuildScene creates the cameras, the manager
 * object, a track with two scoring gates and a car wired with its wheel colliders and sensors.
 * Main then steps the loop, loads the Lua program, and for 300 steps moves the car by hand from
 * its wheel torques. At the end it prints where the car stopped and the run time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. Builds the scene the scripts expect, runs the loop, and runs a Lua program
/// through XLuaThreadRunner that drives the car over the track and its score zones.
/// </summary>
public static class Program
{
    /// <summary>
    /// The coroutine is wrapped in a table with MoveNext and Current so App.I:StartCoroutine can
    /// drive it like an enumerator; each resume's yielded WaitForSeconds becomes Current, and a Lua
    /// error inside the coroutine is raised again through error(v).
    /// </summary>
    const string Lua = @"
local car = CS.UnityEngine.GameObject.Find('Car'):GetComponent(typeof(CS.RouteCar))
local plt = CS.PltManager.I
car:SetReceiveScore(function(score, id, ok) CS.UnityEngine.Debug.Log('score ' .. id .. ': ' .. score .. (ok and ' passed' or ' failed')) end)
plt:SetNowTimeCallBack(function(s) CS.UnityEngine.Debug.Log('run time ' .. s .. ' s') end)
plt:SerializScoreAndCheckName()
plt:BeginCalcTime()
car:StartFMoveCar()
local co = coroutine.create(function()
    car:AddCarPower(60, 60)
    for i = 1, 4 do
        coroutine.yield(CS.UnityEngine.WaitForSeconds(1))
        local g = car:GetGrayData()
        local ai = car:GetAICameraData()
        CS.UnityEngine.Debug.Log(string.format('t=%d wheels %s gray %d%d%d%d%d line %d/%d/%d', i, table.concat({car:GetWheelData()[0], car:GetWheelData()[1]}, ','), g[0], g[1], g[2], g[3], g[4], ai[0], ai[1], ai[2]))
    end
    car:StopCar()
    plt:StopCalcTime()
end)
local gen = {}
function gen.MoveNext() local ok, v = coroutine.resume(co); if not ok then error(v) end; gen.Current = v; return coroutine.status(co) ~= 'dead' end
return CS.App.I:StartCoroutine(gen)";

    public static int Main()
    {
        UnityHost.Reset();
        // With bundles off, ResourcesManager loads assets from Resources at bundleName/assetName,
        // which is where BuildScene registers the showScore text.
        GameSettingUtil.IsAssetBundle = false;
        BuildScene();
        RouteCar car = GameObject.Find("Car").GetComponent<RouteCar>();
        UnityHost.Step();
        XLuaThreadRunner.LoadLua(Lua, e => Console.WriteLine("Lua error: " + e), "example");
        // 300 steps of 0.02 s cover 6 s, more than the 4 s the Lua waits before StopCar and
        // StopCalcTime.
        for (int i = 0; i < 300; i++)
        {
            // The stand-in has no rigid-body simulation: move the car as its wheel torques would.
            float l = car.LeftWheelCollider.motorTorque, r = car.RightWheelCollider.motorTorque;
            // The torque difference turns the car and the sum moves it forward; if both torques
            // are 60, the turn is 0 and the speed is (60 + 60) * 0.05 = 6 units a second.
            car.transform.Rotate(0, (l - r) * 0.05f * Time.deltaTime, 0);
            car.transform.position += car.transform.forward * (l + r) * 0.05f * Time.deltaTime;
            UnityHost.Step(0.02f);
        }
        Console.WriteLine("car stopped at z=" + car.transform.position.z.ToString("0.0") + ", run time " + PltManager.I.NowRunTime.ToString("0.0") + " s");
        UnityHost.Quit();
        return 0;
    }

    /// <summary>
    /// A null layer keeps the default layer and a null box adds no collider; otherwise a
    /// BoxCollider of that size is added, as a trigger when asked.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 pos, string layer = null, Vector3? box = null, bool trigger = false)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.localPosition = pos;
        if (layer != null)
        {
            go.layer = LayerMask.NameToLayer(layer);
        }
        if (box != null)
        {
            var c = go.AddComponent<BoxCollider>();
            c.size = box.Value;
            c.isTrigger = trigger;
        }
        return go;
    }

    static void BuildScene()
    {
        var root = Make("DontDestroy", null, Vector3.zero).transform;
        Make("UICamera", root, Vector3.zero).AddComponent<Camera>();
        Make("ModelRoot", root, Vector3.zero);
        var main = Make("MainCamera", null, new Vector3(0, 20, -10));
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        Make("Canvas", main.transform, Vector3.zero);
        var model = Make("ModelCamera", null, new Vector3(0, 20, -10));
        model.tag = "modelcamera";
        model.AddComponent<Camera>();
        // A Text object is registered under this Resources path so that a load of the showScore
        // prefab finds it.
        var text = new GameObject("showScore").AddComponent<Text>();
        Resources.Add("prefab/UI/GameViewUI/showScore", text.gameObject);

        // App.Start looks these managers up and calls Init on ResourcesManager, UIManager and
        // SoundManager.
        var app = new GameObject("App");
        app.AddComponent<App>();
        app.AddComponent<XLuaManager>();
        app.AddComponent<PltManager>();
        app.AddComponent<ResourcesManager>();
        app.AddComponent<MainThreadCallBackManger>();
        app.AddComponent<DelayTimeexeManager>();
        app.AddComponent<UIManager>();
        app.AddComponent<SoundManager>();

        // The track: a strip on the checktrack layer, with a line of checktrack on each side for the line camera.
        Make("Track", null, new Vector3(0, -0.5f, 10), "checktrack", new Vector3(2, 1, 30));
        Make("LineL", null, new Vector3(-3, 0, 10), "checktrack", new Vector3(0.2f, 4, 30));
        Make("LineR", null, new Vector3(2, 0, 10), "checktrack", new Vector3(0.2f, 4, 30));
        // The gates stand across the track at z 4 and 9 (scores 100 and 50), ahead of the car,
        // which starts at z 0.
        Zone<CrossScoreCheck>("Gate1", 4, 100);
        Zone<CrossScoreCheck>("Gate2", 9, 50);

        var carGo = Make("Car", null, Vector3.zero);
        // Kept inactive while its components and fields are wired, so their Awake and OnEnable run
        // only at SetActive(true), with everything already set.
        carGo.SetActive(false);
        carGo.AddComponent<Rigidbody>();
        var car = carGo.AddComponent<RouteCar>();
        Make("Body", carGo.transform, new Vector3(0, 0.5f, 0), "car", new Vector3(1, 1, 2));
        car.LeftWheelCollider = Make("WheelL", carGo.transform, new Vector3(-0.6f, 0.3f, 0)).AddComponent<WheelCollider>();
        car.RightWheelCollider = Make("WheelR", carGo.transform, new Vector3(0.6f, 0.3f, 0)).AddComponent<WheelCollider>();
        car.L_MeshTr = car.LeftWheelCollider.transform;
        car.R_MeshTr = car.RightWheelCollider.transform;
        car.LeftCCheck = Sensor<AICameraCheck>(carGo, "AIL", new Vector3(-0.5f, 1.5f, 1));
        car.RightCCheck = Sensor<AICameraCheck>(carGo, "AIR", new Vector3(0.5f, 1.5f, 1));
        car.LeftCCheck.LOR = LineDir.LEFT;
        car.LeftCCheck.EndTr = Make("EndL", carGo.transform, new Vector3(-5, 1.5f, 1)).transform;
        car.RightCCheck.EndTr = Make("EndR", carGo.transform, new Vector3(5, 1.5f, 1)).transform;
        car.GrayCheckArry = new GrayCheck[5];
        for (int i = 0; i < 5; i++)
        {
            // Five gray sensors in a row across the car's front, at x = -1.2, -0.6, 0, 0.6 and
            // 1.2.
            car.GrayCheckArry[i] = Sensor<GrayCheck>(carGo, "Gray" + i, new Vector3(i * 0.6f - 1.2f, 0.2f, 1));
        }
        var forward = Sensor<ForwardCheck>(carGo, "Forward", new Vector3(0, 0.5f, 1));
        forward.CarTr = carGo.transform;
        car.ForwardCheckArry = new[] { forward };
        carGo.SetActive(true);
        car.SetMainCamera(main.GetComponent<Camera>());
    }

    static T Sensor<T>(GameObject car, string name, Vector3 pos) where T : Component
    {
        return Make(name, car.transform, pos).AddComponent<T>();
    }

    static void Zone<T>(string name, float z, int score) where T : ScoreCheck
    {
        // A 4 x 2 x 1 trigger box at height 0.5 across the track; it stays inactive while the
        // ScoreCheck gets its score and CheckName, as with the car.
        var zone = Make(name, null, new Vector3(0, 0.5f, z), null, new Vector3(4, 2, 1), true);
        zone.SetActive(false);
        var check = zone.AddComponent<T>();
        check.Score = score;
        check.CheckName = zone.AddComponent<CheckName>();
        check.CheckName.NowName = name;
        zone.SetActive(true);
    }
}
