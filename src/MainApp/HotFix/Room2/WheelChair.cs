/*
 * Locks its button while an item sits in the attach area: a finished attach makes the button
 * non-interactable, and a detach makes it interactable again.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace HotFix.Room2
{
    public class WheelChair : MonoBehaviour
    {
        [SerializeField]
        private InteractButton _button;

        [SerializeField]
        private AttachArea2D _attachArea;

        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _attachArea.OnDetachItemEvent += HandleOnDetachItemEvent;
        }

        private void HandleOnDetachItemEvent(Transform obj)
        {
            _button.ToggleInteractable(true);
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            _button.ToggleInteractable(false);
        }
    }
}
