/*
 * Runs the configured interaction whenever the referenced draggable item's drag ends.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MAINAPP
{
    public class CloseDrag : MonoBehaviour
    {
        public DragItem2D item2D;
        [SerializeField]
        InteractBase _onEndInteract;

        private void Awake()
        {
            item2D.OnEndDragEvent += Item2D_OnEndDragEvent;
        }

        private void Item2D_OnEndDragEvent(DragItem2D obj)
        {
            // Does nothing when no interaction is assigned; null is passed as the argument.
            _onEndInteract?.StartInteract(null);
        }
    }
}
