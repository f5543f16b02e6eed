/*
 * Flashes a light between open and closed visuals while a looping sound plays. ToggleShinning
 * first stops any running flash and sound. It then either starts the sound and the Shine
 * coroutine, or shows the closed visual. The sound GUID from the playback callback is kept so that
 * a later toggle can stop that sound.
 */
using System.Collections;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class ShinningLight : MonoBehaviour
    {
        [SerializeField] private GameObject _closeVisual;
        [SerializeField] private GameObject _openVisual;
        [SerializeField] private float _shineDuration = -1;
        [SerializeField] private float _shineInterval = 0.1f;
        [SerializeField] private string _shineSoundName;

        private Coroutine _shineCoroutine;
        private string _shineSoundGuid;

        public void ToggleShinning(bool isShinning)
        {
            if (_shineCoroutine != null)
            {
                StopCoroutine(_shineCoroutine);
                _shineCoroutine = null;
            }
            if (isShinning)
            {
                if (string.IsNullOrEmpty(_shineSoundGuid) is false)
                {
                    AudioManager.Instance.StopMusicByGUID(_shineSoundGuid);
                    _shineSoundGuid = null;
                }
                if (string.IsNullOrEmpty(_shineSoundName) is false)
                    _shineSoundName.PlayMusic((guid) => { _shineSoundGuid = guid; });
                _closeVisual.SetActive(false);
                _openVisual.SetActive(true);
                _shineCoroutine = StartCoroutine(Shine());
            }
            else
            {
                if (string.IsNullOrEmpty(_shineSoundGuid) is false)
                {
                    AudioManager.Instance.StopMusicByGUID(_shineSoundGuid);
                    _shineSoundGuid = null;
                }
                _closeVisual.SetActive(true);
                _openVisual.SetActive(false);
            }
        }

        private IEnumerator Shine()
        {
            float Timer = 0f;
            WaitForSeconds wait = new WaitForSeconds(_shineInterval);
            // A negative duration flashes until stopped. Otherwise each on/off cycle adds two
            // intervals, so a duration of 1 second at a 0.1 interval gives five cycles.
            while (_shineDuration < 0 || Timer < _shineDuration)
            {
                _openVisual.SetActive(true);
                _closeVisual.SetActive(false);
                yield return wait;
                _openVisual.SetActive(false);
                _closeVisual.SetActive(true);
                yield return wait;
                Timer += _shineInterval * 2f;
            }
            // A run that completes ends on the closed visual and clears its own handle.
            _shineCoroutine = null;
        }
    }
}
