// Stand-in for Unity's UI controls: Selectable, Button, Toggle, Slider, ScrollRect, InputField and
// Dropdown. They hold their values and raise their UnityEvents when a value changes or a pointer acts.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The stub changes no visuals when the state changes and has no navigation. Unity's Selectable
    /// runs a transition (colour tint, sprite swap or animation) for normal, highlighted, pressed
    /// and disabled states.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;
        protected bool isPointerDown { get; set; }

        /// <summary>Interactable itself and not switched off by a CanvasGroup above it.</summary>
        public virtual bool IsInteractable()
        {
            return interactable && CanvasGroup.Allows(transform, false);
        }

        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (IsInteractable())
            {
                Select();
            }
            isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                isPointerDown = false;
            }
        }
    }

    /// <summary>
    /// Here only a left click raises onClick. Unity's Button also raises it on a submit event from
    /// keyboard or gamepad, which this stub does not handle.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// This stub has no ToggleGroup and ignores submit events. In Unity a grouped toggle switches
    /// its siblings off, and submit flips it as a click does.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Setting a different value raises onValueChanged.</summary>
        public bool isOn
        {
            get
            {
                return m_IsOn;
            }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float m_MinValue;
        private float m_MaxValue = 1f;
        private float m_Value;
        private bool m_WholeNumbers;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public Direction direction { get; set; }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Set(m_Value); } }

        /// <summary>Clamped to min..max (rounded with wholeNumbers); a change moves fill and handle and raises onValueChanged.</summary>
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value); } }

        public float normalizedValue
        {
            get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0 : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); }
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers)
            {
                v = Mathf.Round(v);
            }
            if (v == m_Value)
            {
                return;
            }
            m_Value = v;
            UpdateVisuals();
            onValueChanged.Invoke(v);
        }

        private int Axis { get { return direction == Direction.LeftToRight || direction == Direction.RightToLeft ? 0 : 1; } }
        private bool Reversed { get { return direction == Direction.RightToLeft || direction == Direction.TopToBottom; } }

        private void UpdateVisuals()
        {
            float n = Reversed ? 1 - normalizedValue : normalizedValue;
            if (fillRect != null)
            {
                Vector2 min = Vector2.zero, max = Vector2.one;
                if (Reversed) min[Axis] = n; else max[Axis] = n;
                fillRect.anchorMin = min;
                fillRect.anchorMax = max;
            }
            if (handleRect != null)
            {
                Vector2 min = Vector2.zero, max = Vector2.one;
                min[Axis] = max[Axis] = n;
                handleRect.anchorMin = min;
                handleRect.anchorMax = max;
            }
        }

        /// <summary>Sets the value from where the pointer is along the handle's (or fill's, or own) area.</summary>
        private void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            RectTransform area = handleRect != null ? handleRect.parent as RectTransform : fillRect != null ? fillRect.parent as RectTransform : transform as RectTransform;
            Vector2 local;
            if (area == null || area.rect.size[Axis] <= 0 || !RectTransformUtility.ScreenPointToLocalPointInRectangle(area, eventData.position, cam, out local))
            {
                return;
            }
            float n = Mathf.Clamp01((local[Axis] - area.rect.position[Axis]) / area.rect.size[Axis]);
            normalizedValue = Reversed ? 1 - n : n;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
            {
                return;
            }
            base.OnPointerDown(eventData);
            // The value always jumps to the pointer, even when the press lands on the handle.
            // Unity keeps the grab offset in that case, so the handle does not jump.
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                UpdateDrag(eventData, eventData.pressEventCamera);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }

    /// <summary>Dragging moves content inside the viewport, kept within it; a move raises onValueChanged(normalizedPosition).</summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private RectTransform m_Viewport;
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;
        private bool m_Dragging;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
        public RectTransform viewport { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } set { m_Viewport = value; } }

        /// <summary>Content bounds in viewport space.</summary>
        private Rect ContentBounds()
        {
            Rect r = content.rect;
            Vector3 a = viewport.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMin, r.yMin, 0)));
            Vector3 b = viewport.InverseTransformPoint(content.TransformPoint(new Vector3(r.xMax, r.yMax, 0)));
            return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
        }

        private float GetNormalized(int axis)
        {
            if (content == null)
            {
                return 0;
            }
            Rect c = ContentBounds(), v = viewport.rect;
            float range = c.size[axis] - v.size[axis];
            if (range <= 0)
            {
                return v.min[axis] > c.min[axis] ? 1 : 0;
            }
            return (v.min[axis] - c.min[axis]) / range;
        }

        private void SetNormalized(float value, int axis)
        {
            if (content == null)
            {
                return;
            }
            Rect c = ContentBounds(), v = viewport.rect;
            float target = v.min[axis] - value * (c.size[axis] - v.size[axis]);
            Vector2 pos = content.anchoredPosition;
            pos[axis] += target - c.min[axis];
            SetContent(pos);
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); }
        }

        /// <summary>
        /// Content is hard-clamped to the viewport, with no elastic overshoot and no inertia after
        /// release. The stub also ignores the scroll wheel. Unity's ScrollRect defaults to elastic
        /// movement with inertia and scrolls on wheel events.
        /// </summary>
        private void SetContent(Vector2 pos)
        {
            Vector2 before = content.anchoredPosition;
            content.anchoredPosition = pos;
            Rect c = ContentBounds(), v = viewport.rect;
            Vector2 fix = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                bool bigger = c.size[axis] > v.size[axis];
                if (bigger ? c.min[axis] > v.min[axis] : c.min[axis] < v.min[axis])
                {
                    fix[axis] = v.min[axis] - c.min[axis];
                }
                else if (bigger ? c.max[axis] < v.max[axis] : c.max[axis] > v.max[axis])
                {
                    fix[axis] = v.max[axis] - c.max[axis];
                }
            }
            content.anchoredPosition = pos + fix;
            if (content.anchoredPosition != before)
            {
                onValueChanged.Invoke(normalizedPosition);
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null)
            {
                return;
            }
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, eventData.position, eventData.pressEventCamera, out m_PointerStart);
            m_ContentStart = content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive()
                || !RectTransformUtility.ScreenPointToLocalPointInRectangle(viewport, eventData.position, eventData.pressEventCamera, out local))
            {
                return;
            }
            Vector2 offset = local - m_PointerStart;
            Vector2 pos = m_ContentStart + new Vector2(horizontal ? offset.x : 0, vertical ? offset.y : 0);
            SetContent(pos);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }
    }

    public class InputField : Selectable, IDeselectHandler
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_Text = "";

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        /// <summary>Raised with the text when the field loses the selection.</summary>
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>A change raises onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (value != m_Text)
                {
                    m_Text = value;
                    onValueChanged.Invoke(m_Text);
                }
            }
        }

        /// <summary>
        /// Raised on every deselect, because this stub has no editing state or keyboard input.
        /// Unity raises onEndEdit only when the field was being edited, and also on submit.
        /// </summary>
        public virtual void OnDeselect(BaseEventData eventData)
        {
            onEndEdit.Invoke(m_Text);
        }
    }

    /// <summary>
    /// No popup list is shown and pointer clicks are not handled, so the value changes only through
    /// code. Unity's Dropdown opens its option list when clicked.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        private int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public Text captionText { get; set; }

        /// <summary>Clamped to the options; a change shows the option's text on captionText and raises onValueChanged.</summary>
        public int value
        {
            get
            {
                return m_Value;
            }
            set
            {
                int v = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
                if (v != m_Value)
                {
                    m_Value = v;
                    RefreshShownValue();
                    onValueChanged.Invoke(m_Value);
                }
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
            {
                captionText.text = m_Value < options.Count ? options[m_Value].text ?? "" : "";
            }
        }

        public void AddOptions(List<string> add)
        {
            add.ForEach(s => options.Add(new OptionData(s)));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }

}
