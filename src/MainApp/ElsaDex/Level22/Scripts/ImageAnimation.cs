/*
 * Plays a sprite-frame animation on an Image by swapping sprites on a physics-tick timer. Play
 * starts from the first frame, FixedUpdate moves on one frame each time the timer passes the frame
 * interval, and enabling or disabling the object starts or stops it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class ImageAnimation : MonoBehaviour
    {
        [SerializeField] private Image _imageContainer;
        [SerializeField] private Sprite[] _sprites;
        [SerializeField] private float _frameRate = 0.1f;
        [SerializeField] private bool _playOnEnable = true;
        [SerializeField] private bool _loop = true;

        private int _currentIndex = 0;
        private float _timer = 0;
        private bool _isPlaying = false;

        public bool IsPlaying => _isPlaying;

        public void Play()
        {
            // An empty sprite list leaves the animation stopped.
            if (_sprites.Length == 0)
                return;

            _imageContainer.sprite = _sprites[0];
            _currentIndex = 0;
            _timer = 0;
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        private void FixedUpdate()
        {
            if (!_isPlaying)
                return;

            _timer += Time.fixedDeltaTime;
            // The timer resets to zero, so any overshoot is dropped. At a 0.1 interval and a 0.02
            // fixed step, each frame lasts five ticks.
            if (_timer >= _frameRate)
            {
                _timer = 0;
                _currentIndex++;

                if (_currentIndex >= _sprites.Length)
                {
                    if (_loop)
                    {
                        _currentIndex = 0;
                    }
                    else
                    {
                        // Without looping, playback ends with the last sprite still shown.
                        _isPlaying = false;
                        return;
                    }
                }

                _imageContainer.sprite = _sprites[_currentIndex];
            }
        }

        private void OnEnable()
        {
            if (_playOnEnable)
                Play();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
