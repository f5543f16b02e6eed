/*
 * Opens the manicure game in two ways. Attaching a character to the area enables the state button
 * and raises OnTryToTriggerManicureGame at once, and tapping the button while it is enabled raises
 * it again. Dragging the character away disables the button.
 */
using System;
using MainApp.Script.Drag2D;
using UnityEngine;
using MAINAPP.ElsaDex.Level36.Scripts;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    public class ManicureGameEntry : MonoBehaviour
    {
        public enum EntryButtonState
		{
			Enable = 0,
			Disable = 1
		}

        [SerializeField]
        private AttachArea2D _attachArea;
        
        [SerializeField]
        private StateButton _stateButton;

        public event Action OnTryToTriggerManicureGame;
        
        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _stateButton.OnStateButtonClick += HandleOnStateButtonClick;
        }

        private void HandleOnStateButtonClick(StateButton obj)
        {
            // Index 0 is the value of EntryButtonState.Enable.
            if (obj.CurrentStateIndex == 0)
            {
                OnTryToTriggerManicureGame?.Invoke();
            }
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D item)
        {
            // Only items whose drag root carries a CharacterController count; anything else
            // attaches with no effect here.
            if (item.DragParent.GetComponent<HotFix.Common.CharacterController>() != null)
            {
                item.DragParent.OnBeginDragEvent += HandleOnBeginDrag;
                _stateButton.ToggleState((int)EntryButtonState.Enable);
                OnTryToTriggerManicureGame?.Invoke();
            }

            void HandleOnBeginDrag(DragItem2D obj)
            {
                // The handler removes itself, so only the first drag after this attach disables
                // the button; each new attach adds a fresh handler.
                obj.OnBeginDragEvent -= HandleOnBeginDrag;
                _stateButton.ToggleState((int)EntryButtonState.Disable);
            }
        }
    }
}
