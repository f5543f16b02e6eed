/*
 * Lets a draggable item find attach areas it overlaps and hold the list of candidate areas that
 * others read through AttachedAreas. Its trigger callbacks add an area only after StartDetectArea
 * has run, when the two share a layer and the parent drag item passes the area's size or allow
 * test without being denied; exit removes the area again. AttachArea2D.Refresh also writes
 * AttachedArea and calls AddAttachedArea for items it finds already in place. Per-layer AttachInfo
 * entries carry an offset and an interaction for each layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Script.Drag2D
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class AttachItem2D : MonoBehaviour
    {
        [Serializable]
        public class AttachInfo
        {
            public int Layer;
            public InteractBase OnAttachedInteract;
            public Vector2 Offset;
        }

        public AttachArea2D AttachedArea;

        private BoxCollider2D _collider;

        private List<AttachArea2D> _attachedAreas = new List<AttachArea2D>();

        [SerializeField]
        private List<int> _colliderLayer;

        [SerializeField]
        private InteractBase _onAttachedInteract;

        [SerializeField]
        private List<AttachInfo> _attachInfos;

        [SerializeField]
        private bool _detectArea;

        private DragItem2D _dragParent;

        public List<AttachArea2D> AttachedAreas => _attachedAreas;

        public List<int> ColliderLayer => _colliderLayer;

        public DragItem2D DragParent
        {
            get
            {
                // Looked up once from the parents and cached; SetOriginParent replaces the cached
                // value.
                if (_dragParent == null)
                {
                    _dragParent = GetComponentInParent<DragItem2D>();
                }

                return _dragParent;
            }
        }

        public bool HasAreaAttached => _attachedAreas.Count > 0;

        public void AddAttachInfo(AttachInfo info)
        {
            if (_attachInfos == null)
            {
                _attachInfos = new List<AttachInfo>();
            }
            // The first info for a layer wins; later infos with the same layer are dropped.
            if (_attachInfos.Any((_info) => _info.Layer == info.Layer))
            {
                return;
            }
            _attachInfos.Add(info);
        }

        public bool HasTargetLayer(int layer)
        {
            return _colliderLayer.Contains(layer);
        }

        /// <summary>
        /// 加入可對接層
        /// 避免其他物件檢測時忽略
        /// </summary>
        public void TryAddLayer(int layer)
        {
            if (!_colliderLayer.Contains(layer))
            {
                _colliderLayer.Add(layer);
            }
        }

		public void TryRemoveLayer(int layer)
		{
			if (_colliderLayer.Contains(layer))
			{
				_colliderLayer.Remove(layer);
			}
		}

		public void StartDetectArea()
		{
			_detectArea = true;
		}

		public void AddAttachedArea(AttachArea2D area2D)
		{
			if (_attachedAreas.Contains(area2D))
			{
				return;
			}

			_attachedAreas.Add(area2D);
		}

		public AttachInfo GetAttachInfo(int layer)
		{
			if (_attachInfos.Count <= 0)
			{
				return null;
			}

			return _attachInfos.Find(info => info.Layer == layer);
		}

		public void DoOnAttachedInteract()
		{
			_onAttachedInteract?.StartInteract();
		}

		public void SetOriginParent(DragItem2D parent)
		{
			_dragParent = parent;
		}

		public void ToggleCollider(bool enable)
		{
			_collider.enabled = enable;
		}

		private void Awake()
		{
			_collider = GetComponent<BoxCollider2D>();
			// Moves the item onto the physics layer meant for item colliders.
			gameObject.layer = LayerMask.NameToLayer("AttachItem");
		}

		private void OnTriggerEnter2D(Collider2D other)
		{
			// No areas are collected until StartDetectArea sets this flag.
			if (!_detectArea)
			{
				return;
			}

			var attachArea = other.GetComponent<AttachArea2D>();

			if (attachArea == null)
			{
				return;
			}

			var matchLayer = -1;
			// The break exits only the inner loop, so the last item layer found in the area wins:
			// item layers [1,3] against area layers [3,1] give 3.
			for (int i = 0; i < _colliderLayer.Count; i++)
			{
				for (int j = 0; j < attachArea.ColliderLayer.Count; j++)
				{
					if (_colliderLayer[i] == attachArea.ColliderLayer[j])
					{
						matchLayer = _colliderLayer[i];
						break;
					}
				}
			}

			if (attachArea != null && matchLayer > -1 && !_attachedAreas.Contains(attachArea))
			{
				// Fitting both size limits or being on the area's allow list is enough; the deny
				// list is checked afterwards and can still refuse.
				if (
					(attachArea.CheckWidth(DragParent.RectTransform.rect.width) &&
					 attachArea.CheckHeight(DragParent.RectTransform.rect.height)) ||
					attachArea.CheckItemAllow(matchLayer, DragParent)
				)
				{
					if (!attachArea.CheckItemDenied(matchLayer, DragParent))
					{
						_attachedAreas.Add(attachArea);
						Debug.Log("item " + transform.gameObject.name + " hover " + attachArea.gameObject.name);
					}
				}
			}
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			var attachArea = other.GetComponent<AttachArea2D>();

			// Areas that were never added, including non-area colliders, are ignored here.
			if (_attachedAreas.Contains(attachArea))
			{
				_attachedAreas.Remove(attachArea);

				Debug.Log(
					$"item {transform.gameObject.name} exit {attachArea.gameObject.name},current count:{_attachedAreas.Count}");
			}
		}

		#region Edt

		[ContextMenu("Init")]
		public void Init_Edt()
		{
			gameObject.layer = LayerMask.NameToLayer("AttachItem");
			var rec = GetComponent<RectTransform>();
			_collider = GetComponent<BoxCollider2D>();
			if (rec != null && _collider != null)
			{
				// The trigger box is a quarter of the rect in each direction, centred on the item.
				_collider.size = new Vector2(rec.sizeDelta.x / 4, rec.sizeDelta.y / 4);
				_collider.offset = Vector2.zero;
				_collider.isTrigger = true;
			}

			var dragItem = transform.parent.GetComponent<DragItem2D>();
			if (dragItem != null)
			{
				// Registers this component on the parent drag item so it can reach its attach
				// part.
				dragItem.AttachItem = this;
			}
		}

		#endregion

		public void AddColliderLayer(int layer)
		{
			if (_colliderLayer == null)
			{
				_colliderLayer = new List<int>();
			}

			if (!_colliderLayer.Contains(layer))
			{
				_colliderLayer.Add(layer);
			}
		}
	}
}
