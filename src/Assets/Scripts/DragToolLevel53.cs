/*
 * Drives one draggable item in a UGUI scene. Awake subscribes to the UGUIDrag events, and through
 * one drag those handlers share the DragTool fields nowCollider, state, owner and isMiddle.
 * OnBeginDragAction detaches the item from whatever held it and freezes its physics.
 * OnDropColliderAction walks the colliders under the pointer and, by the item's name prefix and
 * the target's name, either picks a slot as nowCollider or starts a side action such as eating,
 * pouring or filling. OnEndDragAction then parents the item to that slot, or drops it into the
 * scroll content with physics on. Items that later touch an accepted layer land through
 * TriggerEnter, which stops motion and plays a short bounce; a saved per-item flag in SQLite,
 * keyed by app id and item name, decides whether Start restores a saved position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using SQLiteExtension;
using System;

//挂在可拖动的物体上的脚本，用于操作相关逻辑
public class DragToolLevel53 : DragTool
{
    /// <summary>
    /// Guards Jump so a second landing during the bounce tweens does not start another bounce; it
    /// is cleared in OnBeginDragAction and when the last bounce tween finishes.
    /// </summary>
    private bool isJump;

    /// <summary>
    /// Handle that Util.PlayMusic hands back through its callback for the eat or drink sound; it is
    /// stopped with StopMusicByGUID and set to null on begin drag, hover out, drop and at the end
    /// of EatObj.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Separate handle for the pouring sound started by MakeJuice, so stopping currentSound
    /// elsewhere does not cut it off and the reverse.
    /// </summary>
    public string currentSound1;

    /// <summary>
    /// Scroll view content that free items live in; items with no slot are parented here, and Jump
    /// clamps positions only when the parent is this transform.
    /// </summary>
    private Transform cont;


    /// <summary>
    /// Set to null by ResetPosition together with nowParent.
    /// </summary>
    string[] msg;
    private Transform nowParent;
    /// <summary>
    /// Caches the hierarchy path built by GetPreKey; once it is non-empty it is returned as is, so
    /// later reparenting does not change the saved key.
    /// </summary>
    string preKey;
    string parentKey;

    /// <summary>
    /// Caches components plus the starting parent, local position and sibling index; these pre
    /// values are what OnEndDragAction and EatObj use to put the item back where it started. The
    /// handlers are subscribed here so they exist before any drag can begin. GameObject.Find
    /// returns null when the content path is missing, and reading .transform then throws.
    /// </summary>
    void Awake()
    {
        // The comma-separated ColLayers string becomes the ColLayer array.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<UnityEngine.UI.Image>();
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

    /// <summary>
    /// Looks up the UIController, whose AppId keys every SQLite value this script reads or writes.
    /// The "&lt;name&gt;_drag" flag defaults to false; it is set back to false when the item is
    /// trashed or eaten away, so only items still flagged get their position restored.
    /// </summary>
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        if (SQLite.Instance.GetValue(uiController.AppId, this.transform.name + "_drag", false))
        {
            LoadPosition();
        }
    }

    //辅助解决任务物品在碗中的正确而显示
    void Update()
    {
        // Re-applies the pivot every frame from the parent name and rect height, so an item
        // resting in PlateRoom or BasketRoom1 keeps the anchor chosen when it was dropped, even
        // though OnBeginDragAction resets the pivot to the centre.
        if (canEat)
        {
            // Same exclusion list as the PlateRoom branch in OnDropColliderAction: item "22" and
            // the 2_, 32_ and 51_ families keep their own pivot.
            if (transform.name != "22" && !transform.name.StartsWith("2_") && !transform.name.StartsWith("32_") && !transform.name.StartsWith("51_"))
            {
                if (transform.parent.name == "PlateRoom")
                {
                    if (transform.GetComponent<RectTransform>().rect.height >= 80)
                    {
                        transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.3f);
                    }
                }
            }
        }

        // In BasketRoom1 the pivot depends on height, for example 40 gives y 1.1, 60 gives 0.8 and
        // 90 gives 0.6; items with a PackCandy child always get 1.1.
        if (this.canEat || this.transform.Find("PackCandy"))
        {
            if (transform.name != "22" && transform.parent.name == "BasketRoom1")
            {
                if (transform.GetComponent<RectTransform>().rect.height <= 50 || transform.Find("PackCandy"))
                {
                    transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.1f);
                }
                else if (transform.GetComponent<RectTransform>().rect.height > 50 && transform.GetComponent<RectTransform>().rect.height < 80)
                {
                    transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.8f);
                }
                else if (transform.GetComponent<RectTransform>().rect.height >= 80)
                {
                    transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.6f);
                }
            }
        }

        // Forces scale back to 1 except under DragParent, Head or trash, so the shrink tweens
        // started on the trash and eat paths are not undone each frame.
        if (this.transform.parent.name != "DragParent" && this.transform.parent.name != "Head" && this.transform.parent.name != "trash")
        {
            if (this.transform.localScale != new Vector3(1, 1, 1))
            {
                this.transform.localScale = new Vector3(1, 1, 1);
            }
        }

    }

    /// <summary>
    /// Resets scale before the drag begins, so an item picked up while shrunk or bobbing starts the
    /// drag at full size.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Puts the item into drag mode and undoes whatever its previous place had done to it: holder
    /// state, effect children, sounds, tilt and pivot.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        uiController.isDraging = true;
        // Physics is frozen and the collider turned off while the pointer moves the item;
        // OnEndDragAction turns them back on only when no target catches the item.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills running tweens on the transform, including the bounce from Jump and the endless
        // water bob from TriggerEnter; isJump is cleared just before so the next landing can
        // bounce again.
        transform.DOKill();
        // Cleared so that only a drop during this drag can choose a target.
        nowCollider = null;

        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // State "get" is set by the hand branch of OnDropColliderAction and marks an item held by
        // a player; the holder plays a release animation chosen by its sit state and by which hand
        // still has a child.
        if (state == "get") // 说明是被玩家拿着拖拽 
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
        // The item no longer counts as held once the drag has started.
        state = null;
        // Hides the marker children shown on landing, in water or on special parents, and shows
        // the drag effect that OnEndDragAction hides again.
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
        // Stops any eat or drink sound still playing from an earlier EatObj.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // A coroutine stored in the base field ie is stopped and its callback run, so its end
        // effects happen now rather than never.
        if (ie != null || ieCallBack != null)
        {
            this.StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }
        // Rotates the first child of a 32_ item back to 0 over 0.1 s, undoing the -60 tilt it gets
        // when dropped on ShelfRoom1, 3 or 5.
        if (transform.name.StartsWith("32_"))
        {
            this.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        }
        // Lifting 54_2 frees a 54_3 sibling still at that exact local position in the previous
        // parent: collider on, constraints cleared, moved into cont on the drag layer so it can
        // fall on its own.
        if (transform.name == "54_2")
        {
            if (preParent.Find("54_3") && preParent.Find("54_3").localPosition == new Vector3(30, 99, 0))
            {
                DragTool dt = preParent.Find("54_3").GetComponent<DragTool>();
                dt.col.enabled = true;
                dt.rb.constraints = RigidbodyConstraints2D.None;
                dt.rb.simulated = true;
                dt.transform.localScale = Vector3.one;
                dt.transform.SetParent(cont);
                dt.gameObject.layer = LayerMask.NameToLayer("DragLayer");
            }
        }
        // Same release rule for 55_2 and a 55_3 sibling at its own fixed position.
        if (transform.name == "55_2")
        {
            if (preParent.Find("55_3") && preParent.Find("55_3").localPosition == new Vector3(167, 91, 0))
            {
                DragTool dt = preParent.Find("55_3").GetComponent<DragTool>();
                dt.col.enabled = true;
                dt.rb.constraints = RigidbodyConstraints2D.None;
                dt.rb.simulated = true;
                dt.transform.localScale = Vector3.one;
                dt.transform.SetParent(cont);
                dt.gameObject.layer = LayerMask.NameToLayer("DragLayer");
            }
        }
        // The pivot goes back to the centre while dragging; the plate and basket branches and
        // Update set offset pivots again after the drop.
        if (transform.GetComponent<RectTransform>().pivot != new Vector2(0.5f, 0.5f))
        {
            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

    //拖拽物经过某物体
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // A 51_ item over PopCol fades in its first water child over 2 s, unless that
                // child is already on or any of its own PopRoom1 to PopRoom3 children holds
                // something.
                if (transform.name.StartsWith("51_") && !transform.Find("water").GetChild(0).gameObject.activeSelf && colls[i].transform.name == "PopCol")
                {
                    if ((transform.Find("PopRoom1") && transform.Find("PopRoom1").childCount != 0) || (transform.Find("PopRoom2") && transform.Find("PopRoom2").childCount != 0) || (transform.Find("PopRoom3") && transform.Find("PopRoom3").childCount != 0))
                        return;
                    Util.PlaySoundName("Pour Cereal");
                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                    return;
                }
                // Over IceCol2 a 61_ item with no active scoop shows one of its first four ice
                // children; Random.Range with ints excludes the upper bound, so the index is 0 to
                // 3.
                if (transform.name.StartsWith("61_") && colls[i].transform.name == "IceCol2")
                {
                    for (int j = 0; j < transform.Find("ice").childCount; j++)
                    {
                        if (transform.Find("ice").GetChild(j).gameObject.activeSelf)
                        {
                            return;
                        }
                    }
                    Util.PlaySoundName("Spoon ice cream");
                    int random = UnityEngine.Random.Range(0, 4);
                    transform.Find("ice").GetChild(random).gameObject.SetActive(true);
                    transform.Find("ice").GetChild(random).GetComponent<Image>().DOFade(1, 2);
                    return;
                }
                // IceCol1 adds the ice1 layer only after at least one scoop is shown and ice1 is
                // still off, so the order is IceCol2 first, then IceCol1.
                if (transform.name.StartsWith("61_") && colls[i].transform.name == "IceCol1")
                {
                    if (!transform.Find("ice").GetChild(0).gameObject.activeSelf && !transform.Find("ice").GetChild(1).gameObject.activeSelf && !transform.Find("ice").GetChild(2).gameObject.activeSelf && !transform.Find("ice").GetChild(3).gameObject.activeSelf)
                    {
                        return;
                    }
                    if (transform.Find("ice1").gameObject.activeSelf)
                    {
                        return;
                    }

                    Util.PlaySoundName("Pour cereal");
                    transform.Find("ice1").gameObject.SetActive(true);
                    transform.Find("ice1").GetComponent<Image>().DOFade(1, 2);
                    return;
                }
            }
        }
    }

    //拖拽物离开某物体
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        // Leaving a collider stops the hover sound and hides the pour and smoke children that
        // hover effects may have shown.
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

    //拖拽物在某物体上释放时
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        for (int i = 0; i < colls.Length; i++)
        {
            // Unity's bool conversion skips destroyed colliders.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (canHand)
                {
                    //手部
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        if (colls[i].transform.childCount == 1)
                        {
                            var origin = colls[i].transform.GetChild(0);
                            origin.SetParent(cont);
                            if (origin.GetComponent<DragTool>())
                            {
                                DragTool otherdt = origin.GetComponent<DragTool>();
                                otherdt.rb.constraints = RigidbodyConstraints2D.None;
                                otherdt.col.enabled = true;
                                otherdt.rb.simulated = true;
                                otherdt.state = null;
                                otherdt.owner = null;
                                otherdt.nowCollider = null;
                            }
                            else if (origin.GetComponent<DragToolDeco>())
                            {
                                DragToolDeco otherdt = origin.GetComponent<DragToolDeco>();
                                otherdt.rb.constraints = RigidbodyConstraints2D.None;
                                otherdt.col.enabled = true;
                                otherdt.rb.simulated = true;
                                otherdt.state = null;
                                otherdt.owner = null;
                                otherdt.NowCollider = null;
                            }
                        }
                        nowCollider = colls[i].transform;
                        state = "get";
                        player.getObj = transform;
                        owner = player;
                        // Hand child counts are read before OnEndDragAction parents this item, so
                        // "other hand empty" picks the one-hand animation and a full other hand
                        // picks the two-hand one, separately for sitting and not sitting.
                        if (player.state == "sit")
                        {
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
                        return;
                    }
                }
                if (canEat || canDrink)
                {
                    // An item with a water child can be consumed only if some water child is
                    // active; with three children all off, the loop ends at cur 3 and the drop is
                    // ignored.
                    if (colls[i].transform.name == "Head")
                    {
                        if (transform.Find("water"))
                        {
                            var cur = 0;
                            //判断里面的果冻能不能吃
                            for (cur = 0; cur < transform.Find("water").childCount; cur++)
                            {
                                if (transform.Find("water").GetChild(cur).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            if (cur == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }

                        //吃了就丢弃
                        StartCoroutine(EatObj(colls[i].transform));

                        return;
                    }
                }
                if (transform.name.StartsWith("2_") && colls[i].transform.name.StartsWith("CandyRoom"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                if (transform.name.StartsWith("11_") && colls[i].transform.name.StartsWith("flower"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                // Unlike most branches this one has no return, so the checks below and later
                // colliders still run after the item is marked for the trash.
                if (colls[i].transform.name == "trash")
                {
                    drag.enabled = false;//禁用拖拽
                    nowCollider = colls[i].transform;
                    // The item shrinks to zero over 2 s, and then its saved drag flag is cleared,
                    // so Start will not restore it.
                    transform.DOScale(0f, 2).OnComplete(() =>
                   {
                       SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false); //删除挂件即取消挂件的拖拽
                   });

                    //垃圾桶开门音
                    Util.PlaySoundName("Open trash bin");
                }
                // Shelf slots accept one item each; odd-numbered rooms tilt the item's first child
                // to -60.
                if (transform.name.StartsWith("32_") && colls[i].transform.name.StartsWith("ShelfRoom"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    if (colls[i].transform.name == "ShelfRoom1" || colls[i].transform.name == "ShelfRoom3" || colls[i].transform.name == "ShelfRoom5")
                    {
                        this.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -60), 0.1f);
                    }
                    return;
                }
                // Dispensers for the 28_, 54_ and 55_ families.
                if (transform.name.StartsWith("28_") || transform.name.StartsWith("54_") || transform.name.StartsWith("55_"))
                {
                    if (colls[i].transform.name.StartsWith("MachineRoom"))
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        drag.enabled = false;//禁用拖拽
                        // "MachineRoom" has 11 letters, so the twelfth character is the room
                        // number: MachineRoom2 gives temp "2" and temp1 2. A name without that
                        // digit makes Substring or int.Parse throw.
                        var temp = colls[i].transform.name.Substring(11, 1);
                        int temp1 = int.Parse(temp);
                        Util.PlaySoundName("Pour Cereal");
                        if (transform.Find("up"))
                        {
                            transform.Find("up").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
                        }
                        //放下东西
                        colls[i].transform.parent.parent.Find("Drop").Find(temp).DOLocalMoveY(-7, 1, false).OnComplete(() =>
                        {
                            colls[i].transform.parent.parent.Find("Drop").Find(temp).localPosition = new Vector3(colls[i].transform.parent.parent.Find("Drop").Find(temp).localPosition.x, 60, 0);
                            //判断物品类型
                            var ob = transform.Find("PackCandy").GetChild(temp1 - 1).gameObject;
                            GameObject New = Instantiate(ob, ob.GetComponent<DragToolLevel53>().preParent);
                            New.transform.Find("1").gameObject.SetActive(true);
                            New.transform.Find("1").GetComponent<Image>().DOFade(1, 2).OnComplete(() =>
                            {
                                if (transform.Find("up"))
                                {
                                    transform.Find("up").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                                }
                                // The clone becomes clickable only after its "1" layer has faded
                                // in, and the spout child rotates back at the same moment.
                                New.GetComponent<Image>().raycastTarget = true;
                            });
                            // Dragging and physics resume only after the dispense tween, which is
                            // why drag was turned off above.
                            drag.enabled = true;
                            transform.GetComponent<Rigidbody2D>().simulated = true;
                        });
                        return;
                    }
                }
                if (transform.name.StartsWith("43_") && colls[i].transform.name.StartsWith("BonbonRoom"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                // Each 51_ container refuses one of the three PopRooms and any room whose parent's
                // first water child is already on. GetPopByNewal turns physics back on 0.2 s after
                // OnEndDragAction turns it off.
                if (transform.name == "51_1" && (colls[i].transform.name == "PopRoom2" || colls[i].transform.name == "PopRoom3"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    StartCoroutine(GetPopByNewal());
                    return;
                }
                if (transform.name == "51_2" && (colls[i].transform.name == "PopRoom1" || colls[i].transform.name == "PopRoom3"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    StartCoroutine(GetPopByBigTall());
                    return;
                }
                if (transform.name == "51_3" && (colls[i].transform.name == "PopRoom1" || colls[i].transform.name == "PopRoom2"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    StartCoroutine(GetPopByBox());
                    return;
                }
                // A 53_ cup is filled only when the JuiceRoom is empty and every one of its own
                // water children is off, so a cup that already holds juice cannot take more.
                if (transform.name.StartsWith("53_") && colls[i].transform.name.StartsWith("JuiceRoom"))
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    for (int j = 0; j < transform.Find("water").childCount; j++)
                    {
                        if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                        {
                            return;
                        }
                    }
                    nowCollider = colls[i].transform;
                    StartCoroutine(MakeJuice(colls[i].transform));
                    return;
                }
                // Inserting a card rotates its first child to 0, clones TicketRoom/6_1 and raises
                // the clone 50 units over 0.5 s. Any ticket already sitting at local (0, 50, 0)
                // from an earlier insert is released into cont as a free item.
                if (transform.name == "37_1" || transform.name == "37_2")
                {
                    if (colls[i].transform.name == "CardRoom")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }

                        Util.PlaySoundName("Credit Card Insert In Machine");
                        nowCollider = colls[i].transform;
                        this.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        GameObject New = Instantiate(colls[i].transform.parent.Find("TicketRoom").Find("6_1").gameObject, colls[i].transform.parent.Find("TicketRoom"));
                        New.GetComponent<Image>().raycastTarget = true;
                        New.transform.DOLocalMoveY(50, 0.5f, false).SetRelative().SetEase(Ease.InOutSine).SetLoops(0, LoopType.Yoyo);
                        for (int j = 0; j < colls[i].transform.parent.Find("TicketRoom").childCount; j++)
                        {
                            if (colls[i].transform.parent.Find("TicketRoom").GetChild(j).localPosition == new Vector3(0, 50, 0))
                            {
                                DragTool dt = colls[i].transform.parent.Find("TicketRoom").GetChild(j).GetComponent<DragTool>();
                                dt.col.enabled = true;
                                dt.rb.constraints = RigidbodyConstraints2D.None;
                                dt.rb.simulated = true;
                                dt.transform.localScale = Vector3.one;
                                dt.transform.SetParent(cont);
                                dt.gameObject.layer = LayerMask.NameToLayer("DragLayer");
                            }
                        }
                        return;
                    }
                }
                // Baskets, plates, boxes and BasketRoom1 cap at five children; a sixth drop
                // returns with no target.
                if (canEat && transform.name != "22" && colls[i].transform.name == "BasketRoom")
                {
                    if (colls[i].transform.childCount >= 5)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                if (canEat && transform.name != "22" && !transform.name.StartsWith("2_") && !transform.name.StartsWith("32_") && !transform.name.StartsWith("51_"))
                {
                    if (colls[i].transform.name == "PlateRoom")
                    {
                        if (colls[i].transform.childCount >= 5)
                        {
                            return;
                        }
                        if (transform.GetComponent<RectTransform>().rect.height >= 80)
                        {
                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.3f);
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                // BoxRoom only takes back items that started in a BoxRoom.
                if (preParent.name == "BoxRoom" && colls[i].transform.name == "BoxRoom")
                {
                    if (colls[i].transform.childCount >= 5)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                // Pivot rule matches Update, so the item sits at the same anchor from the moment
                // it is dropped.
                if (canEat || transform.Find("PackCandy"))
                {
                    if (transform.name != "22" && colls[i].transform.name == "BasketRoom1")
                    {
                        if (colls[i].transform.childCount >= 5)
                        {
                            return;
                        }
                        if (transform.GetComponent<RectTransform>().rect.height <= 50 || transform.Find("PackCandy"))
                        {
                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.1f);
                        }
                        else if (transform.GetComponent<RectTransform>().rect.height > 50 && transform.GetComponent<RectTransform>().rect.height < 80)
                        {
                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.8f);
                        }
                        else if (transform.GetComponent<RectTransform>().rect.height >= 80)
                        {
                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.6f);
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                if (transform.name.StartsWith("27_") && colls[i].transform.name == "PackCandy")
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                // Dropping on the starting parent targets it again; 51_ items get no target here
                // and fall into cont instead.
                if (colls[i].transform == preParent) // 说明拖拽物没有走到别的合适的物体上
                {
                    if (transform.name.StartsWith("51_"))
                    {
                        return;
                    }
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    //拖拽物在某物体上停止拖拽时
    public override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        rb.simulated = false;
        // With a target the item is parented to it; with isMiddle true it is centred at local
        // zero, and a held item with pos_1 is shifted by minus that offset, so pos_1 at (10, -20)
        // puts the item at (-10, 20) and its grip lands on the hand.
        if (nowCollider != null) // 说明存在可更换的地方 此处判断可更换的地方是否是之前待的地方 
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
            // Returning home overrides the centring with the exact saved local position and
            // sibling index.
            if (nowCollider == preParent)
            {
                transform.localPosition = GetComponent<DragToolLevel53>().preLocalPositon;
                var count = GetComponent<DragToolLevel53>().preSiblingIndex;
                transform.SetSiblingIndex(count);
            }
            CheckTriggerEvent();
            SaveChildrenPosition();
        }
        else // 说明不存在可更换的地方
        {
            // With no target the item falls in cont with collider on and child bodies free except
            // for rotation.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (Rigidbody2D cr in GetComponentsInChildren<Rigidbody2D>())
            {
                cr.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // World x is clamped between checkL and checkR; items from open_1 get 0.7 more room on
            // the right, so with checkR at 3 an item at 3.5 stays and one at 4 moves to 3.7.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x && preParent.name != "open_1")
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x + 0.7f && preParent.name == "open_1")
            {
                transform.position = new Vector3(uiController.checkR.position.x + 0.7f, transform.position.y, transform.position.z);
            }
        }
        if (transform.Find("dragEffect"))
        {
            if (GetComponentInChildren<Particle2DUGUI>())
            {
                GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        // isMiddle is set to false only by EatObj, so it is reset here for the next drag.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Handles landing on a collider. A rejected layer "99" makes the item float and bob; an
    /// accepted layer parents it to that collider's parent, then stops, bounces and saves it.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            //非拖拽物
            if (colLayer == "99") //水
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
                    // With no sw child, the sw template from UIController is cloned and sized to
                    // the item: a 100 by 80 item gets a 120 by 40 "1" part and a 110 wide line.
                    GameObject ob = GameObject.Instantiate<GameObject>(uiController.transform.Find("sw").gameObject);
                    ob.gameObject.name = "sw";
                    ob.transform.SetParent(transform);
                    ob.transform.localScale = Vector3.one;
                    ob.transform.localEulerAngles = Vector3.zero;
                    ob.transform.localPosition = Vector3.zero;
                    ob.gameObject.SetActive(true);
                    ob.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    ob.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    ob.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }
                // The bob is relative and yoyo with infinite loops, so it runs until
                // OnBeginDragAction kills the tweens.
                transform.DOLocalMoveY(-20, 2, false).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
        }
        else
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.SetParent(tran.parent);
            // Passes the trigger collider, so CheckTriggerEvent tests the collider's parent rather
            // than the item's old parent.
            CheckTriggerEvent(tran);
            StopMove();
            Jump();
            SaveChildrenPosition();
        }
    }


    /// <summary>
    /// Ends free motion: UI layer, zero velocity, frozen body and collider off, so the item stays
    /// where it landed until the next drag.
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
    /// Clamps a landing position, then plays a relative bounce of +45, -45, +15 and -15 that ends
    /// where it started.
    /// </summary>
    private void Jump()
    {
        if (isJump)
        {
            return;
        }
        // World y below -4.6 is raised to -4.5.
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }
        // Inside cont, local y under -430 becomes -430; x in (-1400, -1080) moves to -1400 and x
        // in [-1080, -800) to -800, so -1200 becomes -1400 and -900 becomes -800. The first move
        // leaves x outside the second range, so the two checks cannot chain.
        if (transform.parent == cont)
        {
            if (transform.localPosition.y < -430)
            {
                transform.SetLocalPosY(-430);
            }
        }
        if (transform.parent == cont)
        {
            if (transform.localPosition.x < -1080 && transform.localPosition.x > -1400)
            {
                transform.SetLocalPosX(-1400);
            }
        }
        if (transform.parent == cont)
        {
            if (transform.localPosition.x >= -1080 && transform.localPosition.x < -800)
            {
                transform.SetLocalPosX(-800);
            }
        }
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Child bodies of 61_ and 51_ items stop simulating during the bounce and are turned back
        // on frozen when it ends.
        if (transform.name.StartsWith("61_"))
        {
            foreach (Rigidbody2D cr in GetComponentsInChildren<Rigidbody2D>())
            {
                cr.simulated = false;
            }
        }
        if (transform.name.StartsWith("51_"))
        {
            foreach (Rigidbody2D cr in GetComponentsInChildren<Rigidbody2D>())
            {
                cr.simulated = false;
            }
        }
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
       {
           transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
           {
               transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
               {
                   transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() =>
                   {
                       isJump = false;
                       if (transform.name.StartsWith("61_"))
                       {
                           Rigidbody2D[] rs = GetComponentsInChildren<Rigidbody2D>();
                           for (int idx = 0; idx < rs.Length; idx++)
                           {
                               rs[idx].simulated = true;
                               rs[idx].constraints = RigidbodyConstraints2D.FreezeAll;
                           }
                       }
                       if (transform.name.StartsWith("51_"))
                       {
                           Rigidbody2D[] rs = GetComponentsInChildren<Rigidbody2D>();
                           for (int idx = 0; idx < rs.Length; idx++)
                           {
                               rs[idx].simulated = true;
                               rs[idx].constraints = RigidbodyConstraints2D.FreezeAll;
                           }
                       }
                   });
               });
           });
       });
    }
    /// <summary>
    /// 吃东西
    /// </summary>
    /// <returns></returns>
    private IEnumerator EatObj(Transform head)
    {
        drag.enabled = false;//禁用拖拽

        image.raycastTarget = false;
        nowCollider = head;
        isMiddle = false;
        head.GetComponent<BoxCollider2D>().enabled = false;

        DragToolPlayer player = head.parent.GetComponent<DragToolPlayer>();
        player.drag.enabled = false;
        player.isLocked = true;

        Vector3 tempOff = Vector3.zero;
        if (transform.Find("pos"))
        {
            // The offset makes the item's pos child, rather than its centre, land on the head.
            tempOff = transform.position - transform.Find("pos").position;
        }
        // Sitting players without BabySpine lower the item by 0.15 world units, and a BabySpine
        // raises it by 0.18.
        if (player.state == "sit" && head.parent.Find("Anim").GetComponent<BabySpine>() == null)
        {
            tempOff = tempOff + new Vector3(0, -0.15f, 0);
        }
        if (head.parent.Find("Anim").GetComponent<BabySpine>() != null)
        {
            tempOff = tempOff + new Vector3(0, 0.18f, 0);
        }

        transform.position = head.position + tempOff;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;

        player.PlayEatAnim(true);
        if (canEat)
        {
            if (!transform.Find("water") || transform.name.StartsWith("51_"))
            {
                Util.PlayMusic("eat_cream", delegate (string str)
                {
                    currentSound = str;
                });
            }
            else
            {
                Util.PlayMusic("Drink2", delegate (string str)
                {
                    currentSound = str;
                });
            }


            // Active water children fade one after another, 2 s each, so a cup with two filled
            // layers takes 4 s.
            if (transform.Find("water"))
            {
                int cur = 0;
                for (cur = 0; cur < transform.Find("water").childCount; cur++)
                {
                    if (transform.Find("water").GetChild(cur).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(cur).GetComponent<Image>().DOFade(0, 2);
                        yield return new WaitForSeconds(2);
                        transform.Find("water").GetChild(cur).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                // Solid food shrinks to zero over 2 s and then clears its saved drag flag.
                transform.DOScale(0, 2).OnComplete(() =>
                {
                    SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);//删除挂件 删除该内容即取消挂件拖拽
                });
            }
        }
        else
        {
            Util.PlayMusic("Drink2", delegate (string str)
            {
                currentSound = str;
            });
            if (transform.Find("water"))
            {
                for (int cur = 0; cur < transform.Find("water").childCount; cur++)
                {
                    if (transform.Find("water").GetChild(cur).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(cur).GetComponent<Image>().DOFade(0, 2);
                        yield return new WaitForSeconds(2);
                        transform.Find("water").GetChild(cur).gameObject.SetActive(false);
                    }
                }
            }
        }

        // Items without water wait 2 s here, so the shrink finishes before the eat animation
        // stops.
        if (!transform.Find("water") || !(canEat || canDrink))
        {
            yield return new WaitForSeconds(2);
        }
        player.PlayEatAnim(false);

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        player.drag.enabled = true;
        player.isLocked = false;
        image.raycastTarget = true;
        head.GetComponent<BoxCollider2D>().enabled = true;

        // Eaten solid items that are not clones come back after 6 s at their start parent,
        // position and full scale with frozen physics. Shelf tilt is re-applied and 61_ scoops are
        // cleared.
        if (canEat && !transform.Find("water") && !transform.name.EndsWith("(Clone)"))
        {
            yield return new WaitForSeconds(6);
            transform.SetParent(preParent);
            transform.localPosition = preLocalPositon;
            transform.localScale = Vector3.one;
            transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            transform.GetComponent<Rigidbody2D>().simulated = false;
            drag.enabled = true;
            if (transform.name.StartsWith("32_"))
            {
                if (transform.parent.name == "ShelfRoom1" || transform.parent.name == "ShelfRoom3" || transform.parent.name == "ShelfRoom5")
                {
                    this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, -60);
                }
            }
            if (transform.name.StartsWith("32_"))
            {
                if (transform.parent.name == "ShelfRoom2" || transform.parent.name == "ShelfRoom4" || transform.parent.name == "ShelfRoom6")
                {
                    this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
                }
            }
            if (transform.name.StartsWith("61_"))
            {
                for (int j = 0; j < transform.Find("ice").childCount; j++)
                {
                    transform.Find("ice").GetChild(j).gameObject.SetActive(false);
                    transform.Find("ice").GetChild(j).GetComponent<Image>().DOFade(0, 1);
                }
                transform.Find("ice1").gameObject.SetActive(false);
                transform.Find("ice1").GetComponent<Image>().DOFade(0, 1);
            }
        }
        else
        {
            // Other items drop into cont; the body is kinematic for one frame and then dynamic, so
            // it restarts from rest.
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
            // Items 9_1 and 9_2 refill their first water child 6 s after being drunk.
            if (transform.name == "9_1" || transform.name == "9_2")
            {
                yield return new WaitForSeconds(6);
                transform.Find("water").GetChild(0).gameObject.SetActive(true);
                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 1);
            }
        }
    }

    /// <summary>
    /// OnEndDragAction turns physics off; this turns it back on 0.2 s later, after the item has
    /// been placed. The two methods below do the same.
    /// </summary>
    private IEnumerator GetPopByNewal()
    {
        yield return new WaitForSeconds(0.2f);
        transform.GetComponent<Rigidbody2D>().simulated = true;
    }

    private IEnumerator GetPopByBigTall()
    {
        yield return new WaitForSeconds(0.2f);
        transform.GetComponent<Rigidbody2D>().simulated = true;
    }
    private IEnumerator GetPopByBox()
    {
        yield return new WaitForSeconds(0.2f);
        transform.GetComponent<Rigidbody2D>().simulated = true;
    }
    /// <summary>
    /// Fills the cup from the juice room it was dropped in, showing zhuzhu on the room's parent and
    /// playing the pour sound. Dragging stays off for the 2 s fill so the cup cannot leave midway.
    /// </summary>
    private IEnumerator MakeJuice(Transform juiceRoom)
    {
        drag.enabled = false;
        juiceRoom.parent.Find("zhuzhu").gameObject.SetActive(true);
        Util.PlayMusic("Pouring juice", delegate (string str)
        {
            currentSound1 = str;
        });
        // The room number picks the water child to show: JuiceRoom2 fills water/2.
        if (juiceRoom.name == "JuiceRoom1")
        {
            transform.Find("water").Find("1").gameObject.SetActive(true);
            transform.Find("water").Find("1").GetComponent<Image>().DOFade(1, 2);
        }
        if (juiceRoom.name == "JuiceRoom2")
        {
            transform.Find("water").Find("2").gameObject.SetActive(true);
            transform.Find("water").Find("2").GetComponent<Image>().DOFade(1, 2);
        }
        if (juiceRoom.name == "JuiceRoom3")
        {
            transform.Find("water").Find("3").gameObject.SetActive(true);
            transform.Find("water").Find("3").GetComponent<Image>().DOFade(1, 2);
        }
        yield return new WaitForSeconds(2);
        drag.enabled = true;
        juiceRoom.parent.Find("zhuzhu").gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(currentSound1))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound1);
            currentSound1 = null;
        }
    }


    /// <summary>
    /// Deletes the saved row stored under the item's hierarchy path and lets it be dragged again.
    /// </summary>
    public override void ResetPosition()
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds a key from the item name and its parents up to Content, at most 20 levels: item 5_1
    /// under PlateRoom under Table under Content gives "Table/PlateRoom/5_1". If Content is not
    /// reached, the still-empty cache is returned.
    /// </summary>
    private string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        var key = gameObject.name;
        var parent = transform.parent;
        if (!!parent)
        {
            for (var i = 0; i < 20; i++)
            {
                if (parent.name != "Content")
                {
                    key = parent.name + "/" + key;
                    parent = parent.parent;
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
    /// Hides the pour child, then checks the parent the item was put under, or the trigger
    /// collider's parent when one is given, for the special item "101".
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }
        Transform tempParent = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && tempParent.name == "xue")//puding x-mas
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After 0.2 s, sets the tilt of a 32_ item from its shelf room: -60 in rooms 1, 3 and 5, and 0
    /// in rooms 2, 4 and 6.
    /// </summary>
    private IEnumerator ResetShelfRotation()
    {
        yield return new WaitForSeconds(0.2f);
        if (transform.name.StartsWith("32_"))
        {
            if (transform.parent.name == "ShelfRoom1" || transform.parent.name == "ShelfRoom3" || transform.parent.name == "ShelfRoom5")
            {
                this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, -60);
            }
        }
        if (transform.name.StartsWith("32_"))
        {
            if (transform.parent.name == "ShelfRoom2" || transform.parent.name == "ShelfRoom4" || transform.parent.name == "ShelfRoom6")
            {
                this.transform.GetChild(0).eulerAngles = new Vector3(0, 0, 0);
            }
        }
    }
}
