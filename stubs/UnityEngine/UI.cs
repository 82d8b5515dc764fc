// Stand-in for the Unity engine: UnityEvents, the EventSystems base types and the UI components.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listeners are invoked in the order added; Instantiate rebinds them into the copy.</summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_calls = new();

        internal UnityEventBase CloneWith(Cloner cloner)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate c in m_calls) e.m_calls.Add(cloner.RemapDelegate(c));
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_calls.Add(call);

        public void Invoke()
        {
            foreach (Delegate c in m_calls.ToArray()) ((UnityAction)c)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate c in m_calls.ToArray()) ((UnityAction<T0>)c)(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Start() { }
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;

        public virtual void SetNativeSize() { }
    }

    /// <summary>
    /// Image does not override SetNativeSize here, so the call changes nothing, unlike Unity's
    /// Image, which resizes its RectTransform to the sprite.
    /// </summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        string m_text = "";

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new();
    }

    /// <summary>Setting text raises no event; whoever types raises onValueChanged/onEndEdit.</summary>
    public class InputField : Selectable
    {
        string m_text = "";

        /// <summary>
        /// Unity's InputField text setter also invokes onValueChanged; this one only stores the
        /// value.
        /// </summary>
        public string text { get => m_text; set => m_text = value ?? ""; }
        public UnityEvent<string> onValueChanged { get; set; } = new();
        public UnityEvent<string> onEndEdit { get; set; } = new();
    }

    public class Slider : Selectable
    {
        float m_value;

        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        public float value { get => m_value; set => m_value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }

        /// <summary>Moves the content by the drag's delta.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null) SetContentAnchoredPosition(content.anchoredPosition + eventData.delta);
        }

        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (content != null) content.anchoredPosition = position;
        }
    }
}
