/*
 * Runs a draggable clothing item on the game UI, which shows either a hanging sprite (child "a")
 * or a folded sprite (child "b") loaded from a path built from age, pathName and index. UGUIDrag
 * events drive its life. Drag start frees it from any hand and stops its motion. A drop on
 * colliders picks a target such as a hand, a room, a player's body or the trash. Drag end parents
 * it to that target and saves, or lets it fall back into the scroll content with physics.
 * TriggerEnter settles it when it hits a layer listed in ColLayers. The path, index and level
 * persist in SQLite per level and object name, and Start reads them before the first sprite load.
 */
using Spine.Unity;
using System;
using System.Collections;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using SQLiteExtension;
using UnityEngine.EventSystems;

public class DragToolCloth : MonoBehaviour
{
    /// <summary>
    /// Comma-separated layer names this item accepts. Awake splits it into ColLayer, so "1,3" gives
    /// {"1","3"}, and CheckLayerRight tests against that array.
    /// </summary>
    public string ColLayers;

    private string[] ColLayer;

    public int j_index;

    public string shape;
    /// <summary>
    /// age, pathName and index build the sprite paths cloth/{age}/{pathName}/suspended or
    /// folded/{index}.png. pathName, index and level are also the record that LoadPosition and
    /// SavePosition persist.
    /// </summary>
    public string age = "adult";
    public string pathName = "level";
    public int index;
    public int level;
    /// <summary>
    /// True shows the folded sprite (imgB); false shows the hanging sprite (imgA).
    /// </summary>
    public bool isFolder;
    public UGUIDrag drag;
    public Image image;
    public Rigidbody2D rb;
    public BoxCollider2D col;

    public Transform preParent;
    public Transform nowParent;
    public Vector3 preLocalPositon;
    public int preSiblingIndex;
    public string parentKey;
    protected Transform nowCollider;

    /// <summary>
    /// The transform the item is parented to on drag end; null means it falls back into the
    /// content.
    /// </summary>
    public Transform NowCollider
    {
        get { return nowCollider; }
        set
        {
            // Undoes the offset on the old holder before switching and applies it to the new one,
            // so a "HangingPos" node is shifted at most once while it holds this item.
            if (nowCollider != null && nowCollider.name.StartsWith("HangingPos"))
            {
                nowCollider.localPosition = nowCollider.localPosition - hangOffset;
            }
            nowCollider = value;
            if (nowCollider != null && nowCollider.name.StartsWith("HangingPos"))
            {
                nowCollider.localPosition = nowCollider.localPosition + hangOffset;
            }
        }
    }
    public bool isLocked;
    /// <summary>
    /// "get" marks the item as held in a player's hand; OnBeginDragAction clears it.
    /// </summary>
    public string state;
    public DragToolPlayer owner;
    private Vector3 hangOffset = Vector3.zero;
    protected UIController uiController;
    /// <summary>
    /// Guards Jump against restarting while its bounce tweens are running.
    /// </summary>
    protected bool isJump;
    /// <summary>
    /// GUID of a playing hover sound, stopped and cleared on hover out and on drop.
    /// </summary>
    protected string currentSound;
    protected Transform cont;
    protected Transform imgA;
    protected Transform imgB;
    protected bool isBathTower;
    /// <summary>
    /// When true, drag end snaps the item to its holder's local origin; OnEndDragAction resets it
    /// to true after every drag.
    /// </summary>
    public bool isMiddle = true;
    public bool isNeedSave = true; 
    public Coroutine initCor;

    /// <summary>
    /// The first argument is true for the folded sprite's callback and false for the hanging one;
    /// the second is isFolder.
    /// </summary>
    public event Action<bool, bool> OnVisualLoaded;
    private event Action action;

