/*
 * After the base interaction logic, tweens the target image's fill amount to _targetFillAmount
 * over _duration with the chosen ease, then waits _duration so the interaction finishes when the
 * tween does.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Interact
{
    public class SetFillAmountInteract : InteractBase
    {
        [SerializeField]
        private Image _targetImage;
        [SerializeField]
        private float _targetFillAmount;
        [SerializeField]
        private float _duration;
        [SerializeField]
        private Ease _ease;

        private Tweener _tweener;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            // Kills a tween left from an earlier run so two tweens never drive the same fill
            // amount.
            _tweener?.Kill();
            if (_targetImage != null)
            {
                _tweener = _targetImage.DOFillAmount(_targetFillAmount, _duration).SetEase(_ease);
            }
            // The wait runs even without a target image, so the interaction still takes _duration
            // seconds.
            yield return new WaitForSeconds(_duration);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _tweener?.Kill();
        }
    }
}
