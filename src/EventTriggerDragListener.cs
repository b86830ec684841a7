/*
 * Relays begin, drag and end drag events to the delegates inherited from EventTriggerListener,
 * then forwards the same event data to the optional ScrollRect. Each delegate and the ScrollRect
 * are skipped when null, and onDrag receives this object along with the pointer's delta.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerDragListener : EventTriggerListener, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public UGUIScrollRect ScrollRect;
    void Start()
    {

    }

    void Update()
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onDragStart != null)
        {
            onDragStart(gameObject);
        }
        if(ScrollRect!=null)
        ScrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
            onDrag(gameObject, eventData.delta);
        if (ScrollRect != null)
            ScrollRect.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onDragEnd != null)
            onDragEnd(gameObject);

        if (ScrollRect != null)
            ScrollRect.OnEndDrag(eventData);
    }
}
