/*
 * Drives one draggable item in a scene of characters, containers and juice machines, reacting to
 * the UGUIDrag events that Awake subscribes. OnBeginDragAction freezes the body and clears any
 * held, animation or sound state. OnHoverColliderAction can start a pour while the item is still
 * held over a cup. OnDropColliderAction matches the colliders under the item against a list of
 * branches; a matching branch records a target in nowCollider, starts a timed eat, drink, pour,
 * blend or trash coroutine, or rejects the drop. OnEndDragAction then parents the item into
 * nowCollider or drops it loose into the scroll content, and TriggerEnter stops and bounces it
 * when it lands. A per-item SQLite flag under name + "_drag" decides in Start whether a saved
 * position is reloaded; eating or trashing writes that flag back to false.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SQLiteExtension;
using System;

/// <summary>
/// Level-specific DragTool. The fields used but not declared here (drag, rb, col, image, state,
/// owner, nowCollider, isMiddle, canHand, canEat, canDrink, preParent and the rest) are inherited
/// from the base class.
/// </summary>
public class DragToolLevel52 : DragTool
{
    /// <summary>
    /// Guards Jump so a second landing during the 0.65-second bounce (0.2 + 3 × 0.15) does not
    /// start another tween chain. It is cleared at the end of that chain and again on drag start.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// GUID of the looping sound now playing, handed back by Util.PlayMusic's callback. Every path
    /// that stops audio tests it for empty, stops it through AudioManager and sets it to null, so
    /// the same sound is not stopped twice.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Scroll view content that loose items are parented to when no collider takes them. Jump's
    /// local-coordinate clamps apply only while the item is a direct child of it.
    /// </summary>
    private Transform cont;
    private string[] msg;
    private Transform nowParent;
    /// <summary>
    /// Cached hierarchy path built by GetPreKey; ResetPosition deletes the SQLite entry stored
    /// under it.
    /// </summary>
    private string preKey;
    private string parentKey;
    /// <summary>
    /// Remembers whether canHand was true when the item went into the trash, so the shrink tween's
    /// completion restores canHand only in that case.
    /// </summary>
    private bool Trash;

    void Awake()
    {
        // ColLayers is a comma-separated list, so "3,5" splits into {"3","5"}.
        ColLayer = ColLayers.Split(",".ToCharArray());
        // The four components are cached once, and every handler below assumes all of them exist
        // on this object.
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        // Original parent, local position and sibling index are captured before anything moves.
        // Eaten or blended items are put back on this slot later, and a drop onto preParent
        // restores it exactly.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        // GameObject.Find returns null when nothing sits at this path, in which case .transform
        // throws, so the scene must contain this object before Awake runs.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        // Subscribing in Awake makes the handlers live from the first frame.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    private void Start()
    {
        // uiController must be set before the lookup because its AppId scopes the stored value.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // The flag defaults to false, so an item that was never saved keeps its scene-authored
        // place.
        if (SQLite.Instance.GetValue(uiController.AppId, name + "_drag", false))
        {
            LoadPosition();
            // Runs 0.2 s later, so the parent tested there is the one the item has after
            // LoadPosition.
            StartCoroutine(DisableSimulationInContainer());
        }
    }

    private void Update()
    {
        // Runs every frame. Items that are not baskets themselves and not one of the listed names
        // get their pivot adjusted while they sit directly inside a "basket". This repeats the
        // drop-time rule in OnDropColliderAction, so the pivot also holds after a reload or any
        // other reparenting.
        if (!transform.Find("basket"))
        {
            if (!transform.Find("YellowBasket"))
            {
                if (name != "52_4" && name != "52_5" && name != "52_6" && name != "52_7" && name != "52_8" && name != "52_9" && name != "66_1" && name != "66_2" && name != "64_1" && name != "64_2")
                {
                    if (transform.parent.name == "basket")
                    {
                        // Items with the prefix "24_" use one fixed pivot; all others pick a pivot
                        // from their rect height.
                        if (name.StartsWith("24_"))
                        {
                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.5f);
                        }
                        else
                        {
                            // Height bands: above 50 and below 80 gives pivot y 1.1, 80 or more
                            // gives 0.8, and 50 or less gives 1.4. For example, a 60-high rect
                            // gets 1.1, a 90-high one 0.8 and a 40-high one 1.4. A pivot y above 1
                            // lies above the rect's top edge, so for the same anchored position
                            // the graphic is drawn lower.
                            if (transform.GetComponent<RectTransform>().rect.height < 80)
                            {
                                if (transform.GetComponent<RectTransform>().rect.height > 50)
                                {
                                    transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.1f);
                                }
                            }
                            if (transform.GetComponent<RectTransform>().rect.height >= 80)
                            {
                                transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.8f);
                            }
                            else if (transform.GetComponent<RectTransform>().rect.height <= 50)
                            {
                                transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.4f);
                            }
                        }
                    }
                }
            }
        }
    }

    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Restores unit scale before the drag proper begins, undoing any shrink left by earlier
        // tweens such as the trash, eat or blend animations.
        transform.localScale = Vector3.one;
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Flag on uiController shared while the item is held. It is cleared again when a pour
        // takes over the item or when the drag ends.
        uiController.isDraging = true;
        // The body stays simulated but fully frozen, with its own collider off, so the held item
        // neither falls nor collides until it is released.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Kills this transform's tweens, including Jump's bounce and the endless float loop that
        // TriggerEnter starts on layer "99".
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // state "get" means a character's hand holds the item; it is set in the hand branch of
        // OnDropColliderAction. Pulling the item out plays one of the owner's clips, chosen by
        // whether the owner sits and which hand has a child.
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

        // Clearing state means the item no longer counts as held, even though owner keeps its
        // value.
        state = null;

        // Hides the s, sp, sw and pao markers that StopMove, CheckTriggerEvent and TriggerEnter
        // show.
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

        // dragEffect stays visible for the drag's duration; OnEndDragAction stops its particles
        // and hides it.
        if (transform.Find("dragEffect"))
        {
            transform.Find("dragEffect").gameObject.SetActive(true);
        }

        if (transform.Find("pao"))
        {
            transform.Find("pao").gameObject.SetActive(false);
        }

        // Stops any pour, drink or blend sound still tied to this item, so it cannot keep looping
        // after the item is picked up.
        if (!String.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Stops the coroutine held in the base-class field ie and runs ieCallBack, so a running
        // sequence completes its bookkeeping before the item moves.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null) ieCallBack();
        }

        // Puts the pivot back at the centre so the item follows the pointer without the offset
        // that the basket pivots from Update add.
        if (transform.GetComponent<RectTransform>().pivot != new Vector2(0.5f, 0.5f))
        {
            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        }
    }

    /// <summary>
    /// Overrides the base per-frame drag handler with no behaviour.
    /// </summary>
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        
    }

    /// <summary>
    /// Starts a pour while this item is held over a cup's CupCol collider, before it is dropped.
    /// The three branches differ in item name, placement, tilt and which water child they fill.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            // Skips entries Unity reports as destroyed.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // Items with the prefix "4_" pour into the cup's first water child.
                if (name.StartsWith("4_") && colls[i].transform.name == "CupCol")
                {
                    // A cup with any active water child is already full, so nothing is poured and
                    // the hover ends here.
                    for (int j = 0; j < colls[i].transform.parent.Find("water").childCount; j++)
                    {
                        if (colls[i].transform.parent.Find("water").GetChild(j).gameObject.activeSelf)
                        {
                            return;
                        }
                    }


                    // Returning right after starting the coroutine matters. The local function
                    // captures the loop variable i itself, and returning stops the loop from
                    // advancing i while the coroutine still reads colls[i] after its waits.
                    StartCoroutine(PourBottle());
                    return;
                    IEnumerator PourBottle()
                    {
                        // The pour ends the drag early. isDraging clears, and this item's drag,
                        // the cup's collider and the cup's own drag are all disabled so that
                        // neither object can move mid-pour; all three are re-enabled after the
                        // 2-second wait.
                        uiController.isDraging = false;
                        drag.enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        DragTool boteelDts =  colls[i].transform.parent.GetComponent<DragTool>();
                        boteelDts.drag.enabled = false;
                        transform.SetParent(cont);
                        // The item is placed 0.6 right and 0.75 up from the cup collider in world
                        // units, so the tilted child "1" lines up over the cup. Cups 5_1, 5_2, 5_3
                        // and those starting "39_" use 0.67 up instead.
                        transform.position = colls[i].transform.position + new Vector3(0.6f, 0.75f, 0);
                        // The callback stores the GUID in currentSound so that the stop after the
                        // wait, or a new drag, can end the sound.
                        Util.PlayMusic("Pouring juice", str => { currentSound = str; });
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(true);
                        // The first water child fills over 2 seconds to match the wait. Cups 5_1
                        // to 5_3 fade its image to opaque; other cups slide it to local origin
                        // from wherever it rests.
                        colls[i].transform.parent.Find("water").GetChild(0).gameObject.SetActive(true);
                        if (colls[i].transform.parent.name == "5_1" || colls[i].transform.parent.name == "5_2" || colls[i].transform.parent.name == "5_3")
                        {
                            colls[i].transform.parent.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                            transform.position = colls[i].transform.position + new Vector3(0.6f, 0.67f, 0);
                        }
                        else if (colls[i].transform.parent.name.StartsWith("39_"))
                        {
                            colls[i].transform.parent.Find("water").GetChild(0).DOLocalMove(new Vector3(0, 0, 0), 2);
                            transform.position = colls[i].transform.position + new Vector3(0.6f, 0.67f, 0);
                        }
                        else
                        {
                            colls[i].transform.parent.Find("water").GetChild(0).DOLocalMove(new Vector3(0, 0, 0), 2);
                        }
                        // Waits out the 2-second fill, then stops the sound, turns child "1"
                        // upright and hides zhuzhu.
                        yield return new WaitForSeconds(2f);
                        if (!String.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(false);
                        boteelDts.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        // Constraints are removed and the collider is turned back on, so the
                        // bottle falls under physics from its pour spot.
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        transform.localScale = Vector3.one;
                        Util.PlaySoundName("Drag2");
                    }
                }
                else if ((name == "47_1" || name == "47_2") && colls[i].transform.name == "CupCol")
                {
                    for (int j = 0; j < colls[i].transform.parent.Find("water").childCount; j++)
                    {
                        if (colls[i].transform.parent.Find("water").GetChild(j).gameObject.activeSelf)
                        {
                            return;
                        }
                    }
                    // Finds which colour this container holds: a child of Color resting exactly at
                    // local origin counts as filled, and the string "null" marks that none was
                    // found. If several children are at origin, the last one wins.
                    string TempJuice = "null";
                    for (int j = 0; j < transform.Find("Color").childCount; j++)
                    {
                        if (transform.Find("Color").GetChild(j).localPosition == new Vector3(0, 0, 0))
                        {
                            TempJuice = transform.Find("Color").GetChild(j).name;
                        }
                    }

                    // An empty container pours nothing and does not lock either object.
                    if (TempJuice == "null")
                    {
                        return;
                    }

                    StartCoroutine(PourColorJuice());
                    return;
                    IEnumerator PourColorJuice()
                    {
                        uiController.isDraging = false;
                        drag.enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        DragTool DtSink = colls[i].transform.parent.GetComponent<DragTool>();
                        DtSink.drag.enabled = false;
                        transform.SetParent(cont);
                        // Offset is 0.7 right and 0.35 up, or 0.42 up for cups whose name starts
                        // "49_". Here the whole item tilts 45 degrees rather than a child.
                        transform.position = colls[i].transform.position + new Vector3(0.7f, 0.35f, 0);
                        if (colls[i].transform.parent.name.StartsWith("49_"))
                        {
                            transform.position = colls[i].transform.position + new Vector3(0.7f, 0.42f, 0);
                        }
                        Util.PlayMusic("Pouring juice", str => { currentSound = str; });
                        transform.DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
                        // The cup's water child named like the colour is shown and filled.
                        // Meanwhile this item's own colour slides down to y -95, so the origin
                        // test above finds nothing next time and the container counts as empty.
                        colls[i].transform.parent.Find("water").Find(TempJuice).gameObject.SetActive(true);
                        if (colls[i].transform.parent.name == "5_1" || colls[i].transform.parent.name == "5_2" || colls[i].transform.parent.name == "5_3")
                        {
                            colls[i].transform.parent.Find("water").Find(TempJuice).GetComponent<Image>().DOFade(1, 2);
                        }
                        else
                        {
                            colls[i].transform.parent.Find("water").Find(TempJuice).DOLocalMove(new Vector3(0, 0, 0), 2);
                        }
                        transform.Find("Color").Find(TempJuice).DOLocalMove(new Vector3(0, -95, 0), 2);
                        // The pour stream is the zhuzhu child with the same colour name, hidden
                        // again after the wait.
                        transform.Find("zhuzhu").Find(TempJuice).gameObject.SetActive(true);
                        yield return new WaitForSeconds(2f);
                        if (!String.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("zhuzhu").Find(TempJuice).gameObject.SetActive(false);
                        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        DtSink.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        transform.localScale = Vector3.one;
                        Util.PlaySoundName("Drag2");
                    }
                }
                else if (name == "61" && colls[i].transform.name == "CupCol")
                {
                    for (int j = 0; j < colls[i].transform.parent.Find("water").childCount; j++)
                    {
                        if (colls[i].transform.parent.Find("water").GetChild(j).gameObject.activeSelf)
                        {
                            return;
                        }
                    }
                    StartCoroutine(PourLemonBottle());
                    return;
                    IEnumerator PourLemonBottle()
                    {
                        uiController.isDraging = false;
                        drag.enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                        DragTool BottleDt = colls[i].transform.parent.GetComponent<DragTool>();
                        BottleDt.drag.enabled = false;
                        transform.SetParent(cont);
                        transform.position = colls[i].transform.position + new Vector3(-0.75f, 0.75f, 0);
                        Util.PlayMusic("Pouring juice", str => { currentSound = str; });
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(true);
                        colls[i].transform.parent.Find("water").Find("lemon").gameObject.SetActive(true);
                        if (colls[i].transform.parent.name == "5_1" || colls[i].transform.parent.name == "5_2" || colls[i].transform.parent.name == "5_3")
                        {
                            colls[i].transform.parent.Find("water").Find("lemon").GetComponent<Image>().DOFade(1, 2);
                        }
                        else {
                            colls[i].transform.parent.Find("water").Find("lemon").DOLocalMove(new Vector3(0, 0, 0), 2);
                        }
                        yield return new WaitForSeconds(2f);
                        if (!String.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
                        transform.Find("zhuzhu").gameObject.SetActive(false);
                        BottleDt.drag.enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        transform.localScale = Vector3.one;
                        Util.PlaySoundName("Drag2");
                    }

                }
            }
        }
    }

    /// <summary>
    /// Leaving a hovered collider stops any looping sound and hides pDrop and Smoke if the item has
    /// them.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (!String.IsNullOrEmpty(currentSound))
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
    /// Runs at drop time over the colliders under the item. Each branch tests both the item (name,
    /// capability flags, children) and the collider's name. A matching branch records the target in
    /// nowCollider for OnEndDragAction to parent into, starts a timed coroutine, or returns to
    /// reject the drop. A rejected drop leaves nowCollider as OnBeginDragAction cleared it, so the
    /// item falls loose. Branch order sets priority: hands, then eating and drinking, containers,
    /// trash, machines and lastly the original parent.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Stops a pour sound that a hover may have left running.
        if (!String.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // Hand drop: applies to items with canHand over a collider named HandL or HandR.
                // The hand's parent carries the DragToolPlayer.
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand holds one item at a time. The previous item moves to the content
                        // with physics restored and its state, owner and target cleared, so it
                        // drops. DragToolDeco uses the field NowCollider for the same role.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform thing = colls[i].transform.GetChild(0);
                            thing.SetParent(cont);
                            if (thing.GetComponent<DragTool>())
                            {
                                DragTool dt = thing.GetComponent<DragTool>();
                                dt.rb.constraints = RigidbodyConstraints2D.None;
                                dt.col.enabled = true;
                                dt.rb.simulated = true;
                                dt.state = null;
                                dt.owner = null;
                                dt.nowCollider = null;
                            }
                            else if (thing.GetComponent<DragToolDeco>())
                            {
                                DragToolDeco dt = thing.GetComponent<DragToolDeco>();
                                dt.rb.constraints = RigidbodyConstraints2D.None;
                                dt.col.enabled = true;
                                dt.rb.simulated = true;
                                dt.state = null;
                                dt.owner = null;
                                dt.NowCollider = null;
                            }
                        }
                        // Marks this item as held. nowCollider is the hand, so OnEndDragAction
                        // parents the item there and offsets it by pos_1. state "get" together
                        // with owner lets OnBeginDragAction pick the release clip later.
                        nowCollider = colls[i].transform;
                        state = "get";
                        player.getObj = transform;
                        owner = player;
                        // The grab clip is chosen by the character's posture and by whether the
                        // other hand is empty; when the other hand already holds something, a
                        // different clip plays. The clip indices belong to the character's spine
                        // rig.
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
                        // Returning here keeps a held item from also matching the Head or
                        // container branches below.
                        return;
                    }
                }
                // Eating or drinking: items with canEat or canDrink dropped on a character's Head.
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        // A container with a water group but no active child is empty, and the
                        // drop is ignored. ii reaches childCount only when the loop finds no
                        // active child.
                        if (transform.Find("water"))
                        {
                            int ii = 0;
                            for (ii = 0; ii < transform.Find("water").childCount; ii++)
                            {
                                if (transform.Find("water").GetChild(ii).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            if (ii == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }
                        // Returns right after starting so that the captured i keeps pointing at
                        // the Head collider throughout the coroutine.
                        StartCoroutine(EatOrDrink());
                        return;
                        IEnumerator EatOrDrink()
                        {
                            // The coroutine runs synchronously up to its first yield, so the item
                            // is placed and locked during the drop call itself. Setting isMiddle
                            // false keeps OnEndDragAction from snapping the item to the Head's
                            // local origin when it parents it there.
                            image.raycastTarget = false;
                            nowCollider = colls[i].transform;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            // The character is locked (drag off, isLocked true) for the whole meal
                            // and released only after its eat animation stops.
                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            player.drag.enabled = false;
                            player.isLocked = true;
                            var pos = Vector3.zero;
                            // pos is the vector from the optional "pos" child to the item, so
                            // placing the item at head + pos lands that child on the Head
                            // collider. For example, a pos child 0.3 below centre gives pos (0,
                            // 0.3), putting the centre 0.3 above the head. A sitting character
                            // without BabySpine lowers this by 0.15; a character with BabySpine on
                            // its Anim child raises it by 0.18.
                            if (transform.Find("pos"))
                            {
                                pos = transform.position - transform.Find("pos").position;
                            }
                            if (player.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                pos += new Vector3(0, -0.15f, 0);
                            }

                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                pos += new Vector3(0, 0.18f, 0);
                            }
                            
                            transform.position = colls[i].transform.position + pos;
                            // Physics, collider and dragging are all turned off, so the item stays
                            // at the head while the animation runs.
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;

                            player.PlayEatAnim();
                            // Sound: solid food (canEat with no water group) plays eat_cream;
                            // anything with water, and drink-only items, play Drink2.
                            if (canEat)
                            {
                                if (!transform.Find("water"))
                                {
                                    Util.PlayMusic("eat_cream", str => { currentSound = str; });
                                }
                                else
                                {
                                    Util.PlayMusic("Drink2", str => { currentSound = str; });
                                }
                            }
                            else
                            {
                                Util.PlayMusic("Drink2", str => { currentSound = str; });
                            }
                            // Each active water child drains over 2 s and is then hidden, one
                            // after another, so a container with two active layers takes 4 s.
                            // canEat items and 5_1 to 5_3 fade the image out; 8_ and 49_ slide it
                            // to y -150; 42_ fades it and its first child; all others slide it to
                            // y -80.
                            if (transform.Find("water"))
                            {
                                for (int ii = 0; ii < transform.Find("water").childCount; ii++)
                                {
                                    if (transform.Find("water").GetChild(ii).gameObject.activeSelf)
                                    {
                                        if (canEat)
                                        {
                                            transform.Find("water").GetChild(ii).GetComponent<Image>().DOFade(0, 2);
                                        }
                                        else if (transform.name == "5_1" || transform.name == "5_2" || transform.name == "5_3")
                                        {
                                            transform.Find("water").GetChild(ii).GetComponent<Image>().DOFade(0, 2);
                                        }
                                        else if (transform.name.StartsWith("8_") || transform.name.StartsWith("49_"))
                                        {
                                            transform.Find("water").GetChild(ii).DOLocalMove(new Vector3(0, -150, 0), 2);
                                        }
                                        else if (transform.name.StartsWith("42_"))
                                        {
                                            transform.Find("water").GetChild(ii).GetComponent<Image>().DOFade(0, 2);
                                            transform.Find("water").GetChild(ii).GetChild(0).GetComponent<Image>().DOFade(0, 2);
                                        }
                                        else
                                        {
                                            transform.Find("water").GetChild(ii).DOLocalMove(new Vector3(0, -80, 0), 2);
                                        }
                                        yield return new WaitForSeconds(2f);
                                        transform.Find("water").GetChild(ii).gameObject.SetActive(false);
                                    }
                                }
                            }
                            else if (canEat)
                            {
                                // Food without water shrinks to zero over 2 s. Only when the tween
                                // completes is the saved flag written false, so Start will not
                                // call LoadPosition for this item afterwards.
                                transform.DOScale(0, 2).OnComplete(() => SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false));
                            }
                            // canEat or canDrink is true here, so this condition reduces to "no
                            // water group". The water loop has already waited, so only the other
                            // cases need this 2 s pause.
                            if (!(canEat && transform.Find("water")) && !(canDrink && transform.Find("water")))
                            {
                                yield return new WaitForSeconds(2f);
                            }
                            // Stops the eat animation and the sound, then unlocks the character
                            // and re-enables the Head collider.
                            player.PlayEatAnim(false);
                            if (!String.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            player.drag.enabled = true;
                            player.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

                            // Eaten food returns 6 s later to its original parent and local
                            // position, at full scale, frozen and not simulated, which puts it
                            // back on its starting slot.
                            if (canEat && !transform.Find("water"))
                            {
                                yield return new WaitForSeconds(6f);
                                transform.SetParent(preParent);
                                transform.localPosition = preLocalPositon;
                                transform.localScale = Vector3.one;
                                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                transform.GetComponent<Rigidbody2D>().simulated = false;
                                drag.enabled = true;
                            }
                            else
                            {
                                // Containers go back into the content as loose objects. The body
                                // is made kinematic and left unsimulated for one frame, then
                                // switched to dynamic and simulated with its collider on, so it
                                // falls from the head position.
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
                                // After 6 s, 8_ items refill their first water child at origin,
                                // and 42_ items reshow it and fade it and its child back in over
                                // 0.5 s. Other containers stay empty.
                                if (transform.name.StartsWith("8_"))
                                {
                                    yield return new WaitForSeconds(6f);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                    transform.Find("water").GetChild(0).localPosition = new Vector3(0, 0, 0);
                                }
                                if (transform.name.StartsWith("42_"))
                                {
                                    yield return new WaitForSeconds(6f);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 0.5f);
                                    transform.Find("water").GetChild(0).GetChild(0).GetComponent<Image>().DOFade(1, 0.5f);
                                }
                            }
                        }
                    }
                }
                // Items with the prefix "16_" hold two liquid layers and can be drunk only when
                // the second water child and zhuzhu are both active.
                if (name.StartsWith("16_"))
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (!transform.Find("water").GetChild(1).gameObject.activeSelf)
                        {
                            return;
                        }
                        if (!transform.Find("zhuzhu").gameObject.activeSelf)
                        {
                            return;
                        }
                        StartCoroutine(DrinkTwoLayers());
                        return;
                        // Same placement, locking and release as EatOrDrink, but the sound is
                        // always Drink2 and both layers drain together to y -85 over 2 s.
                        IEnumerator DrinkTwoLayers()
                        {
                            image.raycastTarget = false;
                            nowCollider = colls[i].transform;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            player.drag.enabled = false;
                            player.isLocked = true;
                            var pos = Vector3.zero;
                            if (transform.Find("pos"))
                            {
                                pos = transform.position - transform.Find("pos").position;
                            }
                            if (player.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                pos += new Vector3(0, -0.15f, 0);
                            }

                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                pos += new Vector3(0, 0.18f, 0);
                            }
                            transform.position = colls[i].transform.position + pos;
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;

                            player.PlayEatAnim();
                            Util.PlayMusic("Drink2", str => { currentSound = str; });
                            if (transform.Find("water"))
                            {
                                for (int p = 0; p < transform.Find("water").childCount; p++)
                                {
                                    transform.Find("water").GetChild(0).DOLocalMove(new Vector3(0, -85, 0), 2);
                                    transform.Find("water").GetChild(1).DOLocalMove(new Vector3(0, -85, 0), 2);
                                }
                            }
                            yield return new WaitForSeconds(2f);
                            transform.Find("water").GetChild(0).gameObject.SetActive(false);
                            transform.Find("water").GetChild(1).gameObject.SetActive(false);
                            player.PlayEatAnim(false);
                            if (!String.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            player.drag.enabled = true;
                            player.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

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
                            // Six seconds after release, both layers are put back at origin and
                            // shown again, so the item can be drunk once more.
                            yield return new WaitForSeconds(6f);
                            transform.Find("water").GetChild(0).localPosition = new Vector3(0, 0, 0);
                            transform.Find("water").GetChild(1).localPosition = new Vector3(0, 0, 0);
                            transform.Find("water").GetChild(0).gameObject.SetActive(true);
                            transform.Find("water").GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
                // An item carrying a non-empty plate1 dropped on a Head: the first plated child is
                // eaten, not the item itself.
                if (transform.Find("plate1"))
                {
                    if (transform.Find("plate1").childCount != 0)
                    {
                        if (colls[i].transform.name == "Head")
                        {
                            StartCoroutine(EatFromPlate());
                            return;
                            IEnumerator EatFromPlate()
                            {
                                image.raycastTarget = false;
                                // Both the item and the plated child stop receiving raycasts
                                // during the meal.
                                transform.Find("plate1").GetChild(0).GetComponent<Image>().raycastTarget = false;
                                nowCollider = colls[i].transform;
                                isMiddle = false;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                                var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.drag.enabled = false;
                                player.isLocked = true;
                                var pos = Vector3.zero;
                                // The offset uses the plated child's "pos" marker, with the same
                                // sitting and baby corrections as above.
                                if (transform.Find("plate1").GetChild(0).Find("pos"))
                                {
                                    pos = transform.Find("plate1").GetChild(0).position - transform.Find("plate1").GetChild(0).Find("pos").position;
                                }
                                if (player.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                                {
                                    pos += new Vector3(0, -0.15f, 0);
                                }

                                if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                                {
                                    pos += new Vector3(0, 0.18f, 0);
                                }
                                transform.position = colls[i].transform.position + pos;
                                rb.simulated = false;
                                col.enabled = false;
                                drag.enabled = false;

                                player.PlayEatAnim();
                                Util.PlayMusic("eat_cream", str => { currentSound = str; });

                                // The plated child shrinks to zero. The flag written on completion
                                // is keyed by this item's own name + "_drag".
                                transform.Find("plate1").GetChild(0).DOScale(0, 2).OnComplete(() => SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false));


                                yield return new WaitForSeconds(2f);
                                player.PlayEatAnim(false);
                                if (!String.IsNullOrEmpty(currentSound))
                                {
                                    AudioManager.Instance.StopMusicByGUID(currentSound);
                                    currentSound = null;
                                }

                                player.drag.enabled = true;
                                player.isLocked = false;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;

                                drag.enabled = true;
                                transform.Find("plate1").GetChild(0).GetComponent<Image>().raycastTarget = false;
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

                                // The plated child's own body is frozen and unsimulated so it
                                // stays on the plate while the item falls. Six seconds later it is
                                // scaled back to 1 and can be clicked again.
                                transform.Find("plate1").GetChild(0).GetComponent<Rigidbody2D>().simulated = false;
                                transform.Find("plate1").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                yield return new WaitForSeconds(6f);
                                transform.Find("plate1").GetChild(0).localScale = new Vector3(1, 1, 1);
                                transform.Find("plate1").GetChild(0).GetComponent<Image>().raycastTarget = true;

                            }
                        }
                    }
                }
                // Basket drop for items that are not baskets themselves and not one of the listed
                // names. A "basket" accepts up to 5 children, and a full one returns so the item
                // falls loose. The pivot is set here by the same rule as Update, so it applies
                // from the moment of the drop.
                if (!transform.Find("basket"))
                {
                    if (!transform.Find("YellowBasket"))
                    {
                        if (name != "52_4" && name != "52_5" && name != "52_6" && name != "52_7" && name != "52_8" && name != "52_9" && name != "66_1" && name != "66_2" && name != "64_1" && name != "64_2")
                        {
                            if (colls[i].transform.name == "basket")
                            {
                                if (colls[i].transform.childCount < 5)
                                {
                                    if (name.StartsWith("24_"))
                                    {
                                        transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.5f);
                                    }
                                    else
                                    {
                                        if (transform.GetComponent<RectTransform>().rect.height < 80)
                                        {
                                            if (transform.GetComponent<RectTransform>().rect.height > 50)
                                            {
                                                transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.1f);
                                            }
                                        }
                                        if (transform.GetComponent<RectTransform>().rect.height >= 80)
                                        {
                                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.8f);
                                        }
                                        else if (transform.GetComponent<RectTransform>().rect.height <= 50)
                                        {
                                            transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1.4f);
                                        }
                                    }
                                    nowCollider = colls[i].transform;
                                    break;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                if (!transform.Find("basket"))
                {
                    if (!transform.Find("YellowBasket"))
                    {
                        if (name != "52_4" && name != "52_5" && name != "52_6" && name != "52_7" && name != "52_8" && name != "52_9" && name != "66_1" && name != "66_2" && name != "64_1" && name != "64_2")
                        {
                            // A "YellowBasket" holds up to 3 children and changes no pivot.
                            if (colls[i].transform.name == "YellowBasket")
                            {
                                if (colls[i].transform.childCount < 3)
                                {
                                    nowCollider = colls[i].transform;
                                    break;
                                }
                                else
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
                // 58_1 and 58_2 fit only into an empty OutdoorBasket or OutdoorBasket_1.
                // Simulation is turned back on 0.5 s later, after OnEndDragAction has switched it
                // off, so the item settles in the basket under physics.
                if (name == "58_1" || name == "58_2")
                {
                    if (colls[i].transform.name == "OutdoorBasket" || colls[i].transform.name == "OutdoorBasket_1")
                    {
                        if (colls[i].transform.childCount == 0)
                        {
                            nowCollider = colls[i].transform;
                            StartCoroutine(EnableSimulationLater());
                            return;
                            IEnumerator EnableSimulationLater()
                            {
                                yield return new WaitForSeconds(0.5f);
                                rb.simulated = true;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // Trash: items without plate or plate1 shrink to zero over 2 s with dragging off,
                // and the flag is written false on completion. Items with either plate reject the
                // drop instead.
                if (colls[i].transform.name == "trash")
                {
                    if (!transform.Find("plate") && !transform.Find("plate1"))
                    {
                        // canHand is switched off for the duration of the shrink and switched back
                        // on afterwards only if it was on before.
                        if (canHand)
                        {
                            Trash = true;
                            transform.GetComponent<DragToolLevel52>().canHand = false;
                        }
                        else
                        {
                            Trash = false;
                        }
                        drag.enabled = false;
                        nowCollider = colls[i].transform;
                        transform.DOScale(0, 2).OnComplete(() =>
                        {
                            SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);
                            if (Trash)
                            {
                                transform.GetComponent<DragToolLevel52>().canHand = true;
                            }
                        });
                        Util.PlaySoundName("Open trash bin");
                    }
                    else
                    {
                        return;
                    }
                }
                // Food onto a plate: a plate whose parent's name starts with 52_ takes at most 3
                // children; other plates take any number.
                if (canEat)
                {
                    if (colls[i].transform.name == "plate")
                    {
                        if (colls[i].transform.parent.name.StartsWith("52_"))
                        {
                            if (colls[i].transform.childCount < 3)
                            {
                                nowCollider = colls[i].transform;
                                break;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            nowCollider = colls[i].transform;
                            break;
                        }
                    }
                }
                // 53_1 and 53_2 go only onto an empty plate1.
                if (name == "53_1" || name == "53_2")
                {
                    if (colls[i].transform.name == "plate1")
                    {
                        if (colls[i].transform.childCount == 0)
                        {
                            nowCollider = colls[i].transform;
                            break;
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // Items with a CupCol child are cups. They are filled at a machine's
                // JuiceChooseRoom or LemonRoom slot, and each slot takes one cup.
                if (transform.Find("CupCol"))
                {
                    if (colls[i].transform.name == "JuiceChooseRoom")
                    {
                        // An occupied slot rejects the cup. A cup that already has active water
                        // returns after nowCollider is set, so it still parents into the slot but
                        // is not filled again.
                        if (colls[i].transform.childCount == 0)
                        {
                            nowCollider = colls[i].transform;
                        }
                        else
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
                        // No return follows here, so the loop goes on to later colliders. The
                        // coroutine reads colls[i] only before its first yield. After the wait it
                        // reaches the machine through transform.parent.parent, which is the
                        // machine once the cup sits in the slot.
                        StartCoroutine(PourChosenJuice());
                        // Fills one layer for each of Choose 1_1, 1_2 and 1_3 whose first child is
                        // active. The machine shows Color 1, 2 or 3, and the cup fills strawberry,
                        // watermelon or lemon respectively. The fill fades in for 5_1 to 5_3 and
                        // slides to origin otherwise, so several active entries fill several
                        // layers at once.
                        IEnumerator PourChosenJuice()
                        {
                            if (colls[i].transform.parent.Find("Choose").Find("1_1").GetChild(0).gameObject.activeSelf)
                            {
                                colls[i].transform.parent.Find("Color").Find("1").gameObject.SetActive(true);
                                if (transform.name == "5_1" || transform.name == "5_2" || transform.name == "5_3")
                                {
                                    transform.Find("water").Find("strawberry").gameObject.SetActive(true);
                                    transform.Find("water").Find("strawberry").GetComponent<Image>().DOFade(1, 2);
                                }
                                else
                                {
                                    transform.Find("water").Find("strawberry").gameObject.SetActive(true);
                                    transform.Find("water").Find("strawberry").DOLocalMove(new Vector3(0, 0, 0), 2);
                                }
                            }
                            if (colls[i].transform.parent.Find("Choose").Find("1_2").GetChild(0).gameObject.activeSelf)
                            {
                                colls[i].transform.parent.Find("Color").Find("2").gameObject.SetActive(true);

                                if (transform.name == "5_1" || transform.name == "5_2" || transform.name == "5_3")
                                {
                                    transform.Find("water").Find("watermelon").gameObject.SetActive(true);
                                    transform.Find("water").Find("watermelon").GetComponent<Image>().DOFade(1, 2);
                                }
                                else
                                {
                                    transform.Find("water").Find("watermelon").gameObject.SetActive(true);
                                    transform.Find("water").Find("watermelon").DOLocalMove(new Vector3(0, 0, 0), 2);
                                }
                            }
                            if (colls[i].transform.parent.Find("Choose").Find("1_3").GetChild(0).gameObject.activeSelf)
                            {
                                colls[i].transform.parent.Find("Color").Find("3").gameObject.SetActive(true);
                                if (transform.name == "5_1" || transform.name == "5_2" || transform.name == "5_3")
                                {
                                    transform.Find("water").Find("lemon").gameObject.SetActive(true);
                                    transform.Find("water").Find("lemon").GetComponent<Image>().DOFade(1, 2);
                                }
                                else
                                {
                                    transform.Find("water").Find("lemon").gameObject.SetActive(true);
                                    transform.Find("water").Find("lemon").DOLocalMove(new Vector3(0, 0, 0), 2);
                                }
                            }

                            // Dragging is off for the 2 s pour; afterwards the sound stops and the
                            // machine's three colour markers are hidden again.
                            drag.enabled = false;
                            Util.PlayMusic("Pouring juice", str => { currentSound = str; });
                            yield return new WaitForSeconds(2f);
                            if (!String.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            drag.enabled = true;
                            transform.parent.parent.Find("Color").Find("1").gameObject.SetActive(false);
                            transform.parent.parent.Find("Color").Find("2").gameObject.SetActive(false);
                            transform.parent.parent.Find("Color").Find("3").gameObject.SetActive(false);
                        }
                    }
                    // LemonRoom follows the same slot and full-cup rules. The cup fills its lemon
                    // layer, the machine shows zhuzhu during the pour, and canHand stays off until
                    // the pour ends.
                    if (colls[i].transform.name == "LemonRoom")
                    {
                        if (colls[i].transform.childCount == 0)
                        {
                            nowCollider = colls[i].transform;
                        }
                        else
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
                        StartCoroutine(PourLemon());
                        IEnumerator PourLemon()
                        {
                            transform.GetComponent<DragToolLevel52>().canHand = false;
                            colls[i].transform.parent.Find("zhuzhu").gameObject.SetActive(true);

                            if (transform.name == "5_1" || transform.name == "5_2" || transform.name == "5_3")
                            {
                                transform.Find("water").Find("lemon").gameObject.SetActive(true);
                                transform.Find("water").Find("lemon").GetComponent<Image>().DOFade(1, 2);
                            }
                            else
                            {
                                transform.Find("water").Find("lemon").gameObject.SetActive(true);
                                transform.Find("water").Find("lemon").DOLocalMove(new Vector3(0, 0, 0), 2);
                            }
                            drag.enabled = false;
                            Util.PlayMusic("Pouring juice", str => { currentSound = str; });
                            yield return new WaitForSeconds(2f);
                            if (!String.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            drag.enabled = true;
                            transform.parent.parent.Find("zhuzhu").gameObject.SetActive(false);
                            transform.GetComponent<DragToolLevel52>().canHand = true;
                        }
                    }
                }
                // Fruit item (prefix 44_) dropped into a JuiceRoom. If any of the machine's Color
                // children already sits at local origin, the machine counts as holding juice and
                // the drop is ignored.
                if (name.StartsWith("44_") && colls[i].transform.name == "JuiceRoom")
                {
                    for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                    {
                        if (colls[i].transform.parent.Find("Color").GetChild(k).localPosition == new Vector3(0, 0, 0))
                        {
                            return;
                        }
                    }

                    StartCoroutine(BlendJuice());
                    // Blends without a return, so later colliders are still examined. The fruit
                    // becomes the room's target and shrinks from 0.7 scale to 0 over 2 s, while
                    // the machine's drag and the JuiceRoom collider are off.
                    IEnumerator BlendJuice()
                    {
                        transform.GetComponent<DragToolLevel52>().canHand = false;
                        nowCollider = colls[i].transform;
                        drag.enabled = false;
                        transform.localScale = new Vector3(0.7f, 0.7f, 1);
                        transform.DOScale(0, 2);
                        colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;

                        // The fruit's name picks one colour to slide to origin (filled), and every
                        // other colour is set to y -95 (empty). For example, 44_4 picks orange,
                        // and names not listed pick lemon.
                        if (name == "44_1" || name == "44_9")
                        {
                            colls[i].transform.parent.Find("Color").Find("apple").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "apple")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_4" || name == "44_11")
                        {
                            colls[i].transform.parent.Find("Color").Find("orange").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "orange")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_2" || name == "44_10")
                        {
                            colls[i].transform.parent.Find("Color").Find("pear").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "pear")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_6" || name == "44_12")
                        {
                            colls[i].transform.parent.Find("Color").Find("strawberry").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "strawberry")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_5" || name == "44_3" || name == "44_13")
                        {
                            colls[i].transform.parent.Find("Color").Find("watermelon").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "watermelon")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_8" || name == "44_14")
                        {
                            colls[i].transform.parent.Find("Color").Find("banana").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "banana")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_7")
                        {
                            colls[i].transform.parent.Find("Color").Find("grape").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "grape")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else if (name == "44_15")
                        {
                            colls[i].transform.parent.Find("Color").Find("pineapple").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "pineapple")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        else
                        {
                            colls[i].transform.parent.Find("Color").Find("lemon").DOLocalMove(new Vector3(0, 0, 0), 2);
                            for (int k = 0; k < colls[i].transform.parent.Find("Color").childCount; k++)
                            {
                                if (colls[i].transform.parent.Find("Color").GetChild(k).name != "lemon")
                                {
                                    colls[i].transform.parent.Find("Color").GetChild(k).localPosition = new Vector3(0, -95, 0);
                                }
                            }
                        }
                        // Shakes the machine for 2 s with strength 5, vibrato 10 and randomness
                        // 90, matching the blender sound's wait.
                        colls[i].transform.parent.DOShakePosition(2, 5, 10, 90);

                        Util.PlayMusic("Food blender running", str => { currentSound = str; });
                        yield return new WaitForSeconds(2f);
                        if (!String.IsNullOrEmpty(currentSound))
                        {
                            AudioManager.Instance.StopMusicByGUID(currentSound);
                            currentSound = null;
                        }
                        // Re-enables the room collider and the machine's drag through the fruit's
                        // parent chain, which expects the fruit to be under the JuiceRoom by now.
                        // Six seconds later the fruit returns to its shelf slot, frozen and
                        // unsimulated.
                        transform.GetComponent<DragToolLevel52>().canHand = true;
                        transform.parent.GetComponent<BoxCollider2D>().enabled = true;
                        transform.parent.parent.GetComponent<UGUIDrag>().enabled = true;
                        yield return new WaitForSeconds(6f);
                        transform.SetParent(transform.GetComponent<DragToolLevel52>().preParent);
                        transform.localPosition = transform.GetComponent<DragToolLevel52>().preLocalPositon;
                        transform.localScale = Vector3.one;
                        transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                        transform.GetComponent<Rigidbody2D>().simulated = false;
                        drag.enabled = true;
                    }
                }

                // Dropping back onto the original parent is accepted last. OnEndDragAction then
                // restores the saved local position and sibling index.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Finishes a drop. SendEvt and CheckRateUs run first, then simulation is turned off and the
    /// item goes either into nowCollider or loose into the content.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();

        uiController.isDraging = false;
        rb.simulated = false;
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // isMiddle, true unless a drop coroutine cleared it, centres the item in its new
            // parent. A held item is also shifted by minus its pos_1 child's local position so
            // that child sits on the hand: pos_1 at (10, -20) gives local position (-10, 20).
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;

                if (state == "get")
                {
                    if (transform.Find("pos_1"))
                    {
                        transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                    }
                }

            }
            // Returning to preParent overrides the centring with the original slot, including
            // sibling order.
            if (nowCollider == preParent)
            {
                transform.localPosition = transform.GetComponent<DragToolLevel52>().preLocalPositon;
                int index = transform.GetComponent<DragToolLevel52>().preSiblingIndex;
                transform.SetSiblingIndex(index);
            }
            // CheckTriggerEvent and SaveChildrenPosition run only when the item landed in a
            // target, not on a loose drop.
            CheckTriggerEvent();
            SaveChildrenPosition();
        }
        else
        {
            // Loose drop: the item goes back into the content at sibling index -2 with physics and
            // collider on. Every Rigidbody2D in the item, its own included, is limited to no
            // rotation.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (var i in transform.GetComponentsInChildren<Rigidbody2D>())
            {
                i.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // Clamps x between the world positions of checkL and checkR so a loose item cannot
            // fall outside that span; y is left to physics.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y,
                    transform.position.z);
            }

            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y,
                    transform.position.z);
            }
        }
        // Stops the drag particles and hides dragEffect, which OnBeginDragAction showed.
        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        // Resets for the next drag: nowCollider goes back to null and isMiddle back to true.
        nowCollider = null;
        isMiddle = true;
    }


    /// <summary>
    /// Called when the falling item touches a trigger. colLayer is the trigger's layer string,
    /// checked against this item's accepted layers.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            // An item whose layers do not match lands on layer "99" and floats. It is parented to
            // the trigger's parent, stopped and given the water effect and an sw overlay, then
            // bobs 20 units down and back every 2 s until OnBeginDragAction kills the tween. Other
            // non-matching layers do nothing.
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
                    // Without an sw child, one is cloned from uiController's template and sized to
                    // the item: its part "1" is 20 wider and half as high, and its line is 10
                    // wider. For example, a 100×60 item gets a 120×30 part and a 110-wide line.
                    var asw = Instantiate(uiController.transform.Find("sw").gameObject);
                    asw.gameObject.name = "sw";
                    asw.transform.SetParent(transform);
                    asw.transform.localScale = Vector3.one;
                    asw.transform.localEulerAngles = Vector3.zero;
                    asw.transform.localPosition = Vector3.zero;
                    asw.gameObject.SetActive(true);
                    asw.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    asw.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);

                    asw.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            return;
        }
        // Accepted layer: the item lands on the trigger's parent at unit scale, then runs the
        // trigger event, stops, bounces and saves in that order.
        transform.localScale = new Vector3(1, 1, 1);
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
        SaveChildrenPosition();
    }

    /// <summary>
    /// Ends motion: UI layer, zero velocity, all constraints frozen and collider off, so the body
    /// stays where it landed; shows s if present.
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

    void Jump()
    {
        if (isJump) return;
        // Clamps before bouncing. World y below -4.6 goes to -4.5. Inside content, local y below
        // -430 goes to -430, x in (1320, 1490] snaps left to 1320, and x in (1490, 1625] snaps
        // right to 1625; for example, 1400 becomes 1320 and 1500 becomes 1625.
        if (transform.position.y < -4.6f) transform.SetPosY(-4.5f);
        if (transform.parent == cont && transform.localPosition.y < -430) transform.SetLocalPosY(-430);
        if (transform.parent == cont && transform.localPosition.x > 1320 && transform.localPosition.x <= 1490) transform.SetLocalPosX(1320);
        if (transform.parent == cont && transform.localPosition.x > 1490 && transform.localPosition.x <= 1625) transform.SetLocalPosX(1625);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Relative bounce: up 45 in 0.2 s, then down 45, up 15 and down 15 at 0.15 s each, ending
        // where it started.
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

    /// <summary>
    /// Deletes the saved entry under the path key from GetPreKey, clears msg and nowParent, and
    /// re-enables dragging.
    /// </summary>
    public override void ResetPosition()
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds and caches a key from the names on the path up to the ancestor named Content. For
    /// example, item 52_1 under basket under Shelf under Content gives "Shelf/basket/52_1". The
    /// walk stops after 20 levels; if Content is not reached, or there is no parent, the current
    /// preKey is returned and nothing is cached.
    /// </summary>
    string GetPreKey()
    {
        if (!String.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
    
        string key = gameObject.name;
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
    /// Hides pDrop, then examines the parent of the given trigger, or of the item itself when none
    /// is given: item 101 under xue shows sp.
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }
        Transform tranParent = tran == null ? transform.parent : tran.parent;
        if (name == "101" && tranParent.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Waits 0.2 s, then turns physics off for items whose parent is a basket, YellowBasket, plate
    /// or plate1, so reloaded items stay in their container instead of falling out.
    /// </summary>
    IEnumerator DisableSimulationInContainer()
    {
        yield return new WaitForSeconds(0.2f);

        if (transform.parent.name == "basket" || transform.parent.name == "YellowBasket" || transform.parent.name == "plate" || transform.parent.name == "plate1")
        {
            GetComponent<Rigidbody2D>().simulated = false;
        }
    }
}
