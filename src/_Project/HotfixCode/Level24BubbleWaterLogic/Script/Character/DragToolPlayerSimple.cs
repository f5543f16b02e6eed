/*
 * Drives a draggable character that can be dropped into named room slots, the character panel or a
 * swimming path. Awake caches components and wires every UGUIDrag phase to the handlers here. On a
 * drop, OnDropColliderAction picks the first matching slot, records it in nowCollider and sets the
 * animation, sound and state string. OnEndDragAction then reparents the character into that slot,
 * freezes its body and saves the position. When no slot was chosen, it hands the character back to
 * physics instead. The state string (sit, sleep, home, huahuati) carries the outcome between
 * handlers and into the next drag.
 */
using System;
using HotFix.Common;
using MAINAPP.ElsaDex.Level13.Common.Common;
using MainApp.Script.Drag2D;
using MAINAPP;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace MAINAPP
{
public class DragToolPlayerSimple : DragToolPlayer
{
    /// <summary>
    /// Raised after the base DropItem has run.
    /// </summary>
    public event Action OnDropItem;

    /// <summary>
    /// Does not call the base Awake, so every field the handlers below use is assigned here.
    /// ColLayers is split on commas, so "a,b" gives two layer names. The object needs a
    /// particle_eat child, because its component is fetched without a check.
    /// </summary>
    protected override void Awake()
    {
        ColLayer = ColLayers.Split(",".ToCharArray());
        drag = transform.GetComponent<UGUIDrag>();
        image = transform.GetComponent<Image>();
        rb = transform.GetComponent<Rigidbody2D>();
        col = transform.GetComponent<BoxCollider2D>();

        preParent = transform.parent;
        preLocalPositon = transform.localPosition;
        preSiblingIndex = transform.GetSiblingIndex();

        handL = transform.Find("HandL");
        handR = transform.Find("HandR");

        // The scroll content is optional. When the path is not found, cont stays unset. It is the
        // parent used for the swimming path in OnDropColliderAction.
        if (GameObject.Find("GameUI/BG/Scroll View/Viewport/Content"))
        {
            cont = GameObject.Find("GameUI/BG/Scroll View/Viewport/Content").transform;
        }

        eatParticle2D = transform.Find("particle_eat").GetComponent<Particle2DSystem>();
        logoParticle = transform.Find("particle_logo");

        drag.OnPrevBeginDragAction += this.OnPrevBeginDragAction;
        drag.OnBeginDragAction += this.OnBeginDragAction;
        drag.OnDragAction += this.OnDragAction;
        drag.OnEndDragAction += this.OnEndDragAction;
        drag.OnHoverColliderAction += this.OnHoverColliderAction;
        drag.OnHoverColliderOutAction += this.OnHoverColliderOutAction;
        drag.OnDropColliderAction += this.OnDropColliderAction;

        // Lets other code ask this character to restore its position through the
        // LoadPlayerPosition message.
        Messenger.AddListener("LoadPlayerPosition", this.LoadPosition);
    }

    /// <summary>
    /// True only when the direct parent is named Content1, the character panel that OnEndDragAction
    /// docks into.
    /// </summary>
    public bool IsInCharacterPanel()
    {
        return transform.parent.name == "Content1";
    }

    /// <summary>
    /// Freezes the body while it is held and clears rotation and the jump flag. It hides the s and
    /// sw children and wakes a sleeping character. Clearing state and nowCollider means the drop
    /// must choose a fresh target.
    /// </summary>
    protected override void OnBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        uiController.isDraging = true;

        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        rb.simulated = true;

        isJump = false;
        transform.localEulerAngles = Vector3.zero;
        if (transform.Find("s"))
            transform.Find("s").gameObject.SetActive(false);
        if (transform.Find("sw"))
            transform.Find("sw").gameObject.SetActive(false);
        if (state == "sleep")
        {
            PlayEmoji(0);
            ChangeEyes(1);
        }
        helloTime = 0;
        state = null;
        nowCollider = null;
    }

    /// <summary>
    /// Kills running tweens, including a swim move in progress, and restores scale and rotation so
    /// the drag starts from a neutral pose. A parent named move marks a holder whose img sibling is
    /// hidden when the character is lifted.
    /// </summary>
    protected override void OnPrevBeginDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;

        if (transform.parent.gameObject.name == "move")
        {
            transform.parent.parent.Find("img").gameObject.SetActive(false);
        }

        if (state == "sleep")
        {
            PlayEmoji(0);
            ChangeEyes(1);
        }

        if (modelSpine != null)
        {
            modelSpine.transform.DOKill();
        }
    }

    protected override void OnEndDragAction(UGUIDrag aDrag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        string eventValue = "custom_model";
        uiController.SendEvt(eventValue);

        MainAppUtil.Instance.CheckRateUs();

        uiController.isDraging = false;
        helloTime = 0;
        // nowCollider is set only by OnDropColliderAction, so a non-null value means the drop hit
        // an accepted slot.
        if (nowCollider != null)
        {
            transform.DOKill();
            if (nowCollider.name == "Content1")
            {
                if (getObj)
                    getObj = null;
            }
            SetParentAction(nowCollider);

            // Read before the position is reset, so it still holds the drop point in the new
            // parent's space. It decides the panel order below.
            var lastPosX = transform.localPosition.x;

            transform.localPosition = Vector3.zero;
            rb.simulated = true;
            // Only yongquanroom keeps physics off after docking. Every other slot leaves the
            // frozen body simulated.
            if (nowCollider.name == "yongquanroom")
            {
                rb.simulated = false;
            }

            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            col.enabled = false;

            // Docking into the panel shrinks the character to 0.75, centres the pivots, clears the
            // drag offset, recentres the spine and disables its holders.
            if (nowCollider.name == "Content1")
            {
                transform.GetComponent<RectTransformScaller>().Scale = new Vector2(0.75f, 0.75f);
                transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
                UGUIDrag Drag = transform.GetComponent<UGUIDrag>();

                if (Drag != null)
                {
                    Drag.dragOffset = new Vector2(0, 0);
                }

                if (modelSpine != null)
                {
                    RectTransform CharacterRectTransform = modelSpine.GetComponent<RectTransform>();
                    modelSpine.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    CharacterRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
                    CharacterRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
                    CharacterRectTransform.pivot = new Vector2(0.5f, 0.5f);
                    CharacterRectTransform.anchoredPosition = new Vector2(0, -192);
                }

                transform.GetComponent<HotFix.Common.CharacterController>().ToggleHoldersEnable(false);

                // Inserts the character before the first panel child whose x is greater than the
                // drop x. For example, with children at x 0, 100 and 200 and a drop x of 150, the
                // index becomes 2. If no child is further right, the order left by reparenting
                // stays.
                for (int i = 0; i < uiController.peopleContent.childCount; i++)
                {
                    //大于顺序X轴坐标
                    if (lastPosX < uiController.peopleContent.GetChild(i).localPosition.x)
                    {
                        transform.SetSiblingIndex(i);
                        break;
                    }
                }

                uiController.RefreshPeopleSidebar();
                PlayEmoji(0);
            }
            // Only accepted drops are saved, so a release leaves the last saved position in place.
            SavePosition();
        }
        else
        {
            // With no accepted slot the character is released to physics. During the swim move
            // (huahuati) it is hidden instead, and the tween's completion shows it again.
            if (state != "huahuati")
            {
                rb.constraints = RigidbodyConstraints2D.None;
                rb.simulated = true;
                col.enabled = true;
            }
            else
            {
                image.enabled = false;
            }
            uiController.RefreshPeopleSidebar();
        }

        nowCollider = null;
    }

    public override void DropItem()
    {
        base.DropItem();

        OnDropItem?.Invoke();
    }

    /// <summary>
    /// Stops the sound from the previous drop, then checks the hit colliders in order. The first
    /// one that matches a rule wins and returns, so later colliders are ignored. Room slots accept
    /// only when they have no children, which keeps one character per slot.
    /// </summary>
    protected override void OnDropColliderAction(UGUIDrag aDrag, Collider2D[] colls)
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
                    nowCollider = colls[i].transform;
                    modelSpine.PlayAnim(19, false);
                    Util.PlaySoundName("Fall into water");
                    state = null;

                    return;
                }
                // The length check guards Substring. Any name of at least seven characters
                // starting with sitroom matches, for example sitroom and sitroom_1.
                if (colls[i].transform.name.Length > 6 && colls[i].transform.name.Substring(0, 7) == "sitroom" && colls[i].transform.childCount == 0)
                {
                    nowCollider = colls[i].transform;
                    ChangeHandleAnim(true);

                    Util.PlaySoundName("Bread fall");

                    state = "sit";

                    return;
                }
                if (colls[i].transform.name == "sleeproom" || colls[i].transform.name == "sleeproom2")
                {
                    if (colls[i].transform.childCount == 0)
                    {
                        nowCollider = colls[i].transform;
                        PlayEmoji(0);
                        ChangeEyes(0);
                        modelSpine.PlayAnim(19, false);
                        Util.PlaySoundName("Bread fall");

                        state = "sleep";

                        return;
                    }
                }
                // yongquanroom accepts only while its parent's sw child is active. The fall
                // animation is skipped while getObj is set.
                if (colls[i].transform.name == "yongquanroom" && colls[i].transform.childCount == 0 && colls[i].transform.parent.Find("sw").gameObject.activeSelf)
                {
                    nowCollider = colls[i].transform;
                    if (getObj == null) modelSpine.PlayAnim(19, false);

                    Util.PlaySoundName("Fall into water");

                    state = null;

                    return;
                }
                // Swimming slots leave nowCollider null, so if the end-drag handler runs
                // afterwards it takes the release path and hides the image because state is
                // huahuati. Meanwhile the character is moved under cont to its slot's parent
                // position over 1.5 s. It is then shown again with physics restored.
                if (colls[i].transform.parent.name == "swimmingpos1" || colls[i].transform.parent.name == "swimmingpos2")
                {
                    modelSpine.PlayAnim(2, false);
                    state = "huahuati";
                    SetParentAction(cont);

                    transform.DOLocalMove(colls[i].transform.parent.localPosition, 1.5f).SetEase(Ease.Linear).OnComplete(() =>
                   {
                       rb.constraints = RigidbodyConstraints2D.None;
                       rb.simulated = true;
                       col.enabled = true;
                       image.enabled = true;
                       modelSpine.PlayAnim(19, false);
                   });

                    return;
                }

                // Content1 accepts only while the player panel is shown. The DragItem2D flag is
                // set to skip its next fall-down, and the current mouse x is kept in posX.
                if (colls[i].transform.name == "Content1" && uiController.isShowPlayer)
                {
                    nowCollider = colls[i].transform;

                    DragItem2D item = GetComponent<DragItem2D>();

                    if (item != null)
                    {
                        item.NotTriggerFallDownNextTime = true;
                    }

                    modelSpine.PlayAnim(19, false);
                    state = "home";
                    posX = Input.mousePosition.x;

                    return;
                }
            }
        }
    }
}
}
