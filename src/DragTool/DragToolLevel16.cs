/*
 * Runs one draggable UI item: it turns the drag callbacks of a UGUIDrag into physics changes, and
 * decides on drop whether the item goes into a player's hand, is eaten or drunk at a head, is
 * thrown away at a trash collider, is fitted to a face or hair bone, or goes back to its home
 * parent. Awake records the home parent, local position and sibling index and wires the callbacks.
 * OnDropColliderAction only chooses nowCollider, state and owner. OnEndDragAction then parents the
 * item under that choice, or drops it loose into the scroll content. TriggerEnter settles an item
 * that lands, through StopMove and Jump.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 抓取物件分割
/// </summary>
public class DragToolLevel16 : DragTool {
    /// <summary>
    /// Blocks Jump from starting a second bounce; set when a bounce starts and cleared by its last
    /// tween, and also cleared at each drag start.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// GUID of the looping sound that Util.PlayMusic reports back; it is stopped and cleared at
    /// drag start, on hover out, on drop and after eating.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Scroll-view content found in Awake; loose items, and items pushed out of a hand, are
    /// reparented here.
    /// </summary>
    private Transform cont;
    private string[] msg;
    private Transform nowParent;
    /// <summary>
    /// Endless bob started when the item lands on collider layer "99"; it is killed before a new
    /// one starts and when a drag begins.
    /// </summary>
    private Tween floatTween;

    void Awake() {
        // ColLayers is a comma-separated string, so "3,99" becomes the two entries "3" and "99".
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // Home placement is recorded before any drag; it is used to put an eaten item back and
        // when the item is dropped on its own parent.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // GameObject.Find returns null if this exact path is missing, and the .transform access
        // then throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        // The callbacks are assigned, not added, so this component replaces any handlers already
        // set on the UGUIDrag.
        drag.OnPrevBeginDragAction = OnPrevBeginDragAction;
        drag.OnBeginDragAction = OnBeginDragAction;
        drag.OnDragAction = OnDragAction;
        drag.OnEndDragAction = OnEndDragAction;
        drag.OnHoverColliderAction = OnHoverColliderAction;
        drag.OnHoverColliderOutAction = OnHoverColliderOutAction;
        drag.OnDropColliderAction = OnDropColliderAction;
    }

    void Start() {
        // uiController supplies AppId, which the saved-state keys need.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // The flag is the object name plus "_drag", with false as default; the eat and trash paths
        // write false once their shrink tween ends, so those items skip LoadPosition.
        if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, name + "_drag", false)) {
            LoadPosition();
        }
    }

    void Update() {
    }

    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData) {
        // Puts the scale back to one before the drag, so an item left at a tweened scale is
        // dragged at full size.
        transform.localScale = Vector3.one;
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData) {
        uiController.isDraging = true;
        // While dragged the body stays simulated but fully frozen, and its collider is off, so
        // gravity and collisions cannot move it away from the pointer.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        nowCollider = null;
        if (floatTween != null) {
            floatTween.Kill();
            floatTween = null;
        }
        Util.PlaySoundName("Drag1");

        transform.localEulerAngles = Vector3.zero;
        // StopMove sets the layer back to "UI" when the item settles.
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // An item taken out of a hand ("get") picks the holder's animation from its sit state and
        // hand child counts. Checks run in order and each PlayAnim replaces the last. Example: a
        // sitting holder with handL empty and one child in handR plays 14 and then 16.
        if (state == "get") {
            if (owner.state == "sit") {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0) {
                    owner.modelSpine.PlayAnim(14);
                }

                if (owner.handL.childCount == 1) {
                    owner.modelSpine.PlayAnim(15);
                }

                if (owner.handR.childCount == 1) {
                    owner.modelSpine.PlayAnim(16);
                }
            } else {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0) {
                    owner.modelSpine.PlayAnim(19);
                }

                if (owner.handL.childCount == 1) {
                    owner.modelSpine.PlayAnim(11);
                }

                if (owner.handR.childCount == 1) {
                    owner.modelSpine.PlayAnim(12);
                }
            }
        }

        // The item counts as held by nobody until a new drop sets "get" again.
        state = null;

        // The markers "s", "sp", "sw" and "pao" are hidden during the drag and "dragEffect" is
        // shown; StopMove shows "s" again and CheckTriggerEvent can show "sp".
        if (transform.Find("s")) {
            transform.Find("s").gameObject.SetActive(false);
        }

        if (transform.Find("sp")) {
            transform.Find("sp").gameObject.SetActive(false);
        }

        if (transform.Find("sw")) {
            transform.Find("sw").gameObject.SetActive(false);
        }

        if (transform.Find("dragEffect")) {
            transform.Find("dragEffect").gameObject.SetActive(true);
        }

        if (transform.Find("pao")) {
            transform.Find("pao").gameObject.SetActive(false);
        }

        if (!string.IsNullOrEmpty(currentSound)) {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Stops the inherited coroutine ie and runs ieCallBack at once, so its end step still
        // happens when it is cut short.
        if (ie != null || ieCallBack != null) {
            StopCoroutine(ie);
            if (ieCallBack != null) {
                ieCallBack();
            }
        }

        // Item "18" gets its drag size back (200x150 rect, child "1" at y 36 and half scale); this
        // undoes the per-head layout set in OnDropColliderAction.
        if (name == "18") {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 150);
            transform.Find("1").localPosition = new Vector3(0, 36, 0);
            transform.Find("1").localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        // The "73" items turn their "btn" button on again; it is turned off while they sit in a
        // hand.
        if (name == "73" || name == "73_1" || name == "73_2" || name == "73_3") {
            transform.Find("btn").GetComponent<Button>().enabled = true;
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData) {
    }

    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls) {
        for (int i = 0; i < colls.Length; i++) {
            if (colls[i]) {
                var parentGo = colls[i].transform.parent.gameObject;
            }
        }
    }

    /// <summary>
    /// Leaving a collider stops the hover sound and hides the "pDrop" marker.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag) {
        if (!string.IsNullOrEmpty(currentSound)) {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        if (transform.Find("pDrop")) {
            transform.Find("pDrop").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Colliders are checked in array order, and the first rule that matches returns: hand, head
    /// for eating or drinking, trash, head for item "18" by skeleton type, then the home parent.
    /// This handler only chooses the target; OnEndDragAction does the reparenting.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls) {
        if (!string.IsNullOrEmpty(currentSound)) {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        for (int i = 0; i < colls.Length; i++) {
            if (colls[i] && colls[i].transform.parent.gameObject) {
                if (canHand) {
                    if (colls[i].transform.name == "HandL" ||
                        colls[i].transform.name == "HandR") {
                        // A "73" item refuses a hand while its "1_1" child is active.
                        if (name == "73" || name == "73_1" || name == "73_2" || name == "73_3") {
                            if (transform.Find("1_1").gameObject.activeSelf) {
                                return;
                            }
                        }

                        if (name == "73" || name == "73_1" || name == "73_2" || name == "73_3") {
                            transform.Find("btn").GetComponent<Button>().enabled = false;
                        }

                        DragToolPlayer target = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // A hand holds one item at a time. Whatever it already holds is moved into
                        // cont, gets its physics back, and has owner, state and collider cleared
                        // so it can fall free. DragToolDeco needs its own branch because it
                        // exposes NowCollider instead of nowCollider.
                        if (colls[i].transform.childCount == 1) {
                            var child = colls[i].transform.GetChild(0);
                            child.SetParent(cont);

                            if (child.GetComponent<DragTool>()) {
                                var dtLevel = child.GetComponent<DragTool>();
                                dtLevel.rb.constraints = RigidbodyConstraints2D.None;
                                dtLevel.col.enabled = true;
                                dtLevel.rb.simulated = true;
                                dtLevel.state = null;
                                dtLevel.owner = null;
                                dtLevel.nowCollider = null;
                            } else if (child.GetComponent<DragToolDeco>()) {
                                var dtLevel = child.GetComponent<DragToolDeco>();
                                dtLevel.rb.constraints = RigidbodyConstraints2D.None;
                                dtLevel.col.enabled = true;
                                dtLevel.rb.simulated = true;
                                dtLevel.state = null;
                                dtLevel.owner = null;
                                dtLevel.NowCollider = null;
                            }
                        }

                        // The hand becomes the parent in OnEndDragAction; state "get" and owner
                        // let the next drag play the release animation.
                        nowCollider = colls[i].transform;
                        state = "get";
                        target.getObj = transform;
                        owner = target;

                        // The grab animation depends on pose and the other hand. A sitting holder
                        // plays 15 for the left hand or 16 for the right, or 17 if the other hand
                        // holds something. A standing holder uses 11, 12 and 13 the same way.
                        // Example: standing, dropped on HandR while handL is full, plays 13.
                        if (target.state == "sit") {
                            if (colls[i].transform.name == "HandL") {
                                if (target.handR.childCount == 0) {
                                    target.modelSpine.PlayAnim(15);
                                } else {
                                    target.modelSpine.PlayAnim(17);
                                }
                            } else {
                                if (target.handL.childCount == 0) {
                                    target.modelSpine.PlayAnim(16);
                                } else {
                                    target.modelSpine.PlayAnim(17);
                                }
                            }
                        } else {
                            if (colls[i].transform.name == "HandL") {
                                if (target.handR.childCount == 0) {
                                    target.modelSpine.PlayAnim(11);
                                } else {
                                    target.modelSpine.PlayAnim(13);
                                }
                            } else {
                                if (target.handL.childCount == 0) {
                                    target.modelSpine.PlayAnim(12);
                                } else {
                                    target.modelSpine.PlayAnim(13);
                                }
                            }
                        }

                        return;
                    }
                }

                if (canEat || canDrink) {
                    if (colls[i].transform.name == "Head") {
                        // An item with a "water" child needs one active child to be used. Example:
                        // three children, all inactive, end the scan with index 3, which equals
                        // childCount, so the drop is ignored.
                        if (transform.Find("water")) {
                            int index = 0;
                            for (index = 0; index < transform.Find("water").childCount; index++) {
                                if (transform.Find("water")
                                    .GetChild(index).gameObject.activeSelf) {
                                    break;
                                }
                            }

                            if (index == transform.Find("water").childCount) {
                                return;
                            }
                        }

                        // The coroutine keeps colls and i; the handler returns right after
                        // starting it, so i does not change afterwards.
                        IEnumerator Fn() {
                            nowCollider = colls[i].transform;
                            image.raycastTarget = false;
                            // With isMiddle false, OnEndDragAction parents the item under the head
                            // without zeroing its localPosition, so the offset placement below
                            // stays.
                            isMiddle = false; // 不让回位
                            // The head collider and the player's own drag are switched off, and
                            // the player is locked, until eating ends.
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            owner.drag.enabled = false;
                            owner.isLocked = true;
                            // The offset lines up the item's "pos" child with the head. A sitting
                            // player without BabySpine adds -0.15 in world y; a BabySpine player
                            // adds +0.18.
                            var offset = Vector3.zero;
                            if (transform.Find("pos")) {
                                offset = transform.position - transform.Find("pos").position;
                            }

                            if (owner.state == "sit" &&
                                !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>()) {
                                offset += new Vector3(0, -0.15f, 0);
                            }

                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>()) {
                                offset += new Vector3(0, 0.18f, 0);
                            }

                            transform.position = colls[i].transform.position + offset;
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;
                            owner.PlayEatAnim(true);
                            // For canEat, the sound is "Drink2" when there is water and
                            // "eat_cream" when there is not. Each active water child fades over 2
                            // s and is hidden after 1 s, one after another. Without water the item
                            // scales to 0 over 2 s and then stores false under its "_drag" key.
                            if (canEat) {
                                if (!transform.Find("water")) {
                                    Util.PlayMusic("eat_cream", str => { currentSound = str; });
                                } else {
                                    Util.PlayMusic("Drink2", str => { currentSound = str; });
                                }

                                if (transform.Find("water")) {
                                    for (int j = 0; j < transform.Find("water").childCount; j++) {
                                        if (transform.Find("water").GetChild(j).gameObject
                                            .activeSelf) {
                                            transform.Find("water")
                                                .GetChild(j).GetComponent<Image>()
                                                .DOFade(0, 2f);
                                            yield return new
                                                WaitForSeconds(1f);
                                            transform.Find("water").GetChild(j).gameObject
                                                .SetActive(false);
                                        }
                                    }
                                } else {
                                    transform.DOScale(0, 2f).OnComplete(() => {
                                        SQLiteExtension.SQLite.Instance
                                            .SetValue(uiController.AppId, gameObject.name + "_drag",
                                                false);
                                    });
                                }
                            } else {
                                // Drink-only items play "Drink2" and empty just the first water
                                // child, hiding it after the full 2 s fade.
                                Util.PlayMusic("Drink2", str => { currentSound = str; });
                                if (transform.Find("water") &&
                                    transform.Find("water").GetChild(0).gameObject.activeSelf) {
                                    transform.Find("water")
                                        .GetChild(0).GetComponent<Image>()
                                        .DOFade(0, 2f);
                                    yield return new
                                        WaitForSeconds(2f);
                                    transform.Find("water").GetChild(0).gameObject
                                        .SetActive(false);
                                }
                            }

                            // The water-drinking path has already waited during its fade, so this
                            // extra 2 s wait is only for eating and for drinking without water.
                            if (canEat || (canDrink && !transform.Find("water"))) {
                                yield return new WaitForSeconds(2f);
                            }

                            owner.PlayEatAnim(false);
                            if (!string.IsNullOrEmpty(currentSound)) {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }

                            owner.drag.enabled = true;
                            owner.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled =
                                true;
                            // An eaten item without water returns after 10 s to its home parent
                            // and position at scale one, frozen, with drag turned on again.
                            if (canEat && !transform.Find("water")) {
                                yield return new WaitForSeconds(10f);
                                transform.SetParent(transform.GetComponent<DragToolLevel16>().preParent);
                                transform.localPosition =
                                    transform.GetComponent<DragToolLevel16>().preLocalPositon;
                                transform.localScale = Vector3.one;
                                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                drag.enabled = true;
                            } else {
                                // Any other item is released into cont. The body is kept kinematic
                                // and unsimulated for one frame, then made dynamic and simulated
                                // with its collider on, so it falls from where it was.
                                drag.enabled = true;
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
                                // Item "20" refills its first water child 10 s later, fading it
                                // back in over 2 s, so it can be drunk again.
                                if (name == "20") {
                                    yield return new WaitForSeconds(10f);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                    transform.Find("water")
                                        .GetChild(0).GetComponent<Image>()
                                        .DOFade(1, 2f);
                                }
                            }
                        }

                        StartCoroutine(Fn());
                        return;
                    }
                }

                // Names starting with "40_", and any edible or drinkable item, can be thrown on
                // "trash". Drag and raycasts are turned off so the item cannot be picked up while
                // it shrinks over 2 s; then false is stored under its "_drag" key.
                if ((name.Length >= 3 && (name.Substring(0, 3) == "40_")) ||
                    (canEat || canDrink)) {
                    if (colls[i].transform.name == "trash") {
                        Util.PlaySoundName("swipe5");
                        nowCollider = colls[i].transform;
                        drag.enabled = false;
                        GetComponent<Image>().raycastTarget = false;
                        transform.DOScale(0, 2f).OnComplete(() => {
                            SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, gameObject.name + "_drag",
                                false);
                        });

                        return;
                    }
                }

                // Item "18" on a head attaches to a bone inside the Spine skeleton, found by path
                // for each skeleton type, and heads under "Content1" are refused. The child and
                // rect layout is set for each type; for example an AdultSpine gives a 400x300 rect
                // with child 0 at (21,-95). OnBeginDragAction resets this layout.
                if (name == "18" && colls[i].transform.name == "Head" &&
                    colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>()) {
                    if (colls[i].transform.parent.parent.name == "Content1") {
                        return;
                    }

                    nowCollider = colls[i].transform.parent.Find("Anim")
                        .Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren")
                        .GetChild(0).Find("face_0").Find("upface")
                        .Find("hair");
                    transform.GetChild(0).localPosition = new Vector3(21, -95, 0);
                    transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(400, 300);
                    return;
                }

                if (name == "18" && colls[i].transform.name == "Head" &&
                    colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>()) {
                    if (colls[i].transform.parent.parent.name == "Content1") {
                        return;
                    }

                    nowCollider = colls[i].transform.parent.Find("Anim")
                        .Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face");
                    transform.GetChild(0).localPosition = new Vector3(0, 19, 0);
                    transform.GetChild(0).localScale = new Vector3(0.65f, 0.65f, 1f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200);
                    return;
                }

                if (name == "18" && colls[i].transform.name == "Head" &&
                    colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>()) {
                    if (colls[i].transform.parent.parent.name == "Content1") {
                        return;
                    }

                    nowCollider = colls[i].transform.parent.Find("Anim")
                        .Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren")
                        .GetChild(0).Find("face")
                        .Find("upface").Find("hair");

                    transform.GetChild(0).localPosition = new Vector3(26, -22, 0);
                    transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(300, 200);
                    return;
                }

                // A drop on the home parent makes OnEndDragAction put back preLocalPositon.
                if (colls[i].transform == preParent) {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// SendEvt and CheckRateUs run first, then the item is placed.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData) {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        rb.simulated = false;
        // The item goes under the chosen target. When isMiddle is set it is centred there, and a
        // held item is moved by minus its "pos_1" offset so that point sits on the hand. Example:
        // "pos_1" at (10,-20) gives a local position of (-10,20).
        if (nowCollider != null) {
            transform.SetParent(nowCollider);
            if (isMiddle) {
                transform.localPosition = Vector3.zero;
                if (state == "get") {
                    if (transform.Find("pos_1")) {
                        transform.localPosition += new Vector3(
                            -transform.Find("pos_1").localPosition.x,
                            -transform.Find("pos_1").localPosition.y, 0);
                    }
                }
            }

            if (nowCollider == preParent) {
                transform.localPosition = transform.GetComponent<DragToolLevel16>().preLocalPositon;
            }

            CheckTriggerEvent();
            // Positions are saved unless the home parent is named "room".
            if (preParent.name != "room")
                SaveChildrenPosition();
        } else {
            // With no target the item drops loose into cont with physics on, and child bodies are
            // frozen only in rotation.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (var r in transform.GetComponentsInChildren<Rigidbody2D>()) {
                r.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // World x is clamped between checkL and checkR so a loose item stays inside that
            // range.
            if (transform.position.x < uiController.checkL.position.x) {
                transform.position = new Vector3(uiController.checkL.position.x,
                    transform.position.y, transform.position.z);
            }

            if (transform.position.x > uiController.checkR.position.x) {
                transform.position = new Vector3(uiController.checkR.position.x,
                    transform.position.y, transform.position.z);
            }
        }

        if (transform.Find("dragEffect")) {
            if (GetComponentInChildren<Particle2DUGUI>()) {
                GetComponentInChildren<Particle2DUGUI>().Stop();
            }

            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        // Resets for the next drag; isMiddle goes back to true so centring is the default again.
        nowCollider = null;
        isMiddle = true;
    }

    public override void TriggerEnter(Transform tran, string colLayer) {
        // On an accepted layer the item moves under the trigger's parent, settles, bounces and
        // saves. On layer "99" it settles and floats instead.
        if (CheckLayerRight(colLayer)) {
            transform.SetParent(tran.parent);
            CheckTriggerEvent(tran);
            StopMove();
            Jump();
            if (preParent.name != "room")
                SaveChildrenPosition();
        } else {
            if (colLayer == "99") {
                transform.SetParent(tran.parent);
                StopMove();
                uiController.ShowWaterEffect(transform);

                if (transform.Find("sw")) {
                    transform.Find("sw").gameObject.SetActive(true);
                } else {
                    var go = GameObject.Instantiate(uiController.transform.Find("sw")
                        .gameObject);
                    go.gameObject.name = "sw";
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localPosition = Vector3.zero;
                    go.gameObject.SetActive(true);
                    go.transform.Find("1").GetComponent<RectTransform>()
                        .SetWidth(transform.GetComponent<RectTransform>().rect.width +
                                  20);
                    go.transform.Find("1").GetComponent<RectTransform>()
                        .SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    go.transform.Find("line").GetComponent<RectTransform>()
                        .SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }

                if (floatTween != null) {
                    floatTween.Kill();
                }

                // Bobs 20 units below its current local y and back over 2 s, with no end, until
                // the next drag kills it.
                floatTween = transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine)
                    .SetLoops(-1, LoopType.Yoyo);
            }
        }
    }

    /// <summary>
    /// Stops all motion, returns the item to layer "UI" and shows "s"; the collider stays off until
    /// something turns it on, such as the last tween of Jump.
    /// </summary>
    public override void StopMove() {
        Util.PlaySoundName("Drag2");
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;

        if (transform.Find("s")) {
            transform.Find("s").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Skips the call if a bounce is already running.
    /// </summary>
    void Jump() {
        if (isJump) {
            return;
        }

        // Raises an item lying too low: a world y below -4.6 becomes -4.5, and inside cont a local
        // y below -400 becomes -400.
        if (transform.position.y < -4.6) {
            transform.SetPosY(-4.5f);
        }

        if (transform.parent == cont) {
            if (transform.localPosition.y < -400) {
                transform.SetLocalPosY(-400);
            }
        }

        isJump = true;
        transform.localEulerAngles = Vector3.zero;

        //jump
        col.enabled = false;
        // Four relative steps of +45, -45, +15 and -15 take 0.65 s and end back at the start
        // height; the collider is off until the last step.
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(delegate {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(delegate {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(delegate {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(delegate {
                        isJump = false;
                        col.enabled = true;
                    });
                });
            });
        });
    }

    public override void ResetPosition() {
        // Deletes the saved entry under the hierarchy key and clears the cached parent data, so no
        // stored placement is kept.
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    private string preKey;
    private string parentKey;

    /// <summary>
    /// Builds the path from the item up to, but not including, the first ancestor named "Content",
    /// and caches it. Example: item "5" under "shelf" under "Content" gives "shelf/5". If no parent
    /// is found, or none of 20 ancestors is "Content", it returns the cache, still null.
    /// </summary>
    string GetPreKey() {
        if (!string.IsNullOrEmpty(preKey)) {
            return preKey;
        }

        string key = gameObject.name;

        Transform tran = transform.parent;

        if (tran) {
            for (int i = 0; i < 20; i++) {
                if (tran.name != "Content") {
                    key = tran.name + "/" + key;
                    tran = tran.parent;
                } else {
                    preKey = key;
                    return preKey;
                }
            }
        }

        return preKey;
    }

    public override void CheckTriggerEvent(Transform tran = null) {
        if (transform.Find("pDrop")) {
            transform.Find("pDrop").gameObject.SetActive(false);
        }

        if (transform.Find("Smoke")) {
            transform.Find("Smoke").gameObject.SetActive(false);
        }

        // Without an argument the item's own parent is checked; with a trigger, the trigger's
        // parent is checked, because TriggerEnter passes the trigger before its parent is the
        // item's parent.
        var _parent = tran == null ? transform.parent : tran.parent;

        // Item "101" shows its "sp" child when placed under a parent named "xue".
        if (name == "101" && _parent.name == "xue") {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
