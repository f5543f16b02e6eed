/*
 * Runs one draggable UGUI item. Awake subscribes its handlers to the UGUIDrag events. Those
 * handlers react when the item hovers over or is dropped on colliders such as player hands and
 * heads, a "water" target and "lajiroom", and on release the item is reparented under the chosen
 * collider or dropped loose into the scroll Content as a physics body. The drop handler records
 * its choice in nowCollider, state and owner, and OnEndDragAction acts on nowCollider and then
 * clears it. The position is stored in SQLite under the item's path below Content: SavePosition
 * writes the record, PreLoadPosition reads it in Start, and LoadPosition applies it. currentSound
 * holds the id of the looping sound that is playing, so that the drag, hover-out and drop handlers
 * can stop it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;

/// <summary>
/// 拖動物體(UGUI)
/// </summary>
public class DragToolLevel10 : DragTool
{
    private bool isDraw;
    /// <summary>
    /// Guards Jump, so a call made while the bounce tween chain is still running does nothing; the
    /// last tween in the chain and OnBeginDragAction clear it.
    /// </summary>
    private bool isJump;


    /// <summary>
    /// Id handed back by the Util.PlayMusic callback for the looping sound now playing. Every place
    /// that stops audio checks it for null or empty, stops it through AudioManager and clears it,
    /// so the item tracks at most one loop at a time.
    /// </summary>
    public string currentSound;


    /// <summary>
    /// The scroll view's Content transform. Loose items are parented here, and saved parent paths
    /// and keys are measured from it.
    /// </summary>
    private Transform cont;

    /// <summary>
    /// Fields of the saved record after splitting: [0] parent path, [1..3] local x, y, z, [4]
    /// sibling index. Null means no record, and LoadPosition then falls back to the starting
    /// placement.
    /// </summary>
    private string[] msg;//储存的位置

    void Awake()
    {
        // ColLayers is a comma-separated list, e.g. "3,5" becomes ["3","5"], and is kept in
        // ColLayer for the layer check done in TriggerEnter.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // Starting parent, local position and sibling index are captured before anything moves the
        // item. LoadPosition restores them when no record is saved, and a drop on preParent counts
        // as sending the item home.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // Looked up by full path; if that path is missing, .transform throws, so the scene must
        // contain it.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;

    }
    private void pricessworld()
    {
        int cur_value = 111;


        switch (cur_value)
        {


            case 01: break;
            case 02: break;
        }
    }
    void Start()
    {
        // Start runs after every Awake, so GameUI's UIController is already present.
        // PreLoadPosition must run before LoadPosition because it fills msg and nowParent, which
        // LoadPosition reads.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();
        LoadPosition();
    }

    void Update()
    {
    }
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Returns the item to unit scale before dragging, undoing the hand-relative scale set in
        // OnEndDragAction or the shrink from eating.
        transform.localScale = Vector3.one;
    }
    ///開始拖動
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Shared flag on the controller. OnEndDragAction clears it, and so does each coroutine
        // that takes the item over.
        uiController.isDraging = true;
        // While dragged, the body's position and rotation are frozen and its collider is off, so
        // physics cannot pull it away from the pointer.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills running tweens, such as the endless float from TriggerEnter or the Jump bounce, so
        // they do not fight the drag.
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // If a player held the item (state "get"), the owner plays an animation picked by whether
        // it is sitting and by how many children each hand has. With both hands holding one child,
        // index 15 and then 16 are played when sitting (11 and then 12 otherwise), so the later
        // call comes last.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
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
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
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
        // Clearing state keeps the release animation from playing again on the next drag; owner
        // itself is left set.
        state = null;
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(false);
        if (transform.Find("sp"))
            transform.Find("sp").gameObject.SetActive(false);
        if (transform.Find("sw"))
            transform.Find("sw").gameObject.SetActive(false);
        if (transform.Find("dragEffect"))
            transform.Find("dragEffect").gameObject.SetActive(true);
        if (transform.Find("pao"))
            transform.Find("pao").gameObject.SetActive(false);

        // Item "17_1" shows its child "1" while it is dragged.
        if (gameObject.name == "17_1") transform.Find("1").gameObject.SetActive(true);

        // Items with an "anim" child swap the still child "1" for "anim" during the drag; "1" must
        // exist whenever "anim" does, or Find returns null and the call throws.
        if (transform.Find("anim"))
        {
            transform.Find("1").gameObject.SetActive(false);
            transform.Find("anim").gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // A coroutine and callback held by the base class are interrupted, and the callback still
        // runs so that its end effects take place.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }
    }
    /// 拖動中
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }
    /// 碰撞後
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Checks each overlapping collider. The "268" and "254" branches return right after
        // starting their coroutine, so colliders later in the array are not looked at.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // Item "268" over a "water" collider whose first four children are all inactive
                // starts a two-second pour; GetChild(0..3) needs at least four children.
                if (transform.name == "268" && colls[i].transform.name == "water" && !colls[i].transform.GetChild(0).gameObject.activeSelf && !colls[i].transform.GetChild(1).gameObject.activeSelf && !colls[i].transform.GetChild(2).gameObject.activeSelf && !colls[i].transform.GetChild(3).gameObject.activeSelf)
                {
                    StartCoroutine(IE());

                    // Local coroutine that captures i. The method returns right after starting it,
                    // so i keeps the matched index for the steps after the yield.
                    IEnumerator IE()
                    {
                        SendEvt();
                        uiController.isDraging = false;

                        drag.enabled = false;
                        // This item's drag, the target's BoxCollider2D and the drag of the target
                        // parent's DragTool are all off during the two seconds, so neither side
                        // can be moved mid-pour; the end of the coroutine turns them back on.
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        var other = colls[i].transform.parent.GetComponent<DragTool>();
                        other.drag.enabled = false;
                        transform.SetParent(cont);
                        // Placed at an offset of (-0.5, 0.2) world units from the target.
                        transform.position = colls[i].transform.position + new Vector3(-0.5f, 0.2f, 0);
                        transform.Find("1").gameObject.SetActive(false);
                        transform.Find("1_1").gameObject.SetActive(true);
                        transform.Find("1_2").gameObject.SetActive(true);
                        Util.PlayMusic("Pouring juice", (str) => { currentSound = str; });
                        yield return new WaitForSeconds(2);
                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("1").gameObject.SetActive(true);
                        transform.Find("1_1").gameObject.SetActive(false);
                        transform.Find("1_2").gameObject.SetActive(false);
                        // The target's "1_1" image is switched on and faded to full alpha over two
                        // seconds, and it stays on.
                        colls[i].transform.Find("1_1").gameObject.SetActive(true);
                        colls[i].transform.Find("1_1").GetComponent<Image>().DOFade(1, 2);

                        other.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        // Constraints are set to None, so the released item can fall and turn
                        // freely under physics.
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
                else if (transform.name == "254" || transform.name == "254_1")
                {

                    if (colls[i].transform.name == "water" && !colls[i].transform.GetChild(0).gameObject.activeSelf && !colls[i].transform.GetChild(1).gameObject.activeSelf && !colls[i].transform.GetChild(2).gameObject.activeSelf && !colls[i].transform.GetChild(3).gameObject.activeSelf)
                    {
                        StartCoroutine(IE());
                        IEnumerator IE()
                        {
                            SendEvt();
                            uiController.isDraging = false;

                            drag.enabled = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var other = colls[i].transform.parent.GetComponent<DragTool>();
                            other.drag.enabled = false;
                            transform.SetParent(cont);
                            transform.position = colls[i].transform.position + new Vector3(-0.5f, -0.5f, 0);
                            transform.Find("1").gameObject.SetActive(false);
                            transform.Find("1_1").gameObject.SetActive(true);
                            Util.PlayMusic("Butter spray", (str) => { currentSound = str; });
                            yield return new WaitForSeconds(2);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            transform.Find("1").gameObject.SetActive(true);
                            transform.Find("1_1").gameObject.SetActive(false);
                            if (transform.name == "254")
                            {
                                colls[i].transform.Find("1_2").gameObject.SetActive(true);
                                colls[i].transform.Find("1_2").GetComponent<Image>().DOFade(1, 2);
                            }

                            if (transform.name == "254_1")
                            {
                                colls[i].transform.Find("1_3").gameObject.SetActive(true);
                                colls[i].transform.Find("1_3").GetComponent<Image>().DOFade(1, 2);
                            }
                            other.drag.enabled = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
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
            //刷油
            if (colls[i].name == "Head" && transform.name.Length >= 3 && transform.name.Substring(0, 2) == "24")
            {
                var m_player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                var c = transform.Find("dragEffect").GetComponent<ParticleSystem>().main.startColor.color;
                if (c != m_player.modelSpine.GetHairColor())
                {
                    m_player.modelSpine.ChangeHairColor(c);
                    Util.PlaySoundName("bling2");
                    if (m_player.state == "sit")
                    {
                        // When the player sits and its grandparent is "19" or "19_1", the third
                        // child of that grandparent gets CheckHairChange.Show().
                        if (m_player.transform.parent.parent.name == "19" || m_player.transform.parent.parent.name == "19_1")
                        {
                            m_player.transform.parent.parent.GetChild(2).GetComponent<CheckHairChange>().Show();
                        }
                    }
                }
            }
            //靠近頭部 剪刀出效果
            if (colls[i].name == "Head" && transform.Find("anim") && transform.Find("pDrop") && !transform.Find("pDrop").gameObject.activeSelf)
            {
                transform.Find("pDrop").gameObject.SetActive(true);
                transform.Find("1").gameObject.SetActive(false);
                transform.Find("anim").gameObject.SetActive(true);
                var m_player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                var c = m_player.modelSpine.GetHairColor();
                transform.Find("pDrop").GetComponent<Particle2DUGUI>().color = c;
                if (string.IsNullOrEmpty(currentSound))
                {
                    Util.PlayMusic("Scissors Cutting loop", (str) => { currentSound = str; });
                }
            }
            // Item "3_1" over a Head that has CheckHairClean shows part1/3/img1 when the hair is
            // not clean and img2 when it is; hover-out and end of drag hide both.
            if (gameObject.name == "3_1")
            {
                if (colls[i].transform.gameObject.name == "Head" && colls[i].transform.parent.GetComponent<CheckHairClean>())
                {
                    CheckHairClean head = colls[i].transform.parent.GetComponent<CheckHairClean>();
                    cont.Find("part1/3/img1").gameObject.SetActive(!head.isClean);
                    cont.Find("part1/3/img2").gameObject.SetActive(head.isClean);
                }
            }
        }
    }

    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {

        // Leaving a collider undoes each hover effect: the loop sound, the pDrop/anim swap, Smoke,
        // and the "3_1" indicators.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }


        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
            if (transform.Find("anim"))
            {
                transform.Find("1").gameObject.SetActive(true);
                transform.Find("anim").gameObject.SetActive(false);
            }
        }
        if (transform.Find("Smoke"))
        {
            transform.Find("Smoke").gameObject.SetActive(false);
        }
        if (gameObject.name == "3_1" )
        {
            cont.Find("part1/3/img1").gameObject.SetActive(false);
            cont.Find("part1/3/img2").gameObject.SetActive(false);
        }
    }

    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {

        // The loop sound is stopped before the drop target is worked out.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // For each collider, the branches are tried in order: hand, head (eat or drink),
        // "lajiroom", original parent. Each success returns, so the first collider that matches
        // wins.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {

                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // Only hands of players outside uiController.cont2 accept the item.
                        if (colls[i].transform.parent.parent != uiController.cont2)
                        {
                            var m_player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            // If the hand already holds one child, that child goes to Content with
                            // physics back on and its holder links cleared, whether it is a
                            // DragTool or a DragToolDeco; this item takes its place.
                            if (colls[i].transform.childCount == 1)
                            {
                                var child = colls[i].transform.GetChild(0);
                                child.SetParent(cont);
                                if (child.GetComponent<DragTool>())
                                {
                                    var other = child.GetComponent<DragTool>();
                                    other.rb.constraints = RigidbodyConstraints2D.None;
                                    other.col.enabled = true;
                                    other.rb.simulated = true;
                                    other.state = null;
                                    other.owner = null;
                                    other.nowCollider = null;
                                }
                                else if (child.GetComponent<DragToolDeco>())
                                {
                                    var other = child.GetComponent<DragToolDeco>();
                                    other.rb.constraints = RigidbodyConstraints2D.None;
                                    other.col.enabled = true;
                                    other.rb.simulated = true;
                                    other.state = null;
                                    other.owner = null;
                                    other.NowCollider = null;
                                }
                            }
                            // nowCollider makes OnEndDragAction reparent the item onto this hand;
                            // state "get" and owner make the next drag start play the release
                            // animation.
                            nowCollider = colls[i].transform;
                            state = "get";
                            m_player.getObj = transform;
                            owner = m_player;
                            // Pick-up animation: when sitting, the left hand with the right hand
                            // empty gives 15 and with the right hand holding gives 17; the right
                            // hand gives 16 or 17 the same way. When not sitting, the indices are
                            // 11, 12 and 13.
                            if (m_player.state == "sit")
                            {
                                if (colls[i].transform.name == "HandL")
                                {
                                    if (m_player.handR.childCount == 0)
                                    {
                                        m_player.modelSpine.PlayAnim(15, false);
                                    }
                                    else
                                    {
                                        m_player.modelSpine.PlayAnim(17, false);
                                    }
                                }
                                else
                                {
                                    if (m_player.handL.childCount == 0)
                                    {
                                        m_player.modelSpine.PlayAnim(16, false);
                                    }
                                    else
                                    {
                                        m_player.modelSpine.PlayAnim(17, false);
                                    }
                                }
                            }
                            else
                            {
                                if (colls[i].transform.name == "HandL")
                                {
                                    if (m_player.handR.childCount == 0)
                                    {
                                        m_player.modelSpine.PlayAnim(11, false);
                                    }
                                    else
                                    {
                                        m_player.modelSpine.PlayAnim(13, false);
                                    }
                                }
                                else
                                {
                                    if (m_player.handL.childCount == 0)
                                    {
                                        m_player.modelSpine.PlayAnim(12, false);
                                    }
                                    else
                                    {
                                        m_player.modelSpine.PlayAnim(13, false);
                                    }
                                }
                            }
                            return;
                        }
                    }
                }

                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.parent != uiController.cont2)
                    {
                        // A drinkable item whose "water" image alpha is below 1 counts as empty.
                        // The whole drop handler returns here, so later colliders are not checked
                        // either.
                        if (canDrink && transform.Find("water") && transform.Find("water").GetComponent<Image>().color.a < 1) return;

                        StartCoroutine(IE());
                        IEnumerator IE()
                        {
                            SendEvt();
                            uiController.isDraging = false;

                            drag.enabled = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var m_player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            // The player stays locked for the two-second eat or drink and is
                            // unlocked afterwards.
                            m_player.isLocked = true;
                            Vector3 offset = Vector3.zero;
                            // offset = item position minus "pos" position, so "pos" lands on the
                            // head: if "pos" is 0.3 right of the item, the item sits 0.3 left of
                            // the head. A sitting player adds -0.25 on y.
                            if (transform.Find("pos"))
                            {
                                offset = transform.position - transform.Find("pos").position;
                            }
                            if (m_player.state == "sit")
                            {
                                offset += new Vector3(0, -0.25f, 0);
                            }
                            transform.position = colls[i].transform.position + offset;
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;
                            m_player.PlayEatAnim();
                            // Eating fades "water" to 0 over two seconds, or shrinks the whole
                            // item to scale 0 if it has no "water"; drinking only fades "water".
                            if (canEat)
                            {
                                Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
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
                                Util.PlayMusic("Drink2", (str) => { currentSound = str; });
                                if (transform.Find("water"))
                                {
                                    transform.Find("water").GetComponent<Image>().DOFade(0, 2);
                                }
                            }
                            yield return new WaitForSeconds(2);
                            m_player.PlayEatAnim(false);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            drag.enabled = true;
                            m_player.isLocked = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            if (canEat)
                            {
                                // An eaten item loses its saved record and goes back to its
                                // starting place, possibly still at scale 0. After ten seconds its
                                // scale returns to 1, and "69" waits another ten seconds before
                                // its water is refilled to white.
                                ResetPosition();
                                LoadPosition();
                                yield return new WaitForSeconds(10);
                                transform.localScale = Vector3.one;
                                if (transform.name == "69")
                                {
                                    yield return new WaitForSeconds(10);
                                    transform.Find("water").GetComponent<Image>().color = Color.white;
                                }
                            }
                            else
                            {
                                // A drunk item stays at the head as a frozen kinematic body with
                                // its collider back on. If it has "water", the image returns to
                                // white after ten seconds plus one frame.
                                rb.bodyType = RigidbodyType2D.Kinematic;
                                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                                rb.simulated = true;
                                col.enabled = true;
                                Util.PlaySoundName("Drag2");
                                if (transform.Find("water"))
                                {
                                    yield return new WaitForSeconds(10);
                                    drag.enabled = true;
                                    transform.SetParent(transform.parent.transform);
                                    transform.SetSiblingIndex(-1);
                                    rb.bodyType = RigidbodyType2D.Dynamic;
                                    rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                                    rb.constraints = RigidbodyConstraints2D.None;
                                    rb.simulated = true;
                                    rb.simulated = false;
                                    yield return 0;
                                    transform.Find("water").GetComponent<Image>().color = Color.white;
                                }
                            }
                        }
                        return;
                    }
                }
                // Dropping on a "lajiroom" collider that is not this item's own child shrinks the
                // item over 0.3 s and deactivates it; LoadPosition is the code here that activates
                // it again.
                if (colls[i].transform.name == "lajiroom" && colls[i].transform.parent != transform)
                {
                    StartCoroutine(IE());
                    IEnumerator IE()
                    {
                        SendEvt();
                        uiController.isDraging = false;

                        drag.enabled = false;
                        image.raycastTarget = false;
                        nowCollider = colls[i].transform;
                        // isMiddle false stops OnEndDragAction from snapping the shrinking item to
                        // the target's centre.
                        isMiddle = false;
                        rb.simulated = false;
                        col.enabled = false;
                        drag.enabled = false;
                        transform.DOScale(0, 0.3f);
                        yield return new WaitForSeconds(0.3f);
                        gameObject.SetActive(false);
                        Util.PlaySoundName("Drag2");
                    }
                    return;
                }

                // A drop on the original parent sets nowCollider to it, and OnEndDragAction then
                // clears the saved record and reloads the starting placement.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }
    ///結束拖動
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        Util.PlaySoundName("Drag2");
        uiController.isDraging = false;
        // The body stays off when the item attaches to a target; the loose-drop branch switches it
        // back on.
        rb.simulated = false;
        // With a target, the item becomes its child. When isMiddle is set it is centred at local
        // zero, and when held ("get") with a "pos_1" child it is shifted by minus pos_1's local
        // position, e.g. pos_1 at (10, -5) gives local (-10, 5).
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            if (nowCollider.name == "HandL" || nowCollider.name == "HandR")
            {
                transform.DOKill();
                // In a hand, the item's scale is the inverse of the player's x scale, so it keeps
                // its size on screen: a player scale of 0.5 gives an item scale of 2.
                transform.localScale = Vector3.one * (1 / nowCollider.parent.localScale.x);
            }
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }
            CheckTriggerEvent();
        }
        else
        {
            // A loose drop returns the item to Content with physics on. Every Rigidbody2D in it
            // and its children is limited to FreezeRotation, and x is clamped between
            // uiController.checkL and checkR.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (var r in GetComponentsInChildren<Rigidbody2D>())
            {
                r.constraints = RigidbodyConstraints2D.FreezeRotation;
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
            transform.Find("dragEffect").gameObject.SetActive(false);

        if (gameObject.name == "3_1")
        {
            cont.Find("part1/3/img1").gameObject.SetActive(false);
            cont.Find("part1/3/img2").gameObject.SetActive(false);
        }

        // Undoes the drag-time swap; items with "anim" must also have "1" and "pDrop".
        if (transform.Find("anim"))
        {
            transform.Find("1").gameObject.SetActive(true);
            transform.Find("anim").gameObject.SetActive(false);
            transform.Find("pDrop").gameObject.SetActive(false);
        }

        // Cleared so the next drag starts with no target and with centring back on.
        nowCollider = null;
        isMiddle = true;
    }
    ///觸發事件
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        // On a layer accepted by CheckLayerRight, the item becomes a sibling of the trigger (child
        // of tran.parent), runs its trigger check against that parent, freezes, and bounces.
        if (CheckLayerRight(colLayer))
        {
            transform.SetParent(tran.parent);
            CheckTriggerEvent(tran);
            StopMove();

            Jump();

        }
        else
        {
            // Layer "99" holds the item and sets it floating. It reuses its own "sw" child, or
            // else clones the controller's "sw" sized to the item: an item 100 wide and 60 high
            // gets "1" at 120 by 30 and "line" 110 wide.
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
                    var wind = Instantiate(uiController.transform.Find("sw").gameObject);
                    wind.gameObject.name = "sw";
                    wind.transform.SetParent(transform);
                    wind.transform.localScale = Vector3.one;
                    wind.transform.localEulerAngles = Vector3.zero;
                    wind.transform.localPosition = Vector3.zero;
                    wind.gameObject.SetActive(true);
                    wind.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    wind.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);
                    wind.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                // Floats 20 units down and back, two seconds each way, without end, until DOKill
                // at the next drag start.
                transform.DOLocalMoveY(-20f, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
        }
    }
    /// 停止移動
    public override void StopMove()
    {
        // Puts the item back on the "UI" layer, stops its velocity, freezes position and rotation,
        // turns the collider off and shows "s".
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
        col.enabled = false;
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(true);
    }
    /// 跳
    void Jump()
    {
        if (isJump) return;
        // Clamps before bouncing: a world y below -4.6 is raised to -4.5, and inside Content a
        // local y below -450 is raised to -450.
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }
        if (transform.parent == cont && transform.localPosition.y < -450)
        {
            transform.SetLocalPosY(-450);
        }
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Relative bounce: up 45 in 0.2 s, down 45, up 15, down 15 in 0.15 s each, for a net move
        // of zero over 0.65 s; isJump clears only at the end.
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() => {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() => {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() => {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() => {
                        isJump = false;
                    });
                });
            });
        });
    }
    /// 重設位置
    public override void ResetPosition()
    {
        // Deletes this item's record and clears msg and nowParent, so the next LoadPosition uses
        // the starting placement.
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }
    /// <summary>
    /// Cache for the key; once set, it never changes.
    /// </summary>
    string preKey;
    /// <summary>
    /// Builds the item's path below Content, e.g. item "5" under "b" under "a" under Content gives
    /// "a/b/5". The first call is in PreLoadPosition, before LoadPosition moves the item, so the
    /// key follows the starting hierarchy even after the item moves. If Content is not reached
    /// within 20 levels, or there is no parent, preKey stays null and null is returned.
    /// </summary>
    private string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        var key = gameObject.name;
        var tran = transform.parent;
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
    /// Parent path from the latest SavePosition; it keeps its old value if Content is not found
    /// within 20 levels.
    /// </summary>
    string parentKey;
    Transform nowParent;
    /// 儲存位置
    public override void SavePosition()
    {
        var tran1 = transform.parent;
        string keyn = "";
        var tran = transform.parent;
        // Builds the parent path with a trailing slash, e.g. parent "b" under "a" under Content
        // gives "a/b/"; a parent that is Content itself gives "".
        for (int i = 0; i < 20; i++)
        {
            if (tran.name != "Content")
            {
                keyn = tran.name + "/" + keyn;
                tran = tran.parent;
            }
            else
            {
                parentKey = keyn;
                break;
            }
        }
        Vector3 lp = transform.localPosition;
        string[] spq = new string[5];
        spq[0] = parentKey;
        spq[1] = lp.x.ToString(CultureInfo.InvariantCulture);
        spq[2] = lp.y.ToString(CultureInfo.InvariantCulture);
        spq[3] = lp.z.ToString(CultureInfo.InvariantCulture);
        spq[4] = transform.GetSiblingIndex().ToString();
        // Comma-joined record such as "a/b/,12.5,-30,0,3". InvariantCulture always writes '.' as
        // the decimal mark, so no comma inside a number can clash with the separator.
        string err = string.Join(",", spq);
        SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), err);
        nowParent = tran1;
        // isReset from the base class makes the save be deleted again right away, and the flag is
        // cleared.
        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }
    }
    ///加載位置
    public override void PreLoadPosition()
    {
        // Reads the record under the path key and resolves the saved parent path under Content
        // into nowParent.
        string json = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, GetPreKey());
        if (!string.IsNullOrEmpty(json))
        {
            msg = json.Split(",".ToCharArray());
            nowParent = cont.Find(msg[0]);
        }
        // A second value stored under the bare object name; "water" means the item's water image
        // starts opaque white.
        json = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name);
        if (json == "water")
        {
            transform.Find("water").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }
    public override void LoadPosition()
    {
        // With a record, the item takes the saved parent, local position and sibling index, using
        // the same invariant parsing it was written with; without one, it takes the starting
        // values. Either way it is activated and its trigger check runs.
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
    /// 檢查碰撞事件
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        // Turns off the cutting effect and Smoke. It then checks the item against a parent: tran's
        // parent when TriggerEnter passes one, or else the item's current parent. Item "101" under
        // "xue" shows "sp".
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
            if (transform.Find("anim"))
            {
                transform.Find("1").gameObject.SetActive(true);
                transform.Find("anim").gameObject.SetActive(false);
            }
        }
        if (transform.Find("Smoke"))
        {
            transform.Find("Smoke").gameObject.SetActive(false);
        }
        Transform parent;
        if (tran == null)
        {
            parent = transform.parent;
        }
        else
        {
            parent = tran.parent;
        }
        if (transform.name == "101" && parent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
