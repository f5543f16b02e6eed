/*
 * An umbrella that switches between open and closed visuals and resizes its own rect to match the
 * active one. Attaching to the umbrella stand layer closes it, and attaching anywhere else opens
 * it. A tap toggles it only when it is not held by a character, not in a stand, and its parent
 * drag area can fit the open size.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class Umbrella : MonoBehaviour
    {
        [SerializeField] private InteractButton _switchButton;

        [SerializeField] private GameObject _openUmbrella;

        [SerializeField] private GameObject _closeUmbrella;

        [SerializeField] private int _umbrellaStandLayer;

        [SerializeField] private DragItem2D _dragItem2D;

        private bool _isOpen;

        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _switchButton.OnTapEvent += HandleOnTap;
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D item, AttachArea2D area)
        {
            if (layer == _umbrellaStandLayer)
            {
                ToggleVisual(false);
            }
            else
            {
                ToggleVisual(true);
            }
        }

        private void HandleOnTap()
        {
            // HasEnoughSpace is checked against the open size even when the tap would close the
            // umbrella.
            if (!IsInHand() && !IsInUmbrellaStand() && HasEnoughSpace())
            {
                ToggleVisual(!_isOpen);
            }
        }

        private void ToggleVisual(bool isOpen)
        {
            _isOpen = isOpen;
            _openUmbrella.SetActive(_isOpen);
            _closeUmbrella.SetActive(!_isOpen);
            if (isOpen)
            {
                // Copying the visual's sizeDelta keeps the root rect the same size as the umbrella
                // being shown.
                _rectTransform.sizeDelta = _openUmbrella.GetComponent<RectTransform>().sizeDelta;
            }
            else
            {
                _rectTransform.sizeDelta = _closeUmbrella.GetComponent<RectTransform>().sizeDelta;
            }
        }

        private bool IsInHand()
        {
            // Any CharacterItemHolder among the ancestors counts as being held.
            return this.GetComponentInParent<CharacterItemHolder>() != null;
        }

        private bool IsInUmbrellaStand()
        {
            return _dragItem2D.AttachItem.AttachedArea != null &&
                   _dragItem2D.AttachItem.AttachedArea.HasTargetLayer(_umbrellaStandLayer);
        }

        private bool HasEnoughSpace()
        {
            // Without a DragArea2D parent there is nothing to check against, so the tap is
            // allowed.
            var parent = transform.parent.GetComponent<DragArea2D>();
            if (parent != null)
            {
              Vector2 size = _openUmbrella.GetComponent<RectTransform>().sizeDelta;
              return parent.CheckHeight(size.y) &&
                     parent.CheckWidth(size.x);  
            }

            return true;
        }
    }
}
