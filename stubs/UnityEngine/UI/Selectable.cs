// Stand-in for the Unity engine API (UnityEngine.UI Selectable, Button, Slider): they hold their values; a Button
// invokes onClick when clicked (see EventSystem.Click), setting a Slider's value raises onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        private float sliderValue;

        public RectTransform fillRect { get; set; }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Kept within 0..1; a change raises onValueChanged.</summary>
        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == sliderValue) return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
