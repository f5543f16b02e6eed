/*
 * Runs one draggable scene item. Awake wires its own handlers into the UGUIDrag events, and those
 * handlers react when the item is picked up, hovered over colliders, dropped or released. The drop
 * handler picks a target transform and stores it in nowCollider. OnEndDragAction then parents the
 * item under that target, or, when there is none, drops it into the scroll content as a falling
 * physics body kept between uiController.checkL and checkR. Dropping on a character's hand makes
 * the item held ("get" state with an owner), and dropping on a Head can start eat or drink
 * coroutines that lock the character for a while. TriggerEnter handles physics contacts by layer,
 * and SavePosition/ResetPosition write or delete a comma-joined record in SQLite under a key built
 * from the item's path below the object named Content.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Subclass of DragTool that uses inherited members (drag, rb, col, image, state, owner,
/// nowCollider, isMiddle, canHand, canEat, canDrink, preParent and others) and chooses its
/// behaviour by comparing the GameObject's name or name prefix against fixed strings.
/// </summary>
public class DragToolLevel1 : DragTool
{
    private bool isDraw = false;
    /// <summary>
    /// Guard for Jump so a second bounce cannot start while one is playing. The last tween callback
    /// clears it, and so does OnBeginDragAction, because DOKill there stops that callback from ever
    /// running.
    /// </summary>
    private bool isJump = false;
    /// <summary>
    /// GUID that Util.PlayMusic hands back for the eat or drink sound. Every handler that stops it
    /// also sets it back to null, so a non-empty value means a sound is still playing.
    /// </summary>
    public string currentSound = null;
    /// <summary>
    /// GUID of the sound started when item "115" is picked up. Only OnEndDragAction stops it.
    /// </summary>
    public string currentSound1 = null;
    /// <summary>
    /// The scroll view's Content transform. Items go here when they have no other target or when a
    /// coroutine releases them.
    /// </summary>
    private Transform cont = null;
    private Transform cont2 = null;
    private Transform cont3 = null;
    private string[] msg = null;
    /// <summary>
    /// Parent recorded by the last SavePosition call, cleared again by ResetPosition.
    /// </summary>
    private Transform nowParent;
    /// <summary>
    /// Cached storage key. Once it is non-empty GetPreKey returns it unchanged, so the key reflects
    /// where the item sat on the first call.
    /// </summary>
    private string preKey;
    /// <summary>
    /// Slash-joined parent path below Content, rebuilt by SavePosition and stored as the first
    /// field of the saved record.
    /// </summary>
    private string parentKey;
    private bool IsSaoMiao = false;

    /// <summary>
    /// Caches components and takes a snapshot of the authored parent, local position and sibling
    /// index. LoadPosition later restores exactly this snapshot.
    /// </summary>
    void Awake()
    {
        // Splits the comma-separated ColLayers string into an array, for example "3,99" becomes
        // {"3","99"}.
        ColLayer = ColLayers.Split(",".ToCharArray());

        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        preParent = this.transform.parent;
        preLocalPositon = this.transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        // Both scene paths must exist. GameObject.Find returns null for a missing path, and
        // reading .transform on that null throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;
        // Subscribes once here, so the handlers fire for the whole lifetime of the component.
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
        // uiController is only assigned here, after Awake. Drag and trigger handlers use it, so
        // they depend on Start having run first.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // PreLoadPosition is empty, so LoadPosition puts the item back at its Awake snapshot.
        // Nothing written by SavePosition is read back in this class.
        PreLoadPosition();
        LoadPosition();
    }



    private void pricessworld()
    {
        int index = 111;
        if (index == 1)
        {
        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
        else if (index == 2)
        {

        }
    }

    void Update()
    {

    }


    /// <summary>
    /// Runs before the drag starts. It resets the scale, and when "16_2" is grabbed while its
    /// sibling "16_3" has its first child turned to world rotation (0,0,20), it tweens that child
    /// back to zero over 0.3 s. Unity's Vector3 == compares with a small tolerance, not bit for
    /// bit.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        if (this.transform.name == "16_2" && transform.parent.Find("16_3") && transform.parent.Find("16_3").GetChild(0).eulerAngles == new Vector3(0, 0, 20))
        {
            transform.parent.Find("16_3").GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }
    }

    /// <summary>
    /// Puts the item into dragging mode. It suspends collisions, releases it from any holder, hides
    /// its resting indicators, stops sounds and coroutines, and undoes per-item poses applied when
    /// it was held or placed.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        // Freezing the body and disabling the collider lets the item follow the pointer without
        // being pushed by other bodies. The body stays simulated.
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        // DOKill below stops every tween on this transform, including the endless bob from
        // TriggerEnter and an unfinished Jump chain. Resetting isJump first keeps Jump usable
        // after that chain is killed.
        isJump = false;
        transform.DOKill();

        nowCollider = null;

        

        // 保险措施
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1f, 1f, 1f);
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // The item was held by a character, so the owner plays a clip chosen by whether it is
        // sitting and by how many children each hand has.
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
        // Clears the held state. owner is left set and is only replaced when the item is dropped
        // on a hand again.
        state = null;
        // Each child is optional: Find returns null when it is missing and the block is skipped.
        // The resting markers "s", "sp", "sw" and "pao" are hidden and "dragEffect" is shown until
        // OnEndDragAction hides it again.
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

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        
        // Stops the inherited coroutine ie and then invokes ieCallBack when one is set.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }

        // These name-specific resets undo the child rotations and offsets that hand drops or
        // resting poses applied, so each item starts every drag in a neutral pose.
        if (transform.name == "16_3")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }

        if (transform.name == "32") //箱子
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            transform.GetChild(1).gameObject.SetActive(true);
        }
        
        // The GUID arrives through the callback and is stored in currentSound1, which
        // OnEndDragAction uses to stop the sound.
        if (transform.name == "115")
        {
            transform.Find("Pen").gameObject.SetActive(true);

            Util.PlayMusic("Butter spray", (str) =>
            {
                currentSound1 = str;
            },1);
        }

        if (transform.name == "56") //玩偶
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(0).localPosition = new Vector3(0f, 0, 0);
        }
        if (transform.name == "24")
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(1).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.GetChild(1).localPosition = new Vector3(0f, 0, 0);
        }
        // Because && binds tighter than ||, each length check pairs with its own Substring test.
        // The length guard keeps a one-character name from throwing. For example "17_1" matches on
        // "17" and its first child goes back to the origin.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "16" || transform.name.Length >= 2 && transform.name.Substring(0, 2) == "17" ||
            transform.name.Length >= 2 && transform.name.Substring(0, 2) == "47" || transform.name.Length >= 2 && transform.name.Substring(0, 2) == "71" || transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69")
        {
            transform.GetChild(0).localPosition = new Vector3(0f, 0f, 0f);
        }
        // Restores the small idle pose of the "18" items: child scale 0.5 and a 100×100 rect. Head
        // drops enlarge these to 200×200.
        if (transform.name == "18" || transform.name == "18_1" || transform.name == "18_2")
        {
            transform.GetChild(0).localPosition = new Vector3(0f, 0f, 0f);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector3(100f, 100f);
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }
    
    /// <summary>
    /// Only item "32" reacts while hovering, and only over a collider named "Green". The first
    /// match starts a two-second sequence and stops the scan.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject && this.transform.name == "32" && colls[i].transform.name == "Green")
            {
                // The local coroutine captures the loop variable i. It stays pointing at the
                // matched collider because the method returns right after StartCoroutine, so the
                // loop never advances.
                IEnumerator IE()
                {
                    Util.PlaySoundName("watering plant");
                    col.enabled = false;
                    rb.gravityScale = 0;
                    rb.constraints = RigidbodyConstraints2D.FreezeAll;
                    rb.simulated = false;
                    uiController.isDraging = false;
                    // Turning off both this drag and the target's collider keeps a second hover
                    // from starting the sequence again while it runs.
                    drag.enabled = false;
                    colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                    
                    this.transform.SetParent(cont);
                    // Places the item 0.5 world units right of the target and 1.2 above it.
                    // Sibling "1_1" is shown for two seconds.
                    this.transform.position = colls[i].transform.position + new Vector3(0.5f, 1.2f, 0);
                    colls[i].transform.parent.Find("1_1").gameObject.SetActive(true);
                    yield return new WaitForSeconds(2f);
                    colls[i].transform.parent.Find("1_1").gameObject.SetActive(false);
                    if (!string.IsNullOrEmpty(currentSound))
                    {
                        AudioManager.Instance.StopMusicByGUID(currentSound);
                        currentSound = null;
                    }
                    this.transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -45), 0.3f);
                    this.transform.GetChild(1).gameObject.SetActive(false);
                    
                    // Afterwards the item is tilted to its resting -45° pose, moved 1 unit right
                    // of and 0.5 below the target, and given back gravity, collisions and dragging
                    // so it falls.
                    this.transform.position = colls[i].transform.position + new Vector3(1, -0.5f, 0);
                    colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                    rb.gravityScale = 1;
                    rb.constraints = RigidbodyConstraints2D.None;
                    rb.simulated = true;
                    col.enabled = true;
                    image.raycastTarget = true;
                    drag.enabled = true;
                    transform.localScale = Vector3.one;
                    
                    col.enabled = true;
                    Util.PlaySoundName("Drag2");
                }
                StartCoroutine(IE());
                return;
            }
        }
    }

    /// <summary>
    /// Leaving a hovered collider stops the eat or drink sound and hides the "pDrop" and "Smoke"
    /// children.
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
    /// Scans the colliders under the drop in array order to pick a target. Rules that end with
    /// return decide the result at once. Rules that only assign nowCollider let later colliders
    /// overwrite it. OnEndDragAction parents the item onto whatever is left in nowCollider.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {

        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR") 
                    {
                        // Characters whose grandparent is named "Content1" are skipped. The method
                        // returns with no target, so the item falls loose.
                        if (colls[i].transform.parent.parent.name == "Content1") return;

                        // Item "56" gets a different child angle and offset for each hand.
                        // OnBeginDragAction zeroes them again.
                        if (transform.name == "56" && colls[i].transform.name == "HandL") //玩偶
                        {
                            transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 80);
                            transform.GetChild(0).localPosition = new Vector3(30f, -35f, 0);
                        }
                        else if (transform.name == "56" && colls[i].transform.name == "HandR")
                        {
                            transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);
                            transform.GetChild(0).localPosition = new Vector3(-50f, -50f, 0);
                        }

                        if (transform.name == "24" && colls[i].transform.name == "HandL")
                        {
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 180, 0), 0.1f);
                            transform.GetChild(1).DOLocalRotate(new Vector3(0, 180, 0), 0.1f);
                            transform.GetChild(1).localPosition = new Vector3(-10f, 0f, 0);
                        }
                        
                        // For the prefixed items, HandL moves the first child to +10 on x and
                        // HandR moves it to -10.
                        if (transform.name.Length>=2&&transform.name.Substring(0, 2) == "16" || transform.name.Length>=2&&transform.name.Substring(0, 2) == "17" ||
                            transform.name.Length>=2&&transform.name.Substring(0, 2) == "47" || transform.name.Length>=2&&transform.name.Substring(0, 2) == "71" || transform.name.Length>=2&&transform.name.Substring(0, 2) == "69")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                transform.GetChild(0).localPosition = new Vector3(10f, 0f, 0f);
                            }
                        }
                        if (transform.name.Length>=2&&transform.name.Substring(0, 2) == "16" || transform.name.Length>=2&&transform.name.Substring(0, 2) == "17" ||
                            transform.name.Length>=2&&transform.name.Substring(0, 2) == "47" || transform.name.Length>=2&&transform.name.Substring(0, 2) == "71" || transform.name.Length>=2&&transform.name.Substring(0, 2) == "69")
                        {
                            if (colls[i].transform.name == "HandR")
                            {
                                transform.GetChild(0).localPosition = new Vector3(-10f, 0f, 0f);
                            }
                        }
                        
                        DragToolPlayer d = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // If the hand already holds an object, that object is moved into cont with
                        // physics and collider re-enabled and its held state cleared, so it falls
                        // out. DragTool and DragToolCloth expose the target field under different
                        // names, so each is cleared separately.
                        if (colls[i].transform.childCount == 1) // 手里有东西
                        {
                            Transform cld = colls[i].transform.GetChild(0);
                            cld.SetParent(cont); // 去掉当前手里的东西
                            
                            if (cld.GetComponent<DragTool>())
                            {
                                var a = cld.GetComponent<DragTool>();
                                a.rb.constraints = RigidbodyConstraints2D.None;
                                a.col.enabled = true;
                                a.rb.simulated = true;
                                a.state = null;
                                a.owner = null;
                                a.nowCollider = null;
                            }
                            else if (cld.GetComponent<DragToolCloth>())
                            {
                                var a = cld.GetComponent<DragToolCloth>();
                                a.rb.constraints = RigidbodyConstraints2D.None;
                                a.col.enabled = true;
                                a.rb.simulated = true;
                                a.state = null;
                                a.owner = null;
                                a.NowCollider = null;
                            }
                        }

                        // The hand becomes the drop target and the item is marked as held by this
                        // character.
                        nowCollider = colls[i].transform;
                        state = "get";
                        d.getObj = this.transform;
                        owner = d;
                        
                        // The clip depends on posture, the receiving hand and whether the other
                        // hand is busy. For example, standing with the item dropped on HandL while
                        // HandR holds something plays 13, and with HandR empty it plays 11.
                        if (d.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (d.handR.childCount == 0)
                                {
                                    d.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    d.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (d.handL.childCount == 0)
                                {
                                    d.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    d.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (d.handR.childCount == 0)
                                {
                                    d.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    d.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (d.handL.childCount == 0)
                                {
                                    d.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    d.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        // Once a hand takes the item, no other collider in the list is considered.
                        return;
                    }
                }
                
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        // Heads whose "Anim" child carries BabySpine do not eat or drink.
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>()) return;
                        // An item with a "water" child needs at least one active child. j only
                        // reaches childCount when none is active. For example, three inactive
                        // children leave j at 3, and the method returns with no target.
                        if (transform.Find("water"))
                        {
                            int j = 0;
                            for (; j < transform.Find("water").childCount; j++)
                            {
                                if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                {
                                    break;
                                }
                            }
                            if (j == transform.Find("water").childCount)
                            {
                                return;
                            }

                        }
                        // Code before the first yield runs synchronously inside StartCoroutine, so
                        // nowCollider and isMiddle are already set when the drag-end handling
                        // runs.
                        IEnumerator IE()
                        {
                            image.raycastTarget = false;
                            // Targeting cont with isMiddle false makes OnEndDragAction reparent
                            // while keeping world position, so the placement computed below
                            // survives.
                            nowCollider = cont;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            
                            DragToolPlayer d = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            // Locks the character and disables its head collider for the whole
                            // meal so it cannot be dragged or fed twice. Both are re-enabled after
                            // the wait.
                            d.drag.enabled = false;
                            d.isLocked = true;
                            Vector3 offset = Vector3.zero;
                            // The offset moves the item so its "pos" child lands on the head.
                            // Sitting lowers it another 0.15. For example, with the item at (2,1),
                            // "pos" at (2.3,0.8) and the head at (0,3), the item goes to
                            // (-0.3,3.2), or to (-0.3,3.05) when sitting.
                            if (transform.Find("pos")) // 调整位置
                            {
                                offset = transform.position - transform.Find("pos").position;
                            }
                            
                            if (d.state == "sit")
                            {
                                offset += new Vector3(0, -0.15f, 0);
                            }
                            transform.position = colls[i].transform.position + offset;

                            rb.simulated = false;
                            col.enabled = false;
                            drag.enabled = false;
                            
                            colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0);
                            colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
                            
                            // Eating fades the "water" image, or shrinks the whole item to zero,
                            // over two seconds.
                            if (canEat)
                            {
                                Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
                                
                                if (transform.Find("water"))
                                {
                                    transform.Find("water").GetComponent<Image>().DOFade(0f, 2f);
                                }
                                else
                                {
                                    transform.DOScale(0, 2f);
                                }
                            }
                            else
                            {
                                if(transform.name != "22" && transform.name != "23")
                                    Util.PlayMusic("Drink2", (str) => { currentSound = str; });
                                else
                                    Util.PlayMusic("eat_cream", (str) => { currentSound = str; });

                                // Drinking empties the active "water" children one after another.
                                // Each fades for a second and is then deactivated, so two active
                                // layers add two seconds before the common wait.
                                if (transform.Find("water"))
                                {
                                    for (int j = 0; j < transform.Find("water").childCount; j++)
                                    {
                                        if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0f, 2f);
                                            yield return new WaitForSeconds(1f);
                                            transform.Find("water").GetChild(j).gameObject.SetActive(false);
                                        }
                                    }

                                }
                            }

                            yield return new WaitForSeconds(2f);
                            
                            d.PlayEatAnim(false);
                            
                            // Stops the sound and releases the lock taken at the start of the
                            // coroutine.
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            d.drag.enabled = true;
                            d.isLocked = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            image.raycastTarget = true;
                            
                            // An eaten item has its saved key deleted and returns to its Awake
                            // snapshot, still scaled to zero. Ten seconds later its scale and
                            // water colour are restored, making it visible again.
                            if (canEat)
                            {
                                ResetPosition();
                                LoadPosition();
                                yield return new WaitForSeconds(10f);
                                transform.localScale = Vector3.one;
                                if (transform.Find("water"))
                                {
                                    transform.Find("water").GetComponent<Image>().color = Color.white;

                                }
                            }
                            else
                            {
                                // A drunk item is put back into cont as a dynamic, unconstrained
                                // body with its collider on, so it falls like a released item.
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

                                // After ten seconds the first water layer is reactivated and fades
                                // back in over two seconds, refilling the item.
                                if (transform.Find("water"))
                                {
                                    yield return new WaitForSeconds(10f);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1f, 2f);
                                }
                            }
                        }
                        StartCoroutine(IE());
                        return;
                    }
                }

                // Item "7" targets "BookRoom" but does not return, so later colliders can still
                // override the choice.
                if (transform.name == "7") //书架
                {
                    if (colls[i].transform.name == "BookRoom")
                    {
                        nowCollider = colls[i].transform;
                    }
                }
                // Names starting with "69" or "71" fit any of the five PenBox slots. An occupied
                // slot returns with no target instead of stacking.
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "69" || transform.name.Length >= 2 && transform.name.Substring(0, 2) == "71")
                {
                    if (colls[i].transform.name == "PenBox" || colls[i].transform.name == "PenBox_1" || colls[i].transform.name == "PenBox_2"
                        || colls[i].transform.name == "PenBox_3" || colls[i].transform.name == "PenBox_4")
                    {
                        if (colls[i].transform.childCount != 0) return;
                        nowCollider = colls[i].transform;
                    }
                }
                
                // Item "58" dropped on "Basket" targets the basket right away. The coroutine then
                // moves the basket -400, +150 and -150 (a net change of -400), moves the item back
                // into cont with physics, and finally sets the basket to local (22,0,0).
                if (transform.name == "58" && colls[i].transform.name == "Basket")
                {
                    
                    IEnumerator IE()
                    {
                        Util.PlaySoundName("xiu");
                        nowCollider = colls[i].transform;
                        drag.enabled = false;
                        colls[i].transform.DOLocalMoveY(-400f, 0.8f).SetRelative().SetLoops(0, LoopType.Yoyo).SetEase(Ease.InOutSine);
                        yield return new WaitForSeconds(0.8f);
                        
                        Util.PlaySoundName("Drag2");
                        colls[i].transform.DOLocalMoveY(150f, 0.5f).SetRelative().SetLoops(0, LoopType.Yoyo).SetEase(Ease.InOutSine);
                        yield return new WaitForSeconds(0.5f);
                        colls[i].transform.DOLocalMoveY(-150f, 0.3f).SetRelative().SetLoops(0, LoopType.Yoyo).SetEase(Ease.InOutSine);
                        yield return new WaitForSeconds(0.3f);
                        Util.PlaySoundName("Drag2");
                        transform.SetParent(cont);
                        drag.enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        
                        yield return new WaitForSeconds(0.01f);
                        colls[i].transform.localPosition = new Vector3(22f, 0, 0);
                    }

                    StartCoroutine(IE());
                    return;
                }
                
                //成人头发
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    // Adult character heads accept hair items named with the "18" prefix. If the
                    // mask slot already holds an item, that item is re-enabled as a draggable
                    // physics body, placed 1 unit right of the head and moved into cont before the
                    // new one takes its place.
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    if (colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").childCount  != 0)
                    {
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask").GetChild(0).SetParent(cont);
                    }
                    // The mask becomes the target. The child offset of 57 and the 200×200 rect
                    // give the worn pose, and Jump and OnBeginDragAction undo it.
                    nowCollider = colls[i].transform.parent.Find("Anim/SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0/upface/mask");
                    this.transform.GetChild(0).localPosition = new Vector3(57f, 0f, 0f);
                    this.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                    this.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200f, 200f);
                    return;
                }
                
                //模特头发
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    // Same swap for BabySpine heads, using the "face/mouth" slot with the child
                    // kept centred.
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").childCount  != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth").GetChild(0).SetParent(cont);
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face/mouth");
                    this.transform.GetChild(0).localPosition = new Vector3(0f, 0f, 0f);
                    this.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                    this.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200f, 200f);
                    return;
                }
                
                if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    // KidSpine heads use one level deeper: the mask's first child is the slot, and
                    // its first child is the item already worn there.
                    if (colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).childCount != 0)
                    {
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0).GetChild(0).SetParent(cont);
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face/upface/mask").GetChild(0);
                    this.transform.GetChild(0).localPosition = new Vector3(-15f, 15f, 0f);
                    this.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                    this.transform.GetComponent<RectTransform>().sizeDelta = new Vector3(200f, 200f);
                    return;
                }

                // Items authored under "Paper" can be thrown into "trash". Dragging is disabled
                // and the item shrinks to zero over two seconds. ResetPosition is what turns
                // dragging back on.
                if (preParent.name == "Paper")
                {
                    if (colls[i].transform.name == "trash")
                    {
                        drag.enabled = false;
                        nowCollider = colls[i].transform;
                        transform.DOScale(0, 2f);
                    }
                }

                // The "baby" item accepts "sitroom_3" even when it is occupied. The "babyroom",
                // "sitroom", "sitroom_1" and "waterroom" targets must be empty, and an occupied
                // one returns with no target.
                if (transform.name == "baby")
                {
                    if (colls[i].transform.name == "sitroom_3")
                    {
                        nowCollider = colls[i].transform;
                    }
                }

                if (transform.name == "baby")
                {
                    if (colls[i].transform.name == "babyroom")
                    {
                        if (colls[i].transform.childCount != 0) return;
                        nowCollider = colls[i].transform;
                    }
                }
                
                if (transform.name == "baby")
                {
                    if (colls[i].transform.name == "sitroom" || colls[i].transform.name == "sitroom_1")
                    {
                        if (colls[i].transform.childCount != 0) return;
                        nowCollider = colls[i].transform;
                    }
                }
                
                if (transform.name == "baby")
                {
                    if (colls[i].transform.name == "waterroom")
                    {
                        if (colls[i].transform.childCount != 0) return;
                        nowCollider = colls[i].transform;
                    }
                }
                
                // Dropping back onto the authored parent ends the scan. OnEndDragAction then
                // restores the authored position and sibling index.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Settles the item after release. SetParent keeps the world position, so without a snap the
    /// item stays where it was let go.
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

            // isMiddle snaps the item to the target's origin. A held item is further shifted by
            // minus its "pos_1" offset so that point sits on the hand. For example, "pos_1" at
            // (20,-10) gives a local position of (-20,10).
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

            // Returning home deletes the saved record and reapplies the Awake snapshot.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }

            // With no argument, CheckTriggerEvent tests the new parent.
            CheckTriggerEvent();
        }
        else
        {
            // With no target the item falls freely in cont. Rotation is frozen on it and on every
            // child body so it does not spin.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            foreach (var a in transform.GetComponentsInChildren<Rigidbody2D>())
            {
                a.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // Clamps only x between the two markers. For example, with checkL at x -8, an item
            // released at -9 is moved to -8.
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

        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop();
            }

            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        // Item "32" goes back to its resting tilt of -45° and hides its second child, reversing
        // what OnBeginDragAction did.
        if (transform.name == "32") //箱子
        {
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, -45), 0.3f);
            transform.GetChild(1).gameObject.SetActive(false);
        }
        
        if (transform.name == "115")
        {
            transform.Find("Pen").gameObject.SetActive(false);

            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
        }

        // Reset for the next drag. A false isMiddle set by the eat coroutine therefore affects
        // only one release.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// A contact on an accepted layer parents the item under the contacted object's parent, runs
    /// its event check, freezes it and plays the bounce. Layer "99" instead freezes the item in
    /// place with a water effect and an overlay.
    /// </summary>
    public override void TriggerEnter(Transform tran ,string colLayer)
    {
        if (CheckLayerRight(colLayer))
        {
            
                
            transform.SetParent(tran.parent);
            CheckTriggerEvent(tran);
            StopMove();
            Jump();
        }
        else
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
                    // Clones uiController's "sw" template the first time and sizes it from this
                    // item's rect. For example, a 100×80 item gets a "1" part 120 wide and 40 high
                    // and a "line" 110 wide.
                    var a = Object.Instantiate(uiController.transform.Find("sw").gameObject);
                    a.gameObject.name = "sw";
                    a.transform.SetParent(transform);
                    a.transform.localScale = Vector3.one;
                    a.transform.localEulerAngles = Vector3.zero;
                    a.transform.localPosition = Vector3.zero;
                    a.gameObject.SetActive(true);
                    a.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20f);
                    a.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2f);
                    a.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width +10f);
                }
                
                // An endless 20-unit bob with a two-second half period. Only a DOKill, such as the
                // one in OnBeginDragAction, stops it.
                transform.DOLocalMoveY(-20f, 2f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
            }
        }
    }

    /// <summary>
    /// Freezes the item where it landed. Velocity is zeroed, all constraints are frozen and the
    /// collider is turned off, so it stays put until dragged. The layer goes back to "UI" and the
    /// "s" marker is shown.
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
    /// 跳动
    /// </summary>
    void Jump()
    {
        // Scale and the "18" child pose are reset before the isJump guard, so they apply even when
        // a bounce is already running.
        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18")
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.GetChild(0).localPosition = new Vector3(0f, 0f, 0f);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1);
        }

        if (transform.name.Length >= 2 && transform.name.Substring(0, 2) == "18")
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        transform.localScale = new Vector3(1, 1, 1);
        if (isJump) return;
        // Keeps the landing point from sinking too low. A world y below -4.6 becomes -4.5, and a
        // local y below -600 under cont becomes -600.
        if (transform.position.y < -4.6f)
        {
            transform.SetPosY(-4.5f);
        }
        if (transform.parent == cont && transform.localPosition.y < -600f)
        {
            transform.SetLocalPosY(-600f);
        }
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // Four chained tweens of +45, -45, +15 and -15 taking 0.65 s in total, with a net movement
        // of zero. isJump is cleared only when the last one completes.
        transform.DOLocalMoveY(45f, 0.2f).SetRelative().OnComplete(() =>
        {
            transform.DOLocalMoveY(-45f, 0.15f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(15f, 0.15f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(-15f, 0.15f).SetRelative().OnComplete(() =>
                    {
                        isJump = false;
                    });
                });
            });
        });
    }

    /// <summary>
    /// Deletes the stored record under the app id and this item's key and re-enables dragging,
    /// which the trash and eat paths may have turned off.
    /// </summary>
    public override void ResetPosition() // 重置位置
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds the key from parent names up to, but not including, "Content". For example, item "5"
    /// under Content/Room/Shelf gives "Room/Shelf/5". The walk stops after 20 ancestors, and
    /// without a parent the cached value is returned.
    /// </summary>
    private string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }

        var key = gameObject.name;
        var tempParent = transform.parent;
        if (tempParent)
        {
            for (int i = 0; i < 20; i++)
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
    /// Stores a record in the form "parentPath,x,y,z,siblingIndex". Parents Room/Shelf produce
    /// "Room/Shelf/" with a trailing slash, giving for example "Room/Shelf/,12.5,-30,0,3". If
    /// "Content" is not reached within 20 steps, the previous parentKey is reused.
    /// </summary>
    public override void SavePosition()
    {
        var tParent = transform.parent;
        var tempKey = "";
        var tempParent = transform.parent;
        for (int i = 0; i < 20; i++)
        {
            if (tempParent.name != "Content")
            {
                tempKey = tempParent.name + "/" + tempKey;
                tempParent = tempParent.parent;
            }
            else
            {
                parentKey = tempKey;
                break;
            }
        }
        var msg = new string[] { parentKey, transform.localPosition.x.ToString(), transform.localPosition.y.ToString(), transform.localPosition.z.ToString(),transform.GetSiblingIndex().ToString() };
        var load = string.Join(",", msg);
        SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), load);
        nowParent = tParent;
        // When the inherited isReset flag is set, the record just written is deleted again and the
        // flag is cleared.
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
    /// Restores only the snapshot taken in Awake. It does not read SQLite.
    /// </summary>
    public override void LoadPosition()
    {
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }

    /// <summary>
    /// Hides the "pDrop" and "Smoke" effects. It then uses the contacted object's parent when a
    /// transform is given, matching how TriggerEnter reparents, or the current parent otherwise.
    /// Item "101" under "xue" shows its "sp" child.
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
        Transform parentTran = null;
        if (tran == null)
        {
            parentTran = transform.parent;
        }
        else
        {
            parentTran = tran.parent;
        }
        if (transform.name == "101" && parentTran.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