    private void Awake()
    {
        // ColLayers must be set before Awake; an empty string yields a single empty entry.
        ColLayer = ColLayers.Split(",".ToCharArray());

        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        // Snapshot of the item's starting parent, position and sibling order.
        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        // Free-standing items live under this scroll content; if the path is missing, Find returns
        // null and reading .transform throws.
        cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;

        imgA = transform.Find("a");
        imgB = transform.Find("b");

        // Wires every drag phase to this component; UGUIDrag decides when each fires.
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
        // Runs in Start rather than Awake so the controller can be found after every object has
        // woken.
        uiController = GameObject.Find("GameUI").GetComponent<UIController>();

        drag.dragingParentNode = uiController.transform.Find("DragParent");

        // The content's child "2" is the gift template that CheckTriggerEvent clones.
        gift = cont.Find("2");

        // Loading the saved record first lets RefreshSelf request sprites for the stored path,
        // index and level.
        LoadPosition();
        RefreshSelf();
    }

    public void Init(JToken array, int num)
    {
    }

    public void RefreshSelf()
    {
        // Both loads report through callbacks and are skipped if the sprite is null, so a missing
        // image leaves the previous sprite in place.
        ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + "cloth/"+age+"/" + pathName+ "/suspended/" + index + ".png", sprite =>
        {
            if (sprite != null)
            {
                imgA.GetComponent<Image>().sprite = sprite;
                imgA.GetComponent<Image>().SetNativeSize();
                imgA.GetComponent<Image>().color = Color.white;
                imgA.gameObject.SetActive(!isFolder);
                OnVisualLoaded?.Invoke(false, isFolder);
            }
        }, level);

        ModelSpineManager.LoadSprite(ModelSpineManager.assetPath + "cloth/" + age + "/" + pathName + "/folded/" + index + ".png", sprite =>
        {
            if (sprite != null)
            {
                imgB.GetComponent<Image>().sprite = sprite;
                imgB.GetComponent<Image>().SetNativeSize();
                imgB.GetComponent<Image>().color = Color.white;
                if (isFolder)
                {
                    // The folded item takes 70% of the sprite's size, and the collider drops by a
                    // quarter of the height minus 6. Example: a 200x100 sprite gives a 140x70 item
                    // with collider offset (0, -19).
                    Rect rect = imgB.GetComponent<Image>().rectTransform.rect;
                    transform.GetComponent<RectTransform>().sizeDelta = new Vector2(rect.width * 0.7f, rect.height * 0.7f);
                    transform.GetComponent<BoxCollider2D>().offset = new Vector2(0,-rect.height/4+6);
                }
                imgB.gameObject.SetActive(isFolder);
                OnVisualLoaded?.Invoke(true, isFolder);
            }
        }, level);

