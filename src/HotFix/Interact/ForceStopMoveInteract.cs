/*
 * Once the base interaction logic completes, halts the movement of the assigned DragItem2D. The
 * item can be set in the Inspector or through the write-only DragItem2D property.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HotFix.Interact
{
    public class ForceStopMoveInteract : InteractBase
    {
        [SerializeField]
        private DragItem2D _dragItem2D;
        public DragItem2D DragItem2D { set { _dragItem2D = value; } }

        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();
            _dragItem2D.StopMove();
        }
    }
}
