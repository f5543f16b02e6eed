/*
 * Runs a conveyor belt for drag items. The left, right and stop buttons set the direction and a
 * looping belt sound, and while the belt moves, Update scrolls the belt image and shifts each
 * carried item by the same amount. Items join _items one frame after their hover object enters
 * _hoverArea2D. They leave when they exit it or start being dragged. Entering switches a Suitcase
 * to its horizontal layout; exiting also removes the item from _dragArea2D, plays its fall-down
 * effect and switches the suitcase back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp
{
    public class ConveyorBelt : MonoBehaviour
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
        private List<DragItem2D> _items = new List<DragItem2D>();
        /// <summary>
        /// Null means no belt sound has been requested. An empty string marks a request whose guid
        /// has not come back yet, so repeated taps start only one loop. The PlayMusic callback then
        /// stores the real guid.
        /// </summary>
        private string _guid;

        /// <summary>
        /// Lets BaggageSecurityInspectionMachine admit only carried items; a null item gives false.
        /// </summary>
        public bool DoesItemOnConveyor(DragItem2D item)
        {
            if (item == null)
                return false;
            return _items.Contains(item);
        }


        private void Awake()
        {
            _hoverArea2D.OnHoverEnterEvent += HandleOnHoverEnter;
            _hoverArea2D.OnHoverExitEvent += HandleOnHoverExit;
            _dragArea2D.AfterSortChildrenSiblingByAnchoredPositionY += HandleOnRefresh;
            if (_leftButton != null)
            {
                _leftButton.OnTapEvent += HandleOnLeftButtonTap;
            }

            if (_rightButton != null)
            {
                _rightButton.OnTapEvent += HandleOnRightButtonTap;
            }

            if (_stopButton != null)
            {
                _stopButton.OnTapEvent += HandleOnStopButtonTap;
            }
        }

        private void HandleOnRefresh()
        {
        }

        private void HandleOnStopButtonTap()
        {
            _isMoving = false;
            _isLeft = false;

            // Only a non-empty guid, one the callback has already returned, is stopped and reset
            // to null.
            if (!string.IsNullOrEmpty(_guid))
            {
                AudioManager.Instance.StopMusicByGUID(_guid);
                _guid = null;
            }
        }

        private void HandleOnRightButtonTap()
        {
            // Tapping a direction while the belt is already moving only flips the direction; the
            // running sound is kept.
            _isMoving = true;
            _isLeft = false;

            if (_guid == null)
            {
                _guid = "";
                Util.PlayMusic(_sound, (string guid) => { _guid = guid; }, 1, true);
            }
        }

        private void HandleOnLeftButtonTap()
        {
            _isMoving = true;
            _isLeft = true;

            if (_guid == null)
            {
                _guid = "";
                Util.PlayMusic(_sound , (string guid) => { _guid = guid; } , 1 , true);
            }
        }

        private void HandleOnHoverExit(HoverItem2D obj)
        {
            var item = obj.GetComponentInParent<DragItem2D>();
            if (item != null && _items.Contains(item))
            {
                // The item is taken out of the drag area before the fall effect plays, and its
                // drag handler is removed so a later drag does not touch _items.
                _dragArea2D.RemoveItem(item);
                _items.Remove(item);

                item.TriggerFallDownEffect();
                item.OnBeginDragEvent -= HandleOnItemBeginDrag;

                var suitcase = item.GetComponent<Suitcase>();
                if (suitcase != null)
                {
                    suitcase.ToggleLayout(false);
                }
            }
        }

        private void HandleOnHoverEnter(HoverItem2D obj)
        {
            // The search starts at the hover object's parent, so a DragItem2D sitting on the hover
            // object itself is not picked up.
            var item = obj.transform.parent.GetComponentInParent<DragItem2D>();
            StartCoroutine(Coroutine());

            IEnumerator Coroutine()
            {
                // Registration happens one frame later, so for that frame DoesItemOnConveyor still
                // returns false for the item.
                yield return null;
                if (item != null && !_items.Contains(item))
                {
                    // Removing before adding keeps a single subscription if the same item is
                    // handled again.
                    item.OnBeginDragEvent -= HandleOnItemBeginDrag;
                    item.OnBeginDragEvent += HandleOnItemBeginDrag;
                    _items.Add(item);

                    var suitcase = item.GetComponent<Suitcase>();

                    if (suitcase != null)
                    {
                        suitcase.ToggleLayout(true);
                    }
                }
            }
        }

        private void Update()
        {
            if (_isMoving)
            {
                // Items move at _speed units per second in step with the belt image. With _speed 1
                // at 60 frames per second, each carried item shifts about 0.017 along x per frame,
                // and the shift is negative when moving left.
                _imageScroller.Move(_isLeft , _speed * Time.deltaTime);
                for (int i = 0; i < _dragArea2D.DragItems.Count; i++)
                {
                    // Only items in both DragItems and _items move, so an item being dragged is
                    // not pushed by the belt.
                    if (_items.Contains(_dragArea2D.DragItems[i]))
                    {
                        _dragArea2D.DragItems[i].RectTransform.anchoredPosition += new Vector2(_isLeft ? -_speed * Time.deltaTime : _speed * Time.deltaTime , 0);
                    }
                }
            }
        }

        private void HandleOnItemBeginDrag(DragItem2D item)
        {
            // Once dragged, the item no longer rides the belt. Because it is no longer in _items,
            // its later hover exit skips the fall effect and the suitcase layout change.
            item.OnBeginDragEvent -= HandleOnItemBeginDrag;
            if (_items.Contains(item))
            {
                _items.Remove(item);
            }
        }
    }
}
