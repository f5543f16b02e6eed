/*
 * Toggles a draggable item between open and closed visuals on tap, with a sound, but only while it
 * is not attached to an attach area. Finishing an attach forces it closed.
 */
namespace MAINAPP.ElsaDex.Level40.Scripts
{
    using HotFix.Common;
    using MainApp.Script.Drag2D;
    using MainApp.Script.Interact;
    using UnityEngine;
    using HotFix.Room1;
    using UnityEngine.UI;
    
    public class CanBeOpenedItem : MonoBehaviour
    {
        [SerializeField] private GameObject _openVisual;
        [SerializeField] private GameObject _closeVisual;
        [SerializeField] private InteractButton _interactButton;
        /// <summary>
        /// Serialized starting state. It should match whichever visual is shown at start, since the
        /// first tap flips this value rather than reading the visuals.
        /// </summary>
        [SerializeField] private bool _isOpen;
        [SerializeField] private string _soundName = "Book_Close1";
        [SerializeField] private DragItem2D _dragItem2D;

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinished;
        }

        private void HandleOnAttachFinished(int arg1, DragItem2D arg2, AttachArea2D arg3)
        {
            ToggleVisual(false);
        }

        private void HandleOnTap()
        {
            // Taps are ignored while the item is attached, so it cannot be opened in place after
            // an attach has closed it.
            if (!IsInAttachArea())
            {
                if (!string.IsNullOrEmpty(_soundName))
                {
                    Util.PlaySoundName(_soundName);
                }

                ToggleVisual(!_isOpen);
            }
        }

        private bool IsInAttachArea()
        {
            return _dragItem2D.AttachItem.AttachedArea != null;
        }
        
        private void ToggleVisual(bool enable)
        {
            _openVisual.SetActive(enable);
            _closeVisual.SetActive(!enable);
            _isOpen = enable;
        }
    }
}
