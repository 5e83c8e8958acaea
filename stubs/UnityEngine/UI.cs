// Stand-in for the Unity engine: UnityEvent, CanvasGroup and the uGUI widgets (Text, Image, Slider, Button).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        UnityAction calls;
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls += call;
        /// <summary>Stand-in only: a listener set in the inspector, copied by Instantiate with its target remapped.</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        public void Invoke()
        {
            foreach (var p in persistent.ToArray())
            {
                if (!(p.Target is Object o && o.destroyed)) p();
            }
            calls?.Invoke();
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool blocksRaycasts = true;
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
        float m_Fill = 1;
        public float fillAmount { get => m_Fill; set => m_Fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// This stub has no minValue, so the minimum stays 0, unlike Unity, where it can be set.
        /// </summary>
        float m_Min, m_Max = 1, m_Value;
        public float maxValue { get => m_Max; set { m_Max = value; this.value = m_Value; } }
        public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, m_Min, m_Max); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // This stub ignores which button eventData carries, so any click invokes onClick;
            // Unity's Button reacts only to the left button.
            if (interactable && enabled && gameObject.activeInHierarchy)
            {
                onClick.Invoke();
            }
        }
    }
}
