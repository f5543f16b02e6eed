/*
 * Manages one attach slot on a character's body and tracks the single DragItem2D attached to its
 * AttachArea2D. When the area finishes an attach, any item already held is bumped off, and
 * OnHolderItemChange fires with the previous and new items. A matching detach from the area clears
 * the slot and fires the event with null. ReleaseItem and ToggleEnable(false) send the held item
 * back to its drag parent with a fall effect. Subclasses override OnAttachItemFinishAttach to act
 * on attached items.
 */
using System;
using DG.Tweening;
using MAINAPP.ElsaDex.Level13.Common.Common;
using MainApp.Script.Drag2D;
using UnityEngine;

namespace HotFix.Common
{
    ///角色身上挂着的holder的基类
    [RequireComponent(typeof(AttachArea2D))]
    public class CharacterItemHolder : MonoBehaviour
    {
        public HolderType Type => _holderType;
        public DragItem2D HolderItem => _holderItem;
        public CharacterController CharacterController => _characterController;
        [SerializeField]
        private HolderType _holderType;
        /// <summary>
        /// Cached in Awake; all release and attach paths report exits through it.
        /// </summary>
        protected AttachArea2D _attachArea;
        protected DragItem2D _holderItem;
        private CharacterController _characterController;

        /// <summary>
        /// True while an item is recorded; the record is cleared only by OnDetachItem, or directly
        /// by subclasses.
        /// </summary>
        public bool HasItem()
        {
            return _holderItem != null;
        }

        public void ToggleEnable(bool enable)
        {
            if(!enable)
            {
                // Disabling releases the held item to world x and y zero before the collider is
                // turned off.
                ReleaseItem(true);
            }

            if(_attachArea != null)
            {
                _attachArea.ToggleCollider(enable);
            }
        }


        public enum HolderType
        {
            LeftHand = 0,
            RightHand = 1,
            Mouth = 2,
            Chest = 3, //身体
            LeftFoot = 4,
            RightFoot = 5,
            Face = 6, //面部
            Head = 7, //头部
            Eye = 8 //眼部
        }


        /// <summary>
        /// A public delegate field, so assigning it with = would drop the other subscribers;
        /// CharacterController adds its handlers with +=.
        /// </summary>
        public Action<DragItem2D, DragItem2D> OnHolderItemChange;

        public void SetCharacterController(CharacterController characterController)
        {
            _characterController = characterController;
        }
        
        /// <summary>
        /// Reparents the item to its dragging node while keeping its world position, then reports
        /// its exit. _holderItem is not cleared here; that, and the change event, come from
        /// OnDetachItem if the area raises its detach event for this item.
        /// </summary>
        public void ReleaseItem(bool moveToScreenCenter=false)
        {
            if(_holderItem != null)
            {
                _holderItem.transform.SetParent(_holderItem.Drag.dragingParentNode, true);
                if(moveToScreenCenter)
                {
                    _holderItem.transform.position = new Vector3(0, 0, _holderItem.transform.position.z);
                }
                _holderItem.TriggerFallDownEffect(true);
                _attachArea.DoItemExitInteract(_holderItem.AttachItem);
            }
        }
        
        /// <summary>
        /// Re-attaching the item already held does nothing. Otherwise the old item is dropped
        /// first, then the new one is recorded and the change event fires with both.
        /// </summary>
        public void AttachItem(AttachItem2D item)
        {
            if(item.DragParent != _holderItem)
            {
                var previousItem = _holderItem;
                if(_holderItem != null)
                {
                    _holderItem.transform.SetParent(_holderItem.Drag.dragingParentNode);
                    _holderItem.TriggerFallDownEffect(true);
                    _attachArea.DoItemExitInteract(_holderItem.AttachItem);
                }

                _holderItem = item.DragParent;
                OnHolderItemChange?.Invoke(previousItem, _holderItem);
            }
        }

        protected virtual void Awake()
        {
            _attachArea = GetComponent<AttachArea2D>();
            _attachArea.OnAttachItemFinishAttachEvent += OnAttachItemFinishAttach;
            _attachArea.OnDetachItemEvent += OnDetachItem;
        }

        /// <summary>
        /// Matches on the AttachItem transform, so detaches of other items leave the slot
        /// untouched.
        /// </summary>
        private void OnDetachItem(Transform item)
        {
            if(_holderItem != null && _holderItem.AttachItem != null && _holderItem.AttachItem.transform == item)
            {
                var previousItem = _holderItem;
                _holderItem = null;
                OnHolderItemChange?.Invoke(previousItem, null);
            }
        }

        /// <summary>
        /// Hook for subclasses; the base version only records the item.
        /// </summary>
        protected virtual void OnAttachItemFinishAttach(AttachItem2D item)
        {
            AttachItem(item);
        }
    }
}
