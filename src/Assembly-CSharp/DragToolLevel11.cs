/*
 * Runs one draggable item in the scene's UI. Awake records the item's starting parent, local
 * position and sibling index and hooks its handlers to the UGUIDrag events, and Start puts the
 * item back at that recorded spot. Dropping the item picks a target: a character's hand, a
 * character's head for eating or drinking, a trash object, a cupRoom, or the original parent.
 * OnEndDragAction then parents the item under that target, or releases it into the scroll content
 * as a physics body kept between two UIController bounds. TriggerEnter stops a falling item and
 * bounces it, while the EatWater coroutine locks the character and empties the item. Positions are
 * saved to and deleted from SQLite under a key built from the item's hierarchy path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.IO.Compression;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using SQLiteExtension;

public class DragToolLevel11 : DragTool
{
    bool isDraw;
    /// <summary>
    /// Set while the four-step bounce in Jump runs, so a second trigger cannot start another
    /// bounce. OnBeginDragAction clears it after killing the tweens.
    /// </summary>
    bool isJump;
    /// <summary>
    /// GUID that Util.PlayMusic hands back for the looping eat or drink sound. Drag start,
    /// hover-out, drop and the end of EatWater each stop the sound through AudioManager and null
    /// this field.
    /// </summary>
    public string currentSound;

    //初始化的时候使用
    void Awake()
    {
        // Splits the comma-separated ColLayers string into the ColLayer array.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = GetComponent<UGUIDrag>();
        image = GetComponent<Image>();
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        // This snapshot is taken before anything moves the item. LoadPosition restores exactly
        // these three values, and a drop back onto preParent is accepted as a target.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // Items that are released, or detached from a hand, are reparented here. The object at
        // this absolute path must exist when Awake runs.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    Transform cont;
    Transform cont2;
    /// <summary>
    /// Set by SavePosition to the parent at save time and cleared by ResetPosition.
    /// </summary>
    Transform nowParent;
    bool IsSaoMiao;
    // Use this for initialization
    //初始化立刻使用
    void Start()
    {
        // Looked up in Start rather than Awake. Every handler that reads isDraging, checkL,
        // checkR, AppId or ShowWaterEffect depends on Start having run.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();
        LoadPosition();
    }

    // Update is called once per frame
    void Update()
    {
    }
    string[] msg;
    //准备拖动时触发的事件
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Resets the scale before dragging, which undoes a shrink left by EatWater's DOScale(0) if
        // its 10-second restore has not happened yet.
        transform.localScale = Vector3.one;
    }
    void pricessworld()
    {
        int i = 111;
        if (i == 1)
        {
        }
        else if (i == 2)
        {
        }
        if (i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2 || i == 2)
        {
        }
    }
    //开始拖动时触发的事件
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Cleared again in OnEndDragAction.
        uiController.isDraging = true;
        // The body stays simulated but frozen, and the item's own collider is off while it is
        // carried, so it neither falls nor collides mid-drag.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills any running tween on the transform, such as the bounce chain or the endless
        // layer-99 bob. That is why isJump can safely be reset on the next line.
        transform.DOKill();
        // The drop target is chosen again from scratch by OnDropColliderAction on every drag.
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        // StopMove later switches the layer back to "UI".
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // A held item is still a child of the hand at this moment, so childCount counts this item.
        // The owner's Spine animation is chosen from the owner's posture ("sit" or not) and from
        // which hand is occupied. When more than one test passes, each PlayAnim runs in order.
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
        // Clears only the held state. owner keeps its value until the next hand drop replaces it.
        state = null;


        // Each child object is optional. "s" is shown again by StopMove, "sw" by a layer-99
        // trigger and "sp" by CheckTriggerEvent, and "dragEffect" is hidden again when the drag
        // ends.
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
        // While an item named "41_2" is dragged, its child "1" is tilted 45 degrees and "1_1" is
        // shown. OnEndDragAction reverses both.
        if (name == "41_2")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
            transform.Find("1_1").gameObject.SetActive(true);
        }
        if (name == "book")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        }
        // Any eat or drink loop that is still playing stops as soon as the item is picked up
        // again.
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
    }
    //拖动中过程中触发的事件
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }
    //悬浮在碰撞体上面时触发的事件,注意colls是一个数组，意思是同一时间,你可能悬浮在多个碰撞体上面
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {

        for (int i = 0; i < colls.Length; i++)
        {

            if (colls[i])
            {
                if (colls[i].transform.parent.gameObject)
                {
                }
            }
        }
    }
    //离开碰撞体的时候触发的事件
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {

        // Hides the same optional "pDrop" and "Smoke" children that CheckTriggerEvent hides.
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
    //松开碰撞体时触发的事件
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Colliders are examined in array order, and the first branch that returns decides the
        // target. The trash branches do not return, so a later collider in the array can still
        // overwrite nowCollider.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // Hand branch. The collider must be named HandL or HandR, and its parent must
                // carry the DragToolPlayer used below.
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        // Returning without setting nowCollider makes OnEndDragAction release the
                        // item into cont instead.
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        DragToolPlayer dragTool = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                        // A hand holds one item at a time. Any item already in it is moved to
                        // cont, its physics and collider are re-enabled, and its hold fields are
                        // cleared so it falls freely. GetComponent<DragTool> also matches
                        // subclasses, so DragToolCloth is only reached for objects without a
                        // DragTool-derived component.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform childTran = colls[i].transform.GetChild(0);
                            childTran.SetParent(cont);
                            if (childTran.GetComponent<DragTool>())
                            {
                                var tool = childTran.GetComponent<DragTool>();
                                tool.rb.constraints = RigidbodyConstraints2D.None;
                                tool.col.enabled = true;
                                tool.rb.simulated = true;
                                tool.state = null;
                                tool.owner = null;
                                tool.nowCollider = null;
                            }
                            else if (childTran.GetComponent<DragToolCloth>())
                            {
                                var tool = childTran.GetComponent<DragToolCloth>();
                                tool.rb.constraints = RigidbodyConstraints2D.None;
                                tool.col.enabled = true;
                                tool.rb.simulated = true;
                                tool.state = null;
                                tool.owner = null;
                                tool.NowCollider = null;
                            }
                        }
                        // With the hand as nowCollider, OnEndDragAction parents the item under the
                        // hand. The "get" state and the owner link make the next drag start play a
                        // release animation.
                        nowCollider = colls[i].transform;
                        state = "get";
                        dragTool.getObj = transform;
                        owner = dragTool;
                        // The animation depends on posture and on whether the other hand is
                        // already full. For example, a standing character given an item in HandL
                        // plays 11 if HandR is empty and 13 if it holds something. Sitting uses 15
                        // or 16 for one hand and 17 for both.
                        if (dragTool.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dragTool.handR.childCount == 0)
                                {
                                    dragTool.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    dragTool.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (dragTool.handL.childCount == 0)
                                {
                                    dragTool.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    dragTool.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (dragTool.handR.childCount == 0)
                                {
                                    dragTool.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    dragTool.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (dragTool.handL.childCount == 0)
                                {
                                    dragTool.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    dragTool.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        return;
                    }

                }
                // Eating or drinking needs a collider named "Head" whose parent holds the
                // DragToolPlayer and the "particle_eat" child that EatWater uses.
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        // Heads whose sibling "Anim" carries a BabySpine refuse the item, and so
                        // does any character under "Content1".
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            return;
                        }
                        // Items with a "water" child are searched for their first active water
                        // child. With three water children all inactive, the loop ends at 3, which
                        // equals childCount, so the empty container is refused.
                        if (transform.Find("water"))
                        {
                            int arrayIndex = 0;
                            for (arrayIndex = 0; arrayIndex < transform.Find("water").childCount; arrayIndex++)
                            {
                                if (transform.Find("water").GetChild(arrayIndex).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            if (arrayIndex == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }
                        // StartCoroutine runs EatWater up to its first yield before returning. So
                        // nowCollider = cont, isMiddle = false and the new position are already
                        // set when the drag ends.
                        StartCoroutine(EatWater(colls, i));
                        return;

                    }
                }
                // An item whose name starts with "12_" is locked in place on the trash. Its "1"
                // image is swapped for "1_1", which fades out over 2 seconds.
                if (colls[i].transform.gameObject.name == "trash" && name.Length >= 3 && name.Substring(0, 3) == "12_")
                {
                    col.enabled = false;
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.Find("1_1").gameObject.SetActive(true);
                    transform.Find("1").gameObject.SetActive(false);
                    transform.Find("1_1").GetComponent<Image>().DOFade(0, 2f);
                    Util.PlaySoundName("swipe5");
                }
                // Food dropped on trash fades its first child. "41_2" and "40_5" also fade their
                // second child.
                if (colls[i].transform.gameObject.name == "trash" && canEat)
                {
                    col.enabled = false;
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.GetChild(0).GetComponent<Image>().DOFade(0, 2f);
                    if (name == "41_2")
                    {
                        transform.GetChild(1).GetComponent<Image>().DOFade(0, 2f);
                    }
                    if (name == "40_5")
                    {
                        transform.GetChild(1).GetComponent<Image>().DOFade(0, 2f);
                    }
                    Util.PlaySoundName("swipe5");
                }
                // A container dropped on trash hides its water and fades its second child. An item
                // matching several trash branches gets all of their effects.
                if (colls[i].transform.gameObject.name == "trash" && transform.Find("water"))
                {
                    col.enabled = false;
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.Find("water").gameObject.SetActive(false);
                    transform.GetChild(1).GetComponent<Image>().DOFade(0, 2f);
                    Util.PlaySoundName("swipe5");
                }
                // Items whose name starts with "83" are accepted only by an empty cupRoom, and
                // only while their first water child is inactive.
                if (colls[i].transform.gameObject.name == "cupRoom" && name.Length >= 2 && name.Substring(0, 2) == "83")
                {
                    if (transform.Find("water").GetChild(0).gameObject.activeSelf)
                    {
                        return;
                    }
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                // Dropping on the original parent makes OnEndDragAction call ResetPosition and
                // LoadPosition, which restores the starting slot.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }
    //拖动结束时触发的事件
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        if (name != "12")
        {
            Util.PlaySoundName("Drag2");
        }
        else
        {
            Util.PlaySoundName("whoosh feather1");
        }
        uiController.isDraging = false;
        rb.simulated = false;
        // A chosen target makes the item its child. Otherwise the item is released as a falling
        // physics object.
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // isMiddle is true unless EatWater cleared it. When true, the item is centred on the
            // target.
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                // A held item with a "pos_1" child is shifted by minus that child's local offset.
                // Scale is 1 and rotation 0 after drag start, so this lands the pos_1 point on the
                // hand's origin. For example, pos_1 at (30, -10) gives the item localPosition
                // (-30, 10).
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            // Comes after the centring, so the restored starting position wins over it.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }
            // Passing null makes CheckTriggerEvent test the item's current parent.
            CheckTriggerEvent(null);
        }
        else
        {
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            // The item and all child rigidbodies get FreezeRotation, which replaces the FreezeAll
            // set at drag start, so the item falls without spinning.
            foreach (var item in GetComponentsInChildren<Rigidbody2D>())
            {
                item.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // Keeps the released item horizontally between the world x of checkL and checkR. Only
            // x is clamped.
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
            if (GetComponentInChildren<Particle2DUGUI>())
            {
                GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        if (name == "41_2")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.Find("1_1").gameObject.SetActive(false);
        }
        // Resets the drop state for the next drag. EatWater's isMiddle = false therefore affects
        // only the drop that started it.
        nowCollider = null;
        isMiddle = true;

    }
    //被碰撞体Trigger的时候触发的事件
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        //如果碰撞体不是在appDataLayer上或者改碰撞体已经带有物品的话,直接返回
        if (!CheckLayerRight(colLayer))
        {
            // A wrong-layer trigger with layer "99" still captures the item: it stops, shows the
            // water effect, and gets an "sw" child. All other wrong layers are ignored.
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
                    // When the item has no "sw" child, UIController's "sw" template is cloned and
                    // sized to the item. A 100x80 item gets a "1" of 120x40 and a "line" 110 wide.
                    GameObject swObj = GameObject.Instantiate(uiController.transform.Find("sw").gameObject);
                    swObj.gameObject.name = "sw";
                    swObj.transform.SetParent(transform);
                    swObj.transform.localScale = Vector3.one;
                    swObj.transform.localEulerAngles = Vector3.zero;
                    swObj.transform.localPosition = Vector3.zero;
                    swObj.gameObject.SetActive(true);
                    swObj.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    swObj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);
                    swObj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                // Bobs the item 20 units down and back every 2 seconds with no end. Only the
                // DOKill at the next drag start stops it.
                transform.DOLocalMoveY(-20, 2f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        // On a matching layer, the item joins the trigger's parent. CheckTriggerEvent receives
        // tran, so it tests that same parent.
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }
    //碰到目标后停止移动
    public override void StopMove()
    {
        // Back on the UI layer with its collider off, the item cannot fire TriggerEnter again
        // until it is dragged and released once more.
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        if (transform.Find("s"))
        {
            transform.Find("s").gameObject.SetActive(true);
        }
    }

    //碰到目标之后的跳动动画
    void Jump()
    {
        if (isJump)
        {
            return;
        }

        // Before bouncing, the item is lifted to world y -4.2 if it is below -4.3. When its parent
        // is "Content", it is also lifted to local y -430 if it is below that.
        if (transform.position.y < -4.3)
        {
            transform.SetPosY(-4.2f);
        }
        if (transform.parent.name == "Content" && transform.localPosition.y < -430)
        {
            transform.SetLocalPosY(-430);
        }
        transform.localScale = new Vector3(1, 1, 1);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Moves up 45 in 0.2 s, down 45, up 15, then down 15, each of the last three taking 0.15
        // s. The moves sum to zero, so the item ends where it began after 0.65 s, and isJump
        // clears only then.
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

    //碰到垃圾桶后重设位置
    public override void ResetPosition()
    {
        // Deletes this item's saved row under its path key. It also re-enables dragging, which the
        // trash drops turn off.
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }
    private string preKey;
    /// <summary>
    /// Builds the key once and caches it, so later reparenting does not change it. Walking up from
    /// the item to "Content", an item "cup" under "Shelf" under "Content" gives "Shelf/cup". If
    /// "Content" is not reached within 20 ancestors, or the item has no parent, preKey stays unset
    /// and that value is returned.
    /// </summary>
    private string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string keyName = gameObject.name;
        Transform tran = transform.parent;
        if (tran)
        {
            for (int i = 0; i < 20; i++)
            {
                if (tran.name != "Content")
                {
                    keyName = tran.name + "/" + keyName;
                    tran = tran.parent;
                }
                else
                {
                    preKey = keyName;
                    return preKey;
                }
            }
        }
        return preKey;
    }
    //存储位置
    string parentKey;
    /// <summary>
    /// Stores "parentPath,x,y,z,siblingIndex" under GetPreKey(). For a parent "Shelf" directly
    /// under "Content", at local (12.5, -3, 0) with sibling index 2, the stored value is
    /// "Shelf/,12.5,-3,0,2".
    /// </summary>
    public override void SavePosition()
    {
        //存父物体
        var tempTran = transform.parent;
        string parentName = "";
        var tran = transform.parent;
        // Unlike GetPreKey, this path leaves out the item's own name and ends with "/". If
        // "Content" is never reached, parentKey keeps its previous value.
        for (int i = 0; i < 20; i++)
        {
            if (tran.name != "Content")
            {
                parentName = tran.name + "/" + parentName;
                tran = tran.parent;
            }
            else
            {
                parentKey = parentName;
                break;
            }
        }
        var localPos = transform.localPosition;
        string[] s = new string[] { parentKey, localPos.x.ToString(), localPos.y.ToString(), localPos.z.ToString(), transform.GetSiblingIndex().ToString() };
        string v = string.Join(",", s);
        SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), v);
        nowParent = tempTran;
        // With isReset set, the row just written is deleted right away by ResetPosition, and the
        // flag is cleared.
        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }
    }

    //载入位置
    public override void PreLoadPosition()
    {

    }
    public override void LoadPosition()
    {
        // Restores the Awake snapshot rather than reading the stored SQLite value.
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }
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
        // With tran given, this tests the trigger's parent, which is where TriggerEnter has just
        // put the item. Otherwise it tests the item's own parent.
        Transform parent = tran == null ? transform.parent : tran.parent;
        // Item "101" under a parent named "xue" shows its "sp" child. Drag start hides it again.
        if (name == "101" && parent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
    IEnumerator EatWater(Collider2D[] colls, int i)
    {
        // For the whole coroutine the item cannot be grabbed, the head collider is off, and the
        // character cannot be dragged. The restore steps after the final wait undo each of these.
        image.raycastTarget = false;
        nowCollider = cont;
        isMiddle = false;
        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
        DragToolPlayer dragToolPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();

        dragToolPlayer.drag.enabled = false;
        dragToolPlayer.isLocked = true;
        Vector3 posV3 = Vector3.zero;
        // The offset lands the "pos" child on the head. An item at (1, 2) whose "pos" is at (1.3,
        // 1.8) is offset by (-0.3, 0.2), so "pos" ends exactly on the head position.
        if (transform.Find("pos"))
        {
            posV3 = transform.position - transform.Find("pos").position;
        }
        // A sitting character's head target is lowered by 0.2 world units.
        if (dragToolPlayer.state == "sit")
        {
            posV3 = posV3 + new Vector3(0, -0.2f, 0);
        }
        transform.position = colls[i].transform.position + posV3;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0);
        colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
        if (canEat)
        {
            if (!transform.Find("water"))
            {
                Util.PlayMusic("eat_cream", (str) => { currentSound = str; }, isLoop: true);
            }
            else
            {
                Util.PlayMusic("Drink2", (str) => { currentSound = str; }, isLoop: true);
            }
            // Each active water child fades over 2 seconds and is hidden after 1 second. Three
            // full layers take about 3 seconds before the shared final wait. Food without water
            // shrinks to zero scale instead.
            if (transform.Find("water"))
            {
                for (int j = 0; j < transform.Find("water").childCount; j++)
                {

                    if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                    {
                        transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2f);
                        yield return new WaitForSeconds(1);
                        transform.Find("water").GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                transform.DOScale(0, 2f);

            }

        }
        else
        {
            // Drink-only items empty just the first active water child, waiting 2 seconds, then
            // stop.
            Util.PlayMusic("Drink2", (str) => { currentSound = str; }, isLoop: true);
            for (int j = 0; transform.Find("water") && j < transform.Find("water").childCount; j++)
            {
                if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                {
                    transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2f);
                    yield return new WaitForSeconds(2);
                    transform.Find("water").GetChild(j).gameObject.SetActive(false);
                    break;
                }
            }
        }
        // The loop sound keeps playing through this extra 2 seconds, then is stopped.
        yield return new WaitForSeconds(2f);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        dragToolPlayer.PlayEatAnim(false);
        dragToolPlayer.drag.enabled = true;
        dragToolPlayer.isLocked = false;
        image.raycastTarget = true;
        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
        // Eaten food without water, except the item named "9", goes back to its starting slot. Its
        // scale returns to 1 only after 10 seconds, so it stays invisible until then unless a drag
        // resets the scale sooner.
        if (canEat && !transform.Find("water"))
        {
            if (name != "9")
            {
                ResetPosition();
                LoadPosition();
                // For "9_1" and "9_2", the children "1_1" and "1_2" are hidden and shrunk to 0.1
                // scale.
                if (name == "9_1" || name == "9_2")
                {
                    transform.Find("1_1").gameObject.SetActive(false);
                    transform.Find("1_2").gameObject.SetActive(false);
                    transform.Find("1_1").localScale = new Vector3(0.1f, 0.1f, 1);
                    transform.Find("1_2").localScale = new Vector3(0.1f, 0.1f, 1);
                }
                yield return new WaitForSeconds(10);
                transform.localScale = Vector3.one;
                if (name == "69")
                {

                    yield return new WaitForSeconds(10);
                    if (transform.Find("water"))
                    {
                        transform.Find("water").GetComponent<Image>().color = Color.white;
                    }
                }
            }
        }
        else
        {
            // Containers, and the food named "9", drop back into cont as a physics object. The
            // body spends one frame kinematic and not simulated before it is made dynamic and
            // simulated again.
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
            // && binds tighter than ||, so this matches names starting with "118" or with "42".
            // After 10 seconds their first water child is shown and fades in over 2 seconds.
            if (name.Length >= 3 && name.Substring(0, 3) == "118" || name.Length >= 2 && name.Substring(0, 2) == "42")
            {
                yield return new WaitForSeconds(10);
                transform.Find("water").GetChild(0).gameObject.SetActive(true);
                transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2f);
            }
        }
    }


}
