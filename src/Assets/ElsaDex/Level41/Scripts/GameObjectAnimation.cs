/*
 * A flipbook animation that shows one object of a list at a time and steps to the next on a
 * fixed-timestep timer. Play and Stop reset it to the first object. Enabling the component can
 * start playback, and disabling stops it and returns to the first frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class GameObjectAnimation : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _gameObjects;

        /// <summary>
        /// Seconds per frame, counted in fixed timesteps. For example, 0.1 with a 0.02 fixed step
        /// advances every fifth FixedUpdate.
        /// </summary>
        [SerializeField] private float _frameRate = 0.1f;

        [SerializeField] private bool _playOnEnable = true;
        [SerializeField] private bool _loop = true;

        private int _currentIndex = 0;
        private float _timer = 0;

        private bool _isPlaying = false;

        public bool IsPlaying => _isPlaying;

        public void Play()
        {
            if (_gameObjects.Count == 0)
            {
                return;
            }

            foreach (var obj in _gameObjects)
            {
                obj.SetActive(false);
            }

            _gameObjects[0].SetActive(true);
            _currentIndex = 0;
            _timer = 0;
            _isPlaying = true;
        }

        public void Stop(bool backToFirst = true)
        {
            _isPlaying = false;
            if (backToFirst && _gameObjects.Count > 0)
            {
                foreach (var obj in _gameObjects)
                {
                    obj.SetActive(false);
                }

                _gameObjects[0].SetActive(true);
                _currentIndex = 0;
                _timer = 0;
            }
        }

        private void FixedUpdate()
        {
            if (!_isPlaying)
            {
                return;
            }

            _timer += Time.fixedDeltaTime;
            if (_timer >= _frameRate)
            {
                // The timer resets to zero instead of subtracting _frameRate, so any leftover time
                // is dropped.
                _timer = 0;

                _gameObjects[_currentIndex].SetActive(false);
                _currentIndex++;
                if (_currentIndex >= _gameObjects.Count)
                {
                    if (_loop)
                    {
                        _currentIndex = 0;
                    }
                    else
                    {
                        _isPlaying = false;
                        return;
                    }
                }

                _gameObjects[_currentIndex].SetActive(true);
            }
        }

        private void OnEnable()
        {
            if (_playOnEnable)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
