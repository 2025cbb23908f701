// Stand-in for Unity's UI, events, event system and scene manager, and for TextMeshPro (not their
// code): images, buttons, sliders and text fields with the members that the game calls. The host
// program clicks, drags and types on them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// UnityEvents, UI widgets, drag interfaces and TMP text fields that the host drives directly.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 _arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction _call) { m_Calls.Add(_call); }
        public void Invoke() { foreach (UnityAction _call in m_Calls.ToArray()) _call(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> _call) { m_Calls.Add(_call); }
        public void Invoke(T0 _arg0) { foreach (UnityAction<T0> _call in m_Calls.ToArray()) _call(_arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public bool raycastTarget = true;
        public Color color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent { }
    }

    public class Slider : MonoBehaviour
    {
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float value
        {
            get { return m_Value; }
            set
            {
                // The value is not clamped to a range or rounded, unlike Unity's Slider.
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public class SliderEvent : UnityEvent<float> { }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData _eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData _eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData _eventData); }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public RaycastResult pointerCurrentRaycast;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
        public bool interactable = true;
        bool m_Focused;

        public bool isFocused { get { return m_Focused && interactable; } }

        public void ActivateInputField() { m_Focused = interactable; }

        void Update()
        {
            if (!isFocused) return;
            if (Input.GetKeyDown(KeyCode.Return))
                m_Focused = false;
            else
                text += Input.inputString;
        }
    }
}
