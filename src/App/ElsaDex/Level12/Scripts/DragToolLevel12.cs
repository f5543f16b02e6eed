/*
 * Drives one draggable item in the scene. It reacts to the drag events of a UGUIDrag on the same
 * object and, on drop, decides whether the item is put in a character's hand, eaten or drunk,
 * thrown in the trash, worn on the head, or sent back to its start. Awake caches components and
 * subscribes the handlers, and Start resolves the UIController and snaps the item to its home
 * slot. The begin-drag handler clears any held state. The hover and drop handlers set nowCollider,
 * state and owner, which OnEndDragAction then uses to reparent the item before clearing
 * nowCollider. TriggerEnter parks and bounces an item that reaches a trigger, and SavePosition and
 * ResetPosition write and delete a comma-joined record in SQLite, keyed by the item's path under
 * Content.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

    public class DragToolLevel12 : DragTool
    {
        private bool isDraw;
        
        /// <summary>
        /// Set while the bounce chain from Jump runs, so a second trigger does not start another
        /// one. OnBeginDragAction clears it because DOKill stops the chain before its last callback
        /// can reset it.
        /// </summary>
        private bool isJump;

        /// <summary>
        /// Handle of the looping sound started through Util.PlayMusic. Every path that stops the
        /// sound also nulls this field, so a stale handle is not stopped a second time.
        /// </summary>
        public string currentSound;


        /// <summary>
        /// cont is the scroll content that loose items are parented to, and cont3 is the Scroll
        /// View whose ScrollRect is switched off while a head accessory is applied.
        /// </summary>
        private Transform cont,cont2,cont3;
        
        private string[] msg;
        
        /// <summary>
        /// Parent recorded by the last SavePosition and cleared again by ResetPosition.
        /// </summary>
        private Transform nowParent;

        /// <summary>
        /// Cached storage key built by GetPreKey from the item's path under Content. Once it is
        /// set, it is reused even after the item is reparented.
        /// </summary>
        private string preKey;

        /// <summary>
        /// Path from the item's parent up to, but not including, Content, with a trailing slash. It
        /// is written as the first field of the saved record.
        /// </summary>
        private string parentKey;
        
        private bool IsSaoMiao;

        // Use this for initialization
        void Awake()
        {
            // Splits the comma list into separate entries; for example "2,99" becomes {"2", "99"}.
            ColLayer = ColLayers.Split(",".ToCharArray());
            drag = transform.GetComponent<UGUIDrag>();
            image = transform.GetComponent<Image>();
            rb = transform.GetComponent<Rigidbody2D>();
            col = transform.GetComponent<BoxCollider2D>();
            // The parent, local position and sibling index at load time form the home slot that
            // LoadPosition restores. They are captured before anything can reparent the item.
            preParent = transform.parent;
            preLocalPositon = transform.localPosition;
            preSiblingIndex = transform.GetSiblingIndex();
            // Both scene paths must exist when Awake runs, otherwise reading .transform on the
            // missing object throws.
            cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
            cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;
            // Each UGUIDrag event is routed to the matching override in this class.
            drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
            drag.OnBeginDragAction += OnBeginDragAction;
            drag.OnDragAction += OnDragAction;
            drag.OnEndDragAction += OnEndDragAction;
            drag.OnHoverColliderAction += OnHoverColliderAction;
            drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
            drag.OnDropColliderAction += OnDropColliderAction;
        }

        // Use this for initialization
        void Start()
        {
            // After the controller lookup, the item is placed in its home slot. PreLoadPosition is
            // empty in this class, so no saved record is read back.
            uiController = GameObject.Find("GameUI").GetComponent<UIController>();
            PreLoadPosition();
            LoadPosition();
        }

        void pricessworld()
        {
            int nextIndex = 111;
            switch (nextIndex)
            {
                case 1:
                    break;
                case 2:
                    break;
            }
        }

        private void Update()
        {
        }

        public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
            // Restores full scale before the drag starts, which undoes the shrink-to-zero tweens
            // used by the eat and trash paths.
            transform.localScale = Vector3.one;
        }

        public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
            // Marks the controller as dragging; the drop, pour and end-drag paths set this back to
            // false.
            uiController.isDraging = true;
            // Physics is frozen while the pointer moves the item, and its collider is switched off
            // for the duration of the drag.
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.simulated = true;
            col.enabled = false;
            // DOKill stops any running bounce or bob tween. isJump is reset here because the final
            // callback of the Jump chain will not run.
            transform.DOKill();
            isJump = false;
            // Cleared so that a drop target has to be found again by the hover or drop handlers
            // before OnEndDragAction reads it.
            nowCollider = null;
            Util.PlaySoundName("Drag1", 1f);
            transform.localEulerAngles = Vector3.zero;
            
            // The item stays on DragLayer until StopMove puts it back on the UI layer.
            gameObject.layer = LayerMask.NameToLayer("DragLayer");
            // When the item was held in a hand (state "get"), the owner plays an animation chosen
            // by posture and hand contents. A sitting owner uses 14, 15 or 16, and any other
            // posture uses 19, 11 or 12, for the empty, left-holding and right-holding checks in
            // that order.
            if (state == "get")
            {
                if (owner.state == "sit")
                {
                    if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
                    {
                        owner.modelSpine.PlayAnim(14, false);
                    }

                    if (owner.handL.childCount == 1)
                    {
                        owner.modelSpine.PlayAnim(15, false);
                    }

                    if (owner.handR.childCount == 1)
                    {
                        owner.modelSpine.PlayAnim(16, false);
                    }
                }
                else
                {
                    if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
                    {
                        owner.modelSpine.PlayAnim(19, false);
                    }

                    if (owner.handL.childCount == 1)
                    {
                        owner.modelSpine.PlayAnim(11, false);
                    }

                    if (owner.handR.childCount == 1)
                    {
                        owner.modelSpine.PlayAnim(12, false);
                    }
                }
            }

            // Releases the hand hold. The owner reference is left as it is.
            state = null;
            // The marker children s, sp, sw and pao are hidden and dragEffect is shown. Each one
            // is looked up by name and skipped if the item has no such child.
            if (transform.Find("s"))
            {
                transform.Find("s").gameObject.SetActive(false);
            }
            
            if (transform.Find("sp"))
            {
                transform.Find("sp").gameObject.SetActive(false);
            }
            
            if (transform.Find("sw"))
            {
                transform.Find("sw").gameObject.SetActive(false);
            }

            if (transform.Find("dragEffect"))
            {
                transform.Find("dragEffect").gameObject.SetActive(true);
            }

            if (transform.Find("pao"))
            {
                transform.Find("pao").gameObject.SetActive(false);
            }

            // Item 13 tilts its child 1 to -45 degrees and shows 1_1 while held; the pouring
            // coroutine and OnEndDragAction undo both.
            if (transform.name == "13")
            {
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45), 0.05f);
                transform.Find("1_1").gameObject.SetActive(true);
            }
            
            if (transform.name == "18_10")
            {
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.05f);
            }

            // Any looping sound still playing from an earlier action is stopped when a new drag
            // begins.
            if (!string.IsNullOrEmpty(currentSound))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }

            // A pending coroutine stored in the inherited ie field is stopped, and ieCallBack, if
            // set, is invoked.
            if (ie != null || ieCallBack != null)
            {
                StopCoroutine(ie);
                if (ieCallBack != null)
                {
                    ieCallBack();
                }
            }
        }

        public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
        }

        public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
        {
            // Only item 13 reacts to hovering. Over a collider named coffee whose sibling water's
            // first child is still hidden, it pours once and stops scanning.
            for (var i = 0; i < colls.Length; i++)
            {
                //倒水给瓶子加水
                if (colls[i] && colls[i].transform.parent.gameObject && transform.name == "13" &&
                    colls[i].transform.name == "coffee")
                {
                    // A hidden first child under water marks the container as unfilled, so a
                    // container that is already filled is not poured into again.
                    if (colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf == false)
                    {
                        // The local coroutine captures the loop variable i. The break right after
                        // StartCoroutine keeps i fixed at the matched index, which the code after
                        // the yield still reads.
                        StartCoroutine(oncoll());

                        IEnumerator oncoll()
                        {
                            // The pour locks everything involved: this item's drag, the target's
                            // collider and the container's own DragTool drag are all disabled so
                            // nothing can be moved away mid-pour.
                            uiController.isDraging = false;
                            drag.enabled = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            //停止倒水
                            var daoshui = colls[i].transform.parent.GetComponent<DragTool>();
                            daoshui.drag.enabled = false;
                            // The item is reparented to cont and placed -0.7 world units left and
                            // 0.6 up from the target.
                            transform.SetParent(cont);
                            transform.position = colls[i].transform.position + new Vector3(-0.7f, 0.6f, 0);
                            transform.Find("1_1").gameObject.SetActive(true);
                            // Util.PlayMusic reports the sound handle through the callback, and
                            // the handle is stored so it can be stopped after the pour.
                            Util.PlayMusic("water faucet", (str) => { currentSound = str; });
                            // The container's water is shown and faded to full alpha over 2
                            // seconds, which matches the 2-second wait that follows.
                            colls[i].transform.parent.Find("water").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
                            yield return new WaitForSeconds(2f);
                            if (string.IsNullOrEmpty(currentSound) == false)
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }

                            // After the pour the item is restored: spout straightened, 1_1 hidden,
                            // container drag and collider back on, physics unfrozen and drag
                            // enabled again.
                            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.05f);
                            transform.Find("1_1").gameObject.SetActive(false);
                            daoshui.drag.enabled = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            rb.constraints = RigidbodyConstraints2D.None;
                            rb.simulated = true;
                            col.enabled = true;
                            image.raycastTarget = true;
                            drag.enabled = true;
                            transform.localScale = Vector3.one;
                            Util.PlaySoundName("Drag2", 1f);
                        }

                        break;
                    }
                }
            }
        }

        public override void OnHoverColliderOutAction(UGUIDrag aDrag)
        {
            // Leaving a hover target stops the pour sound and hides the pDrop and Smoke children
            // if present.
            if (string.IsNullOrEmpty(currentSound) == false)
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }

            if (transform.Find("pDrop"))
            {
                transform.Find("pDrop").gameObject.SetActive(false);
            }

            if (transform.Find("Smoke"))
            {
                transform.Find("Smoke").gameObject.SetActive(false);
            }
        }

        public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
        {
            if (string.IsNullOrEmpty(currentSound) == false)
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }

            // Walks the colliders under the drop point in order. The hand, eat, head and home
            // rules break out of the loop on a match, and the Content1 checks return at once. The
            // trash rule only sets nowCollider and keeps scanning.
            for (var i = 0; i < colls.Length; i++)
            {
                if (colls[i] && colls[i].transform.parent.gameObject)
                {
                    //穿手上东西
                    if (canHand)
                    {
                        // Hand drops need canHand and a collider named HandL or HandR. Hands on a
                        // character under Content1 are not valid targets, so the method returns
                        // without any effect.
                        if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                        {
                            if (colls[i].transform.parent.parent.name == "Content1")
                            {
                                return;
                            }

                            // The player component sits on the hand's parent.
                            var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            //清空物品
                            if (colls[i].transform.childCount == 1)
                            {
                                var tran = colls[i].transform.GetChild(0);
                                tran.SetParent(cont);
                                if (tran.GetComponent<DragTool>())
                                {
                                    var tool = tran.GetComponent<DragTool>();
                                    tool.rb.constraints = RigidbodyConstraints2D.None;
                                    tool.col.enabled = true;
                                    tool.rb.simulated = true;
                                    tool.state = null;
                                    tool.owner = null;
                                    tool.nowCollider = null;
                                }
                                else if (tran.GetComponent<DragToolCloth>())
                                {
                                    var tool = tran.GetComponent<DragToolCloth>();
                                    tool.rb.constraints = RigidbodyConstraints2D.None;
                                    tool.col.enabled = true;
                                    tool.rb.simulated = true;
                                    tool.state = null;
                                    tool.owner = null;
                                    tool.NowCollider = null;
                                }
                            }

                            // The hand becomes the drop target, state "get" marks the item as
                            // held, and player and item reference each other; OnEndDragAction then
                            // parents the item to the hand.
                            nowCollider = colls[i].transform;
                            state = "get";
                            owner.getObj = transform;
                            // this.owner is needed because the local variable owner hides the
                            // inherited field.
                            this.owner = owner;
                            // The grab animation depends on posture and the other hand. Sitting
                            // uses 15 or 16 for the left or right hand alone and 17 when the other
                            // hand is full; otherwise 11, 12 and 13 play the same roles. For
                            // example, a standing player with HandR full catching in HandL plays
                            // 13.
                            if (owner.state == "sit")
                            {
                                if (colls[i].transform.name == "HandL")
                                {
                                    if (owner.handR.childCount == 0)
                                    {
                                        owner.modelSpine.PlayAnim(15, false);
                                    }
                                    else
                                    {
                                        owner.modelSpine.PlayAnim(17, false);
                                    }
                                }
                                else
                                {
                                    if (owner.handL.childCount == 0)
                                    {
                                        owner.modelSpine.PlayAnim(16, false);
                                    }
                                    else
                                    {
                                        owner.modelSpine.PlayAnim(17, false);
                                    }
                                }
                            }
                            else
                            {
                                if (colls[i].transform.name == "HandL")
                                {
                                    if (owner.handR.childCount == 0)
                                    {
                                        owner.modelSpine.PlayAnim(11, false);
                                    }
                                    else
                                    {
                                        owner.modelSpine.PlayAnim(13, false);
                                    }
                                }
                                else
                                {
                                    if (owner.handL.childCount == 0)
                                    {
                                        owner.modelSpine.PlayAnim(12, false);
                                    }
                                    else
                                    {
                                        owner.modelSpine.PlayAnim(13, false);
                                    }
                                }
                            }

                            break;
                        }
                    }

                    //喂食
                    if (canEat || canDrink)
                    {
                        // Feeding needs canEat or canDrink and a collider named Head. Characters
                        // under Content1, and characters whose Anim child carries a BabySpine, are
                        // skipped by returning.
                        if (colls[i].transform.name == "Head")
                        {
                            if (colls[i].transform.parent.parent.name == "Content1")
                            {
                                return;
                            }

                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                return;
                            }

                            // An item with a water child needs at least one active child under it.
                            // j reaches childCount only when every child is hidden, and then the
                            // drop is ignored.
                            if (transform.Find("water"))
                            {
                                int j = 0;
                                for (j = 0; j < transform.Find("water").childCount; j++)
                                {
                                    if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                    {
                                        break;
                                    }
                                }

                                if (j == transform.Find("water").childCount)
                                {
                                    return;
                                }
                            }

                            StartCoroutine(eat());

                            IEnumerator eat()
                            {
                                // The item is parked: raycasts off, nowCollider set to cont so
                                // OnEndDragAction reparents it there, and isMiddle false so it
                                // keeps its world position instead of snapping to local zero.
                                image.raycastTarget = false;
                                nowCollider = cont;
                                isMiddle = false;
                                // The head collider and the player's drag are disabled, and the
                                // player is locked until the eating finishes.
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                                var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                owner.drag.enabled = false;
                                owner.isLocked = true;
                                // pos is the offset from the item's pos marker to its pivot, so
                                // placing the item at Head plus pos puts the marker on the head. A
                                // sitting player lowers it by another 0.2 world units.
                                var pos = Vector3.zero;
                                if (transform.Find("pos"))
                                {
                                    pos = transform.position - transform.Find("pos").position;
                                }

                                if (owner.state == "sit")
                                {
                                    pos += new Vector3(0, -0.2f, 0);
                                }

                                transform.position = colls[i].transform.position + pos;
                                rb.simulated = false;
                                col.enabled = false;
                                drag.enabled = false;
                                // The player shows emoji 0 and plays the particle_eat effect on
                                // the head's parent.
                                colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0);
                                colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
                                // Food plays eat_cream and either fades its water or shrinks to
                                // zero over 2 seconds. Drink plays Drink2 and drains each active
                                // water child in turn.
                                if (canEat)
                                {
                                    Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
                                    if (transform.Find("water"))
                                    {
                                        transform.Find("water").GetComponent<Image>().DOFade(0f, 2f);
                                    }
                                    else
                                    {
                                        transform.DOScale(0, 2f);
                                    }
                                }
                                else
                                {
                                    Util.PlayMusic("Drink2", (str) => { currentSound = str; });
                                    if (transform.Find("water"))
                                    {
                                        // Each active child is faded and hidden after a one-second
                                        // wait. With two active children the drink takes 2 seconds
                                        // before the shared 2-second wait, 4 seconds in all.
                                        for (int j = 0; j < transform.Find("water").childCount; j++)
                                        {
                                            if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                            {
                                                transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0f, 2f);
                                                yield return new WaitForSeconds(1f);
                                                transform.Find("water").GetChild(j).gameObject.SetActive(false);
                                            }
                                        }
                                    }
                                }


                                // After the shared wait the eat animation plays, the sound is
                                // stopped, and the player and head collider are released.
                                yield return new WaitForSeconds(2f);
                                owner.PlayEatAnim(false);
                                if (string.IsNullOrEmpty(currentSound) == false)
                                {
                                    AudioManager.Instance.StopMusicByGUID(currentSound);
                                    currentSound = null;
                                }

                                owner.drag.enabled = true;
                                owner.isLocked = false;
                                image.raycastTarget = true;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                                // Eaten items are sent home at once by ResetPosition and
                                // LoadPosition. After 10 seconds they regain full scale and an
                                // opaque white water image.
                                if (canEat)
                                {
                                    ResetPosition();
                                    LoadPosition();
                                    yield return new WaitForSeconds(10f);
                                    transform.localScale = Vector3.one;
                                    if (transform.Find("water"))
                                    {
                                        transform.Find("water").GetComponent<Image>().color = Color.white;
                                    }
                                }
                                else
                                {
                                    // Drinks stay in the scene: they are reparented under cont and
                                    // made dynamic again, and the code yields one frame before
                                    // physics and the collider are switched back on.
                                    drag.enabled = true;
                                    transform.SetParent(cont.transform);
                                    transform.SetSiblingIndex(-1);
                                    rb.bodyType = RigidbodyType2D.Dynamic;
                                    rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                                    
                                    rb.constraints = RigidbodyConstraints2D.None;
                                    rb.simulated = true;
                                    rb.simulated = false;
                                    yield return 0;
                                    rb.bodyType = RigidbodyType2D.Dynamic;
                                    rb.constraints = RigidbodyConstraints2D.None;
                                    rb.simulated = true;
                                    col.enabled = true;
                                    Util.PlaySoundName("Drag2", 1f);
                                    // Items 57, 57_1 and any name starting with 56 refill after 10
                                    // seconds: their first water child is shown and faded in over
                                    // 2 seconds. The length check keeps Substring(0, 2) from
                                    // throwing on one-character names.
                                    if (transform.name == "57" || transform.name == "57_1" ||
                                        (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "56"))
                                    {
                                        yield return new WaitForSeconds(10f);
                                        transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                        transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
                                    }
                                }
                            }

                            break;
                        }
                    }

                    // Any item except 65 dropped on trash targets the trash and shrinks to zero
                    // over 2 seconds. Scanning continues, so a later match can still replace
                    // nowCollider.
                    if (colls[i].transform.name == "trash" && transform.name != "65")
                    {
                        nowCollider = colls[i].transform;
                        transform.DOScale(0, 2f);
                        Util.PlaySoundName("swipe5", 1f);
                    }

                    // Only these four accessories can be worn, and only on a Head collider.
                    if (transform.name == "22_1" || transform.name == "22_2" || transform.name == "22_3"/*发卡*/ ||
                        transform.name == "42"/*四叶草*/)
                    {
                        if (colls[i].transform.name == "Head")
                        {
                            //非玩家身上
                            if (colls[i].transform.parent.parent.name == "Content1")
                            {
                                return;
                            }

                            // As in the other rules, the break after StartCoroutine keeps i valid
                            // for the coroutine and the sprite callbacks that read colls[i] later.
                            StartCoroutine(one());

                            IEnumerator one()
                            {
                                // An accessory already on the head is ejected: it is reactivated,
                                // placed 1 unit to the right, given its physics, collider, raycast
                                // and drag back, and parented to cont.
                                if (colls[i].transform.childCount != 0)
                                {
                                    var tran = colls[i].transform.GetChild(0);
                                    tran.gameObject.SetActive(true);
                                    tran.position = colls[i].transform.position + new Vector3(1, 0, 0);
                                    tran.GetComponent<Rigidbody2D>().simulated = true;
                                    tran.GetComponent<BoxCollider2D>().enabled = true;
                                    tran.GetComponent<Image>().raycastTarget = true;
                                    tran.GetComponent<UGUIDrag>().enabled = true;
                                    tran.GetComponent<Rigidbody2D>().gravityScale = 1f;
                                    tran.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                                    tran.SetParent(cont);
                                }

                                // The new item is frozen at the head. The head collider, the
                                // player's drag and the scroll view are disabled so nothing moves
                                // during the short wait.
                                nowCollider = colls[i].transform;
                                col.enabled = false;
                                GetComponent<Rigidbody2D>().gravityScale = 0;
                                drag.enabled = false;
                                
                                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                                rb.simulated = false;
                                uiController.isDraging = false;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                                cont3.GetComponent<ScrollRect>().enabled = false;
                                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;

                                GetComponent<Rigidbody2D>().gravityScale = 0;
                                transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                                // After 0.05 seconds gravity is restored, a sound plays and the
                                // player shows its logo particle.
                                yield return new WaitForSeconds(0.05f);
                                GetComponent<Rigidbody2D>().gravityScale = 1;
                                Util.PlaySoundName("eye wink", 1f);
                                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                                // Each accessory name maps to one sprite path. A loaded sprite
                                // replaces bone slot 0 on the player's model and is enabled; the
                                // dragged item is hidden whether or not the sprite loads.
                                if (transform.name == "42")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level12/Texture/CreatePerson/hairpin/18.png",
                                        (sprite) =>
                                        {
                                            if (sprite != null)
                                            {
                                                var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                                owner.modelSpine.ChangeBone(0, sprite);
                                                owner.modelSpine.SetEnable(0, true);
                                            }
                                        }, 12);
                                    transform.gameObject.SetActive(false);
                                }

                                if (transform.name == "22_1")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level12/Texture/CreatePerson/hairpin/28.png",
                                        (sprite) =>
                                        {
                                            if (sprite != null)
                                            {
                                                var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                                owner.modelSpine.ChangeBone(0, sprite);
                                                owner.modelSpine.SetEnable(0, true);
                                            }
                                        }, 12);
                                    transform.gameObject.SetActive(false);
                                }

                                if (transform.name == "22_2")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level12/Texture/CreatePerson/hairpin/29.png",
                                        (sprite) =>
                                        {
                                            if (sprite != null)
                                            {
                                                var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                                owner.modelSpine.ChangeBone(0, sprite);
                                                owner.modelSpine.SetEnable(0, true);
                                            }
                                        }, 12);
                                    transform.gameObject.SetActive(false);
                                }

                                if (transform.name == "22_3")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level12/Texture/CreatePerson/hat/11.png",
                                        (sprite) =>
                                        {
                                            if (sprite != null)
                                            {
                                                var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                                owner.modelSpine.ChangeBone(0, sprite);
                                                owner.modelSpine.SetEnable(0, true);
                                            }
                                        }, 12);
                                    transform.gameObject.SetActive(false);
                                }

                                // The player's drag, the head collider and the scroll view are
                                // switched back on after the accessory is applied.
                                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                                cont3.GetComponent<ScrollRect>().enabled = true;
                            }

                            break;
                        }
                    }

                    // Dropping back on the original parent targets it, and OnEndDragAction then
                    // sends the item home.
                    if (colls[i].transform == preParent)
                    {
                        nowCollider = preParent;
                        break;
                    }
                }
            }
        }

        public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
        {
            SendEvt();
            MainAppUtil.Instance.CheckRateUs();
            Util.PlaySoundName("Drag2", 1f);
            uiController.isDraging = false;
            // Physics stays off for a targeted drop; the untargeted branch below turns it back on.
            rb.simulated = false;
            // With a target, the item is reparented while keeping its world position. isMiddle,
            // true unless the eat path cleared it, centres the item on the target, and a held item
            // is then shifted by minus its pos_1 offset. For example, pos_1 at (10, -5) gives a
            // local position of (-10, 5).
            if (nowCollider != null)
            {
                transform.SetParent(nowCollider);
                if (isMiddle)
                {
                    transform.localPosition = Vector3.zero;
                    if (state == "get" && transform.Find("pos_1"))
                    {
                        transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x,
                            -transform.Find("pos_1").localPosition.y, 0);
                    }
                }

                // A drop on the home parent deletes the saved record and restores the home slot.
                if (nowCollider == preParent)
                {
                    ResetPosition();
                    LoadPosition();
                }

                CheckTriggerEvent();
            }

            else
            {
                // With no target, the item becomes a loose body under cont. Every Rigidbody2D in
                // it, itself included, may move but not rotate, and its x is clamped between the
                // checkL and checkR markers.
                transform.SetParent(cont);
                transform.SetSiblingIndex(-2);
                rb.simulated = true;
                col.enabled = true;
                foreach (var t in GetComponentsInChildren<Rigidbody2D>())
                {
                    t.constraints = RigidbodyConstraints2D.FreezeRotation;
                }

                if (transform.position.x < uiController.checkL.position.x)
                {
                    transform.position = new Vector3(uiController.checkL.position.x, transform.position.y,
                        transform.position.z);
                }

                if (transform.position.x > uiController.checkR.position.x)
                {
                    transform.position = new Vector3(uiController.checkR.position.x, transform.position.y,
                        transform.position.z);
                }
            }

            // The drag effect and its first Particle2DUGUI found in the children are stopped and
            // hidden.
            if (transform.Find("dragEffect"))
            {
                if (GetComponentInChildren<Particle2DUGUI>())
                {
                    GetComponentInChildren<Particle2DUGUI>().Stop();
                }

                transform.Find("dragEffect").gameObject.SetActive(false);
            }

            if (transform.name == "13")
            {
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.05f);
                transform.Find("1_1").gameObject.SetActive(false);
            }

            // Reset for the next drag. isMiddle returns to true, so the eat path's override lasts
            // for one drop only.
            nowCollider = null;
            isMiddle = true;
        }

        public override void TriggerEnter(Transform tran, string colLayer)
        {
            // When CheckLayerRight rejects the layer, only layer 99 has an effect. The item is
            // parented beside the trigger, stopped, shown with a water effect and an sw overlay,
            // and bobs 20 units down and back in an endless yoyo loop.
            if (CheckLayerRight(colLayer) == false)
            {
                if (colLayer == "99")
                {
                    transform.SetParent(tran.parent);
                    StopMove();
                    uiController.ShowWaterEffect(transform);
                    if (transform.Find("sw"))
                    {
                        transform.Find("sw").gameObject.SetActive(true);
                    }
                    else
                    {
                        // Items without their own sw child get a copy of the controller's sw sized
                        // to them: child 1 gets width plus 20 and half the height, and line gets
                        // width plus 10. A 100 by 60 item gives 120 by 30 and 110.
                        GameObject go = Instantiate(uiController.transform.Find("sw").gameObject);
                        go.gameObject.name = "sw";
                        go.transform.SetParent(transform);
                        go.transform.localScale = Vector3.one;
                        go.transform.localEulerAngles = Vector3.zero;
                        go.transform.localPosition = Vector3.zero;
                        go.gameObject.SetActive(true);
                        go.transform.Find("1").GetComponent<RectTransform>().SetWidth(
                            transform.GetComponent<RectTransform>().rect.width + 20);
                        go.transform.Find("1").GetComponent<RectTransform>()
                            .SetHeight(transform.GetComponent<RectTransform>().rect.height / 2f);
                        go.transform.Find("line").GetComponent<RectTransform>().SetWidth(
                            transform.GetComponent<RectTransform>().rect.width + 10);
                    }

                    transform.DOLocalMoveY(-20, 2f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1,
                        LoopType.Yoyo);
                }

                return;
            }

            // Layer 2 turns simulation off and the collider on before the usual settle steps.
            if (colLayer == "2")
            {
                GetComponent<Rigidbody2D>().simulated = false;
                GetComponent<BoxCollider2D>().enabled = true;
            }

            // An accepted trigger parents the item beside it, runs the trigger check, stops the
            // item and plays the bounce.
            transform.SetParent(tran.parent);
            CheckTriggerEvent(tran);
            StopMove();
            Jump();
        }

        public override void StopMove()
        {
            // Returns the item from DragLayer to the UI layer and freezes it in place. The s child
            // is shown if present.
            gameObject.layer = LayerMask.NameToLayer("UI");
            rb.velocity = Vector2.zero;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            col.enabled = false;
            if (transform.Find("s"))
            {
                transform.Find("s").gameObject.SetActive(true);
            }
        }

        private void Jump()
        {
            // Does nothing while a bounce is already running.
            if (isJump) return;
            // y is raised to -4.2 world units when below -4.3, and under cont the local y is kept
            // at -430 or above.
            if (transform.position.y < -4.3)
            {
                transform.SetPosY(-4.2f);
            }

            if (transform.parent == cont)
            {
                if (transform.localPosition.y < -430)
                {
                    transform.SetLocalPosY(-430);
                }
            }


            transform.localScale = new Vector3(1, 1, 1);
            isJump = true;
            transform.localEulerAngles = Vector3.zero;
            // The item rises 45, drops 45, rises 15 and drops 15 relative units over 0.65 seconds,
            // ending where it started; only then is isJump cleared.
            transform.DOLocalMoveY(45f, 0.2f).SetRelative()
                .OnComplete(() =>
                {
                    transform.DOLocalMoveY(-45, 0.15f)
                        .SetRelative()
                        .OnComplete(() =>
                        {
                            transform.DOLocalMoveY(15f, 0.15f).SetRelative().OnComplete(() =>
                            {
                                transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() => { isJump = false; });
                            });
                        });
                });
        }


        public override void ResetPosition()
        {
            // Deletes this item's saved record and clears the cached state. Drag is enabled again
            // so the item can be picked up.
            SQLite.Instance.Delete(uiController.AppId, GetPreKey());
            msg = null;
            nowParent = null;

            drag.enabled = true;
        }

        /// <summary>
        /// Builds the key from the item name and its ancestors below Content; for example,
        /// Content/Shelf/Cup gives Shelf/Cup. The climb stops after 20 levels. If Content is not
        /// reached, or the item has no parent, preKey is returned unchanged.
        /// </summary>
        private string GetPreKey()
        {
            if (string.IsNullOrEmpty(preKey) == false)
            {
                return preKey;
            }

            string key = gameObject.name;
            Transform parent = transform.parent;
            if (parent)
            {
                for (int i = 0; i < 20; i++)
                {
                    if (parent.name != "Content")
                    {
                        key = parent.name + "/" + key;
                        parent = parent.parent;
                    }
                    else
                    {
                        preKey = key;
                        return preKey;
                    }
                }
            }

            return preKey;
        }

        /// <summary>
        /// Stores parentKey, x, y, z and sibling index under GetPreKey. For example, under
        /// Content/Shelf at (10, -5, 0) with index 2, the value is Shelf/,10,-5,0,2. If Content is
        /// not reached within 20 levels, the previous parentKey is written.
        /// </summary>
        public override void SavePosition()
        {
            Transform parent = transform.parent;
            string parentName = "";
            Transform tran = transform.parent;
            for (int i = 0; i < 20; i++)
            {
                if (tran.name != "Content")
                {
                    parentName = tran.name + "/" + parentName;
                    tran = tran.parent;
                }
                else
                {
                    parentKey = parentName;
                    break;
                }
            }

            Vector3 local = transform.localPosition;
            string[] strings = new string[]
                {parentKey, local.x.ToString(), local.y.ToString(), local.z.ToString(),
                    transform.GetSiblingIndex().ToString()};

            string infos = string.Join(",", strings);
            SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), infos);
            nowParent = parent;
            // When isReset is set, the record just written is deleted at once and the flag is
            // cleared.
            if (isReset)
            {
                ResetPosition();
                isReset = false;
            }
        }

        public override void PreLoadPosition()
        {
        }

        /// <summary>
        /// Restores the home slot captured in Awake; no saved record is read.
        /// </summary>
        public override void LoadPosition()
        {
            transform.SetParent(preParent);
            transform.localPosition = preLocalPositon;
            transform.SetSiblingIndex(preSiblingIndex);
        }

        public override void CheckTriggerEvent(Transform tran = null)
        {
            // Hides the pDrop and Smoke children before checking the destination.
            if (transform.Find("pDrop"))
            {
                transform.Find("pDrop").gameObject.SetActive(false);
            }

            if (transform.Find("Smoke"))
            {
                transform.Find("Smoke").gameObject.SetActive(false);
            }

            // The parent checked is the item's own parent, or the trigger's parent when a trigger
            // is passed. Item 101 under xue shows its sp child.
            Transform parent = tran == null ? transform.parent : tran.parent;

            if (transform.name == "101" && parent.name == "xue")
            {
                transform.Find("sp").gameObject.SetActive(true);
            }
        }
    }
