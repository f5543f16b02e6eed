/*
 * When an item finishes attaching to this area, switches the item's drag parent to its on-drag
 * visual if that parent has a DragVisualChange. The attached item then shows the same visual it
 * has while dragged.
 */
using MAINAPP.ElsaDex.Level28.Scripts;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level42.Scripts
{
    public class SuspendedVisualAttachArea : MonoBehaviour
    {
        [SerializeField] private AttachArea2D _attachArea2D;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            DragVisualChange dragVisualChange = obj.DragParent.GetComponent<DragVisualChange>();
            if (dragVisualChange != null)
            {
                dragVisualChange.ChangeToOnDragVisual();
            }
        }
    }
}
