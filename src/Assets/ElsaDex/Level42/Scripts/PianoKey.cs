/*
 * A piano key that, on each tap, shows its pressed visual, plays its sound and raises OnTapEvent.
 * It switches back to the unpressed visual after _switchDuration seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class PianoKey : MonoBehaviour
    {
        [SerializeField] private GameObject _pressedVisual;

        [SerializeField] private GameObject _unpressedVisual;

        [SerializeField] private InteractButton _interactButton;

        [SerializeField] private string _soundName;

        [SerializeField] private float _switchDuration = 0.1f;

        public event Action OnTapEvent;
        private Coroutine _onTapCoroutine;
        private WaitForSeconds _switchWaitForSeconds;

        private void Awake()
        {
            // Created once, so changes to _switchDuration after Awake are ignored.
            _switchWaitForSeconds = new WaitForSeconds(_switchDuration);
            _interactButton.OnTapEvent += HandleOnTap;
        }

        private void HandleOnTap()
        {
            // A tap during the pressed period cancels the pending release, so the key stays
            // pressed for a full duration counted from the latest tap.
            if (_onTapCoroutine != null)
            {
                StopCoroutine(_onTapCoroutine);
                _onTapCoroutine = null;
            }

            _pressedVisual.SetActive(true);
            _unpressedVisual.SetActive(false);
            if (!string.IsNullOrEmpty(_soundName))
            {
                Util.PlaySoundName(_soundName);
            }

            _onTapCoroutine = StartCoroutine(OnTap());

            OnTapEvent?.Invoke();
        }

        private IEnumerator OnTap()
        {
            yield return _switchWaitForSeconds;
            _pressedVisual.SetActive(false);
            _unpressedVisual.SetActive(true);
            _onTapCoroutine = null;
        }
    }
}
