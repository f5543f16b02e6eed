/*
 * Fires interactions when a dragged item's 2D trigger meets a HoverWaterArea that shares a layer
 * id with it. Trigger events count only while a drag is in progress (ison, set by the DragItem2D
 * begin and end events). On enter, the area's once-only PlayInteractBase runs, and if it fired,
 * this item's enter interaction follows. On exit, the item's exit interaction runs. On stay, the
 * area's PlayTriggerStay and this item's enter interaction both run every physics step.
 */
#region Using Namespaces
using System.Collections.Generic;
using UnityEngine;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
#endregion

namespace MAINAPP
{
    public class HoverWaterItem : MonoBehaviour
    {
        public DragItem2D item;
        [SerializeField]
        private InteractBase _onHoverEnterInteract;

        [SerializeField]
        private InteractBase _onHoverExitInteract;

        [SerializeField]
        private InteractBase _onHoverStayInteract;

        
        private bool ison;
        /// <summary>
        /// Layer ids this item responds to. Each pair of equal ids found in both lists triggers
        /// once, so shared ids that appear more than once trigger repeatedly.
        /// </summary>
        public List<int> layer;

        private void Awake()
        {
            item.OnBeginDragEvent += Item_OnBeginDragEvent;
            item.OnEndDragEvent += Item_OnEndDragEvent;

        }

        private void Item_OnBeginDragEvent(DragItem2D obj)
        {
            ison = true;
        }

        private void Item_OnEndDragEvent(DragItem2D obj)
        {
            ison = false;
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (!ison)
            {
                return;
            }
             
            // Colliders without a HoverWaterArea are ignored.
            if (collision.GetComponent<HoverWaterArea>() == null)
            {
                return;
            }

            if (collision.GetComponent<HoverWaterArea>().layer.Count < 0)
            {
                return;
            }

            // A nested loop over both layer lists: area [1, 2] and item [2, 3] match once, on 2.
            // With two shared ids the area is asked twice, but only the first call can succeed
            // unless iscont is set.
            foreach (var item in collision.GetComponent<HoverWaterArea>().layer)
            {
                for (int i = 0; i < layer.Count; i++)
                {
                    if (item == layer[i])
                    {
                        if (collision.GetComponent<HoverWaterArea>().PlayInteractBase())
                        {
                            _onHoverEnterInteract?.StartInteract();
                        }
                    }
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (!ison)
            {
                return;
            } 

            if (collision.GetComponent<HoverWaterArea>() == null)
            {
                return;
            }

            if (collision.GetComponent<HoverWaterArea>().layer.Count <0)
            {
                return;
            }
            foreach (var item in collision.GetComponent<HoverWaterArea>().layer)
            {
                for (int i = 0; i < layer.Count; i++)
                {
                    if (item == layer[i])
                    { 
                        // There is no once-only check here, so the exit interaction runs on every
                        // exit made while dragging.
                        _onHoverExitInteract?.StartInteract();
                    }
                }
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            if (!ison)
            {
                return;
            }
            if (collision.GetComponent<HoverWaterArea>() == null)
            {
                return;
            }
            if (collision.GetComponent<HoverWaterArea>().layer.Count < 0)
            {
                return;
            }
            foreach (var item in collision.GetComponent<HoverWaterArea>().layer)
            {
                for (int i = 0; i < layer.Count; i++)
                {
                    if (item == layer[i])
                    {
                        // Runs each physics step while the colliders overlap, so both interactions
                        // are started again and again.
                        collision.GetComponent<HoverWaterArea>().PlayTriggerStay();
                        _onHoverEnterInteract?.StartInteract();
                    }
                }
            }
        }
    }
}
