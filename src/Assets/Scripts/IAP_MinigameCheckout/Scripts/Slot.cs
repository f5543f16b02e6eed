/*
 * When an item finishes attaching, its drag parent is reparented under the anchor and snapped to
 * the anchor's world height, keeping its own x and z.
 */
using UnityEngine;
using MainApp.Script.Drag2D;

namespace MainApp
{
    public class Slot : MonoBehaviour
    {
        [SerializeField] private Transform _anchor;
        [SerializeField] private AttachArea2D _attachArea2D;

        private void Awake()
        {
            _attachArea2D.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private void HandleOnAttachItemFinishAttach(AttachItem2D item)
        {
            item.DragParent.transform.SetParent(_anchor);
            item.DragParent.transform.position = new Vector3(item.DragParent.transform.position.x, _anchor.position.y, item.DragParent.transform.position.z);
        }
    }
}
