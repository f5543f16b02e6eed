/*
 * Sprays an area after one second of hovering. Entering makes sure the area has a PerfumeEffect
 * child and starts a countdown, and exiting cancels it. The coroutine handle doubles as a flag, so
 * only one countdown runs at a time.
 */
using System.Collections;
using UnityEngine;
using MainApp.Script.Drag2D;

namespace MainApp
{
    public class Perfume : MonoBehaviour
    {
        [SerializeField] private HoverItem2D        _hoverItem2D;
        [SerializeField] private PerfumeEffect      _perfumeEffectPrefab;

        private Coroutine                           _countDownCoroutine;

        private void Awake()
        {
            _hoverItem2D.OnHoverEnterEvent += HandleOnHoverEnter;
            _hoverItem2D.OnHoverExitEvent += HandleOnHoverExit;
        }

        private void HandleOnHoverExit(HoverArea2D obj)
        {
            StopCountDown();
        }

        private void HandleOnHoverEnter(HoverArea2D area)
        {
            PerfumeEffect effect = area.GetComponentInChildren<PerfumeEffect>();
            if(effect == null)
            {
                effect = Instantiate(_perfumeEffectPrefab, area.transform);
                effect.transform.localPosition = Vector3.zero;
            }

            // If a countdown is already running, the first area's effect still plays. The newly
            // entered area gets its effect object but no play.
            if(_countDownCoroutine == null)
            {
                _countDownCoroutine = StartCoroutine(CountDownCoroutine(effect));
            }

        }

        private IEnumerator CountDownCoroutine(PerfumeEffect perfumeEffect)
        {
            yield return new WaitForSeconds(1);
            perfumeEffect.Play();
            _countDownCoroutine = null;
        }

        private void StopCountDown()
        {
            if(_countDownCoroutine != null)
            {
                StopCoroutine(_countDownCoroutine);
                _countDownCoroutine = null;
            }
        }
    }
}
