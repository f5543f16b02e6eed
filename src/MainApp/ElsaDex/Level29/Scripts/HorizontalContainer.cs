/*
 * When an item finishes attaching to this area, its drag root is moved under the reference point.
 * It is lined up with the point vertically while keeping its own horizontal and depth position.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MAINAPP.ElsaDex.Level29.Scripts
{
    [RequireComponent(typeof(AttachArea2D))]
    public class HorizontalContainer : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _point;

        private AttachArea2D _attachArea2D;
        
        private void Awake()
        {
            _attachArea2D = GetComponent<AttachArea2D>();
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D obj)
        {
            // SetParent keeps the world position, so only the y set below actually moves the item.
            obj.DragParent.transform.SetParent(_point);
            var transform = obj.DragParent.transform;
            var position = transform.position;
            position = new Vector3(position.x, _point.position.y, position.z);
            transform.position = position;
        }
    }
}
