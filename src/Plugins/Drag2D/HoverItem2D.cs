/*
 * A dragged item's side of hovering: on trigger contact with a HoverArea2D it picks a layer both
 * sides share that the area still has room for, records the area with that layer, and drives its
 * own interactions and events along with the area's Do methods. The record in
 * _hoveringAreaLayerDic decides what counts as hovering, so first-enter and all-exit effects fire
 * when it grows from zero to one entry and shrinks back to zero. Stay logic runs at most once per
 * physics step however many colliders overlap.
 */
using System;
using System.Collections.Generic;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.Serialization;

namespace MainApp.Script.Drag2D
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class HoverItem2D : MonoBehaviour
    {
        private BoxCollider2D _collider;
        
        /**
         * 碰撞监听层
         */
        [SerializeField]
        private List<int> _colliderLayer;

        public List<int> ColliderLayer => _colliderLayer;
        
        /**
         * 不处于悬浮状态时的悬浮抬升交互
         */
        [SerializeField] private InteractBase _onHoverEnterInteract;

        /**
         * 第一次进入悬浮状态的悬浮抬升交互
         */
        [FormerlySerializedAs("_onAllHoverEnterInteract")]
        [SerializeField]
        private InteractBase _onFirstHoverEnterInteract;

        /**
         * 不处于悬浮状态时的掉落交互
         */
        [SerializeField]
        private InteractBase _onHoverExitInteract;

        /**
         * 一直呆在泳道外时的掉落交互
         */
        [SerializeField] private InteractBase _onAllHoverExitInteract;

        /**
         * 悬浮中交互
         */
        [SerializeField] private InteractBase _onHoverStayInteract;

        /**
         * 正在触发hover的列表
         */
        private Dictionary<HoverArea2D, int> _hoveringAreaLayerDic;

        /// <summary>
        /// Starts below any fixedTime so the first stay callback is never skipped.
        /// </summary>
        private float _lastStayTime = -1f;
        
        public event Action<HoverArea2D> OnHoverEnterEvent;
        public event Action<HoverArea2D> OnHoverExitEvent;
        public event Action OnHoverStayEvent;
        public event Action<HoverArea2D> OnHoverAreaStayEvent;
        public event Action<HoverArea2D> OnFirstHoverEnterEvent;
        public event Action<HoverArea2D> OnAllHoverExitEvent;

        public void AddLayer(int layer)
        {
            // Does nothing while the list is null.
            if (_colliderLayer != null && !_colliderLayer.Contains(layer))
            {
                _colliderLayer.Add(layer);
            }
        }

        public void SetLayer(List<int> layers)
        {
            // Keeps the caller's list itself, so later AddLayer calls change it as well.
            _colliderLayer = layers;
        }

        public void ToggleCollider(bool isOn)
        {
            if (_collider == null)
            {
                _collider = GetComponent<BoxCollider2D>();
            }

            _collider.enabled = isOn;
        }

        private void Awake()
        {
            _collider = GetComponent<BoxCollider2D>();
            _hoveringAreaLayerDic = new Dictionary<HoverArea2D, int>();

            gameObject.layer = LayerMask.NameToLayer("HoverItem");
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            HoverArea2D area = other.GetComponent<HoverArea2D>();
            // Completed areas are ignored for entry.
            if (area == null || area.IsFull())
            {
                return;
            }

            int layer = -1;
            //检测是否符合满足hover条件(碰撞层能对上对应的hover动作 && hover动作尚有空间
            for (int i = 0; i < _colliderLayer.Count; i++)
            {
                for (int j = 0; j < area.ColliderLayer.Count; j++)
                {
                    if (_colliderLayer[i] == area.ColliderLayer[j]
                        //hover个数限制
                        && area.IsLayerCanHover(_colliderLayer[i]))
                    {
                        layer = _colliderLayer[i];
                        // break leaves only the inner loop, so when several of the item's layers
                        // qualify, the last one in _colliderLayer is used.
                        break;
                    }
                }
            }

            if (area != null && layer > -1)
            {
                // An area can be recorded once; Dictionary.Add throws if it is already present.
                _hoveringAreaLayerDic.Add(area, layer);
                _onHoverEnterInteract?.StartInteract();

                //当前物体第一次与对应区域hover
                if (_hoveringAreaLayerDic.Count == 1)
                {
                    _onFirstHoverEnterInteract?.StartInteract();
                    OnFirstHoverEnterEvent?.Invoke(area);
                }
                
                OnHoverEnterEvent?.Invoke(area);
                
                //处理区域逻辑
                area.DoHoverEnterLogic(layer, this);
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            HoverArea2D area = other.GetComponent<HoverArea2D>();
            if (area != null && _hoveringAreaLayerDic.ContainsKey(area))
            {
                _onHoverExitInteract?.StartInteract();
                OnHoverExitEvent?.Invoke(area);
                // Called with the recorded layer before removal, so the area decrements the same
                // layer it incremented.
                area.DoHoverExitLogic(_hoveringAreaLayerDic[area], this);

                _hoveringAreaLayerDic.Remove(area);

                // Empty after removal means the item has left every area.
                if (_hoveringAreaLayerDic.Count == 0)
                {
                    _onAllHoverExitInteract?.StartInteract();
                    OnAllHoverExitEvent?.Invoke(area);
                }
            }
        }

        private void OnTriggerStay2D(Collider2D other)
        {
            // OnTriggerStay2D fires once per overlapping collider each physics step; comparing
            // fixedTime keeps the rest to one run per step, and that run covers all recorded
            // areas.
            if (_lastStayTime == Time.fixedTime)
            {
                return;
            }
            _lastStayTime = Time.fixedTime;

            if (_hoveringAreaLayerDic.Count > 0)
            {
                _onHoverStayInteract?.StartInteract();

                OnHoverStayEvent?.Invoke();
            }
            
            // An exception from area logic or an event handler is logged and ends this step's loop
            // instead of propagating out of the physics callback.
            try
            {
                foreach (var area in _hoveringAreaLayerDic.Keys)
                {
                    area.DoHoverStayLogic(_hoveringAreaLayerDic[area]);
                    OnHoverAreaStayEvent?.Invoke(area);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + e.StackTrace);
            }
        }
        
        [ContextMenu("Init")]
        public void Init_Edt()
        {
            gameObject.layer = LayerMask.NameToLayer("HoverItem");
            RectTransform rect = GetComponent<RectTransform>();
            _collider = GetComponent<BoxCollider2D>();
            if (rect != null && _collider != null)
            {
                // Quarter-size collider at the centre: a 200 by 100 rect gives 50 by 25.
                _collider.size = new Vector2(rect.sizeDelta.x / 4, rect.sizeDelta.y / 4);
                _collider.offset = Vector2.zero;
                _collider.isTrigger = true;
            }

            // Requires a parent; when it has a DragItem2D, that item is given this component as
            // its HoverItem.
            DragItem2D itemData = transform.parent.GetComponent<DragItem2D>();
            if (itemData != null)
            {
                itemData.HoverItem = this;
            }
        }
    }
}
