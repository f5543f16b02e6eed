/*
 * Runs the drag lifecycle of one level item on a Unity UI canvas. Awake subscribes the handlers to
 * UGUIDrag events. Begin drag freezes the item's Rigidbody2D and hides its overlay children. The
 * drop handler picks a target transform (nowCollider) from the names of the colliders under the
 * item, and end drag parents the item to that target or drops it back into the container with
 * physics on. Hand drops make a character hold the item, head drops run a timed eat or drink
 * coroutine, and nodes such as room, bag, trash and plate each have their own rule. Later physics
 * triggers come through TriggerEnter, which floats the item on layer 99 or parents it and plays a
 * short bounce.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
///  用于每一关的拖拽物品
///  注意：有特殊拖拽需求就继承此类实现
/// </summary>
public class DragToolLevel46 : HKDragTools
{       
    protected bool isDraw = false;
    /// <summary>
    /// True while the four-step bounce in Jump is playing, which stops a second Jump from stacking
    /// on it. The last tween's callback clears it, and begin drag also clears it because DOKill
    /// stops that chain before the callback can run.
    /// </summary>
    protected bool isJump = false;
    [Header("可删除类型:如、扔垃圾桶")]
    public DelType mDelType = DelType.Destroy;
    [Header("吃类型")]
    public EatType mEatType;
    [Header("拖动开始时是否改变显示节点States")]
    public bool mNextStatesChildOnBeginDrag = false;
    [Header("关联对象")]
    public Transform[] mConnectObjs;

    /// <summary>
    /// When true, end drag zeroes the local position under the target, and it resets the position
    /// when the item is dropped back on its original parent. The hand-offset path sets it false so
    /// the offset saved there is not overwritten. Begin drag sets it true again.
    /// </summary>
    protected bool mNeedClearPos = true;
    #region 重写BaseTools方法
    /// <summary>
    /// Caches components and the item's starting layout, then connects the UGUIDrag events to the
    /// overrides below. GetComponent returns null when a component is missing, and the handlers use
    /// these cached fields without checking for null.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Splits the comma-separated layer list, so "1,2" becomes {"1","2"}. The room branch of
        // the drop handler later writes into indices 0 and 1 of this array.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = (UGUIDrag)this.transform.GetComponent<UGUIDrag>();
        image = this.transform.GetComponent<Image>();
        rb = this.transform.GetComponent<Rigidbody2D>();
        col = this.transform.GetComponent<BoxCollider2D>();
        // These values describe the scene layout before any drag. Many name checks in the drop
        // handler look at preParent and its ancestors to decide which drops this item accepts.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction; 
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;       
        drag.OnDropColliderAction += OnDropColliderAction;
    }
    /// <summary>
    /// Cache for GetPreKey; it stays null until the first successful build.
    /// </summary>
    protected string preKey = null;
    /// <summary>
    /// Requires a scene object named GameUI with a UIController. It restores a saved position only
    /// when the stored "&lt;name&gt;_drag" flag for this app is true, then runs any start callback
    /// that was registered.
    /// </summary>
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();

        // The lookup defaults to false, so an item that was never saved keeps its scene position.
        if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, transform.name + "_drag", false))
        {
            LoadPosition();
        }

        // Only a callback registered before Start runs is invoked; one registered later is stored
        // and never called.
        if (mStartCallback != null)
        {
            mStartCallback.Invoke();
        }
    }
    void Update()
    {
        if (transform.name== "Obj_22_4")
        {
            
        }
    }
    /// <summary>
    /// Holds one callback; a second InitStartCallback call replaces the first.
    /// </summary>
    CallbackUData mStartCallback = null;
    public void InitStartCallback(CallbackU callback, params object[] param)
    {
        CallbackUData data = new CallbackUData(callback, param);
        mStartCallback = data;
    }


    /// <summary>
    /// Runs before begin drag. Setting mNeedFalseSimulator here makes end drag turn the rigidbody's
    /// simulation off again, and the scale goes back to one in case an earlier shrink left it
    /// smaller.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        base.OnPrevBeginDragAction(aDrag, eventData);
        mNeedFalseSimulator = true;
        transform.localScale = Vector3.one;

        // Prefix matching has no underscore here, so a name such as "Obj_80" also matches, while
        // "Obj_15_" below needs the underscore.
        if (transform.name.StartsWith("Obj_8"))
        {
            JudgeCreamMachineLight();
        }        
        else if (transform.name.StartsWith("Obj_15_"))
        {
            // Items named Obj_15_ must have a Box child; Find returns null otherwise and reading
            // .gameObject throws.
            GameObject box = transform.Find("Box").gameObject;
            if (!box.activeSelf)
                box.SetActive(true);
        }

        MyDebug.Print(transform.name + " parent:" + transform.parent.name + " pos:" + transform.position.ToString() + " lPos:" + transform.localPosition.ToString() + " " + transform.localScale.ToString(), PrintStackType.OnlyLastFun);


    }
    /// <summary>
    /// Locks the rigidbody in place but keeps it simulated, and turns off the item's own collider
    /// so it hits nothing while carried. It also moves the item to DragLayer and clears
    /// nowCollider, so a drop target is only kept if the drop handler sets one again.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {        
        base.OnBeginDragAction(aDrag, eventData);
        SetNeedClearPos(true);
        mNeedFalseSimulator = true;
        uiController.isDraging = true;      
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Stops the endless yoyo float started in TriggerEnter, the Jump chain and any scale
        // tween, so none of them keeps moving the item under the pointer.
        transform.DOKill();
        nowCollider = null;
        transform.localEulerAngles = Vector3.zero;
        this.gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // With no sound name set in mDropCollide, the default Drag1 sound plays.
        if (HKTools.IsEmpty(mDropCollide.mStartDragSound.mSoundName))
            Util.PlaySoundName("Drag1");
        else
            mDropCollide.mStartDragSound.PlaySound();
        if (mNextStatesChildOnBeginDrag)
        {
            DoStateNodeNext();
        }
        // state "get" is set when the item was dropped into a hand. Taking it back plays a take
        // animation on the owner, chosen by sitting or standing and by what each hand holds. Each
        // matching check calls PlayAnim in turn, so if both hands hold one child, the handR
        // animation is requested last.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
                    owner.modelSpine.PlayAnim(modelStatus.sittakeL);
                if (owner.handL.childCount == 1)
                    owner.modelSpine.PlayAnim(modelStatus.sittakeLHaveR);
                if (owner.handR.childCount == 1)
                    owner.modelSpine.PlayAnim(modelStatus.sittakeRHaveL);
            }
            else
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
                    owner.modelSpine.PlayAnim(modelStatus.takeBbothlower);
                if (owner.handL.childCount == 1)
                    owner.modelSpine.PlayAnim(modelStatus.takeLHaveR);
                if (owner.handR.childCount == 1)
                    owner.modelSpine.PlayAnim(modelStatus.takeRHaveL);
            }
        }
        // Clears the held state so the next drag does not replay a take animation; owner is not
        // cleared here.
        state = null;
        // Hides the s and sp masks, the sw water overlay added by TriggerEnter, and pao, and shows
        // the dragEffect dust while the item moves.
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(false);//遮罩关闭
        if (transform.Find("sp"))
            transform.Find("sp").gameObject.SetActive(false);//遮罩关闭
        if (transform.Find("sw"))
        {
            transform.Find("sw").gameObject.SetActive(false);
            
        }
        if(transform.Find("dragEffect"))
            transform.Find("dragEffect").gameObject.SetActive(true);//灰尘
        if (transform.Find("pao"))
            transform.Find("pao").gameObject.SetActive(false);
        // Any child that has Box1 is treated as a gift holder and must also have Box2 and Box3;
        // all three are set to half scale while dragging.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).Find("Box1"))
            {
                transform.GetChild(i).Find("Box1").localScale= new Vector3(0.5f,0.5f,1);
                transform.GetChild(i).Find("Box2").localScale = new Vector3(0.5f, 0.5f, 1);
                transform.GetChild(i).Find("Box3").localScale = new Vector3(0.5f, 0.5f, 1);
            }
            
        }

        // currentSound holds the GUID passed back by Util.PlayMusic. Stopping it here ends eating,
        // drinking or spoon audio when the item is picked up.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Stops the coroutine kept in ie, then runs ieCallBack if one is set.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);

            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }

        MyDebug.Print(transform.name + " parent:" + transform.parent.name + " pos:" + transform.position.ToString() + " lPos:" + transform.localPosition.ToString() + " " + transform.localScale.ToString(), PrintStackType.OnlyLastFun);


    }
    /// <summary>
    /// Only logs the transform; this override does not move the item.
    /// </summary>
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        MyDebug.Print(transform.name + " parent:" + transform.parent.name + " pos:" + transform.position.ToString() + " lPos:" + transform.localPosition.ToString() + " " + transform.localScale.ToString(), PrintStackType.OnlyLastFun);

    }

    /// <summary>
    /// Passes each non-null collider to the hover search and stops at the first one HoverIn
    /// accepts, so at most one hover target is taken per call.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] != null && colls[i].transform.parent.gameObject != null)
            {
                if(mDropCollide.mHoverSearch.HoverIn(colls[i]))
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Undoes hover feedback: it clears the hover search, stops any looping sound, and hides the
    /// pDrop and Smoke children.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {

        mDropCollide.mHoverSearch.HoverOut();
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        if (transform.Find("pDrop"))
            transform.Find("pDrop").gameObject.SetActive(false);
        if (transform.Find("Smoke"))
            transform.Find("Smoke").gameObject.SetActive(false);
        
    }
    

    private void DoStateNodeNext()
    {
        HKTools.DoNextChild(transform.Find("States"));
    }

    /// <summary>
    /// Checks the dropped-on colliders in order, and the first rule that returns decides the
    /// outcome. A BeCollide component comes first, then hands, head, room and other named nodes,
    /// and finally the item's own original parent. If no rule sets nowCollider, it stays null and
    /// end drag puts the item back into cont under physics.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        string tag = null;
        for (int i = 0; i < colls.Length; i++)
        {
            
            if (colls[i] != null && colls[i].transform.parent.gameObject!=null)
            {
                var mono = colls[i].GetComponent<BeCollide>();
                if (mono)
                {
                    // When DoCollide handles the drop, every name-based rule below is skipped.
                    if (mDropCollide.DoCollide(mono))
                        return;
                }
                // tag is the collider's name, and only the hand check uses it.
                tag = colls[i].transform.name;
                if(canHand)
                {
                    if (tag == "HandL" || tag == "HandR")
                    {
                        
                        // The hand's parent must carry DragPlayerHK; that component holds the
                        // hands, the animation model and the sit state.
                        DragPlayerHK tab = colls[i].transform.parent.GetComponent<DragPlayerHK>();
                        nowCollider = colls[i].transform;                        
                        //小孩手上位置偏移
                        int offset1 = 0;
                        //小孩手上
                        if (transform.name.StartsWith("Obj_32_"))
                        {
                            offset1 = 23;
                        }                       
                        if(nowCollider.parent.GetComponent<DragPlayerHK>().modelSpine.age=="kid")
                        {
                            offset1 -= 20;
                        }
                        if (offset1 != 0)
                        {
                            var oldParent = transform.parent;
                            transform.SetParent(nowCollider);
                            Vector3 offset = Vector3.zero;
                            offset.y += offset1;
                            transform.localPosition = offset;
                            SaveResetParam();
                            transform.SetParent(oldParent);
                            mNeedClearPos = false;
                        }
                        //吃完回收并
                        if (nowCollider.childCount==1)
                        {
                            Transform eatobj = nowCollider.GetChild(0);
                            if (eatobj.GetComponent<DragTool>())
                            {
                                eatobj.GetComponent<HKDragTools>().StartFall();
                            }
                            else if (eatobj.GetComponent<DragToolDeco>())
                            {
                                eatobj.SetParent(cont);
                                DragToolDeco tooldeco = eatobj.GetComponent<DragToolDeco>();
                                tooldeco.rb.constraints = RigidbodyConstraints2D.None;
                                tooldeco.col.enabled = true;
                                tooldeco.rb.simulated = true;
                                tooldeco.state = null;
                                tooldeco.owner = null;
                                tooldeco.NowCollider = null;
                            }
                        }
                        // Links both ways: the character's getObj and this item's owner. The next
                        // begin drag reads owner when state is "get".
                        state = "get";
                        tab.getObj = transform;
                        owner = tab;
                        if(mCloseChildRigibody)
                            CloseChildRegibody();
                        // The animation depends on sitting or standing, which hand was hit, and
                        // whether the other hand is empty. For example, a standing character,
                        // HandL, and handR holding one item gives takeLShowR.
                        if (tab.state == "sit")
                        {
                            
                            if (colls[i].transform.name == "HandL")
                            {
                                if(tab.handR.childCount == 0)
                                    tab.modelSpine.PlayAnim(modelStatus.sittakeL);
                                else
                                    tab.modelSpine.PlayAnim(modelStatus.sittakeLShowR);

                            }
                            else
                            {
                                if (tab.handL.childCount == 0)
                                    tab.modelSpine.PlayAnim(modelStatus.sittakeR);
                                else
                                    tab.modelSpine.PlayAnim(modelStatus.sittakeRShowL);
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (tab.handR.childCount == 0)
                                    tab.modelSpine.PlayAnim(modelStatus.takeL);
                                else
                                    tab.modelSpine.PlayAnim(modelStatus.takeLShowR);
                            }
                            else
                            {
                                if (tab.handL.childCount == 0)
                                    tab.modelSpine.PlayAnim(modelStatus.takeR);
                                else
                                    tab.modelSpine.PlayAnim(modelStatus.takeRShowL);
                            }
                        }

                        return;
                    }
                }
                // A head drop under EatChildren needs at least one child under Box/Pos; Box/Pos
                // must exist, because Find returning null would throw on childCount.
                if (mEatType!= EatType.None  && colls[i].transform.name == "Head")
                {
                    if (mEatType == EatType.EatChildren && transform.Find("Box/Pos").childCount <1 )
                        return;
                    // If a Water node exists, it needs at least one active child with alpha of at
                    // least 0.01. The loop breaks on the first such child, so j equals childCount
                    // only when none qualified. For example, three children all faded to 0 leave j
                    // at 3, and the drop is refused.
                    Transform waterNode = transform.Find("Water");
                    if (waterNode)
                    {
                        int j = 0;
                        Transform obj = null;
                        for (j = 0; j < waterNode.childCount; j++)
                        {
                            obj = waterNode.GetChild(j);
                            if (obj.gameObject.activeSelf && obj.GetComponent<Image>().color.a >= 0.01f)
                            {
                                break;
                            }
                        }
                        if (j == waterNode.childCount)
                        {
                            return;
                        }
                    }
                    // Code before the coroutine's first yield runs at once, so nowCollider = cont
                    // and the new position are set before StartCoroutine returns. The return right
                    // after keeps the captured i fixed for the coroutine.
                    StartCoroutine(E());
                    return;

                    // Local iterator that captures colls and i. It locks the item and the
                    // character for the whole meal and unlocks both at the end, or in the
                    // EatChildren tween callback.
                    IEnumerator E()
                    {
                        image.raycastTarget = false;
                        nowCollider = cont;
                        isMiddle = false;
                        
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        DragToolPlayer tab = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        tab.drag.enabled = false;
                        tab.isLocked = true;
                        Vector3 pos = Vector3.zero;
                        // The character needs a particle_eat child. Vertical offsets from it:
                        // sitting kid -0.15, standing baby 0, standing kid +0.03, any other
                        // standing age +0.16, and none for a sitting non-kid.
                        pos = tab.transform.Find("particle_eat").position;
                        if (tab.state == "sit")
                        {
                            if (tab.modelSpine.age == "kid")
                            {
                                pos.y -= 0.15f;
                            }
                        }
                        else
                        {
                            if (tab.modelSpine.age == "baby")
                            {
                                pos.y -= 0f;
                            }
                            else if (tab.modelSpine.age == "kid")
                            {
                                pos.y += 0.03f;
                            }
                            else
                            {
                                pos.y += 0.16f;
                            }
                        }

                        transform.position = pos;
                        rb.simulated = false;
                        col.enabled = false;
                        drag.enabled = false;
                        tab.PlayEatAnim(true);
                        // Eating branch. It plays eat_cream, or Drink2 for names starting Obj_50,
                        // and stores the returned GUID in currentSound so later steps can stop it.
                        if ((int)mEatType < 4)
                        {
                            string name = "eat_cream";
                            if(transform.name.StartsWith("Obj_50"))
                            {
                                name= "Drink2";
                            }
                            Util.PlayMusic(name, (str) =>
                            {
                                currentSound = str;
                            });
                            // EatChildren shrinks only the first Box/Pos child, moved to cont,
                            // over 2 seconds, then destroys it and restores every lock in the
                            // callback. The yield break then skips the emoji and reset steps, so
                            // this type leaves the item where it is.
                            if(mEatType == EatType.EatChildren)
                            {
                                Transform child = transform.Find("Box/Pos").GetChild(0);
                                child.SetParent(cont);
                                child.DOScale(0, 2).OnComplete(delegate
                                {
                                    Destroy(child.gameObject);
                                    drag.enabled = true;
                                    transform.SetParent(cont.transform);
                                    transform.SetSiblingIndex(-1);
                                    rb.bodyType = RigidbodyType2D.Dynamic;
                                    rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                                    rb.simulated = true;
                                    col.enabled = true;
                                    tab.PlayEatAnim(false);
                                    tab.drag.enabled = true;
                                    tab.isLocked = false;
                                    image.raycastTarget = true;
                                    colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                                    if (!string.IsNullOrEmpty(currentSound))
                                    {
                                        AudioManager.Instance.StopMusicByGUID(currentSound);
                                        currentSound = null;
                                    }
                                });
                                yield break;
                            }
                            else
                                transform.DOScale(0, 2);
                        }
                        else
                        {
                            // Drinking branch. Apart from DrinkNoWater it reads waterNode, so
                            // those types need a Water child; without one, childCount would throw.
                            string name = "Drink2";
                            Util.PlayMusic(name, (str) =>
                            {
                                currentSound = str;
                            });

                            if (mEatType != EatType.DrinkNoWater)
                            {
                                for (int k = 0; k < waterNode.childCount; k++)
                                {
                                    Transform waterElement = waterNode.GetChild(k);
                                    if (waterElement.gameObject.activeSelf)
                                    {
                                        Image waterImg = waterElement.GetComponent<Image>();
                                        // Each active water child fades over 2 seconds. Drink then
                                        // hides it, and DrinkFullWater waits a further 3 seconds
                                        // and sets alpha back to 1, refilling the container.
                                        waterImg.DOFade(0, 2).OnComplete(delegate
                                        {
                                            if (mEatType == EatType.Drink)
                                            {
                                                waterElement.gameObject.SetActive(false);
                                            }
                                            else if (mEatType == EatType.DrinkFullWater)
                                            {
                                                float timer = 0;
                                                // Tweens a throwaway local float from 0 to 1 only as
                                                // a 3-second timer for the refill.
                                                DOTween.To(() => timer, x => timer = x, 1f, 3f).OnComplete(delegate
                                                {
                                                    Color col = waterImg.color;
                                                    col.a = 1;
                                                    waterImg.color = col;
                                                });
                                            }
                                        });
                                        
                                    }
                                }
                            }
                        }
                        // Lasts as long as the 2-second shrink or fade tweens, then stops the
                        // eating sound and ends the eat animation.
                        yield return new WaitForSeconds(2);
                        if(!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        tab.PlayEatAnim(false);
                        // Transform.Find is case-sensitive, so this tests a lowercase water child,
                        // a different node from Water above. Both emoji checks can match one after
                        // the other, and each adds 2 seconds before the unlock below.
                        if (!transform.Find("water"))
                        {
                            if (preParent.name == "127" || preParent.parent.name=="128" || preParent.name == "Cold" || (preParent.name == "126_1" && transform.name!= "84" && transform.name != "84_1"))                {
                                tab.PlayEmoji(11, true);
                                yield return new WaitForSeconds(2);
                                tab.PlayEmoji(0);
                            }
                            if (preParent.parent.parent.name== "133" || preParent.parent.name=="Snacks" || preParent.name == "Hot" || preParent.parent.name == "part5" || preParent.name=="plate")
                            {
                                tab.PlayEmoji(1, true);
                                yield return new WaitForSeconds(2);
                                tab.PlayEmoji(0);
                            }

                        }
                        // Unlocks the character and the item's raycast and turns the head collider
                        // back on. On the eating and drinking paths that reach here, this happens
                        // only after the emoji waits.
                        tab.drag.enabled = true;
                        tab.isLocked = false;
                        image.raycastTarget = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        if (mEatType == EatType.EatDestroy)
                        {
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            Destroy(gameObject);
                        }
                        else if ((int)mEatType < 4)
                        {
                            ResetPosition();
                            yield return new WaitForSeconds(5);
                            Transform Box = transform.Find("Box");

                            if (Box != null)
                            {
                                Transform Pos = Box.Find("Pos");
                                if (Pos != null)
                                {
                                    // j never changes, since j-- then j++ cancel out, and
                                    // SetParent(null) detaches child 0 at once. childCount
                                    // therefore drops on each pass and the loop ends when Pos is
                                    // empty; three children take three passes.
                                    for (int j = 0; j < Pos.childCount; j--, j++)
                                    {
                                        Transform child = Pos.GetChild(0);
                                        child.SetParent(null);
                                        UnityEngine.Object.Destroy(child.gameObject);
                                    }
                                }
                            }

                            transform.localScale = Vector3.one;
                            if (preParent.name == "Pos")
                            {
                                preParent.parent.GetComponent<BeCollide>().ReplaceChildren();
                            }

                        }
                        else
                        {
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
                        }

                    }
                }
                // Gift wrapping. If the room's GiftBox sibling has a gift and this item has no
                // child whose first five characters are "Gift_" (with a name length of at least
                // 6), the first gift moves into the item. For example, "Gift_1" counts, but
                // "Gift_" alone does not.
                if(colls[i].transform.gameObject.name == "room")
                {
                    nowCollider = colls[i].transform;
                    if (colls[i].transform.parent.Find("GiftBox").childCount != 0)
                    {
                        int j = 0;
                        for (j = 0; j < transform.childCount; j++)
                        {
                            if (transform.GetChild(j).name.Length >= 6 && transform.GetChild(j).name.Substring(0, 5) == "Gift_")
                            {
                                break;
                            }
                        }
                        if (j == transform.childCount)
                        {
                            colls[i].transform.parent.Find("GiftBox").GetChild(0).SetParent(transform);
                            for (int l = 0; l < transform.childCount; l++)
                            {
                                if (transform.GetChild(l).Find("Box1"))
                                {
                                    transform.GetChild(l).localPosition = new Vector3(0f, 0f, 0f);
                                }
                            }
                        }
                    }
                    // Random.Range with ints excludes the upper bound, so k is 0, 1 or 2, and
                    // every Gift_ child needs at least three children.
                    int k = UnityEngine.Random.Range(0, 3);
                    for (int j = 0; j < transform.childCount; j++)
                    {
                        if (transform.GetChild(j).name.Length >= 6 && transform.GetChild(j).name.Substring(0, 5) == "Gift_")
                        {
                            transform.GetChild(j).GetChild(k).gameObject.SetActive(true);
                            Util.PlaySoundName("10 - box change");
                            transform.GetChild(j).Find("GiftSmoke").gameObject.SetActive(true);
                            // Sets this object's layers to "0". tmp is the same array object as
                            // ColLayer, so writing to it changes ColLayer, which must hold at
                            // least two entries.
                            GetComponent<DragToolLevel46>().ColLayers = "0";
                            var tmp = GetComponent<DragToolLevel46>().ColLayer;
                            tmp[0] = "0";
                            tmp[1] = "0";
                        }
                    }
                    // Hides child 0 and, when a bag child exists, children 1 and 2 as well,
                    // leaving the gift as what is shown.
                    transform.GetChild(0).gameObject.SetActive(false);
                    if(transform.Find("bag"))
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
                else if (colls[i].transform.gameObject.name == "coaster" && transform.name.Length >= 3 && transform.name.Substring(0, 3)=="257")
                {
                    if (colls[i].transform.childCount!=0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;

                    return;
                }
                else if (colls[i].transform.gameObject.name == "plate" && canEat)
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                else if(colls[i].transform.gameObject.name == "plate")
                {
                    if (preParent.transform.parent.parent.name=="63" || preParent.transform.parent.name == "18")
                    {
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                else if (colls[i].transform.gameObject.name == "bag")
                {
                    if (preParent.transform.parent.parent.name == "63" || preParent.transform.name == "18" || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "6_") || transform.name=="228_1" || preParent.name== "198" || transform.name == "226" || transform.name == "226_1" || transform.name == "226_2" || preParent.name == "flower" || transform.name == "222" || transform.name == "221" || transform.name == "221_1")
                    {
                        nowCollider = colls[i].transform;
                        for (int j = 0; j < transform.childCount; j++)
                        {                            
                            if (transform.GetChild(j).Find("Box1"))
                            {
                                transform.GetChild(j).Find("Box1").localScale = new Vector3(0.4f, 0.4f, 1);
                                transform.GetChild(j).Find("Box2").localScale = new Vector3(0.4f, 0.4f, 1);
                                transform.GetChild(j).Find("Box3").localScale = new Vector3(0.4f, 0.4f, 1);
                            }
                        }
                        if (transform.name == "192")
                        {
                            transform.Find("1").localScale = new Vector3(0.4f, 0.4f, 1);

                        }
                        return;
                    }
                }
                // A new if, not part of the chain above, so a bag drop refused by the list can
                // still succeed through canEat. The cash1, trash, food and icecream branches below
                // belong to this if.
                if (colls[i].transform.gameObject.name == "bag" && canEat)
                {
                    nowCollider = colls[i].transform;
                    for (int j = 0; j < transform.childCount; j++)
                    {
                        if (transform.GetChild(j).Find("Box1"))
                        {
                            transform.GetChild(j).Find("Box1").localScale = new Vector3(0.4f, 0.4f, 1);
                            transform.GetChild(j).Find("Box2").localScale = new Vector3(0.4f, 0.4f, 1);
                            transform.GetChild(j).Find("Box3").localScale = new Vector3(0.4f, 0.4f, 1);
                        }
                    }
                    return;
                }
                else if (colls[i].transform.gameObject.name == "cash1" && transform.name=="228_1")
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                else if (colls[i].transform.gameObject.name == "trash")
                {
                    if (transform.childCount > 0 && transform.GetChild(0).GetComponent<Image>())
                    {

                        nowCollider = colls[i].transform;
                        transform.GetChild(0).GetComponent<Image>().DOFade(0, 2);
                        Util.PlaySoundName("Open trash bin");
                        if (transform.name == "9" || transform.name == "9_1" || transform.name == "9_2")
                        {
                            if (transform.Find("1_1") && transform.Find("1_2"))
                            {
                                transform.Find("1_1").GetComponent<Image>().DOFade(0, 2);
                                transform.Find("1_2").GetComponent<Image>().DOFade(0, 2);
                            }
                        }
                        if (transform.Find("water"))
                        {
                            transform.Find("water").gameObject.SetActive(false);
                        }
                        for (int j = 0; j < transform.childCount; j++)
                        {
                            if (transform.GetChild(j).Find("Box1"))
                            {
                                transform.GetChild(j).Find("Box1").GetComponent<Image>().DOFade(0, 2);
                                transform.GetChild(j).Find("Box2").GetComponent<Image>().DOFade(0, 2);
                                transform.GetChild(j).Find("Box3").GetComponent<Image>().DOFade(0, 2);
                            }
                        }
                    }

                    return;
                }
                else if (colls[i].transform.gameObject.name== "food" && colls[i].transform.parent.Find("1_2").gameObject.activeSelf)
                {
                    if ((transform.name.Length >= 2 && transform.name.Substring(0, 2) == "64") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "65") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "66") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "67") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "68") || (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69"))
                    {
                        if (transform.Find("1").gameObject.activeSelf == false)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }                   
                }
                else if (colls[i].transform.gameObject.name == "icecream")
                {
                    if (transform.name == "9_2" || transform.name == "9_1")
                    {
                        if (transform.Find("1_1").gameObject.activeSelf == false && transform.Find("1_2").gameObject.activeSelf == false)
                        {
                            if (colls[i].transform.childCount != 0)
                            {
                                return;       
                            }
                            if (transform.Find("1").gameObject.activeSelf == false)
                            {
                                return;
                            }
                            nowCollider = colls[i].transform;
                            StartCoroutine(ChangeSpoonIce());
                            return;
                        }
                    }
                }
                //连接本身
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }

            }

            // Local iterator declared inside the loop; it captures the i of the matching collider,
            // which stays fixed because the handler returns right after starting it. It opens the
            // machine, waits 1 second, scoops, waits 1 more second, then closes it.
            IEnumerator ChangeSpoonIce()
            {
                colls[i].transform.parent.Find("btn").gameObject.SetActive(false);
                colls[i].transform.parent.Find("1_1").gameObject.SetActive(false);
                colls[i].transform.parent.Find("1_2").gameObject.SetActive(true);
                Util.PlaySoundName("Slide open");
                Util.PlayMusic("Spoon ice cream", (str) =>
                {
                    currentSound = str;
                });
                yield return new WaitForSeconds(1);
                // Random.Range(1, 3) gives 1 or 2, so either 1_1 or 1_2 on the item is shown and
                // grows to half scale over 2 seconds.
                int num = UnityEngine.Random.Range(1, 3);
                string name = "1_" + num.ToString();
                transform.Find(name).gameObject.SetActive(true);
                transform.Find(name).DOScale(0.5f, 2);
                yield return new WaitForSeconds(1);
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }
                Util.PlaySoundName("Slide");
                colls[i].transform.parent.Find("1_2").gameObject.SetActive(false);            
                colls[i].transform.parent.Find("1_1").gameObject.SetActive(true);
                
                
            }
        }
    }

    //设置活动的父节点
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Uses nowCollider as set by the drop handler. With a target, the item is parented there;
        // without one, it goes back into cont with physics and is kept between the checkL and
        // checkR x bounds. Finally it clears nowCollider, sets isMiddle true and calls ClearReset
        // for the next drag.
        JudgeResetParam();
        MainAppUtil.Instance.CheckRateUs();

        uiController.isDraging = false;
        // Turns off the simulation that begin drag left on, so a placed item does not move under
        // physics.
        if (mNeedFalseSimulator)
            rb.simulated = false;

        if (mDropCollide.mStartDragSound.mLoop)
            mDropCollide.mStartDragSound.StopSound();

        if (mNextStatesChildOnBeginDrag)
        {
            DoStateNodeNext();
        }

        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // isMiddle is false only after the head-eat coroutine set it, so an item placed on a
            // head keeps the position set there rather than being centred.
            if (isMiddle)
            {
                if (mNeedClearPos)
                    transform.localPosition = Vector3.zero;
                //抓取和按下的物品不一样时偏移
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            //如果没动直接位置回归，否则存变化位置

            if (mNeedClearPos && nowCollider == preParent)
            {
                ResetPosition();
            }

            CheckTriggerEvent();
        }
        else
        {
            // Puts the item back into the container; sibling index -2 is passed straight to Unity.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            Rigidbody2D[] rbs = transform.GetComponentsInChildren<Rigidbody2D>();
            if (!mCloseChildRigibody)
                OpenChildRegibody(RigidbodyConstraints2D.FreezeRotation);
            else
            {
                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                CloseChildRegibody();
            }

            // Keeps a dropped item horizontally between the UIController's checkL and checkR
            // markers; y is left unchanged.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }

            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }
        // Stops the dust particles and hides dragEffect, which begin drag showed.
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
        ClearReset();
    }

    /// <summary>
    /// Called for physics triggers. A layer that CheckLayerRight rejects is ignored, except layer
    /// "99", which makes the item float in water. An accepted layer parents the item to the
    /// trigger's parent, then stops it and bounces it; layer "2" also turns simulation off and the
    /// collider on.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            if(colLayer=="99")
            {
                transform.SetParent(tran.parent);
                StopMove();
                uiController.ShowWaterEffect(transform);
                if(transform.Find("sw"))
                {
                    transform.Find("sw").gameObject.SetActive(true);
                }
                else
                {
                    GameObject obj = Instantiate(uiController.transform.Find("sw").gameObject);
                    obj.gameObject.name = "sw";
                    obj.transform.SetParent(transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localPosition = Vector3.zero;
                    obj.gameObject.SetActive(true);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height/2);
                    obj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                // Bobs the item 20 units down and back over 2 seconds each way, with no end. Begin
                // drag's DOKill is what stops it.
                transform.DOLocalMoveY(-20, 2).SetRelative(true).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        else if (colLayer == "2")
        {
            GetComponent<Rigidbody2D>().simulated = false;
            GetComponent<BoxCollider2D>().enabled = true;           
        }
        transform.SetParent(tran.parent);     
        
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }

    /// <summary>
    /// Turns the s mask back on, since begin drag hid it.
    /// </summary>
    public override void StopMove()
    {
        base.StopMove();
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(true);//遮罩启用(有些开灯后灯闪亮容易扰乱人眼视线)
    }

    /// <summary>
    /// Clamps the item first: a world y below -4.6 becomes -4.5, and a local y below -400 under
    /// cont becomes -400. The bounce then goes +45, -45, +15 and -15, ending where it started after
    /// 0.65 seconds, and finally freezes the child rigidbodies.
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
        if (transform.parent == cont && transform.localPosition.y < -400)
        {
            transform.SetLocalPosY(-400);
        }
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        transform.DOLocalMoveY(45, 0.2f).SetRelative(true).OnComplete(delegate
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative(true).OnComplete(
           delegate
           {
               transform.DOLocalMoveY(15, 0.15f).SetRelative(true).OnComplete(
                 delegate
                 {
                     transform.DOLocalMoveY(-15, 0.15f).SetRelative(true).OnComplete(
                       delegate
                       {
                           isJump = false;
                           OpenChildRegibody(RigidbodyConstraints2D.FreezeAll);
                       });
                 });
           });
        });
    }

    /// <summary>
    /// Builds a slash path from the item's name up to the nearest ancestor named Content, leaving
    /// Content out; for example, item A under Shelf under Content gives "Shelf/A". An item without
    /// a parent returns the cached value, which is null if nothing was cached. Otherwise an
    /// ancestor named Content must exist, or t becomes null at the root and reading its name
    /// throws.
    /// </summary>
    public string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string key = gameObject.name;
        var t = transform.parent;
        if (t)
        {
            while (t.name != "Content")
            {
                key = t.name + "/" + key;
                t = t.parent;
            }
            preKey = key;
            return preKey;
        }
        return preKey;
    }

    /// <summary>
    /// 检查自身的触发
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop"))
            transform.Find("pDrop").gameObject.SetActive(false);
        if (transform.Find("Smoke"))
            transform.Find("Smoke").gameObject.SetActive(false);
        // Without a trigger, the item's own parent is used. Item 101 resting under xue shows its
        // sp child.
        Transform colParent = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && colParent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }

    }

    public void SetNeedClearPos(bool need)
    {
        mNeedClearPos = need;
    }

    /// <summary>
    /// Runs when an Obj_8 item is lifted. If its grandparent is named Box, the machine's
    /// States/Close switches from Finish to Free.
    /// </summary>
    public void JudgeCreamMachineLight()
    {
        Transform setTrans = transform.parent.parent;
        if (setTrans.name != "Box")
            return;
        Transform Close = setTrans.parent.Find("States/Close");
        Close.Find("Free").gameObject.SetActive(true);
        Close.Find("Finish").gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires nowCollider to be set; its grandparent is the machine. If a ticket already sits in
    /// BornNode, the card simply falls. Otherwise a random value between the Level46Const bounds is
    /// shown, and a cloned Obj_30 ticket slides from StartPos to EndPos. When that tween ends, the
    /// card falls and the text clears, while the card itself slides down to Cards/End.
    /// </summary>
    public void SwipeCard()
    {
        Transform coins = nowCollider.parent.parent;
        Transform tickets = coins.Find("Tickets");
        Transform born = tickets.Find("BornNode");
        if (born.childCount > 0)
        {
            StartFall();
            return;
        }
        Text txt = coins.Find("Txt").GetComponent<Text>();
        HKTools.RanInt(txt, Level46Const.PosMachineMinShowValue, Level46Const.PosMachineMaxShowValue);
        HKTools.CreateClone(tickets.Find("Obj_30"), born, tickets.Find("StartPos").localPosition, true).transform
            .DOLocalMoveY(tickets.Find("EndPos").localPosition.y, Level46Const.PosMachineTicketSec).OnComplete(delegate
            {
                StartFall();
                txt.text = "";
            });
        transform.DOLocalMoveY(coins.Find("Cards/End").localPosition.y, Level46Const.PosMachineSwipeSec);

    }

    /// <summary>
    /// With DelType None, the item falls at once. Other types play the bin sound and shrink the
    /// item over 2 seconds first, then Destroy removes it and Replace restores it.
    /// </summary>
    public void ThrowToTrash()
    {
        if (mDelType == DelType.None)
        {
            StartFall();
            return;
        }
        Util.PlaySoundName("Open trash bin");
        transform.DOScale(0, 2).OnComplete(delegate
        {
            if (mDelType == DelType.Destroy)
            {
                transform.SetParent(null);
                Destroy(gameObject);
            }
            else if (mDelType == DelType.Replace)
            {
                ReplaceToInit();
            }
        });
    }

    /// <summary>
    /// Non-null while the pour wiggle in AddCream is running, which blocks a second pour until it
    /// finishes.
    /// </summary>
    Tween mCurTween = null;
    /// <summary>
    /// Pours only into an empty hover box. The item tilts to z=50, copying the other angles from
    /// States/Free, over 0.25 seconds and back. The cream clone is created at once rather than
    /// after the tilt.
    /// </summary>
    public void AddCream()
    {
        var hover = mDropCollide.mHoverSearch.HoverBox;
        if (hover.GetChildNum() > 0)
            return;
        if (mCurTween != null)
            return;
        var e = (transform.Find("States").Find("Free").localEulerAngles);
        e.z = 50;
        float duration = 0.25f;
        mCurTween = transform.DOLocalRotate(e, duration).OnComplete(delegate
        {
            mCurTween = transform.DOLocalRotate(Vector3.zero, duration).OnComplete(delegate
            {
                mCurTween = null;
            });
        });
        HKTools.CreateClone(transform.Find("Obj_16_Cream"), hover.GetPosNode(), Vector3.zero, true);
        MyDebug.Print("BaseHoverSearch.AddCream", PrintStackType.OnlyLastFun);
    }

    /// <summary>
    /// Only plays the scanner sound and logs.
    /// </summary>
    public void SearchBuy()
    {
        Util.PlaySoundName("Retail scanner1");
        MyDebug.Print("DragToolLevel2.SearchBuy", PrintStackType.OnlyLastFun);
    }

    /// <summary>
    /// If the original parent's parent has a BeCollide, the item is handed back to it through
    /// AddChild; otherwise its stored position is restored. In both cases its Box/Pos contents are
    /// destroyed and its scale set back to one, undoing ThrowToTrash's shrink to zero.
    /// </summary>
    private void ReplaceToInit()
    {
        bool resetPos = true;
        if (preParent != null)
        {
            Transform par = preParent.parent;
            if (par != null)
            {
                var hover = par.GetComponent<BeCollide>();
                if (hover != null)
                {
                    hover.AddChild(this);
                    resetPos = false;
                }
            }
        }
        if (resetPos)
        {
            ResetPosition();
        }

        Transform Box = transform.Find("Box");

        if (Box != null)
        {
            Transform Pos = Box.Find("Pos");
            if (Pos != null)
            {
                // The index stays 0 for the same reason as in the eating reset: each pass detaches
                // child 0 until Pos is empty.
                for (int i = 0; i < Pos.childCount; i--, i++)
                {
                    Transform child = Pos.GetChild(0);
                    child.SetParent(null);
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
        }

        transform.localScale = Vector3.one;
    }

    #endregion
}
