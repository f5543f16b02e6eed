/*
 * Hooks the drag callbacks of every DragItem2D found at Awake. It forces their drag parent to the
 * configured path and turns off their BoneFollowerGraphic when a drag begins. It also scrolls the
 * ScrollRect horizontally while the pointer stays near a screen edge, using the latest drag
 * pointer data, which OnDrag stores, Update reads and OnEndDrag clears.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

namespace MainApp.Script.Drag2D
{
    public class DragManager : MonoBehaviour
    {
        [SerializeField] private string _dragParentPath = "GameUI/Scroll View/Viewport/Content";
        [SerializeField] private ScrollRect _scrollRect;

        private PointerEventData _currentPointerEventData;

        private void Awake()
        {
            // Finds only active items present at this moment; items created later are not hooked.
            var dragItems = GameObject.FindObjectsOfType<DragItem2D>();
            foreach (var temp in dragItems)
            {
                // An item with a null drag parent is left as it is.
                if (temp.Drag.dragingParent != null && temp.Drag.dragingParent != this._dragParentPath)
                {
                    temp.Drag.dragingParent = this._dragParentPath;
                }
                temp.Drag.OnEndDragAction +=this.OnEndDrag;
                temp.Drag.OnDragAction += this.OnDrag;
                temp.Drag.OnBeginDragAction += this.OnBeginDrag;
            }
        }

        private void OnBeginDrag(UGUIDrag drag,PointerEventData data)
        {
            var animation= drag.GetComponent<BoneFollowerGraphic>();
            if (animation != null)
            {
                // Stops the follower from moving the item to its bone while it is dragged.
                animation.enabled = false;
            }
        }

        private void OnEndDrag(UGUIDrag drag, PointerEventData data)
        {
            this._currentPointerEventData = null;
        }

        private void OnDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            this._currentPointerEventData = pointerEventData;
        }

        private void Update()
        {
            if (this._currentPointerEventData == null)
            {
                return;
            }

            // Edge zones are 10% of screen width; at 1920 wide, x below 192 scrolls left and above
            // 1728 scrolls right, by 0.002 per frame, so the speed follows frame rate.
            if (this._currentPointerEventData.position.x < Screen.width * 0.1f)
            {
                this._scrollRect.horizontalNormalizedPosition-= 0.002f;
            }else if (this._currentPointerEventData.position.x > Screen.width * 0.9f)
            {
                this._scrollRect.horizontalNormalizedPosition += 0.002f;
            }
        }
    }
}
