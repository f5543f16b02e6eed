/*
 * Runs a purchase screen that offers one subscription and several single-item purchases, wires all
 * of its buttons, and reports impressions and clicks to analytics. The static Show loads the
 * screen prefab from an asset bundle and copies the reason, close callback and other settings onto
 * the new instance. Start then calls Init, which sends the subscription impression, fills button
 * icons and hooks click handlers. Purchases go through MainAppUtil's in-app purchase object: the
 * screen puts its OnSuccess, OnFail or OnRestore delegate there just before each request, and
 * OnDisable clears them again. Update compares pointer positions between press and release to snap
 * the horizontal map to fixed pages and to send one-time scroll impressions.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;

public class IapSet : MonoBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler {
    /// <summary>
    /// Set by Show before the bundle loads and cleared only in OnDisable, so a second Show call
    /// does nothing while a screen is open or still loading.
    /// </summary>
    public static bool isOpen;
    /// <summary>
    /// block is an input-blocking overlay shown during purchase, restore and close; its child "ani"
    /// is switched on and off together with it while a request is pending.
    /// </summary>
    public Transform container, content, map, mapContent, myWorld, charaterCreator, btnBuy, btnClose, restore, block;
    public Button[] barBtn;
    public ScrollRect[] downScroll;
    /// <summary>
    /// In Chinese mode, index 0 goes to the restore button, 1 to the buy button, 2 onward to the
    /// downScroll name labels, and from 8 onward to pairs of normal and disabled bar button
    /// sprites. The array must therefore cover index 9 + 2 * (barBtn.Length - 1).
    /// </summary>
    public Sprite[] sprites;
    Transform levels;
    Transform[] upContent;
    RectTransform[] downContent;

    [HideInInspector]
    public string subAppID, reason;
    /// <summary>
    /// When true, Init adds a time_spent field to the subscription impression event only.
    /// </summary>
    public bool isNext;
    public Action<int> OnSuccess;
    public Action<string> OnFail;
    public Action<bool> OnRestore;
    public Action OnClose;
    /// <summary>
    /// dic holds the parameters for subscription events and dicIap those for single-item events;
    /// both are filled in Init and reused by every later event of their kind.
    /// </summary>
    Dictionary<string, string> dic = new Dictionary<string, string>();
    Dictionary<string, string> dicIap = new Dictionary<string, string>();

    int iapIndex; //0：subscriptopn,1-x: iap
    /// <summary>
    /// These hold the scroll positions captured on pointer press in Update; the release branch
    /// subtracts them from the current positions to measure the drag.
    /// </summary>
    float lastContentY;
    float lastMapContentX;

    void Start() {
        // The canvas is switched to camera space using the main camera, so that camera must exist
        // when Start runs.
        transform.GetComponent<Canvas>().worldCamera = Camera.main;
        transform.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;

        // Example: dpi 320, screen width 1080 and canvas width 1080 give 320 / 1080 * 1.5 * 1080 /
        // 1000 = 0.48. The close button is shrunk to 48% and placed at (48 + 47, -48 - 47) = (95,
        // -95); the z part is dropped because anchoredPosition is a Vector2.
        float scale = Screen.dpi / Screen.width * 1.5f * transform.GetComponent<RectTransform>().sizeDelta.x / 1000f;
        btnClose.GetComponent<RectTransform>().sizeDelta *= scale;
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector3(1, -1, 1) * 50 * 2 * scale - new Vector3(-47, 47, 0);

        // Init only registers handlers that read OnSuccess and OnFail when clicked, so assigning
        // those delegates after Init still reaches every purchase.
        Init();
        OnSuccess = delegate(int num) {
            PurchaseSuccess(num);
        };
        OnFail = delegate(string reason) {
            PurchaseFail(reason);
        };
        OnRestore = delegate(bool ret) {
            Restore(ret);
        };

        // Only the second CloseBtns entry is read, so the array needs at least two entries;
        // otherwise the prefab's color and scale stay.
        var config = SDKManager.Instance.remoteConfig.GetCommonValue();
        if (config != null && config.CloseBtns != null && config.CloseBtns.Length >= 2) {
            if (config.CloseBtns[1].closeBtnColor != "") {
                // The color must be four comma-separated integers from 0 to 255. For example,
                // "255,0,0,128" gives Color(1, 0, 0, about 0.5); any other form leaves the color
                // unchanged.
                string[] rgbaStr = config.CloseBtns[1].closeBtnColor.Split(',');
                int r, g, b, a;
                if (rgbaStr.Length == 4 && int.TryParse(rgbaStr[0], out r) && int.TryParse(rgbaStr[1], out g) && int.TryParse(rgbaStr[2], out b) && int.TryParse(rgbaStr[3], out a)) {
                    if (r >= 0 && r <= 255 && g >= 0 && g <= 255 && b >= 0 && b <= 255 && a >= 0 && a <= 255)
                        btnClose.GetComponent<Image>().color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                }
            }

            // IsNormal rejects zero, NaN, infinities and subnormal values, so such a scale never
            // reaches the button. A normal negative value still passes.
            if (float.IsNormal(config.CloseBtns[1].closeBtnScale)) {
                btnClose.localScale = Vector3.one * config.CloseBtns[1].closeBtnScale;
            }
        }
    }

    void Init() {
        MainAppUtil.SubscriptionConfig config = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];

        // A persistent counter, raised once per Init, that serves as impression_times for
        // single-item events. Subscription events instead read ShowSubscriptionNum, which this
        // class only reads.
        int numIap = PlayerPrefs.GetInt("IapNum", 0);
        numIap++;
        PlayerPrefs.SetInt("IapNum", numIap);

        dic["period"] = config.period + "_" + config.currencyPrice;
        dic["creative"] = "";
        dic["impression_times"] = PlayerPrefs.GetInt("ShowSubscriptionNum", 0).ToString();
        dic["iap_id"] = config.id;
        // Subscription events keep the caller's reason only when it is "subapp_enter" and report
        // every other reason as "all_iap"; dicIap keeps the raw reason.
        dic["imp_reason"] = reason;
        if (reason != "subapp_enter") {
            dic["imp_reason"] = "all_iap";
        }

        dicIap["creative"] = "";
        dicIap["impression_times"] = numIap.ToString();
        dicIap["imp_reason"] = reason;

        if (isNext)
        {
            // This measures milliseconds since the Unix epoch and subtracts the stored loading
            // start, also in milliseconds. Integer division then gives whole seconds, so a start
            // of 10000 and a now of 15500 yield 5. A missing key reads as 0, which gives the full
            // epoch seconds.
            TimeSpan startTimeSpan = new TimeSpan(System.DateTime.UtcNow.Ticks - new System.DateTime(1970, 1, 1, 0, 0, 0).Ticks);
            long loadingStartTimestamp = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "home_loading_start_time", 0L);
            long loadingDuration = ((long)startTimeSpan.TotalMilliseconds - loadingStartTimestamp) / 1000;
            dic["time_spent"] = string.Format("{0}", loadingDuration);
        }

        if (subAppID != null) {
            dic["sub_app_id"] = subAppID;
            dicIap["sub_app_id"] = subAppID;
        }

        AnalyticsManager.SendEvent("subscription_impression", dic);

        // The field is dropped right after the impression so that later subscription events
        // reusing dic do not carry it.
        if (isNext) {
            dic.Remove("time_spent");
        }

        for (int i = 0; i < barBtn.Length; i++) {
            // Copied per pass so each closure captures its own button index instead of the shared
            // loop variable.
            int index = i;
            barBtn[index].onClick.AddListener(delegate {
                OnClickBarBtn(index);
            });
        }
        // The order must match barBtn, because OnClickBarBtn uses one index for both arrays; a
        // barBtn array longer than three would run past this array.
        upContent = new Transform[3] { map, myWorld, charaterCreator };
        downContent = new RectTransform[downScroll.Length];

        // Each child of "level" must be named with an integer, which the click handler parses as
        // its index into MainAppUtil.Instance.iaps.
        levels = mapContent.Find("level");

        for (int i = 0; i < levels.childCount; i++) {
            Button btn = levels.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(
                delegate {
                    Util.PlaySoundName("button_pop2");
                    if (!InterfaceManager.netAvailable) {
                        MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet, null);
                        return;
                    }
                    ClickEvent_ButtonClick("room" + btn.name, "map");
                    // The overlay stays up until PurchaseSuccess (item branch) or PurchaseFail
                    // hides it.
                    block.gameObject.SetActive(true);
                    block.Find("ani").gameObject.SetActive(true);

                    if (MainAppUtil.Instance.initSubscription) {
                        int index = int.Parse(btn.name);
                        MainAppUtil.IapConfig iapInfo = MainAppUtil.Instance.iaps[index];

                        dicIap["period"] = iapInfo.currencyPrice;
                        dicIap["iap_id"] = iapInfo.id;
                        AnalyticsManager.SendEvent("iap_impression", dicIap);
                        AnalyticsManager.SendEvent("iap_get_started", dicIap);

                        // A non-zero index marks the pending purchase as a single item for
                        // PurchaseSuccess and PurchaseFail; an index of 0 would be treated like
                        // the subscription.
                        iapIndex = index;
                        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
                        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
                        MainAppUtil.Instance.BuyIap(index);
                    } else {
                        PurchaseFail("Subscription not init");
                    }
                }
            );
        }

        for (int i = 0; i < downScroll.Length; i++) {
            downContent[i] = downScroll[i].content;
            // The row width fits 280 units per child plus 62 units of padding; 5 children give
            // 1462.
            downContent[i].sizeDelta = new Vector2(downContent[i].childCount * 280 + 62, downContent[i].sizeDelta.y);
            for (int j = 0; j < downContent[i].childCount; j++) {
                Button btn = downContent[i].transform.GetChild(j).GetComponent<Button>();
                btn.onClick.AddListener(
                    delegate {
                        Util.PlaySoundName("button_pop2");
                        IapScene.Show("room", btn.name, reason, () => {
                        });
                        ClickEvent_ButtonClick("room" + btn.name, "main");
                    }
                );
                // The first row shows icons from the bundled mainappraw path right away. Every
                // other row requests extraraw files through IapImageManger and only fills and
                // shows a button when its download callback fires.
                if (i == 0) {
                    string path_btn = "mainappraw/iap/icon/npc/" + btn.name + ".png";
                    btn.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path_btn);
                    btn.gameObject.SetActive(true);

                    string path_room_text = "mainappraw/iap/icon/text/room/" + (MainAppUtil.Instance.IsChinese ? "cn/" : "en/") + btn.name + ".png";
                    btn.transform.GetChild(0).GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path_room_text);
                    btn.transform.GetChild(0).gameObject.SetActive(true);

                    (btn.transform.GetChild(0).GetComponent<Image>()).SetNativeSize();
                    // Each label is first set to its native pixel size, then scaled to 0.5 for
                    // Chinese text or 0.37 otherwise.
                    btn.transform.GetChild(0).localScale = Vector3.one * (MainAppUtil.Instance.IsChinese ? 0.5f : 0.37f);
                } else {
                    // Extra room files are requested only when myWorld has no child with the same
                    // name.
                    bool inMyWorld = false;
                    for (int index = 0; index < myWorld.childCount; index++) {
                        if (myWorld.GetChild(index).name == btn.name) {
                            inMyWorld = true;
                            break;
                        }
                    }

                    if (!inMyWorld) {
                        //不需要补充玩家已经拥有的资源；资源gameObject已销毁了也的补充
                        string icpath1 = "extraraw/iap/icon/room/" + btn.name + ".png";
                        IapImageManger.Instance.AddFile(icpath1, "in_icon", "main_page");

                        string icpath2 = "extraraw/iap/iap/decoration/" + btn.name + ".png";
                        IapImageManger.Instance.AddFile(icpath2);

                        string icpath3 = "extraraw/iap/iap/text/room/" + (MainAppUtil.Instance.IsChinese ? "cn/" : "en/") + btn.name + ".png";
                        IapImageManger.Instance.AddFile(icpath3);
                    }

                    //主界面的功能是新增的，加上回调监听
                    string path_btn = "extraraw/iap/icon/npc/" + btn.name + ".png";
                    IapImageManger.Instance.AddFile(path_btn, "out_icon", "main_page", () => {
                        // Unity's overloaded null check is true once the button has been
                        // destroyed, so a download that finishes after the screen closes is
                        // ignored.
                        if (btn == null)
                            return;
                        btn.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path_btn);
                        btn.gameObject.SetActive(true);
                        btn.GetComponent<Button>().enabled = true;
                    });

                    string path_room_text = "extraraw/iap/icon/text/room/" + (MainAppUtil.Instance.IsChinese ? "cn/" : "en/") + btn.name + ".png";
                    IapImageManger.Instance.AddFile(path_room_text, "", "", () => {
                        if (btn == null)
                            return;
                        btn.transform.GetChild(0).GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path_room_text);
                        btn.transform.GetChild(0).gameObject.SetActive(true);
                        (btn.transform.GetChild(0).GetComponent<Image>()).SetNativeSize();
                        btn.transform.GetChild(0).localScale = Vector3.one * (MainAppUtil.Instance.IsChinese ? 0.5f : 0.37f);
                    });
                }
            }
        }

        for (int i = 0; i < myWorld.childCount; i++) {
            Button btn = myWorld.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(
                delegate {
                    Util.PlaySoundName("button_pop2");
                    IapScene.Show("room", btn.name, reason, () => {
                    });
                    ClickEvent_ButtonClick("room" + btn.name, "world");
                }
            );

            // Icons for myWorld and charaterCreator come from bundled paths and are applied at
            // once at their native size.
            string path_btn = "mainappraw/iap/icon/roomcircle/" + btn.name + ".png";
            btn.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path_btn);
            btn.gameObject.SetActive(true);
            (btn.GetComponent<Image>()).SetNativeSize();
        }

        for (int i = 0; i < charaterCreator.childCount; i++) {
            Button btn = charaterCreator.GetChild(i).GetComponent<Button>();
            btn.onClick.AddListener(
                delegate {
                    Util.PlaySoundName("button_pop2");
                    IapScene.Show("cloth", btn.name, reason, () => {
                    });
                    ClickEvent_ButtonClick("character" + btn.name, "character");
                }
            );

            string path_btn = "mainappraw/iap/icon/clothcircle/" + btn.name + ".png";
            btn.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path_btn);
            btn.gameObject.SetActive(true);
            (btn.GetComponent<Image>()).SetNativeSize();
        }

        if (MainAppUtil.Instance.IsChinese) {
            // Chinese mode swaps in localized sprites from the inspector array; otherwise the
            // prefab's own sprites stay.
            restore.GetComponent<Image>().sprite = sprites[0];
            (restore.GetComponent<Image>()).SetNativeSize();
            btnBuy.GetComponent<Image>().sprite = sprites[1];

            for (int i = 0; i < downScroll.Length; i++) {
                downScroll[i].transform.Find("name").GetComponent<Image>().sprite = sprites[i + 2];
                (downScroll[i].transform.Find("name").GetComponent<Image>()).SetNativeSize();
            }

            for (int i = 0; i < barBtn.Length; i++) {
                barBtn[i].GetComponent<Image>().sprite = sprites[i * 2 + 8];
                // Because the selected tab is made non-interactable, its disabledSprite is the
                // image shown for the active tab.
                barBtn[i].spriteState = new SpriteState() { disabledSprite = sprites[i * 2 + 9] };
            }
        }

        //impression
        ShowModule_Impression("map" + (pageIndex + 1).ToString(), "main_page");
    }

    /// <summary>
    /// Shows only the panel at index and disables only its tab button. Index 0 reports the current
    /// map page as "map" plus the page number, for example "map2" on page 1.
    /// </summary>
    void OnClickBarBtn(int index) {
        Util.PlaySoundName("Button");
        for (int i = 0; i < barBtn.Length; i++) {
            if (i == index) {
                barBtn[i].interactable = false;
                upContent[i].gameObject.SetActive(true);
            } else {
                barBtn[i].interactable = true;
                upContent[i].gameObject.SetActive(false);
            }
        }

        string[] showModule = new string[3] { "map" + (pageIndex + 1).ToString(), "world", "character" };
        ShowModule_Impression(showModule[index], "main_page");
    }

    /// <summary>
    /// Pages are counted from 0, so starting at 1 places the map on the second page, and Init's
    /// impression reports "map2".
    /// </summary>
    int pageIndex = 1;
    int pageSum = 6;
    float[] lastDownContentX = new float[6];
    /// <summary>
    /// The six snap positions fall from left to right. The map moves from -170 on the first page to
    /// -5290 on the last.
    /// </summary>
    float[] pagePosX = new float[6] { -170, -1150, -2070, -3100, -4300, -5290 };
    /// <summary>
    /// One flag per scroll impression (down, bottom, right), so each is sent at most once per
    /// screen.
    /// </summary>
    bool[] labelEvent = new bool[3] { false, false, false };

    //监听返回位置
    void Update() {

        // Press and release are handled in separate frames; the press frame only records
        // positions.
        if (Input.GetMouseButtonDown(0)) {
            lastMapContentX = mapContent.localPosition.x;
            lastContentY = content.localPosition.y;
            for (int i = 0; i < downContent.Length; i++) {
                lastDownContentX[i] = downContent[i].localPosition.x;
            }
            return;
        }
        if (Input.GetMouseButtonUp(0)) {
            // The vertical content has moved up more than 100 units since the press.
            if (!labelEvent[0] && content.localPosition.y - lastContentY > 100) {
                labelEvent[0] = true;
                ShowModule_Impression("down", "main_page");
            }
            // This counts as the bottom when the space left below, which is the content height
            // minus the canvas height minus the scroll offset, is under 20 units.
            if (!labelEvent[1] && content.GetComponent<RectTransform>().sizeDelta.y - transform.GetComponent<RectTransform>().sizeDelta.y - content.localPosition.y < 20) {
                labelEvent[1] = true;
                ShowModule_Impression("bottom", "main_page");
            }
            if (!labelEvent[2]) {
                for (int i = 0; i < downContent.Length; i++) {
                    if (lastDownContentX[i] - downContent[i].localPosition.x > 100) {
                        labelEvent[2] = true;
                        ShowModule_Impression("right", "main_page");
                        break;
                    }
                }
            }
            float nowMapContentX = mapContent.localPosition.x;
            // Swipes snap only when the map lies between -270 and -5190. A drag of at least 100
            // units to the right moves one page back, and one to the left moves one page forward.
            // From page 1 at -1150, release at -1300 gives -1300 <= -1250, so it tweens to page 2
            // at -2070.
            if (nowMapContentX <= pagePosX[0] - 100 && nowMapContentX >= pagePosX[pageSum - 1] + 100) {
                if (nowMapContentX >= lastMapContentX + 100) {
                    if (pageIndex > 0) {
                        pageIndex--;
                        mapContent.DOLocalMoveX(pagePosX[pageIndex], 0.2f);
                        Util.PlaySoundName("swipe left");
                        ShowModule_Impression("map" + (pageIndex + 1).ToString(), "main_page");
                    }
                } else if (nowMapContentX <= lastMapContentX - 100 && pageIndex < pageSum - 1) {
                    pageIndex++;
                    mapContent.DOLocalMoveX(pagePosX[pageIndex], 0.2f);
                    Util.PlaySoundName("swipe left");
                    ShowModule_Impression("map" + (pageIndex + 1).ToString(), "main_page");
                }
            }

            // Pulling the first page past -90 wraps straight to the last page without a tween.
            if (pageIndex == 0 && mapContent.localPosition.x > -90) {
                pageIndex = pageSum - 1;
                mapContent.SetLocalPosX(pagePosX[pageIndex]);
                Util.PlaySoundName("swipe left");
                ShowModule_Impression("map" + (pageIndex + 1).ToString(), "main_page");
                return;
            }

            if ((pageIndex == pageSum - 1)) {
                // lastPosX is the x at which the map's right edge lines up with the canvas edge.
                // With a canvas 1000 wide and a 7000-wide map at scale 1 it is -6000. Passing the
                // midpoint with -5290, which is -5645, wraps back to the first page.
                float lastPosX = transform.GetComponent<RectTransform>().sizeDelta.x - (mapContent.GetComponent<RectTransform>().sizeDelta.x) * mapContent.localScale.x;
                if (mapContent.localPosition.x <= (pagePosX[5] + lastPosX) / 2f) {
                    pageIndex = 0;
                    mapContent.SetLocalPosX(pagePosX[pageIndex]);
                    Util.PlaySoundName("swipe left");
                    ShowModule_Impression("map" + (pageIndex + 1).ToString(), "main_page");
                }
            }
        }
    }

    /// <summary>
    /// The drag events are forwarded so that a drag starting on this object still scrolls the
    /// container's ScrollRect.
    /// </summary>
    public virtual void OnInitializePotentialDrag(PointerEventData eventData) {
        container.GetComponent<ScrollRect>().OnInitializePotentialDrag(eventData);
    }

    /// <summary>
    /// At the start of the drag
    /// </summary>
    public virtual void OnBeginDrag(PointerEventData eventData) {
        container.GetComponent<ScrollRect>().OnBeginDrag(eventData);
    }

    /// <summary>
    /// At the end of the drag
    /// </summary>
    public virtual void OnEndDrag(PointerEventData eventData) {
        container.GetComponent<ScrollRect>().OnEndDrag(eventData);
    }

    /// <summary>
    /// During the drag
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData) {
        container.GetComponent<ScrollRect>().OnDrag(eventData);
    }

    public void Close() {
        StartCoroutine(_Close());
    }

    IEnumerator _Close() {
        // The overlay blocks input during the 0.5 second wait. OnClose runs before the wait, and
        // Destroy then triggers OnDisable.
        block.gameObject.SetActive(true);
        if (OnClose != null) {
            OnClose();
        }
        yield return new WaitForSeconds(0.5f);
        block.gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Each call builds a fresh dictionary, so the per-purchase dictionaries dic and dicIap are
    /// never touched.
    /// </summary>
    void ShowModule_Impression(string module, string page) {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("module", module);
        param.Add("page", page);
        AnalyticsManager.SendEvent("otp_page_impression", param);
    }

    void ClickEvent_ButtonClick(string button, string from) {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("button", button);
        param.Add("from", from);
        AnalyticsManager.SendEvent("otp_page_click", param);
    }

    #region 点击购买按钮
    /// <summary>
    /// The buy button stays disabled until PurchaseFail turns it back on; on success,
    /// PurchaseSuccess closes the whole screen instead.
    /// </summary>
    public void OnClickBuy() {
        Util.PlaySoundName("Cute Fun Buttons 1");
        ClickEvent_ButtonClick("all", "main");

        Util.PlaySoundName("Button");
        if (!InterfaceManager.netAvailable) {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet, null);
            return;
        }
        btnBuy.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription) {
            AnalyticsManager.SendEvent("subscription_get_started", dic);

            // Index 0 marks a pending subscription, which makes PurchaseSuccess take the
            // subscription branch.
            iapIndex = 0;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuySubscription();
        } else {
            PurchaseFail("Subscription not init");
        }
    }

    public void OnClickClose() {
        Util.PlaySoundName("button_next1");
        AnalyticsManager.SendEvent("subscription_close", dic);
        Close();
    }

    public void OnClickRestore() {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (!InterfaceManager.netAvailable) {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet, null);
            return;
        }
        // The restore button is turned back on only on the failure path of Restore; a successful
        // restore closes the screen.
        restore.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription) {
            MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = OnRestore;

            MainAppUtil.Instance.inAppPurchase.Restore();
        } else {
            Restore(false);
        }
    }

    /// <summary>
    /// For the subscription it marks the user as subscribed and closes the screen. For a single
    /// item, num indexes iaps, the item is flagged as bought, and the screen stays open with its
    /// overlay hidden.
    /// </summary>
    void PurchaseSuccess(int num) {
        if (iapIndex == 0) {
            AnalyticsManager.SendEvent("subscription_success", dic);
            Debug.Log("Subscription PurchaseSuccess");
            MainAppUtil.Instance.isSubscription = true;

            AnalyticsManager.SetUserProperty("subscriber", "yes");
            MainAppUtil.Instance.SubscriptChange();

            Close();
            MainAppUtil.Instance.OnEvent_SubScriptionSuccess();
        } else {
            AnalyticsManager.SendEvent("iap_success", dicIap);
            MainAppUtil.Instance.iaps[num].isIaped = true;

            block.gameObject.SetActive(false);
            block.Find("ani").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Both purchase kinds share this path. It always turns the buy button back on, and it sends
    /// iap_close only when the pending purchase was a single item.
    /// </summary>
    void PurchaseFail(string reason) {
        if (iapIndex > 0) {
            AnalyticsManager.SendEvent("iap_close", dicIap);
        }
        Debug.Log("Subscription PurchaseFail,reason:" + reason);
        btnBuy.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese) {
            InterfaceManager.popAlertDialog("购买失败。");
        } else {
            InterfaceManager.popAlertDialog("Purchases Fail.");
        }
    }

    /// <summary>
    /// A true result counts only if UpdateSubscription leaves isSubscription set; otherwise it
    /// falls through to the same failure path as false.
    /// </summary>
    void Restore(bool ret) {
        if (ret) {
            MainAppUtil.Instance.UpdateSubscription();

            if (MainAppUtil.Instance.isSubscription) {
                //Android的订阅是指只要在有效期里，调用isSubscription就可以获得的，要每次检查状态；显示个界面
                MainAppUtil.Instance.SubscriptChange();

                Debug.Log("Subscription RestoreSuccess");
                if (MainAppUtil.Instance.IsChinese) {
                    InterfaceManager.popAlertDialog("恢复购买成功！");
                } else {
                    InterfaceManager.popAlertDialog("Restore successfully!");
                }
                Close();
                return;
            }
        }
        Debug.Log("Subscription RestoreFail");
        restore.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese) {
            InterfaceManager.popAlertDialog("没有恢复购买。");
        } else {
            InterfaceManager.popAlertDialog("No purchases were restored.");
        }
    }

    /// <summary>
    /// Clearing the delegates stops the purchase object from calling into a destroyed screen, and
    /// resetting isOpen lets Show open a new one.
    /// </summary>
    void OnDisable() {
        //防止场景物体监听残留
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
        isOpen = false;
        Resources.UnloadUnusedAssets();
    }
    #endregion

    /// <summary>
    /// Show returns before the screen exists; Onloaded runs only after the prefab is found and
    /// instantiated in the bundle callback.
    /// </summary>
    public static void Show(string reason = "unknown", Action onCloseAction = null, bool isNext = false, string subAppID = null, Action Onloaded = null) {
        if (isOpen) return;
        isOpen = true;
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_iap.unity3d", (AssetBundle obj) => {
            if (obj != null) {
                string name = "IapSet";
                GameObject go = obj.LoadAsset<GameObject>(name);
                if (go != null) {
                    // Start runs after this callback returns, so the fields set below are in place
                    // when Init reads them.
                    GameObject instance = Instantiate(go) as GameObject;
                    IapSet loader = instance.GetComponent<IapSet>();
                    loader.reason = reason;
                    loader.isNext = isNext;
                    loader.subAppID = subAppID;
                    loader.OnClose = onCloseAction;
                    if (Onloaded != null)
                        Onloaded();
                }
            }
        });
    }
}
