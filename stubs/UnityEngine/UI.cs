// Stand-in for Unity's uGUI (UnityEngine.UI: Graphic, Text, Image, Button, Slider, Toggle, GraphicRaycaster) and
// UnityEngine.TextAnchor, written from what src/ calls. Components keep their values; nothing is drawn.
// Button, Slider and Toggle fire their events when a host calls onClick.Invoke() or sets value / isOn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] bool m_RaycastTarget = true;
        [SerializeField] Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public Font font { get { return m_Font; } set { m_Font = value; } }

        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sprites here are blank placeholders without a pixel size, so the rect keeps its size.
        public void SetNativeSize() { }
    }

    public class Selectable : UIBehaviour { }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        // Clamped to [minValue, maxValue] (also when those change); a change fires onValueChanged.
        public float value { get { return m_Value; } set { Set(value); } }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        // A change fires onValueChanged.
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; m_OnValueChanged.Invoke(value); }
        }

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
    }

    // Raycasts over the live Graphics under its object (the canvas): a Graphic is hit when raycastTarget is on
    // and eventData.position lies in its RectTransform's rect (around position by the pivot, sizeDelta times
    // lossyScale). Results come topmost first: later in the hierarchy draws on top.
    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            Vector2 p = eventData.position;
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.isActiveAndEnabled || !g.raycastTarget) continue;
                // A UI object has a RectTransform; as Unity's RequireComponent would, one replaces a plain Transform.
                RectTransform rt = g.transform as RectTransform ?? (RectTransform)g.gameObject.AddComponent(typeof(RectTransform));
                Vector3 pos = rt.position, scale = rt.lossyScale;
                float w = rt.sizeDelta.x * scale.x, h = rt.sizeDelta.y * scale.y;
                float left = pos.x - rt.pivot.x * w, bottom = pos.y - rt.pivot.y * h;
                if (p.x < Mathf.Min(left, left + w) || p.x > Mathf.Max(left, left + w)) continue;
                if (p.y < Mathf.Min(bottom, bottom + h) || p.y > Mathf.Max(bottom, bottom + h)) continue;
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
