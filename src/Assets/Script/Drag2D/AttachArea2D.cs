/*
 * Manages a 2D trigger zone that items attach to, using a list of per-layer rules. Each rule sets
 * a cap on items, allowed and denied item lists, an attach point and the interactions to start.
 * Refresh must run first: it fills the layer list and the per-layer counters that AttachItem,
 * ReduceLayerCount and IsLayerCanAttach index into, and it adopts items already parented under the
 * attach points. AttachItem and DoItemExitInteract keep the counters and the attached-item list in
 * step and raise the attach and detach events. AttachItem2D calls the size, allow and deny checks
 * from its trigger callbacks.
 */
using System;
using System.Collections.Generic;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Script.Drag2D
{
    /// <summary>
    /// 附屬區域
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class AttachArea2D : MonoBehaviour
    {
        [Serializable]
        public class AttachInteract
        {
            /// <summary>
            /// Key that matches this rule against the layers an item declares; lookups take the
            /// first rule with that layer.
            /// </summary>
            public int Layer;
            public float AttachDuration;
            public bool Enable = true;
            /// <summary>
            /// A negative value means no cap; otherwise IsLayerCanAttach refuses once the layer's
            /// counter reaches this value.
            /// </summary>
            public int MaxAttachCount = 1;
            public InteractBase Interact;
            public InteractBase ItemExitInteract;
            public InteractBase AllItemsExitInteract;
            public Transform AttachPoint;
            /// <summary>
            /// An item in this list passes the area check in AttachItem2D even when it exceeds the
            /// width or height limit.
            /// </summary>
            public List<DragItem2D> AllowedItems;
            /// <summary>
            /// An item in this list is refused even if it passed the size or allow check.
            /// </summary>
            public List<DragItem2D> DeniedItems;
            public bool FollowRotate;
        }

        /// <summary>
        /// Compared inclusively, so an item exactly this tall passes; the large default leaves size
        /// unchecked.
        /// </summary>
        [SerializeField]
        protected float _heightLimit = 99999;

        [SerializeField]
        protected float _widthLimit = 99999;

        [SerializeField]
        protected List<AttachInteract> _attachInteracts;

        [SerializeField]
        protected bool _sendOnAttachFinishedEvent;

        /// <summary>
        /// Layer of the most recent attach, or -1 once any layer count is reduced.
        /// </summary>
        private int _lastAttachLayer = -1;

        protected List<int> _colliderLayer = new();
        private BoxCollider2D _collider;

        /// <summary>
        /// Per-layer count of attached items; keys exist only for layers added by Refresh.
        /// </summary>
        protected Dictionary<int, int> _attachCountDic = new();
        protected List<AttachItem2D> _attachedItems = new();

        public List<int> ColliderLayer => _colliderLayer;

        public event Action<Transform> OnAttachItemEvent;

        public event Action<Transform> OnDetachItemEvent;

        public event Action<Transform> OnAttachItemHoverEvent;

        public event Action<AttachItem2D> OnAttachItemFinishAttachEvent;

        public bool HasAttachedItem => _attachedItems.Count > 0;

        public bool HasTargetLayer(int layer)
        {
            return _colliderLayer.Contains(layer);
        }

        public bool CheckItemAllow(int layer, DragItem2D item)
        {
            // Returns false when no rule has this layer or its allow list is null or empty.
            var interactInfo = _attachInteracts.Find(interact => interact.Layer == layer);

            return interactInfo != null && interactInfo.AllowedItems != null &&
                   interactInfo.AllowedItems.Count > 0 &&
                   interactInfo.AllowedItems.Contains(item);
        }

        public bool CheckItemDenied(int layer, DragItem2D item)
        {
            var interactInfo = _attachInteracts.Find(interact => interact.Layer == layer);

            return interactInfo != null && interactInfo.DeniedItems != null &&
                   interactInfo.DeniedItems.Count > 0 &&
                   interactInfo.DeniedItems.Contains(item);
        }

        public bool CheckHeight(float height)
        {
            return height <= _heightLimit;
        }

        public bool CheckWidth(float width)
        {
            return width <= _widthLimit;
        }

        public bool IsItemAttached(AttachItem2D item)
        {
            return _attachedItems.Contains(item);
        }

        public void ToggleCollider(bool isEnable)
        {
            _collider.enabled = isEnable;
        }

        /// <summary>
        /// Ignores layers of 100 or more; for rule layers {2, 5, 120} the result is 5, and -1 when
        /// there are no rules or none are below 100.
        /// </summary>
        public int GetHighestLayer()
        {
            var result = -1;
            if (_attachInteracts != null)
            {
                for (var i = 0; i < _attachInteracts.Count; i++)
                {
                    if (result < _attachInteracts[i].Layer && _attachInteracts[i].Layer < 100)
                    {
                        result = _attachInteracts[i].Layer;
                    }
                }
            }

            return result;
        }

        public AttachInteract GetTargetAttachInteract(int layer)
        {
            return _attachInteracts.Find(interact => interact.Layer == layer);
        }

        /// <summary>
        /// Tries the layers in list order and returns the first rule that is enabled and under its
        /// cap; for layers [4, 2], where layer 4 is full and layer 2 has room, it returns the
        /// layer-2 rule.
        /// </summary>
        public AttachInteract GetTargetAttachInteract(List<int> layers)
        {
            for (var i = 0; i < layers.Count; i++)
            {
                var interactInfo = _attachInteracts.Find(interact =>
                    interact.Layer == layers[i] && IsLayerCanAttach(interact));
                if (interactInfo != null)
                {
                    return interactInfo;
                }
            }

            return null;
        }

		/// <summary>
		/// Only the first rule with this layer and a non-null attach point is read; its direct
		/// children are returned whether or not they hold drag items.
		/// </summary>
		public List<Transform> GetAttachedItems(int layer)
		{
			List<Transform> result = new();
			foreach (var interact in _attachInteracts)
			{
				if (interact.Layer == layer && interact.AttachPoint != null)
				{
					for (int i = 0; i < interact.AttachPoint.childCount; i++)
					{
						result.Add(interact.AttachPoint.GetChild(i));
					}

					break;
				}
			}

			return result;
		}

		public void AttachItem(AttachItem2D item)
		{
			// Picks the first rule, in rule order, whose layer appears anywhere in the item's
			// layers.
			var interactInfo = _attachInteracts.Find(interact =>
				item.ColliderLayer.Contains(interact.Layer));

			if (interactInfo != null)
			{
				if (interactInfo.Interact != null)
				{
					interactInfo.Interact.StartInteract();
				}

				// Throws if Refresh has not added this layer to the counters.
				_attachCountDic[interactInfo.Layer]++;
				Debug.Log($"{gameObject.name} attach {item.name},count:{_attachCountDic[interactInfo.Layer]}");
				_lastAttachLayer = interactInfo.Layer;
				OnAttachItemEvent?.Invoke(item.transform);
				_attachedItems.Add(item);
			}
		}

		public void AttachItemHover(AttachItem2D item)
		{
			OnAttachItemHoverEvent?.Invoke(item.transform);
		}

		public bool IsLayerCanAttach(int layer)
		{
			var interactInfo = _attachInteracts.Find(interact => interact.Layer == layer);
			return IsLayerCanAttach(interactInfo);
		}

		public void DoItemExitInteract(AttachItem2D item)
		{
			var interactInfo = _attachInteracts.Find(interact =>
				item.ColliderLayer.Contains(interact.Layer));
			// Skipped when the item was never attached here, so the counter is not reduced twice
			// for the same item.
			if (interactInfo != null && _attachedItems.Contains(item))
			{
				if (interactInfo.ItemExitInteract != null)
				{
					interactInfo.ItemExitInteract.StartInteract();
				}

				ReduceLayerCount(interactInfo.Layer);
				OnDetachItemEvent?.Invoke(item.transform);
				_attachedItems.Remove(item);
			}
		}

		/// <summary>
		/// 減少對接層的物品數量
		/// </summary>
		public void ReduceLayerCount(int layer)
		{
			// A layer of -1 means nothing to release and is ignored.
			if (layer > -1)
			{
				_attachCountDic[layer]--;
				Debug.Log($"{gameObject.name} release currentItem,count:{_attachCountDic[layer]}");
				// Starts the all-items-exit interaction when the count drops to zero or below.
				if (_attachCountDic[layer] <= 0)
				{
					DoAllItemsExitInteract(layer);
				}

				// Cleared even when a different layer was reduced.
				_lastAttachLayer = -1;
			}
		}

		public virtual void DoAfterItemAttachLogic(AttachItem2D item)
		{
			OnAttachItemFinishAttachEvent?.Invoke(item);
		}

		private void DoAllItemsExitInteract(int layer)
		{
			var interactInfo = _attachInteracts.Find(interact => interact.Layer == layer);
			if (interactInfo != null && interactInfo.AllItemsExitInteract != null)
			{
				interactInfo.AllItemsExitInteract.StartInteract();
			}
		}

		protected virtual void Awake()
		{
			_collider = GetComponent<BoxCollider2D>();
			// Puts the area on the physics layer that item colliders look for, and makes the box a
			// trigger so items pass through it.
			gameObject.layer = LayerMask.NameToLayer("AttachArea");
			_collider.isTrigger = true;
		}

		[ContextMenu("Refresh")]
		public virtual void Refresh()
		{
			// Counters restart at zero and are rebuilt from the children currently under each
			// attach point.
			_colliderLayer.Clear();
			_attachCountDic.Clear();
			for (int i = 0; i < _attachInteracts.Count; i++)
			{
				_colliderLayer.Add(_attachInteracts[i].Layer);
				_attachCountDic.Add(_attachInteracts[i].Layer, 0);
				var attachPoint = _attachInteracts[i].AttachPoint;
				if (attachPoint != null)
				{
					for (int j = 0; j < attachPoint.childCount; j++)
					{
						var obj = attachPoint.GetChild(j).GetComponent<DragItem2D>();
						// Children without a DragItem2D or without its attach item are skipped and
						// not counted.
						if (obj != null && obj.AttachItem != null)
						{
							obj.AttachItem.AttachedArea = this;
							_attachedItems.Add(obj.AttachItem);
							_attachCountDic[_attachInteracts[i].Layer]++;
							obj.AttachItem.AddAttachedArea(this);
							// Optionally replays the finished-attach notifications for items that
							// start out attached.
							if (_sendOnAttachFinishedEvent)
							{
								DoAfterItemAttachLogic(obj.AttachItem);
								obj.SendOnAttachFinishedEvent(_attachInteracts[i].Layer, this);
							}
						}
					}
				}
			}
		}

		private bool IsLayerCanAttach(AttachInteract attachInteract)
		{
			// A null rule or a disabled rule cannot attach; for example, with MaxAttachCount 1 a
			// count of 0 allows an attach and a count of 1 does not.
			return attachInteract != null
			       && attachInteract.Enable
			       && (attachInteract.MaxAttachCount < 0 || attachInteract.MaxAttachCount > _attachCountDic[attachInteract.Layer]);
		}

		#region Edt

		[ContextMenu("Init")]
		private void Init_Edt()
		{
			gameObject.layer = LayerMask.NameToLayer("AttachArea");
			_collider = GetComponent<BoxCollider2D>();
			var rec = GetComponent<RectTransform>();
			if (_collider != null && rec != null)
			{
				_collider.isTrigger = true;
				_collider.size = rec.sizeDelta;
				// Centres the collider on the rect: with pivot (0,0) and size 200x100 the offset
				// is (100,50).
				var offsetX = (0.5f - rec.pivot.x) * rec.sizeDelta.x;
				var offsetY = (0.5f - rec.pivot.y) * rec.sizeDelta.y;
				_collider.offset = new Vector2(offsetX, offsetY);
			}
		}

		#endregion
	}
}
