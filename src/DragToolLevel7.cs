/*
 * Runs drag-and-drop for a kitchen item on a UI canvas. Awake caches components and the item's
 * original parent, position and sibling index, then subscribes the handlers to UGUIDrag events.
 * While dragging, the item sits under the drag parent with physics frozen, and its name code adds
 * extras such as tilting, showing fluid or looping a sound. The drop handler picks a target (a
 * child's hand, a head to eat or drink from, a room, or the original slot) and stores it in
 * nowCollider. OnEndDragAction reads nowCollider to parent and place the item, or, when it is
 * null, drops the item loose into the content area as a physics body. Trigger contacts then stop
 * the item, mark it wet or soiled and bounce it, and its placement can be saved to or deleted from
 * SQLite under a key built from its path below "Content".
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using SQLiteExtension;

/// <summary>
/// 厨房
/// </summary>
public class DragToolLevel7 : DragTool
{
    /// <summary>
    /// Parent used while dragging; Awake overwrites any inspector value with the object found at
    /// "GameUI/DragParent".
    /// </summary>
    public Transform dp;
    public bool notCanCollider;
    /// <summary>
    /// GUID of the looping sound currently playing, set by the Util.PlayMusic callback. Every stop
    /// site passes it to StopMusicByGUID and then nulls it, so each loop is stopped at most once.
    /// </summary>
    public string currentSound; /// 当前声音
    /// <summary>
    /// Holds the "eat_cream" loop apart from currentSound, so EatObj can stop both the eat loop and
    /// the drink loop on their own.
    /// </summary>
    public string currentSound1; /// 当前声音
    /// <summary>
    /// Behaviour switch: 86 starts the Animator at a random phase in Start, and 1 toggles the
    /// rigidbodies under pos when a drag ends and after a bounce.
    /// </summary>
    public int type = -1;
    /// <summary>
    /// Added to the local position only when the item lands on cont with isMiddle false, for
    /// example after EatObj has set both.
    /// </summary>
    public Vector3 offset = Vector3.zero;
    public Vector3 leftHandOffset = new Vector3(0, 0, 0);
    public Vector3 rightHandOffset = new Vector3(0, 0, 0);
    public bool notReSet; /// 不能重置

    private bool isDraw;        /// 是否记录轨迹
    /// <summary>
    /// Guards Jump so only one bounce sequence runs at a time. It is cleared at drag start and
    /// after the last bounce tween.
    /// </summary>
    private bool isJump;        /// 是否弹跳
    /// <summary>
    /// Content area that loose and evicted items are parented to. Awake overwrites it with the
    /// object found at "GameUI/BG/Scroll View/Viewport/Content".
    /// </summary>
    public Transform cont;   /// 容器
    /// <summary>
    /// Container whose child rigidbodies are switched off at drag end and back on after the bounce
    /// when type is 1.
    /// </summary>
    public Transform pos; /// 暂存东西的位置
    private Transform cont2;  /// 容器2
    /// <summary>
    /// Cleared by ResetPosition.
    /// </summary>
    private string[] msg;          /// 储存的数据

    /// <summary>
    /// Parent at the time of the last SavePosition; ResetPosition clears it.
    /// </summary>
    private Transform nowParent;   /// 当前父对象
    /// <summary>
    /// Save key, cached by GetPreKey on the first call that finds an ancestor named "Content".
    /// </summary>
    private string preKey;   /// 前一个key
    /// <summary>
    /// Slash-terminated parent path below "Content", written as the first field of the saved value.
    /// It keeps its old value when SavePosition does not reach "Content" within 20 levels.
    /// </summary>
    private string parentKey;   /// 路径key
    private bool IsSaoMiao;
    public GameObject[] gameObjects;
    public Sprite[] sprites;
    private void Awake()
    {

        // Splits the comma-separated ColLayers into ColLayer. TriggerEnter goes on only when
        // CheckLayerRight accepts the contact layer.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // These three values are exactly what LoadPosition restores, so "reset" always means the
        // scene's starting slot, not a saved position.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // These lookups use fixed scene paths. If an object is missing, Find returns null and the
        // .transform access throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        dp = GameObject.Find("GameUI/DragParent").transform;

        // Wires every drag callback to this component. UGUIDrag decides when each one fires.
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
        // For type 86, disabling and re-enabling the Animator restarts it, and Play then starts
        // "germ1" at a random normalized time in 0..1, so each instance animates at a different
        // phase.
        if (type == 86)
        {
            var anim = GetComponent<Animator>();
            anim.enabled = false;
            anim.enabled = true;
            anim.Play("germ1", -1, UnityEngine.Random.Range(0f, 1f));
          
        }
        // uiController is resolved here, so drag handlers read isDraging, checkL, checkR and AppId
        // only after Start has run.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();
        LoadPosition();
    }
    void Update()
    {

    }

    /// <summary>
    /// Reparents the item to the drag parent at unit scale before the drag begins, taking it out of
    /// a hand or slot. This also changes the hand child counts that OnBeginDragAction reads
    /// afterwards.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        transform.SetParent(dp);
    }
    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Freezes and disables the collider so the item collides with nothing while following the
        // pointer. The DragLayer switch is undone by StopMove.
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        gameObject.layer = LayerMask.NameToLayer("DragLayer"); /// 拖拽图层
        // When the item was held, this plays a release animation on its owner, picked by whether
        // the owner is sitting and by what each hand still holds. The checks are not exclusive, so
        // the last matching PlayAnim wins. For example, a sitting owner with an empty left hand
        // and a full right hand gets 14 and then 16.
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
        // Clears the held state, while owner keeps pointing at the previous holder.
        state = null;

        DragBeginSpecialHandling();
    }
    /// <summary>
    /// 拖拽
    /// </summary>
    /// <param name="data"></param>
    public override void OnDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {

    }
    /// <summary>
    /// 碰撞物体悬停
    /// </summary>
    /// <param name="colls"></param>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Only the object named "024_teapot" reacts: over a "Cup" whose sibling "water" is
        // inactive, it starts one Pouring and stops scanning. Pouring turns that water on at once,
        // so later hover calls over the same cup do not start it again.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject && gameObject.name == "024_teapot" && colls[i].transform.name == "Cup" && !colls[i].transform.parent.Find("water").gameObject.activeSelf)
            {
                StartCoroutine(Pouring(colls, i));

                return;
            }
        }
    }
    /// <summary>
    /// 碰撞物体悬停开放
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
    }
    /// <summary>
    /// 碰撞物体抬起
    /// </summary>
    /// <param name="colls"></param>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Stops any loop, such as the sand sound, as soon as the item is dropped.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        foreach (Collider2D i in colls)
        {
            Debug.Log(i.transform.name);
        }
        // Colliders are checked in array order, and most matching rules return at once. The
        // ladybird rule does not return, so later colliders can still overwrite nowCollider.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // Hands of a player under "Content1" make the whole drop ignored, so
                        // nowCollider stays null and the item falls loose.
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        DragToolPlayer dragPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        /// 拖拽拿到小孩手部
                        if (colls[i].transform.childCount == 1)
                        {
                            var child = colls[i].transform.GetChild(0);
                            child.SetParent(cont);
                            if (child.GetComponent<DragTool>())
                            {
                                var comp = child.GetComponent<DragTool>();
                                comp.rb.constraints = RigidbodyConstraints2D.None;
                                comp.col.enabled = true;
                                comp.rb.simulated = true;
                                comp.state = null;
                                comp.owner = null;
                                comp.nowCollider = null;
                            }
                            else if (child.GetComponent<DragToolCloth>())
                            {
                                var comp = child.GetComponent<DragToolCloth>();
                                comp.rb.constraints = RigidbodyConstraints2D.None;
                                comp.col.enabled = true;
                                comp.rb.simulated = true;
                                comp.state = null;
                                comp.owner = null;
                                comp.NowCollider = null;
                            }
                        }
                        // Claims the hand: OnEndDragAction parents the item to this hand
                        // transform, and the player records it as getObj.
                        nowCollider = colls[i].transform;
                        state = "get";
                        dragPlayer.getObj = transform;
                        owner = dragPlayer;
                        // The grab animation depends on posture and on whether the other hand is
                        // full. For example, a standing player catching with HandL while HandR is
                        // empty plays 11; with HandR full it plays 13.
                        if (dragPlayer.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dragPlayer.handR.childCount == 0)
                                {
                                    dragPlayer.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    dragPlayer.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (dragPlayer.handL.childCount == 0)
                                {
                                    dragPlayer.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    dragPlayer.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dragPlayer.handR.childCount == 0)
                                {
                                    dragPlayer.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    dragPlayer.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (dragPlayer.handL.childCount == 0)
                                {
                                    dragPlayer.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    dragPlayer.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        return;
                    }
                }
                // A "Head" collider starts eating or drinking, except for players under
                // "Content1", heads whose sibling "Anim" carries BabySpine, and items whose own
                // "water" child exists but is hidden (an empty vessel).
                if (canEat||canDrink)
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
                        if (transform.Find("water") && !transform.Find("water").gameObject.activeSelf)
                        {
                            return;
                        }
                        print("吃东西" + gameObject.name );
                        // EatObj runs synchronously up to its first yield, so it sets nowCollider
                        // to cont and isMiddle to false before this handler returns.
                        StartCoroutine(EatObj(colls, i));

                        return;
                    }
                }
                // Characters 1–2 of the name are the item code, so "027_x" gives "27". Substring
                // throws for names shorter than 3 characters. The item is locked and parented into
                // the room at once, and isMiddle false keeps its current local position.
                if (colls[i].name == "ladybirdroom" && gameObject.name.Substring(1, 2) == "27")
                {
                    isMiddle = false;
                    nowCollider = colls[i].transform;
                    LockThisGameObject();
                    transform.SetParent(colls[i].transform);
                }
                if (gameObject.name == "baby" && colls[i].transform.name == "sitroom")
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                // The baby can only be placed into an empty "babyroom".
                if (gameObject.name == "baby" && colls[i].transform.name == "babyroom")
                {
                    if (colls[i].transform.childCount != 0) return;
                    nowCollider = colls[i].transform;
                    return;
                }
                // Dropping back on the original parent marks the item for a full reset in
                // OnEndDragAction.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // rb.simulated is switched off here and only the loose-drop branch turns it back on, so
        // placed items stay out of physics.
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        rb.simulated = false;
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // isMiddle snaps the item to the target's origin. When it is held, the item is shifted
            // by minus the local position of its "pos_1" child so that point sits on the hand. For
            // example, pos_1 at (20, -10) gives a local position of (-20, 10).
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            else
            {
                if (nowCollider == cont)
                {
                    transform.localPosition += offset;
                }
            }
            // Returning to the original slot deletes the saved record and restores the position
            // cached in Awake.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }
            CheckTriggerEvent();
        }
        else
        {
            // The loose drop puts the item in the content area as a simulated body. All
            // rigidbodies in it and its children have only rotation frozen, so they fall without
            // spinning.
            transform.SetParent(cont);

            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            var grigibody2d = transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < grigibody2d.Length; i++)
            {
                grigibody2d[i].constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // Clamps the world x between checkL and checkR. An item below checkL's height is
            // lifted to checkR's height.
            if (transform.position.x < (uiController.checkL.position.x))
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > (uiController.checkR.position.x))
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.y < (uiController.checkL.position.y))
            {
                transform.position = new Vector3(transform.position.x, uiController.checkR.position.y, transform.position.z);
            }

        }

        // Releasing either fire bucket hides its "tu" child, if shown, and starts a one-second
        // fade on its Image.
        if (transform.name == "046_fireBucket_1" || transform.name == "046_fireBucket_2")
        {
            if (transform.Find("tu").gameObject.activeSelf)
            {
                transform.Find("tu").gameObject.SetActive(false);
                transform.Find("tu").GetComponent<Image>().DOFade(0, 1);
            }
        }
        DragEndSpecialHandling();
        // The drop target and the snap mode last only one drag; every drag starts again with no
        // target and isMiddle true.
        nowCollider = null;
        isMiddle = true;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {

    }
    /// <summary>
    /// 开始时的特殊处理
    /// </summary>
    public void DragBeginSpecialHandling()
    {
        print("拖拽物体："+gameObject.name +"simulated状态："+rb.simulated);
        // Item codes from characters 1–2 of the name pick extras. 24 tilts 45° and shows "fluid"
        // with physics on, so its hover can pour. 06 and 18 hide "water". 46 tilts −45° and loops
        // "sandfall", whose GUID goes into currentSound. 59 hides its "Trigger".
        if (gameObject.name.Substring(1, 2) == "24")
        {
            transform.localEulerAngles = Vector3.forward * 45;
            transform.Find("fluid").gameObject.SetActive(true);
            transform.GetComponent<Rigidbody2D>().simulated = true;
        }
        else if (gameObject.name.Substring(1, 2) == "06" || gameObject.name.Substring(1, 2) == "18")
        {
            transform.Find("water").gameObject.SetActive(false);
        }
        else if (gameObject.name.Substring(1, 2) == "46")
        {
            transform.localEulerAngles = Vector3.forward * -45;
            Util.PlayMusic("sandfall", (str) =>
            {
                this.currentSound = str;
            },1,true);
          
        }
        else if (gameObject.name.Substring(1, 2) == "59")
        {
            transform.Find("Trigger").gameObject.SetActive(false);
        }
        // Any item with a "soil" child has it hidden when picked up; TriggerEnter shows it again
        // on the soil layer.
        if (transform.Find("soil"))
        {
            transform.Find("soil").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 结束时的特殊处理
    /// </summary>
    public void DragEndSpecialHandling()
    {
        // Undoes the tilt or Trigger change made in DragBeginSpecialHandling for the same code,
        // then stops any loop such as "sandfall".
        if (gameObject.name.Substring(1, 2) == "24")
        {
            transform.localEulerAngles = Vector3.zero;
            transform.Find("fluid").gameObject.SetActive(false);
        }
        else if (gameObject.name.Substring(1, 2) == "46")
        {
            transform.localEulerAngles = Vector3.zero;
        }
        else if (gameObject.name.Substring(1, 2) == "59")
        {
            transform.Find("Trigger").gameObject.SetActive(true);
        }
        switch (type)
        {
            // For type 1, the rigidbodies stored under pos stop simulating while the container
            // settles. JumpEndEvent turns them back on after a bounce.
            case 1:
                for (int i = 0; i < pos.childCount; i++)
                {
                    if (pos.GetChild(i).GetComponent<Rigidbody2D>())
                    {
                        pos.GetChild(i).GetComponent<Rigidbody2D>().simulated = false;
                    }
                }
                break;
        }
        StopCurrentSound();
    }

    /// <summary>
    /// 触碰事件
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="colLayer"></param>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        /// 检查图层是否合法
        if (!CheckLayerRight(colLayer))
            return;
        // Only items lying loose directly under an object named "Content" react, so held or placed
        // items ignore trigger contacts.
        if (transform.parent.gameObject.name != "Content")
        {
            return;
        }
        /// 显示水
        if (colLayer == "2")//水图层
        {
            transform.Find("water").gameObject.SetActive(true);
        }
        // Layer "4" marks an item with soil. Code 41 and names starting with "055_shovel" also
        // show "sand" and play "sandFog". The length check keeps Substring(0, 10) from throwing on
        // short names.
        if (colLayer == "4" && transform.Find("soil"))//泥土图层
        {
            if (transform.name.Substring(1, 2) == "41" || (transform.name.Length > 10 && transform.name.Substring(0, 10) == "055_shovel"))
            {
                transform.Find("sand").gameObject.SetActive(true);
                transform.Find("sandFog").GetComponent<ParticleSystem>().Play();
            }
            transform.Find("soil").gameObject.SetActive(true);
        }
        // The item becomes a child of the touched object and stops. Every layer except water also
        // bounces it.
        transform.SetParent(tran);
        CheckTriggerEvent(tran);
        StopMove();
        if (colLayer != "2")
        {
            Jump();
        }
    }
    /// <summary>
    /// 停止移动
    /// </summary>
    public override void StopMove()
    {
        // Returns the item to the UI layer with zero velocity, all axes frozen and its collider
        // off, so no further contacts happen until a later drag releases it again.
        Util.PlaySoundName("Drag2");
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
    }

    /// <summary>
    /// 弹跳
    /// </summary>
    void Jump()
    {
        // The bounce is skipped while one is already running.
        if (isJump)
        {
            return;
        }
        // Before bouncing, a world y below −4.6 is raised to −4.5, and a local y below −400 under
        // cont is raised to −400.
        if (transform.position.y < -4.6f)
        {
            transform.SetPosY(-4.5f);
        }
        if ((transform.parent == cont) && (transform.localPosition.y < -400))
        {
            transform.SetLocalPosY(-400);
        }
        transform.localScale = new Vector3(1, 1, 1);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Four relative tweens: +45 over 0.2 s, −45, +15 and −15 over 0.15 s each. The net move is
        // zero and the sequence takes 0.65 s before JumpEndEvent runs and isJump clears.
        transform.DOLocalMoveY(45, 0.2f)
            .SetRelative()
            .OnComplete(() =>
            {
                transform.DOLocalMoveY(-45, 0.15f)
                    .SetRelative()
                    .OnComplete(() =>
                    {
                        transform.DOLocalMoveY(15, 0.15f).SetRelative()
                            .OnComplete(() =>
                            {
                                transform.DOLocalMoveY(-15, 0.15f).SetRelative()
                                    .OnComplete(() =>
                                    {
                                        JumpEndEvent();
                                        isJump = false;
                                    });
                            });
                    });
            });
    }

    /// <summary>
    /// 弹跳结束后的事件
    /// </summary>
    void JumpEndEvent()
    {
        switch (type)
        {
            case 1:
                // For type 1, re-enables simulation for the rigidbodies under pos with all axes
                // frozen, after DragEndSpecialHandling switched them off.
                for (int i = 0; i < pos.childCount; i++)
                {
                    if (pos.GetChild(i).GetComponent<Rigidbody2D>())
                    {
                        pos.GetChild(i).GetComponent<Rigidbody2D>().simulated = true;
                        pos.GetChild(i).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 重置位置
    /// </summary>
    public override void ResetPosition()
    {
        // Deletes the saved record under the app id and GetPreKey, clears the in-memory save state
        // and re-enables dragging.
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }
    /// <summary>
    /// 获取前一个key
    /// </summary>
    /// <returns></returns>
    string GetPreKey()
    {
        // The key is cached, so it reflects where the item was on the first successful call, and
        // later moves do not change it.
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        // Builds the path from the item up to, but not including, the first ancestor named
        // "Content". For example, "cup" under "Shelf" under "Content" gives "Shelf/cup". If
        // "Content" is not found within 20 levels, or there is no parent, the current cached value
        // is returned unchanged.
        string key = gameObject.name;
        Transform preParent = transform.parent;
        if (preParent)
        {
            for (int i = 0; i < 20; i++)
            {
                if (preParent.name != "Content")
                {
                    key = preParent.name + "/" + key;
                    preParent = preParent.parent;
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
    /// 保存位置
    /// </summary>
    public override void SavePosition()
    {
        // The saved value is "parentPath,x,y,z,siblingIndex". For example, a child of "Shelf"
        // under "Content" at (10, -5, 0) and index 2 is stored as "Shelf/,10,-5,0,2" under the key
        // from GetPreKey.
        Transform preParentKey = transform.parent;
        string keyValue = "";
        Transform parent = transform.parent;
        for (int i = 0; i < 20; i++)
        {
            if (parent.name != "Content")
            {
                keyValue = parent.name + "/" + keyValue;
                parent = parent.parent;
            }
            else
            {
                parentKey = keyValue;
                break;
            }
        }
        Vector3 pos = transform.localPosition;
        string value = string.Join(",", new string[] { parentKey, pos.x.ToString(), pos.y.ToString(), pos.z.ToString(), transform.GetSiblingIndex().ToString() });
        SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), value);

        nowParent = preParentKey;
        // When isReset is set, the record just written is deleted again and the flag is cleared.
        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }

    }
    /// <summary>
    /// 预读取位置
    /// </summary>
    public override void PreLoadPosition()
    {
    }
    /// <summary>
    /// 读取位置
    /// </summary>
    public override void LoadPosition()
    {
        // Restores the parent, local position and sibling index recorded in Awake; saved SQLite
        // values are not read here.
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }
    /// <summary>
    /// 检查触发事件
    /// </summary>
    /// <param name="tran"></param>
    public override void CheckTriggerEvent(Transform tran = null)
    {
       
    }


    /// <summary>
    /// Takes the item out of collisions and freezes it. The ladybird room drop calls this with
    /// simulation left on.
    /// </summary>
    public void LockThisGameObject(bool simulatedIsTrue = true)
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        GetComponent<Rigidbody2D>().simulated = simulatedIsTrue;
    }
    /// <summary>
    /// Undoes LockThisGameObject, giving the item a free, simulated body with its collider on.
    /// </summary>
    public void UnLockThisGameObject()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        GetComponent<Rigidbody2D>().simulated = true;
    }


    IEnumerator Pouring(Collider2D[] colls, int i)
    {
        // Dragging is turned off and the cup's collider is disabled while pouring, so no new drag
        // or hover can start. The teapot is placed 0.2 right and 0.7 above the cup in world units
        // and tilted over 0.3 s, while the cup's water fades in over 2 s.
        Util.PlaySoundName("Pouring juice");
        uiController.isDraging = false;
        drag.enabled = false;
        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
        transform.SetParent(cont);
        transform.position = colls[i].transform.position + new Vector3(0.2f, 0.7f, 0);
        transform.DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        colls[i].transform.parent.Find("water").gameObject.SetActive(true);
        colls[i].transform.parent.Find("water").GetComponent<Image>().DOFade(1, 2);
        yield return new WaitForSeconds(2);
        // After the 2-second pour, this stops any loop, hides the teapot's second child, tilts it
        // back, and restores the cup collider, its own physics and dragging.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        transform.GetChild(1).gameObject.SetActive(false);
        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.localScale = Vector3.one;
        Util.PlaySoundName("Drag2");
    }
    public void StopCurrentSound()
    {
        // Shares the stop-and-null pattern used elsewhere for the loop GUID.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }
    IEnumerator EatObj(Collider2D[] colls, int i)
    {
        // Sets the drop target to cont without snapping, so if OnEndDragAction runs after the
        // drop, the item stays in the content area where it is. The player's dragging is also
        // locked for the whole meal.
        image.raycastTarget = false;
        nowCollider = cont;
        isMiddle = false;
        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
        DragToolPlayer dragPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
        dragPlayer.drag.enabled = false;
        dragPlayer.isLocked = true;
        Vector3 pos1 = Vector3.zero;
        // The item moves to the head's world position and stops simulating while the player shows
        // emoji 0 and the eat particles.
        transform.position = colls[i].transform.position;
        if (dragPlayer.state == "sit")
        {
            pos1 += new Vector3(0, -0.25f, 0);
        }

        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0, true);

        colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
        // canEat takes precedence when both flags are set. Items with a "water" child fade each
        // active child over 2 s, waiting 1 s before hiding each one. Code 21 also loses canDrink.
        // Items without one shrink to zero over 2 s.
        if (canEat)
        {
            Util.PlayMusic("eat_cream", (str) =>
            {
                this.currentSound1 = str;
            }, 1, true);
            if (transform.Find("water"))
            {
                for (int j = 0; j < transform.Find("water").childCount; j++)
                {
                    if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2);
                        yield return new WaitForSeconds(1);
                        transform.Find("water").GetChild(j).gameObject.SetActive(false);
                    }
                }
                if (transform.name.Substring(1, 2) == "21")
                {
                    transform.GetComponent<DragToolLevel7>().canDrink = false;
                }
            }
            else
            {
                transform.DOScale(0, 2);
            }
        }
        else
        {
            // The drink path fades and hides "water", so drink-only items need that child.
            Util.PlayMusic("Drink2", (str) =>
            {
                this.currentSound = str;
            }, 1, true);
            if (transform.Find("water").gameObject.activeSelf)
            {
                transform.Find("water").GetComponent<Image>().DOFade(0, 2);
                yield return new WaitForSeconds(2);
                transform.Find("water").gameObject.SetActive(false);
            }

        }
        // After two more seconds, the eat animation is stopped with false, both loops are stopped,
        // and the player and head collider are unlocked.
        yield return new WaitForSeconds(2);
        dragPlayer.PlayEatAnim(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        if (!string.IsNullOrEmpty(currentSound1))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound1);
            currentSound1 = null;
        }
        dragPlayer.drag.enabled = true;
        dragPlayer.isLocked = false;
        image.raycastTarget = true;
        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
        // An eaten solid item goes back to its starting slot with its record deleted, still at
        // zero scale. It reappears at full scale 10 s later. An item named exactly "69" waits 10 s
        // more and resets its water tint to white.
        if (canEat && !transform.Find("water"))
        {
            ResetPosition();
            LoadPosition();
            yield return new WaitForSeconds(10);
            transform.localScale = Vector3.one;
            if (transform.name == "69")
            {
                yield return new WaitForSeconds(10);
                if (transform.Find("water"))
                {
                    transform.Find("water").GetComponent<Image>().color = Color.white;
                }

            }
            yield break;
        }
        drag.enabled = true;
        transform.SetParent(cont.transform);
        transform.SetSiblingIndex(-1);
        // Other items return to cont. The body is held kinematic and unsimulated for one frame,
        // then made dynamic and simulated with its collider on, so it falls from the head
        // position.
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
}
