// Stand-in for the Unity engine (not a rebuild): UnityEngine.UI widgets and CanvasGroup as plain data with
// their events; nothing is drawn or laid out.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Mask : MonoBehaviour { }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool on = true;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float min, max = 1f, val;
        public bool wholeNumbers;
        public float minValue { get { return min; } set { min = value; this.value = val; } }
        public float maxValue { get { return max; } set { max = value; this.value = val; } }
        public float value
        {
            get { return val; }
            set
            {
                float v = Mathf.Clamp(value, min, max);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == val) return;
                val = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        public class DropdownEvent : UnityEvent<int> { }

        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] int val;

        // Like Unity: ignored while there are no options, clamped to them, and silent when unchanged.
        public int value
        {
            get { return val; }
            set
            {
                if (value == val || options.Count == 0) return;
                val = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(val);
            }
        }

        public void ClearOptions() { options.Clear(); val = 0; RefreshShownValue(); }
        public void AddOptions(List<string> o) { foreach (var s in o) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void RefreshShownValue()
        {
            // When the stored index is past the end of options, as after options are removed by
            // hand, the caption here goes empty, whereas Unity's Dropdown clamps the index and
            // shows the last option.
            if (captionText != null) captionText.text = val < options.Count ? options[val].text : "";
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public bool vertical = true;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}
