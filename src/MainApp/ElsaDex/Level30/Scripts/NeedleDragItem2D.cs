/*
 * A needle drag item that, after the base fall-down effect, hides its own GameObject when the fall
 * came from an item holder.
 */
using MainApp.Script.Drag2D;
using UnityEngine;
namespace MAINAPP.ElsaDex.Level30.Scripts
{
    public class NeedleDragItem2D : DragItem2D
    {
        public override void TriggerFallDownEffect(bool fromItemHolder = false)
        {
            base.TriggerFallDownEffect(fromItemHolder);
            if (fromItemHolder)
            {
                gameObject.SetActive(false);
                Debug.Log($"set active false");
            }
        }
    }
}
