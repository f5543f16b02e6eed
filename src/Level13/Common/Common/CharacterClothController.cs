/*
 * Keeps a cloth item's own RectTransform the same size as whichever of its two child visuals is
 * showing, the folded one or the suspend one, and switches between them on drag and attach events.
 * Awake sets the starting size from the drag tool's isFolder flag and subscribes the handlers.
 * After that, every change goes through ToggleVisual, which activates one visual, hides the other
 * and copies the shown visual's sizeDelta onto this object.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Common
{
    public class CharacterClothController : MonoBehaviour
    {
        [SerializeField]
        protected RectTransform _foldedRectTransform;

        [SerializeField]
        protected RectTransform _suspendRectTransform;

        [SerializeField]
        private DragToolCloth _dragToolCloth;

        [SerializeField]
        private DragItem2D _dragItem2D;

        /// <summary>
        /// Cached in Awake before the handlers are subscribed, because ToggleVisual writes its
        /// size.
        /// </summary>
        protected RectTransform _rectTransform;

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            // Only the size is set here; which child is active stays as set in the scene until the
            // first event calls ToggleVisual.
            if (_dragToolCloth.isFolder)
            {
                _rectTransform.sizeDelta = _foldedRectTransform.sizeDelta;
            }
            else
            {
                _rectTransform.sizeDelta = _suspendRectTransform.sizeDelta;
            }

            _dragToolCloth.OnVisualLoaded += HandleOnVisualLoaded;
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
            _dragItem2D.OnBeginDragEvent += HandleOnBeginDragEvent;
            _dragItem2D.OnEndDragEvent += HandleOnEndDragEvent;
        }

        private void HandleOnEndDragEvent(DragItem2D obj)
        {
            ToggleVisual(true);
        }

        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            ToggleVisual(false);
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D arg2, AttachArea2D attachArea2D)
        {
            // Layer 200 shows the folded visual and layer 201 the suspend one; an attach to any
            // other layer leaves the visual unchanged.
            if (layer == 200)
            {
                ToggleVisual(true);
                return;
            }

            if (layer == 201)
            {
                ToggleVisual(false);
                return;
            }
        }

        private void HandleOnVisualLoaded(bool isFoldedVisualLoaded, bool isShowFoldedVisual)
        {
            ToggleVisual(isShowFoldedVisual);
        }

        /// <summary>
        /// Virtual so subclasses can extend the switch; the two branches mirror each other, so each
        /// call leaves exactly one visual active.
        /// </summary>
        protected virtual void ToggleVisual(bool isShowFoldedVisual)
        {
            if (isShowFoldedVisual)
            {
                _foldedRectTransform.gameObject.SetActive(true);
                _suspendRectTransform.gameObject.SetActive(false);
                _rectTransform.sizeDelta = _foldedRectTransform.sizeDelta;
            }
            else
            {
                _foldedRectTransform.gameObject.SetActive(false);
                _suspendRectTransform.gameObject.SetActive(true);
                _rectTransform.sizeDelta = _suspendRectTransform.sizeDelta;
            }
        }
    }
}
