/*
 * Drives one draggable prop in a dress-up and kitchen scene: it reacts to drag start, drag end,
 * hover and drop events from its UGUIDrag component, and hands off to Unity physics when it is let
 * go. The drop handler picks an interaction from the prop's GameObject name and the name of the
 * collider it lands on. It then runs a coroutine that locks the target character and the scroll
 * view, animates with DOTween, and edits the character's Spine model. Afterwards it restores
 * physics, dragging and collision layers. nowCollider, state, isMiddle and currentSound carry data
 * from the drop to OnEndDragAction and between drags. Home placement is a parent, position and
 * sibling index taken in Awake; SQLite keys for saved placement are built from the hierarchy path
 * under "Content".
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Level-specific DragTool whose behaviour is chosen almost entirely by string comparisons on
/// transform names, so renaming a prefab or a scene node silently changes which branch runs.
/// </summary>
public class DragToolLevel4 : DragTool
{
    /// <summary>
    /// isJump blocks a new landing bounce while one is still tweening; OnBeginDragAction clears it
    /// so a drag that interrupts a bounce does not leave it stuck true.
    /// </summary>
    private bool isDraw,isJump;
    /// <summary>
    /// Each holds the handle string passed back by Util.PlayMusic and is later given to
    /// StopMusicByGUID. currentSound is the shared looping sound that every drag and hover exit
    /// stops; currentSound1 belongs only to item "83".
    /// </summary>
    public string currentSound,currentSound1;
    /// <summary>
    /// cont is the scroll Content that loose props fall into, and cont3 is the Scroll View whose
    /// ScrollRect is switched off while a character is being edited.
    /// </summary>
    private Transform cont,cont2,cont3;
    /// <summary>
    /// Only cleared by ResetPosition; SavePosition builds its own local array under the same name.
    /// </summary>
    string[] msg;
    
    /// <summary>
    /// Parent recorded by the last SavePosition and cleared by ResetPosition.
    /// </summary>
    private Transform nowParent;
    /// <summary>
    /// Cached SQLite key from GetPreKey; once set it is never rebuilt, even if the object is
    /// reparented.
    /// </summary>
    private string preKey;
    /// <summary>
    /// Parent path from the last SavePosition; it keeps its old value if the walk up to "Content"
    /// fails.
    /// </summary>
    private string parentKey;
    
    private bool IsSaoMiao;

    /// <summary>
    /// Caches components and the home placement, then hooks every UGUIDrag callback to this
    /// instance, so the overrides below run for each drag of this object.
    /// </summary>
    private void Awake()
    {
        // ColLayer is the comma-split form of ColLayers. Several coroutines below write
        // ColLayer[0] and ColLayer[1] directly, so the inspector string must hold at least two
        // entries (for example "0,1") or those writes throw.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = gameObject.GetComponent<UGUIDrag>();
        image = gameObject.GetComponent<Image>();
        rb = gameObject.GetComponent<Rigidbody2D>();
        col = gameObject.GetComponent<BoxCollider2D>();
        
        // Parent, local position and sibling index captured here are the only "home" that
        // LoadPosition restores, so this must run before anything moves the object.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        
        // Fixed scene paths: if the UI hierarchy is renamed, Find returns null and the .transform
        // access throws during Awake.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;
        
        // Subscriptions are additive and never removed here; each event runs the matching override
        // on this component.
        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
    }

    /// <summary>
    /// uiController is looked up here rather than in Awake, so no drag callback can rely on it
    /// before Start has run.
    /// </summary>
    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // PreLoadPosition is empty in this class, so startup simply snaps the object back to its
        // Awake placement.
        PreLoadPosition();
        LoadPosition();
    }

    void Update()
    {
        
    }

    void pricessworld()
    {
        int a = 111;
        switch (a)
        {
            case 1:
                break;
            case 2:
                break;
        }
    }
    
    #region 拖拽

    /// <summary>
    /// Resets scale before OnBeginDragAction, so a prop shrunk to 0 by an unfinished DOScale
    /// becomes visible again when grabbed.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Puts the prop into drag mode and undoes any "held by a character" or "floating" state left
    /// from an earlier drop. It also resets props whose names need special visuals during a drag.
    /// </summary>
    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // The body stays simulated but frozen, and the collider is off, so the dragged prop
        // neither falls nor pushes other props while following the pointer.
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        // Clears the drop target so a target from an earlier drop cannot leak into OnEndDragAction
        // of this drag.
        nowCollider = null;
        Util.PlaySoundName("Drag1", 1, 0);
        transform.localEulerAngles = Vector3.zero;
        transform.localScale = new Vector3(1, 1, 1);
        // Moves the prop onto the "DragLayer" layer; StopMove switches it back to "UI" when it
        // lands.
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // state "get" means the prop sits in a character's hand, as set by OnDropColliderAction.
        // The owner gets a put-down animation chosen from its pose and from how many children each
        // hand has at this moment.
        if (state == "get")
        {
            // Sitting characters use clips 14, 15 and 16; others use 19, 11 and 12. The three
            // checks are independent, so more than one PlayAnim call can run in the same call.
            if (owner.state == "sit")
            {
                // Both sides of this test read handL, so clip 14 (or 19 below) is chosen by the
                // left hand alone being empty.
                if (owner.handL.childCount==0&&owner.handL.childCount==0)
                {
                    owner.modelSpine.PlayAnim(14,false);
                }
                if (owner.handL.childCount==1)
                {
                    owner.modelSpine.PlayAnim(15,false);
                }
                if (owner.handR.childCount==1)
                {
                    owner.modelSpine.PlayAnim(16,false);
                }
            }
            else
            {
                if (owner.handL.childCount==0&&owner.handL.childCount==0)
                {
                    owner.modelSpine.PlayAnim(19,false);
                }
                if (owner.handL.childCount==1)
                {
                    owner.modelSpine.PlayAnim(11,false);
                }
                if (owner.handR.childCount==1)
                {
                    owner.modelSpine.PlayAnim(12,false);
                }
            }
        }
        // The prop is no longer counted as held, but owner and the character's getObj are left as
        // they were.
        state = null;
        // Hides landing marker "s", trigger marker "sp" and water marker "sw", which StopMove,
        // CheckTriggerEvent and TriggerEnter show.
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(false);
        if (transform.Find("sp")) transform.Find("sp").gameObject.SetActive(false);
        if (transform.Find("sw")) transform.Find("sw").gameObject.SetActive(false);
        // Kills tweens whose id is this component, which includes the endless float started in
        // TriggerEnter for layer "99"; tweens without that id keep running.
        DOTween.Kill(this);
        if (transform.Find("dragEffect")) transform.Find("dragEffect").gameObject.SetActive(true);
        if (transform.Find("pao")) transform.Find("pao").gameObject.SetActive(false);

        // Stops whatever looping sound an earlier eat or hover started, so picking the prop up
        // silences it.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Stops the base class's running coroutine and runs its callback straight away, so its
        // cleanup still happens when a drag cuts it short.
        if (ie!=null||ieCallBack!=null)
        {
            StopCoroutine(ie);
            if (ieCallBack!=null) ieCallBack();
        }

        // Props whose names start with "6_" show their "1_1" spray child and play a spray sound
        // for the whole drag; OnEndDragAction hides the child again.
        if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="6_")
        {
            transform.Find("1_1").gameObject.SetActive(true);
            Util.PlaySoundName("5 - 喷药perfume_spray", 1, 0);
        }
        // Reverses the "34" Head swap made in OnDropColliderAction, putting the plain "1" look
        // back on.
        if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="34")
        {
            transform.Find("1_1").gameObject.SetActive(false);
            transform.Find("1").gameObject.SetActive(true);
        }

        // Items "58" and "58_1" tilt both parts 45 degrees over 0.3 s while dragged;
        // OnEndDragAction rotates them back to 0.
        if (transform.name=="58"||transform.name=="58_1")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
            transform.Find("1_1").DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        }
        
        // Item "83" shows its Pen child and starts a loop whose handle goes to currentSound1; only
        // OnEndDragAction stops it, because the shared currentSound stops elsewhere do not touch
        // it.
        if (transform.name=="83")
        {
            transform.Find("Pen").gameObject.SetActive(true);
            Util.PlayMusic("Butter spray",(str)=>
            {
                currentSound1 = str;
            });
        }
        
        // Props whose home parent is "MoRoom" are the colour clones made in pourCream. Their "2"
        // child is put back to local (54,62) at scale 1 and hidden, which undoes the face-mask
        // layout set when they are dropped on a head.
        if (preParent.name=="MoRoom")
        {
            transform.Find("1").gameObject.SetActive(true);
            transform.Find("2").gameObject.SetActive(false);
            transform.Find("2").localPosition = new Vector3(54, 62, 0);
            transform.Find("2").localScale = new Vector3(1, 1, 1);
        }
    }

    /// <summary>
    /// While a colour clone is dragged, its rect shrinks to 150x100. Dropping it on a head enlarges
    /// it to 300x300.
    /// </summary>
    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        if (transform.name=="green(Clone)"||transform.name=="red(Clone)"||transform.name=="purple(Clone)"||transform.name=="yellow(Clone)"||transform.name=="pink(Clone)"||transform.name=="white(Clone)")
        {
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 100);
        }
    }

    #endregion

    #region 碰撞

    /// <summary>
    /// While hovering, only items "58"/"58_1" react, and only to a collider named "ZZRoom": they
    /// run causeCream and return at once, so later colliders in the array are not checked.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            // Unity's bool conversion skips destroyed or missing colliders; the parent check needs
            // the collider's transform to have a parent.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (transform.name=="58"||transform.name=="58_1")
                {
                    if (colls[i].transform.name=="ZZRoom")
                    {
                        StartCoroutine(causeCream());
                        return;
                    }
                }
            }

            // Local coroutine that captures colls and the loop variable i; the return right after
            // it starts keeps i on the matched collider.
            IEnumerator causeCream()
            {
                Util.PlaySoundName("Pour flour",1,0);
                // Takes the prop out of physics and dragging and disables the ZZRoom collider, so
                // hover cannot fire again during the 2 s pour.
                col.enabled = false;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                rb.gravityScale = 0;
                uiController.isDraging = false;
                drag.enabled = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                transform.SetParent(cont);
                // Parks the prop in cont, offset 0.5 world units right and up from ZZRoom, and
                // tilts part "1" while part "1_1" is moved and straightened.
                transform.position = colls[i].transform.position + new Vector3(0.5f, 0.5f, 0); 
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
                transform.Find("1_1").localPosition = new Vector3(-20, 10, 0);
                transform.Find("1_1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                transform.Find("1_2").gameObject.SetActive(true);
                // After the 2 s wait everything is restored in reverse: ZZRoom's collider and the
                // prop's physics, raycast and drag come back on, with gravity at 1.
                yield return new WaitForSeconds(2);
                if (!string.IsNullOrEmpty(currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound);
                    currentSound = null;
                }

                transform.Find("1_2").gameObject.SetActive(false);
                transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                transform.Find("1_1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                transform.Find("1_1").localPosition = new Vector3(0, 0, 0);
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                rb.constraints = RigidbodyConstraints2D.None;
                rb.simulated = true;
                rb.gravityScale = 1;
                col.enabled = true;
                this.image.raycastTarget = true;
                drag.enabled = true;
                transform.localScale = Vector3.one;
                Util.PlaySoundName("Drag2",1,0);
            }
        }
    }
    
    /// <summary>
    /// Leaving a hovered collider stops the shared loop and hides the "pDrop" and "Smoke" effect
    /// children, if present.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);
        if (transform.Find("Smoke")) transform.Find("Smoke").gameObject.SetActive(false);
    }

    /// <summary>
    /// Decides what a drop does. Colliders are checked in array order and each test runs in order
    /// inside one collider. Most matches start a coroutine and break, so the first match wins and i
    /// keeps its index for that coroutine. Tests that only set nowCollider do not break, so later
    /// tests or later colliders can overwrite it. A drop on a character under "Content1" returns,
    /// which ends all checks.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        // Any loop left by hovering stops before a new interaction can start its own.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                // canHand, canEat and canDrink come from the base class and gate the hand and
                // mouth branches.
                if (canHand)
                {
                    if (colls[i].transform.name=="HandL"||colls[i].transform.name=="HandR")
                    {
                        // Characters whose grandparent is "Content1" are skipped for every
                        // interaction below.
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand holds at most one prop. An existing child is moved to cont with
                        // physics back on and its state, owner and collider link cleared, so it
                        // falls out when this prop takes its place.
                        if (colls[i].transform.childCount==1)
                        {
                            var temp = colls[i].transform.GetChild(0);
                            temp.SetParent(cont);
                            // Held children are either a DragTool or a DragToolCloth, and these
                            // types name the collider field differently.
                            if (temp.GetComponent<DragTool>())
                            {
                                var tool = temp.GetComponent<DragTool>();
                                tool.rb.constraints = RigidbodyConstraints2D.None;
                                tool.col.enabled = true;
                                tool.rb.simulated = true;
                                tool.state = null;
                                tool.owner = null;
                                tool.nowCollider = null;
                            }
                            else if (temp.GetComponent<DragToolCloth>())
                            {
                                var tool = temp.GetComponent<DragToolCloth>();
                                tool.rb.constraints = RigidbodyConstraints2D.None;
                                tool.col.enabled = true;
                                tool.rb.simulated = true;
                                tool.state = null;
                                tool.owner = null;
                                tool.NowCollider = null;
                            }
                        }
                        // Points nowCollider at the hand so OnEndDragAction parents this prop
                        // there. state "get", owner and getObj link prop and character until the
                        // next OnBeginDragAction.
                        nowCollider = colls[i].transform;
                        state = "get";
                        player.getObj = transform;
                        owner = player;
                        // Clip comes from the pose and the other hand's children before this prop
                        // is reparented. For example, a sitting character with an empty right hand
                        // plays 15 for HandL; a standing character with a busy left hand plays 13
                        // for HandR.
                        if (player.state == "sit")
                        {
                            if (colls[i].transform.name=="HandL")
                            {
                                if (player.handR.childCount==0)
                                {
                                    player.modelSpine.PlayAnim(15,false);
                                }else
                                {
                                    player.modelSpine.PlayAnim(17,false);
                                }
                            }else
                            {
                                if (player.handL.childCount==0)
                                {
                                    player.modelSpine.PlayAnim(16,false);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(17,false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name=="HandL")
                            {
                                if (player.handR.childCount==0)
                                {
                                    player.modelSpine.PlayAnim(11,false);
                                }else
                                {
                                    player.modelSpine.PlayAnim(13,false);
                                }
                            }else
                            {
                                if (player.handL.childCount==0)
                                {
                                    player.modelSpine.PlayAnim(12,false);
                                }
                                else
                                {
                                    player.modelSpine.PlayAnim(13,false);
                                }
                            }
                        }

                        break;
                    }
                }

                // Eating and drinking need a "Head" collider on a character whose "Anim" child has
                // no BabySpine, so babies refuse food.
                if (canEat||canDrink)
                {
                    if (colls[i].transform.name=="Head")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                        {
                            return;
                        }

                        // For a prop with "water" layers, j stops at the first active child; if
                        // all are inactive, for example 3 of 3, j equals childCount and the drop
                        // does nothing.
                        if (transform.Find("water"))
                        {
                            int j = 0;
                            for (j = 0; j < transform.Find("water").childCount; j++)
                            {
                                if (transform.Find("water").GetChild(j).gameObject.activeSelf) break;
                            }

                            if (j==transform.Find("water").childCount) return;
                        }
                        StartCoroutine(eat());
                        break;
                    }
                }

                // Cream items "4" to "5_2" run eatCream on a non-baby head; a prop that also has
                // canEat would already have broken out through eat above.
                if (transform.name=="4"||transform.name=="4_1"||transform.name=="4_2"||transform.name=="5"||transform.name=="5_1"||transform.name=="5_2")
                {
                    if (colls[i].transform.name=="Head"&&colls[i].transform.parent.Find("Anim")&&!colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        StartCoroutine(eatCream());
                        break;
                    }
                }
                
                // Names starting "6_" run changeSkin, which plays the sweep and particle but
                // changes nothing on the model.
                if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="6_"&&colls[i].transform.name=="Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    StartCoroutine(changeSkin());
                    break;
                }
                // Names starting "16" run changeEye, which recolours the skin for "16", "16_1" and
                // "16_2".
                if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="16"&&colls[i].transform.name=="Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    StartCoroutine(changeEye());
                    break;
                }
                if (this.transform.name=="18"&&colls[i].transform.name=="Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    StartCoroutine(changeEyebrow());
                    break;
                }

                // Items "27" to "27_2" need a "Hair" collider on an adult or kid model and run
                // changeHairStyle.
                if (transform.name=="27"||transform.name=="27_1"||transform.name=="27_2")
                {
                    if (colls[i].transform.name=="Hair"&&colls[i].transform.parent.Find("Anim")&&(colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>()||colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>()))
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        StartCoroutine(changeHairStyle());
                        break;
                    }
                }

                // A "34" prop on a head with no children swaps to its "1_1" look and targets the
                // head without breaking, so the FruitRoom test below can still retarget it.
                if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="34"&&colls[i].transform.name=="Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1") return;
                    if (colls[i].transform.childCount!=0) return;
                    transform.Find("1_1").gameObject.SetActive(true);
                    transform.Find("1").gameObject.SetActive(false);
                    nowCollider = colls[i].transform;
                }
                
                // && binds tighter than ||, so this reads "name starts with 32, or name starts
                // with 34".
                if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="32"||this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="34")
                {
                    if (colls[i].transform.name=="FruitRoom")
                    {
                        // Lights FruitRoom's sibling indicator "Green/Red"; pourCream turns it off
                        // after the rocking tween ends.
                        colls[i].transform.parent.Find("Green").Find("Red").gameObject.SetActive(true);
                        nowCollider = colls[i].transform;
                        // Shrinks the prop to 0 over 2 s; pourCream sets scale back to 1 only
                        // after it has returned home.
                        transform.DOScale(0, 2);
                        Util.PlaySoundName("Machine running",1,0);
                        StartCoroutine(pourCream());
                        break;
                    }
                }
                
                // A "72" prop dropped on ZZRoom lights one of Zhu_1's four children and hides the
                // other three; the matching coffeeLight coroutine then uses the same index on
                // "Zhu" and on the cup's water.
                if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="72"&&colls[i].transform.name=="ZZRoom")
                {
                    Util.PlaySoundName("Food blender running",1,0);
                    nowCollider = colls[i].transform;
                    transform.DOScale(0, 2);
                    // Index map: "72_2" uses 0, "72_1" uses 2, "72_3"/"72_4" use 1, "72"/"72_5"
                    // use 3. Any other 72-prefixed name gets the sound and shrink but no colour,
                    // and the loop carries on.
                    if (transform.name=="72_2")
                    {
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).GetComponent<Image>().DOFade(1,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).GetComponent<Image>().DOFade(0,2);
                        StartCoroutine(coffeeLight3());
                        break;
                    }
                    
                    if (transform.name=="72_1")
                    {
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).GetComponent<Image>().DOFade(1,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).GetComponent<Image>().DOFade(0,2);
                        StartCoroutine(coffeeLight4());
                        break;
                    }
                    
                    if (transform.name=="72_3"||transform.name=="72_4")
                    {
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).GetComponent<Image>().DOFade(1,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).GetComponent<Image>().DOFade(0,2);
                        StartCoroutine(coffeeLight2());
                        break;
                    }
                    
                    if (transform.name=="72"||transform.name=="72_5")
                    {
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).gameObject.SetActive(true);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(3).GetComponent<Image>().DOFade(1,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(0).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(1).GetComponent<Image>().DOFade(0,2);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).gameObject.SetActive(false);
                        colls[i].transform.parent.Find("Zhu_1").GetChild(2).GetComponent<Image>().DOFade(0,2);
                        StartCoroutine(coffeeLight());
                        break;
                    }
                }
                
                // The three colour-clone blocks differ only in the model type they look for; each
                // targets a deep bone transform under SkeletonUtility so the clone is parented
                // onto the face when dropped.
                if (transform.name=="green(Clone)"||transform.name=="red(Clone)"||transform.name=="purple(Clone)"||transform.name=="yellow(Clone)"||transform.name=="pink(Clone)"||transform.name=="white(Clone)")
                {
                    if (colls[i].transform.name=="Head"&&colls[i].transform.parent.Find("Anim")&&colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        // Adult path: face_0/upface/mask. Child "2" keeps its current scale and
                        // position, which OnBeginDragAction resets to 1 and (54,62) for clones
                        // from MoRoom.
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask");
                        transform.Find("2").gameObject.SetActive(true);
                        transform.Find("1").gameObject.SetActive(false);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                    }
                }
                
                if (transform.name=="green(Clone)"||transform.name=="red(Clone)"||transform.name=="purple(Clone)"||transform.name=="yellow(Clone)"||transform.name=="pink(Clone)"||transform.name=="white(Clone)")
                {
                    if (colls[i].transform.name=="Head"&&colls[i].transform.parent.Find("Anim")&&colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        // Kid models use "face" instead of "face_0"; the overlay is scaled to 0.6
                        // and moved to (19,50).
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask");
                        transform.Find("2").gameObject.SetActive(true);
                        transform.Find("1").gameObject.SetActive(false);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                        transform.Find("2").localScale = new Vector3(0.6f, 0.6f, 1);
                        transform.Find("2").localPosition = new Vector3(19, 50, 0);
                    }
                }
                
                if (transform.name=="green(Clone)"||transform.name=="red(Clone)"||transform.name=="purple(Clone)"||transform.name=="yellow(Clone)"||transform.name=="pink(Clone)"||transform.name=="white(Clone)")
                {
                    if (colls[i].transform.name=="Head"&&colls[i].transform.parent.Find("Anim")&&colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        // Baby models hang the mouth bone directly under the root child, without
                        // "ren"; the overlay is moved to (-1,33).
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth");
                        transform.Find("2").gameObject.SetActive(true);
                        transform.Find("1").gameObject.SetActive(false);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                        transform.Find("2").localScale = new Vector3(0.6f, 0.6f, 1);
                        transform.Find("2").localPosition = new Vector3(-1, 33, 0);
                    }
                }
                
                // Items "51"/"51_1" on the "body" collider of an adult model run makeFruitJuice2.
                if (transform.name=="51"||transform.name=="51_1")
                {
                    if (colls[i].transform.name=="body"&&colls[i].transform.parent.Find("Anim")&&colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1") return;
                        StartCoroutine(makeFruitJuice2());
                        break;
                    }
                }
                
                // Dropping back onto the home parent targets it, and OnEndDragAction then deletes
                // the saved entry and snaps the prop home.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    break;
                }
            }

            // Feeds or gives a drink to the character at colls[i], keeping it locked until the
            // sound and fade finish. Food then returns home and drinks fall back into cont,
            // refilling after 10 s.
            IEnumerator eat()
            {
                this.image.raycastTarget = false;
                // StartCoroutine runs this up to the first yield at once, so nowCollider and
                // isMiddle are already set when this call returns. An end-of-drag handler that
                // reads them then parents the prop to cont without zeroing its local position.
                nowCollider = cont;
                isMiddle = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                player.drag.enabled = false;
                player.isLocked = true;
                Vector3 offset = Vector3.zero;
                // With a "pos" child, the offset puts that child on the head. For example, prop at
                // (2,1), pos at (2,0.6), head at (5,3): offset (0,0.4), so the prop goes to
                // (5,3.4) and pos lands on (5,3).
                if (transform.Find("pos"))
                {
                    offset = transform.position - transform.Find("pos").position;
                }
                // Sitting characters have their mouth 0.15 units lower.
                if (player.state == "sit")
                {
                    offset += new Vector3(0, -0.15f, 0);
                }
                transform.position = colls[i].transform.position + offset;
                rb.simulated = false;
                col.enabled = false;
                drag.enabled = false;
                colls[i].transform.parent.GetComponent<DragToolPlayer>().PlayEmoji(0,true);
                colls[i].transform.parent.Find("particle_eat").GetComponent<Particle2DSystem>().Play();
                if (canEat)
                {
                    // The local currentSound only holds the clip name; the callback writes the
                    // play handle to the field, which is what later gets stopped.
                    var currentSound = "eat_cream";
                    Util.PlayMusic(currentSound, (str) =>
                    {
                        this.currentSound = str;
                    });
                    // Food with a "water" image fades that image out, otherwise the whole prop
                    // shrinks to 0 over 2 s.
                    if (transform.Find("water"))
                    {
                        transform.Find("water").GetComponent<Image>().DOFade(0, 2f);
                    }
                    else
                    transform.DOScale(0, 2f);
                }
                else
                {
                    // Items "22" and "23" are drinks that use the eating sound.
                    if (transform.name!="22"&&transform.name!="23")
                    {
                        var currentSound = "Drink2";
                        Util.PlayMusic(currentSound, (str) =>
                        {
                            this.currentSound = str;
                        });
                    }
                    else
                    {
                        var currentSound = "eat_cream";
                        Util.PlayMusic(currentSound, (str) =>
                        {
                            this.currentSound = str;
                        });
                    }

                    // Each active layer fades over 2 s and is switched off 1 s later, one after
                    // another. With 2 active layers, this adds 2 s before the 2 s wait below.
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
                }
                
                // Ends the eat animation and the loop, then unlocks the character and restores its
                // head collider.
                yield return new WaitForSeconds(2);
                player.PlayEatAnim(false);
                if (!string.IsNullOrEmpty(this.currentSound))
                {
                    AudioManager.Instance.StopMusicByGUID(this.currentSound);
                    this.currentSound = null;
                }
                player.drag.enabled = true;
                player.isLocked = false;
                this.image.raycastTarget = true;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                if (canEat)
                {
                    // Deletes the saved key and snaps home while still scaled or faded; 10 s later
                    // scale and water colour go back to full.
                    ResetPosition();
                    LoadPosition();
                    yield return new WaitForSeconds(10f);
                    transform.localScale = Vector3.one;
                    if (transform.Find("water"))
                    {
                        // Setting white restores alpha 1 after the fade to 0.
                        transform.Find("water").GetComponent<Image>().color = Color.white;
                    }

                    // Items "93_1"/"93_2" also hide and fade children 1 to 3, which assumes they
                    // have at least four children.
                    if (transform.name == "93_1" || transform.name == "93_2")
                    {
                        transform.GetChild(1).gameObject.SetActive(false);
                        transform.GetChild(2).gameObject.SetActive(false);
                        transform.GetChild(3).gameObject.SetActive(false);
                        transform.GetChild(1).GetComponent<Image>().DOFade(0, 2);
                        transform.GetChild(2).GetComponent<Image>().DOFade(0, 2);
                        transform.GetChild(3).GetComponent<Image>().DOFade(0, 2);
                    }
                }
                else
                {
                    //饮料状态恢复
                    drag.enabled = true;
                    // Leaves the drink in cont as a dynamic, unconstrained, simulated body with
                    // its collider on, so it drops back into the scroll area.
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
                    Util.PlaySoundName("Drag2",1,0);
                    // After 10 s only the first water layer is turned on and faded in, so a drink
                    // refills to one layer whatever it held before.
                    if (transform.Find("water"))
                    {
                        yield return new WaitForSeconds(10f);
                        transform.Find("water").GetChild(0).gameObject.SetActive(true);
                        transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                    }
                }
            }

            // Applies a lip colour to the character at colls[i]. The prop sweeps across the mouth
            // for 2 s, then the model's bone 43 gets the mouth sprite and a tint chosen from this
            // prop's name.
            IEnumerator eatCream()
            {
                // The collision layers are emptied while the prop sits on the face, and "0,1" is
                // written back afterwards whatever they held before.
                transform.GetComponent<DragToolLevel4>().ColLayers = "";
                string[] colLayers = transform.GetComponent<DragToolLevel4>().ColLayer;
                colLayers[0] = "";
                colLayers[1] = "";
                
                // Stops this prop, the character's drag, the head collider and the scroll view, so
                // nothing moves during the sweep.
                col.enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                drag.enabled = false;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                uiController.isDraging = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                cont3.GetComponent<ScrollRect>().enabled = false;
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                // Places the prop 0.3 units below the head.
                transform.position = colls[i].transform.position + new Vector3(0, -0.3f, 0);
                // LeftPos and RightPos are children of the prop, so their world points are read
                // once here and stay fixed while the prop moves between them.
                Vector3 leftPosition = transform.Find("LeftPos").position;
                Vector3 rightPosition = transform.Find("RightPos").position;

                // A 0 s jump to LeftPos, 1 s to RightPos, then 1 s back with "1_2" shown; the
                // chain totals 2 s, matching the wait below.
                transform.DOMove(leftPosition, 0f).OnComplete(() =>
                {
                    transform.DOMove(rightPosition, 1f).OnComplete(() =>
                    {
                        transform.Find("1_2").gameObject.SetActive(true);
                        transform.DOMove(leftPosition, 1f).OnComplete(() =>
                        {
                            transform.Find("1_2").gameObject.SetActive(false);
                        });
                    });
                });
                yield return new WaitForSeconds(2f);
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                Util.PlaySoundName("eye wink",1,0);
                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                
                // Each name loads the same mouth sprite and only the tint differs; for "4",
                // (143,106,140) becomes roughly (0.56,0.42,0.55). The callback may run later and
                // still reads colls[i].
                if (transform.name=="4")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/mouth/1.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.ChangeBone(43, sprite, true);
                                player.modelSpine.SetEnable(43, true);
                                player.modelSpine.SetColor(43, new Color(143/255f, 106/255f, 140/255f));
                            }
                        }),4);
                }

                if (transform.name=="4_1")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/mouth/1.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.ChangeBone(43, sprite, true);
                                player.modelSpine.SetEnable(43, true);
                                player.modelSpine.SetColor(43, new Color(241/255f, 167/255f, 160/255f));
                            }
                        }),4);
                }
                
                if (transform.name=="4_2")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/mouth/1.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.ChangeBone(43, sprite, true);
                                player.modelSpine.SetEnable(43, true);
                                player.modelSpine.SetColor(43, new Color(159/255f, 99/255f, 124/255f));
                            }
                        }),4);
                }
                
                if (transform.name=="5")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/mouth/1.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.ChangeBone(43, sprite, true);
                                player.modelSpine.SetEnable(43, true);
                                player.modelSpine.SetColor(43, new Color(229/255f, 66/255f, 77/255f));
                            }
                        }),4);
                }
                
                if (transform.name=="5_1")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/mouth/1.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.ChangeBone(43, sprite, true);
                                player.modelSpine.SetEnable(43, true);
                                player.modelSpine.SetColor(43, new Color(238/255f, 116/255f, 229/255f));
                            }
                        }),4);
                }
                
                if (transform.name=="5_2")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/mouth/1.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.ChangeBone(43, sprite, true);
                                player.modelSpine.SetEnable(43, true);
                                player.modelSpine.SetColor(43, new Color(236/255f, 153/255f, 71/255f));
                            }
                        }),4);
                }

                // Unlocks everything locked at the start, including this prop's physics, raycast
                // and drag.
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                cont3.GetComponent<ScrollRect>().enabled = true;
                rb.simulated = true;
                col.enabled = true;
                this.image.raycastTarget = true;
                drag.enabled = true;
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                transform.GetComponent<DragToolLevel4>().ColLayers = "0,1";
                string[] strs = transform.GetComponent<DragToolLevel4>().ColLayer;
                strs[0] = "0";
                strs[1] = "1";
            }

            // Same lock, sweep and unlock sequence as eatCream, but with "1_1" shown on the way
            // out and "1_2" on the way back. It ends with the sound and particle, and changes
            // nothing on the model.
            IEnumerator changeSkin()
            {
                transform.GetComponent<DragToolLevel4>().ColLayers = "";
                string[] colLayers = transform.GetComponent<DragToolLevel4>().ColLayer;
                colLayers[0] = "";
                colLayers[1] = "";
                
                col.enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                drag.enabled = false;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                uiController.isDraging = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                cont3.GetComponent<ScrollRect>().enabled = false;
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                // Centres the prop on the head, because the offset here is zero.
                transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                Vector3 leftPosition = transform.Find("LeftPos").position;
                Vector3 rightPosition = transform.Find("RightPos").position;

                // "1_1" shows during the first second and "1_2" during the second, and both are
                // hidden by the time the 2 s wait ends.
                transform.DOMove(leftPosition, 0f).OnComplete(() =>
                {
                    transform.Find("1_1").gameObject.SetActive(true);
                    transform.DOMove(rightPosition, 1f).OnComplete(() =>
                    {
                        transform.Find("1_1").gameObject.SetActive(false);
                        transform.Find("1_2").gameObject.SetActive(true);
                        transform.DOMove(leftPosition, 1f).OnComplete(() =>
                        {
                            transform.Find("1_2").gameObject.SetActive(false);
                        });
                    });
                });
                // Gravity scale goes back to 1 here and again after the unlock below.
                yield return new WaitForSeconds(2f);
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                Util.PlaySoundName("eye wink",1,0);
                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                cont3.GetComponent<ScrollRect>().enabled = true;
                rb.simulated = true;
                col.enabled = true;
                this.image.raycastTarget = true;
                drag.enabled = true;
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                transform.GetComponent<DragToolLevel4>().ColLayers = "0,1";
                string[] strs = transform.GetComponent<DragToolLevel4>().ColLayer;
                strs[0] = "0";
                strs[1] = "1";
            }

            // Runs the same sweep as changeSkin, then recolours the whole skin for names "16",
            // "16_1" and "16_2"; other "16" names only get the sweep.
            IEnumerator changeEye()
            {
                transform.GetComponent<DragToolLevel4>().ColLayers = "";
                string[] colLayers = transform.GetComponent<DragToolLevel4>().ColLayer;
                colLayers[0] = "";
                colLayers[1] = "";
                
                col.enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                drag.enabled = false;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                uiController.isDraging = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                cont3.GetComponent<ScrollRect>().enabled = false;
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                Vector3 leftPosition = transform.Find("LeftPos").position;
                Vector3 rightPosition = transform.Find("RightPos").position;

                transform.DOMove(leftPosition, 0f).OnComplete(() =>
                {
                    transform.Find("1_1").gameObject.SetActive(true);
                    transform.DOMove(rightPosition, 1f).OnComplete(() =>
                    {
                        transform.Find("1_1").gameObject.SetActive(false);
                        transform.Find("1_2").gameObject.SetActive(true);
                        transform.DOMove(leftPosition, 1f).OnComplete(() =>
                        {
                            transform.Find("1_2").gameObject.SetActive(false);
                        });
                    });
                });
                yield return new WaitForSeconds(2f);
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                Util.PlaySoundName("eye wink",1,0);
                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                
                // For example, "16" gives (251,206,180)/255, roughly (0.98,0.81,0.71);
                // ChangeSkinColor is passed false.
                if (transform.name=="16")
                {
                    colls[i].transform.parent.GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(new Color(251/255f, 206/255f, 180/255f), false);
                }
                
                if (transform.name=="16_1")
                {
                    colls[i].transform.parent.GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(new Color(202/255f, 131/255f, 96/255f), false);
                }
                
                if (transform.name=="16_2")
                {
                    colls[i].transform.parent.GetComponent<DragToolPlayer>().modelSpine.ChangeSkinColor(new Color(253/255f, 227/255f, 220/255f), false);
                }
                
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                cont3.GetComponent<ScrollRect>().enabled = true;
                rb.simulated = true;
                col.enabled = true;
                this.image.raycastTarget = true;
                drag.enabled = true;
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                transform.GetComponent<DragToolLevel4>().ColLayers = "0,1";
                string[] strs = transform.GetComponent<DragToolLevel4>().ColLayer;
                strs[0] = "0";
                strs[1] = "1";
            }
            
            // Runs the same lock, sweep and unlock sequence as changeSkin and only plays the sound
            // and particle, with no model change.
            IEnumerator changeEyebrow()
            {
                transform.GetComponent<DragToolLevel4>().ColLayers = "";
                string[] colLayers = transform.GetComponent<DragToolLevel4>().ColLayer;
                colLayers[0] = "";
                colLayers[1] = "";
                
                col.enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                drag.enabled = false;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                uiController.isDraging = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                cont3.GetComponent<ScrollRect>().enabled = false;
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                Vector3 leftPosition = transform.Find("LeftPos").position;
                Vector3 rightPosition = transform.Find("RightPos").position;

                transform.DOMove(leftPosition, 0f).OnComplete(() =>
                {
                    transform.Find("1_1").gameObject.SetActive(true);
                    transform.DOMove(rightPosition, 1f).OnComplete(() =>
                    {
                        transform.Find("1_1").gameObject.SetActive(false);
                        transform.Find("1_2").gameObject.SetActive(true);
                        transform.DOMove(leftPosition, 1f).OnComplete(() =>
                        {
                            transform.Find("1_2").gameObject.SetActive(false);
                        });
                    });
                });
                yield return new WaitForSeconds(2f);
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                Util.PlaySoundName("eye wink",1,0);
                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                cont3.GetComponent<ScrollRect>().enabled = true;
                rb.simulated = true;
                col.enabled = true;
                this.image.raycastTarget = true;
                drag.enabled = true;
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                transform.GetComponent<DragToolLevel4>().ColLayers = "0,1";
                string[] strs = transform.GetComponent<DragToolLevel4>().ColLayer;
                strs[0] = "0";
                strs[1] = "1";
            }
            
            // Swaps the veil on an adult or kid character. A prop already parked under the Hair
            // collider is released, and bone 0 takes this prop's sprite while bones 63 and 64 are
            // hidden. This prop is then hidden.
            IEnumerator changeHairStyle()
            {
                // Hair holds the earlier veil prop as child 0; it is reactivated, placed 1 unit
                // right of the hair, given full physics and drag, and moved to cont.
                if (colls[i].transform.childCount != 0)
                {
                    colls[i].transform.GetChild(0).gameObject.SetActive(true);
                    colls[i].transform.GetChild(0).position = colls[i].transform.position + new Vector3(1, 0, 0);
                    colls[i].transform.GetChild(0).GetComponent<Rigidbody2D>().simulated = true;
                    colls[i].transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
                    colls[i].transform.GetChild(0).GetComponent<Image>().raycastTarget = true;
                    colls[i].transform.GetChild(0).GetComponent<UGUIDrag>().enabled = true;
                    colls[i].transform.GetChild(0).GetComponent<Rigidbody2D>().gravityScale = 1;
                    colls[i].transform.GetChild(0).GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                    colls[i].transform.GetChild(0).SetParent(cont);
                }
                // Targets Hair, so the end-of-drag handler parents this prop under it, and the
                // next veil drop finds it as child 0.
                this.nowCollider = colls[i].transform;
                col.enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                drag.enabled = false;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                uiController.isDraging = false;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                cont3.GetComponent<ScrollRect>().enabled = false;
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                transform.GetComponent<Rigidbody2D>().gravityScale = 0;
                transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                // Only 0.05 s passes before the sprite load; there is no sweep animation.
                yield return new WaitForSeconds(0.05f);
                transform.GetComponent<Rigidbody2D>().gravityScale = 1;
                Util.PlaySoundName("eye wink",1,0);
                colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();

                // Names map to veil sprites "7.png", "6.png" and "5.png" for "27", "27_1" and
                // "27_2".
                if (transform.name=="27")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/veil/7.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.SetEnable(0,true);
                                player.modelSpine.ChangeBone(0,sprite,true);
                                // Bones 63 and 64 are turned off whenever a veil is applied.
                                player.modelSpine.SetEnable(63,false);
                                player.modelSpine.SetEnable(64,false);
                                transform.gameObject.SetActive(false);
                            }
                        }),4);
                }

                if (transform.name=="27_1")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/veil/6.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.SetEnable(0,true);
                                player.modelSpine.ChangeBone(0,sprite,true);
                                player.modelSpine.SetEnable(63,false);
                                player.modelSpine.SetEnable(64,false);
                                transform.gameObject.SetActive(false);
                            }
                        }),4);
                }

                if (transform.name=="27_2")
                {
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level4/Texture/CreatePerson/veil/5.png",
                        (sprite =>
                        {
                            if (sprite!=null)
                            {
                                DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                                player.modelSpine.SetEnable(0,true);
                                player.modelSpine.ChangeBone(0,sprite,true);
                                player.modelSpine.SetEnable(63,false);
                                player.modelSpine.SetEnable(64,false);
                                transform.gameObject.SetActive(false);
                            }
                        }),4);
                }

                // Only the character and scroll view are unlocked; this prop's drag and collider
                // stay off, since it is hidden once the sprite loads.
                colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                cont3.GetComponent<ScrollRect>().enabled = true;
            }

            // Rocks the machine that owns FruitRoom and then produces a colour clone in MoRoom.
            // Meanwhile the shrunk prop returns home and regains full size 10 s after the drop.
            IEnumerator pourCream()
            {
                // Rotates to -15, +15 and back to 0 over 0.3 s, 0.6 s and 0.3 s, 1.2 s in total,
                // before turning off the indicator.
                colls[i].transform.parent.DOLocalRotate(new Vector3(0, 0, -15), 0.3f).OnComplete(() =>
                {
                    colls[i].transform.parent.DOLocalRotate(new Vector3(0, 0, 15), 0.6f).OnComplete(() =>
                    {
                        colls[i].transform.parent.DOLocalRotate(new Vector3(0, 0, 0), 0.3f).OnComplete(() =>
                        {
                            colls[i].transform.parent.Find("Green").Find("Red").gameObject.SetActive(false);
                            // Names pick a template: "32" purple, "32_1" green, "32_2" red, "32_3"
                            // yellow, "32_4" pink, and any "34" name green.
                            if (transform.name=="32")
                            {
                                GameObject obj = colls[i].transform.parent.Find("MoRoom").Find("purple").gameObject;
                                var pos = obj.transform.position;
                                // Instantiate appends "(Clone)", producing the "green(Clone)"
                                // style names that OnDragAction and OnDropColliderAction look for;
                                // the clone's home parent is therefore MoRoom.
                                GameObject temp = GameObject.Instantiate(obj, obj.transform.parent);
                                temp.SetActive(true);
                                temp.transform.position = pos;
                            }

                            if (transform.name=="32_1")
                            {
                                GameObject obj = colls[i].transform.parent.Find("MoRoom").Find("green").gameObject;
                                var pos = obj.transform.position;
                                GameObject temp = GameObject.Instantiate(obj, obj.transform.parent);
                                temp.SetActive(true);
                                temp.transform.position = pos;
                            }

                            if (transform.name=="32_2")
                            {
                                GameObject obj = colls[i].transform.parent.Find("MoRoom").Find("red").gameObject;
                                var pos = obj.transform.position;
                                GameObject temp = GameObject.Instantiate(obj, obj.transform.parent);
                                temp.SetActive(true);
                                temp.transform.position = pos;
                            }

                            if (transform.name=="32_3")
                            {
                                GameObject obj = colls[i].transform.parent.Find("MoRoom").Find("yellow").gameObject;
                                var pos = obj.transform.position;
                                GameObject temp = GameObject.Instantiate(obj, obj.transform.parent);
                                temp.SetActive(true);
                                temp.transform.position = pos;
                            }

                            if (transform.name=="32_4")
                            {
                                GameObject obj = colls[i].transform.parent.Find("MoRoom").Find("pink").gameObject;
                                var pos = obj.transform.position;
                                GameObject temp = GameObject.Instantiate(obj, obj.transform.parent);
                                temp.SetActive(true);
                                temp.transform.position = pos;
                            }

                            if (transform.name.Length>=2&&transform.name.Substring(0,2)=="34")
                            {
                                GameObject obj = colls[i].transform.parent.Find("MoRoom").Find("green").gameObject;
                                var pos = obj.transform.position;
                                GameObject temp = GameObject.Instantiate(obj, obj.transform.parent);
                                temp.SetActive(true);
                                temp.transform.position = pos;
                            }
                        });
                    });
                });
                // At 2 s the prop is shrunk, so it is moved home out of sight, and its scale
                // returns 8 s later.
                yield return new WaitForSeconds(2);
                transform.SetParent(preParent);
                ResetPosition();
                LoadPosition();
                // Scale returns to 1 only after this wait, so the prop stays invisible at home
                // meanwhile.
                yield return new WaitForSeconds(8);
                transform.localScale = Vector3.one;
            }

            // Index-3 branch of the ZZRoom flow: once the 2 s shrink ends, "Zhu" child 3 lights
            // for 2 s. If JuiceRoom holds a cup, its water layer 3 is shown and faded in. After 10
            // more seconds the prop returns home at full scale.
            IEnumerator coffeeLight()
            {
                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(3).gameObject.SetActive(true);
                // JuiceRoom's first child is taken as the cup and must have a "water" child with
                // at least four layers.
                if (colls[i].transform.parent.Find("JuiceRoom").childCount!=0)
                {
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(3).gameObject.SetActive(true);
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(3).GetComponent<Image>().DOFade(1, 2);
                }

                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(3).gameObject.SetActive(false);
                // The prop stays shrunk for 14 s in total before ResetPosition and LoadPosition
                // bring it home.
                yield return new WaitForSeconds(10);
                ResetPosition();
                LoadPosition();
                transform.localScale = Vector3.one;
            }
            
            // Same sequence as coffeeLight using index 1, for "72_3" and "72_4".
            IEnumerator coffeeLight2()
            {
                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(1).gameObject.SetActive(true);
                if (colls[i].transform.parent.Find("JuiceRoom").childCount!=0)
                {
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(1).gameObject.SetActive(true);
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(1).GetComponent<Image>().DOFade(1, 2);
                }

                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(1).gameObject.SetActive(false);
                yield return new WaitForSeconds(10);
                ResetPosition();
                LoadPosition();
                transform.localScale = Vector3.one;
            }
            
            // Same sequence using index 0, for "72_2".
            IEnumerator coffeeLight3()
            {
                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(0).gameObject.SetActive(true);
                if (colls[i].transform.parent.Find("JuiceRoom").childCount!=0)
                {
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(0).gameObject.SetActive(true);
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 2);
                }

                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(0).gameObject.SetActive(false);
                yield return new WaitForSeconds(10);
                ResetPosition();
                LoadPosition();
                transform.localScale = Vector3.one;
            }
            
            // Same sequence using index 2, for "72_1".
            IEnumerator coffeeLight4()
            {
                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(2).gameObject.SetActive(true);
                if (colls[i].transform.parent.Find("JuiceRoom").childCount!=0)
                {
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(2).gameObject.SetActive(true);
                    colls[i].transform.parent.Find("JuiceRoom").GetChild(0).Find("water").GetChild(2).GetComponent<Image>().DOFade(1, 2);
                }

                yield return new WaitForSeconds(2);
                colls[i].transform.parent.Find("Zhu").GetChild(2).gameObject.SetActive(false);
                yield return new WaitForSeconds(10);
                ResetPosition();
                LoadPosition();
                transform.localScale = Vector3.one;
            }

            // Puts the prop on an adult character's body for about 1.1 s, swapping its first two
            // children and playing clips 22 and then 19. Its layers end as "0,2".
            IEnumerator makeFruitJuice2()
            {
                // The string is set to "0" but both array entries are written as "0", keeping two
                // entries.
                transform.GetComponent<DragToolLevel4>().ColLayers = "0";
                string[] strs = transform.GetComponent<DragToolLevel4>().ColLayer;
                strs[0] = "0";
                strs[1] = "0";
                col.enabled = false;
                rb.gravityScale = 0;
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.simulated = false;
                drag.enabled = false;
                // Parents the prop to the body collider at local (0,10); it is not moved back out
                // when it is released.
                transform.SetParent(colls[i].transform);
                transform.localPosition = new Vector3(0,10,0);
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
                // Clip 22 starts 0.1 s after the swap; 1 s later the children swap back, physics
                // returns and clip 19 plays.
                colls[i].transform.parent.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(22,false);
                yield return new WaitForSeconds(1f);
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(false);
                col.enabled = true;
                rb.gravityScale = 1;
                rb.constraints = RigidbodyConstraints2D.None;
                rb.simulated = true;
                drag.enabled = true;
                colls[i].transform.parent.GetComponent<DragToolPlayer>().modelSpine.PlayAnim(19,false);
                // The layers end as "0,2" rather than the "0,1" the cosmetics restore.
                transform.GetComponent<DragToolLevel4>().ColLayers = "0,2";
                string[] strs2 = transform.GetComponent<DragToolLevel4>().ColLayer;
                strs2[0] = "0";
                strs2[1] = "2";
            }
        }
    }
    
    /// <summary>
    /// Places the prop after release, either under the target chosen during the drop or loose in
    /// cont with physics, and resets per-drag flags for the next drag.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        // Physics is turned off first; only the loose-drop branch turns it back on.
        rb.simulated = false;
        if (nowCollider != null)
        {
            // SetParent keeps world position by default, so unless isMiddle zeroes it, the prop
            // stays where it was dropped or where a coroutine put it.
            transform.SetParent(nowCollider);
            
            // isMiddle is true for every drop except one that eat changed, which keeps the mouth
            // position.
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state=="get")
                {
                    // For a held prop, the local position becomes the negative of pos_1's local
                    // position, so pos_1 sits on the hand origin; with pos_1 at (30,-10) the prop
                    // goes to (-30,10).
                    if (transform.Find("pos_1"))
                    {
                        transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x,-transform.Find("pos_1").localPosition.y, 0);
                    }
                }
            }
            // A drop back onto its home parent deletes the saved entry and restores the Awake
            // placement.
            if (nowCollider == preParent)
            {
                ResetPosition();
                LoadPosition();
            }
            
            CheckTriggerEvent();
        }
        else
        {
            // With no target the prop falls loose in cont, with rotation frozen on its own and
            // every child Rigidbody2D so it does not tip over.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            var items =  transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // Clamps x between uiController.checkL and checkR; with checkL at -8, a drop at x = -9
            // lands at -8 with y and z unchanged.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }

        // Stops the particle of the first Particle2DUGUI child found, then hides the drag effect.
        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }

            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        if (this.transform.name.Length>=2&&this.transform.name.Substring(0,2)=="6_")
        {
            transform.Find("1_1").gameObject.SetActive(false);
        }
        
        if (transform.name=="58"||transform.name=="58_1")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            transform.Find("1_1").DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }
        
        // Stops the "83" loop started in OnBeginDragAction.
        if (transform.name=="83")
        {
            transform.Find("Pen").gameObject.SetActive(false);
            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }
        }
        
        // Both flags go back to their defaults so the next drag starts clean.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Called when the falling prop touches a trigger on collision layer colLayer. On an accepted
    /// layer it settles there with a bounce. On a rejected layer "99" it floats and gets a water
    /// marker; other rejected layers do nothing.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            // Layer "99" parents the prop beside the trigger and shows the water effect. It then
            // reuses the "sw" child or makes one from uiController's template.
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
                    // The template copy is named "sw" so the Find above and in OnBeginDragAction
                    // reuse it instead of making another.
                    GameObject sw = Instantiate(uiController.transform.Find("sw").gameObject);
                    sw.gameObject.name = "sw";
                    sw.transform.SetParent(transform);
                    sw.transform.localScale = Vector3.one;
                    sw.transform.localEulerAngles = Vector3.zero;
                    sw.transform.localPosition = Vector3.zero;
                    sw.gameObject.SetActive(true);
                    // The marker is sized from the prop's rect: for a 100x80 prop, "1" becomes 120
                    // wide and 40 tall and "line" 110 wide.
                    sw.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                    sw.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2);
                    sw.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 10);
                }
                // An endless 20-unit yoyo bob with id this; only DOTween.Kill(this) in
                // OnBeginDragAction stops it.
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetId(this);
            }
            return;
        }
        // On an accepted layer the prop becomes a sibling of the trigger, runs the trigger check,
        // stops and bounces.
        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        Jump();
    }

    #endregion

    #region 位置管理

    /// <summary>
    /// Freezes the prop where it is and returns it to the "UI" layer with its collider off, so it
    /// rests without physics until dragged again.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2",1,0);
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(true);
    }


    /// <summary>
    /// A short landing bounce in local units: up 45, down 45, up 15, down 15, ending where it
    /// started after 0.65 s.
    /// </summary>
    private void Jump()
    {
        if (isJump)
        {
            return;
        }
        // World y below -4.6 is raised to -4.5 first, keeping the bounce above that level.
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }
        // Inside cont the local y is also held at or above -500.
        if (transform.parent==cont&&transform.localPosition.y<-500)
        {
            transform.SetLocalPosY(-500);
        }
        transform.localScale = new Vector3(1, 1, 1);
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        // isJump is cleared only when the last step completes; a drag start also clears it if the
        // chain is cut.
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
    /// Deletes this prop's saved placement from SQLite and re-enables dragging. It does not move
    /// the prop; callers follow it with LoadPosition.
    /// </summary>
    public override void ResetPosition()
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds the SQLite key as the name path from just below "Content" down to this object,
    /// walking at most 20 parents, and caches it. For "Cup" under "Shelf" under "Content", the key
    /// is "Shelf/Cup".
    /// </summary>
    private string GetPreKey()
    {
        // Once cached, the key stays fixed, so a prop that has since moved to another parent still
        // uses its first path.
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        var key = gameObject.name;
        var parent = transform.parent;
        if (parent)
        {
            // If "Content" is not reached within 20 steps, preKey stays unset and null is
            // returned.
            for (int i = 0; i < 20; i++)
            {
                if (parent.name != "Content")
                {
                    key = parent.name + "/" + key;
                    parent = parent.parent;
                }
                else
                {
                    preKey = key;
                    break;
                }
            }
        }
        return preKey;
    }

    /// <summary>
    /// Saves the parent path, local position and sibling index as one comma-joined string under
    /// GetPreKey. For a prop under "Shelf", the value is "Shelf/,12.5,-30,0,3", with a trailing
    /// slash on the path.
    /// </summary>
    public override void SavePosition()
    {
        var nowParent = transform.parent;
        string uiParentKey = "";
        var parent = transform.parent;
        // The walk prepends each name plus "/"; a prop directly under "Content" stores an empty
        // path.
        for (int i = 0; i < 20; i++)
        {
            if (parent.name != "Content")
            {
                uiParentKey = parent.name + "/" + uiParentKey;
                parent = parent.parent;
            }
            else
            {
                this.parentKey = uiParentKey;
                break;
            }
        }
        var localPosition = transform.localPosition;
        // The number formatting follows the current culture, so a comma decimal separator would
        // add extra commas to the joined string.
        var msg = new[]
        {
            this.parentKey,
            localPosition.x.ToString(),
            localPosition.y.ToString(),
            localPosition.z.ToString(),
            transform.GetSiblingIndex().ToString(),
        };
        var msgStr = string.Join(",", msg);
        SQLite.Instance.SetValue(uiController.AppId, GetPreKey(), msgStr);
        this.nowParent = nowParent;
        // isReset from the base class deletes the entry just written and then clears itself.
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
    /// Restores only the parent, local position and sibling index captured in Awake; saved SQLite
    /// data is not read here.
    /// </summary>
    public override void LoadPosition()
    {
        transform.SetParent(preParent);
        transform.localPosition = preLocalPositon;
        transform.SetSiblingIndex(preSiblingIndex);
    }

    /// <summary>
    /// Hides the drop effects and, for item "101", shows the "sp" marker when its parent, or the
    /// given trigger's parent, is named "xue".
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);
        if (transform.Find("Smoke")) transform.Find("Smoke").gameObject.SetActive(false);
        Transform parent;
        // With no trigger, as called from OnEndDragAction, the prop's own new parent is checked;
        // TriggerEnter passes the trigger so its parent is used.
        if (tran == null)
        {
            parent = transform.parent;
        }
        else
        {
            parent = tran.parent;
        }

        if (transform.name=="101"&&parent.name=="xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
    #endregion
}
