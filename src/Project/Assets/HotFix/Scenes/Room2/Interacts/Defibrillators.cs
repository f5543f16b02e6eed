/*
 * Runs a defibrillator scene. Two draggable electrodes report when they attach to or detach from a
 * character area. Once both are attached, a tap on the button starts a shock: the character shakes
 * with an endlessly looping tween, is hidden behind an electric-shock visual, a sound plays and a
 * signal marker sweeps. Dragging the character stops the shock, and releasing it restarts the
 * shock after a short delay if both electrodes are still attached. Detaching either electrode
 * stops everything and forgets the character.
 */
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CharacterController = HotFix.Common.CharacterController;

namespace HotFix.Room2 {
    public class Defibrillators : MonoBehaviour {

        [SerializeField] private Ventilator _leftElectrode;
        [SerializeField] private Ventilator _rightElectrode;
        [SerializeField] private InteractButton _button;
        [SerializeField] private RectTransform _signal;
        [SerializeField] private float _signalMovePositionX;
        [SerializeField] private float _signalStartPositionX;
        [SerializeField] private string _soundName = "defibrilator";
        [SerializeField] private GameObject _ElectricShockVisualPrefab;

        /// <summary>
        /// Set by the attach handlers and cleared by the detach handlers. A shock starts only while
        /// both flags are true and a character has been found.
        /// </summary>
        private bool _isLeftAttachToCharacter;
        private bool _isRightAttachToCharacter;
        private bool _isOpen;
        /// <summary>
        /// The character's DragItem2D, taken from the CharacterItemHolder of the area an electrode
        /// attached to. The last electrode to attach decides which character it is, and detaching
        /// either electrode sets it to null.
        /// </summary>
        private DragItem2D _character;
        private Tweener _characterTweener;
        private Tweener _signalTweener;
        private GameObject _electricShockVisual;
        private Coroutine _electricShockCoroutine;
        /// <summary>
        /// Guid handed back by the Util.PlayMusic callback and used to stop that sound. It is
        /// cleared after stopping.
        /// </summary>
        private string _soundGuid;

        private void Awake() {
            _leftElectrode.OnAttachEvent += HandleOnLeftElectrodeAttachFinished;
            _rightElectrode.OnAttachEvent += HandleOnRightElectrodeAttachFinished;
            _leftElectrode.OnDetachEvent += HandleOnLeftElectrodeDetachEvent;
            _rightElectrode.OnDetachEvent += HandleOnRightElectrodeDetachEvent;
            _button.OnTapEvent += HandleOnButtonTapEvent;
        }

        /// <summary>
        /// Unsubscribes itself, so it fires once per shock start; every shock start subscribes it
        /// again. Beginning a drag stops the shake and the shock.
        /// </summary>
        private void HandleOnCharacterBeginDragEvent(DragItem2D obj) {// 移动
            if (_character != null) {
                _character.OnBeginDragEvent -= HandleOnCharacterBeginDragEvent;
            }
            _characterTweener?.Kill();
            StopElectricShock();
        }

        /// <summary>
        /// Also a one-shot handler. It restarts the shock only if both electrodes are still on a
        /// character. The delayed restart subscribes both drag handlers again.
        /// </summary>
        private void HandleOnCharacterEndDragEvent(DragItem2D obj) {// 松手
            if (_character != null) {
                _character.OnEndDragEvent -= HandleOnCharacterEndDragEvent;
            }
            if (_isLeftAttachToCharacter && _isRightAttachToCharacter && _character != null) {
                StartCoroutine(RestartElectricShockCoroutine());
            }
        }

        /// <summary>
        /// Undoes what a shock sets up: it stops the loop coroutine, hides the visual (which is
        /// kept for reuse), shows the character again and stops the sound by guid. Each step is
        /// guarded, so it can be called when no shock is running.
        /// </summary>
        private void StopElectricShock() {
            if (_electricShockCoroutine != null) {
                StopCoroutine(_electricShockCoroutine);
                _electricShockCoroutine = null;
            }
            if (_electricShockVisual != null) {
                _electricShockVisual.SetActive(false);
            }
            if (_character != null) {
                _character.GetComponent<CharacterController>().ToggleVisible(true);
            }
            if (!string.IsNullOrEmpty(_soundGuid)) {
                AudioManager.Instance.StopMusicByGUID(_soundGuid);
                _soundGuid = null;
            }
        }

        private void StartElectricShock() {
            // The handle is kept so that StopElectricShock can stop this exact coroutine.
            _electricShockCoroutine = StartCoroutine(ElectricShockCoroutine());
        }

        private IEnumerator ElectricShockCoroutine() {
            var characterController = _character.GetComponent<CharacterController>();
            // Without a CharacterController, the coroutine ends at once and shows no visual.
            if (characterController != null) {
                WaitForSeconds waitTime = new WaitForSeconds(1f);
                if (_electricShockVisual == null) {
                    _electricShockVisual = Instantiate(_ElectricShockVisualPrefab, characterController.transform);
                }
                else {
                    _electricShockVisual.transform.SetParent(characterController.transform);
                }
                // The visual is created once and moved under whichever character is shocked later.
                // In UGUI the first sibling draws first, so it sits behind the character's other
                // children.
                _electricShockVisual.transform.SetAsFirstSibling();

                // The local transform is reset so the visual sits at the character's origin at
                // scale 1, whatever its previous parent was.
                _electricShockVisual.transform.localPosition = Vector3.zero;
                _electricShockVisual.transform.localRotation = Quaternion.identity;
                _electricShockVisual.transform.localScale = Vector3.one;
                // 心肺刺激器Sound
                if (_soundName != null) {
                    Util.PlayMusic(_soundName, (guid) => {
                        _soundGuid = guid;
                    }, 1);
                }

                // Runs until StopCoroutine is called. It hides the character and activates the
                // visual again every second, so anything that shows the character in the meantime
                // is undone within a second.
                while (true) {
                    characterController.ToggleVisible(false);
                    _electricShockVisual.SetActive(true);
                    yield return waitTime;
                }
            }
        }

