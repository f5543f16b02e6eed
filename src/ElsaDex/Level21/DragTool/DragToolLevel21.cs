/*
 * Drives one draggable item in a scrolling scene. Awake caches its components and hooks the drag
 * callbacks of the UGUIDrag on the same object, and Start restores the item's saved parent and
 * local position. While the item is dragged, OnDropColliderAction picks a drop target from the
 * item's name and the collider's name, and stores it in nowCollider or starts an effect coroutine.
 * OnEndDragAction then parents the item under that target, or releases it into cont as a physics
 * body. Placement is stored in SQLite under a key built from the item's path below the node named
 * Content, and is read back by PreLoadPosition and then LoadPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class DragToolLevel21 : DragTool
{
    private bool isDraw;
    /// <summary>
    /// Set while the bounce tween in Jump runs, so a second trigger does not start an overlapping
    /// bounce; it is cleared at drag start and when the last bounce step completes.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// Handle that Util.PlayMusic hands back for a looping sound; each place that stops the sound
    /// also clears this, so a non-empty value means a loop may still be playing.
    /// </summary>
    public string currentSound;

    /// <summary>
    /// Content root: free items are parented here, and saved parent paths are resolved relative to
    /// it.
    /// </summary>
    private Transform cont;
    private Transform cont2;
    /// <summary>
    /// Scroll view whose ScrollRect is disabled while a makeup or spray effect runs.
    /// </summary>
    private Transform cont3;
    /// <summary>
    /// Image that alm shows, slides down and hides again.
    /// </summary>
    private Transform coin;

    /// <summary>
    /// Saved placement split on commas: [0] parent path relative to cont, [1..3] local x, y, z, [4]
    /// sibling index. Null means no record, and LoadPosition falls back to the placement captured
    /// in Awake.
    /// </summary>
    private string[] msg;

    /// <summary>
    /// Transform resolved from msg[0] in PreLoadPosition; SavePosition sets it to the parent at
    /// save time.
    /// </summary>
    private Transform nowParent;
    /// <summary>
    /// Cached result of GetPreKey, fixed after its first successful computation.
    /// </summary>
    private string preKey;
    /// <summary>
    /// Parent path written by the last SavePosition, relative to Content and ending with a slash.
    /// </summary>
    private string parentKey;

    /// <summary>
    /// Guards alm so that hovering over SaoMiao repeatedly runs only one coin animation at a time;
    /// alm clears it when done.
    /// </summary>
    private bool IsSaoMiao;


    /// <summary>
    /// Records the original parent, local position and sibling index before Start loads any saved
    /// placement, so these values are the fallback LoadPosition uses when nothing is stored.
    /// </summary>
    void Awake()
    {
        // ColLayers is a comma list such as "0,1"; the makeup routines later blank and restore
        // entries 0 and 1 of this split array by index.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        // Fixed scene paths; each Find must succeed, or reading .transform on the null result
        // throws here.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;
        coin = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part1/Up/7/9/coin").transform;

        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    void pricessworld()
    {
        int i = 111;
        switch (i)
        {
            case 1:
                break;
            case 2:
                break;
        }
    }

    void Start()
    {
        // Must be assigned before PreLoadPosition, because GetPreKey and the database calls read
        // uiController.AppId.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // PreLoadPosition fills msg and nowParent, which LoadPosition consumes, so this order is
        // required.
        PreLoadPosition();
        LoadPosition();
    }

    void Update()
    {
    }

    /// <summary>
    /// Restores unit scale before dragging begins, undoing any scale a previous placement or tween
    /// left behind.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Detaches the item from whatever held it. It freezes the item, stops its tweens, loops and
    /// pending callback, swaps its visual markers, and plays a release animation on the player if a
    /// hand held it.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;

        // The body stays simulated but fully frozen and the collider is off, so the item neither
        // falls nor pushes other bodies while it follows the pointer.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills every tween on this transform, including the endless bob from TriggerEnter and any
        // bounce from Jump; isJump is reset above because a killed bounce never reaches its final
        // callback.
        transform.DOKill();

        nowCollider = null;

        Util.PlaySoundName("Drag1");

        transform.localEulerAngles = Vector3.zero;
        // Moves the item to the DragLayer physics layer while dragging; StopMove puts it back on
        // UI when it lands.
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // state "get" is set by a hand drop in OnDropColliderAction. The release animation index
        // depends on owner.state being "sit" or not and on which hand still holds a child.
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

        // Only state is cleared here; owner keeps its reference until a later hand drop replaces
        // it.
        state = null;

        // Optional children are toggled by name (s from StopMove, sp from CheckTriggerEvent, sw
        // from TriggerEnter, pao); a child that does not exist is skipped.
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

        // Stops a looping sound this item still owns, such as the one EatCo starts.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Stops a pending coroutine and runs its callback immediately, so that callback's end
        // state is still applied when the drag interrupts it.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if(ieCallBack != null) ieCallBack();
        }
        
        // Names starting with 4_ show child 1_1 and tilt their first child to 45 degrees while
        // dragged; OnEndDragAction hides 1_1 and rotates the child back to 0.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "4_")
        {
            transform.Find("1_1").gameObject.SetActive(true);
            Util.PlaySoundName("5 - 喷药perfume_spray");
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        }

        // Names starting with 12 centre their first two children while dragged; a later hand drop
        // moves them to local y -50.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "12")
        {
            transform.GetChild(0).localPosition = new Vector3(0,0,0);
            transform.GetChild(1).localPosition = new Vector3(0,0,0);
        }

        // Items from the parent named 30 show their first child at half scale while dragged; a
        // drop into bag2 sets it to 0.4.
        if (preParent.name == "30")
        {
            transform.GetChild(0).localScale = new Vector3(.5f, 0.5f, 1f);
        }

    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {

    }

    /// <summary>
    /// Only item "10" reacts to hover. Over a collider named SaoMiao it plays a sound and starts
    /// alm, and IsSaoMiao blocks restarts until alm finishes about 1 s later. The first SaoMiao hit
    /// ends the scan.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (transform.name == "10")
                {
                    if (colls[i].transform.name == "SaoMiao")
                    {
                        if (IsSaoMiao == false)
                        {
                            Util.PlaySoundName("Retail scanner1");
                            IsSaoMiao = true;
                            StartCoroutine(alm());
                        }
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when the pointer leaves the hovered colliders: stops the looping sound and hides the
    /// pDrop and Smoke children.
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
    /// Scans the colliders under the pointer in array order and tests each against the rules below
    /// in fixed order: hands, eat or drink on Head, spray on body, SmallRoom, trash, lip, skin and
    /// blush on Head, the bags, then the original parent. Most rules return as soon as they match.
    /// Most only set nowCollider for OnEndDragAction to use, while the head and body rules start a
    /// coroutine that positions the item itself.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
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
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // Hands, heads and bodies whose grandparent is named Content1 end the
                        // whole scan with no target.
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }

                        // Drops in a hand shift the first two children of names starting with 12
                        // down to y -50, reversing the centring done at drag start.
                        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "12")
                        {
                            transform.GetChild(0).localPosition = new Vector3(0,-50,0);
                            transform.GetChild(1).localPosition = new Vector3(0,-50,0);
                        }

                        // The hand's parent must carry a DragToolPlayer; it becomes the owner of
                        // this item.
                        DragToolPlayer dp = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // An item already in this hand is swapped out: it is moved to cont with
                        // physics, collider and constraints restored and its links cleared,
                        // whether it is a DragTool or a DragToolCloth.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform tf1 = colls[i].transform.GetChild(0);
                            tf1.SetParent(cont);
                            if (tf1.GetComponent<DragTool>())
                            {
                                DragTool dt1 = tf1.GetComponent<DragTool>();
                                dt1.rb.constraints = RigidbodyConstraints2D.None;
                                dt1.col.enabled = true;
                                dt1.rb.simulated = true;
                                dt1.state = null;
                                dt1.owner = null;
                                dt1.nowCollider = null;
                            }
                            else if (tf1.GetComponent<DragToolCloth>())
                            {
                                DragToolCloth dt1 = tf1.GetComponent<DragToolCloth>();
                                dt1.rb.constraints = RigidbodyConstraints2D.None;
                                dt1.col.enabled = true;
                                dt1.rb.simulated = true;
                                dt1.state = null;
                                dt1.owner = null;
                                dt1.NowCollider = null;
                            }
                        }

                        // Records the hand as target and the player as owner. Because state is
                        // "get", OnEndDragAction parents the item to the hand and offsets it by
                        // child pos_1 when isMiddle is set.
                        nowCollider = colls[i].transform;
                        state = "get";
                        dp.getObj = transform;
                        owner = dp;
                        // The grab animation depends on posture and on whether the other hand
                        // already holds something. For example, a sitting player taking the item
                        // in HandL with HandR empty plays 15; otherwise it plays 17.
                        if (dp.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dp.handR.childCount == 0)
                                {
                                    dp.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    dp.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (dp.handL.childCount == 0)
                                {
                                    dp.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    dp.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dp.handR.childCount == 0)
                                {
                                    dp.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    dp.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (dp.handL.childCount == 0)
                                {
                                    dp.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    dp.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        return;
                    }
                }

                // Food or drink dropped on a Head is refused for Content1 players and for heads
                // whose sibling Anim carries a BabySpine.
                if (canEat || canDrink)
                {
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

                        // j reaches childCount only when no water child is active, and then the
                        // drop is refused. With 3 hidden children j ends at 3; with the second
                        // child active the loop stops at j = 1.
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

                        // StartCoroutine runs EatCo up to its first yield right away, so EatCo
                        // sets nowCollider to cont and clears isMiddle before OnEndDragAction
                        // reads them.
                        StartCoroutine(EatCo(colls[i]));
                        
                        return;
                    }
                }

                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "4_" && colls[i].transform.name == "body")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(SprayCo(colls[i]));

                    return;
                }

                // Item 14, and names starting with 17, 15, 20 or 21, may enter a collider whose
                // name begins with SmallRoom only if it has no children; an occupied one ends the
                // scan with no target.
                if (transform.name == "14" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "17")
                    || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "15")
                    || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "20")
                    || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "21"))
                {
                    if (colls[i].transform.name.Length >= 9 && colls[i].transform.name.Substring(0, 9) == "SmallRoom")
                    {
                        if (colls[i].transform.childCount == 0)
                        {
                            nowCollider = colls[i].transform;
                            return;
                        }
                        return;
                    }
                }

                // This branch has no return, so later rules and colliders are still tested and may
                // replace nowCollider. Any item except 65 has drag disabled and shrinks to scale 0
                // over 2 s.
                if (colls[i].transform.name == "trash")
                {
                    if (transform.name != "65")
                    {
                        Util.PlaySoundName("swipe5");
                        drag.enabled = false;
                        nowCollider = colls[i].transform;
                        transform.DOScale(0f, 2f);
                    }
                }

                // && binds tighter than ||, so this reads as "prefix 42 or prefix 18".
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "42" || transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18")
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }

                        StartCoroutine(JianMeiCo(colls[i]));

                        return;
                    }
                }

                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "43" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(PiFuCo(colls[i]));

                    return;
                }

                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "45" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(LianHongCo(colls[i]));

                    return;
                }

                // bag accepts only items from the listed original parents, or item 26, and never
                // items 50 or 64. It refuses when it already has exactly 3 children. bag1 below
                // uses a shorter parent list and refuses at exactly 5.
                if (colls[i].name == "bag")
                {
                    if (preParent.name == "perfume" || preParent.name == "First" || preParent.name == "Second" || preParent.name == "Table" || preParent.name == "GameObject_100" || preParent.name == "41"
                        ||preParent.parent.name == "46" || preParent.name == "63" || preParent.parent.name == "Second" || preParent.parent.name == "Table" || transform.name == "26"
                        || preParent.name == "30_1")
                    {
                        if (transform.name != "50" && transform.name != "64")
                        {
                            if (colls[i].transform.childCount == 3)
                            {
                                return;
                            }
                            nowCollider = colls[i].transform;
                            return;
                        }
                    }
                }
                
                if (colls[i].name == "bag1")
                {
                    if (preParent.name == "perfume" || preParent.name == "First" || preParent.name == "Second" || preParent.name == "Table" || preParent.name == "GameObject_100" || preParent.name == "41"
                        ||preParent.parent.name == "46" || preParent.name == "63" || preParent.parent.name == "Second" || preParent.parent.name == "Table")
                    {
                        if (transform.name != "50" && transform.name != "64")
                        {
                            if (colls[i].transform.childCount == 5)
                            {
                                return;
                            }
                            nowCollider = colls[i].transform;
                            return;
                        }
                    }
                }   

                // bag2 also accepts items from parent 30, and shrinks their first child to 0.4
                // when they are accepted.
                if (colls[i].name == "bag2")
                {
                    if (preParent.name == "30" || preParent.name == "perfume" || preParent.name == "First" || preParent.name == "Second" || preParent.name == "Table" || preParent.name == "GameObject_100" || preParent.name == "41"
                        ||preParent.parent.name == "46" || preParent.name == "63" || preParent.parent.name == "Second" || preParent.parent.name == "Table" || transform.name == "26"
                        || preParent.name == "30_1")
                    {
                        if (transform.name != "50" && transform.name != "64")
                        {
                            
                            if (colls[i].transform.childCount == 3)
                            {
                                return;
                            }
                            nowCollider = colls[i].transform;
                            if (preParent.name == "30")
                            {
                                transform.GetChild(0).localScale = new Vector3(.4f,.4f,1f);
                            }
                            return;
                        }
                    }
                }   
                
                // Dropping back on the original parent makes OnEndDragAction delete the saved
                // record and reload the placement captured in Awake.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Commits the drop chosen during the drag. With a target, the item is parented there, centred
    /// when isMiddle is set, and returned to its authored spot if the target is preParent. Without
    /// a target, it becomes a free physics body in cont with x clamped between checkL and checkR.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();

        uiController.isDraging = false;

        // Physics stays off after reparenting under a target; only the no-target branch turns it
        // back on.
        rb.simulated = false;

        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    // pos_1 marks the grip point, and subtracting its local x and y aligns it with
                    // the hand's origin. For example, pos_1 at (20, -40) places the item at (-20,
                    // 40).
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }

            // ResetPosition clears msg, so LoadPosition falls back to preParent, preLocalPositon
            // and preSiblingIndex.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }

            CheckTriggerEvent();
        }
        else
        {
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            // GetComponentsInChildren includes this object's own body, so the item and its
            // children may move but not rotate.
            foreach (Rigidbody2D i in transform.GetComponentsInChildren<Rigidbody2D>())
            {
                i.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // Clamps only x to the world range between checkL and checkR; y is left as dropped.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }

            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }


        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "4_")
        {
            transform.Find("1_1").gameObject.SetActive(false);
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }

        // Clears the per-drag choices. The next drag starts with no target and with centring on;
        // only EatCo turns centring off, for its own drop.
        nowCollider = null;

        isMiddle = true;
    }

    /// <summary>
    /// Receives a trigger's transform and layer name. A layer that CheckLayerRight rejects is
    /// ignored, except "99": that case stops the item under the trigger's parent, shows the water
    /// effect and starts an endless bob. An accepted layer parents the item there, refreshes
    /// trigger children, stops it and plays the bounce.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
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
                    // On the first time only, the sw template is cloned from the UI controller and
                    // sized to this item's rect. For example, a 100×60 item gets a "1" child of
                    // 120×30 and a "line" child 110 wide.
                    GameObject go = (GameObject) Instantiate(uiController.transform.Find("sw").gameObject);
                    go.gameObject.name = "sw";
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localPosition = Vector3.zero;
                    go.gameObject.SetActive(true);
                    go.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    go.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height/2);
                    go.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                    
                }
                
                // SetRelative with -1 Yoyo loops swings between the current y and y - 20 every 2 s
                // until a DOKill, such as the one at the next drag start.
                transform.DOLocalMoveY(-20f, 2f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }

        transform.SetParent(tran.parent);

        CheckTriggerEvent(tran);

        StopMove();

        Jump();
    }

    /// <summary>
    /// Freezes the item where it landed: UI layer, zero velocity, all constraints, collider off,
    /// and the s marker shown.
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
    /// Plays a bounce of up 45, down 45, up 15 and down 15 over 0.65 s, ending at the start height;
    /// isJump blocks a second bounce meanwhile. Before that, world y below -4.6 is raised to -4.5,
    /// and items directly under cont are kept at local y -426 or above.
    /// </summary>
    void Jump()
    {
        if (isJump)
        {
            return;
        }
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }

        if (transform.parent == cont && transform.localPosition.y < -426f)
        {
            transform.SetLocalPosY(-426f);
        }
        transform.localScale = new Vector3(1f,1f,1f);

        isJump = true;
        transform.localEulerAngles = Vector3.zero;

        transform.DOLocalMoveY(45f, 0.2f).SetRelative().OnComplete((() =>
        {
            transform.DOLocalMoveY(-45f, 0.15f).SetRelative().OnComplete((() =>
            {
                transform.DOLocalMoveY(15f, 0.15f).SetRelative().OnComplete((() =>
                {
                    transform.DOLocalMoveY(-15f, 0.15f).SetRelative().OnComplete((() =>
                    {
                        isJump = false;
                    }));
                }));
            }));
        }));
    }

    /// <summary>
    /// Deletes the saved record under this item's key and forgets the loaded one, so the next
    /// LoadPosition uses the Awake placement. It also re-enables dragging, which the trash drop and
    /// EatCo turn off.
    /// </summary>
    public override void ResetPosition()
    {
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds the item's path below Content and caches it; for example, Content/part1/Up/7/item
    /// gives part1/Up/7/item. It first runs in Start before LoadPosition moves the item, so the key
    /// names the authored location and stays the same after reparenting. Without a parent, or if
    /// Content is not within 20 levels, it returns preKey unchanged, which is null until a
    /// successful build.
    /// </summary>
    string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }

        string key = gameObject.name;

        Transform tf = transform.parent;
        if (tf)
        {
            for (int i = 0; i < 20; i++)
            {
                if (tf.name != "Content")
                {
                    key = tf.name + "/" + key;
                    tf = tf.parent;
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
    /// Writes the parent path relative to Content (for example part1/Up/7/), local x, y, z and
    /// sibling index as one comma string under the key from GetPreKey. The floats use invariant
    /// culture so a decimal comma never adds fields and LoadPosition parses them the same way. If
    /// isReset is set, the record is deleted again and the flag is cleared.
    /// </summary>
    public override void SavePosition()
    {
        Transform tempTf = transform.parent;
        string key = "";

        Transform tf = transform.parent;
        for (int i = 0; i < 20; i++)
        {
            if (tf.name != "Content")
            {
                key = tf.name + "/" + key;
                tf = tf.parent;
            }
            else
            {
                parentKey = key;
                break;
            }
        }
        
        Vector3 pos = transform.localPosition;

        string[] strs = {parentKey, pos.x.ToString(CultureInfo.InvariantCulture), pos.y.ToString(CultureInfo.InvariantCulture), pos.z.ToString(CultureInfo.InvariantCulture), transform.GetSiblingIndex().ToString()};
        string msgStr = string.Join(",", strs);
        SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), msgStr);
        
        nowParent = tempTf;

        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }
    }

    /// <summary>
    /// Reads the saved record and resolves its parent path under cont. A second value stored under
    /// the bare object name that equals "water" makes the water image fully opaque.
    /// </summary>
    public override void PreLoadPosition()
    {
        string msgStr = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, GetPreKey());
        if (!string.IsNullOrEmpty(msgStr))
        {
            msg = msgStr.Split(",".ToCharArray());
            nowParent = cont.Find(msg[0]);
        }

        msgStr = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name);
        
        
        if (msgStr == "water")
        {
            transform.Find("water").GetComponent<Image>().color = new Color(1f,1f,1f,1f);
        }
        
        

    }

    /// <summary>
    /// Applies either the record loaded by PreLoadPosition or the placement captured in Awake,
    /// parsing in invariant culture to match SavePosition. It then activates the object and
    /// refreshes the children that depend on the parent.
    /// </summary>
    public override void LoadPosition()
    {
        if (msg != null)
        {
            transform.SetParent(nowParent);
            transform.localPosition = new Vector3(float.Parse(msg[1], CultureInfo.InvariantCulture), float.Parse(msg[2], CultureInfo.InvariantCulture), float.Parse(msg[3], CultureInfo.InvariantCulture));
            transform.SetSiblingIndex(int.Parse(msg[4]));
        }
        else
        {
            transform.SetParent(preParent);
            transform.localPosition = preLocalPositon;
            transform.SetSiblingIndex(preSiblingIndex);
        }
        gameObject.SetActive(true);
        CheckTriggerEvent();
    }

    /// <summary>
    /// Hides pDrop and Smoke, then shows sp only for item 101 under a parent named xue. The parent
    /// checked is the given trigger's parent, or the item's own parent when no trigger is given.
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
        Transform t = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && t.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the coin and slides it 150 units down over 1 s. After 1 s it hides the coin, puts it
    /// back at local (0,130,0) and clears IsSaoMiao so the next hover can start it.
    /// </summary>
    IEnumerator alm()
    {
        coin.GetComponent<Image>().enabled = true;
        coin.DOLocalMoveY(-150,1).SetRelative().SetEase(Ease.InOutSine).SetLoops(0,LoopType.Yoyo);
        yield return new WaitForSeconds(1f);
        Util.PlaySoundName("Coin toss into piggy bank");
        coin.GetComponent<Image>().enabled = false;
        coin.localPosition = new Vector3(0,130,0);
        IsSaoMiao = false;
    }
}
