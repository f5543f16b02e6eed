/*
 * Extends GenerateObjectInteract so that a generated object carrying a DragItem2D drops into
 * place. After the base post-generation step, BeforeTriggerFallDown gives subclasses a hook, and
 * then the item's fall effect starts.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    public class GenerateDragItemInteract : GenerateObjectInteract
    {
        protected override void AfterGenerate(GameObject myObject)
        {
            base.AfterGenerate(myObject);
            DragItem2D component = myObject.GetComponent<DragItem2D>();
            // Objects without a DragItem2D are left exactly as the base class produced them.
            if (component != null)
            {
                BeforeTriggerFallDown(component);
                component.TriggerFallDownEffect();
            }
        }

        /// <summary>
        /// Empty hook called just before the fall effect starts, so a subclass can change the item
        /// and the fall then begins from that changed state.
        /// </summary>
        protected virtual void BeforeTriggerFallDown(DragItem2D dragItem2D)
        {
        }

        //自制混淆代码 勿动
        void pricessworld()
        {

            int worldskill = 111;

            if (worldskill != 1 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2 && worldskill != 2)
            {

            }
            else
            {

            }

        }

        //自制混淆代码 勿动
    }
}
