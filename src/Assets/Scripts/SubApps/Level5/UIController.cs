/*
 * Runs the menu and character sidebars for one numbered room scene. Awake works out the level id
 * and room key from saved preferences. Start restores the saved scroll offset of cont and requests
 * the shared Menu prefab from an asset bundle. When that prefab arrives, InitMenu sizes the layout
 * to the screen aspect, wires every button, builds the people sidebar through CreatePeople and
 * adds ad or subscription locks to face and action items. Button handlers, tween callbacks and
 * Update share the state in activeSide, sidebarLock and peopleScrollLock, and Update turns mouse
 * swipes into page changes. OnDisable saves the scroll offset and unregisters the subscription
 * message.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using Spine.Unity;
using UnityEngine.EventSystems;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// In builds, Awake replaces this with the saved "last_app_id"; in the editor the inspector
    /// value stays. It selects the background music, the room key, the iaps entry and which saved
    /// characters belong to this room.
    /// </summary>
    public int nowLevel = 1;
    /// <summary>
    /// Scrolled scene container. Update shifts its x while dragging near a screen edge, OnDisable
    /// saves that x, and Start restores it. Saved character positions are stored as offsets from
    /// its world position.
    /// </summary>
    public RectTransform cont;
    public RectTransform cont2;
    public RectTransform cont2Room;
    /// <summary>
    /// Seconds added in Update while isBeginTime is true. SendEvt reports the value rounded down as
    /// time_spent.
    /// </summary>
    public float v_timeCount = 0;
    /// <summary>
    /// Set by other code. While true, Update scrolls cont whenever the pointer is within a sixth of
    /// the screen width of either edge.
    /// </summary>
    public bool isDraging = false;
    public string AppId;
    public Transform adult;
    public Transform kid;
    public Transform yifu;
    public string msg;
    /// <summary>
    /// Set when the people sidebar opens, or from the saved IsShowCreatContent flag. Cleared when
    /// the people sidebar closes.
    /// </summary>
    public bool isShowPlayer = false;
    /// <summary>
    /// Pixels that cont moves on each frame of an edge drag, so the scroll speed follows the frame
    /// rate.
    /// </summary>
    private float speed = 13;
    public JArray defaultData;
    public JArray creatData;
    public JArray decoData;
    private int nowCont2Index = 1;
    private int LocalY = 250;
    /// <summary>
    /// Starts true, so the timer runs from the first frame. BeginTimeClick sets it again.
    /// </summary>
    private bool isBeginTime = true;

    public Transform checkL;
    public Transform checkR;
    public Image lightMask;
    public Transform Menu;
    public Material[] player_mats;
    public string replacement;
    public ClickEvent clickEvent;
    private GameObject eventSys;

    /// <summary>
    /// Raised with the holder transform once a character's Spine model is attached. Sidebar
    /// characters raise it as soon as the model arrives; characters placed in the room raise it
    /// after a one-second delay.
    /// </summary>
    public event Action<Transform> OnModelLoaded;

    public SkeletonGraphic skeleton;

    [HideInInspector]
    public Transform btnHome;
    [HideInInspector]
    public Transform btnStore;
    [HideInInspector]
    public Transform btnPeople;
    [HideInInspector]
    public Transform btnExpressionAction;
    [HideInInspector]
    public Transform btnExpression;
    [HideInInspector]
    public Transform btnAction;
    [HideInInspector]
    public Transform btnCreate;
    [HideInInspector]
    public Transform btnLeft;
    [HideInInspector]
    public Transform btnRight;
    [HideInInspector]
    public Transform btnClose;
    [HideInInspector]
    public Transform moregame;
    [HideInInspector]
    public Transform storeTip;
    [HideInInspector]
    public Transform expressionActionSideBar;
    [HideInInspector]
    public Transform expressionSideBar;
    [HideInInspector]
    public Transform actionSideBar;
    [HideInInspector]
    public Transform peopleSideBar;
    [HideInInspector]
    public Transform expressionContent;
    [HideInInspector]
    public Transform peopleContent;
    [HideInInspector]
    public Transform pageDot;
    /// <summary>
    /// True while the expression/action bar slides in or out. The open button and the close button
    /// do nothing until the slide tween completes and clears it.
    /// </summary>
    private bool sidebarLock;
    /// <summary>
    /// Prevents a second page tween from starting on the people sidebar before the current one
    /// finishes.
    /// </summary>
    private bool peopleScrollLock;
    /// <summary>
    /// Which sidebar is open: 0 none, 1 expressions, 2 actions, 3 people. Update reads it to route
    /// swipes, and SetMaxPageDot reads it to decide whether the dots may show.
    /// </summary>
    private int activeSide;
    /// <summary>
    /// Page of the expression bar, always 0 or 1, because only two pages are ever set.
    /// </summary>
    private int emojiPageIndex;
    private int peoplePageIndex;
    /// <summary>
    /// Clamped page count from the last SetMaxPageDot call. RightPage stops at pageMax - 1.
    /// </summary>
    private int pageMax;
    /// <summary>
    /// Anchored x of the open sidebar's content at mouse-down. Mouse-up compares against it to
    /// detect a swipe.
    /// </summary>
    private float lastContentX;
    /// <summary>
    /// Width of the Menu canvas rect, set in InitMenu. One people page is this wide.
    /// </summary>
    private float contentWidth;
    /// <summary>
    /// X of the first character on every people page. For example, a 1920-wide canvas adds (1920 -
    /// 1706) / 2 = 107, which gives 387.
    /// </summary>
    private float modelStartX = 280f;

    private void Awake()
    {

        // In the editor the inspector level is kept, so any room can be tested directly.
        if (!Application.isEditor)
        {
            nowLevel = PlayerPrefs.GetInt("last_app_id", 1);
        }
        // For example, level 5 gives AppId "Level5" and replacement "room5". AppId prefixes the
        // per-room saved values, and replacement is the room name sent with play analytics.
        AppId = "Level" + nowLevel;
        replacement = AppId.Replace("Level", "room");
        PlayerPrefs.SetInt(AppId + "_table", 1);
        eventSys = GameObject.Find("EventSystem");
        // OnCSCall forwards to this component, so a ClickEvent must sit on the same GameObject.
        clickEvent = GetComponent<ClickEvent>();
        // The common bundle is requested with no callbacks, so nothing in this class waits for it.
        AssetBundleManager.Instance.LoadAsset("mainapp/comm.unity3d", null, null);
        PlayerPrefs.SetString("moregamefrom", "subapp");
        // Clears the main app's create-room flag on every entry to this scene.
        SQLiteExtension.SQLite.Instance.SetValue("mainapp", "isEnterCreatRoom", false);
    }
    void Start()
    {
        Util.PlaySubBGM(nowLevel);
        // -10000 marks "never saved". The container is moved only when a real offset exists, and
        // the second read then returns the stored x.
        if (SQLiteExtension.SQLite.Instance.GetValue(AppId, "contentposx", -10000f) > -10000f)
        {
            cont.SetLocalPosX(SQLiteExtension.SQLite.Instance.GetValue(AppId, "contentposx", 0f));
        }
        // Menu exists only after this callback runs. Every button, sidebar and pageDot reference
        // is therefore null until InitMenu runs here. If the bundle or the prefab is missing, the
        // menu is never built.
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_menu.unity3d", (AssetBundle obj)=>
        {
            if(obj != null)
            {
                var go = obj.LoadAsset<GameObject>("Menu");
                if(go != null)
                {
                    Menu = Instantiate(go).transform;
                    Menu.name = "Menu";
                    InitMenu();
                }
            }
        }, null);
        
        // Started without waiting for the menu callback. It still finds the items that
        // CreatePeople queues, because it iterates the live list on every round.
        StartCoroutine(LoadItemPosition());
    }
    /// <summary>
    /// Ratio of this object's rect height to the Menu rect height. It scales the background slide
    /// and the size of characters placed in the room. For example, 1536 / 768 = 2 moves BG up to
    /// 850.
    /// </summary>
    [HideInInspector]
    public float menuUIAndHeightScale = 1;
    /// <summary>
    /// Caches menu children by name and adapts the layout to the aspect ratio. It then registers
    /// every click handler, builds the people sidebar and item locks, adds the scene lock when
    /// needed and sends the enter analytics. It must run once, after Menu is instantiated, and
    /// every Find assumes the prefab's child names exist.
    /// </summary>
    void InitMenu()
    {
        btnHome = Menu.Find("home");
        btnStore = Menu.Find("store");
        btnPeople = Menu.Find("people");
        btnExpressionAction = Menu.Find("expressionaction");
        btnExpression = Menu.Find("expression");
        btnAction = Menu.Find("action");
        btnCreate = Menu.Find("create");
        btnLeft = Menu.Find("left");
        btnRight = Menu.Find("right");
        btnClose = Menu.Find("close");
        moregame = Menu.Find("[MoreGameButton]");
        expressionActionSideBar = Menu.Find("expressionactionsidebar");
        expressionSideBar = expressionActionSideBar.Find("expression");
        expressionContent = expressionSideBar.Find("Scroll View").GetComponent<ScrollRect>().content;
        actionSideBar = expressionActionSideBar.Find("action");
        pageDot = Menu.Find("pagedot");
        peopleSideBar = Menu.Find("peoplesidebar");
        peopleContent = peopleSideBar.Find("Scroll View").GetComponent<ScrollRect>().content;
        Menu.GetComponent<Canvas>().worldCamera = Camera.main;
        // Extra horizontal inset for the corner buttons. It is non-zero only on screens wider than
        // 2:1.
        float s = 0;
        // Width over height. For example, 2340x1080 is about 2.17 and takes the wide branch,
        // 1920x1080 is about 1.78 and takes the middle branch, and 4:3 is 1.33 and keeps the
        // prefab layout.
        float uimaxScale = (float)Screen.width / Screen.height;
        if (uimaxScale > 2)
        {
            s = 20;
            expressionSideBar.Find("Scroll View").GetComponent<RectTransform>().sizeDelta = new Vector2(1440, 218);
            expressionContent.GetComponent<HorizontalLayoutGroup>().spacing = 50;
            expressionSideBar.Find("0").GetComponent<RectTransform>().anchoredPosition = new Vector2(831, 28);
            // Spreads the action icons horizontally by scaling each local x by 1.4 around the
            // bar's centre, while y and z stay as they are.
            for (int i = 0; i < actionSideBar.childCount; i++)
            {
                actionSideBar.GetChild(i).localPosition = new Vector3(actionSideBar.GetChild(i).localPosition.x * 1.4f, actionSideBar.GetChild(i).localPosition.y, actionSideBar.GetChild(i).localPosition.z);
            }
        }
        else if (uimaxScale > 1.44f)
        {
            expressionSideBar.Find("Scroll View").GetComponent<RectTransform>().sizeDelta = new Vector2(1308, 218);
            expressionContent.GetComponent<HorizontalLayoutGroup>().spacing = 30;
            expressionSideBar.Find("0").GetComponent<RectTransform>().anchoredPosition = new Vector2(747, 28);
            for (int i = 0; i < actionSideBar.childCount; i++)
            {
                actionSideBar.GetChild(i).localPosition = new Vector3(actionSideBar.GetChild(i).localPosition.x * 1.2f, actionSideBar.GetChild(i).localPosition.y, actionSideBar.GetChild(i).localPosition.z);
            }
        }

        // Returns both scroll contents to their first page at start.
        expressionContent.GetComponent<RectTransform>().DOAnchorPosX(0, 0.2f);
        peopleContent.GetComponent<RectTransform>().DOAnchorPosX(0, 0.2f);

        // All corner buttons share one scale. For example, home sits at (50, -50) * 2.22 = (111,
        // -111), plus the 20 inset on wide screens, with a side of 72 * 2.22 = 159.84.
        var btnSizeScale = 2.22f;
        btnHome.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -50) * btnSizeScale + new Vector2(s, 0);
        btnHome.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;
        btnStore.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, -50) * btnSizeScale + new Vector2(-s, 0);
        // The store button is scaled rather than resized: 72 / 128 * 2.22 is about 1.25.
        btnStore.localScale = Vector3.one * 72 / 128 * btnSizeScale;
        btnPeople.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, 50) * btnSizeScale + new Vector2(-s, 0);
        btnPeople.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;
        btnExpressionAction.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 50) * btnSizeScale + new Vector2(s, 0);
        btnExpressionAction.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;
        btnAction.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 50) * btnSizeScale + new Vector2(s, 0);
        btnAction.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;
        btnExpression.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 50) * btnSizeScale + new Vector2(s, 0);
        btnExpression.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;
        btnCreate.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, 50) * btnSizeScale + new Vector2(s, 0);
        btnCreate.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, 50) * btnSizeScale + new Vector2(-s, 0);
        btnClose.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * btnSizeScale;

        // The more-games scale is 0.7 times the aspect, floored at 1 and multiplied by 1.3 below
        // aspect 2. For example, 1.78 gives 1.246 * 1.3 = 1.62, 2.17 gives 1.52, and 1.33 gives 1
        // * 1.3 = 1.3.
        var ftsacle = uimaxScale * 0.7f;
        if(ftsacle < 1)
        {
            ftsacle = 1;
        }
        if(uimaxScale < 2)
        {
            ftsacle *= 1.3f;
        }
        if (ftsacle < 1)
        {
            ftsacle = 1;
        }
        moregame.GetComponent<RectTransform>().anchoredPosition = new Vector2(-120, 120) * ftsacle + new Vector2(-s, 0);
        moregame.localScale = Vector3.one * ftsacle;


        // One people page width. RefreshPeopleSidebar and the page tweens depend on it, so it must
        // be set before CreatePeople runs.
        contentWidth = Menu.GetComponent<RectTransform>().sizeDelta.x;

        // 1706 is the reference canvas width. Wider canvases move the first column right by half
        // the extra width, so each page's row stays centred.
        if (contentWidth > 1706)
        {
            modelStartX += (contentWidth - 1706) / 2;
        }
        menuUIAndHeightScale = GetComponent<RectTransform>().sizeDelta.y / Menu.GetComponent<RectTransform>().sizeDelta.y;
        btnHome.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.ReturnMap, null);
        });
        // After the shop UI closes, the item locks are refreshed. If a scene lock overlay exists
        // and the level is now subscribed or purchased, its tweens are stopped, the lock image
        // swaps and fades out over one second, and the overlay is destroyed.
        btnStore.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            Subscription.OpenUI("subapp_shop", () =>
            {
                RefreshSubscription();

                // The ?. handles scenes where no lock overlay was ever added, because Find then
                // returns null.
                SceneLock sl = Menu.Find("SceneLock(Clone)")?.GetComponent<SceneLock>();
                if (sl != null)
                {
                    if (MainAppUtil.Instance.isSubscription || MainAppUtil.Instance.iaps[nowLevel].isIaped)
                    {
                        if(sl.content != null)
                        {
                            sl.content.DOKill();
                        }
                        sl.lockImg.Find("open").gameObject.SetActive(false);
                        sl.lockImg.Find("close").gameObject.SetActive(true);
                        sl.loading.gameObject.SetActive(false);
                        sl.lockImg.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
                        {
                            Destroy(sl.gameObject);
                        });

                    }
                }
            },false, PlayerPrefs.GetString("sub_app_id", ""));
        });
        btnCreate.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            SelectPerson.Show(Menu, "doll_menu", false);
        });
        // Hides both main buttons, then slides BG and the people bar up over 0.5 s. The mask is
        // shown during the slide and hidden on completion, when the paging buttons appear. The
        // page count rounds up: 13 people give (13 + 5) / 6 = 3.
        btnPeople.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            Util.PlaySoundName("tools bar in out", 1);
            isShowPlayer = true;

            btnPeople.gameObject.SetActive(false);
            btnExpressionAction.gameObject.SetActive(false);
            transform.Find("BG").DOLocalMoveY(425 * menuUIAndHeightScale, 0.5f).OnComplete(()=> {
                peopleSideBar.Find("mask").gameObject.SetActive(false);
                btnCreate.gameObject.SetActive(true);
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
                btnClose.gameObject.SetActive(true);
                activeSide = 3;
                SetMaxPageDot((peopleContent.childCount + 5) / 6);
                SetPeoplePageDot(peoplePageIndex);
            });
            peopleSideBar.GetComponent<RectTransform>().DOAnchorPosY(425, 0.5f);
            peopleSideBar.Find("mask").gameObject.SetActive(true);
            AnalyticsManager.SendEvent("button_click", new Dictionary<string, string>() { { "from", "subapp" },{ "button" ,"doll" } });
        });
        // The open is ignored while a slide is running, but the analytics event is sent on every
        // click.
        btnExpressionAction.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!sidebarLock)
            {
                sidebarLock = true;
                Util.PlaySoundName("Cute Fun Buttons 1");
                btnExpressionAction.gameObject.SetActive(false);
                btnPeople.gameObject.SetActive(false);
                expressionActionSideBar.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f).OnComplete(() =>
                {
                    sidebarLock = false;
                    activeSide = 1;
                    btnAction.gameObject.SetActive(true);
                    btnClose.gameObject.SetActive(true);
                    pageDot.gameObject.SetActive(true);
                    // The expression bar always has exactly two pages.
                    SetMaxPageDot(2);
                    SetEmojiPageDot(emojiPageIndex);
                });
            }
            AnalyticsManager.SendEvent("button_click", new Dictionary<string, string>() { { "from", "subapp" }, { "button", "face" } });
        });
        // Switches from the action bar back to the expression bar. The action bar drops out, the
        // expression bar is placed at y 110, and the current page's icons rise one after another
        // 0.1 s apart, starting 0.3 s in. The "0" icon rises last, at 1.1 s.
        btnExpression.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            activeSide = 1;
            btnExpression.gameObject.SetActive(false);
            actionSideBar.DOLocalMoveY(-250, 0.3f);
            expressionSideBar.localPosition = new Vector3(0, 110, 0);
            for (int i = 0; i < 8; i++)
            {
                // The child index is i + page * 7. Page 0 uses children 0 to 7 and page 1 uses 7
                // to 14, so child 7 appears on both pages.
                var icon = expressionContent.GetChild(i + emojiPageIndex * 8 - emojiPageIndex).GetChild(0);
                // The slot background stays hidden until its icon has finished rising.
                icon.parent.GetComponent<Image>().enabled = false;
                icon.localPosition = new Vector3(0, -250, 0);
                icon.DOLocalMoveY(0, 0.3f).SetDelay(i * 0.1f + 0.3f).OnComplete(() =>
                {
                    icon.parent.GetComponent<Image>().enabled = true;
                });
            }
            var icon0 = expressionSideBar.Find("0").GetChild(0);
            icon0.parent.GetComponent<Image>().enabled = false;
            icon0.localPosition = icon0.localPosition + new Vector3(0, -250, 0);
            icon0.DOLocalMoveY(0, 0.3f).SetDelay(1.1f).OnComplete(() =>
            {
                icon0.parent.GetComponent<Image>().enabled = true;
            });
            // Two delayed calls restore btnAction. The second, at 1.1 s, also shows the page dots
            // for the expression bar.
            MainAppUtil.Instance.DelayCallback(() =>
            {
                btnAction.gameObject.SetActive(true);
            }, 1f);
            MainAppUtil.Instance.DelayCallback(() =>
            {
                btnAction.gameObject.SetActive(true);
                pageDot.gameObject.SetActive(true);
                SetMaxPageDot(2);
                SetEmojiPageDot(emojiPageIndex);
            }, 1.1f);
            AnalyticsManager.SendEvent("button_click", new Dictionary<string, string>() { { "from", "subapp" }, { "button", "face" } });
        });
        btnLeft.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            LeftPage();
        });
        btnRight.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            RightPage();
        });
        // Switches to the action bar. Each icon starts at y -200 and rises to 27 with a 0.1 s
        // stagger. btnExpression returns after the last icon's start delay; for example, 6 icons
        // give 0.9 s.
        btnAction.GetComponent<Button>().onClick.AddListener(() =>
        {
            Util.PlaySoundName("Cute Fun Buttons 1");
            pageDot.gameObject.SetActive(false);
            btnAction.gameObject.SetActive(false);
            expressionSideBar.DOLocalMoveY(-250, 0.3f);
            actionSideBar.localPosition = new Vector3(0, 110, 0);
            activeSide = 2;
            for (int i = 0; i < actionSideBar.childCount; i++)
            {
                var icon = actionSideBar.GetChild(i);
                icon.localPosition = new Vector3(icon.localPosition.x, -200, 0);
                icon.DOLocalMoveY(27, 0.3f).SetDelay(i * 0.1f + 0.3f);
            }
            MainAppUtil.Instance.DelayCallback(() =>
            {
                btnExpression.gameObject.SetActive(true);
            }, actionSideBar.childCount * 0.1f + 0.3f);
            AnalyticsManager.SendEvent("button_click", new Dictionary<string, string>() { { "from", "subapp" }, { "button", "action" } });
        });
        // The page dots are hidden even while a slide is locked. When the people bar is open, its
        // open animation runs in reverse. Otherwise the expression/action bar drops to -306 under
        // sidebarLock, and its inner bars reset, expression at 0 and action at -250, so the next
        // open shows expressions first.
        btnClose.GetComponent<Button>().onClick.AddListener(() =>
        {
            pageDot.gameObject.SetActive(false);
            if (!sidebarLock)
            {
                Util.PlaySoundName("Cute Fun Buttons 1");
                if (activeSide == 3)
                {
                    peopleSideBar.Find("mask").gameObject.SetActive(true);
                    Util.PlaySoundName("tools bar in out", 1);
                    isShowPlayer = false;
                    btnCreate.gameObject.SetActive(false);
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(false);
                    btnClose.gameObject.SetActive(false);
                    peopleSideBar.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);
                    transform.Find("BG").DOLocalMoveY(0, 0.5f).OnComplete(() =>
                    {
                        peopleSideBar.Find("mask").gameObject.SetActive(false);
                        btnPeople.gameObject.SetActive(true);
                        btnExpressionAction.gameObject.SetActive(true);
                        activeSide = 0;
                    });
                    AnalyticsManager.SendEvent("doll_menu", new Dictionary<string, string>() { { "button", "close" } });
                }
                else
                {
                    sidebarLock = true;
                    activeSide = 0;
                    btnExpression.gameObject.SetActive(false);
                    btnAction.gameObject.SetActive(false);
                    btnClose.gameObject.SetActive(false);
                    expressionActionSideBar.GetComponent<RectTransform>().DOAnchorPosY(-306, 0.5f).OnComplete(() =>
                    {
                        sidebarLock = false;
                        btnExpressionAction.gameObject.SetActive(true);
                        btnPeople.gameObject.SetActive(true);
                        expressionSideBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
                        actionSideBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -250, 0);
                    });
                }
            }
        });
        // The store tip image is chosen by language: the "ch" child or the "en" child.
        if (MainAppUtil.Instance.IsChinese)
        {
            storeTip = btnStore.Find("ch");
        }
        else
        {
            storeTip = btnStore.Find("en");
        }
        // The tip loop never ends by itself. It stops only through StopAllCoroutines in OnDisable
        // or OnDestroy.
        StartCoroutine(ShowStoreTip());
        CreatePeople();
        // Scenes without these markers leave the fields null.
        checkL = GameObject.Find("checkPointL")?.transform;
        checkR = GameObject.Find("checkPointR")?.transform;
        lightMask = transform.Find("lightMask")?.GetComponent<Image>();

        // Removed again in OnDisable, so the listener does not outlive the scene.
        Messenger.AddListener("RefreshSubscripted", Subscripted);
        btnStore.gameObject.SetActive(!MainAppUtil.Instance.isSubscription);


        ShowMoregame(true);

        // Face item names must parse as integers, because int.Parse throws otherwise. Item 0 is
        // never locked. When num % 3 is 2, the item always gets an ad lock. When num % 3 is 0, it
        // gets an ad lock, or a subscription lock when iapType is 1. When num % 3 is 1, it stays
        // free. For example, 1 and 4 are free, 2 and 5 are ad-locked, and 3 depends on iapType.
        for (int i = 0; i < expressionContent.childCount; i++)
        {
            var btn = expressionContent.GetChild(i);
            var num = int.Parse(btn.name);
            if (num != 0){
                if (num % 3 == 2 || (MainAppUtil.Instance.iapType != 1 && num % 3 == 0))
                {

                    // The lock key, for example "model_face2", is the same key RefreshSubscription
                    // passes to IsLock, so the two must stay in step.
                    var key = "model_face" + btn.name;
                    // The callback moves the lock badge to the icon's corner and places its button
                    // back over the icon. It also wires the unlock, which hides the badge only
                    // when the result is true. The last argument is tagged with the room, for
                    // example "room5_model_face2".
                    MainAppUtil.Instance.AddAdsLock(btn.GetChild(0), key, () =>
                    {
                        Transform lockBar = btn.GetChild(0).Find("ItemAdsLock");
                        if (lockBar)
                        {
                            lockBar.localScale = Vector3.one;
                            lockBar.localPosition = new Vector3(34, -40, 0);
                            lockBar.GetComponent<Image>().enabled = false;
                            lockBar.GetChild(0).gameObject.SetActive(true);
                            lockBar.GetChild(1).gameObject.SetActive(true);
                            lockBar.GetChild(1).localPosition = new Vector3(-34, 40, 0);
                            if (lockBar.GetChild(1).GetComponent<Button>())
                            {
                                lockBar.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    MainAppUtil.Instance.UnLockAds(btn, key, (ret) =>
                                    {
                                        if (ret)
                                        {
                                            btn.GetChild(0).Find("ItemAdsLock").gameObject.SetActive(false);
                                        }
                                    }, "room" + this.nowLevel.ToString() + "_" + key);
                                });
                            }
                        }
                    });
                }
                else if (MainAppUtil.Instance.iapType == 1 && num % 3 == 0)
                {
                    // Subscription-locked items open the subscription UI instead of an ad, and
                    // refresh all locks when it closes.
                    MainAppUtil.Instance.AddSubscripLock(btn.GetChild(0), () =>
                    {
                        Transform lockBar = btn.GetChild(0).Find("ItemSubscripLock");
                        if (lockBar)
                        {
                            lockBar.localScale = Vector3.one;
                            lockBar.localPosition = new Vector3(34, -40, 0);
                            lockBar.GetComponent<Image>().enabled = false;
                            lockBar.GetChild(0).gameObject.SetActive(true);
                            lockBar.GetChild(1).gameObject.SetActive(true);
                            lockBar.GetChild(1).localPosition = new Vector3(-34, 40, 0);
                            if (lockBar.GetChild(1).GetComponent<Button>())
                            {
                                lockBar.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    Subscription.OpenUI("unlock_item", () =>
                                    {
                                        RefreshSubscription();
                                    }, false, PlayerPrefs.GetString("sub_app_id", ""));
                                });
                            }
                        }
                    });
                }
            }
  
        }
        // Same lock scheme as the faces, with "model_action" keys. The button area is enlarged to
        // 90x140, and after an ad unlock the icon stops catching raycasts.
        for (int i = 0; i < actionSideBar.childCount; i++)
        {
            var btn = actionSideBar.GetChild(i);
            var num = int.Parse(btn.name);
            if (num != 0)
            {
                if (num % 3 == 2 || (MainAppUtil.Instance.iapType != 1 && num % 3 == 0))
                {
                    var key = "model_action" + btn.name;
                    MainAppUtil.Instance.AddAdsLock(btn.GetChild(0), key, () =>
                    {
                        Transform lockBar = btn.GetChild(0).Find("ItemAdsLock");
                        if (lockBar)
                        {
                            lockBar.localScale = Vector3.one;
                            lockBar.localPosition = new Vector3(26, -46, 0);
                            lockBar.GetComponent<Image>().enabled = false;
                            lockBar.GetChild(0).gameObject.SetActive(true);
                            lockBar.GetChild(1).gameObject.SetActive(true);
                            lockBar.GetChild(1).localPosition = new Vector3(-26, 46, 0);
                            lockBar.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(90, 140);
                            if (lockBar.GetChild(1).GetComponent<Button>())
                            {
                                lockBar.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    MainAppUtil.Instance.UnLockAds(btn, key, (ret) =>
                                    {
                                        if (ret)
                                        {
                                            btn.GetChild(0).Find("ItemAdsLock").gameObject.SetActive(false);
                                            btn.GetChild(0).GetComponent<Image>().raycastTarget = false;
                                        }
                                    }, "room" + this.nowLevel.ToString() + "_" + key);
                                });
                            }
                        }
                    });
                }
                else if (MainAppUtil.Instance.iapType == 1 && num % 3 == 0)
                {
                    MainAppUtil.Instance.AddSubscripLock(btn.GetChild(0), () =>
                    {
                        Transform lockBar = btn.GetChild(0).Find("ItemSubscripLock");
                        if (lockBar)
                        {
                            lockBar.localScale = Vector3.one;
                            lockBar.localPosition = new Vector3(26, -46, 0);
                            lockBar.GetComponent<Image>().enabled = false;
                            lockBar.GetChild(0).gameObject.SetActive(true);
                            lockBar.GetChild(1).gameObject.SetActive(true);
                            lockBar.GetChild(1).localPosition = new Vector3(-26, 46, 0);
                            lockBar.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(90, 140);
                            if (lockBar.GetChild(1).GetComponent<Button>())
                            {
                                lockBar.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    Subscription.OpenUI("unlock_item", () =>
                                    {
                                        RefreshSubscription();
                                    }, false, PlayerPrefs.GetString("sub_app_id", ""));
                                });
                            }
                        }
                    });
                }
            }

        }

        StartAnim();
        // The flag is set outside this class and cleared again in OnDisable.
        if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "IsShowCreatContent", false))
        {
            isShowPlayer = true;
        }
        // The detail entry is looked up by the saved sub-app id, with "room" replaced by "level".
        var info = MainAppUtil.Instance.detailConfig.GetInfoByName(PlayerPrefs.GetString("sub_app_id", "").Replace("room", "level"));
        var is_pay = false;
        if (MainAppUtil.Instance.isSubscription)
        {
            is_pay = true;
        }
        if (MainAppUtil.Instance.iaps[nowLevel].isIaped)
        {
            is_pay = true;
        }

        // The lock overlay is added only in builds, only when the level is neither subscribed nor
        // purchased, and only when its config marks it locked. The overlay is stretched to fill
        // Menu through zero offsets.
        if (!Application.isEditor && !is_pay && info != null && info.isLock)
        {

            AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_scenelock.unity3d", (AssetBundle obj) =>
            {
                if (obj != null)
                {
                    var go = obj.LoadAsset<GameObject>("SceneLock");
                    if (go != null)
                    {
                        var sl = Instantiate(go).transform;
                        sl.SetParent(Menu);
                        sl.localPosition = Vector3.zero;
                        sl.localScale = Vector3.one;
                        sl.localEulerAngles = Vector3.zero;
                        sl.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                        sl.GetComponent<RectTransform>().offsetMax = Vector2.zero;
                    }
                }
            }, null);
        }

        // Milliseconds since the Unix epoch. The saved start time is subtracted and the result is
        // divided by 1000 with integer division. For example, a gap of 5500 ms reports 5 s. When
        // no start time is saved, the default of 0 makes the value the whole epoch count.
        TimeSpan cha = (new System.DateTime(System.DateTime.UtcNow.Ticks) - new System.DateTime(1970, 1, 1, 0, 0, 0));

        var last = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "sub_loading_start_time", 0L);

        var space = ((long)cha.TotalMilliseconds - last) / 1000;
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic["times"] = PlayerPrefs.GetInt("subapp_click_times" , 0).ToString();
        dic["sub_app_id"] = PlayerPrefs.GetString("sub_app_id","");
        dic["time_spent"] = $"{space}";
        // newest_version is sent only when the sub-app existed. update_timeout is added only when
        // it was not the newest version and the network was available.
        if (PlayerPrefs.GetInt("subapp_enter_exist", 0) == 1)
        {
            dic["subapp_exists"] = "yes";
            if (PlayerPrefs.GetInt("subapp_enter_newversion", 0) == 1)
            {
                dic["newest_version"] = "yes";
            }
            else
            {
                dic["newest_version"] = "no";

                if (PlayerPrefs.GetInt("subapp_enter_netAvailable", 0) == 1)
                {
                    if (PlayerPrefs.GetInt("subapp_enter_timeout", 0) == 1)
                    {
                        dic["update_timeout"] = "yes";
                    }
                    else
                    {
                        dic["update_timeout"] = "no";
                    }
                }
            }
        }
        else
        {
            dic["subapp_exists"] = "no";
        }

        dic["status"] = PlayerPrefs.GetString("sub_app_status", "");

        AnalyticsManager.SendEvent("subapp_enter", dic);


        // The background download starts only in builds.
        if (!Application.isEditor)
        {
            MainAppUtil.Instance.StartBackgroundDownload();
        }
    }

    /// <summary>
    /// One loop shows the tip after 0.5 s and waits 2 s. It then wobbles ±3 degrees in 10 yoyo
    /// loops of 0.1 s, fades out over 1 s and hides, then waits 4 s. That is about 8.5 s per cycle.
    /// </summary>
    IEnumerator ShowStoreTip()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            storeTip.gameObject.SetActive(true);
            yield return new WaitForSeconds(2);
            storeTip.localEulerAngles = new Vector3(0, 0, -3);
            yield return storeTip.DOLocalRotate(new Vector3(0, 0, 3), 0.1f).SetLoops(10, LoopType.Yoyo).WaitForCompletion();
            storeTip.localEulerAngles = Vector3.zero;
            yield return storeTip.GetComponent<Image>().DOFade(0, 1).WaitForCompletion();
            storeTip.gameObject.SetActive(false);
            // DOFade leaves alpha at 0, so the colour must be reset before the next cycle shows
            // the tip again.
            storeTip.GetComponent<Image>().color = Color.white;
            yield return new WaitForSeconds(4);
        }
    }

    /// <summary>
    /// A subscription hides the button whatever isShow is.
    /// </summary>
    public void ShowMoregame(bool isShow)
    {
        if (MainAppUtil.Instance.isSubscription || isShow == false)
        {
            moregame.gameObject.SetActive(false);
        }
        else
        {
            moregame.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A page count of 1 or less hides the dots. More than one shows them only while the expression
    /// or people bar is open. num is clamped to the number of dot children before it becomes
    /// pageMax.
    /// </summary>
    private void SetMaxPageDot(int num)
    {
        if (num <= 1)
        {
            pageDot.gameObject.SetActive(false);
        }
        else if (activeSide == 1 || activeSide == 3)
        {
            pageDot.gameObject.SetActive(true);
        }
        if (num > pageDot.childCount)
        {
            num = pageDot.childCount;
        }
        pageMax = num;
        float startX = (num - 1) * 40;
        for (int i = 0; i < pageDot.childCount; i++)
        {
            if (i < num)
            {
                pageDot.GetChild(i).gameObject.SetActive(true);
                // Dots are 40 apart from startX / 2. For example, num 3 gives startX 80 and places
                // the dots at 40, 80 and 120.
                pageDot.GetChild(i).localPosition = new Vector3(startX / 2 + i * 40, 0, 0);
            }
            else
            {
                pageDot.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The expression bar and the people bar share one row of dots, so each setter recolours all of
    /// them. An index past the last dot leaves every dot grey.
    /// </summary>
    private void SetEmojiPageDot(int index)
    {
        emojiPageIndex = index;
        for (int i = 0; i < pageDot.childCount; i++)
        {
            if (i == emojiPageIndex)
            {
                pageDot.GetChild(i).GetComponent<Image>().color = Color.white;
            }
            else
            {
                pageDot.GetChild(i).GetComponent<Image>().color = Color.gray;
            }
        }
    }
    private void SetPeoplePageDot(int index)
    {
        peoplePageIndex = index;
        for (int i = 0; i < pageDot.childCount; i++)
        {
            if (i == peoplePageIndex)
            {
                pageDot.GetChild(i).GetComponent<Image>().color = Color.white;
            }
            else
            {
                pageDot.GetChild(i).GetComponent<Image>().color = Color.gray;
            }
        }
    }
    /// <summary>
    /// Moves back one page only when not on page 0 and no page tween is running. For example, going
    /// from page 2 to page 1 with a width of 1706 tweens the content to -1706.
    /// </summary>
    private void LeftPage()
    {
        if (peoplePageIndex > 0 && !peopleScrollLock)
        {
            peopleScrollLock = true;
            SetPeoplePageDot(peoplePageIndex - 1);
            peopleContent.GetComponent<RectTransform>().DOAnchorPosX(peoplePageIndex * -contentWidth, 0.2f).OnComplete(() =>
            {
                peopleScrollLock = false;
            });
        }
    }
    /// <summary>
    /// Moves forward up to pageMax - 1, under the same lock as LeftPage.
    /// </summary>
    private void RightPage()
    {
        if (peoplePageIndex < pageMax - 1 && !peopleScrollLock)
        {
            peopleScrollLock = true;
            SetPeoplePageDot(peoplePageIndex + 1);
            peopleContent.GetComponent<RectTransform>().DOAnchorPosX(peoplePageIndex * -contentWidth, 0.2f).OnComplete(() =>
            {
                peopleScrollLock = false;
            });
        }
    }

    /// <summary>
    /// Builds every character for this scene in two passes: up to 30 player-made slots that have a
    /// saved "_age", then one entry per configured default model. Room 0 sends a character to the
    /// people sidebar. Room equal to nowLevel places it in the scene. Any other room skips it.
    /// </summary>
    private void CreatePeople()
    {
        int count = 0;
        for (int i = 0;i < 30; ++i)
        {
            string name = "create_model_" + i;
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString(name + "_age", "")))
            {
                var roomID = PlayerPrefs.GetInt(name + "_room", 0);
                var creatPath = PlayerPrefs.GetInt(name + "_siblingIndex", -1);
                var parentPath = PlayerPrefs.GetString(name + "_path", "");
                var status = PlayerPrefs.GetString(name + "_status", "");
                var pos = PlayerPrefsX.GetVector3(name + "_pos");
                if (roomID == 0 || roomID == nowLevel)
                {
                    // Every character starts from the adult holder. ResizeModel later fits the hit
                    // boxes to the loaded model's age.
                    var clone = Instantiate(adult);
                    clone.name = name;

                    var isInRoom = false;
                    if (roomID == 0)
                    {
                        clone.SetParent(peopleContent);
                        count++;
                    }
                    else
                    {
                        isInRoom = true;
                        // When the saved parent is not found yet, the character goes under cont
                        // and is queued so that LoadItemPosition can re-parent it later.
                        if (GameObject.Find(parentPath) == null)
                        {
                            clone.SetParent(cont);
                            loadItemList.Add(clone);
                        }
                        else
                        {
                            clone.SetParent(GameObject.Find(parentPath).transform);
                        }
                        // Characters in the room are sized by the canvas height ratio, while
                        // sidebar entries get a flat 0.9 in RefreshPeopleSidebar.
                        clone.localScale = Vector3.one * 0.9f * menuUIAndHeightScale;
                        // The saved position is an offset from cont, so the character follows the
                        // restored scroll.
                        clone.position = pos + cont.position;
                        // A sibling index of -1, the default, means no saved order, so the
                        // character is drawn on top.
                        if (creatPath < 0)
                        {
                            clone.SetAsLastSibling();
                        }
                        else
                        {
                            clone.SetSiblingIndex(creatPath);
                        }
                        MainAppUtil.Instance.DelayCallback(()=> {
                            OnModelLoaded?.Invoke(clone);
                        }, 1);
                    }
                    clone.gameObject.SetActive(true);
                    clone.localEulerAngles = Vector3.zero;
                    // The model arrives asynchronously. It is held at scale 0 and restored to 0.6
                    // after 0.5 s, and any saved animation or emotion replays after 0.1 s. Sidebar
                    // entries have their colliders turned off through OpenCols(false).
                    ModelSpineManager.CreateModel(name, delegate (Transform model) {
                        ResizeModel(model, clone);
                        model.localScale = Vector3.zero;
                        if (isInRoom)
                        {
                            if (PlayerPrefs.GetInt(clone.name + "_anim", 0) > 0)
                            {
                                MainAppUtil.Instance.DelayCallback(()=> {
                                    model.GetComponent<ModelSpineManager>().PlayAnim(PlayerPrefs.GetInt(clone.name + "_anim", 0), PlayerPrefsX.GetBool(clone.name + "_animloop", false));
                                }, 0.1f);
                            }
                        }
                        else
                        {
                            clone.GetComponent<DragToolPlayer>().OpenCols(false);
                        }
                        if (string.IsNullOrEmpty(status))
                        {
                            clone.GetComponent<DragToolPlayer>().state = null;
                        }
                        else
                        {
                            clone.GetComponent<DragToolPlayer>().state = status;
                        }
                        if (PlayerPrefs.GetInt(clone.name + "_emotion", 0) > 0)
                        {
                            MainAppUtil.Instance.DelayCallback(()=> {
                                clone.GetComponent<DragToolPlayer>().PlayEmoji(PlayerPrefs.GetInt(clone.name + "_emotion", 0), true);
                            }, 0.1f);
                        }


                        MainAppUtil.Instance.DelayCallback(()=> {
                            model.localScale = Vector3.one * 0.6f;
                        }, 0.5f);
                        if (!isInRoom)
                        {
                            OnModelLoaded?.Invoke(clone);
                        }
                    });
                }
            }
        }
        for (int i = 0; i < ModelConfig.Instance.modelList.Count; i++)
        {
            string name = "default_model_" + i;
            var roomID = PlayerPrefs.GetInt(name + "_room", 0);
            var creatPath = PlayerPrefs.GetInt(name + "_siblingIndex", -1);
            var parentPath = PlayerPrefs.GetString(name + "_path", "");
            var status = PlayerPrefs.GetString(name + "_status", "");
            var pos = PlayerPrefsX.GetVector3(name + "_pos");
            if (roomID == 0 || roomID == nowLevel)
            {
                var clone = Instantiate(adult);
                clone.name = name;

                var isInRoom = false;
                if (roomID == 0)
                {
                    clone.SetParent(peopleContent);
                    count++;
                }
                else
                {
                    isInRoom = true;
                    if (GameObject.Find(parentPath) == null)
                    {
                        clone.SetParent(cont);
                        loadItemList.Add(clone);
                    }
                    else
                    {
                        clone.SetParent(GameObject.Find(parentPath).transform);
                    }
                    clone.localScale = Vector3.one * 0.9f * menuUIAndHeightScale;
                    clone.position = pos + cont.position;
                    if (creatPath < 0)
                    {
                        clone.SetAsLastSibling();
                    }
                    else
                    {
                        clone.SetSiblingIndex(creatPath);
                    }
                    MainAppUtil.Instance.DelayCallback(() => {
                        OnModelLoaded?.Invoke(clone);
                    }, 1);
                }
                clone.gameObject.SetActive(true);
                clone.localEulerAngles = Vector3.zero;


                ModelSpineManager.CreateModel(name, delegate (Transform model) {
                    ResizeModel(model, clone);
                    model.localScale = Vector3.zero;
                    if (isInRoom)
                    {
                        if (PlayerPrefs.GetInt(clone.name + "_anim", 0) > 0)
                        {
                            MainAppUtil.Instance.DelayCallback(() => {
                                model.GetComponent<ModelSpineManager>().PlayAnim(PlayerPrefs.GetInt(clone.name + "_anim", 0), PlayerPrefsX.GetBool(clone.name + "_animloop", false));
                            }, 0.1f);
                        }
                    }
                    else
                    {
                        clone.GetComponent<DragToolPlayer>().OpenCols(false);
                    }
                    if (string.IsNullOrEmpty(status))
                    {
                        clone.GetComponent<DragToolPlayer>().state = null;
                    }
                    else
                    {
                        clone.GetComponent<DragToolPlayer>().state = status;
                    }
                    if (PlayerPrefs.GetInt(clone.name + "_emotion", 0) > 0)
                    {
                        MainAppUtil.Instance.DelayCallback(() => {
                            clone.GetComponent<DragToolPlayer>().PlayEmoji(PlayerPrefs.GetInt(clone.name + "_emotion", 0), true);
                        }, 0.1f);
                    }

                    MainAppUtil.Instance.DelayCallback(() => {
                        model.localScale = Vector3.one * 0.6f;
                    }, 0.5f);
                    if (!isInRoom)
                    {
                        OnModelLoaded?.Invoke(clone);
                    }
                });



                // Sidebar default models with a lock type of 1 or 2 get an ad lock keyed "ads_"
                // plus the holder name. The button is enlarged to 150x300 over the portrait.
                // continue then ends this model's iteration.
                if (!isInRoom)
                {
                    if (PlayerPrefs.GetInt(name + "_locktype", 0) == 1 || PlayerPrefs.GetInt(name + "_locktype", 0) == 2
                        || (MainAppUtil.Instance.iapType != 1 && PlayerPrefs.GetInt(name + "_locktype", 0) == 2)
                        )
                    {

                        MainAppUtil.Instance.AddAdsLock(clone, "ads_" + clone.name, () =>
                        {
                            Transform lockBar = clone.Find("ItemAdsLock");
                            if (lockBar)
                            {
                                lockBar.localScale = Vector3.one;
                                lockBar.localPosition = new Vector3(70, -150, 0);
                                lockBar.GetComponent<Image>().enabled = false;
                                lockBar.GetChild(0).gameObject.SetActive(true);
                                lockBar.GetChild(0).localScale = Vector3.one * 1.33f;
                                lockBar.GetChild(1).gameObject.SetActive(true);
                                lockBar.GetChild(1).localPosition = new Vector3(-70, 150, 0);
                                lockBar.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(150, 300);
                                if (lockBar.GetChild(1).GetComponent<Button>())
                                {
                                    lockBar.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                                    {
                                        MainAppUtil.Instance.UnLockAds(clone, "ads_" + clone.name, (ret) =>
                                        {
                                            if (ret)
                                            {
                                                clone.Find("ItemAdsLock").gameObject.SetActive(false);
                                            }
                                        }, clone.name);
                                    });
                                }
                            }
                        });
                        continue;
                    }
                }

                if (!isInRoom && MainAppUtil.Instance.iapType == 1 && PlayerPrefs.GetInt(name + "_locktype", 0) == 2)
                {
                    MainAppUtil.Instance.AddSubscripLock(clone, () =>
                    {

                        Transform lockBar = clone.Find("ItemSubscripLock");
                        if (lockBar)
                        {
                            lockBar.localScale = Vector3.one;
                            lockBar.localPosition = new Vector3(70, -150, 0);
                            lockBar.GetComponent<Image>().enabled = false;
                            lockBar.GetChild(0).gameObject.SetActive(true);
                            lockBar.GetChild(0).localScale = Vector3.one * 1.33f;
                            lockBar.GetChild(1).gameObject.SetActive(true);
                            lockBar.GetChild(1).localPosition = new Vector3(-70, 150, 0);
                            lockBar.GetChild(1).GetComponent<RectTransform>().sizeDelta = new Vector2(150, 300);
                            if (lockBar.GetChild(1).GetComponent<Button>())
                            {
                                lockBar.GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    Subscription.OpenUI("unlock_item", () =>
                                    {
                                        RefreshSubscription();
                                    }, false, PlayerPrefs.GetString("sub_app_id", ""));
                                });
                            }
                        }
                    });
                }
            }

        }

        // Layout and page dots are computed once every entry exists. The dots are then hidden,
        // because no sidebar is open yet.
        RefreshPeopleSidebar();
        pageDot.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called after a player-made slot is saved. GameObject.Find matches only active objects. When
    /// no active holder has the slot name, a new sidebar entry is built. Otherwise the existing one
    /// is updated: restored in place when the age is unchanged, or given a fresh model so that
    /// ResizeModel refits its hit boxes. Either way, the sidebar scrolls to the entry's page.
    /// </summary>
    public void AddPeople(int index)
    {
        string name = "create_model_" + index;
        string age = PlayerPrefs.GetString(name + "_age", "");
        if (!string.IsNullOrEmpty(age))
        {
            if (GameObject.Find(name) == null)
            {
                var clone = Instantiate(adult);
                clone.SetParent(peopleContent);
                clone.name = "create_model_" + index;
                clone.gameObject.SetActive(true);
                ModelSpineManager.CreateModel(name, delegate (Transform model) {
                    ResizeModel(model, clone);
                    clone.GetComponent<DragToolPlayer>().OpenCols(false);
                    OnModelLoaded?.Invoke(clone);
                });
                RefreshPeopleSidebar();

                // Six entries per page. For example, sibling 7 is on page 1.
                var page = clone.GetSiblingIndex() / 6;
                if (page != peoplePageIndex)
                {
                    SetPeoplePageDot(page);
                    peopleContent.GetComponent<RectTransform>().DOAnchorPosX(peoplePageIndex * -contentWidth, 0.2f);
                }

            }
            else
            {
                var person = GameObject.Find(name).transform;
                // "Anim" is the name ResizeModel gives each model, which is how the existing model
                // is found here.
                ModelSpineManager spm = person.Find("Anim").GetComponent<ModelSpineManager>();
                if (age == spm.age)
                {
                    spm.modelName = name;
                    spm.Restore();
                }
                else
                {
                    Destroy(spm.gameObject);
                    ModelSpineManager.CreateModel(name, delegate (Transform model) {
                        ResizeModel(model, person);
                        OnModelLoaded?.Invoke(person);
                    });

                }

                if (person.parent == peopleContent)
                {
                    var page = person.GetSiblingIndex() / 6;
                    if (page != peoplePageIndex)
                    {
                        SetPeoplePageDot(page);
                        peopleContent.GetComponent<RectTransform>().DOAnchorPosX(peoplePageIndex * -contentWidth, 0.2f);
                    }
                }

            }
        }
    }


    /// <summary>
    /// Attaches a loaded model as the holder's first child, named "Anim", at y -192 and scale 0.6,
    /// and hands it to DragToolPlayer. It then sizes the hit boxes by age: "kid", "baby", or
    /// anything else as the adult layout. A baby has no hand colliders. The holder must have
    /// children named body, body_1, HandL, HandR, Head and Hair.
    /// </summary>
    public void ResizeModel(Transform model, Transform clone)
    {

        model.name = "Anim";
        model.SetParent(clone);
        model.localPosition = new Vector3(0, -192, 0);
        model.localScale = Vector3.one * 0.6f;
        model.localEulerAngles = Vector3.zero;
        model.SetAsFirstSibling();
        clone.GetComponent<DragToolPlayer>().modelSpine = model.GetComponent<ModelSpineManager>();

        if (model.GetComponent<ModelSpineManager>().age == "kid")
        {
            clone.Find("body").GetComponent<BoxCollider2D>().size = new Vector2(100, 240);
            clone.Find("body").localPosition = new Vector3(0, -80, 0);
            clone.Find("body_1").GetComponent<BoxCollider2D>().size = new Vector2(200, 400);
            clone.Find("body_1").localPosition = new Vector3(0, -80, 0);
            clone.Find("HandL").gameObject.SetActive(true);
            clone.Find("HandL").localPosition = new Vector3(-50, -70, 0);
            clone.Find("HandR").gameObject.SetActive(true);
            clone.Find("HandR").localPosition = new Vector3(55, -68, 0);
            clone.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(100, 130);
            clone.Find("Head").localPosition = new Vector3(0, -72, -1);
            clone.Find("Hair").GetComponent<BoxCollider2D>().size = new Vector2(100, 70);
            clone.Find("Hair").localPosition = new Vector3(0, -110, -1);
        }
        else if (model.GetComponent<ModelSpineManager>().age == "baby")
        {
            clone.Find("body").GetComponent<BoxCollider2D>().size = new Vector2(90, 200);
            clone.Find("body").localPosition = new Vector3(0, -100, 0);
            clone.Find("body_1").GetComponent<BoxCollider2D>().size = new Vector2(180, 400);
            clone.Find("body_1").localPosition = new Vector3(0, -100, 0);
            clone.Find("HandL").gameObject.SetActive(false);
            clone.Find("HandR").gameObject.SetActive(false);
            clone.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(90, 120);
            clone.Find("Head").localPosition = new Vector3(0, -130, 0);
            clone.Find("Hair").GetComponent<BoxCollider2D>().size = new Vector2(90, 60);
            clone.Find("Hair").localPosition = new Vector3(0, -150, 0);
        }
        else
        {
            clone.Find("body").GetComponent<BoxCollider2D>().size = new Vector2(140, 400);
            clone.Find("body").localPosition = new Vector3(0, 0, 0);
            clone.Find("body_1").GetComponent<BoxCollider2D>().size = new Vector2(317, 400);
            clone.Find("body_1").localPosition = new Vector3(0, 0, 0);
            clone.Find("HandL").gameObject.SetActive(true);
            clone.Find("HandL").localPosition = new Vector3(-112, 26, 0);
            clone.Find("HandR").gameObject.SetActive(true);
            clone.Find("HandR").localPosition = new Vector3(114, 26, 0);
            clone.Find("Head").GetComponent<BoxCollider2D>().size = new Vector2(140, 193);
            clone.Find("Head").localPosition = new Vector3(0, 34, 0);
            clone.Find("Hair").GetComponent<BoxCollider2D>().size = new Vector2(140, 130);
            clone.Find("Hair").localPosition = new Vector3(0, 35, 0);
        }
    }

    /// <summary>
    /// Removes a player-made character by its slot name and lays out the remaining entries again.
    /// </summary>
    public void DelPeople(int index)
    {
        if (GameObject.Find("create_model_" + index) != null)
        {
            Destroy(GameObject.Find("create_model_" + index));
            RefreshPeopleSidebar();
        }
    }

    /// <summary>
    /// Lays entries out six per page, 234 apart, with each page shifted by contentWidth. For
    /// example, with start 280 and width 1706, entry 7 is at 234 + 280 + 1706 = 2220. The content
    /// is sized to whole pages. With 0 children, C# truncation gives (-1) / 6 + 1 = 1 page.
    /// </summary>
    public void RefreshPeopleSidebar()
    {
        for (int i = 0; i < peopleContent.childCount; i++)
        {
            var model = peopleContent.GetChild(i);
            model.localScale = Vector3.one * 0.9f;
            model.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0.5f);
            model.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0.5f);
            model.GetComponent<RectTransform>().anchoredPosition = new Vector2(i % 6 * 234 + modelStartX + i / 6 * contentWidth, 0);
            model.localPosition = new Vector3(model.localPosition.x, model.localPosition.y, 0);
        }
        peopleContent.GetComponent<RectTransform>().sizeDelta = new Vector2((int)((peopleContent.childCount - 1) / 6 + 1) * contentWidth, 424);
        // The drag collider is matched to the content width and centred at half that width,
        // because the content is anchored from its left edge.
        peopleContent.GetComponent<BoxCollider2D>().size = new Vector2(peopleContent.GetComponent<RectTransform>().sizeDelta.x, peopleContent.GetComponent<BoxCollider2D>().size.y);
        peopleContent.GetComponent<BoxCollider2D>().offset = new Vector2(peopleContent.GetComponent<RectTransform>().sizeDelta.x / 2, peopleContent.GetComponent<BoxCollider2D>().offset.y);
        SetMaxPageDot((peopleContent.childCount + 5) / 6);
    }

    /// <summary>
    /// Re-evaluates every lock after the purchase state changes. Subscription locks show only
    /// without a subscription. Ad locks show only without a subscription and while IsLock still
    /// holds for their key. On face items, the icon catches raycasts exactly when a lock is
    /// visible, and the ad lock decides when both locks exist. The store and more-games buttons are
    /// updated last.
    /// </summary>
    public void RefreshSubscription()
    {
        for (int i = 0; i < expressionContent.childCount; i++)
        {
            var item = expressionContent.GetChild(i);
            if (int.Parse(item.name) != 0 && item.gameObject.activeSelf)
            {
                if (item.GetChild(0).Find("ItemSubscripLock"))
                {
                    item.GetChild(0).Find("ItemSubscripLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
                    item.GetChild(0).GetComponent<Image>().raycastTarget = item.GetChild(0).Find("ItemSubscripLock").gameObject.activeSelf;
                }
                if (item.GetChild(0).Find("ItemAdsLock"))
                {
                    item.GetChild(0).Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("model_face" + item.name));
                    item.GetChild(0).GetComponent<Image>().raycastTarget = item.GetChild(0).Find("ItemAdsLock").gameObject.activeSelf;
                }
            }
        }
        for (int i = 0; i < actionSideBar.childCount; i++)
        {
            var item = actionSideBar.GetChild(i);
            if (int.Parse(item.name) != 0 && item.gameObject.activeSelf)
            {
                if (item.GetChild(0).Find("ItemSubscripLock"))
                {
                    item.GetChild(0).Find("ItemSubscripLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
                }
                if (item.GetChild(0).Find("ItemAdsLock"))
                {
                    item.GetChild(0).Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("model_action" + item.name));
                }
            }
        }
        for (int i = 0; i < peopleContent.childCount; i++)
        {
            var item = peopleContent.GetChild(i);
            if (item.Find("ItemSubscripLock"))
            {
                item.Find("ItemSubscripLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
            }
            if (item.Find("ItemAdsLock"))
            {
                item.Find("ItemAdsLock").gameObject.SetActive(!MainAppUtil.Instance.isSubscription && MainAppUtil.Instance.IsLock("ads_" + item.name));
            }
        }
        ShowMoregame(true);
        btnStore.gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
    }
    private void OnDestroy()
    {
        this.StopAllCoroutines();

    }
    void Subscripted()
    {
        if (Util.IsSubscripted())
        {
            Menu.Find("[MoreGameButton]").gameObject.SetActive(false);
        }
        else if (Util.IsCharacterSubscripted())
        {

        }
    }
    /// <summary>
    /// Saves the scroll offset for the next Start and clears the show-creation flag. It also stops
    /// this component's coroutines and all audio, and unregisters the subscription message.
    /// </summary>
    private void OnDisable()
    {
        this.StopAllCoroutines();
        AudioManager.Instance.StopAll();
        Messenger.RemoveListener("RefreshSubscripted", Subscripted);
        SQLiteExtension.SQLite.Instance.SetValue(AppId, "contentposx", cont.localPosition.x);
        SQLiteExtension.SQLite.Instance.SetValue("mainapp", "IsShowCreatContent", false);
    }


    /// <summary>
    /// 当用户点击新手教程中的“下一步”按钮的时候调用
    /// </summary>
    public void GoNextTips()
    {
        // Starts from 1 when nothing is stored, so the first call stores 2.
        int tipIndex = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "NewTips", 1);

        tipIndex++;

        SQLiteExtension.SQLite.Instance.SetValue("mainapp", "NewTips", tipIndex);
    }

    /// <summary>
    /// A press records the open bar's content x. A release at least 10 px away from it counts as a
    /// swipe. Because this is else-if, a release in the same frame as a press is not checked.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (activeSide == 1)
            {
                lastContentX = expressionContent.GetComponent<RectTransform>().anchoredPosition.x;
            }
            else if (activeSide == 3)
            {
                lastContentX = peopleContent.GetComponent<RectTransform>().anchoredPosition.x;
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (activeSide == 1)
            {
                // Dragging left on page 0 snaps the content to minus its width, which is page 1.
                // Dragging right on page 1 snaps back to 0. Other cases keep the current page.
                if (lastContentX > expressionContent.GetComponent<RectTransform>().anchoredPosition.x + 10 && emojiPageIndex == 0)
                {
                    expressionContent.GetComponent<RectTransform>().DOAnchorPosX(-expressionContent.GetComponent<RectTransform>().sizeDelta.x, 0.2f);
                    SetEmojiPageDot(1);
                }
                else if (lastContentX < expressionContent.GetComponent<RectTransform>().anchoredPosition.x - 10 && emojiPageIndex == 1)
                {
                    expressionContent.GetComponent<RectTransform>().DOAnchorPosX(0, 0.2f);
                    SetEmojiPageDot(0);
                }
            }
            else if (activeSide == 3)
            {
                // People swipes go through RightPage and LeftPage, which enforce the page bounds
                // and the tween lock.
                if (lastContentX > peopleContent.GetComponent<RectTransform>().anchoredPosition.x + 10)
                {
                    RightPage();
                }
                else if (lastContentX < peopleContent.GetComponent<RectTransform>().anchoredPosition.x - 10)
                {
                    LeftPage();
                }
            }
        }
        if (isBeginTime)
        {
            v_timeCount += Time.deltaTime;
        }
        if (isDraging)
        {
            float mousex = Input.mousePosition.x;
            // Integer division. For example, a width of 1920 gives a 320 px edge band, where cont
            // moves 13 px per frame.
            float edgew = Screen.width / 6;
            if (mousex < edgew)
            {
                cont.SetAnchoredPosX(cont.anchoredPosition3D.x + this.speed);
            }
            else if (Screen.width - mousex < edgew)
            {
                cont.SetAnchoredPosX(cont.anchoredPosition3D.x - this.speed);
            }
        }
    }

    public void StartAnim()
    {
    }

    public void BeginTimeClick()
    {
        isBeginTime = true;
    }

    public void ShowSysRateus()
    {
        StartCoroutine(_ShowSysRateus());
    }

    IEnumerator _ShowSysRateus()
    {
        InterfaceManager.autoRateUs();

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Restarts the timer flag and sends a play event with the room key, the tool name and the
    /// elapsed seconds rounded down.
    /// </summary>
    public void SendEvt(string name)
    {
        this.BeginTimeClick();
        AnalyticsManager.SendEvent("play", new Dictionary<string, string>
        {
            { "room",  this.replacement },
            { "tool",  name },
            { "time_spent", Math.Floor(v_timeCount).ToString() }
        });
    }

    /// <summary>
    /// The splash is placed at par's world position. The water sound plays even when the particle
    /// prefab is missing.
    /// </summary>
    public void ShowWaterEffect(Transform par)
    {
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_common_particles.unity3d", (AssetBundle asset) =>
        {
            var particleResource = asset.LoadAsset<GameObject>("WaterSurfaceSplash");
            if (particleResource != null)
            {
                GameObject particle = Instantiate(particleResource) as GameObject;
                particle.transform.position = par.position;
            }
            Util.PlaySoundName("Fall into water");
        }, null);
    }

    /// <summary>
    /// Sends the item's own event first, then forwards the click to clickEvent. The rate-us check
    /// is skipped for items whose parent is named "photoBg", and obj must have a parent for that
    /// test.
    /// </summary>
    public void OnCSCall(string num, GameObject obj)
    {
        if (obj.GetComponent<DragTool>())
        {
            obj.GetComponent<DragTool>().SendEvt();
        }
        this.clickEvent.OnCSCall(num, obj);
        if (obj.transform.parent.gameObject.name != "photoBg")
        {
            MainAppUtil.Instance.CheckRateUs();
        }
    }

    /// <summary>
    /// Items placed under cont because their saved parent was not found. CreatePeople adds to it,
    /// and LoadItemPosition retries their placement.
    /// </summary>
    [HideInInspector]
    public List<Transform> loadItemList = new List<Transform>();//回读位置
    /// <summary>
    /// Waits for the end of the first frame, then makes 10 passes 0.1 s apart, about one second in
    /// total, walking the list from its end. DragTool items reload their own saved position.
    /// Characters re-parent once their saved path resolves, so parents created later in that window
    /// are still found.
    /// </summary>
    IEnumerator LoadItemPosition()
    {
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < 10; ++i)
        {
            for (var j = 0; j < loadItemList.Count; ++j)
            {
                var item = loadItemList[loadItemList.Count - j - 1];
                if (item.GetComponent<DragTool>() != null)
                {
                    item.GetComponent<DragTool>().LoadPosition();
                }
                else if (item.GetComponent<DragToolPlayer>() != null)
                {
                    var path = PlayerPrefs.GetString(item.name + "_path", "");
                    if (GameObject.Find(path) != null)
                    {
                        item.SetParent(GameObject.Find(path).transform);
                    }
                }
            }
            yield return new WaitForSeconds(0.1f);
        }

    }

    private void pricessworld()
    {
        var i = 111;
        if (i != 1 && i!=2 &&i!=2 &&i!=2&&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2 &&i!=2)
        {
            return;
        }
    }
}
