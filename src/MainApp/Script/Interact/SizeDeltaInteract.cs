/*
 * Tweens a RectTransform's sizeDelta to a fixed size and waits for completion. Initialize stores
 * the starting size, so ResetState can snap the target back to it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class SizeDeltaInteract : InteractBase
    {
        [SerializeField]
        private RectTransform _target;

        [SerializeField]
        private Vector2 _targetSizeDelta;

        [SerializeField]
        private float _duration = 0.5f;

        [SerializeField]
        private Ease _ease = Ease.Linear;

        private Vector2 _originSizeDelta;

        private Tweener _tweener = null;

        public override void Initialize(object data)
        {
            base.Initialize(data);

            _originSizeDelta = _target.sizeDelta;
        }

        protected override void ResetState()
        {
            base.ResetState();

            // Restores the size directly, with no tween.
            _target.sizeDelta = _originSizeDelta;
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            // Kills any earlier tween first, so two tweens never drive sizeDelta at once.
            _tweener?.Kill();
            _tweener = _target.DOSizeDelta(_targetSizeDelta, _duration).SetEase(_ease);

            yield return _tweener.WaitForCompletion();
        }
    }
}
