// Stand-in for the Joystick Pack's base class (an outside asset), written from its callers:
// FixedJoystick and FloatingJoystick fill the input vector from pointer events; PlayerMove reads
// Horizontal and Vertical.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Range(0f, 2f)] public float handleLimit = 1f;
    public RectTransform background;
    public RectTransform handle;
    protected Vector2 inputVector = Vector2.zero;

    public float Horizontal => inputVector.x;
    public float Vertical => inputVector.y;

    public virtual void OnDrag(PointerEventData eventData) { }
    public virtual void OnPointerDown(PointerEventData eventData) { }
    public virtual void OnPointerUp(PointerEventData eventData) { }

    /// <summary>Keeps the input inside the unit circle.</summary>
    protected void ClampJoystick()
    {
        if (inputVector.magnitude > 1) inputVector = inputVector.normalized;
    }
}
