/*
 * Keeps a draggable UI item bobbing: a yoyo tween loops its anchored position between the spot it
 * held in Awake and that spot plus _anchoredPositionOffset. Starting a drag kills the bob. Landing
 * on the petri dish layer, or a call to BackToOrigin, snaps it back to that start spot and
 * restarts the loop, and BackToOrigin also returns it to the parent it had in Awake.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Room2
{
    public class Bacteria : MonoBehaviour
    {
        [SerializeField]
        private DragItem2D _dragItem;
        
        [SerializeField]
        private int _petriDishLayer = 6;

        [SerializeField]
        private Vector2 _anchoredPositionOffset;

        [SerializeField]
        private float _duration = 1f;

        [SerializeField]
        private Ease _ease = Ease.InOutQuad;

        [SerializeField]
        private float _startDelay;

        /// <summary>
        /// The one live bob tween; every restart kills it first, so two loops never fight over the
        /// position.
        /// </summary>
        private Tweener _tweener;
        private RectTransform _rectTransform;
        private Vector2 _originAnchoredPosition;
        private Transform _parent;

        public DragItem2D DragItem => _dragItem;

        public void BackToOrigin()
        {
            _rectTransform.SetParent(_parent);
            _tweener?.Kill();
            _rectTransform.anchoredPosition = _originAnchoredPosition;
            // Restarting from the snapped origin keeps the loop's ends fixed, e.g. origin (0,0)
            // and offset (0,10) always bob between y 0 and y 10.
            _tweener = _rectTransform.DOAnchorPos(_rectTransform.anchoredPosition + _anchoredPositionOffset, _duration)
                .SetEase(_ease).SetLoops(-1, LoopType.Yoyo);
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _parent = _rectTransform.parent;
            _originAnchoredPosition = _rectTransform.anchoredPosition;
            _dragItem.OnAttachFinishedEvent += HandleOnAttachFinished;
            _dragItem.OnBeginDragEvent += HandleOnBeginDrag;
        }

        private void Start()
        {
            // Only this first loop waits _startDelay, so several items can bob out of step.
            _tweener = _rectTransform
                .DOAnchorPos(_rectTransform.anchoredPosition + _anchoredPositionOffset, _duration).SetEase(_ease)
                .SetLoops(-1, LoopType.Yoyo).SetDelay(_startDelay);
        }

        private void HandleOnBeginDrag(DragItem2D obj)
        {
            _tweener?.Kill();
        }


        private void HandleOnAttachFinished(int layer, DragItem2D dragItem, AttachArea2D attachArea2D)
        {
            // A drop on any other layer leaves the item standing still where it landed.
            if (layer == _petriDishLayer)
            {
                _tweener?.Kill();
                _rectTransform.anchoredPosition = _originAnchoredPosition;
                _tweener = _rectTransform
                    .DOAnchorPos(_rectTransform.anchoredPosition + _anchoredPositionOffset, _duration).SetEase(_ease)
                    .SetLoops(-1, LoopType.Yoyo);
            }
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
