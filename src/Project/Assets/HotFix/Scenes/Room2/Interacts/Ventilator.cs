// A cabled part of a Room2 machine (a defibrillator's electrode, a ventilator's mask), written from Defibrillators: tells when it is put on a holder and when it is taken off.
using System;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Room2
{
    [RequireComponent(typeof(DragItem2D))]
    public class Ventilator : MonoBehaviour
    {
        public event Action<int, DragItem2D> OnAttachEvent;
        public event Action<DragItem2D> OnDetachEvent;

        private DragItem2D _dragItem;

        private void Awake()
        {
            _dragItem = GetComponent<DragItem2D>();
            _dragItem.OnAttachFinishedEvent += HandleOnAttachFinished;
            _dragItem.OnBeginDragEvent += HandleOnBeginDrag;
        }

        private void HandleOnAttachFinished(int layer, DragItem2D item, AttachArea2D area)
        {
            OnAttachEvent?.Invoke(layer, item);
        }

        // Raised while the item still knows its area: DragItem2D clears it right after its begin-drag event.
        private void HandleOnBeginDrag(DragItem2D item)
        {
            if (item.AttachItem != null && item.AttachItem.AttachedArea != null)
            {
                OnDetachEvent?.Invoke(item);
            }
        }

        private void OnDestroy()
        {
            if (_dragItem != null)
            {
                _dragItem.OnAttachFinishedEvent -= HandleOnAttachFinished;
                _dragItem.OnBeginDragEvent -= HandleOnBeginDrag;
            }
        }
    }
}
