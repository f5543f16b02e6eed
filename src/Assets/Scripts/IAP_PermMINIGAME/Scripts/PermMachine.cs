/*
 * Runs a hair-perm station. On wake it loads each listed hair from asset bundles in turn, shows
 * the first, and only then unlocks the buttons. Left and right cycle the sample through the list
 * with wraparound. Attaching a character stores its controller, and detaching clears it and resets
 * the machine. The perm button works only for a Kid. It moves the machine into place, plays music
 * and effects, applies the sample's hair, then sends the machine back.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using HotFix.Common;
using CharacterController = HotFix.Common.CharacterController;

namespace MainApp
{
    public class PermMachine : MonoBehaviour
    {
        [SerializeField] private InteractButton                          _button;
        [SerializeField] private InteractButton                          _leftButton;
        [SerializeField] private InteractButton                          _rightButton;
        [SerializeField] private AttachArea2D                            _attachArea2D;
        [SerializeField] private RectTransform                           _machineRectTransform;
        [SerializeField] private float                                   _noCharacterPosition;
        [SerializeField] private float                                   _hasCharacterPosition;
        [SerializeField] private Particle2DUGUI                          _effect;
        [SerializeField] private ParticleSystem                          _starEffect;
        [SerializeField] private string                                  _permSound;
        [SerializeField] private MAINAPP.HairSample                      _hairSample;
        /// <summary>
        /// Hair ids the sample can show, in cycling order.
        /// </summary>
        [SerializeField] List<int>                                       _permHairIndex = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12};

        private CharacterController                                      _characterController;
        private Tweener                                                  _tweener;
        private Coroutine                                                _permCoroutine;
        /// <summary>
        /// Guid of the perm music, delivered by PlayMusic's callback and used to stop that track.
        /// </summary>
        string                                                           _guid;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _attachArea2D.OnDetachItemEvent += HandleOnDetachItem;
            _button.OnTapEvent += HandleOnButtonTapEvent;
            // The buttons stay locked until LoadAllHairs finishes, so no hair is shown or applied
            // before it has loaded.
            _button.ToggleInteractable(false);

            _leftButton.OnTapEvent += HandleOnLeftButtonTapEvent;
            _rightButton.OnTapEvent += HandleOnRightButtonTapEvent;
            _leftButton.ToggleInteractable(false);
            _rightButton.ToggleInteractable(false);

            StartCoroutine(LoadAllHairs());
        }

        void HandleOnLeftButtonTapEvent()
        {
            // IndexOf gives -1 when the current hair is not in the list, which falls into the else
            // branch and picks the last entry. With ids 1..12 and current 1, index 0 wraps to 12.
            int index = _permHairIndex.IndexOf(_hairSample.CurrentHairIndex);
            if(index > 0)
            {
                _hairSample.ChangeHairVisual(_permHairIndex[index - 1]);
            }
            else
            {
                _hairSample.ChangeHairVisual(_permHairIndex[_permHairIndex.Count - 1]);
            }
        }

        void HandleOnRightButtonTapEvent()
        {
            // With current 12 (index 11), this wraps to 1. A hair outside the list gives -1, which
            // passes the check and moves to index 0.
            int index = _permHairIndex.IndexOf(_hairSample.CurrentHairIndex);
            if(index < _permHairIndex.Count - 1)
            {
                _hairSample.ChangeHairVisual(_permHairIndex[index + 1]);
            }
            else
            {
                _hairSample.ChangeHairVisual(_permHairIndex[0]);
            }
        }

        private void HandleOnButtonTapEvent()
        {
            // A perm starts only when a Kid-type character is attached; other types and an empty
            // machine ignore the tap.
            if (_characterController != null && _characterController.GetCurCharacterType() == CharacterController.CharacterType.Kid)
            {
                StartPerm();
            }
        }

        /// <summary>
        /// Detaching mid-perm cancels the sequence and sends the machine back, so PermCoroutine
        /// never reaches the cleared controller.
        /// </summary>
        private void HandleOnDetachItem(Transform obj)
        {
            _characterController = null;
            StopPerm();
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            _characterController = obj.DragParent.GetComponent<CharacterController>();
        }

        private IEnumerator PermCoroutine()
        {
            Util.PlayMusic(_permSound, (string guid) =>
            {
                _guid = guid;
            });

            // The machine slides over 0.5s, then the effect runs for 2s before the stars play.
            _tweener?.Kill();
            _tweener = _machineRectTransform.DOAnchorPosY(_hasCharacterPosition, .5f).SetEase(Ease.OutQuad);

            yield return new WaitForSeconds(.5f);

           _effect.Play();

            yield return new WaitForSeconds(2);

           _effect.Stop();

            _starEffect.Play();

            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
            }

            // Applies the sample's selected hair for the current room. StopPerm then clears the
            // handle so another perm can start, and returns the machine.
            _characterController.SpineManager.ChangeHair("hairmale", _hairSample.CurrentHairIndex, true, RoomController.Instance.RoomID);
            StopPerm();
        }

        private void StopPerm()
        {
            if (_permCoroutine != null)
            {
                StopCoroutine(_permCoroutine);
                _permCoroutine = null;
            }

            _effect.Stop();

            _tweener?.Kill();

            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
            }
            _tweener = _machineRectTransform.DOAnchorPosY(_noCharacterPosition, .5f).SetEase(Ease.OutQuad);
        }

        private void StartPerm()
        {
            // The handle guards against double taps: a tap during a perm does nothing.
            if (_permCoroutine == null)
            {
                _permCoroutine = StartCoroutine(PermCoroutine());
            }
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }

        private IEnumerator LoadAllHairs()
        {
            for(int i = 0; i < _permHairIndex.Count; i++)
            {
                // Each load is awaited before the next starts, so hairs load in list order.
                yield return _hairSample.LoadFromAssetBundleAsync(_permHairIndex[i], null);
            }

            _hairSample.ChangeHairVisual(_permHairIndex[0]);
            _button.ToggleInteractable(true);
            _leftButton.ToggleInteractable(true);
            _rightButton.ToggleInteractable(true);
        }
    }
}
