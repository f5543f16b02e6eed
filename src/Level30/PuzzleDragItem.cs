/*
 * Tracks which matching attach area a draggable puzzle piece is over and reports it on release.
 * Trigger enter stores an area only if it accepts this piece, and trigger exit clears it only if
 * it is the stored one. The end of a UGUIDrag then raises OnRelease with that area, or with null.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MainApp.Level30.Scripts
{
    [RequireComponent(typeof(UGUIDrag))]
    [RequireComponent(typeof(BoxCollider2D))]
    public class PuzzleDragItem : MonoBehaviour
    {
        private UGUIDrag _drag;
        private BoxCollider2D _collider;
        private PuzzleAttachArea _attachedArea;

        public event Action<PuzzleAttachArea, PuzzleDragItem> OnRelease;
        public event Action OnBeginDragEvent;
        
        private void Awake()
        {
            _drag = GetComponent<UGUIDrag>();
            _collider = GetComponent<BoxCollider2D>();

            _drag.OnEndDragAction += HandleOnEndDrag;
            _drag.OnBeginDragAction += HandleOnBeginDrag;
        }

        private void HandleOnBeginDrag(UGUIDrag arg1, PointerEventData arg2)
        {
            OnBeginDragEvent?.Invoke();
        }

        private void HandleOnEndDrag(UGUIDrag arg1, PointerEventData arg2)
        {
            // Passes null when the piece was over no accepting area; the listener decides whether
            // to snap.
            OnRelease?.Invoke(_attachedArea, this);
        }

        // 检测与 BoxCollider2D 的碰撞事件
        private void OnTriggerEnter2D(Collider2D other)
        {
            var attachArea = other.GetComponent<PuzzleAttachArea>();
            if (attachArea != null)
            {
                if (attachArea.CanItemCanAttach(this))
                {
                    _attachedArea = attachArea;
                }
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            var attachArea = other.GetComponent<PuzzleAttachArea>();
            if (attachArea != null)
            {
                // Leaving some other area keeps the current match, so overlapping zones do not
                // clear an accepted one.
                if (_attachedArea != null && _attachedArea == attachArea)
                {
                    _attachedArea = null;
                }
            }
        }
    }
}
