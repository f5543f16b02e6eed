/*
 * Repeats a DOTween punch-scale on this transform while a coroutine runs. StartPunch starts the
 * loop only if none is running, and StopPunch stops it. After an initial _delay, each pass kills
 * the previous tween and starts a new one delayed by _interval, then waits _interval plus
 * _duration before the next pass.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace HotFix.Interact
{
    public class AutoDoPunchScale : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _punchScale;
        [SerializeField]
        private float _duration;
        [SerializeField]
        private int _vibrato = 10;
        [SerializeField]
        private float _elasticity = 1;
        [SerializeField]
        private float _delay;
        [SerializeField]
        private float _interval = 3;
        [SerializeField]
        private Ease _ease = Ease.InOutSine;

        private Tweener _tweener;
        private Coroutine _coroutine;

        public void TogglePunch(bool enable)
        {
            if (enable)
                StartPunch();
            else
                StopPunch();
        }

        public void StartPunch()
        {
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(Punch());
            }
        }

        public void StopPunch()
        {
            if (_coroutine != null)
            {
                // Stopping the coroutine leaves any tween already started to finish.
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        private IEnumerator Punch()
        {
            yield return new WaitForSeconds(_delay);
            // One wait covers a tween's delay and its play time. With _interval 3 and _duration
            // 0.5, a new punch begins every 3.5 seconds.
            WaitForSeconds wait = new WaitForSeconds(_interval + _duration);
            while (true)
            {
                _tweener?.Kill();
                _tweener = transform.DOPunchScale(_punchScale, _duration, _vibrato, _elasticity).SetEase(_ease).SetDelay(_interval);
                yield return wait;
            }
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
