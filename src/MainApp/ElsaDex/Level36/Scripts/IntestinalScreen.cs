/*
 * The intestine display for the examination machine. Each pill spawns at the spawn point, slides
 * in over 1.5 s, then steps through the configured offsets at 0.2 s each before it is destroyed.
 * The first pill since the last reset also fades out each blood point, one after another, and
 * briefly plays the particle effect. ResetState stops every tween and coroutine, destroys live
 * pills and restores the blood points.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MainApp.Level30.Scripts;
using UnityEngine;
using UnityEngine.UI;
namespace MAINAPP.ElsaDex.Level36.Scripts
{
    public class IntestinalScreen : MachineScreen
    {
        [SerializeField] private float _disappearDuration = 0.5f;
        [SerializeField] private float _pillDuration = 0.5f;
        [SerializeField] private List<Image> _bloodPointImages;
        [SerializeField] private List<Vector2> _doTweenAnchoredPositionOffsets;
        [SerializeField] private RectTransform _pillSpawnPoint;
        [SerializeField] private Vector2 _pillEnterOffset;
        
        /// <summary>
        /// Tracks each live spawned pill together with its coroutine so that ResetState can stop
        /// and destroy it. A pill's entry is removed when the pill finishes on its own.
        /// </summary>
        private Dictionary<Pill, Coroutine> _pillCoroutines = new Dictionary<Pill, Coroutine>();
        private bool _isFirstPill = true;
        private Coroutine _intestinalCoroutine;
        
        public override void PlayPillAnimation(Pill prefab)
        {
            base.PlayPillAnimation(prefab);
            var pill = Instantiate(prefab, _pillSpawnPoint);
            pill.transform.localPosition = Vector3.zero;
            pill.transform.localScale = Vector3.one;
            // Each key is a fresh instance from Instantiate, so every call adds a new entry.
            _pillCoroutines.Add(
                pill, 
                StartCoroutine(PlayPillAnimCoroutine(pill)));
        }
        
        private IEnumerator PlayPillAnimCoroutine(Pill pill)
        {
            var pillTransform = pill.GetComponent<RectTransform>();
            _tweeners.Add(
                pillTransform
                    .DOAnchorPos(pillTransform.anchoredPosition + _pillEnterOffset, 1.5f)
                    .SetEase(Ease.InOutQuad));
            // Waits as long as the enter tween runs, so the path steps start from the entered
            // position.
            yield return new WaitForSeconds(1.5f);
            
            // Only the first pill since the last ResetState starts the blood-point sequence, and
            // later pills skip it until a reset sets the flag again.
            if (_isFirstPill)
            {
                _isFirstPill = false;
                _intestinalCoroutine = StartCoroutine(PlayIntestinalCoroutine());
            }
            for (int i = 0; i < _doTweenAnchoredPositionOffsets.Count; i++)
            {
                _tweeners.Add(
                    pillTransform
                        .DOAnchorPos(pillTransform.anchoredPosition + _doTweenAnchoredPositionOffsets[i], 0.2f)
                        .SetEase(Ease.InOutQuad));
                yield return new WaitForSeconds(0.2f);
            }
            if (_pillCoroutines.ContainsKey(pill))
                _pillCoroutines.Remove(pill);
            Destroy(pill.gameObject);
        }
        
        private IEnumerator PlayIntestinalCoroutine()
        {
            for (var i = 0; i < _bloodPointImages.Count; i++)
            {
                _tweeners.Add(_bloodPointImages[i].DOFade(0, _disappearDuration));
                yield return new WaitForSeconds(_disappearDuration);
            }

            ToggleEffect(true);
            yield return new WaitForSeconds(1);
            ToggleEffect(false);
            _intestinalCoroutine = null;
        }

        public override void ResetState()
        {
            base.ResetState();
            
            for (var i = 0; i < _tweeners.Count; i++)
                _tweeners[i]?.Kill();
            if (_intestinalCoroutine != null)
            {
                StopCoroutine(_intestinalCoroutine);
                _intestinalCoroutine = null;
            }
            foreach (var pair in _pillCoroutines)
            {
                if (pair.Value != null)
                {
                    StopCoroutine(pair.Value);
                }
            }
            foreach (var pillCoroutine in _pillCoroutines)
            {
                Destroy(pillCoroutine.Key.gameObject);
            }
            _pillCoroutines.Clear();
            _isFirstPill = true;
            for (var i = 0; i < _bloodPointImages.Count; i++)
            {
                _bloodPointImages[i].color = Color.white;
            }
        }
    }
}
