/*
 * Makes a UI item draggable. When a drag ends, the item either snaps into an attach area found by
 * its AttachItem2D or drops under 2D physics until a trigger with a DragArea2D stops it. Start
 * subscribes to the UGUIDrag begin and end callbacks. Begin-drag freezes the rigidbody, disables
 * the collider and leaves any previously attached area. End-drag scans the attached areas for an
 * interact, then reparents at once or tweens to an attach point. While the item falls,
 * OnTriggerEnter2D collects the best qualifying area into shared fields, and LateUpdate consumes
 * them through EnterArea. Awake caches the collider, rigidbody, original parent and local position
 * that the other methods rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using HotFix.Common;
using HotFix.Interact;
using MAINAPP;
using MainApp.Script.Interact;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace MainApp.Script.Drag2D
{
    /// <summary>
    /// Unity adds the required components automatically when this script is added, and Awake looks
    /// each of them up.
    /// </summary>
    [RequireComponent(typeof(InteractItemInfo))]
    [RequireComponent(typeof(BoxCollider2D))]
    [RequireComponent(typeof(UGUIDrag))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class DragItem2D : MonoBehaviour
    {
        /// <summary>
        /// Layer ids matched against DragArea2D and AttachArea2D layers; a check passes if any id
        /// matches, so an empty list never matches an area.
        /// </summary>
        [SerializeField] private List<int> _colliderLayer = new List<int>();
        [SerializeField] private AttachItem2D _attachItem;
        [SerializeField] private HoverItem2D _hoverItem;
        /// <summary>
        /// Offset passed to DOPunchPosition in PlayDefaultEffect.
        /// </summary>
        [SerializeField] private Vector3 _punchPosition = new Vector3(0, -25.0f, 0);
        [SerializeField] private bool _playDefaultEffect = true;
        /// <summary>
        /// When false, TriggerFallDownEffect stops the item where it is instead of letting it fall.
        /// </summary>
        [SerializeField] private bool _allowTriggerFallDownEffect = true;
        [SerializeField] private bool _resetRotationWhenBeginDrag = true;
        [SerializeField] private InteractBase _beginDragInteract;
        [SerializeField] private InteractBase _endDragInteract;
        [SerializeField] private bool _allowSaveTransform = true;
        public event Action<DragItem2D> OnBeginDragEvent;
        public event Action<DragItem2D> OnEndDragEvent;
        public event Action<int, DragItem2D> OnPreAttachEvent;
        public event Action<int, DragItem2D, AttachArea2D> OnAttachFinishedEvent;
        public event Action OnAttachInteractFinishedEvent;
        /// <summary>
        /// Raised with the area the item finally settles in, which can be an unsafe area's
        /// OtherArea.
        /// </summary>
        public Action<DragArea2D> OnItemStopInArea;
        private UGUIDrag _drag;
        private BoxCollider2D _collider;
        private Rigidbody2D _rigidbody;
        /// <summary>
        /// Set true when a fall starts and cleared when EnterArea stops the item; OnTriggerEnter2D
        /// ignores areas while it is false, so areas are only picked while falling.
        /// </summary>
        private bool _canTriggerEndDragEffect;
        private Tweener _defaultEffectTweener;
        private Transform _originParent;
        private Vector3 _originPosition;
        private RectTransform _rectTransform;
        /// <summary>
        /// Best candidate among the areas hit since the last LateUpdate; EnterArea reads it and
        /// resets it to null.
        /// </summary>
        private DragArea2D _triggeredArea;
        /// <summary>
        /// Set by OnTriggerEnter2D and cleared in LateUpdate, so EnterArea runs once per frame
        /// however many triggers fired.
        /// </summary>
        private bool _isTriggeredNewArea;

        public AttachItem2D AttachItem
        {
            get => this._attachItem;
            set => this._attachItem = value;
        }

        public HoverItem2D HoverItem
        {
            get => this._hoverItem;
            set => this._hoverItem = value;
        }

        public bool IsDraging => this.Drag.isDragging;

        /// <summary>
        /// Looked up lazily because other components, such as DragManager in its own Awake, may
        /// read it before this item's Awake has cached it.
        /// </summary>
        public UGUIDrag Drag
        {
            get
            {
                if (this._drag == null)
                {
                    this._drag=this.GetComponent<UGUIDrag>();
                }

                return this._drag;
            }
        }

        public RectTransform RectTransform
        {
            get
            {
                if (this._rectTransform == null)
                {
                    this._rectTransform = this.GetComponent<RectTransform>();
                }

                return this._rectTransform;
            }
        }
        /// <summary>
        /// Centres the collider horizontally on the rect whatever the pivot, keeping offset y; e.g.
        /// width 200 with pivot x 0 gives offset x 100, and pivot 0.5 gives 0. Needs _collider
        /// cached by Awake.
        /// </summary>
        public void AutoFitColliderOffsetX()
        {
            this._collider.offset = new Vector2(this.RectTransform.sizeDelta.x*(0.5f-this.RectTransform.pivot.x),this._collider.offset.y);
        }
        /// <summary>
        /// One-shot flag: the next TriggerFallDownEffect stops the item instead of dropping it,
        /// then clears the flag.
        /// </summary>
        public bool NotTriggerFallDownNextTime { get; set; }
        public bool AllowSaveTransform => _allowSaveTransform;

        /// <summary>
        /// The reparent keeps world position, then localPosition is overwritten, so the item ends
        /// at its Awake-time local position under its Awake-time parent.
        /// </summary>
        public void ResetToOriginPosition()
        {
            this.transform.SetParent(this._originParent, true);
            this.transform.localPosition = this._originPosition;
        }

        public bool IsContainLayer(int layer)
        {
            return this._colliderLayer.Contains(layer);
        }

        /// <summary>
        /// A kinematic body with zero velocity no longer moves under physics, and the disabled
        /// collider stops further triggers until TriggerFallDownEffect enables it again.
        /// </summary>
        public virtual void StopMove()
        {
            this._rigidbody.bodyType =RigidbodyType2D.Kinematic;
            this._rigidbody.velocity = Vector2.zero;
            this._collider.enabled = false;
        }

        /// <summary>
        /// 所有项目共用该方法，这样的话表现才能一致，策划才能配置它需要的表现效果
        /// </summary>
        public virtual void TriggerFallDownEffect(bool fromItemHolder=false)
        {
            if (_allowTriggerFallDownEffect)
            {
                if (this.NotTriggerFallDownNextTime)
                {
                    StopMove();
                    this.NotTriggerFallDownNextTime = false;
                    return;
                }
                // A dynamic body with the collider on lets gravity carry the item into DragArea2D
                // triggers, and the flag below lets OnTriggerEnter2D accept them.
                this._rigidbody.bodyType = RigidbodyType2D.Dynamic;
                this._collider.enabled = true;
                this._canTriggerEndDragEffect = true;
            }
            else
            {
                StopMove();
            }
        }

        protected virtual void Awake()
        {
            this._rectTransform = this.GetComponent<RectTransform>();
            this._originParent = this.transform.parent;
            this._originPosition = this.transform.localPosition;
            // Forces the item onto the "DragItem" physics layer, as Init_Edt does in the editor.
            this.gameObject.layer = LayerMask.NameToLayer("DragItem");
            this._collider = this.GetComponent<BoxCollider2D>();
            this._rigidbody= this.GetComponent<Rigidbody2D>();
            this._drag = this.GetComponent<UGUIDrag>();
            if (this._attachItem != null)
            {
                this._attachItem.SetOriginParent(this);
            }
            if (this._hoverItem != null)
            {
                // The hover collider stays off until a drag begins.
                this._hoverItem.ToggleCollider(false);
            }
            // Announces the item, passing itself, to Messenger listeners of "DragItemInit".
            Messenger.DispatchEvent("DragItemInit", this);
        }

        private void Start()
        {
            this._drag.OnDragAction += this.HandleOnDrag;
            this._drag.OnBeginDragAction += this.HandleOnBeginDrag;
            this._drag.OnEndDragAction += this.HandleOnEndDrag;
        }

        private void HandleOnEndDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            // Unity's overloaded equality makes this true once the component is destroyed while
            // the callback is still registered.
            if (this == null)
            {
                return;
            }
            this.OnEndDragEvent?.Invoke(this);
            if (this._hoverItem!=null)
            {
                this._hoverItem.ToggleCollider(false);
            }
            // Runs before the attach decision, whichever way the drop resolves.
            this._endDragInteract?.StartInteract();
            if (this._attachItem != null&&this._attachItem.HasAreaAttached)
            {
                //关联的区域有自己的交互类型，就执行区域的类型，否则执行拖动物体自己的交互类型
                AttachArea2D.AttachInteract interact = null;
                AttachArea2D attachArea2D=null;
                // Scans from last to first, so the most recently added area offering an interact
                // for the attach layer wins; with areas [A, B] both offering one, B is used.
                for (int i = this._attachItem.AttachedAreas.Count-1; i >=0 ; i--)
                {
                    interact=this._attachItem.AttachedAreas[i].GetTargetAttachInteract(this._attachItem.ColliderLayer);
                    if (interact != null)
                    {
                        attachArea2D = this._attachItem.AttachedAreas[i];
                        break;
                    }
                }
                // No attached area has an interact for this layer, so the item falls instead.
                if (interact == null)
                {
                    this.TriggerFallDownEffect();
                    return;
                }
                
                var look = GetComponent<DragToolPlayerSimple>();
                // While the character panel is active, the item neither attaches nor falls and
                // stays where it was dropped.
                if(look != null && look.IsInCharacterPanel())
                {
                    return;
                }

                // No attach point: the item is reparented to the area in place, without moving,
                // and the area's hover and attach logic run at once.
                if (interact.AttachPoint == null)
                {
                    OnPreAttachEvent?.Invoke(interact.Layer, this);
                    this.transform.SetParent(attachArea2D.transform, true);
                    this._attachItem.DoOnAttachedInteract();
                    this._attachItem.AttachedArea = attachArea2D;
                    attachArea2D.AttachItemHover(this._attachItem);
                    attachArea2D.DoAfterItemAttachLogic(this._attachItem);
                    OnAttachFinishedEvent?.Invoke(interact.Layer, this, attachArea2D);
                    //吸附的时候保存物体的位置信息
                    RoomSaveManager.Instance.SaveGameObjectTransform(this.transform);
                    return;
                }
                
                // Physics is halted first so gravity does not fight the attach tween.
                this._rigidbody.bodyType = RigidbodyType2D.Kinematic;
                this._rigidbody.velocity = Vector2.zero;
                this.OnPreAttachEvent?.Invoke(interact.Layer, this);
                attachArea2D.AttachItem(this._attachItem);
                // Optional per-layer offset of the item relative to the attach point.
                var attachInfo = this._attachItem.GetAttachInfo(interact.Layer);
                Vector3 targetPosition = interact.AttachPoint.position;
                if (attachInfo != null)
                {
                    // A temporary RectTransform under the attach point turns the anchored offset
                    // into a world position, with local z forced to 0 so the target lies in the
                    // attach point's plane.
                    var temp = new GameObject("temp");
                    var rectTransform = temp.AddComponent<RectTransform>();
                    rectTransform.SetParent(interact.AttachPoint);
                    rectTransform.anchoredPosition = attachInfo.Offset;
                    rectTransform.localPosition=new Vector3(rectTransform.localPosition.x,rectTransform.localPosition.y,0);
                    targetPosition = rectTransform.position;
                    
                    Destroy(temp);
                }

                // Kills any running punch or move tween so only the attach tween moves the item.
                this._defaultEffectTweener?.Kill();
                // With a positive duration, the final attach runs in OnComplete after an
                // InOutCubic move. If the tween is killed first, as OnDestroy does, the attach
                // step is skipped.
                if (interact.AttachDuration>0)
                {
                    this._defaultEffectTweener = this.transform.DOMove(targetPosition, interact.AttachDuration).SetEase(Ease.InOutCubic).OnComplete(() =>
                    {
                        this.AttachToTargetPoint(interact, attachInfo, attachArea2D);
                    });
                }
                else
                {
                    this.transform.position = targetPosition;
                    this.AttachToTargetPoint(interact, attachInfo, attachArea2D);
                }
                
                return;
            }
            
            this.TriggerFallDownEffect();
        }

        /// <summary>
        /// Lets other code raise OnAttachFinishedEvent with this item as the sender.
        /// </summary>
        public void SendOnAttachFinishedEvent(int layer,AttachArea2D attachArea2D)
        {
            OnAttachFinishedEvent?.Invoke(layer,this,attachArea2D);
        }

        /// <summary>
        /// Passed as the completion callback to the attach info's interact and forwarded to
        /// OnAttachInteractFinishedEvent.
        /// </summary>
        private void HandleOnAttachInteractFinished()
        {
            this.OnAttachInteractFinishedEvent?.Invoke();
        }

        /// <summary>
        /// Final step of a point attach: reparents to the attach point keeping world position,
        /// resets rotation when FollowRotate is set, records the area, then runs interacts, saves,
        /// applies area logic and raises the finished event, in that order.
        /// </summary>
        private void AttachToTargetPoint(
            AttachArea2D.AttachInteract interact,
            AttachItem2D.AttachInfo attachInfo,
            AttachArea2D attachArea2D)
        {
            this.transform.SetParent(interact.AttachPoint, true);
            if (interact.FollowRotate)
            {
                this.transform.localRotation = Quaternion.identity;
            }

            this._attachItem.AttachedArea = attachArea2D;

            //交互放在挂载物的前面
            this._attachItem.DoOnAttachedInteract();
            if (attachInfo != null)
            {
                attachInfo.OnAttachedInteract?.StartInteract(this.HandleOnAttachInteractFinished);
            }
            //吸附的时候保存物体的位置信息
            RoomSaveManager.Instance.SaveGameObjectTransform(this.transform);
            attachArea2D.DoAfterItemAttachLogic(this._attachItem);
            this.OnAttachFinishedEvent?.Invoke(interact.Layer, this, attachArea2D);
        }

        /// <summary>
        /// Starts area detection on the attach item and turns the hover collider on, so the drop
        /// can be evaluated at end-drag.
        /// </summary>
        protected virtual void HandleOnBeginDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            if (this._attachItem != null)
            {
                this._attachItem.StartDetectArea();
            }
            if (this._hoverItem != null)
            {
                this._hoverItem.ToggleCollider(true);
            }
            if (this._resetRotationWhenBeginDrag)
            {
                this.transform.localRotation = Quaternion.identity;
            }
            OnBeginDragEvent?.Invoke(this);
            // Stops any fall in progress so physics does not move the item while the pointer drags
            // it.
            this.StopMove();
            this._collider.enabled = false;
            // Leaves the previous area, running its exit interact and clearing AttachedArea, so
            // the next drop starts from no attachment.
            if (this._attachItem != null&&this._attachItem.AttachedArea!=null)
            {
                this._attachItem.AttachedArea.DoItemExitInteract(this._attachItem);
                this._attachItem.AttachedArea = null;
            }
            this._beginDragInteract?.StartInteract();
        }

        private void HandleOnDrag(UGUIDrag drag, PointerEventData pointerEventData)
        {
            
        }

        /// <summary>
        /// Only accepted while falling. An area qualifies if it explicitly allows this item, or if
        /// the item's size fits its height and width. In both cases the border check must also
        /// pass.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other)
        {
            DragArea2D tempArea=other.GetComponent<DragArea2D>();
            if (tempArea != null){
                Debug.Log("check drag area " + tempArea.name + " and drag item " + this.gameObject.name);
            }
            if(this._canTriggerEndDragEffect && tempArea != null)
            {
                    if (this.CheckAllowed(tempArea) || (this.CheckHeight(tempArea) && this.CheckWidth(tempArea)))
                    {
                        if (this.CheckBorder(tempArea))
                        {
                            this._isTriggeredNewArea = true;
                            if (this._triggeredArea == null)
                            {
                                this._triggeredArea = tempArea;
                            }
                            else
                            {
                                // A later area replaces the kept one only with strictly higher
                                // Priority; e.g. A(1) then B(3) keeps B, and a following C(3)
                                // still keeps B.
                                if (this._triggeredArea != null && this._triggeredArea != tempArea &&
                                    this._triggeredArea.Priority < tempArea.Priority)
                                {
                                    this._triggeredArea = tempArea;
                                }
                            }
                        }
                    }
            }
        }

        private void LateUpdate()
        {
            // Deferring to LateUpdate lets every trigger from the frame's physics step be
            // collected before a single area is chosen.
            if (this._isTriggeredNewArea)
            {
                this._isTriggeredNewArea = false;
                this.EnterArea();
            }
        }

        /// <summary>
        /// An unsafe layer match wins over a normal layer match. If neither matches, nothing
        /// happens, and the item keeps falling with triggers still accepted.
        /// </summary>
        private void EnterArea()
        {
            var tempArea = this._triggeredArea;
            // Cleared before use so the next set of triggers starts fresh.
            this._triggeredArea = null;
            if(this.CheckUnsafe(tempArea))
            {
                this.StopMove();
                this._canTriggerEndDragEffect = false;
                // With an OtherArea, the item tweens there over MoveToOtherAreaDuration, then is
                // reparented and sorted into it.
                if (tempArea.OtherArea != null)
                {
                    this._defaultEffectTweener?.Kill();
                    this._defaultEffectTweener = this.transform.DOMove(tempArea.OtherArea.transform.position, tempArea.MoveToOtherAreaDuration).SetEase(Ease.InOutCubic).OnComplete(() =>
                    {
                        this.transform.SetParent(tempArea.OtherArea.transform);
                        tempArea.OtherArea.SortChildrenSiblingByAnchoredPositionY();
                        this.OnItemStopInArea?.Invoke(tempArea.OtherArea);
                    });
                }
                else
                {
                    this._defaultEffectTweener?.Kill();
                    // Keeps world x and sets y and z to 0 before handing the item to the release
                    // parent.
                    this._defaultEffectTweener = this.transform.DOMove(new Vector3(this.transform.position.x,0,0),0).SetEase(Ease.InOutCubic).OnComplete(() =>
                    {
                        //由于drag中有父节点变换的代码，导致会出现回弹错误，再强制拽回
                        this.transform.SetParent(InputManager.Instance.ReleaseParentNode);
                        //阻止回弹
                        this.TriggerFallDownEffect();
                    });

                }
            }else if(this.CheckLayer(tempArea)) {
                // Reparenting keeps world position, and the area then reorders its children by
                // anchored y.
                this.transform.SetParent(tempArea.transform);
                tempArea.SortChildrenSiblingByAnchoredPositionY();
                this.StopMove();
                this._canTriggerEndDragEffect = false;
                this.OnItemStopInArea?.Invoke(tempArea);
                // The punch plays only when both the item and the area allow it.
                if (this._playDefaultEffect && tempArea.AllowPlayDefaultEffect)
                {
                    this.PlayDefaultEffect();
                }
            }
        }

        private bool CheckHeight(DragArea2D area)
        {
            // Size checks use sizeDelta, which equals the rect size only when the anchors
            // coincide.
            return area.CheckHeight(this._rectTransform.sizeDelta.y);
        }

        private bool CheckWidth(DragArea2D area)
        {
            return area.CheckWidth(this._rectTransform.sizeDelta.x);
        }

        private bool CheckLayer(DragArea2D area)
        {
            return this._colliderLayer.Any((layer) => area.IsContainLayer(layer));
        }

        private bool CheckBorder(DragArea2D area)
        {
            // Areas that do not need a border check always pass.
            return !area.NeedCheckBorder || area.CheckBorder(this._rectTransform);
        }

        private bool CheckAllowed(DragArea2D area)
        {
            return area.IsTargetAllowed(this);
        }

        private bool CheckUnsafe(DragArea2D area)
        {
            return this._colliderLayer.Any((layer) => area.IsLayerUnsafe(layer));
        }

        /// <summary>
        /// Shakes the item by _punchPosition over one second with vibrato 5, replacing any running
        /// tween.
        /// </summary>
        private void PlayDefaultEffect()
        {
            this._defaultEffectTweener?.Kill();
            this._defaultEffectTweener = this.transform.DOPunchPosition(this._punchPosition, 1, 5);
        }

        private void OnDestroy()
        {
            // Killing the tween stops its callbacks from touching the destroyed item.
            this._defaultEffectTweener?.Kill();
        }
    #region Editor
        /// <summary>
        /// Editor context-menu setup: a transparent raycast image, a 10x10 trigger collider, a
        /// kinematic continuous rigidbody, drag settings, a child AttachItem given layer 102, and
        /// an ItemId taken from the object name.
        /// </summary>
        [ContextMenu("Init")]
     private void Init_Edt()
        {
            this.gameObject.layer = LayerMask.NameToLayer("DragItem");

            if(!this._colliderLayer.Contains(1))
            {
                this._colliderLayer.Add(1);
            }
            Image image = this.GetComponent<Image>();
            if (image == null)
            {
                image = this.gameObject.AddComponent<Image>();
                // Alpha 0 keeps the image invisible, and cullTransparentMesh off stops the
                // renderer from culling it.
                image.color = new Color(1, 1, 1, 0);
                image.GetComponent<CanvasRenderer>().cullTransparentMesh=false;
            }
            image.raycastTarget = true;
            var rectTransform = this.GetComponent<RectTransform>();
            this._collider = this.GetComponent<BoxCollider2D>();
            if (rectTransform != null&& _collider !=null){
                this._collider.size = new Vector2(10, 10);
                // Same horizontal centring as AutoFitColliderOffsetX, with offset y fixed at 5.
                this._collider.offset = new Vector2(rectTransform.sizeDelta.x*(0.5f-rectTransform.pivot.x),5);
                this._collider.isTrigger = true;
            }
            this._rigidbody= this.GetComponent<Rigidbody2D>();
            if (this._rigidbody != null)
            {
                this._rigidbody.bodyType = RigidbodyType2D.Kinematic;
                this._rigidbody.velocity = Vector2.zero;
                this._rigidbody.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            }
            this._drag = this.GetComponent<UGUIDrag>();
            if (this._drag != null)
            {
                this._drag.isDragOriginPoint = true;
                this._drag.dragOnPointerDown=false;
                this._drag.dragChangeScale = 1.3f;
                this._drag.dragChangeRotate = 0;
                this._drag.dragingParent = "GameUI/Scroll View/Viewport/Content";
                if (rectTransform != null)
                {
                    // Shifts the drag point left by a quarter of the width; e.g. width 200 gives
                    // (-50, 0).
                    this._drag.dragOffset = new Vector2(-rectTransform.sizeDelta.x / 4, 0);
                }
            }

            AttachItem2D attachItem2D = this.GetComponentInChildren<AttachItem2D>();
            RectTransform attachRectTransform;
            if (attachItem2D == null)
            {
                GameObject temp = new GameObject("AttachItem");
                temp.transform.SetParent(this.transform, false);
                temp.transform.localPosition = Vector3.zero;
                temp.transform.localRotation = Quaternion.identity;
                temp.transform.localScale = Vector3.one;
                attachRectTransform=temp.AddComponent<RectTransform>();
                temp.AddComponent<BoxCollider2D>();
                attachItem2D = temp.AddComponent<AttachItem2D>();
            }
            else
            {
                attachRectTransform=attachItem2D.GetComponent<RectTransform>();
            }

            attachRectTransform.sizeDelta = this.GetComponent<RectTransform>().sizeDelta;
            attachItem2D.Init_Edt();
            attachItem2D.AddColliderLayer(102);
            var info = this.GetComponent<InteractItemInfo>();
            //如果当前游戏物体的名字是以数字开头，那么itemId就是这个数字
            string name =this.gameObject.name;
            // Only the text before the first underscore is parsed: "12_apple" gives 12, while
            // "apple_12" fails and leaves ItemId unchanged.
            if (name.Contains("_"))
            {
                name = name.Split('_')[0];
                try
                {
                    var temp = Convert.ToInt32(name);
                    info.ItemId = temp;
                }
                catch (Exception e)
                {
                }
            }
            else
            {
                try
                {
                    var temp = Convert.ToInt32(name);
                    info.ItemId = temp;
                }
                catch (Exception e)
                {
                    // If the whole name is not a number, children are tried in order and the first
                    // numeric name or prefix wins; e.g. children "bg", "7_icon" give 7.
                    for (int i = 0; i < this.transform.childCount; i++)
                    {
                        name= this.transform.GetChild(i).gameObject.name;
                        if (name.Contains("_"))
                        {
                            name = name.Split('_')[0];
                            try
                            {
                                var temp = Convert.ToInt32(name);
                                info.ItemId = temp;
                                break;
                            }
                            catch (Exception e1)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            try
                            {
                                var temp = Convert.ToInt32(name);
                                info.ItemId = temp;
                                break;
                            }
                            catch (Exception e1)
                            {
                            }
                        }
                    }
                }
            }
        }
    #endregion
    }
}
