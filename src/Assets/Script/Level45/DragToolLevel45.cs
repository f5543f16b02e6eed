/*
 * Gives one draggable item in the level-45 play scene its behaviour, by running named branches on
 * what the item is and where it lands. Awake caches components and subscribes the handlers to the
 * item's UGUIDrag events. Picking an item up releases it from any character hand that holds it and
 * switches its carried pose on. Hovering over certain machines starts timed coroutines, and
 * dropping records the chosen target in nowCollider. OnEndDragAction then parents the item to that
 * target, or sends it back to the scroll content, before clearing nowCollider and resetting
 * isMiddle. Most branches are chosen by matching GameObject names of the item, its children and
 * the colliders it touches.
 */
using DG.Tweening;
using SQLiteExtension;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拖拽道具类
/// </summary>
public class DragToolLevel45 : DragTool
{
    /// <summary>
    /// Guards Jump against starting a second bounce while a bounce tween chain is still running. It
    /// is set at the start of the chain and cleared in the last OnComplete. OnBeginDragAction also
    /// clears it after killing the tweens, so a new drop can bounce again.
    /// </summary>
    private bool isJump;

    /// <summary>
    /// GUID string handed back through the Util.PlayMusic callback for a looping eat or drink
    /// sound. Every place that stops audio passes it to AudioManager.StopMusicByGUID and then nulls
    /// it, so the same handle is not stopped twice.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Scroll-view Content transform. Loose items are reparented here when a drop picks no target,
    /// and items leave machines or hands back into it.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Coin image that the scanner coroutine shows, drops and then hides again. Its parent is the
    /// object that is wobbled.
    /// </summary>
    Transform coin;
    string[] msg;
    Transform nowParent;
    /// <summary>
    /// Cache for GetPreKey. It stays null until a full path up to "Content" has been built once.
    /// </summary>
    string preKey;
    string parentKey;
    /// <summary>
    /// Set while the scan coroutine runs and cleared after its one-second wait. It stops a second
    /// scan from starting while "31" keeps hovering over a scanner clone.
    /// </summary>
    bool IsSaoMiao;
    /// <summary>
    /// Template scanner object. Start clones it into each item not named "31" and enables the
    /// clone's BoxCollider2D, so that "31" has something to hover over.
    /// </summary>
    Transform Saomiao;
    /// <summary>
    /// Each babyData string is split on '-' into three parts: a slot name and two integers passed
    /// to ModelSpine.ChangeSlot. After a diaper drop the field takes whatever string was saved for
    /// that baby before. The item then carries the previous diaper, and the next drop puts that one
    /// back.
    /// </summary>
    private string babyData1 = "diapers-16-45";
    private string babyData2 = "diapers-15-45";
    private string babyData3 = "diapers-17-45";
    private string babyData4 = "diapers-14-45";
    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // Splits the comma-separated layer list, so "0,1" becomes ["0","1"]. The drink and restore
        // branches later write ColLayer[0] and ColLayer[1] directly, so those items need at least
        // two entries.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // These three values record where the item started. preParent and preLocalPositon are used
        // to send the item back after a machine or eating timeout, and also when it is dropped
        // onto its own parent.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // GameObject.Find skips inactive objects. These three hierarchy paths must therefore exist
        // and be active when Awake runs, or the chained .transform has nothing to read.
        cont= GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        coin = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/part2/17/26/GameObject_1/30/coin").transform;
        Saomiao = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content/SaoMiao").transform;
        // 绑定拖拽事件
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        // All seven UGUIDrag callbacks are routed to the overrides below. The drop and end-drag
        // pair share the nowCollider and isMiddle fields.
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }
    /// <summary>
    /// uiController is looked up here rather than in Awake, so the drag handlers depend on Start
    /// having run first. The SQLite flag "&lt;name&gt;_drag" defaults to false when it is absent.
    /// </summary>
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        if (SQLite.Instance.GetValue(uiController.AppId, (transform.name) + "_drag", false))
        {
            LoadPosition();
        }
        // Every item except "31" gets its own scanner clone as a child. Unity names the clone
        // "SaoMiao(Clone)", which is exactly the name the hover handler matches for item "31".
        if(name!="31")
        {
            Instantiate(Saomiao.gameObject, transform).transform.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// 拖拽之前执行
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Resets any scale left over from a shrink tween or a placement, so the item is carried at
        // its normal size.
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 开始拖拽执行
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // The body is fully frozen and its collider turned off while carried, so the item does not
        // fall or bump anything under the cursor. The layer switch to DragLayer is undone by
        // StopMove, which sets the layer back to "UI".
        uiController.isDraging = true;

        // 锁定刚体
        rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills running tweens such as the Jump bounce or the endless water-gun bob. Without this
        // they would keep moving the item while it is dragged, and isJump could stay true.
        transform.DOKill();

        nowCollider = null;

        Util.PlaySoundName("Drag1", 1);
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // 抓取状态
        if (state == "get")
        {
            // state "get" means the drop handler put this item into a character's hand and set
            // owner. The put-down animation depends on how many children each hand holds. The
            // three checks are separate ifs, so when both hands hold one object, two animations
            // are requested in turn and the right-hand one is requested last.
            if(owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
                {
                    owner.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitPutDownBothHands, false);
                }          
                    

                if (owner.handL.childCount == 1)
                {
                    owner.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitPutHandFromLeftToRight, false);
                }
                    
                if (owner.handR.childCount == 1)
                {
                    owner.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitPutHandFromRightToLeft, false);
                }            
            }
            else
            {
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
                {
                    owner.modelSpine.PlayAnim((int)ModelSpine.AnimName.PutDownBothHands, false);
                } 
                if (owner.handL.childCount == 1)
                {
                    owner.modelSpine.PlayAnim((int)ModelSpine.AnimName.PutHandFromLeftToRight, false);
                }
                    
                if (owner.handR.childCount == 1)
                {
                    owner.modelSpine.PlayAnim((int)ModelSpine.AnimName.PutHandFromRightToLeft, false);
                }
                    
            }

        }

        //执行完动作编辑状态
        state = null;

        // Hides the shadow "s" (which StopMove shows), the "sp", "sw" and "pao" overlays, and
        // turns on the drag effect. Each child is looked up by name first, so items without it are
        // skipped.
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(false);
        if (transform.Find("sp")) transform.Find("sp").gameObject.SetActive(false);
        if (transform.Find("sw")) transform.Find("sw").gameObject.SetActive(false);
        if (transform.Find("dragEffect")) transform.Find("dragEffect").gameObject.SetActive(true);
        if (transform.Find("pao")) transform.Find("pao").gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        //停止协程
        if (ie != null || ieCallBack != null)
        {
            // ie and ieCallBack come from the DragTool base. Invoking the callback after stopping
            // lets the interrupted routine's clean-up still run when the item is grabbed
            // mid-action.
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack.Invoke();
            }
        }
        // Carried poses keyed by name. "52" tilts child "1" by 45 degrees and shows "zhuzhu", and
        // a "135" prefix does the same with "Sauce". OnEndDragAction rotates "1" back to 0 and
        // hides these children again.
        if (name == "52")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
            transform.Find("zhuzhu").gameObject.SetActive(true);
        }
        // The Length check comes before Substring so short names cannot make Substring throw. For
        // example, "13" has length 2 and is skipped.
        if (name.Length >= 3 && name.Substring(0, 3) == "135")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
            transform.Find("Sauce").gameObject.SetActive(true);
        }      
        //拖动出去后关掉切片黑屏
        if (name == "137")
        {
            // Item "137" turns child 0 back to 0 degrees when lifted. A drop onto CardRoom turns
            // it to 90.
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        }
        //拖动出去后关掉披萨碰撞体
        if (name.Length >= 4 && name.Substring(0, 4) == "119(" || name.Length >= 5 && name.Substring(0, 5) == "119_1")
        {
            transform.Find("PizzaCol").GetComponent<BoxCollider2D>().enabled = false;
        }
        //拖动出去后重置hotdog位置
        if (transform.Find("HotDog"))
        {
            // A drop on a plate moves HotDog to local (0,30). Lifting the item sets it back to the
            // origin.
            transform.Find("HotDog").localPosition = new Vector3(0, 0, 0);
        }
        // Carried pose for "6", "6_1" and "7": "1" tilts 45 degrees, "zhu" shows and "up" tilts
        // -25 degrees at (6,53). OnEndDragAction restores "up" to a rest height of 32.5, or 28.2
        // for "7".
        if (name == "6" || name == "6_1" || name == "7")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
            transform.Find("zhu").gameObject.SetActive(true);
            transform.Find("up").DOLocalRotate(new Vector3(0, 0, -25), 0.1f);
            transform.Find("up").localPosition = new Vector3(6, 53, 0);
        }
        // Both pens put "1" at the origin. "105" tilts to -30 degrees and "107_4" to 0 degrees,
        // undoing the rotations and offsets that a hand drop applies.
        if (name == "105"|| name == "107_4")
        {
            if(name=="105")
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, -30), 0.1f);
            if (name == "107_4")
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.Find("1").localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// 拖拽执行
    /// </summary>
    public override void OnDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
    }

    /// <summary>
    /// 拖拽的碰撞体中执行
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {

        // Scans the colliders under the dragged item. Each branch that starts a coroutine returns
        // right away, so the loop ends and i is not incremented again. The coroutine and its tween
        // callbacks keep reading colls[i] for seconds afterward. The "135" branch does not return,
        // so later colliders are still checked.
        for (int i = 0; i < colls.Length; i++)
        {
            //检测碰到的碰撞体和它的父物体是否都存在
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // A hover over MakeRoom, not a drop, starts the machine for "6", "6_1" and "7".
                // The item is taken off the cursor by setting isDraging to false and disabling its
                // drag.
                if (name == "6" || name == "6_1" || name == "7")
                {
                    if (colls[i].transform.name == "MakeRoom")
                    {
                        StartCoroutine(ice());
                        // A local iterator that captures colls and i. It runs about 2 seconds: the
                        // machine plays, then the item is placed next to it and released as a
                        // normal physics body.
                        IEnumerator ice()
                        {
                            Util.PlaySoundName("ice machine", 1);
                            uiController.isDraging = false;
                            drag.enabled = false;
                            // The MakeRoom collider stays disabled until the run ends, which
                            // blocks a second item from starting the same machine. It is
                            // re-enabled just before the item is released.
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            transform.SetParent(cont);
                            // The offset is in world units from MakeRoom: (0.4,0.5) while pouring
                            // and (0.8,0.7) once finished.
                            transform.position = colls[i].transform.position + new Vector3(0.4f, 0.5f, 0);
                            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
                            transform.Find("zhu").gameObject.SetActive(true);
                            // Drink colour mapping: "7" shows zhuzhuRoom child "3" and cross-fades
                            // the water to child "3". "6" and "6_1" use "2" for both.
                            if (name == "7")
                                colls[i].transform.parent.Find("zhuzhuRoom").Find("3").gameObject.SetActive(true);
                            else
                                colls[i].transform.parent.Find("zhuzhuRoom").Find("2").gameObject.SetActive(true);
                            // An empty IceRoom skips the cross-fade, so GetChild(0) is only read
                            // when a cup is present.
                            if (colls[i].transform.parent.Find("IceRoom").childCount != 0)
                            {
                                if (name == "7")
                                {
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").gameObject.SetActive(true);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").GetComponent<Image>().DOFade(1, 2);
                                    // Cross-fade pattern: the target water child is activated and
                                    // faded to 1 over 2 seconds. The other four fade to 0 and are
                                    // deactivated in their OnComplete, leaving only the target
                                    // visible.
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").gameObject.SetActive(false);
                                    });
                                }
                                else
                                {
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").gameObject.SetActive(true);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").GetComponent<Image>().DOFade(1, 2);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").gameObject.SetActive(false);
                                    });
                                }
                            }
                            // The 2-second wait matches the DOFade duration, so the pose is
                            // restored only after the colours have settled.
                            yield return new WaitForSeconds(2);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                            transform.Find("zhu").gameObject.SetActive(false);
                            transform.Find("up").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                            if (name == "7")
                                transform.Find("up").localPosition = new Vector3(0, (float)28.2, 0);
                            else
                                transform.Find("up").localPosition = new Vector3(0, (float)32.5, 0);
                            transform.position = colls[i].transform.position + new Vector3(0.8f, 0.7f, 0);
                            // Hides every child of zhuzhuRoom, not just the one shown above, so
                            // any earlier stream is cleared too.
                            for (int j = 0; j < colls[i].transform.parent.Find("zhuzhuRoom").childCount; j++)
                            {
                                colls[i].transform.parent.Find("zhuzhuRoom").GetChild(j).gameObject.SetActive(false);
                            }
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            // Constraints are cleared and the collider turned back on so the item
                            // drops under physics. Drag is re-enabled last, when the item is
                            // usable again.
                            rb.constraints = RigidbodyConstraints2D.None;
                            rb.simulated = true;
                            col.enabled = true;
                            image.raycastTarget = true;
                            drag.enabled = true;
                            transform.localScale = Vector3.one;
                            Util.PlaySoundName("Drag2", 1);
                        }
                        return;
                    }
                }               

                // Ingredient items for the same machine. Child mapping for both zhuzhuRoom and
                // water: "5" variants use 1, "9" variants use 5, and "8" variants use 4. These
                // items are consumed first and reappear on their shelf later.
                if (name == "5" || name == "5_1" || name == "5_2" || name == "9" || name == "9_1" || name == "9_2" || name == "8" || name == "8_1" || name == "8_2")
                {
                    if (colls[i].transform.name == "MakeRoom")
                    {
                        StartCoroutine(ice());
                        IEnumerator ice()
                        {
                            Util.PlaySoundName("ice machine", 1);
                            uiController.isDraging = false;
                            drag.enabled = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            // The item becomes a child of MakeRoom at local (0,0.1). After half a
                            // second it shrinks to 0 over 2 seconds, so it looks poured in.
                            transform.SetParent(colls[i].transform);
                            transform.localPosition = new Vector3(0, (float)0.1, 0);
                            yield return new WaitForSeconds(0.5f);
                            transform.DOScale(0, 2);
                            if (name == "5" || name == "5_1" || name == "5_2")
                                colls[i].transform.parent.Find("zhuzhuRoom").Find("1").gameObject.SetActive(true);
                            else if (name == "9" || name == "9_1" || name == "9_2")
                                colls[i].transform.parent.Find("zhuzhuRoom").Find("5").gameObject.SetActive(true);
                            else
                                colls[i].transform.parent.Find("zhuzhuRoom").Find("4").gameObject.SetActive(true);
                            if (colls[i].transform.parent.Find("IceRoom").childCount != 0)
                            {
                                if (name == "5" || name == "5_1" || name == "5_2")
                                {
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").gameObject.SetActive(true);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").GetComponent<Image>().DOFade(1, 2);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").gameObject.SetActive(false);
                                    });
                                }
                                else if (name == "9" || name == "9_1" || name == "9_2")
                                {
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").gameObject.SetActive(true);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").GetComponent<Image>().DOFade(1, 2);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").gameObject.SetActive(false);
                                    });
                                }
                                else
                                {
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").gameObject.SetActive(true);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("4").GetComponent<Image>().DOFade(1, 2);
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("1").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("2").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("3").gameObject.SetActive(false);
                                    });
                                    colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                                    {
                                        colls[i].transform.parent.Find("IceRoom").GetChild(0).Find("water").Find("5").gameObject.SetActive(false);
                                    });
                                }
                            }
                            // After the 2-second fade the machine is freed: the streams are hidden
                            // and the collider is re-enabled.
                            yield return new WaitForSeconds(2);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            for (int j = 0; j < colls[i].transform.parent.Find("zhuzhuRoom").childCount; j++)
                            {
                                colls[i].transform.parent.Find("zhuzhuRoom").GetChild(j).gameObject.SetActive(false);
                            }
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            // After 10 more seconds the ingredient goes back to preParent at
                            // preLocalPositon, full size and frozen. From hover to reuse takes
                            // about 12.5 seconds.
                            yield return new WaitForSeconds(10);
                            transform.SetParent(preParent);
                            transform.localPosition = preLocalPositon;
                            transform.localScale = Vector3.one;
                            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
                            drag.enabled = true;
                            transform.GetComponent<Image>().raycastTarget = true;
                        }
                        return;
                    }
                }
                //拖动果汁杯到榨汁机倒果汁
                if (name == "52" && colls[i].transform.name == "JuiceCup" && !colls[i].transform.parent.Find("water").GetChild(0).gameObject.activeSelf)
                {
                    // Runs only when the cup's first water child is inactive. The cup collider's
                    // parent must carry a DragTool, because its drag is disabled so the cup cannot
                    // be moved while being filled.
                    StartCoroutine(ice());
                    IEnumerator ice()
                    {
                        uiController.isDraging = false;
                        drag.enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        var cupTool = colls[i].transform.parent.GetComponent<DragTool>();
                        cupTool.drag.enabled = false;
                        transform.SetParent(cont);
                        // Holds the jug at (0.5,1.6) world units above the cup while its first
                        // water child fades in over 2 seconds. After that both items can be
                        // dragged again and the jug falls under physics.
                        transform.position = colls[i].transform.position + new Vector3(0.5f, 1.6f, 0);
                        colls[i].transform.parent.Find("water").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                        yield return new WaitForSeconds(2);
                        if (!string.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(false);
                        cupTool.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        transform.localScale = Vector3.one;
                        Util.PlaySoundName("Drag2", 1);
                    }
                    return;
                }
                //拖动号码纸到扫描仪
                if (name == "31" && colls[i].transform.name == "SaoMiao(Clone)" && !IsSaoMiao)
                {
                    // The scan runs when "31" hovers over another item's scanner clone and no scan
                    // is running yet.
                    Util.PlaySoundName("Retail scanner1", 1);
                    IsSaoMiao = true;
                    StartCoroutine(sao());
                    IEnumerator sao()
                    {
                        // Coin timing: it drops to local Y -20 over 1 second. Meanwhile its parent
                        // turns to -10 degrees, then +10, then 0, over 0.2, 0.4 and 0.2 seconds.
                        // The cash sound plays when the first turn ends, before the 1-second wait
                        // is over.
                        coin.GetComponent<Image>().enabled = true;
                        coin.DOLocalMoveY(-20, 1);
                        coin.parent.DOLocalRotate(new Vector3(0, 0, -10), 0.2f).OnComplete(() =>
                          {
                              Util.PlaySoundName("Cash register", 1);
                              coin.parent.DOLocalRotate(new Vector3(0, 0, 10), 0.4f).OnComplete(() =>
                              {
                                  coin.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.2f).OnComplete(() =>
                                  {
                                  });
                              });
                          });
                        yield return new WaitForSeconds(1);
                        Util.PlaySoundName("Coin toss into piggy bank", 1);
                        // The coin is put back at local (0,100,0) and hidden, ready for the next
                        // scan. Only then is IsSaoMiao cleared.
                        coin.localPosition = new Vector3(0, 100, 0);        
                        coin.GetComponent<Image>().enabled = false;
                        IsSaoMiao = false;
                    }
                    return;
                }
                //拖动番茄到面包和热狗放置面包番茄
                if (name.Length >= 3 && name.Substring(0, 3) == "135" && colls[i].transform.name == "TuMo")
                {
                    // Skips when TuMo's parent has a HotDog with children 0 to 2 all inactive, or
                    // when TuMo already shows any of its first three children. Otherwise "135"
                    // shows TuMo child "3", "135_1" shows "2" and "135_2" shows "1". For example,
                    // with HotDog child 1 active and TuMo empty, "135_1" turns on "2".
                    if ((colls[i].transform.parent.Find("HotDog") && !colls[i].transform.parent.Find("HotDog").GetChild(0).gameObject.activeSelf
                        && !colls[i].transform.parent.Find("HotDog").GetChild(1).gameObject.activeSelf
                        && !colls[i].transform.parent.Find("HotDog").GetChild(2).gameObject.activeSelf)
                        || colls[i].transform.GetChild(0).gameObject.activeSelf
                        || colls[i].transform.GetChild(1).gameObject.activeSelf
                        || colls[i].transform.GetChild(2).gameObject.activeSelf)
                    {
                        return;
                    }
                    else
                    {
                        if (name == "135")
                        {
                            colls[i].transform.Find("3").gameObject.SetActive(true);
                        }
                        if (name == "135_1")
                        {
                            colls[i].transform.Find("2").gameObject.SetActive(true);
                        }
                        if (name == "135_2")
                        {
                            colls[i].transform.Find("1").gameObject.SetActive(true);
                        }
                    }              
                }
            }
        }
    }

    /// <summary>
    /// 拖拽的碰撞体离开后执行
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        // Leaving a collider stops any looping sound and hides the "pDrop" marker and "Smoke",
        // where the item has them.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        //关掉左手烤箱+号
        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);
        if (transform.Find("Smoke")) transform.Find("Smoke").gameObject.SetActive(false);
    }

    /// <summary>
    /// 拖拽的碰撞体拖拽结束后执行
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Picks the drop target by setting nowCollider, which OnEndDragAction then uses for
        // parenting. A branch that returns ends the search. Branches without a return fall through
        // to the later checks and then to the next collider.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (int i = 0; i < colls.Length; i++)
        {
            //检测碰到的碰撞体和它的父物体是否都存在
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                //能拿起Game对象
                if (canHand)
                {
                    // Hand drops apply to items with canHand set. Items whose preParent sits under
                    // "Bs" are refused if the hand already holds something with a BallRoom child.
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        if (preParent.parent.name == "Bs" && colls[i].transform.childCount != 0 && colls[i].transform.GetChild(0).Find("BallRoom"))
                        {
                            return;
                        }
                        //削尾笔换水彩笔位置
                        if (name == "105" || name == "107_4")
                        {
                            // Pen placement in the left hand: "107_4" turns "1" to 180 degrees and
                            // "105" to 0. "1" sits at (-20,-10), or at (-20,-1) when the holder's
                            // Anim has a KidSpine.
                            if (colls[i].transform.name == "HandL")
                            {
                                if (name == "107_4")
                                    transform.Find("1").DOLocalRotate(new Vector3(0, 0, 180), 0.1f);
                                if (name == "105")
                                    transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                                transform.Find("1").localPosition = new Vector3(-20, (float)-10, 0);
                                if (colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                                    transform.Find("1").localPosition = new Vector3(-20, (float)-1, 0);
                            }
                        }
                        if (name == "105"|| name == "107_4")
                        {
                            // Pen placement in the right hand: "105" flips "1" to (180,0,180). "1"
                            // sits at (20,-10), and when a KidSpine is present it ends at
                            // (33,-10).
                            if (colls[i].transform.name == "HandR")
                            {
                                if (name == "105")
                                    transform.Find("1").DOLocalRotate(new Vector3(180, 0, 180), 0.1f);
                                transform.Find("1").localPosition = new Vector3(20, (float)-10, 0);
                                if (colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                                {
                                    transform.Find("1").localPosition = new Vector3(-20, (float)-1, 0);
                                    transform.Find("1").localPosition = new Vector3(33, (float)-10, 0);
                                }
                                    
                            }
                        }
                        // The hand's parent must carry a DragToolPlayer, since player is used
                        // without a null check below.
                        var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // Swap: when the hand already holds one child, that object is moved to
                        // cont and its DragTool or DragToolDeco is reset (unfrozen, collider on,
                        // simulated, state, owner and collider cleared), so it falls free.
                        if (colls[i].transform.childCount == 1)
                        {
                            var x = colls[i].transform.GetChild(0);
                            x.SetParent(cont);
                            if (x.GetComponent<DragTool>())
                            {
                                var drag = x.GetComponent<DragTool>();
                                drag.rb.constraints = RigidbodyConstraints2D.None;
                                drag.col.enabled = true;
                                drag.rb.simulated = true;
                                drag.state = null;
                                drag.owner = null;
                                drag.nowCollider = null;
                            }
                            else if (x.GetComponent<DragToolDeco>())
                            {
                                var drag = x.GetComponent<DragToolDeco>();
                                drag.rb.constraints = RigidbodyConstraints2D.None;
                                drag.col.enabled = true;
                                drag.rb.simulated = true;
                                drag.state = null;
                                drag.owner = null;
                                drag.NowCollider = null;
                            }
                        }
                        // The hand becomes the target and state "get" marks the item as held.
                        // OnBeginDragAction reads this state to choose a put-down animation when
                        // the item is lifted again.
                        nowCollider = colls[i].transform;
                        state = "get";

                        player.getObj = transform;
                        owner = player;
                        // Grab animation: when the other hand is empty the character plays the
                        // move-across animation for the side used, otherwise RobOtherHand. Sitting
                        // characters use the Sit variants of the same choices.
                        if (player.state == "sit") 
                        {
                            if (colls[i].transform.name == "HandL") //坐着拿物品
                            {
                                if(player.handR.childCount==0)
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitPutHandFromLeftToRight, false);
                                else
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitRobOtherHand, false);
                            }
                            else
                            {
                                if (player.handL.childCount==0)
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitPutHandFromRightToLeft, false);
                                else
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.SitRobOtherHand, false);
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL") //站着左手拿
                            {
                                if(player.handR.childCount==0)
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.PutHandFromLeftToRight, false);
                                else
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.RobOtherHand, false);
                            }
                            else  //站着右手拿
                            {
                                if (player.handL.childCount==0)
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.PutHandFromRightToLeft, false);
                                else
                                    player.modelSpine.PlayAnim((int)ModelSpine.AnimName.RobOtherHand, false);
                            }
                        }
                    }
                }
                //是可以喝的
                if (canEat || canDrink)
                {

                    // Items with a "water" child are eaten only if one water layer is active. The
                    // loop stops at the first active child. If it runs off the end, index equals
                    // childCount and the drop does nothing; for example, 3 children all inactive
                    // gives index 3.
                    if (colls[i].transform.name == "Head")
                    {
                        if (transform.Find("water"))
                        {
                            var index = 0;
                            for (; index < transform.Find("water").childCount; index++)
                            {
                                if (transform.Find("water").GetChild(index).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            //没水就不吃了
                            if (index == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }                        
                        StartCoroutine(eat());
                        // Eating coroutine. isMiddle is set to false so OnEndDragAction keeps the
                        // world position set here instead of zeroing the local position under
                        // Head. The eater's drag is disabled and the eater locked until the end.
                        IEnumerator eat()
                        {
                            image.raycastTarget = false;
                            nowCollider = colls[i].transform;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var eater = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            eater.drag.enabled = false;
                            eater.isLocked = true;
                            var targerPos = Vector3.zero;
                            //特殊处理
                            if (transform.Find("pos"))
                            {
                                // The offset is the item position minus its "pos" child, which
                                // puts "pos" on the Head. A sitting non-baby moves 0.15 down and a
                                // baby 0.18 up. Example: item at (1,2) with "pos" at (1,1.7) gives
                                // (0,0.3), which becomes (0,0.15) for a sitting adult.
                                targerPos = (transform.position - transform.Find("pos").position);
                            }
                            if (eater.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                targerPos += new Vector3(0, -0.15f, 0);
                            }
                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                targerPos += new Vector3(0, 0.18f, 0);
                            }
                            transform.position = colls[i].transform.position + targerPos;
                            // Physics, collider and drag are all turned off so the item stays at
                            // the mouth for the whole animation.
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;
                            //正在吃 执行动作
                            eater.PlayEatAnim(true);
                            //是吃
                            if (canEat)
                            {
                                // Ice cream ("3") or food without water plays the cream sound;
                                // liquid in an edible item plays the drink sound. The callback
                                // stores the returned GUID in currentSound for the later stop.
                                if (transform.Find("water") == null || name == "3") //冰淇淋音效特殊一点
                                {
                                    Util.PlayMusic("eat_cream", (str) => { currentSound = str; return; });
                                }
                                else //果汁时的音效
                                    Util.PlayMusic("Drink2", (str) => { currentSound = str; return; });
                                if (transform.Find("water"))
                                {

                                    // Water layers are drained one at a time: each active child
                                    // fades over 2 seconds and is then deactivated. Three active
                                    // layers take 6 seconds. Food without water shrinks to 0 over
                                    // 2 seconds and then calls SavePosition.
                                    for (int index = 0; index < transform.Find("water").childCount; index++)
                                    {
                                        if (!transform.Find("water").GetChild(index).gameObject.activeSelf)
                                        {
                                            continue;
                                        }
                                        transform.Find("water").GetChild(index).GetComponent<Image>().DOFade(0, 2f);
                                        //等动画播完再消失(定值2)
                                        yield return new WaitForSeconds(2f);
                                        transform.Find("water").GetChild(index).gameObject.SetActive(false);

                                    }
                                }
                                else
                                    transform.DOScale(0, 2f).OnComplete(SavePosition);
                            }
                            else
                            {
                                // While drinking, ColLayers and the first two ColLayer entries are
                                // blanked. The restore branch below puts back "0,1".
                                GetComponent<DragToolLevel45>().ColLayers = "";
                                var arr = GetComponent<DragToolLevel45>().ColLayer;
                                arr[0] = "";
                                arr[1] = "";
                                Util.PlayMusic("Drink2", (str) => { currentSound = str; return; });
                                if (transform.Find("water"))
                                {
                                    for (int index = 0; index < transform.Find("water").childCount; index++)
                                    {
                                        if (!transform.Find("water").GetChild(index).gameObject.activeSelf)
                                        {
                                            continue;
                                        }
                                        transform.Find("water").GetChild(index).GetComponent<Image>().DOFade(0, 2f);
                                        //等动画播完再消失(定值2)

                                        yield return new WaitForSeconds(2f);
                                        transform.Find("water").GetChild(index).gameObject.SetActive(false);
                                    }
                                }
                                else
                                {
                                    //等动画播完再消失(定值2)
                                    yield return new WaitForSeconds(2);
                                }
                            }

                            //等动画播完再消失(定值2)
                            if (canEat && name != "3")
                            {
                                // Eaten items other than "3" wait 2 more seconds. Plain food
                                // therefore takes about 2 seconds from drop to the end of the
                                // eating animation.
                                yield return new WaitForSeconds(2);
                            }
                            //结束吃
                            eater.PlayEatAnim(false);

                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            // The eater is unlocked and the Head collider re-enabled, so the next
                            // item can be fed.
                            eater.drag.enabled = true;
                            eater.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            if (canEat && !transform.Find("water"))
                            {
                                // With && before ||, this is true either when the item's preParent
                                // is not under "Bs", it has no "Make" child and it is not
                                // "142(Clone)", or when "Make" exists but is inactive and the name
                                // is not one of the four listed clones. True leads to a respawn
                                // after 10 seconds. False only updates the B-shelf counter.
                                if (preParent.parent.name != "Bs" && !transform.Find("Make") && name != "142(Clone)" || transform.Find("Make") && !transform.Find("Make").gameObject.activeSelf && name != "150(Clone)" && name != "151(Clone)" && name != "152(Clone)" && name != "142(Clone)")
                                {
                                    yield return new WaitForSeconds(10);
                                    // The item reappears at its original parent and position, full
                                    // size and frozen, ready to be dragged again.
                                    transform.SetParent(preParent);
                                    transform.localPosition = preLocalPositon;
                                    transform.localScale = Vector3.one;
                                    GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
                                    drag.enabled = true;
                                    // A ball carried in BallRoom is released: the counter for the
                                    // ball's own B1 to B7 shelf is decremented and the ball is
                                    // moved to cont with its raycast and first child turned off.
                                    var ballRoom = transform.Find("BallRoom");
                                    if (ballRoom && ballRoom.childCount != 0)
                                    {
                                        var ball = ballRoom.GetChild(0);
                                        var ballParent = ball.GetComponent<DragToolLevel45>().preParent;
                                        if (ballParent.name == "B1")
                                            ClickEventLevel45.count1--;
                                        if (ballParent.name == "B2")
                                            ClickEventLevel45.count2--;
                                        if (ballParent.name == "B3")
                                            ClickEventLevel45.count3--;
                                        if (ballParent.name == "B4")
                                            ClickEventLevel45.count4--;
                                        if (ballParent.name == "B5")
                                            ClickEventLevel45.count5--;
                                        if (ballParent.name == "B6")
                                            ClickEventLevel45.count6--;
                                        if (ballParent.name == "B7")
                                            ClickEventLevel45.count7--;
                                        ball.GetComponent<Image>().raycastTarget = false;
                                        ball.GetChild(0).gameObject.SetActive(false);
                                        ball.GetComponent<DragToolLevel45>().nowCollider = null;
                                        ball.SetParent(cont);
                                        rb.simulated = true;
                                    }
                                }
                                else
                                {
                                    // The item itself is not respawned here. Only the
                                    // ClickEventLevel45 counter for the B1 to B7 shelf it came
                                    // from is decremented.
                                    if (preParent.name == "B1")
                                        ClickEventLevel45.count1--;
                                    if (preParent.name == "B2")
                                        ClickEventLevel45.count2--;
                                    if (preParent.name == "B3")
                                        ClickEventLevel45.count3--;
                                    if (preParent.name == "B4")
                                        ClickEventLevel45.count4--;
                                    if (preParent.name == "B5")
                                        ClickEventLevel45.count5--;
                                    if (preParent.name == "B6")
                                        ClickEventLevel45.count6--;
                                    if (preParent.name == "B7")
                                        ClickEventLevel45.count7--;
                                }
                            }
                            else
                            {
                                // Drinks, and food that still had water, become normal loose
                                // items: the collision layers are restored and the item moves to
                                // cont.
                                GetComponent<DragToolLevel45>().ColLayers = "0,1";
                                var arr = GetComponent<DragToolLevel45>().ColLayer;
                                arr[0] = "0";
                                arr[1] = "1";
                                drag.enabled = true;
                                transform.SetParent(cont.transform);
                                transform.SetSiblingIndex(-1);
                                //还原刚体
                                rb.bodyType = RigidbodyType2D.Kinematic;
                                // The body is made Kinematic for one frame (yield return 0) and
                                // then Dynamic, unfrozen and simulated. The item then falls from
                                // the mouth under physics with its collider on.
                                rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
                                rb.constraints = RigidbodyConstraints2D.None;
                                rb.simulated = true;
                                rb.simulated = false;
                                yield return 0;
                                rb.bodyType = RigidbodyType2D.Dynamic;
                                rb.constraints = RigidbodyConstraints2D.None;
                                rb.simulated = true;
                                col.enabled = true;
                                Util.PlaySoundName("Drag2", 1);

                            }
                        }
                        return;
                    }
                }
                // A ball from "Bs" is accepted by an empty BallRoom and its drag is disabled. With
                // no return, the remaining checks still run for this collider.
                if (preParent.parent.name == "Bs" && colls[i].transform.name == "BallRoom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    drag.enabled = false;
                }
                //拖动三明治到咖啡放大
                if (name.Length >= 2 && name.Substring(0, 2) == "21")
                {
                    // Items starting "21" can sit in an empty CoffeeRoom or CoffeeRoom_1. An
                    // occupied one rejects the drop.
                    if (colls[i].transform.name == "CoffeeRoom" || colls[i].transform.name == "CoffeeRoom_1")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                //拖动面包到烤箱烤面包
                if (name.Length >= 2 && name.Substring(0, 2) == "23")
                {
                    // Items starting "23" go into an empty BreadRoom. Baking runs only while "1_1"
                    // is inactive, so dropping bread that is already toasted just places it.
                    if (colls[i].transform.name == "BreadRoom")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        if (!transform.Find("1_1").gameObject.activeSelf)
                        {
                            StartCoroutine(bake());
                            IEnumerator bake()
                            {
                                // Raycasts are off for the 2-second bake so the bread cannot be
                                // picked up mid-bake. Afterwards it rises 35 local units.
                                image.raycastTarget = false;
                                colls[i].transform.parent.Find("Hot").gameObject.SetActive(true);
                                transform.Find("1_1").gameObject.SetActive(true);
                                transform.Find("1_1").GetComponent<Image>().DOFade(1, 2);
                                yield return new WaitForSeconds(2);
                                image.raycastTarget = true;
                                colls[i].transform.parent.Find("Hot").gameObject.SetActive(false);                        
                                Util.PlaySoundName("bake ding", 1);
                                transform.DOLocalMoveY(35, 0.5f);
                            }
                        }
                        return;
                    }
                }
                //拖动卡纸到机器放出货物品
                if (name == "137" && colls[i].transform.name == "CardRoom")
                {
                    // The card is accepted only while CardRoom is empty. It turns child 0 to 90
                    // degrees, and OnBeginDragAction turns it back when the card is lifted.
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    Util.PlaySoundName("Credit Card Insert In Machine", 1);
                    nowCollider = colls[i].transform;
                    //卡纸黑屏旋转
                    transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 90), 0.1f);
                    //通过Drag的位置放出一个票
                    GameObject shoot = Instantiate(colls[i].transform.parent.Find("TicketRoom").Find("138_1").gameObject, colls[i].transform.parent.Find("TicketRoom"));
                    // A fresh copy of TicketRoom/138_1 is made under TicketRoom for each accepted
                    // insert. It is made clickable and slid up 50 local units over 0.5 seconds.
                    shoot.GetComponent<Image>().raycastTarget = true;
                    shoot.transform.DOLocalMoveY(50, 0.5f).SetLoops(0, LoopType.Yoyo).SetEase(Ease.InOutSine).SetRelative();
                    return;
                }
                //拖动奶酪到热狗上 热狗面包出现
                if (transform.Find("HotDog"))
                {
                    // Items with a HotDog child dropped on a Bing plate turn into a hot dog,
                    // unless "Make" is already shown. Bing1, Bing2 and Bing3 show HotDog children
                    // 0, 1 and 2.
                    if (colls[i].transform.name == "Bing1" || colls[i].transform.name == "Bing2" || colls[i].transform.name == "Bing3")
                    {
                        if (transform.Find("Make").gameObject.activeSelf)
                        {
                            return;
                        }
                        Util.PlaySoundName("Magic effect", 1);
                        transform.GetChild(0).gameObject.SetActive(false);
                        transform.Find("Smoke").gameObject.SetActive(true);
                        transform.Find("Make").gameObject.SetActive(true);
                        if (colls[i].transform.name == "Bing1")
                            transform.Find("HotDog").GetChild(0).gameObject.SetActive(true);
                        if (colls[i].transform.name == "Bing2")
                            transform.Find("HotDog").GetChild(1).gameObject.SetActive(true);
                        if (colls[i].transform.name == "Bing3")
                            transform.Find("HotDog").GetChild(2).gameObject.SetActive(true);
                        // The rect and collider are changed to fit the finished hot dog. The Bing
                        // plate's parent is hidden, and no target is set, so the item returns to
                        // cont.
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
                        transform.GetComponent<BoxCollider2D>().offset = new Vector2(0, -45);
                        colls[i].transform.parent.gameObject.SetActive(false);
                        return;
                    }
                }
                //拖动果汁到新包装杯
                if (preParent.name == "PapercupRoom")
                {
                    // A paper cup from PapercupRoom can fill an empty Juice1 to Juice4 slot.
                    if (colls[i].transform.name == "Juice1" || colls[i].transform.name == "Juice2" || colls[i].transform.name == "Juice3" || colls[i].transform.name == "Juice4")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                //拖动杯子到垃圾桶
                if (preParent.name == "PapercupRoom" && colls[i].transform.name == "TrashRoom")
                {
                    // Throwing a paper cup away spins it 180 degrees over 1 second while it
                    // shrinks to 0 over 2 seconds, then calls SavePosition.
                    Util.PlaySoundName("swipe5", 1);
                    nowCollider = colls[i].transform;
                    drag.enabled = false;
                    var seq = DOTween.Sequence();
                    seq.Append(transform.DOLocalRotate(new Vector3(0, 0, 180), 1)).Join(transform.DOScale(0, 2)).OnComplete(SavePosition);
                    return;
                }
                //可以吃也可以喝的话  所有可以吃喝都应该放进去
                if (canEat || canDrink)
                {
                    //放进垃圾桶
                    if (colls[i].transform.name == "Trash")
                    {
                        // Food or drink in the Trash shrinks over 2 seconds with raycasts off,
                        // then calls SavePosition. Drag stays disabled.
                        Util.PlaySoundName("swipe5", 1);
                        nowCollider = colls[i].transform;
                        drag.enabled = false;
                        GetComponent<Image>().raycastTarget = false;
                        transform.DOScale(0, 2f).OnComplete(SavePosition);
                        return;
                    }
                }
                //拖到面包车自动松手
                if (transform.name.Length >= 3 && transform.name.Substring(0, 3) == "113" || transform.name.Length >= 3 && transform.name.Substring(0, 3) == "119")
                {
                    // Items starting "113" or "119" settle into FireRoom with no further checks.
                    // This also covers the "119(" and "119_1" pizzas.
                    if (colls[i].transform.name == "FireRoom")
                    {
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                //披萨拖到披萨盒上
                if (transform.name.Length >= 4 && transform.name.Substring(0, 4) == "119(" || transform.name.Length >= 5 && transform.name.Substring(0, 5) == "119_1")
                {
                    // A pizza dropped on Tuan hides its first four children and shows pizza1,
                    // PizzaSmoke, Star and PizzaCol. It also hides every child of Tuan's parent
                    // and disables that parent's UGUIDrag. No target is set.
                    if (colls[i].transform.name == "Tuan")
                    {
                        Util.PlaySoundName("Magic effect", 1);
                        transform.GetChild(0).gameObject.SetActive(false);
                        transform.GetChild(1).gameObject.SetActive(false);
                        transform.GetChild(2).gameObject.SetActive(false);
                        transform.GetChild(3).gameObject.SetActive(false);
                        transform.Find("pizza1").gameObject.SetActive(true);
                        transform.Find("PizzaSmoke").gameObject.SetActive(true);
                        transform.Find("Star").gameObject.SetActive(true);
                        transform.Find("PizzaCol").gameObject.SetActive(true);
                        for (int j = 0; j < colls[i].transform.parent.childCount; j++)
                        {
                            colls[i].transform.parent.GetChild(j).gameObject.SetActive(false);
                        }
                        colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                        return;
                    }
                }
                if (transform.name.Length >= 3 && transform.name.Substring(0, 3) == "119" && colls[i].transform.name == "PizzaCol")
                {
                    // A "119" item dropped on another pizza's PizzaCol is refused if its own
                    // PizzaCol is already active. Otherwise it attaches, its drag is disabled, and
                    // child "1" is swapped for "3" or "2" for "4".
                    if (transform.Find("PizzaCol").gameObject.activeSelf)
                    {
                        return;
                    }
                    transform.Find("Star").gameObject.SetActive(true);
                    Util.PlaySoundName("Magic effect", 1);
                    nowCollider = colls[i].transform;
                    transform.GetComponent<UGUIDrag>().enabled = false;
                    if(transform.Find("1").gameObject.activeSelf)
                    {
                        transform.Find("1").gameObject.SetActive(false);
                        transform.Find("3").gameObject.SetActive(true);
                    }
                    else if (transform.Find("2").gameObject.activeSelf)
                    {
                        transform.Find("2").gameObject.SetActive(false);
                        transform.Find("4").gameObject.SetActive(true);
                    }
                    
                }

                //披萨放装披萨的盒子里可以拿出

                if (colls[i].transform.name == "PizzaRoom")
                {
                    // A boxed pizza from a "box" parent goes into PizzaRoom only while pizza1 or
                    // pizza2 is still shown.
                    if (transform.Find("pizza1") && preParent.name == "box")
                    {
                        if (!transform.Find("pizza1").gameObject.activeSelf && !transform.Find("pizza2").gameObject.activeSelf)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                //披萨放盘子里可以拿出
                if (canEat || canDrink)
                {
                    // Food or drink can rest on a plate. A hot dog's HotDog child moves to (0,30)
                    // for the plate, and lifting it resets that offset.
                    if (colls[i].transform.name == "plate")
                    {
                        nowCollider = colls[i].transform;
                        //塑料盒热狗放进盘子去掉热狗特殊位置
                        if (transform.Find("HotDog"))
                        {
                            transform.Find("HotDog").localPosition = new Vector3(0, 30, 0);
                        }
                        return;
                    }
                }
                //蛋糕放装蛋糕的盒子里可以拿出
                if (canEat && preParent.name == "box" && colls[i].transform.name == "box")
                {
                    // A cake that came from a "box" can be put back into a "box".
                    nowCollider = colls[i].transform;
                    return;
                }
                //给娃娃加尿布
                if (name == "baby1" || name == "baby2" || name == "baby3" || name == "baby4")
                {
                    // Diaper items apply to a "body" collider whose sibling Anim has a BabySpine.
                    // The baby's DragToolPlayer shows particles before the diaper is swapped.
                    if (colls[i].transform.name == "body" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                    {
                        var babyDragToolPlayer = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        babyDragToolPlayer.ShowLogoParticle();
                        Util.PlaySoundName("bling", 1);

                        // The PlayerPrefs key is "<baby name>_51". A saved value with at least
                        // three dash parts is read as a slot name and two integers, and parts 1
                        // and 2 must parse or int.Parse throws. For example, "diapers-15-45" gives
                        // skin 15 and index 45, and a skin above 0 means the baby already wore
                        // one.
                        var hasPre = false;//是否带了裤/腰
                        var preStr = PlayerPrefs.GetString(babyDragToolPlayer.transform.name + "_" + 51, "");
                        if (!string.IsNullOrEmpty(preStr))
                        {
                            if (preStr.Split('-').Length >= 3)
                            {
                                var spine = preStr.Split('-')[0];
                                var skin = int.Parse(preStr.Split('-')[1]);
                                var index = int.Parse(preStr.Split('-')[2]);
                                if (skin > 0)
                                {
                                    hasPre = true;
                                }
                                //裤子 是需要加载一张精灵图
                                ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + spine + "/" + skin + ".png",(sprite)=> {
                                    // Sprite loading is asynchronous. When a sprite comes back,
                                    // the item's "diaper" image shows the diaper being taken off.
                                    if (sprite != null)
                                    {
                                        transform.Find("diaper").GetComponent<Image>().sprite = sprite;
                                        transform.Find("diaper").GetComponent<Image>().SetNativeSize();
                                    }
                                },index);
                            }
                        }
                        // Each baby item shows its own babyData on the baby and saves it under the
                        // key. The item then keeps the string that was saved before.
                        if (name == "baby1")
                        {
                            var C = babyData1.Split('-');
                            babyDragToolPlayer.modelSpine.ChangeSlot(C[0], int.Parse(C[1]), true, int.Parse(C[2])); //显示当前尿布
                            PlayerPrefs.SetString(babyDragToolPlayer.transform.name + "_" + 51, babyData1);
                            babyData1 = preStr;
                        }
                        if (name == "baby2")
                        {
                            var C = babyData2.Split('-');
                            babyDragToolPlayer.modelSpine.ChangeSlot(C[0], int.Parse(C[1]), true, int.Parse(C[2])); //显示当前尿布
                            PlayerPrefs.SetString(babyDragToolPlayer.transform.name + "_" + 51, babyData2);
                            babyData2 = preStr;
                        }
                        if (name == "baby3")
                        {
                            var C = babyData3.Split('-');
                            babyDragToolPlayer.modelSpine.ChangeSlot(C[0], int.Parse(C[1]), true, int.Parse(C[2])); //显示当前尿布
                            PlayerPrefs.SetString(babyDragToolPlayer.transform.name + "_" + 51, babyData3);
                            babyData3 = preStr;
                        }
                        if (name == "baby4")
                        {
                            var C = babyData4.Split('-');
                            babyDragToolPlayer.modelSpine.ChangeSlot(C[0], int.Parse(C[1]), true, int.Parse(C[2])); //显示当前尿布
                            PlayerPrefs.SetString(babyDragToolPlayer.transform.name + "_" + 51, babyData4);
                            babyData4 = preStr;
                        }
                        // With no previous diaper the item is used up: it becomes a child of body
                        // and is hidden. Otherwise it stays visible with no target, so it falls
                        // back to cont showing the old diaper.
                        if (!hasPre)
                        {
                            nowCollider = colls[i].transform;
                            gameObject.SetActive(false);
                        }
                            
                        return;
                    }
                   
                }
                //保存到当前位置下
                if (colls[i].transform == preParent)
                {
                    // Dropping on the original parent is accepted. OnEndDragAction then restores
                    // preLocalPositon instead of centring the item.
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }






    /// <summary>
    /// 拖拽的结束后执行
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        // SendEvt and CheckRateUs run before any placement, on every drag end.
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();

        uiController.isDraging = false;

        // 解除刚体锁定
        rb.simulated = false;

        // With a target, the item becomes its child. When isMiddle is true it is centred, and a
        // held item is also shifted by the negated "pos_1" local position. For example, pos_1 at
        // (10,-20) puts the item at local (-10,20), so that point sits on the hand.
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            //是不是中间放置的
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            // Returning to the original parent overrides the centring with the recorded local
            // position.
            if (nowCollider == preParent)
            {
                transform.localPosition = GetComponent<DragToolLevel45>().preLocalPositon;
            }
            // With no argument, CheckTriggerEvent checks the item's new parent.
            CheckTriggerEvent();
            //保存位置
            if ((transform.name.Length < 3 || transform.name.Substring(0, 3) != "113") && (transform.name.Length < 3
                     || transform.name.Substring(0, 3) != "119") && (!transform.Find("HotDog"))
                        && (!transform.Find("Bing1")) && (!transform.Find("Bing2")) && (!transform.Find("Bing3")) && (preParent.name != "Room"))
            {
                // Positions are not saved for items starting "113" or "119", items with HotDog or
                // Bing children, or items whose original parent is named "Room".
                SaveChildrenPosition();
            }
        }
        else
        {
            // 回到容器
            transform.SetParent(cont);
            // With no target the item falls back into cont. The root body is fully released, while
            // every child Rigidbody2D keeps only a rotation freeze.
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (var item in GetComponentsInChildren<Rigidbody2D>())
            {
                item.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // The world x is clamped between uiController.checkL and checkR. For example, with
            // checkL at -8, an item dropped at -9.2 is moved to -8 with y and z kept.
            if (transform.position.x < uiController.checkL.position.x) transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            if (transform.position.x > uiController.checkR.position.x) transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
        }

        // Stops the drag particles before hiding their holder.
        if (transform.Find("dragEffect"))
        {
            if (GetComponentInChildren<Particle2DUGUI>())
            {
                GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        if (name == "52")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.Find("zhuzhu").gameObject.SetActive(false);
        }
        if (name.Length >= 3 && name.Substring(0, 3) == "135")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.Find("Sauce").gameObject.SetActive(false);
        }
        if (name.Length >= 4 && name.Substring(0, 4) == "119(" || name.Length >= 5 && name.Substring(0, 5) == "119_1")
        {
            if (transform.Find("pizza1").gameObject.activeSelf == true || transform.Find("pizza2").gameObject.activeSelf == true)
            {
                transform.Find("PizzaCol").GetComponent<BoxCollider2D>().enabled = true;
            }
        }
       //拖动出去后关掉蜘蛛丝
        if (name == "6" || name == "6_1" || name == "7")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.Find("zhu").gameObject.SetActive(false);
            transform.Find("up").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            if (name != "7")
                transform.Find("up").localPosition = new Vector3(0, (float)32.5, 0);
            else
                transform.Find("up").localPosition = new Vector3(0, (float)28.2, 0);
        }

        // nowCollider is cleared and isMiddle reset to true, so the next drop starts from centred
        // placement. This also undoes the false value set by the eating coroutine.
        nowCollider = null;
        isMiddle = true;
    }

    //进入放置点
    public override void TriggerEnter(Transform tran, string colLayer)
    {

        //给孩子加水枪
        if (!CheckLayerRight(colLayer))
        {

            // A layer that CheckLayerRight rejects is ignored, except layer "99". There the item
            // sticks to the trigger's parent, gets the water effect and bobs 20 units down and up
            // every 2 seconds, without end, until a drag kills the tween.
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
                    // Makes the "sw" overlay on first use by cloning uiController's child and
                    // sizing it to the item: width plus 20, half the height, and a line of width
                    // plus 10. An 80 by 80 item gets a 100 by 40 overlay and a 90-wide line. Later
                    // uses just reactivate it.
                    var obj = Instantiate(uiController.transform.Find("sw").gameObject);
                    obj.gameObject.name = "sw";
                    obj.transform.SetParent(transform);
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localPosition = Vector3.zero;
                    obj.gameObject.SetActive(true);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    obj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);
                    obj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                transform.DOLocalMoveY(-20, 2).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
            return;
        }

        //成功
        transform.SetParent(tran.parent);
        //记录位置
        CheckTriggerEvent(tran);
        // On a valid layer the item moves under the trigger's parent, is frozen by StopMove and
        // bounces. Its position is saved under the same exclusions as OnEndDragAction.
        StopMove();
        //蹦蹦
        Jump();
        //保存位置
        if ((transform.name.Length < 3 || transform.name.Substring(0, 3) != "113") && (transform.name.Length < 3
                 || transform.name.Substring(0, 3) != "119") && (!transform.Find("HotDog"))
                    && (!transform.Find("Bing1")) && (!transform.Find("Bing2")) && (!transform.Find("Bing3")) && (preParent.name != "Room"))
        {
            SaveChildrenPosition();
        }
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    public override void StopMove()
    {
        // Settled state: the item is back on the UI layer with zero velocity, its body frozen and
        // its collider off, and the shadow "s" is shown (OnBeginDragAction hides it again).
        Util.PlaySoundName("Drag2", 1);
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
        col.enabled = false;
        //显示影子
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(true);
    }

    /// <summary>
    /// 跳动
    /// </summary>
    void Jump()
    {
        // Only one bounce can run at a time.
        if (isJump)
        {
            return;
        }
        //做个保底
        if (transform.position.y < -4.6)
            transform.SetPosY(-4.5f);
        // Before bouncing, an item too low is lifted: world y below -4.6 becomes -4.5, and an item
        // in cont below local y -430 is set to -430.
        if (transform.parent == cont && transform.localPosition.y < -430)
            transform.SetLocalPosY(-430);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        col.enabled = false;
        // Relative moves of +45 over 0.2 seconds, then -45, +15 and -15 over 0.15 seconds each.
        // The net movement is zero, the bounce takes 0.65 seconds, and the collider stays off
        // until it ends.
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(() =>
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(() =>
                    {
                        isJump = false;
                        col.enabled = true;
                    });
                });
            });
        });
    }

    /// <summary>
    /// 重置位置
    /// </summary>
    public override void ResetPosition()
    {
        // Deletes the saved SQLite entry under GetPreKey, clears msg and nowParent, and makes the
        // item draggable again.
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    //获取缓存位置信息Key
    string GetPreKey()
    {
        // Returns the cached key when one has already been built.
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        //遍历父节点拼接名字
        var key = gameObject.name;
        // Prefixes each ancestor's name until "Content" is reached, at most 20 levels. For
        // example, item "12" under Content/part2/17 gives "part2/17/12". If Content is never
        // reached, the unchanged preKey field is returned, not the partial path.
        var tran = transform.parent;
        if (tran)
        {
            for (int i = 0; i < 20; i++)
            {
                //循环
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
    ///  检查进入碰撞体后事件
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        //左手烤箱的+号
        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);

        // Uses the trigger's parent when a trigger is given, otherwise the item's current parent.
        // The "pDrop" marker is hidden first in either case.
        Transform parent = tran == null ? transform.parent : tran.parent;

        // Item "101" shows its "sp" overlay when it lands under "xue". OnBeginDragAction hides it
        // again when the item is picked up.
        if (name == "101" && parent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }

    }
}
