/*
 * When an item finishes attaching to the cake area and its drag parent has a Spoon, the spoon
 * takes cake. In the spoon's callback, the item leaves the area, the spoon layer is reset, and the
 * item is reparented to its dragging node and dropped. The public toggles swap between the eaten
 * and uneaten visuals and enable or disable dragging.
 */
using UnityEngine;
using MainApp.Script.Drag2D;
using System;

namespace MainApp
{
    public class Cake : MonoBehaviour
    {
        [SerializeField] private AttachArea2D       _attachArea2D;
        [SerializeField] private GameObject         _notEatCake;
        [SerializeField] private GameObject         _eatCake;
        [SerializeField] private DragItem2D         _dragItem2D;

        /// <summary>
        /// Exactly one visual is active: true shows the eaten cake, false shows the whole one.
        /// </summary>
        public void ToggleVisual(bool isEat)
        {
            _notEatCake.SetActive(!isEat);
            _eatCake.SetActive(isEat);
        }

        public void ToggleDrag(bool enable)
        {
            _dragItem2D.Drag.enabled = enable;
        }

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D item)
        {
            Spoon spoon = item.DragParent.GetComponent<Spoon>();
            if (spoon != null)
            {
                spoon.GetCake(() =>
                {
                    _attachArea2D.DoItemExitInteract(item);
                    spoon.ToggleLayer(false);
                    // Guarded, so the attached-areas list is changed only while it still holds
                    // this area.
                    if (item.AttachedAreas.Contains(_attachArea2D))
                    {
                        item.AttachedAreas.Remove(_attachArea2D);
                    }
                    item.DragParent.transform.SetParent(item.DragParent.Drag.dragingParentNode);
                    item.DragParent.TriggerFallDownEffect(false);
                });
            }
        }

        private void ToggleLayer(bool enable)
        {
            var target = _attachArea2D.GetTargetAttachInteract(2);
            if (target != null)
            {
                target.Enable = enable;
            }
        }
    }
}
