// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// widgets hold their values; the host clicks by calling onClick.Invoke() or a pointer handler.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Has no RemoveListener, unlike Unity's UnityEvent; listeners leave only through
    /// RemoveAllListeners.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }

        /// <summary>Instantiate's copy: an event of its own, each listener on a copied object re-pointed at its copy.</summary>
        internal UnityEvent CopyFor(Dictionary<object, object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in listeners)
                copy.listeners.Add(a.Target != null && map.TryGetValue(a.Target, out object target)
                    ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, a.Method) : a);
            return copy;
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform ?? (RectTransform)World.ToRect(gameObject);
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue = 0, maxValue = 1;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get => current;
            set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); }
        }
    }

    public class Dropdown : Behaviour
    {
        int current;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        public int value
        {
            get => current;
            // There is no options list and no clamp: any int is stored and raised. Unity's
            // Dropdown clamps the value to its options.
            set { if (value == current) return; current = value; onValueChanged.Invoke(value); }
        }
    }
}

namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>With no camera (an overlay canvas) the screen point is the world point itself.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
