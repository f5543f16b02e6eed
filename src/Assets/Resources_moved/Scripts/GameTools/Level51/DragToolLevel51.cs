/*
 * Drives one draggable item in a Unity UI scene through the UGUIDrag events subscribed in Awake.
 * While a drag runs, the hover and drop handlers match object and collider names to decide what
 * the item does: go into a player's hand, feed a player's head, pour juice, issue a ticket, fill a
 * slot, go into the trash or go back home. These handlers mostly either record the target in
 * nowCollider or start a timed local coroutine. OnEndDragAction then parents the item to that
 * target, or drops it into the scroll content with physics on, and resets nowCollider and isMiddle
 * for the next drag. Looping sounds are tracked by the GUIDs kept in currentSound and
 * currentSound1, and a SQLite flag under the item's name plus "_drag" decides in Start whether a
 * saved position and hand pose are restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using SQLiteExtension;

/// <summary>
/// Every rule below is keyed on GameObject names, so renaming an item or a drop zone in the scene
/// silently turns its behaviour off.
/// </summary>
public class DragToolLevel51 : DragTool
{
    /// <summary>
    /// True while the landing bounce chain in Jump runs. Jump returns early while it is set, and
    /// OnBeginDragAction clears it because DOKill stops the chain before the last OnComplete can.
    /// </summary>
    bool isJump;
    /// <summary>
    /// GUID that Util.PlayMusic hands back for a looping sound started by the hover pour or an eat
    /// or drink coroutine. It is stopped and nulled on drag start, on hover out, at the top of
    /// every drop and at the end of each coroutine.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Separate GUID slot for the pouring loop of the juice-room rules. The other stop points only
    /// touch currentSound, so this loop keeps playing through them until its own coroutine stops it
    /// after 2 s.
    /// </summary>
    public string currentSound1;

    /// <summary>
    /// Scroll-view content found by path in Awake. Items that fall free, or are released after
    /// eating or pouring, are parented here.
    /// </summary>
    Transform cont;
    string[] msg;
    Transform nowParent;
    /// <summary>
    /// Path key cached by GetPreKey and used as the SQLite key that ResetPosition deletes. Once it
    /// is set it is not rebuilt, so a later reparent does not change it.
    /// </summary>
    string preKey;
    string parentKey;

    /// <summary>
    /// Records whether canHand was on when the item went into the trash, so the shrink tween's
    /// OnComplete knows to switch it back on.
    /// </summary>
    bool Trash;

    /// <summary>
    /// Caches components and the home placement (parent, local position, sibling index). The
    /// return-home rule and OnEndDragAction later restore that placement. Awake runs before any
    /// Start, so these values describe the scene layout and not a reloaded position.
    /// </summary>
    void Awake()
    {
        // Comma-separated layer names, e.g. "2,99" becomes ["2", "99"].
        ColLayer = ColLayers.Split(",".ToCharArray());

        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        // GameObject.Find needs this exact active hierarchy. If it is absent, Find returns null
        // and reading .transform throws here.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;

        // Each handler is subscribed once per Awake and no unsubscription is shown in this class.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    void Start()
    {
        // uiController is resolved here rather than in Awake and is needed by every handler below,
        // including the AppId used for all SQLite keys.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // The flag defaults to false, so an item with no record stays where the scene put it. The
        // eat and trash paths store it false again, so an item consumed earlier is not reloaded.
        if (SQLite.Instance.GetValue(uiController.AppId, transform.name + "_drag", false))
        {
            LoadPosition();
            // The pose coroutine reads transform.parent only after its 0.2 s wait, i.e. after
            // LoadPosition has been called.
            StartCoroutine(IESRestoreHandPose());
        }
    }

    void Update()
    {
    }

    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Runs just before OnBeginDragAction and brings the item back to full size, undoing any
        // leftover scale from a DOScale tween.
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Puts the item into dragging mode: physics frozen but still simulated, collider off, tweens
    /// killed and the drop target cleared. If the item was held (state "get"), its owner plays an
    /// animation. Item-specific held poses are then undone so the item looks as it does when free.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        // Collider off for the whole drag. It comes back on only when the item is freed again by
        // OnEndDragAction or one of the coroutines.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills every tween on this transform, including the endless bob started by layer "99" in
        // TriggerEnter and an unfinished Jump bounce. Their OnComplete callbacks do not run, hence
        // the isJump reset above.
        transform.DOKill();
        nowCollider = null;

        Util.PlaySoundName("Drag1");

        transform.localEulerAngles = Vector3.zero;

        // The item stays on DragLayer until StopMove moves it to "UI" after a landing.
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // state "get" is set only by the hand drop rule. The three checks are separate ifs, so
        // every one that matches calls PlayAnim in turn; for example, a sitting owner with one
        // child in each hand gets 15 and then 16.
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

        // Cleared only after the checks above have read it. owner keeps pointing at the player.
        state = null;

        // Child markers are looked up by name and toggled only when present, so items without them
        // skip these steps.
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

        // Stops a pour or eat loop still recorded from an earlier interaction before the new drag
        // starts.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }

        // Undoes the held poses that the hand drop rule and IESRestoreHandPose apply. For example,
        // "4" goes from 70×200 with collider offset y -26.7 back to 70×150 with offset y -76.7.
        // The collider is shifted together with the rect.
        if (transform.name == "84_1" || transform.name == "73" || transform.name == "73_1")
        {
            transform.Find("1").localPosition = new Vector3(0, 0);
            transform.Find("1").DOLocalRotate(new Vector3(0, 0), 0.1f, RotateMode.Fast);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(30f, 100f);
        }

        // "84_2" returns child "1" to y -5 instead of 0. Otherwise it matches the knife group
        // above.
        if (transform.name == "84_2")
        {
            transform.Find("1").localPosition = new Vector3(0, -5f);
            transform.Find("1").DOLocalRotate(new Vector3(0, 0), 0.1f, RotateMode.Fast);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(30f, 100f);
        }

        if (transform.name == "4")
        {
            transform.Find("1").localPosition = new Vector3(0, 0);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(70f, 150f);
            transform.GetComponent<BoxCollider2D>().offset = new Vector2(-3.3f, -76.7f);
        }

        // For these names the pose lives on the first child, so only that child is reset.
        if (transform.name == "83_1")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0), 0.1f, RotateMode.Fast);
        }

        if (transform.name == "72" || transform.name == "84_3")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0), 0.1f, RotateMode.Fast);
            transform.GetChild(0).localPosition = new Vector3(0, 0);
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    /// <summary>
    /// Hover rule: item "25" over a cup's "CupCol" starts pouring during the drag itself. It does
    /// so only while the cup's first water layer is inactive, so a filled cup is not poured into
    /// again.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i])
            {
                // 倒橙汁到橙汁杯
                if (colls[i].transform.parent.gameObject && transform.name == "25" && colls[i].transform.name == "CupCol" && !colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf)
                {
                    // The local coroutine captures the loop variable i. The handler returns right
                    // after starting it, so i is never advanced and colls[i] keeps naming the same
                    // cup collider through the 2 s wait.
                    StartCoroutine(IESKill1());
                    IEnumerator IESKill1()
                    {
                        uiController.isDraging = false;
                        drag.enabled = false;
                        // The cup's collider and the cup's own drag are turned off for the pour,
                        // so the cup cannot be moved or targeted again meanwhile. Both are turned
                        // back on after the wait.
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        var kill1 = colls[i].transform.parent.GetComponent<DragTool>();
                        kill1.drag.enabled = false;

                        transform.SetParent(cont);
                        // Placed (0.6, 1.3) world units from the cup collider; a collider at (2,
                        // -1) puts the item at (2.6, 0.3).
                        transform.position = colls[i].transform.position + new Vector3(0.6f, 1.3f, 0);

                        // The GUID comes back through the callback and is stored. If the pointer
                        // leaves the cup first, OnHoverColliderOutAction stops the loop early and
                        // this coroutine then finds currentSound already null.
                        Util.PlayMusic("Pouring juice", (str) =>
                        {
                            currentSound = str;
                        }, 1, true);

                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f, RotateMode.Fast);
                        transform.Find("zhuzhu").gameObject.SetActive(true);

                        colls[i].transform.parent.Find("water").GetChild(0).gameObject.SetActive(true);
                        // The 2 s fade matches the WaitForSeconds below, so the pour ends as the
                        // layer reaches full opacity.
                        colls[i].transform.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                        yield return new WaitForSeconds(2f);

                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f, RotateMode.Fast);
                        transform.Find("zhuzhu").gameObject.SetActive(false);

                        kill1.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

                        // After pouring, the item is left in cont with free physics, collider and
                        // raycasts on and drag enabled, so it falls like any freed item.
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;

                        transform.localScale = Vector3.one;

                        Util.PlaySoundName("Drag2");
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stops whatever loop currentSound holds and hides the pDrop and Smoke children when they
    /// exist.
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
    /// Picks where a dropped item goes. Colliders are checked in array order, and each collider is
    /// tested against the rules from top to bottom. Almost every rule returns on its first match,
    /// so the earliest matching collider and rule win. Rules that only set nowCollider leave the
    /// reparenting to OnEndDragAction. A slot that already has a child makes its rule return
    /// without setting nowCollider, so the item falls free instead.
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
            // Unity's bool conversion also treats destroyed colliders as false, so they are
            // skipped.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                //吃喝
                if (canHand)
                {
                    // Hand rule, only for canHand items. The item's pose is set for the chosen
                    // hand first. Then an item the hand already holds is pushed out, and finally
                    // ownership is recorded and the player animates.
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // 握刀
                        if (transform.name == "4")
                        {
                            // Item "4" in either hand: child "1" moves up to y 50 and the rect
                            // grows from 150 to 200 high. The collider offset y moves 50 as well,
                            // from -76.7 to -26.7, matching the child's shift.
                            transform.Find("1").localPosition = new Vector3(0, 50);
                            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(70, 200);
                            transform.GetComponent<BoxCollider2D>().offset = new Vector2(-3.3f, -26.7f);
                        }
                        // HandR and HandL mirror each other. For the left hand the child is turned
                        // 180 on Y and placed at (-32, 9) instead of (30, 12). The rect becomes
                        // 100×100 for both hands.
                        if (transform.name == "84_1" || transform.name == "73" || transform.name == "73_1")
                        {
                            if (colls[i].transform.name == "HandR")
                            {
                                transform.Find("1").DOLocalRotate(new Vector3(180, 0, 60), 0.1f, RotateMode.Fast);
                                transform.Find("1").localPosition = new Vector3(30, 12);
                                transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
                            }
                        }
                        if (transform.name == "84_1" || transform.name == "73" || transform.name == "73_1")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                transform.Find("1").DOLocalRotate(new Vector3(180, 180, 60), 0.1f, RotateMode.Fast);
                                transform.Find("1").localPosition = new Vector3(-32, 9);
                                transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
                            }
                        }

                        // "84_2" uses the same two hand poses as the group above. Only its free
                        // pose in OnBeginDragAction differs.
                        if (transform.name == "84_2" && colls[i].transform.name == "HandR")
                        {
                            transform.Find("1").DOLocalRotate(new Vector3(180, 0, 60), 0.1f, RotateMode.Fast);
                            transform.Find("1").localPosition = new Vector3(30, 12);
                            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
                        }

                        if (transform.name == "84_2" && colls[i].transform.name == "HandL")
                        {
                            transform.Find("1").DOLocalRotate(new Vector3(180, 180, 60), 0.1f, RotateMode.Fast);
                            transform.Find("1").localPosition = new Vector3(-32, 9);
                            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
                        }

                        // These poses rotate only the first child. "72" and "84_3" also move it to
                        // x -15 for the left hand or 15 for the right, and "84_3" tilts 135
                        // instead of 45.
                        if (transform.name == "83_1" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 180, 45), 0.1f, RotateMode.Fast);
                        }

                        if (transform.name == "83_1" && colls[i].transform.name == "HandR")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 45), 0.1f, RotateMode.Fast);
                        }

                        if (transform.name == "72" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 180, 45), 0.1f, RotateMode.Fast);
                            transform.GetChild(0).localPosition = new Vector3(-15, 10);
                        }

                        if (transform.name == "72" && colls[i].transform.name == "HandR")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 45), 0.1f, RotateMode.Fast);
                            transform.GetChild(0).localPosition = new Vector3(15, 10);
                        }

                        if (transform.name == "84_3" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 180, 135), 0.1f, RotateMode.Fast);
                            transform.GetChild(0).localPosition = new Vector3(-15, 10);
                        }

                        if (transform.name == "84_3" && colls[i].transform.name == "HandR")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 135), 0.1f, RotateMode.Fast);
                            transform.GetChild(0).localPosition = new Vector3(15, 10);
                        }

                        // Only a hand with exactly one child is emptied here. That child moves
                        // into cont with free physics, and its state, owner and target fields are
                        // cleared so it no longer counts as held. DragToolDeco is handled apart
                        // because it exposes NowCollider rather than nowCollider.
                        if (colls[i].transform.childCount == 1)
                        {
                            var child = colls[i].transform.GetChild(0);
                            child.SetParent(cont);
                            if (child.GetComponent<DragTool>())
                            {
                                var childCmp = child.GetComponent<DragTool>();
                                childCmp.rb.constraints = RigidbodyConstraints2D.None;
                                childCmp.col.enabled = true;
                                childCmp.rb.simulated = true;
                                childCmp.state = null;
                                childCmp.owner = null;
                                childCmp.nowCollider = null;
                            }
                            else if (child.GetComponent<DragToolDeco>())
                            {
                                var childCmp = child.GetComponent<DragToolDeco>();
                                childCmp.rb.constraints = RigidbodyConstraints2D.None;
                                childCmp.col.enabled = true;
                                childCmp.rb.simulated = true;
                                childCmp.state = null;
                                childCmp.owner = null;
                                childCmp.NowCollider = null;
                            }
                        }
                        // With the hand as target, OnEndDragAction parents the item to it. With
                        // isMiddle true and state "get", the item is then centred and shifted by
                        // its pos_1 child.
                        nowCollider = colls[i].transform;
                        state = "get";
                        player.getObj = transform;
                        owner = player;

                        // player anim
                        if (player.state == "sit")
                        {
                            // For HandL, the animation is 15 when the right hand is empty and 17
                            // otherwise. For HandR, it is 16 when the left hand is empty and 17
                            // otherwise. Standing players use 11, 12 and 13 the same way, e.g. a
                            // standing player taking an item in HandR while HandL holds one plays
                            // 13.
                            if (colls[i].transform.name == "HandL")
                            {
                                if (player.handR.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (player.handL.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (player.handR.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (player.handL.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        // Returning stops the scan, so a hand wins over any collider that comes
                        // later in the array.
                        return;
                    }
                }

                // 吃喝
                if (canEat || canDrink)
                {
                    // Head rule for canEat or canDrink items. An item with a "water" child is
                    // refused when every layer is inactive. The loop leaves x at the first active
                    // index, and x equal to childCount means none was found; three inactive layers
                    // end with x 3 and the drop is ignored. Items with no "water" child skip this
                    // test.
                    if (colls[i].transform.name == "Head")
                    {
                        if (transform.Find("water"))
                        {
                            int x = 0;
                            for (x = 0; x < transform.Find("water").childCount; x++)
                            {
                                if (transform.Find("water").GetChild(x).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            if (x == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }
                        // StartCoroutine runs the body up to its first yield at once. nowCollider
                        // (the head) and isMiddle false are therefore already set when this
                        // handler returns, so a following OnEndDragAction parents the item to the
                        // head, keeps the world position set here and does not centre it.
                        StartCoroutine(IESPlayerEat());
                        IEnumerator IESPlayerEat()
                        {
                            image.raycastTarget = false;
                            nowCollider = colls[i].transform;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var playerCmp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            playerCmp.drag.enabled = false;
                            // The player is locked with its drag off until the meal ends; both are
                            // undone further down.
                            playerCmp.isLocked = true;

                            // 位置
                            Vector3 temp = Vector3.zero;
                            // Offset so that the item's "pos" child, not its pivot, meets the
                            // head: temp = item − pos. A sitting non-baby player moves it 0.15
                            // down, and a BabySpine player moves it 0.18 up. E.g. item (1, 2) with
                            // pos (1.2, 1.8) gives (-0.2, 0.2), and a sitting adult makes it
                            // (-0.2, 0.05); with the head at (3, 4) the item goes to (2.8, 4.05).
                            if (transform.Find("pos"))
                            {
                                temp = transform.position - transform.Find("pos").position;
                            }
                            if (playerCmp.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                temp = temp + new Vector3(0, -0.15f, 0);
                            }
                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                temp = temp + new Vector3(0, 0.18f, 0);
                            }
                            transform.position = colls[i].transform.position + temp;

                            rb.simulated = false;
                            col.enabled = false;
                            // Physics, collider and drag stay off for the whole meal, so the item
                            // cannot fall or be grabbed.
                            drag.enabled = false;

                            playerCmp.PlayEatAnim(true);

                            // canEat items with no "water" that are not named 23, 50_1 or 50_2 use
                            // eat_cream; the others use Drink2. Items that are canDrink only
                            // always use Drink2.
                            if (canEat)
                            {
                                if (!transform.Find("water") && transform.name != "23" && transform.name != "50_1" && transform.name != "50_2")
                                {
                                    Util.PlayMusic("eat_cream", (str) =>
                                    {
                                        currentSound = str;
                                    }, 1, true);
                                }
                                else
                                {
                                    Util.PlayMusic("Drink2", (str) =>
                                    {
                                        currentSound = str;
                                    }, 1, true);
                                }

                                // Active water layers fade out one after another, 2 s each, so the
                                // wait grows with the fill: two active layers take 4 s. A solid
                                // item shrinks to scale 0 over 2 s instead, and then its "_drag"
                                // flag is stored false.
                                if (transform.Find("water"))
                                {
                                    for (int k = 0; k < transform.Find("water").childCount; k++)
                                    {
                                        if (transform.Find("water").GetChild(k).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(k).GetComponent<Image>().DOFade(0, 2);
                                            yield return new WaitForSeconds(2f);
                                            transform.Find("water").GetChild(k).gameObject.SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    transform.DOScale(0, 2).OnComplete(() =>
                                    {
                                        SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
                                    });
                                }
                            }
                            else
                            {
                                Util.PlayMusic("Drink2", (str) =>
                                {
                                    currentSound = str;
                                }, 1, true);

                                if (transform.Find("water"))
                                {
                                    for (int k = 0; k < transform.Find("water").childCount; k++)
                                    {
                                        if (transform.Find("water").GetChild(k).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(k).GetComponent<Image>().DOFade(0, 2);
                                            yield return new WaitForSeconds(2f);
                                            transform.Find("water").GetChild(k).gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }

                            // This branch already requires canEat or canDrink, so the test reduces
                            // to whether a "water" child exists. Only solid items get the extra 2
                            // s, which covers their 2 s shrink.
                            if ((canEat && transform.Find("water"))||(canDrink && transform.Find("water")))
                            {
                                
                            }
                            else
                            {
                                yield return new WaitForSeconds(2f);
                            }

                            // The eat animation stops only after draining or shrinking has
                            // finished.
                            playerCmp.PlayEatAnim(false);

                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }

                            playerCmp.drag.enabled = true;
                            playerCmp.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

                            // Solid items not from plate6 go back home after 6 s. They are
                            // reparented to preParent at the saved local position, set back from
                            // scale 0 to 1, and frozen with physics off.
                            if (canEat && !transform.Find("water")&&preParent.name != "plate6")
                            {
                                //鸡蛋煎饼复原
                                yield return new WaitForSeconds(6f);

                                transform.SetParent(preParent);
                                transform.localPosition = preLocalPositon;
                                transform.localScale = Vector3.one;
                                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                transform.GetComponent<Rigidbody2D>().simulated = false;
                                drag.enabled = true;
                            }
                            else
                            {
                                // Drinks and items from plate6 are released into cont instead.
                                // They are kinematic for one frame and dynamic on the next, with
                                // collider on, so they drop from the head.
                                drag.enabled = true;
                                transform.SetParent(cont.transform);
                                transform.SetSiblingIndex(-1);
                                rb.bodyType = RigidbodyType2D.Kinematic;
                                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                                rb.constraints = RigidbodyConstraints2D.None;
                                rb.simulated = true;
                                rb.simulated = false;

                                // 复原动画
                                yield return 0;
                                rb.bodyType = RigidbodyType2D.Dynamic;
                                rb.constraints = RigidbodyConstraints2D.None;
                                rb.simulated = true;
                                col.enabled = true;

                                Util.PlaySoundName("Drag2");

                                // Six seconds later, items whose name starts with "30" get their
                                // first water layer back, fading in over 1 s. That makes them pass
                                // the emptiness test at the head again.
                                yield return new WaitForSeconds(6f);

                                if (transform.name.StartsWith("30"))
                                {
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 1);
                                }
                            }
                        }
                        // The scan ends whether the drop was refused for empty water or the meal
                        // started.
                        return;
                    }

                }

                // "17_3" with something in its plate1 slot feeds the carried child's water to the
                // head. It uses the same emptiness test, applied to plate1's first child. The
                // carrier is the one that gets moved and later released.
                if (transform.name == "17_3" && transform.Find("plate1").childCount != 0 && colls[i].transform.name == "Head")
                {
                    if (transform.Find("plate1").GetChild(0).Find("water"))
                    {
                        int x = 0;
                        for (x = 0; x < transform.Find("plate1").GetChild(0).Find("water").childCount; x++)
                        {
                            if (transform.Find("plate1").GetChild(0).Find("water").GetChild(x).gameObject.activeSelf)
                            {
                                break;
                            }
                        }
                        if (x == transform.Find("plate1").GetChild(0).Find("water").childCount)
                        {
                            return;
                        }
                    }
                    StartCoroutine(IESPlayerEat());
                    IEnumerator IESPlayerEat()
                    {
                        // Both the carrier and the carried child stop taking raycasts during the
                        // drink; both are turned back on when it ends.
                        image.raycastTarget = false; transform.Find("plate1").GetChild(0).GetComponent<Image>().raycastTarget = false;
                        nowCollider = colls[i].transform;
                        isMiddle = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        var playerCmp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        playerCmp.drag.enabled = false;
                        playerCmp.isLocked = true;

                        // 计算偏差
                        Vector3 temp = Vector3.zero;
                        // The offset comes from the carried child and its pos marker, with the
                        // same sit and baby adjustments. It is then applied to the carrier's own
                        // position.
                        if (transform.Find("plate1").GetChild(0).Find("pos"))
                        {
                            temp = transform.Find("plate1").GetChild(0).position - transform.Find("plate1").GetChild(0).Find("pos").position;
                        }
                        if (playerCmp.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            temp = temp + new Vector3(0, -0.15f, 0);
                        }
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            temp = temp + new Vector3(0, 0.18f, 0);
                        }
                        transform.position = colls[i].transform.position + temp;

                        rb.simulated = false;
                        col.enabled = false;
                        drag.enabled = false;

                        // player逻辑
                        playerCmp.PlayEatAnim(true);

                        Util.PlayMusic("Drink2", (str) =>
                        {
                            currentSound = str;
                        }, 1, true);

                        // Layers drain one by one, 2 s each. There is no shrink and no 6 s wait
                        // here: right after draining, the carrier drops into cont.
                        if (transform.Find("plate1").GetChild(0).Find("water"))
                        {
                            for (int k = 0; k < transform.Find("plate1").GetChild(0).Find("water").childCount; k++)
                            {
                                if (transform.Find("plate1").GetChild(0).Find("water").GetChild(k).gameObject.activeSelf)
                                {
                                    transform.Find("plate1").GetChild(0).Find("water").GetChild(k).GetComponent<Image>().DOFade(0, 2);
                                    yield return new WaitForSeconds(2f);
                                    transform.Find("plate1").GetChild(0).Find("water").GetChild(k).gameObject.SetActive(false);
                                }
                            }
                        }

                        playerCmp.PlayEatAnim(false);

                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }

                        playerCmp.drag.enabled = true;
                        playerCmp.isLocked = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        drag.enabled = true;
                        transform.Find("plate1").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        transform.SetParent(cont.transform);
                        transform.SetSiblingIndex(-1);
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
                    }
                    return;
                }

                // A carrier with a child in plate6 dropped on a head feeds that child, which
                // shrinks to 0 over 2 s, and the carrier is then released. The "_drag" flag
                // written false uses the carrier's name, not the child's.
                if (transform.Find("plate6") && transform.Find("plate6").childCount != 0 && colls[i].transform.name == "Head")
                {
                    // The head object is captured now because after the wait the eaten child is
                    // parented under it.
                    GameObject headObj = colls[i].transform.gameObject;
                    StartCoroutine(IESPlayerEat());
                    IEnumerator IESPlayerEat()
                    {
                        image.raycastTarget = false; transform.Find("plate6").GetChild(0).GetComponent<Image>().raycastTarget = false;
                        nowCollider = colls[i].transform;
                        isMiddle = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        var playerCmp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        playerCmp.drag.enabled = false;
                        //锁住player不让其他东西的拖拽影响player
                        playerCmp.isLocked = true;

		                // 位置
		                Vector3 temp = Vector3.zero;
		                if(transform.Find("plate6").GetChild(0).Find("pos"))
		                {
                            temp = transform.Find("plate6").GetChild(0).position - transform.Find("plate6").GetChild(0).Find("pos").position;
                        }
                        if (playerCmp.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            temp = temp + new Vector3(0, -0.15f, 0);
                        }
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            temp = temp + new Vector3(0, 0.18f, 0);
                        }
                        // The same pos, sit and baby offset as in the plate1 rule, taken from
                        // plate6's child.
                        transform.position = colls[i].transform.position + temp;

                        rb.simulated = false;
                        col.enabled = false;
                        drag.enabled = false;

                        // player逻辑
                        playerCmp.PlayEatAnim(true);

                        Util.PlayMusic("eat_cream", (str) =>
                        {
                            currentSound = str;
                        }, 1, true);

                        transform.Find("plate6").GetChild(0).DOScale(0, 2).OnComplete(() =>
                        {
                            SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
                        });

                        // Fixed 2 s wait, matching the child's shrink.
                        yield return new WaitForSeconds(2f);

                        playerCmp.PlayEatAnim(false);

                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }

                        playerCmp.drag.enabled = true;
                        //解除锁定
                        playerCmp.isLocked = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        drag.enabled = true;
                        transform.Find("plate6").GetChild(0).GetComponent<Image>().raycastTarget = false;
                        //蛋黄酱食物复原
                        transform.SetParent(cont.transform);
                        transform.SetSiblingIndex(-1);
                        rb.bodyType = RigidbodyType2D.Kinematic;
                        rb.constraints = RigidbodyConstraints2D.FreezeAll;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        rb.simulated = false;
                        // 复原动画
                        yield return 0;

                        rb.bodyType = RigidbodyType2D.Dynamic;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;

                        Util.PlaySoundName("Drag2");

                        // After the carrier is released, the shrunken child is frozen and moved
                        // under the head object, so plate6's childCount check no longer finds it.
                        // Its scale is not reset here.
                        transform.Find("plate6").GetChild(0).GetComponent<Rigidbody2D>().simulated = false;
                        transform.Find("plate6").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        transform.Find("plate6").GetChild(0).SetParent(headObj.transform);
                    }
                    return;
                }



                // Cards "8_1" and "8_2" on an empty CardRoom take the slot and clone a ticket from
                // the "6_1" template in the sibling TicketRoom. An occupied CardRoom returns
                // first, so the card falls free.
                if (transform.name == "8_1" || transform.name == "8_2")
                {
                    if (colls[i].transform.name == "CardRoom")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        else
                        {
                            Util.PlaySoundName("Credit Card Insert In Machine");
                        }
                        nowCollider = colls[i].transform;
                        // The card's child is set back to zero rotation while it sits in the slot.
                        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0), 0.1f, RotateMode.Fast);
                        // 生成Ticket
                        var ticket = GameObject.Instantiate(colls[i].transform.parent.Find("TicketRoom").Find("6_1").gameObject, colls[i].transform.parent.Find("TicketRoom"));
                        ticket.GetComponent<Image>().raycastTarget = true;

                        // The clone rises 50 units relative to its start over 0.5 s.
                        ticket.transform.DOLocalMoveY(50, 0.5f).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo).SetRelative();
                        // This scan runs in the same frame the clone starts rising, so it only
                        // finds children already at local (0, 50, 0), and it turns each of them
                        // into a free draggable in cont. A clone that starts at local y 0 ends its
                        // rise there, so the next card drop releases it.
                        for (int j = 0; j < colls[i].transform.parent.Find("TicketRoom").childCount; j++)
                        {
                            if (colls[i].transform.parent.Find("TicketRoom").GetChild(j).localPosition == new Vector3(0, 50, 0))
                            {
                                var tick = colls[i].transform.parent.Find("TicketRoom").GetChild(j).GetComponent<DragTool>();
                                tick.col.enabled = true;
                                tick.rb.constraints = RigidbodyConstraints2D.None;
                                tick.rb.simulated = true;
                                tick.transform.localScale = Vector3.one;
                                tick.transform.SetParent(cont);
                                tick.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                            }
                        }
                        return;
                    }
                }

                // Items whose name starts with "84_" take an empty KnifeRoom1, 2 or 3, one per
                // slot.
                if (transform.name.StartsWith("84_"))
                {
                    if (colls[i].transform.name == "KnifeRoom1" || colls[i].transform.name == "KnifeRoom2" || colls[i].transform.name == "KnifeRoom3")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }

                // The trash rule applies to any item without its own "trash" child. It has no
                // return, so later rules and later colliders are still checked and can replace
                // nowCollider.
                if (colls[i].transform.name == "trash" && !transform.Find("trash"))
                {
                    // canHand is switched off for the 2 s shrink, and Trash records that it was
                    // on, so OnComplete switches it back on. Items that never had canHand stay as
                    // they were.
                    if(canHand)
                    {
                        Trash = true;
                        //避免套娃情况
                        transform.GetComponent<DragToolLevel51>().canHand = false;
                    }
                    else
                    {
                        Trash = false;
                    }
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    // The item shrinks to 0 and then its "_drag" flag is stored false. Its drag
                    // stays off, since nothing in this rule turns it back on.
                    transform.DOScale(0, 2).OnComplete(() =>
                    {
                        SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
                        if(Trash == true)
                        {
                            transform.GetComponent<DragToolLevel51>().canHand = true;
                        }

                    });

                    Util.PlaySoundName("Open trash bin");
                }

                // 倒橙汁到Juice1(杯子)

                if (transform.name == "51"||transform.name == "25_1" || transform.name == "25_2")
                {
                    // Glasses "51", "25_1" and "25_2" on an empty JuiceRoom fill one layer, and
                    // only while every layer is still inactive. "51" fills layer n from JuiceRoom
                    // n; the other two fill layer n+1, so "25_2" on JuiceRoom3 shows layer "4".
                    if (colls[i].transform.name == "JuiceRoom1" || colls[i].transform.name == "JuiceRoom2" ||
                        colls[i].transform.name == "JuiceRoom3")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        for (int j = 0; j < transform.Find("water").childCount; j++)
                        {
                            if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                return;
                        }
                        nowCollider = colls[i].transform;
                        // The glass takes the room as its target, then pours for 2 s with its own
                        // drag off. The "zhuzhu" child of the room's parent is shown during the
                        // pour.
                        StartCoroutine(IE());

                        IEnumerator IE()
                        {
                            drag.enabled = false;
                            colls[i].transform.parent.Find("zhuzhu").gameObject.SetActive(true);
                            Util.PlayMusic("Pouring juice", (str) =>
                            {
                                currentSound1 = str;
                            }, 1, true);

                            if (transform.name == "51")
                            {
                                if (colls[i].transform.name == "JuiceRoom1")
                                {
                                    transform.Find("water").Find("1").gameObject.SetActive(true);
                                    transform.Find("water").Find("1").GetComponent<Image>().DOFade(1, 2);
                                }
                                if (colls[i].transform.name == "JuiceRoom2")
                                {
                                    transform.Find("water").Find("2").gameObject.SetActive(true);
                                    transform.Find("water").Find("2").GetComponent<Image>().DOFade(1, 2);
                                }
                                if (colls[i].transform.name == "JuiceRoom3")
                                {
                                    transform.Find("water").Find("3").gameObject.SetActive(true);
                                    transform.Find("water").Find("3").GetComponent<Image>().DOFade(1, 2);
                                }
                            }
                            else
                            {
                                if (colls[i].transform.name == "JuiceRoom1")
                                {
                                    transform.Find("water").Find("2").gameObject.SetActive(true);
                                    transform.Find("water").Find("2").GetComponent<Image>().DOFade(1, 2);
                                }
                                if (colls[i].transform.name == "JuiceRoom2")
                                {
                                    transform.Find("water").Find("3").gameObject.SetActive(true);
                                    transform.Find("water").Find("3").GetComponent<Image>().DOFade(1, 2);
                                }
                                if (colls[i].transform.name == "JuiceRoom3")
                                {
                                    transform.Find("water").Find("4").gameObject.SetActive(true);
                                    transform.Find("water").Find("4").GetComponent<Image>().DOFade(1, 2);
                                }
                            }

                            // The fade and the wait are both 2 s, so drag returns once the new
                            // layer is fully shown.
                            yield return new WaitForSeconds(2f);
                            drag.enabled = true;
                            colls[i].transform.parent.Find("zhuzhu").gameObject.SetActive(false);

                            if (!string.IsNullOrEmpty(currentSound1))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound1);
                                currentSound1 = null;
                            }
                        }
                        return;
                    }
                }

                // "17_3" with a carried child fills that child's layers 1 to 3 by room number. It
                // applies the same occupancy and empty-water checks as the glass rule.
                if (transform.name == "17_3" && transform.Find("plate1").childCount != 0)
                {
                    if (colls[i].transform.name == "JuiceRoom1" || colls[i].transform.name == "JuiceRoom2" ||
                        colls[i].transform.name == "JuiceRoom3")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        for (int j = 0; j < transform.Find("plate1").GetChild(0).Find("water").childCount; j++)
                        {
                            if (transform.Find("plate1").GetChild(0).Find("water").GetChild(j).gameObject.activeSelf)
                                return;
                        }
                        nowCollider = colls[i].transform;
                        StartCoroutine(IE());

                        IEnumerator IE()
                        {
                            drag.enabled = false;
                            // The carried child's UGUIDrag is disabled for the 2 s pour along with
                            // the carrier's own.
                            transform.Find("plate1").GetChild(0).GetComponent<UGUIDrag>().enabled = false;
                            colls[i].transform.parent.Find("zhuzhu").gameObject.SetActive(true);
                            Util.PlayMusic("Pouring juice", (str) =>
                            {
                                currentSound1 = str;
                            }, 1, true);
                            if (colls[i].transform.name == "JuiceRoom1")
                            {
                                transform.Find("plate1").GetChild(0).Find("water").Find("1").gameObject.SetActive(true);
                                transform.Find("plate1").GetChild(0).Find("water").Find("1").GetComponent<Image>().DOFade(1, 2);
                            }
                            if (colls[i].transform.name == "JuiceRoom2")
                            {
                                transform.Find("plate1").GetChild(0).Find("water").Find("2").gameObject.SetActive(true);
                                transform.Find("plate1").GetChild(0).Find("water").Find("2").GetComponent<Image>().DOFade(1, 2);
                            }
                            if (colls[i].transform.name == "JuiceRoom3")
                            {
                                transform.Find("plate1").GetChild(0).Find("water").Find("3").gameObject.SetActive(true);
                                transform.Find("plate1").GetChild(0).Find("water").Find("3").GetComponent<Image>().DOFade(1, 2);
                            }

                            yield return new WaitForSeconds(2f);
                            drag.enabled = true;
                            transform.Find("plate1").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("zhuzhu").gameObject.SetActive(false);
                            if (!string.IsNullOrEmpty(currentSound1))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound1);
                                currentSound1 = null;
                            }
                        }
                        return;
                    }
                }

                // 钻头放在电钻上
                if (transform.name == "83_1" || transform.name == "83_2" || transform.name == "83_3")
                {
                    // Drill bits "83_1" to "83_3" take an empty FireRoom1 or FireRoom2.
                    if (colls[i].transform.name == "FireRoom1" || colls[i].transform.name == "FireRoom2")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }

                // An item whose home is a plate6 may go back into an empty plate6.
                if (preParent.name == "plate6" && colls[i].transform.name == "plate6")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }

                // 回到放置处
                if (colls[i].transform == preParent)
                {
                    // Dropping on the home parent targets it; OnEndDragAction then restores the
                    // saved local position and sibling index.
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Ends a drag. With a target, the item is parented to it with its world position kept and,
    /// when isMiddle is true, centred. Without one, it falls into cont with physics on and its x
    /// clamped between checkL and checkR. Either way nowCollider and isMiddle are reset for the
    /// next drag.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;

        // Physics stays off when parked on a target; only the free-fall branch turns it back on.
        rb.simulated = false;

        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);

            // Centring puts the pivot on the target. A held item is shifted by minus its pos_1
            // offset so that pos_1 sits on the hand; pos_1 at local (10, -20) places the item at
            // (-10, 20).
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition +
                        new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y);
                }
            }

            // Going home overrides the centring with the position and sibling index cached in
            // Awake.
            if (nowCollider == preParent)
            {
                transform.localPosition = GetComponent<DragToolLevel51>().preLocalPositon;
                int tempSiblingIndex = GetComponent<DragToolLevel51>().preSiblingIndex;
                transform.SetSiblingIndex(tempSiblingIndex);
            }

            // With no argument, CheckTriggerEvent tests the new parent. SaveChildrenPosition runs
            // after the parent is final.
            CheckTriggerEvent();
            SaveChildrenPosition();
        }
        else
        {
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);            

            rb.simulated = true;
            col.enabled = true;
            // Every Rigidbody2D in the hierarchy, this one included, keeps only its rotation
            // frozen, so it can fall and slide but not spin.
            foreach (var item in GetComponentsInChildren<Rigidbody2D>())
            {
                item.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // The x clamp keeps a freed item between the two markers: with checkL at x -8, an item
            // at -9 moves to -8. y and z are kept.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }

        // Only the first Particle2DUGUI found below the item is stopped before dragEffect is
        // hidden.
        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Called with a collider's transform and its layer name. An accepted layer parks the item on
    /// tran's parent; layer "2" also turns its physics off. The item then stops, bounces and is
    /// saved. Otherwise layer "99" makes the item float: it is parented, stopped, gets the water
    /// effect and "sw", and bobs endlessly.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (CheckLayerRight(colLayer))
        {
            if (colLayer == "2")
            {
                transform.GetComponent<Rigidbody2D>().simulated = false;
                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
            // Scale is reset before reparenting, so a half-finished shrink does not persist.
            transform.localScale = new Vector3(1, 1, 1);
            transform.SetParent(tran.parent);

            // Passing tran makes CheckTriggerEvent test tran's parent, which is now this item's
            // parent too.
            CheckTriggerEvent(tran);

            StopMove();

            Jump();

            SaveChildrenPosition();
        }
        else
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
                    // With no "sw" child yet, a copy of uiController's is sized to this item. Its
                    // "1" child is 20 wider and half as tall, and its "line" 10 wider, so an 80×60
                    // item gives 100×30 and a 90-wide line. It is named "sw" so the next landing
                    // reuses it.
                    var obj = Instantiate(uiController.transform.Find("sw").gameObject);
                    obj.gameObject.name = "sw";
                    obj.transform.SetParent(transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localPosition = Vector3.zero;
                    obj.gameObject.SetActive(true);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    obj.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }
                // Endless yoyo of 20 units down and back, 2 s each way. It lasts until
                // OnBeginDragAction's DOKill.
                transform.DOLocalMoveY(-20, 2f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();
            }
        }
    }

    /// <summary>
    /// Ends motion after a landing: moves the item to the "UI" layer, stops and freezes its body,
    /// turns its collider off and shows "s" when present.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2");

        // 显示影子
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
    /// Settling bounce after a landing, skipped while one is already running. Before it starts, the
    /// item is nudged out of fixed areas: world y below -4.6 goes to -4.5, and inside cont local y
    /// is kept at -430 or above.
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

        if (transform.parent == cont && transform.localPosition.y < -430)
        {
            transform.SetLocalPosY(-430);
        }

        // Local x in (-310, 28) goes to 115, in (862, 1255] to 800, and in (1255, 1668) to 1722; x
        // 900 becomes 800 and x 1300 becomes 1722. None of the new values falls in a later range,
        // so an item moves at most once.
        if (transform.parent == cont && transform.localPosition.x > -310 && transform.localPosition.x < 28)
        {
            transform.SetLocalPosX(115);
        }
        if (transform.parent == cont && transform.localPosition.x > 862 && transform.localPosition.x <= 1255)
        {
            transform.SetLocalPosX(800);
        }
        if (transform.parent == cont && transform.localPosition.x > 1255 && transform.localPosition.x < 1668)
        {
            transform.SetLocalPosX(1722);
        }

        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Four relative tweens, up 45, down 45, up 15 and down 15, take 0.2 + 0.15 × 3 = 0.65 s
        // and end where they started. isJump clears only in the last OnComplete.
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
    /// Deletes the SQLite record under the path key, clears msg and nowParent, and turns drag back
    /// on.
    /// </summary>
    public override void ResetPosition()
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    // Util
    string GetPreKey()
    {
        // Builds and caches a key by prefixing ancestor names until one named "Content" is
        // reached, so "12" under "plate1" under "17_3" under "Content" gives "17_3/plate1/12". At
        // most 20 ancestors are walked. Without a parent, or without a Content within 20 levels,
        // the cached field is returned as it was, which is unset on a first call.
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }

        var name = gameObject.name;
        var parent = transform.parent;
        if (parent)
        {
            for (int i = 0; i < 20; i++)
            {
                if (parent.name != "Content")
                {
                    name = parent.name + "/" + name;
                    parent = parent.parent;
                }
                // 到原始点
                else
                {
                    preKey = name;
                    return preKey;
                }
            }
        }

        return preKey;
    }

    /// <summary>
    /// Hides pDrop after any landing. Item "101" landing under "xue" also shows its "sp" child.
    /// With tran null, the item's own parent is tested; otherwise tran's parent.
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }

        var parent = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && parent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Re-applies held poses after a reload, with the same numbers as the hand drop rule. Here they
    /// are set at once, and the angles are written to eulerAngles (world rotation), whereas the
    /// drop rule tweens local rotation.
    /// </summary>
    IEnumerator IESRestoreHandPose()
    {
        // transform.parent is read after this 0.2 s wait, i.e. after Start's LoadPosition call.
        yield return new WaitForSeconds(0.2f);

        if (transform.name == "4")
        {
            if (transform.parent.name == "HandL" || transform.parent.name == "HandR")
            {
                transform.Find("1").localPosition = new Vector3(0, 50);
                transform.GetComponent<RectTransform>().sizeDelta = new Vector3(70, 200);
                transform.GetComponent<BoxCollider2D>().offset = new Vector2(-3.3f, -26.7f);
            }
        }
        if (transform.name == "84_1" || transform.name == "73" || transform.name == "73_1")
        {
            if (transform.parent.name == "HandR")
            {
                transform.Find("1").eulerAngles = new Vector3(180, 0, 60);
                transform.Find("1").localPosition = new Vector3(30, 12);
                transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
            }
        }
        if (transform.name == "84_1" || transform.name == "73" || transform.name == "73_1")
        {
            if (transform.parent.name == "HandL")
            {
                transform.Find("1").eulerAngles = new Vector3(180, 180, 60);
                transform.Find("1").localPosition = new Vector3(-32, 9);
                transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
            }
        }

        if (transform.name == "84_2" && transform.parent.name == "HandR")
        {
            transform.Find("1").eulerAngles = new Vector3(180, 0, 60);
            transform.Find("1").localPosition = new Vector3(30, 12);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
        }

        if (transform.name == "84_2" && transform.parent.name == "HandL")
        {
            transform.Find("1").eulerAngles = new Vector3(180, 180, 60);
            transform.Find("1").localPosition = new Vector3(-32, 9);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
        }

        if (transform.name == "83_1" && transform.parent.name == "HandL")
        {
            transform.GetChild(0).eulerAngles = new Vector3(0, 180, 45);
        }

        if (transform.name == "83_1" && transform.parent.name == "HandR")
        {
            transform.GetChild(0).eulerAngles = new Vector3(0, 0, 45);
        }

        if (transform.name == "72" && transform.parent.name == "HandL")
        {
            transform.GetChild(0).eulerAngles = new Vector3(0, 180, 45);
            transform.GetChild(0).localPosition = new Vector3(-15, 10);
        }

        if (transform.name == "72" && transform.parent.name == "HandR")
        {
            transform.GetChild(0).eulerAngles = new Vector3(0, 0, 45);
            transform.GetChild(0).localPosition = new Vector3(15, 10);
        }

        if (transform.name == "84_3" && transform.parent.name == "HandL")
        {
            transform.GetChild(0).eulerAngles = new Vector3(0, 180, 135);
            transform.GetChild(0).localPosition = new Vector3(-15, 10);
        }

        if (transform.name == "84_3" && transform.parent.name == "HandR")
        {
            transform.GetChild(0).eulerAngles = new Vector3(0, 0, 135);
            transform.GetChild(0).localPosition = new Vector3(15, 10);
        }
    }
}
