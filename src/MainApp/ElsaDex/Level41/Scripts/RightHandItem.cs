/*
 * Mirrors a held item horizontally when it attaches on layer 102 to the holder that is its
 * character's right hand. It restores normal scale as soon as the item is dragged again.
 */
using DG.Tweening;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level41.Scripts
{
    public class RightHandItem : MonoBehaviour
    {
        [SerializeField] private DragItem2D _dragItem2D;

        private void Awake()
        {
            _dragItem2D.OnAttachFinishedEvent += HandleOnAttachFinishedEvent;
        }

        private void HandleOnAttachFinishedEvent(int layer, DragItem2D item, AttachArea2D area)
        {
            if (layer == 102)
            {
                CharacterItemHolder childCollider = area.GetComponent<CharacterItemHolder>();
                if (childCollider != null && childCollider.CharacterController.RightHandHolder == childCollider)
                {
                    // Kills running tweens on the item first, so an attach animation cannot
                    // overwrite the mirrored scale.
                    item.transform.DOKill();
                    item.transform.transform.localScale = new Vector3(-1, 1, 1);
                    item.OnBeginDragEvent += HandleOnBeginDrag;
                }
            }
        }

        private void HandleOnBeginDrag(DragItem2D dragItem)
        {
            // Unsubscribing at once makes the restore run only once per right-hand attach.
            dragItem.OnBeginDragEvent -= HandleOnBeginDrag;
            dragItem.transform.DOKill();
            dragItem.transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
