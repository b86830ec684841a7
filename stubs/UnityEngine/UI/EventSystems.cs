// Stand-in for Unity's UnityEngine.EventSystems: event data, handler interfaces, ExecuteEvents,
// raycasters and an EventSystem that turns the host's mouse input into pointer and drag events.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

    /// <summary>Base of the UI components: a MonoBehaviour with Unity's overridable life-cycle methods.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentEventSystem = eventSystem;
        }

        public EventSystem currentEventSystem { get; private set; }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public List<GameObject> hovered { get; } = new List<GameObject>();
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public Camera pressEventCamera { get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; } }
    }

    /// <summary>
    /// Only gameObject, module and depth are kept; Unity's RaycastResult also carries distance,
    /// index, sorting layer and order, and world and screen position.
    /// </summary>
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        /// <summary>Larger is nearer the viewer (drawn later).</summary>
        public int depth;
    }

    /// <summary>Finds what lies under a screen point; enabled raycasters are known to the EventSystem.</summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();

        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected override void OnEnable() { if (!s_Raycasters.Contains(this)) s_Raycasters.Add(this); }
        protected override void OnDisable() { s_Raycasters.Remove(this); }
        protected override void OnDestroy() { s_Raycasters.Remove(this); }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, e) => h.OnPointerEnter((PointerEventData)e);
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, e) => h.OnPointerExit((PointerEventData)e);
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, e) => h.OnPointerClick((PointerEventData)e);
        public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get; } = (h, e) => h.OnInitializePotentialDrag((PointerEventData)e);
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, e) => h.OnBeginDrag((PointerEventData)e);
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, e) => h.OnDrag((PointerEventData)e);
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, e) => h.OnEndDrag((PointerEventData)e);
        public static EventFunction<IDropHandler> dropHandler { get; } = (h, e) => h.OnDrop((PointerEventData)e);
        public static EventFunction<IDeselectHandler> deselectHandler { get; } = (h, e) => h.OnDeselect(e);

        private static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            List<T> list = new List<T>();
            if (go == null || !go.activeInHierarchy)
            {
                return list;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                Behaviour b = c as Behaviour;
                if (c is T && (b == null || b.isActiveAndEnabled))
                {
                    list.Add((T)(object)c);
                }
            }
            return list;
        }

        /// <summary>Calls the functor on every active handler of type T on the object; true when there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            List<T> handlers = Handlers<T>(target);
            foreach (T h in handlers)
            {
                // A handler's exception propagates to the caller here and skips the remaining
                // handlers; Unity's ExecuteEvents.Execute catches each one and logs it with
                // Debug.LogException.
                functor(h, eventData);
            }
            return handlers.Count > 0;
        }

        public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler
        {
            return Handlers<T>(go).Count > 0;
        }

        /// <summary>The first object from root up through its parents that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
            {
                if (CanHandleEvent<T>(t.gameObject))
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject go = GetEventHandler<T>(root);
            if (go != null)
            {
                Execute(go, eventData, callbackFunction);
            }
            return go;
        }
    }

    /// <summary>
    /// Each Update reads Input (mouse position and left button) and sends enter/exit, down/up/click and
    /// begin-drag/drag/end-drag/drop to the topmost UI object under the pointer, as Unity's mouse input does.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        private GameObject m_Selected;
        private PointerEventData m_Pointer;
        private Vector2 m_LastPos;

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; }
            set { s_Systems.Remove(value); s_Systems.Add(value); }
        }

        public int pixelDragThreshold { get; set; } = 10;
        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        /// <summary>
        /// Enabling makes this the current system; in Unity the system enabled first stays current
        /// and later ones only join the list.
        /// </summary>
        protected override void OnEnable() { current = this; }
        protected override void OnDisable() { s_Systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == m_Selected)
            {
                return;
            }
            // Only deselect is sent; Unity also sends select to the new object and rejects a call
            // made while another selection change is running.
            ExecuteEvents.Execute(m_Selected, new BaseEventData(this), ExecuteEvents.deselectHandler);
            m_Selected = selected;
        }

        /// <summary>Every enabled raycaster's hits, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster r in BaseRaycaster.s_Raycasters.ToArray())
            {
                if (r != null && r.IsActive())
                {
                    r.Raycast(eventData, raycastResults);
                }
            }
            // Hits are ordered by depth alone; Unity's comparer first weighs module priority,
            // sorting layer and sorting order, then depth and distance.
            raycastResults.Sort((a, b) => b.depth.CompareTo(a.depth));
        }

        /// <summary>
        /// Input is read here directly, left mouse button only; in Unity the EventSystem hands this
        /// to its current input module, which also covers other buttons, scrolling, touch and
        /// selection.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            Vector2 pos = Input.mousePosition;
            if (m_Pointer == null)
            {
                m_Pointer = new PointerEventData(this);
                m_LastPos = pos;
            }
            PointerEventData p = m_Pointer;
            p.button = PointerEventData.InputButton.Left;
            p.delta = pos - m_LastPos;
            p.position = pos;
            m_LastPos = pos;
            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(p, hits);
            p.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
            GameObject hit = p.pointerCurrentRaycast.gameObject;
            if (Input.GetMouseButtonDown(0))
            {
                Press(p, hit);
            }
            if (Input.GetMouseButtonUp(0))
            {
                Release(p, hit);
            }
            UpdateHover(p, hit);
            if (!Input.GetMouseButtonDown(0) && Input.GetMouseButton(0))
            {
                Drag(p);
            }
        }

        /// <summary>
        /// Unity's input module also clears the selection when the press lands on a different
        /// selectable object; this stub leaves the selection alone.
        /// </summary>
        private void Press(PointerEventData p, GameObject hit)
        {
            p.eligibleForClick = true;
            p.delta = Vector2.zero;
            p.dragging = false;
            p.useDragThreshold = true;
            p.pressPosition = p.position;
            p.pointerPressRaycast = p.pointerCurrentRaycast;
            p.rawPointerPress = hit;
            GameObject press = ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.pointerDownHandler);
            p.pointerPress = press != null ? press : ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            p.clickTime = Time.unscaledTime;
            p.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(hit);
            if (p.pointerDrag != null)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.initializePotentialDrag);
            }
        }

        private void Release(PointerEventData p, GameObject hit)
        {
            ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerUpHandler);
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
            if (p.pointerPress != null && p.pointerPress == click && p.eligibleForClick)
            {
                // clickCount only grows here; Unity's input module sets it at press, adding one
                // for a press on the same object within 0.3 seconds and otherwise resetting it to
                // 1.
                p.clickCount++;
                ExecuteEvents.Execute(p.pointerPress, p, ExecuteEvents.pointerClickHandler);
            }
            else if (p.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(hit, p, ExecuteEvents.dropHandler);
            }
            if (p.pointerDrag != null && p.dragging)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.endDragHandler);
            }
            p.eligibleForClick = false;
            p.pointerPress = null;
            p.rawPointerPress = null;
            p.dragging = false;
            p.pointerDrag = null;
        }

        private void Drag(PointerEventData p)
        {
            if (p.pointerDrag == null)
            {
                return;
            }
            if (!p.dragging && (!p.useDragThreshold || (p.position - p.pressPosition).magnitude >= pixelDragThreshold))
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.beginDragHandler);
                p.dragging = true;
                p.eligibleForClick = false;
            }
            // Unlike Unity's input module, starting a drag sends no pointer up to a separate press
            // target and keeps pointerPress until release.
            if (p.dragging && p.delta.sqrMagnitude > 0)
            {
                ExecuteEvents.Execute(p.pointerDrag, p, ExecuteEvents.dragHandler);
            }
        }

        /// <summary>Exit to the objects the pointer left, enter to the ones it reached (parents included).</summary>
        private void UpdateHover(PointerEventData p, GameObject hit)
        {
            if (p.pointerEnter == hit)
            {
                return;
            }
            List<GameObject> now = new List<GameObject>();
            for (Transform t = hit != null ? hit.transform : null; t != null; t = t.parent)
            {
                now.Add(t.gameObject);
            }
            foreach (GameObject old in p.hovered.ToArray())
            {
                if (!now.Contains(old))
                {
                    ExecuteEvents.Execute(old, p, ExecuteEvents.pointerExitHandler);
                    p.hovered.Remove(old);
                }
            }
            p.pointerEnter = hit;
            for (int i = now.Count - 1; i >= 0; i--)
            {
                if (!p.hovered.Contains(now[i]))
                {
                    p.hovered.Add(now[i]);
                    ExecuteEvents.Execute(now[i], p, ExecuteEvents.pointerEnterHandler);
                }
            }
        }
    }

}
