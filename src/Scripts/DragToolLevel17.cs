/*
 * Makes a UI item draggable and lets it be handed to a player's hand, fed to a player's head, put
 * back in its home slot or dropped free into the scroll content. UGUIDrag events drive the flow:
 * OnBeginDragAction lifts the item and frees any hand holding it. OnDropColliderAction picks a
 * target and sets nowCollider and state, and OnEndDragAction parents the item to that target or
 * lets it fall with physics. PutInMouth runs eating or drinking over several seconds, then returns
 * the item. TriggerEnter handles landing on layered colliders while the item falls. The fields
 * nowCollider, state, owner and isMiddle are shared across these handlers and reset after each
 * drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragToolLevel17 : DragTool
{
    /// <summary>
    /// Guards Jump so a bounce already running is not restarted; cleared when the bounce chain ends
    /// or when a new drag begins.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// GUID of the looping sound handed back by Util.PlayMusic; every handler that stops sound
    /// passes it to StopMusicByGUID and then nulls it, so it is stopped once at most.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Scroll content that free, unattached items are parented to.
    /// </summary>
    private Transform cont;
    private string[] msg;
    private Transform nowParent;
    /// <summary>
    /// Cached path built by GetPreKey; once set it is returned as is.
    /// </summary>
    private string preKey;
    private string parentKey;

    /// <summary>
    /// Caches components and records the original parent, local position and sibling index, which
    /// later return the item to its home slot. ColLayers is split on commas into the allowed layer
    /// names. The drag handlers are subscribed here, so this must run before any drag.
    /// </summary>
    private void Awake()
    {
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    private void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // A stored "<name>_drag" flag that is true means a saved position exists to restore.
        // PutInMouth writes false to this key after an item is eaten up.
        if (!SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name + "_drag", false))
            return;
        LoadPosition();
    }

    private void Update()
    {
    }
    
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Puts the scale back to one before the drag proper starts.
        transform.localScale = Vector3.one;
    }
    
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        // The body is frozen and the collider switched off while the item follows the pointer;
        // only the free-fall path in OnEndDragAction turns the collider back on.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        // DOKill stops a running Jump chain before its last callback, so isJump is cleared here or
        // later bounces would be blocked.
        isJump = false;
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // A "get" item sits in a player's hand, so picking it up plays a player animation chosen
        // by sitting or standing and by which hand holds a child. Owner is not cleared here, only
        // state.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0) owner.modelSpine.PlayAnim(14);
                if (owner.handL.childCount == 1) owner.modelSpine.PlayAnim(15);
                if (owner.handR.childCount == 1) owner.modelSpine.PlayAnim(16);
            }
            else
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0) owner.modelSpine.PlayAnim(19);
                if (owner.handL.childCount == 1) owner.modelSpine.PlayAnim(11);
                if (owner.handR.childCount == 1) owner.modelSpine.PlayAnim(12);
            }
        }

        state = null;
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(false);
        if (transform.Find("sp")) transform.Find("sp").gameObject.SetActive(false);
        if (transform.Find("sw")) transform.Find("sw").gameObject.SetActive(false);
        if (transform.Find("dragEffect")) transform.Find("dragEffect").gameObject.SetActive(true);
        if (transform.Find("pao")) transform.Find("pao").gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Stops a running coroutine and runs its callback so its cleanup is not skipped.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null) ieCallBack();
        }

        // Turns child "1" of pen and "42" items to their drag angle; the drop handler later sets a
        // per-hand angle and OnEndDragAction zeroes the pens.
        if (transform.name == "pen1")
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 120), 0.1f);
        if (transform.name == "pen2" || transform.name == "pen3")
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 150), 0.1f);
        if (transform.name == "42") transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
    }
    
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (var i = 0; i < colls.Length; i++)
        {
            var parent = colls[i] ? colls[i].transform.parent.gameObject : null;
        }
    }

    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        // Leaving a collider stops any looping sound and hides the pDrop hint.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);
    }
    /// <summary>
    /// Checks colliders in array order, and the first one that matches a rule ends the method. For
    /// each collider a hand is tried first (if canHand), then a head (if canEat or canDrink), then
    /// the home parent. When nothing matches, nowCollider stays null and OnEndDragAction drops the
    /// item free.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (var i = 0; i < colls.Length; i++)
        {
            if (colls[i])
            {
                if (colls[i] && colls[i].transform.parent.gameObject)
                {
                    if (canHand)
                    {
                        if (colls[i].transform.name == "HandL" ||
                            colls[i].transform.name == "HandR")
                        {
                            // Hand-specific angles for child "1": for HandR the pens are also
                            // turned 180 degrees on Y to mirror them, and "42" tilts +35 for HandL
                            // or -35 for HandR.
                            if (transform.name == "pen1" && colls[i].transform.name == "HandL")
                            {
                                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 120), 0.15f);
                            }

                            if (transform.name == "pen2" || transform.name == "pen3")
                            {
                                if (colls[i].transform.name == "HandL")
                                    transform.Find("1").DOLocalRotate(new Vector3(0, 0, 150), 0.15f);
                            }
                            if (transform.name == "pen1" && colls[i].transform.name == "HandR")
                            {
                                transform.Find("1").DOLocalRotate(new Vector3(0, 180, 120), 0.15f);
                            }

                            if (transform.name == "pen2" || transform.name == "pen3")
                            {
                                if (colls[i].transform.name == "HandR")
                                    transform.Find("1").DOLocalRotate(new Vector3(0, 180, 150), 0.15f);
                            }

                            if (transform.name == "42" && colls[i].transform.name == "HandL")
                                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 35), 0.1f);
                            if (transform.name == "42" && colls[i].transform.name == "HandR")
                                transform.Find("1").DOLocalRotate(new Vector3(0, 0, -35), 0.1f);
                            var p = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            // A hand holds at most one item: its current child is moved to the
                            // content and has physics restored, with its links to the player
                            // cleared, so it falls free before this item takes its place.
                            if (colls[i].transform.childCount == 1)
                            {
                                var dragT = colls[i].transform.GetChild(0);
                                dragT.SetParent(cont);
                                if (dragT.GetComponent<DragTool>())
                                {
                                    var d = dragT.GetComponent<DragTool>();
                                    d.rb.constraints = RigidbodyConstraints2D.None;
                                    d.col.enabled = true;
                                    d.rb.simulated = true;
                                    d.state = null;
                                    d.owner = null;
                                    d.nowCollider = null;
                                }
                                else if (dragT.GetComponent<DragToolCloth>())
                                {
                                    var d = dragT.GetComponent<DragToolCloth>();
                                    d.rb.constraints = RigidbodyConstraints2D.None;
                                    d.col.enabled = true;
                                    d.rb.simulated = true;
                                    d.state = null;
                                    d.owner = null;
                                    d.NowCollider = null;
                                }
                            }

                            // Marks the item as held; OnEndDragAction parents it to this hand and,
                            // with isMiddle true, centres it.
                            nowCollider = colls[i].transform;
                            state = "get";
                            p.getObj = transform;
                            owner = p;

                            // Animation is picked from the player's pose and the other hand.
                            // Example: a standing player, item dropped on HandL while HandR is
                            // empty plays 11; if HandR holds something it plays 13.
                            if (p.state == "sit")
                            {
                                if (colls[i].transform.name == "HandL")
                                {
                                    if (p.handR.childCount == 0)
                                        p.modelSpine.PlayAnim(15);
                                    else
                                        p.modelSpine.PlayAnim(17);
                                }
                                else
                                {
                                    if (p.handL.childCount == 0)
                                        p.modelSpine.PlayAnim(16);
                                    else
                                        p.modelSpine.PlayAnim(17);
                                }
                            }
                            else
                            {
                                if (colls[i].transform.name == "HandL")
                                {
                                    if (p.handR.childCount == 0)
                                        p.modelSpine.PlayAnim(11);
                                    else
                                        p.modelSpine.PlayAnim(13);
                                }
                                else
                                {
                                    if (p.handL.childCount == 0)
                                        p.modelSpine.PlayAnim(12);
                                    else
                                        p.modelSpine.PlayAnim(13);
                                }
                            }

                            return;
                        }
                    }

                    if (canEat || canDrink)
                    {
                        if (colls[i].transform.name == "Head")
                        {
                            // Finds the first active child of "water". If the loop runs to
                            // childCount, no layer is left, so the empty item is not fed and the
                            // drop does nothing. A "water" node with no children also ends here.
                            if (transform.Find("water"))
                            {
                                var noWater = 0;
                                for (noWater = 0; noWater < transform.Find("water").childCount; noWater++)
                                {
                                    if (transform.Find("water").GetChild(noWater).gameObject.activeSelf)
                                        break;
                                }

                                if (noWater == transform.Find("water").childCount) return;
                            }

                            StartCoroutine(PutInMouth(colls[i]));
                            return;
                        }
                    }

                    // Dropping onto the home parent just targets it; OnEndDragAction then restores
                    // the original local position.
                    if (colls[i].transform == preParent)
                    {
                        nowCollider = preParent;
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Settles the item after a drag. With a target it is parented there and optionally centred.
    /// Without one it falls into the content with physics on, and its x is clamped between the
    /// checkL and checkR markers. Afterwards nowCollider is cleared and isMiddle is set back to
    /// true for the next drag.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        rb.simulated = false;
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // PutInMouth sets isMiddle false, so the mouth placement it computed is not
            // overwritten by centring here.
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                // A held item with a "pos_1" child is shifted by the negated pos_1 offset so that
                // point sits on the hand. Example: pos_1 at local (10, -30) gives localPosition
                // (-10, 30).
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x,
                        -transform.Find("pos_1").localPosition.y, 0);
                }
            }

            if (nowCollider == preParent)
                transform.localPosition = transform.GetComponent<DragToolLevel17>().preLocalPositon;
            CheckTriggerEvent();
            SaveChildrenPosition();
        }
        else
        {
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            // Child bodies may move but not rotate while the item falls.
            var rbs = transform.GetComponentsInChildren<Rigidbody2D>();
            foreach (var t in rbs) t.constraints = RigidbodyConstraints2D.FreezeRotation;
            if (transform.position.x < uiController.checkL.position.x)
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y,
                    transform.position.z);
            if (transform.position.x > uiController.checkR.position.x)
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y,
                    transform.position.z);
        }

        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        // Pens go back to a zero angle for child "1" once released, whatever hand angle they had.
        if (transform.name == "pen1" || transform.name == "pen2" || transform.name == "pen3")
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Called when the falling item touches a layered collider. A layer not in ColLayer is ignored
    /// unless it is "99", which makes the item float. An allowed layer makes the item sit on the
    /// collider's parent, stop, bounce and save.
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
                    // Without an existing "sw" child, a copy of the UI controller's "sw" template
                    // is attached and sized to the item. Example: a 100 x 60 item gets part "1"
                    // 120 wide and 30 high, and a "line" 110 wide.
                    var newE = Instantiate(uiController.transform.Find("sw").gameObject);
                    newE.gameObject.name = "sw";
                    newE.transform.SetParent(transform);
                    newE.transform.localScale = Vector3.one;
                    newE.transform.localEulerAngles = Vector3.zero;
                    newE.transform.localPosition = Vector3.zero;
                    newE.gameObject.SetActive(true);
                    newE.transform.Find("1").GetComponent<RectTransform>()
                        .SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    newE.transform.Find("1").GetComponent<RectTransform>()
                        .SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    newE.transform.Find("line").GetComponent<RectTransform>()
                        .SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }

                // Endless yoyo bob of 20 local units over 2 seconds; it runs until DOKill in
                // OnBeginDragAction stops it.
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }

            return;
        }

        transform.localScale = new Vector3(1, 1, 1);
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
        SaveChildrenPosition();
    }

    /// <summary>
    /// Ends physical motion: the item goes back to the UI layer with zero velocity, a frozen body
    /// and its collider off, and its "s" child is shown.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2");
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(true);
    }

    /// <summary>
    /// Bounce of +45, -45, +15, -15 local units, about 0.65 seconds in all, with a net move of
    /// zero. The world y is first raised to -4.5 when below -4.6, and inside the content the local
    /// y is raised to -400 when lower, so the item is not left too low.
    /// </summary>
    private void Jump()
    {
        if (isJump)
            return;
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }

        if (transform.parent == cont && transform.localPosition.y < -400)
        {
            transform.SetLocalPosY(-400);
        }

        isJump = true;

        transform.localEulerAngles = Vector3.zero;
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() => { isJump = false; });
                });
            });
        });
    }

    /// <summary>
    /// Deletes the stored entry under the path key and makes the item draggable again.
    /// </summary>
    public override void ResetPosition()
    {
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds a key from the names of the item's ancestors up to, but not including, the first one
    /// named "Content". Example: item "cup" under "Shelf" under "Content" gives "Shelf/cup". If the
    /// item has no parent, or no such ancestor lies within 20 levels, nothing is cached and the
    /// current preKey, null if never set, is returned.
    /// </summary>
    private string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey)) return preKey;
        var tempName = gameObject.name;
        var tempTrans = transform.parent;
        if (tempTrans)
        {
            for (var i = 0; i < 20; i++)
            {
                if (tempTrans.name != "Content")
                {
                    tempName = tempTrans.name + "/" + tempName;
                    tempTrans = tempTrans.parent;
                }
                else
                {
                    preKey = tempName;
                    return preKey;
                }
            }
        }

        return preKey;
    }

    /// <summary>
    /// Hides the pDrop and Smoke children. The parent checked is that of tran when given, else the
    /// item's own parent; item "101" under "xue" shows its "sp" child.
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);
        if (transform.Find("Smoke")) transform.Find("Smoke").gameObject.SetActive(false);
        var parent = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && parent.name == "xue")
            transform.Find("sp").gameObject.SetActive(true);
    }

    #region 喝吃

    /// <summary>
    /// Feeds the item to the player whose Head collider was hit. The player is locked and the item
    /// pinned at the mouth while sound and fades play, then both are unlocked. An eaten solid goes
    /// home after 10 seconds, while other items drop back into the content. nowCollider is set to
    /// the head so OnEndDragAction treats it as a target.
    /// </summary>
    private IEnumerator PutInMouth(Collider2D coll)
    {
        image.raycastTarget = false;
        nowCollider = coll.transform;
        isMiddle = false;
        coll.transform.GetComponent<BoxCollider2D>().enabled = false;
        var p = coll.transform.parent.GetComponent<DragToolPlayer>();
        p.drag.enabled = false;
        p.isLocked = true;
        var off = Vector3.zero;
        // The offset places the item's "pos" child, rather than its pivot, on the head. Sitting
        // non-baby players get it 0.15 lower, and players with a BabySpine get it 0.18 higher.
        if (transform.Find("pos")) off = transform.position - transform.Find("pos").position;
        if (p.state == "sit" && !coll.transform.parent.Find("Anim").GetComponent<BabySpine>())
            off += new Vector3(0f, -0.15f, 0);
        if (coll.transform.parent.Find("Anim").GetComponent<BabySpine>())
            off += new Vector3(0, 0.18f, 0);
        transform.position = coll.transform.position + off;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        p.PlayEatAnim(true);
        if (canEat)
        {
            Util.PlayMusic("eat_cream", str => currentSound = str, 1f, true);
            if (transform.Find("water"))
            {
                // Each active water layer starts a 2-second fade but is deactivated after 1
                // second, so eating takes about 1 second per active layer.
                for (var n = 0; n < transform.Find("water").childCount; n++)
                    if (transform.Find("water").GetChild(n).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(n).GetComponent<Image>().DOFade(0, 2f);
                        yield return new WaitForSeconds(1);
                        transform.Find("water").GetChild(n).gameObject.SetActive(false);
                    }
            }
            else
            {
                // A solid item shrinks away, then the saved "_drag" flag is set to false so Start
                // will not restore it.
                transform.DOScale(0, 2f).OnComplete(()=>SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, gameObject.name + "_drag", false));
            }
        }
        else
        {
            Util.PlayMusic("Drink2", str => currentSound = str, 1f, true);
            // Drinking removes only child 0 of "water", over 2 seconds; other layers stay.
            if (transform.Find("water") && transform.Find("water").GetChild(0).gameObject.activeSelf)
            {
                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(0, 2f);
                yield return new WaitForSeconds(2);
                transform.Find("water").GetChild(0).gameObject.SetActive(false);
            }
        }

        // Eating, or drinking something with no water, gets 2 more seconds of animation before the
        // player is released.
        if (canEat || (canDrink && !transform.Find("water")))
        {
            yield return new WaitForSeconds(2);
        }

        p.PlayEatAnim(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        p.drag.enabled = true;
        p.isLocked = false;
        image.raycastTarget = true;
        coll.transform.GetComponent<BoxCollider2D>().enabled = true;

        // An eaten solid stays hidden at scale zero for 10 seconds, then reappears full size in
        // its home slot.
        if (canEat && !transform.Find("water"))
        {
            yield return new WaitForSeconds(10);
            transform.SetParent(preParent);
            transform.localPosition = preLocalPositon;
            transform.localScale = Vector3.one;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            drag.enabled = true;
        }
        else
        {
            drag.enabled = true;
            transform.SetParent(cont.transform);
            transform.SetSiblingIndex(-1);
            // The body is cycled through kinematic and not simulated, then made dynamic a frame
            // later, so it restarts from rest in the content with no carried motion.
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            rb.simulated = false;
            yield return 0;
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            col.enabled = true;
            Util.PlaySoundName("Drag2");
            // These named containers refill water child 0 ten seconds after being drunk from, so
            // they can be used again.
            if (transform.name == "16_1" || transform.name == "17" || transform.name == "17_1" ||
                transform.name == "17_2" || transform.name == "17_3" || transform.name == "17_4")
            {
                yield return new WaitForSeconds(10);
                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 0.1f);
                transform.Find("water").GetChild(0).gameObject.SetActive(true);
            }
        }
    }

    #endregion
}
