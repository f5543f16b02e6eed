/*
 * Scoops water when the spoon attaches. Drag is turned off, the spoon shifts vertically by an
 * offset, shows its water and shifts back. It then moves and turns to a stop point before drag is
 * turned back on. Each step is a half-second tween awaited in a coroutine.
 */
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level28.Scripts
{
    public class Spoon : MonoBehaviour
    {
        [SerializeField] private AttachItem2D _attachItem2D;
        [SerializeField] private RectTransform _rectTransform;
        [SerializeField] private float _yOffset;
        [SerializeField] private GameObject _water;
        [SerializeField] private RectTransform _stopPoint;

        private Tweener _tweener;

        private void Awake()
        {
            _attachItem2D.DragParent.OnAttachFinishedEvent += HandleOnAttachFinished;
        }

        private void HandleOnAttachFinished(int layer, DragItem2D item, AttachArea2D area)
        {
            _attachItem2D.DragParent.Drag.enabled = false;
            StartCoroutine(GetWaterCoroutine());
        }

        private IEnumerator GetWaterCoroutine()
        {
            _tweener?.Kill();
            _tweener = _rectTransform.DOAnchorPosY(_rectTransform.anchoredPosition.y + _yOffset, 0.5f);
            yield return _tweener.WaitForCompletion();
            _water.SetActive(true);
            // Reads the position after the dip, so with an offset of −50 the y goes 100 → 50 →
            // 100.
            _tweener = _rectTransform.DOAnchorPosY(_rectTransform.anchoredPosition.y - _yOffset, 0.5f);
            yield return _tweener.WaitForCompletion();
            // The move runs alongside the rotation; only the rotation is awaited, and both last
            // 0.5 seconds.
            _rectTransform.DOAnchorPos(_stopPoint.anchoredPosition, 0.5f);
            _tweener = _rectTransform.DORotate(_stopPoint.eulerAngles, 0.5f);
            yield return _tweener.WaitForCompletion();
            _attachItem2D.DragParent.Drag.enabled = true;
        }
    }
}
