/*
 * A WaterItem that takes the colour of a WaterArea_43 it is dropped into and then bobs its
 * floating part up and down. Starting a drag kills the bobbing, puts the floating part back at its
 * recorded position and hides the water. Awake overrides the base without calling it and records
 * the starting anchored position first.
 */
using DG.Tweening;
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;
using MAINAPP.ElsaDex.Level22.Scripts;

namespace MAINAPP
{
    public class WaterItem_43 : WaterItem
    {
        protected override void Awake()
        {
            if (_floatingItem != null)
            {
                // Recorded once here; the begin-drag handler and the bob range both use it.
                _originAnchorPos = _floatingItem.anchoredPosition;
            }

            if (_dragItem != null)
            {
                _dragItem.OnItemStopInArea += HandleOnItemStopInArea;
                _dragItem.OnBeginDragEvent += HandleOnBeginDragEvent;
            }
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
            var area = obj.GetComponent<WaterArea_43>();
            if (obj != null && _floatingItem != null && area != null)
            {
                Water.SetWaterColor(area.WaterColor);
                _tweener?.Kill();
                // Bobs from the starting height to _floatingOffset above it in _duration seconds
                // each way, with yoyo looping until killed.
                _tweener = _floatingItem.DOAnchorPosY(_originAnchorPos.y + _floatingOffset, _duration).SetEase(Ease.InOutSine)
                                        .SetLoops(-1, LoopType.Yoyo);
            }
        }

        private void OnDestroy()
        {
            _tweener?.Kill();
        }
    }
}
