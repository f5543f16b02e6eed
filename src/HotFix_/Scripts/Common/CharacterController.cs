/*
 * Drives a draggable Spine character in a UI room. The first time a ModelSpineManager is resolved,
 * it builds an age-specific holder container (adult, kid or baby) that supplies the item holders
 * for hands, mouth, chest, feet, eyes, head and face. It reacts to DragItem2D events: begin-drag
 * stands the character up, re-lays it out and plays a dragging pose; a pre-attach on the sit layer
 * sits it down; attach-finished and stop-in-area nudge its position and save it. Whenever a hand
 * holder's item changes, an animation id is chosen from the sitting state and which hands are
 * full, then played and stored in PlayerPrefs under keys built from the object name. Initialize
 * uses the RectTransform cached in Awake, so it must run after Awake.
 */
using System;
using System.Collections;
using DG.Tweening;
using MAINAPP;
using MAINAPP.ElsaDex.Level13.Common.Common;
using MAINAPP.ElsaDex.Level13.Common.Interact;
using MAINAPP.ElsaDex.Level30.Scripts;
using MainApp.Script.Drag2D;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace HotFix.Common
{
    /// <summary>
    /// Awake fetches this DragItem2D unchecked and subscribes to its events, so the component is
    /// required.
    /// </summary>
    [RequireComponent(typeof(DragItem2D))]
    public class CharacterController : MonoBehaviour
    {
        [SerializeField]
        private ModelSpineManager _spineManager;
        /// <summary>
        /// On first access the getter searches children for the manager and, if one is found,
        /// initializes from its age string. A manager already set in the inspector is returned
        /// without initializing. The setter ignores null.
        /// </summary>
        public ModelSpineManager SpineManager
        {
            get
            {
                if(_spineManager == null)
                {
                    _spineManager = GetComponentInChildren<ModelSpineManager>();
                    if(_spineManager != null)
                    {
                        // The age must be exactly "adult", "kid" or "baby", or
                        // GetCharacterTypeByString throws.
                        Initialize(GetCharacterTypeByString(_spineManager.age));
                    }
                }
                return _spineManager;
            }
            set
            {
                if(value != null)
                {
                    _spineManager = value;
                    // Initialize returns at once after its first run, so swapping managers later
                    // does not rebuild the holder container.
                    Initialize(GetCharacterTypeByString(_spineManager.age));
                }
            }
        }
        public MAINAPP.DragToolPlayerSimple DragToolPlayer => _dragToolPlayer;

        /// <summary>
        /// Compared against the layer in HandleOnPreAttach to decide when the character sits down.
        /// </summary>
        [SerializeField]
        private int _sitLayer;
        [SerializeField] private RectTransformScaller _rectTransformScaller;
        [SerializeField] private MAINAPP.DragToolPlayerSimple _dragToolPlayer;
        /// <summary>
        /// One of these three prefabs is instantiated in Initialize, chosen by character type.
        /// </summary>
        [SerializeField] private CharacterHolderContainer _adultCharacterHolderContainerPrefab;
        [SerializeField] private CharacterHolderContainer _kidCharacterHolderContainerPrefab;
        [SerializeField] private CharacterHolderContainer _babyCharacterHolderContainerPrefab;
        /// <summary>
        /// Stays null until Initialize runs; every holder property below dereferences it and throws
        /// before then.
        /// </summary>
        private CharacterHolderContainer _characterHolderContainer;
        public CharacterItemHolder _leftHandHolder => _characterHolderContainer.LeftHandHolder;
        private CharacterItemHolder _leftHandHolder2 => _characterHolderContainer.LeftHandHolder2;
        public CharacterItemHolder RightHandHolder => _characterHolderContainer.RightHandHolder;
        private CharacterItemHolder _rightHandHolder2 => _characterHolderContainer.RightHandHolder2;
        public CharacterItemHolder MouthHolder => _characterHolderContainer.MouthHolder;
        public CharacterItemHolder MouthHolder2 => _characterHolderContainer.MouthHolder2;
        private CharacterItemHolder _chestHolder => _characterHolderContainer.ChestHolder;
        private CharacterItemHolder _leftChestHolder => _characterHolderContainer.LeftChestHolder;
        private CharacterItemHolder _rightChestHolder => _characterHolderContainer.RightChestHolder;
        private CharacterItemHolder _leftFootHolder => _characterHolderContainer.LeftFootHolder;
        private CharacterItemHolder _rightFootHolder => _characterHolderContainer.RightFootHolder;
        private CharacterItemHolder _eyeHolder => _characterHolderContainer.EyeHolder;
        private CharacterItemHolder _leftEyeHolder => _characterHolderContainer.LeftEyeHolder;
        private CharacterItemHolder _rightEyeHolder => _characterHolderContainer.RightEyeHolder;
        private CharacterItemHolder _headHolder => _characterHolderContainer.HeadHolder;
        private CharacterItemHolder _faceHolder => _characterHolderContainer.FaceHolder;
        /// <summary>
        /// Set by SitDown and cleared when a drag begins; selects the sitting animation ids 14 to
        /// 17 instead of the standing ones.
        /// </summary>
        private bool _isSit;

        private DragItem2D _dragItem;
        private RectTransform _rectTransform;
        /// <summary>
        /// Holds the pending one-second stop of the eat animation, so a new mouth item can cancel
        /// it.
        /// </summary>
        private Coroutine _mouthCoroutine;
        public void ToggleDrag(bool enable)
        {
            _dragItem.Drag.enabled = enable;
        }

        [ContextMenu("PrintWorldPosition")]
        public void PrintWorldPosition()
        {
            Debug.Log(transform.position);
        }
        
        /// <summary>
        /// Optional. ToggleVisible does nothing until SetCanvasGroup supplies one.
        /// </summary>
        private CanvasGroup _canvasGroup;

        public void SetCanvasGroup(CanvasGroup canvasGroup)
        {
            _canvasGroup = canvasGroup;
        }

        public void ToggleVisible(bool visible)
        {
            if(_canvasGroup != null)
            {
                // Only alpha changes, so a hidden character can still receive raycasts and drags.
                _canvasGroup.alpha = visible ? 1 : 0;
            }
        }

        public CharacterType GetCurrentCharacterType()
        {
            // Goes through the SpineManager property, so this call may trigger lazy
            // initialization; GetCurCharacterType reads the field directly.
            return GetCharacterTypeByString(SpineManager.age);
        }

        public void MatchRectTransformWithMesh()
        {
            if(_spineManager != null && _spineManager.Model != null)
            {
                _spineManager.Model.MatchRectTransformWithBounds();
            }
        }

        /// <summary>
        /// Returns the world position of the model rect's top-left corner. For a centred 200x400
        /// rect, local (xMin, yMax) is (-100, 200), which TransformPoint maps to world space.
        /// Without a model it returns Vector2.zero.
        /// </summary>
        public Vector2 GetSpineTopLeftWorldPosition()
        {
            if(_spineManager != null && _spineManager.Model != null)
            {
                
                return _spineManager.Model.rectTransform.TransformPoint((Vector3) new Vector2(_spineManager.Model.rectTransform.rect.xMin,
                                                                    _spineManager.Model.rectTransform.rect
                                                                                 .yMax));
            }
            return Vector2.zero;
        }

        /// <summary>
        /// Hover areas carrying this layer are treated as the head in GetHeadHoverArea.
        /// </summary>
        [SerializeField]
        private int _headHoverAreaLayer = 100;

        /// <summary>
        /// Toggles the holder container, if one exists, and the collider of every HoverArea2D found
        /// by GetComponentsInChildren, which skips inactive children.
        /// </summary>
        public void ToggleHoldersEnable(bool enable)
        {
            if(_characterHolderContainer != null)
            {
                _characterHolderContainer.ToggleEnable(enable);
            }

            var hoverAreas = GetComponentsInChildren<HoverArea2D>();
            foreach(var hoverArea in hoverAreas)
            {
                hoverArea.ToggleCollider(enable);
            }
        }

        public HoverArea2D GetHeadHoverArea()
        {
            // Returns the first match in hierarchy order, or null if none has the head layer.
            var hoverAreas = GetComponentsInChildren<HoverArea2D>();
            foreach(var hoverArea in hoverAreas)
            {
                if(hoverArea.HasLayer(_headHoverAreaLayer))
                {
                    return hoverArea;
                }
            }
            return null;
        }
        

        /// <summary>
        /// Makes Initialize one-shot, so its event subscriptions are added only once.
        /// </summary>
        private bool _inited = false;
        
        
        public void Initialize(CharacterType characterType)
        {
            if(_inited) return;
            _inited = true;
            
            switch(characterType)
            {
                case CharacterType.Adult:
                    // The container is parented under this character so it moves and scales with
                    // it.
                    _characterHolderContainer = Instantiate(_adultCharacterHolderContainerPrefab, transform);
                    break;
                case CharacterType.Kid:
                    _characterHolderContainer = Instantiate(_kidCharacterHolderContainerPrefab, transform);
                    // Kid and Baby also add a target layer to the child named "AttachItem"; that
                    // child must exist, or the chained GetComponent call throws.
                    transform.Find("AttachItem").GetComponent<AttachItem2D>().TryAddLayer(4301);
                    break;
                case CharacterType.Baby:
                    _characterHolderContainer = Instantiate(_babyCharacterHolderContainerPrefab, transform);
                    transform.Find("AttachItem").GetComponent<AttachItem2D>().TryAddLayer(4301);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(characterType), characterType, null);
            }
            // Resets the container's local transform so it sits exactly at the character's origin,
            // whatever the prefab stored.
            _characterHolderContainer.transform.localRotation = Quaternion.identity;
            _characterHolderContainer.transform.localScale = Vector3.one;
            _characterHolderContainer.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            // Copies the container's size onto the character's rect, so the drag bounds match the
            // holder layout.
            _rectTransform.sizeDelta = _characterHolderContainer.GetComponent<RectTransform>().sizeDelta;
            _dragToolPlayer.OnDropItem += HandleOnTriggerDropItem;
            _rectTransformScaller.Init();
            
            // Uses the field rather than the property, so _spineManager must already be set when
            // Initialize runs.
            _characterHolderContainer.SetSkeletonGraphic(_spineManager.Model);

            // Both hand holders drive the pose animation; the mouth holder instead drives the eat
            // animation.
            if(_leftHandHolder != null)
            {
                _leftHandHolder.OnHolderItemChange += HandleOnHolderItemChange;
            }
            
            if(RightHandHolder != null)
            {
                RightHandHolder.OnHolderItemChange += HandleOnHolderItemChange;
            }

            if(MouthHolder != null)
            {
                MouthHolder.OnHolderItemChange += HandleOnItemAttachToMouth;
            }

            // The null-conditional calls skip any holder the container leaves unset and give the
            // others a back-reference to this controller.
            _leftFootHolder?.SetCharacterController(this);
            _rightFootHolder?.SetCharacterController(this);
            _leftHandHolder?.SetCharacterController(this);
            RightHandHolder?.SetCharacterController(this);
            MouthHolder?.SetCharacterController(this);
            MouthHolder2?.SetCharacterController(this);
            _chestHolder?.SetCharacterController(this);
            _leftChestHolder?.SetCharacterController(this);
            _rightChestHolder?.SetCharacterController(this);
            _leftHandHolder2?.SetCharacterController(this);
            _rightHandHolder2?.SetCharacterController(this);
            _eyeHolder?.SetCharacterController(this);
            _leftEyeHolder?.SetCharacterController(this);
            _rightEyeHolder?.SetCharacterController(this);
            _headHolder?.SetCharacterController(this);
            _faceHolder?.SetCharacterController(this);
        }

        public CharacterType GetCurCharacterType()
        {
            return GetCharacterTypeByString(_spineManager.age);
        }
        
        /// <summary>
        /// Marks the character as sitting and replays the pose for the current hand state.
        /// </summary>
        public void SitDown()
        {
            _isSit = true;
            PlayAnimationBySitAndHand(false);
        }
        
        /// <summary>
        /// Matching is exact and case-sensitive; any other string, including null, throws.
        /// </summary>
        private CharacterType GetCharacterTypeByString(string characterType)
        {
            switch(characterType)
            {
                case "adult":
                    return CharacterType.Adult;
                case "kid":
                    return CharacterType.Kid;
                case "baby":
                    return CharacterType.Baby;
                default:
                    throw new ArgumentOutOfRangeException(nameof(characterType), characterType, null);
            }
        }
        
        /// <summary>
        /// Empties both hands when an item is dropped on the drag tool. The flag stops hand-change
        /// events from replaying the pose until awr restores it one frame later.
        /// </summary>
        private void HandleOnTriggerDropItem()
        {
            _playAnimWhenHandItemChanged = false;
            _leftHandHolder?.ReleaseItem();
            RightHandHolder?.ReleaseItem();
            StartCoroutine(awr());
        }
        
        private IEnumerator awr()
        {
            yield return null;
            _playAnimWhenHandItemChanged = true;
        }
        
        /// <summary>
        /// Caches the components and hooks every drag callback this controller reacts to.
        /// </summary>
        private void Awake()
        {
            _rectTransform = GetComponent<RectTransform>();
            _dragItem = GetComponent<DragItem2D>();
            _dragItem.OnAttachFinishedEvent += HandleOnAttachFinished;
            _dragItem.OnPreAttachEvent += HandleOnPreAttach;
            _dragItem.OnBeginDragEvent += HandleOnBeginDrag;
            _dragItem.OnEndDragEvent += HandleOnEndDrag;
            _dragItem.OnItemStopInArea += HandleOnItemStopInArea;
        }

        /// <summary>
        /// There are two layouts. Under the panel parent named "Content1", the character is shrunk
        /// and centred and its holders are disabled. Anywhere else it is placed at full size with a
        /// bottom-left pivot and its holders are enabled.
        /// </summary>
        [ContextMenu("ResetRectTransform")]
        public void ResetRectTransform()
        {
            if(CheckIfInCharacterPanel())
            {
                _rectTransformScaller.Scale = new Vector2(0.75f, 0.75f);
                _rectTransform.pivot = new Vector2(0.5f, 0.5f);
                var uguiDrag = GetComponent<UGUIDrag>();
                if(uguiDrag != null)
                {
                    uguiDrag.dragOffset = new Vector2(0 ,0);
                }

                // Reading the property here may initialize the character on first use.
                if(SpineManager != null)
                {
                    var spineRectTransform = _spineManager.GetComponent<RectTransform>();
                    _spineManager.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

                    spineRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                    spineRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                    spineRectTransform.pivot = new Vector2(0.5f, 0.5f);
                    // Shifts the 0.6-scaled spine down 192 units inside the centred rect.
                    spineRectTransform.anchoredPosition = new Vector2(0, -192f);
                }
                ToggleHoldersEnable(false);
            }
            else
            {
                transform.localScale = Vector3.one;
                // The world position is captured before the pivot changes and restored after, so
                // the new pivot point sits where the old one was and the character does not jump.
                var originPosition = _rectTransform.position;
                _rectTransformScaller.Scale = Vector2.one;
                _rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                _rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                _rectTransform.pivot = Vector2.zero;
                _rectTransform.position = originPosition;
                // Zeroes local z so the rect stays on the canvas plane.
                _rectTransform.localPosition = new Vector3(_rectTransform.localPosition.x, _rectTransform.localPosition.y, 0);

                var uguiDrag = GetComponent<UGUIDrag>();
                if(uguiDrag != null)
                {
                    // The drag offset is a third of the width and a quarter of the height,
                    // negated; for a 300x400 rect that gives (-100, -100).
                    uguiDrag.dragOffset = new Vector2(-_rectTransform.sizeDelta.x / 3f, -_rectTransform.sizeDelta.y / 4f);
                }
                if(_spineManager != null)
                {
                    var spineRectTransform = _spineManager.GetComponent<RectTransform>();
                    _spineManager.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Anchors and pivots the spine at bottom-centre, so the feet rest on the
                    // rect's bottom edge.
                    spineRectTransform.anchorMax = new Vector2(0.5f, 0f);
                    spineRectTransform.anchorMin = new Vector2(0.5f, 0f);
                    spineRectTransform.pivot = new Vector2(0.5f, 0f);
                    spineRectTransform.anchoredPosition = Vector2.zero;
                }
                ToggleHoldersEnable(true);
            }
        }

        /// <summary>
        /// Saves whenever the dragged character comes to rest inside a drag area.
        /// </summary>
        private void HandleOnItemStopInArea(DragArea2D obj)
        {
            Save();
        }

        
        /// <summary>
        /// Appended to transform.name to form the PlayerPrefs key for the z rotation.
        /// </summary>
        public const string CharacterEulerAngleKey = "_angle";

        /// <summary>
        /// Saves after a 0.2-second delay, storing the drag tool's position and the local z angle.
        /// Keys come from transform.name, so objects with the same name share entries.
        /// </summary>
        public void Save()
        {
            StartCoroutine(awt(() =>
            {
                if(_dragToolPlayer != null)
                {
                    _dragToolPlayer.SavePosition();
                    Debug.Log("playerstate" + PlayerPrefs.GetString(transform.name + "_status", ""));
                }
                PlayerPrefs.SetFloat(transform.name + CharacterEulerAngleKey, transform.localEulerAngles.z);
            }));
        }
        
        /// <summary>
        /// Waits 0.2 seconds of scaled time, then invokes the callback if it is not null. It is
        /// internal static, so other types can use it with their own coroutine host.
        /// </summary>
        internal static IEnumerator awt(Action callback)
        {
            yield return new WaitForSeconds(0.2f);
            callback?.Invoke();
        }
        


        /// <summary>
        /// An empty mouth is ignored. Only items targeting layer 100 or 106 start the eat animation
        /// and have their saved room transform data deleted.
        /// </summary>
        private void HandleOnItemAttachToMouth(DragItem2D previousItem, DragItem2D nowItem)
        {
            if(nowItem == null)
            {
                return;
            }

            var attachItem = nowItem.AttachItem;
            if(attachItem.HasTargetLayer(100) || attachItem.HasTargetLayer(106))
            {
                // Stops any earlier one-second timer, so it cannot end the new eat animation
                // early.
                if(_mouthCoroutine != null)
                {
                    _dragToolPlayer.PlayEatAnim(false);
                    StopCoroutine(_mouthCoroutine);
                    _mouthCoroutine = null;
                }
                _dragToolPlayer.PlayEatAnim(true);
                _mouthCoroutine = StartCoroutine(WaitForAnim());
                
                // 放入角色隐藏道具，删除记录的数据
                RoomSaveManager.Instance.DeleteObjectTransformData(nowItem.transform);
            }
        }

        /// <summary>
        /// Ends the eat animation one second after it starts.
        /// </summary>
        IEnumerator WaitForAnim()
        {
            yield return new WaitForSeconds(1f);
            _dragToolPlayer.PlayEatAnim(false);
        }
        
        /// <summary>
        /// Skipped while a drop is in progress; otherwise replays the non-dragging pose.
        /// </summary>
        private void HandleOnHolderItemChange(DragItem2D previousItem, DragItem2D nowItem)
        {
            if(_playAnimWhenHandItemChanged)
            {
                PlayAnimationBySitAndHand(false);
            }
        }

        /// <summary>
        /// Refits the collider offset and plays the idle pose for the current hand state.
        /// </summary>
        private void HandleOnEndDrag(DragItem2D obj)
        {
            _dragItem.AutoFitColliderOffsetX();
            PlayAnimationBySitAndHand(false);
        }

        /// <summary>
        /// Stands the character up, clears its rotation and re-lays it out for its current parent
        /// before showing the dragging pose.
        /// </summary>
        private void HandleOnBeginDrag(DragItem2D item)
        {
            _isSit = false;
            transform.eulerAngles = Vector3.zero;
            ResetRectTransform();
            PlayAnimationBySitAndHand(true);
        }

        private bool _playAnimWhenHandItemChanged = true;
        /// <summary>
        /// Only an attach on the serialized sit layer sits the character down; other layers are
        /// ignored.
        /// </summary>
        private void HandleOnPreAttach(int layer, DragItem2D arg2)
        {
            if(layer == _sitLayer)
            {
                SitDown();
            }
        }
        
        /// <summary>
        /// Kid and Baby characters get fixed position offsets on layers 101 and 110; adults do not
        /// move. For example, a kid at (0, 0) attached on layer 101 ends at (83, 74), while layer
        /// 110 shifts it only horizontally. A Bed area turns blinking off, and every attach is
        /// saved.
        /// </summary>
        private void HandleOnAttachFinished(int layer, DragItem2D item, AttachArea2D attachArea2D)
        {
            if(layer == 101)
            {
                if(GetCharacterTypeByString(_spineManager.age) == CharacterType.Kid)
                {
                    _rectTransform.anchoredPosition += new Vector2(83, 74);
                }
                else if(GetCharacterTypeByString(_spineManager.age) == CharacterType.Baby)
                {
                    _rectTransform.anchoredPosition += new Vector2(51.5f, 100);
                }
            }
            else if(layer == 110)
            {
                if(GetCharacterTypeByString(_spineManager.age) == CharacterType.Kid)
                {
                    _rectTransform.anchoredPosition += new Vector2(83, 0);
                }
                else if(GetCharacterTypeByString(_spineManager.age) == CharacterType.Baby)
                {
                    _rectTransform.anchoredPosition += new Vector2(51.5f, 0);
                }
            }

            if(attachArea2D.GetComponent<Bed>() != null)
            {
                _dragToolPlayer.isBlink = false;
                SpineManager.Blink(false);
            }

            Save();
        }
        
        
        
        /// <summary>
        /// Babies are skipped. Sitting plays 17 with both hands full, 16 with only the right, 15
        /// with only the left and 14 with none. Standing plays 13, 12 or 11 in the same cases, and
        /// with empty hands plays 10 looping while dragging or 19 otherwise. For example, a
        /// standing character holding only a right-hand item plays 12. The hand holders must exist,
        /// so this needs Initialize to have run.
        /// </summary>
        private void PlayAnimationBySitAndHand(bool dragging)
        {
            if(SpineManager == null || SpineManager.age == "baby")
            {
                return;
            }
            
            // Every branch below overwrites this start value.
            var animId = 19;
            var loop = false;
            if(_isSit)
            {
                if(_leftHandHolder.HasItem() && RightHandHolder.HasItem())
                {
                    animId = 17;
                }
                else if(!_leftHandHolder.HasItem() && RightHandHolder.HasItem())
                {
                    animId = 16;
                }
                else if(!RightHandHolder.HasItem() && _leftHandHolder.HasItem())
                {
                    animId = 15;
                }
                else
                {
                    animId = 14;
                }
            }
            else
            {
                if(_leftHandHolder.HasItem() && RightHandHolder.HasItem())
                {
                    animId = 13;
                }
                else if(!_leftHandHolder.HasItem() && RightHandHolder.HasItem())
                {
                    animId = 12;
                }
                else if(!RightHandHolder.HasItem() && _leftHandHolder.HasItem())
                {
                    animId = 11;
                }
                else
                {
                    if(dragging)
                    {
                        animId = 10;
                        loop = true;
                    }
                    else
                    {
                        animId = 19;
                    }
                }
            }

            if(SpineManager != null)
            {
                SpineManager.PlayAnim(animId, loop);
                // The chosen id and loop flag are persisted under keys built from the object's
                // name.
                PlayerPrefs.SetInt(transform.name + "_anim", animId);
                PlayerPrefsX.SetBool(transform.name + "_animloop", loop);
            }
        }

        /// <summary>
        /// The static overload runs the same "Content1" parent check on any transform.
        /// </summary>
        public static bool CheckIfInCharacterPanel(Transform target)
        {
            return target.parent != null && target.parent.name == "Content1";
        }
        
        private bool CheckIfInCharacterPanel()
        {
            return transform.parent != null && transform.parent.name == "Content1";
        }

        #region Nested type: CharacterType

        /// <summary>
        /// Parsed from the spine manager's age string by GetCharacterTypeByString.
        /// </summary>
        public enum CharacterType
        {
            Adult,
            Kid,
            Baby,
        }

        #endregion
    }
}