        private void HandleOnButtonTapEvent() {
            // 按下按钮后进入触发体外心脏电击除颤。此时角色身体像体外心脏电击除颤
            if (_isOpen) {
                return;
            }
            else {
                // The previous shake is killed first so tweens do not stack. The DOTween shake
                // lasts 1 s with strength 10, vibrato 10 and randomness 90, and it loops forever.
                if (_isLeftAttachToCharacter && _isRightAttachToCharacter && _character != null) {
                    _characterTweener?.Kill();
                    _characterTweener = _character.transform.DOShakePosition(1, 10, 10, 90).SetLoops(-1, LoopType.Restart);
                    StopElectricShock();
                    StartElectricShock();
                    if (_signal != null) {
                        PlaySignalTween();
                    }
                    // Removing before adding leaves exactly one subscription of each handler even
                    // after repeated taps, because removing a handler that is not subscribed does
                    // nothing.
                    _character.OnBeginDragEvent -= HandleOnCharacterBeginDragEvent;
                    _character.OnEndDragEvent -= HandleOnCharacterEndDragEvent;
                    _character.OnBeginDragEvent += HandleOnCharacterBeginDragEvent;
                    _character.OnEndDragEvent += HandleOnCharacterEndDragEvent;
                }
            }
        }

        /// <summary>
        /// Detaching either electrode ends the shock and drops the character. The other electrode's
        /// flag is kept, and reattaching this electrode finds the character again.
        /// </summary>
        private void HandleOnRightElectrodeDetachEvent(DragItem2D obj) {
            _isRightAttachToCharacter = false;
            if (_signal != null) {
                ResetSignalTween();
            }
            _characterTweener?.Kill();
            StopElectricShock();
            _character = null;
        }

        private void HandleOnLeftElectrodeDetachEvent(DragItem2D obj) {
            _isLeftAttachToCharacter = false;
            if (_signal != null) {
                ResetSignalTween();
            }
            _characterTweener?.Kill();
            StopElectricShock();
            _character = null;
        }

        /// <summary>
        /// Puts the marker back at the start X and moves it linearly to the target X over 1 s,
        /// restarting each loop. For example, a start of -200 and a target of 200 sweep 400 units
        /// per second.
        /// </summary>
        private void PlaySignalTween() {
            _signalTweener?.Kill();
            _signal.anchoredPosition = new Vector2(_signalStartPositionX, _signal.anchoredPosition.y);
            _signalTweener = _signal.DOAnchorPosX(_signalMovePositionX, 1).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        }

        private void ResetSignalTween() {
            _signalTweener?.Kill();
            _signal.anchoredPosition = new Vector2(_signalStartPositionX, _signal.anchoredPosition.y);
        }

        /// <summary>
        /// Only attachments reported with layer 114 or 115 count. If the attached area has no
        /// CharacterItemHolder, the flag is still set but the character is not updated.
        /// </summary>
        private void HandleOnLeftElectrodeAttachFinished(int layer, DragItem2D dragItem) {
            if (dragItem.AttachItem.AttachedArea != null) {
                if (layer == 114 || layer == 115) {
                    _isLeftAttachToCharacter = true;
                    var cih = dragItem.AttachItem.AttachedArea.GetComponent<CharacterItemHolder>();
                    if (cih != null) {
                        _character = cih.CharacterController.GetComponent<DragItem2D>();
                    }
                }
            }
        }

        private void HandleOnRightElectrodeAttachFinished(int layer, DragItem2D dragItem) {
            if (dragItem.AttachItem.AttachedArea != null) {
                if (layer == 114 || layer == 115) {
                    _isRightAttachToCharacter = true;
                    var cih = dragItem.AttachItem.AttachedArea.GetComponent<CharacterItemHolder>();
                    if (cih != null) {
                        _character = cih.CharacterController.GetComponent<DragItem2D>();
                    }
                }
            }
        }

        private void OnDestroy() {
            // Kills the endless shake so it does not keep moving the character after this object
            // is destroyed.
            _characterTweener?.Kill();
        }

        /// <summary>
        /// After 0.1 s, repeats the start sequence of a button tap: shake, shock, signal sweep and
        /// drag handler subscriptions.
        /// </summary>
        IEnumerator RestartElectricShockCoroutine() {
            yield return new WaitForSeconds(.1f);

            _characterTweener?.Kill();
            _characterTweener = _character.transform.DOShakePosition(1, 10, 10, 90).SetLoops(-1, LoopType.Restart);
            StopElectricShock();
            StartElectricShock();
            if (_signal != null) {
                PlaySignalTween();
            }
            _character.OnBeginDragEvent -= HandleOnCharacterBeginDragEvent;
            _character.OnEndDragEvent -= HandleOnCharacterEndDragEvent;
            _character.OnBeginDragEvent += HandleOnCharacterBeginDragEvent;
            _character.OnEndDragEvent += HandleOnCharacterEndDragEvent;
        }
    }
}
