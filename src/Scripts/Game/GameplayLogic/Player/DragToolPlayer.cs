/*
 * Drives a draggable character in a Unity UI scene, wiring the drag callbacks of its UGUIDrag to
 * placement, state and animation logic, and persisting where it ends up. Init reads a JSON record
 * to choose a parent under the scroll content, and LoadPosition, fired by the LoadPlayerPosition
 * message, restores local position and sibling order from that record. During a drag the body is
 * frozen and moved to a drag layer. OnDropColliderAction picks a target from the colliders under
 * the drop and sets nowCollider and state. OnEndDragAction then reparents, offsets, re-enables
 * physics or clamps the position, and saves to PlayerPrefs. TriggerEnter handles landing on
 * colliders by layer string, and Update drives random blinking and a periodic idle animation.
 */
using Newtonsoft.Json.Linq;
using Spine;
using Spine.Unity;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragToolPlayer : MonoBehaviour
{
    /// <summary>
    /// Comma-separated layer strings, split as-is in Awake with no trimming, so "1,2" gives two
    /// entries but "1, 2" gives " 2", which CheckLayerRight will not match against "2".
    /// </summary>
    public string ColLayers;
    protected string[] ColLayer;
    //存檔時判定的index
    public int j_index;

    public UGUIDrag drag;
    public Image image;
    public Rigidbody2D rb;
    public BoxCollider2D col;

    /// <summary>
    /// Starting parent, local position and sibling index, snapshotted in Awake before any saved
    /// position is applied.
    /// </summary>
    public Transform preParent;
    public Transform nowParent;
    public Transform handL;
    public Transform handR;
    public Vector3 preLocalPositon;
    public int preSiblingIndex;
    public string parentKey;
    /// <summary>
    /// Drop target chosen by OnDropColliderAction. OnEndDragAction reparents onto it when set and
    /// otherwise falls back to cont. It is cleared at drag start and again at the end of
    /// OnEndDragAction.
    /// </summary>
    public Transform nowCollider;
    public ModelSpineManager modelSpine;
    /// <summary>
    /// Mode string. Values written here are "home", "sit", "sleep", "huahuati", the literal string
    /// "null" from ChangeHandleAnim(false), and the null reference. Update's idle check only counts
    /// the null reference as idle.
    /// </summary>
    public string state;
    /// <summary>
    /// Index of the emoji effect currently shown. PlayEmoji skips all effect work when asked for
    /// the index it already holds.
    /// </summary>
    public int biaoqing;
    /// <summary>
    /// Sound names indexed by emoji index in PlayEmoji. With 16 entries, any index of 16 or more
    /// throws when PlayEmoji is called with bol true.
    /// </summary>
    private string[] voTab = { "button_pop2", "Ah ha", "heng", "baby-crying", "Ding", "eye wink", "Yeah", "Oh", "Uh oh", "Mmmm", "50 Spring", "Brrr", "Ehhh", "Yo", "Ice Cracking", "snore" };
    public bool isBlink = true;
    /// <summary>
    /// Replaced in Start by a tenth of Util.RandomInt(20, 60); a roll of 35, for example, gives a
    /// blink roughly every 3.5 seconds.
    /// </summary>
    protected float blinkTime = 2.5f;
    /// <summary>
    /// Item currently held. DropItem also reuses this field as its loop variable while releasing
    /// hand children.
    /// </summary>
    public Transform getObj;
    public bool isLocked;
    public JToken msg;
    protected UIController uiController;
    /// <summary>
    /// Scroll content found by path in Awake; it stays null if the path is not found. Init,
    /// LoadPosition, the end-of-drag fallback and the swimming move all reparent onto it.
    /// </summary>
    protected Transform cont;
    protected Particle2DSystem eatParticle2D;
    protected Transform logoParticle;
    /// <summary>
    /// Seconds since the last blink. helloTime counts toward the 13-second idle check and is reset
    /// to 0 on drag begin and drag end.
    /// </summary>
    protected float detalTime;
    protected float helloTime;
    protected float posX;
    private bool isHaveInit;
    public Coroutine initCor;

    /// <summary>
    /// Caches sibling components and children before any drag callback can run, because every
    /// handler uses rb, col and modelSpine children. particle_eat must exist as a child, since its
    /// Find result is dereferenced directly.
    /// </summary>
    protected virtual void Awake()
    {
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        //浮空模型手拖找到
        handL = transform.Find("HandL");
        handR = transform.Find("HandR");

        // If the GameUI content path is not found, cont remains null, and every later reparent
        // onto cont depends on it.
        if (GameObject.Find("GameUI/BG/Scroll View/Viewport/Content"))
        {
            cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        }
        eatParticle2D = transform.Find("particle_eat").GetComponent<Particle2DSystem>();
        logoParticle = transform.Find("particle_logo");

        drag.OnPrevBeginDragAction += OnPrevBeginDragAction;
        drag.OnBeginDragAction += OnBeginDragAction;
        drag.OnDragAction += OnDragAction;
        drag.OnEndDragAction += OnEndDragAction;
        drag.OnHoverColliderAction += OnHoverColliderAction;
        drag.OnHoverColliderOutAction += OnHoverColliderOutAction;
        drag.OnDropColliderAction += OnDropColliderAction;
        drag.DragValidCheckEvent += DragValidCheckEvent;

        // OnDestroy removes this listener, so a destroyed player is not asked to load its
        // position.
        Messenger.AddListener("LoadPlayerPosition", LoadPosition);
    }

    /// <summary>
    /// uiController is only assigned when GameUI exists, yet the drag handlers dereference it, so
    /// dragging relies on that object being present.
    /// </summary>
    protected virtual void Start()
    {
        if (GameObject.Find("GameUI"))
        {
            uiController = GameObject.Find("GameUI").GetComponent<UIController>();
            drag.dragingParentNode = uiController.transform.Find("DragParent");
        }

        blinkTime = Util.RandomInt(20, 60) / 10f;
        isHaveInit = true;
    }

    //换归档父节点
    protected virtual void SetParentAction(Transform newParent)
    {
        // SetParent keeps the world position by default, so the local position is recomputed
        // against the new parent. Callers that need exact placement overwrite localPosition
        // afterwards.
        transform.SetParent(newParent);
    }

    //协程初始化共用请求回调
    public IEnumerator Init(JToken array, int num)
    {
        msg = array;
        j_index = num;
        yield return 0;
        modelSpine.ChangeSkinColor(Util.FormatColor(msg["fuse"].ToString()), false);
        modelSpine.ChangeHairColor(Util.FormatColor(msg["fase"].ToString()), false);
        // A "pos" of "home" sets state and leaves nowParent untouched, so LoadPosition does
        // nothing for this player unless nowParent was set by another path.
        if (msg["pos"].ToString() != "home")
        {
            // "/" means directly under cont. Any other value is a path looked up under cont, and a
            // path that is not found yields null, which makes LoadPosition skip.
            if (msg["preParent"].ToString() != "/")
            {
                nowParent = cont.Find(msg["preParent"].ToString());
            }
            else
            {
                nowParent = cont;
            }
        }
        else
        {
            state = "home";
        }
    }

    //加载上次纪录坐标
    protected virtual void LoadPosition()
    {
        if (nowParent != null)
        {
            SetParentAction(nowParent);
            string[] array = msg["localPosition"].ToString().Split(",".ToCharArray());
            transform.localPosition = new Vector3(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture), float.Parse(array[2], CultureInfo.InvariantCulture));
            transform.SetSiblingIndex(int.Parse(msg["siblingIndex"].ToString()));
            // Matches only a parent named exactly "sitroom". Animation 14 is the same one
            // ChangeHandleAnim(true) plays when both hands are empty.
            if(transform.parent.name == "sitroom")
            {
                modelSpine.PlayAnim(14);
            }
        }
    }

    //保存坐标
    public void SavePosition()
    {
        Transform parentTr = transform.parent;

        if (parentTr.name == "Content1" || state == "home")
        {
            PlayerPrefs.SetInt(transform.name + "_room", 0);
            PlayerPrefs.SetInt(transform.name + "_siblingIndex", -1);
            PlayerPrefs.SetString(transform.name + "_path", "");
            PlayerPrefs.SetString(transform.name + "_status", "");
            PlayerPrefsX.SetVector3(transform.name + "_pos", Vector3.zero);
        }
        else
        {
            PlayerPrefs.SetInt(transform.name + "_room", uiController.nowLevel);
            PlayerPrefs.SetInt(transform.name + "_siblingIndex", transform.GetSiblingIndex());
            PlayerPrefs.SetString(transform.name + "_path", MainAppUtil.GetFullPath(transform));
            PlayerPrefs.SetString(transform.name + "_status", state);
            // Stored as a world-space offset from uiController.cont rather than as a local
            // position, so the value depends on where the content has scrolled.
            PlayerPrefsX.SetVector3(transform.name + "_pos", transform.position - uiController.cont.position);

            // Held items under HandL persist their own positions too. GetComponentsInChildren
            // skips inactive objects by default.
            DragTool[] handlR = transform.Find("HandL").GetComponentsInChildren<DragTool>();
            if (handlR.Length != 0)
            {
                foreach (DragTool handDrag in handlR)
                {
                    handDrag.GetComponent<DragTool>().SavePosition();
                }
            }

            DragTool[] handlL = transform.Find("HandR").GetComponentsInChildren<DragTool>();
            if (handlL.Length != 0)
            {
                foreach (DragTool handDrag in handlL)
                {
                    handDrag.GetComponent<DragTool>().SavePosition();
                }
            }

            Debug.Log("NPC path:" + PlayerPrefs.GetString(transform.name + "_path", "") + " pos:" + PlayerPrefsX.GetVector3(transform.name + "_pos") + " siblingIndex:" + PlayerPrefs.GetInt(transform.name + "_siblingIndex", 0));

            // Remembers the new parent so a later LoadPosition reparents here. The coordinates
            // LoadPosition uses still come from msg.
            nowParent = parentTr;
        }
    }

    /// <summary>
    /// Blinking pauses while isBlink is false, which happens after PlayEmoji with a non-zero index
    /// or ChangeEyes(0), and while modelSpine.typeIndex is 3. When the timer passes blinkTime, atx
    /// closes the eyes for 0.2 seconds.
    /// </summary>
    protected virtual void Update()
    {
        if (isBlink && modelSpine != null && modelSpine.typeIndex != 3)
        {
            detalTime += Time.deltaTime;
            if (detalTime >= blinkTime)
            {
                StartCoroutine(atx());
                detalTime = 0;
            }
        }
        //待机处理
        if (helloTime < 13f)
        {
            helloTime += Time.deltaTime;
        }
        else
        {
            helloTime = 0;
            if (state == null && getObj == null && string.IsNullOrEmpty(modelSpine.animationName) && transform.localEulerAngles == Vector3.zero && transform.parent.name != "Content1")
            {
                modelSpine.PlayAnim(1);
                // The 2.5-second rotate tween acts as a timer. When it ends, animation 19 plays,
                // but only if nothing was picked up in the meantime.
                modelSpine.transform.DOLocalRotate(Vector3.zero, 2.5f).OnComplete(() =>
                {
                    if (getObj == null)
                    {
                        modelSpine.PlayAnim(19);
                    }
                });
            }
        }
    }

    //拖动前一帧检查区
    private bool DragValidCheckEvent(PointerEventData eventData)
    {
        if (eventData.delta.x == 0 && eventData.delta.y == 0)
        {
            return false;
        }
        else if (transform.Find("ItemSubscripLock") && transform.Find("ItemSubscripLock").gameObject.activeSelf)
        {
            //解锁物品
            Subscription.OpenUI("unlock_item", () => { if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null) GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription(); });
            return false;
        }
        else if (transform.Find("ItemAdsLock") && transform.Find("ItemAdsLock").gameObject.activeSelf)
        {
            //解锁物品--看广告
            MainAppUtil.Instance.UnLockAds(transform, "ads_" + transform.name, (ret) => {
                if (ret)
                {
                    // A successful ad unlock hides the overlay, so the next drag passes this
                    // check.
                    transform.Find("ItemAdsLock").gameObject.SetActive(false);
                }
            }, transform.name);
            return false;
        }
        else
            return true;
    }

    //拖動前一幀
    protected virtual void OnPrevBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        transform.DOKill(false);
        transform.localScale = Vector3.one * 0.9f * uiController.menuUIAndHeightScale;
        transform.localEulerAngles = Vector3.zero;

        // A "move" parent comes from the layer "102" branch of TriggerEnter, which showed the
        // sibling img; this hides it again on pickup.
        if (transform.parent.gameObject.name == "move")
        {
            transform.parent.parent.Find("img").gameObject.SetActive(false);
        }

        if (state == "sleep")
        {
            PlayEmoji(0);
            ChangeEyes(1);
        }

        modelSpine.Model.transform.DOKill(false);
    }

    protected virtual void OnBeginDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        uiController.isDraging = true;
        //卡牌拖动时物理开关重置。
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;
        col.enabled = false;

        // Killing tweens in OnPrevBeginDragAction skips Jump's completion callbacks, so the guard
        // is cleared here or Jump would never run again.
        isJump = false;

        transform.localEulerAngles = Vector3.zero;

        // Centre anchors make localPosition relative to the parent's centre for the rest of the
        // drag and drop.
        GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
        GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);

        //更改节点
        gameObject.layer = LayerMask.NameToLayer("DragLayer");

        //关闭手上物
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(false);

        // sw is the water overlay that TriggerEnter creates or shows for layer "98"; it is hidden
        // on pickup.
        if (transform.Find("sw"))
            transform.Find("sw").gameObject.SetActive(false);

        // ChangeHandleAnim sets state to "null", which is overwritten to the null reference
        // further down. With both hands empty, animation 10 replaces the animation it just chose.
        ChangeHandleAnim();

        if (handL.childCount == 0 && handR.childCount == 0)
            modelSpine.PlayAnim(10);

        if (state == "sleep")
        {
            PlayEmoji(0);
            ChangeEyes(1);
        }

        // Stops the looping bubble sound started in TriggerEnter; its GUID is kept in
        // currentSound.
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }

        helloTime = 0;
        state = null;
        nowCollider = null;

        Util.PlaySoundName("Drag1");
    }

    protected virtual void OnDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
    }

    protected virtual void OnHoverColliderAction(UGUIDrag aDrag, Collider2D[] colls)
    {
    }

    /// <summary>
    /// Leaving a hovered collider stops the bubble loop the same way.
    /// </summary>
    protected virtual void OnHoverColliderOutAction(UGUIDrag aDrag)
    {
        if (!string.IsNullOrEmpty(currentSound))
        {
            AudioManager.Instance.StopMusicByGUID(currentSound);
            currentSound = null;
        }
    }

    /// <summary>
    /// Scans the colliders in order, and the first acceptable target ends the loop. Most targets
    /// also require childCount 0, so an occupied seat, bed or room is skipped and the next collider
    /// is tried.
    /// </summary>
    protected virtual void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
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
                if (colls[i].transform.name == "waterroom" && colls[i].transform.childCount == 0)
                {
                    //放水房间
                    nowCollider = colls[i].transform;
                    modelSpine.PlayAnim(19);
                    Util.PlaySoundName("Fall into water");
                    state = null;
                    break;
                }
                else if (colls[i].transform.name.Length > 6 && colls[i].transform.name.Substring(0, 7) == "sitroom" && colls[i].transform.childCount == 0)
                {
                    //坐在椅子
                    string[] strLs = colls[i].transform.name.Split("_", System.StringSplitOptions.None);
                    int index = 0;
                    bool isTry = false;
                    if (strLs.Length >= 2 && int.TryParse(strLs[1], out index))
                    {
                        if ((((index >> 0) & 1) != 0) && modelSpine.age == "adult" || (((index >> 1) & 1) != 0) && modelSpine.age == "kid" || (((index >> 2) & 1) != 0) && modelSpine.age == "baby")
                        {
                            isTry = true;
                        }
                        else
                        {
                            isTry = false;
                        }
                    }
                    else
                    {
                        // A name with no suffix, or one that is not a number, accepts every age.
                        isTry = true;
                    }

                    if (isTry)
                    {
                        nowCollider = colls[i].transform;
                        // ChangeHandleAnim(true) picks a seated animation from the hand contents
                        // and sets state to "sit".
                        ChangeHandleAnim(true);
                        Util.PlaySoundName("Bread fall");
                        state = "sit";
                        break;
                    }
                }
                if (colls[i].transform.name == "sleeproom" || colls[i].transform.name == "sleeproom2")
                {
                    //睡床
                    if (colls[i].transform.childCount == 0)
                    {
                        nowCollider = colls[i].transform;
                        PlayEmoji(0);
                        ChangeEyes(0);
                        modelSpine.PlayAnim(19);
                        Util.PlaySoundName("Bread fall");
                        state = "sleep";
                        break;
                    }
                }
                // The pool only accepts the player while its parent's sw child is active.
                if (colls[i].transform.name == "yongquanroom" && colls[i].transform.childCount == 0 && colls[i].transform.parent.Find("sw").gameObject.activeSelf)
                {
                    //跳入水中
                    nowCollider = colls[i].transform;
                    if (getObj == null)
                    {
                        modelSpine.PlayAnim(19);
                    }
                    Util.PlaySoundName("Fall into water");
                    state = null;
                    break;
                }
                else if (colls[i].transform.parent.name == "swimmingpos1" || colls[i].transform.parent.name == "swimmingpos2")
                {
                    //训导走向游泳池
                    modelSpine.PlayAnim(2);
                    state = "huahuati";
                    SetParentAction(cont);
                    // The target is the swimmingpos node's own localPosition, applied in cont's
                    // space.
                    transform.DOLocalMove(colls[i].transform.parent.localPosition, 1.5f).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        rb.constraints = RigidbodyConstraints2D.None;
                        rb.simulated = true;
                        col.enabled = true;
                        image.enabled = true;
                        modelSpine.PlayAnim(19);
                    });
                    break;
                }
                else if (colls[i].transform.name == "Content1" && uiController.isShowPlayer)
                {
                    //左上角玩家头像区域
                    nowCollider = colls[i].transform;
                    modelSpine.PlayAnim(19);
                    state = "home";
                    posX = Input.mousePosition.x;

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Always reports the name and clears isDraging first. With a target, it reparents there and
    /// freezes the body. Without one, it returns the player to cont, restores free physics and
    /// clamps x between checkL and checkR.
    /// </summary>
    protected virtual void OnEndDragAction(UGUIDrag aDrag, PointerEventData eventData)
    {
        string name = transform.name;
        uiController.SendEvt(name);
        MainAppUtil.Instance.CheckRateUs();
        uiController.isDraging = false;
        helloTime = 0;
        if (nowCollider != null)
        {
            // Stops any tween still moving the transform before it is reparented.
            DOTween.Kill(transform, false);
            if (nowCollider.name == "Content1")
            {
                // Items held when the player is returned to the panel are released into cont, and
                // the body parts are hidden with OpenCols(false).
                if (getObj)
                {
                    DropItem();
                    getObj = null;
                }
                OpenCols(false);
            }
            else
            {
                OpenCols(true);
            }

            SetParentAction(nowCollider);

            // The x in the target's space is read before localPosition is zeroed, because the
            // panel ordering below needs it.
            float localPositionX = transform.localPosition.x;
            transform.localPosition = Vector3.zero;

            //更改节点
            gameObject.layer = LayerMask.NameToLayer("UI");

            rb.simulated = true;
            //检查是否有改变状态
            if (nowCollider.name == "yongquanroom")
            {
                // A pool keeps the body out of the physics simulation. Other targets stay
                // simulated but frozen, and the collider is turned off.
                rb.simulated = false;
            }
            else if (nowCollider.name.StartsWith("sitroom"))
            {
                // Seats and beds lift the body by age: kid 70, baby 100, anything else 20 units
                // above the target's origin.
                if (modelSpine.age == "kid")
                {
                    transform.localPosition = new Vector3(0, 70, 0);
                }
                else if (modelSpine.age == "baby")
                {
                    transform.localPosition = new Vector3(0, 100, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(0, 20, 0);
                }
            }
            else if (nowCollider.name.StartsWith("sleeproom"))
            {
                if (modelSpine.age == "kid")
                {
                    transform.localPosition = new Vector3(0, 70, 0);
                }
                else if (modelSpine.age == "baby")
                {
                    transform.localPosition = new Vector3(0, 100, 0);
                }
                else
                {
                    transform.localPosition = new Vector3(0, 20, 0);
                }
            }

            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            col.enabled = false;

            //主屏幕列表位置重置
            if (nowCollider.name == "Content1")
            {
                // The player takes the index of the first panel child whose x is greater than the
                // drop x. With children at 0, 100 and 200 and a drop at 150, it becomes sibling 2.
                // If no child is further right, the index SetParent gave is kept.
                for (int i = 0; i < uiController.peopleContent.childCount; i++)
                {
                    if (localPositionX < uiController.peopleContent.GetChild(i).localPosition.x)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }
                }

                //重置小朋友位置
                uiController.RefreshPeopleSidebar();
                PlayEmoji(0);
            }
            // Only drops onto a target are saved here; the fallback branch does not save.
            SavePosition();
        }
        else
        {
            //切换父节点
            SetParentAction(cont);
            //撤销回到第一层
            transform.SetSiblingIndex(-1);

            //当放下时 只有当 不是微风吹进入状态可以开启
            if (state != "huahuati")
            {
                // "huahuati" is set by the swimming drop. In that case physics stays off and the
                // image is hidden until the walk tween completes.
                rb.constraints = RigidbodyConstraints2D.None;
                rb.simulated = true;
                col.enabled = true;
            }
            else
            {
                image.enabled = false;
            }

            // Clamps to the checkL and checkR markers on x only, keeping y and z. A drop at x -7
            // with checkL at -5 ends at -5.
            if (transform.position.x < uiController.checkL.position.x)
            {
                transform.position = new Vector3(uiController.checkL.position.x, transform.position.y, transform.position.z);
            }
            if (transform.position.x > uiController.checkR.position.x)
            {
                transform.position = new Vector3(uiController.checkR.position.x, transform.position.y, transform.position.z);
            }

            OpenCols(true);
            if (uiController.isShowPlayer)
            {
                uiController.RefreshPeopleSidebar();
            }
        }

        nowCollider = null;
    }

    /// <summary>
    /// When colLayer is in ColLayer, the player lands on tran's parent, bounces and saves. Layer
    /// "102" on a node named "move" instead parents into that node, rocks, and returns before Jump
    /// and SavePosition. Layer "98", when not in ColLayer, floats the player in water.
    /// </summary>
    public virtual void TriggerEnter(Transform tran, string colLayer)
    {
        if (CheckLayerRight(colLayer))
        {
            ChangeHandleAnim();
            SetParentAction(tran.parent);
            if (colLayer == "102" && tran.gameObject.name == "move")
            {
                // An occupied "move" node returns early, after the reparent to tran.parent above
                // has already happened.
                if (tran.childCount > 0) return;
                SetParentAction(tran);
                transform.localEulerAngles = new Vector3(0, 0, 2f);
                // Rocks from +2 to -2 degrees every 0.08 seconds, forever, until a tween kill at
                // pickup.
                transform.DOLocalRotate(new Vector3(0, 0, -2), 0.08f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                tran.parent.Find("img").gameObject.SetActive(true);
                Util.PlaySoundName("bottom_Save button");

                // Starts the bubble loop only once; the callback stores its GUID so later handlers
                // can stop it.
                if (string.IsNullOrEmpty(currentSound))
                {
                    Util.PlayMusic("9 - bubble（泡泡音效）", (str) => { currentSound = str; });
                }

                CheckTriggerEvent(tran);
                StopMove();
                return;
            }

            CheckTriggerEvent(tran);

            StopMove();
            Jump();
            SavePosition();
            Util.PlaySoundName("Drag2");
        }
        else
        {
            if (colLayer == "98")
            {
                SetParentAction(tran.parent);
                StopMove();
                uiController.ShowWaterEffect(transform);

                if (transform.Find("sw"))
                {
                    transform.Find("sw").gameObject.SetActive(true);
                }
                else
                {
                    // With no sw child yet, a copy of the GameUI sw template is sized to this
                    // body. A 200 by 160 rect, for example, gives part "1" 300 wide and 110 high,
                    // and a "line" 220 wide.
                    var copyObj = Instantiate(uiController.transform.Find("sw").gameObject) as GameObject;
                    copyObj.gameObject.name = "sw";
                    copyObj.transform.SetParent(transform);
                    copyObj.transform.localEulerAngles = Vector3.zero;
                    copyObj.transform.localPosition = Vector3.zero;
                    copyObj.gameObject.SetActive(true);

                    copyObj.transform.Find("1").GetComponent<RectTransform>().SetWidth(300);
                    copyObj.transform.Find("1").GetComponent<RectTransform>().SetHeight(GetComponent<RectTransform>().rect.height / 2 + 30);
                    copyObj.transform.Find("line").GetComponent<RectTransform>().SetWidth(GetComponent<RectTransform>().rect.width + 20);
                }

                ChangeHandleAnim();

                if (state == "sleep")
                {
                    PlayEmoji(0);
                    ChangeEyes(1);
                }

                // Bobs 20 units down and back every 2 seconds, relative to the current y, looping
                // until killed.
                transform.DOLocalMoveY(-20, 2f).SetRelative().SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
            }
        }
    }

    //查询是否为自己的layer
    public bool CheckLayerRight(string target)
    {
        for (int i = 0; i < ColLayer.Length; i++)
        {
            if (ColLayer[i] == target)
            {
                return true;
            }
        }

        return false;
    }

    //停止移动
    public virtual void StopMove()
    {
        DOTween.Kill(transform, false);
        rb.simulated = true;
        rb.velocity = Vector2.zero;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        col.enabled = false;

        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(true);
    }

    //放置下落处理
    protected virtual float MinY { get { return -400; } }
    protected bool isJump = false;

    protected void Jump()
    {
        // isJump blocks overlapping bounces. The normal branch clears it in its last callback,
        // after 45 up, 45 down, 15 up and 15 down (net zero, 0.65 seconds).
        if (isJump) return;
        if (transform.parent == cont && transform.localPosition.y < MinY)
            transform.SetLocalPosY(MinY);
        isJump = true;
        DOTween.Kill(transform, false);
        transform.localEulerAngles = Vector3.zero;

        if (transform.parent.name != "GameObject_110")
        {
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
        else
        {
            //木馬特殊處理
            Util.PlaySoundName("50 Spring");

            // This branch runs 150, 100 and 50 up-and-down pairs over 2.1 seconds with net zero
            // movement. It leaves isJump set, so later Jump calls return early until
            // OnBeginDragAction clears it.
            transform.DOLocalMoveY(150, 0.6f).SetRelative().OnComplete(() =>
            {
                transform.DOLocalMoveY(-150, 0.5f).SetRelative().OnComplete(() =>
                {
                    transform.DOLocalMoveY(100, 0.4f).SetRelative().OnComplete(() =>
                    {
                        transform.DOLocalMoveY(-100, 0.3f).SetRelative().OnComplete(() =>
                        {
                            transform.DOLocalMoveY(50, 0.2f).SetRelative().OnComplete(() =>
                            {
                                transform.DOLocalMoveY(-50, 0.1f).SetRelative().OnComplete(() =>
                                {
                                });
                            });
                        });
                    });
                });
            });
        }
    }

    /// <summary>
    /// Starting resets the emoji to 0, enters the eat state and plays the particle. Stopping only
    /// ends the eat state.
    /// </summary>
    public void PlayEatAnim(bool isPlay = true)
    {
        if (isPlay)
        {
            PlayEmoji(0);
            modelSpine.Eat(true);
            eatParticle2D.Play();
        }
        else
        {
            modelSpine.Eat(false);
        }
    }

    //brief: 效果表情
    public void PlayEmoji(int index, bool bol = true)
    {
        isBlink = (index == 0);
        if (biaoqing != index)
        {
            for (int i = 0; i < modelSpine.transform.Find("effect").childCount; i++)
            {
                modelSpine.transform.Find("effect").GetChild(i).gameObject.SetActive(false);
            }

            if (modelSpine.transform.Find("effect/" + index))
            {
                modelSpine.transform.Find("effect/" + index).gameObject.SetActive(true);

                // Effects 6 and 10 carry an eye that follows a bone; it is bound to the model's
                // skeleton the first time it is needed.
                if (index == 6 || index == 10)
                {
                    //修正特殊眼睛
                    BoneFollowerGraphic graphic = modelSpine.transform.Find("effect/" + index + "/eye").GetComponent<BoneFollowerGraphic>();
                    if (graphic.skeletonGraphic == null)
                    {
                        graphic.skeletonGraphic = modelSpine.Model;
                    }
                }
            }

            if (bol) Util.PlaySoundName(voTab[index]);

            if (index == 0)
            {
                modelSpine.ChangeEmotion("emotion", 0);
            }
            else
            {
                modelSpine.ChangeEmotion("emotion", index);
            }

            biaoqing = index;
        }
    }

    //brief: 开闭眼
    public void ChangeEyes(int num)
    {
        if (num == 0)
        {
            //闭眼
            isBlink = false;
            modelSpine.Blink(false);
        }
        else if (num == 1)
        {
            //开眼
            isBlink = true;
            modelSpine.Blink(true);
        }
    }

    //手部预载动作，提前播放，防止出现手拿东西才看到东西的BUG
    public void ChangeHandleAnim(bool isSit = false)
    {
        if (isSit)
        {
            if (handL.childCount == 1 && handR.childCount == 1)
            {
                modelSpine.PlayAnim(17);
            }
            else if (handR.childCount == 1)
            {
                modelSpine.PlayAnim(16);
            }
            else if (handL.childCount == 1)
            {
                modelSpine.PlayAnim(15);
            }
            else
            {
                modelSpine.PlayAnim(14);
            }
            state = "sit";
        }
        else
        {
            if (handL.childCount == 1 && handR.childCount == 1)
            {
                modelSpine.PlayAnim(13);
            }
            else if (handR.childCount == 1)
            {
                modelSpine.PlayAnim(12);
            }
            else if (handL.childCount == 1)
            {
                modelSpine.PlayAnim(11);
            }
            else
            {
                modelSpine.PlayAnim(19);
            }

            state = "null";
        }
    }

    /// <summary>
    /// Needs at least four children under particle_logo, each with a ParticleSystem.
    /// </summary>
    public void ShowLogoParticle()
    {
        for (int i = 0; i < 4; i++)
        {
            logoParticle.GetChild(i).GetComponent<ParticleSystem>().Play();
        }
    }

    //角色身上玩具默认掉落位置
    protected virtual float DropItemMoveY { get { return -460; } }

    //角色身上玩具掉落
    public virtual void DropItem()
    {
        if (getObj)
        {
            getObj = null;
            for (int i = 0; i < 2; i++)
            {
                if (i == 0)
                {
                    if (handL.childCount == 1)
                    {
                        getObj = handL.GetChild(0);
                    }
                }
                else if (i == 1)
                {
                    if (handR.childCount == 1)
                    {
                        getObj = handR.GetChild(0);
                    }
                }

                if (getObj != null)
                {
                    getObj.transform.SetParent(cont);
                    if (getObj.localPosition.y < -460) transform.SetLocalPosY(-460);

                    if (getObj.GetComponent<DragTool>())
                    {
                        DragTool dragTool = getObj.GetComponent<DragTool>();
                        dragTool.rb.constraints = RigidbodyConstraints2D.None;
                        dragTool.col.enabled = true;
                        dragTool.rb.simulated = true;
                        dragTool.state = null;
                        dragTool.owner = null;
                        dragTool.nowCollider = null;
                    }
                    else if (getObj.GetComponent<DragToolDeco>())
                    {
                        DragToolDeco dragTool = getObj.GetComponent<DragToolDeco>();
                        dragTool.rb.constraints = RigidbodyConstraints2D.None;
                        dragTool.col.enabled = true;
                        dragTool.rb.simulated = true;
                        dragTool.state = null;
                        dragTool.owner = null;
                        dragTool.NowCollider = null;
                    }
                    else if (getObj.GetComponent<DragToolCloth>())
                    {
                        DragToolCloth dragTool = getObj.GetComponent<DragToolCloth>();
                        dragTool.rb.constraints = RigidbodyConstraints2D.None;
                        dragTool.col.enabled = true;
                        dragTool.rb.simulated = true;
                        dragTool.state = null;
                        dragTool.owner = null;
                        dragTool.NowCollider = null;
                    }
                }
            }

            // Clears the held item and state after both hands are processed.
            getObj = null;
            state = null;
        }
    }

    protected string currentSound;

    /// <summary>
    /// Closes the eyes for 0.2 seconds, then opens them; Update starts it each time the blink timer
    /// elapses.
    /// </summary>
    private IEnumerator atx()
    {
        modelSpine.Blink(false);
        yield return new WaitForSeconds(0.2f);
        modelSpine.Blink(true);
    }

    /// <summary>
    /// Stops the stored init coroutine and every other coroutine, including a pending atx, and
    /// unsubscribes from the LoadPlayerPosition message.
    /// </summary>
    private void OnDestroy()
    {
        if (initCor != null)
        {
            StopCoroutine(initCor);
            initCor = null;
        }
        Messenger.RemoveListener("LoadPlayerPosition", LoadPosition);
        StopAllCoroutines();
    }

    /// <summary>
    /// Uses tran's parent when given, otherwise its own parent. The skating sound plays when that
    /// parent is named "bing" and msg "cloths" begins with "huabing".
    /// </summary>
    public void CheckTriggerEvent(Transform tran = null)
    {
        //冰面上携带滑冰板播放滑冰声
        if ((tran != null ? tran.parent : transform.parent).name == "bing" && msg["cloths"].ToString().Substring(0, 7) == "huabing")
        {
            Util.PlaySoundName("skating");
        }
    }

    /// <summary>
    /// Toggles six named children, which must all exist because each Find result is dereferenced.
    /// Hands are only shown for ages other than "baby", even when isopen is true.
    /// </summary>
    public void OpenCols(bool isopen)
    {
        transform.Find("body").gameObject.SetActive(isopen);
        transform.Find("body_1").gameObject.SetActive(isopen);
        transform.Find("HandL").gameObject.SetActive(isopen && modelSpine.age != "baby");
        transform.Find("HandR").gameObject.SetActive(isopen && modelSpine.age != "baby");
        transform.Find("Head").gameObject.SetActive(isopen);
        transform.Find("Hair").gameObject.SetActive(isopen);
    }
}
