/*
 * Tweens _target's local scale to _scale over _duration with _ease, while the base logic runs
 * alongside as a separate coroutine; the interaction ends when the tween completes.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class DoScaleInteract: InteractBase
    {
        [SerializeField]
        private Transform _target;
        
        [SerializeField]
        private Vector3 _scale;
        
        [SerializeField]
        private float _duration = 1f;

        [SerializeField]
        private Ease _ease = Ease.InOutQuad;

        public Transform Target
        {
            set { _target = value; }
        }

        private Tweener _tweener;

        protected override IEnumerator DoMyInteractLogic()
        {
            StartCoroutine(base.DoMyInteractLogic());
            // Kills a scale tween still running from an earlier start so two tweens never drive
            // the same scale.
            _tweener?.Kill(false);
            _tweener = _target.DOScale(_scale, _duration).SetEase(_ease);
            yield return _tweener.WaitForCompletion();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _tweener?.Kill(false);
        }
    }
}