        // Runs right after the load requests; if the folded callback arrives later, its size
        // replaces this fixed one for folded items.
        RefreshSizeDelta();
    }

    /// <summary>
    /// Fixed fallback sizes: 90x60 folded, 150x200 hanging; virtual so subclasses can choose
    /// others.
    /// </summary>
    protected virtual void RefreshSizeDelta()
    {
        if (isFolder)
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 60);
        else
            transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 200);
    }

    //加载本道具的放置记录
    private void LoadPosition()
    {
        // Reads from table "level_{nowLevel}" with keys like "level_3_7_path" for level 3 and
        // object name "7"; the current field value serves as the default.
        pathName = SQLiteExtension.SQLite.Instance.GetValue("level_" + uiController.nowLevel,
            "level_" + uiController.nowLevel + "_" + transform.name + "_path", pathName);
        index = SQLiteExtension.SQLite.Instance.GetValue("level_" + uiController.nowLevel,
            "level_" + uiController.nowLevel + "_" + transform.name + "_index", index);
        level = SQLiteExtension.SQLite.Instance.GetValue("level_" + uiController.nowLevel,
            "level_" + uiController.nowLevel + "_" + transform.name + "_level", level);
    }
    //保存本道具的放置记录
    protected void SavePosition()
    {
        // Writes the same three keys LoadPosition reads, so the next load restores this sprite
        // choice.
        SQLite.Instance.SetValue("level_" + uiController.nowLevel, "level_" + uiController.nowLevel + "_" + transform.name + "_path", pathName);
        SQLite.Instance.SetValue("level_" + uiController.nowLevel, "level_" + uiController.nowLevel + "_" + transform.name + "_index", index);
        SQLite.Instance.SetValue("level_" + uiController.nowLevel, "level_" + uiController.nowLevel + "_" + transform.name + "_level", level);
    }

    private void Update()
    {
    }

    protected virtual void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Clears any scale left by placement before the drag proper starts.
        transform.localScale = Vector3.one;
    }

    protected virtual void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        // Freezing the body and disabling the collider keeps the item from being pushed or
        // colliding while it follows the pointer.
        uiController.isDraging = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;

        // Killing the tweens stops a bounce or hover bob midway, so isJump is reset because Jump's
        // final callback will not run.
        DOTween.Kill(transform);
        isJump = false;
        transform.localEulerAngles = Vector3.zero;
        transform.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        transform.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        // Leaving a hand plays a release animation on the owner, chosen by its sit state and which
        // hand is occupied.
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

        // The item is no longer held once dragging starts.
        state = null;

        // Hides the "s" and "sw" markers that StopMove and TriggerEnter show on settled items.
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(false);

        if (transform.Find("sw"))
            transform.Find("sw").gameObject.SetActive(false);

        // Going through the property undoes any hanging offset on the previous holder.
        NowCollider = null;

        Util.PlaySoundName("Drag corn");
    }

    private void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    private void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
    }

    private void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    /// <summary>
    /// On a matching-age player with a stored outfit key such as "level-4-2", the player puts this
    /// item on and the item becomes the old outfit (path "level", index 4, level 2).
    /// </summary>
    protected virtual void TouchBody(Collider2D collider)
    {
        DragToolPlayer owner = collider.transform.parent.GetComponent<DragToolPlayer>();

        // Players in the "home" state ignore the item entirely.
        if (owner.state == "home")
            return;

        string key = PlayerPrefs.GetString(owner.transform.name + "_35", "");

        if (owner.modelSpine.age== age && !string.IsNullOrEmpty(key) )
        {
            string[] strs = key.Split('-');

            if (strs.Length >= 3)
            {
                // Passes the item's values before they are overwritten with the player's old
                // outfit.
                owner.modelSpine.ChangeCloth(pathName, index, true,level);

                pathName = strs[0];
                // int.Parse throws if the stored parts are not integers.
                index = int.Parse(strs[1]);
                level = int.Parse(strs[2]);

                Util.PlaySoundName("bling");
                owner.ShowLogoParticle();

                RefreshSelf();
            }
        }

        // Whether or not a swap happened, the item drops folded into the content one world unit
        // right of the body, with physics on.
        imgA.gameObject.SetActive(false);
        imgB.gameObject.SetActive(true);

        transform.SetParent(cont);

        transform.position = collider.transform.position + new Vector3(1, 0, 0);

        rb.constraints = RigidbodyConstraints2D.None;
        col.enabled = true;
        rb.simulated = true;
        // Leaves no holder, so OnEndDragAction takes the free-fall branch.
        NowCollider = null;
    }

    protected virtual void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        // Colliders are checked in array order; the first match wins, and a "mask" reached before
        // any match cancels the drop.
        for (int i = 0; i < colls.Length; i++)
        {
            if (colls[i].name == "mask")
                return;
            
            // Only folded items can be put into a hand.
            if (isFolder)
            {
                if (colls[i].transform.name == "HandL"
                    || colls[i].transform.name == "HandR")
                {
                    DragToolPlayer owner = colls[i].transform.parent.GetComponent<DragToolPlayer>();

                    // A hand holds one item; any current item is put back in the content with
                    // physics restored, whichever of the two tool types it is.
                    if (colls[i].transform.childCount == 1)
                    {
                        Transform child = colls[i].transform.GetChild(0);
                        child.SetParent(cont);

                        if (child.GetComponent<DragTool>())
                        {
                            DragTool tool = child.GetComponent<DragTool>();
                            tool.rb.constraints = RigidbodyConstraints2D.None;
                            tool.col.enabled = true;
                            tool.rb.simulated = true;
                            tool.state = null;
                            tool.owner = null;
                            tool.nowCollider = null;
                        }
                        else if (child.GetComponent<DragToolCloth>())
                        {
                            DragToolCloth tool = child.GetComponent<DragToolCloth>();
                            tool.rb.constraints = RigidbodyConstraints2D.None;
                            tool.col.enabled = true;
                            tool.rb.simulated = true;
                            tool.state = null;
                            tool.owner = null;
                            tool.NowCollider = null;
                        }
                    }

                    // Sets the hand as holder and links item and player both ways.
                    NowCollider = colls[i].transform;
                    state = "get";
                    owner.getObj = transform;
                    this.owner = owner;

                    // The grab animation depends on whether the player sits and whether the other
                    // hand is already full.
                    if (owner.state == "sit")
                    {
                        if (colls[i].transform.name == "HandL")
                        {
                            if (owner.handR.childCount == 0)
                            {
                                owner.modelSpine.PlayAnim(15, false);
                            }
                            else
                            {
                                owner.modelSpine.PlayAnim(17, false);
                            }
                        }
                        else
                        {
                            if (owner.handL.childCount == 0)
                            {
                                owner.modelSpine.PlayAnim(16, false);
                            }
                            else
                            {
                                owner.modelSpine.PlayAnim(17, false);
                            }
                        }
                    }
                    else
                    {
                        if (colls[i].transform.name == "HandL")
                        {
                            if (owner.handR.childCount == 0)
                            {
                                owner.modelSpine.PlayAnim(11, false);
                            }
                            else
                            {
                                owner.modelSpine.PlayAnim(13, false);
                            }
                        }
                        else
                        {
                            if (owner.handL.childCount == 0)
                            {
                                owner.modelSpine.PlayAnim(12, false);
                            }
                            else
                            {
                                owner.modelSpine.PlayAnim(13, false);
                            }
                        }
                    }

                    return;
                }
            }

            // A hanging room takes one item, and only when empty; the item unfolds to 150x300.
            if (colls[i].name == "yujingRoom" && colls[i].transform.childCount == 0)
            {
                Util.PlaySoundName("eye wink");
                NowCollider = colls[i].transform;
                imgA.gameObject.SetActive(true);
                imgB.gameObject.SetActive(false);
                isFolder = false;
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 300);
                return;
            }

            if ((colls[i].name == "yijiaRoom" || colls[i].name == "yifuroom") && colls[i].transform.childCount == 0)
            {
                Util.PlaySoundName("eye wink");
                NowCollider = colls[i].transform;
                imgA.gameObject.SetActive(true);
                imgB.gameObject.SetActive(false);
                isFolder = false;
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 300);
                return;
            }

            // Storage accepts up to five items (childCount 0 to 4); the item folds to 70% of its
            // folded sprite's size.
            if (colls[i].name == "shounaRoom" && colls[i].transform.childCount < 5)
            {
                Util.PlaySoundName("eye wink");
                NowCollider = colls[i].transform;
                imgA.gameObject.SetActive(false);
                imgB.gameObject.SetActive(true);
                isFolder = true;
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width, imgB.GetComponent<RectTransform>().rect.height) * 0.7f;
                return;
            }

            // Bodies whose grandparent is "Content1" are skipped.
            if (colls[i].name == "body" && colls[i].transform.parent.parent.name != "Content1")
            {
                TouchBody(colls[i]);
                return;
            }

            // Trash: the coroutine runs its setup at once, before its first yield, then shrinks
            // and hides the item.
            if (colls[i].transform.name == "lajiroom")
            {
                StartCoroutine(OnDestroyEffect(colls[i]));
                return;
            }
        }
    }

    protected virtual void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        MainAppUtil.Instance.CheckRateUs();

        Util.PlaySoundName("Bread fall");
        uiController.isDraging = false;
        // Physics stays off while the item sits in a holder.
        rb.simulated = false;

        // With a holder, the item is parented, its scale reset and it is optionally centred, then
        // the record is saved.
        if (NowCollider != null)
        {
            DOTween.Kill(transform);

            transform.SetParent(NowCollider);
            transform.localScale = Vector3.one;

            if (isMiddle)
                transform.localPosition = Vector3.zero;

            SavePosition();
        }
        else
        {
            // Without a holder, the item falls freely in the content, clamped on x between the
            // checkL and checkR markers.
            transform.SetParent(cont.transform);
            transform.SetSiblingIndex(-2);
            rb.constraints = RigidbodyConstraints2D.None;
            rb.simulated = true;
            col.enabled = true;
            if (transform.position.x < uiController.checkL.position.x)
                transform.position =
                    new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);

            if (transform.position.x > uiController.checkR.position.x)
                transform.position =
                    new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
        }
        
        // Runs after placement so a drop into a giftroom still gets wrapped.
        CheckTriggerEvent();

        isMiddle = true;
        isNeedSave = true;
    }

    /// <summary>
    /// Handles an item touching a layer. A non-accepted layer "99" makes it attach beside tran,
    /// fold, show its "sw" marker and bob; any other non-accepted layer is ignored.
    /// </summary>
    public virtual void TriggerEnter(Transform tran, string colLayer)
    {
        if (!CheckLayerRight(colLayer))
        {
            if (colLayer == "99")
            {
                transform.SetParent(tran.parent);

                StopMove();

                imgA.gameObject.SetActive(false);
                imgB.gameObject.SetActive(true);
                isFolder = true;
                transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width, imgB.GetComponent<RectTransform>().rect.height) * 0.7f;

                if (transform.Find("sw"))
                {
                    transform.Find("sw").gameObject.SetActive(true);
                }
                else
                {
                    // The marker is cloned from the controller's template only once; later hits
                    // reuse it.
                    GameObject t = Instantiate(uiController.transform.Find("sw").gameObject);
                    t.gameObject.name = "sw";
                    t.transform.SetParent(transform);
                    t.transform.localScale = Vector3.one;
                    t.transform.localEulerAngles = Vector3.zero;
                    t.transform.localPosition = Vector3.zero;
                    t.gameObject.SetActive(true);

                    // Sizes the marker to the item. Example: a 100-high item gives part "1" a
                    // height of 80, and "line" is 20 wider than the item.
                    t.transform.Find("1").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width);
                    t.transform.Find("1").GetComponent<RectTransform>().SetHeight(transform.GetComponent<RectTransform>().rect.height / 2 + 30);

                    t.transform.Find("line").GetComponent<RectTransform>().SetWidth(transform.GetComponent<RectTransform>().rect.width + 20);
                }

                // A relative 20-unit down-and-up yoyo with -1 loops repeats until DOTween.Kill at
                // the next drag start.
                transform.DOLocalMoveY(-20, 2f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
            
            return;
        }

        // Accepted layer: the item attaches beside tran, is checked for gift wrapping, stops and
        // bounces.
        transform.SetParent(tran.parent);

        CheckTriggerEvent(tran);

        StopMove();
        Jump();
        

        // The parent is read after CheckTriggerEvent, which may already have moved the item into a
        // gift's "in" node.
        if (transform.parent.name != "giftroom" || transform.name == "2")
        {
            SavePosition();
        }
    }

    /// <summary>
    /// Case-sensitive exact match against the split ColLayers entries.
    /// </summary>
    public bool CheckLayerRight(string target)
    {
        for (int i = 0; i < ColLayer.Length; i++)
        {
            if (ColLayer[i] == target)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Settles the item: back to the UI layer, frozen, collider off, and the "s" marker shown if
    /// present.
    /// </summary>
    public void StopMove()
    {
        gameObject.layer = LayerMask.NameToLayer("UI");
        rb.velocity = Vector3.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;

        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(true);
    }

    /// <summary>
    /// An item landing directly in a giftroom (other than one named "2") is hidden inside a fresh
    /// clone of the gift template.
    /// </summary>
    public void CheckTriggerEvent(Transform tran=null)
    {
        if (transform.parent.name == "giftroom" && transform.name != "2")
        {
            StopMove();
            image.raycastTarget = false;

            GameObject obj = Instantiate(gift.gameObject);
            obj.gameObject.name = "2";
            // Shows the "out" child at index Util.RandomInt(1, 4) minus one as the gift's look.
            obj.transform.Find("out").GetChild(Util.RandomInt(1, 4) - 1).gameObject.SetActive(true);
            obj.transform.SetParent(transform.parent);
            obj.transform.localPosition = transform.localPosition;
            obj.transform.localScale = Vector3.one;

            transform.SetParent(obj.transform.Find("in"));

            // Scaled to zero and deactivated, the item stays inside the gift's "in" node.
            transform.localScale = Vector3.zero;

            gameObject.SetActive(false);

            obj.gameObject.SetActive(true);

            obj.transform.Find("smoke").GetComponent<ParticleSystem>().Play();

            Util.PlaySoundName("10 - box change");
        }

        // Uses tran's parent when given, else the item's own parent; item "101" under "xue" shows
        // its "sp" child.
        Transform nowtr = tran == null ? transform.parent : tran.parent;

        if (transform.name == "101" && nowtr.name == "xue")
        {
            transform.Find("sp").gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Lowest local y allowed before bouncing in the content; subclasses may override it.
    /// </summary>
    protected virtual float MinLocalY
    {
        get
        {
            return -460;
        }
    }

    protected void Jump()
    {
        if (isJump)
            return;

        // Lifts an item that sits too low in the content, for example y -500 becomes -460.
        if (transform.parent == cont && transform.localPosition.y < MinLocalY)
        {
            transform.SetLocalPosY(MinLocalY);
        }

        imgA.gameObject.SetActive(false);
        imgB.gameObject.SetActive(true);
        isFolder = true;
        // Landing always folds the item to 70% of the folded sprite's size.
        transform.GetComponent<RectTransform>().sizeDelta = new Vector2(imgB.GetComponent<RectTransform>().rect.width, imgB.GetComponent<RectTransform>().rect.height) * 0.7f;

        isJump = true;

        transform.localEulerAngles = Vector3.zero;
        // Bounce of +45 over 0.2s, then -45, +15 and -15 over 0.15s each, for 0.65s in all with no
        // net movement.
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
    /// Stops the trash effect if the object is destroyed mid-animation.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Gift template from the content, set in Start.
    /// </summary>
    private Transform gift;
    
    /// <summary>
    /// Disables input, physics and collision, then shrinks the item over 0.3s and hides it.
    /// </summary>
    IEnumerator OnDestroyEffect(Collider2D colls)
    {
        image.raycastTarget = false;
        // Sets the field directly, skipping the NowCollider hanging-offset logic.
        nowCollider = colls.transform;

        // With isMiddle false, a drag end that follows does not recentre the item on the trash.
        isMiddle = false;
        isNeedSave = false;
        rb.simulated = false;

        col.enabled = false;

        GetComponent<UGUIDrag>().enabled = false;
        
        transform.DOScale(0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        gameObject.SetActive(false);
        Util.PlaySoundName("Drag2");
    }
}
