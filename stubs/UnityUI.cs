// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems), TextMesh Pro (TMPro) and the
// UnityEngine.Audio namespace: the widgets hold what they show; the host sends pointer events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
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
        public bool preserveAspect;
        public float fillAmount = 1f;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }

    public class Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        /// <summary>
        /// A plain field: setting it neither clamps it to the options nor raises a change event,
        /// both of which Unity's Dropdown does.
        /// </summary>
        public int value;
        public List<OptionData> options = new List<OptionData>();
        public void ClearOptions() { options.Clear(); }
        public void SetValueWithoutNotify(int input) { value = input; }
        public void AddOptions(List<string> options) { this.options.AddRange(options.Select(o => new OptionData { text = o })); }
    }

    public class ScrollRect : Behaviour
    {
        public Vector2 velocity;
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) { calls += call; }
            public void Invoke() { calls?.Invoke(); }
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.Audio
{
    // Language.cs names this namespace; a namespace needs a type to exist in a built library.
    public class AudioMixer : Object { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}
