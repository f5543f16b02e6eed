/*
 * Drives one draggable UI item through pick-up, hover, drop and release. On drop it scans the
 * colliders it landed on and records the first match in nowCollider; DoEndDragAction then either
 * parents the item to that target or drops it into cont under physics, clamped between the UI
 * controller's left and right markers. Start restores the saved placement through PreLoadPosition
 * and then LoadPosition, using PlayerPrefs and SQLite keys. Most public methods are scene
 * callbacks that act on mConnectObjs, mCollidePlayer or nowCollider, and the currentSound handle
 * is stopped whenever a drag starts, a hover ends or a drop happens.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Works with the base class's shared fields (rb, col, image, drag, cont, preParent, state, owner,
/// isMiddle, currentSound). Between drops, nowCollider stays null and isMiddle stays true.
/// </summary>
public class DragToolLevel32 : HKDragToolsBase32
{
    /// <summary>
    /// When mStateChangeOnBeginDrag equals this value, DoStateNodeNext cycles through the States
    /// children instead of showing one named child.
    /// </summary>
    const string StateChangeLoopOnBeginDrag = "loop";

    bool isDraw;
    /// <summary>
    /// Guards Jump so a new bounce cannot start while one is running; overlapping relative tweens
    /// would add up and shift the item. OnBeginDragAction also clears it.
    /// </summary>
    bool isJump;
    /// <summary>
    /// Selects what a drop on a "Head" collider does in DoAnimEatHead. None turns eating off, and
    /// any value whose int cast is 100 or more takes the drinking path.
    /// </summary>
    [Header("吃类型")]
    public EatType32 mEatType;
    /// <summary>
    /// Invoked with this item when eating finishes. The moment differs by type: right away for
    /// EatChildren, before Destroy for EatDestroy, and after reset or hiding for the other eating
    /// types. The drinking path does not invoke it.
    /// </summary>
    [Header("吃完后执行函数")]
    public FunData mFinishEatFun;
    /// <summary>
    /// Holds either the loop constant or the name of one child under States. Empty leaves the state
    /// nodes untouched.
    /// </summary>
    [Header("拖动开始时显示States节点:loop代表循环")]
    public string mStateChangeOnBeginDrag;

    [Header("可删除类型:如、扔垃圾桶")]
    public DelType mDelType = DelType.Destroy;
    /// <summary>
    /// WearListen sets this false to skip exactly one DoStateNodeNext at drag end; DoEndDragAction
    /// then restores it to true.
    /// </summary>
    private bool mNeedChangeStateOnDragEnd = true;
    /// <summary>
    /// When true, a drop zeroes the local position under the target and returns the item home if
    /// that target is preParent. The kid-hand offset sets it false so the offset survives; every
    /// drag start sets it back to true.
    /// </summary>
    protected bool mNeedClearPos = true;

    /// <summary>
    /// Comma-split saved path read by PreLoadPosition. LoadPosition only calls the base restore
    /// while this is non-null and clears it afterwards; ResetPosition also clears it.
    /// </summary>
    string[] msg = null;
    private Transform nowParent;
    /// <summary>
    /// Cached save key from GetPreKey. Once it is set, later reparenting does not change the key.
    /// </summary>
    private string preKey;
    private string parentKey;

    /// <summary>
    /// When set, child rigidbodies other than the root and any whose parent is named "Rope" are
    /// switched off and frozen on release and in StopMove.
    /// </summary>
    [Header("下落时关闭子载体刚体模拟")]
    public bool mCloseChildRigibody = false;

    /// <summary>
    /// Set by InitStartCallback. In this class it is invoked only in Start, after the saved
    /// position is restored.
    /// </summary>
    protected CallbackUData mStartCallback;

    /// <summary>
    /// Caches components and takes a snapshot of the original parent, local position and sibling
    /// index. LoadPosition falls back to this snapshot when no saved drag state exists, and drops
    /// or resets back "home" rely on preParent. ColLayers is split on commas into ColLayer.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ColLayer = ColLayers.Split(",".ToCharArray());
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
    }

    // Use this for initialization
    void Start()
    {
        // Requires a "GameUI" object carrying a UIController. uiController supplies AppId for
        // every save key, the dragging flag and the checkL/checkR clamp markers.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // PreLoadPosition must run first because it fills msg; without it LoadPosition always
        // falls back to the Awake snapshot.
        PreLoadPosition();
        LoadPosition();
        if (mStartCallback != null)
        {
            mStartCallback.Invoke();
        }
        // An item that starts under a BeCollideBase32 is detached from that parent and handed to
        // its AddChild.
        if (transform.parent != null)
        {
            BeCollideBase32 parent = transform.parent.GetComponent<BeCollideBase32>();
            if (parent != null)
            {
                transform.SetParent(null);
                parent.AddChild(this);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stores the callback with its arguments. Only the last call made before Start is used.
    /// </summary>
    public void InitStartCallback(CallbackU callback, params object[] param)
    {
        CallbackUData cud = new(callback, param);
        mStartCallback = cud;
    }

    /// <summary>
    /// Resets scale to one before the drag starts, so a leftover shrink from DOScale(0) does not
    /// carry into the drag. It also flags the body to be switched off on release.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnPrevBeginDragAction(aDrag, eventData);
        mNeedFalseSimulator = true;
        transform.localScale = Vector3.one;
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Freezes and shows the body but disables the collider, kills running tweens (the Jump
        // bounce or the yoyo bob from TriggerEnter) and moves the item to "DragLayer". It also
        // marks the UI as dragging, which DoEndDragAction clears.
        base.OnBeginDragAction(aDrag, eventData);
        SetNeedClearPos(true);
        mNeedFalseSimulator = true;
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        transform.DOKill();
        nowCollider = null;
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // Plays the default "Drag1" sound unless a start-drag sound name is configured.
        if (HKTools.IsEmpty(mDropCollide.mStartDragSound.mSoundName))
        {
            Util.PlaySoundName("Drag1");
        }
        else
        {
            mDropCollide.mStartDragSound.PlaySound();
        }

        DoStateNodeNext();

        // "get" is set when the item was dropped into a character's hand. Picking it up again
        // plays an owner animation chosen by whether the owner sits and which hand still holds a
        // child.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
                {
                    owner.modelSpine.PlayAnim(14);
                }
                if (owner.handL.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(15);
                }
                if (owner.handR.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(16);
                }
            }
            else
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
                {
                    owner.modelSpine.PlayAnim(19);
                }
                if (owner.handL.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(11);
                }
                if (owner.handR.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(12);
                }
            }
        }
        // Clears the held state so a later release or pick-up does not treat the item as still in
        // a hand.
        state = null;
        // Hides optional effect children. "sw" is the marker TriggerEnter creates, and "sp" is the
        // child CheckTriggerEvent can enable.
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
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Interrupts the routine tracked in ie and then runs ieCallBack if one is set.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }
    }

    /// <summary>
    /// Forwards the hovered colliders to mDropCollide; the drop handler pairs this with HoverOut.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        mDropCollide.HoverIn(colls);
    }

    /// <summary>
    /// Besides ending the hover, stops any looping sound started while hovering, such as the
    /// tooth-brush sound.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        mDropCollide.HoverOut();
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    /// <summary>
    /// Walks the colliders in array order, and the first rule that matches returns. Per collider
    /// the order is: a BeCollideBase32 via DoCollide, a player drop, a hand (when canHand is set),
    /// a head for eating, a "room" for gifts, and finally the original parent. If nothing matches,
    /// nowCollider stays null and DoEndDragAction lets the item fall.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        mDropCollide.HoverOut();
        collidePlayer = null;
        string name = null;
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                BeCollideBase32 bb = colls[i].GetComponent<BeCollideBase32>();
                // A true result from either handler ends the scan, leaving the outcome to that
                // handler.
                if (bb && mDropCollide.DoCollide(bb)) return;
                if (mDropCollide.JudgePlayerDropCollide(colls[i])) return;
                name = colls[i].transform.name;
                if (canHand)
                {
                    if (name == "HandL" || name == "HandR")
                    {
                        DragPlayerLevel32 DPlayer = colls[i].transform.parent.GetComponent<DragPlayerLevel32>();
                        nowCollider = colls[i].transform;
                        // For a kid model the item is set 20 units below the hand. It is briefly
                        // parented to the hand so the local offset (0,-20,0) turns into a world
                        // position, then moved back to its old parent. Setting mNeedClearPos false
                        // keeps DoEndDragAction from zeroing that offset.
                        int off = 0;
                        if (DPlayer.modelSpine.age == "kid")
                        {
                            off -= 20;// 针对手抓和孩子，进入快速转换的状态
                        }
                        if (off != 0)
                        {
                            Transform parent = transform.parent;
                            transform.SetParent(nowCollider);
                            Vector3 pos = Vector3.zero;
                            pos.y += off;
                            transform.localPosition = pos;
                            transform.SetParent(parent);
                            mNeedClearPos = false;
                        }

                        // A hand holds one item, so an item already there is released first: a
                        // DragTool item falls, and a DragToolDeco is put back into cont with
                        // physics and its links cleared.
                        if (nowCollider.childCount == 1)
                        {
                            Transform tf = nowCollider.GetChild(0);
                            if (tf.GetComponent<DragTool>())
                            {
                                tf.GetComponent<DragToolLevel32>().StartFall();
                            }
                            else if (tf.GetComponent<DragToolDeco>())
                            {
                                tf.SetParent(cont);
                                DragToolDeco dp = tf.GetComponent<DragToolDeco>();
                                dp.rb.constraints = RigidbodyConstraints2D.None;
                                dp.col.enabled = true;
                                dp.rb.simulated = true;
                                dp.state = null;
                                dp.owner = null;
                                dp.NowCollider = null;
                            }
                        }
                        // Links this item and the character in both directions. OnBeginDragAction
                        // reads state and owner to pick the let-go animation.
                        state = "get";
                        DPlayer.getObj = transform;
                        owner = DPlayer;
                        // The grab animation depends on posture (sit or not), which hand was hit,
                        // and whether the other hand is empty.
                        if (DPlayer.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (DPlayer.handR.childCount == 0)
                                {
                                    DPlayer.modelSpine.PlayAnim(15);
                                }
                                else
                                {
                                    DPlayer.modelSpine.PlayAnim(17);
                                }
                            }
                            else
                            {
                                if (DPlayer.handL.childCount == 0)
                                {
                                    DPlayer.modelSpine.PlayAnim(16);
                                }
                                else
                                {
                                    DPlayer.modelSpine.PlayAnim(17);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (DPlayer.handR.childCount == 0)
                                {
                                    DPlayer.modelSpine.PlayAnim(11);
                                }
                                else
                                {
                                    DPlayer.modelSpine.PlayAnim(13);
                                }
                            }
                            else
                            {
                                if (DPlayer.handL.childCount == 0)
                                {
                                    DPlayer.modelSpine.PlayAnim(12);
                                }
                                else
                                {
                                    DPlayer.modelSpine.PlayAnim(13);
                                }
                            }
                        }
                        return;
                    }
                }
                // Eating needs food. EatChildren requires at least one child under "Box/Pos", and
                // an item with a "Water" node needs an active water child. For example, with three
                // inactive water children the loop ends at index 3, which equals childCount, so
                // the drop is ignored and the item falls.
                if (mEatType != EatType32.None && name == "Head")
                {
                    if (mEatType == EatType32.EatChildren && transform.Find("Box/Pos").childCount < 1)
                    {
                        return;
                    }
                    Transform waterNode = transform.Find("Water");
                    if (waterNode)
                    {
                        int index = 0;
                        for (index = 0; index < waterNode.childCount; index++)
                        {
                            if (waterNode.GetChild(index).gameObject.activeSelf)
                            {
                                break;
                            }
                        }
                        if (index == waterNode.childCount)
                        {
                            return;
                        }
                    }
                    StartCoroutine(DoAnimEatHead(colls[i], waterNode));
                    return;
                }
                // On a "room", a gift from that room's "GiftBox" is moved onto this item only if
                // the item has no child named "Gift_" plus at least one character. Children with a
                // "Box1" node are moved to local origin.
                if (name == "room")
                {
                    nowCollider = colls[i].transform;
                    if (colls[i].transform.parent.Find("GiftBox").childCount != 0)
                    {
                        int index = 0;
                        for (index = 0; index < transform.childCount; index++)
                        {
                            if (transform.GetChild(index).name.Length >= 6 && transform.GetChild(index).name.Substring(0, 5) == "Gift_")
                            {
                                break;
                            }
                        }
                        if (index == transform.childCount)
                        {
                            colls[i].transform.parent.Find("GiftBox").GetChild(0).SetParent(transform);
                            for (int j = 0; j < transform.childCount; j++)
                            {
                                if (transform.GetChild(j).Find("Box1"))
                                {
                                    transform.GetChild(j).localPosition = new Vector3(0, 0, 0);
                                }
                            }
                        }
                    }
                    // Random.Range with int bounds excludes the maximum, so child is 0, 1 or 2.
                    // That variant is shown on every gift child, and the collision layers become
                    // "0".
                    int child = UnityEngine.Random.Range(0, 3);
                    for (int i2 = 0; i2 < transform.childCount; i2++)
                    {
                        if (transform.GetChild(i2).name.Length >= 6 && transform.GetChild(i2).name.Substring(0, 5) == "Gift_")
                        {
                            transform.GetChild(i2).GetChild(child).gameObject.SetActive(true);
                            Util.PlaySoundName("10 - box change");
                            transform.GetChild(i2).Find("GiftSmoke").gameObject.SetActive(true);
                            transform.GetComponent<DragToolLevel32>().ColLayers = "0";
                            transform.GetComponent<DragToolLevel32>().ColLayer[0] = "0";
                            transform.GetComponent<DragToolLevel32>().ColLayer[1] = "0";
                        }
                    }
                    // Hides the item's own first child, children 1 and 2 when a "bag" child
                    // exists, and any "water" child, leaving the gift visuals in view.
                    transform.GetChild(0).gameObject.SetActive(false);
                    if (transform.Find("bag"))
                    {
                        transform.GetChild(1).gameObject.SetActive(false);
                        transform.GetChild(2).gameObject.SetActive(false);
                    }
                    if (transform.Find("water"))
                    {
                        transform.Find("water").gameObject.SetActive(false);
                    }
                    return;
                }
                // Dropping back on the original parent targets it, so DoEndDragAction clears the
                // saved position and restores the default placement.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Coroutine run when the item is dropped on a character's head. It locks the character and
    /// this item, places the item at the head, plays the eat or drink effect, waits 2 seconds,
    /// unlocks both, then finishes according to mEatType.
    /// </summary>
    IEnumerator DoAnimEatHead(Collider2D head, Transform waterNode)
    {
        image.raycastTarget = false;
        // A non-null target with isMiddle false means DoEndDragAction parents the item to cont
        // without zeroing its position, so the placement at the head is kept.
        nowCollider = cont;
        isMiddle = false;
        head.transform.GetComponent<BoxCollider2D>().enabled = false;
        DragToolPlayer playerTab = head.transform.parent.GetComponent<DragToolPlayer>();
        playerTab.drag.enabled = false;
        playerTab.isLocked = true;
        Vector3 offset = Vector3.zero;
        // The offset lines the "pos" child up with the head. For example, if "pos" sits 0.3 above
        // the pivot, the offset is -0.3 and "pos" lands exactly on the head. A sitting character
        // lowers the item by another 0.25.
        if (transform.Find("pos"))
        {
            offset = transform.position - transform.Find("pos").position;
        }
        if (playerTab.state == "sit")
        {
            offset += new Vector3(0, -0.25f, 0);
        }
        transform.position = head.transform.position + offset;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        playerTab.PlayEatAnim(true);
        // Int values below 100 are eating types and the rest are drinking types. The sound handle
        // is kept in currentSound so it can be stopped later.
        if ((int)mEatType < 100)
        {
            Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
            // EatChildren consumes only the first child of "Box/Pos": it shrinks for 2 seconds and
            // is destroyed. That tween's completion, not the coroutine, restores this item as a
            // dynamic body and unlocks the character, so the coroutine ends here with
            // mFinishEatFun already invoked.
            if (mEatType == EatType32.EatChildren)
            {
                Transform child = transform.Find("Box/Pos").GetChild(0);
                child.SetParent(cont);
                child.DOScale(0f, 2).OnComplete(delegate ()
                {
                    Destroy(child.gameObject);
                    drag.enabled = true;
                    transform.SetParent(cont);
                    transform.SetSiblingIndex(-1);
                    rb.bodyType = RigidbodyType2D.Dynamic;
                    rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                    rb.simulated = true;
                    col.enabled = true;
                    playerTab.PlayEatAnim(false);
                    playerTab.drag.enabled = true;
                    playerTab.isLocked = false;
                    image.raycastTarget = true;
                    head.transform.GetComponent<BoxCollider2D>().enabled = true;
                });
                mFinishEatFun.Invoke(this);
                yield break;
            }
            // Other eating types shrink the whole item over 2 seconds, matching the wait below.
            transform.DOScale(0f, 2);
        }
        else
        {
            Util.PlayMusic("Drink2", (str) => { currentSound = str; });
            // DrinkNoWater leaves the water visible. Otherwise each active water image fades out
            // over 2 seconds; Drink then hides it, and DrinkFullWater runs a 3-second dummy tween
            // used only as a delay before resetting alpha to 1, so the container looks full again.
            if (mEatType != EatType32.DrinkNoWater)
            {
                for (int i = 0; i < waterNode.childCount; i++)
                {
                    Transform waterElement = waterNode.GetChild(i);
                    if (waterElement.gameObject.activeSelf)
                    {
                        Image waterImg = waterElement.GetComponent<Image>();
                        waterImg.DOFade(0, 2).OnComplete(delegate ()
                        {
                            if (mEatType == EatType32.Drink)
                            {
                                waterElement.gameObject.SetActive(false);
                            }
                            else if (mEatType == EatType32.DrinkFullWater)
                            {
                                float timer = 0;
                                DOTween.To(() => timer, (x) => timer = x, 1, 3).OnComplete(delegate ()
                                {
                                    Color color = waterImg.color;
                                    color.a = 1;
                                    waterImg.color = color;
                                });
                            }
                        });
                    }
                }
            }
        }
        yield return new WaitForSeconds(2);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        playerTab.PlayEatAnim(false);
        // The emoji appears only for items without a "water" child whose parent names match the
        // listed ones, and it adds another 2-second wait before unlocking.
        if (!transform.Find("water"))
        {
            if (preParent.name == "127" || (preParent.parent.name == "128" && transform.name != "95" && transform.name != "95_1" && transform.name != "95_2" && transform.name != "96" && transform.name != "96_1" && transform.name != "96_2"))
            {
                playerTab.PlayEmoji(11, true);
                yield return new WaitForSeconds(2);
                playerTab.PlayEmoji(0, false);
            }
        }
        playerTab.drag.enabled = true;
        playerTab.isLocked = false;
        image.raycastTarget = true;
        head.transform.GetComponent<BoxCollider2D>().enabled = true;
        // EatDestroy reports and removes the item. Drink types return it to cont: one frame as a
        // non-simulated kinematic body, then dynamic and simulated with "Drag2". EatHide detaches
        // and deactivates the item. Remaining types return it home.
        if (mEatType == EatType32.EatDestroy)
        {
            mFinishEatFun.Invoke(this);
            Destroy(gameObject);
        }
        else if ((int)mEatType >= 100)
        {
            drag.enabled = true;
            transform.SetParent(cont);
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
        else if (mEatType == EatType32.EatHide)
        {
            transform.SetParent(null);
            gameObject.SetActive(false);
            mFinishEatFun.Invoke(this);
            transform.localScale = Vector3.one;
        }
        else
        {
            // The saved position is cleared and the Awake placement restored before reporting. The
            // contents are emptied only 5 seconds later, and the scale is reset to one.
            ResetPosition();
            LoadPosition();
            mFinishEatFun.Invoke(this);
            yield return new WaitForSeconds(5);
            Transform box = transform.Find("Box");
            if (box != null)
            {
                Transform containerContent = box.Find("Pos");
                if (containerContent != null)
                {
                    // The paired i++ and i-- keep i at 0, so each pass detaches child 0.
                    // SetParent(null) drops childCount at once (Destroy is deferred), and with
                    // three children the loop runs three times and stops at zero.
                    for (int i = 0; i < containerContent.childCount; i++, i--)
                    {
                        Transform all = containerContent.GetChild(0);
                        all.SetParent(null);
                        Destroy(all.gameObject);
                    }
                }
            }
            transform.localScale = Vector3.one;
        }
    }

    protected override void DoEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Clears the dragging flag and switches the body off if the drag start requested it. With
        // no end sound configured, a still-playing start sound is stopped; otherwise "Drag2"
        // plays.
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        if (mNeedFalseSimulator) rb.simulated = false;
        if (HKTools.IsEmpty(mDropCollide.mEndDragSound.mSoundName))
        {
            if (mDropCollide.mStartDragSound.IsPlaying())
            {
                mDropCollide.mStartDragSound.StopSound();
            }
            else
            {
                Util.PlaySoundName("Drag2");
            }
        }
        else
        {
            mDropCollide.mEndDragSound.PlaySound();
        }
        // Advances the state node the same way a drag start does, unless WearListen asked to skip
        // this one time.
        if (mNeedChangeStateOnDragEnd)
        {
            DoStateNodeNext();
        }
        else
        {
            mNeedChangeStateOnDragEnd = true;
        }
        // With a target, the item is parented to it and, while isMiddle holds, snapped to its
        // origin. A held item that has a "pos_1" child is shifted by minus that child's offset so
        // pos_1 meets the hand origin; for example, pos_1 at (10,-5) gives local (-10,5).
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                if (mNeedClearPos)
                    transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            // Returning to preParent wipes the saved entry and reapplies the Awake snapshot so the
            // item sits exactly where it started.
            if (mNeedClearPos && nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }
            CheckTriggerEvent();
            ReleaseDragScaleMovie();
        }
        else
        {
            // Without a target, the item enters cont as a physics body. Child bodies either only
            // freeze rotation or, with mCloseChildRigibody, are switched off except the root and
            // "Rope" children. The x position is then clamped between the checkL and checkR
            // markers so the item cannot leave the play area.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            Rigidbody2D[] rsList = transform.GetComponentsInChildren<Rigidbody2D>();
            if (!mCloseChildRigibody)
            {
                for (int i = 0; i < rsList.Length; i++)
                {
                    rsList[i].constraints = RigidbodyConstraints2D.FreezeRotation;
                }
            }
            else
            {
                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                for (int i = 0; i < rsList.Length; i++)
                {
                    if (rsList[i].transform == transform || rsList[i].transform.parent.name == "Rope")
                    {
                    }
                    else
                    {
                        rsList[i].simulated = false;
                        rsList[i].constraints = RigidbodyConstraints2D.FreezeAll;
                    }
                }
            }
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }
        // Resets the per-drop fields so the next drop starts with no target and centring enabled.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Called when the falling item hits a trigger, with the trigger's layer name. Layers that
    /// CheckLayerRight rejects are ignored, except "99": the item stops on the trigger's parent,
    /// shows a water effect and an "sw" marker, and bobs 20 units down and back in an endless yoyo
    /// that OnBeginDragAction later kills.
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
                    GameObject go = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);
                    go.gameObject.name = "sw";
                    go.transform.SetParent(transform);
                    go.transform.localScale = Vector3.one;
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localPosition = Vector3.zero;
                    go.gameObject.SetActive(true);
                    go.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    go.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    go.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        // Layer "2" turns physics off and the collider on before the common landing: reparent to
        // the trigger's parent, run the trigger checks, stop, then bounce.
        if (colLayer == "2")
        {
            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<BoxCollider2D>().enabled = true;
        }
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }

    /// <summary>
    /// Freezes the item in place, returns it to the "UI" layer and re-enables dragging. Positions
    /// are clamped before SavePosition so a saved item never sits lower than world y -4.5 or,
    /// inside cont, local y -400.
    /// </summary>
    public override void StopMove()
    {
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        GetComponent<UGUIDrag>().enabled = true;
        col.enabled = false;
        if (mCloseChildRigibody)
        {
            Rigidbody2D[] rsList = transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < rsList.Length; i++)
            {
                if (rsList[i].transform == transform || rsList[i].transform.parent.name == "Rope")
                {
                }
                else
                {
                    rsList[i].simulated = false;
                    rsList[i].constraints = RigidbodyConstraints2D.FreezeAll;
                }
            }
        }
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }
        if (transform.parent == cont)
        {
            if (transform.localPosition.y < -400)
            {
                transform.SetLocalPosY(-400);
            }
        }
        SavePosition();
    }

    /// <summary>
    /// A landing bounce of +45 over 0.2 s, then -45, +15 and -15 over 0.15 s each, which nets to
    /// zero over 0.65 s. The same clamps as StopMove run first because the bounce is relative to
    /// the current height.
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
        if (transform.parent == cont)
        {
            if (transform.localPosition.y < -400)
            {
                transform.SetLocalPosY(-400);
            }
        }
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(delegate ()
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(delegate ()
            {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(delegate ()
                {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(delegate ()
                    {
                        isJump = false;
                    });
                });
            });
        });
    }

    /// <summary>
    /// Deletes this item's SQLite entry under the hierarchy key and clears msg, so the next
    /// LoadPosition falls back to the Awake snapshot.
    /// </summary>
    public override void ResetPosition()
    {
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds the key from object names up to, but not including, the nearest ancestor named
    /// "Content", which must exist above any parented item. For example, "Cup" under "Shelf" under
    /// "Content" gives "Shelf/Cup". An item with no parent gets the cached key, or null if none was
    /// built yet.
    /// </summary>
    public string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string key = gameObject.name;
        Transform tf = transform.parent;
        if (tf)
        {
            while (tf.name != "Content")
            {
                key = tf.name + "/" + key;
                tf = tf.parent;
            }
            preKey = key;
            return preKey;
        }
        return preKey;
    }

    /// <summary>
    /// Items with the listed names are never persisted, so they always reload at their default
    /// placement.
    /// </summary>
    public override void SavePosition()
    {
        if (transform.name == "Obj_54_1" || transform.name == "Obj_56" || transform.name.StartsWith("Obj_146") || transform.name == "Obj_107")
        {
            return;
        }
        base.SavePosition();
    }

    /// <summary>
    /// Reads the PlayerPrefs path stored under AppId, the object name and "_path"; its first comma
    /// field names the child of cont used as nowParent. A separate SQLite value of "water" restores
    /// the "water" child's image to full opacity.
    /// </summary>
    public override void PreLoadPosition()
    {
        if (transform.name == "Obj_107") return;
        string path = PlayerPrefs.GetString(uiController.AppId + "_" + transform.name + "_path", "");
        if (!string.IsNullOrEmpty(path))
        {
            msg = path.Split(",".ToCharArray());
            nowParent = cont.Find(msg[0]);
        }
        //加载存档状态
        path = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name, null);
        if (path == "water")
        {
            transform.Find("water").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// The base restore runs only when the SQLite "_drag" flag is true and PreLoadPosition found a
    /// path. Either way the item is activated and the trigger checks run against its new parent.
    /// </summary>
    public override void LoadPosition()
    {
        if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, transform.name + "_drag", false) && msg != null)
        {
            base.LoadPosition();
            msg = null;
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
    /// Hides the "pDrop" and "Smoke" effects. The parent checked is the trigger's parent when a
    /// trigger is given, otherwise the item's own parent; only the listed name pair enables "sp".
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
        Transform temp = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && temp.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    public void SetNeedClearPos(bool need)
    {
        mNeedClearPos = need;
    }

    /// <summary>
    /// Needs a "States" child whenever mStateChangeOnBeginDrag is set. The loop value steps to the
    /// next child through DoNextChild, and any other value hides all children and shows the one
    /// with that name.
    /// </summary>
    void DoStateNodeNext()
    {
        Transform tran = transform.Find("States");
        if (!HKTools.IsEmpty(mStateChangeOnBeginDrag))
        {
            if (mStateChangeOnBeginDrag == StateChangeLoopOnBeginDrag)
            {
                HKTools.DoNextChild(tran);
            }
            else
            {
                HKTools.HideChildren(tran);
                tran.Find(mStateChangeOnBeginDrag).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Maps the drag target's height between MinPos and MaxPos to a 0–200 readout, truncated toward
    /// zero. For example, min 0, max 2 and y 1.5 give a rate of 0.75 and show "150"; the rate is
    /// not clamped, so heights past MaxPos show more than 200.
    /// </summary>
    public void RefreshHeightMachine()
    {
        Transform minTran = preParent.Find("MinPos");
        Transform maxTran = preParent.Find("MaxPos");
        float minY = minTran.position.y;
        float maxY = maxTran.position.y;
        UGUIDrag ugui = transform.GetComponent<UGUIDrag>();
        Vector3 pos = ugui.dragTargetWorldPos;
        float yRate = (pos.y - minY) / (maxY - minY);
        ugui.dragTargetWorldPos = pos;
        preParent.Find("Txt").GetComponent<Text>().text = ((int)(200f * yRate)).ToString();
    }

    /// <summary>
    /// Hides the "Free" state and skips the next drag-end state change so the worn look stays. It
    /// also sets the "stethoscope" slot on the collided player.
    /// </summary>
    public void WearListen()
    {
        transform.Find("States").Find("Free").gameObject.SetActive(false);
        mNeedChangeStateOnDragEnd = false;
        mCollidePlayer.GetComponent<DragToolPlayer>().modelSpine.ChangeSlot("stethoscope", 1, false, 32);
    }


    /// <summary>
    /// Acts only while the item sits under a "Head". It resets the player's stethoscope slot and
    /// disables that slot by its looked-up id.
    /// </summary>
    public void TakeOffListen()
    {
        if (transform.parent.name != "Head")
        {
            return;
        }
        DragToolPlayer playerTab = transform.parent.parent.GetComponent<DragToolPlayer>();
        playerTab.modelSpine.ChangeSlot("stethoscope", 0, false, 32);
        int id = playerTab.modelSpine.GetIDByName("stethoscope");
        playerTab.modelSpine.SetEnable(id, false);
    }

    public void WearBandage()
    {
        transform.gameObject.SetActive(false);
    }

    //电击治疗
    public void ElectricTreatment()
    {
        // The player shake runs until stopped (-1) and its handle is kept in mPlayingMovie for
        // RemoveElectricTreatment. The effect object is scaled to cancel the player's scale; for
        // example, player scale 2 gives local 0.25, which shows as 0.5.
        mPlayingMovie = MyTween.DoShakeLocalX(mCollidePlayer, -1);
        Transform electricObj = mConnectObjs[0];
        Transform tempTran = transform.Find("Light");
        tempTran.gameObject.SetActive(true);
        MyTween.DoShakeLocalX(tempTran, -1);
        electricObj.SetParent(mCollidePlayer);
        electricObj.gameObject.SetActive(true);
        electricObj.SetSiblingIndex(0);
        electricObj.localPosition = Vector3.zero;
        Vector3 vec = Vector3.one / 2;
        vec.x /= mCollidePlayer.localScale.x;
        vec.y /= mCollidePlayer.localScale.y;
        electricObj.localScale = vec;
        mCollidePlayer.Find("Anim").gameObject.SetActive(false);
        Util.PlayMusic("defibrilator", (str) => { currentSound = str; });
        mCollidePlayer.transform.GetComponent<UGUIDrag>().enabled = false;
    }

    //去除电击
    public void RemoveElectricTreatment()
    {
        // Does nothing unless a treatment is running. It undoes each step of ElectricTreatment and
        // parks the effect object back under this item, hidden.
        if (mPlayingMovie == null)
        {
            return;
        }
        mCollidePlayer.transform.GetComponent<UGUIDrag>().enabled = true;
        Transform light = transform.Find("Light");
        light.gameObject.SetActive(false);
        HKTools.RemoveTimer(light, null);
        HKTools.RemoveTimer(mCollidePlayer, mPlayingMovie);
        mPlayingMovie = null;
        mConnectObjs[0].SetParent(transform);
        mConnectObjs[0].gameObject.SetActive(false);
        mCollidePlayer.Find("Anim").gameObject.SetActive(true);
        JudgeStopMusic();
    }

    //放置换下
    public void ElectricReplace()
    {
        // When no player was collided, the item targets its original parent so it goes home on
        // release.
        if (collidePlayer == null)
        {
            nowCollider = preParent;
        }
    }

    //倒水
    public void PourWater()
    {
        // Expects nowCollider three levels below a node with a "Water" child. The first water
        // image fades in from 0 to 1 over 2 seconds while the pipe stream shows, then the stream
        // hides and the pour sound stops.
        Util.PlayMusic("Pouring juice", (str) => { currentSound = str; });
        Transform pipeWater = nowCollider.parent.parent.parent.Find("Water");
        pipeWater.gameObject.SetActive(true);
        Component com = transform.Find("Water").GetChild(0);
        com.gameObject.SetActive(true);
        Image waterImg = com.GetComponent<Image>();
        Color waterColor = waterImg.color;
        waterColor.a = 0;
        waterImg.color = waterColor;
        waterImg.DOFade(1, 2).OnComplete(delegate ()
        {
            pipeWater.gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(currentSound))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound);
                currentSound = null;
            }
        });
    }

    //清洁牙齿
    public void CleanTooth(int idx)
    {
        // Called repeatedly while brushing, and only when mConnectObjs[1] has a child. Each call
        // lowers the foam child's alpha by 0.02 and raises a mouth image's alpha by 0.02; from
        // alpha 1 it takes about 50 calls before the foam drops under 0.01 and hides. idx 0–2
        // picks the brush sound, which starts only if none is playing.
        if (mConnectObjs[1].childCount < 1)
        {
            return;
        }
        string audioName = null;
        if (idx == 0)
        {
            audioName = "Makeup brush 5";
        }
        else if (idx == 1)
        {
            audioName = "buzzing";
        }
        else if (idx == 2)
        {
            audioName = "Electric Noise 1 (2)";
        }
        if (HKTools.IsEmpty(currentSound))
        {
            Util.PlayMusic(audioName, (str) => { currentSound = str; });
        }
        Transform clearBones = mConnectObjs[0];
        //减少牙刷上的牙齿泡沫
        Transform curBubbleBone0 = clearBones.GetChild(idx);
        if (!curBubbleBone0.gameObject.activeSelf)
        {
            curBubbleBone0.gameObject.SetActive(true);
        }
        Image image = curBubbleBone0.GetComponent<Image>();
        Color color = image.color;
        if (color.a >= 0.01f)
        {
            color.a -= 0.02f;
            image.color = color;
        }
        else
        {
            curBubbleBone0.gameObject.SetActive(false);
        }
        //增加洁牙后角色嘴巴的白牙图片显示
        Transform curBubbleBone1 = clearBones.GetChild(3);//清洁牙齿后才显示的嘴巴
        // The clean-mouth image is child 3, except for idx 1, which uses child 4.
        if (idx == 1)
        {
            curBubbleBone1 = clearBones.GetChild(4);
        }
        if (!curBubbleBone1.gameObject.activeSelf)
        {
            curBubbleBone1.gameObject.SetActive(true);
        }
        image = curBubbleBone1.GetComponent<Image>();
        color = image.color;
        color.a += 0.02f;
        image.color = color;
    }

    //牙刷换下
    public void ToothReplace()
    {
        // Sends the item home and resets the foam. Every child is hidden, all but the last two get
        // alpha 1, and the last two get alpha 0; with five children, 0–2 become opaque and the
        // mouth images 3–4 transparent.
        nowCollider = preParent;
        //去除牙刷上的齿泡
        Transform clearBones = mConnectObjs[0];
        for (int i = 0; i < clearBones.childCount; i++)
        {
            Component tempCom = clearBones.GetChild(i);
            tempCom.gameObject.SetActive(false);
            Image image = tempCom.GetComponent<Image>();
            Color color = image.color;
            if (i < clearBones.childCount - 2)
            {
                color.a = 1;
            }
            else
            {
                color.a = 0;
            }
            image.color = color;
        }
        JudgeStopMusic();
    }

    public void HoverOutToothBrush()
    {
        // Turns off the player's bubble particle after a 2-second delay and stops any brushing
        // sound now.
        MyTween.DoDelay(transform, 2, CloseToothBrushParticle, mCollidePlayer);
        JudgeStopMusic();
    }

    //判断重置医疗箱
    public void JudgeReInitMedicalBox()
    {
        // The last connected object is the box background. The loop checks every entry, the box
        // included, so the full reset happens only when all are inactive; otherwise this item is
        // just stored hidden in "Medicals".
        Transform boxBG = mConnectObjs[mConnectObjs.Length - 1];
        Transform medicalsParent = boxBG.Find("Medicals");
        for (int i = 0; i < mConnectObjs.Length; i++)
        {
            if (mConnectObjs[i].gameObject.activeSelf)
            {
                transform.SetParent(medicalsParent);
                transform.gameObject.SetActive(false);
                return;
            }
        }
        boxBG.gameObject.SetActive(true);
        boxBG.GetComponent<DragToolLevel32>().ReplaceToInit();
        // Every item except the box goes back into "Medicals", is stopped (which also saves it)
        // and frozen, and then this item hides itself the same way.
        for (int i = 0; i < mConnectObjs.Length - 1; i++)
        {
            mConnectObjs[i].SetParent(medicalsParent);
            Rigidbody2D rb = mConnectObjs[i].GetComponent<Rigidbody2D>();
            mConnectObjs[i].GetComponent<DragToolLevel32>().StopMove();
            rb.simulated = true;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
        }
        transform.SetParent(medicalsParent);
        StopMove();
        gameObject.SetActive(false);
    }

    //刷新视力
    public void RefreshSight()
    {
        // The drag height rate times 10 becomes the "_Radius" of the first active state under the
        // drag's previous parent; a rate of 0.4 gives 4. With no active state nothing changes.
        Transform minTran = preParent.Find("MinPos");
        Transform maxTran = preParent.Find("MaxPos");
        UGUIDrag ugui = transform.GetComponent<UGUIDrag>();
        Vector3 pos = ugui.dragTargetWorldPos;
        float yRate = GetRateY(minTran, maxTran, pos);
        Transform states = ugui.prevParent.Find("States");
        Transform showState = null;
        for (int i = 0; i < states.childCount; i++)
        {
            if (states.GetChild(i).gameObject.activeSelf)
            {
                showState = states.GetChild(i);
                break;
            }
        }
        if (showState == null)
        {
            return;
        }
        showState.GetComponent<Image>().material.SetFloat("_Radius", yRate * 10f);
    }

    //加载台灯玻璃片
    public void LoadOnGlass(int id)
    {
        Transform lamp = mConnectObjs[0];
        Transform glass = lamp.Find("RGlass/Boxs/Box/Pos");
        // A positive id inserts a glass and needs mConnectObjs[1] to have a child. A glass already
        // in the lamp slot falls out, and this item takes the slot.
        if (id >= 0)
        {
            if (mConnectObjs[1].childCount < 1)
            {
                return;
            }
            if (glass.childCount > 0)
            {
                Transform swapGlass = glass.GetChild(0);
                if (swapGlass != transform)
                {
                    swapGlass.GetComponent<DragToolLevel32>().StartFall();
                    nowCollider = glass;
                    transform.SetParent(glass);
                }
            }
        }
        else
        {
            if (glass.childCount < 1)
            {
                return;
            }
            // A negative id reloads from the glass already in the slot, parsing its name suffix
            // minus one. "Obj_108_3" gives id 2; a suffix that is not a number makes int.Parse
            // throw.
            id = int.Parse(glass.GetChild(0).name.Substring("Obj_108_".Length)) - 1;
        }
        Transform minTran = lamp.Find("MinPos");
        Transform maxTran = lamp.Find("MaxPos");
        Transform yellowDrag = lamp.Find("GreenDrag");
        Vector3 lampPos = minTran.position;
        float yRate = GetRateY(minTran, maxTran, yellowDrag.transform.position);
        // Because the rate comes from GreenDrag's own height, the computed y equals its current y.
        // The net effect keeps its height and snaps its x and z to MinPos.
        float yPos = lampPos.y + ((maxTran.position.y - lampPos.y) * yRate);
        lampPos.y = yPos;
        yellowDrag.position = lampPos;
        Transform states = lamp.Find("States");
        // Only the state at index id ends up active. An id past the last child leaves all of them
        // hidden, and the cover is shown regardless.
        for (int i = 0; i < states.childCount; i++)
        {
            if (i != id)
            {
                states.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                states.GetChild(id).gameObject.SetActive(true);
            }
        }
        lamp.Find("Cover").gameObject.SetActive(true);
    }

    //关闭台灯玻璃
    public void CloseGlassScreen(int id)
    {
        // Works only while the cover is shown. A non-negative id requires that state to be active,
        // and a negative id requires any state to be active; then every state and the cover are
        // hidden.
        Transform lamp = mConnectObjs[0];
        Transform screen = lamp.Find("Cover");
        if (!screen.gameObject.activeSelf)
        {
            return;
        }
        Transform states = lamp.Find("States");
        if (id >= 0)
        {
            if (!states.GetChild(id).gameObject.activeSelf)
            {
                return;
            }
        }
        else
        {
            bool hasGlass = true;
            for (int i = 0; i < states.childCount; i++)
            {
                if (states.GetChild(i).gameObject.activeSelf)
                {
                    hasGlass = false;
                    break;
                }
            }
            if (hasGlass)
            {
                return;
            }
        }
        Transform som = lamp.Find("States");
        for (int i = 0; i < som.childCount; i++)
        {
            som.GetChild(i).gameObject.SetActive(false);
        }
        screen.gameObject.SetActive(false);
    }

    //添加茶到茶杯
    public void AddTea()
    {
        // mCurTween allows one pour at a time and is cleared in the tween's completion. A cup that
        // is already visible with alpha at or above 0.99 counts as full and is left alone.
        if (mCurTween != null)
        {
            return;
        }
        Transform teapotParent = mCurCollideTrans.parent.parent;
        Transform waterTran = teapotParent.Find("Water/1");
        Image waterImg = waterTran.GetComponent<Image>();
        if (!waterTran.gameObject.activeSelf)
        {
            waterTran.gameObject.SetActive(true);
        }
        else
        {
            if (waterImg.color.a >= 0.99f)
            {
                return;
            }
        }
        // The item jumps to the teapot spout and dragging is disabled for the 2-second fade. The
        // completion restores physics, collider, raycasts, dragging and scale, advances the state
        // node and stops the pour sound.
        Vector3 pos = teapotParent.Find("Teapot").position;
        transform.position = pos;
        Transform teapot = transform.Find("States/Working/water");
        teapot.gameObject.SetActive(true);
        Util.PlayMusic("Pouring juice", (str) => { currentSound = str; });
        UGUIDrag drag = transform.GetComponent<UGUIDrag>();
        drag.enabled = false;
        mCurTween = waterImg.DOFade(1, 2).OnComplete(delegate ()
        {
            rb.constraints = RigidbodyConstraints2D.FreezeRotation;
            col.enabled = true;
            image.raycastTarget = true;
            drag.enabled = true;
            transform.localScale = Vector3.one;
            mCurTween = null;
            DoStateNodeNext();
            teapot.gameObject.SetActive(false);
            JudgeStopMusic();
        });
    }

    //穿戴镜子
    public void WearGlass(int glassID)
    {
        //先判断角色的头上是不是戴有镜子，有的话就强迫弹出来
        Transform playerHead = mCollidePlayer.Find("Head");
        // A head child that has a "glasses" node counts as a worn pair. It gets its visual back,
        // moves into cont 60 units along local x, and falls before the new glasses slot is
        // applied.
        if (playerHead.childCount > 0)
        {
            Transform theGlass = null;
            for (int i = 0; i < playerHead.childCount; i++)
            {
                theGlass = playerHead.GetChild(i);
                if (theGlass.Find("glasses") != null)
                {
                    break;
                }
                theGlass = null;
            }
            if (theGlass != null)
            {
                theGlass.Find("glasses").gameObject.SetActive(true);
                DragToolLevel32 _dragToolAj = theGlass.GetComponent<DragToolLevel32>();
                theGlass.SetParent(cont);

                Vector3 _glassLocalPosition = theGlass.localPosition;

                _glassLocalPosition.x += 60;

                theGlass.localPosition = _glassLocalPosition;

                _dragToolAj.StartFall();
            }
        }
        mCollidePlayer.GetComponent<DragToolPlayer>().modelSpine.ChangeSlot("glasses", glassID, true, 0);
        transform.Find("glasses").gameObject.SetActive(false);
    }

    //判断释放镜子
    public void JudgeReleaseGlass()
    {
        // Runs only when this item is the first child of a "Head". It shows its own glasses visual
        // again and makes spine bone 2 fully transparent.
        Transform head = transform.parent;
        if (head.name != "Head")
        {
            return;
        }
        if (head.childCount < 1)
        {
            return;
        }
        if (head.GetChild(0) != transform)
        {
            return;
        }
        transform.Find("glasses").gameObject.SetActive(true);
        ModelSpineManager spine = mCollidePlayer.GetComponent<DragToolPlayer>().modelSpine;
        Color white = spine.GetBoneById(2).color;
        white.a = 0;
        spine.SetColor(2, white);
    }

    //验血是换绳子终点对象
    public void ChangeRopeEndObj()
    {
        // Saves the current placement immediately, without waiting for a drop.
        SavePosition();
    }

    public void PutNeedleToRoleHand()
    {
        // Expects the current target to be a hand collider whose parent carries DragToolPlayer.
        // The target is switched to the matching skeleton hand bone, and any item already on that
        // bone falls first.
        Transform handed = nowCollider.parent;
        DragToolPlayer playerTab = handed.GetComponent<DragToolPlayer>();
        if (playerTab == null)
        {
            return;
        }
        Transform hand = null;
        if (nowCollider.name == "HandL")
        {
            hand = handed.Find("Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_l/forearm_l/hand_l");
        }
        else
        {
            hand = handed.Find("Anim/SkeletonUtility-SkeletonRoot/root/ren/body_1/arm_r_1/forearm_r_0/hand_r");
        }
        if (hand.childCount > 0)
        {
            hand.GetChild(0).GetComponent<DragToolLevel32>().StartFall();
        }
        playerTab.getObj = transform;
        nowCollider = hand;
    }

    //扔进垃圾桶
    public void ThrowToTrash()
    {
        // With DelType.None the item is not binned and simply falls. Otherwise it shrinks for 2
        // seconds before being destroyed or returned to its start.
        if (mDelType == DelType.None)
        {
            //被拖拽拿起
            StartFall();
            return;
        }
        Util.PlaySoundName("Open trash bin");
        transform.DOScale(0f, 2).OnComplete(delegate ()
        {
            if (mDelType == DelType.Destroy)
            {
                transform.SetParent(null);
                Destroy(transform.gameObject);
            }
            else if (mDelType == DelType.Replace)
            {
                ReplaceToInit();
            }
        });
    }

    public void SwipeCard()
    {
        // A ticket already waiting under "BornNode" blocks a second swipe, and the card just
        // falls. Otherwise the text shows a random value, the card slides to the End height, and a
        // cloned ticket moves from StartPos to EndPos before the card falls and the text clears.
        Transform swipeMachine = nowCollider.parent.parent;
        Transform tickets = swipeMachine.Find("Tickets");
        Transform born = tickets.Find("BornNode");
        if (born.childCount > 0)
        {
            StartFall();
            return;
        }
        Text txt = swipeMachine.Find("Txt").GetComponent<Text>();
        HKTools.RanInt(txt, Level32Const.PosMachineMinShowValue, Level32Const.PosMachineMaxShowValue);
        transform.DOLocalMoveY(swipeMachine.Find("Cards/End").localPosition.y, Level32Const.PosMachineSwipeSec);
        HKTools.CreateClone(tickets.Find("Obj_30"), born, tickets.Find("StartPos").localPosition, true).transform.DOLocalMoveY(tickets.Find("EndPos").localPosition.y, Level32Const.PosMachineTicketSec).OnComplete(delegate ()
        {
            StartFall();
            txt.text = "";
        });
    }

    public void SearchBuy()
    {
        // Plays the scanner sound and writes a debug trace only.
        Util.PlaySoundName("Retail scanner1");
        MyDebug.Print("DragToolLevel2.SearchBuy", PrintStackType.OnlyLastFun);
    }

    public void PutPenInToBox()
    {
        // Resizes this rect to the "Stand" view's scaled size; for example, Stand 20x100 at scale
        // 0.5 gives 10x50.
        RectTransform tran = transform.GetComponent<RectTransform>();
        RectTransform stand = tran.Find("Stand") as RectTransform;
        Vector3 scale = stand.localScale;
        stand.gameObject.SetActive(true);
        tran.Find("Sleep").gameObject.SetActive(false);
        Rect rect = stand.rect;
        tran.SetWidth(rect.width * scale.x);
        tran.SetHeight(rect.height * scale.y);
    }

    public void StartDragPen()
    {
        // Uses the "Sleep" view with width and height swapped. A Sleep rect of 100x20 at scale 1
        // gives width 20 and height 100.
        RectTransform tran = transform.GetComponent<RectTransform>();
        RectTransform sleep = tran.Find("Sleep") as RectTransform;
        Vector3 scale = sleep.localScale;
        sleep.gameObject.SetActive(true);
        tran.Find("Stand").gameObject.SetActive(false);
        Rect rect = sleep.rect;
        tran.SetWidth(rect.height * scale.y);
        tran.SetHeight(rect.width * scale.x);
    }

    /// <summary>
    /// The fraction of the way from min to max height; min 1, max 3 and source 2.5 give 0.75. It is
    /// not clamped, and equal heights divide by zero, which in float gives infinity or NaN.
    /// </summary>
    float GetRateY(Transform min, Transform max, Vector3 sourcePos)
    {
        float minY = min.position.y;
        float maxY = max.position.y;
        return (sourcePos.y - minY) / (maxY - minY);
    }

    // 关闭牙刷首个粒子特效，牙刷按下后延时两秒时执行
    void CloseToothBrushParticle(params object[] param)
    {
        ((Transform)param[0]).Find("HKParticle/Bubble").gameObject.SetActive(false);
    }

    void ReplaceToInit()
    {
        // Hands the item to a BeCollideBase32 on its original parent's parent when one exists.
        // Only otherwise does it clear the save and reload the default placement.
        bool should = true;
        if (preParent != null)
        {
            Transform parent = preParent.parent;
            if (parent != null)
            {
                BeCollideBase32 bb = parent.GetComponent<BeCollideBase32>();
                if (bb != null)
                {
                    bb.AddChild(this);
                    should = false;
                }
            }
        }
        if (should)
        {
            ResetPosition();
            LoadPosition();
        }
        Transform temp = transform.Find("Box");
        if (temp != null)
        {
            Transform containerContent = temp.Find("Pos");
            if (containerContent != null)
            {
                // The same detach-then-destroy pattern as in DoAnimEatHead empties "Box/Pos"
                // completely, and scale returns to one after any shrink.
                for (int i = 0; i < containerContent.childCount; i++, i--)
                {
                    Transform all = containerContent.GetChild(0);
                    all.SetParent(null);
                    Destroy(all.gameObject);
                }
            }
        }
        transform.localScale = Vector3.one;
    }

    protected override void OnShowParticle(string name)
    {
        // The "Bubble" particle starts the brush sound only if no sound handle is active, so
        // repeated particles do not stack sounds.
        if (name == "Bubble" && HKTools.IsEmpty(currentSound))
        {
            Util.PlayMusic("Makeup brush 5", (str) => { currentSound = str; });
        }
    }
}
