/*
 * Each tap on the required InteractButton flips an on/off state and plays a sound. It rotates the
 * target to the configured angle when on, or back to zero when off, over the duration. Any
 * unfinished rotation is killed first, so tweens never stack.
 */
using UnityEngine;
using HotFix;
using DG.Tweening;
using MainApp.Script.Interact;

namespace MainApp
{
    [RequireComponent(typeof(InteractButton))]
    public class TieRod : MonoBehaviour
    {
        [SerializeField] private Transform _target;
        [SerializeField] private float _duration = .25f;
        [SerializeField] private float _angle = -45;
        [SerializeField] private string _sound;

        private bool                        _isOn;

        private InteractButton              _button;
        private Tweener                     _tweener;

        private void Awake()
	    {
            _button = GetComponent<InteractButton>();
            _button.OnTapEvent += HandleOnButtonTap;
        }

        private void HandleOnButtonTap()
        {
            _tweener?.Kill();

            _isOn = !_isOn;
            _tweener = _target.DORotate(new Vector3(0, 0, _isOn ? _angle : 0), _duration);

            Util.PlaySoundName(_sound);
        }

        private void OnDestroy()
        {
            // Stops a running rotation so it no longer drives the target after this object is
            // gone.
            _tweener?.Kill();
        }
    }
}
