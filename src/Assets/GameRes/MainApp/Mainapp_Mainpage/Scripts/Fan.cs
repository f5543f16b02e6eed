/*
 * Toggles a fan on each tap of its InteractButton. Turning it on starts looping audio and ramps a
 * rotation speed up to _rotateSpeed over 3 s with a DOTween float tween. Turning it off stops the
 * audio using the GUID the player returned and ramps the speed down to zero. Update applies
 * _currentSpeed every frame, so the blades speed up and slow down smoothly instead of jumping.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    public class Fan : MonoBehaviour
    {
        [SerializeField]
        private float _rotateSpeed;

        [SerializeField]
        private Transform _fanTransform;

        [SerializeField]
        private InteractButton _button;

        [SerializeField]
        private string _clip;

        private Tweener _tweener;

        private bool _isOpen;

        /// <summary>
        /// Degrees per second applied in Update, and written only by the tween.
        /// </summary>
        private float _currentSpeed;

        /// <summary>
        /// Set later by the PlayMusic callback, and needed to stop that exact sound.
        /// </summary>
        private string _soundGuid;

        private void Awake()
        {
            _button.OnTapEvent += HandleOnButtonClick;
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动

        private void HandleOnButtonClick()
        {
            _isOpen = !_isOpen;
            if (_isOpen && _clip != null)
            {
                Util.PlayMusic(_clip, delegate (string guid)
                {
                    _soundGuid = guid;
                }, 1f, true);
            }
            else if (!_isOpen && _clip != null && !string.IsNullOrEmpty(_soundGuid))
            {
                // The GUID check skips the stop call when the play callback has not supplied an id
                // yet.
                AudioManager.Instance.StopMusicByGUID(_soundGuid);
            }
            // Killing the running tween first means a quick second tap reverses from the current
            // speed: a tap 1.5 s into spin-up ramps down from whatever speed the ease has reached,
            // over a fresh 3 s.
            _tweener?.Kill();
            _tweener = DOTween.To(() => _currentSpeed, delegate (float x)
            {
                _currentSpeed = x;
            }, _isOpen ? _rotateSpeed : 0f, 3f);
        }

        private void Update()
        {
            // Rotation is per second, so at a _currentSpeed of 360 the blades make one full turn
            // each second.
            _fanTransform.Rotate(Vector3.forward, _currentSpeed * Time.deltaTime);
        }
    }
}
