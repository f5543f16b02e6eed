/*
 * Asks the DragArea2D that contains the dragged item whether its own rect height passes
 * CheckHeight. An item that is not inside any DragArea2D counts as satisfied.
 */
using MainApp;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level13.Common.Interact
{
    public class CheckHeightCondition : Condition
    {
        [SerializeField] private DragItem2D _dragItem2D;

        public override bool IsSatisfied
        {
            get
            {
                var holder = _dragItem2D.GetComponentInParent<DragArea2D>();
                if (holder != null)
                {
                    return holder.CheckHeight(holder.GetComponent<RectTransform>().rect.height);
                }

                return true;
            }
        }
    }
}
