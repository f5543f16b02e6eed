/*
 * Tweens a transform's local Euler rotation to a fixed target with a set duration and ease, and
 * waits for it to complete; the target defaults to this transform.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class LocalRotateInteract : InteractBase
    {
        [SerializeField]
        private Transform _target;

        [SerializeField]
        private float _duration = 1f;

        [SerializeField]
        private Vector3 _desireRotation;

        [SerializeField]
        private Ease _ease = Ease.Linear;

        private Tweener _tweener = null;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            _tweener?.Kill();
            // Kills any earlier tween, so a repeated run starts again from the current rotation.
            _tweener = _target.DOLocalRotate(_desireRotation, _duration).SetEase(_ease);

            yield return _tweener.WaitForCompletion();
        }

        protected override void Awake()
        {
            // Base Awake runs first, but this class does not read _target during Initialize, so
            // setting the default afterwards is enough.
            base.Awake();

            if (_target == null)
            {
                _target = transform;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            _tweener?.Kill();
        }
    }
}
