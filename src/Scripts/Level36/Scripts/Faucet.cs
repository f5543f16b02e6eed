/*
 * Runs a tap button that turns water on and off, and the on state closes itself after
 * _secondsForAutoClose seconds. ToggleState is the single path for changes. It ignores a repeat of
 * the current state, updates the visuals, restarts the countdown, starts or stops the sound, and
 * raises OnStateChanged with the new state.
 */
using System;
using System.Collections;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class Faucet : MonoBehaviour
    {
        [SerializeField]
        private bool _isOn;

        [SerializeField]
        private float _secondsForAutoClose = 3f;

        [SerializeField]
        private GameObject _water;

        [SerializeField]
        private GameObject _onVisual;

        [SerializeField]
        private GameObject _offVisual;

        [SerializeField]
        private InteractButton _button;

        [SerializeField]
        private string _soundName = "Pouring juice";

        private Coroutine _countDownCoroutine;

        private string _soundGuid;

        public event Action<bool> OnStateChanged; 

        private void Awake()
        {
            // ToggleState returns early when the state is unchanged, so a faucet serialized as on
            // is first set off; otherwise its water, visuals, countdown and sound would never
            // start.
            if (_isOn)
            {
                _isOn = false;
                ToggleState(true);
            }
            _button.OnTapEvent += HandleOnButtonTapEvent;
        }

        private void HandleOnButtonTapEvent()
        {
            ToggleState(!_isOn);
        }
        
        private IEnumerator CountDown()
        {
            // With the default 3 seconds, water turned on at time 0 goes off at 3 unless a tap
            // turns it off first.
            yield return new WaitForSeconds(_secondsForAutoClose);
            ToggleState(false);
        }

        private void ToggleState(bool isOn)
        {
            if (_isOn == isOn)
            {
                return;
            }
            
            _isOn = isOn;
            
            if (_onVisual != null)
            {
                _onVisual.SetActive(_isOn);
            }
            
            if (_offVisual != null)
            {
                _offVisual.SetActive(!_isOn);
            }
            _water.SetActive(_isOn);
            
            // Any running countdown is stopped on every change, so turning off cancels the auto
            // close and turning on again starts a fresh full countdown.
            if (_countDownCoroutine != null)
            {
                StopCoroutine(_countDownCoroutine);
                _countDownCoroutine = null;
            }

            if (isOn)
            {
                _countDownCoroutine = StartCoroutine(CountDown());
                
                if (!string.IsNullOrEmpty(_soundName))
                {
                    Util.PlayMusic(_soundName, guid => { _soundGuid = guid; });
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_soundGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(_soundGuid);
                }
            }
            
            OnStateChanged?.Invoke(_isOn);
        }
    }
}
