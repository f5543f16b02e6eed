/*
 * Drives one draggable prop in the fifth level, from pickup to drop, by handling the drag, hover
 * and drop events of the UGUIDrag on the same object. On press the prop moves under the drag layer
 * and its physics stops. On drop, OnDropColliderAction compares the prop's name with the names of
 * the colliders it landed on, picks a target in nowCollider and may start timed effects on a
 * patient. OnEndDragAction then parents the prop to that target, or lets it fall free inside the
 * scroll content, and undoes the per-prop changes made at drag start. Positions are keyed by the
 * prop's path under "Content" in an SQLite store, while LoadPosition puts the prop back where
 * Awake found it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 第五关拖拽物体
/// </summary>
public class DragToolLevel5 : DragTool
{
    /// <summary>
    /// Transform that the prop is parented to while dragged. Awake sets it to "GameUI/DragParent",
    /// so any value set in the inspector is replaced.
    /// </summary>
    public Transform dp;
    /// <summary>
    /// Special-case code read in Start (86), DragBeginSpecialHandling and DragEndSpecialHandling
    /// (502, 518, 2). With the default -1 those methods fall through to the branches keyed on the
    /// prop's name.
    /// </summary>
    public int type =-1;//去到打印编号
    private bool isDraw;
    /// <summary>
    /// Set while the bounce tween in Jump runs, so a second trigger hit cannot start a second
    /// bounce on top of it.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// When true, TriggerEnter ignores every trigger. DragBeginSpecialHandling clears it on each
    /// drag.
    /// </summary>
    public bool notCanCollider;
    public Vector3 leftHandOffset;
    public Vector3 rightHandOffset;
    /// <summary>
    /// Local position given to the prop when it is placed into one of the named slot colliders
    /// (germPos, upPos, visceraPos, upPos1, pillPos, penPos).
    /// </summary>
    public Vector3 offset = Vector3.zero;
    public bool notReSet;//是否不需要重置对象到初始位置
    /// <summary>
    /// Scroll view content that props fall into when dropped on empty space. It also receives items
    /// knocked off a patient.
    /// </summary>
    Transform cont;
    Transform cont2;
    /// <summary>
    /// Bed screen whose first child is hidden while the "062_tremulator" is picked up and shown
    /// again when it is dropped on an adult's body.
    /// </summary>
    Transform screen;
    private bool IsSaoMiao;

    /// <summary>
    /// Caches components and scene references and records the layout the prop starts with. This
    /// runs before Start, so later code can count on preParent, preLocalPositon and preSiblingIndex
    /// being set.
    /// </summary>
    private void Awake()
    {
        // Splits the comma-separated ColLayers string into the ColLayer array.
        ColLayer = ColLayers.Split(",".ToCharArray());

        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        preParent = transform.parent;//获取刷新初始化时的父级物体
        preLocalPositon = transform.localPosition;//获取刷新初始化时的本地坐标
        preSiblingIndex = transform.GetSiblingIndex();//获取刷新初始化时的层级编号
        // These lookups use fixed hierarchy paths. If an object is missing, GameObject.Find
        // returns null and reading .transform throws, so the scene must contain every path.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        screen = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/063_bed/screen").transform;
        dp = GameObject.Find("GameUI/DragParent").transform;

        // Subscribes each handler once. Every drag event from the UGUIDrag is routed through the
        // overrides below.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;

        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    /// <summary>
    /// Finishes setup that needs other objects to exist, then puts the prop back at its recorded
    /// start layout.
    /// </summary>
    private void Start()
    {
        if (type == 86)
        {
            // Disabling and re-enabling the Animator resets it. Playing "germ1" at a random
            // normalized time in 0..1 then starts each copy at a different point of the clip.
            Animator ani = GetComponent<Animator>();
            ani.enabled = false;
            ani.enabled = true;
            ani.Play("germ1", -1, Random.Range(0f, 1f));
        }
        // LoadPosition puts the prop back under the parent, local position and sibling index
        // recorded in Awake. Nothing saved by SavePosition is read back here.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        //存储初始化的位置
        PreLoadPosition();
        //加载本地保存坐标
        LoadPosition();
    }

    private void pricessworld()
    {
        int level = 111;
        switch (level)
        {
            case 1://肥肉
                break;
            case 2://解绳
                break;
            default:
                break;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs before OnBeginDragAction. It moves the prop under the drag parent so it draws above the
    /// scene.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        transform.SetParent(dp);
        // SetParent keeps the world transform and so changes localScale to fit the new parent.
        // Scale is therefore set to one again after the reparent.
        transform.localScale = Vector3.one;
        // Picking up the tremulator hides the screen image that a drop on an adult's body turns
        // on.
        if (transform.name == "062_tremulator")
        {
            screen.GetChild(0).gameObject.SetActive(false);
        }
        
    }

    /// <summary>
    /// Takes the prop out of physics and collision for the whole drag. If a patient was holding it,
    /// the patient plays a release animation.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        // The collider is turned off so the prop does not hit or trigger anything while it follows
        // the pointer. OnEndDragAction or the drop cases turn it back on.
        col.enabled = false;
        isJump = false;
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        this.gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // For a prop held in a hand (state "get"), chooses the owner's animation from how many
        // items each hand holds. Sitting uses 14, 15 and 16; standing uses 19, 11 and 12. The
        // checks are separate ifs, so more than one PlayAnim call can run in a row.
        if(state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0&& owner.handL.childCount == 0)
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

        // Face and chest tools drop the offset and 1.5 scale their child got when attached. They
        // return here, so state is kept and DragBeginSpecialHandling never runs for them.
        if (transform.name == "014_nipple_1" || transform.name == "014_nipple_2" || transform.name == "014_nipple_3"
                || transform.name == "055_mask_1" || transform.name == "055_mask_2" || transform.name == "055_mask_3"
                || transform.name == "061_respirator" || transform.name == "039_stethoscope" || transform.name == "062_tremulator")
        {
            
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            return;
        }
        // Needles only had their child scaled to 1.5 when attached, so only the scale is reset
        // before returning.
        if(transform.name == "065_neddle_1" || transform.name == "065_neddle_2")
        {
            transform.GetChild(0).localScale = new Vector3(1, 1, 1);
            return;
        }

        // The "83_1" spray shows its "Pen" child and starts a sound. The sound's id goes to
        // currentSound1, which OnEndDragAction stops.
        if (transform.name == "83_1")
        {
            transform.Find("Pen").gameObject.SetActive(true);
            Util.PlayMusic("Butter spray",str=> { currentSound1 = str; });
        }
        // Clears the held state, so the prop no longer counts as being in a patient's hand once it
        // is dragged out.
        state = null;

        DragBeginSpecialHandling();
    }

    /// <summary>
    /// Ids handed back by Util.PlayMusic and later passed to StopMusicByGUID. currentSound holds
    /// pour, laser and drink sounds; currentSound1 holds spray and eat sounds.
    /// </summary>
    public string currentSound;
    public string currentSound1;
    public override void OnDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
    }



    /// <summary>
    /// 检测是否进入碰撞
    /// </summary>
    /// <param name="aDrag"></param>
    /// <param name="colls"></param>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // While hovering, only "042_handle" over an adult's "body" collider does anything: it
        // shows one of two sibling images next to its start parent.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] != null && colls[i].transform.parent.gameObject)
            {
                if(transform.name == "042_handle" && colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    // Reads the PlayerPrefs string stored under "<player name>_35" and splits it
                    // on '-'. It needs at least three parts, with integers in the second and
                    // third. A missing key yields "", which has only one part, so indexing
                    // dataArray[1] throws.
                    string[] dataArray = PlayerPrefs.GetString(colls[i].transform.parent.GetComponent<DragToolPlayer>().transform.name + "_35", "").Split('-');
                    string soundId = dataArray[0];
                    int biaoQingId = int.Parse(dataArray[1]);
                    int pifuId = int.Parse(dataArray[2]);
                    // Expression ids 63, 64, 67, 68 and 69 show "show2". Any other id shows
                    // "show1". Both images belong to preParent's parent.
                    if (biaoQingId == 63 || biaoQingId == 64 || biaoQingId == 67 || biaoQingId == 68 || biaoQingId == 69)
                    {
                        transform.GetComponent<DragToolLevel5>().preParent.parent.Find("show2").gameObject.SetActive(true);
                        transform.GetComponent<DragToolLevel5>().preParent.parent.Find("show1").gameObject.SetActive(false);
                    }
                    else
                    {
                        transform.GetComponent<DragToolLevel5>().preParent.parent.Find("show2").gameObject.SetActive(false);
                        transform.GetComponent<DragToolLevel5>().preParent.parent.Find("show1").gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Leaving any collider hides both handle images, whichever one was shown.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (transform.name == "042_handle")
        {
            transform.GetComponent<DragToolLevel5>().preParent.parent.Find("show2").gameObject.SetActive(false);
            transform.GetComponent<DragToolLevel5>().preParent.parent.Find("show1").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 结束拖拽
    /// </summary>
    /// <param name="aDrag"></param>
    /// <param name="colls"></param>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Stops a sound still playing from the drag, such as the pour or laser sound, before
        // deciding where the prop lands.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Logs every collider name under the drop point, which shows what the cases below are
        // compared against.
        foreach(Collider2D col in colls)
        {
            Debug.Log(col.transform.name);
        }
        // Each collider is tested against the cases in order. Every patient case ends with return,
        // so the first match decides the drop. The slot cases do not return, so a later collider
        // can replace nowCollider.
        for (int i = 0; i < colls.Length; i++)
        {
            
            if (colls[i] != null && colls[i].transform.parent.gameObject)
            {
                // Face tools dropped on an adult's "Head" attach to the adult's mask bone.
                if (transform.name == "014_nipple_1" || transform.name == "014_nipple_2" || transform.name == "014_nipple_3"
                        || transform.name == "055_mask_1" || transform.name == "055_mask_2" || transform.name == "055_mask_3"
                        || transform.name == "061_respirator")
                {
                    if (colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        // A patient whose grandparent is named "Content1" takes no items. The
                        // whole drop is abandoned, nowCollider stays null, and OnEndDragAction
                        // lets the prop fall.
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        // If the mask bone already holds an item, that item is knocked off. It is
                        // shown, placed one world unit right of the head, given gravity, collider,
                        // raycasts and dragging, and moved under the scroll content so it drops.
                        // The new prop then takes its place.
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).position = colls[i].transform.position + new Vector3(1,0,0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask").GetChild(0).SetParent(cont);
                        }
                        // The mask bone becomes the drop target. OnEndDragAction parents the prop
                        // to it and, with isMiddle set, centres it there.
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask");
                        // Each body slot uses its own child offset at scale 1.5: adult mask
                        // (57,0), baby mouth (0,0), kid mask (-15,15), stethoscope (8,-52),
                        // tremulator (31,-59). OnBeginDragAction and Jump put these back to (0,0)
                        // and scale 1.
                        transform.GetChild(0).localPosition = new Vector3(57, 0, 0);
                        transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);


                        return;
                    }
                }
                if(transform.name == "014_nipple_1" || transform.name == "014_nipple_2" || transform.name == "014_nipple_3"
                        || transform.name == "055_mask_1" || transform.name == "055_mask_2" || transform.name == "055_mask_3"
                        || transform.name == "061_respirator")
                {
                    // The same face tools on a baby's "Head_1" go to the baby's "face/mouth" bone
                    // instead. Any item already there is knocked off as above.
                    if (colls[i].transform.name == "Head_1" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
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
                        transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
                        transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);


                        return;
                    }
                }
                if (transform.name == "014_nipple_1" || transform.name == "014_nipple_2" || transform.name == "014_nipple_3"
                        || transform.name == "055_mask_1" || transform.name == "055_mask_2" || transform.name == "055_mask_3"
                        || transform.name == "061_respirator")
                {
                    // On a kid's "Head_2" the slot is the first child of the "mask" bone, one
                    // level deeper than the adult path. Both the occupancy test and the eviction
                    // work at that depth.
                    if (colls[i].transform.name == "Head_2" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                    {
                        if(colls[i].transform.parent.parent.name == "Content1")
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
                        transform.GetChild(0).localPosition = new Vector3(-15, 15, 0);
                        transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);


                        return;
                    }
                }
                // The stethoscope on an adult's "body" hangs on the "necklace" bone.
                if (transform.name == "039_stethoscope")
                {
                    if(colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).SetParent(cont);
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace");
                        transform.GetChild(0).localPosition = new Vector3(8, -52, 0);
                        transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);


                        return;
                    }
                }
                // The tremulator also uses the necklace bone. It is also a single combined
                // condition, so it does not wait for an outer name test.
                if(transform.name == "062_tremulator" && colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").childCount != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace").GetChild(0).SetParent(cont);
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace");
                    transform.GetChild(0).localPosition = new Vector3(31, -59, 0);
                    transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);

                    // Shows the bed screen image that was hidden at pickup and plays the shock
                    // sound.
                    screen.GetChild(0).gameObject.SetActive(true);
                    Util.PlaySoundName("electric shock");
                    // Starts an endlessly repeating yoyo rotation to -5 degrees, 0.05 s each way,
                    // on the patient's root, which makes the patient shake.
                    colls[i].transform.parent.DOLocalRotate(new Vector3(0, 0, -5), 0.05f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnComplete(() =>
                    {
                        colls[i].transform.parent.DOLocalRotate(new Vector3(0, 0, 5), 0.05f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnComplete(() => { });
                    });
                    return;
                }

                // Needles on an adult's "HandL" attach to the left hand bone, knocking off
                // anything already there.
                if (transform.name == "065_neddle_1" || transform.name == "065_neddle_2")
                {
                    if (colls[i].transform.name == "HandL" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0)
                                .Find("arm_l").Find("forearm_l").Find("hand_l").childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l").GetChild(0).SetParent(cont);
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_l").Find("forearm_l").Find("hand_l");
                        // Needles keep their child's position and only scale it to 1.5, matching
                        // the reset in OnBeginDragAction.
                        transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);


                        return;
                    }
                }
                // The same for "HandR", using the right arm's bone names.
                if (transform.name == "065_neddle_1" || transform.name == "065_neddle_2")
                {
                    if (colls[i].transform.name == "HandR" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0)
                                .Find("arm_r_1").Find("forearm_r_0").Find("hand_r").childCount != 0)
                        {
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).gameObject.SetActive(true);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).GetComponent<Image>().raycastTarget = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                            colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r").GetChild(0).SetParent(cont);
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("arm_r_1").Find("forearm_r_0").Find("hand_r");
                        transform.GetChild(0).localScale = new Vector3(1.5f, 1.5f, 1);


                        return;
                    }
                }
                // Props that can be held go into whichever hand they were dropped on, for any
                // player type.
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        DragToolPlayer control = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand holds one item. An existing item is moved to the scroll content
                        // with physics back on, and its state, owner and target are cleared. Both
                        // DragTool and DragToolCloth items are handled.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform pre = colls[i].transform.GetChild(0);
                            pre.SetParent(cont);
                            if (pre.GetComponent<DragTool>())
                            {
                                DragTool pre1 = pre.GetComponent<DragTool>();
                                pre1.rb.constraints = RigidbodyConstraints2D.None;
                                pre1.col.enabled = true;
                                pre1.rb.simulated = true;
                                pre1.state = null;
                                pre1.owner = null;
                                pre1.nowCollider = null;
                            }
                            else if(pre.GetComponent<DragToolCloth>())
                            {
                                DragToolCloth pre1 = pre.GetComponent<DragToolCloth>();
                                pre1.rb.constraints = RigidbodyConstraints2D.None;
                                pre1.col.enabled = true;
                                pre1.rb.simulated = true;
                                pre1.state = null;
                                pre1.owner = null;
                                pre1.NowCollider = null;
                            }
                            
                        }
                        // The hand collider is the target, and state "get" plus owner tie the prop
                        // to the patient. OnBeginDragAction reads these when the prop is taken out
                        // again.
                        nowCollider = colls[i].transform;
                        state = "get";
                        control.getObj = transform;
                        owner = control;
                        // The grab animation depends on posture and on whether the other hand is
                        // busy. For example, a sitting patient whose right hand is empty plays 15
                        // for a left-hand drop, and 17 if the right hand is full. A standing
                        // patient uses 11, 12 and 13 instead.
                        if (control.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (control.handR.childCount == 0)
                                {
                                    control.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    control.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (control.handL.childCount == 0)
                                {
                                    control.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    control.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (control.handR.childCount == 0)
                                {
                                    control.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    control.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (control.handL.childCount == 0)
                                {
                                    control.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    control.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        return;
                    }
                }
                // Food and drinks dropped on a "Head" start the eating coroutine. Each guard below
                // returns and leaves the drop without a target.
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        // Babies are skipped, as are sleeping patients (state "sleep").
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            return;
                        }
                        if (colls[i].transform.parent.GetComponent<DragToolPlayer>().state == "sleep")
                        {
                            return;
                        }
                        // A drink whose "water" child is hidden is empty and is refused. Test
                        // tubes are refused the same way when their first child is hidden.
                        if (transform.Find("water") && !transform.Find("water").gameObject.activeSelf)
                        {
                            return;
                        }
                        if (transform.name == "097_tube_1" || transform.name == "097_tube_2" || transform.name == "097_tube_3")
                        {
                            if (!transform.GetChild(0).gameObject.activeSelf)
                            {
                                return;
                            }
                        }

                        // The coroutine keeps reading colls[i]. The method returns right after
                        // starting it, so i keeps the index of this head collider.
                        StartCoroutine(eatanddrink());
                        IEnumerator eatanddrink()
                        {
                            // Sets nowCollider to the scroll content and clears isMiddle, so
                            // OnEndDragAction drops the item under the content without centring
                            // it. The patient's head collider and dragging are turned off until
                            // the meal ends.
                            image.raycastTarget = false;
                            nowCollider = cont;
                            isMiddle = false;


                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            DragToolPlayer control = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            control.drag.enabled = false;
                            control.isLocked = true;
                            Vector3 posOffset = Vector3.zero;
                            // If the item has a "pos" child, the offset puts that child exactly on
                            // the head. For example, the item at (2,1) with pos at (2.3,0.8) gives
                            // an offset of (-0.3,0.2), and placing the item at head+offset puts
                            // pos on the head.
                            if (transform.Find("pos"))
                            {
                                posOffset = transform.position - transform.Find("pos").position;
                            }

                            if (control.state == "sit")
                            {
                                // A sitting head sits 0.15 world units lower, so the item is
                                // lowered to match.
                                posOffset += new Vector3(0, -0.15f, 0);
                            }

                            transform.position = colls[i].transform.position + posOffset;
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;

                            colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0, true);
                            colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
                            // Food fades its "water" image out over 2 s, or shrinks the whole item
                            // to scale 0 over 2 s if it has no water child.
                            if (canEat)
                            {
                                Util.PlayMusic("eat_cream", str => { currentSound1 = str; });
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
                                // Drinks play "Drink2" unless the item is named "22" or "23",
                                // which use the eating sound.
                                if (transform.name != "22" && transform.name != "23")
                                {
                                    Util.PlayMusic("Drink2", str => { currentSound = str; });
                                }
                                else
                                {
                                    Util.PlayMusic("eat_cream", str => { currentSound = str; });
                                }

                                // Drinks wait for the 2 s fade and then hide the liquid, so a
                                // later drop sees the item as empty. Tubes do the same with their
                                // first child.
                                if (transform.Find("water"))
                                {
                                    transform.Find("water").GetComponent<Image>().DOFade(0, 2);
                                    yield return new WaitForSeconds(2f);
                                    transform.Find("water").gameObject.SetActive(false);
                                }
                                if (transform.name == "097_tube_1" || transform.name == "097_tube_2" || transform.name == "097_tube_3")
                                {
                                    transform.GetChild(0).GetComponent<Image>().DOFade(0, 2);
                                    yield return new WaitForSeconds(2f);
                                    transform.GetChild(0).gameObject.SetActive(false);
                                }
                            }
                            // Food has not waited yet, so it waits here for its fade or shrink.
                            // Drinks already waited during their fades.
                            if (!canDrink)
                            {
                                yield return new WaitForSeconds(2f);
                            }

                            control.PlayEatAnim(false);


                            // Both sound ids are stopped and cleared. Then the patient's dragging,
                            // the head collider and this item's raycasts are restored.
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
                            control.drag.enabled = true;
                            control.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

                            // Any eaten item whose name does not start with "90_1" to "90_5" comes
                            // back after 10 s. Its saved entry is deleted, it returns to its start
                            // layout, and its scale and water colour are restored.
                            if (canEat && !transform.name.StartsWith("90_1") && !transform.name.StartsWith("90_2") && !transform.name.StartsWith("90_3") && !transform.name.StartsWith("90_4") && !transform.name.StartsWith("90_5"))
                            {
                                yield return new WaitForSeconds(10f);
                                ResetPosition();
                                LoadPosition();
                                transform.localScale = Vector3.one;
                                if (transform.Find("water"))
                                {
                                    transform.Find("water").GetComponent<Image>().color = Color.white;
                                }
                            }
                            else if (canEat)
                            {
                                // The "90_" items apply a 10-second effect to the patient. Only an
                                // item named exactly "90_2", "90_3" and so on is then put back, so
                                // "90_2(Clone)" gets the effect but stays where it is.
                                if (transform.name.StartsWith("90_1") || transform.name.StartsWith("90_2") || transform.name.StartsWith("90_3") || transform.name.StartsWith("90_4") || transform.name.StartsWith("90_5"))
                                {
                                    if (transform.name.StartsWith("90_2"))
                                    {
                                        colls[i].transform.parent.Find("Note").gameObject.SetActive(true);
                                        yield return new WaitForSeconds(10f);

                                        colls[i].transform.parent.Find("Note").gameObject.SetActive(false);
                                        if (transform.name == "90_2")
                                        {
                                            transform.localScale = Vector3.one;
                                            ResetPosition();//重置为初始位置
                                            LoadPosition();//
                                        }

                                    }
                                    else if (transform.name.StartsWith("90_4") && colls[i].transform.parent.Find("Anim"))
                                    {
                                        // Enlarges the patient to 1.5 and raises its drag scale
                                        // from 1.2 to 1.7 for 10 s, then sets both back to 1 and
                                        // 1.2.
                                        colls[i].transform.parent.localScale = new Vector3(1.5f, 1.5f, 1);
                                        colls[i].transform.parent.GetComponent<UGUIDrag>().dragChangeScale = 1.7f;
                                        yield return new WaitForSeconds(10f);

                                        colls[i].transform.parent.localScale = new Vector3(1, 1, 1);
                                        colls[i].transform.parent.GetComponent<UGUIDrag>().dragChangeScale = 1.2f;
                                        if (transform.name == "90_4")
                                        {
                                            transform.localScale = Vector3.one;
                                            ResetPosition();//重置为初始位置
                                            LoadPosition();//
                                        }
                                    }
                                    else if (transform.name.StartsWith("90_3"))
                                    {
                                        // Other 90_ effects: "90_3" shows the patient's "Light"
                                        // child, "90_1" halves the patient's CanvasGroup alpha,
                                        // and "90_5" plays emoji 11. Each lasts 10 s.
                                        colls[i].transform.parent.Find("Light").gameObject.SetActive(true);
                                        yield return new WaitForSeconds(10f);

                                        colls[i].transform.parent.Find("Light").gameObject.SetActive(false);
                                        if (transform.name == "90_3")
                                        {
                                            transform.localScale = Vector3.one;
                                            ResetPosition();//重置为初始位置
                                            LoadPosition();//
                                        }
                                    }
                                    else if (transform.name.StartsWith("90_1"))
                                    {
                                        colls[i].transform.parent.GetComponent<CanvasGroup>().alpha = 0.5f;
                                        yield return new WaitForSeconds(10f);

                                        colls[i].transform.parent.GetComponent<CanvasGroup>().alpha = 1f;
                                        if (transform.name == "90_1")
                                        {
                                            transform.localScale = Vector3.one;
                                            ResetPosition();//重置为初始位置
                                            LoadPosition();//
                                        }
                                    }
                                    else if (transform.name.StartsWith("90_5"))
                                    {
                                        control.PlayEmoji(11, true);
                                        yield return new WaitForSeconds(10f);

                                        if (transform.name == "90_5")
                                        {
                                            transform.localScale = Vector3.one;
                                            ResetPosition();//重置为初始位置
                                            LoadPosition();//
                                        }
                                        control.PlayEmoji(0, true);
                                    }
                                }
                            }
                            else
                            {
                                // Drinks are not used up. The item is dropped into the scroll
                                // content as a free dynamic body with dragging and collider on,
                                // and can fall.
                                drag.enabled = true;
                                transform.SetParent(cont.transform);
                                transform.SetSiblingIndex(-1);
                                // These lines toggle constraints and simulation several times.
                                // What they leave is a simulated dynamic body with no constraints.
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

                                // Reagents refill after their effect. "095_reagent_2" shows emoji
                                // 11 for 2 s, then refills 8 s later. "095_reagent_1" puts the
                                // patient to sleep for 10 s and then refills. Refilling re-shows
                                // the liquid and fades it in over 2 s.
                                if (transform.Find("water"))
                                {
                                    if (transform.name == "095_reagent_2")
                                    {
                                        control.PlayEmoji(11, true);
                                        yield return new WaitForSeconds(2f);
                                        control.PlayEmoji(0, false);
                                        yield return new WaitForSeconds(8f);
                                        transform.Find("water").gameObject.SetActive(true);
                                        transform.Find("water").GetComponent<Image>().DOFade(1, 2);
                                    }
                                    else if (transform.name == "095_reagent_1")
                                    {
                                        // While asleep the patient shows "zzz", changes its eyes
                                        // and has state "sleep", which the Head guard uses to
                                        // refuse more food. After 10 s the state is cleared and
                                        // the eyes are restored.
                                        colls[i].transform.parent.Find("zzz").gameObject.SetActive(true);
                                        control.PlayEmoji(0, true);
                                        control.ChangeEyes(0);
                                        control.state = "sleep";
                                        yield return new WaitForSeconds(10f);

                                        control.state = null;
                                        control.ChangeEyes(1);
                                        colls[i].transform.parent.Find("zzz").gameObject.SetActive(false);
                                        transform.Find("water").gameObject.SetActive(true);
                                        transform.Find("water").GetComponent<Image>().DOFade(1, 2);
                                    }
                                }
                                // Tubes pick their effect by the sprite name of their first child:
                                // "2" plays an emoji and refills after 12 s, and "3" gives the
                                // same 10-second sleep as reagent 1.
                                if (transform.name == "097_tube_1" || transform.name == "097_tube_2" || transform.name == "097_tube_3")
                                {
                                    if(transform.GetChild(0).GetComponent<Image>().sprite.name == "2")
                                    {
                                        control.PlayEmoji(11, true);
                                        yield return new WaitForSeconds(2f);
                                        control.PlayEmoji(0, false);
                                        yield return new WaitForSeconds(10f);
                                        transform.GetChild(0).gameObject.SetActive(true);
                                        transform.GetChild(0).GetComponent<Image>().DOFade(1, 2);
                                    }
                                    if(transform.GetChild(0).GetComponent<Image>().sprite.name == "3")
                                    {
                                        colls[i].transform.parent.Find("zzz").gameObject.SetActive(true);
                                        control.PlayEmoji(0, true);
                                        control.ChangeEyes(0);
                                        control.state = "sleep";
                                        yield return new WaitForSeconds(10f);

                                        control.state = null;
                                        control.ChangeEyes(1);
                                        colls[i].transform.parent.Find("zzz").gameObject.SetActive(false);
                                        transform.GetChild(0).gameObject.SetActive(true);
                                        transform.GetChild(0).GetComponent<Image>().DOFade(1, 2);
                                    }
                                }
                            }
                        }
                        return;
                    }
                }
                // Slot colliders take props by the two characters after the first. For example,
                // "086_germ".Substring(1,2) is "86", which fits "germPos". The prop is parented at
                // once to the slot at offset, with its collider off and physics stopped. Names
                // shorter than three characters make Substring throw.
                if (colls[i].name == "germPos")
                {
                    if (name.Substring(1, 2) == "86")
                    {
                        nowCollider = colls[i].transform;
                        LockThisGameObject(false);

                        transform.SetParent(colls[i].transform);
                        transform.localPosition = offset;


                    }
                }
                // "upPos" and "upPos1" take only an empty slot and only the exact names "085_up"
                // and "086_up".
                if (colls[i].name == "upPos")
                {
                    if (colls[i].transform.childCount == 0)
                    {
                        if (name == "085_up")
                        {
                            nowCollider = colls[i].transform;
                            LockThisGameObject(false);

                            transform.SetParent(colls[i].transform);
                            transform.localPosition = offset;
                        }
                    }
                }
                if (colls[i].name == "visceraPos")
                {
                    if (name.Substring(1, 2) == "87")
                    {
                        nowCollider = colls[i].transform;
                        LockThisGameObject(false);

                        transform.SetParent(colls[i].transform);
                        transform.localPosition = offset;



                    }
                }
                if (colls[i].name == "upPos1")
                {
                    if (colls[i].transform.childCount == 0)
                    {
                        if (name == "086_up")
                        {
                            nowCollider = colls[i].transform;
                            LockThisGameObject(false);

                            transform.SetParent(colls[i].transform);
                            transform.localPosition = offset;
                        }
                    }
                }
                if (colls[i].name == "pillPos")
                {
                    if (name.Substring(1, 2) == "88")
                    {
                        nowCollider = colls[i].transform;
                        LockThisGameObject(false);

                        transform.SetParent(colls[i].transform);
                        transform.localPosition = offset;

                    }
                }
                if (colls[i].name == "penPos")
                {
                    if (name.Substring(1, 2) == "94")
                    {
                        nowCollider = colls[i].transform;
                        // Clearing isMiddle keeps the pen at offset, because OnEndDragAction would
                        // otherwise move it to the slot centre.
                        isMiddle = false;
                        LockThisGameObject(false);

                        transform.SetParent(colls[i].transform);
                        transform.localPosition = offset;
                        
                    }
                }


                // Dropping back on the original parent makes OnEndDragAction put the prop back at
                // its start layout.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// 结束
    /// </summary>
    /// <param name="aDrag"></param>
    /// <param name="eventData"></param>
    public override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Finishes every drag. The prop is parented to the target chosen on drop, or released into
        // the scroll content, and the drag-start changes are undone.
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();//评分检测
        uiController.isDraging = false;
        rb.simulated = false;
        // A target was found. The prop is parented to it and, unless a drop case cleared isMiddle,
        // centred on it.
        if (nowCollider != null)//这里只负责游戏内拖拽，还未涉及到游戏内平滑定位
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                // A held item with a "pos_1" child is shifted so that point sits on the hand. For
                // example, pos_1 at local (20,-10) gives the item local (-20,10).
                if (state == "get" &&  transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            // A drop on the original parent deletes the stored entry and restores the recorded
            // layout.
            if (nowCollider == preParent)//拖拽到原可拖拽物目标父级
            {
                //如果拖拽到原碰撞器对象，或者原拖拽父级，则重置。
                ResetPosition();//重置为初始位置
                LoadPosition();//
            }
            CheckTriggerEvent();
        }
        else//拖放到无碰撞器区域
        {
            // With no target the prop becomes a free physics body inside the scroll content.
            transform.SetParent(cont);

            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            // Every rigidbody in the prop, including children, keeps its rotation fixed while
            // falling.
            foreach (Rigidbody2D x in GetComponentsInChildren<Rigidbody2D>())
            {
                x.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // Keeps the prop's x between uiController.checkL and checkR. For example, a drop left
            // of checkL is moved to checkL.x with y and z kept.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }
        // The spray hides its "Pen" child and stops the sound started at drag begin.
        if(transform.name == "83_1")
        {
            transform.Find("Pen").gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
        }
        DragEndSpecialHandling();
        // Clears the target and sets isMiddle to true, so the next drag starts from the default
        // state whichever case ran.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Swaps the first sprite slot's image when this object's trigger touches something. It uses
    /// sprites[1] for a collider named "body" and sprites[0] for anything else. It compares the two
    /// characters starting at index 2 of the name with "42", and needs gameObjects and sprites to
    /// be filled in.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        print(gameObject.name.Substring(1, 2) + "name");
        if (gameObject.name.Substring(2, 2) == "42")
        {
            if (collision.name == "body")
            {
                print("触发");
                gameObjects[0].GetComponent<Image>().sprite = sprites[1];
            }
            else
            {
                gameObjects[0].GetComponent<Image>().sprite = sprites[0];
            }
        }
    }

    /// <summary>
    /// Handles the prop hitting a trigger while falling. It needs the trigger's layer to pass
    /// CheckLayerRight and notCanCollider to be false.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        //当碰撞体与拖拽物碰撞内时会触发
        if (!CheckLayerRight(colLayer) || notCanCollider) return;
        // Props whose name characters 1 and 2 are "30" switch to their folded image when they
        // land.
        if(gameObject.name.Substring(1, 2) == "30")
        {
            transform.Find("foldImg").gameObject.SetActive(true);
            transform.Find("unfoldImg").gameObject.SetActive(false);
        }
        // The prop becomes a sibling of the trigger it hit, then stops moving. It bounces unless
        // the layer is "2".
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        if (colLayer != "2") Jump();

    }


    /// <summary>
    /// 停止移动
    /// </summary>
    public override void StopMove()
    {
        // Freezes the prop where it is. It plays the drop sound, returns the prop to the "UI"
        // layer from "DragLayer", zeroes its velocity, freezes all axes and turns its collider off
        // so it cannot trigger again.
        Util.PlaySoundName("Drag2");
        this.gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
    }

    /// <summary>
    /// 弹跳
    /// </summary>
    void Jump()
    {
        // Attached tools can land here with their offset child or enlarged scale, so these are
        // reset first. That reset runs even when a bounce is already playing.
        if (transform.name == "014_nipple_1" || transform.name == "014_nipple_2" || transform.name == "014_nipple_3"
                || transform.name == "055_mask_1" || transform.name == "055_mask_2" || transform.name == "055_mask_3"
                || transform.name == "061_respirator" || transform.name == "039_stethoscope" || transform.name == "062_tremulator")
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        }
        if (transform.name == "065_neddle_1" || transform.name == "065_neddle_2")
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.GetChild(0).localScale = new Vector3(1, 1, 1);
        }
        // A bounce already in progress is not restarted.
        if (isJump) return;
        // A prop below -4.6 world units on y is handed to SetPosY(-4.5f).
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }


        // Inside the scroll content the local y is kept at -600 or above.
        if (transform.parent == cont && transform.localPosition.y < -600)
        {
            transform.SetLocalPosY(-600);
        }

        // Two local x bands are pushed out: x in (127,341] goes to 126, and x in (341,545] goes to
        // 546. For example, 300 becomes 126 and 400 becomes 546.
        if (transform.parent == cont && transform.localPosition.x > 127 && transform.localPosition.x <= 341)
        {
            transform.SetLocalPosX(126);
        }
        if (transform.parent == cont && transform.localPosition.x > 341 && transform.localPosition.x <= 545)
        {
            transform.SetLocalPosX(546);
        }
        transform.localScale = new Vector3(1, 1, 1);

        isJump = true;
        transform.localEulerAngles = Vector3.zero; ;
        // The bounce moves up 45 in 0.2 s, down 45, up 15 and down 15 in 0.15 s each. That is 0.65
        // s with no net change in y. isJump is cleared only when the last step completes.
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() =>
                    {
                        JumpEndEvent();
                        isJump = false;
                    });
                });
            });
        });
    }

    private void JumpEndEvent()
    {

    }

    /// <summary>
    /// 重置为初始位置
    /// </summary>
    public override void ResetPosition()
    {
        // Deletes the stored position entry under GetPreKey(), forgets the cached message and
        // parent, and turns dragging back on. It does not move the prop; callers follow it with
        // LoadPosition.
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Cleared by ResetPosition. nowParent also records the parent used in the last SavePosition.
    /// </summary>
    private string[] msg;
    private Transform nowParent;
    private string preKey;//自身父级路径
    private string parentKey;//父级父级路径


    /// <summary>
    /// 获取变量键
    /// </summary>
    /// <returns></returns>
    private string GetPreKey()
    {
        // Builds the storage key as the path from just below "Content" down to this object, and
        // caches it after the first success. For example, "014_nipple_1" under "Shelf" under
        // "Content" gives "Shelf/014_nipple_1".
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string key = this.gameObject.name;
        Transform value = transform.parent;
        if (value != null)
        {
            // Climbs at most 20 ancestors. If "Content" is not reached, no key is cached and the
            // current preKey, null unless already set, is returned.
            for (int i = 0; i < 20; i++)
            {
                if (value.name != "Content")
                {
                    key = value.name + "/" + key;
                    value = value.parent;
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
    /// 保存本地坐标
    /// </summary>
    public override void SavePosition()
    {
        // Stores the current parent path, local position and sibling index under GetPreKey(). The
        // key therefore depends on the path where the prop was first asked for its key.
        Transform thisParent = transform.parent;

        //获取父级父级路径
        string k = "";
        Transform v = transform.parent;
        // Builds the parent's path with a trailing slash. For example, a parent "Shelf" directly
        // under "Content" gives "Shelf/". The parent must reach "Content" within 20 steps, or
        // parentKey keeps its old value.
        for (int i = 0; i < 20; i++)
        {
            if (v.name != "Content")
            {
                k = v.name + "/" + k;
                v = v.parent;
            }
            else
            {
                parentKey = k;
                break;
            }
        }
        //存储数据
        Vector3 thisLocalPosition = transform.localPosition;
        // The value is one comma-joined string of path, x, y, z and sibling index. For example,
        // "Shelf/,12.5,-30,0,3".
        string[] localPositions = new string[5] { parentKey, thisLocalPosition.x.ToString(), thisLocalPosition.y.ToString(), thisLocalPosition.z.ToString(), transform.GetSiblingIndex().ToString() };
        string key = string.Join(",", localPositions);

        SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), key);
        nowParent = thisParent;
        // With isReset set, the value just saved is deleted again and the flag is cleared.
        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }
    }

    /// <summary>
    /// 预准备本地坐标
    /// </summary>
    public override void PreLoadPosition()
    {
    }

    /// <summary>
    /// 加载本地坐标
    /// </summary>
    public override void LoadPosition()
    {
        // Restores the parent, local position and sibling index recorded in Awake. The order
        // matters: the local position and index apply only after the prop is under preParent.
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }

    /// <summary>
    /// 碰撞触发事件：进入指定碰撞区域触发
    /// </summary>
    public override void CheckTriggerEvent(Transform tran=null)
    {
    }


    /// <summary>
    /// Makes per-prop changes at pickup. DragEndSpecialHandling undoes most of them. Props are
    /// chosen by type first, then by the two name characters after the first.
    /// </summary>
    public void DragBeginSpecialHandling()
    {
        print("拖拽物体：" + gameObject.name);
        //特殊情况处理
        if (type == 502)//加热器
        {
        }
        else if (type == 518)//调味汁——控制液体流速
        {
            // The sauce tilts to -45 degrees around z, shows its "fluid" child and plays a pour
            // sound. The sound id goes to currentSound, which StopCurrentSound stops at drag end.
            transform.localEulerAngles = Vector3.forward * -45;
            transform.Find("fluid").gameObject.SetActive(true);
            Util.PlayMusic("Pouring sauce",getSoundId=> { currentSound = getSoundId; });
        }
        else if (type == 2)//
        {
            transform.Find("Trigger").GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            // For example, "054_laser".Substring(1,2) is "54", which shows its "light" child and
            // plays the laser sound. The name must have at least three characters.
            string num = gameObject.name.Substring(1, 2);

            if (num == "54")
            {
                transform.Find("light").gameObject.SetActive(true);
                Util.PlayMusic("Laser", getSoundId => { currentSound = getSoundId; });
            }
            else if (num == "55")
            {
                transform.Find("baseImg").GetComponent<RectTransform>().sizeDelta = new Vector3(84.5f, 42);
            }
            else if (num == "62")
            {
                transform.Find("Trigger").GetComponent<BoxCollider2D>().enabled = false;
            }
            else if(num == "93")
            {
                transform.Find("baseImg").GetComponent<Image>().color = Color.white;
            }
        }
        // Lets triggers reach TriggerEnter again during this drag.
        notCanCollider = false;
    }


    /// <summary>
    /// Undoes the pickup changes for the smoke heater (502), the sauce (518), type 2 triggers and
    /// the "54" and "62" props. It then stops the sound kept in currentSound.
    /// </summary>
    public void DragEndSpecialHandling()
    {
        if (type == 502)//加热器
        {
            transform.Find("HeaterSmoke").GetComponent<ParticleSystem>().Stop();
        }
        else if(type == 518)
        {
            transform.localEulerAngles = Vector3.zero;
            transform.Find("fluid").gameObject.SetActive(false);
        }
        else if (type == 2)//
        {
            transform.Find("Trigger").GetComponent<BoxCollider2D>().enabled = true;
        }
        else
        {
            string num = gameObject.name.Substring(1, 2);

            if (num == "54")//激光手术刀
            {
                transform.Find("light").gameObject.SetActive(false);
            }
            else if(num == "62")
            {
                transform.Find("Trigger").GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        StopCurrentSound();
    }

    /// <summary>
    /// 直接放在盘子里
    /// </summary>
    /// <param name="target"></param>
    /// <param name="targetPre"></param>
    private void DropTargetGame(Transform target, Transform targetPre)
    {
        // If the target holds a child, this prop's physics is unlocked and that child is moved
        // under targetPre. An empty target changes nothing.
        if (target.childCount != 0)
        {
            UnLockThisGameObject();

            target.GetChild(0).SetParent(targetPre);
        }
    }

    /// <summary>
    /// Freezes the prop in place with its collider off. The drop slots pass false, so the body is
    /// also left out of the physics simulation.
    /// </summary>
    public void LockThisGameObject(bool simulatedIsTrue = true)
    {
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        GetComponent<Rigidbody2D>().simulated = simulatedIsTrue;//为假刚体模式将设为运动学不会受力作用，也不会随碰撞而移动。
    }

    /// <summary>
    /// Reverses LockThisGameObject: the collider is on, the axes are free and the body is simulated
    /// again.
    /// </summary>
    public void UnLockThisGameObject()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        GetComponent<Rigidbody2D>().simulated = true;
    }

    /// <summary>
    /// Stops the pour, laser or drink sound whose id is in currentSound and clears it. An empty id
    /// is skipped.
    /// </summary>
    public void StopCurrentSound()
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }


    /// <summary>
    /// Used only by OnTriggerEnter2D. gameObjects[0] needs an Image, and sprites needs at least two
    /// entries.
    /// </summary>
    public GameObject[] gameObjects;
    public Sprite[] sprites;
}
