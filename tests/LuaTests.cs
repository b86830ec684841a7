/*
 * Runs Lua chunks through XLuaThreadRunner and XLuaManager in a scene where App, XLuaManager and
 * PltManager share one object, then checks what the bound C# objects and the error callback
 * observe. Timed behaviour is checked by stepping the host clock with UnityHost.RunSeconds.
 * BindingsWork exposes C# objects as Lua globals, runs a chunk, lets 2.5 s pass, then reads
 * tostring(result) back through a second chunk.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LuaTests
{
    // A Lua table seen from C# as the IEnumerator of a coroutine on App.I, running BODY after a second.
    const string Runner = @"local co = coroutine.create(function()
    coroutine.yield(CS.UnityEngine.WaitForSeconds(1))
    BODY
end)
local it = {}
function it:MoveNext()
    local ok, v = coroutine.resume(co)
    if not ok then error(v) end
    self.Current = v
    return coroutine.status(co) ~= 'dead'
end
return CS.App.I:StartCoroutine(it)";

    /// <summary>
    /// Starts from a fresh host so the singletons reached through App.I, XLuaManager.I and
    /// PltManager.I belong to this scene.
    /// </summary>
    static PltManager Scene()
    {
        UnityHost.Reset();
        var go = new GameObject("App");
        go.AddComponent<App>();
        go.AddComponent<XLuaManager>();
        return go.AddComponent<PltManager>();
    }

    [Fact]
    public void RunnerCallsCSharpAfterTheWaitAndStopLuaStopsIt()
    {
        PltManager plt = Scene();
        var errors = new List<string>();
        string lua = Runner.Replace("BODY", "CS.PltManager.I:BeginCalcTime()");
        XLuaThreadRunner.LoadLua(lua, errors.Add);
        // BODY runs only after the one-second yield, so PltManager is not running at 0.9 s and is
        // running by 1.1 s.
        UnityHost.RunSeconds(0.9f);
        Assert.False(plt.IsRun);
        UnityHost.RunSeconds(0.2f);
        Assert.True(plt.IsRun);

        plt.StopCalcTime();
        // StopLua at 0.5 s, before the wait ends, cancels the coroutine, so BODY never runs and no
        // error is reported.
        XLuaThreadRunner.LoadLua(lua, errors.Add);
        UnityHost.RunSeconds(0.5f);
        XLuaThreadRunner.StopLua();
        UnityHost.RunSeconds(1);
        Assert.False(plt.IsRun);
        Assert.Empty(errors);
    }

    [Theory]
    [InlineData(false, "attempt to index a nil value")]
    [InlineData(true, "boom")]
    public void RunnerErrorsReachTheCallback(bool inCoroutine, string expected)
    {
        Scene();
        var errors = new List<string>();
        // The plain chunk fails at load by indexing a nil local. The coroutine's error('boom')
        // comes back from resume, and MoveNext raises it again. Either way the callback gets
        // exactly one message.
        XLuaThreadRunner.LoadLua(inCoroutine ? Runner.Replace("BODY", "error('boom')") : "local x; x.y = 1", errors.Add);
        UnityHost.RunSeconds(1.1f);
        Assert.Single(errors);
        Assert.Contains(expected, errors[0]);
    }

    [Theory]
    // Load overloads by count and types (isNet reads under ResSyncPath), bytes as a Lua string, property, statics,
    // a Lua table as a List<string>, enum casts, wrap errors, a Lua function as Action<int> fed by the loop, a string[] indexed from 0.
    [InlineData("rm:Load('d', 'f.bin', function(b) r = #b .. ':' .. b:byte(2) end, CS.AssetType.File)", "r", "3:200")]
    [InlineData("rm:Load('d', 'f.txt', function(t) r = t end, CS.AssetType.Data, true)", "r", "net")]
    [InlineData("r = select(2, pcall(rm.Load, rm, 'd', 5, nil, 1))", "r", "invalid arguments to ResourcesManager.Load!")]
    [InlineData("zone.Speed = zone.Speed + 5", "zone.Speed", "12")]
    [InlineData("r = CS.System.Math.Max(2.5, 1.5) .. ' ' .. CS.System.Math.Max(-3, -7) .. ' ' .. CS.System.Math.Min(300, 400)", "r .. string.format(' %.4f', CS.System.Math.PI)", "2.5 -3 300 3.1416")]
    [InlineData("local d = CS.UnityEngine.GameObject('d'):AddComponent(typeof(CS.UnityEngine.UI.Dropdown)) d:AddOptions({'a', 'b'}) r = d.options.Count .. d.options[1].text", "r", "2b")]
    [InlineData("r = CS.UIID.__CastFrom(2) == CS.UIID.Game and CS.UIID.__CastFrom('Login')", "r", "Login")]
    [InlineData("r = select(2, pcall(CS.UIID.__CastFrom, 'Nope'))", "r", "invalid string for UIID!")]
    [InlineData("r = '' plt:SetNowTimeCallBack(function(s) r = r .. s end) plt:BeginCalcTime()", "r", "012")]
    [InlineData("local a = cam:GetAllDevices() r = a.Length .. a[1]", "r", "2back")]
    public void BindingsWork(string chunk, string result, string expected)
    {
        PltManager plt = Scene();
        ResourcesManager rm = plt.gameObject.AddComponent<ResourcesManager>();
        var zone = new GameObject("zone").AddComponent<SpeedModularScoreCheck>();
        zone.Speed = 7;
        WebCamTexture.SetHostDevices(new WebCamDevice("front", true), new WebCamDevice("back"));
        // ResLocalPath is joined with "/d", while ResSyncPath is joined with "d" and no separator.
        // The first data row expects "3:200" because the file holds 3 bytes and Lua's byte(2) is
        // the second one, 200.
        Directory.CreateDirectory(rm.ResLocalPath + "/d");
        File.WriteAllBytes(rm.ResLocalPath + "/d/f.bin", new byte[] { 0, 200, 7 });
        Directory.CreateDirectory(rm.ResSyncPath + "d");
        File.WriteAllText(rm.ResSyncPath + "d/f.txt", "net");
        var env = XLuaManager.I.Env;
        env.Global.Set("rm", rm);
        env.Global.Set("plt", plt);
        env.Global.Set("zone", zone);
        // Two webcam devices are registered, so GetAllDevices gives Length 2 and index 1 is
        // "back". In the zone row, Speed goes from 7 to 7 + 5 = 12.
        env.Global.Set("cam", plt.gameObject.AddComponent<PhoneCameraManager>());
        XLuaManager.I.LoadLua(chunk, "chunk", null);
        UnityHost.RunSeconds(2.5f);
        // LoadLua returns the chunk's results as an array, and element 0 is the single tostring
        // value.
        Assert.Equal(expected, XLuaManager.I.LoadLua("return tostring(" + result + ")", "result", null)[0]);
    }
}
