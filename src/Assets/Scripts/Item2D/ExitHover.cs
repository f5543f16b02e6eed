/*
 * Takes a dragged item out of wherever it was placed by reparenting it under its drag parent node,
 * then triggers its fall-down effect.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using UnityEngine;

namespace MAINAPP
{
    public class ExitHover : InteractBase
    {
        [SerializeField]
        DragItem2D _item;
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            _item.transform.SetParent(_item.Drag.dragingParentNode);
            _item.TriggerFallDownEffect(false);
        }		
    }
}
