/*
 * The first time this item is dragged, the other referenced DragItem2D is told to play its
 * fall-down effect. The handler then unsubscribes itself, so later drags do nothing.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    [RequireComponent(typeof(DragItem2D))]
    public class DragWithOtherObjectFallDown : MonoBehaviour
    {
        [SerializeField]
        private DragItem2D _dragItem2D;
        private DragItem2D _selfDragItem2D;

        private void Awake()
        {
            _selfDragItem2D = GetComponent<DragItem2D>();
            _selfDragItem2D.OnBeginDragEvent += HandleOnBeginDragEvent;
        }

        private void HandleOnBeginDragEvent(DragItem2D obj)
        {
            _selfDragItem2D.OnBeginDragEvent -= HandleOnBeginDragEvent;
            _dragItem2D.TriggerFallDownEffect();
        }
    }
}
