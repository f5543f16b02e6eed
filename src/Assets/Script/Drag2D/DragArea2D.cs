/*
 * Tracks the drag items that rest inside a rectangular UI region and accepts items by layer, size
 * limits and an allow list that other code checks. An item registered through AddItem or Refresh
 * gets HandleOnBeginDrag attached to its begin-drag event, so starting a drag removes it again and
 * raises OnItemLeave. AddItem also saves the item's transform through the room save manager.
 * SortChildrenSiblingByAnchoredPositionY reorders the children by height and registers every drag
 * child it finds. The editor Init sizes a trigger collider to match the rect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using MAINAPP;
using UnityEngine;

namespace MainApp.Script.Drag2D
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class DragArea2D : MonoBehaviour
    {
        [SerializeField]
        private List<int> _colliderLayer = new();

        [SerializeField]
        private float _heightLimit = 99999;

        [SerializeField]
        private float _widthLimit = 99999;

        /// <summary>
        /// Exposed through Priority for other code to compare areas; not used here.
        /// </summary>
        [SerializeField]
        private int _priority;

        /// <summary>
        /// 是否檢查邊界
        /// </summary>
        [SerializeField]
        private bool _checkBorder;

        [SerializeField]
        private bool _allowPlayDefaultEffect = true;

        [SerializeField]
        private List<DragItem2D> _allowedDragItems = new();

        /// <summary>
        /// Items currently resting in the area; kept in step with the begin-drag subscriptions.
        /// </summary>
        private List<DragItem2D> _dragItems = new();

        [SerializeField]
        private List<int> _moveToOtherAreaLayer = new();

        [SerializeField]
        private DragArea2D _otherArea;

        /// <summary>
        /// Public duration value; nothing in this class reads it.
        /// </summary>
        public float MoveToOtherAreaDuration;

        private BoxCollider2D _collider;
        /// <summary>
        /// Declared but not assigned in this class.
        /// </summary>
        private Tweener _moveItemTweener;
        private RectTransform _rectTransform;

        public DragArea2D OtherArea
        {
            get { return _otherArea; }
        }

        public bool AllowPlayDefaultEffect => _allowPlayDefaultEffect;

        public event Action AfterSortChildrenSiblingByAnchoredPositionY;

        /// <summary>
        /// 當新增物品時觸發
        /// </summary>
        public event Action<DragItem2D> OnNewItemAdded;

        /// <summary>
        /// 當物品離開時觸發
        /// </summary>
        public event Action<DragItem2D> OnItemLeave;

        public List<DragItem2D> DragItems => _dragItems;

        public int Priority => _priority;

        public bool NeedCheckBorder => _checkBorder;

        public RectTransform RectTransform
        {
            get
            {
                if (_rectTransform == null)
                {
                    _rectTransform = GetComponent<RectTransform>();
                }

                return _rectTransform;
            }
        }

        public bool IsContainTarget(DragItem2D dragItem2D)
        {
            return _dragItems.Contains(dragItem2D);
        }

        public bool IsTargetAllowed(DragItem2D dragItem2D)
        {
            return _allowedDragItems.Contains(dragItem2D);
        }

        public bool CheckHeight(float height)
        {
            return height <= _heightLimit;
        }

        public bool CheckWidth(float width)
        {
            return width <= _widthLimit;
        }

        public bool CheckBorder(RectTransform target)
        {
            // Corner order from GetWorldCorners is bottom-left, top-left, top-right, bottom-right.
            Vector3[] box = new Vector3[4];
            RectTransform.GetWorldCorners(box);
            Vector3[] target_box = new Vector3[4];
            target.GetWorldCorners(target_box);
            // Checks only horizontal containment, with strict inequalities, so an item touching
            // the left or right edge fails and vertical overflow is allowed.
            return target_box[2].x < box[2].x && target_box[0].x > box[0].x;
        }

        /// <summary>
        /// 增加拖移層
        /// </summary>
        public void AddLayers(List<int> layers)
        {
            // Union also removes duplicates that were already in the list.
            _colliderLayer = _colliderLayer.Union(layers).ToList();
        }

        /// <summary>
        /// 減少拖移層
        /// </summary>
        public void RemoveLayers(List<int> layers)
        {
            _colliderLayer = _colliderLayer.Except(layers).ToList();
        }

        /// <summary>
        /// 減少拖移層
        /// </summary>
        public void RemoveLayer(int layer)
        {
            // Removes only the first occurrence of the layer.
            _colliderLayer.Remove(layer);
        }

        public bool IsContainLayer(int layer)
        {
            return _colliderLayer.Contains(layer);
        }

        public void Refresh()
        {
            // Registers direct children that carry a DragItem2D and are not yet tracked; already
            // tracked children get no second subscription or event.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                var item = transform.GetChild(i).GetComponent<DragItem2D>();
                if (item != null && !_dragItems.Contains(item))
                {
                    _dragItems.Add(item);
                    item.OnBeginDragEvent += HandleOnBeginDrag;
                    OnNewItemAdded?.Invoke(item);
                    // Tells each newly found item which area it is resting in.
                    item.OnItemStopInArea?.Invoke(this);
                }
            }
        }

        public bool IsLayerUnsafe(int layer)
        {
            return _moveToOtherAreaLayer.Contains(layer);
        }

        /// <summary>
        /// 移除項目
        /// </summary>
        public void RemoveItem(DragItem2D obj)
        {
            // Unsubscribing first means the handler is removed even when the item was not in the
            // list, and OnItemLeave still fires.
            obj.OnBeginDragEvent -= HandleOnBeginDrag;
            if (_dragItems.Contains(obj))
            {
                _dragItems.Remove(obj);
            }

            OnItemLeave?.Invoke(obj);
        }

        public void AddItem(DragItem2D dragItem2D)
        {
            if (dragItem2D != null && !_dragItems.Contains(dragItem2D))
            {
                _dragItems.Add(dragItem2D);
                dragItem2D.OnBeginDragEvent += HandleOnBeginDrag;
                OnNewItemAdded?.Invoke(dragItem2D);
                // Only newly added items are saved; re-adding a tracked item does nothing.
                RoomSaveManager.Instance.SaveGameObjectTransform(dragItem2D.transform, true, false);
            }
        }

        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _collider = GetComponent<BoxCollider2D>();
        }

        private void HandleOnBeginDrag(DragItem2D obj)
        {
            // Beginning a drag takes the item out of this area.
            RemoveItem(obj);
        }

        public void SortChildrenSiblingByAnchoredPositionY()
        {
            List<Transform> children = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                children.Add(transform.GetChild(i));
            }

            // Sorts by descending world Y, so higher children get lower sibling indexes and are
            // drawn first, with lower items drawn over them.
            children.Sort((a, b) => b.transform.position.y.CompareTo(a.transform.position.y));

            for (int i = 0; i < children.Count; i++)
            {
                children[i].SetSiblingIndex(i);
                DragItem2D dragItem = children[i].GetComponent<DragItem2D>();
                // Children without a DragItem2D give null, which AddItem ignores; tracked items
                // are left as they are.
                AddItem(dragItem);
            }

            AfterSortChildrenSiblingByAnchoredPositionY?.Invoke();
        }

        #region Edt

        [ContextMenu("Init")]
        private void Init_Edt()
        {
            gameObject.layer = LayerMask.NameToLayer("DragArea");
            _collider = GetComponent<BoxCollider2D>();
            var rec = GetComponent<RectTransform>();
            if (_collider != null && rec != null)
            {
                _collider.isTrigger = true;
                _collider.size = rec.sizeDelta;
                // Centres the collider on the rect regardless of its pivot; a pivot of (1,1) with
                // size 100x50 gives offset (-50,-25).
                var offsetX = (0.5f - rec.pivot.x) * rec.sizeDelta.x;
                var offsetY = (0.5f - rec.pivot.y) * rec.sizeDelta.y;
                _collider.offset = new Vector2(offsetX, offsetY);
            }
        }

        #endregion
    }
}
