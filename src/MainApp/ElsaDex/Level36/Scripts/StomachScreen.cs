/*
 * The stomach display for the examination machine. Each pill spawns at the spawn point and slides
 * in by _enterOffset over 1.5 s. It then moves by _disappearOffset while shrinking to zero over
 * 0.5 s and is destroyed. The first pill since the last reset also moves the stomach image to its
 * empty position and briefly plays the particle effect. ResetState stops tweens and coroutines,
 * destroys live pills and puts the stomach back in its full position.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Level30.Scripts;
using UnityEngine;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class StomachScreen : MachineScreen
    {
        [SerializeField] private float _enterDuration = 1.5f;
        [SerializeField] private float _disappearDuration = 0.5f;
        [SerializeField] private RectTransform _pillSpawnPoint;
        [SerializeField] private Vector2 _enterOffset;
        [SerializeField] private Vector2 _disappearOffset;
        [SerializeField] private RectTransform _stomachImage;
        [SerializeField] private Vector2 _stomachFullPosition;
        [SerializeField] private Vector2 _stomachEmptyPosition;
        
        private Dictionary<Pill, Coroutine> _pillCoroutines = new Dictionary<Pill, Coroutine>();
        private bool _isFirstPill = true;
        private Coroutine _stomachCoroutine;
        /// <summary>
        /// Kept apart from _tweeners so that PlayStomachCoroutine can kill an earlier stomach move
        /// before starting another one. OnDestroy kills it as well.
        /// </summary>
        private Tweener _stomachTweener;
        
        public override void PlayPillAnimation(Pill prefab)
        {
            base.PlayPillAnimation(prefab);
            var pill = Instantiate(prefab, _pillSpawnPoint);
            pill.transform.localPosition = Vector3.zero;
            pill.transform.localScale = Vector3.one;
            // Each Instantiate makes a new key, so Add gets no duplicate. The coroutine removes
            // its own entry when it finishes.
            _pillCoroutines.Add(pill,
                StartCoroutine(PlayPillAnimCoroutine(pill)));
        }
        
        private IEnumerator PlayPillAnimCoroutine(Pill pill)
        {
            var pillTransform = pill.GetComponent<RectTransform>();
            _tweeners.Add(
                pillTransform
                    .DOAnchorPos(pillTransform.anchoredPosition + _enterOffset, 1.5f)
                    .SetEase(Ease.InOutQuad));
            yield return new WaitForSeconds(1.5f);
            
            // Only the first pill since the last ResetState empties the stomach. Later pills skip
            // this step until a reset sets the flag again.
            if (_isFirstPill)
            {
                _isFirstPill = false;
                _stomachCoroutine = StartCoroutine(PlayStomachCoroutine());
            }
            _tweeners.Add(
                pillTransform
                    .DOAnchorPos(pillTransform.anchoredPosition + _disappearOffset, 0.5f)
                    .SetEase(Ease.InOutQuad));
            // The move and the shrink run together over the same 0.5 s, and the wait below lets
            // both finish before the pill is destroyed.
            _tweeners.Add(
                pillTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InOutQuad));
            yield return new WaitForSeconds(0.5f);
            if (_pillCoroutines.ContainsKey(pill))
                _pillCoroutines.Remove(pill);
            Destroy(pill.gameObject);
        }
        
        private IEnumerator PlayStomachCoroutine()
        {
            _stomachTweener?.Kill();
            _stomachTweener = _stomachImage.DOAnchorPos(_stomachEmptyPosition, 0.5f).SetEase(Ease.InOutQuad);
            yield return new WaitForSeconds(0.5f);
            
            ToggleEffect(true);
            yield return new WaitForSeconds(1);
            ToggleEffect(false);
            _stomachCoroutine = null;
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _stomachTweener?.Kill();
        }

        public override void ResetState()
        {
            base.ResetState();
            for (var i = 0; i < _tweeners.Count; i++)
                _tweeners[i]?.Kill();
            foreach (var pair in _pillCoroutines)
            {
                StopCoroutine(pair.Value);
            }
            foreach (var pillCoroutine in _pillCoroutines)
            {
                Destroy(pillCoroutine.Key.gameObject);
            }
            _pillCoroutines.Clear();
            if (_stomachCoroutine != null)
            {
                StopCoroutine(_stomachCoroutine);
                _stomachCoroutine = null;
            }
            _isFirstPill = true;
            // Snaps the image back without a tween, which undoes the move to the empty position.
            _stomachImage.anchoredPosition = _stomachFullPosition;
        }
    }
}
