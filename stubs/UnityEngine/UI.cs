// Part of the stand-in of the Unity engine: UnityEngine.UI (Graphic, Image, Text, Selectable, Button,
// Toggle, ToggleGroup, Dropdown, InputField, ScrollRect, layout components, GraphicRaycaster). Components hold their
// state and raise their events as Unity's do; nothing is drawn and layout groups do not move children.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public virtual bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => transform as RectTransform;

        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }

        // Unity: the sprite's rect in pixels (sprite and canvas pixels per unit are both 100 here).
        public override void SetNativeSize()
        {
            if (m_Sprite == null) return;
            Vector2 size = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
            if ((size.x <= 0 || size.y <= 0) && m_Sprite.texture != null) size = new Vector2(m_Sprite.texture.width, m_Sprite.texture.height);
            if (size.x > 0 && size.y > 0) rectTransform.sizeDelta = size;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_RichText = true;

        /// <summary>Never null: null is stored as an empty string, as in Unity.</summary>
        public virtual string text { get => m_Text; set => m_Text = value ?? string.Empty; }
        public Font font { get => m_Font; set => m_Font = value; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }
        public bool supportRichText { get => m_RichText; set => m_RichText = value; }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { None = 0, ColorTint = 1, SpriteSwap = 2, Animation = 3 }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public SpriteState spriteState { get => m_SpriteState; set => m_SpriteState = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }

        // As in Unity: without a target graphic, the Graphic on the same object is taken.
        protected override void Awake()
        {
            base.Awake();
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>False if not interactable or if an enabled CanvasGroup above forbids interaction.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.isActiveAndEnabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        /// <summary>A left click raises onClick if the button is active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group { get => m_Group; set => m_Group = value; }

        /// <summary>Setting a different value raises onValueChanged. In a group, turning one on turns the group's other active
        /// toggles off first, and the toggle that is on stays on (the group does not allow switching off).</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && IsActive())
                {
                    if (!m_IsOn && !FindObjectsOfType<Toggle>().Any(t => t.m_Group == m_Group && t.m_IsOn)) m_IsOn = true;
                    if (m_IsOn)
                        foreach (Toggle t in FindObjectsOfType<Toggle>())
                            if (t != this && t.m_Group == m_Group) t.isOn = false;
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        /// <summary>A left click flips isOn if the toggle is active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (!IsActive() || !IsInteractable()) return;
            isOn = !isOn;
        }
    }

    /// <summary>Groups the toggles whose group it is: one of them on at a time.</summary>
    public class ToggleGroup : UIBehaviour { }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get => m_Text; set => m_Text = value; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();

        /// <summary>The Text showing the chosen option's label (set by the host).</summary>
        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }

        public List<OptionData> options
        {
            get => m_Options;
            set { m_Options = value; RefreshShownValue(); }
        }

        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>
        /// As in Unity: a value equal to the current one, or any value while there are no options, is ignored;
        /// otherwise it is clamped to the options, shown, and onValueChanged is raised.
        /// </summary>
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Math.Clamp(value, 0, m_Options.Count - 1);
                RefreshShownValue();
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string o in options) m_Options.Add(new OptionData(o));
            RefreshShownValue();
        }

        public void AddOptions(List<OptionData> options)
        {
            m_Options.AddRange(options);
            RefreshShownValue();
        }

        /// <summary>Removes every option and puts the value back to 0, without raising onValueChanged.</summary>
        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        public void RefreshShownValue()
        {
            if (m_CaptionText == null) return;
            OptionData shown = m_Options.Count > 0 ? m_Options[Math.Clamp(m_Value, 0, m_Options.Count - 1)] : null;
            m_CaptionText.text = shown?.text ?? string.Empty;
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        /// <summary>As in Unity: a different text raises onValueChanged.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                if (m_Text == (value ?? string.Empty)) return;
                m_Text = value ?? string.Empty;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        /// <summary>Raised when the player ends editing (the host's typing does).</summary>
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
    }

    /// <summary>Holds the scroll positions (0 = left/bottom, 1 = right/top); content is not moved.</summary>
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private float m_HorizontalPosition;
        [SerializeField] private float m_VerticalPosition = 1f;

        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public float horizontalNormalizedPosition { get => m_HorizontalPosition; set => m_HorizontalPosition = value; }
        public float verticalNormalizedPosition { get => m_VerticalPosition; set => m_VerticalPosition = value; }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_PreferredWidth = -1;

        public virtual float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] private float m_Spacing;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>
        /// Appends the graphics under this object (not those under a nested raycaster) that are active and
        /// enabled, are raycast targets and whose screen rectangle holds eventData.position; topmost first, i.e.
        /// the one drawn last in hierarchy order first.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<Graphic>();
            collect(transform, eventData.position, hits);
            for (int i = hits.Count - 1; i >= 0; i--)
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].gameObject });
        }

        private void collect(Transform t, Vector2 point, List<Graphic> hits)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (t != transform && t.GetComponent<GraphicRaycaster>() is GraphicRaycaster other && other.isActiveAndEnabled) return;
            foreach (Graphic g in t.GetComponents<Graphic>())
                if (g.isActiveAndEnabled && g.raycastTarget && g.rectTransform.containsScreenPoint(point))
                    hits.Add(g);
            foreach (Transform child in t)
                collect(child, point, hits);
        }
    }
}
