/*
 * Leaves a copy behind the first time the item is dragged. The first drag clones the object into
 * the recorded parent, position and sibling slot, so the spot looks refilled, and only then begins
 * the drag. Each copy records its own slot and replicates once in turn.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MainApp.Level13.Common.Interact
{
	/// <summary>
	/// 可以自我复制的拖拽物体，拖走时会自动复制
	/// </summary>
    public class SelfReplicableDragItem2D : DragItem2D
    {
        private bool _isReplicated;
        private Transform _replicableParent;
        private Vector3 _replicablePosition;
        private int _replicableSiblingIndex;

        public void Record()
        {
            _replicableParent = transform.parent;
            _replicablePosition = transform.localPosition;
            _replicableSiblingIndex = transform.GetSiblingIndex();
        }

        protected override void Awake()
        {
            base.Awake();
            
            Record();
        }

        protected override void HandleOnBeginDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            if (!_isReplicated)
            {
                var x = Instantiate(gameObject, _replicableParent);
                x.transform.localPosition = _replicablePosition;
                x.transform.SetSiblingIndex(_replicableSiblingIndex);
                // Forced on so the copy can be grabbed, whatever the original's Image holds at the
                // moment it is cloned.
                x.GetComponent<Image>().raycastTarget = true;

                // Recorded again after placement so the copy's slot matches the position and
                // sibling index just set.
                x.GetComponent<SelfReplicableDragItem2D>().Record();
                
                _isReplicated = true;
            }

            base.HandleOnBeginDrag(drag, pointerEventData);
        }
    }
}
