/*
 * Runs a perm sequence on a character attached to the machine. The attach area records the
 * character and passes its type to the monitor. The button starts a coroutine that moves the
 * machine to a height for that type, plays effects and a looping sound, and then applies the
 * monitor's selected hair. StopPerm is shared by the end of the sequence and by detaching, and it
 * always tweens the machine back to its rest height. The button stays non-interactable until the
 * monitor has loaded all hair samples.
 */
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class PermMachineV2 : MonoBehaviour
    {
        [SerializeField] private InteractButton _button;
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private RectTransform _machineRectTransform;
        /// <summary>
        /// Anchored Y targets for the machine: the rest height, plus one height per character type.
        /// </summary>
        [SerializeField] private float _noCharacterPosition;
        [SerializeField] private float _hasAdultPosition;
        [SerializeField] private float _hasKidPosition;
        [SerializeField] private float _hasBabyPosition;
        [SerializeField] private Particle2DUGUI _effect;
        [SerializeField] private ParticleSystem _starEffect;
        [SerializeField] private string _permSound;
        [SerializeField] private string _completeSound;
        [SerializeField] private PermMachineMonitor _permMachineMonitor;
        private CharacterController _characterController;
        private Tweener _tweener;
        private Coroutine _permCoroutine;
        /// <summary>
        /// Handle of the looping perm sound, filled by PlayMusic's callback and used to stop that
        /// sound.
        /// </summary>
        private string _guid;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
            _attachArea2D.OnDetachItemEvent += HandleOnDetachItem;
            _button.OnTapEvent += HandleOnButtonTapEvent;
            _button.ToggleInteractable(false);
            _permMachineMonitor.StartLoad(() =>
            {
                _button.ToggleInteractable(true);
            });
        }

        private void HandleOnButtonTapEvent()
        {
            // Taps with no attached character are ignored, and StartPerm also ignores taps while a
            // run is in progress.
            if (_characterController != null)
            {
                StartPerm();
            }
        }

        private void HandleOnDetachItem(Transform obj)
        {
            // Clearing the character and aborting any run means a removed character never receives
            // hair from a perm already under way.
            _characterController = null;
            StopPerm();
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // An attached item without a CharacterController leaves this field null, so the button
            // does nothing for that item.
            _characterController = obj.DragParent.GetComponent<CharacterController>();
            if (_characterController != null)
            {
                _permMachineMonitor.SwitchCharacterType(_characterController.GetCurrentCharacterType());
            }
        }

        private IEnumerator PermCoroutine()
        {
            Util.PlayMusic(_permSound, (guid) => { _guid = guid; }, 1f, true);
            float targetPosition;
            // Any type other than Adult or Kid falls through to the Baby height.
            if (_characterController.GetCurCharacterType() == CharacterController.CharacterType.Adult)
            {
                targetPosition = _hasAdultPosition;
            }
            else if (_characterController.GetCurCharacterType() == CharacterController.CharacterType.Kid)
            {
                targetPosition = _hasKidPosition;
            }
            else
            {
                targetPosition = _hasBabyPosition;
            }
            // Killing the previous tween first stops a return tween from StopPerm fighting this
            // move.
            _tweener?.Kill();
            _tweener = _machineRectTransform.DOAnchorPosY(targetPosition, 0.5f).SetEase(Ease.InOutQuad);
            // Waits out the 0.5 s move before the 2 s effect, so a run takes about 2.5 s before
            // the hair changes.
            yield return new WaitForSeconds(0.5f);
            _effect.Play();
            yield return new WaitForSeconds(2f);
            _effect.Stop(false);
            _starEffect.Play();
            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
            }
            var hairData = _permMachineMonitor.CurrentSelectedHairData;
            if (hairData != null)
            {
                // The skin name is built from the gender's enum name in lower case; for example, a
                // value named Female gives "hairfemale".
                _characterController.SpineManager.ChangeHair("hair" + hairData.Gender.ToString().ToLower(), hairData.HairIndex, true, hairData.RoomID);
            }
            if (!string.IsNullOrEmpty(_completeSound))
            {
                Util.PlaySoundName(_completeSound);
            }
            // Ending through StopPerm clears _permCoroutine, which lets the next tap start a new
            // run, and tweens the machine back to its rest height.
            StopPerm();
        }

        private void StopPerm()
        {
            if (_permCoroutine != null)
            {
                StopCoroutine(_permCoroutine);
                _permCoroutine = null;
            }
            _effect.Stop(false);
            _tweener?.Kill();
            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
            }
            _tweener = _machineRectTransform.DOAnchorPosY(_noCharacterPosition, 0.5f).SetEase(Ease.InOutQuad);
        }

        private void StartPerm()
        {
            if (_permCoroutine == null)
            {
                _permCoroutine = StartCoroutine(PermCoroutine());
            }
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
