/*
 * Links a draggable box to its BoxObjectMove. Starting a drag removes the box from the moving
 * list, sets destPoint to -1 and raises isDrag so Update skips it. Ending the drag clears the
 * flag, so a later Update can pick the box up again and recompute its segment.
 */
using UnityEngine;
using MainApp.Script.Drag2D;
namespace MAINAPP
{
    public class GetBoxMove : MonoBehaviour
    {
        public DragItem2D dragitem;

        public BoxObjectMove Box;
        /// <summary>
        /// -1 means no segment, and BoxObjectMove then recomputes it from the box's position.
        /// </summary>
        public int destPoint = -1;
        public bool isDrag;
        private void Awake()
        {
            dragitem.OnBeginDragEvent += Dragitem_OnBeginDragEvent;
            dragitem.OnEndDragEvent += Dragitem_OnEndDragEvent;
        }

        private void Dragitem_OnEndDragEvent(DragItem2D obj)
        {
            isDrag = false;
        }

        private void Dragitem_OnBeginDragEvent(DragItem2D obj)
        {
            destPoint =-1;
            Box.CloseList(this.transform);
            isDrag = true;
        }
    }
}
