/*
 * A subscription paywall. The static OpenUI reads remote config to choose a style and a price
 * tier, then OpenUIBySub either hands off to another panel class or loads a prefab of this class
 * that matches the screen's aspect ratio. It caches that one instance, calls OnCreate once, and
 * calls OnShow on each opening. OnShow skins the panel for the style and runs Init, which logs an
 * impression and fills a parameter dictionary that later analytics events reuse. Buy and restore
 * show a blocking overlay and hook callbacks onto the shared purchase object; the outcome either
 * hides the overlay or closes the panel, and OnDisable clears those callbacks.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Subscription : BaseUIPanel
{
    #region 变量

    /// <summary>
    /// Each of these per-style arrays is indexed by the type index passed to OnShow, which is sub
    /// minus 4. Every array needs an entry for each style that can reach this panel.
    /// </summary>
    public Sprite[] rightBgImage;
    public Sprite[] title_CN;
    public Sprite[] title_EN;

    public Sprite[] button_CN;
    public Sprite[] button_EN;

    public Sprite[] starImage;
    public Color[] bigTextColor;
    public Color[] smallTextColor;

    public Sprite discount_CN;
    public Sprite discount_EN;
    /// <summary>
    /// Upper bound for the story page chosen in Awake. Letters A onward map to 1..PageSum, and
    /// PageSum itself is the fallback page.
    /// </summary>
    public static readonly int PageSum = 13;
    private static readonly string Right = "Right";
    private static readonly string BtnClose = "BtnClose";

    private static readonly string DiscountLeft = "LeftDiscount";
    private static readonly string DiscountRight = "RightContent/Discount";
    private static readonly string Title = "RightContent/Title";
    private static readonly string Button = "RightContent/Button";

    /// <summary>
    /// Formatted with indices 0 to TipsNum-1 in OnCreate to locate the tip rows.
    /// </summary>
    private static readonly string TipsStar = "RightContent/Tips/{0}";

    private static readonly string TermsOfUse = "RightContent/UpLink/TermsOfUse";
    private static readonly string Restore = "RightContent/UpLink/Restore";
    private static readonly string PrivacyPolicy = "RightContent/UpLink/PrivacyPolicy";

    private static readonly string Describe = "RightContent/Describe";
    private static readonly string GpDescribe = "RightContent/GpDescribe";

    /// <summary>
    /// Must match the length of the label array built in OnCreate, which holds three entries.
    /// </summary>
    private static readonly int TipsNum = 3;
    /// <summary>
    /// Static and reset to "A" on every OpenUI call; its letter becomes the index into
    /// MainAppUtil.Instance.subscriptions.
    /// </summary>
    public static string iap_type = "A";
    /// <summary>
    /// The single cached panel. Once set, later openings for styles above 3 reuse it and only call
    /// OnShow.
    /// </summary>
    private static Subscription instance = null;

    private readonly ATips[] m_Tips = new ATips[TipsNum];
    /// <summary>
    /// Set by OpenUIBySub or ShowScreenShot after Instantiate, so Awake cannot read them; Init
    /// reads them when OnShow runs.
    /// </summary>
    [HideInInspector] public int sub;
    [HideInInspector] public int page;
    [HideInInspector] public int creative;
    [HideInInspector] public string subAppID;
    [HideInInspector] public string reason;
    [HideInInspector] public bool isNext;
    [HideInInspector] public System.Action<int> OnSuccess;
    public System.Action<string> OnFail;
    public System.Action<bool> OnRestore;
    public System.Action OnClose;

    public System.Action OnScreenShot;
    /// <summary>
    /// Filled in Init and sent again unchanged with the get_started, close and success events, so
    /// it always describes the most recent showing.
    /// </summary>
    private Dictionary<string, string> dic = new Dictionary<string, string>();

    /// <summary>
    /// Overlay found in OnCreate. While it is active, OnClickBuy ignores taps, so its active state
    /// marks a purchase in progress; it must be assigned before OnShow or any click handler runs.
    /// </summary>
    private Transform m_Block;

    #endregion

    /// <summary>
    /// Pairs child paths with their handlers. The Button and Restore paths are also used in
    /// OnCreate and OnShow for sprites and labels.
    /// </summary>
    protected override IReadOnlyCollection<(string, UnityAction)> OnClick => new[]
    {
        (BtnClose, (UnityAction) OnClickClose),
        (Button, (UnityAction) OnClickBuy),
        (Restore, (UnityAction) OnClickRestore),
        (TermsOfUse, (UnityAction) OnClickTerms),
        (PrivacyPolicy, (UnityAction) OnClickPrivacy)
    };

    protected override void Awake()
    {
        base.Awake();
        
        // Fallback used when remote config is missing or its creative value is unusable.
        page = PageSum;
        RemoteConfigManager.CommonKey1 data = SDKManager.Instance.remoteConfig.GetCommonValue1();
        if (data is not null)
        {
            // Only a single-character value is parsed. For example, "C" gives 'C'-'A'+1 = 3 and
            // loads story/3.jpg, while "Z" gives 26, fails the range check and keeps page 13.
            if (data.subscription_creative.Length == 1)
            {
                var index = char.Parse(data.subscription_creative) - 'A' + 1;
                if (index > 0 && index <= PageSum) page = index;
            }
        }

        FindGameObjectByPath("Left", true).GetComponent<Image>().sprite = MainAppUtil.LoadSprite($"mainappraw/story/{page}.jpg");

        // Default handlers. OnClickBuy and OnClickRestore hand these delegates to the purchase
        // object, and OnDisable detaches them again.
        OnSuccess = num => { PurchaseSuccess(); };
        OnFail = reason => { PurchaseFail(reason); };
        OnRestore = ret => { RestoreSubscription(ret); };
    }

    /// <summary>
    /// Runs on every OnShow, so each showing counts as one impression. It bumps the stored show
    /// counter, rebuilds the shared analytics parameters and applies remote close-button styling.
    /// </summary>
    protected virtual void Init()
    {
        MainAppUtil.SubscriptionConfig config = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
        string id = config.id;
        string period = config.period;
        string currency = config.currency;
        float price = config.price;
        // A missing key reads as 0, so the first showing records impression_times 1.
        int num1 = PlayerPrefs.GetInt("ShowSubscriptionNum");
        num1++;
        PlayerPrefs.SetInt("ShowSubscriptionNum", num1);
        // For example, period "weekly", currency "USD" and price 4.99 give "weekly_USD4.99".
        dic["period"] = period + "_" + currency + price;
        // Turns the page number back into its letter: sub 5 and page 3 give "5_C".
        dic["creative"] = sub + "_" + (char) ('A' + page - 1);
        dic["impression_times"] = num1.ToString();
        dic["iap_id"] = id;
        dic["imp_reason"] = reason;

        if (isNext)
        {
            // Milliseconds since the Unix epoch minus the stored start time, integer-divided into
            // whole seconds. For example, now 1,060,000 and start 1,000,000 yield 60; with no
            // stored start (0) the result is seconds since the epoch.
            System.TimeSpan timeSpan = new System.TimeSpan(System.DateTime.UtcNow.Ticks - new System.DateTime(1970, 1, 1).Ticks);
            long start =
                SQLiteExtension.SQLite.Instance.GetValue("mainapp", "home_loading_start_time", 0L);
            long spent = ((long) timeSpan.TotalMilliseconds - start) / 1000;
            dic["time_spent"] = $"{spent}";
        }

        if (subAppID != null) dic["sub_app_id"] = subAppID;
        if (MainAppUtil.Instance.IsChinese)
        {
            if (period == "weekly")
                period = "周";
            else if (period == "monthly")
                period = "月";
            else if (period == "yearly")
                period = "年";
            else if (period == "daily") period = "天";
        }
        else
        {
            if (period == "weekly")
                period = "week";
            else if (period == "monthly")
                period = "month";
            else if (period == "yearly")
                period = "year";
            else if (period == "daily") period = "day";
        }

        Transform a = transform.Find(BtnClose);

        AnalyticsManager.SendEvent("subscription_impression", dic);

        // time_spent belongs only to the impression event, so it is removed before dic is reused
        // by later events.
        if (isNext) dic.Remove("time_spent");

        RemoteConfigManager.CommonKey data = SDKManager.Instance.remoteConfig.GetCommonValue();

        if (data is not null)
        {
            // Only the second CloseBtns entry is read, which is why at least two entries are
            // required.
            if (data.CloseBtns is not null && data.CloseBtns.Length >= 2)
            {
                if (data.CloseBtns[1].closeBtnColor != "")
                {
                    // Expects four comma-separated integers from 0 to 255; "255,0,0,128" becomes
                    // Color(1, 0, 0, 0.502). Any parse failure or out-of-range part leaves the
                    // colour unchanged.
                    string[] strs = data.CloseBtns[1].closeBtnColor.Split(',');

                    if (strs.Length == 4
                        && int.TryParse(strs[0], out int r)
                        && int.TryParse(strs[1], out int g)
                        && int.TryParse(strs[2], out int b)
                        && int.TryParse(strs[3], out int alpha)
                        && r >= 0 && r <= 255
                        && g >= 0 && g <= 255
                        && b >= 0 && b <= 255
                        && alpha >= 0 && alpha <= 255)
                    {
                        (a.GetComponent<Image>()).color =
                            new Color(r / 255f, g / 255f, b / 255f, alpha / 255f);
                    }
                }

                // IsNormal rejects zero, NaN, infinities and subnormal values. Any other value,
                // including a negative one, is applied as a uniform scale.
                if (float.IsNormal(data.CloseBtns[1].closeBtnScale))
                {
                    a.localScale = Vector3.one * data.CloseBtns[1].closeBtnScale;
                }
            }
        }
    }

    /// <summary>
    /// The overlay check turns repeated taps into no-ops until PurchaseFail hides the overlay or
    /// success closes the panel.
    /// </summary>
    public void OnClickBuy()
    {
        if (!m_Block.gameObject.activeSelf)
        {
            Util.PlaySoundName("Button");
            // Checked before the overlay appears, so an offline tap leaves the panel interactive.
            if (!InterfaceManager.netAvailable)
            {
                MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
                return;
            }

            m_Block.gameObject.SetActive(true);
            m_Block.Find("ani").gameObject.SetActive(true);
            if (MainAppUtil.Instance.initSubscription)
            {
                AnalyticsManager.SendEvent("subscription_get_started", dic);

                // Handlers are assigned rather than added, replacing whatever the shared purchase
                // object held; OnDisable clears them.
                MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
                MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
                MainAppUtil.Instance.BuySubscription();
            }
            else
                PurchaseFail("Subscription not init");
        }
    }

    public void OnClickClose()
    {
        Util.PlaySoundName("Hint");
        AnalyticsManager.SendEvent("subscription_close", dic);
        Close();
    }

    /// <summary>
    /// Deactivating the panel triggers OnDisable, which detaches the purchase callbacks before
    /// OnClose runs.
    /// </summary>
    void Close()
    {
        gameObject.SetActive(false);
        if (OnClose != null)
        {
            OnClose();
        }
    }

    public void OnClickTerms()
    {
        Util.PlaySoundName("button_pop2");
        InterfaceManager.openUrlInAPP(MainAppUtil.TermsURL);
    }

    public void OnClickPrivacy()
    {
        Util.PlaySoundName("button_pop2");
        InterfaceManager.openUrlInAPP(MainAppUtil.Instance.PrivacyURL);
    }

    /// <summary>
    /// Shows the same overlay as buying. RestoreSubscription hides it on failure or closes the
    /// panel on success, and without subscription setup the failure path runs at once.
    /// </summary>
    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }

        m_Block.gameObject.SetActive(true);
        m_Block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = OnRestore;
            MainAppUtil.Instance.inAppPurchase.Restore();
        }
        else
            RestoreSubscription(false);
    }

    /// <summary>
    /// Marks the user as subscribed and closes the panel, then tidies scene objects found by path.
    /// It stops tweens on the home scroll content, and if a scene lock exists it shows the closed
    /// image and fades it out over one second before destroying it; an absent object is skipped.
    /// </summary>
    void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        MainAppUtil.Instance.isSubscription = true;
        AnalyticsManager.SetUserProperty("subscriber","yes");
        MainAppUtil.Instance.SubscriptChange();
        AnalyticsManager.SendEvent("subscription_success", dic);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();
        Transform content = GameObject.Find("GameUI/BG/Scroll View")?.GetComponent<ScrollRect>().content;
        if (content != null)
			content.transform.DOKill();
		SceneLock sceneLock = GameObject.Find("GameUI/Menu/SceneLock(Clone)")?.GetComponent<SceneLock>();
		if (sceneLock != null)
		{
			sceneLock.lockImg.Find("open").gameObject.SetActive(false);
			sceneLock.lockImg.Find("close").gameObject.SetActive(true);
			sceneLock.loading.gameObject.SetActive(false);
			sceneLock.lockImg.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
			{
                Destroy(sceneLock.gameObject);
            });
		}

	}

    /// <summary>
    /// Hides the overlay so Buy can be tapped again; the panel stays open.
    /// </summary>
    void PurchaseFail(string reason)
    {
        m_Block.gameObject.SetActive(false);
        m_Block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("购买失败。");
        }
        else
        {
            InterfaceManager.popAlertDialog("Purchases Fail.");
        }

        Debug.Log("Subscription PurchaseFail,reason:" + reason);
    }

    /// <summary>
    /// ret alone is not enough for success: UpdateSubscription must also leave isSubscription true.
    /// Otherwise the failure message is shown and the overlay hidden.
    /// </summary>
    void RestoreSubscription(bool ret)
    {
        if (ret)
        {
            MainAppUtil.Instance.UpdateSubscription();
            if (MainAppUtil.Instance.isSubscription)
            {
                MainAppUtil.Instance.SubscriptChange();
                Debug.Log("Subscription RestoreSuccess");
                if (MainAppUtil.Instance.IsChinese)
                {
                    InterfaceManager.popAlertDialog("恢复购买成功！");
                }
                else
                {
                    InterfaceManager.popAlertDialog("Restore successfully!");
                }

                Close();
                return;
            }
        }

        Debug.Log("Subscription RestoreFail");
        m_Block.gameObject.SetActive(false);
        m_Block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("没有恢复购买。");
        }
        else
        {
            InterfaceManager.popAlertDialog("No purchases were restored.");
        }
    }

    /// <summary>
    /// Clears the callbacks on the shared purchase object so later store results do not reach a
    /// hidden panel.
    /// </summary>
    private void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Instantiates the prefab named "Subscription" plus style and sets its fields after Awake has
    /// already run. It does not call OnCreate or OnShow.
    /// </summary>
    public static void ShowScreenShot(int style, int page, System.Action action = null)
    {
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", obj =>
            {
                if (obj != null)
                {
                    var subs = obj.LoadAsset<GameObject>("Subscription" + style);
                    if (subs != null)
                    {
                        var inst = Object.Instantiate(subs);
                        inst.name = "ScreenShot";
                        Subscription sub = inst.GetComponent<Subscription>();
                        sub.sub = style;
                        sub.reason = "ScreenShot";
                        sub.subAppID = "";
                        sub.isNext = false;
                        sub.OnScreenShot = action;
                    }
                }
            }
        );
    }


    /// <summary>
    /// Picks the style and price tier from remote config, then routes. Only a remote style of 7 is
    /// accepted, so sub is 7 in every case.
    /// </summary>
    public static void OpenUI(string reason = "unknown", System.Action onCloseAction = null, bool isNext = false,
        string subAppID = null, System.Action Onloaded = null)
    {
        int sub = 7;
        iap_type = "A";
        var values = SDKManager.Instance.remoteConfig.GetCommonValue1();
        if (values is not null)
        {
            if (values.subscription_style == 7)
            {
                sub = values.subscription_style;
            }
            if(!string.IsNullOrEmpty(values.iap_type) && values.iap_type.Length == 1)
            {
                if (values.iap_type == "A" || values.iap_type == "B" 
                                          || values.iap_type == "C" || values.iap_type == "D" )
                {
                    iap_type = values.iap_type;
                }
            }
        }

        // Converts the letter to a zero-based tier: "A" gives 0 and "D" gives 3.
        MainAppUtil.Instance.subscriptionIndex = iap_type[0] - 'A';
        OpenUIBySub(sub,reason, onCloseAction, isNext, subAppID, Onloaded);
    }

    /// <summary>
    /// Sends styles 7 and 8 to their own panels, styles above 3 to this class, and the rest to
    /// SubscriptionBase.
    /// </summary>
    private static void OpenUIBySub(int sub, string reason = "unknown", System.Action onCloseAction = null, bool isNext = false,
        string subAppID = null, System.Action Onloaded = null)
    {
        if (sub == 7)
        {
            Subscription7.Show(7, reason, onCloseAction, isNext, subAppID, Onloaded);
            return;
        }
        else if (sub == 8)
        {
            int bg = 9;
            if (isNext)
            {
                int[] bgs = new[]{9, 15};
                bg = bgs[Random.Range(0, bgs.Length)];
                
                // Rerolls until the background differs from the last stored one, then saves it;
                // the default -1 never matches. With {9, 15} and a stored 9, the result is always
                // 15.
                int lastbg = SQLiteExtension.SQLite.Instance.GetValue("mainapp","IAP_LAST_BG_INDEX", -1);
                while (lastbg == bg)
                {
                    bg = bgs[Random.Range(0, bgs.Length)];
                }
                
                SQLiteExtension.SQLite.Instance.SetValue("mainapp","IAP_LAST_BG_INDEX", bg);
            }
            else
            {
                int[] bgs = new[]{9, 11, 15, 16, 17};
                bg = bgs[Random.Range(0, bgs.Length)];
                
                int lastbg = SQLiteExtension.SQLite.Instance.GetValue("mainapp","IAP_LAST_BG_INDEX", -1);
                while (lastbg == bg)
                {
                    bg = bgs[Random.Range(0, bgs.Length)];
                }
                
                SQLiteExtension.SQLite.Instance.SetValue("mainapp","IAP_LAST_BG_INDEX", bg);
            }
            
            
            if (bg < 6)
            {
                Subscription8_1.Show(8, bg, reason, onCloseAction, isNext, subAppID, Onloaded);
            }
            else
            {
                Subscription8_2.Show(8, bg, reason, onCloseAction, isNext, subAppID, Onloaded);
            }
            return;
        }

        if (sub > 3)
        {
            // For example, style 5 gives index 1 into the per-style sprite and colour arrays.
            int newSubIndex = sub - 4;
            MainAppUtil.Instance.GetRemoteSubscription();
            if (instance != null)
            {
                instance.OnShow(newSubIndex);
                return;
            }

            AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", obj =>
                {
                    if (obj != null)
                    {
                        // Height over width picks the layout. For example, 1536/2048 = 0.75 picks
                        // 4:3 with the discount on the right, 1200/1920 = 0.625 picks 8:5,
                        // 1080/1920 = 0.5625 picks 16:9, and 1080/2280 ≈ 0.47 picks 19:9.
                        float screenRatio = (float) Screen.height / Screen.width;

                        string name;
                        bool isDiscountAtRight;

                        if (screenRatio > 0.69f)
                        {
                            isDiscountAtRight = true;
                            name = "Subscription_4_3";
                        }
                        else
                        {
                            isDiscountAtRight = false;

                            if (screenRatio > 0.59f)
                            {
                                name = "Subscription_8_5";
                            }
                            else if (screenRatio > 0.52f)
                            {
                                name = "Subscription_16_9";
                            }
                            else
                            {
                                name = "Subscription_19_9";
                            }
                        }

                        var prefab = obj.LoadAsset<GameObject>(name);
                        if (prefab != null)
                        {
                            var inst = Object.Instantiate(prefab);
                            Subscription ins = inst.GetComponent<Subscription>();
                            // These fields are set before OnShow because Init reads them. Onloaded
                            // fires before the instance is cached and shown.
                            ins.sub = sub;
                            ins.reason = reason;
                            ins.subAppID = subAppID;
                            ins.isNext = isNext;
                            ins.OnClose = onCloseAction;
                            Onloaded?.Invoke();
                            instance = ins;
                            instance.OnCreate(isDiscountAtRight);
                            instance.OnShow(newSubIndex);
                        }
                    }
                }
            );
        }
        else SubscriptionBase.Show(sub, reason, onCloseAction, isNext, subAppID, Onloaded);
    }

    /// <summary>
    /// One-time setup for a newly instantiated panel. It finds the overlay, builds the tip rows,
    /// places the discount badge, fills the link labels and trial text, and sizes the close button.
    /// </summary>
    public void OnCreate(bool isDiscountAtRight)
    {
        m_Block = transform.Find("block");

        MultiLanguageItem<string>[] multiLanguages =
        {
            new MultiLanguageItem<string>("获得所有可爱的角色", "GET ALL PRINCESSES"),
            new MultiLanguageItem<string>("解锁所有精彩房间", "UNLOCK ALL HOUSES"),
            new MultiLanguageItem<string>("去掉广告", "ADS FREE")
        };
        for (var i = 0; i < TipsNum; ++i)
        {
            // Each ATips gets the label with the same index, so the label array must hold TipsNum
            // entries.
            m_Tips[i] = FindComponentByPath<ATips>(string.Format(TipsStar, i),true);
            m_Tips[i].OnCreate(multiLanguages[i]);
        }

        GameObject l = FindGameObjectByPath(DiscountLeft,true);
        GameObject r = FindGameObjectByPath(DiscountRight,true);
        // Exactly one of the two discount badges is visible.
        l.SetActive(!isDiscountAtRight);
        r.SetActive(isDiscountAtRight);
        (isDiscountAtRight ? r : l).GetComponent<MultiLanguageImage>().SetMultiLanguageSprite(
            new MultiLanguageItem<Sprite>(discount_CN, discount_EN), true);
        FindComponentByPath<MultiLanguageText>(TermsOfUse,true).SetMultiLanguageText(new MultiLanguageItem<string>("用户协议", "Terms of Use"));
        FindComponentByPath<MultiLanguageText>(Restore,true).SetMultiLanguageText(new MultiLanguageItem<string>("恢复购买", "Restore Purchase"));
        FindComponentByPath<MultiLanguageText>(PrivacyPolicy,true).SetMultiLanguageText(new MultiLanguageItem<string>("隐私政策", "Privacy Policy"));

        // Uses the tier selected by OpenUI. For example, currency "USD" and price 4.99 render
        // "3-day free trial, then USD4.99/week".
        MainAppUtil.SubscriptionConfig config = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
        string currency = config.currency;
        float price = config.price;
        FindComponentByPath<MultiLanguageText>(Describe,true).SetMultiLanguageText(new MultiLanguageItem<string>
            ($"3天免费试用 正式订阅后{currency}{price}每周",
                $"3-day free trial, then {currency}{price}/week"));

        FindGameObjectByPath(GpDescribe,true).SetActive(false);
        // Scales the close button by dpi relative to screen width. For example, dpi 326 on width
        // 2048 gives about 0.239, so the button shrinks to about 24% and its position becomes
        // about (38.9, -38.9).
        float scaleFit = Screen.dpi / Screen.width * 1.5f;
        GameObject xbutton = FindGameObjectByPath("BtnClose",true);
        xbutton.GetComponent<RectTransform>().sizeDelta = xbutton.GetComponent<RectTransform>().sizeDelta * scaleFit;
        xbutton.GetComponent<RectTransform>().anchoredPosition = new Vector2(1, -1) * 100 * scaleFit + new Vector2(15, -15);
    }

    /// <summary>
    /// Called on every opening. It activates the panel, swaps sprites and colours for the style,
    /// and resets the overlay so an earlier purchase state does not carry over, then runs Init.
    /// typeIndex must be in range for every per-style array.
    /// </summary>
    public void OnShow(int typeIndex)
    {
        gameObject.SetActive(true);

        FindComponentByPath<Image>(Right,true).sprite = rightBgImage[typeIndex];
        FindComponentByPath<MultiLanguageImage>(Title,true).SetMultiLanguageSprite(
            new MultiLanguageItem<Sprite>(title_CN[typeIndex], title_EN[typeIndex]), true);
        FindComponentByPath<MultiLanguageImage>(Button,true).SetMultiLanguageSprite(
            new MultiLanguageItem<Sprite>(button_CN[typeIndex], button_EN[typeIndex]));

        for (int i = 0; i < TipsNum; ++i)
        {
            m_Tips[i].OnShow(starImage[typeIndex], bigTextColor[typeIndex]);
        }

        FindComponentByPath<MultiLanguageText>(Describe,true).color = smallTextColor[typeIndex];

        m_Block.gameObject.SetActive(false);
        m_Block.Find("ani").gameObject.SetActive(false);

        Init();
    }
}
