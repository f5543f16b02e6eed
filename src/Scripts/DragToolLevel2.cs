/*
 * Runs one draggable item in a scene. A UGUIDrag component raises drag, hover and drop events, and
 * this class handles them. When a drag begins, the item is lifted out of physics and any character
 * holding it lets go. When it is dropped, the names of the colliders under it decide where it
 * belongs: a hand, a character's head, a cup slot, a bin, a pen box or its previous parent. When
 * the drag ends, the item is parented to that target, or it falls back into the scroll content
 * with physics on. The handlers share nowCollider, state, owner, preParent and isMiddle: the drop
 * handler sets them, and OnEndDragAction uses and resets them. Eating, drinking and pouring run as
 * timed coroutines that lock the item and its target until they finish. The item's behaviour is
 * chosen by its transform name prefix and by which named children it has.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SQLiteExtension;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragToolLevel2 : DragTool
{
    private bool isDraw;
    /// <summary>
    /// Guards Jump so bounces are not stacked. It is set when a bounce starts and cleared by the
    /// last tween, or by a new drag.
    /// </summary>
    private bool isJump;

    /// <summary>
    /// GUID of the looping eat or drink sound started in ie2. Null or empty means nothing is
    /// playing. Begin-drag, hover-out, drop and the end of ie2 each stop it and null it.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// GUID of the looping spray sound for item "88". It is started only while empty, so repeated
    /// hovers do not stack loops, and it is stopped in OnEndDragAction.
    /// </summary>
    public string currentSound1;
    public string currentSound2;
    public string currentSound3;
    /// <summary>
    /// Three dash-separated parts: a slot name, then two integers passed to ChangeSlot. Each drop
    /// of item "48" on a Head swaps this value with the player's stored ornament, so the item and
    /// the player trade what they wear.
    /// </summary>
    string headData48 = "hat-16-2";

    /// <summary>
    /// Scroll view content. Loose items return here after a drag, after eating, after the bin, and
    /// when pushed out of a hand.
    /// </summary>
    private Transform cont;
    private Transform cont2;
    /// <summary>
    /// Scroll view whose ScrollRect ie1 switches off during a pour.
    /// </summary>
    private Transform cont3;
    private Transform cont4;
    private string[] msg;
    private Transform nowParent;
    /// <summary>
    /// Cached hierarchy path from "Content" down to this item, built once by GetPreKey and used as
    /// the SQLite key in ResetPosition.
    /// </summary>
    private string preKey;
    private string parentKey;

    private bool IsSaoMiao;

    private bool Sound1, Sound2, Sound3, Sound4;
    /// <summary>
    /// Records the original parent, local position and sibling index before anything can move the
    /// item. It finds the scroll view by a fixed hierarchy path and subscribes all handlers, so
    /// they are live before Start runs. ColLayers is split on commas into the list that
    /// CheckLayerRight tests.
    /// </summary>
    void Awake()
    {
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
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

    void Start()
    {
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // The "<name>_drag" flag is stored per AppId. When it is true, the saved placement is
        // restored. itemTween writes it back to false.
        if (SQLite.Instance.GetValue(uiController.AppId, transform.name + "_drag", false))
        {
            LoadPosition();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Resets the scale to 1 before the drag starts. This undoes the inverse scale given in a hand
    /// and any leftover shrink.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// While the item follows the pointer, its rotation is cleared, its rigidbody is frozen, its
    /// own collider is off and it sits on DragLayer. StopMove later puts it back on the UI layer.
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

        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // If a character was holding the item (state "get"), this picks the owner's animation from
        // its posture ("sit" or not) and from which hand still holds a child.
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

        // Clearing state means the item no longer counts as held. owner is left as it is here.
        state = null;

        if (transform.Find("dragEffect"))
        {
            transform.Find("dragEffect").gameObject.SetActive(true);
        }
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Interrupts a pending timed action stored in ie and runs its callback, so the step that
        // would follow it still happens.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack();
            }
        }
        // Bottles "74_*" and "75" switch on the BoxColliders of empty Tag4 objects so they can be
        // hit while dragging. OnEndDragAction switches the empty ones off again.
        if (transform.name.StartsWith("74_") || transform.name == "75")
        {
            GameObject[] temps = GameObject.FindGameObjectsWithTag("Tag4");
            for (int i = 0; i < temps.Length; i++)
            {
                if (temps[i].transform.childCount == 0)
                {
                    temps[i].GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
        // For stacked items with a "booktop" child, every rigidbody and BoxCollider below is
        // disabled so the stack moves as one. GetComponentsInChildren also returns the item's own
        // Rigidbody2D, so this overrides rb.simulated set above. Jump's last tween turns them back
        // on.
        if (transform.Find("booktop") != null)
        {
            Rigidbody2D[] temps = transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < temps.Length; i++)
            {
                temps[i].simulated = false;
                temps[i].GetComponent<BoxCollider2D>().enabled = false;
            }
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    /// <summary>
    /// Only item "88" over a collider named "body" reacts. The loop returns on the first match, so
    /// one hover event makes at most one effect.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {
                if (colls[i].transform.name == "body" && transform.name == "88")
                {
                    // Each call clones the "pao" child under the body at the item's position. The
                    // clone scales from 0 to 1 in 0.5s, waits 2s, fades out over 1s and then
                    // destroys itself.
                    Transform pao = Instantiate(transform.Find("pao"));
                    pao.SetParent(colls[i].transform);
                    pao.position = transform.position;
                    pao.localScale = Vector3.zero;
                    pao.gameObject.SetActive(true);
                    pao.DOScale(1f, 0.5f).OnComplete(() =>
                    {
                        pao.GetComponent<Image>().DOFade(0, 1).SetDelay(2).OnComplete(() =>
                        {
                            Destroy(pao.gameObject);
                        });
                    });
                    if (string.IsNullOrEmpty(currentSound1))
                    {
                        Util.PlayMusic("spray", delegate (string str)
                        {
                            currentSound1 = str;
                        }, 1, true);
                    }
                    return;
                }
            }
        }
    }

    void pricessworld()
    {
        int str = 111;
        switch (str)
        {
            case 1:

                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// Leaving a target stops the looping sound and hides the pDrop and Smoke effects.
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
    /// Walks the hit colliders in order. A rule ending in return settles the drop at once. The bin,
    /// bag, pen box and keyboard rules do not return, so a later collider can overwrite nowCollider
    /// and the last match wins. If nothing sets nowCollider, OnEndDragAction drops the item back
    /// into the content.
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
                    // Hand pickup needs canHand and a collider named HandL or HandR whose parent
                    // carries a DragToolPlayer.
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        DragToolPlayer player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        // A hand holds one item. If it already has a child, that child goes back
                        // to the content with physics on and its holder links cleared. Both
                        // DragTool and DragToolDeco children are handled.
                        if (colls[i].transform.childCount == 1)
                        {
                            Transform temp = colls[i].transform.GetChild(0);
                            temp.SetParent(cont);
                            if (temp.GetComponent<DragTool>())
                            {
                                DragTool temp2 = temp.GetComponent<DragTool>();
                                temp2.rb.constraints = RigidbodyConstraints2D.None;
                                temp2.col.enabled = true;
                                temp2.rb.simulated = true;
                                temp2.state = null;
                                temp2.owner = null;
                                temp2.nowCollider = null;
                            }
                            else if (temp.GetComponent<DragToolDeco>())
                            {
                                DragToolDeco temp2 = temp.GetComponent<DragToolDeco>();
                                temp2.rb.constraints = RigidbodyConstraints2D.None;
                                temp2.col.enabled = true;
                                temp2.rb.simulated = true;
                                temp2.state = null;
                                temp2.owner = null;
                                temp2.NowCollider = null;
                            }
                        }
                        // nowCollider makes OnEndDragAction parent the item to the hand. state
                        // "get" plus getObj and owner link the item and the player both ways.
                        nowCollider = colls[i].transform;
                        state = "get";
                        player.getObj = transform;
                        owner = player;
                        // The animation depends on posture and on whether the other hand is busy.
                        // Sitting gives 15 (left only), 16 (right only) or 17 (both). Standing
                        // gives 11, 12 or 13. For example, a standing player, dropped on HandR
                        // while HandL holds something, gets 13.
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
                // Consuming needs a Head collider and at least one content child at full alpha.
                // ie2 fades that content to 0, so a used cup no longer matches until its alpha is
                // back to 1.
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
                        if (transform.Find("water") != null && transform.Find("water").GetComponent<Image>().color.a == 1
                            || transform.Find("food") != null && transform.Find("food").GetComponent<Image>().color.a == 1
                            || transform.Find("coffee") != null && transform.Find("coffee").GetComponent<Image>().color.a == 1
                            || transform.Find("wine") != null && transform.Find("wine").GetComponent<Image>().color.a == 1
                            || transform.Find("champagne") != null && transform.Find("champagne").GetComponent<Image>().color.a == 1
                            || transform.Find("juice") != null && transform.Find("juice").GetComponent<Image>().color.a == 1)
                        {
                            StartCoroutine(ie2(colls[i]));
                            return;
                        }
                    }
                }
                // A water item dropped on an empty CupRoom takes the slot as its new preParent
                // with a fixed local offset. If the slot is occupied, the method returns without a
                // target and the item falls back.
                if (transform.Find("water") != null && colls[i].transform.name == "CupRoom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    preParent = colls[i].transform;
                    preLocalPositon = new Vector3(-2f, -27f, 0);
                    return;
                }
                else if (transform.Find("coffee") != null && colls[i].transform.name == "CoffeeRoom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    preParent = colls[i].transform;
                    preLocalPositon = new Vector3(5f, -17f, 0);
                    return;
                }
                else if (transform.Find("juice") != null && colls[i].transform.name == "JuiceRoom")
                {
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    preParent = colls[i].transform;
                    // The juice offset depends on the name prefix. Any other prefix keeps the
                    // previous preLocalPositon.
                    if (transform.name.StartsWith("71_") || transform.name.StartsWith("73_"))
                    {
                        preLocalPositon = new Vector3(2f, -39f, 0);
                    }
                    else if (transform.name.StartsWith("72_") || transform.name.StartsWith("76_"))
                    {
                        preLocalPositon = new Vector3(-1f, -47f, 0);
                    }
                    return;
                }
                else if (transform.name.StartsWith("74_") || transform.name == "75")
                {
                    if (colls[i].transform.name == "WineRoom" && colls[i].transform.childCount == 0)
                    {
                        StartCoroutine(ie1(colls[i]));
                        return;
                    }
                }

                // A bin drop disables dragging, shrinks the item to 0 over 2s, and then itemTween
                // puts it back at full size in the content. Drag stays disabled; in this class
                // only ResetPosition turns it back on.
                if (canEat || transform.name.StartsWith("29_1"))
                {
                    if (colls[i].transform.name == "trash")
                    {
                        drag.enabled = false;
                        nowCollider = colls[i].transform;
                        transform.DOScale(0, 2f).OnComplete(itemTween);
                        Util.PlaySoundName("Rubbish");
                    }
                }

                // The bag accepts drops while it has fewer than 3 children. The shrink has no
                // completion step, so the item stays at scale 0 under the bag.
                if (canEat && colls[i].transform.name == "bagtrash" && colls[i].transform.childCount < 3)
                {
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                    transform.DOScale(0, 2f);
                    Util.PlaySoundName("Bread fall");
                }

                // Only "25_*" items lock into "penbox", and only item "61" into "penbox2". Both
                // disable further dragging.
                if (colls[i].transform.name == "penbox" && transform.name.StartsWith("25_"))
                {
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                }

                if (colls[i].transform.name == "penbox2" && transform.name == "61")
                {
                    drag.enabled = false;
                    nowCollider = colls[i].transform;
                }

                // "57_*" items fit an empty "KeyBoard_*" slot and stay draggable.
                if (colls[i].transform.name.StartsWith("KeyBoard_") && transform.name.StartsWith("57_") && colls[i].transform.childCount == 0)
                {
                    nowCollider = colls[i].transform;
                    Util.PlaySoundName("Bread fall");
                }

                if (transform.name == "48" && colls[i].transform.name == "Head")
                {
                    //移除帽子
                    var player = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                    bool flag = false;
                    string str1, preData;
                    // The player's ornament is stored in PlayerPrefs under "<player
                    // name>_<ornaments enum value>" as name-id-index. At least three parts are
                    // needed before the item shows the player's previous hat on its "hat" image.
                    preData = PlayerPrefs.GetString(player.transform.name + "_" + ((int)CreatePersonView.BoneEnum.ornaments).ToString(), "");
                    if (!string.IsNullOrEmpty(preData) && preData.Split('-').Length >= 3)
                    {
                        var strs = preData.Split('-');
                        str1 = strs[0];
                        int iconId = int.Parse(strs[1]);
                        int iconIndex = int.Parse(strs[2]);
                        // flag records that the player had a real hat (id above 0), which the item
                        // now shows instead of disappearing.
                        if (iconId > 0)
                        {
                            flag = true;
                        }
                        ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + str1 + "/icon/" + iconId.ToString() + ".png", (sprite) =>
                        {
                            if (sprite != null)
                            {
                                transform.Find("hat").GetComponent<Image>().sprite = sprite;
                                transform.Find("hat").GetComponent<Image>().SetNativeSize();
                            }
                        }, iconIndex);
                    }

                    if (transform.name == "48")
                    {
                        // With the starting value, "hat-16-2" becomes ChangeSlot("hat", 16, true,
                        // 2). The new value is saved, and the old one is kept for the next swap.
                        string[] strList = headData48.Split('-');
                        player.modelSpine.ChangeSlot(strList[0], int.Parse(strList[1]), true, int.Parse(strList[2]));
                        PlayerPrefs.SetString(player.transform.name + "_" + ((int)CreatePersonView.BoneEnum.ornaments).ToString(), headData48);
                        headData48 = preData;
                    }
                    // If the player gave nothing back, the item is parented to the head and
                    // hidden.
                    if (!flag)
                    {
                        nowCollider = colls[i].transform;
                        transform.gameObject.SetActive(false);
                    }
                    return;
                }

                // Dropping on its previous parent, such as a slot set above, puts it back there.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }

    }

    /// <summary>
    /// SendEvt and the rate prompt run for every drag end, whether or not the drop found a target.
    /// Physics stays off here unless the item falls back loose.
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

            // isMiddle centres the item on its new parent. A held item with a "pos_1" child is
            // shifted so that child lands on the hand's origin: pos_1 at (10,-20) puts the item at
            // (-10,20).
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;

                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition = transform.localPosition + new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y, 0);
                }
            }

            if (nowCollider.name == "HandL" || nowCollider.name == "HandR")
            {
                transform.DOKill();
                // Counteracts the player's x scale so the item keeps its size. A player at 0.5
                // gives the item a scale of 2.
                transform.localScale = Vector3.one * (1 / nowCollider.parent.localScale.x);
            }

            // Hides the drop effects, then saves the new placement.
            CheckTriggerEvent();

            SaveChildrenPosition();
        }
        else
        {
            // With no target, the item is dropped back into the content with physics on and
            // rotation frozen for it and its children. Its x is clamped between the level's checkL
            // and checkR markers so it stays in view.
            transform.SetParent(cont);
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            Rigidbody2D[] temps = transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < temps.Length; i++)
            {
                temps[i].constraints = RigidbodyConstraints2D.FreezeRotation;
            }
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
        if (transform.name == "88" && !string.IsNullOrEmpty(currentSound1))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound1);
            currentSound1 = null;
        }
        if (transform.name.StartsWith("74_") || transform.name == "75")
        {
            GameObject[] temps = GameObject.FindGameObjectsWithTag("Tag4");
            for (int i = 0; i < temps.Length; i++)
            {
                if (temps[i].transform.childCount == 0)
                {
                    temps[i].GetComponent<BoxCollider2D>().enabled = false;
                }
            }
        }
        // Resets the drop target and re-enables centring, so the next drag starts clean. This
        // undoes ie2 turning isMiddle off.
        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// Called when a falling item touches something on an accepted layer. The item is re-parented
    /// to the touched collider's parent, stopped, made to bounce (except on a "booktop"), and its
    /// placement is saved.
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            return;
        }

        transform.SetParent(tran.parent);
        CheckTriggerEvent(tran);
        StopMove();
        if (transform.parent.name != "booktop")
        {
            Jump();
        }

        SaveChildrenPosition();
    }

    /// <summary>
    /// Ends a fall: plays the landing sound, returns the item to the UI layer, zeroes its velocity,
    /// freezes it and disables its collider.
    /// </summary>
    public override void StopMove()
    {
        Util.PlaySoundName("Drag2");
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;
    }

    void Jump()
    {
        if (isJump)
        {
            return;
        }
        // Clamps the start height: a world y below -4.6 becomes -4.5, and a local y below -600
        // inside the content becomes -600.
        if (transform.position.y < -4.6f)
        {
            transform.SetPosY(-4.5f);
        }
        if (transform.parent == cont && transform.localPosition.y < -600)
        {
            transform.SetLocalPosY(-600);
        }
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
        col.enabled = false;
        // Four relative moves (+45, -45, +15, -15) add up to 0, so after 0.65s the item is back
        // where it landed. The collider stays off until the last move finishes.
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
                        // Re-enables the stacked children disabled at drag start, frozen in place.
                        if (transform.Find("booktop") != null)
                        {
                            Rigidbody2D[] temps = transform.GetComponentsInChildren<Rigidbody2D>();
                            for (int i = 0; i < temps.Length; i++)
                            {
                                temps[i].simulated = true;
                                temps[i].constraints = RigidbodyConstraints2D.FreezeAll;
                            }
                        }
                    });
                });
            });
        });

    }

    /// <summary>
    /// Deletes the saved entry under the item's path key, clears the cached message and parent, and
    /// makes the item draggable again.
    /// </summary>
    public override void ResetPosition()
    {
        SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    /// <summary>
    /// Builds "Parent/…/name" by walking up at most 20 ancestors until one named "Content" is
    /// reached. An item "12" under "Shelf" under "Content" gives "Shelf/12". The first result is
    /// cached, so later moves do not change the key. With no "Content" within 20 levels, or no
    /// parent, the cached value is returned, which is null at first.
    /// </summary>
    string GetPreKey()
    {
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        var tran = transform.name;
        var p = transform.parent;
        if (p)
        {
            for (int i = 0; i < 20; i++)
            {
                if (p.name != "Content")
                {
                    tran = p.name + "/" + tran;
                    p = p.parent;
                }
                else
                {
                    preKey = tran;
                    return preKey;
                }
            }
        }
        return preKey;
    }

    /// <summary>
    /// Hides the pDrop and Smoke effects. It runs after landing and after a drop placement.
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
    }

    /// <summary>
    /// Waits the given number of seconds, then invokes the callback.
    /// </summary>
    IEnumerator Wait(float second, System.Action callBack)
    {
        yield return new WaitForSeconds(second);
        callBack();
    }

    /// <summary>
    /// Pours a bottle into the glass that owns the WineRoom, in timed steps of about 4s in all. The
    /// bottle, the glass drag, the slot collider and scrolling are all locked until the end, and
    /// physics is restored last.
    /// </summary>
    IEnumerator ie1(Collider2D coll)
    {
        nowCollider = coll.transform;
        col.enabled = false;
        transform.GetComponent<Rigidbody2D>().gravityScale = 0;
        drag.enabled = false;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = false;
        uiController.isDraging = false;
        coll.GetComponent<BoxCollider2D>().enabled = false;
        cont3.GetComponent<ScrollRect>().enabled = false;
        coll.transform.parent.GetComponent<UGUIDrag>().enabled = false;

        transform.GetComponent<Rigidbody2D>().gravityScale = 0;
        // Everything up to the first yield runs while the drop is handled. OnEndDragAction then
        // parents the bottle to the WineRoom, so tempPos below is local to that slot.
        transform.position = coll.transform.position + new Vector3(0f, 0f, 0);

        Util.PlaySoundName("Bottle open");

        transform.Find("gaizi").DOLocalMoveY(30, 0.5f);

        yield return new WaitForSeconds(0.5f);

        transform.Find("gaizi").gameObject.SetActive(false);

        Vector3 tempPos;
        // Tilt position. Item "75" poured into a glass named "72_*" ends at (51,140) plus (2,8),
        // which is (53,148).
        if (transform.name == "75")
        {
            tempPos = new Vector3(51, 140, 0);
        }
        else
        {
            tempPos = new Vector3(45, 120, 0);
        }
        if (coll.transform.parent.name.StartsWith("72_") || coll.transform.parent.name.StartsWith("76_"))
        {
            tempPos = tempPos + new Vector3(2, 8, 0);
        }
        transform.DOLocalMove(tempPos, 0.5f);
        transform.DOLocalRotate(new Vector3(0, 0, 135), 0.5f);

        yield return new WaitForSeconds(0.5f);

        transform.Find("wine").gameObject.SetActive(true);
        Util.PlaySoundName("Pouring juice");
        // Fades in either champagne (item "75") or wine in the glass over 2s and hides the other
        // drinks, so only one drink shows.
        if (transform.name == "75")
        {
            coll.transform.parent.Find("champagne").GetComponent<Image>().DOFade(1f, 2f);
            if (coll.transform.parent.Find("wine") != null)
            {
                coll.transform.parent.Find("wine").GetComponent<Image>().color = new Color(1, 1, 1, 0f);
            }
        }
        else
        {
            coll.transform.parent.Find("wine").GetComponent<Image>().DOFade(1f, 2f);
            if (coll.transform.parent.Find("champagne") != null)
            {
                coll.transform.parent.Find("champagne").GetComponent<Image>().color = new Color(1, 1, 1, 0f);
            }
        }
        if (coll.transform.parent.Find("juice") != null)
        {
            coll.transform.parent.Find("juice").GetComponent<Image>().color = new Color(1, 1, 1, 0f);
        }

        yield return new WaitForSeconds(2f);

        transform.Find("wine").gameObject.SetActive(false);
        transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f);
        yield return new WaitForSeconds(0.5f);

        transform.Find("gaizi").gameObject.SetActive(true);
        transform.Find("gaizi").DOLocalMoveY(0, 0.5f);

        yield return new WaitForSeconds(0.5f);

        transform.GetComponent<Rigidbody2D>().gravityScale = 1;
        coll.transform.parent.GetComponent<UGUIDrag>().enabled = true;
        coll.transform.GetComponent<BoxCollider2D>().enabled = true;
        cont3.GetComponent<ScrollRect>().enabled = true;
        transform.GetComponent<UGUIDrag>().enabled = true;
        col.enabled = true;
        drag.enabled = true;

        rb.constraints = RigidbodyConstraints2D.None;
        rb.simulated = true;
    }

    /// <summary>
    /// Feeds the held item to the player whose Head was hit. Both are locked for 2s while the
    /// eating animation and a looping sound play.
    /// </summary>
    IEnumerator ie2(Collider2D coll)
    {
        image.raycastTarget = false;
        // Set before the first yield, so OnEndDragAction parents the item to the content without
        // centring it.
        nowCollider = cont;
        isMiddle = false;
        coll.GetComponent<BoxCollider2D>().enabled = false;
        var temp = coll.transform.parent.GetComponent<DragToolPlayer>();
        temp.drag.enabled = false;
        temp.isLocked = true;

        // Aligns the item's "pos" child with the head: the offset is the item position minus the
        // pos position. A seated player lowers it by 0.15.
        Vector3 tempVec = Vector3.zero;
        if (transform.Find("pos"))
        {
            tempVec = transform.position - transform.Find("pos").position;
        }
        if (temp.state == "sit")
        {
            tempVec = tempVec + new Vector3(0f, -0.15f, 0f);
        }
        transform.position = coll.transform.position + tempVec;
        rb.simulated = false;
        col.enabled = false;
        drag.enabled = false;
        temp.PlayEatAnim(true);
        // Food fades out, or the whole item shrinks if it has no "food" child. Drinks fade their
        // content over 1s, which makes the opacity check in the drop handler fail next time.
        if (canEat)
        {
            Util.PlayMusic("eat_cream", delegate (string str)
            {
                currentSound = str;
            }, 1, true);
            if (transform.Find("food"))
            {
                transform.Find("food").GetComponent<Image>().DOFade(0f, 2f);
            }
            else
            {
                transform.DOScale(0f, 2f);
            }
        }
        else
        {
            Util.PlayMusic("Drink2", delegate (string str)
            {
                currentSound = str;
            }, 1, true);
            if (transform.Find("coffee"))
            {
                transform.Find("coffee").GetComponent<Image>().DOFade(0f, 1f);
            }
            else if (transform.Find("water"))
            {
                transform.Find("water").GetComponent<Image>().DOFade(0f, 1f);
            }
            if (transform.Find("wine"))
            {
                transform.Find("wine").GetComponent<Image>().DOFade(0f, 1f);
            }
            if (transform.Find("champagne"))
            {
                transform.Find("champagne").GetComponent<Image>().DOFade(0f, 1f);
            }
            if (transform.Find("juice"))
            {
                transform.Find("juice").GetComponent<Image>().DOFade(0f, 1f);
            }
        }

        yield return new WaitForSeconds(2);
        temp.PlayEatAnim(false);
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        temp.drag.enabled = true;
        temp.isLocked = false;
        image.raycastTarget = true;


        coll.GetComponent<BoxCollider2D>().enabled = true;
        drag.enabled = true;

        // The bodyType, constraints and simulated steps below end with a dynamic, unconstrained,
        // simulated body, so the item falls back into the content.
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

        // Food items refill after 10 more seconds, with scale and colour restored, so they can be
        // eaten again.
        if (canEat)
        {
            yield return new WaitForSeconds(10f);
            transform.localScale = Vector3.one;
            if (transform.Find("food"))
            {
                transform.Find("food").GetComponent<Image>().color = Color.white;
            }
        }

    }
    /// <summary>
    /// Completion step of the bin shrink: it restores the scale, returns the item to the content,
    /// and sets canEat false, so the food rules no longer apply. It also stores "_drag" as false so
    /// Start will not restore a saved placement.
    /// </summary>
    void itemTween()
    {
        uiController.isDraging = false;
        VibrateController.Instance.vibrate(VibrateController.Click);
        transform.localScale = Vector3.one;
        transform.SetParent(cont);
        transform.SetSiblingIndex(-2);
        canEat = false;

        SQLite.Instance.SetValue(uiController.AppId, transform.name + "_drag", false);

    }
}
