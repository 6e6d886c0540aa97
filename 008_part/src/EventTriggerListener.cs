using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of the object it sits on to delegates; Get adds it on first use.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public delegate void PointerDelegate(PointerEventData eventData);

    public PointerDelegate onDrag;
    public PointerDelegate onUp;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            onDrag(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(eventData);
        }
    }
}
