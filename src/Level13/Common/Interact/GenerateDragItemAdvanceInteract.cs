/*
 * Generates drag items as its base class does, but just before a generated item falls, it moves
 * that item under the input manager's release parent node.
 */
using HotFix.Common;
using MainApp;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    using HotFix.Common;
    using UnityEngine;
    
    public class GenerateDragItemAdvanceInteract : GenerateDragItemInteract
    {
        /// <summary>
        /// 落地前
        /// </summary>
        protected override void BeforeTriggerFallDown(DragItem2D dragItem2D)
        {
            base.BeforeTriggerFallDown(dragItem2D);
            dragItem2D.transform.SetParent(InputManager.Instance.ReleaseParentNode);
        }
    }
}
