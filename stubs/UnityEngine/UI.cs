// Stand-in for UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.UI (Graphic, Image, Text, Selectable, Button,
// Toggle, InputField, GridLayoutGroup) and UnityEngine's CanvasGroup and Canvas: data only, nothing is drawn. Listeners
// added in code are not serialised, so a clone starts with empty events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> calls;
        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
        public void RemoveAllListeners() => calls?.Clear();
        public void Invoke() { if (calls != null) foreach (var c in calls.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> calls;
        public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);
        public void Invoke(T0 arg0) { if (calls != null) foreach (var c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public sealed class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        /// <summary>
        /// Empty here, unlike Unity, whose SetNativeSize resizes the RectTransform to the sprite's
        /// native pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        /// <summary>Setting a new value tells onValueChanged, as a tap on the toggle does.</summary>
        public bool isOn
        {
            get => m_IsOn;
            // Unity's setter also updates the checkmark graphic and the toggle group before the
            // callback; this stub does neither.
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text = "";
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 spacing;
    }
}
