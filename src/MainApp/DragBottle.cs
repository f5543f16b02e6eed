/*
 * Shows a fill image and tilts _Trs while the DragItem2D is dragged, then hides the image, resets
 * the rotation and fill, and stops the tween when the drag ends. Awake subscribes to both drag
 * events, so _drag and _img must be assigned before the component wakes.
 */
using DG.Tweening;
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;

namespace MAINAPP
{
    public class DragBottle : MonoBehaviour
    {
        public DragItem2D _drag;
        public Transform _Trs;
        public Image _img;
        public Vector3 _rotation;
        public string _audio;
        public float _time;
        /// <summary>
        /// Holds the fill tween from the latest drag start so the end handler can kill it.
        /// </summary>
        Tween _tween;
        public bool isLoop;
        void Awake()
        {
            _drag.OnBeginDragEvent += _drag_OnBeginDragEvent;
            _drag.OnEndDragEvent += _drag_OnEndDragEvent;
            _img.gameObject.SetActive(false);
        }

        private void _drag_OnBeginDragEvent(DragItem2D obj)
        {
            _img.gameObject.SetActive(true);
            if (isLoop)
                _tween = _img.DOFillAmount(1, _time).SetLoops(-1);
            else
                _tween = _img.DOFillAmount(1, _time);
            // A duration of 0 applies _rotation at once.
            _Trs.DOLocalRotate(_rotation, 0);
        }
        private void _drag_OnEndDragEvent(DragItem2D obj)
        {
            _img.gameObject.SetActive(false);
            _Trs.DOLocalRotate(Vector3.zero, 0);
            _img.DOFillAmount(0, 0);
            _tween.Kill();
        }
    }
}
