// Stand-in for the Unity engine (UnityEngine): UnityEvent, the UI components, TextMesh Pro and the event-system types.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> listeners = new List<Delegate>();


        internal UnityEventBase Clone(Func<Delegate, Delegate> remap)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (Delegate listener in listeners)
            {
                copy.listeners.Add(Delegate.Combine(Array.ConvertAll(listener.GetInvocationList(), d => remap(d))));
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only AddListener exists in this stub; Unity's UnityEvent also has RemoveListener and
        /// RemoveAllListeners, so a listener added here stays for the event's lifetime.
        /// </summary>
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction)listener)();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate listener in listeners.ToArray())
            {
                ((UnityAction<T0>)listener)(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class RawImage : Graphic
    {
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; this.value = m_Value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; this.value = m_Value; }
        }

        public float value
        {
            get { return m_Value; }
            set
            {
                // This stub has no wholeNumbers rounding, unlike Unity's Slider, which rounds the
                // clamped value when wholeNumbers is set.
                float clamped = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value;
                if (clamped != m_Value)
                {
                    m_Value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }

    public class Toggle : Selectable
    {
        [SerializeField] private bool m_IsOn = true;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.UI.Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IDropHandler : IEventSystemHandler
    {
        void OnDrop(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    /// <summary>
    /// This stub builds the object with no arguments, unlike Unity's PointerEventData, whose
    /// constructor takes an EventSystem.
    /// </summary>
    public class PointerEventData
    {
        public GameObject pointerDrag { get; set; }
        public Vector2 position { get; set; }
    }
}
