/*
 * Plays a DOTween punch rotation on a target and waits for it to finish. Initialize records the
 * starting local rotation, so ResetState (run at the start of a run when _resetOnStart is set) can
 * kill the tween and snap the target back.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class PunchRotateInteract : InteractBase
    {
        [SerializeField]
        private Transform _target;

        private Vector3 _originRotation;

        [SerializeField]
        private Vector3 _punch = Vector3.one;

        [SerializeField]
        private float _duration = 0.5f;

        [SerializeField]
        private float _strength = 1f;

        [SerializeField]
        private int _vibrato = 10;

        [SerializeField]
        private float _elasticity = 1f;

        private Tweener _tweener = null;

        public override void Initialize(object data)
        {
            base.Initialize(data);

            // _target must be set before Initialize; it has no default here.
            _originRotation = _target.localEulerAngles;
        }

        protected override void ResetState()
        {
            base.ResetState();
            
            // The tween is killed before the rotation is restored, so the tween cannot overwrite
            // the restored value on a later update.
            _tweener?.Kill();
            _target.localEulerAngles = _originRotation;
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            _tweener?.Kill();
            // Uses the punch vector, duration, vibrato and elasticity fields.
            _tweener = _target.DOPunchRotation(_punch, _duration, _vibrato, _elasticity);

            yield return _tweener.WaitForCompletion();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _tweener?.Kill();
        }
    }
}
