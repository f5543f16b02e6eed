/*
 * A draggable level item that responds to the UGUIDrag events it subscribes to in Awake. When a
 * drag begins, the item detaches from whatever held it. When it is dropped, OnDropColliderAction
 * tests the colliders under it and picks one target: a character's hand, a character's head for
 * eating, drinking or wearing, a wood, stick, snack or photo slot, or its home parent.
 * OnEndDragAction then parents the item to the chosen nowCollider, or lets it fall into the scroll
 * content as a physics body. nowCollider, isMiddle, state and owner carry the result from the drop
 * handler to the end handler and to the next drag. Saved positions go into SQLite under a key
 * built from the item's path below "Content".
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
public class DragToolLevel9 : DragTool
{
    private bool isDraw;
    /// <summary>
    /// Guards Jump so that only one bounce tween chain runs at a time; the last tween in the chain
    /// clears it, and so does OnBeginDragAction.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// GUID of the looping sound that Util.PlayMusic reports through its callback; each place that
    /// stops it also sets it back to null, so an empty value means nothing is playing.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Scroll content that loose items fall into; items knocked out of a hand or off a head are
    /// also parented here.
    /// </summary>
    private Transform cont;
    /// <summary>
    /// Holds the scroll view; its ScrollRect is switched off while an accessory is attached to a
    /// head.
    /// </summary>
    private Transform cont2;
    private Transform cont3;
    private string[] msg;
    /// <summary>
    /// Set by SavePosition and cleared by ResetPosition.
    /// </summary>
    private Transform nowParent;
    /// <summary>
    /// Cached SQLite key for this item, filled on the first GetPreKey call.
    /// </summary>
    private string preKey;
    /// <summary>
    /// Path of the current parent below "Content", with a trailing slash, written into the saved
    /// record by SavePosition.
    /// </summary>
    string parentKey;
    bool IsSaoMiao;
    /// <summary>
    /// Caches the components and the home placement (parent, local position, sibling index) that
    /// LoadPosition later restores. It then wires every drag callback to this component.
    /// </summary>
    void Awake()
    {
        // ColLayers is a comma-separated list, so "A,B" becomes the two entries "A" and "B".
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // These three values are captured once, before any drag, so LoadPosition always returns
        // the item to its scene-authored spot.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // Both paths must exist when Awake runs, because reading .transform after a failed
        // GameObject.Find throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }
    /// <summary>
    /// Looks up the UIController that later handlers read for isDraging, AppId and the
    /// checkL/checkR bounds. PreLoadPosition does nothing here, so LoadPosition simply snaps the
    /// item back to the placement cached in Awake.
    /// </summary>
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        PreLoadPosition();
        LoadPosition();
    }

    void Update()
    {

    }

    /// <summary>
    /// Restores full scale before the drag starts, so an item left shrunk, for example by the
    /// DOScale(0) in the eating coroutine, is picked up at normal size.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Freezes and unhooks the item for dragging: the body is frozen, its collider is turned off so
    /// it does not push other bodies while carried, and it moves to DragLayer. If a character was
    /// holding it, the character plays a release animation. State and owner are cleared so that the
    /// coming drop decides afresh.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // state is "get" only while the item sits in a character's hand, as set in
        // OnDropColliderAction. The animation index depends on whether the owner is sitting and on
        // how many children each hand holds right now. When several conditions match, every
        // matching PlayAnim call runs in order.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handL.childCount == 0)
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
        // Cleared here so that OnEndDragAction's pos_1 offset only applies if this drop lands in a
        // hand again.
        state = null;
        // Each child is optional, since Find returns null when it is absent; the drag effect is
        // shown and the resting markers are hidden.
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
        // Stops any eating or drinking loop still playing from an earlier drop.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Stops the coroutine stored in ie and runs its paired ieCallBack, so an interrupted
        // sequence still gets its completion step.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }
        transform.GetComponent<DragTool>().owner = null;
    }
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {

    }

    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (var i = 0; i < colls.Length; i++)
        {
            var go = colls[i] ? colls[i].transform.parent.gameObject : null;
        }
    }

    /// <summary>
    /// When the item leaves a hovered collider, its sound stops and the optional pDrop and Smoke
    /// children are hidden.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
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

    /// <summary>
    /// Walks the colliders under the drop point in array order, and the first rule that matches
    /// returns, so the order of the checks sets precedence: hand (if canHand), head for eating or
    /// drinking, head for a "22" accessory, wood, stick, snack, photo, then home parent. If nothing
    /// matches, or a rule refuses with an early return, nowCollider stays null and OnEndDragAction
    /// drops the item into the scroll content.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (var i = 0; i < colls.Length; i++)
        {
            // Null entries are skipped.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (canHand)
                {
                    // A character whose parent is "Content1" refuses the item; the early return
                    // leaves nowCollider null.
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand holds at most one item: an item already in it is moved to the
                        // content with its physics re-enabled and its links cleared. DragTool and
                        // DragToolCloth are handled separately, and the cloth variant exposes
                        // NowCollider instead of nowCollider.
                        if (colls[i].transform.childCount == 1)
                        {
                            var tempGo = colls[i].transform.GetChild(0);
                            tempGo.SetParent(cont);
                            if (tempGo.GetComponent<DragTool>())
                            {
                                var tempDt = tempGo.GetComponent<DragTool>();
                                tempDt.rb.constraints = RigidbodyConstraints2D.None;
                                tempDt.col.enabled = true;
                                tempDt.rb.simulated = true;
                                tempDt.state = null;
                                tempDt.owner = null;
                                tempDt.nowCollider = null;
                            }
                            else if (tempGo.GetComponent<DragToolCloth>())
                            {
                                var tempDt = tempGo.GetComponent<DragToolCloth>();
                                tempDt.rb.constraints = RigidbodyConstraints2D.None;
                                tempDt.col.enabled = true;
                                tempDt.rb.simulated = true;
                                tempDt.state = null;
                                tempDt.owner = null;
                                tempDt.NowCollider = null;
                            }
                        }
                        // The hand becomes the parent at end drag, and state "get" plus the owner
                        // link let OnBeginDragAction play the release animation later. Example: a
                        // sitting player takes the item in HandL while HandR is empty, which plays
                        // 15; with HandR occupied it plays 17. Standing, the same cases play 11
                        // and 13.
                        nowCollider = colls[i].transform;
                        state = "get";
                        player.getObj = transform;
                        owner = player;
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
                // Eating and drinking target only the Head collider. Characters under "Content1"
                // and characters whose Anim child carries a BabySpine refuse the item.
                if (canEat || canDrink)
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
                        // The local coroutine reads colls[i] through its closure across yields.
                        // Returning right after StartCoroutine ends the loop, so i keeps its value
                        // for the coroutine's whole run.
                        StartCoroutine(YourCoroutineMethod());
                        IEnumerator YourCoroutineMethod()
                        {
                            image.raycastTarget = false;
                            // This runs synchronously inside StartCoroutine, before the end-drag
                            // handler. nowCollider = cont sends the item to the content, and
                            // isMiddle = false keeps the world position set below instead of
                            // zeroing it.
                            nowCollider = cont;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            player.drag.enabled = false;
                            player.isLocked = true;
                            // offset lines the optional "pos" child up with the head. Example: pos
                            // sits 0.3 below the item's centre, so offset is (0, 0.3, 0) and pos
                            // lands on the head. A sitting player shifts it 0.2 lower, to (0, 0.1,
                            // 0).
                            var offset = Vector3.zero;
                            if (transform.Find("pos"))
                            {
                                offset = transform.position - transform.Find("pos").position;
                            }
                            if (player.state == "sit")
                            {
                                offset += new Vector3(0, -0.2f, 0);
                            }
                            transform.position = colls[i].transform.position + offset;
                            // Physics, collider and dragging stay off for the whole animation, and
                            // the character is locked so it cannot be dragged away mid-bite.
                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;

                            player.PlayEmoji(0, true);
                            colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
                            // With canEat and no "water" child, the item plays the eating sound
                            // and shrinks to zero over 2s. With "water", every active water child
                            // fades over 2s and is hidden after 1s, one after another.
                            if (canEat)
                            {
                                if (!transform.Find("water"))
                                {
                                    Util.PlayMusic("eat_cream", (str) => currentSound = str);
                                }
                                else
                                {
                                    Util.PlayMusic("Drink2", (str) => currentSound = str);
                                }
                                if (transform.Find("water"))
                                {
                                    for (var waterIndex = 0; waterIndex < transform.Find("water").childCount; waterIndex++)
                                    {
                                        if (transform.Find("water").GetChild(waterIndex).gameObject.activeSelf)
                                        {
                                            Util.PlayMusic("Drink2", (str) => currentSound = str);
                                            transform.Find("water").GetChild(waterIndex).GetComponent<Image>().DOFade(0, 2);
                                            yield return new WaitForSeconds(1f);
                                            transform.Find("water").GetChild(waterIndex).gameObject.SetActive(false);
                                            if (!string.IsNullOrEmpty(currentSound))
                                            {
                                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                                currentSound = null;
                                            }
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
                                // Drinking only (canDrink without canEat) empties only the first
                                // active water child. It fades over 2s, is hidden after a 2s wait,
                                // and then the loop breaks, so each drop drinks one portion.
                                Util.PlayMusic("Drink2", (str) => currentSound = str);
                                if (transform.Find("water"))
                                {
                                    for (var waterIndex = 0; waterIndex < transform.Find("water").childCount; waterIndex++)
                                    {
                                        if (transform.Find("water").GetChild(waterIndex).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(waterIndex).GetComponent<Image>().DOFade(0, 2);
                                            yield return new WaitForSeconds(2f);
                                            transform.Find("water").GetChild(waterIndex).gameObject.SetActive(false);
                                            break;
                                        }
                                    }
                                }

                            }
                            // The extra 2s lets the tweens finish before the sound stops and the
                            // character is unlocked and its head collider re-enabled.
                            yield return new WaitForSeconds(2f);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            player.PlayEatAnim(false);
                            player.drag.enabled = true;
                            player.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            // Food that was eaten whole (canEat with no water) other than an item
                            // named "9" returns home at once through ResetPosition and
                            // LoadPosition, with scale zero from the tween. Its scale is restored
                            // to one after 10 seconds. An item named "9" skips this and stays
                            // where it is at scale zero.
                            if (canEat && !transform.Find("water"))
                            {
                                if (transform.name != "9")
                                {
                                    ResetPosition();
                                    LoadPosition();
                                    // For "9_1" and "9_2", the "1_1" and "1_2" children are hidden
                                    // and set to a 0.1 scale when the item goes home.
                                    if (transform.name == "9_1" || transform.name == "9_2")
                                    {
                                        transform.Find("1_1").gameObject.SetActive(false);
                                        transform.Find("1_2").gameObject.SetActive(false);
                                        transform.Find("1_1").localScale = new Vector3(0.1f, 0.1f, 1);
                                        transform.Find("1_2").localScale = new Vector3(0.1f, 0.1f, 1);
                                    }
                                    yield return new WaitForSeconds(10f);
                                    transform.localScale = Vector3.one;
                                    if (transform.name == "69")
                                    {
                                        yield return new WaitForSeconds(10f);
                                        if (transform.Find("water"))
                                        {
                                            transform.Find("water").GetComponent<Image>().color = Color.white;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Drinks and water items go back into the content as draggable
                                // physics objects; the body becomes dynamic only after one frame
                                // has passed.
                                drag.enabled = true;
                                transform.SetParent(cont.transform);
                                transform.SetSiblingIndex(-1);
                                rb.bodyType = RigidbodyType2D.Kinematic;
                                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                                rb.constraints = RigidbodyConstraints2D.None;
                                rb.simulated = true;
                                rb.simulated = false;

                                yield return null;
                                rb.bodyType = RigidbodyType2D.Dynamic;
                                rb.constraints = RigidbodyConstraints2D.None;
                                rb.simulated = true;
                                col.enabled = true;
                                Util.PlaySoundName("Drag2");
                            }
                        }
                        return;
                    }
                }
                // The length check comes first because Substring(0, 2) throws on names shorter
                // than two characters.
                if (gameObject.name.Length >= 2)
                {
                    if (gameObject.name.Substring(0, 2) == "22")
                    {
                        if (colls[i].transform.name == "Head")
                        {
                            StartCoroutine(YourCoroutineMethod());
                            // Attaches an accessory to the head. Everything before the final yield
                            // runs synchronously inside StartCoroutine, so the ScrollRect and the
                            // character's drag are disabled and re-enabled within this same call.
                            IEnumerator YourCoroutineMethod()
                            {
                                // An accessory already on the head (its first child) is knocked
                                // off. It is placed 1 unit to the right, its physics and dragging
                                // are re-enabled, and it moves to the content.
                                if (colls[i].transform.childCount != 0)
                                {
                                    colls[i].transform.GetChild(0).gameObject.SetActive(true);
                                    colls[i].transform.GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                                    colls[i].transform.GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                                    colls[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                                    colls[i].transform.GetChild(0).GetComponent<Image>().raycastTarget = true;
                                    colls[i].transform.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                                    colls[i].transform.GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1f;
                                    colls[i].transform.GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                                    colls[i].transform.GetChild(0).SetParent(cont);
                                }

                                // The head becomes the end-drag parent. isMiddle is still true, so
                                // OnEndDragAction then zeroes the item's local position on the
                                // head.
                                nowCollider = colls[i].transform;
                                col.enabled = false;
                                GetComponent<Rigidbody2D>().gravityScale = 0;
                                drag.enabled = false;
                                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                                rb.simulated = false;
                                uiController.isDraging = false;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                                cont3.GetComponent<ScrollRect>().enabled = false;
                                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                                GetComponent<Rigidbody2D>().gravityScale = 0;
                                transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                                GetComponent<Rigidbody2D>().gravityScale = 1;

                                Util.PlaySoundName("eye wink");
                                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                                // Names 22_2 to 22_7 each load a sprite into bone slot 0 of the
                                // character's spine model and hide the dropped item. Any other
                                // "22" item stays attached to the head as a child.
                                if (transform.name == "22_2")
                                {

                                    // The callback may run later, but colls[i] still resolves,
                                    // because the handler returns at once and i never changes. A
                                    // null sprite leaves the model as it was.
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level9/Texture/CreatePerson/hat/9.png", delegate (Sprite sprite)
                                    {
                                        if (sprite != null)
                                        {
                                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                            player.modelSpine.ChangeBone(0, sprite);
                                            player.modelSpine.SetEnable(0, true);
                                        }
                                    }, 9);
                                    transform.gameObject.SetActive(false);
                                }
                                if (transform.name == "22_3")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level9/Texture/CreatePerson/hairpin/20.png", delegate (Sprite sprite)
                                    {
                                        if (sprite != null)
                                        {
                                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                            player.modelSpine.ChangeBone(0, sprite);
                                            player.modelSpine.SetEnable(0, true);
                                        }
                                    }, 9);
                                    transform.gameObject.SetActive(false);
                                }
                                if (transform.name == "22_4")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level9/Texture/CreatePerson/hairpin/18.png", delegate (Sprite sprite)
                                    {
                                        if (sprite != null)
                                        {
                                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                            player.modelSpine.ChangeBone(0, sprite);
                                            player.modelSpine.SetEnable(0, true);
                                        }
                                    }, 9);
                                    transform.gameObject.SetActive(false);
                                }
                                if (transform.name == "22_5")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level9/Texture/CreatePerson/hairpin/13.png", delegate (Sprite sprite)
                                    {
                                        if (sprite != null)
                                        {
                                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                            player.modelSpine.ChangeBone(0, sprite);
                                            player.modelSpine.SetEnable(0, true);
                                        }
                                    }, 9);
                                    transform.gameObject.SetActive(false);
                                }
                                if (transform.name == "22_6")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level9/Texture/CreatePerson/hairpin/19.png", delegate (Sprite sprite)
                                    {
                                        if (sprite != null)
                                        {
                                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                            player.modelSpine.ChangeBone(0, sprite);
                                            player.modelSpine.SetEnable(0, true);
                                        }
                                    }, 9);
                                    transform.gameObject.SetActive(false);
                                }
                                if (transform.name == "22_7")
                                {
                                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level9/Texture/CreatePerson/hat/10.png", delegate (Sprite sprite)
                                    {
                                        if (sprite != null)
                                        {
                                            var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                            player.modelSpine.ChangeBone(0, sprite);
                                            player.modelSpine.SetEnable(0, true);
                                        }
                                    }, 9);
                                    transform.gameObject.SetActive(false);
                                }

                                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                                cont3.GetComponent<ScrollRect>().enabled = true;
                                yield return new WaitForSeconds(0.001f);
                            }
                            return;
                        }
                    }
                }
                // Items "11" and "11_1" fit a wood slot only while it is empty; an occupied slot
                // refuses them.
                if (colls[i].transform.gameObject.name == "wood" || colls[i].transform.gameObject.name == "wood_1")
                {
                    if (gameObject.name == "11" || gameObject.name == "11_1")
                    {
                        if (colls[i].transform.childCount != 0)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                // Items whose names start with "56" or "57" fit an empty stick slot; the length
                // check guards Substring.
                if (colls[i].transform.gameObject.name == "Stick" || colls[i].transform.gameObject.name == "Stick_1" ||
                    colls[i].transform.gameObject.name == "Stick_2" ||
                    colls[i].transform.gameObject.name == "Stick_3")
                {
                    if (gameObject.name.Length >= 2)
                    {
                        if (gameObject.name.Substring(0, 2) == "56" || gameObject.name.Substring(0, 2) == "57")
                        {
                            if (colls[i].transform.childCount != 0)
                            {
                                return;
                            }
                            nowCollider = colls[i].transform;
                            return;
                        }
                    }
                }
                // Snack accepts any item that reaches this check.
                if (colls[i].transform.gameObject.name == "Snack")
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                // Photo slots are matched by the first five characters of the collider name, and
                // only items starting with "59" fit, and only while the slot is empty.
                if (colls[i].transform.name.Length >= 5)
                {
                    if (colls[i].transform.name.Substring(0, 5) == "Photo")
                    {
                        if (gameObject.name.Length >= 2)
                        {
                            if (gameObject.name.Substring(0, 2) == "59")
                            {
                                if (colls[i].transform.childCount != 0)
                                {
                                    return;
                                }
                                Util.PlaySoundName("crave");
                                nowCollider = colls[i].transform;
                                return;
                            }
                        }
                    }
                }

                // Dropping the item back on its home parent lets OnEndDragAction send it home
                // through ResetPosition and LoadPosition.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }


    }

    /// <summary>
    /// Consumes the target chosen during the drop. With a target, the item is parented to it and
    /// centred when isMiddle is set. With no target, it falls into the scroll content as a physics
    /// body, clamped between checkL and checkR. Both paths finish by clearing nowCollider and
    /// restoring isMiddle.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {

        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        Util.PlaySoundName("Drag2");
        uiController.isDraging = false;
        // Physics stays off while the item rests on a target; only the no-target branch turns it
        // back on.
        rb.simulated = false;
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                // A held item is offset by the negated local position of its "pos_1" child.
                // Example: pos_1 at (20, -10) puts the item at (-20, 10), so pos_1 sits on the
                // hand's origin.
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }
            // Returning home deletes the saved record and restores the placement cached in Awake.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }
            CheckTriggerEvent();
        }
        else
        {
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            // The loop variable hides the col field. Every Rigidbody2D on the item and its
            // children gets FreezeRotation, so the item falls without spinning.
            foreach (var col in transform.GetComponentsInChildren<Rigidbody2D>())
            {
                col.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // Keeps the dropped item horizontally inside the play area. Example: an x left of
            // checkL.x becomes checkL.x, and y and z are kept.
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
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }

            transform.Find("dragEffect").gameObject.SetActive(false);
        }
        // Reset for the next drag, so the isMiddle = false set by the eating branch affects one
        // drop only.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Ignores layers that CheckLayerRight rejects. Otherwise the item joins the parent of the
    /// touched transform, fires its trigger event, stops, and bounces.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            return;
        }

        transform.SetParent(tran.parent);

        // At this point tran.parent equals the new parent, so CheckTriggerEvent tests the same
        // parent either way.
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }
    /// <summary>
    /// Brings a falling item to rest: it moves back to the UI layer, its velocity is zeroed, it is
    /// fully frozen, and its collider is turned off so it no longer collides. The optional "s"
    /// child is shown.
    /// </summary>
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
    }
    /// <summary>
    /// Plays a small bounce of +45, -45, +15 and -15 in relative local y. The moves cancel out, so
    /// the item ends at its starting local height. Before bouncing, a world y below -4.3 is lifted
    /// to -4.2, and inside "Content" a local y below -430 is raised to -430.
    /// </summary>
    void Jump()
    {
        if (isJump)
        {
            return;
        }
        if (transform.position.y < -4.3)
        {
            transform.SetPosY(-4.2f);
        }

        if (transform.parent.name == "Content")
        {
            if (transform.localPosition.y < -430)
            {
                transform.SetLocalPosY(-430);
            }
        }
        transform.localScale = new Vector3(1, 1, 1);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Each tween starts from the previous one's OnComplete, and isJump clears only after the
        // fourth, so a second TriggerEnter during the bounce does not start another chain.
        transform.DOLocalMoveY(45, 0.2f).SetRelative().OnComplete(delegate ()
        {
            transform.DOLocalMoveY(-45, 0.15f).SetRelative().OnComplete(delegate ()
           {
               transform.DOLocalMoveY(15, 0.15f).SetRelative().OnComplete(delegate ()
                  {
                      transform.DOLocalMoveY(-15, 0.15f).SetRelative().OnComplete(delegate ()
                    {
                        isJump = false;
                    });
                  });
           });
        });
    }

    /// <summary>
    /// Deletes this item's saved record for the current AppId and re-enables dragging; it does not
    /// move the item.
    /// </summary>
    public override void ResetPosition()
    {
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }
    /// <summary>
    /// Builds the key from the item's name and its ancestors up to, but not including, "Content",
    /// walking at most 20 levels. Example: item "5" under "Shelf" under "Content" gives "Shelf/5".
    /// The key is cached, so it reflects where the item sat at the first call. If "Content" is not
    /// reached, or there is no parent, preKey is returned unchanged.
    /// </summary>
    string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        var key = gameObject.name;
        var tempParent = transform.parent;
        if (tempParent)
        {
            for (var i = 0; i < 20; i++)
            {
                if (tempParent.name != "Content")
                {
                    key = tempParent.name + "/" + key;
                    tempParent = tempParent.parent;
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
    /// Stores "parentKey,x,y,z,siblingIndex" under GetPreKey. Example: parent "Shelf" under
    /// "Content" at local (10, 20, 0), sibling 3, gives "Shelf/,10,20,0,3". If "Content" is not
    /// found within 20 levels, parentKey keeps its earlier value. When isReset is set, the record
    /// just written is deleted again and the flag is cleared.
    /// </summary>
    public override void SavePosition()
    {
        var tempParent = transform.parent;
        string key = "";
        var tempParent2 = transform.parent;
        for (var i = 0; i < 20; i++)
        {
            if (tempParent2.name != "Content")
            {
                key = tempParent2.name + "/" + key;
                tempParent2 = tempParent2.parent;
            }
            else
            {
                parentKey = key;
                break;
            }
        }
        var pos = transform.localPosition;
        var strs = new string[]{
            parentKey,
            pos.x.ToString(), pos.y.ToString(), pos.z.ToString(), transform.GetSiblingIndex().ToString()
        };
        var str = string.Join(",", strs);
        SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), str);
        nowParent = tempParent;
        if (isReset)
        {
            ResetPosition();
            isReset = false;
        }
    }
    public override void PreLoadPosition()
    {
    }
    /// <summary>
    /// Restores the home parent, local position and sibling index captured in Awake; it does not
    /// read the saved SQLite record.
    /// </summary>
    public override void LoadPosition()
    {
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }
    /// <summary>
    /// Hides the drop markers. An item named "101" whose parent (or tran's parent, when one is
    /// given) is named "xue" shows its "sp" child; this Find has no null check, so an item "101"
    /// needs that child.
    /// </summary>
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
        var parent = tran == null ? transform.parent : tran.parent;
        if (transform.name == "101")
        {
            if (parent.name == "xue")
            {
                transform.Find("sp").gameObject.SetActive(true);
            }
        }
    }
}
