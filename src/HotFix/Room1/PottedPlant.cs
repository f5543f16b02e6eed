/*
 * On each tap of the InteractButton, plays an optional sound and spawns a random number of leaf
 * prefabs at random leaf points, one every 0.2 seconds. Each leaf slides down 100 units and fades
 * out over a second, then destroys itself. Taps during a run are ignored because _coroutine is
 * only cleared after the last leaf spawns. All tweens are kept so OnDestroy can kill them.
 */
using DG.Tweening;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Room1
{
    public class PottedPlant : MonoBehaviour
    {
        [SerializeField]
        private int _minLeafCount = 2;
        [SerializeField]
        private int _maxLeafCount = 4;

        [SerializeField]
        private InteractButton _button;

        [SerializeField]
        private GameObject[] _leafPrefabs;
        [SerializeField]
        private Transform[] _leafPoints;

        [SerializeField]
        private string _clip;

        private Coroutine _coroutine;
        private List<Tweener> _tweeners = new List<Tweener>();
        /// <summary>
        /// One cached wait instance is reused between spawns.
        /// </summary>
        private WaitForSeconds _wait = new WaitForSeconds(0.2f);

        private void Awake()
        {
            _button.OnTapEvent += OnClick;
        }

        private void OnClick()
        {
            if (_coroutine == null)
            {
                _coroutine = StartCoroutine(LeafsFallDown());
            }
        }

        private IEnumerator LeafsFallDown()
        {
            if (!string.IsNullOrEmpty(_clip))
            {
                Util.PlaySoundName(_clip);
            }

            // Random.Range with ints excludes the upper bound, so with the defaults 2 and 4 the
            // count is 2 or 3.
            int leafCount = Random.Range(_minLeafCount, _maxLeafCount);
            for (int i = 0; i < leafCount; i++)
            {
                int index = Random.Range(0, _leafPoints.Length);
                int prefabIndex = Random.Range(0, _leafPrefabs.Length);
                GameObject leaf = Instantiate(_leafPrefabs[prefabIndex], this.transform);
                leaf.transform.position = _leafPoints[index].position;
                leaf.transform.localScale = Vector3.one;

                RectTransform rectTransform = leaf.GetComponent<RectTransform>();
                Image image = leaf.GetComponent<Image>();
                _tweeners.Add(rectTransform.DOAnchorPosY(rectTransform.anchoredPosition.y - 100f, 1f));
                _tweeners.Add(image.DOFade(0, 1f).OnComplete(() => { Destroy(leaf); }));
                yield return _wait;
            }

            _coroutine = null;
        }

        private void OnDestroy()
        {
            // The list is never cleared, so it holds every tween created since Awake.
            for (int i = 0; i < _tweeners.Count; i++)
            {
                Tweener tweener = _tweeners[i];
                if (tweener == null) continue;
                tweener.Kill();
            }
        }
    }
}
