/*
 * Adds a position shake of a target to the base interaction. Once the base logic finishes, any
 * running shake is killed and a new one starts with the configured settings. The coroutine then
 * waits out the shake's duration before ending.
 */
using System.Collections;
using DG.Tweening;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Level13.Common.Interact
{
	/// <summary>
	/// 通过DOT Shake来实现震动效果的交互
	/// </summary>
    public class DoShakeInteract : InteractBase
    {
        [SerializeField] private Transform _target;
        [SerializeField] private float _duration = 1;
        [SerializeField] private float _strength = 1;
        [SerializeField] private int _vibrato = 10;
        [SerializeField] private float _randomness = 90;

        private Tweener _tweener;

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            // Killing the previous shake first keeps repeated interactions from stacking offsets.
            _tweener?.Kill();
            _tweener = _target.DOShakePosition(_duration, _strength, _vibrato, _randomness);
            
            yield return new WaitForSeconds(_duration);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _tweener?.Kill();
        }
    }
}
