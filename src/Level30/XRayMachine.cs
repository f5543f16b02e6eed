/*
 * Plays a scan when an item attaches to the 2D attach area. Dragging of the item is switched off,
 * and the scanner's anchored Y moves top, bottom, top, bottom in four linear 0.5 s steps. Dragging
 * is switched back on when the 2-second sequence completes.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp.Level30.Scripts
{
    public class XRayMachine : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea2D;
        [SerializeField] private RectTransform _scanner;
        [SerializeField] private float _topLimit;
        [SerializeField] private float _bottomLimit;

        private AttachItem2D _currentItem;
        private Sequence _sequence;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += OnAttachItemFinishAttach;
        }

        private void OnAttachItemFinishAttach(AttachItem2D item)
        {
            // Stored so the completion callback can re-enable the item; the null check there
            // covers an item destroyed during the scan.
            _currentItem = item;
            item.DragParent.Drag.enabled = false;
            _sequence = DOTween.Sequence();

            _sequence.Append(_scanner.DOAnchorPosY(_topLimit, 0.5f).SetEase(Ease.Linear));
            _sequence.Append(_scanner.DOAnchorPosY(_bottomLimit, 0.5f).SetEase(Ease.Linear));
            _sequence.Append(_scanner.DOAnchorPosY(_topLimit, 0.5f).SetEase(Ease.Linear));
            _sequence.Append(_scanner.DOAnchorPosY(_bottomLimit, 0.5f).SetEase(Ease.Linear));
            _sequence.OnComplete(() =>
            {
                if (_currentItem != null)
                {
                    _currentItem.DragParent.Drag.enabled = true;
                }
            });
            
            _sequence.Play();
        }

        private void OnDestroy()
        {
            _sequence?.Kill();
        }
    }
}
