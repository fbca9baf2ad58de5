/*
 * Lets code subscribe to pointer click and drag events on any GameObject. Get returns the existing
 * component or adds one, so repeated calls share the same four UnityEvents. Each interface method
 * that the EventSystem calls just forwards its event data.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// 给任意物体加上点击、拖拽事件
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// A concrete subclass of the generic UnityEvent gives the public fields a non-generic type.
    /// </summary>
    public class PointerEvent : UnityEvent<PointerEventData> { }

    public PointerEvent onPointerClick = new PointerEvent();
    public PointerEvent onBeginDrag = new PointerEvent();
    public PointerEvent onDrag = new PointerEvent();
    public PointerEvent onEndDrag = new PointerEvent();

    public static EventTriggerListener Get(GameObject go)
    {
        // Reusing the existing component keeps listeners added through separate Get calls on the
        // same object together.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        onPointerClick.Invoke(eventData);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        onBeginDrag.Invoke(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        onDrag.Invoke(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        onEndDrag.Invoke(eventData);
    }
}
