/*
 * Swaps between two child visuals as its DragItem2D starts and ends a drag: one is shown while the
 * item is held and the other once it is dropped. It also copies the size of the visual being shown
 * onto its own RectTransform. The RectTransforms are cached in Awake, so the public switch methods
 * must not be called before Awake has run.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level28.Scripts
{
    [RequireComponent(typeof(DragItem2D))]
    public class DragVisualChange : MonoBehaviour
    {
        [SerializeField]
        private GameObject _onDragVisual;

        [SerializeField]
        private GameObject _onDropVisual;

        [SerializeField]
        private bool _syncSizeDelta;

        private DragItem2D _dragItem;

        private RectTransform _onDragVisualRectTransform;
        private RectTransform _onDropVisualRectTransform;
        private RectTransform _myRectTransform;

        public void ChangeToOnDragVisual()
        {
            _onDragVisual.SetActive(true);
            _onDropVisual.SetActive(false);
            // Resizing keeps the item's own rectangle the same size as the visual being drawn.
            _myRectTransform.sizeDelta = _onDragVisualRectTransform.sizeDelta;
        }

        public void ChangeToOnDropVisual()
        {
            _onDragVisual.SetActive(false);
            _onDropVisual.SetActive(true);
            _myRectTransform.sizeDelta = _onDropVisualRectTransform.sizeDelta;
        }

        private void Awake()
        {
            _myRectTransform = GetComponent<RectTransform>();
            _onDragVisualRectTransform = _onDragVisual.GetComponent<RectTransform>();
            _onDropVisualRectTransform = _onDropVisual.GetComponent<RectTransform>();
            _dragItem = GetComponent<DragItem2D>();
            // Both handlers ignore their argument; only the start or end of a drag matters.
            _dragItem.OnBeginDragEvent += HandleOnBeginDragEvent;
            _dragItem.OnEndDragEvent += HandleOnEndDragEvent;
        }

        private void HandleOnEndDragEvent(DragItem2D obj)
        {
            ChangeToOnDropVisual();
        }
        
        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            ChangeToOnDragVisual();
        }
    }
}
