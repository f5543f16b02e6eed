/*
 * After the base interaction logic runs, makes the item's attached item leave the area it sits in
 * and plays the item's fall-down effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Interact;
using MainApp.Script.Drag2D;
/// <summary>
/// 描述 : 用于处理物体离开时互动的脚本
/// 创建时间 : 2022/01/19 10:20:20
/// 版本号 : v1.0
/// </summary>
namespace MAINAPP
{
    public class ExitGameObject : InteractBase
    {
        [SerializeField]
        private DragItem2D _item;

        /// <summary>
        /// Write-only, so other code can set which item this interaction detaches.
        /// </summary>
        public DragItem2D Item
        { set { _item = value; } }
        protected override IEnumerator DoMyInteractLogic()
        {
            yield return base.DoMyInteractLogic();

            // Nothing happens unless the item has an attached item that is in an area. Then the
            // area runs its exit interaction, the area is dropped from the attached item's area
            // list, and the item plays its fall-down effect with false.
            var area = _item.AttachItem != null ? _item.AttachItem.AttachedArea : null;

            if (_item.AttachItem != null && area!= null)
            {
                area.DoItemExitInteract(_item.AttachItem);
                if (_item.AttachItem.AttachedAreas.Contains(area))
                    _item.AttachItem.AttachedAreas.Remove(area);

                _item.TriggerFallDownEffect(false);
            } 
        }
    }
}
