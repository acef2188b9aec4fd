/*
 * Forwards pointer press and release to two separate inspector UnityEvents, so a UI element can
 * react to holding and letting go.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class MyButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public UnityEvent buttonDownEvent;
    public UnityEvent buttonUpEvent;

    public void OnPointerDown(PointerEventData eventData) {
        buttonDownEvent.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData) {
        buttonUpEvent.Invoke();
    }
}
