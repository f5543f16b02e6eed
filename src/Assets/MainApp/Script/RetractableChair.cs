/*
 * Chair toggled by tapping its own `InteractButton` between a retracted and an extended visual.
 * The button is disabled while an item is attached to the chair's area, so an occupied chair
 * cannot retract. When retracted, the area's collider is off, so nothing can attach.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    [RequireComponent(typeof(InteractButton))]
    public class RetractableChair : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private GameObject _retractedState;
        [SerializeField] private GameObject _extendedState;
        [SerializeField] private string _sound;
        
        private InteractButton _button;
        /// <summary>
        /// Starts false, so the first tap retracts the chair.
        /// </summary>
        private bool _isRetracted;

        private void Awake()
        {
            _button = GetComponent<InteractButton>();
            _button.OnTapEvent += HandleOnButtonTap;
            _attachArea2D.OnAttachItemEvent += HandleOnAttachItem;
            _attachArea2D.OnDetachItemEvent += HandleOnDetachItem;
        }

        private void HandleOnDetachItem(Transform obj)
        {
            _button.ToggleInteractable(true);
        }

        private void HandleOnAttachItem(Transform obj)
        {
            _button.ToggleInteractable(false);
        }

        private void HandleOnButtonTap()
        {
            Util.PlaySoundName(_sound);
            _isRetracted = !_isRetracted;
            _retractedState.SetActive(_isRetracted);
            _extendedState.SetActive(!_isRetracted);
            // The collider is enabled only in the extended state.
            _attachArea2D.ToggleCollider(!_isRetracted);
        }
    } 
}
