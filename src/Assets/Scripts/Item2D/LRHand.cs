/*
 * On interaction, mirrors a transform vertically unless the item is attached to the area named
 * "Left hand holder". Normal scale is restored once the item is dragged again.
 */
using DG.Tweening;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace MAINAPP
{
    public class LRHand : InteractBase
    {
        public AttachItem2D attach;
        public DragItem2D dragItem;
        public Transform _rotation;
        public Vector3 direction;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            dragItem.OnBeginDragEvent += DragItem_OnBeginDragEvent;
            // The zero-duration tween applies the scale at once. For example, direction (1,1,1)
            // gives (1,-1,1) for any other area.
            _rotation.DOScale(new Vector3(direction.x,attach.AttachedArea.name=="Left hand holder"? direction.y: -direction.y, direction.z),0);

        }

        private void DragItem_OnBeginDragEvent(DragItem2D obj)
        {
            _rotation.DOScale(new Vector3(1, 1,  1), 0);
            // Unsubscribes itself so the reset happens once per interaction.
            dragItem.OnBeginDragEvent -= DragItem_OnBeginDragEvent;
        }
    }
}
