/*
 * Drives one draggable item in a UGUI drag-and-drop scene. UGUIDrag events, wired up in Awake,
 * feed the overridden DragTool handlers. During a drag, OnDropColliderAction scans the colliders
 * under the item and either sets nowCollider (and sometimes state and owner) or starts a coroutine
 * that takes over the item. OnEndDragAction then parents the item to nowCollider, or, with no
 * target, drops it back into the scroll content with physics on. TriggerEnter handles physics
 * landings on accepted layers or on layer "99". Saved positions go to SQLite under a key built
 * from the item's path below "Content", while LoadPosition restores the place captured in Awake.
 * Many branches key off the GameObject name or its first two characters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Overrides the DragTool hooks. Inherited members such as rb, col, drag, state, owner,
/// nowCollider, isMiddle and the can* flags are assigned in Awake and in the drag handlers below.
/// </summary>
public class DragToolLevel8 : DragTool
{
    private bool isDraw;
    /// <summary>
    /// Guards Jump so a second bounce cannot start while the four-step tween chain is still
    /// running. OnBeginDragAction clears it.
    /// </summary>
    bool isJump;
    /// <summary>
    /// GUID of a looping sound, delivered by the Util.PlayMusic callback. Each place that stops it
    /// calls StopMusicByGUID and then nulls the field, so the same sound is not stopped twice.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Separate handle for the sound of item "115". It is started in OnBeginDragAction and stopped
    /// only in OnEndDragAction, so the hover and drop handlers, which clear currentSound, leave it
    /// playing for the whole drag.
    /// </summary>
    public string currentSound1;
    /// <summary>
    /// Scroll view content found in Awake. It is the default parent for loose items and for items
    /// released by coroutines.
    /// </summary>
    private Transform cont;
    private Transform cont2;
    private Transform cont3;
    /// <summary>
    /// Cleared in ResetPosition together with nowParent.
    /// </summary>
    private string[] msg;

    /// <summary>
    /// Parent recorded by the last SavePosition call; ResetPosition clears it.
    /// </summary>
    private Transform nowParent;
    /// <summary>
    /// Cached result of GetPreKey. Once it is non-empty it is never rebuilt, so later reparenting
    /// does not change the storage key.
    /// </summary>
    private string preKey;
    /// <summary>
    /// Parent path computed in SavePosition, with a trailing slash, and written as the first field
    /// of the saved value.
    /// </summary>
    private string parentKey;
    private bool IsSaoMiao;
    /// <summary>
    /// Endless up-and-down bob started on landing in layer "99". It is killed when a drag begins
    /// and before any new bob starts, so two loops never stack.
    /// </summary>
    private Tween waterTween;

    /// <summary>
    /// Caches components and the original parent, local position and sibling index before any
    /// handler runs. LoadPosition restores exactly these three values.
    /// </summary>
    private void Awake()
    {
        // Splits the comma-separated ColLayers string, so "3,5" gives two accepted layer names.
        ColLayer = ColLayers.Split(',');
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // Captured in Awake, so it reflects the scene layout before Start calls LoadPosition and
        // before any drag.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // Looked up by full hierarchy path. If any name on the path differs, Find returns null and
        // reading .transform throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;

        // Handlers are added with += in Awake. Nothing shown here removes them.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    // Start is called before the first frame update
    private void Start()
    {
        // uiController is only found in Start, so handlers that touch it rely on Start having run.
        // The two calls then put the item back at its Awake place on every start.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();
        LoadPosition();
    }

    private void pricessworld()
    {
        int index = 111;
        if (index != 1 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 &&
            index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 &&
            index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 &&
            index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2 && index != 2)
        {
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Runs ahead of OnBeginDragAction. It resets the scale and, for item "16_2", rotates the first
    /// child of sibling "16_3" back to zero over 0.3s. This only happens when that child's world
    /// euler angles equal (0,0,20), which Unity's Vector3 == tests with a small tolerance.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        if (transform.name == "16_2")
        {
            if (transform.parent.Find("16_3") && transform.parent.Find("16_3").GetChild(0).eulerAngles == new Vector3(0,0,20))
            {
                transform.parent.Find("16_3").GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            }
        }
    }

    /// <summary>
    /// Prepares the item for carrying. It freezes and isolates the body, cancels the water bob,
    /// forgets the previous target, plays the owner's release animation if the item was held, and
    /// undoes the per-item poses set on drop or release.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        // FreezeAll with simulated left on keeps the body in the physics world but unable to move.
        // The collider is switched off a few lines below so the carried item hits nothing.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        waterTween?.Kill();
        waterTween = null;
        // Cleared so that a target from an earlier drag cannot be reused. OnDropColliderAction
        // sets it again for this drag.
        nowCollider = null;
        Util.PlaySoundName("Drag1", 1.0f, 0f);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        // Carried items sit on DragLayer; StopMove puts them back on UI.
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // State "get" means the item was placed in a character's hand by OnDropColliderAction, and
        // owner is that character. The animation index depends on owner.state ("sit" or anything
        // else) and on the hand child counts. The checks are separate ifs, so the last one that
        // matches wins: for a sitting owner whose handR has one child, 16 is played last.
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

        // Cleared here, so the item no longer counts as held even if the drop finds no new target.
        state = null;
        // Each named child effect is toggled only if it exists. "dragEffect" is shown while
        // carrying and hidden again in OnEndDragAction; "sw" and "s" are hidden, and TriggerEnter
        // and StopMove show them again.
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

        // Stops a loop left over from an earlier eat, drink or hover, so it does not keep playing
        // while the item is carried.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // A coroutine stored in the base field ie is stopped, and its callback ieCallBack is run,
        // so whatever that callback does still happens when the drag cuts the coroutine short.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }
        // Per-name resets. Children are rotated back to zero from the angles set when the item was
        // dropped or released.
        if (transform.name == "16_3")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }
        // Item "32": child 0 is turned back from the -45 tilt applied on release, and child 1 is
        // shown only while carried. OnEndDragAction and the Vacuum coroutine hide it again.
        if (transform.name == "32")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            transform.GetChild(1).gameObject.SetActive(true);
        }

        // Item "115" shows its Pen child and starts the "Butter spray" loop. The callback stores
        // the GUID in currentSound1 for OnEndDragAction to stop.
        if (transform.name == "115")
        {
            transform.Find("Pen").gameObject.SetActive(true);
           
            Util.PlayMusic("Butter spray", (str) =>
            {
                currentSound1 = str;
            });
        }
        // Undoes the hand-specific rotation and offset that the hand branch of
        // OnDropColliderAction gave item "56".
        if (transform.name == "56")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        }

        // Undoes the 180 degree Y flip and the -10 x shift applied to item "24" in the left hand.
        if (transform.name == "24")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(1).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(1).localPosition = new Vector3(0, 0, 0);
        }

        // Each alternative checks Length before Substring, so one-character names such as "7" fail
        // safely instead of throwing. Because && binds tighter than ||, "16_3", "47" and "169" all
        // match. Child 0 is recentred to undo the ±10 offset applied in a hand.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "16" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "17" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "47") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "71") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69")))
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        }
        // Items "18", "18_1" and "18_2" return to their carried size: child at half scale and rect
        // 100×100. Dropping them on a head sets full scale and 200×200.
        if (transform.name == "18" || transform.name == "18_1" || transform.name == "18_2")
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100, 100);
        }
        
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    /// <summary>
    /// While hovering, only item "32" over a collider named "Green" reacts. A coroutine takes the
    /// item over for two seconds and then drops it beside the target. The method returns right
    /// after starting it, so only the first matching collider counts.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            // colls[i] uses Unity's destroyed-object test. Reading parent.gameObject requires the
            // collider to have a parent.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (transform.name == "32" && colls[i].transform.name == "Green")
                {
                    StartCoroutine(Vacuum());
                    // The local iterator captures the loop variable i. Because the method returns
                    // at once after StartCoroutine, i stays at this index while the coroutine
                    // waits.
                    IEnumerator Vacuum()
                    {
                        Util.PlaySoundName("watering plant");
                        // Item collider, physics and drag are switched off so it cannot be grabbed
                        // or fall during the two seconds. The Green collider is disabled so the
                        // hover cannot start a second Vacuum.
                        col.enabled = false;
                        rb.gravityScale = 0;
                        rb.constraints = RigidbodyConstraints2D.FreezeAll;
                        rb.simulated = false;
                        // Reported as no longer dragging, because the coroutine now owns the item.
                        uiController.isDraging = false;
                        drag.enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        // Parented into cont and placed 0.5 right and 1.2 up from the target in
                        // world units. The sibling "1_1" is shown for the two-second wait.
                        transform.SetParent(cont);
                        transform.position = colls[i].transform.position + new Vector3(0.5f, 1.2f, 0);
                        colls[i].transform.parent.Find("1_1").gameObject.SetActive(true);
                        yield return new WaitForSeconds(2f);
                        colls[i].transform.parent.Find("1_1").gameObject.SetActive(false);
                      

                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }

                        // Gives the same -45 tilt and hidden child 1 as a normal release. The item
                        // is then moved to (1,-0.5) from the target with gravity 1 and no
                        // constraints so it falls, and the target collider is turned back on.
                        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -45), 0.3f);
                        transform.GetChild(1).gameObject.SetActive(false);
                        transform.position = colls[i].transform.position + new Vector3(1, -0.5f, 0);
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

                        rb.gravityScale = 1;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        // Restores raycasts and drag so the item can be picked up again.
                        image.raycastTarget = true;
                        drag.enabled = true;
                        transform.localScale = Vector3.one;
                        col.enabled = true;

                        Util.PlaySoundName("Drag2");

                    }

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Leaving a collider stops the current loop and hides the "pDrop" and "Smoke" children.
    /// CheckTriggerEvent hides the same pair.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (!string.IsNullOrEmpty(currentSound))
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

    /// <summary>
    /// Chooses where the item goes by scanning the colliders under it in order. Per collider, the
    /// hand branch (if canHand) runs first, then the head branch (if canEat or canDrink), then the
    /// name-based targets. Branches that return end the whole scan. The simple ones, such as
    /// BookRoom, PenBox, trash and the baby rooms, only set nowCollider and keep scanning, so a
    /// later collider can overwrite it. OnEndDragAction parents the item to the nowCollider chosen
    /// here and then clears it.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Any hover loop is stopped before a new target starts its own sound.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (canHand)
                {
                    //抱起
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // A hand whose character sits under an object named "Content1" is refused.
                        // The return ends the scan, so no other collider is tried.
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        // Item "56" gets a per-hand pose: left hand 80 degrees with offset
                        // (30,-35), right hand 0 degrees with offset (-50,-50). OnBeginDragAction
                        // resets both.
                        if (transform.name == "56" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 80);
                            transform.GetChild(0).localPosition = new Vector3(30, -35, 0);
                        }else if (transform.name == "56" && colls[i].transform.name == "HandR")
                        {
                            transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                            transform.GetChild(0).localPosition = new Vector3(-50, -50, 0);
                        }

                        // Item "24" in the left hand has both children flipped 180 degrees around
                        // Y, and child 1 shifted -10 on x.
                        if (transform.name == "24" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 180f, 0), 0.1f);
                            transform.GetChild(1).DOLocalRotate(new Vector3(0, 180f, 0), 0.1f);
                            transform.GetChild(1).localPosition = new Vector3(-10, 0, 0);
                        }

                        // Same prefix test as in OnBeginDragAction. Child 0 is shifted +10 on x in
                        // the left hand and -10 in the right; pickup recentres it.
                        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "16" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "17" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "47") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "71") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69")))
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                transform.GetChild(0).localPosition = new Vector3(10, 0, 0);
                            }
                        }
                        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "16" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "17" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "47") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "71") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69")))
                        {
                            if (colls[i].transform.name == "HandR")
                            {
                                transform.GetChild(0).localPosition = new Vector3(-10, 0, 0);
                            }
                        }
                        // The DragToolPlayer on the hand's parent becomes the owner of the item.
                        var tempDrag = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // A hand keeps one item. An item already in it is moved into cont and has
                        // its physics turned on and its state, owner and target cleared, so it
                        // falls out. DragTool is tested before DragToolCloth. The local drag
                        // variables shadow the field, so this item's own drag is untouched.
                        if (colls[i].transform.childCount==1)
                        {
                            var childClothes = colls[i].transform.GetChild(0);
                            childClothes.SetParent(cont);
                            if (childClothes.GetComponent<DragTool>())
                            {
                                var drag = childClothes.GetComponent<DragTool>();        
                                drag.rb.constraints = RigidbodyConstraints2D.None;
                                drag.col.enabled = true;
                                drag.rb.simulated = true;
                                drag.state = null;
                                drag.owner = null;
                                drag.nowCollider = null;
                            }else if (childClothes.GetComponent<DragToolCloth>())
                            {
                                var drag = childClothes.GetComponent<DragToolCloth>();
                                drag.rb.constraints = RigidbodyConstraints2D.None;
                                drag.col.enabled = true;
                                drag.rb.simulated = true;
                                drag.state = null;
                                drag.owner = null;
                                drag.NowCollider = null;
                            }
                          
                        }
                        // The hand becomes the target, so OnEndDragAction parents the item to it.
                        // State "get" and the owner link let the next OnBeginDragAction play the
                        // release animation.
                        nowCollider = colls[i].transform;
                        state = "get";
                        tempDrag.getObj = transform;
                        owner = tempDrag;

                        // The animation depends on posture and on whether the other hand is empty.
                        // Sitting: left alone 15, right alone 16, both 17. Otherwise: 11, 12 and
                        // 13. A standing character that already holds something in HandR and
                        // receives into HandL plays 13.
                        if (tempDrag.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (tempDrag.handR.childCount == 0)
                                {
                   
                                    tempDrag.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    tempDrag.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (tempDrag.handL.childCount == 0)
                                {
                                    tempDrag.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    tempDrag.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (tempDrag.handR.childCount == 0)
                                {
                                    tempDrag.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    tempDrag.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (tempDrag.handL.childCount == 0)
                                {
                                    tempDrag.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    tempDrag.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }

                        // The first hand accepted ends the scan.
                        return;
                    }
                }

                if (canEat || canDrink)
                {
                    //喂饭喂水
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        // A character whose Anim child has a BabySpine is refused here, and the
                        // scan ends.
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            return;
                        }
                        // An item with a "water" child can be used only while at least one of its
                        // children is active. The loop stops at the first active child; if none is
                        // active, index reaches childCount. With three inactive children, index is
                        // 3 and the method returns.
                        if (transform.Find("water"))
                        {
                            int index = 0;
                            index = 0;
                            for (; index < transform.Find("water").childCount; index++)
                            {
                                if (transform.Find("water").GetChild(index).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }

                            if (index == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }
                        // Eat runs for several seconds. The method returns right after starting
                        // it, so the captured i stays at this collider.
                        StartCoroutine(Eat());
                        IEnumerator Eat()
                        {
                            // Locks the character by disabling its head collider and drag and
                            // setting isLocked until the end. nowCollider = cont makes
                            // OnEndDragAction park the item in cont, and isMiddle false keeps the
                            // world position set below instead of centring it.
                            DragToolPlayer tempDrag = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            image.raycastTarget = false;
                            nowCollider = cont;
                            isMiddle = false;                         
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            tempDrag.drag.enabled = false;
                            tempDrag.isLocked = true;
                            // The offset places the item's "pos" child exactly on the head. With
                            // the item at (2,1) and pos at (2.3,0.8), the offset is (-0.3,0.2), so
                            // pos ends on the head's position. A sitting character adds -0.15 on
                            // y.
                            Vector3 offset = Vector3.zero;
                            if (transform.Find("pos"))
                            {
                                offset = transform.position - transform.Find("pos").position;
                            }

                            if (tempDrag.state == "sit")
                            {
                                offset += new Vector3(0, -0.15f, 0);
                            }
                            transform.position = colls[i].transform.position + offset;
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;
                            // Plays emoji 0 and the "particle_eat" particles on the character.
                            colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0);
                            colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();

                            // Eating plays "eat_cream". The whole item shrinks to zero over two
                            // seconds, or, if it has a "water" child, only that image fades out.
                            if (canEat == true)
                            {
                                Util.PlayMusic("eat_cream", (str) => { currentSound = str; });

                                if (transform.Find("water"))
                                {
                                    transform.Find("water").GetComponent<Image>().DOFade(0, 2f);
                                }
                                else
                                {
                                    transform.DOScale(0, 2);
                                }
                            }
                            else
                            {
                                // Drinking plays "Drink2", except items "22" and "23", which use
                                // "eat_cream".
                                if (transform.name != "22" && transform.name != "23")
                                {
                                    Util.PlayMusic("Drink2", (str) => { currentSound = str; });
                                }
                                else
                                {
                                    Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
                                }
                            }

                            // Each active water child fades over two seconds and is deactivated
                            // one second later. Children are handled one after another, so two
                            // active children add two seconds before the shared two-second wait.
                            if (!canEat && transform.Find("water"))
                            {
                                for (int j = 0; j < transform.Find("water").childCount; j++)
                                {
                                    if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                    {
                                        transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2f);
                                        yield return new WaitForSeconds(1);
                                        transform.Find("water").GetChild(j).gameObject.SetActive(false);
                                    }
                                }
                            }
                          

                            
                            // After the wait, the character plays its eat animation, the loop
                            // stops, and the character and its head collider are unlocked.
                            yield return new WaitForSeconds(2f);
                            tempDrag.PlayEatAnim(false);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            tempDrag.drag.enabled = true;
                            tempDrag.isLocked = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            image.raycastTarget = true;
                            // An eaten item goes back to its Awake place, with ResetPosition
                            // deleting the saved entry and LoadPosition moving it. Ten seconds
                            // later its scale and water colour come back, so it reappears.
                            if (canEat == true)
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
                                // A drunk item stays in cont and ends as a simulated Dynamic body
                                // with no constraints and its collider on. Ten seconds later the
                                // first water child is reactivated and faded in over two seconds.
                                drag.enabled = true;
                                transform.SetParent(cont.transform);
                                transform.SetSiblingIndex(-1);
                                rb.bodyType = RigidbodyType2D.Kinematic;
                                rb.constraints = RigidbodyConstraints2D.FreezePosition |
                                                 RigidbodyConstraints2D.FreezeRotation;
                                rb.constraints = RigidbodyConstraints2D.None;
                                    rb.simulated = true;
                                    rb.simulated = false;
                                    rb.bodyType = RigidbodyType2D.Dynamic;
                                    rb.constraints = RigidbodyConstraints2D.None;

                                rb.simulated = true;
                                col.enabled = true;
                                Util.PlaySoundName("Drag2");
                                if (transform.Find("water"))
                                {
                                    yield return new WaitForSeconds(10f);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2f);
                                }
                            }
                        }

                        return;
                    }
                }

                // Item "7" accepts BookRoom. There is no return, so a later collider in the array
                // can replace the target.
                if (transform.name == "7" && colls[i].transform.name == "BookRoom")
                {
                    nowCollider = colls[i].transform;
                }

                // Items prefixed "69" or "71" accept the five PenBox names only when the box is
                // empty. An occupied box returns and ends the scan.
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "71"))
                {
                    if (colls[i].transform.name == "PenBox" || colls[i].transform.name == "PenBox_1" ||
                        colls[i].transform.name == "PenBox_2" || colls[i].transform.name == "PenBox_3" ||
                        colls[i].transform.name == "PenBox_4")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                    }
                }

                // Item "58" dropped on Basket. The basket moves -400 over 0.8s, +150 over 0.5s,
                // then -150 over 0.3s, a net -400. Because nowCollider is the basket,
                // OnEndDragAction first parents the item to it. After 1.6s the coroutine moves the
                // item to cont with physics and drag back on.
                if (transform.name == "58" && colls[i].transform.name == "Basket")
                {
                    StartCoroutine(Xi());
                    IEnumerator Xi()
                    {
                        Util.PlaySoundName("xiu");
                        nowCollider = colls[i].transform;
                        drag.enabled = false;
                        colls[i].transform.DOLocalMoveY(-400, 0.8f).SetRelative().SetEase(Ease.InOutSine)
                            .SetLoops(0, LoopType.Yoyo);
                        yield return new WaitForSeconds(0.8f);
                        Util.PlaySoundName("Drag2");
                        colls[i].transform.DOLocalMoveY(150, 0.5f).SetRelative().SetEase(Ease.InOutSine)
                            .SetLoops(0, LoopType.Yoyo);
                        yield return new WaitForSeconds(0.5f);
                        colls[i].transform.DOLocalMoveY(-150, 0.3f).SetRelative().SetEase(Ease.InOutSine)
                            .SetLoops(0, LoopType.Yoyo);
                        yield return new WaitForSeconds(0.3f);
                        Util.PlaySoundName("Drag2");
                        transform.SetParent(cont);
                        drag.enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;

                        yield return new WaitForSeconds(0.01f);
                        // 0.01s later the basket is set to local position (22,0,0).
                        colls[i].transform.localPosition=new Vector3(22,0,0);
                    }

                    return;
                }


                // Items prefixed "18" dropped on an adult's head (AdultSpine) target the "mask"
                // bone transform in the fixed SkeletonUtility path. An item already there is
                // activated, placed one unit right of the head, given physics, drag and gravity 1,
                // and moved to cont. The new item then shows child 0 at (57,0), full scale, rect
                // 200×200.
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18" &&
                    colls[i].transform.name == "Head" &&
                    colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").childCount != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).position = colls[i].transform.position+new Vector3(1,0,0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).SetParent(cont);

                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0")
                        .Find("upface").Find("mask");
                    transform.GetChild(0).localPosition = new Vector3(57, 0, 0);
                    transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);
                    return;
                }
                // Baby heads (BabySpine) use "face/mouth" as the slot. The occupant is released
                // the same way, and the new item's child sits at the origin.
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18" &&
                    colls[i].transform.name == "Head" &&
                    colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").childCount != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth").GetChild(0).SetParent(cont);

                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth");
                    transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                    transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);
                    return;
                }
                // Kid heads (KidSpine) use the first child of "mask" as the slot, and the occupant
                // is that child's first child. The new item's child sits at (-15,15).
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18" &&
                 colls[i].transform.name == "Head" &&
                 colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).childCount != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0).GetChild(0).SetParent(cont);

                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face")
                        .Find("upface").Find("mask").GetChild(0);
                    transform.GetChild(0).localPosition = new Vector3(-15, 15, 0);
                    transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);
                    return;
                }
                // An item whose original parent is named "Paper", dropped on "trash", is parented
                // to the trash and shrinks to zero over two seconds. Its drag stays off.
                if (preParent.name == "Paper" && colls[i].transform.name == "trash")
                {
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.DOScale(0, 2);
                }

                // "baby" accepts sitroom_3 even when it is occupied. babyroom, sitroom, sitroom_1
                // and waterroom are accepted only when empty, and an occupied one returns and ends
                // the scan.
                if (transform.name == "baby" && colls[i].transform.name == "sitroom_3")
                {
                    nowCollider = colls[i].transform;
                }

                if (transform.name == "baby" && colls[i].transform.name == "babyroom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }

                    nowCollider = colls[i].transform;
                }

                if (transform.name == "baby")
                {
                    if (colls[i].transform.name == "sitroom" || colls[i].transform.name == "sitroom_1")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }

                        nowCollider = colls[i].transform;
                    }
                }
                if (transform.name == "baby" && colls[i].transform.name == "waterroom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }

                    nowCollider = colls[i].transform;
                }
                // Dropping back on the original parent ends the scan. OnEndDragAction sees
                // nowCollider equal to preParent and restores the Awake position.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Finishes the drag. The item goes to the chosen target, or falls loose into cont inside the
    /// checkL–checkR range. Effects are turned off, per-item release poses are applied, nowCollider
    /// is cleared and isMiddle is set back to true.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        rb.simulated = false;
        // With a target, the item becomes its child. When isMiddle is set, it is centred; a held
        // item with a "pos_1" child is then shifted by the negated local position of pos_1, so
        // pos_1 at (20,-10) gives local (-20,10).
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state=="get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }

            // Returning to the original parent restores the Awake parent, position and sibling
            // index, and drops any saved entry.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }

            // Called without tran, so CheckTriggerEvent tests the item's new parent.
            CheckTriggerEvent();
        }
        else
        {
            // With no target, the item goes into cont with physics on. Every Rigidbody2D in the
            // hierarchy, including its own, keeps only FreezeRotation, so it falls without
            // spinning.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (var rb2d in transform.GetComponentsInChildren<Rigidbody2D>())
            {
                rb2d.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // Clamps world x between checkL and checkR. With checkL at x -8 and the item at -9.5,
            // it is moved to -8 with y and z unchanged.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }

            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }

        // The drag particles are stopped before "dragEffect" is hidden.
        if (transform.Find("dragEffect"))
        {
          
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }        
            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        // Each release of item "32" tilts child 0 to -45 and hides child 1.
        if (transform.name == "32")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -45), 0.3f);
            transform.GetChild(1).gameObject.SetActive(false);
        }

        // Item "115" hides its Pen and stops the loop started at pickup.
        if (transform.name == "115")
        {
            transform.Find("Pen").gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
        }
        // Resetting both means the next drag starts with no target and with centring on; Eat turns
        // centring off only for its own drop.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Handles a physics landing on tran. An accepted layer (CheckLayerRight) parents the item to
    /// tran's parent, runs CheckTriggerEvent, stops it and bounces. Layer "99" is checked only if
    /// that test fails; it stops the item, shows the water effect and starts an endless bob.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (CheckLayerRight(colLayer))
        {
            transform.SetParent(tran.parent);
            CheckTriggerEvent(tran);
            StopMove();
            Jump();
            return;
        }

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
                // Clones the UIController's "sw" template and names it "sw" so later landings
                // reuse it. It is sized to the item: a 100×80 item gets "1" at 120×40 and "line"
                // at 110 wide.
                GameObject obj = Instantiate(uiController.transform.Find("sw").gameObject);
                obj.gameObject.name = "sw";
                obj.transform.SetParent(transform);
                obj.transform.localScale = Vector3.one;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localPosition = Vector3.zero;

                obj.gameObject.SetActive(true);
                obj.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                obj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height/2);
                obj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
            }

                // Moves -20 on local Y over two seconds and back, looping forever (-1), until a
                // drag begins.
                waterTween?.Kill();
                waterTween = transform.DOLocalMoveY(-20, 2f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Ends physics motion: UI layer, zero velocity, all constraints frozen and the collider off.
    /// It also shows the "s" child, which OnBeginDragAction hides.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2");
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;

        if (transform.Find("s"))
        {
            transform.Find("s").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets scale (items prefixed "18" also get child 0 recentred at half scale, their carried
    /// look) and clamps the position. It then plays a bounce: +45 over 0.2s, -45, +15 and -15 over
    /// 0.15s each, 0.65s in all and a net move of zero.
    /// </summary>
    void Jump()
    {
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18")
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
        }
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18")
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        transform.localScale = new Vector3(1, 1, 1);


        // The scale reset above still runs when a bounce is already in progress.
        if (isJump)
        {
            return;
        }

        // World y is floored at -4.5 once it drops below -4.6. Items in cont are also floored at
        // local y -600.
        if ((transform.position.y < -4.6f)){
            transform.SetPosY(-4.5f);
        }

        if (transform.parent == cont && (transform.localPosition.y < -600))
        {
            transform.SetLocalPosY(-600);
        }

        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() =>
                    {
                        isJump = false;
                    });
                });
            });
        });
    }

    /// <summary>
    /// Deletes the saved entry for this item's key under uiController.AppId, clears the cached
    /// fields and re-enables drag. It does not move the item; LoadPosition does that.
    /// </summary>
    public override void ResetPosition()
    {

        SQLite.Instance.Delete(uiController.AppId, this.GetPreKey());
        msg = null;
        nowParent = null;

        drag.enabled = true;
    }

    /// <summary>
    /// Joins the object name with its ancestors' names up to, but not including, the first ancestor
    /// named "Content". Item "7" under "Shelf" under "Content" gives "Shelf/7". Only a successful
    /// result is cached. With no parent, or no "Content" within 20 levels, the cached value is
    /// returned unchanged and the next call tries again.
    /// </summary>
    private string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }

        string tempStr = gameObject.name;
        Transform tempParent = transform.parent;
        if (tempParent)
        {
            for (int i = 0; i < 20; i++)
            {
                if (tempParent.name != "Content")
                {
                    tempStr = tempParent.name + "/" + tempStr;
                    tempParent = tempParent.parent;
                }
                else
                {
                    preKey = tempStr;
                    return preKey;
                }
            }
        }
        return preKey;
    }

    /// <summary>
    /// Writes "parentKey,x,y,z,sibling" under the item's key. parentKey is the parent path with a
    /// trailing slash, e.g. "Shelf/,12.5,-3,0,2", and is empty when the parent is Content. If
    /// "Content" is not reached within 20 levels, parentKey keeps its previous value.
    /// </summary>
    public override void SavePosition()
    {
        var tempParent = transform.parent;
        string tempParentKey = "";
        Transform tempTran = this.transform.parent;
        for (int i = 0; i < 20; i++)
        {
            if (tempTran.name != "Content")
            {
                tempParentKey = tempTran.name + "/" + tempParentKey;
                tempTran = tempTran.parent;
            }
            else
            {
                parentKey = tempParentKey;
                break;
            }
        }

        Vector3 vec = transform.localPosition;
        string[] str = new[] { parentKey, vec.x.ToString(), vec.y.ToString(), vec.z.ToString(), transform.GetSiblingIndex().ToString() };
        string str2 = String.Join(",", str);

        // Records the parent. When the base flag isReset is set, the entry just written is deleted
        // again and the flag is cleared.
        SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), str2);
        nowParent = tempParent;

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
    /// Ignores any saved data and restores the parent, local position and sibling index captured in
    /// Awake.
    /// </summary>
    public override void LoadPosition()
    {
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }

    /// <summary>
    /// Hides the "pDrop" and "Smoke" children, then tests the container: tran's parent when tran is
    /// given, otherwise the item's parent. TriggerEnter parents the item to tran.parent before
    /// calling, so both resolve to the same container. Item "101" inside "xue" shows its "sp"
    /// child, which OnBeginDragAction hides again.
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }

        if (transform.Find("Smoke"))
        {
            transform.Find("Smoke").gameObject.SetActive(false);
        }

        Transform temptran = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && temptran.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
