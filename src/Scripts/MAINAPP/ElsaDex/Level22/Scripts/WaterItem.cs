using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.UI;

namespace MAINAPP.ElsaDex.Level22.Scripts
{
    public class WaterItem : MonoBehaviour
    {
        [SerializeField] protected RectTransform _floatingItem;
        [SerializeField] protected WaterWave _water;

        [SerializeField] protected DragItem2D _dragItem;
        protected Tweener _tweener;
        protected Vector2 _originAnchorPos;

        [SerializeField] protected float _floatingOffset = 50;
        [SerializeField] protected float _duration = 2;

        public WaterWave Water
        {
            get
            {
                if (_water == null)
                {
                    _water = GetComponentInChildren<WaterWave>(true);
                }

                return _water;
            }
        }

        protected virtual void Awake()
        {
            if (_floatingItem != null)
            {
                _originAnchorPos = _floatingItem.anchoredPosition;
            }

            if (_dragItem != null)
            {
                _dragItem.OnItemStopInArea += HandleOnItemStopInArea;
                _dragItem.OnBeginDragEvent += HandleOnBeginDragEvent;
            }
        }

        public virtual void InitWaterWave()
        {
            if (_water == null)
            {
                _water = GetComponentInChildren<WaterWave>(true);
            }

            if (_water != null)
            {
                _water.gameObject.SetActive(false);
                var parent = GetComponentInParent<DragArea2D>();
                WaterArea target = null;
                if (parent != null)
                {
                    target = parent.GetComponent<WaterArea>();
                }

                if (parent != null && target != null)
                {
                    _water.SetWaterColor(target.WaterColor);
                    _water.gameObject.SetActive(true);
                    _tweener?.Kill();
                    _tweener = _floatingItem.DOAnchorPosY(_originAnchorPos.y + _floatingOffset, _duration)
                        .SetEase(Ease.InOutSine)
                        .SetLoops(-1, LoopType.Yoyo);
                }
            }
        }

        public void ForceStop()
        {
            if (_water != null)
            {
                _water.gameObject.SetActive(false);
            }
            _tweener?.Kill();
            _floatingItem.anchoredPosition = _originAnchorPos;
        }

        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            _tweener?.Kill();
            _floatingItem.anchoredPosition = _originAnchorPos;
            if (_water != null)
            {
                _water.gameObject.SetActive(false);
            }
        }

        private void HandleOnItemStopInArea(DragArea2D obj)
        {
            var area = obj.GetComponent<WaterArea>();

            if (obj != null && _floatingItem != null && area != null)
            {
                Water.SetWaterColor(area.WaterColor);
                Water.gameObject.SetActive(true);

                _tweener?.Kill();
                _tweener = _floatingItem.DOAnchorPosY(_originAnchorPos.y + _floatingOffset, _duration)
                    .SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);
            }
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }

        [ContextMenu("Init")]
        public void Init_Edit()
        {
            _dragItem = GetComponent<DragItem2D>();
            if (TryGetComponent(out Image img) && img.sprite != null)
            {
                GameObject floatItem = new GameObject(img.gameObject.name);
                floatItem.transform.SetParent(transform);

                RectTransform rectTransform = floatItem.AddComponent<RectTransform>();
                rectTransform.localScale = Vector3.one;
                rectTransform.SetSiblingIndex(0);

                rectTransform.pivot = img.rectTransform.pivot;
                rectTransform.anchorMin = img.rectTransform.anchorMin;
                rectTransform.anchorMax = img.rectTransform.anchorMax;
                rectTransform.sizeDelta = img.rectTransform.sizeDelta;
                rectTransform.anchoredPosition = new Vector2(0, -rectTransform.sizeDelta.y / 2);


                floatItem.AddComponent<CanvasRenderer>();
                Image m_img = floatItem.AddComponent<Image>();
                m_img.sprite = img.sprite;
                m_img.raycastTarget = false;

                _floatingItem = rectTransform;

                img.sprite = null;
                img.color = Color.clear;
                img.GetComponent<CanvasRenderer>().cullTransparentMesh = false;
            }

            WaterWave waterWave = GetComponentInChildren<WaterWave>();
            if (waterWave == null)
            {
                WaterWave targetPrefab = null;
#if UNITY_EDITOR
                targetPrefab = MAINAPP.Level23.Common.Interact.InitWater.PrefabReference.InkWater;
#endif
                if (targetPrefab != null)
                {
                    var go = Instantiate(targetPrefab.gameObject, this.transform);
                    
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;

                    waterWave = go.GetComponent<WaterWave>();
                    RectTransform rectTransform = go.GetComponent<RectTransform>();
                    rectTransform.anchoredPosition = Vector2.zero;
                    Vector2 sizeDelta = GetComponent<RectTransform>().sizeDelta;
                    rectTransform.sizeDelta = new Vector2(sizeDelta.x, sizeDelta.y / 4);

                    _floatingOffset = sizeDelta.y / 8;

                    _water = waterWave;
                    go.gameObject.SetActive(false);
                }
            }
        }
    }
}
