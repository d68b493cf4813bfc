// Stand-in for UnityEngine.UI and Canvas/CanvasGroup (Unity engine): widgets that hold their values and raise their events.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() => interactable;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Stand-in member: what a tap does (Unity's private Press): onClick, if active and interactable.</summary>
        public void Press()
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float min, max = 1f, current;
        bool whole;

        // Set minValue/maxValue before value: a value is clamped to the range in force when it is set.
        public float minValue { get => min; set { if (min != value) { min = value; Set(current); } } }
        public float maxValue { get => max; set { if (max != value) { max = value; Set(current); } } }
        public bool wholeNumbers { get => whole; set { if (whole != value) { whole = value; Set(current); } } }
        public float value { get => whole ? Mathf.Round(current) : current; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (whole) v = Mathf.Round(v);
            if (current == v) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        float current;

        /// <summary>
        /// Unity's Scrollbar raises onValueChanged when its value changes; this stub has no such
        /// event, so setting value notifies nothing.
        /// </summary>
        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class ToggleGroup : MonoBehaviour
    {
        // As in Unity, a group holds its toggles that are active and enabled.
        internal Toggle[] ActiveToggles() => Player.Objects.SelectMany(g => g.GetComponents<Toggle>())
            .Where(t => t.group == this && t.isActiveAndEnabled).ToArray();

        public bool AnyTogglesOn() => ActiveToggles().Any(t => t.isOn);

        /// <summary>
        /// Unity throws ArgumentException when the toggle is not in this group; this stub has no
        /// such check and switches off the group's other active toggles anyway.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in ActiveToggles())
                if (t != toggle) t.isOn = false;
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        bool on;

        /// <summary>Unity's Toggle.Set: in an active group, switching one on switches the others off, and
        /// the last one on stays on.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                // The stub has no allowSwitchOff, so it behaves as Unity does with that flag at
                // its default of false: the last toggle that is on cannot be switched off.
                if (group != null && group.isActiveAndEnabled && isActiveAndEnabled
                    && (on || !group.AnyTogglesOn()))
                {
                    on = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(on);
            }
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public Text textComponent;
        string current = "";

        public string text
        {
            get => current;
            set
            {
                value = value ?? "";
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(current);
                if (textComponent != null) textComponent.text = current;
            }
        }
    }
}
