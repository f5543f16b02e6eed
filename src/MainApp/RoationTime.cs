/*
 * Spins two transforms with a start/stop button and plays a music track while they spin. Awake
 * builds both spins as endless linear tweens and leaves them paused. Each click flips a flag that
 * resumes or pauses both tweens together and starts or stops the music.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP
{
    public class RoationTime : MonoBehaviour
    {
        public Transform _red;
        public Transform _blue;
        public float _redTime;
        public float _blueTime;
        public Button _btn;
        /// <summary>
        /// Starts false to match the paused tweens, so the first click starts the spin.
        /// </summary>
        bool ison = false;
        public string _audio;

        /// <summary>
        /// Set through the PlayMusic callback, and used to stop that same track when the button is
        /// clicked off.
        /// </summary>
        string audioID;

        Tween _tween1;
        Tween _tween2;

        private void Awake()
        {
            _btn.onClick.AddListener(OnClick);
            
            // Each loop turns the object a full -360 degrees around z in _redTime seconds.
            // FastBeyond360 and the linear ease let the loops join without a pause or a jump.
            _tween1 =  _red.DOLocalRotate(new Vector3(0, 0, -360), _redTime, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear)    
                .SetLoops(-1);
            
             _tween2 =   _blue.DOLocalRotate(new Vector3(0, 0, -360), _blueTime, RotateMode.FastBeyond360)
                .SetEase(Ease.Linear)
                .SetLoops(-1);
             _tween1.Pause();
             _tween2.Pause();
        }

        private void OnClick()
        {
            ison = !ison;
            if (ison)
            {
                _tween1.Play();
                _tween2.Play();
                if (!string.IsNullOrEmpty(_audio))
                {
                    // The music call is made only when a track name is set. The callback records
                    // the ID needed later to stop it.
                    Util.PlayMusic(_audio, (str => { audioID =str;}), 1, true);
                }
            }
            else
            {
                _tween1.Pause();
                _tween2.Pause();
                // Stopping uses the last ID recorded. If no music was ever started the ID is empty
                // and nothing is stopped.
                if (!string.IsNullOrEmpty(audioID))
                {
                    AudioManager.Instance.StopMusicByGUID(audioID);
                }

            }
        }
    }
}
