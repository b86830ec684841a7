/*
 * Makes a long list of game, UnityEngine, System and BestHTTP types reachable from Lua. Each class
 * here holds one static __Register that takes the Lua state pointer L and passes exactly one Type
 * to Utils.RegisterReflection. No class keeps state or refers to another, so their order does not
 * matter and each can be added or removed alone. Nothing in this file calls any __Register, so a
 * wrap takes effect only when something calls it with a Lua state.
 */
using System;
using UnityEngine;
using XLua;

namespace XLua.CSObjectWrap
{
    // Wraps for the types the register names without generated code: each registers its type from its public
    // members by reflection (Utils.RegisterReflection), the same path as a type with no wrap at all.
    public class AppWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(App)); } }
    /// <summary>
    /// Every class name here is the type name as written in its typeof, with the dots removed, plus
    /// Wrap. For example, UnityEngine.Application gives UnityEngineApplicationWrap and
    /// UnityEngine.UI.RawImage gives UnityEngineUIRawImageWrap; a new line should keep the same
    /// pattern.
    /// </summary>
    public class UnityEngineApplicationWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Application)); } }
    public class DownLoadManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(DownLoadManager)); } }
    /// <summary>
    /// VersionManager declares no members, so Lua gets only what every class has: the parameterless
    /// constructor and the members inherited from object.
    /// </summary>
    public class VersionManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(VersionManager)); } }
    public class MediaPlayerManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(MediaPlayerManager)); } }
    /// <summary>
    /// Lua reaches Env and LoadLua here, and reading Env from Lua creates the LuaEnv when none
    /// exists yet; OnDestroy is private, so it is not among the public members Lua gets.
    /// </summary>
    public class XLuaManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(XLuaManager)); } }
    /// <summary>
    /// Debug is written without a namespace, so the type this registers is whichever Debug name
    /// lookup finds from this namespace and the imports above; adding another Debug type in those
    /// places could change it.
    /// </summary>
    public class DebugWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(Debug)); } }
    public class GameSettingUtilWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(GameSettingUtil)); } }
    public class UtilWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(Util)); } }
    public class PathUtilWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(PathUtil)); } }
    public class StringUtilWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(StringUtil)); } }
    public class GamePlayerPrefsWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(GamePlayerPrefs)); } }
    public class TimeUtilWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(TimeUtil)); } }
    public class UnityEngineUIImageWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.Image)); } }
    public class UnityEngineUIRawImageWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.RawImage)); } }
    public class UnityEngineSpriteWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Sprite)); } }
    public class UnityEngineQuaternionWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Quaternion)); } }
    public class UnityEngineAnimationWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Animation)); } }
    public class UnityEngineAnimationClipWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.AnimationClip)); } }
    public class MessageCenterWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(MessageCenter)); } }
    public class MessegerIDWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(MessegerID)); } }
    public class AnimationUtilWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(AnimationUtil)); } }
    /// <summary>
    /// XLuaMonoBehaviour declares nothing of its own, so Lua sees only what it inherits from
    /// MonoBehaviour, such as enabled and StartCoroutine.
    /// </summary>
    public class XLuaMonoBehaviourWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(XLuaMonoBehaviour)); } }
    public class CmdItemUGUIWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(CmdItemUGUI)); } }
    public class UnityEngineCanvasGroupWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.CanvasGroup)); } }
    public class UnityEngineCanvasWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Canvas)); } }
    public class UnityEngineUIScrollRectWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.ScrollRect)); } }
    public class UnityEngineUIGridLayoutGroupWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.GridLayoutGroup)); } }
    public class UnityEngineUISliderWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.Slider)); } }
    public class UGUIArcSliderWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UGUIArcSlider)); } }
    public class UGUISliderWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UGUISlider)); } }
    public class SimpleJoysticksWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(SimpleJoysticks)); } }
    /// <summary>
    /// SystemInfo's members are static, so in Lua they are read from the class itself, not from an
    /// instance.
    /// </summary>
    public class UnityEngineSystemInfoWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.SystemInfo)); } }
    public class CameraOrRootSizeScaleWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(CameraOrRootSizeScale)); } }
    public class CameraWaterWaveEffectWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(CameraWaterWaveEffect)); } }
    public class BrowserManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(BrowserManager)); } }
    public class UnityEngineUIInputFieldWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.InputField)); } }
    public class UGUIInputFieldWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UGUIInputField)); } }
    public class SimplePoolManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(SimplePoolManager)); } }
    public class UnityEngineColorWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Color)); } }
    public class FunManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(FunManager)); } }
    public class UnityEngineUIDropdownWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.UI.Dropdown)); } }
    public class DelayTimeexeManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(DelayTimeexeManager)); } }
    public class DelayFunStructWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(DelayFunStruct)); } }
    public class UGUIScrollRectWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UGUIScrollRect)); } }
    public class UGUIDropdownWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UGUIDropdown)); } }
    public class EventTriggerDragListenerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(EventTriggerDragListener)); } }
    public class EventTriggerListenerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(EventTriggerListener)); } }
    public class TalkAnimationWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(TalkAnimation)); } }
    public class LineStructWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(LineStruct)); } }
    /// <summary>
    /// DateTime comes from System, not the game; its statics such as Now and Parse sit on the
    /// class, and instance members such as AddSeconds sit on each value.
    /// </summary>
    public class SystemDateTimeWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(System.DateTime)); } }
    public class UnityEngineRectTransformWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.RectTransform)); } }
    public class VideoPlayerManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(VideoPlayerManager)); } }
    public class CommonScorllRectWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(CommonScorllRect)); } }
    public class RouteCarWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(RouteCar)); } }
    public class ScoreCheckWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(ScoreCheck)); } }
    public class CheckNameWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(CheckName)); } }
    public class CrossOverScoreCheckWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(CrossOverScoreCheck)); } }
    public class TouchCheckWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(TouchCheck)); } }
    public class TouchScoreCheckWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(TouchScoreCheck)); } }
    public class TrafficLightsCrossScoreCheckWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(TrafficLightsCrossScoreCheck)); } }
    /// <summary>
    /// Registering WaitForSeconds and WaitForEndOfFrame lets Lua create them. A Lua coroutine table
    /// wrapped by SystemCollectionsIEnumeratorBridge can pass such an object to C# through its
    /// Current field, which that bridge reads by name.
    /// </summary>
    public class UnityEngineWaitForSecondsWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.WaitForSeconds)); } }
    public class UnityEngineWaitForEndOfFrameWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.WaitForEndOfFrame)); } }
    public class XLuaThreadRunnerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(XLuaThreadRunner)); } }
    public class UGUIToggleWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UGUIToggle)); } }
    public class AdminAppWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(AdminApp)); } }
    public class UnityEngineMeshRendererWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.MeshRenderer)); } }
    /// <summary>
    /// AnimationCullingType, LightShadows, LightmapBakeType and WrapMode are enums, so by
    /// reflection their named values are public static fields of the type; unlike UIID,
    /// UIAnimationState and AssetType, they have no pusher in WrapPusher.
    /// </summary>
    public class UnityEngineAnimationCullingTypeWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.AnimationCullingType)); } }
    public class UnityEngineLightWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Light)); } }
    public class UnityEngineLightShadowsWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.LightShadows)); } }
    public class UnityEngineLightmapBakeTypeWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.LightmapBakeType)); } }
    public class UnityEngineWrapModeWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.WrapMode)); } }
    public class UnityEngineRectWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.Rect)); } }
    public class JsqStuffWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(JsqStuff)); } }
    public class StayScoreCheckWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(StayScoreCheck)); } }
    /// <summary>
    /// The WebSocket type shown declares no members of its own, so only its constructor and the
    /// members inherited from object reach Lua.
    /// </summary>
    public class BestHTTPWebSocketWebSocketWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(BestHTTP.WebSocket.WebSocket)); } }
    /// <summary>
    /// Packet's constructor is internal and its setters are private, so Lua can read EventName and
    /// Payload from a packet it is given, but it cannot create a packet or change one.
    /// </summary>
    public class BestHTTPSocketIOPacketWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(BestHTTP.SocketIO.Packet)); } }
    /// <summary>
    /// Lua can build a SocketManager from a Uri, which starts connecting at once, and can reach its
    /// Socket property and Close.
    /// </summary>
    public class BestHTTPSocketIOSocketManagerWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(BestHTTP.SocketIO.SocketManager)); } }
    public class UnityEngineRenderTextureWrap { public static void __Register(IntPtr L) { Utils.RegisterReflection(L, typeof(UnityEngine.RenderTexture)); } }
}
