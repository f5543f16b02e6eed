/*
 * Conveyor belt that moves the drag items parented under its drag areas along a chain of
 * checkpoints. Either button starts the belt toward its side with a looping sound. Either button
 * tapped while the belt is moving stops it, whichever direction it is going. `_dragItems` is
 * rebuilt from the areas' children in `Awake` and after each area re-sorts its children. An item
 * leaves the list when it starts being dragged or when no checkpoint remains ahead of it in the
 * current direction. Items that leave stop moving where they are; a later sort event gathers them
 * again if they are still children of an area.
 */
using System;
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using MainApp.Script.Interact;
using UnityEngine;
using DragItem2D = MainApp.Script.Drag2D.DragItem2D;

namespace MainApp
{
    public class AirPlaneConveyorBelt : MonoBehaviour
    {
        [SerializeField] private float _speed;
        [SerializeField] private Transform[] _checkPoints;
        [SerializeField] private DragArea2D[] _dragArea2Ds;

        [SerializeField] private InteractButton _leftButton;
        [SerializeField] private InteractButton _rightButton;
        [SerializeField] private string _moveSound;
        /// <summary>
        /// Items currently carried by the belt; only these are moved in `FixedUpdate`.
        /// </summary>
        private List<DragItem2D> _dragItems = new List<DragItem2D>();
        /// <summary>
        /// Scratch list reused every physics step. Leaving items are collected here and removed
        /// after iteration, so `_dragItems` is not modified while it is being looped over.
        /// </summary>
        private List<DragItem2D> _leavedItems = new List<DragItem2D>();
        private bool _isMoving;
        private bool _isMovingRight;
        /// <summary>
        /// Guid of the looping move sound, written by the `PlayMusic` callback and used to stop it.
        /// </summary>
        private string _soundGuid;

        private void Awake()
        {
            foreach (var dragArea2D in _dragArea2Ds)
            {
                dragArea2D.AfterSortChildrenSiblingByAnchoredPositionY += HandleAfterSortChildrenSiblingByAnchoredPositionY;
            }
            _leftButton.OnTapEvent+=HandleOnClickLeftButton;
            _rightButton.OnTapEvent +=HandleOnClickRightButton;
            HandleAfterSortChildrenSiblingByAnchoredPositionY();
        }

        private void HandleOnClickRightButton()
        {
            if (!_isMoving)
            {
                // The sound starts only when the belt starts, so while moving, a tap on either
                // button goes to the stop branch.
                Util.PlayMusic(_moveSound, (guid =>
                {
                    _soundGuid = guid;
                } ),loop:true);
                _isMoving = true;
                _isMovingRight = true;
            }
            else
            {
                _isMoving = false;
                if (!string.IsNullOrEmpty(_soundGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(_soundGuid);
                }
            }
        }

        private void HandleOnClickLeftButton()
        {
            if (!_isMoving)
            {
                Util.PlayMusic(_moveSound, (guid =>
                {
                    _soundGuid = guid;
                }),loop:true);
                
                _isMoving = true;
                _isMovingRight = false;
            }
            else
            {
                _isMoving = false;
                if (!string.IsNullOrEmpty(_soundGuid))
                {
                    AudioManager.Instance.StopMusicByGUID(_soundGuid);
                }
            }
        }

        private void HandleAfterSortChildrenSiblingByAnchoredPositionY()
        {
            _dragItems.Clear();
            for (int i = 0; i < _dragArea2Ds.Length; i++)
            {
                for (int j = 0; j < _dragArea2Ds[i].transform.childCount; j++)
                {
                    // Only direct children with a `DragItem2D` are collected. The `Contains` check
                    // keeps an item that appears twice from being added twice in one pass.
                    var item = _dragArea2Ds[i].transform.GetChild(j).GetComponent<DragItem2D>();
                    if (item != null && !_dragItems.Contains(item))
                    {
                        _dragItems.Add(item);
                        item.OnBeginDragEvent+=HandleOnItemBeginDrag;
                    }
                }
            }
        }

        private void HandleOnItemBeginDrag(DragItem2D obj)
        {
            // A grabbed item leaves the belt so the player's drag and the belt do not both move
            // it.
            obj.OnBeginDragEvent-=HandleOnItemBeginDrag;
            if (_dragItems.Contains(obj))
            {
                
                _dragItems.Remove(obj);
            }
        }

        private void FixedUpdate()
        {
            if (_isMoving)
            {
                _leavedItems.Clear();
                if (_isMovingRight)
                {
                    for (int j = 0; j < _dragItems.Count; j++)
                    {
                        // Moving right, the target is the first checkpoint in array order lying to
                        // the right of the item. With checkpoints at x 0, 100 and 200 listed in
                        // that order, an item at x 150 heads for 200.
                        Transform checkPoint = null;
                        for (int i = 0; i < _checkPoints.Length; i++)
                        {
                            // The comparison is strict, so an item sitting exactly on a checkpoint
                            // targets the next one on the following step.
                            if (_checkPoints[i].transform.position.x > _dragItems[j].transform.position.x)
                            {
                                checkPoint = _checkPoints[i];
                                break;
                            }
                        }
                        if (checkPoint != null)
                        {
                            // `MoveTowards` moves at most `_speed * fixedDeltaTime` per step, in x
                            // and y, without overshooting. For example, speed 200 with a 0.02 s
                            // step gives 4 units.
                            _dragItems[j].transform.position = Vector3.MoveTowards(_dragItems[j].transform.position, checkPoint.position, _speed * Time.fixedDeltaTime);
                        }
                        else
                        {
                            _leavedItems.Add(_dragItems[j]);
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < _dragItems.Count; j++)
                    {
                        Transform checkPoint = null;
                        // Moving left, the array is scanned from the end. With the same
                        // checkpoints, an item at x 150 heads for 100.
                        for (int i = _checkPoints.Length-1; i >=0; i--)
                        {
                            if (_checkPoints[i].transform.position.x < _dragItems[j].transform.position.x)
                            {
                                checkPoint = _checkPoints[i];
                                break;
                            }
                        }
                        if (checkPoint != null)
                        {
                            _dragItems[j].transform.position = Vector3.MoveTowards(_dragItems[j].transform.position, checkPoint.position, _speed * Time.fixedDeltaTime);
                        }
                        else
                        {
                            // Nothing lies further in this direction, so the item is left at the
                            // end of the belt.
                            _leavedItems.Add(_dragItems[j]);
                        }
                    }
                }

                for (int i = 0; i < _leavedItems.Count; i++)
                {
                    _dragItems.Remove(_leavedItems[i]);
                    // Items that left are also unsubscribed, so a later drag no longer reaches
                    // this belt.
                    _leavedItems[i].OnBeginDragEvent -= HandleOnItemBeginDrag;
                }
            }
            
            
        }
    }
}
