/*
 * Implements a subscription paywall popup: the static Show loads the prefab from an asset bundle,
 * instantiates it and stores the context fields (sub, page, reason, isNext, subAppID, OnClose).
 * Start then lays out the close button, background, card and buy button from the canvas aspect
 * ratio. It calls Init, which records the impression and fills the price text, then
 * SetDynamicImage, which picks sprites by page, and then fades the popup in. Buy and restore
 * clicks hand this popup's callbacks to the purchase object, whose results arrive in
 * PurchaseSuccess, PurchaseFail or Restore. The same dic is attached to every analytics event this
 * popup sends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Subscription8_1 : MonoBehaviour
{
    public CanvasGroup container;
    public Text privacy;
    public Text terms;
    public Text info;
    public Text unlocktext;
    public Transform block;
    public Transform bg;
    public Transform icon;
    public Transform left;
    public Transform btnBuy;
    public Transform unlock;
    public Transform btnClose;
    public Transform restore;
    public Transform scroll;

    [HideInInspector]
    public int sub;
    [HideInInspector]
    public int page;
    [HideInInspector]
    public int creative;
    [HideInInspector]
    public string subAppID;
    [HideInInspector]
    public string reason;
    [HideInInspector]
    public bool isNext;

    /// <summary>
    /// Analytics parameters filled once in Init and then reused by the impression, get-started,
    /// close and success events.
    /// </summary>
    private Dictionary<string, string> dic = new Dictionary<string, string>();
    [HideInInspector]
    public Action<int> OnSuccess;
    public Action<string> OnFail;
    public Action<bool> OnRestore;
    public Action OnClose;
    public Action OnScreenShot;
    private bool isPad;
    void Start()
    {
        // Scales the close button by screen density relative to width, times the canvas height
        // over 760. Example: dpi 326, width 1334, canvas height 760 gives 326/1334*1.5 ≈ 0.367.
        float midFactor = Screen.dpi / Screen.width * 1.5f * (transform.GetComponent<RectTransform>().sizeDelta.y / 760f);
        btnClose.GetComponent<RectTransform>().sizeDelta *= midFactor;
        // The result is (100m+35, -100m-35), so the offset from the corner grows with the factor
        // m. With m ≈ 0.367 this is about (71.7, -71.7).
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector3(1f, -1f, 1f) * 100 * midFactor - new Vector3(-35f, 35f, 0f);
        Vector2 scale = transform.GetComponent<RectTransform>().sizeDelta;
        // A width-to-height ratio under 1.5 takes the tablet layout. For example, 1024x768 gives
        // 1.33. isPad must be set here before SetDynamicImage reads it.
        if (scale.x / scale.y < 1.5f)
        {
            //iPad
            isPad = true;
            left.localScale = Vector3.one * 1.1f;
            bg.localScale = Vector3.one * 1.1f;

            if (scale.y > 594)
            {
                // Moves the buy button down by a quarter of the extra height. A canvas height of
                // 674 gives (674-594)/4 = 20.
                btnBuy.localPosition = btnBuy.localPosition - new Vector3(0, (scale.y - 594) / 4, 0);
                btnBuy.localScale = Vector3.one * 1.1f;
            }
        }
        else
        {
            bg.localScale = Vector3.one * 0.9f;
            if (scale.y < 544)
            {
                // Shrinks the card in proportion to a short canvas. A height of 510 gives a scale
                // of 0.9375, and bg then sits at x = 226 - 504*0.0625/2 = 210.25, so it follows
                // the narrower card.
                left.localScale = Vector3.one * scale.y / 544;
                bg.localPosition = new Vector3(226 - 504 * (1 - left.localScale.x) / 2, 0, 0);
                restore.GetComponent<RectTransform>().anchoredPosition = new Vector3(-101, -50, 0);

                if (scale.y < 510)
                {
                    bg.localScale = Vector3.one * 0.85f;
                }
            }
            else
            {
                restore.GetComponent<RectTransform>().anchoredPosition = new Vector3(-101, -70, 0);
                bg.localPosition = new Vector3(226, 0, 0);
            }
            // The threshold depends on the bg scale chosen above: 540*0.9 = 486, or 459 when bg is
            // 0.85. With scale 0.9 and a height of 600, the button moves down (600-486)/4 = 28.5.
            if (scale.y > 540 * bg.localScale.x)
            {
                btnBuy.localPosition = btnBuy.localPosition - new Vector3(0, (scale.y - 540 * bg.localScale.x) / 4, 0);
                btnBuy.localScale = Vector3.one * 1.1f;
            }
        }
        // Init and SetDynamicImage depend on page, sub and the other fields, which Show sets after
        // instantiation and before Start runs.
        Init();
        SetDynamicImage();
        StartCoroutine(_Show());
        OnSuccess = (num) =>
        {
            PurchaseSuccess();
        };
        OnFail = (reason) =>
        {
            PurchaseFail(reason);
        };
        OnRestore = (ret) =>
        {
            Restore(ret);
        };
    }
    public void Init()
    {
        // Reads the plan currently selected by subscriptionIndex, whose id, period, currency and
        // price feed both the text and the analytics.
        MainAppUtil.SubscriptionConfig config = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
        var id = config.id;
        var period = config.period;
        var currency = config.currency;
        var price = config.price;
        // A persistent counter that goes up on every Init and is sent as impression_times.
        int showSubscriptionNum = PlayerPrefs.GetInt("ShowSubscriptionNum", 0);
        showSubscriptionNum++;
        PlayerPrefs.SetInt("ShowSubscriptionNum", showSubscriptionNum);

        dic["period"] = period + "_" + currency + price;
        // Combines sub with page as a letter, where page 1 is A. For example, sub 8 and page 2
        // give "8_B".
        dic["creative"] = sub + "_" + (char)('A' + page - 1);
        dic["impression_times"] = showSubscriptionNum.ToString();
        dic["iap_id"] = id;
        dic["imp_reason"] = reason;
        if(isNext)
        {
            // Milliseconds since the Unix epoch, compared with the stored home loading start time;
            // the difference is sent in whole seconds.
            double timestap = (new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks)).TotalMilliseconds;
            var startTimestamp = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "home_loading_start_time", (long)0);
            var diff_t = ((long)timestap - startTimestamp) / 1000;
            dic["time_spent"] = string.Format("{0}", diff_t);
        }
        if (subAppID != null)
        {
            dic["sub_app_id"] = subAppID;
        }
        if (MainAppUtil.Instance.IsChinese)
        {
            // Period values other than the four listed pass through unchanged.
            if (period == "weekly")
            { period = "周"; }
            else if (period == "monthly")
            { period = "月"; }
            else if (period == "yearly")
            { period = "年"; }
            else if (period == "daily")
            { period = "天"; }
            unlocktext.text = "3天试用，之后每周" + currency + price + "/" + period;
            restore.GetChild(0).gameObject.SetActive(false);
            restore.GetChild(1).gameObject.SetActive(true);

            // Gives the container of the info text a height of 120 in this language branch.
            RectTransform rect = info.transform.parent.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, 120f);
            info.text = string.Format("{0}{1}每{2}会在试用结束或确认购买时向您的GooglePlay帐户收取，在那之后订阅会自动续订，除非在试用期或当前期间结束前至少24小时取消订阅。您的帐户将在当前期间结束前24小时内收取续订费用，您可以在GooglePlay商店的设置中随时管理和取消您的订阅。", currency, price, period);
        }
        else
        {
            if (period == "weekly")
            { period = "week"; }
            else if (period == "monthly")
            { period = "month"; }
            else if (period == "yearly")
            { period = "year"; }
            else if (period == "daily")
            { period = "day"; }
            unlocktext.text = "3 day free, then " + currency + price + "/" + period;
            info.text = string.Format("{0}{1} per {2} will be charged to your Google Play account at the end of your trial or confirmation of purchase if you are not starting a trial. Subscription automatically renew unless it is canceled at least 24 hours before the end of your trial or current period. Your account will be charged for renewal within 24 hours prior to the end of the current period. You can manage and cancel your subscription in settings in the Google Play store. ", currency, price, period);
        }
        // Android shows the scrolling info area and hides restore; other platforms do the reverse.
        if (Application.platform == RuntimePlatform.Android)
        {
            restore.gameObject.SetActive(false);
            scroll.gameObject.SetActive(true);

            // Keeps the scroll area's world y from going above 145.
            if (scroll.transform.position.y > 145)
            {
                scroll.transform.position = new Vector3(scroll.transform.position.x, 145, 0);
            }

        }
        else
        {
            restore.gameObject.SetActive(true);
            scroll.gameObject.SetActive(false);
        }

        AnalyticsManager.SendEvent("subscription_impression", dic);
        // Removes time_spent after the impression event, so the later events that reuse dic do not
        // carry it.
        if (isNext)
        {
            dic.Remove("time_spent");
        }

        RemoteConfigManager.CommonKey remoteConfig = SDKManager.Instance.remoteConfig.GetCommonValue();

        // Only the second CloseBtns entry is used, and it is read only when at least two entries
        // exist.
        if (remoteConfig != null && remoteConfig.CloseBtns != null && remoteConfig.CloseBtns.Length >= 2)
        {
            if (remoteConfig.CloseBtns[1].closeBtnColor != "")
            {
                string[] colors = remoteConfig.CloseBtns[1].closeBtnColor.Split(',');

                // Expects "r,g,b,a" with each part an integer from 0 to 255. For example,
                // "255,0,0,128" gives an opaque-red tint at about half alpha; any malformed part
                // leaves the color unchanged.
                if (colors.Length == 4 &&
                    int.TryParse(colors[0], out var r) &&
                    int.TryParse(colors[1], out var g) &&
                    int.TryParse(colors[2], out var b) &&
                    int.TryParse(colors[3], out var a) &&
                    r >= 0 && r <= 255 && g >= 0 && g <= 255 && b >= 0 && b <= 255 && a >= 0 && a <= 255)
                {
                    btnClose.GetComponent<Image>().color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                }
            }

            if (float.IsNormal(remoteConfig.CloseBtns[1].closeBtnScale)) //检测合法数字，包括1，不包括0，不合法不修改
            {
                btnClose.localScale = Vector3.one * remoteConfig.CloseBtns[1].closeBtnScale;
            }
        }
    }
    /// <summary>
    /// A per-page colour choice; each field is a suffix inserted into sprite paths or compared
    /// against "yellow".
    /// </summary>
    public class StyleConfig
    {
        public string bgColor = "pink";
        public string buttonColor = "pink";
        public string unlockColor = "";
        public StyleConfig(string bgColor, string buttonColor, string unlockColor)
        {
            this.bgColor = bgColor;
            this.buttonColor = buttonColor;
            this.unlockColor = unlockColor;
        }
    }
    void SetDynamicImage()
    {
        // Indexed by page-1, so page must be between 1 and 5; any other value throws an
        // IndexOutOfRangeException.
        StyleConfig[] sc = new StyleConfig[5];
        sc[0] = new StyleConfig("blue", "pink", "");
        sc[1] = new StyleConfig("purple", "purple", "");
        sc[2] = new StyleConfig("pink", "green", "");
        sc[3] = new StyleConfig("yellow", "orange", "yellow");
        sc[4] = new StyleConfig("blue", "pink", "");
        container.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/bg_" + sc[page - 1].bgColor + ".png");
        // The card sprite has a separate tablet variant, and SetNativeSize resizes the image to
        // that sprite.
        left.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/cardl_" + page + (isPad? "ipad": "") + ".png");
        left.GetComponent<Image>().SetNativeSize();
        icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/cardr_" + page + ".png");
        btnBuy.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/free" + (MainAppUtil.Instance.IsChinese ? "cn" : "") + "_" + sc[page - 1].buttonColor + ".png");
        unlock.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/adsfree" + (MainAppUtil.Instance.IsChinese ? "cn" : "") + ".png");
        // Only page 4 sets a yellow unlock text colour; the other pages keep the prefab colour.
        if (sc[page - 1].unlockColor == "yellow")
        {
            unlocktext.color = new Color(255 / 255f, 200 / 255f, 8 / 255f);
        }
    }
    public virtual void Close()
    {
        StartCoroutine(_Close());
    }
    /// <summary>
    /// Activates block to stop input during the transition, and calls OnClose before the fade
    /// starts. Destroying the object also triggers OnDisable, which clears the purchase callbacks.
    /// </summary>
    IEnumerator _Close()
    {
        block.gameObject.SetActive(true);
        if (OnClose != null)
        {
            OnClose();
        }
        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("popup close");

        yield return container.DOFade(0, 0.6f);
        block.gameObject.SetActive(false);
        GameObject.Destroy(gameObject);
    }
    /// <summary>
    /// Blocks input while the popup fades in, then releases it.
    /// </summary>
    IEnumerator _Show()
    {
        block.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("Window pop up");

        yield return container.DOFade(1, 0.6f);
        block.gameObject.SetActive(false);
    }
    public void OnClickBuy()
    {
        Util.PlaySoundName("Button");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        // The buy button and blocker stay disabled and shown until PurchaseFail re-enables them,
        // or until success closes the popup.
        btnBuy.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            AnalyticsManager.SendEvent("subscription_get_started", dic);
            // Routes the purchase result to this popup's lambdas from Start, which call
            // PurchaseSuccess or PurchaseFail.
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuySubscription();
        }
        else
        {
            // Goes through the normal failure path, so the button is re-enabled and an alert is
            // shown.
            PurchaseFail("Subscription not init");
        }
    }
    public void OnClickClose()
    {
        Util.PlaySoundName("Hint");
        AnalyticsManager.SendEvent("subscription_close", dic);
        Close();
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
    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        // Mirrors the buy flow: the restore button stays disabled until Restore reports a failure
        // or closes the popup.
        restore.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = OnRestore;
            MainAppUtil.Instance.inAppPurchase.Restore();
        }
        else
        {
            Restore(false);
        }
    }
    /// <summary>
    /// Marks the user as subscribed, notifies MainAppUtil and analytics, then closes the popup
    /// before raising the success event.
    /// </summary>
    private void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        MainAppUtil.Instance.isSubscription = true;
        AnalyticsManager.SetUserProperty("subscriber", "yes");
        MainAppUtil.Instance.SubscriptChange();
        AnalyticsManager.SendEvent("subscription_success", dic);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();
    }
    private void PurchaseFail(string reason)
    {
        Debug.Log("Subscription PurchaseFail,reason:" + reason);
        btnBuy.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("购买失败。");
        }
        else
        {
            InterfaceManager.popAlertDialog("Purchases Fail.");
        }
    }
    /// <summary>
    /// Succeeds only when ret is true and isSubscription is still set after UpdateSubscription. A
    /// true ret with no active subscription falls through to the failure message.
    /// </summary>
    private void Restore(bool ret)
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
        restore.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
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
    /// Clears the purchase callbacks so that a later purchase or restore result does not call back
    /// into this popup once it is disabled.
    /// </summary>
    void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Loads asynchronously, so the popup appears later in a callback. If the bundle or prefab is
    /// null, nothing is shown and neither onCloseAction nor Onloaded is called.
    /// </summary>
    static public void Show(int sub, int page, string reason = "unknown", Action onCloseAction = null, bool isNext = false, string subAppID = null, Action Onloaded=null)
    {
        MainAppUtil.Instance.GetRemoteSubscription();

        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", (AssetBundle obj) =>
        {
            if (obj != null)
            {
                string des = "Subscription8_1";
                GameObject go = obj.LoadAsset<GameObject>(des);
                if (go != null)
                {
                    // The fields are assigned right after Instantiate, before Unity runs Start,
                    // which reads them.
                    Subscription8_1 sc = UnityEngine.Object.Instantiate<GameObject>(go).GetComponent<Subscription8_1>();
                    sc.page = page;
                    sc.sub = sub;
                    sc.reason = reason;
                    sc.subAppID = subAppID;
                    sc.isNext = isNext;
                    sc.OnClose = onCloseAction;
                    if (Onloaded != null)
                    {
                        Onloaded();
                    }
                }
            }
        });
    }
}
