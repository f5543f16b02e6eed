/*
 * Sliding door that toggles between an open and a closed anchored X each time its button is
 * tapped, animating over half a second.
 */
using MainApp.Script.Interact;
using DG.Tweening;
using UnityEngine;

namespace MainApp
{
    public class Door : MonoBehaviour
    {
        [SerializeField] private float _openedPositionX;
        [SerializeField] private float _closedPositionX;
        [SerializeField] private InteractButton _button;
        [SerializeField] private string _soundName;
        private Tweener _tweener;
        private bool _isOpen = false;
        private RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();

            _button.OnTapEvent += HandleOnTapEvent;
        }

        private void HandleOnTapEvent()
        {
            // Killing the running tween lets a tap mid-slide reverse the door at once from its
            // current position.
            _tweener?.Kill();
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlaySoundName(_soundName);
            }
            // `_isOpen` flips as soon as a slide starts, not when it ends, so the next tap always
            // heads the other way.
            if (!_isOpen)
            {
                _isOpen = true;
                _tweener = _rectTransform.DOAnchorPosX(_openedPositionX, 0.5f).SetEase(Ease.InOutQuad);
            }
            else
            {
                _isOpen = false;
                _tweener = _rectTransform.DOAnchorPosX(_closedPositionX, 0.5f).SetEase(Ease.InOutQuad);
            }
        }
    }
}
