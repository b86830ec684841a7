/*
 * Exercises UIManager view navigation, the fade and move animations, SerializeLangScript text
 * refresh and VideoPlayerManager playback through UnityHost. MakeUI puts view prefabs in an
 * AssetBundle registered under ResLocalPath + "/ui", and Open steps 0.6 s so that loading and the
 * open animation finish before the test checks anything. PlayVideo registers a host video of 3000
 * frames at 30 fps (100 s) and wires a panel, so the expected clock texts and frame numbers below
 * come from that clip length.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class UITests
{
    /// <summary>A UIManager after Init, and view prefabs (BaseView + CanvasGroup) in the bundle "ui"; each view's RawImage gets the texture "bg" through its SerilizeInfo.</summary>
    static UIManager MakeUI(params string[] views)
    {
        // Clears all objects and registered bundles from the previous test.
        UnityHost.Reset();
        var bundle = new AssetBundle("ui");
        // The bundle is keyed by the manager's ResLocalPath plus "/ui", which is the location a
        // load of bundle "ui" resolves to.
        AssetBundle.AddBundle(ResourceTests.Add<ResourcesManager>("ResourcesManager").ResLocalPath + "/ui", bundle);
        // The 4×4 size lets UnloadViewDestroysItAndTheNextOpenLoadsAgain recognise this texture by
        // its width.
        bundle.AddAsset("bg", new Texture2D(4, 4));
        UIManager ui = ResourceTests.Add<UIManager>("UIManager");
        ui.Init();
        foreach (string name in views)
        {
            var go = new GameObject(name);
            go.AddComponent<CanvasGroup>();
            var info = new SInfoObject { Object = go.AddComponent<RawImage>(), BundleName = "ui", AssetName = "bg", Type = AssetType.Texture };
            var serilize = new SerilizeInfo();
            // m_InfoList is private, so the list is set by reflection. Each entry tells the view
            // to load texture "bg" from bundle "ui" into its RawImage.
            WidgetTests.SetField(serilize, "m_InfoList", new System.Collections.Generic.List<SInfoObject> { info });
            go.AddComponent<BaseView>().SerilizeInfo = serilize;
            // The odd prefab position (1,2,0) lets the tests tell a restored view apart from a
            // parked one.
            go.transform.localPosition = new Vector3(1, 2, 0);
            bundle.AddAsset(name, go);
        }
        return ui;
    }

    static BaseView Open(UIManager ui, UIID id, string name)
    {
        BaseView view = null;
        // The callback receives the controller; its View is captured as the result and stays null
        // if the callback never runs.
        ui.OpenViewAsync(id, "ui", name, c => view = ((UIController)c).View);
        UnityHost.RunSeconds(0.6f);
        return view;
    }

    [Fact]
    public void ViewOpenedClosedIntoHistoryComesBackWithBackView()
    {
        UIManager ui = MakeUI("LoginView", "GameView");
        BaseView login = Open(ui, UIID.Login, "LoginView");
        Assert.True(login.IsOpen);
        Assert.Same(ui.transform, login.transform.parent);
        BaseView game = Open(ui, UIID.Game, "GameView");
        Assert.False(login.IsOpen);
        // A view closed into history is parked by moving it to 9999 on every axis, not destroyed.
        Assert.Equal(Vector3.one * 9999, login.transform.localPosition);
        Assert.True(game.IsOpen);
        ui.BackView();
        UnityHost.RunSeconds(0.6f);
        Assert.True(login.IsOpen);
        // BackView puts the previous view back at its prefab position and closes the current one.
        Assert.Equal(new Vector3(1, 2, 0), login.transform.localPosition);
        Assert.False(game.IsOpen);
        // Reopening a view that is still held returns the same instance.
        Assert.Same(login, Open(ui, UIID.Login, "LoginView"));
        // Both views exist exactly once under the manager, so no duplicate was instantiated.
        Assert.Equal(2, ui.transform.childCount);
    }

    [Fact]
    public void UnloadViewDestroysItAndTheNextOpenLoadsAgain()
    {
        UIManager ui = MakeUI("LoginView");
        BaseView login = Open(ui, UIID.Login, "LoginView");
        RawImage raw = login.GetComponent<RawImage>();
        Assert.Equal(4, raw.texture.width);
        ui.UnloadView(UIID.Login);
        UnityHost.Step();
        // Unity's overloaded == reports a destroyed object as null, even though the C# reference
        // still exists.
        Assert.True(login == null);
        // Unloading also clears the texture that SerilizeInfo had loaded into the RawImage.
        Assert.Null(raw.texture);
        BaseView again = Open(ui, UIID.Login, "LoginView");
        Assert.NotNull(again);
        Assert.True(again.IsOpen);
        // After the reload there is one child again, so the unloaded instance was not kept
        // alongside the new one.
        Assert.Equal(1, ui.transform.childCount);
    }

    [Fact]
    public void AnIdWithNoRegistrationLogsAndOpensNothing()
    {
        UIManager ui = MakeUI("LoginView");
        bool called = false;
        string log = ResourceTests.Errors(() =>
        {
            // No controller is registered for UIID.None, so the callback must never run.
            ui.OpenViewAsync(UIID.None, "ui", "LoginView", c => called = true);
            UnityHost.Run(3);
            ui.UnloadView(UIID.None);
        });
        // The error log must name the controller type it looked for and the id that was not found.
        Assert.Contains("NoneController", log);
        Assert.Contains("None 没有被发现", log);
        Assert.False(called);
        Assert.Equal(0, ui.transform.childCount);
    }

    [Fact]
    public void FadeViewAlphaFollowsTheTweenAndAHiddenViewIsReactivated()
    {
        UIManager ui = MakeUI("LoginView");
        ui.OpenViewAsync(UIID.Login, "ui", "LoginView", null);
        UnityHost.Step();
        BaseView view = ui.transform.GetChild(0).GetComponent<BaseView>();
        CanvasGroup group = view.GetComponent<CanvasGroup>();
        // After 0.15 s the fade-in is partway through, so alpha lies between 0.3 and 0.7.
        UnityHost.RunSeconds(0.15f);
        Assert.InRange(group.alpha, 0.3f, 0.7f);
        UnityHost.RunSeconds(0.2f);
        Assert.Equal(1f, group.alpha);
        // Closing with both flags set fades the view out and deactivates it instead of parking it
        // at 9999.
        ui.CloseView(UIID.Login, true, true);
        UnityHost.RunSeconds(0.6f);
        Assert.Equal(0f, group.alpha);
        Assert.False(view.gameObject.activeSelf);
        // BackView reactivates the hidden view and fades it back to full alpha.
        ui.BackView();
        UnityHost.RunSeconds(0.4f);
        Assert.True(view.gameObject.activeSelf);
        Assert.Equal(1f, group.alpha);
    }

    [Fact]
    public void MoveViewSlidesOutOnCloseAndBackInOnBackView()
    {
        UIManager ui = MakeUI("LoginView");
        BaseView view = Open(ui, UIID.Login, "LoginView");
        // The animation mode is a private serialized field, switched to Move after opening so only
        // the close and back paths slide.
        WidgetTests.SetField(view, "m_UIAnimation", UIAnimationState.Move);
        ui.CloseView(UIID.Login);
        UnityHost.RunSeconds(0.25f);
        // Partway through the close, the view has slid upward, with y between 300 and 500.
        Assert.InRange(view.transform.localPosition.y, 300f, 500f);
        UnityHost.RunSeconds(0.3f);
        // When the slide ends, the view is parked at 9999 like a plain close.
        Assert.Equal(Vector3.one * 9999, view.transform.localPosition);
        ui.BackView();
        // BackView first jumps the view to y = 800 and then slides it down to its prefab position.
        Assert.Equal(new Vector3(0, 800, 0), view.transform.localPosition);
        UnityHost.RunSeconds(0.4f);
        Assert.Equal(new Vector3(1, 2, 0), view.transform.localPosition);
        Assert.Equal(1f, view.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void LanguageRefreshFillsTextsInTheNamedLanguage()
    {
        UnityHost.Reset();
        string dir = Path.Combine(ResourceTests.Add<ResourcesManager>("ResourcesManager").ResLocalPath, "data");
        Directory.CreateDirectory(dir);
        // The table is tab-separated: a header row "Key, en, zh" names the language columns, and
        // each further row is a key followed by its texts.
        File.WriteAllText(Path.Combine(dir, "lang.txt"), "Key\ten\tzh\nstart\tStart\t开始\nquit\tQuit\t退出\n");
        SerializeLangScript lang = ResourceTests.Add<SerializeLangScript>("SerializeLangScript");
        foreach (string key in new[] { "start", "quit" })
        {
            lang.Langls.Add(new LangClass { Key = key, Text = ResourceTests.Add<Text>("Text") });
        }
        // LastLangSetting picks the column by its header, so "en" reads the second column.
        lang.LastLangSetting = "en";
        lang.RefreshLocalLangText();
        Assert.Equal("Start", lang.Langls[0].Text.text);
        Assert.Equal("Quit", lang.Langls[1].Text.text);
        lang.LastLangSetting = "zh";
        lang.RefreshLocalLangText();
        Assert.Equal("开始", lang.Langls[0].Text.text);
        Assert.Equal("退出", lang.Langls[1].Text.text);
        lang.LastLangSetting = "fr";
        // "fr" has no column, so an error naming it is logged.
        Assert.Contains("fr", ResourceTests.Errors(lang.RefreshLocalLangText));
        // The failed refresh leaves the previous Chinese texts in place.
        Assert.Equal("退出", lang.Langls[1].Text.text);
    }

    /// <summary>A video panel playing a 3000-frame clip at 30 fps; loaded gets the length in seconds.</summary>
    static VideoPlayerManager PlayVideo(Action<int> loaded = null, Action<int> playing = null, Action<string> error = null, string url = "file:///v.mp4")
    {
        UnityHost.Reset();
        // 3000 frames at 30 fps gives 100 s, shown as "01:40".
        VideoPlayer.AddHostVideo("file:///v.mp4", 3000, 30);
        var go = new GameObject("VideoPanel");
        // The panel stays inactive while fields are assigned, so the manager's Awake and OnEnable
        // run only after every reference is set.
        go.SetActive(false);
        VideoPlayerManager m = go.AddComponent<VideoPlayerManager>();
        m.Player = go.AddComponent<VideoPlayer>();
        m.VideoRawImage = ResourceTests.Add<RawImage>("RawImage");
        m.VideoRect = ResourceTests.Add<RectTransform>("RectTransform");
        m.SButton = ResourceTests.Add<SButtonUGUI>("SButtonUGUI");
        m.PlayButton = ResourceTests.Add<SButtonUGUI>("SButtonUGUI");
        m.PauseButton = ResourceTests.Add<SButtonUGUI>("SButtonUGUI");
        m.PlayImg = ResourceTests.Add<Image>("Image");
        m.PauseImg = ResourceTests.Add<Image>("Image");
        m.LoadingTr = new GameObject("Loading").transform;
        m.UICGroup = ResourceTests.Add<CanvasGroup>("CanvasGroup");
        m.TimeSlider = ResourceTests.Add<UGUISlider>("UGUISlider");
        m.NowTimeText = ResourceTests.Add<Text>("Text");
        m.EndTimeText = ResourceTests.Add<Text>("Text");
        go.SetActive(true);
        m.PlayVideoWithURL(loaded, playing, error, url);
        return m;
    }

    [Fact]
    public void PreparedVideoShowsItsEndTimeAndPlays()
    {
        int loaded = -1, played = -1;
        VideoPlayerManager m = PlayVideo(s => loaded = s, s => played = s);
        Assert.True(m.LoadingTr.gameObject.activeSelf);
        // One 0.1 s frame is enough to prepare the clip; the loaded callback receives 100 seconds.
        UnityHost.Step(0.1f);
        Assert.Equal("01:40", m.EndTimeText.text);
        Assert.Equal(100, loaded);
        UnityHost.RunSeconds(2.5f, 0.1f);
        // 2.5 s of playback shows "00:02", because whole seconds are truncated.
        Assert.Equal("00:02", m.NowTimeText.text);
        Assert.Equal(2, played);
        // The slider shows the played share, 2.5 / 100 = 0.025.
        Assert.InRange(m.TimeSlider.value, 0.02f, 0.03f);
        Assert.False(m.LoadingTr.gameObject.activeSelf);
        m.PlayOrPause();
        UnityHost.RunSeconds(1f, 0.1f);
        // While paused, the clock stays at 2 s and the play icon is shown instead of the pause
        // icon.
        Assert.Equal("00:02", m.NowTimeText.text);
        Assert.True(m.PlayImg.enabled);
        Assert.False(m.PauseImg.enabled);
        UnityHost.RunSeconds(3f, 0.1f);
        // After 3 s with no input, the control group is hidden.
        Assert.False(m.UICGroup.gameObject.activeSelf);
        m.SButton.OnPointerClick(null);
        UnityHost.RunSeconds(0.2f, 0.1f);
        Assert.True(m.UICGroup.gameObject.activeSelf);
        // A click on the panel shows the controls again, and after 0.2 s they are halfway through
        // the fade-in.
        Assert.InRange(m.UICGroup.alpha, 0.4f, 0.6f);
        VideoPlayer.AddHostVideo("file:///w.mp4", 300, 30);
        // Calling it on a running panel switches to a new 300-frame clip and shows the loading
        // icon again until that clip is prepared.
        m.PlayVideoWithURL(null, null, null, "file:///w.mp4");
        Assert.True(m.LoadingTr.gameObject.activeSelf);
        UnityHost.RunSeconds(0.5f, 0.1f);
        Assert.False(m.LoadingTr.gameObject.activeSelf);
    }

    [Fact]
    public void SliderDragSeeksToItsShareOfTheClip()
    {
        VideoPlayerManager m = PlayVideo();
        UnityHost.RunSeconds(1f, 0.1f);
        var press = new PointerEventData(null) { button = PointerEventData.InputButton.Left };
        m.TimeSlider.OnPointerDown(press);
        // The value is set while the pointer is held, so playback updates must not overwrite it
        // during the drag.
        m.TimeSlider.value = 0.5f;
        UnityHost.Step(0.1f);
        Assert.Equal(0.5f, m.TimeSlider.value);
        m.TimeSlider.OnPointerUp(press);
        // Releasing seeks to 0.5 × 3000 = 1500 frames.
        Assert.Equal(1500, m.Player.frame);
        // The loading icon stays visible until the seek completes on the next frame.
        Assert.True(m.LoadingTr.gameObject.activeSelf);
        UnityHost.Step(0.1f);
        // 1500 / 30 = 50 s, shown as "00:50".
        Assert.Equal("00:50", m.NowTimeText.text);
        Assert.False(m.LoadingTr.gameObject.activeSelf);
        m.SeekVideoWithTime(60);
        // 60 s × 30 fps = 1800 frames, so the slider shows 1800 / 3000 = 0.6.
        Assert.Equal(1800, m.Player.frame);
        Assert.Equal(0.6f, m.TimeSlider.value, 3);
    }

    [Fact]
    public void LastFrameStopsAndRewinds()
    {
        int played = -1;
        VideoPlayerManager m = PlayVideo(null, s => played = s);
        UnityHost.Step(0.1f);
        // Frame 2985 is 99.5 s, half a second before the end of the clip.
        m.SeekVideo(2985);
        UnityHost.RunSeconds(1f, 0.1f);
        // The last reported second is 99, because 99.5 s is truncated.
        Assert.Equal(99, played);
        Assert.Equal("01:39", m.NowTimeText.text);
        Assert.False(m.Player.isPlaying);
        // On reaching the end, playback stops and rewinds to frame 0 with the slider at 0 and the
        // play icon shown.
        Assert.Equal(0, m.Player.frame);
        Assert.Equal(0f, m.TimeSlider.value);
        Assert.True(m.PlayImg.enabled);
    }

    [Fact]
    public void UnknownVideoReachesTheErrorCallback()
    {
        string error = null;
        VideoPlayerManager m = PlayVideo(null, null, e => error = e, "file:///none.mp4");
        // Preparing an unregistered URL logs an error, which ResourceTests.Errors captures.
        ResourceTests.Errors(() => UnityHost.Step(0.1f));
        Assert.Contains("none.mp4", error);
        Assert.True(string.IsNullOrEmpty(m.EndTimeText.text));
        // The loading icon keeps turning while preparation fails, so after 0.1 s its z angle lies
        // between 60 and 75 degrees.
        Assert.InRange(m.LoadingTr.localEulerAngles.z, 60f, 75f);
    }
}
