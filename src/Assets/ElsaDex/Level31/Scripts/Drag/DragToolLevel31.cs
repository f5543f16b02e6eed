/*
 * Runs one draggable prop in the scroll view, from the first touch to where it finally rests.
 * Awake hooks handlers onto the UGUIDrag component. Start restores the saved placement. While the
 * prop is dragged, the hover handler looks for a player under it and passes this object and its
 * runtime type to mHoverParam, which chooses which public effect method to run. The drop handler
 * picks a target by the prop's name and the collider's name, and records it in nowCollider. The
 * end-drag handler then parents the prop there, or drops it loose with physics, and clears
 * nowCollider. Landing runs through TriggerEnter, StopMove and SavePosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DragToolLevel31 : DragTool
{
    /// <summary>
    /// Guards Jump so a second bounce cannot start while the four-step tween chain is still
    /// running. It is set at the start of the chain, cleared in the last OnComplete, and also
    /// cleared on every begin drag.
    /// </summary>
    bool isJump;
    /// <summary>
    /// Handle of the sound loop that is playing, received from the Util.PlayMusic callback and
    /// later passed to AudioManager.StopMusicByGUID. Null means no loop is tracked, and every stop
    /// path sets it back to null.
    /// </summary>
    public string currentSound;

    [Header("拖动开始时是否改变显示节点States")]
    public bool mNextStatesChildOnBeginDrag;

    /// <summary>
    /// Decides which body parts react while hovering, dispatches the effect methods, owns a timer,
    /// and releases the player. It is initialised with this component in Awake.
    /// </summary>
    public HoverParam mHoverParam;

    [Header("可贴到角色目标位置名字:默认空，不可贴任何位置")]
    public string mCanJoinPartName;

    [Header("若可贴，贴上音效")]
    public string mOnJoinSound;

    [Header("开始拖拽时音效")]
    public string mStartDragSound;

    [Header("松开时音效")]
    public string mEndDragSound;

    [Header("每帧清空目标坐标")]
    public Transform mClearTargetPos = null;

    [Header("下落时关闭子载体刚体模拟")]
    public bool mCloseChildRigibody;

    /// <summary>
    /// Content transform of the scroll view. It is the default parent of loose props and the root
    /// of the saved path key.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Comma-split saved path from PlayerPrefs, read in PreLoadPosition; msg[0] names a child of
    /// cont. It is cleared after LoadPosition uses it and in ResetPosition.
    /// </summary>
    string[] msg;
    Transform nowParent;
    /// <summary>
    /// Cache for GetPreKey. It is filled only once a "Content" ancestor has been found.
    /// </summary>
    string preKey;
    string parentKey;
    /// <summary>
    /// Template child "2" of cont, cloned by CheckTriggerEvent to wrap a prop dropped into
    /// "giftroom".
    /// </summary>
    Transform gift;

    /// <summary>
    /// Wear descriptor of the form "part-row-level", split on '-'. After a successful wear change
    /// it is replaced by the data that was saved before, so the prop then stands for what the
    /// player wore before.
    /// </summary>
    private string mRoleWearParam;
    /// <summary>
    /// Set true at every drop; set false when glasses go onto an adult head, so that ReleasePlayer
    /// leaves the player's face and eyes as they are.
    /// </summary>
    private bool mCanResetPlayerMotion;
    /// <summary>
    /// Player currently hovered or worked on. The effect methods below dereference it, so they
    /// expect it to be set.
    /// </summary>
    private DragToolPlayerLevel31 mTargetPlayer;
    private float mShakeY;
    /// <summary>
    /// Timer of the shake started by ShakeAdult. Non-null means a shake is running; StopShake
    /// removes it and clears it.
    /// </summary>
    private MyTimer mCurTimer;
    private Transform mCloneNode;
    /// <summary>
    /// Static, so it is shared by every instance. It holds the runtime type of the first instance
    /// to wake and is passed to mHoverParam's dispatch calls.
    /// </summary>
    static Type sType;
    private IEnumerator mEnumerator;
    void Awake()
    {
        if (sType == null)
        {
            sType = GetType();
        }
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        mHoverParam.Init(this);
        // GameObject.Find returns null when the path is missing, and reading .transform would then
        // throw, so this scene path must exist when the prop wakes.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        gift = cont.Find("2");
        InitClones();
        PreLoadPosition();
        LoadPosition();
    }

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update()
	{
        if (mClearTargetPos != null)
        {
            mClearTargetPos.localPosition = Vector3.zero;
        }
	}

    void InitClones()
    {
        mCloneNode = cont.Find("Clones");
    }

    public void ReleasePlayer()
    {
        mHoverParam.Release(mTargetPlayer);
        if (mTargetPlayer != null)
        {
            if (mCanResetPlayerMotion)
            {
                mTargetPlayer.PlayEmoji(0, true);
                mTargetPlayer.ChangeEyes(1);
            }
            mTargetPlayer = null;
        }
        MyDebug.Print("DragToolLevel31.ReleasePlayer " + transform.name, PrintStackType.OnlyLastFun);
    }

    void DoStateNodeNext()
    {
        HKTools.DoNextChild(transform.Find("States"));
    }

    bool NeedHoverBodys()
    {
        return mHoverParam.HoverBody();
    }

    void OnEndDragExAction()
    {
        if (NeedHoverBodys() && mTargetPlayer != null)
        {
            ReleasePlayer();
        }
        if (mNextStatesChildOnBeginDrag)
        {
            DoStateNodeNext();
        }
        if (transform.name.StartsWith("Obj_26"))
        {
            transform.Find("Drag").gameObject.SetActive(false);
            transform.Find("States").gameObject.SetActive(true);
        }
        MyDebug.Print("OnEndDragExAction " + transform.name, PrintStackType.OnlyLastFun);
    }

    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        var tranName = gameObject.name;
        // For Obj_45_4, a visible "CloseOnOther" state is switched back to "Close" when the prop
        // is picked up.
        if (tranName == "Obj_45_4")
        {
            var stateTran = transform.Find("States");
            var closeOnOtherTran = stateTran.Find("CloseOnOther");
            if (closeOnOtherTran.gameObject.activeSelf)
            {
                closeOnOtherTran.gameObject.SetActive(false);
                stateTran.Find("Close").gameObject.SetActive(true);
            }
        }
        // These branches form an else-if chain, so with mNextStatesChildOnBeginDrag set, the
        // "35(Clone)" and "42_1(Clone)" cases are skipped.
        if (mNextStatesChildOnBeginDrag)
        {
            DoStateNodeNext();
        }
        else if (tranName == "35(Clone)" && transform.parent.name == "34")
        {
            // When the clone leaves parent "34", the light is hidden and "mask/2" slides to local
            // y 0 over one second. The "btn" button is enabled only after that tween completes.
            var pr = transform.parent;
            pr.Find("light").gameObject.SetActive(false);
            pr.Find("mask/2").DOLocalMoveY(0, 1).OnComplete(() =>
                {
                    pr.Find("btn").GetComponent<Button>().enabled = true;
                });
        }
        else if (tranName == "42_1(Clone)" && transform.parent.name == "42")
        {
            // Lifting "42_1(Clone)" out of "42" enables the "check" collider of that parent.
            transform.parent.Find("check").GetComponent<BoxCollider2D>().enabled = true;
            
        }

        // Taking Obj_121 or Obj_122 off a player's body_1 shows its "Free" state and disables the
        // matching spine slot. The player is looked up two levels up, and the return skips the log
        // line.
        if (transform.parent != null && transform.parent.name == "body_1")
        {            
            if (transform.name =="Obj_121")
            {                
                transform.Find("States/Free").gameObject.SetActive(true);
                var player = transform.parent.parent.GetComponent<DragToolPlayerLevel31>();
                var index = player.modelSpine.GetIDByName("stethoscope");
                player.modelSpine.SetEnable(index, false);
                return;
            }
            else if (transform.name == "Obj_122")
            {
                transform.Find("States/Free").gameObject.SetActive(true);
                var player = transform.parent.parent.GetComponent<DragToolPlayerLevel31>();
                var index = player.modelSpine.GetIDByName("mask");
                player.modelSpine.SetEnable(index, false);
                return;
            }
        }
        MyDebug.Print("DragToolsLevel1.OnPrevBeginDragAction", PrintStackType.OnlyLastFun);
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        MyDebug.Print("DragToolsLevel1.OnBeginDragAction " + ColLayers + " state:" + state, PrintStackType.OnlyLastFun);
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        nowCollider = null;

        if (!HKTools.IsEmpty(mStartDragSound))
        {
            Util.PlaySoundName(mStartDragSound);
        }
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // Shows only the towel's "Drag" view.
        if (transform.name == "Obj_82")  //若是毛巾类，且布局为Drag的拖动开始状态
        {
            SetTowelViewNode("Drag");
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
        }

        if (transform.name.StartsWith("Obj_26"))
        {
            transform.Find("Drag").gameObject.SetActive(true);
            transform.Find("States").gameObject.SetActive(false);
        }

        // A prop held in a hand plays an owner animation chosen by posture and hand contents. With
        // both hands empty the clip is _14 when sitting and _19 otherwise; one child in the left
        // hand gives _15 or _11, and in the right hand _16 or _12. When both hands hold one child,
        // both calls run, the right-hand one last.
        if (this.state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
                {
                    owner.modelSpine.PlayAnim(e_amin_kid_normal._14, false);
                }

                if (owner.handL.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(e_amin_kid_normal._15, false);
                }

                if (owner.handR.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(e_amin_kid_normal._16, false);
                }
            }
            else
            {
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
                {
                    owner.modelSpine.PlayAnim(e_amin_kid_normal._19, false);
                }

                if (owner.handL.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(e_amin_kid_normal._11, false);
                }

                if (owner.handR.childCount == 1)
                {
                    owner.modelSpine.PlayAnim(e_amin_kid_normal._12, false);
                }
            }
        }

        // Clearing state means the prop is no longer treated as held; the end-drag centring uses
        // state "get" to decide on the pos_1 offset.
        state = null;
        // The optional "s", "sp", "sw" and "pao" marker children are hidden during the drag, and
        // "dragEffect" is shown until release.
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

        //单个音效拖动音效结束播放
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Prop "52_1" starts a steam loop whose handle is kept in currentSound, so drop and later
        // drags can stop it.
        if (gameObject.name == "52_1")
        {
            Util.PlayMusic("12 - steam face（蒸面机音效）", (string str) => { currentSound = str; });
        }

        //清除拖动时的等待
        if (null != ie || null != ieCallBack)
        {
            StopCoroutine(ie);
            if (null != ieCallBack)
            {
                ieCallBack();
            }
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        MyDebug.Print("DragToolLevel31.OnDragAction", PrintStackType.OnlyLastFun);
    }

    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        MyDebug.Print("DragToolLevel31.OnHoverColliderAction " + colls, PrintStackType.OnlyLastFun);
        Transform prTran;
        // Obj_66 over a "WaterReceiveBox" makes the sibling "water" image fully opaque and plays
        // the faucet sound. The return skips body hover for that frame.
        if (transform.name.StartsWith("Obj_66"))
        {
            for (int i = 0; i < colls.Length; i++)
            {
                if (colls[i].transform.name == "WaterReceiveBox")
                {
                    var imgTran = colls[i].transform.parent.Find("water").GetComponent<Image>();
                    var alphaColor = imgTran.color;
                    alphaColor.a = 1;
                    imgTran.color = alphaColor;
                    Util.PlaySoundName("water faucet");

                    return;
                }
            }
        }

        if (NeedHoverBodys())
        {
            bool isExist = false;
            string bodyPart = null;
            // judgeType 2 means every collider counts as body part "All". Otherwise each collider
            // is rechecked: 0 skips it, and 1 marks a name that HoverPart accepts (result >= 0).
            // For example, with colliders [Head, Table] where only Head passes, only Head's parent
            // is looked at.
            int judgeType = 0;
            if (mHoverParam.HoverAllBodys())
            {
                judgeType = 2;
            }

            for (int i = 0; i < colls.Length; i++)
            {
                if (judgeType < 2)
                {
                    judgeType = 0;
                    bodyPart = colls[i].transform.name;
                    if (mHoverParam.HoverPart(bodyPart) >= 0)
                    {
                        judgeType = 1;
                    }

                    if (judgeType == 0)
                    {
                        continue;
                    }
                }
                else
                {
                    bodyPart = "All";
                }

                // The player component sits on the collider's parent. Each match calls DoMethod,
                // so several matching colliders call it several times and mTargetPlayer ends as
                // the last one found.
                prTran = colls[i].transform.parent;
                DragToolPlayerLevel31 player = prTran.GetComponent<DragToolPlayerLevel31>();
                if (colls[i] && prTran && player)
                {
                    isExist = true;
                    mTargetPlayer = player;
                    mHoverParam.DoMethod(this, sType, bodyPart);
                }
            }

            // With no matching player under the prop, the out-method runs, so any effect shown
            // before is withdrawn.
            if (!isExist)
            {
                mHoverParam.DoOutMethod(this, sType);
            }
        }
    }

    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        MyDebug.Print("DragToolLevel31.OnHoverColliderOutAction " + transform.name + " " + (mTargetPlayer == null), PrintStackType.OnlyLastFun);
        if (NeedHoverBodys() && mTargetPlayer != null)
        {
            mHoverParam.DoOutMethod(this, sType);
            ReleasePlayer();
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

    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        mCanResetPlayerMotion = true;
        // Any tracked loop stops at the drop.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Obj_99_ props always go straight back to their original parent at local zero, whatever
        // lies under them.
        if (transform.name.StartsWith("Obj_99_"))
        {
            nowCollider = preParent;
            transform.SetParent(nowCollider);
            state = null;
            transform.localPosition = Vector3.zero;
            return;
        }

        string tranName = null;
        bool isGlasses = false;
        bool isBreath = false;
        var gameName = transform.name;
        // These flags drive the fallback after the loop: glasses with no target return home, and
        // the breath item stops the shake.
        if (gameName.StartsWith("Obj_21_") || gameName.StartsWith("Obj_108_"))
        {
            isGlasses = true;
        }
        else if (gameName == "Obj_22_1")
        {
            isBreath = true;
        }

        MyDebug.Print("OnDropColliderAction 111 " + colls.Length + " " + transform.name, PrintStackType.OnlyLastFun);
        for (int i = 0; i < colls.Length; i++)
        {
            // Skips destroyed colliders, colliders without a parent, and colliders that are direct
            // children of this prop.
            if (colls[i] && ((colls[i].transform.parent as Transform).gameObject) && colls[i].transform.parent != transform)
            {
                tranName = colls[i].transform.name;
                // Baby clothes dropped on a baby's Head, body or body_1 swap the "diapers" wear.
                // The return happens whatever JudgeChangeBabyWear returns.
                if (gameName.StartsWith("BabyCloth_"))
                {
                    if (tranName == "Head" || tranName == "body" || tranName == "body_1")
                    {
                        var prPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        if (prPlayer.modelSpine.age == "baby")
                        {
                            JudgeChangeBabyWear("diapers", colls[i]);
                            return;
                        }
                    }
                }

                // Gloves on a hand return only when WearGlove succeeds, which needs an adult;
                // otherwise the later rules still get their turn.
                if (gameName.StartsWith("glove_"))
                {
                    if (tranName == "HandL" || tranName == "HandR")
                    {
                        if (WearGlove(colls[i]))
                        {
                            return;
                        }
                    }
                }

                // Hat and glasses changes also need an adult. If JudgeChangeWear returns false,
                // this else-if chain is left and the later rules are tried.
                if (gameName.StartsWith("hat_") && tranName == "Head")
                {
                    if (JudgeChangeWear("hat", colls[i]))
                    {
                        return;
                    }
                }
                else if (gameName.StartsWith("glasses_") && tranName == "Head")
                {
                    if (JudgeChangeWear("glasses", colls[i]))
                    {
                        return;
                    }
                }
                else if (gameName == "Obj_8" && tranName == "Head")
                {
                    // Potion props Obj_8 and Obj_9, and Obj_6, Obj_6_1 and Obj_6_2, dropped on a
                    // Head, hide their matching potion effect and reset the face.
                    HidePotionToHeadOrange();
                    return;
                }
                else if (gameName == "Obj_9" && tranName == "Head")
                {
                    HidePotionToHeadGreen();
                    return;
                }
                else if (tranName == "Head")
                {
                    if (gameName == "Obj_6" || gameName == "Obj_6_1" || gameName == "Obj_6_2")
                    {
                        HidePotionToHead();
                        return;
                    }
                }
                else if (gameName == "Obj_57" && tranName == "body")
                {
                    SpongeOut();
                    return;
                }

                //听诊器
                if (gameName == "Obj_121")
                {
                    if (tranName == "Head" || tranName == "body" || tranName == "body_1")
                    {
                        mTargetPlayer = colls[i].transform.parent.GetComponent<DragToolPlayerLevel31>();
                        if (mTargetPlayer.modelSpine.age != "baby")
                        {
                            nowCollider = colls[i].transform.parent.Find("body_1");
                            WearListen();
                            return;
                        }
                    }
                }

                //口罩
                if (gameName == "Obj_122" && tranName == "Head")
                {
                    mTargetPlayer = colls[i].transform.parent.GetComponent<DragToolPlayerLevel31>();
                    if (mTargetPlayer.modelSpine.age != "baby")
                    {
                        nowCollider = colls[i].transform.parent.Find("body_1");
                        transform.Find("States/Free").gameObject.SetActive(false);
                        mTargetPlayer.modelSpine.ChangeSlot("mask", 4, false, 31);
                        return;
                    }
                }

                // The rope start goes to adults only on HandL or HandR: it is parented to the
                // matching "Seats" child, rotated to z 90 and set as the player's getObj. On a
                // kid's Head, only nowCollider is set to "Seats/Wrist"; OnEndDragAction parents it
                // there and raises it 30 units.
                if (transform.name == "RopeStartParent")
                {
                    Transform prTran = null;
                    Vector3 newEuler = Vector3.zero;
                    DragToolPlayer player = null;
                    if (tranName == "HandL")
                    {
                        player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        if (player.modelSpine.age == "adult")
                        {
                            prTran = colls[i].transform.parent.Find("Seats/HandL");
                            nowCollider = prTran;
                            transform.SetParent(prTran);
                            state = null;
                            newEuler.z = 90;
                            transform.localEulerAngles = newEuler;
                            player.getObj = transform;
                            MyDebug.Print("OnDropColliderAction 333 " + tranName + " " + transform.name, PrintStackType.OnlyLastFun);
                            return;
                        }
                    }
                    else if (tranName == "HandR")
                    {
                        player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        if (player.modelSpine.age == "adult")
                        {
                            prTran = colls[i].transform.parent.Find("Seats/HandR");
                            nowCollider = prTran;
                            transform.SetParent(prTran);
                            newEuler.z = 90;
                            transform.localEulerAngles = newEuler;
                            state = null;
                            player.getObj = transform;
                            return;
                        }
                    }
                    else if (tranName == "Head")
                    {
                        player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        if (player.modelSpine.age == "kid")
                        {
                            prTran = player.transform.Find("Seats/Wrist");
                            nowCollider = prTran;
                            state = null;
                            return;
                        }
                    }

                    // A free rope seat takes the rope start, and the placement is saved at once.
                    if (tranName == "RopeStartSeat")
                    {
                        prTran = colls[i].transform;
                        nowCollider = prTran;
                        transform.SetParent(prTran);
                        state = null;
                        SavePosition();
                        return;
                    }
                }

                // For the spoon, the first collider that passes the check above ends the walk. If
                // it is a "SpoonPos" with no children, the spoon is parented there and that spot
                // becomes preParent, its new home.
                if (transform.name.StartsWith("Obj_65_Spoon"))
                {
                    if (tranName == "SpoonPos" && colls[i].transform.childCount < 1)
                    {
                        nowCollider = colls[i].transform;
                        preParent = nowCollider;
                        transform.SetParent(nowCollider);
                        state = null;
                    }

                    return;
                }

                // The towel hangs only on an empty "yijiaRoom" or "yifuroom": it switches to the
                // "Hang" view and plays the cloth sound.
                if (transform.name == "Obj_82")
                {
                    if (tranName == "yijiaRoom" || tranName == "yifuroom")
                    {
                        if (colls[i].transform.childCount == 0)
                        {
                            SetTowelViewNode("Hang");
                            Util.PlaySoundName("cloth down");
                            nowCollider = colls[i].transform;
                            return;
                        }
                    }
                }

                // A rope end is attached at local zero on "HangBottle".
                if (tranName == "HangBottle" && transform.name.StartsWith("RopeEnd"))
                {
                    MyDebug.Print("HangBottle " + transform.name, PrintStackType.OnlyLastFun);
                    nowCollider = colls[i].transform;
                    transform.SetParent(nowCollider);
                    state = null;
                    transform.localPosition = Vector3.zero;
                    return;
                }

                // Glasses go to a "BreathSeat" or onto the Head of an adult whose collider parent
                // carries a player. mCanResetPlayerMotion is cleared so ReleasePlayer keeps the
                // face.
                if (isGlasses)
                {
                    if (tranName == "BreathSeat")
                    {
                        nowCollider = colls[i].transform;
                        transform.SetParent(nowCollider);
                        state = null;
                        transform.localPosition = Vector3.zero;
                        return;
                    }
                    else
                    {
                        Transform prTran = colls[i].transform.parent;
                        if (prTran != null)
                        {
                            DragToolPlayer player = prTran.GetComponent<DragToolPlayer>();
                            if (player != null && player.modelSpine.age == "adult")
                            {
                                mCanResetPlayerMotion = false;
                                Util.PlaySoundName("Bread fall");
                                Transform cur = prTran.Find("Head");
                                nowCollider = cur;
                                transform.SetParent(cur);
                                state = null;
                                transform.localPosition = Vector3.zero;
                                transform.localEulerAngles = Vector3.zero;
                                return;
                            }
                        }
                    }
                }

                // Obj_104 is stored at local zero inside "StorageBox".
                if (gameName == "Obj_104" && !isGlasses && tranName == "StorageBox")
                {
                    nowCollider = colls[i].transform;
                    transform.SetParent(nowCollider);
                    state = null;
                    transform.localPosition = Vector3.zero;
                    return;
                }

                // Joining a body part turns physics off and sets state "face". OnEndDragAction
                // later finds rb.simulated already false and parents the prop to the same
                // collider.
                if (mCanJoinPartName == tranName)
                {
                    if (!HKTools.IsEmpty(mOnJoinSound))
                    {
                        Util.PlaySoundName(mOnJoinSound);
                    }
                    DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                    uiController.isDraging = false;
                    rb.simulated = false;
                    nowCollider = colls[i].transform;
                    transform.parent = colls[i].transform;
                    state = "face";
                    return;
                }

                // Obj_55 on the pool gives the pool's "Pos" Shooter the spray bullet callback, but
                // only if it has none yet. The shooter is then started and the prop parented under
                // "Pos".
                if (tranName == "SwimmingPool" && transform.name == "Obj_55")
                {
                    nowCollider = colls[i].transform.Find("Pos");
                    Shooter shooter = nowCollider.GetComponent<Shooter>();
                    if (!shooter.HaveBulletFun())
                    {
                        shooter.InitBulltCallback(new Shooter.BulletFun(InitShooter.SprayFun));
                    }

                    shooter.DoStart();
                    transform.SetParent(nowCollider);
                    state = null;
                    return;
                }

                if (canHand)
                {
                    // Picks the owner's hold animation after a hand takes the prop. Sitting: _15
                    // when the left hand takes it and the right is empty, _16 when the right hand
                    // takes it and the left is empty, _17 when the other hand is busy. Standing:
                    // _11, _12 and _13 in the same pattern.
                    void FormatHoverAnim(bool hasRightObj)
                    {
                        if (owner.state == "sit")
                        {
                            if (tranName == "HandL")
                            {
                                if (owner.handR.childCount == 0)
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._15, false);
                                }
                                else
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._17, false);
                                }
                            }
                            else
                            {
                                if (owner.handL.childCount == 0)
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._16, false);
                                }
                                else
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._17, false);
                                }
                            }
                        }
                        else
                        {
                            if (tranName == "HandL")
                            {
                                if (owner.handR.childCount == 0)
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._11, false);
                                }
                                else
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._13, false);
                                }
                            }
                            else
                            {
                                if (owner.handL.childCount == 0)
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._12, false);
                                }
                                else
                                {
                                    owner.modelSpine.PlayAnim(e_amin_kid_normal._13, false);
                                }
                            }
                        }
                    }

                    if (tranName == "HandL" || tranName == "HandR")
                    {
                        DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand holds one prop. If it already has exactly one child, that child
                        // is moved to the content, its physics are restored and its owner and
                        // target are cleared so it drops loose. Both DragTool and DragToolDeco
                        // children are handled.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform tempTran = colls[i].transform.GetChild(0);
                            tempTran.SetParent(cont);
                            tempTran.transform.localScale = Vector3.one;
                            if (tempTran.GetComponent<DragTool>())
                            {
                                DragTool tempDT = tempTran.GetComponent<DragTool>();
                                tempDT.rb.constraints = RigidbodyConstraints2D.None;
                                tempDT.col.enabled = true;
                                tempDT.rb.simulated = true;
                                tempDT.state = null;
                                tempDT.owner = null;
                                tempDT.nowCollider = null;
                            }
                            else if (tempTran.GetComponent<DragToolDeco>())
                            {
                                DragToolDeco tempDT = tempTran.GetComponent<DragToolDeco>();
                                tempDT.rb.constraints = RigidbodyConstraints2D.None;
                                tempDT.col.enabled = true;
                                tempDT.rb.simulated = true;
                                tempDT.state = null;
                                tempDT.owner = null;
                                tempDT.NowCollider = null;
                            }
                        }
                        // The prop becomes held: state "get", the player's getObj and owner both
                        // point at it, and the end-drag handler parents it to the hand.
                        nowCollider = colls[i].transform;
                        this.state = "get";
                        player.getObj = transform;
                        owner = player;
                        FormatHoverAnim(true);

                        return;
                    }
                }

                if (canEat || canDrink)
                {
                    if (tranName == "Head")
                    {
                        // A drink whose "water" image is not fully opaque counts as empty and is
                        // refused, so nothing happens.
                        if (canDrink)
                        {
                            if (transform.Find("water") && transform.Find("water").GetComponent<Image>().color.a < 1)
                            {
                                return;
                            }
                        }

                        StartCoroutine(EatOrDrink(colls[i]));
                        return;
                    }
                }

                // Dropping into "lajiroom" throws the prop away, except "52_1", which is ignored
                // there.
                if (colls[i].transform.name == "lajiroom" && colls[i].transform.parent != transform)
                {
                    if (gameObject.name == "52_1")
                    {
                        return;
                    }
                    StartCoroutine(ThrowAway(colls[i]));
                    return;
                }

                // Prop "57" pours only into a "water" image that is not yet fully opaque.
                if (colls[i].transform.name == "water" && gameObject.name == "57" && colls[i].transform.GetComponent<Image>().color.a < 1)
                {
                    StartCoroutine(PourWater(colls[i]));
                    return;
                }

                // "shounaRoom" takes props less than 100 units tall while it has fewer than 5
                // children; "52_1" is excluded.
                if (colls[i].name == "shounaRoom" && colls[i].transform.childCount < 5)
                {
                    if (transform.GetComponent<RectTransform>().rect.height < 100)
                    {
                        if (gameObject.name == "52_1")
                        {
                            return;
                        }
                        Util.PlaySoundName("cloth down");
                        nowCollider = colls[i].transform;

                        return;
                    }
                }

                // Landing on the original parent sends the prop home; OnEndDragAction then resets
                // and reloads its position.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }

        // Glasses with no wearer return home, and Obj_108_1 also hides the screen. The breath item
        // stops any running shake.
        if (isGlasses)
        {
            if (transform.name.StartsWith("Obj_108_1"))
            {
                HideScreen();
            }
            nowCollider = preParent;
            transform.SetParent(nowCollider);
            state = null;
            transform.localPosition = Vector3.zero;
        }
        else if (isBreath)
        {
            StopShake();
        }
    }

    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        MyDebug.Print("DragToolLevel31.OnEndDragAction " + transform.name + " " + aDrag.transform.name, PrintStackType.OnlyLastFun);
        OnEndDragExAction();
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();

        if (!HKTools.IsEmpty(mEndDragSound))
        {
            Util.PlaySoundName(mEndDragSound);
        }
        uiController.isDraging = false;
        rb.simulated = false;
        // Physics stay off and the prop is parented to the chosen target. isMiddle centres it
        // unless a coroutine has cleared it.
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                //修改为居中
                transform.localPosition = Vector3.zero;
                // A held prop is offset so its "pos_1" marker sits at the parent's origin. For
                // example, pos_1 at local (10, -20) moves the prop to (-10, 20), assuming unit
                // scale and no rotation.
                if ((state == "get") && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }

            // Going home clears the saved entry and reloads. ResetPosition sets msg to null, so
            // LoadPosition takes its fallback and restores the original local position and sibling
            // index.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }

            Vector3 tempPos = transform.localPosition;
            // Obj_10 on a Head is raised by player age: baby +56, kid +40, anything else +70. From
            // a centred position, an adult ends at y 70.
            if (nowCollider.name == "Head" && transform.name == "Obj_10")
            {
                string ageStr = nowCollider.parent.GetComponent<DragToolPlayer>().modelSpine.age;
                if (ageStr == "baby")
                {
                    tempPos.y += 56;
                }
                else if (ageStr == "kid")
                {
                    tempPos.y += 40;
                }
                else
                {
                    tempPos.y += 70;
                }
                transform.localPosition = tempPos;
            }

            if (nowCollider.name == "Wrist" && transform.name == "RopeStartParent")
            {
                string ageStr = nowCollider.parent.parent.GetComponent<DragToolPlayer>().modelSpine.age;
                if (ageStr == "kid")
                {
                    tempPos.y += 30;
                    transform.localPosition = tempPos;
                }
            }

            // Re-runs the placement checks, for example gift wrapping in "giftroom".
            CheckTriggerEvent(null);
        }
        else
        {
            // With no target the prop becomes loose in the content with physics on. All
            // rigidbodies, the root included, get FreezePositionY unless mCloseChildRigibody picks
            // the root-only setup.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            Rigidbody2D[] rbs = transform.GetComponentsInChildren<Rigidbody2D>();
            if (!mCloseChildRigibody)
            {
                for (int i = 0; i < rbs.Length; i++)
                {
                    rbs[i].constraints = RigidbodyConstraints2D.FreezePositionY;
                }
            }
            else
            {                
                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY;                
                for (int i = 0; i < rbs.Length; i++)
                {
                    if (rbs[i].transform != transform && rbs[i].transform.parent.name != "Rope")
                    {
                        rbs[i].simulated = false;
                        rbs[i].constraints = RigidbodyConstraints2D.FreezeAll;
                    }
                }
            }

            // Keeps the loose prop horizontally between the checkL and checkR markers, and not
            // below checkL.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            else if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }

            if (transform.position.y < uiController.checkL.position.y)
            {
                transform.position = new Vector3(transform.position.x, uiController.checkL.position.y, transform.position.z);
            }
        }

        if (transform.Find("dragEffect"))
        {
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        // Clears the hand-off for the next drag; isMiddle returns to its default of centring, so a
        // coroutine's false affects only this release.
        nowCollider = null;
        isMiddle = true;

        // The breath item always ends back at its original parent, frozen at local zero, with the
        // shake stopped.
        if (transform.name.StartsWith("Obj_22_1"))
        {
            nowCollider = null;
            transform.SetParent(preParent);
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            state = null;
            transform.localPosition = Vector3.zero;
            StopShake();
        }
    }

    void SetTowelViewNode(string name)
    {
        var statesTran = transform.Find("States");
        Transform tempTran = null;
        for (int i = 0; i < statesTran.childCount; i++)
        {
            tempTran = statesTran.GetChild(i);
            if (tempTran.name == name)
            {
                tempTran.gameObject.SetActive(true);
            }
            else
            {
                tempTran.gameObject.SetActive(false);
            }
        }
    }

    bool JudgeChangeWear(string wearName, Collider2D colls)
    {
        var player = colls.transform.parent.GetComponent<DragToolPlayer>();
        if (player.modelSpine.age != "adult")
        {
            return false;
        }

        var itemImg = transform.Find("Img").GetComponent<Image>();
        // The descriptor is built only once. After a swap it holds the previous save, so the prop
        // keeps standing for what it now shows.
        if (mRoleWearParam == null)
        {
            mRoleWearParam = wearName + "-";
            mRoleWearParam += itemImg.sprite.texture.name + "-";
            mRoleWearParam += uiController.nowLevel.ToString();
        }

        int index = player.modelSpine.GetIDByName(wearName);
        string data = PlayerPrefs.GetString(player.transform.name + "_" + index, "");
        string[] arr = data.Split('-');
        bool needHide = true;
        // Only a save with at least three parts is reloaded. Its second and third parts must parse
        // as integers or int.Parse throws.
        if (!string.IsNullOrEmpty(data) && arr.Length >= 3)
        {
            var path = arr[0];
            var row = int.Parse(arr[1]);
            var level = int.Parse(arr[2]);
            ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + path + "/" + row + ".png", (Sprite sprite) =>
                {
                    if (sprite != null)
                    {
                        // needHide is cleared only inside the LoadSprite callback. If that has not
                        // run by the check below, the prop is hidden.
                        needHide = false;
                        itemImg.sprite = sprite;
                        itemImg.SetNativeSize();
                    }
                }, level);
        }

        arr = mRoleWearParam.Split('-');
        // The texture name must parse as an integer because it becomes the slot row.
        player.modelSpine.ChangeSlot(arr[0], int.Parse(arr[1]), true, int.Parse(arr[2]));
        PlayerPrefs.SetString(player.transform.name + "_" + index, mRoleWearParam);

        mRoleWearParam = data;
        if (needHide)
        {
            transform.gameObject.SetActive(false);
        }

        return true;
    }

    bool JudgeChangeBabyWear(string wearName, Collider2D colls)
    {
        var player = colls.transform.parent.GetComponent<DragToolPlayer>();
        if (player.modelSpine.age != "baby")
        {
            return false;
        }

        var path = ModelSpineManager.assetPath + "cloth/baby/normal/";
        var itemImg = transform.Find("Img").GetComponent<Image>();
        if (mRoleWearParam == null)
        {
            mRoleWearParam = path + "-";
            mRoleWearParam += itemImg.sprite.texture.name + "-";
            mRoleWearParam += uiController.nowLevel.ToString();
        }

        int index = player.modelSpine.GetIDByName(wearName);
        string data = PlayerPrefs.GetString(player.transform.name + "_" + index, "");
        string[] arr = data.Split('-');
        bool needHide = true;
        if (!string.IsNullOrEmpty(data) && arr.Length >= 3)
        {
            var savedPath = arr[0] + "/";
            var row = int.Parse(arr[1]);
            var level = int.Parse(arr[2]);
            if (level != 31)
            {
                path = ModelSpineManager.assetPath + savedPath;
            }

            ModelSpineManager.LoadSprite(path + row + ".png", (Sprite sprite) =>
                {
                    if (sprite != null)
                    {
                        needHide = false;
                        itemImg.sprite = sprite;
                        itemImg.SetNativeSize();
                    }
                }, level);
        }

        arr = mRoleWearParam.Split('-');
        player.modelSpine.ChangeSlot(wearName, int.Parse(arr[1]), true, 31);
        PlayerPrefs.SetString(player.transform.name + "_" + index, mRoleWearParam);

        mRoleWearParam = data;
        if (needHide)
        {
            transform.gameObject.SetActive(false);
        }

        return true;
    }

    bool WearGlove(Collider2D colls)
    {
        var player = colls.transform.parent.GetComponent<DragToolPlayer>();
        if (player.modelSpine.age != "adult")
        {
            return false;
        }

        var itemImg = transform.Find("Img").GetComponent<Image>();
        var path = "Assets/ElsaDex/Level31/Texture/CreatePerson/glove/";
        var end0 = "/hand_1_l.png";
        var end1 = itemImg.sprite.texture.name;
        string url = path + end1 + end0;
        //这是为了方便存储起用的fun001
        mRoleWearParam = path + "-" + end1 + "-" + end0;

        // Gloves are saved under slot 37 of the player object's name; left and right images go to
        // bones 37 and 38.
        string data = PlayerPrefs.GetString(colls.transform.parent.name + "_" + 37, "");
        bool needHide = true;
        //加载图片
        if (!string.IsNullOrEmpty(data))
        {
            var arr = data.Split('-');
            ModelSpineManager.LoadSprite(arr[0] + "icon/" + arr[1] + ".png", (Sprite sprite) =>
                {
                    if (sprite != null)
                    {
                        needHide = false;
                        itemImg.sprite = sprite;
                        itemImg.SetNativeSize();
                    }
                }, 31);
        }

        ModelSpineManager.LoadSprite(url, (Sprite sprite) =>
            {
                if (sprite != null)
                {
                    player.modelSpine.ChangeBone(37, sprite);
                    player.modelSpine.SetEnable(37, true);
                }
            }, 31);

        url = path + end1 + "/hand_1_r.png";
        ModelSpineManager.LoadSprite(url, (Sprite sprite) =>
            {
                if (sprite != null)
                {
                    player.modelSpine.ChangeBone(38, sprite);
                    player.modelSpine.SetEnable(38, true);
                }
            }, 31);

        PlayerPrefs.SetString(player.transform.name + "_" + 37, mRoleWearParam);

        if (needHide)
        {
            transform.gameObject.SetActive(false);
        }

        return true;
    }

    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (tran.name == "BlockBox")
        {
            var boxCol = tran.GetComponent<BoxCollider2D>();
            float moveX = tran.position.x;
            if (transform.position.x < moveX)
            {
                moveX = tran.Find("Left").position.x;
            }
            else
            {
                moveX = tran.Find("Right").position.x;
            }
            MyTween.DoMoveToX(transform, moveX, 0.3f);

            return;
        }

        // Only a collider layer that CheckLayerRight accepts counts as landing: the prop is
        // parented to the trigger's parent, placement checks run, it stops and bounces.
        if (!CheckLayerRight(colLayer))
            return;
        if (transform.name == "Obj_82")
        {
            SetTowelViewNode("Floor");
        }
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }

    public override void StopMove()
    {
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        if (transform.Find("s"))
        {
            transform.Find("s").gameObject.SetActive(true);
        }

        //放下拖动节点
        var drag = transform.GetComponent<UGUIDrag>();
        drag.enabled = true;

        if (mCloseChildRigibody)
        {
            Rigidbody2D[] rbs = transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < rbs.Length; i++)
            {
                if (rbs[i].transform != transform && rbs[i].transform.parent.name != "Rope")
                {
                    rbs[i].simulated = false;
                    rbs[i].constraints = RigidbodyConstraints2D.FreezeAll;
                }
            }
        }

        JudgeOutsideY();
        SavePosition();
    }

    void JudgeOutsideY()
    {
        int y = -500;
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }

        if (transform.parent == cont || transform.parent.name == "Land")
        {
            if (transform.localPosition.y < y)
            {
                transform.SetLocalPosY(y);
            }
        }
    }

    void Jump()
    {
        if (isJump)
            return;

        JudgeOutsideY();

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
                                        isJump = false;
                                    });
                            });
                    });
            });
    }

    public override void ResetPosition()
    {
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    public override void SavePosition()
    {
        if (transform.name.StartsWith("Gift_"))
        {
            return;
        }

        base.SavePosition();
    }

    /// <summary>
    /// 预加载数据
    /// </summary>
    public override void PreLoadPosition()
    {
        // Reads "<AppId>_<name>_path"; the first comma-separated part names the child of cont that
        // is the saved parent.
        string temp = PlayerPrefs.GetString(uiController.AppId + "_" + transform.name + "_path", "");
        if (!string.IsNullOrEmpty(temp))
        {
            msg = temp.Split(",".ToCharArray());
            nowParent = cont.Find(msg[0]);
        }

        temp = SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, gameObject.name, null);
        // A saved value of "water" restores a filled cup by making its "water" image fully opaque.
        if (temp == "water")
        {
            transform.Find("water").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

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
        CheckTriggerEvent(null);
    }

    string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string key = gameObject.name;
        Transform tr = transform.parent;
        if (tr)
        {
            for (int i = 0; i < 20; i++)
            {
                if (tr.name != "Content")
                {
                    key = tr.name + "/" + key;
                    tr = tr.parent;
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

        // A prop put into "giftroom" is wrapped. The "2" template is cloned at the prop's spot,
        // one "out" child is shown, and the prop is hidden at scale zero inside the clone's "in".
        // Its saved position is then deleted.
        if (transform.parent != null && transform.parent.name == "giftroom" && gameObject.name != "2" && gameObject.name != "52_1")
        {
            StopMove();
            image.raycastTarget = false;
            GameObject obj = Instantiate(gift.gameObject) as GameObject;
            obj.gameObject.name = "2";
            if (transform.parent.parent.name == "40")
            {
                // The shown child index is RandomInt's result minus one; the range depends on
                // whether the room's parent is "40".
                obj.transform.Find("out").GetChild(Util.RandomInt(4, 7) - 1).gameObject.SetActive(true);
            }
            else
            {
                obj.transform.Find("out").GetChild(Util.RandomInt(1, 4) - 1).gameObject.SetActive(true);
            }
            obj.transform.SetParent(transform.parent);
            obj.transform.localPosition = transform.localPosition;
            obj.transform.localScale = Vector3.one;
            transform.SetParent(obj.transform.Find("in"));
            transform.localScale = Vector3.zero;

            transform.gameObject.SetActive(false);
            obj.SetActive(true);
            obj.transform.Find("smoke").GetComponent<ParticleSystem>().Play();
            Util.PlaySoundName("10 - box change");
            ResetPosition();
        }
        // The trigger's parent is used when a trigger is given, else the prop's own parent; prop
        // "101" shows "sp" inside "xue".
        Transform toTran = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101" && toTran.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 头上冒药瓶
    /// </summary>
    public void PotionToHead()
    {
        // Shows the purple potion effect child named by the enum's number and sets face _15. It
        // needs mTargetPlayer to be set.
        var index = (int)EnumEmojiLv31.PotionToHeadPurple;
        mTargetPlayer.transform.Find("effect/" + index).gameObject.SetActive(true);
        mTargetPlayer.PlayEmoji(e_face_bai._15, true);
    }

    public void HidePotionToHead()
    {
        // The ?. lets this run safely after the player has been released; HideHovers returns on a
        // null player anyway.
        mTargetPlayer?.PlayEmoji(0, true);
        HideHovers(EnumEmojiLv31.PotionToHeadPurple, null);
    }

    public void PotionToHeadOrange()
    {
        var index = (int)EnumEmojiLv31.PotionToHeadOrange;
        // The early return when the player's biaoqing already equals this effect keeps it from
        // being shown again.
        if (mTargetPlayer.biaoqing == index)
            return;
        mTargetPlayer.transform.Find("effect/" + index).gameObject.SetActive(true);
        mTargetPlayer.PlayEmoji(e_face_bai._6, true);
    }

    public void HidePotionToHeadOrange()
    {
        mTargetPlayer?.PlayEmoji(0, true);
        HideHovers(EnumEmojiLv31.PotionToHeadOrange, null);
    }

    public void PotionToHeadGreen()
    {
        var index = (int)EnumEmojiLv31.PotionToHeadGreen;
        if (mTargetPlayer.biaoqing == index)
            return;
        mTargetPlayer.transform.Find("effect/" + index).gameObject.SetActive(true);
        mTargetPlayer.PlayEmoji(e_face_bai._10, true);
    }

    public void HidePotionToHeadGreen()
    {
        mTargetPlayer?.PlayEmoji(0, true);
        HideHovers(EnumEmojiLv31.PotionToHeadGreen, null);
    }

    /// <summary>
    /// 手上冒水泡
    /// </summary>
    public void HandBubbleL()
    {
        var index = (int)EnumEmojiLv31.BubbleHandL;
        if (mTargetPlayer.biaoqing == index)
            return;

        mTargetPlayer.transform.Find("effect/" + index).gameObject.SetActive(true);
        // Removes any pending delayed hide, so a hide queued by an earlier hover-out does not hide
        // the bubbles shown now.
        HKTools.RemoveTimerByName(transform, "HandBubbleL");
    }

    public void HideHandBubbleL()
    {
        // The hide is delayed by 3 under the timer name, so hovering back in before it fires can
        // cancel it.
        HideHovers(EnumEmojiLv31.BubbleHandL, "HandBubbleL");
    }

    public void HandBubbleR()
    {
        var index = (int)EnumEmojiLv31.BubbleHandR;
        if (mTargetPlayer.biaoqing == index)
            return;

        mTargetPlayer.transform.Find("effect/" + index).gameObject.SetActive(true);
        HKTools.RemoveTimerByName(transform, "HandBubbleR");
    }

    public void HideHandBubbleR()
    {
        HideHovers(EnumEmojiLv31.BubbleHandR, "HandBubbleR");
    }

    void HideHovers(EnumEmojiLv31 emgEnum, string timerName)
    {
        if (mTargetPlayer == null)
        {
            return;
        }
        var player = mTargetPlayer.transform;
        var index = (int)emgEnum;
        if (timerName != null)
        {
            MyTween.DoDelay(transform, timerName, 3, HideLater, player, "effect/" + index);
        }
        else
        {
            HideLater(player, "effect/" + index);
        }
    }

    void HideLater(params object[] param)
    {
        var player = param[0] as Transform;
        var cloneName = param[1] as string;
        player.Find(cloneName).gameObject.SetActive(false);
    }

    public void BodyBubbleOrange()
    {
        PlayParticleByColor(EnumEmojiLv31.BubbleBodyOrange, ConstColorLv31.ShowerOrange_56);
    }

    public void BodyBubblyBlue()
    {
        PlayParticleByColor(EnumEmojiLv31.BubbleBodyBlue, ConstColorLv31.ShowerBlue_56);
    }

    void PlayParticleByColor(EnumEmojiLv31 emoji, Color color)
    {
        if (null == currentSound)
        {
            Util.PlayMusic("spray", (string str) => { currentSound = str; });
        }

        var emgIndex = (int)emoji;
        if (mTargetPlayer.biaoqing == emgIndex)
            return;
        
        mTargetPlayer.SetConnectObj(transform);
        
        mTargetPlayer.transform.Find("effect/" + emgIndex).gameObject.SetActive(true);
        var tempTran = mTargetPlayer.transform.Find("WashBubbles/" + emgIndex);
        mHoverParam.SetIndependentObj(tempTran);
        tempTran.gameObject.SetActive(true);
    }

    public void MoveOutParticleArea()
    {
        if (null == currentSound)
        {
            return;
        }
        AudioManager.Instance.StopMusicByGUID(currentSound);
        currentSound = null;
    }

    public void SpongeBubble()
    {
        var tag1 = (int)EnumEmojiLv31.BubbleBodyOrange;
        var tag2 = (int)EnumEmojiLv31.BubbleBodyBlue;
        Transform washTran = mTargetPlayer.transform.Find("WashBubbles");
        Transform waterOrange = washTran.Find(tag1.ToString());
        Transform waterBlue = washTran.Find(tag2.ToString());
        DragToolLevel31 dragTool = null;
        if (waterOrange.gameObject.activeSelf)
        {
            waterOrange.GetChild(0).gameObject.SetActive(true);
            dragTool = mTargetPlayer.GetConnectObj().GetComponent<DragToolLevel31>();
            //此处的释放关系到计时，理应保证如下工作的程序先释放，故在此释放
            HKTools.RemoveTimer(mTargetPlayer.transform, dragTool.mHoverParam.GetTimer());
        }

        if (waterBlue.gameObject.activeSelf)
        {
            waterBlue.GetChild(0).gameObject.SetActive(true);
            dragTool = mTargetPlayer.GetConnectObj().GetComponent<DragToolLevel31>();
            HKTools.RemoveTimer(mTargetPlayer.transform, dragTool.mHoverParam.GetTimer());
        }
    }

    public void SpongeOut()
    {
        if (mTargetPlayer == null)
        {
            return;
        }
        MyDebug.Print(mTargetPlayer == null, PrintStackType.OnlyLastFun);
        var tag1 = (int)EnumEmojiLv31.BubbleBodyOrange;
        var tag2 = (int)EnumEmojiLv31.BubbleBodyBlue;
        Transform washTran = mTargetPlayer.transform.Find("WashBubbles");
        Transform waterOrange = washTran.Find(tag1.ToString());
        Transform waterBlue = washTran.Find(tag2.ToString());
        DragToolLevel31 dragTool = null;
        if (mTargetPlayer.GetConnectObj() == null)
        {
            return;
        }
        dragTool = mTargetPlayer.GetConnectObj().GetComponent<DragToolLevel31>();

        if (waterOrange.gameObject.activeSelf)
        {
            waterOrange.GetChild(0).gameObject.SetActive(false);
            if (dragTool != null)
            {
                dragTool.mHoverParam.Release(mTargetPlayer);
            }
        }

        if (waterBlue.gameObject.activeSelf)
        {
            waterBlue.GetChild(0).gameObject.SetActive(false);
            if (dragTool != null)
            {
                dragTool.mHoverParam.Release(mTargetPlayer);
            }
        }
        MyDebug.Print("DragToolLevel31.SpongeOut ", PrintStackType.OnlyLastFun);
    }

    public void ShakeAdult()
    {
        if (mCurTimer != null)
        {
            return;
        }
        Transform tempTran = mTargetPlayer.transform;
        mCurTimer = MyTween.DoShakeLocalX(tempTran);
        Util.PlayMusic("heartbeattest3", (string str) => { currentSound = str; });
    }

    public void StopShake()
    {
        if (mTargetPlayer == null || mCurTimer == null)
        {
            return;
        }
        HKTools.RemoveTimer(mTargetPlayer.transform, mCurTimer);
        mCurTimer = null;
        if (!HKTools.IsEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    public void ShowScreen()
    {
        preParent.parent.Find("States").gameObject.SetActive(true);
    }

    public void HideScreen()
    {
        preParent.parent.Find("States").gameObject.SetActive(false);
    }

    public DragToolPlayer GetTargetPlayer()
    {
        return mTargetPlayer;
    }

    public GameObject CreateClone(string name, Transform parent, Vector3 localPos)
    {
        var clone = HKTools.CreateClone(mCloneNode.Find(name), parent, localPos);
        clone.transform.localPosition = localPos;
        return clone;
    }

    public void StartFall()
    {
        transform.GetComponent<Image>().raycastTarget = true;
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        transform.SetParent(cont);
        transform.localScale = Vector3.one;
        enabled = true;
        drag.enabled = true;
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.constraints = RigidbodyConstraints2D.FreezePositionY;
        rb.simulated = true;
        col.enabled = true;
        state = null;
        owner = null;
        nowCollider = null;
    }

    public void WearListen()
    {
        transform.Find("States").Find("Free").gameObject.SetActive(false);
        mTargetPlayer.modelSpine.ChangeSlot("stethoscope", 3, false, 31);
    }

    IEnumerator ThrowAway(Collider2D coll)
    {
        image.raycastTarget = false;
        nowCollider = coll.transform;
        this.isMiddle = false;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        transform.DOScale(0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
        Util.PlaySoundName("swipe5");
    }

    IEnumerator PourWater(Collider2D coll)
    {
        image.raycastTarget = false;
        nowCollider = cont;
        this.isMiddle = false;
        coll.transform.GetComponent<BoxCollider2D>().enabled = false;
        transform.position = coll.transform.position + new Vector3(0.4f, 0.7f, 0);
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        transform.Find("1").localEulerAngles = new Vector3(0, 0, 60);
        transform.Find("shui").gameObject.SetActive(true);
        Util.PlayMusic("Pouring water", (str) => { currentSound = str; });
        coll.transform.GetComponent<Image>().DOFade(1, 2);
        yield return new WaitForSeconds(2);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        transform.Find("1").localEulerAngles = new Vector3(0, 0, 0);
        transform.Find("shui").gameObject.SetActive(false);
        coll.transform.GetComponent<BoxCollider2D>().enabled = true;
        drag.enabled = true;        
        // The body is parked out of simulation as kinematic for one frame (yield return 0), then
        // made dynamic and simulated again, so it falls from the pour spot with its collider back
        // on.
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

    IEnumerator EatOrDrink(Collider2D coll)
    {
        image.raycastTarget = false;
        nowCollider = cont;
        this.isMiddle = false;
        coll.transform.GetComponent<BoxCollider2D>().enabled = false;
        DragToolPlayer player = coll.transform.parent.GetComponent<DragToolPlayer>();
        player.drag.enabled = false;
        player.isLocked = true;
        Vector3 cv = Vector3.zero;
        if (transform.Find("pos"))
        {
            // Offset that puts the "pos" marker on the mouth collider. For example, the prop at
            // (2, 1) with pos at (2.1, 0.8) gives (-0.1, 0.2). A sitting player lowers it by
            // another 0.25.
            cv = transform.position - transform.Find("pos").position;
        }
        if (player.state == "sit")
        {
            cv += new Vector3(0, -0.25f, 0);
        }
        transform.position = coll.transform.position + cv;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        player.PlayEatAnim(true);
        if (canEat)
        {
            Util.PlayMusic("eat_cream", (string str) => { currentSound = str; });
            if (transform.Find("water"))
            {
                // Food with a "water" image fades it over 2 seconds; other food shrinks to zero.
                transform.Find("water").GetComponent<Image>().DOFade(0, 2);
            }
            else
            {
                transform.DOScale(0, 2);
            }
        }
        else
        {
            Util.PlayMusic("Drink2", (string str) => { currentSound = str; });
            if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().DOFade(0, 2);
            }
        }
        yield return new WaitForSeconds(2);
        player.PlayEatAnim(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        player.drag.enabled = true;
        player.isLocked = false;
        image.raycastTarget = true;
        coll.transform.GetComponent<BoxCollider2D>().enabled = true;
        if (canEat)
        {
            yield return new WaitForSeconds(10);
            Destroy(transform.gameObject);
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
            Util.PlaySoundName("Drink2");
        }
    }
}
