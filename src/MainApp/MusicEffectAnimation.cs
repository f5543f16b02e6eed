/*
 * Spawns short-lived copies of randomly chosen images under this object. Each copy slides toward a
 * fixed offset, fades, and is then destroyed. StartPlay runs a burst of eight spawns one second
 * apart. LoopPlay spawns once per second until StopLoop clears the flag and stops that coroutine.
 * The two modes keep separate coroutine handles, so they can run at the same time. Every tween
 * created is kept in a list so OnDestroy can kill those still alive.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MainApp
{
    public class MusicEffectAnimation : MonoBehaviour
    {
        [SerializeField] private List<Image> _targets;
        
        /// <summary>
        /// True only while the eight-spawn burst started by StartPlay is running; the loop mode
        /// does not affect it.
        /// </summary>
        public bool IsPlaying => _coroutine != null;
        private List<Tweener> _tweeners = new List<Tweener>();
        private Coroutine _coroutine;
        private Coroutine _corou;
        public void StartPlay()
        {
            // Restarting cancels the burst's remaining spawns, but image coroutines it already
            // started keep running to their end.
            if (_coroutine != null)
            {
                this.StopCoroutine(_coroutine);
            }

            _coroutine = this.StartCoroutine(this.AnimationCoroutine());
        }

        private WaitForSeconds wait = new WaitForSeconds(1.5f);
        private WaitForSeconds wait2 = new WaitForSeconds(0.5f);

        IEnumerator AnimationCoroutine()
        {
            for (int i = 0; i < 8; i++)
            {
                this.StartCoroutine(this.SingleImageCoroutine());
                yield return new WaitForSeconds(1);
            }

            // Clearing the handle makes IsPlaying false about eight seconds after the burst began,
            // once the last wait has passed.
            _coroutine = null;
        }

        private bool ison;

        public void LoopPlay()
        {
            if (_corou != null)
            {
                this.StopCoroutine(_corou);
            }
            ison = true;
            _corou = this.StartCoroutine(this.AnimationLoop());
        }

        IEnumerator AnimationLoop()
        {
            while (ison)
            {

                    this.StartCoroutine(this.SingleImageCoroutine());
                    yield return new WaitForSeconds(1);
                
            }
        }
        
        public void StopLoop()
        {
            ison = false;
            this.StopCoroutine(_corou);
        }
        

        IEnumerator SingleImageCoroutine()
        {
            // Clones a random template from _targets; Range with int arguments excludes the upper
            // bound, so any index from 0 to Count-1 can be picked.
            Image newImage = Instantiate(this._targets[UnityEngine.Random.Range(0, _targets.Count)], this.transform);
            newImage.gameObject.SetActive(true);
            newImage.transform.localPosition = Vector3.zero;
            newImage.transform.localScale = Vector3.one;
            this._tweeners.Add(newImage.transform.DOLocalMove(new Vector3(200,100,0), 2));
            // Timeline: the move lasts 2 s, the fade starts at 1.5 s and lasts 0.5 s, so the clone
            // is destroyed at about 2 s, when both tweens end.
            yield return this.wait;
            this._tweeners.Add( newImage.DOFade(0, 0.5f));
            yield return this.wait2;
            Destroy(newImage.gameObject);
        }

        // 销毁动画
        private void OnDestroy()
        {
            for (int i = 0; i < this._tweeners.Count; i++)
            {
                this._tweeners[i]?.Kill();
            }
          
        }
    }
}
