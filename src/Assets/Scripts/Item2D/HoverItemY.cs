/*
 * Item side of the hover system. While its DragItem2D is being dragged, 2D trigger contacts with a
 * HoverAreaY are matched against this item's layer list. For each matching pair of area entry and
 * listed layer, it asks the area to run that layer's enter, stay or exit interactions and starts
 * its own matching interaction. ison is the gate: drag begin sets it, drag end clears it, and
 * HoverDragSwitch can clear it early. The area entered last is kept in areaY for HoverSetParent.
 */
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using System.Collections.Generic;
using UnityEngine;

namespace MAINAPP
{
    public class HoverItemY : MonoBehaviour
    {
        /// <summary>
        /// The layers this item answers to. A layer listed twice triggers twice.
        /// </summary>
        public List<int> layer;
        public DragItem2D item;
        [SerializeField]
        private InteractBase _onHoverEnterInteract;
        [SerializeField]
        private InteractBase _onHoverExitInteract;
        [SerializeField]
        private InteractBase _onHoverStayInteract;
        public HoverAreaY areaY;
        public int sumNub;
        public bool ison;
        BoxCollider2D _collider;
        private void Awake()
        {
            // The drag events are hooked in Awake, so item must be assigned before play starts.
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
            // Contacts made while the item is not being dragged are ignored.
            if (!ison)
            {
                return;
            }
           
            if (collision.GetComponent<HoverAreaY>() == null)
            {
                return;
            }
            if (collision.GetComponent<HoverAreaY>().HoverInteracts.Count < 0)
            {
                return;
            }
            // Remembered so later interactions such as HoverSetParent can find this area's "point"
            // child.
            areaY = collision.GetComponent<HoverAreaY>();
            // Calls repeat once per matching entry. If the area has two entries on layer 3 and
            // layer holds 3, PlayTriggerEnter(3) runs twice and each call starts both entries.
            // Each enter interaction therefore starts twice, and _onHoverEnterInteract does too.
            foreach (var item in collision.GetComponent<HoverAreaY>().HoverInteracts)
            {
                for (int i = 0; i < layer.Count; i++)
                {
                    if (item.Layer == layer[i])
                    {
                        collision.GetComponent<HoverAreaY>().PlayTriggerEnter(layer[i],this);
                        _onHoverEnterInteract?.StartInteract(null);
                    }
                }
            }
        }


        /// <summary>
        /// Mirrors the enter handler for leaving; areaY keeps its value.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (!ison)
            {
                return;
            }
            if (collision.GetComponent<HoverAreaY>() == null)
            {
                return;
            }
            if (collision.GetComponent<HoverAreaY>().HoverInteracts.Count < 0)
            {
                return;
            }

            foreach (var item in collision.GetComponent<HoverAreaY>().HoverInteracts)
            {
                for (int i = 0; i < layer.Count; i++)
                {
                    if (item.Layer == layer[i])
                    {
                        collision.GetComponent<HoverAreaY>().PlayTriggerExit(layer[i], this);
                        _onHoverExitInteract?.StartInteract(null);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on every physics step while overlapping, so the stay interactions are started
        /// repeatedly.
        /// </summary>
        private void OnTriggerStay2D(Collider2D collision)
        {
            if (!ison)
            {
                return;
            }
            if (collision.GetComponent<HoverAreaY>() == null)
            {
                return;
            }
            if (collision.GetComponent<HoverAreaY>().HoverInteracts.Count < 0)
            {
                return;
            }
            foreach (var item in collision.GetComponent<HoverAreaY>().HoverInteracts)
            {
                for (int i = 0; i < layer.Count; i++)
                {
                    if (item.Layer == layer[i])
                    {
                        collision.GetComponent<HoverAreaY>().PlayTriggerStay(layer[i], this);
                        _onHoverStayInteract?.StartInteract(null);
                    }
                }
            }

        }
        /// <summary>
        /// Editor helper in the component's context menu. It puts the object on the "HoverItem"
        /// physics layer and sizes a trigger BoxCollider2D to the RectTransform's sizeDelta, with
        /// zero offset.
        /// </summary>
        [ContextMenu("Init")]
        public void Init_Edt()
        {
            gameObject.layer = LayerMask.NameToLayer("HoverItem");
            RectTransform _rect = GetComponent<RectTransform>();
            _collider = GetComponent<BoxCollider2D>();
            if (_rect != null && _collider != null)
            {
                _collider.size = new Vector2(_rect.sizeDelta.x, _rect.sizeDelta.y);
                _collider.offset = Vector2.zero;
                _collider.isTrigger = true;
            }
        }
    }
}
