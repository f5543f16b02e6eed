/*
 * A hold-to-activate button. A left press starts a linear DOTween fill of the Process image down
 * to zero over time seconds, and onClick fires only when that fill completes. Releasing first
 * kills the tween and refills the image. Submit events fire onClick at once and show the Pressed
 * state for one color fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    public class ButtonContinue : Selectable, IPointerDownHandler, ISubmitHandler,IPointerUpHandler
    {
        /// <summary>
        /// When null, pointer presses do nothing and only Submit can fire the button.
        /// </summary>
        public Image Process;
        public float time;
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        { }

        [FormerlySerializedAs("onClick")]
        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        protected ButtonContinue()
        { }

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;

            UISystemProfilerApi.AddMarker("Button.onClick", this);
            m_OnClick.Invoke();
        }
        
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (Process != null)
            {
                // The fill runs from its current amount to 0; with time 2, the button must be held
                // for two seconds. After Press, the fill is reset to 1 so the next hold starts
                // full.
                Process.DOFillAmount(0, time).SetEase(Ease.Linear).OnComplete(() =>
                {
                    Press();
                    Process.fillAmount = 1;
                });
            }
        }
        
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (Process != null)
            {
                // DOKill without completing skips OnComplete, so an early release never calls
                // Press.
                Process.DOKill();
                Process.fillAmount = 1;
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();

            // if we aren't active, dont do the rest
            if (!IsActive() || !IsInteractable())
                return;

            // Selection tracking
            DoStateTransition(SelectionState.Pressed, false);
            StartCoroutine(OnFinishSubmit());
        }
        
        private IEnumerator OnFinishSubmit()
        {
            var fadeTime = colors.fadeDuration;
            var elapsedTime = 0f;

            while (elapsedTime < fadeTime)
            {
                elapsedTime += Time.unscaledDeltaTime;
                yield return null;
            }
            
            DoStateTransition(currentSelectionState, false);
        }
    }
}
