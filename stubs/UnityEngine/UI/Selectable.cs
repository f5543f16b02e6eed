// Stand-in for UnityEngine.UI Selectable, Button, Toggle and Slider: interactable state (with parent CanvasGroups), pointer state and the events they fire.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public float fadeDuration;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite disabledSprite;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        [SerializeField] bool m_Interactable = true;
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] ColorBlock m_Colors = new ColorBlock { fadeDuration = 0.1f };
        [SerializeField] SpriteState m_SpriteState;
        [SerializeField] Graphic m_TargetGraphic;
        [NonSerialized] bool m_PointerInside, m_PointerDown;

        public bool interactable
        {
            get { return m_Interactable; }
            set { if (m_Interactable == value) return; m_Interactable = value; Transit(); }
        }
        public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }
        public Graphic targetGraphic { get { return m_TargetGraphic; } set { m_TargetGraphic = value; } }

        // Interactable unless a parent CanvasGroup (up to one that ignores its parents) says otherwise.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group == null || !group.enabled) continue;
                if (!group.interactable) return false;
                if (group.ignoreParentGroups) break;
            }
            return true;
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                // Selected is never returned, since no EventSystem selection is tracked; Unity's
                // Selectable reports it for the selected object.
                if (!IsInteractable()) return SelectionState.Disabled;
                if (m_PointerDown) return SelectionState.Pressed;
                if (m_PointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }
        void Transit() { if (IsActive()) DoStateTransition(currentSelectionState, false); }
        // Colour tints and sprite swaps are drawing only: nothing to do without a renderer.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_PointerDown = true; Transit();
        }
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_PointerDown = false; Transit();
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { m_PointerInside = true; Transit(); }
        public virtual void OnPointerExit(PointerEventData eventData) { m_PointerInside = false; Transit(); }
        void OnDisable() { m_PointerDown = m_PointerInside = false; }
    }

    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        protected Button() { }

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
    }

    /// <summary>
    /// Unlike Unity's Toggle, there is no group, graphic or SetIsOnWithoutNotify, so every change
    /// of isOn fires onValueChanged.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        protected Toggle() { }

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
        void Flip() { if (IsActive() && IsInteractable()) isOn = !isOn; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            Flip();
        }
        public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
    }

    // A left-to-right slider: pressing or dragging sets the value from the pointer's place along the handle's parent rect (or its own rect).
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        [SerializeField] float m_Value;
        [SerializeField] RectTransform m_HandleRect;
        protected Slider() { }

        public float value
        {
            get { return m_Value; }
            // Always clamped to 0..1 with no onValueChanged fired, unlike Unity's Slider, which
            // clamps to minValue..maxValue (0 and 1 by default) and notifies listeners.
            set { m_Value = Mathf.Clamp01(value); Place(); }
        }

        RectTransform Track { get { return m_HandleRect != null && m_HandleRect.parent is RectTransform p ? p : (RectTransform)transform; } }
        void Place()
        {
            if (m_HandleRect == null) return;
            m_HandleRect.anchorMin = new Vector2(m_Value, m_HandleRect.anchorMin.y);
            m_HandleRect.anchorMax = new Vector2(m_Value, m_HandleRect.anchorMax.y);
        }
        void Follow(PointerEventData eventData)
        {
            var track = Track;
            Vector2 local;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(track, eventData.position, eventData.pressEventCamera, out local)) return;
            Rect r = track.rect;
            // Unity's Slider subtracts the offset at which the handle itself was pressed, so an
            // off-centre grab does not jump; here the value goes to the pointer's own place.
            if (r.width > 0f) value = (local.x - r.x) / r.width;
        }
        bool Usable(PointerEventData eventData) { return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left; }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (Usable(eventData)) Follow(eventData);
        }
        public virtual void OnDrag(PointerEventData eventData) { if (Usable(eventData)) Follow(eventData); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { eventData.useDragThreshold = false; }
    }
}
