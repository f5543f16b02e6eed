/*
 * Forwards the begin and end drag events of a DragItem2D to two optional interactions by calling
 * StartInteract on each. A slot left null simply ignores its event.
 */
using DG.Tweening;
using UnityEngine;
using MainApp.Script.Drag2D;
using UnityEngine.UI;

namespace MAINAPP
{
    public class DragObject : MonoBehaviour
    {
        public DragItem2D _drag;
        public MainApp.Script.Interact.InteractBase _beginDrag;
        public MainApp.Script.Interact.InteractBase _endDrag;
        private void Awake()
        {
            _drag.OnBeginDragEvent += _drag_OnBeginDragEvent;
            _drag.OnEndDragEvent += _drag_OnEndDragEvent;
        }

        private void _drag_OnBeginDragEvent(DragItem2D obj)
        {
            _beginDrag?.StartInteract();
        }
        private void _drag_OnEndDragEvent(DragItem2D obj)
        {
            _endDrag?.StartInteract();
        }

    }
}
