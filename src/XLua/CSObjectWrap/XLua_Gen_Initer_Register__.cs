/*
 * Makes C# types reachable from Lua scripts by handing xLua one wrapper registration method per
 * type, plus a bridge that lets Lua tables stand in for IEnumerator. Loading the class runs its
 * static constructor, which adds Init to LuaEnv's list of initers. When a LuaEnv runs that list,
 * Init receives the environment's ObjectTranslator and passes it through wrapInit0 and wrapInit1,
 * then adds the interface bridge. Each DelayWrapLoader call only pairs a Type with its generated
 * __Register delegate, so the work of building a type's Lua metatable is deferred rather than done
 * for every listed type at startup.
 */
using System;
using System.Collections.Generic;
using XLua;
using UnityEngine;
namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Holds no instance state; everything happens through static members, and the translator
    /// passed to Init is the only shared object.
    /// </summary>
    public class XLua_Gen_Initer_Register__
    {
        /// <summary>
        /// A static constructor runs at most once per application domain, so Init is added to the
        /// initer list once, however many LuaEnv instances are later created. A LuaEnv can only run
        /// Init if this class was initialized before that LuaEnv ran its initers.
        /// </summary>
        static XLua_Gen_Initer_Register__()
        {
            XLua.LuaEnv.AddIniter(Init);
        }
        
		
		
        /// <summary>
        /// First batch of registrations, mixing project types with UnityEngine and UnityEngine.UI
        /// types. Splitting the list across two methods keeps each method body smaller, and Init
        /// calls both, so a type belongs in exactly one of them.
        /// </summary>
        static void wrapInit0(LuaEnv luaenv, ObjectTranslator translator)
        {
			// Pattern for every line below: the key is the exact Type that Lua will look up, and
			// the value is the matching generated __Register method taking a Lua state pointer. A
			// type left out of both batches gets no generated wrapper entry from this class.
			translator.DelayWrapLoader(typeof(App), AppWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Application), UnityEngineApplicationWrap.__Register);
			translator.DelayWrapLoader(typeof(DownLoadManager), DownLoadManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(VersionManager), VersionManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(MediaPlayerManager), MediaPlayerManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(SerilizeInfo), SerilizeInfoWrap.__Register);
			translator.DelayWrapLoader(typeof(XLuaManager), XLuaManagerWrap.__Register);
			// Debug here is the unqualified name resolved through the using directives at the top
			// of the file, so which Debug type gets wrapped depends on what those namespaces and
			// the project define.
			translator.DelayWrapLoader(typeof(Debug), DebugWrap.__Register);
			translator.DelayWrapLoader(typeof(ResourcesManager), ResourcesManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(SDKManager), SDKManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(GameSettingUtil), GameSettingUtilWrap.__Register);
			translator.DelayWrapLoader(typeof(Util), UtilWrap.__Register);
			translator.DelayWrapLoader(typeof(PathUtil), PathUtilWrap.__Register);
			translator.DelayWrapLoader(typeof(StringUtil), StringUtilWrap.__Register);
			translator.DelayWrapLoader(typeof(GamePlayerPrefs), GamePlayerPrefsWrap.__Register);
			translator.DelayWrapLoader(typeof(TimeUtil), TimeUtilWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.Image), UnityEngineUIImageWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.RawImage), UnityEngineUIRawImageWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Sprite), UnityEngineSpriteWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Quaternion), UnityEngineQuaternionWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Animation), UnityEngineAnimationWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.AnimationClip), UnityEngineAnimationClipWrap.__Register);
			translator.DelayWrapLoader(typeof(MessageCenter), MessageCenterWrap.__Register);
			// Enum-like types such as these register the same way as classes; their __Register
			// methods expose the members as Lua fields rather than instance methods.
			translator.DelayWrapLoader(typeof(MessegerID), MessegerIDWrap.__Register);
			translator.DelayWrapLoader(typeof(UIID), UIIDWrap.__Register);
			translator.DelayWrapLoader(typeof(UIAnimationState), UIAnimationStateWrap.__Register);
			translator.DelayWrapLoader(typeof(AssetType), AssetTypeWrap.__Register);
			translator.DelayWrapLoader(typeof(AnimationUtil), AnimationUtilWrap.__Register);
			translator.DelayWrapLoader(typeof(XLuaMonoBehaviour), XLuaMonoBehaviourWrap.__Register);
			translator.DelayWrapLoader(typeof(CmdItemUGUI), CmdItemUGUIWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.CanvasGroup), UnityEngineCanvasGroupWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Canvas), UnityEngineCanvasWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.ScrollRect), UnityEngineUIScrollRectWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.GridLayoutGroup), UnityEngineUIGridLayoutGroupWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.Slider), UnityEngineUISliderWrap.__Register);
			translator.DelayWrapLoader(typeof(UGUIArcSlider), UGUIArcSliderWrap.__Register);
			translator.DelayWrapLoader(typeof(UGUISlider), UGUISliderWrap.__Register);
			translator.DelayWrapLoader(typeof(SimpleJoysticks), SimpleJoysticksWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.SystemInfo), UnityEngineSystemInfoWrap.__Register);
			translator.DelayWrapLoader(typeof(CameraOrRootSizeScale), CameraOrRootSizeScaleWrap.__Register);
			translator.DelayWrapLoader(typeof(CameraWaterWaveEffect), CameraWaterWaveEffectWrap.__Register);
			translator.DelayWrapLoader(typeof(SoundManager), SoundManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(BrowserManager), BrowserManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.InputField), UnityEngineUIInputFieldWrap.__Register);
			translator.DelayWrapLoader(typeof(UGUIInputField), UGUIInputFieldWrap.__Register);
			translator.DelayWrapLoader(typeof(SimplePoolManager), SimplePoolManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Color), UnityEngineColorWrap.__Register);
			translator.DelayWrapLoader(typeof(FunManager), FunManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.UI.Dropdown), UnityEngineUIDropdownWrap.__Register);
			translator.DelayWrapLoader(typeof(DelayTimeexeManager), DelayTimeexeManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(DelayFunStruct), DelayFunStructWrap.__Register);
        }
		
        /// <summary>
        /// Second batch, with the same contract as wrapInit0: it only records loaders on the
        /// translator it is given and keeps no state of its own.
        /// </summary>
        static void wrapInit1(LuaEnv luaenv, ObjectTranslator translator)
        {
			translator.DelayWrapLoader(typeof(UGUIScrollRect), UGUIScrollRectWrap.__Register);
			translator.DelayWrapLoader(typeof(UGUIDropdown), UGUIDropdownWrap.__Register);
			translator.DelayWrapLoader(typeof(EventTriggerDragListener), EventTriggerDragListenerWrap.__Register);
			translator.DelayWrapLoader(typeof(EventTriggerListener), EventTriggerListenerWrap.__Register);
			translator.DelayWrapLoader(typeof(SerializeLangScript), SerializeLangScriptWrap.__Register);
			translator.DelayWrapLoader(typeof(TalkAnimation), TalkAnimationWrap.__Register);
			translator.DelayWrapLoader(typeof(DrawLineLR), DrawLineLRWrap.__Register);
			translator.DelayWrapLoader(typeof(LineStruct), LineStructWrap.__Register);
			// Value types such as DateTime, Rect, Color and Quaternion need their own wrappers so
			// that Lua code can read their fields and call their methods on copies passed across
			// the boundary.
			translator.DelayWrapLoader(typeof(System.DateTime), SystemDateTimeWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.RectTransform), UnityEngineRectTransformWrap.__Register);
			translator.DelayWrapLoader(typeof(WebStream), WebStreamWrap.__Register);
			translator.DelayWrapLoader(typeof(VideoPlayerManager), VideoPlayerManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(CommonScorllRect), CommonScorllRectWrap.__Register);
			translator.DelayWrapLoader(typeof(DragRouteAround), DragRouteAroundWrap.__Register);
			translator.DelayWrapLoader(typeof(RouteCar), RouteCarWrap.__Register);
			translator.DelayWrapLoader(typeof(ScoreCheck), ScoreCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(CheckName), CheckNameWrap.__Register);
			translator.DelayWrapLoader(typeof(CrossOverScoreCheck), CrossOverScoreCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(SpeedModularScoreCheck), SpeedModularScoreCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(TouchCheck), TouchCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(TouchScoreCheck), TouchScoreCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(TrafficLightsCrossScoreCheck), TrafficLightsCrossScoreCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(PltManager), PltManagerWrap.__Register);
			// WaitForSeconds and WaitForEndOfFrame are exposed so that Lua code can construct
			// yield instructions, which works together with the IEnumerator bridge added in Init.
			translator.DelayWrapLoader(typeof(UnityEngine.WaitForSeconds), UnityEngineWaitForSecondsWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.WaitForEndOfFrame), UnityEngineWaitForEndOfFrameWrap.__Register);
			translator.DelayWrapLoader(typeof(System.Math), SystemMathWrap.__Register);
			translator.DelayWrapLoader(typeof(XLuaThreadRunner), XLuaThreadRunnerWrap.__Register);
			translator.DelayWrapLoader(typeof(UGUIToggle), UGUIToggleWrap.__Register);
			translator.DelayWrapLoader(typeof(AdminApp), AdminAppWrap.__Register);
			translator.DelayWrapLoader(typeof(SelectObject), SelectObjectWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.MeshRenderer), UnityEngineMeshRendererWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.AnimationCullingType), UnityEngineAnimationCullingTypeWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Light), UnityEngineLightWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.LightShadows), UnityEngineLightShadowsWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.LightmapBakeType), UnityEngineLightmapBakeTypeWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.WrapMode), UnityEngineWrapModeWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.Rect), UnityEngineRectWrap.__Register);
			translator.DelayWrapLoader(typeof(JsqStuff), JsqStuffWrap.__Register);
			translator.DelayWrapLoader(typeof(StayScoreCheck), StayScoreCheckWrap.__Register);
			translator.DelayWrapLoader(typeof(PhoneCameraManager), PhoneCameraManagerWrap.__Register);
			// Types from the BestHTTP library are wrapped like project types; the Lua side then
			// talks to the socket objects directly.
			translator.DelayWrapLoader(typeof(BestHTTP.WebSocket.WebSocket), BestHTTPWebSocketWebSocketWrap.__Register);
			translator.DelayWrapLoader(typeof(BestHTTP.SocketIO.Packet), BestHTTPSocketIOPacketWrap.__Register);
			translator.DelayWrapLoader(typeof(BestHTTP.SocketIO.SocketManager), BestHTTPSocketIOSocketManagerWrap.__Register);
			translator.DelayWrapLoader(typeof(WebSocketMgr), WebSocketMgrWrap.__Register);
			translator.DelayWrapLoader(typeof(UnityEngine.RenderTexture), UnityEngineRenderTextureWrap.__Register);
        }
		
		
        /// <summary>
        /// Entry point that xLua invokes with a live environment; luaenv is only passed along, and
        /// all registration goes through translator. Registration here only records delegates, so
        /// changing the call order does not change which wrapper code runs first.
        /// </summary>
        static void Init(LuaEnv luaenv, ObjectTranslator translator)
        {
            // Both batches must run against the same translator, since lookups for these types are
            // resolved on that translator later.
            wrapInit0(luaenv, translator);
            wrapInit1(luaenv, translator);
			// Registers a factory that xLua uses to build a C# object implementing IEnumerator
			// backed by a Lua table, so a Lua function or table can be handed to C# APIs that
			// expect an enumerator, such as coroutine starters. Without it, passing a Lua value
			// where IEnumerator is required has no bridge to convert through.
			translator.AddInterfaceBridgeCreator(typeof(System.Collections.IEnumerator), SystemCollectionsIEnumeratorBridge.__Create);
        }
    }
}
