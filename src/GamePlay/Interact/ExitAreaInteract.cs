/*
 * After the base logic, detaches _item from the area its AttachItem is attached to: the area runs
 * its exit interaction, the area is dropped from the item's AttachedAreas, the item is reparented
 * under the drag's dragingParentNode and its fall-down effect is triggered with false. Nothing
 * happens when there is no AttachItem or no attached area.
 */
using System.Collections;
using System.Collections.Generic;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp.Script.Interact
{
    public class ExitAreaInteract : InteractBase
    {
        [SerializeField]
        private DragItem2D _item;

        public DragItem2D Item
        {
            set { _item = value; }
        }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            AttachArea2D attachedArea = _item.AttachItem != null ? _item.AttachItem.AttachedArea : null;
            if (_item.AttachItem != null && attachedArea != null)
            {
                attachedArea.DoItemExitInteract(_item.AttachItem);
                if (_item.AttachItem.AttachedAreas.Contains(attachedArea))
                {
                    _item.AttachItem.AttachedAreas.Remove(attachedArea);
                }

                _item.transform.SetParent(_item.Drag.dragingParentNode);
                _item.TriggerFallDownEffect(false);
            }
        }
    }
}
