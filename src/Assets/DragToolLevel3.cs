/*
 * Handles drag and drop for the level-3 items. Awake caches components and subscribes this class's
 * handlers to the UGUIDrag events. While an item is dragged, hover handlers start tool-specific
 * coroutines such as watering, pouring and dish scrubbing. On drop, the item either goes into a
 * character's hand, starts an eat, drink or makeup coroutine, or records a target slot in
 * nowCollider. OnEndDragAction then parents the item to that slot, or releases it into the scroll
 * content with physics. Nearly every branch keys on GameObject names, and the coroutines share rb,
 * col, drag, currentSound and the Sound flags: they block dragging at the start and restore it at
 * the end.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using SQLiteExtension;

/// <summary>
/// Overrides DragTool's drag callbacks. It relies on inherited members such as rb, col, drag,
/// owner, state, nowCollider, canHand, canEat, canDrink, isMiddle, preParent and the
/// ColLayers/ColLayer pair, all of which Awake and the handlers below fill or read.
/// </summary>
public class DragToolLevel3 : DragTool
{
    bool isDraw;
    /// <summary>
    /// Set by Jump for the length of its bounce tween chain, so a second trigger cannot stack
    /// another bounce. The last tween callback clears it, and so does OnBeginDragAction, because a
    /// killed chain never reaches that callback.
    /// </summary>
    bool isJump;
    /// <summary>
    /// GUID of a looping sound, filled by the callback that Util.PlayMusic invokes. Every stop site
    /// checks it for null or empty, stops the sound by GUID and nulls it, so a second stop does
    /// nothing.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Loop for item "115". OnBeginDragAction starts it and OnEndDragAction stops it.
    /// </summary>
    public string currentSound1;
    /// <summary>
    /// Soap loop for tool "ca" while it hovers the "mao" children. It only starts when the field is
    /// empty, so repeated hover callbacks do not stack loops; OnEndDragAction stops it.
    /// </summary>
    public string currentSound2;
    /// <summary>
    /// Same soap loop as currentSound2, but for tool "ca1" over "lie".
    /// </summary>
    public string currentSound3;
    /// <summary>
    /// Scroll-view Content transform. Items dropped on nothing are released here, and items pushed
    /// out of a hand, a hat slot or a glove slot are moved here too.
    /// </summary>
    Transform cont;
    Transform cont2;
    /// <summary>
    /// Scroll View root. The makeup and pouring coroutines disable its ScrollRect while their
    /// animation runs, so the list cannot scroll under the item, and enable it again at the end.
    /// </summary>
    Transform cont3;
    string[] msg;
    /// <summary>
    /// Set by SavePosition to the parent at save time. ResetPosition clears it together with msg.
    /// </summary>
    Transform nowParent;
    /// <summary>
    /// Persistence key cached by GetPreKey on its first successful call. Later reparenting does not
    /// change the key.
    /// </summary>
    string preKey;
    /// <summary>
    /// Parent path relative to "Content", written by SavePosition into the saved value.
    /// </summary>
    string parentKey;
    bool IsSaoMiao;
    /// <summary>
    /// Guard so the "eye wink" sparkle sound starts only once if two dish coroutines overlap. It is
    /// cleared after the sparkle ends.
    /// </summary>
    bool Sound1;
    /// <summary>
    /// Same guard for the "Tools slide in and out" loop used by dishwater1 and dishwater002.
    /// </summary>
    bool Sound2;
    /// <summary>
    /// Guard for the sparkle sound of dishwater002 only.
    /// </summary>
    bool Sound3;
    bool Sound4;

    /// <summary>
    /// Runs before Start. It snapshots the starting parent, local position and sibling index that
    /// LoadPosition restores, and it wires the handlers so UGUIDrag can call them before the first
    /// drag.
    /// </summary>
    void Awake()
    {
        // Splits the comma list into ColLayer. saoqu, changeHair and changeBlush write indices 0
        // and 1, so the list must yield at least two entries or those writes throw
        // IndexOutOfRangeException.
        ColLayer = ColLayers.Split(',');
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // The snapshot of parent, local position and sibling index is taken once here. Every later
        // LoadPosition returns to exactly these values, whatever has been saved since.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // GameObject.Find returns null when the path is missing from the scene, so reading
        // .transform would throw at load. Both paths must exist under GameUI.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;

        // Each UGUIDrag event is routed to the matching override below. The order of the calls
        // comes from UGUIDrag, not from this class.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    /// <summary>
    /// Start runs after every Awake in the scene, so the UIController on GameUI has already
    /// initialised when it is fetched here. LoadPosition then puts the item back at its Awake
    /// snapshot.
    /// </summary>
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();
        LoadPosition();
    }

    void pricessworld()
    {
        int sd=111;

        if(sd==1||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||
        sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2||sd==2)
        {

        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Restores full scale before the drag starts. This undoes a shrink left by chiEx's DOScale(0)
    /// or by a tween that was cut short.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Sets the item up for pointer movement: rotation and position are frozen but the body stays
    /// simulated, the item's own collider is off, and the layer switches to DragLayer. If the item
    /// was held in a hand, the owner's release animation plays before state is cleared.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills every tween on this transform, including Jump's bounce and the endless -20 yoyo
        // that TriggerEnter starts for layer "99". isJump is reset because the killed chain can no
        // longer clear it.
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1", 1);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // state "get" means OnDropColliderAction placed the item in a hand. The item is still
        // parented to that hand here, so the childCount checks include it. For example, a seated
        // owner holding only this item in the left hand gets animation 15. When both hands are
        // occupied, both checks run and their calls follow in order.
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

        // Cleared so later code does not see the item as held. Only a new hand drop sets "get"
        // again.
        state = null;

        // "s", "sp" and "sw" are markers shown by StopMove, CheckTriggerEvent and TriggerEnter.
        // They are hidden while the item is lifted; "dragEffect" is shown instead, and
        // OnEndDragAction hides it.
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

        // Ends a loop left over from a hover or a coroutine, so no sound carries into the new
        // drag.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Stops the inherited coroutine and runs its callback, so whatever that callback restores
        // is in place before dragging continues.
        if (ie != null||ieCallBack!=null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }

        // Per-item extras that depend on the name. "15" and the "38"-prefixed items show their
        // spray child, "9_3" untilts child "1", "72" clears the pose it got in a hand, and "115"
        // shows "Pen" and starts the loop kept in currentSound1.
        if (transform.name == "15")
        {
            transform.Find("1_1").gameObject.SetActive(true);
            Util.PlaySoundName("5 - 喷药perfume_spray", 1);
        }

        if (transform.name == "9_3")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }

        // The Length check keeps Substring(0, 2) from throwing on one-character names. The same
        // guard appears on every prefix test in this file.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "38")
        {
            transform.Find("1_1").gameObject.SetActive(true);
            Util.PlaySoundName("spray", 1);
        }

        if (transform.name == "72")
        {
            // Undoes the rotation and offset that OnDropColliderAction gives child 0 of "72" when
            // it is placed in a hand.
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
        }

        if (transform.name == "115")
        {
            transform.Find("Pen").gameObject.SetActive(true);
            Util.PlayMusic("Butter spray", (str) => { currentSound1 = str; }, 1, true);
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    /// <summary>
    /// Receives the colliders currently under the dragged item. The first pair that matches starts
    /// one coroutine and returns, so at most one effect starts per call. The call repeats while the
    /// hover lasts, and only the target checks below stop a refill from starting again.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (transform.name == "94" && colls[i].transform.name == "Green")
                {
                    StartCoroutine(shuihu(colls[i].transform));
                    return;
                }

                // "64_1" fills a cup only while the cup's first water child is inactive. shuiping
                // switches that child on, so once filled, the cup no longer matches.
                if (transform.name == "64_1" && colls[i].transform.name == "Cup" && !colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf)
                {
                    StartCoroutine(shuiping(colls[i].transform));
                    return;
                }

                // The bottle accepts "64_1" only while water children 1 and 2 are both inactive.
                // shuixian activates one of them, so each bottle takes this pour once.
                if (transform.name == "64_1" && colls[i].transform.name == "Bottle" &&
                    !colls[i].transform.parent.Find("water").GetChild(1).gameObject.activeSelf
                    && !colls[i].transform.parent.Find("water").GetChild(2).gameObject.activeSelf)
                {

                    StartCoroutine(shuixian(colls[i].transform));
                    return;
                }

                // "57" must first have shown its "1_1" child, which shuizi1 does after pouring on
                // "Milk". It then pours into a bottle whose water children 0 and 2 are inactive.
                if (transform.name == "57" && transform.Find("1_1").gameObject.activeSelf &&
                    colls[i].transform.name == "Bottle" && !colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf
                    && !colls[i].transform.parent.Find("water").GetChild(2).gameObject.activeSelf)
                {
                    StartCoroutine(shuiqi(colls[i].transform));
                    return;
                }

                // Here the collider's parent is what must be named "mao", not the collider itself.
                // The loop starts only if no soap loop is running yet.
                if (transform.name == "ca" && colls[i].transform.parent.name == "mao")
                {
                    if (string.IsNullOrEmpty(currentSound2))
                    {
                        Util.PlayMusic("8 - soap （肥皂涂抹等工具音效）", (str) => { currentSound2 = str; }, 1, true);
                    }

                    StartCoroutine(dishwater1(colls[i].transform));
                    return;
                }

                if (transform.name == "ca1" && colls[i].transform.name == "lie")
                {
                    if (string.IsNullOrEmpty(currentSound3))
                    {
                        Util.PlayMusic("8 - soap （肥皂涂抹等工具音效）", (str) => { currentSound3 = str; }, 1, true);
                    }
                    StartCoroutine(dishwater001(colls[i].transform));
                    return;
                }

                if (transform.name == "ca2" && colls[i].transform.name == "doudou")
                {
                    StartCoroutine(dishwater002(colls[i].transform));
                    return;
                }

                if (transform.name == "ca3" && colls[i].transform.name == "lie1")
                {
                    StartCoroutine(dishwater003(colls[i].transform));
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Ends hover feedback: the loop in currentSound stops and the pDrop and Smoke children are
    /// hidden. The soap loops in currentSound2 and currentSound3 keep playing until
    /// OnEndDragAction.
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
    /// Walks the colliders in array order, and the first rule that matches usually returns.
    /// Whatever ends up in nowCollider becomes the item's new parent in OnEndDragAction. The hand
    /// rule is tested before eating, and the rule for the item's own start parent comes last.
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
                // Hand drops: the collider is HandL or HandR, and its parent carries a
                // DragToolPlayer. Characters whose grandparent is "Content1" are skipped for this
                // and every other character rule below.
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }

                        // "72" gets a different pose for each hand. For the right hand, child 0 is
                        // turned -80 degrees and shifted to (-40, -40); OnBeginDragAction clears
                        // the pose on the next lift.
                        if (transform.name == "72" && colls[i].transform.name == "HandR")
                        {
                            transform.GetChild(0).localEulerAngles = new Vector3(0, 0, -80);
                            transform.GetChild(0).localPosition = new Vector3(-40, -40, 0);
                        }

                        if (transform.name == "72" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                            transform.GetChild(0).localPosition = new Vector3(50, -40, 0);
                        }

                        DragToolPlayer dp = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // A hand that already holds an item drops it into cont with free physics
                        // and cleared ownership. DragToolCloth is handled separately because its
                        // collider field is called NowCollider.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform tran = colls[i].transform.GetChild(0);
                            tran.SetParent(cont);

                            if (tran.GetComponent<DragTool>())
                            {
                                DragTool dt = tran.GetComponent<DragTool>();
                                dt.rb.constraints = RigidbodyConstraints2D.None;
                                dt.col.enabled = true;
                                dt.rb.simulated = true;
                                dt.state = null;
                                dt.owner = null;
                                dt.nowCollider = null;
                            }
                            else if (tran.GetComponent<DragToolCloth>())
                            {
                                DragToolCloth dc = tran.GetComponent<DragToolCloth>();
                                dc.rb.constraints = RigidbodyConstraints2D.None;
                                dc.col.enabled = true;
                                dc.rb.simulated = true;
                                dc.state = null;
                                dc.owner = null;
                                dc.NowCollider = null;
                            }
                        }

                        // Links the item and the character both ways. OnBeginDragAction later
                        // reads state "get" and owner, and dp.getObj points back at this item.
                        nowCollider = colls[i].transform;
                        state = "get";
                        dp.getObj = transform;
                        owner = dp;

                        // This item is not parented to the hand yet (OnEndDragAction does that),
                        // so the other hand's childCount alone picks the pose. Seated: 15 or 16
                        // for one hand, 17 for both. Otherwise: 11 or 12 for one hand, 13 for
                        // both. For example, a standing owner taking it in HandL with an empty
                        // right hand plays 11.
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

                // Eating and drinking on a Head. Sleeping characters and characters whose "Anim"
                // child carries BabySpine refuse it.
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }

                        if (colls[i].transform.parent.GetComponent<DragToolPlayer>().state == "sleep")
                        {
                            return;
                        }

                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            return;
                        }

                        // Containers with a "water" child need at least one active child. The loop
                        // stops at the first active child, so j reaching childCount means every
                        // child is off. For example, three inactive children leave j at 3 and the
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

                        StartCoroutine(chiEx(colls[i].transform));
                        return;
                    }
                }

                if (transform.name == "15" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(saoqu(colls[i].transform));
                    return;
                }

                // Mouth-colour items ("3_" prefix) need a Head whose parent has an "Anim" child
                // without BabySpine.
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "3_" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim") && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(changeHair(colls[i].transform));
                    return;
                }

                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "4_" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(changeBlush(colls[i].transform));
                    return;
                }

                // The perfume receives the character root, the body's parent, because sprayperfume
                // looks up DragToolPlayer there.
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "38" && colls[i].transform.name == "body")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(sprayperfume(colls[i].transform.parent));
                    return;
                }

                // "39" and "40" work only while they still own a "1_1" child and the body has no
                // children. pokeCream parents that child to the body, which blocks a second poke
                // until it is returned.
                if ((transform.name == "39" || transform.name == "40") && colls[i].transform.name == "body" && transform.Find("1_1") && colls[i].transform.childCount == 0)
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    StartCoroutine(pokeCream(colls[i]));
                    return;
                }

                if (transform.name == "55" && colls[i].transform.name == "Jam")
                {
                    StartCoroutine(tuyang(colls[i].transform));
                    return;
                }

                if (transform.name == "57" && colls[i].transform.name == "Milk")
                {
                    StartCoroutine(shuizi1(colls[i]));
                    return;
                }

                // Cup-type items fit into an empty CupRoom. OnEndDragAction then does the
                // parenting and centring.
                if ((transform.name == "66" || transform.name == "83" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "67")) && colls[i].transform.name == "CupRoom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }

                    nowCollider = colls[i].transform;
                    return;
                }

                // A hat or hairpin is refused when the character's "Anim" child exists but has no
                // AdultSpine.
                if ((transform.name == "73" || transform.name == "96") && colls[i].transform.name == "Hair")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }

                    if (colls[i].transform.parent.Find("Anim") && !colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        return;
                    }

                    StartCoroutine(changeCap1(colls[i].transform));
                    return;
                }

                if ((transform.name == "85" || transform.name == "86" || transform.name == "87" || transform.name == "88") && colls[i].transform.name == "body_1")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    StartCoroutine(changeGlove(colls[i].transform));
                    return;
                }

                // Drawer items dropped on a bowl set nowCollider but do not return, so a later
                // collider in the array can still replace it.
                if (this.preParent.name == "ChouTi" && colls[i].transform.name == "bowl")
                {
                    nowCollider = colls[i].transform;
                }

                if (transform.name == "baby" && colls[i].transform.name == "waterroom")
                {
                    nowCollider = colls[i].transform;
                    return;
                }

                // Each babyroom takes a single baby. An occupied room leaves nowCollider
                // unchanged.
                if (transform.name == "baby" && colls[i].transform.name == "babyroom")
                {
                    if (colls[i].transform.childCount != 0) return;
                    nowCollider = colls[i].transform;
                    return;
                }

                // Dropping back on the start parent marks the item for OnEndDragAction's reset
                // path.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Finishes a drag. The dish tools always go back to their start parent; other items are
    /// parented to nowCollider or released into cont. Drag effects and per-item extras are then
    /// cleared, and nowCollider and isMiddle are reset for the next drag.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // The four "ca" tools skip the nowCollider logic, stop both soap loops, and return to the
        // start parent 500 units below their snapshot. For example, a snapshot of (0, 100, 0)
        // becomes (0, -400, 0).
        if (transform.name == "ca" || transform.name == "ca1" || transform.name == "ca2" || transform.name == "ca3")
        {
            if (!string.IsNullOrEmpty(currentSound2))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound2);
                currentSound2 = null;
            }

            if (!string.IsNullOrEmpty(currentSound3))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound3);
                currentSound3 = null;
            }

            transform.GetComponent<Rigidbody2D>().simulated = false;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            transform.SetParent(preParent);
            transform.localPosition = preLocalPositon + new Vector3(0, -500, 0);
            MainAppUtil.Instance.CheckRateUs();
            Util.PlaySoundName("Drag2", 1);
            uiController.isDraging = false;
            rb.simulated = false;
            return;
        }

        // Runs the inherited event, then the rating check, before parenting, so both see the item
        // where the pointer left it.
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        rb.simulated = false;

        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);

            // isMiddle centres the item on its new parent. For a held item, the "pos_1" offset is
            // then subtracted so that point lands on the hand: pos_1 at (20, -30) gives a local
            // position of (-20, 30). chiEx turns isMiddle off.
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;

                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }

            // Returning to the start parent deletes the saved entry and then restores the Awake
            // snapshot.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }

            CheckTriggerEvent();
        }
        else
        {
            // A free drop hands the item back to physics with rotation frozen on it and on every
            // child body. It then clamps x between checkL and checkR: with checkL at -5, an item
            // released at -6.2 is moved to -5.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;

            foreach (Rigidbody2D body in transform.GetComponentsInChildren<Rigidbody2D>())
            {
                body.constraints = RigidbodyConstraints2D.FreezeRotation;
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

        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }

            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        if (transform.name == "15")
        {
            transform.Find("1_1").gameObject.SetActive(false);
        }

        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "38")
        {
            transform.Find("1_1").gameObject.SetActive(false);
        }

        if (transform.name == "115")
        {
            transform.Find("Pen").gameObject.SetActive(false);

            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
        }

        // Both values go back to their defaults so the next drag starts clean. isMiddle has to be
        // restored because chiEx sets it false.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Watering-can effect for "94" over "Green". The item is frozen and parked at (0.5, 1.2) from
    /// the target, its spout child "1" tilts 45 degrees, and spray and target effects show for 2
    /// seconds. It is then untilted, put at (1, -0.5) from the target, and released with gravity.
    /// The target's collider stays off the whole time so hovering cannot restart the effect.
    /// </summary>
    IEnumerator shuihu(Transform tran)
    {
        Util.PlaySoundName("watering plant", 1);
        col.enabled = false;
        rb.gravityScale = 0;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        drag.enabled = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        transform.SetParent(cont);
        transform.position = tran.position + new Vector3(0.5f, 1.2f, 0);
        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        transform.Find("zhuzhu4").gameObject.SetActive(true);
        tran.parent.Find("1_1").gameObject.SetActive(true);
        yield return new WaitForSeconds(2);

        tran.parent.Find("1_1").gameObject.SetActive(false);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        transform.Find("zhuzhu4").gameObject.SetActive(false);
        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        transform.position = tran.position + new Vector3(1, -0.5f, 0);
        tran.GetComponent<BoxCollider2D>().enabled = true;
        rb.gravityScale = 1;
        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.localScale = Vector3.one;
        col.enabled = true;
        Util.PlaySoundName("Drag2", 1);
    }

    /// <summary>
    /// Pours "64_1" into a Cup. Dragging on both the item and the cup's owner is blocked, child 0
    /// tilts, and stream child 1 fades in for 2 seconds. The cup's first water child is then faded
    /// in and both items can be dragged again.
    /// </summary>
    IEnumerator shuiping(Transform tran)
    {
        Util.PlaySoundName("water faucet", 1);
        uiController.isDraging = false;
        drag.enabled = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        DragTool dt = tran.parent.GetComponent<DragTool>();
        dt.drag.enabled = false;
        transform.SetParent(cont);
        transform.position = tran.position + new Vector3(0.55f, 0.7f, 0);
        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetComponent<Image>().DOFade(1, 2);

        yield return new WaitForSeconds(2);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(1).GetComponent<Image>().DOFade(0, 2);

        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);

        tran.parent.Find("water").GetChild(0).gameObject.SetActive(true);
        tran.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
        dt.drag.enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.localScale = Vector3.one;
        Util.PlaySoundName("Drag2", 1);
    }

    /// <summary>
    /// Same pour as shuiping, but into a Bottle. Water child 1 means only this pour, and child 2
    /// means both pours.
    /// </summary>
    IEnumerator shuixian(Transform tran)
    {
        Util.PlaySoundName("water faucet", 1);
        uiController.isDraging = false;
        drag.enabled = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        DragTool dt = tran.parent.GetComponent<DragTool>();
        dt.drag.enabled = false;
        transform.SetParent(cont);
        transform.position = tran.position + new Vector3(0.55f, 0.7f, 0);
        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(1).GetComponent<Image>().DOFade(1, 2);

        yield return new WaitForSeconds(2);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(1).GetComponent<Image>().DOFade(0, 2);

        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);

        Transform water = tran.parent.Find("water");
        // All three children empty: show child 1. If child 0 (from shuiqi) is already on: replace
        // it with child 2. Either order ends at child 2 once both pours are done.
        if (!water.GetChild(0).gameObject.activeSelf && !water.GetChild(1).gameObject.activeSelf && !water.GetChild(2).gameObject.activeSelf)
        {
            water.GetChild(1).gameObject.SetActive(true);
            water.GetChild(1).GetComponent<Image>().DOFade(1, 2);
        }
        else if (water.GetChild(0).gameObject.activeSelf)
        {
            water.GetChild(2).gameObject.SetActive(true);
            water.GetChild(2).GetComponent<Image>().DOFade(1, 2);

            water.GetChild(0).gameObject.SetActive(false);
            water.GetChild(0).GetComponent<Image>().DOFade(0, 2);
        }

        dt.drag.enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.localScale = Vector3.one;
        Util.PlaySoundName("Drag2", 1);
    }

    /// <summary>
    /// Pours "57" into a Bottle, tilting the whole item instead of a child. It mirrors shuixian.
    /// </summary>
    IEnumerator shuiqi(Transform tran)
    {
        uiController.isDraging = false;
        drag.enabled = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        DragTool dt = tran.parent.GetComponent<DragTool>();
        dt.drag.enabled = false;
        transform.SetParent(cont);
        transform.position = tran.position + new Vector3(0, 0.7f, 0);
        transform.DOLocalRotate(new Vector3(0, 0, 45), 0.3f);

        yield return new WaitForSeconds(2);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);

        Transform water = tran.parent.Find("water");
        // Empty bottle: show child 0. If child 1 (from shuixian) is on: replace it with child 2.
        if (!water.GetChild(0).gameObject.activeSelf && !water.GetChild(1).gameObject.activeSelf && !water.GetChild(2).gameObject.activeSelf)
        {
            water.GetChild(0).gameObject.SetActive(true);
            water.GetChild(0).GetComponent<Image>().DOFade(1, 2);
        }
        else if (water.GetChild(1).gameObject.activeSelf)
        {
            water.GetChild(2).gameObject.SetActive(true);
            water.GetChild(2).GetComponent<Image>().DOFade(1, 2);

            water.GetChild(1).gameObject.SetActive(false);
            water.GetChild(1).GetComponent<Image>().DOFade(0, 2);
        }

        dt.drag.enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.localScale = Vector3.one;
        Util.PlaySoundName("Drag2", 1);
    }

    /// <summary>
    /// Scrubbing with "ca": each hovered spot fades out over 2 seconds. Only when it was the last
    /// visible spot among its siblings does the group finish: sparkle, hide, reset every spot,
    /// return the tool, show "Feet1", slide "ca1" by -500, and restore the panel buttons. The
    /// buttons come back about 6.38 seconds after the last spot started (2 + 0.28 + 1.5 + 0.6 + 1 +
    /// 1).
    /// </summary>
    IEnumerator dishwater1(Transform tran)
    {
        // The panel is the target's great-grandparent. Its main, up and close buttons are disabled
        // so the view cannot change mid-animation.
        Transform panel = tran.parent.parent.parent;
        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
        tran.GetComponent<Image>().DOFade(0, 2);

        yield return new WaitForSeconds(2f);

        tran.GetComponent<Image>().enabled = false;

        // Finds the first sibling whose Image is still enabled. For example, with three spots and
        // one left, j stops below 3 and the coroutine ends here without the finishing steps.
        int j = 0;
        for (j = 0; j < tran.parent.childCount; j++)
        {
            if (tran.parent.GetChild(j).GetComponent<Image>().enabled)
            {
                break;
            }
        }

        if (j != tran.parent.childCount)
        {
            yield break;
        }

        tran.parent.parent.Find("Lizi").gameObject.SetActive(true);
        if (!Sound1)
        {
            Sound1 = true;
            Util.PlaySoundName("eye wink", 1);
        }

        yield return new WaitForSeconds(0.28f);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        yield return new WaitForSeconds(1.5f);

        Sound1 = false;
        tran.parent.parent.Find("Lizi").gameObject.SetActive(false);
        tran.parent.parent.gameObject.SetActive(false);

        for (int k = 0; k < tran.parent.childCount; k++)
        {
            tran.parent.GetChild(k).GetComponent<Image>().enabled = true;
            tran.parent.GetChild(k).GetComponent<Image>().DOFade(1, 2);
        }

        uiController.isDraging = false;
        drag.enabled = false;
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        panel.Find("Feet1").gameObject.SetActive(true);
        panel.parent.Find("ca1").GetComponent<UGUIDrag>().enabled = false;
        // Moves ca1 500 local units down over 2 seconds, relative to where it is. Its UGUIDrag
        // stays off until the move finishes, and it is re-enabled only if ca1 still exists.
        panel.parent.Find("ca1").DOLocalMoveY(-500, 2).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);

        if (!Sound2)
        {
            Sound2 = true;
            Util.PlayMusic("Tools slide in and out", (str) => { currentSound = str; }, 1, true);
        }

        yield return new WaitForSeconds(0.6f);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        yield return new WaitForSeconds(1f);

        Sound2 = false;
        if (panel.parent.Find("ca1"))
        {
            panel.parent.Find("ca1").GetComponent<UGUIDrag>().enabled = true;
        }

        drag.enabled = true;
        image.raycastTarget = true;

        yield return new WaitForSeconds(1f);

        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Scrubbing for "ca1" on a single target. After the fade and sparkle it hides the target's
    /// group, shows "4_button", hides "main", and returns the tool. The buttons and the target
    /// collider come back about 6.78 seconds after the start (2 + 0.28 + 1.5 + 1 + 2).
    /// </summary>
    IEnumerator dishwater001(Transform tran)
    {
        Transform panel = tran.parent.parent;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
        tran.GetComponent<Image>().DOFade(0, 2);

        yield return new WaitForSeconds(2f);

        tran.GetComponent<Image>().enabled = false;
        tran.parent.Find("Lizi").gameObject.SetActive(true);
        if (!Sound1)
        {
            Sound1 = true;
            Util.PlaySoundName("eye wink", 1);
        }

        yield return new WaitForSeconds(0.28f);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        yield return new WaitForSeconds(1.5f);

        Sound1 = false;
        tran.parent.Find("Lizi").gameObject.SetActive(false);
        tran.parent.gameObject.SetActive(false);
        panel.Find("4_button").gameObject.SetActive(true);
        panel.Find("main").gameObject.SetActive(false);
        tran.GetComponent<Image>().enabled = true;
        tran.GetComponent<Image>().DOFade(1, 2);
        uiController.isDraging = false;
        drag.enabled = false;
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;

        yield return new WaitForSeconds(1f);

        drag.enabled = true;
        image.raycastTarget = true;

        yield return new WaitForSeconds(2f);

        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Plucking for "ca2". It fades the target and its first two children together, then sparkles,
    /// hides the group, shows "Hand1", and slides "ca3" by -500 in the same way dishwater1 slides
    /// "ca1".
    /// </summary>
    IEnumerator dishwater002(Transform tran)
    {
        Util.PlaySoundName("Tweezers clip acne2", 1);
        Transform panel = tran.parent.parent;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
        tran.GetComponent<Image>().DOFade(0, 2);
        tran.GetChild(0).GetComponent<Image>().DOFade(0, 2);
        tran.GetChild(1).GetComponent<Image>().DOFade(0, 2);

        yield return new WaitForSeconds(2f);

        tran.GetComponent<Image>().enabled = false;
        tran.GetChild(0).GetComponent<Image>().enabled = false;
        tran.GetChild(1).GetComponent<Image>().enabled = false;
        tran.parent.Find("Lizi").gameObject.SetActive(true);
        // This sparkle goes through PlayMusic into currentSound, so the stop 0.28 seconds later
        // cuts it off. It is guarded by Sound3 instead of Sound1.
        if (!Sound3)
        {
            Sound3 = true;
            Util.PlayMusic("eye wink", (str) => { currentSound = str; }, 1, true);
        }

        yield return new WaitForSeconds(0.28f);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        yield return new WaitForSeconds(1.5f);

        Sound3 = false;
        tran.parent.Find("Lizi").gameObject.SetActive(false);
        tran.parent.gameObject.SetActive(false);
        tran.GetComponent<Image>().enabled = true;
        tran.GetComponent<Image>().DOFade(1, 2);
        tran.GetChild(0).GetComponent<Image>().enabled = true;
        tran.GetChild(0).GetComponent<Image>().DOFade(1, 2);
        tran.GetChild(1).GetComponent<Image>().enabled = true;
        tran.GetChild(1).GetComponent<Image>().DOFade(1, 2);
        uiController.isDraging = false;
        drag.enabled = false;
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        panel.Find("Hand1").gameObject.SetActive(true);
        panel.parent.Find("ca3").GetComponent<UGUIDrag>().enabled = false;
        panel.parent.Find("ca3").DOLocalMoveY(-500, 2).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);

        if (!Sound2)
        {
            Sound2 = true;
            Util.PlayMusic("Tools slide in and out", (str) => { currentSound = str; }, 1, true);
        }

        yield return new WaitForSeconds(0.6f);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        yield return new WaitForSeconds(1f);

        Sound2 = false;
        if (panel.parent.Find("ca3"))
        {
            panel.parent.Find("ca3").GetComponent<UGUIDrag>().enabled = true;
        }

        drag.enabled = true;
        image.raycastTarget = true;

        yield return new WaitForSeconds(2f);

        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Finishing step for "ca3". The tool goes home at once while the target's "1_1" effect runs
    /// for 2 seconds. The target then fades for 2 seconds and the same sparkle-and-panel sequence
    /// as dishwater001 follows.
    /// </summary>
    IEnumerator dishwater003(Transform tran)
    {
        Transform panel = tran.parent.parent;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = false;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = false;
        uiController.isDraging = false;
        drag.enabled = false;
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        tran.parent.Find("1_1").gameObject.SetActive(true);

        yield return new WaitForSeconds(2f);

        tran.parent.Find("1_1").gameObject.SetActive(false);
        tran.GetComponent<Image>().DOFade(0, 2);

        yield return new WaitForSeconds(2f);

        tran.GetComponent<Image>().enabled = false;
        tran.parent.Find("Lizi").gameObject.SetActive(true);
        if (!Sound1)
        {
            Sound1 = true;
            Util.PlayMusic("eye wink", (str) => { currentSound = str; }, 1, true);
        }

        yield return new WaitForSeconds(0.28f);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        yield return new WaitForSeconds(1.5f);

        Sound1 = false;
        tran.parent.Find("Lizi").gameObject.SetActive(false);
        tran.parent.gameObject.SetActive(false);
        panel.Find("4_button").gameObject.SetActive(true);
        panel.Find("main").gameObject.SetActive(false);
        tran.GetComponent<Image>().enabled = true;
        tran.GetComponent<Image>().DOFade(1, 2);

        yield return new WaitForSeconds(1f);

        drag.enabled = true;
        image.raycastTarget = true;

        yield return new WaitForSeconds(2f);

        panel.Find("main").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("up").GetChild(0).GetComponent<Button>().enabled = true;
        panel.Find("close").GetChild(0).GetComponent<Button>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
    }

    /// <summary>
    /// Eating or drinking against a Head. Setting nowCollider to cont with isMiddle false makes
    /// OnEndDragAction parent the item to cont without centring it. Meanwhile the character's own
    /// dragging is locked for the whole effect.
    /// </summary>
    IEnumerator chiEx(Transform tran)
    {
        image.raycastTarget = false;
        nowCollider = cont;
        isMiddle = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
        dp.drag.enabled = false;
        dp.isLocked = true;

        Vector3 offset = Vector3.zero;
        // Puts the item's "pos" child on the head. If the item is at (2, 1) and pos at (2.3, 0.8),
        // the offset is (-0.3, 0.2), so placing the item at head + offset puts pos exactly on the
        // head. A seated character lowers this by 0.15.
        if (transform.Find("pos"))
        {
            offset = transform.position - transform.Find("pos").position;
        }

        if (dp.state == "sit")
        {
            offset += new Vector3(0, -0.15f, 0);
        }

        transform.position = tran.position + offset;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        tran.parent.GetComponent<DragToolPlayer>().PlayEmoji(0, true);
        tran.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();

        // Food fades its "water" image, or else shrinks to scale 0, over 2 seconds.
        // OnPrevBeginDragAction and the reset below undo the shrink.
        if (canEat)
        {
            Util.PlayMusic("eat_cream", (str) => { currentSound = str; }, 1, true);

            if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().DOFade(0, 2);
            }
            else
            {
                transform.DOScale(0, 2);
            }
        }
        else
        {
            Util.PlayMusic("Drink2", (str) => { currentSound = str; }, 1, true);

            if (transform.Find("water"))
            {
                // Drinks empty each active water child in turn, taking 1 second per child, so two
                // full layers take 2 seconds before the shared 2-second wait.
                for (int j = 0; j < transform.Find("water").childCount; j++)
                {
                    if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2);
                        yield return new WaitForSeconds(1);
                        transform.Find("water").GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }

        yield return new WaitForSeconds(2);

        dp.PlayEatAnim(false);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        dp.drag.enabled = true;
        dp.isLocked = false;
        image.raycastTarget = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;

        // Eaten items return to their start slot. After 10 seconds their scale and colour come
        // back, so they can be used again; "93_1" and "93_2" also hide children 1 to 3.
        if (canEat)
        {
            ResetPosition();
            LoadPosition();

            yield return new WaitForSeconds(10);

            transform.localScale = Vector3.one;

            if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().color = Color.white;
            }

            if (transform.name == "93_1" || transform.name == "93_2")
            {
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(false);
                transform.GetChild(3).gameObject.SetActive(false);
                transform.GetChild(1).GetComponent<Image>().DOFade(0, 2);
                transform.GetChild(2).GetComponent<Image>().DOFade(0, 2);
                transform.GetChild(3).GetComponent<Image>().DOFade(0, 2);
            }
        }
        else
        {
            // Drink containers drop into cont as dynamic bodies with no constraints and the
            // collider on. "92_2" and "92_3" refill their first water child after 10 seconds.
            drag.enabled = true;
            transform.SetParent(cont);
            transform.SetSiblingIndex(-1);
            rb.bodyType = RigidbodyType2D.Kinematic;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            rb.simulated = false;
            rb.bodyType = RigidbodyType2D.Dynamic;
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            col.enabled = true;
            Util.PlaySoundName("Drag2", 1);

            if (transform.Find("water") && (transform.name == "92_3" || transform.name == "92_2"))
            {
                yield return new WaitForSeconds(10);

                transform.Find("water").GetChild(0).gameObject.SetActive(true);
                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
            }
        }
    }

    /// <summary>
    /// Sweep effect for "15" on a Head. The item is frozen, character dragging and scrolling are
    /// blocked, and ColLayers and the first two ColLayer entries are blanked for 2 seconds.
    /// Afterwards the item always ends with ColLayers "0,1", whatever it had before.
    /// </summary>
    IEnumerator saoqu(Transform tran)
    {
        ColLayers = "";
        ColLayer[0] = "";
        ColLayer[1] = "";
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        tran.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = tran.position;

        // LeftPos and RightPos are the item's own children and would move with it, so their world
        // positions are captured once, before any move. The moves are an instant jump left, 1
        // second right with "1_1", and 1 second back with "1_2", which totals the 2-second wait.
        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;
        transform.DOMove(leftPosition, 0).OnComplete(() =>
        {
            transform.Find("1_1").gameObject.SetActive(true);
            transform.DOMove(rightPosition, 1).OnComplete(() =>
            {
                transform.Find("1_1").gameObject.SetActive(false);
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                });
            });
        });

        yield return new WaitForSeconds(2);

        rb.gravityScale = 1;
        Util.PlaySoundName("eye wink", 1);
        tran.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
        tran.parent.GetComponent<UGUIDrag>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        rb.gravityScale = 1;
        ColLayers = "0,1";
        ColLayer[0] = "0";
        ColLayer[1] = "1";
    }

    /// <summary>
    /// Mouth colour for the "3_" items. It uses the same sweep and lock as saoqu without "1_1".
    /// After 2 seconds it loads one shared mouth sprite into bone slot 43 and tints it with a
    /// colour that depends on the item's name.
    /// </summary>
    IEnumerator changeHair(Transform tran)
    {
        ColLayers = "";
        ColLayer[0] = "";
        ColLayer[1] = "";
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        tran.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = tran.position + new Vector3(0, -0.3f, 0);

        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;
        transform.DOMove(leftPosition, 0).OnComplete(() =>
        {
            transform.DOMove(rightPosition, 1).OnComplete(() =>
            {
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                });
            });
        });

        yield return new WaitForSeconds(2);

        rb.gravityScale = 1;
        Util.PlaySoundName("eye wink", 1);
        tran.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        if (transform.name == "3_1")
        {
            // The sprite arrives through a callback, possibly after this coroutine has unlocked
            // everything, and a null sprite leaves the character unchanged.
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(43, sprite, true);
                    dp.modelSpine.SetEnable(43, true);
                    dp.modelSpine.SetColor(43, new Color(0.9607843f, 0.3764706f, 0.22745098f));
                }
            }, 3);
        }

        if (transform.name == "3_2")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(43, sprite, true);
                    dp.modelSpine.SetEnable(43, true);
                    dp.modelSpine.SetColor(43, new Color(0.9647059f, 0.3647059f, 0.3764706f));
                }
            }, 3);
        }

        if (transform.name == "3_3")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(43, sprite, true);
                    dp.modelSpine.SetEnable(43, true);
                    dp.modelSpine.SetColor(43, new Color(0.8f, 0.41960785f, 1f));
                }
            }, 3);
        }

        if (transform.name == "3_4")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(43, sprite, true);
                    dp.modelSpine.SetEnable(43, true);
                    dp.modelSpine.SetColor(43, new Color(0.5647059f, 0.05882353f, 0.22745098f));
                }
            }, 3);
        }

        if (transform.name == "3_5")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(43, sprite, true);
                    dp.modelSpine.SetEnable(43, true);
                    dp.modelSpine.SetColor(43, new Color(0.88235295f, 0.12156863f, 0.12156863f));
                }
            }, 3);
        }

        if (transform.name == "3_6")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/mouth/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(43, sprite, true);
                    dp.modelSpine.SetEnable(43, true);
                    dp.modelSpine.SetColor(43, new Color(0.972549f, 0.62352943f, 0.5921569f));
                }
            }, 3);
        }

        tran.parent.GetComponent<UGUIDrag>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        rb.gravityScale = 1;
        ColLayers = "0,1";
        ColLayer[0] = "0";
        ColLayer[1] = "1";
    }

    /// <summary>
    /// Blush for the "4_" items, using the same sweep and lock. Slot 46 gets a sprite that depends
    /// on the name, with no tint; "80" and "4_1" share the first sprite.
    /// </summary>
    IEnumerator changeBlush(Transform tran)
    {
        ColLayers = "";
        ColLayer[0] = "";
        ColLayer[1] = "";
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        tran.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = tran.position;

        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;
        transform.DOMove(leftPosition, 0).OnComplete(() =>
        {
            transform.DOMove(rightPosition, 1).OnComplete(() =>
            {
                transform.Find("1_2").gameObject.SetActive(true);
                transform.DOMove(leftPosition, 1).OnComplete(() =>
                {
                    transform.Find("1_2").gameObject.SetActive(false);
                });
            });
        });

        yield return new WaitForSeconds(2);

        rb.gravityScale = 1;
        Util.PlaySoundName("eye wink", 1);
        tran.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        if (transform.name == "80")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        if (transform.name == "4_1")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/1.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        if (transform.name == "4_2")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/2.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        if (transform.name == "4_3")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/3.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        if (transform.name == "4_4")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/4.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        if (transform.name == "4_5")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/5.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        if (transform.name == "4_6")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/blush/6.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(46, sprite, true);
                    dp.modelSpine.SetEnable(46, true);
                }
            }, 3);
        }

        tran.parent.GetComponent<UGUIDrag>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        rb.gravityScale = 1;
        ColLayers = "0,1";
        ColLayer[0] = "0";
        ColLayer[1] = "1";
    }

    /// <summary>
    /// Perfume on "body": after 1 second, plays "bling" and shows the character's logo particle.
    /// Everything else for the perfume is handled by OnBeginDragAction and OnEndDragAction.
    /// </summary>
    IEnumerator sprayperfume(Transform tran)
    {
        yield return new WaitForSeconds(1f);
        Util.PlaySoundName("bling", 1);
        tran.GetComponent<DragToolPlayer>().ShowLogoParticle();
    }

    /// <summary>
    /// Cream for "39" and "40". The item's "1_1" child is moved onto the body at the body's origin.
    /// After 2 seconds the body's first child is moved back and hidden, which frees the childCount
    /// check in OnDropColliderAction for the next poke.
    /// </summary>
    IEnumerator pokeCream(Collider2D coll)
    {
        transform.Find("1_1").gameObject.SetActive(true);
        // The second Find still returns "1_1" because it is read before the reparent. Afterwards
        // it has to be found under the body.
        transform.Find("1_1").SetParent(coll.transform);
        coll.transform.Find("1_1").localPosition = new Vector3(0, 0, 0);

        yield return new WaitForSeconds(2f);

        if (coll.transform.childCount != 0)
        {
            coll.transform.GetChild(0).SetParent(transform);
            transform.Find("1_1").gameObject.SetActive(false);
            transform.Find("1_1").localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Tilts "55" over "Jam" for 1 second, then swaps visible child "1" for "1_1" and releases the
    /// item, the Jam's owner and the scroll view again.
    /// </summary>
    IEnumerator tuyang(Transform tran)
    {
        Util.PlaySoundName("Pouring sauce2", 1);
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        tran.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = tran.position + new Vector3(0.3f, 0.3f, 0);
        transform.DOLocalRotate(new Vector3(0, 0, 45), 1);

        yield return new WaitForSeconds(1f);

        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        transform.Find("1_1").gameObject.SetActive(true);
        transform.Find("1").gameObject.SetActive(false);
        rb.gravityScale = 1;
        tran.parent.GetComponent<UGUIDrag>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        rb.gravityScale = 1;
    }

    /// <summary>
    /// Tilts "57" over "Milk" in the same way as tuyang. The "1_1" shown afterwards is the
    /// condition the hover handler checks before "57" may pour into a Bottle.
    /// </summary>
    IEnumerator shuizi1(Collider2D col1)
    {
        Util.PlaySoundName("Pour Cereal2", 1);
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        col1.transform.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        col1.transform.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = col1.transform.position + new Vector3(0.1f, 0.2f, 0);
        transform.DOLocalRotate(new Vector3(0, 0, 45), 1);

        yield return new WaitForSeconds(1f);

        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        transform.Find("1_1").gameObject.SetActive(true);
        transform.Find("1").gameObject.SetActive(false);
        rb.gravityScale = 1;
        col1.transform.parent.GetComponent<UGUIDrag>().enabled = true;
        col1.transform.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        rb.gravityScale = 1;
    }

    /// <summary>
    /// Hat or hairpin on Hair. A hidden item already under the Hair is shown again one unit to the
    /// right, given back physics and dragging, and moved into cont. nowCollider is set to the Hair,
    /// so OnEndDragAction parents this item there. After applying the sprite to slot 0 the item
    /// hides itself, ready to be pushed out by the next one.
    /// </summary>
    IEnumerator changeCap1(Transform tran)
    {
        if (tran.childCount != 0)
        {
            tran.GetChild(0).gameObject.SetActive(true);
            tran.GetChild(0).position = tran.position + new Vector3(1, 0, 0);
            tran.GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
            tran.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            tran.GetChild(0).GetComponent<Image>().raycastTarget = true;
            tran.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
            tran.GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
            tran.GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            tran.GetChild(0).SetParent(cont);
        }

        nowCollider = tran;
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        tran.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = tran.position;
        yield return new WaitForSeconds(0.05f);

        rb.gravityScale = 1;
        Util.PlaySoundName("eye wink", 1);
        tran.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        if (transform.name == "73")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/hat/15.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(0, sprite, true);
                    dp.modelSpine.SetEnable(0, true);
                }
            }, 3);
            transform.gameObject.SetActive(false);
        }

        if (transform.name ==  "96")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/hairpin/31.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(0, sprite, true);
                    dp.modelSpine.SetEnable(0, true);
                }
            }, 3);
            transform.gameObject.SetActive(false);
        }

        tran.parent.GetComponent<UGUIDrag>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
    }

    /// <summary>
    /// Gloves on "body_1". This works like changeCap1, but loads a left and a right sprite into
    /// slots 37 and 38 with the same tint for each glove name, and waits 0.1 seconds instead of
    /// 0.05.
    /// </summary>
    IEnumerator changeGlove(Transform tran)
    {
        if (tran.childCount != 0)
        {
            tran.GetChild(0).gameObject.SetActive(true);
            tran.GetChild(0).position = tran.position + new Vector3(1, 0, 0);
            tran.GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
            tran.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            tran.GetChild(0).GetComponent<Image>().raycastTarget = true;
            tran.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
            tran.GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
            tran.GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            tran.GetChild(0).SetParent(cont);
        }

        nowCollider = tran;
        col.enabled = false;
        rb.gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        tran.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        tran.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.position = tran.position;
        yield return new WaitForSeconds(0.1f);
        rb.gravityScale = 1;
        Util.PlaySoundName("bling", 1);
        tran.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        if (transform.name == "85")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_l.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(37, sprite, true);
                    dp.modelSpine.SetEnable(37, true);
                    dp.modelSpine.SetColor(37, new Color(0.972549f, 0.59607846f, 0.6392157f));
                }
            }, 3);

            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_r.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(38, sprite, true);
                    dp.modelSpine.SetEnable(38, true);
                    dp.modelSpine.SetColor(38, new Color(0.972549f, 0.59607846f, 0.6392157f));
                }
            }, 3);

            transform.gameObject.SetActive(false);
        }

        if (transform.name == "86")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_l.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(37, sprite, true);
                    dp.modelSpine.SetEnable(37, true);
                    dp.modelSpine.SetColor(37, new Color(0.98039216f, 0.87058824f, 0.5882353f));
                }
            }, 3);

            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_r.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(38, sprite, true);
                    dp.modelSpine.SetEnable(38, true);
                    dp.modelSpine.SetColor(38, new Color(0.98039216f, 0.87058824f, 0.5882353f));
                }
            }, 3);
            transform.gameObject.SetActive(false);
        }

        if (transform.name == "87")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_l.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(37, sprite, true);
                    dp.modelSpine.SetEnable(37, true);
                    dp.modelSpine.SetColor(37, new Color(0.9098039f, 0.74509805f, 1f));
                }
            }, 3);

            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_r.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(38, sprite, true);
                    dp.modelSpine.SetEnable(38, true);
                    dp.modelSpine.SetColor(38, new Color(0.9098039f, 0.74509805f, 1f));
                }
            }, 3);

            transform.gameObject.SetActive(false);
        }

        if (transform.name == "88")
        {
            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_l.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(37, sprite, true);
                    dp.modelSpine.SetEnable(37, true);
                    dp.modelSpine.SetColor(37, new Color(0.77254903f, 0.8862745f, 1f));
                }
            }, 3);

            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level3/Texture/CreatePerson/glove/hand_1_r.png", (sprite) =>
            {
                if (sprite != null)
                {
                    DragToolPlayer dp = tran.parent.GetComponent<DragToolPlayer>();
                    dp.modelSpine.ChangeBone(38, sprite, true);
                    dp.modelSpine.SetEnable(38, true);
                    dp.modelSpine.SetColor(38, new Color(0.77254903f, 0.8862745f, 1f));

                }

            }, 3);

            transform.gameObject.SetActive(false);
        }

        tran.parent.GetComponent<UGUIDrag>().enabled = true;
        tran.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
    }

    /// <summary>
    /// Layer triggers. A layer the item accepts parents it to the trigger's parent, runs
    /// CheckTriggerEvent, stops the item and bounces it. A rejected layer is ignored unless it is
    /// "99", which makes the item float on water.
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
                    // The first time an item floats, the "sw" overlay template is cloned and sized
                    // from this item's rect. For a 100x60 item, "1" becomes 120 wide and 30 high
                    // and "line" becomes 110 wide. Later floats reuse the clone.
                    GameObject obj = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);
                    obj.gameObject.name = "sw";
                    obj.transform.SetParent(transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localPosition = Vector3.zero;
                    obj.gameObject.SetActive(true);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2f);
                    obj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }

                // The loop count of -1 makes the bob endless, so only the DOKill in
                // OnBeginDragAction ends it.
                transform.DOLocalMoveY(-20, 2).SetEase(Ease.InOutSine).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }

    /// <summary>
    /// Parks the item: it goes back to the UI layer, its velocity is zeroed, it is fully frozen,
    /// its collider is disabled, and the "s" marker is shown. Jump turns the collider back on when
    /// its bounce ends.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2", 1);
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
    /// Short landing bounce: up 45, down 45, up 15, down 15, which takes 0.65 seconds and ends
    /// where it started. The collider stays off until the last step. Before the bounce, world y is
    /// raised to -4.5 when below -4.6, and local y under cont is clamped to -500.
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

        if (transform.parent == cont && transform.localPosition.y < -500)
        {
            transform.SetLocalPosY(-500);
        }

        transform.localScale = new Vector3(1, 1, 1);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        col.enabled = false;
        transform.DOLocalMoveY(45, 0.2f).SetRelative(true).OnComplete(() =>
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative(true).OnComplete(() =>
            {
                transform.DOLocalMoveY(15, 0.15f).SetRelative(true).OnComplete(() =>
                {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative(true).OnComplete(() =>
                    {
                        isJump = false;
                        col.enabled = true;
                    });
                });
            });
        });
    }

    /// <summary>
    /// Deletes the saved entry under this item's key and clears the loaded state. Dragging is also
    /// re-enabled, since several coroutines turn it off.
    /// </summary>
    public override void ResetPosition()
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds the key from the item's name and its ancestors up to "Content", without including it,
    /// and checks at most 20 levels. An item "12" under "Shelf" under "Content" gets "Shelf/12". If
    /// "Content" is not reached, the unset preKey is returned and nothing is cached.
    /// </summary>
    string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }

        string key = gameObject.name;
        Transform tran = transform.parent;
        if (tran)
        {
            for (int i = 0; i < 20; i++)
            {
                if (tran.name != "Content")
                {
                    key = tran.name + "/" + key;
                    tran = tran.parent;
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
    /// Saves the parent path, local x, y and z, and the sibling index as one comma-joined value
    /// under the item's key. With the parent "Shelf" directly under "Content" the path is "Shelf/",
    /// with a trailing slash, so the value looks like "Shelf/,12.5,-30,0,3". If "Content" is not
    /// reached, parentKey keeps its earlier value.
    /// </summary>
    public override void SavePosition()
    {
        Transform tran = transform.parent;
        string key = "";
        Transform tran1 = transform.parent;
        for (int i = 0; i < 20; i++)
        {
            if (tran1.name != "Content")
            {
                key = tran1.name + "/" + key;
                tran1 = tran1.parent;
            }
            else
            {
                parentKey = key;
                break;
            }
        }

        Vector3 pos = transform.localPosition;
        string[] strPos = { parentKey, pos.x.ToString(), pos.y.ToString(), pos.z.ToString(), transform.GetSiblingIndex().ToString() };

        string value = string.Join(",", strPos);
        SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), value);
        nowParent = tran;

        // isReset removes the entry straight after it is written.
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
    /// Ignores any saved entry and returns to the Awake snapshot of parent, local position and
    /// sibling index.
    /// </summary>
    public override void LoadPosition()
    {
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }

    /// <summary>
    /// Hides the drop and smoke children, then looks at the parent the item ends up in. That is the
    /// current parent when no trigger is passed, or the trigger's parent otherwise, which
    /// TriggerEnter has already made the current parent. Item "101" in "xue" shows "sp", and
    /// OnBeginDragAction hides it on the next lift.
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

        Transform tra = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && tra.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
