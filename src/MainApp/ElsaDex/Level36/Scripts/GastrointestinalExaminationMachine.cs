/*
 * Runs an examination machine with several screens, each paired with a StateButton. Attaching a
 * character to the check area turns the machine on and resets every screen. While the machine is
 * on, a pill placed in the character's mouth plays on all screens, and tapping a button shows only
 * its own screen. Dragging the character away undoes the subscriptions, turns the machine off,
 * hides every screen and sets every button to untapped.
 */
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Level30.Scripts;
using MainApp.Script.Drag2D;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class GastrointestinalExaminationMachine : MonoBehaviour
    {
       
        [SerializeField] private AttachArea2D _characterCheckArea;
        [SerializeField] private List<ScreenButtonValuePair> _screenButtonValuePairs;
        
        private CharacterController _characterController;
        private bool _isOn;
        
        /// <summary>
        /// These are state indices into StateButton's state list: 0 shows the untapped look and 1
        /// shows the tapped look.
        /// </summary>
        private const int k_ButtonNotTap = 0;
        private const int k_ButtonTapped = 1;
        
        private void Awake()
        {
            _characterCheckArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            foreach (var pair in _screenButtonValuePairs)
                pair.Button.OnStateButtonClick += HandleOnStateButtonClick;
        }
        
        private void HandleOnStateButtonClick(StateButton button)
        {
            // A tap on the button that is already shown is ignored, as is every tap while no
            // character is attached, so screens only switch while the machine is on.
            if (button.CurrentStateIndex == k_ButtonTapped
                || !_isOn) return;
            foreach (var pair in _screenButtonValuePairs)
            {
                if (pair.Button == button)
                {
                    pair.Screen.ToggleVisible(true);
                    pair.Button.ToggleState(k_ButtonTapped);
                    // Resetting the newly shown screen clears any pill animation it was playing,
                    // so the screen starts blank.
                    pair.Screen.ResetState();
                }
                else
                {
                    pair.Screen.ToggleVisible(false);
                    pair.Button.ToggleState(k_ButtonNotTap);
                }
            }
        }
        
        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            _characterController = obj.DragParent.GetComponent<CharacterController>();
            if (_characterController != null)
            {
                // HandleOnBeginDragEvent undoes these subscriptions, which pairs one attach with
                // one drag-out.
                _characterController.MouthHolder.OnHolderItemChange += HandleOnMouthItemChange;
                obj.DragParent.OnBeginDragEvent += HandleOnBeginDragEvent;
                ToggleMachine(true);
            }
        }

        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            obj.OnBeginDragEvent -= HandleOnBeginDragEvent;
            _characterController.MouthHolder.OnHolderItemChange -= HandleOnMouthItemChange;
            ToggleMachine(false);
        }
        
        private void HandleOnMouthItemChange(DragItem2D oldItem, DragItem2D newItem)
        {
            // A null newItem means the mouth was emptied. Only a new item that carries a Pill
            // component triggers the screens.
            if (newItem == null) return;
            
            var pill = newItem.GetComponent<Pill>();
            if (pill != null)
            {
                PlayAnimations(pill);
            }
        }
        
        private void PlayAnimations(Pill pill)
        {
            foreach (var pair in _screenButtonValuePairs)
                pair.Screen.PlayPillAnimation(pill);
        }
        
        private void ResetStates()
        {
            foreach (var pair in _screenButtonValuePairs)
                pair.Screen.ResetState();
        }
        
        private void ToggleMachine(bool enable)
        {
            _isOn = enable;
            // Turning the machine on resets the screens but leaves visibility and buttons alone,
            // so the player must tap a button to show a screen.
            if (_isOn)
            {
                ResetStates();
                return;
            }
            
            foreach (var pair in _screenButtonValuePairs)
            {
                pair.Screen.ToggleVisible(false);
                pair.Button.ToggleState(k_ButtonNotTap);
            }
        }
        
        [System.Serializable]
        public class ScreenButtonValuePair
        {
            public MachineScreen Screen;
            public StateButton Button;
        }
    }
}
