/*
 * A trigger area that dragged hover items pass over: each configured layer has its own enter,
 * stay, exit and finish interactions and a cap on how many items may hover at once. HoverItem2D
 * checks IsFull and IsLayerCanHover before entering, then calls DoHoverEnterLogic,
 * DoHoverStayLogic each physics step and DoHoverExitLogic. Stay calls advance one shared progress
 * value from 0 to 1; reaching 1 fires the layer's finish interaction once and turns the collider
 * off until ResetProgress. Awake builds the per-layer lookups that the Do methods index into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MainApp.Script.Interact;
using UnityEngine;

namespace MainApp.Script.Drag2D
{
    /**
     * 相关的交互会触发但不会挂载
     */
    [RequireComponent(typeof(BoxCollider2D))]
    public class HoverArea2D : MonoBehaviour
    {
        /**
         * 可接收的层
         * 和对应触发的交互
         */
        [SerializeField]
        private List<HoverInteract> _hoverInteracts;

        /// <summary>
        /// Shared by all layers; serialized so it shows in the inspector.
        /// </summary>
        [SerializeField]
        private float _currentProgress = 0;

        public List<int> ColliderLayer => _colliderLayer;

        /**
         * 进度槽的碰撞盒
         */
        private BoxCollider2D _collider;

        /**
         * 接收碰撞的层
         */
        private List<int> _colliderLayer;

        /**
         * 用来判断是否可以hover的字典
         */
        private Dictionary<int, int> _hoverCountDic;
        
        /// <summary>
        /// Keyed by Layer and built in Awake from _hoverInteracts; a layer not in it makes the Do
        /// methods throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int, HoverInteract> _hoverInteractDic;

        /// <summary>
        /// Set when progress completes so the finish interaction fires only once until
        /// ResetProgress.
        /// </summary>
        private bool _isFinish = false;

        public event Action<HoverItem2D> OnHoverEnterEvent;
        public event Action<HoverItem2D> OnHoverExitEvent;

        public void AddHoverInteract(HoverInteract hoverInteract)
        {
            if (_hoverInteracts == null)
            {
                _hoverInteracts = new List<HoverInteract>();
            }
            //如果该layer下没有hover interact才添加
            if (!_hoverInteracts.Any(interact => interact.Layer == hoverInteract.Layer))
            {
                _hoverInteracts.Add(hoverInteract);
            }
        }

        public bool HasLayer(int layer)
        {
            return _hoverInteracts.Exists(interact => interact.Layer == layer);
        }

        public void ResetProgress()
        {
            // Re-enables the collider that completion turned off, so items can enter again.
            _isFinish = false;
            _currentProgress = 0;
            ToggleCollider(true);
        }

        /**
         * hover逻辑
         */
        public void DoHoverStayLogic(int layer)
        {
            // Layers with a negative MaxHoverCount have no hover limit and never advance progress
            // or fire stay or finish interactions.
            if (_hoverInteractDic[layer].MaxHoverCount < 0)
            {
                return;
            }
            if(!_isFinish)
            {
                if (_currentProgress < 1f)
                {
                    //如果duration小于0，进度保持为0，不会自然完成
                    if (_hoverInteractDic[layer].HoverDuration < 0)
                    {
                        _currentProgress = 0;
                    }
                    else
                    {
                        // Adds a time step divided by HoverDuration: with 2 s and 0.02 s steps,
                        // progress gains 0.01 per call and reaches 1 after 100 calls; each
                        // hovering item calls this once per step, so two items fill it twice as
                        // fast.
                        _currentProgress += (1f / _hoverInteractDic[layer].HoverDuration) * Time.deltaTime;
                    }
                    _hoverInteractDic[layer].StayInteract?.StartInteract();
                }
                else
                {
                    // Runs on the first call after progress reaches 1, not on the call that
                    // crosses it.
                    _hoverInteractDic[layer].FinishInteract?.StartInteract();
                    _isFinish = true;
                    ToggleCollider(false);
                }
            }
        }

        /**
         * hover enter触发事件
         */
        public void DoHoverEnterLogic(int layer, HoverItem2D item)
        {
            // Counts the item against the layer's limit checked by IsLayerCanHover.
            _hoverCountDic[layer]++;
            _hoverInteractDic[layer].EnterInteract?.StartInteract();
            
            OnHoverEnterEvent?.Invoke(item);
        }
        
        /**
         * hover exit触发事件
         */
        public void DoHoverExitLogic(int layer, HoverItem2D item2D)
        {
            _hoverCountDic[layer]--;
            _hoverInteractDic[layer].ExitInteract?.StartInteract();
            OnHoverExitEvent?.Invoke(item2D);
        }

        /// <summary>
        /// Checked by HoverItem2D before entering, so a completed area admits no new items.
        /// </summary>
        public bool IsFull()
        {
            return _currentProgress >= 1;
        }

        /**
         * 防止超出数量的hover
         */
        public bool IsLayerCanHover(int layer)
        {
            HoverInteract hover = _hoverInteracts.Find(interact => interact.Layer == layer);
            if (hover != null)
            {
                if (hover.MaxHoverCount < 0)
                {
                    return true;
                }
                // E.g. MaxHoverCount 1 admits the first item and rejects the next while the first
                // is counted.
                return _hoverCountDic[layer] < hover.MaxHoverCount;
            }

            return false;
        }

        public void ToggleCollider(bool enable)
        {
            _collider.enabled = enable;
        }

        private void Awake()
        {
            _collider = GetComponent<BoxCollider2D>();
            _colliderLayer = new List<int>();
            _hoverCountDic = new Dictionary<int, int>();
            _hoverInteractDic = new Dictionary<int, HoverInteract>();
            // Each Layer must be unique: Dictionary.Add throws on a repeated layer.
            foreach (var data in _hoverInteracts)
            {
                _colliderLayer.Add(data.Layer);
                _hoverCountDic.Add(data.Layer, 0);
                _hoverInteractDic.Add(data.Layer, data);
            }
        }
        
        [ContextMenu("Init")]
        public void Init_Edt()
        {
            gameObject.layer = LayerMask.NameToLayer("HoverArea");
            _collider = GetComponent<BoxCollider2D>();
            _collider.isTrigger = true;
            RectTransform rect = GetComponent<RectTransform>();
            if (_collider != null && rect != null)
            {
                _collider.isTrigger = true;
                _collider.size = rect.sizeDelta;
                // Centres the collider on the rect: pivot (0, 0) with size (100, 50) gives offset
                // (50, 25).
                float offsetX = (0.5f - rect.pivot.x) * rect.sizeDelta.x;
                float offsetY = (0.5f - rect.pivot.y) * rect.sizeDelta.y;
                _collider.offset = new Vector2(offsetX, offsetY);
            }
        }

        #region 数据类

        [Serializable]
        public class HoverInteract
        {
            /**
             * 对应层
             */
            public int Layer;

            /**
             * 悬浮对象进入时交互
             */
            public InteractBase EnterInteract;
            
            /**
             * 悬浮时交互
             */
            public InteractBase StayInteract;

            /**
             * 离开对象离开交互
             */
            public InteractBase ExitInteract;
            
            /**
             * 悬浮交互效果最大接收悬浮物数量
             */
            public int MaxHoverCount = 1;
            
            /**
             * 悬浮完成持续时间，负数表示不会自然完成
             */
            public float HoverDuration = -1;
            
            /**
             * 完成悬浮触发的交互
             */
            public InteractBase FinishInteract;
        }

        #endregion
    }
}
