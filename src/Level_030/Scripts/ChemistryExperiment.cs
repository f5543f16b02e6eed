/*
 * Runs a lab experiment that is switched on and off by taps on one button. Turning it on lights
 * the fire and plays the left effect and its sound. Two seconds later it plays the right effect
 * and its sound. Turning it off stops both sounds, both effects and the fire, and cancels the
 * pending delay. Util.PlayMusic hands back each sound's handle through a callback, and the off
 * path uses those handles to stop the sounds through AudioManager.
 */
using System;
using System.Collections;
using MainApp.Script.Interact;
using UnityEngine;


namespace MainApp.Level30.Scripts
{
    public class ChemistryExperiment : MonoBehaviour
    {
        #region 序列化字段
        [SerializeField] private InteractButton _interactButton;
        [SerializeField] private GameObject _fire;
        [SerializeField] private Particle2DUGUI _leftEffect;
        [SerializeField] private Particle2DUGUI _rightEffect;
        [SerializeField] private string _leftSound;
        [SerializeField] private string _rightSound;
        #endregion

        #region 私有字段
        /// <summary>
        /// True while the experiment runs. Every tap flips it, so taps alternate between starting
        /// and stopping.
        /// </summary>
        private bool _isOn;
        private Coroutine _countDownCoroutine;
        private string _leftSoundGuid;
        private string _rightSoundGuid;
        #endregion

        #region 生命周期方法
        private void Awake()
        {
            _interactButton.OnTapEvent += HandleOnTap;
        }
        #endregion

        #region 事件处理
        private void HandleOnTap()
        {
            _isOn = !_isOn;
            if (!_isOn)
            {
                if (!string.IsNullOrEmpty(_leftSoundGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(_leftSoundGuid);
                }

                if (!string.IsNullOrEmpty(_rightSoundGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(_rightSoundGuid);
                }
                // Both effects are stopped with removeParticles set to false rather than being
                // cleared.
                _leftEffect.Stop(removeParticles: false);
                _rightEffect.Stop(removeParticles: false);
                _fire.SetActive(false);
                // A handle is present only when the off tap comes within the two-second wait.
                // Otherwise CountDown has already nulled it, so the right-side step is not
                // cancelled twice.
                if (_countDownCoroutine != null)
                {
                    StopCoroutine(_countDownCoroutine);
                }

                _countDownCoroutine = null;
                return;
            }

            if (!string.IsNullOrEmpty(_leftSound))
            {
                Util.PlayMusic(_leftSound, (guid) => { _leftSoundGuid = guid; });
            }
            
            _leftEffect.Play();
            _fire.SetActive(true);
            
            // The right effect and sound are deferred through CountDown. The coroutine handle is
            // stored so an early off tap can cancel that step.
            _countDownCoroutine = StartCoroutine(CountDown(() =>
            {
                if (!string.IsNullOrEmpty(_rightSound))
                {
                    Util.PlayMusic(_rightSound, (guid) => { _rightSoundGuid = guid; });
                }

                _rightEffect.Play();
            }));
        }

        private IEnumerator CountDown(Action callback)
        {
            yield return new WaitForSeconds(2f);
            // The field is cleared before the callback runs, so a later off tap does not try to
            // stop a coroutine that has already finished.
            _countDownCoroutine = null;
            callback?.Invoke();
        }
        #endregion
    }
}
