/*
 * On the first drag begin of item2D, triggers the fall effect on every DragItem2D among _parent's
 * children, checking each child itself and otherwise its first grandchild.
 */
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp
{
    public class childFall : MonoBehaviour
    {
        public DragItem2D item2D;
        public Transform _parent;
        private bool ison;
        void Start()
        {
            item2D.OnBeginDragEvent+=OnBeginDragEvent;
        }

        private void OnBeginDragEvent(DragItem2D obj)
        {
            // ison makes this run only once for the component's lifetime; later drags do nothing.
            if (ison)
            {
                return;
            }
            for (int i =0; i < _parent.childCount; i++)
            {
                if (_parent.GetChild(i).GetComponent<DragItem2D>())
                {
                    _parent.GetChild(i).GetComponent<DragItem2D>().TriggerFallDownEffect();
                }
                else if (_parent.GetChild(i).childCount > 0 && _parent.GetChild(i).GetChild(0).GetComponent<DragItem2D>())
                {
                    _parent.GetChild(i).GetChild(0).GetComponent<DragItem2D>().TriggerFallDownEffect();
                }
            }
        
            ison = true;
        }

        void Update()
        {
            
        }
    }
}
