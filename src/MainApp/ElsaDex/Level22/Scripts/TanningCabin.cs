/*
 * Runs a tanning machine that lightens or darkens a character's skin over a fixed time. A
 * character dropped into the check area is recorded and locks the machine button until it is
 * dragged away. While the machine is in StandBy, a skin button starts the UsingMachine coroutine.
 * That coroutine lights the lamp, runs a color gradient and tweens the skin color, then returns
 * everything to StandBy.
 */
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using MAINAPP.ElsaDex.Level36.Scripts;
using System.Collections;
using UnityEngine;
using CharacterController = HotFix.Common.CharacterController;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class TanningCabin : MonoBehaviour
    {

        [SerializeField] private ShinningLight _shinningLight;
        [SerializeField] private InteractButton _machineButton;
        [SerializeField] private StateButton _setSkinWhiteButton;
        [SerializeField] private StateButton _setSkinBlackButton;

        [SerializeField] private GameObject _machineCloseVisual;
        [SerializeField] private GameObject _machineOpenVisual;

        [SerializeField] private GameObject _setSkinWhiteLightVisual;
        [SerializeField] private GameObject _setSkinBlackLightVisual;
        [SerializeField] private AutoColorGradient _setSkinWhiteAutoColorGradient;
        [SerializeField] private AutoColorGradient _setSkinBlackAutoColorGradient;

        [SerializeField] private AttachArea2D _characterCheckArea;

        [SerializeField] private float _usingDuration = 3f;

        [SerializeField] private string _setSkinButtonSoundName;
        [SerializeField] private string _machineButtonSoundName;

        /// <summary>
        /// State indices passed to StateButton.ToggleState for pressed and released buttons.
        /// </summary>
        public const int BUTTON_TAPPED = 0;
        public const int BUTTON_UNTAPPED = 1;

        private CharacterController _characterController;
        private bool _isMachineOn;
        /// <summary>
        /// Starts as StandBy, the enum's first value, so the skin buttons work from the start.
        /// </summary>
        private Status _currentStatus;
        private Tweener _skinColorTweener;

        public void ToggleMachine(bool isOn)
        {
            _isMachineOn = isOn;
            _machineCloseVisual.SetActive(!isOn);
            _machineOpenVisual.SetActive(isOn);
        }

        private void Awake()
        {
            _machineButton.OnTapEvent += HandleOnMachineButtonTapEvent;
            _setSkinBlackButton.OnTapEvent += HandleOnSetSkinBlackButtonTapEvent;
            _setSkinWhiteButton.OnTapEvent += HandleOnSetSkinWhiteButtonTapEvent;
            _characterCheckArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // Only a drag parent that carries a CharacterController counts. Its end-drag event
            // clears the record and makes the machine button usable again.
            CharacterController characterController = obj.DragParent.GetComponent<CharacterController>();
            if (characterController != null)
            {
                _characterController = characterController;
                obj.DragParent.OnEndDragEvent += HandleOnEndDragEvent;
                _machineButton.ToggleInteractable(false);
            }
        }

        private void HandleOnEndDragEvent(DragItem2D obj)
        {
            // Unsubscribes first, so each attach gives exactly one end-drag callback.
            obj.OnEndDragEvent -= HandleOnEndDragEvent;
            _characterController = null;
            _machineButton.ToggleInteractable(true);
        }

        private void HandleOnSetSkinWhiteButtonTapEvent()
        {
            // Taps during Using are ignored, so only one session runs at a time.
            if (_currentStatus != Status.StandBy)
                return;
            if (string.IsNullOrEmpty(_setSkinButtonSoundName) is false)
                _setSkinButtonSoundName.PlaySoundName();
            ToggleStatus(Status.Using);
            _setSkinWhiteButton.ToggleState(BUTTON_TAPPED);
            _setSkinBlackButton.ToggleState(BUTTON_UNTAPPED);
            _setSkinWhiteLightVisual.SetActive(true);
            // Passing false selects the lightening direction in UsingMachine.
            StartCoroutine(UsingMachine(false));
        }

        private void HandleOnSetSkinBlackButtonTapEvent()
        {
            if (_currentStatus != Status.StandBy)
                return;
            if (string.IsNullOrEmpty(_setSkinButtonSoundName) is false)
                _setSkinButtonSoundName.PlaySoundName();
            ToggleStatus(Status.Using);
            _setSkinBlackButton.ToggleState(BUTTON_TAPPED);
            _setSkinWhiteButton.ToggleState(BUTTON_UNTAPPED);
            _setSkinBlackLightVisual.SetActive(true);
            StartCoroutine(UsingMachine(true));
        }

        /// <summary>
        /// Only StandBy resets the buttons, lamps, light, gradients and colors; Using just records
        /// the status.
        /// </summary>
        private void ToggleStatus(Status status)
        {
            _currentStatus = status;
            if (_currentStatus == Status.StandBy)
            {
                _setSkinBlackButton.ToggleState(BUTTON_UNTAPPED);
                _setSkinWhiteButton.ToggleState(BUTTON_UNTAPPED);
                _setSkinBlackLightVisual.SetActive(false);
                _setSkinWhiteLightVisual.SetActive(false);
                _shinningLight.ToggleShinning(false);
                _setSkinBlackAutoColorGradient.IsSetting = false;
                _setSkinWhiteAutoColorGradient.IsSetting = false;
                _setSkinBlackAutoColorGradient.ResetColor();
                _setSkinWhiteAutoColorGradient.ResetColor();
            }
        }

        private void HandleOnMachineButtonTapEvent()
        {
            // The machine can only be switched when it is idle and no character is inside.
            if (_currentStatus != Status.StandBy || _characterController != null)
                return;
            if (string.IsNullOrEmpty(_machineButtonSoundName) is false)
                _machineButtonSoundName.PlaySoundName();
            ToggleMachine(!_isMachineOn);
        }

        private IEnumerator UsingMachine(bool isSetSkinBlack)
        {
            _setSkinBlackAutoColorGradient.IsSetting = isSetSkinBlack;
            _setSkinWhiteAutoColorGradient.IsSetting = !isSetSkinBlack;
            _shinningLight.ToggleShinning(true);
            // The gradient and light run even when no character is present; only the skin change
            // and the drag lock need one.
            if (_characterController != null)
            {
                _characterController.ToggleDrag(false);
                // Each run moves red, green and blue by 0.1. A skin of (0.95, 0.8, 0.7) being
                // lightened would reach red 1.05, so it is logged and left unchanged.
                Color incrementColor = isSetSkinBlack ? new Color(-0.1f, -0.1f, -0.1f, 0f) : new Color(0.1f, 0.1f, 0.1f, 0f);
                Color finalColor = _characterController.SpineManager.GetSkinColor() + incrementColor;
                if (finalColor.r < 0 || finalColor.g < 0 || finalColor.b < 0 || finalColor.r > 1 || finalColor.g > 1 || finalColor.b > 1)
                {
                    Debug.Log("Color out of range");
                }
                else
                {
                    _skinColorTweener?.Kill();
                    // The tween reads and writes the skin through the SpineManager and lasts as
                    // long as the session wait.
                    _skinColorTweener = DOTween.To(
                        () => _characterController.SpineManager.GetSkinColor(),
                        (x) => _characterController.SpineManager.ChangeSkinColor(x),
                        finalColor,
                        _usingDuration
                        );
                }
            }
            // The wait runs whether or not a tween started, so the session always lasts
            // _usingDuration.
            yield return new WaitForSeconds(_usingDuration);
            ToggleStatus(Status.StandBy);
            if (_characterController != null)
            {
                // Dragging comes back after the reset, so the character can leave only once the
                // session ends.
                _characterController.ToggleDrag(true);
            }
        }

        private void OnDestroy()
        {
            // Kills the skin tween so it stops writing to the character once this object is gone.
            _skinColorTweener?.Kill();
        }

        public enum Status
        {
            StandBy,
            Using,
        }
    }
}
