/*
 * Makes one draggable item behave in this level: it can be held in a character's hand, fed or
 * given to drink at a character's head, sprayed over a body, sent back home, or dropped loose into
 * the scroll content with physics. The drag handlers cooperate through shared fields:
 * OnDropColliderAction picks a target and writes nowCollider, state and owner, and OnEndDragAction
 * then parents the item to that target, or lets it fall loose when nowCollider is null. Placement
 * is saved in SQLite under a key built from the item's path below the "Content" node. Start must
 * call PreLoadPosition before LoadPosition, because the first fills msg and nowParent and the
 * second consumes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using UnityEngine.EventSystems;
using DG.Tweening;

// 相當於DragTool的不同版本(同名引用)
public class DragToolLevel19 : DragTool
{
    bool isDraw;
    /// <summary>
    /// Stops Jump from starting a new bounce while one is still running. The last tween callback
    /// clears it, and so does the start of a drag after DOKill.
    /// </summary>
    bool isJump;
    /// <summary>
    /// Handle handed back through the Util.PlayMusic callback in CanEat. It is passed to
    /// AudioManager.StopMusicByGUID to end the looping eat or drink sound, then nulled so the sound
    /// is stopped only once.
    /// </summary>
    public string currentSound;
    public string currentSound1;

    /// <summary>
    /// Scroll content that loose items are parented to. Items knocked out of a hand also go here,
    /// and saved parent paths are resolved under it.
    /// </summary>
    Transform cont;
    Transform cont2;
    Transform cont3;

    // 讀取的存檔資料
    string[] msg;

    /// <summary>
    /// Splits ColLayers into the ColLayer array. Music later overwrites entries 0 and 1 of that
    /// array in place, so it expects at least two comma-separated layers.
    /// </summary>
    void Awake()
    {
        // 啟用碰撞
        ColLayer = ColLayers.Split(",".ToCharArray());
        
        // 獲取
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        // 原本父節點
        preParent = transform.parent;
        // 原本座標
        preLocalPositon = transform.localPosition;
        // Together with preParent and preLocalPositon, this sibling index is the default placement
        // that LoadPosition restores when nothing is saved.
        preSiblingIndex = transform.GetSiblingIndex();

        // 左側選單
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        // Its ScrollRect is switched off while the spray sequence in Music runs, so the list
        // cannot scroll under the item.
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;

        // 開啟拖曳事件
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    // Start is called before the first frame update
    void Start()
    {
        // 獲取遊戲UI控制器
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();

        // 先讀取原本座標用於清除
        PreLoadPosition();
        // 讀取當前座標放好物件
        LoadPosition();
    }

    void Update()
    {
    }

    void pricessworld()
    {
        int i = 111;
        if (i == 1 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2)
        {
        }
    }

    // 預開始拖曳是(先於OnBeginDrag()執行)
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Runs before OnBeginDragAction and clears any scale left by a tween, such as the
        // scale-to-zero in CanEat.
        transform.localScale = Vector3.one;
    }

    // 開始拖曳事件
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // 正在拖曳
        uiController.isDraging = true;

        // 禁用物理移動
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
            rb.simulated = true;
        // 禁用碰撞
 col.enabled = false;
        isJump = false;
        // Kills any running tween on the item, such as the Jump bounce or the endless water bob
        // set up in TriggerEnter. isJump is reset just above because a killed bounce never reaches
        // its final callback.
        transform.DOKill();

        // Cleared so that only a drop made during this drag can choose where the item lands in
        // OnEndDragAction.
        nowCollider = null;

        Util.PlaySoundName("Drag1");

        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // A state of "get" means the item was sitting in owner's hand, so the owner plays a
        // put-down animation: 14, 15 or 16 when sitting, and 19, 11 or 12 when standing.
        if(state == "get")
        {
            if (owner.state == "sit")
            {
                if(owner.handL.childCount == 0 && owner.handL.childCount == 0)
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

        // The item is no longer held. OnDropColliderAction sets "get" again if it lands in a hand.
        state = null;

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

        // 停止吃
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // 停止吸收
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null) ieCallBack();
        }

        // Items whose names start with "5_" show their "1_1" child while being dragged.
        // OnEndDragAction hides it again.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "5_")
        {
            transform.Find("1_1").gameObject.SetActive(true);
            Util.PlaySoundName("5 - 喷药perfume_spray");
        }
    }

    // 拖曳中事件
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {

    }

    // 碰撞器事件(這裡)
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Only an item named "51" that still has its "1_1" child reacts to hovering over a "body"
        // collider. The first match starts GiveCream and ends the scan.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if(transform.name == "51" && colls[i].transform.name == "body" && transform.Find("1_1"))
                {
                    StartCoroutine(GiveCream(colls[i].transform));
                    return;
                }
            }
        }
    }

    // 喂奶立即
    IEnumerator GiveCream(Transform target)
    {
        Util.PlaySoundName("9 - bubble（泡泡音效）");

        transform.Find("1_1").gameObject.SetActive(true);   // 開動畫

        // After this move the child is no longer under the item, so the next lookup searches for
        // it under the target.
        transform.Find("1_1").SetParent(target);    // 移動動畫至嬰兒

        // 移動至寶寶物件
        if (target.Find("1_1"))
        {
            target.Find("1_1").localPosition = new Vector3(0, -100, 0);
        }

        // Waits five seconds, then moves "1_1" back under the item. The line after this block can
        // find it again only because of that move.
        yield return new WaitForSeconds(5f);  //5當作喂奶時間

        if (target.Find("1_1"))
        {
            target.Find("1_1").SetParent(transform);    // 移動動畫至奶瓶
        }
        transform.Find("1_1").gameObject.SetActive(false);     // 關動畫
        // 移動動畫至奶瓶
        transform.Find("1_1").localPosition = new Vector3(0, 0, 0);
    }

    // 碰撞器離開事件
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        // 停止吃
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Leaving a collider hides the pDrop and Smoke effects, the same ones CheckTriggerEvent
        // turns off.
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }
        if (transform.Find("Smoke"))
        {
            transform.Find("Smoke").gameObject.SetActive(false);
        }
    }

    // 碰撞離開事件
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // 停止吃
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Checks each collider in this order: a hand (if canHand), a head (if canEat or canDrink),
        // a body for "5_" items, and finally the original parent. The first match decides the
        // outcome and returns.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // 忽略goal
                        if (colls[i].transform.parent.parent.name == "Content1") return;

                        DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // 丟掉原本物品
                        if(colls[i].transform.childCount == 1)
                        {
                            Transform child = colls[i].transform.GetChild(0);
                            child.SetParent(cont);
                            if (child.GetComponent<DragTool>())
                            {
                                DragTool tool = child.GetComponent<DragTool>();

                                // 放開物理移動
                                tool.rb.constraints = RigidbodyConstraints2D.None;
                                // 啟用碰撞
                                tool.col.enabled = true;
                                tool.rb.simulated = true;

                                tool.state = null;

                                tool.owner = null;
                                tool.nowCollider = null;
                            }
                            else if (child.GetComponent<DragToolCloth>())
                            {
                                DragToolCloth tool = child.GetComponent<DragToolCloth>();

                                // 放開物理移動
                                tool.rb.constraints = RigidbodyConstraints2D.None;
                                // 啟用碰撞
                                tool.col.enabled = true;
                                tool.rb.simulated = true;

                                tool.state = null;

                                tool.owner = null;
                                tool.NowCollider = null;
                            }
                        }

                        // OnEndDragAction parents the item to this hand and offsets it by pos_1,
                        // because state is now "get".
                        nowCollider = colls[i].transform;
                        state = "get";

                        player.getObj = transform;

                        owner = player;

                        // The item is not parented yet, so each check sees only the other hand.
                        // For example, a sitting player given an item in HandL while HandR is
                        // empty plays 15, or 17 if HandR is full. Standing players use 11, 12 and
                        // 13 in the same way.
                        if (player.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (player.handR.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(15);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(17);
                                }
                            }
                            else
                            {
                                if (player.handL.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(16);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(17);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (player.handR.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(11);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(13);
                                }
                            }
                            else
                            {
                                if (player.handL.childCount == 0)
                                {
                                    player.modelSpine.PlayAnim(12);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(13);
                                }
                            }
                        }
                        return;
                    }
                }

                if (this.canEat || this.canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        // 忽略goal
                        if (colls[i].transform.parent.parent.name == "Content1") return;

                        // Heads whose sibling "Anim" carries a BabySpine do not take food or
                        // drink.
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>()) return;

                        // A "water" container with no active child counts as empty. For example,
                        // with three children all inactive, the loop ends with j == 3 and nothing
                        // is eaten.
                        if (transform.Find("water"))
                        {
                            int j = 0;

                            j = 0;
                            for (j = 0; j < transform.Find("water").childCount; j++)
                            {
                                if (transform.Find("water").GetChild(j).gameObject.activeSelf) break;
                            }

                            if (j == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }

                        StartCoroutine(CanEat(colls[i].transform));
                        return;
                    }
                }

                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "5_" && colls[i].transform.name == "body")
                {
                    // 忽略goal
                    if (colls[i].transform.parent.parent.name == "Content1") return;

                    StartCoroutine(Music(colls[i].transform));
                    return;
                }

                // Dropping back on the original parent makes OnEndDragAction run ResetPosition and
                // LoadPosition, which puts the item back in its home slot.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    // 結束拖曳事件
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        // 正在拖曳
        uiController.isDraging = false;

        // Physics stays off while the item is placed. Only the loose-drop branch turns it back on.
        rb.simulated = false;

        // 有指定位置
        if (nowCollider != null) 
        {
            transform.SetParent(nowCollider);

            // isMiddle centres the item in its target. A held item is then shifted by its pos_1
            // child so that point sits on the hand: pos_1 at (10,-40) gives a local position of
            // (-10,40).
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;

                // 重設腳部位置
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition - new Vector3(transform.Find("pos_1").localPosition.x, transform.Find("pos_1").localPosition.y, 0);
                }
            }

            // 原本位置
            if (nowCollider == preParent)
            {
                // Deletes the saved row. With msg null, LoadPosition then restores preParent,
                // preLocalPositon and preSiblingIndex.
                ResetPosition();
                LoadPosition();
            }

            CheckTriggerEvent();
        }
        else
        {
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);

            // A loose item gets a simulated body and an active collider again. Every child body
            // keeps free movement but has its rotation frozen.
            rb.simulated = true;
            col.enabled = true;

            Rigidbody2D[] rs = transform.GetComponentsInChildren<Rigidbody2D>();
            foreach (Rigidbody2D r in rs)
            {
                r.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // 不能超過左側選單
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }

            // 不能超過右側螢幕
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

        // Hides the spray child that OnBeginDragAction showed for "5_" items.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "5_")
        {
            transform.Find("1_1").gameObject.SetActive(false);
        }

        nowCollider = null;
        // isMiddle is reset to true. CanEat clears it for a single drop so the item keeps its
        // place at the head instead of being centred.
        isMiddle = true;
    }

    // 觸發器事件(碰撞)
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        // When CheckLayerRight rejects the layer, only layer "99" is handled. The item attaches to
        // the trigger's parent, stops, shows the water effect and gets an "sw" child. Any other
        // rejected layer is ignored.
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
                    // Builds "sw" from uiController's template the first time. Its "1" part is
                    // made 20 wider than the item and half its height, and its "line" part 10
                    // wider.
                    GameObject o = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);
                    o.gameObject.name = "sw";
                    o.transform.SetParent(transform);
                    o.transform.localScale = Vector3.one;
                    o.transform.localEulerAngles = Vector3.zero;
                    o.transform.localPosition = Vector3.zero;

                    o.gameObject.SetActive(true);

                    o.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width+ 20);
                    o.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);

                    o.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }

                // Bobs the item 20 units down and back, 2 seconds each way, forever, until DOKill
                // in OnBeginDragAction.
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        // An accepted layer moves the item under the trigger's parent. CheckTriggerEvent is given
        // the trigger so it checks that parent, then the item stops and bounces once.
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();

    }

    // 停止移動
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2");

        // Back on the UI layer with velocity zeroed, body frozen and collider off, the item rests
        // where it landed. The "s" marker is shown.
        gameObject.layer = LayerMask.NameToLayer("UI");

        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;

        if (transform.Find("s"))
        {
            transform.Find("s").gameObject.SetActive(true);
        }
    }

    // 彈跳
    void Jump()
    {
        // Returns early so overlapping bounces cannot stack their relative offsets.
        if (isJump) return;

        // Pulls items that landed too low up before bouncing. A world y below -4.6 becomes -4, and
        // a local y in cont below -600 becomes -500.
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4f);
        }

        if (transform.parent == cont && transform.localPosition.y < -600)
        {
            transform.SetLocalPosY(-500);
        }

        transform.localScale = new Vector3(1, 1, 1);

        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Four chained relative moves, +45, -45, +15 and -15, add up to zero. The item ends where
        // it started after 0.65 seconds, and isJump is cleared.
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(
            () =>
            {
                transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(
                () =>
                {
                    transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(
                        () =>
                        {
                            transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(
                                () =>
                                {
                                    isJump = false;
                                }
                                );
                        }
                        );
                }
                );
            }
            );
    }

    public override void ResetPosition()
    {
        // 重設
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId,GetPreKey());
        // Clearing msg and nowParent makes the next LoadPosition use the default placement. Drag
        // is re-enabled because CanEat and Music turn it off.
        msg = null;
        nowParent = null;

        drag.enabled = true;
    }

    // 操作鍵
    string preKey;
    // 父節點的名子
    string parentKey;
    // 獲取操作鍵
    string GetPreKey()
    {
        // The key is worked out once and cached. It is the chain of names from below the "Content"
        // ancestor down to this item: item "51" under "Shelf" under Content gives "Shelf/51".
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }

        string name = gameObject.name;
        Transform tra = transform.parent;

        if (tra )
        {
            // Walks up at most 20 levels. The key is cached only when a "Content" ancestor is
            // reached. Otherwise, or with no parent, the current preKey is returned.
            for (int i = 0; i < 20; i++)
            {
                if (tra.name != "Content")
                {
                    name = tra.name + "/" + name;
                    tra = tra.parent;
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

    // 當前所處的父層
    Transform nowParent;

    // 保存座標
    public override void SavePosition()
    {
        Transform tran = transform.parent;

        string p = "";

        Transform tran2 = transform.parent;

        // Builds the parent's path with a trailing slash: parent "Table" under "Room" under
        // Content gives "Room/Table/". If the parent is Content itself, the path is empty. If no
        // Content is found within 20 levels, parentKey keeps its earlier value.
        for (int i = 0; i < 20; i++)
        {
            if (tran2.name != "Content")
            {
                p = tran2.name + "/" + p;
                tran2 = tran2.parent;
            }
            else
            {
                parentKey = p;
                break;
            }
        }

        // 構成元素
        Vector3 loc = transform.localPosition;
        // The record looks like "Room/Table/,12.5,-30,0,3": the parent path, then local x, y and
        // z, then the sibling index. Invariant culture keeps decimals as '.' so they cannot clash
        // with the ',' separator.
        string[] sArray = new string[] { parentKey, loc.x.ToString(CultureInfo.InvariantCulture), loc.y.ToString(CultureInfo.InvariantCulture), loc.z.ToString(CultureInfo.InvariantCulture), transform.GetSiblingIndex().ToString() };
        string s = string.Join(",", sArray);

        SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), s);
        nowParent = tran;

        // When isReset is set, the row just written is deleted straight away and the flag is
        // cleared, so this save does not last.
        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }
    }

    // 讀取原始父節點
    public override void PreLoadPosition()
    {
        // Reads the saved record. Field 0 is resolved under cont, and the whole array is kept in
        // msg for LoadPosition.
        string value = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, GetPreKey());
        if (!string.IsNullOrEmpty(value))
        {
            msg = value.Split(",".ToCharArray());
            nowParent = cont.Find(msg[0]);
        }


        // A separate entry keyed by the bare object name. A value of "water" makes the water image
        // fully opaque white.
        string v = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name);
        if (v == "water")
        {
            transform.Find("water").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

    }

    // 讀取放置點
    public override void LoadPosition()
    {
        // A saved record must have five fields: parent, x, y, z and sibling index. The numbers are
        // parsed with the same invariant culture used to write them.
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
        // The item is always activated, and its trigger effects are re-checked at its new parent.
        gameObject.SetActive(true);

        CheckTriggerEvent();
    }

    // 操作觸發器事件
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

        // When a trigger is passed in, the parent of that trigger is checked, which is where
        // TriggerEnter has just moved the item. Otherwise the item's own parent is checked.
        Transform parent = tran == null ? transform.parent : tran.parent;

        // 播放塗藥膏
        if (transform.name == "101" && parent.name == "xue")
        {
            // Item "101" resting under a node named "xue" shows its "sp" child.
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    // 噴霧動畫
    IEnumerator Music(Transform target)
    {
        // 暫停碰撞層
        transform.GetComponent<DragToolLevel19>().ColLayers = "";
        // ColLayer is the array split in Awake. Setting ColLayers does not split it again, so
        // entries 0 and 1 are blanked directly to stop collisions during the spray.
        string[] layers = transform.GetComponent<DragToolLevel19>().ColLayer;
        layers[0] = "";
        layers[1] = "";

        // Locks the item, the target's collider and drag, the scroll view and the "people" menu
        // button for the length of the animation.
        col.enabled = false;
        transform.GetComponent<Rigidbody2D>().gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;

        target.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        target.parent.GetComponent<UGUIDrag>().enabled = false;
        transform.GetComponent<Rigidbody2D>().gravityScale = 0;

        transform.position = target.position + new Vector3(0, 0, 0);
        uiController.Menu.Find("people").GetComponent<Button>().enabled = false;

        // Both points are read after the item snaps onto the target, so they are world positions
        // around the target.
        Vector3 leftPosition = transform.Find("LeftPos").position;
        Vector3 rightPosition = transform.Find("RightPos").position;

        // Jumps to the left point with "1_1" shown, moves right for 1 second, swaps to "1_2", and
        // moves back left for 1 second. Then "1_2" is hidden and the menu button is enabled again.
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
                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                });
            });
        });

        // The two seconds match the two one-second moves, so everything is unlocked and gravity
        // comes back just as the sweep ends.
        yield return new WaitForSeconds(2);

        transform.GetComponent<Rigidbody2D>().gravityScale = 1;
        Util.PlaySoundName("eye wink");
        target.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

        target.parent.GetComponent<UGUIDrag>().enabled = true;
        target.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;

        rb.simulated = true;
        col.enabled = true;
        image.raycastTarget = true;
        drag.enabled = true;
        transform.GetComponent<Rigidbody2D>().gravityScale = 1;

        // 還原碰撞層
        transform.GetComponent<DragToolLevel19>().ColLayers = "0,1";
        string[] layers2 = transform.GetComponent<DragToolLevel19>().ColLayer;
        layers2[0] = "0";
        layers2[1] = "1";
    }

    bool IsSaoMiao = false;
    IEnumerator CanEat(Transform target)
    {
        image.raycastTarget = false;

        // A following OnEndDragAction then parents the item into cont without centring it, which
        // leaves it where it is placed at the head below.
        nowCollider = cont;
        isMiddle = false;

        target.GetComponent<BoxCollider2D>().enabled = false;

        DragToolPlayer player = target.parent.GetComponent<DragToolPlayer>();
        player.drag.enabled = false;

        // The player's own drag is disabled and the player is locked until eating ends.
        player.isLocked = true;

        Vector3 addPos = Vector3.zero;

        // addPos shifts the item so its "pos" child lands on the head. If "pos" is 0.3 below the
        // pivot, addPos is (0,0.3). A sitting player lowers it by another 0.15.
        if (transform.Find("pos"))
        {
            addPos = transform.position - transform.Find("pos").position;
        }

        if (player.state == "sit")
        {
            addPos += new Vector3(0, -0.15f, 0);
        }

        transform.position = target.position + addPos;

        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;

        // 播放表情
        target.parent.GetComponent<DragToolPlayer>().PlayEmoji(0, true);
        // 吃東西的粒子
        target.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();

        if (canEat)
        {
            // The looping sound's handle arrives through the callback into currentSound, so the
            // drag and collider handlers can stop it too.
            Util.PlayMusic("eat_cream", (str) => { currentSound = str; }, 1, true);

            // 有泡泡
            if (transform.Find("water"))
            {
                // Food with "water" fades that image out over 2 seconds. Other food shrinks to
                // scale zero, and OnPrevBeginDragAction or the 10-second wait below brings the
                // scale back.
                transform.Find("water").GetComponent<Image>().DOFade(0, 2);
            }
            else
            {
                // 需要先吸收
                transform.DOScale(0, 2);
            }
        }
        else
        {
            if(transform.name != "22" && transform.name != "23")
                Util.PlayMusic("Drink2",(str) => { currentSound = str; }, 1, true);
            else
                Util.PlayMusic("eat_cream", (str) => { currentSound = str; }, 1, true);

            if (transform.Find("water"))
            {
                // Each active water child fades over 2 seconds, waits 1 second, then is switched
                // off. Three active children add 3 seconds before the final wait.
                for (int i = 0; i < transform.Find("water").childCount; i++)
                {
                    if (!transform.Find("water").GetChild(i).gameObject.activeSelf) continue;

                    transform.Find("water").GetChild(i).GetComponent<Image>().DOFade(0, 2);
                    yield return new WaitForSeconds(1);
                    transform.Find("water").GetChild(i).gameObject.SetActive(false);

                }
            }
        }

        // 等待吃完
        yield return new WaitForSeconds(2);

        player.PlayEatAnim(false);
        // 停止吃
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        player.drag.enabled = true;
        player.isLocked = false;
        image.raycastTarget = true;

        // The head's collider, the player's drag and the item's raycast are all restored before
        // the food or drink is refilled.
        target.GetComponent<BoxCollider2D>().enabled = true;

        // 還原吃的
        if (canEat)
        {
            // Food goes back to its home slot, because ResetPosition clears the save before
            // LoadPosition, and reappears 10 seconds later at full scale.
            ResetPosition();
            LoadPosition();

            yield return new WaitForSeconds(10);
            // 重新出現
            transform.localScale = Vector3.one;

            if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().color = Color.white;
            }
        }
        else
        {
            // A drink is left loose in cont with a dynamic, simulated body, so it falls like any
            // dropped item.
            drag.enabled = true;
            transform.SetParent(cont.transform);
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

            Util.PlaySoundName("Drag2");

            // After 10 seconds only the first water child is switched back on. It fades from the
            // alpha 0 left by the drink fade back to full over 2 seconds.
            if (transform.Find("water")) {
                yield return new WaitForSeconds(10);
                // 重新出現
                transform.Find("water").GetChild(0).gameObject.SetActive(true);

                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
            }
        }
    }
}
