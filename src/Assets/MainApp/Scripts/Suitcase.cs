/*
 * Keeps a suitcase's own SafeTag in line with its contents and switches its open and closed
 * layouts. Each distinct item attached to _attachArea is tracked in _currentDragItems, and unsafe
 * ones raise _unsafeCount and mark the suitcase unsafe. An item leaves the list when it starts
 * being dragged, which lowers the count for unsafe items. When the count reaches zero, the
 * suitcase is marked safe again. ConveyorBelt calls ToggleLayout as items enter and leave the
 * belt.
 */
using System.Collections.Generic;
using HotFix.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace MainApp
{
    public class Suitcase : MonoBehaviour
    {
        [SerializeField] private SafeTag _safeTag;
        [SerializeField] private AttachArea2D _attachArea;
        [SerializeField] private GameObject _horizontalLayout;
        [SerializeField] private GameObject _verticalLayout;

        [SerializeField] private string _openSound;
        [SerializeField] private string _closeSound;

        /// <summary>
        /// Example: two unsafe items attached make this 2 and IsSafe false. Dragging one out gives
        /// 1, and IsSafe stays false; dragging the second gives 0, and IsSafe becomes true.
        /// </summary>
        private int _unsafeCount;

        public void ToggleLayout(bool isHorizontal)
        {
            _horizontalLayout.SetActive(isHorizontal);
            _verticalLayout.SetActive(!isHorizontal);

            if (isHorizontal)
            {
                Util.PlaySoundName(_openSound);
            }
            else
            {
                Util.PlaySoundName(_closeSound);
            }
        }

        private void Awake()
        {
            _attachArea.OnAttachItemFinishAttachEvent += HandleOnAttachItemFinishAttach;
        }

        private List<DragItem2D> _currentDragItems = new List<DragItem2D>();
        private void HandleOnAttachItemFinishAttach(AttachItem2D attachItem)
        {
            var item = attachItem.DragParent;
            // The Contains check makes a repeated attach of the same item count once.
            if (item != null && !_currentDragItems.Contains(item))
            {
                _currentDragItems.Add(item);

                //remove item from currentDragItems after item begin drag
                item.OnBeginDragEvent -= HandleOnItemBeginDrag;
                item.OnBeginDragEvent += HandleOnItemBeginDrag;

                var safeTag = item.GetComponentInChildren<SafeTag>();
                if (safeTag != null && !safeTag.IsSafe)
                {
                    _safeTag.IsSafe = false;
                    _unsafeCount++;
                    Debug.Log("unsafeCount:" + _unsafeCount);
                }
            }
        }

        private void HandleOnItemBeginDrag(DragItem2D item)
        {
            item.OnBeginDragEvent -= HandleOnItemBeginDrag;
            if (_currentDragItems.Contains(item))
            {
                _currentDragItems.Remove(item);
                var safeTag = item.GetComponentInChildren<SafeTag>();
                if (safeTag != null && !safeTag.IsSafe)
                {
                    _unsafeCount--;
                    Debug.Log("unsafeCount:" + _unsafeCount);

                    if (_unsafeCount == 0)
                    {
                        _safeTag.IsSafe = true;
                    }
                }
            }
        }
    }
}
