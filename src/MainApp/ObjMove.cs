/*
 * Drives a conveyor. Left, right and stop buttons set the direction and running state. While
 * running, each frame scrolls the background image and shifts every tracked drag item by the same
 * horizontal amount. Items become tracked one frame after their hover part enters the hover area.
 * They are dropped when it exits, which also removes them from the drag area and lets them fall if
 * they are still parented there. A sound starts on the first move tap and is stopped by the stop
 * button through its returned id. Suitcase items switch layout on entry and exit.
 */
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    public class ObjMove : MonoBehaviour
    {
        [SerializeField] private ImageScroller _imageScroller;
        [SerializeField] private HoverArea2D _hoverArea2D;
        [SerializeField] private DragArea2D _dragArea2D;
        [SerializeField] private InteractButton _leftButton;
        [SerializeField] private InteractButton _rightButton;
        [SerializeField] private InteractButton _stopButton;
        [SerializeField] private bool _isMoving;
        [SerializeField] private bool _isLeft;
        [SerializeField] private float _speed = 1;
        [SerializeField] private string _sound;
        [SerializeField] private string _audio;
        /// <summary>
        /// Null means no sound has been requested; an empty string is set before the request so
        /// further taps skip starting another sound until stop resets it to null.
        /// </summary>
        private string _guid;
        /// <summary>
        /// Items currently riding the conveyor; only these are moved in Update.
        /// </summary>
        private List<DragItem2D> _items = new List<DragItem2D>();
        public bool DoesItemOnConveyor(DragItem2D item)
        {
            if (item == null) { return false; }
            return this._items.Contains(item);
        }
        private void Awake()
        {
            this._hoverArea2D.OnHoverEnterEvent += HandleOnHoverEnter;
            this._hoverArea2D.OnHoverExitEvent += HandleOnHoverExit;
            this._dragArea2D.AfterSortChildrenSiblingByAnchoredPositionY += HandleOnRefresh;
            if (this._leftButton != null)
            {
                this._leftButton.OnTapEvent += HandleOnLeftButtonTap;
            }
            if (this._rightButton != null)
            {
                this._rightButton.OnTapEvent += HandleOnRightButtonTap;
            }
            if (this._stopButton != null)
            {
                this._stopButton.OnTapEvent += HandleOnStopButtonTap;
            }
        }

        private void HandleOnRefresh()
        {
        }

        void HandleOnStopButtonTap()
        {
            this._isMoving = false;
            this._isLeft = false;
            // Only a non-empty id is stopped and cleared; while it is still empty the field is
            // left unchanged.
            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
                this._guid = null;
            }
        }

        void HandleOnRightButtonTap()
        {
            this._isMoving = true;
            _isLeft = false;
            // Only the first move tap after a stop starts the sound; changing direction keeps the
            // current one.
            if (this._guid == null)
            {
                _guid = "";
                Util.PlayMusic(this._sound, (guid) =>
                {
                    _guid = guid;
                });
            }
          
        }

        void HandleOnLeftButtonTap()
        {
            this._isMoving = true;
            _isLeft = true;
            if (this._guid == null)
            {
                _guid = "";
                Util.PlayMusic(this._sound, (guid) =>
                {
                    _guid = guid;
                });
            }
        }

        void HandleOnHoverExit(MainApp.Script.Drag2D.HoverItem2D obj)
        {
            // Only items that were added to the conveyor are handled; other items leaving the area
            // are ignored.
            DragItem2D item = obj.GetComponentInParent<DragItem2D>();
            if (item != null && _items.Contains(item))
            {
                this._dragArea2D.RemoveItem(item);
                _items.Remove(item);
                // The fall effect runs only when the item is still parented directly under the
                // drag area.
                if (item.transform.parent == _dragArea2D.transform)
                {
                    item.TriggerFallDownEffect();
                }
                item.OnBeginDragEvent -= this.HandleOnItemBeginDrag;
                Suitcase suitcase = item.GetComponent<Suitcase>();
                if (suitcase != null)
                {
                    suitcase.ToggleLayout(false);
                }
            }
        }

        void HandleOnHoverEnter(MainApp.Script.Drag2D.HoverItem2D obj)
        {
            // Searches upward starting from the hover item's parent, so a DragItem2D on the hover
            // object itself is not found.
            DragItem2D item = obj.transform.parent.GetComponentInParent<DragItem2D>();
            StartCoroutine(AddItemCoroutine(item));
            // The sound plays on every enter, even for an item already tracked.
            Util.PlaySoundName(_audio);
        }


        void Update()
        {
            if (_isMoving)
            {
                // Distance per frame is _speed × deltaTime; e.g. speed 100 at 60 fps moves about
                // 1.67 units each frame, negative when going left.
                _imageScroller.Move(_isLeft, _speed * Time.deltaTime);
                for (int i = 0; i < _dragArea2D.DragItems.Count; i++)
                {
                    if (_items.Contains(_dragArea2D.DragItems[i]))
                    {
                        _dragArea2D.DragItems[i].RectTransform.anchoredPosition +=
                            new Vector2(_isLeft ? -_speed * Time.deltaTime : _speed * Time.deltaTime, 0);
                    }
                }
            }
        }

        
        /// <summary>
        /// Only detaches itself; the item stays tracked until its hover part leaves the area.
        /// </summary>
        private void HandleOnItemBeginDrag(DragItem2D item)
        {
            item.OnBeginDragEvent -= this.HandleOnItemBeginDrag;
        }

        IEnumerator AddItemCoroutine(DragItem2D item)
        {
            // Waits one frame before adding; an item already in the list is not added twice.
            yield return null;
            if (item != null && !_items.Contains(item))
            {
                // Removing before adding keeps exactly one subscription even if the handler was
                // still attached.
                item.OnBeginDragEvent -= this.HandleOnItemBeginDrag;
                item.OnBeginDragEvent += this.HandleOnItemBeginDrag;
                _items.Add(item);
                Suitcase suitcase = item.GetComponent<Suitcase>();
                if (suitcase != null)
                {
                    suitcase.ToggleLayout(true);
                }
            }
        }
        
    }
}
