/*
 * Slides a pair of UI doors open or closed along X with DOTween each time any of the linked
 * InteractButtons is tapped. _isOpen holds the target state and flips on every tap. The two
 * tweener handles are kept so that a tap in the middle of a slide can kill the running tweens, and
 * the new slide then starts from wherever the doors stopped.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    public class AutoDoor : MonoBehaviour
    {
        /// <summary>
        /// Every button in the array toggles the same doors, and the array must have no null
        /// entries because Awake subscribes to each one.
        /// </summary>
        [SerializeField]
        private InteractButton[] _interactButton;

        [SerializeField]
        private RectTransform _leftDoor;

        [SerializeField]
        private RectTransform _rightDoor;

        [SerializeField]
        private float _leftDoorOpenPosX;

        [SerializeField]
        private float _rightDoorOpenPosX;

        [SerializeField]
        private float _leftDoorClosePosX;

        [SerializeField]
        private float _rightDoorClosePosX;

        /// <summary>
        /// Seconds per slide, used for both doors and both directions.
        /// </summary>
        [SerializeField]
        private float _duration = 1f;

        [SerializeField]
        private string _openSound;

        [SerializeField]
        private string _closeSound;

        private bool _isOpen;

        private Tweener _leftDoorTweener;

        private Tweener _rightDoorTweener;

        private void Awake()
        {
            for (int index = 0; index < _interactButton.Length; index++)
            {
                _interactButton[index].OnTapEvent += HandleOnTapEvent;
            }
        }

        private void HandleOnTapEvent()
        {
            // Killing the tweens first keeps an opening tween and a closing tween from fighting
            // over the same anchored position.
            _leftDoorTweener?.Kill();
            _rightDoorTweener?.Kill();
            // _isOpen starts false, so the first tap opens the doors.
            if (!_isOpen)
            {
                _isOpen = true;
                Util.PlaySoundName(_openSound);
                _leftDoorTweener = _leftDoor.DOAnchorPosX(_leftDoorOpenPosX, _duration).SetEase(Ease.InOutQuad);
                _rightDoorTweener = _rightDoor.DOAnchorPosX(_rightDoorOpenPosX, _duration).SetEase(Ease.InOutQuad);
            }
            else
            {
                _isOpen = false;
                Util.PlaySoundName(_closeSound);
                _leftDoorTweener = _leftDoor.DOAnchorPosX(_leftDoorClosePosX, _duration).SetEase(Ease.InOutQuad);
                _rightDoorTweener = _rightDoor.DOAnchorPosX(_rightDoorClosePosX, _duration).SetEase(Ease.InOutQuad);
            }
        }

        private void OnDestroy()
        {
            // Stops tweens that would otherwise keep writing to the door RectTransforms after this
            // object is destroyed.
            _leftDoorTweener?.Kill();
            _rightDoorTweener?.Kill();
        }
    }
}
