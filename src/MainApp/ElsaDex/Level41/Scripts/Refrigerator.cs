/*
 * Flips the fridge between open and closed visuals on each tap. Every opening spawns a fresh ice
 * drag item at the ice parent and starts its fall effect, while closing leaves spawned ice where
 * it is.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class Refrigerator : MonoBehaviour
    {
        [SerializeField] private GameObject _openVisual;
        [SerializeField] private GameObject _closeVisual;
        [SerializeField] private DragItem2D _icePrefab;
        [SerializeField] private RectTransform _iceParent;
        [SerializeField] private InteractButton _interactButton;
        /// <summary>
        /// Starts false, so the first tap opens; the scene's initial visuals should show the closed
        /// state to match.
        /// </summary>
        private bool _isOpen;

        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTapEvent;
        }

        private void HandleOnTapEvent()
        {
            _isOpen = !_isOpen;
            _openVisual.SetActive(_isOpen);
            _closeVisual.SetActive(!_isOpen);
            if (_isOpen)
            {
                DragItem2D item = Instantiate(_icePrefab, _iceParent);
                item.transform.localPosition = Vector3.zero;
                item.TriggerFallDownEffect(false);
            }
        }
    }
}
