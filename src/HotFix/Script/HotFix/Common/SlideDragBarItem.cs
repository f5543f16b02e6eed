/*
 * Lets a bar item accept a drag only along the axis across its bar. The item hooks the validity
 * check and invalid-drag events of its UGUIDrag and re-raises rejected drags through its own three
 * events. Init sets the orientation; before it is called, _isHorizontal is false and the vertical
 * rule applies.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace HotFix.Common
{
    public class SlideDragBarItem : MonoBehaviour 
    {
        /// <summary>
        /// Must be assigned in the inspector, since Awake subscribes to it without a check.
        /// </summary>
        [SerializeField]
        protected UGUIDrag _uguiDrag;
        protected bool _isHorizontal;

        public event Action<PointerEventData> OnInvalidBeginDragEvent;
        public event Action<PointerEventData> OnInvalidDragEvent;
        public event Action<PointerEventData> OnInvalidEndDragEvent;

        private void Awake()
        {
            // Only drag moves and drag ends are relayed from UGUIDrag. The invalid begin event is
            // raised by the validity check below.
            _uguiDrag.DragValidCheckEvent += HandleOnDragValidCheck;
            _uguiDrag.OnInvalidDragEvent += HandleOnInvalidDragEvent;
            _uguiDrag.OnInvalidEndDragEvent += HandleOnInvalidEndDragEvent;
        }

        private void HandleOnInvalidEndDragEvent(PointerEventData obj) 
        {
            OnInvalidEndDragEvent?.Invoke(obj);
        }

        private void HandleOnInvalidDragEvent(PointerEventData obj) 
        {
            OnInvalidDragEvent?.Invoke(obj);
        }

        public virtual void Init(bool isHorizontal) 
        {
            _isHorizontal = isHorizontal;
        }

        private bool HandleOnDragValidCheck(PointerEventData eventdata)
        {
            if (_isHorizontal)
            {
                // On a horizontal bar a delta of (5, 2) is rejected and (1, 4) is accepted. Equal
                // magnitudes fail in both modes because the comparisons are strict.
                var isValid = Mathf.Abs(eventdata.delta.x) < Mathf.Abs(eventdata.delta.y);
                if (!isValid)
                {
                    OnInvalidBeginDragEvent?.Invoke(eventdata);
                }
                return isValid;
            }
            else
            {
                var isValid = Mathf.Abs(eventdata.delta.x) > Mathf.Abs(eventdata.delta.y);
                if (!isValid)
                {
                    OnInvalidBeginDragEvent?.Invoke(eventdata);
                }
                return isValid;
            }
        }
    }
}
