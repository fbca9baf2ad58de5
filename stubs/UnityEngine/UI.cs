// Stand-in for the Unity engine: UnityEngine.UI controls. They hold their state and raise their
// events as Unity's do; nothing is drawn (EngineHost.Dump shows them as text).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;

        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private Material m_Material;
        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                {
                    return m_Material;
                }
                if (s_DefaultMaterial == null)
                {
                    s_DefaultMaterial = new Material(Shader.Find("UI/Default"));
                }
                return s_DefaultMaterial;
            }
            set { m_Material = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";
        private TextGenerator m_Generator;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_Generator ?? (m_Generator = new TextGenerator()); }
        }

        /// <summary>
        /// Fixed at 1 in this stub; Unity derives it from the canvas scale factor and the font.
        /// </summary>
        public float pixelsPerUnit
        {
            get { return 1f; }
        }

        /// <summary>
        /// The extents are ignored and default settings come back; Unity fills them from the Text's
        /// font, size, alignment and the given extents.
        /// </summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            return new TextGenerationSettings();
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>The target graphic as an Image (on a blank prefab part: the object's Image).</summary>
        public Image image
        {
            // Falling back to the object's own Image exists only in this stub; Unity's getter
            // returns just the assigned target graphic cast to Image.
            get
            {
                if (m_TargetGraphic == null && gameObject.m_Placeholder)
                {
                    m_TargetGraphic = GetComponent<Image>();
                }
                return m_TargetGraphic as Image;
            }
            set { m_TargetGraphic = value; }
        }

        /// <summary>
        /// Whether the pointer can reach it: its target graphic (else its own graphic) is a raycast
        /// target. A button whose image is not takes no click.
        /// </summary>
        internal bool RaycastTarget
        {
            get
            {
                Graphic g = m_TargetGraphic != null ? m_TargetGraphic : (Graphic)gameObject.FindComponent(typeof(Graphic));
                return g == null || g.raycastTarget;
            }
        }

        /// <summary>Interactable, and no parent CanvasGroup says otherwise.</summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
            {
                return false;
            }
            // Every ancestor is checked; Unity stops the walk at a CanvasGroup whose
            // ignoreParentGroups is set, and this stub does not.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = (CanvasGroup)t.gameObject.FindComponent(typeof(CanvasGroup));
                if (g != null && g.enabled && !g.interactable)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>
        /// Any pointer button counts here; Unity's Button acts only on the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                m_OnClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField]
        private bool m_IsOn;
        [SerializeField]
        private ToggleGroup m_Group;
        [SerializeField]
        private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                {
                    m_Group.UnregisterToggle(this);
                }
                m_Group = value;
                if (m_Group != null && IsActive())
                {
                    m_Group.RegisterToggle(this);
                    if (m_IsOn)
                    {
                        m_Group.NotifyToggleOn(this);
                    }
                }
            }
        }

        /// <summary>In a group, turning one on turns the others off; the last one stays on.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
                {
                    if (m_IsOn || !m_Group.AnyTogglesOn())
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }

        protected override void Awake()
        {
            // on a blank prefab part: in the group that its parent holds, as the editor wired it
            if (m_Group == null && gameObject.m_Placeholder && transform.parent != null)
            {
                m_Group = (ToggleGroup)transform.parent.gameObject.FindComponent(typeof(ToggleGroup));
            }
        }

        protected override void OnEnable()
        {
            if (m_Group != null)
            {
                m_Group.RegisterToggle(this);
                if (m_IsOn)
                {
                    m_Group.NotifyToggleOn(this);
                }
            }
        }

        protected override void OnDisable()
        {
            if (m_Group != null)
            {
                m_Group.UnregisterToggle(this);
            }
        }

        /// <summary>
        /// As with Button, any pointer button toggles here, while Unity's Toggle reacts only to the
        /// left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    /// <summary>One choice among its toggles: allowSwitchOff is off, as Unity's default.</summary>
    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> m_Toggles = new List<Toggle>();

        /// <summary>
        /// No membership check; Unity throws when the toggle is not registered in the group.
        /// </summary>
        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in m_Toggles.ToArray())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
            {
                m_Toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t.isOn);
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        /// <summary>Setting the text raises onValueChanged when it changes, as Unity's.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value)
                {
                    return;
                }
                m_Text = value;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        private RectTransform m_FillRect;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>On a blank prefab part, a child "Fill" as the editor's default slider has.</summary>
        public RectTransform fillRect
        {
            get
            {
                if (m_FillRect == null && gameObject.m_Placeholder)
                {
                    m_FillRect = (RectTransform)transform.Find("Fill");
                }
                return m_FillRect;
            }
            set { m_FillRect = value; }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        /// <summary>Kept between 0 and maxValue; onValueChanged when it changes.</summary>
        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        private void Set(float input)
        {
            float v = Math.Max(Math.Min(0f, m_MaxValue), Math.Min(Math.Max(0f, m_MaxValue), input));
            if (m_Value == v)
            {
                return;
            }
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private Vector2 m_NormalizedPosition;

        /// <summary>
        /// Only a stored, clamped number; Unity's getter derives it from the content's bounds and
        /// its setter moves the content.
        /// </summary>
        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { m_NormalizedPosition.y = Mathf.Clamp01(value); }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField]
        private float m_MatchWidthOrHeight;
        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public float matchWidthOrHeight
        {
            get { return m_MatchWidthOrHeight; }
            set { m_MatchWidthOrHeight = value; }
        }

        public Vector2 referenceResolution
        {
            get { return m_ReferenceResolution; }
            set { m_ReferenceResolution = value; }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    /// <summary>No layout is computed here: rebuilding is a no-op.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
