/*
 * Makes a draggable prop react to drags and drops in a scroll-view dress-up scene and keeps its
 * resting place saved. A UGUIDrag component raises events that Awake wires to the drag handlers,
 * and they run in this order: begin drag, hover, hover out, drop, end drag. Begin drag resets the
 * prop, hover runs name-specific effects on a character, drop picks the target by setting
 * nowCollider, and end drag parents the prop to that target or lets it fall into the scroll
 * content. Physics triggers call TriggerEnter to settle the prop or float it in water. The prop's
 * resting place is stored through SQLiteExtension under keys built from its name and path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Most behaviour is chosen by comparing the GameObject name with fixed names or two-character
/// prefixes, so renaming a prop in the scene changes which branches run.
/// </summary>
public class DragToolLevel18 : DragTool
{
    /// <summary>
    /// Set while the landing bounce tween chain in Jump is running. Jump returns early while it is
    /// true, and a new drag clears it.
    /// </summary>
    private bool isJump;
    /// <summary>
    /// Holds the id that Util.PlayMusic reports through its callback. The begin drag, hover out and
    /// drop handlers, and the eat coroutine, pass it to StopMusicByGUID and then set it to null.
    /// </summary>
    public string currentSound;
    /// <summary>
    /// Holds the id of the spray or brush loop. It is stopped when the spray effect finishes, on
    /// hover out and at the end of a drag.
    /// </summary>
    public string currentSound1;
    /// <summary>
    /// Holds the id of the hair-dryer loop started when a drag begins on prop "36". End drag stops
    /// it.
    /// </summary>
    public string currentSound2;
    /// <summary>
    /// Content transform of the scroll view. Props dropped on empty space, and items pushed out of
    /// a hand, are parented here with physics on.
    /// </summary>
    Transform cont;
    /// <summary>
    /// Scroll View root. Its ScrollRect is turned off while a spray or makeup effect plays and
    /// turned back on when the effect ends.
    /// </summary>
    Transform cont3;
    /// <summary>
    /// Only ResetPosition touches this field, and it sets it to null.
    /// </summary>
    string[] msg;
    Transform nowParent;
    /// <summary>
    /// Cached save key from GetPreKey. Once it is set, later calls return it without walking the
    /// hierarchy again.
    /// </summary>
    string preKey;
    string parentKey;
    /// <summary>
    /// Makes the foam on prop "78" start only once per hover. Hover out and end drag set it back to
    /// false.
    /// </summary>
    bool isPaopao;
    /// <summary>
    /// Makes the bubble sound of prop "75_1" start only once per hover. Hover out and end drag set
    /// it back to false.
    /// </summary>
    bool isBrush;
    /// <summary>
    /// The character last brushed by "75_1". The hover-out and end-drag handlers use it to undo the
    /// brush look, and they do nothing while it is null.
    /// </summary>
    GameObject person;
    private string headData108 = "necklace-12-18";

    /// <summary>
    /// Runs before Start, so the components and the home position are stored before any drag or any
    /// load of a saved position.
    /// </summary>
    private void Awake()
    {
        // Splits the comma list into the array that the coroutines below edit in place. For
        // example "0,1" becomes ["0","1"]. The coroutines write to indexes 0 and 1, so the list
        // needs at least two entries.
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();
        // Saves the scene-authored home: parent, local position and sibling index. Drops onto
        // preParent and the end of an eaten item use this to send the prop back.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();
        // Found by a full scene path, so renaming any object on that path makes Find return null
        // and the .transform access throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        cont3 = GameObject.Find("GameUI/BG/Scroll View").transform;

        // Every drag event goes to the overrides in this class. Later hand-offs rely on this, for
        // example nowCollider set during drop being read at end of drag.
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
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();
        // Loads a stored position only when this prop's "<name>_drag" flag is true. Missing flags
        // default to false, so props that were never moved keep their scene position.
        if (SQLiteExtension.SQLite.Instance.GetValue(uiController.AppId, name + "_drag", false))
        {
            LoadPosition();
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs before the begin-drag handler. It restores full scale, which undoes scale tweens such
    /// as the shrink to zero after eating.
    /// </summary>
    public override void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
    }

    public override void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // The prop is frozen and its collider is off while it is under the pointer, so physics and
        // triggers cannot move it mid-drag. The layer change below takes it out of the layers it
        // normally collides with.
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;
        isJump = false;
        transform.DOKill();
        nowCollider = null;
        Util.PlaySoundName("Drag1");
        transform.localEulerAngles = Vector3.zero;
        gameObject.layer = LayerMask.NameToLayer("DragLayer");
        // "get" means a character's hand holds the prop. The animation index is chosen from the
        // owner's posture and from which hand has exactly one child. When both hands hold an item,
        // both later checks match, so the right-hand animation is requested last.
        if (state == "get")
        {
            if (owner.state == "sit")
            {
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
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
                if (owner.handL.childCount == 0 && owner.handR.childCount == 0)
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
        // Releases the held status. The drop handler sets it again only if the prop lands in a
        // hand.
        state = null;
        // Hides resting and water markers left by StopMove and TriggerEnter, and shows the drag
        // trail that end of drag hides again.
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(false);
        if (transform.Find("sp")) transform.Find("sp").gameObject.SetActive(false);
        if (transform.Find("sw")) transform.Find("sw").gameObject.SetActive(false);
        if (transform.Find("dragEffect")) transform.Find("dragEffect").gameObject.SetActive(true);
        if (transform.Find("pao")) transform.Find("pao").gameObject.SetActive(false);

        // Stops any looped sound left from eating or drinking so it does not go on during the new
        // drag.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Ends the running coroutine in ie and runs ieCallBack, so work that coroutine had left
        // undone still runs when the prop is picked up again.
        if (ie != null || ieCallBack != null)
        {
            StopCoroutine(ie);
            if (ieCallBack != null)
            {
                ieCallBack.Invoke();
            }
        }

        // The length check comes first because names such as "6" are a single character, and
        // Substring(0, 2) would throw on them. The && short-circuits before that call.
        if (name == "6" || (name.Length >= 2 && name.Substring(0, 2) == "40"))
        {
            transform.Find("1_1").gameObject.SetActive(true);
            Util.PlayMusic("5 - 喷药perfume_spray", (str) =>
            {
                currentSound1 = str;
            });
            // Tilts the nozzle child 45 degrees while the prop is held. End drag rotates it back
            // to 0 over 0.3 seconds.
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 45), 0.3f);
        }
        if (name == "89_7")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        }
        if (name == "71" || name == "78")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, -45), 0.1f);
            transform.Find("zhuzhu").gameObject.SetActive(true);
        }
        if (name == "72_1" || name == "72_2" || name == "72_3")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
            transform.Find("zhuzhu").gameObject.SetActive(true);
        }
        if (name == "20_1")
        {
            transform.Find("Hot").gameObject.SetActive(true);
        }
        if (name == "36")
        {
            transform.Find("Blow").gameObject.SetActive(true);
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, -70), 0.1f);
            Util.PlayMusic("9 - hairDryerWorks（吹风机音效）", (str) =>
            {
                currentSound2 = str;
            });
        }
        // Shrinks necklace "108" to an 80 by 80 box with a half-scale child while it is carried.
        // The drop handler enlarges it again when it goes onto an adult or a kid.
        if (name == "108")
        {
            transform.GetChild(0).localPosition = new Vector3(0, 0, 0);
            transform.GetChild(0).localScale = new Vector3(0.5f, 0.5f, 1f);
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
        }
        // GetComponent<DragToolLevel18>() returns this same component, so this reads the prop's
        // own home parent. If a sibling "89_7" still sits there, its child is turned back to 0
        // degrees.
        if (name == "89_6" && transform.GetComponent<DragToolLevel18>().preParent.Find("89_7"))
        {
            transform.GetComponent<DragToolLevel18>().preParent.Find("89_7").GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        }
    }

    public override void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    /// <summary>
    /// Checks every collider under the pointer. Branches that start a coroutine return at once, so
    /// at most one such effect starts per call.
    /// </summary>
    public override void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        for (int i = 0; i < colls.Length; i++)
        {
            // The Unity bool conversion skips colliders that were destroyed but are still in the
            // array.
            if (colls[i] && colls[i].transform.parent.gameObject)
            {

                #region 把泡沫涂到胳膊上
                // Shows the foam child of prop "85" while it is over a body. The hover-out and
                // end-drag handlers hide it.
                if (name == "85" && colls[i].transform.name == "body")
                {
                    transform.Find("paopao").gameObject.SetActive(true);
                }
                #endregion

                #region 把泡沫涂到头上
                if (name == "78" && colls[i].transform.name == "Head" && !isPaopao)
                {
                    isPaopao = true;
                    colls[i].transform.parent.Find("paopao").gameObject.SetActive(true);
                    var temp = colls[i].transform.parent.Find("paopao").gameObject;
                    // Captures the person's foam object, so hiding it after 3 seconds still works
                    // after the pointer leaves. Hover out does not hide it early.
                    IEnumerator paoDelay()
                    {
                        yield return new WaitForSeconds(3);
                        temp.SetActive(false);
                    }
                    StartCoroutine(paoDelay());
                }
                #endregion

                #region 刷牙刷
                // The sound starts on the first hover frame only. The sprite swap below runs on
                // every hover call over the head.
                if (name == "75_1" && colls[i].transform.name == "Head")
                {
                    if (!isBrush)
                    {
                        isBrush = true;
                        Util.PlayMusic("9 - bubble（泡泡音效）", (str) => { currentSound1 = str; });
                    }
                    // Baby characters get only the sound. The return leaves before any mouth
                    // change or "Tuo" object is applied.
                    if (colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                    {
                        return;
                    }
                    // Saved so the hover-out and end-drag handlers can load mouth sprite 0 onto
                    // the same character and hide "Tuo" again.
                    person = colls[i].transform.parent.gameObject;
                    // The sprite arrives in a callback, so the bone change and the emoji happen
                    // when loading finishes, not on this frame.
                    ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/2.png", (sprite) =>
                    {
                        if (sprite != null)
                        {
                            var temp = person.GetComponent<DragToolPlayer>();
                            temp.modelSpine.ChangeBone((int)BackMouth.ToothBrush, sprite, true);
                            temp.modelSpine.SetEnable((int)BackMouth.ToothBrush, true);
                            temp.PlayEmoji(0, true);
                        }
                    }, 18);
                    person.transform.Find("Tuo").gameObject.SetActive(true);
                }
                #endregion

                #region 喷香水
                // Spray props run only on a body. The body collider's own parent must not be in
                // "Content1", so characters under that container are ignored.
                if (name == "6" || (name.Length >= 2 && name.Substring(0, 2) == "40"))
                {
                    if (colls[i].transform.name == "body")
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        // The coroutine body up to its first yield runs inside StartCoroutine. The
                        // prop therefore freezes and detaches from the pointer before this handler
                        // returns.
                        IEnumerator delay()
                        {
                            // Blanks ColLayers and every ColLayer entry so the layer check used by
                            // TriggerEnter finds no match during the effect. ColLayer is the array
                            // from Awake, so writing through tempLayer edits the stored array.
                            GetComponent<DragToolLevel18>().ColLayers = "";
                            string[] tempLayer = GetComponent<DragToolLevel18>().ColLayer;
                            tempLayer[0] = "";
                            tempLayer[1] = "";
                            rb.gravityScale = 0;
                            col.enabled = false;
                            drag.enabled = false;
                            rb.constraints = RigidbodyConstraints2D.FreezeAll;
                            rb.simulated = false;
                            uiController.isDraging = false;
                            // Turns off the person's collider, the scroll view, the person's drag
                            // and the "people" menu button, so nothing can move or swap the target
                            // during the animation.
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            cont3.GetComponent<ScrollRect>().enabled = false;
                            colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = false;
                            GetComponent<Rigidbody2D>().gravityScale = 0;
                            // Snaps the spray onto the collider's world position. The blush branch
                            // adds 0.3 on y instead of zero.
                            transform.position = colls[i].transform.position + new Vector3(0, 0, 0);
                            uiController.Menu.Find("people").GetComponent<Button>().enabled = false;
                            Vector3 leftPosition = transform.Find("LeftPos").position;
                            Vector3 rightPosition = transform.Find("RightPos").position;
                            // A zero-length move to LeftPos, then 1 second to RightPos and 1
                            // second back, gives 2 seconds of motion. That matches the 2-second
                            // wait below. Children "1_1" and "1_2" show in turn during the two
                            // legs, and the menu button comes back when the last leg ends.
                            transform.DOMove(leftPosition, 0).OnComplete(() =>
                            {
                                transform.Find("1_1").gameObject.SetActive(true);
                                transform.DOMove(rightPosition, 1f).OnComplete(() =>
                                {
                                    transform.Find("1_1").gameObject.SetActive(false);
                                    transform.Find("1_2").gameObject.SetActive(true);
                                    transform.DOMove(leftPosition, 1f).OnComplete(() =>
                                    {
                                        transform.Find("1_2").gameObject.SetActive(false);
                                        uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                                    });
                                });
                            });
                            // Resumes after the tween chain has run for about 2 seconds.
                            // Everything disabled at the start is then turned back on in reverse.
                            yield return new WaitForSeconds(2f);
                            GetComponent<Rigidbody2D>().gravityScale = 1f;
                            Util.PlaySoundName("eye wink");
                            colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                            if (!string.IsNullOrEmpty(currentSound1))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound1);
                                currentSound1 = null;
                            }
                            // i is safe to use here because the handler returns right after
                            // StartCoroutine. The loop variable the closure shares never advances
                            // past this collider.
                            colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            cont3.GetComponent<ScrollRect>().enabled = true;
                            rb.constraints = RigidbodyConstraints2D.None;
                            rb.simulated = true;
                            col.enabled = true;
                            image.raycastTarget = true;
                            drag.enabled = true;
                            GetComponent<Rigidbody2D>().gravityScale = 1f;
                            // Restores the layer list as "0,1" and writes the same values into the
                            // array in place. This assumes "0,1" was the value before the effect.
                            GetComponent<DragToolLevel18>().ColLayers = "0,1";
                            string[] tempLayer1 = GetComponent<DragToolLevel18>().ColLayer;
                            tempLayer1[0] = "0";
                            tempLayer1[1] = "1";
                        }
                        // Only one spray effect starts per hover call. Later colliders in the
                        // array are not visited.
                        StartCoroutine(delay());
                        return;
                    }
                }
                #endregion

                #region 换嘴巴
                // Same freeze, tween and restore sequence as the spray, on a head, for props whose
                // names start with "27". The chosen mouth depends on the full name.
                if (name.Length >= 2 && name.Substring(0, 2) == "27" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    IEnumerator delay()
                    {
                        // The character is read at the start so the sprite callbacks below can
                        // still reach it after the 2-second wait.
                        DragToolPlayer temp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        GetComponent<DragToolLevel18>().ColLayers = "";
                        string[] tempLayer = GetComponent<DragToolLevel18>().ColLayer;
                        tempLayer[0] = "";
                        tempLayer[1] = "";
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
                        uiController.Menu.Find("people").GetComponent<Button>().enabled = false;
                        Vector3 leftPosition = transform.Find("LeftPos").position;
                        Vector3 rightPosition = transform.Find("RightPos").position;
                        transform.DOMove(leftPosition, 0).OnComplete(() =>
                        {
                            transform.Find("1_1").gameObject.SetActive(true);
                            transform.DOMove(rightPosition, 1f).OnComplete(() =>
                            {
                                transform.Find("1_1").gameObject.SetActive(false);
                                transform.Find("1_2").gameObject.SetActive(true);
                                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                                {
                                    transform.Find("1_2").gameObject.SetActive(false);
                                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                                });
                            });
                        });
                        yield return new WaitForSeconds(2f);
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        Util.PlaySoundName("eye wink");
                        colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                        // Each "27_n" prop maps to a mouth index: "27_1" to 3, "27_2" to 5, "27_3"
                        // to 4. The change and its saved record are applied only after the sprite
                        // loads without error.
                        if (transform.name == "27_1")
                        {
                            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/3.png", (sprite) =>
                            {
                                if (sprite != null)
                                {
                                    temp.modelSpine.ChangeEmotion("mouth", 3, true, 18);
                                    // Saves the choice under "<character name>_<mouth enum value>"
                                    // as a "part-index-18" string. The index matches the one given
                                    // to ChangeEmotion, and 18 matches the last argument given to
                                    // the loader.
                                    PlayerPrefs.SetString(temp.transform.name + "_" + ((int)DragInterface.staticBackMouth).ToString(), "mouth-3-18");
                                }
                            }, 18);
                        }
                        if (transform.name == "27_2")
                        {
                            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/5.png", (sprite) =>
                            {
                                if (sprite != null)
                                {
                                    temp.modelSpine.ChangeEmotion("mouth", 5, true, 18);
                                    PlayerPrefs.SetString(temp.transform.name + "_" + ((int)DragInterface.staticBackMouth).ToString(), "mouth-5-18");
                                }
                            }, 18);
                        }
                        if (transform.name == "27_3")
                        {
                            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/4.png", (sprite) =>
                            {
                                if (sprite != null)
                                {
                                    temp.modelSpine.ChangeEmotion("mouth", 4, true, 18);
                                    PlayerPrefs.SetString(temp.transform.name + "_" + ((int)DragInterface.staticBackMouth).ToString(), "mouth-4-18");
                                }
                            }, 18);
                        }
                        // The emoji plays as soon as the wait ends, so it can start before the
                        // mouth sprite callback has fired.
                        temp.PlayEmoji(0, true);
                        colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        cont3.GetComponent<ScrollRect>().enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        GetComponent<DragToolLevel18>().ColLayers = "0,1";
                        string[] tempLayer1 = GetComponent<DragToolLevel18>().ColLayer;
                        tempLayer1[0] = "0";
                        tempLayer1[1] = "1";
                    }
                    // Only one effect starts per hover call. The return also keeps the captured
                    // loop index fixed.
                    StartCoroutine(delay());
                    return;
                }
                #endregion

                #region 肤色
                // Skin-tone props use the same sequence. Each of "28_1" to "28_3" sets one fixed
                // colour directly, with no sprite load and no PlayerPrefs record.
                if (name.Length >= 2 && name.Substring(0, 2) == "28" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    IEnumerator delay()
                    {
                        DragToolPlayer temp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        GetComponent<DragToolLevel18>().ColLayers = "";
                        string[] tempLayer = GetComponent<DragToolLevel18>().ColLayer;
                        tempLayer[0] = "";
                        tempLayer[1] = "";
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
                        uiController.Menu.Find("people").GetComponent<Button>().enabled = false;
                        Vector3 leftPosition = transform.Find("LeftPos").position;
                        Vector3 rightPosition = transform.Find("RightPos").position;
                        transform.DOMove(leftPosition, 0).OnComplete(() =>
                        {
                            transform.Find("1_1").gameObject.SetActive(true);
                            transform.DOMove(rightPosition, 1f).OnComplete(() =>
                            {
                                transform.Find("1_1").gameObject.SetActive(false);
                                transform.Find("1_2").gameObject.SetActive(true);
                                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                                {
                                    transform.Find("1_2").gameObject.SetActive(false);
                                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                                });
                            });
                        });
                        yield return new WaitForSeconds(2f);
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        Util.PlaySoundName("eye wink");
                        colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                        // Names that start with "28" but are not one of the three listed still
                        // play the animation and particles, but the skin colour stays the same.
                        if (transform.name == "28_1")
                        {
                            temp.modelSpine.ChangeSkinColor(new Color(0.7921569f, 0.5137255f, 0.3764706f), true);
                        }
                        if (transform.name == "28_2")
                        {
                            temp.modelSpine.ChangeSkinColor(new Color(0.74509805f, 0.39215687f, 0.21568628f), true);
                        }
                        if (transform.name == "28_3")
                        {
                            temp.modelSpine.ChangeSkinColor(new Color(0.9764706f, 0.8392157f, 0.7058824f), true);
                        }
                        colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        cont3.GetComponent<ScrollRect>().enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        GetComponent<DragToolLevel18>().ColLayers = "0,1";
                        string[] tempLayer1 = GetComponent<DragToolLevel18>().ColLayer;
                        tempLayer1[0] = "0";
                        tempLayer1[1] = "1";
                    }
                    StartCoroutine(delay());
                    return;
                }
                #endregion

                #region 腮红
                // Blush props use the same sequence. "30_n" loads blush sprite n and saves
                // "blush-n-18" under the backBlush key.
                if (name.Length >= 2 && name.Substring(0, 2) == "30" && colls[i].transform.name == "Head")
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    IEnumerator delay()
                    {
                        DragToolPlayer temp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        GetComponent<DragToolLevel18>().ColLayers = "";
                        string[] tempLayer = GetComponent<DragToolLevel18>().ColLayer;
                        tempLayer[0] = "";
                        tempLayer[1] = "";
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
                        // Places the brush 0.3 world units above the head collider, where the
                        // other makeup props use no offset.
                        transform.position = colls[i].transform.position + new Vector3(0, 0.3f, 0);
                        uiController.Menu.Find("people").GetComponent<Button>().enabled = false;
                        Vector3 leftPosition = transform.Find("LeftPos").position;
                        Vector3 rightPosition = transform.Find("RightPos").position;
                        transform.DOMove(leftPosition, 0).OnComplete(() =>
                        {
                            transform.Find("1_1").gameObject.SetActive(true);
                            transform.DOMove(rightPosition, 1f).OnComplete(() =>
                            {
                                transform.Find("1_1").gameObject.SetActive(false);
                                transform.Find("1_2").gameObject.SetActive(true);
                                transform.DOMove(leftPosition, 1f).OnComplete(() =>
                                {
                                    transform.Find("1_2").gameObject.SetActive(false);
                                    uiController.Menu.Find("people").GetComponent<Button>().enabled = true;
                                });
                            });
                        });
                        yield return new WaitForSeconds(2f);
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        Util.PlaySoundName("eye wink");
                        colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                        if (transform.name == "30_1")
                        {
                            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/blush/1.png", (sprite) =>
                            {
                                if (sprite != null)
                                {
                                    temp.modelSpine.ChangeSlot("blush", 1, true, 18);
                                    // The key pattern matches the mouth records, but the enum
                                    // value is DragInterface.backBlush, so blush and mouth choices
                                    // are saved under separate keys.
                                    PlayerPrefs.SetString(temp.transform.name + "_" + ((int)DragInterface.backBlush).ToString(), "blush-1-18");
                                }
                            }, 18);
                        }
                        if (transform.name == "30_2")
                        {
                            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/blush/2.png", (sprite) =>
                            {
                                if (sprite != null)
                                {
                                    temp.modelSpine.ChangeSlot("blush", 2, true, 18);
                                    PlayerPrefs.SetString(temp.transform.name + "_" + ((int)DragInterface.backBlush).ToString(), "blush-2-18");
                                }
                            }, 18);
                        }
                        if (transform.name == "30_3")
                        {
                            ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/blush/3.png", (sprite) =>
                            {
                                if (sprite != null)
                                {
                                    temp.modelSpine.ChangeSlot("blush", 3, true, 18);
                                    PlayerPrefs.SetString(temp.transform.name + "_" + ((int)DragInterface.backBlush).ToString(), "blush-3-18");
                                }
                            }, 18);
                        }
                        colls[i].transform.parent.GetComponent<UGUIDrag>().enabled = true;
                        colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                        cont3.GetComponent<ScrollRect>().enabled = true;
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.raycastTarget = true;
                        drag.enabled = true;
                        GetComponent<Rigidbody2D>().gravityScale = 1f;
                        GetComponent<DragToolLevel18>().ColLayers = "0,1";
                        string[] tempLayer1 = GetComponent<DragToolLevel18>().ColLayer;
                        tempLayer1[0] = "0";
                        tempLayer1[1] = "1";
                    }
                    StartCoroutine(delay());
                    return;
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Undoes the hover effects when the pointer leaves a collider. End drag repeats most of these
    /// resets, so either path leaves the prop in its idle state.
    /// </summary>
    public override void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Hides "pDrop" if it was showing. CheckTriggerEvent hides the same child after a drop.
        if (transform.Find("pDrop")) transform.Find("pDrop").gameObject.SetActive(false);

        #region 隐藏涂到胳膊上的泡沫
        if (name == "85")
        {
            transform.Find("paopao").gameObject.SetActive(false);
        }
        #endregion
        #region 重置泡沫状态
        // Allows the next hover of "78" over a head to show the foam again.
        if (name == "78")
        {
            isPaopao = false;
        }
        #endregion

        #region 刷牙刷
        // Runs only if a character was brushed during this drag. Otherwise person is null and
        // nothing is undone.
        if (name == "75_1")
        {
            if (person != null)
            {
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
                isBrush = false;
                // Loads mouth sprite 0 and enables that bone again, which replaces the brushing
                // sprite set while hovering.
                ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/0.png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        var temp = person.transform.GetComponent<DragToolPlayer>();
                        temp.modelSpine.ChangeBone((int)BackMouth.ToothBrush, sprite, true);
                        temp.modelSpine.SetEnable((int)BackMouth.ToothBrush, true);
                    }
                }, 18);
                // Hides "Tuo", which the brush hover showed on the character.
                person.transform.Find("Tuo").gameObject.SetActive(false);
            }
        }
        #endregion
    }

    /// <summary>
    /// Picks where the prop will land by setting nowCollider, which the end-drag handler then uses.
    /// Each matching rule returns at once, so the first collider and rule that match win. The
    /// placement branches for babies, kids and adults are the exception and keep looping.
    /// </summary>
    public override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
        // Shared by the three character-face branches below. It hides child "2" three seconds
        // after the prop is placed on a face.
        IEnumerator delay()
        {
            yield return new WaitForSeconds(3);
            transform.Find("2").gameObject.SetActive(false);
        }
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i] && colls[i].transform.parent.gameObject)
            {

                #region 放到手上
                // Hand drops are allowed only for props with canHand set. Hands are checked before
                // every other target.
                if (canHand)
                {
                    if (colls[i].transform.name == "HandL" || colls[i].transform.name == "HandR")
                    {
                        var temp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                        //如果这只手已经拿了东西
                        if (colls[i].transform.childCount == 1)
                        {
                            // The hand already holds one item. That item goes back into the scroll
                            // content with physics on, and its owner, state and target are
                            // cleared, so it falls free before this prop replaces it.
                            Transform objChild = colls[i].transform.GetChild(0);
                            objChild.SetParent(cont);
                            if (objChild.GetComponent<DragTool>())
                            {
                                var temp1 = objChild.GetComponent<DragTool>();
                                temp1.rb.constraints = RigidbodyConstraints2D.None;
                                temp1.col.enabled = true;
                                temp1.rb.simulated = true;
                                temp1.state = null;
                                temp1.owner = null;
                                temp1.nowCollider = null;
                            }
                            else if (objChild.GetComponent<DragToolCloth>())
                            {
                                var temp1 = objChild.GetComponent<DragToolCloth>();
                                temp1.rb.constraints = RigidbodyConstraints2D.None;
                                temp1.col.enabled = true;
                                temp1.rb.simulated = true;
                                temp1.state = null;
                                temp1.owner = null;
                                temp1.NowCollider = null;
                            }
                        }
                        // The prop is parented to the hand at end of drag. state "get" makes the
                        // next begin drag play the animation for putting the item down.
                        nowCollider = colls[i].transform;
                        state = "get";
                        temp.getObj = transform;
                        owner = temp;
                        // Picks the holding animation. Sitting uses 15 or 16 for a single hand and
                        // 17 when the other hand is full. Standing uses 11, 12 and 13 the same
                        // way. Example: a standing character takes the prop in HandR while HandL
                        // holds an item, so 13 plays.
                        if (temp.state == "sit")
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (temp.handR.childCount == 0)
                                {
                                    temp.modelSpine.PlayAnim(15, false);
                                }
                                else
                                {
                                    temp.modelSpine.PlayAnim(17, false);
                                }
                            }
                            else
                            {
                                if (temp.handL.childCount == 0)
                                {
                                    temp.modelSpine.PlayAnim(16, false);
                                }
                                else
                                {
                                    temp.modelSpine.PlayAnim(17, false);
                                }
                            }
                        }
                        else
                        {
                            if (colls[i].transform.name == "HandL")
                            {
                                if (temp.handR.childCount == 0)
                                {
                                    temp.modelSpine.PlayAnim(11, false);
                                }
                                else
                                {
                                    temp.modelSpine.PlayAnim(13, false);
                                }
                            }
                            else
                            {
                                if (temp.handL.childCount == 0)
                                {
                                    temp.modelSpine.PlayAnim(12, false);
                                }
                                else
                                {
                                    temp.modelSpine.PlayAnim(13, false);
                                }
                            }
                        }
                        // Hand placement ends the search. No eat, basket or home rule is checked
                        // for this drop.
                        return;
                    }
                }
                #endregion

                #region 吃喝东西
                // Food and drink go to a head collider. Containers with a "water" child need at
                // least one active child left.
                if (canEat || canDrink)
                {
                    if (colls[i].transform.name == "Head")
                    {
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
                            // j reaches childCount only if no child of "water" is active. Example:
                            // three children, all hidden, gives j = 3, so an empty container is
                            // refused.
                            if (j == transform.Find("water").childCount)
                            {
                                return;
                            }
                        }
                        // Runs the eat or drink sequence over several seconds. The steps before
                        // the first yield run inside StartCoroutine, so nowCollider and isMiddle =
                        // false are set before this handler returns.
                        IEnumerator eat()
                        {
                            var temp = colls[i].transform.parent.GetComponent<DragToolPlayer>();
                            image.raycastTarget = false;
                            nowCollider = colls[i].transform;
                            isMiddle = false;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = false;
                            temp.drag.enabled = false;
                            temp.isLocked = true;
                            // The offset makes the "pos" child, not the prop's pivot, land on the
                            // head. Sitting adults and kids get another 0.15 down, and babies get
                            // 0.18 up.
                            var tempPos = Vector3.zero;
                            if (transform.Find("pos"))
                            {
                                tempPos = transform.position - transform.Find("pos").position;
                            }
                            // Find("Anim") must exist on every character dropped here, because
                            // GetComponent is called on its result without a check.
                            if (temp.state == "sit" && !colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                tempPos += new Vector3(0, -0.15f, 0);
                            }
                            if (colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                            {
                                tempPos += new Vector3(0, 0.18f, 0);
                            }
                            transform.position = colls[i].transform.position + tempPos;
                            // Physics, collider and drag are off while the character eats, so the
                            // prop stays stuck to the head.
                            rb.simulated = false;
                            (col as Collider2D).enabled = false;
                            (drag as UGUIDrag).enabled = false;
                            temp.PlayEatAnim(true);
                            if (canEat)
                            {
                                // Food plays "eat_cream". A food item with "water" fades its
                                // active children one after another, 2 seconds each, but hides
                                // each after 1 second. Without "water" it shrinks to zero and
                                // clears its saved "_drag" flag, so Start will not restore it.
                                Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
                                if (transform.Find("water"))
                                {
                                    for (int j = 0; j < transform.Find("water").childCount; j++)
                                    {
                                        if (transform.Find("water").GetChild(j).gameObject.activeSelf)
                                        {
                                            transform.Find("water").GetChild(j).GetComponent<Image>().DOFade(0, 2);

                                            yield return new WaitForSeconds(1);
                                            transform.Find("water").GetChild(j).gameObject.SetActive(false);
                                        }
                                    }
                                }
                                else
                                {
                                    transform.DOScale(0, 2).OnComplete(() =>
                                    {
                                        SQLiteExtension.SQLite.Instance.SetValue(uiController.AppId, name + "_drag", false);
                                    });
                                }
                            }
                            else
                            {
                                // Drinks whose names start with "104", apart from "104_2", use the
                                // eating sound. All other drinks use "Drink2".
                                if (name.StartsWith("104") && name != "104_2")
                                {
                                    Util.PlayMusic("eat_cream", (str) => { currentSound = str; });
                                }
                                else
                                {
                                    Util.PlayMusic("Drink2", (str) => { currentSound = str; });
                                }
                                // Only the first child of "water" is drained for drinks. It fades
                                // over 2 seconds, then it is hidden.
                                if (transform.Find("water") && transform.Find("water").GetChild(0).gameObject.activeSelf)
                                {
                                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(0, 2);
                                    yield return new WaitForSeconds(2);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(false);
                                }
                            }
                            // Adds a 2-second wait where no fade wait ran above: for food always,
                            // and for drinks with no "water". Example: a plain food item gets 2
                            // seconds here, plus the shrink already running.
                            if (canEat || ((canDrink && !transform.Find("water"))))
                            {
                                yield return new WaitForSeconds(2f);
                            }
                            temp.PlayEatAnim(false);
                            if (!string.IsNullOrEmpty(currentSound))
                            {
                                AudioManager.Instance.StopMusicByGUID(currentSound);
                                currentSound = null;
                            }
                            temp.drag.enabled = true;
                            temp.isLocked = false;
                            image.raycastTarget = true;
                            colls[i].transform.GetComponent<BoxCollider2D>().enabled = true;
                            // Food with no "water" had shrunk away. After 10 seconds it goes back
                            // to its home parent and position at full scale, frozen.
                            if (canEat && !transform.Find("water"))
                            {
                                yield return new WaitForSeconds(10f);
                                transform.SetParent(transform.GetComponent<DragToolLevel18>().preParent);
                                transform.localPosition = transform.GetComponent<DragToolLevel18>().preLocalPositon;
                                transform.localScale = Vector3.one;
                                transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                                drag.enabled = true;
                            }
                            else
                            {
                                // Other items drop back into the scroll content. The body is made
                                // Kinematic and its simulation turned off for one frame, then made
                                // Dynamic with simulation on, so it starts falling from rest.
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
                                // Cups "46_1" and "46_2" refill 10 seconds after drinking by
                                // fading the first child of "water" back in. This uses
                                // GetChild(0), so a "water" child with at least one entry is
                                // expected.
                                if (name == "46_1" || name == "46_2")
                                {
                                    yield return new WaitForSeconds(10f);
                                    transform.Find("water").GetChild(0).GetComponent<Image>().DOFade(1, 0.1f);
                                    transform.Find("water").GetChild(0).gameObject.SetActive(true);
                                }
                            }
                        }
                        StartCoroutine(eat());
                        return;
                    }
                }
                #endregion

                #region 放置宝宝
                // Only props whose home parent is "MoRoom" take part. The face bone used depends
                // on which spine component sits under the character's "Anim": adult, kid or baby.
                if (preParent.name == "MoRoom" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    // The target is a bone transform deep in the spine skeleton, so the prop
                    // follows that face bone once end of drag parents it there.
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face_0").Find("upface").Find("mask");
                    transform.Find("2").gameObject.SetActive(true);
                    transform.Find("1").gameObject.SetActive(false);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                    transform.Find("2").localScale = new Vector3(1, 1, 1);
                    transform.Find("2").localPosition = new Vector3(57, 57, 0);
                    drag.enabled = false;
                    Util.PlaySoundName("eye wink");
                    colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                    // None of the three face branches returns. Later colliders in the array can
                    // still replace nowCollider with another rule.
                    StartCoroutine(delay());
                }
                if (preParent.name == "MoRoom" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("face").Find("upface").Find("mask");
                    transform.Find("2").gameObject.SetActive(true);
                    transform.Find("1").gameObject.SetActive(false);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                    transform.Find("2").localScale = new Vector3(0.6f, 0.6f, 1);
                    transform.Find("2").localPosition = new Vector3(19, 50, 0);
                    drag.enabled = false;
                    Util.PlaySoundName("eye wink");
                    colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                    StartCoroutine(delay());
                }
                if (preParent.name == "MoRoom" && colls[i].transform.name == "Head" && colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<BabySpine>())
                {
                    if (colls[i].transform.parent.parent.name == "Content1")
                    {
                        return;
                    }
                    nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("face").Find("mouth");
                    transform.Find("2").gameObject.SetActive(true);
                    transform.Find("1").gameObject.SetActive(false);
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                    transform.Find("2").localScale = new Vector3(0.6f, 0.6f, 1);
                    transform.Find("2").localPosition = new Vector3(-1, 33, 0);
                    drag.enabled = false;
                    Util.PlaySoundName("eye wink");
                    colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                    StartCoroutine(delay());
                }
                #endregion

                #region 放置衣服
                // Clothing can go into the cloth room only while its child "b" is active.
                // Otherwise the drop gets no target and falls.
                if (name.Length >= 6 && name.Substring(0, 6) == "cloths")
                {
                    if (colls[i].transform.name == "ClothRoom")
                    {
                        if (!transform.Find("b").gameObject.activeSelf)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                #endregion

                #region 放置海绵
                if ((name == "31_1" || name == "31_2") && colls[i].transform.name == "SpongeRoom")
                {
                    // A sponge room that already holds anything refuses the sponge.
                    if (colls[i].transform.childCount != 0)
                    {
                        return;
                    }
                    nowCollider = colls[i].transform;
                    return;
                }
                #endregion

                #region 放置篮子
                // Any prop except "59", "93" and "64_3" can go into a basket.
                if (name != "59" && name != "93" && name != "64_3" && colls[i].transform.name == "basket")
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                #endregion

                #region 放置包包
                // && binds tighter than ||. So a prop qualifies either when it has no "Bag" child
                // and its "1" child is under 150 by 180, or when it is one of the skin props
                // "28_1" to "28_3".
                if (!transform.Find("Bag") && transform.Find("1") && transform.Find("1").GetComponent<RectTransform>().sizeDelta.x < 150 && transform.Find("1").GetComponent<RectTransform>().sizeDelta.y < 180 || (name == "28_1" || name == "28_2" || name == "28_3"))
                {
                    if (colls[i].transform.name == "Bag")
                    {
                        // A bag takes a prop while it has at most three children. Example: three
                        // children accept, four refuse.
                        if (colls[i].transform.childCount > 3)
                        {
                            return;
                        }
                        nowCollider = colls[i].transform;
                        return;
                    }
                }
                #endregion

                #region 放置项链
                // The necklace returns to its room as it is, with no size change.
                if (name == "108" && colls[i].transform.name == "NecklaceRoom")
                {
                    nowCollider = colls[i].transform;
                    return;
                }
                // On a body, the necklace is parented to the character's necklace bone and resized
                // from the 80 by 80 carry box. Adults get a 180 by 80 box, and kids keep the carry
                // box with a new child offset.
                if (name == "108" && colls[i].transform.name == "body")
                {
                    if (colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<AdultSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace");
                        transform.GetChild(0).localPosition = new Vector3(35, -19, 0);
                        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(180, 80);
                        transform.GetChild(0).localScale = new Vector3(0.8f, 0.8f, 1);
                        Util.PlaySoundName("eye wink");
                        colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                    }
                    if (colls[i].transform.parent.Find("Anim") && colls[i].transform.parent.Find("Anim").GetComponent<KidSpine>())
                    {
                        if (colls[i].transform.parent.parent.name == "Content1")
                        {
                            return;
                        }
                        nowCollider = colls[i].transform.parent.Find("Anim").Find("SkeletonUtility-SkeletonRoot").GetChild(0).Find("ren").GetChild(0).Find("necklace");
                        transform.GetChild(0).localPosition = new Vector3(0, -11, 0);
                        transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1);
                        Util.PlaySoundName("eye wink");
                        colls[i].transform.parent.GetComponent<DragToolPlayer>().ShowLogoParticle();
                    }
                    // The return runs even when the body belongs to neither an adult nor a kid. In
                    // that case nowCollider stays unset and the necklace falls.
                    return;
                }
                #endregion

                // Falling back on the prop's home parent lets it go back to where it started. End
                // drag then restores preLocalPositon.
                if (colls[i].transform == preParent)
                {
                    nowCollider = preParent;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Completes the drag using the target chosen during drop. Afterwards it clears nowCollider and
    /// sets isMiddle back to true, so every drag starts from the same defaults.
    /// </summary>
    public override void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        SendEvt();
        //弹出评论框
        MainAppUtil.Instance.CheckRateUs();
        // Physics stays off while the prop is parented to a target. Only the free-fall branch
        // below turns it back on.
        uiController.isDraging = false;
        rb.simulated = false;
        if (nowCollider != null)
        {
            transform.SetParent(nowCollider);
            // isMiddle centres the prop on the target. The eat coroutine sets it to false so the
            // offset it computed on the head stays. In a hand, the "pos_1" child's local x and y
            // are subtracted, so that point sits on the hand.
            if (isMiddle)
            {
                transform.localPosition = Vector3.zero;
                if (state == "get" && transform.Find("pos_1"))
                {
                    transform.localPosition += new Vector3(-transform.Find("pos_1").localPosition.x, -transform.Find("pos_1").localPosition.y);
                }
            }
            // Home drops ignore the centring and take the stored home local position.
            if (nowCollider == preParent)
            {
                transform.localPosition = transform.GetComponent<DragToolLevel18>().preLocalPositon;
            }
            CheckTriggerEvent();
            // Position is saved for every target drop except props "13_1" to "13_5".
            if (name != "13_1" && name != "13_2" && name != "13_3" && name != "13_4" && name != "13_5")
            {
                SaveChildrenPosition();     //保存位置信息
            }
        }
        else
        {
            transform.SetParent(cont);
            // Drops onto empty space go into the scroll content with physics back on. Child bodies
            // keep their freedom to move but not to rotate.
            transform.SetSiblingIndex(-2);
            rb.simulated = true;
            col.enabled = true;
            var children = transform.GetComponentsInChildren<Rigidbody2D>();
            foreach (var item in children)
            {
                item.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // Clamps the world x between the controller's checkL and checkR markers, so a prop
            // released past either edge starts falling inside them.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }
        }
        // Stops any UGUI particle child and hides the drag trail that begin drag showed.
        if (transform.Find("dragEffect"))
        {
            if (transform.GetComponentInChildren<Particle2DUGUI>())
            {
                transform.GetComponentInChildren<Particle2DUGUI>().Stop(true);
            }
            transform.Find("dragEffect").gameObject.SetActive(false);
        }

        #region 隐藏按压一下有动画效果的道具
        //***有喷头的瓶子
        if (name == "6" || (name.Length >= 2 && name.Substring(0, 2) == "40"))
        {
            // Undoes the press effect of the spray props: it hides the mist, rotates the nozzle
            // back and stops the spray loop.
            transform.Find("1_1").gameObject.SetActive(false);
            transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            if (!string.IsNullOrEmpty(currentSound1))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound1);
                currentSound1 = null;
            }

        }
        if (name == "71" || name == "78" || name == "72_1" || name == "72_2" || name == "72_3")
        {
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            transform.Find("zhuzhu").gameObject.SetActive(false);
        }
        #endregion
        #region 隐藏涂到胳膊上的泡沫
        if (name == "85")
        {
            transform.Find("paopao").gameObject.SetActive(false);
        }
        #endregion
        #region 重置泡沫状态
        if (name == "78")
        {
            isPaopao = false;
        }
        #endregion
        #region 恢复电棒不加热状态
        if (name == "20_1")
        {
            transform.Find("Hot").gameObject.SetActive(false);
        }
        #endregion
        #region 刷牙刷
        // Repeats the brush cleanup from hover out, because a drag can end while the pointer is
        // still over the head.
        if (name == "75_1")
        {
            if (person != null)
            {
                if (!string.IsNullOrEmpty(currentSound1))
                {
                    AudioManager.Instance.StopMusicByGUID(currentSound1);
                    currentSound1 = null;
                }
                isBrush = false;
                ModelSpineManager.LoadSprite("Assets/ElsaDex/Level18/Texture/CreatePerson/mouth/0.png", (sprite) =>
                {
                    if (sprite != null)
                    {
                        var temp = person.transform.GetComponent<DragToolPlayer>();
                        temp.modelSpine.ChangeBone((int)BackMouth.ToothBrush, sprite, true);
                        temp.modelSpine.SetEnable((int)BackMouth.ToothBrush, true);
                    }
                }, 18);
                person.transform.Find("Tuo").gameObject.SetActive(false);
            }
        }
        #endregion
        #region 吹风机
        // Turns off the dryer's blow effect, straightens child "1" and stops the dryer loop
        // started when the drag began.
        if (name == "36")
        {
            transform.Find("Blow").gameObject.SetActive(false);
            transform.Find("1").DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
            if (!string.IsNullOrEmpty(currentSound2))
            {
                AudioManager.Instance.StopMusicByGUID(currentSound2);
                currentSound2 = null;
            }
        }
        #endregion

        nowCollider = null;
        isMiddle = true;
    }

    /// <summary>
    /// 判断是否碰到到澡盆的水面
    /// </summary>
    public override void TriggerEnter(Transform tran, string colLayer)
    {
        // A trigger whose layer is not accepted does nothing unless it is "99". That layer makes
        // the prop float.
        if (!CheckLayerRight(colLayer))
        {
            if (colLayer == "99")
            {
                // The prop becomes a sibling of the trigger, stops, and shows the controller's
                // water effect.
                transform.SetParent(tran.parent);
                StopMove();
                uiController.ShowWaterEffect(transform);
                if (transform.Find("sw"))
                {
                    transform.Find("sw").gameObject.SetActive(true);
                }
                else
                {
                    // The first float clones the controller's "sw" template and sizes it to this
                    // prop. Example: a 100 by 60 prop gets a "1" of 120 by 30 and a "line" 110
                    // wide.
                    var temp = Instantiate(uiController.transform.Find("sw").gameObject);
                    temp.gameObject.name = "sw";
                    temp.transform.SetParent(transform);
                    temp.transform.localScale = Vector3.one;
                    temp.transform.localEulerAngles = Vector3.zero;
                    temp.transform.localPosition = Vector3.zero;
                    temp.gameObject.SetActive(true);
                    temp.transform.Find("1").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                    temp.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2);
                    temp.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 10);
                }
                // Bobs 20 units down and back forever, easing at both ends. The begin-drag
                // handler's DOKill stops it when the prop is picked up.
                transform.DOLocalMoveY(-20, 2).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
        }
        else
        {
            // On an accepted trigger the prop is reset to full scale, parented beside the trigger,
            // stopped, bounced and saved.
            transform.localScale = new Vector3(1, 1, 1);
            transform.SetParent(tran.parent);
            // The trigger is passed in so CheckTriggerEvent looks at the trigger's parent, not the
            // prop's current parent.
            CheckTriggerEvent(tran);
            StopMove();
            Jump();
            SaveChildrenPosition();     //保存位置信息
        }
    }

    /// <summary>
    /// 暂停移动
    /// </summary>
    public override void StopMove()
    {
        // Puts the prop on the UI layer and freezes it with zero velocity and its collider off, so
        // it stays where it landed. The "s" child shows it is resting.
        Util.PlaySoundName("Drag2");
        transform.gameObject.layer = LayerMask.NameToLayer("UI");
        transform.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        transform.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        transform.GetComponent<BoxCollider2D>().enabled = false;
        if (transform.Find("s")) transform.Find("s").gameObject.SetActive(true);
    }

    /// <summary>
    /// 跳动效果
    /// </summary>
    private void Jump()
    {
        // A bounce already in progress is not restarted.
        if (isJump)
        {
            return;
        }
        // Keeps the world y at -4.5 or higher. Inside the scroll content, local y is kept at -400
        // or higher.
        if (transform.position.y < -4.6)
        {
            transform.SetPosY(-4.5f);
        }
        if (transform.parent == cont && transform.localPosition.y < -400f)
        {
            transform.SetLocalPosY(-400f);
        }
        // Moves the prop out of set x bands in the content to fixed x positions. Example: local x
        // -300 lies between -461 and -52, so it moves to -567. Positions between the bands stay
        // where they are.
        if (transform.parent == cont && transform.localPosition.x < -2854f)
        {
            transform.SetLocalPosX(-2643f);
        }
        if (transform.parent == cont && transform.localPosition.x > -1236f && transform.localPosition.x < -999f)
        {
            transform.SetLocalPosX(-1380f);
        }
        if (transform.parent == cont && transform.localPosition.x > -836f && transform.localPosition.x < -713f)
        {
            transform.SetLocalPosX(-587f);
        }
        if (transform.parent == cont && transform.localPosition.x > -461f && transform.localPosition.x < -52f)
        {
            transform.SetLocalPosX(-567f);
        }
        if (transform.parent == cont && transform.localPosition.x > 177f && transform.localPosition.x < 478)
        {
            transform.SetLocalPosX(637f);
        }
        if (transform.parent == cont && transform.localPosition.x > 2165f)
        {
            transform.SetLocalPosX(2069);
        }
        // The bounce goes up 45, down 45, up 15, down 15 relative to the start, so the prop ends
        // at the height it started. isJump is cleared only when the last tween ends.
        isJump = true;
        transform.localEulerAngles = Vector3.zero;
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

    public override void ResetPosition()
    {
        // Deletes the stored record for this prop's path key and re-enables dragging. The prop's
        // current transform is not moved here.
        SQLiteExtension.SQLite.Instance.Delete(uiController.AppId, GetPreKey());
        msg = null;
        nowParent = null;
        drag.enabled = true;
    }

    private string GetPreKey()
    {
        // Returns the cached key after the first successful build.
        if (!string.IsNullOrEmpty(preKey))
        {
            return preKey;
        }
        string curKey = gameObject.name;
        Transform parent = transform.parent;
        if (parent)
        {
            // Walks up at most 20 parents, prefixing each name until it reaches "Content", which
            // is left out. Example: prop "5" under "Shelf" under "Content" gives "Shelf/5". If
            // "Content" is not reached, nothing is cached and the unset preKey is returned.
            for (var i = 0; i < 20; i++)
            {
                if (parent.name != "Content")
                {
                    curKey = parent.name + "/" + curKey;
                    parent = parent.parent;
                }
                else
                {
                    preKey = curKey;
                    return preKey;
                }
            }
        }
        return preKey;
    }

    /// <summary>
    /// 检测是否触发事件
    /// </summary>
    public override void CheckTriggerEvent(Transform tran = null)
    {
        // Clears the drop marker and any smoke when the prop settles.
        if (transform.Find("pDrop"))
        {
            transform.Find("pDrop").gameObject.SetActive(false);
        }

        if (transform.Find("Smoke"))
        {
            transform.Find("Smoke").gameObject.SetActive(false);
        }
        // Despite the name, this holds a Transform: the trigger's parent when a trigger is passed
        // in, otherwise the prop's own parent.
        var parentName = (tran == null) ? transform.parent : tran.parent;
        // Prop "101" shows its "sp" child when it settles under a parent named "xue". Begin drag
        // hides it again.
        if (name == "101" && parentName.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
}
