/*
 * Moves one draggable scene item through pick-up, hover, drop and landing, choosing each outcome
 * by comparing the item's own GameObject name with the names of the colliders under it. Awake
 * subscribes the handlers to the item's UGUIDrag. OnBeginDragAction freezes the item and undoes
 * earlier placement tweaks. OnHoverColliderAction can start a pouring coroutine, and
 * OnDropColliderAction picks a target Transform into nowCollider, sometimes starting an eat, drink
 * or pour coroutine. OnEndDragAction then reads nowCollider, reparents the item under it or drops
 * it back into the scroll content under physics, and clears it, so a placement only takes effect
 * when the drop handler runs before end-drag. TriggerEnter handles physics landings through
 * StopMove and Jump.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;
using System;

public class DragToolLevel38 : DragTool
{
    /// <summary>
    /// Scroll-view content Transform found once in Awake; items that have no target, finished
    /// pours, drinks and ejected hand or mask items are all reparented here.
    /// </summary>
    Transform cont;
    string[] msg;
    Transform nowParent;
    /// <summary>
    /// Cache for GetPreKey; once set, later moves of the item in the hierarchy do not change the
    /// key it returns.
    /// </summary>
    string preKey;
    string parentKey;

    /// <summary>
    /// Splits the comma-separated ColLayers string into ColLayer for CheckLayerRight, caches the
    /// item's components, and records the original parent, local position and sibling index. Those
    /// recorded values are what OnEndDragAction uses when the item is dropped back on preParent,
    /// and what the eat coroutine uses to put a food item back 10 seconds after it was eaten.
    /// </summary>
    void Awake()
    {
        ColLayer = ColLayers.Split(',');
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        //初始化保存上一位置
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        // GameObject.Find needs this full scene path to exist when Awake runs, because Find
        // returns null and reading .transform on the result would throw.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;


        #region 事件
        // Each drag phase of this item's UGUIDrag is routed to the overrides below, so every
        // behaviour in this class starts from these subscriptions.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
        #endregion

    }

    void Start()
    {

        // uiController is looked up in Start, so handlers and saves that use uiController.AppId
        // depend on Start having run first.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();

        //判断是否有保存的位置 --并读取保存的位置
        if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, transform.name + "_drag", false))
        {
            LoadPosition();
        }
    }


    /// <summary>
    /// Guard for Jump: set when a bounce starts and cleared by the last tween's callback, so a
    /// second landing during a bounce does not stack another one. OnBeginDragAction also clears it
    /// because DOKill there cancels any bounce before its callback can run.
    /// </summary>
    bool isJump;

    void Update()
    {
    }

    #region PrevBeginDrag 开始拖拽前
    /// <summary>
    /// Holds the GUID reported by Util.PlayMusic for the current pour, eat or drink loop; every
    /// stop site passes it to StopMusicByGUID and then sets it to null, so a null or empty value
    /// means nothing is playing.
    /// </summary>
    public string currentSound;
    public string currentSound1;
    public string currentSound2;
    public string currentSound3;
    /// <summary>
    /// Restores unit scale before the drag starts, so a scale left over from earlier tweens does
    /// not carry into the drag.
    /// </summary>
    public  override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        //重置缩放
        transform.localScale = Vector3.one;

    }
    #endregion

    #region BeginDrag 开始拖拽
    /// <summary>
    /// Prepares the item for dragging: freezes every Rigidbody2D axis while keeping it simulated,
    /// and disables its collider so it does not push other items while it follows the pointer.
    /// DOKill stops any tween on the transform, which includes the endless bob started in
    /// TriggerEnter and an unfinished Jump bounce. Because of that, isJump is reset here as well.
    /// nowCollider is cleared so that a target from an earlier drop cannot be reused by
    /// OnEndDragAction.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Shared flag on the UIController; it is cleared in OnEndDragAction and early by the hover
        // pour coroutines.
        uiController.isDraging = true;

        //开始拖动时将物理状态先改成冻结
        //目前的逻辑是：如果是冻结状态，拖拽后变成自由移动状态、拖拽到引擎上变成冻结状态、拖拽到其他引擎上变成刚体自由移动状态
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1");

        transform.localEulerAngles = Vector3.zero;

        //开始拖拽后切换到拖拽层，需要转换显示在最上面
        gameObject.layer = LayerMask.NameToLayer("DragLayer");


        // The "get" state means the item is held in a hand of owner. The item is still that hand's
        // child here, because reparenting happens only in OnEndDragAction, so the child counts
        // below include the item itself. The animation is chosen by which hand holds one child and
        // by whether owner.state is "sit". For example, for a seated owner with this item in the
        // left hand, handL.childCount is 1 and animation 15 plays.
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
        // Clears the held state; OnDropColliderAction sets "get" again only if the item is dropped
        // on a hand.
        state = null;
        // Hides overlays that other paths turn on: "s" is shown by StopMove, "sp" by
        // CheckTriggerEvent for item "101", and "sw" by the floating branch of TriggerEnter. The
        // drag effect is shown only while dragging and is hidden again in OnEndDragAction.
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
        // Stops a pour, eat or drink loop still running from an earlier drop, so its audio does
        // not outlive the gesture.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Stops the coroutine held in the base-class ie field and runs ieCallBack, so the
        // callback's cleanup happens before the new drag continues.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }

        // Items 61, 60 and 53_x are enlarged when they are dropped on a head (child tweened to
        // scale 0.65 to 1 and the RectTransform widened); picking them up puts the child back at
        // the origin with scale 0.5 and a small rect. For example, 61 dropped on an adult head
        // gets sizeDelta 400x300, and dragging it again sets 175x150.
        if (name == "61")
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(175, 150, 0);
        }
        if (name == "60")
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(150, 100, 0);
        }
        if (name == "53_1" || name == "53_2" || name == "53_3")
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(150, 100, 0);
        }
        // Items named 73_ tilt their "1" child to 45 degrees while held; OnEndDragAction sets 120
        // degrees for 73_1 and 90 degrees for 73_2 and 73_3.
        if (name.StartsWith("73_"))
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
        }
        // Item 33 grows when it is dropped on a body's mask slot; this shrinks it back to scale
        // 0.5 and a 100x150 rect.
        if (name == "33")
        {
            transform.Find("1").localPosition = new Vector3(0, 0, 0);
            transform.Find("1").localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100, 150, 0);
        }
        if (transform.Find("wave"))
        {
            transform.Find("wave").gameObject.SetActive(false);
        }
        // Items 34 and 77_ get their button back while moving; it is disabled when 34 lands on
        // "bgcollider_box" in TriggerEnter, or when a 77_ item is returned to preParent.
        if (name == "34")
        {
            transform.Find("btn").GetComponent<Button>().enabled = true;
        }
        if (name.StartsWith("77_"))
        {
            transform.Find("btn").GetComponent<Button>().enabled = true;
        }
    }

    #endregion

    #region Drag 拖拽中
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {

    }
    #endregion

    #region HoverCollider 移动在碰撞体上
    /// <summary>
    /// Starts a pour while the pointer is still down. Two cases are handled: item "16" over a
    /// "CupCol" collider, and items "40_1" or "40_2" over a "WineCol" collider. The first matching
    /// collider starts the coroutine and the method returns at once, so later colliders in the
    /// array are not examined.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {

        for (int i = 0; i < colls.Length; i++)
        {
            // Unity's bool conversion of colls[i] skips null or destroyed colliders.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (name == "16" && colls[i].transform.name == "CupCol")
                {
                    // A target whose "water" children are any of them active is already filled, so
                    // the hover does nothing; a cup is poured into only while all of its water
                    // layers are inactive.
                    for (int j = 0; j < colls[i].transform.parent.Find("water").childCount; j++)
                    {
                        if (colls[i].transform.parent.Find("water").GetChild(j).gameObject.activeSelf)
                        {
                            return;
                        }
                    }
                    StartCoroutine(hecha());
                    return;
                    // The local iterator captures i; the method returns right after
                    // StartCoroutine, so the loop never advances and colls[i] keeps naming the
                    // matched cup for the whole coroutine.
                    IEnumerator hecha()
                    {
                        // The pointer is still down, so disabling this item's UGUIDrag ends the
                        // gesture under the player's finger; the cup's collider and its own drag
                        // are also disabled so neither can move during the 2-second pour.
                        uiController.isDraging = false;
                        drag.enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        DragTool dragTool = colls[i].transform.parent.GetComponent<DragTool>();
                        dragTool.drag.enabled = false;
                        //此处没进行移动层级的调整，增加中间位置
                        transform.SetParent(cont);
                        // Places the pitcher at a fixed world offset of -0.35 on x and +0.8 on y
                        // from the cup's collider, after moving it into the content so the cup's
                        // layout does not carry it along.
                        transform.position = colls[i].transform.position + new Vector3(-0.35f, 0.8f, 0);
                        Util.PlayMusic("Pouring juice", (str) =>
                        {
                            currentSound = str;
                        }, 1, true);

                        // Cups named "39" or "58" show their second water layer, and every other
                        // cup shows its first; the 2-second fade matches the 2-second wait below.
                        if (colls[i].transform.parent.name == "39" || colls[i].transform.parent.name == "58")
                        {
                            colls[i].transform.parent.Find("water").GetChild(1).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("water").GetChild(1).GetComponent<Image>().DOFade(1f, 2);
                        }
                        else
                        {
                            colls[i].transform.parent.Find("water").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2);
                        }

                        // Tilts the "1" child to -45 degrees and shows "zhuzhu" for the length of
                        // the pour; both are undone after the wait.
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(true);
                        yield return new WaitForSeconds(2f);
                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(false);
                        dragTool.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        // After the pour, the constraints are cleared rather than frozen and the
                        // collider, raycast target and drag are re-enabled, so the pitcher is left
                        // in the content under free physics instead of being placed anywhere.
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        transform.localScale = Vector3.one;
                        Util.PlaySoundName("Drag2");
                    }
                }
                if (name == "40_1" || name == "40_2")
                {
                    if (colls[i].transform.name == "WineCol")
                    {
                        for (int j = 0; j < colls[i].transform.parent.Find("water").childCount; j++)
                        {
                            if (colls[i].transform.parent.Find("water").GetChild(j).gameObject.activeSelf)
                            {
                                return;
                            }
                        }
                        StartCoroutine(hecha());
                        return;
                        // Same sequence as the cup pour above, except that the first water layer
                        // is always used and no "zhuzhu" child is shown.
                        IEnumerator hecha()
                        {
                            uiController.isDraging = false;
                            drag.enabled = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            DragTool dragTool = colls[i].transform.parent.GetComponent<DragTool>();
                            dragTool.drag.enabled = false;
                            //此处没进行移动层级的调整，增加中间位置
                            transform.SetParent(cont);
                            transform.position = colls[i].transform.position + new Vector3(-0.35f, 0.8f, 0);
                            Util.PlayMusic("Pouring juice", (str) =>
                            {
                                currentSound = str;
                            }, 1, true);

                            colls[i].transform.parent.Find("water").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2);
                            transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45), 0.1f);
                            yield return new WaitForSeconds(2f);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                            dragTool.drag.enabled = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            rb.constraints = RigidbodyConstraints2D.None;
                            rb.simulated = true;
                            col.enabled = true;
                            image.raycastTarget = true;
                            drag.enabled = true;
                            transform.localScale = Vector3.one;
                            Util.PlaySoundName("Drag2");
                        }
                    }
                }
            }
        }
    }
    #endregion

    #region HoverColliderOutAction 移动在碰撞体上移开
    /// <summary>
    /// Leaving a collider stops the current loop sound and hides "pDrop" and "Smoke". If this
    /// happens during a hover pour, the coroutine later finds currentSound null and skips its own
    /// stop.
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
    #endregion

    #region DropCollider 在碰撞体上放开（也就是拖拽然后松手)
    /// <summary>
    /// The colliders are checked in array order, and for each collider the branches are checked in
    /// source order. A branch that accepts the drop stores the destination in nowCollider for
    /// OnEndDragAction, and most of them return. The coffee branch for item 58 and the trash branch
    /// do not return, so a later branch or a later collider can still overwrite nowCollider. A
    /// return also ends the whole method, so guards such as a refused "Content1" player reject the
    /// drop outright instead of trying the next collider.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        //松手时候的触发事件
        //此时松手，我们判断拖拽的物体放在哪里，给到对应的引擎来显示
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                //如果这个碰撞到的物体是手部则进行手部物体的切换
                //我直接在inside手部判断是否已经有对象，如果有对象，则把对象扔回原处，再自己身上，如果是空的，就直接进手
                //同时调整我的位置，把预设的点设为pos特殊点
                if (canHand)
                {
                    // Putting the item into a hand. Any item already in that hand is evicted to
                    // the content with free physics and has its state, owner and target cleared.
                    // This item then becomes the hand's getObj with state "get", and the player
                    // plays a grab animation.
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // Item 61 is shifted 67 units down inside the hand so that it sits lower
                        // in the grip.
                        if (name == "61")
                        {
                            transform.Find("1").localPosition = new Vector3(0, -67, 0);
                        }
                        DragToolPlayer dragToolPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        //将原对象扔回大厅,不通过do动画，在按钮上特殊处理，此处直接进行了强制回归
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform tr = colls[i].transform.GetChild(0);
                            tr.SetParent(cont);
                            if (tr.GetComponent<DragTool>())
                            {
                                DragTool cardBack = tr.GetComponent<DragTool>();
                                cardBack.rb.constraints = RigidbodyConstraints2D.None;
                                cardBack.col.enabled = true;
                                cardBack.rb.simulated = true;
                                cardBack.state = null;
                                cardBack.owner = null;//获取物件方置null
                                cardBack.nowCollider = null; //切换时nowCollider置位空
                            }
                            else if (tr.GetComponent<DragToolDeco>())
                            {
                                DragToolDeco cardBack = tr.GetComponent<DragToolDeco>();
                                cardBack.rb.constraints = RigidbodyConstraints2D.None;
                                cardBack.col.enabled = true;
                                cardBack.rb.simulated = true;
                                cardBack.state = null;
                                cardBack.owner = null;//获取物件方置null
                                cardBack.NowCollider = null; //切换时nowCollider置位空

                            }
                        }

                        //nowCollider这里给他的就是手部 方便小朋友的DropColliderActionI获取到
                        nowCollider = colls[i].transform;
                        state = "get";
                        dragToolPlayer.getObj = transform;
                        owner = dragToolPlayer;
                        // Animation choice: for a seated player, a left-hand drop plays 15 when
                        // the right hand is empty and 17 otherwise, and a right-hand drop plays 16
                        // or 17. Otherwise the matching values are 11, 12 and 13. For example, a
                        // standing player who already holds something on the right and gets this
                        // item on the left plays 13.
                        if (dragToolPlayer.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dragToolPlayer.handR.childCount == 0)
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (dragToolPlayer.handL.childCount == 0)
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dragToolPlayer.handR.childCount == 0)
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (dragToolPlayer.handL.childCount == 0)
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    dragToolPlayer.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        return;
                    }
                }
                //选择橙汁
                if (canEat || canDrink)
                {

                    // Feeding a player at its "Head" collider. A container with a "water" child is
                    // accepted only when at least one water layer is active. The index loop stops
                    // at the first active layer, so reaching childCount means the container is
                    // empty, and the method returns without trying any other branch.
                    if (colls[i].transform.name == "Head")
                    {
                        if (transform.Find("water"))
                        {
                            int idx = 0;
                            for (idx = 0; idx < transform.Find("water").childCount; idx++)
                            {
                                if (transform.Find("water").GetChild(idx).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            //健康棒是喝后会清除，所以是没水的
                            if (idx == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }
                        // StartCoroutine runs hecha up to its first yield immediately, so the item
                        // is already placed at the head and isMiddle is already false when
                        // OnEndDragAction reparents it.
                        StartCoroutine(hecha());
                        return;
                        IEnumerator hecha()
                        {
                            image.raycastTarget = false;
                            nowCollider = colls[i].transform;
                            // isMiddle false keeps OnEndDragAction from snapping the item to the
                            // head's origin; SetParent keeps its world position, so the offset
                            // computed below survives.
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;

                            //喝刺激,锁定角色，无法移动
                            DragToolPlayer dragToolPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            dragToolPlayer.drag.enabled = false;
                            dragToolPlayer.isLocked = true;
                            // The offset moves the item so that its "pos" child lands on the head
                            // collider. For example, if "pos" sits 0.3 units below the item's
                            // centre, the offset is +0.3 on y, so the centre ends 0.3 above the
                            // head. A seated non-baby player lowers this by 0.15, and a baby
                            // raises it by 0.18 to give 0.48.
                            Vector3 offset = Vector3.zero;
                            if (transform.Find("pos"))
                            {
                                offset = transform.position - transform.Find("pos").position;
                            }
                            if (dragToolPlayer.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                offset += new Vector3(0, -0.15f, 0);
                            }
                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                offset += new Vector3(0, 0.18f, 0);
                            }
                            transform.position = colls[i].transform.position + offset;
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;

                            //小朋友播动画
                            dragToolPlayer.PlayEatAnim(true);
                            // Eating without water plays "eat_cream" and shrinks the item to scale
                            // 0 over 2 seconds, then saves false under its "_drag" key. Anything
                            // with water plays "Drink2" and drains each active layer in turn, 2
                            // seconds per layer, so two filled layers take 4 seconds.
                            if (canEat)
                            {
                                if (!transform.Find("water"))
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
                                if (transform.Find("water"))
                                {
                                    for (int idx = 0; idx < transform.Find("water").childCount; idx++)
                                    {
                                        //吃掉水
                                        if (transform.Find("water").GetChild(idx).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(idx).GetComponent<Image>().DOFade(0, 2);
                                            yield return new WaitForSeconds(2);
                                            transform.Find("water").GetChild(idx).gameObject.SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    transform.DOScale(0, 2).OnComplete(() => SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false));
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

                                    for (int idx = 0; idx < transform.Find("water").childCount; idx++)
                                    {
                                        //吃掉水
                                        if (transform.Find("water").GetChild(idx).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(idx).GetComponent<Image>().DOFade(0, 2);
                                            yield return new WaitForSeconds(2);
                                            transform.Find("water").GetChild(idx).gameObject.SetActive(false);
                                        }
                                    }

                                }
                            }
                            // When the item has water, the waiting already happened inside the
                            // drain loop; food with no water waits here instead, so that the
                            // shrink can finish before the animation stops.
                            if (canEat && transform.Find("water") || canDrink && transform.Find("water"))
                            {

                            }
                            else
                            {
                                yield return new WaitForSeconds(2);
                            }
                            dragToolPlayer.PlayEatAnim(false);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }

                            dragToolPlayer.drag.enabled = true;
                            dragToolPlayer.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            // Eaten food comes back after 10 seconds: it returns to its original
                            // parent and local position at unit scale, frozen and not simulated,
                            // and the coroutine ends there.
                            if (canEat && !transform.Find("water"))
                            {
                                yield return new WaitForSeconds(10);
                                transform.SetParent(preParent);
                                transform.localPosition = preLocalPositon;
                                transform.localScale = Vector3.one;
                                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                GetComponent<Rigidbody2D>().simulated = false;
                                drag.enabled = true;
                                yield break;
                            }
                            // Drinks instead return to the content with live physics. The body is
                            // first made kinematic and unsimulated, and after one frame it is
                            // switched back to dynamic and simulated.
                            drag.enabled = true;
                            //转移到原始容器后，刷新位移，防止初始状态时移动会和原始容器不一致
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
                            // Ten seconds after drinking, item "87_1" fades its first water layer
                            // back in over 1 second, so it can be drunk again.
                            yield return new WaitForSeconds(10);
                            if (transform.name == "87_1")
                            {
                                transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 1f);
                            }
                        }
                    }
                }
                // Oars 10_1 and 10_2 only fit an empty "OarRoom" or "OarRoom_1" slot. "OarRoom"
                // mirrors the "1" child with a 180-degree Y rotation, and "OarRoom_1" restores it,
                // so one sprite serves both sides.
                if (name == "10_1" || name == "10_2")
                {
                    if (colls[i].transform.name == "OarRoom" || colls[i].transform.name == "OarRoom_1")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        if (colls[i].transform.name == "OarRoom")
                        {
                            transform.Find("1").DOLocalRotate(new Vector3(0, 180, 0), 0.1f);
                        }
                        if (colls[i].transform.name == "OarRoom_1")
                        {
                            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        }
                        return;
                    }
                }
                // Cups with the prefix 15_ go into an empty DrinkRoom slot; the length check keeps
                // Substring from throwing on short names. nowCollider is set before the liquid
                // check, so a cup that already holds liquid is still placed in the slot but is not
                // refilled.
                if (name.Length >= 3 && name.Substring(0, 3) == "15_")
                {
                    if (colls[i].transform.name == "DrinkRoom1" || colls[i].transform.name == "DrinkRoom2" || colls[i].transform.name == "DrinkRoom3" || colls[i].transform.name == "DrinkRoom4")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        if (transform.Find("water").Find("1").gameObject.activeSelf || transform.Find("water").Find("2").gameObject.activeSelf ||
                               transform.Find("water").Find("3").gameObject.activeSelf || transform.Find("water").Find("4").gameObject.activeSelf ||
                                transform.Find("water").Find("5").gameObject.activeSelf)
                        {
                            return;
                        }
                        // The slot number selects the liquid: DrinkRoomN shows the "zhuzhuN"
                        // stream on the machine and fades in water child "N+1" over 2 seconds. For
                        // example, DrinkRoom3 fills layer "4". All four streams are hidden
                        // afterwards, whichever slot was used.
                        StartCoroutine(NewPourCoroutine());
                        return;
                        IEnumerator NewPourCoroutine()
                        {
                            drag.enabled = false;
                            if (colls[i].transform.name == "DrinkRoom1")
                            {
                                colls[i].transform.parent.Find("zhuzhu1").gameObject.SetActive(true);
                                transform.Find("water").Find("2").gameObject.SetActive(true);
                                transform.Find("water").Find("2").GetComponent<Image>().DOFade(1f, 2);
                            }
                            if (colls[i].transform.name == "DrinkRoom2")
                            {
                                colls[i].transform.parent.Find("zhuzhu2").gameObject.SetActive(true);
                                transform.Find("water").Find("3").gameObject.SetActive(true);
                                transform.Find("water").Find("3").GetComponent<Image>().DOFade(1f, 2);
                            }
                            if (colls[i].transform.name == "DrinkRoom3")
                            {
                                colls[i].transform.parent.Find("zhuzhu3").gameObject.SetActive(true);
                                transform.Find("water").Find("4").gameObject.SetActive(true);
                                transform.Find("water").Find("4").GetComponent<Image>().DOFade(1f, 2);
                            }
                            if (colls[i].transform.name == "DrinkRoom4")
                            {
                                colls[i].transform.parent.Find("zhuzhu4").gameObject.SetActive(true);
                                transform.Find("water").Find("5").gameObject.SetActive(true);
                                transform.Find("water").Find("5").GetComponent<Image>().DOFade(1f, 2);
                            }
                            Util.PlayMusic("Pouring juice", (str) =>
                            {
                                currentSound = str;
                            }, 1, true);
                            yield return new WaitForSeconds(2f);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            drag.enabled = true;
                            colls[i].transform.parent.Find("zhuzhu1").gameObject.SetActive(false);
                            colls[i].transform.parent.Find("zhuzhu2").gameObject.SetActive(false);
                            colls[i].transform.parent.Find("zhuzhu3").gameObject.SetActive(false);
                            colls[i].transform.parent.Find("zhuzhu4").gameObject.SetActive(false);
                        }
                    }
                }
                // Head items 61, 60 and 53_x attach to a bone Transform inside the player's Spine
                // skeleton, which the "Anim" child's component type tells apart: AdultSpine uses
                // face_0/upface/hair, KidSpine uses face/upface/hair and BabySpine uses face. A
                // player whose parent is named "Content1" refuses the drop. The child's position
                // and scale and the RectTransform size are tuned per pair, and OnBeginDragAction
                // resets them.
                if (name == "61" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    // Targeting a bone makes OnEndDragAction parent the item under it, so the item
                    // then moves with the animated hair.
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("hair");
                    transform.GetChild(0).DOLocalMove(new Vector3(21, -95, 0), 0.2f);
                    transform.GetChild(0).DOScale(1, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(400, 300, 0);
                    return;
                }
                if (name == "61" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face");
                    transform.GetChild(0).localPosition = new Vector3(0, 19, 0);
                    transform.GetChild(0).DOScale(0.65f, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200, 0);
                    return;
                }
                if (name == "61" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("hair");
                    transform.GetChild(0).localPosition = new Vector3(26, -22, 0);
                    transform.GetChild(0).DOScale(0.7f, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(300, 200, 0);
                    return;
                }
                // Item 60 uses the same three skeleton targets as item 61, with its own offsets
                // and sizes.
                if (name == "60" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("hair");
                    transform.GetChild(0).DOLocalMove(new Vector3(26, -153, 0), 0.2f);
                    transform.GetChild(0).DOScale(1, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(400, 400, 0);
                    return;
                }
                if (name == "60" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face");
                    transform.GetChild(0).localPosition = new Vector3(1, -21, 0);
                    transform.GetChild(0).DOScale(0.7f, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200, 0);
                    return;
                }
                if (name == "60" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("hair");
                    transform.GetChild(0).localPosition = new Vector3(26, -70, 0);
                    transform.GetChild(0).DOScale(0.67f, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(300, 200, 0);
                    return;
                }
                // The three 53_ variants share one layout per skeleton type; the adult case moves
                // the child to (26, -166) and uses a 400x400 rect.
                if (name == "53_1" || name == "53_2" || name == "53_3")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("hair");
                        transform.GetChild(0).DOLocalMove(new Vector3(26, -166, 0), 0.2f);
                        transform.GetChild(0).DOScale(1, 0.3f);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(400, 400, 0);
                        return;
                    }
                }
                if (name == "53_1" || name == "53_2" || name == "53_3")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face");
                        transform.GetChild(0).localPosition = new Vector3(1, -21, 0);
                        transform.GetChild(0).DOScale(0.7f, 0.3f);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200, 0);
                        return;
                    }
                }
                if (name == "53_1" || name == "53_2" || name == "53_3")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("hair");
                        transform.GetChild(0).localPosition = new Vector3(26, -70, 0);
                        transform.GetChild(0).DOScale(0.67f, 0.3f);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector3(300, 200, 0);
                        return;
                    }
                }
                // Coffee cup 58 in an empty "CoffeeRoom": the slot must have no children and the
                // cup's water layers must all be off. The first layer then fades in over 2 seconds
                // under the machine's "zhuzhu" stream. The machine sound is kept in currentSound2,
                // which begin-drag and hover-out do not stop.
                if (name == "58" && colls[i].transform.name == "CoffeeRoom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    for (int idx = 0; idx < transform.Find("water").childCount; idx++)
                    {
                        if (transform.Find("water").GetChild(idx).gameObject.activeSelf)
                        {
                            return;
                        }
                    }
                    nowCollider = colls[i].transform;
                    StartCoroutine(Pour());
                    IEnumerator Pour()
                    {
                        // The slot is copied to a local in the coroutine's first, synchronous
                        // step, so the end of the coroutine does not index colls again.
                        Transform coffeeRoom = colls[i].transform;
                        drag.enabled = false;
                        coffeeRoom.parent.Find("zhuzhu").gameObject.SetActive(true);
                        transform.Find("water").GetChild(0).gameObject.SetActive(true);
                        transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2);
                        Util.PlayMusic("coffee machine", (str) =>
                        {
                            currentSound2 = str;
                        }, 1, true);
                        yield return new WaitForSeconds(2f);
                        if (!string.IsNullOrEmpty(currentSound2))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound2);
                            currentSound2 = null;
                        }
                        drag.enabled = true;
                        coffeeRoom.parent.Find("zhuzhu").gameObject.SetActive(false);
                    }
                }
                // Food with canEat can simply be set into a "FoodRoom" slot.
                if (canEat)
                {
                    if (colls[i].transform.name == "FoodRoom")
                    {
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                // Trash disables dragging, parents the item under the bin, and shrinks it to scale
                // 0 over 2 seconds before saving false under its "_drag" key; with no return here,
                // later branches can still change nowCollider.
                if (colls[i].transform.name == "trash")
                {
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.DOScale(0, 2).OnComplete(() => SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false));
                    Util.PlaySoundName("Open trash bin");
                }

                // Mask item 33 on a player's "body". If the mask slot already holds an item, that
                // item is shown again, placed 1 unit right of the body collider, given full
                // physics with gravity scale 1 and drag, and moved to the content. This item then
                // takes the slot.
                if (name == "33" && colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").childCount != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).SetParent(cont);
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask");
                    transform.GetChild(0).DOLocalMove(new Vector3(55, -94, 0), 0.2f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 400, 0);
                    transform.GetChild(0).DOScale(1, 0.3f);
                    return;
                }
                if (name == "33" && colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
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
                    transform.GetChild(0).localPosition = new Vector3(0, -50, 0);
                    transform.GetChild(0).DOScale(0.6f, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200, 0);
                    return;
                }
                // The kid skeleton's mask slot sits one level deeper, under mask's first child, so
                // the occupancy check and the ejection both use GetChild(0) once more.
                if (name == "33" && colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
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
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask").GetChild(0);
                    transform.GetChild(0).localPosition = new Vector3(-15, -40, 0);
                    transform.GetChild(0).DOScale(0.6f, 0.3f);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200, 200, 0);
                    return;
                }

                // Dropping the item back on its original parent returns it to its recorded spot in
                // OnEndDragAction. A 77_ item whose "1_1" child is active is refused, and an
                // accepted 77_ item has its button disabled.
                if (colls[i].transform == preParent)
                {
                    if (name.StartsWith("77_") && transform.Find("1_1").gameObject.activeSelf)
                    {
                        return;
                    }
                    nowCollider = preParent;
                    if (name.StartsWith("77_"))
                    {
                        transform.Find("btn").GetComponent<Button>().enabled = false;
                    }
                    return;
                }
            }
        }
    }


    /// <summary>
    /// Completes the gesture. With a target, the item is reparented under nowCollider, keeping its
    /// world position, and is then snapped, restored or left where it is according to isMiddle and
    /// preParent. Then trigger checks run and child positions are saved. With no target, it falls
    /// back into the content under physics. nowCollider and isMiddle are reset at the end for the
    /// next drag.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        //评价功能
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        // Simulation is turned off before placement; only the no-target branch turns it back on.
        rb.simulated = false;

        //拖拽结束后的触发事件
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            //如果当前碰撞体是PreParent，就回复原位置

            //同时调整我的位置，把预设的点设为pos特殊点
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get")
                {
                    if (transform.Find("pos_1"))
                    {
                        transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                    }
                }
            }
            // This runs after the snap above and replaces it with the position and sibling index
            // recorded in Awake; a 77_ item with "1_1" active returns before this.
            if (nowCollider == preParent)
            {
                if (name.StartsWith("77_") && transform.Find("1_1").gameObject.activeSelf)
                {
                    return;
                }
                transform.localPosition = transform.GetComponent<DragToolLevel38>().preLocalPositon; //把立马回复到原位
                int idx = transform.GetComponent<DragToolLevel38>().preSiblingIndex;
                transform.SetSiblingIndex(idx);
                if (name.StartsWith("77_"))
                {
                    transform.Find("btn").GetComponent<Button>().enabled = false;
                }
            }
            // CheckTriggerEvent is called with no argument, so it inspects the item's new parent,
            // which is nowCollider.
            CheckTriggerEvent();
            SaveChildrenPosition();
        }
        else
        {
            // No target: the item goes back into the content with its collider and physics on, and
            // every Rigidbody2D in it has its rotation frozen so it falls upright.
            transform.SetParent(cont.transform);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            Rigidbody2D[] rbs = transform.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D r in rbs)
            {
                r.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // The x position is clamped between uiController.checkL and checkR. For example, with
            // checkL at x -8, a release at x -9.5 is moved to -8, and y and z stay the same.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }
        // Stops the drag particles before hiding their object.
        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        if (name == "73_1")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 120), 0.1f);
        }
        if (name == "73_2" || name == "73_3")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 90), 0.1f);
        }
        // Item 35 disables simulation on the rigidbodies of its "GameObject" and "GameObject_1"
        // children after a drag; Jump turns them back on, frozen, once its bounce finishes.
        if (name == "35")
        {
            if (transform.Find("GameObject"))
            {
                for (int i = 0; i < transform.Find("GameObject").childCount; i++)
                {
                    if (transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>())
                    {
                        transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
                    }
                }
            }
            if (transform.Find("GameObject_1"))
            {
                for (int i = 0; i < transform.Find("GameObject_1").childCount; i++)
                {
                    if (transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>())
                    {
                        transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
                    }
                }
            }
        }
        nowCollider = null;
        // isMiddle defaults back to true; only the head eat or drink path turns it off for a
        // single drop.
        isMiddle = true;
    }
    #endregion

    #region Trigger
    /// <summary>
    /// Handles the item touching a trigger while it moves under physics. A layer that
    /// CheckLayerRight rejects is ignored, except layer "99", where the item floats. An accepted
    /// layer attaches the item to the trigger's parent, stops it, bounces it and saves the layout.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        //判断Layer碰到的容器
        if (!CheckLayerRight(colLayer))
        {
            if (colLayer == "99")
            {
                // Floating: the item joins the water's parent and is stopped. It then shows an
                // "sw" overlay, which is created on first use by cloning uiController's "sw"
                // template. For example, a 100x80 item gets a 120x40 "1" and a 110-wide "line".
                transform.SetParent(tran.parent);
                StopMove();
                uiController.ShowWaterEffect(transform);
                if (transform.Find("sw"))
                {
                    transform.Find("sw").gameObject.SetActive(true);
                }
                else
                {
                    GameObject g = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);
                    g.gameObject.name = "sw";
                    g.transform.SetParent(transform);
                    g.transform.localScale = Vector3.one;
                    g.transform.localEulerAngles = Vector3.zero;
                    g.transform.localPosition = Vector3.zero;
                    g.gameObject.SetActive(true);
                    g.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    g.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);
                    g.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                // Bobs 20 units down and back every 2 seconds with no end; only DOKill in
                // OnBeginDragAction stops it.
                transform.DOLocalMoveY(-20, 2).SetEase(Ease.InOutSine).SetRelative().SetLoops(-1,LoopType.Yoyo);
            }
            return;
        }
        // A pool landing shows the item's "wave" child; begin-drag hides it again.
        if (colLayer == "0" && tran.name == "bgcollider_pool")
        {
            if (transform.Find("wave"))
            {
                transform.Find("wave").gameObject.SetActive(true);
            }
        }
        if (name == "34" && tran.name == "bgcollider_box")
        {
            transform.Find("btn").GetComponent<Button>().enabled = false;
        }
        // Scale is reset before reparenting and CheckTriggerEvent is passed the trigger, so the
        // check looks at the trigger's parent, which is the item's new parent.
        transform.localScale = new Vector3(1, 1, 1);
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
        SaveChildrenPosition();
    }

    /// <summary>
    /// Puts the item to rest: it plays the landing sound, returns it from DragLayer to the UI
    /// layer, zeroes its velocity, freezes all axes, disables its collider and shows the "s" child.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2");
        gameObject.layer = LayerMask.NameToLayer("UI");

        //禁锢自由移动
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        if (transform.Find("s"))
        {
            transform.Find("s").gameObject.SetActive(true);
        }

    }
    #endregion

    /// <summary>
    /// Clamps the landing position, then plays a bounce of +45 over 0.2 s, -45, +15 and -15, each
    /// over 0.15 s. The bounce nets zero movement and lasts 0.65 s. The clamps are: a world y below
    /// -4.6 becomes -4.5; inside the content or "GameObject_pool3", a local y below -430 becomes
    /// -430; inside the content, a local x between 1800 and 2048 becomes 1800.
    /// </summary>
    private void Jump()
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

        if (transform.parent.name == "GameObject_pool3" && transform.localPosition.y < -430)
        {
            transform.SetLocalPosY(-430);
        }

        if (transform.parent == cont && transform.localPosition.x > 1800 && transform.localPosition.x < 2048)
        {
            transform.SetLocalPosX(1800);
        }

        //跳,一级设置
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
                        // Only this final callback clears isJump, so a bounce killed by DOKill
                        // relies on OnBeginDragAction to clear it.
                        isJump = false;
                        if (name == "35")
                        {
                            if (transform.Find("GameObject"))
                            {
                                for (int i = 0; i < transform.Find("GameObject").childCount; i++)
                                {
                                    if (transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>())
                                    {
                                        transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>().simulated = true;
                                        transform.Find("GameObject").GetChild(i).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

                                    }
                                }
                            }
                            if (transform.Find("GameObject_1"))
                            {
                                for (int i = 0; i < transform.Find("GameObject_1").childCount; i++)
                                {
                                    if (transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>())
                                    {
                                        transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>().simulated = true;
                                        transform.Find("GameObject_1").GetChild(i).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

                                    }
                                }
                            }
                        }
                    }
                    );
                }
                );
            }
            );
        }
        );
    }




    /// <summary>
    /// Deletes the saved record under the path key from GetPreKey and re-enables dragging; this key
    /// is the hierarchy path, not the name plus "_drag" key read in Start.
    /// </summary>
    public override void ResetPosition()
    {
        //删除保存的位置
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// 获取Prekey
    /// </summary>
    /// <returns></returns>
    private string GetPreKey()
    {
        // Builds the key from the names of the item's ancestors, up to but not including the first
        // one named "Content", and caches it. For example, item "5" under "Shelf" under "Content"
        // gives "Shelf/5". With no parent, or with no "Content" within 20 levels, nothing is
        // cached and the current preKey value is returned.
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string name = gameObject.name;
        Transform tran = transform.parent;

        if (tran)
        {
            for (int i = 0; i < 20; i++)
            {
                if (tran.name != "Content")
                {
                    name = tran.name + "/" + name;
                    tran = tran.parent;
                }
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
    /// 检测是否达到了引擎要求
    /// </summary>
    /// <param name="tran"></param>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        // When called from OnEndDragAction, parent is the new parent, nowCollider; when called
        // from TriggerEnter, it is the trigger's parent. Item "101" under a parent named "xue"
        // shows its "sp" child, which begin-drag hides again.
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }
        Transform parent = tran == null ? (transform.parent) : (tran.parent);
       
        if (name == "101" && parent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
