/*
 * Builds and runs a subscription offer panel: the static Show loads its prefab from an asset
 * bundle, sets page, sub, reason and callbacks on the new instance, and Unity's Start then lays
 * out the panel for the screen shape, fills in price text and analytics data, picks sprites, and
 * fades the panel in. The dic field is filled once in Init and reused as the payload for every
 * later analytics event the panel sends. Buy and restore clicks hand this panel's delegates to the
 * shared purchase manager, which calls back into PurchaseSuccess, PurchaseFail or Restore;
 * OnDisable clears those shared handlers again. The block overlay swallows input while fades or
 * store requests are in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SQLiteExtension;

/// <summary>
/// Only Show sets up a usable instance: the page, sub, reason, subAppID and isNext fields must be
/// assigned before Start runs, because Init and SetDynamicImage read them there.
/// </summary>
public class Subscription8_2 : MonoBehaviour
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
    /// <summary>
    /// Analytics parameters built in Init; the same dictionary goes with the impression,
    /// get_started, close and success events.
    /// </summary>
    private Dictionary<string, string> dic = new Dictionary<string, string>();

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
    /// Set in Start from the aspect ratio and read later by SetDynamicImage to choose the tablet
    /// card art, so layout must run before the sprites are chosen.
    /// </summary>
    private bool isPad;

    private void Start()
    {
        // Close-button scale factor from screen density, width and panel height; for example dpi
        // 320, width 1280 and panel height 760 give 320/1280*1.5*1 = 0.375.
        var scaleRatio = Screen.dpi / Screen.width * 1.5f * (transform.GetComponent<RectTransform>().sizeDelta.y / 760f);
        btnClose.GetComponent<RectTransform>().sizeDelta = btnClose.GetComponent<RectTransform>().sizeDelta * scaleRatio;
        // Places the button at (100r + 35, -100r - 35) from its anchor, so r = 0.375 gives (72.5,
        // -72.5).
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector3(1, -1) * 100f * scaleRatio-new Vector3(-35,35,0); 

        var size = transform.GetComponent<RectTransform>().sizeDelta;
        // Panels narrower than 3:2 count as tablet layout, for example 1024x768 gives 1.33.
        if (size.x / size.y < 1.5)
        {
            isPad = true;
            left.localScale = Vector3.one * 1.1f;
            bg.localPosition = new Vector3(113, 0, 0);
            if (size.y > 540)
            {
                // Taller tablet panels push the buy button down by a quarter of the extra height,
                // for example height 700 moves it 40 units.
                btnBuy.localPosition = btnBuy.localPosition - new Vector3(0, (size.y - 540) / 4f, 0);
                btnBuy.localScale = Vector3.one * 1.2f;
            }
        }
        else
        {
            if (size.y < 562)
            {
                // Short wide panels shrink the left card in proportion to height and slide the
                // background left by half the width lost from a 350-wide card; height 506 gives
                // scale 0.9 and bg x = 200 - 350*0.1/2 = 182.5.
                left.localScale = Vector3.one * (size.y / 562);
                bg.localPosition = new Vector3(200 - 350 * (1- left.localScale.x) / 2, 0, 0);
                if (size.y < 510)
                {
                    restore.GetComponent<RectTransform>().anchoredPosition = new Vector3(-111, -60, 0);
                    left.localScale = Vector3.one * (size.y / 562);
                    bg.localPosition = new Vector3(200 - 350 * (1 - left.localScale.x) / 2, 0, 0);
                }
            }
            else
            {
                bg.localPosition = new Vector3(200, 0, 0);
            }
            bg.localScale = Vector3.one * 0.85f;
            if (size.y > 459)
            {
                // Same push-down as the tablet branch, measured from 459; height 540 moves the
                // button 20.25 units and enlarges it to 1.2.
                btnBuy.localPosition = btnBuy.localPosition - new Vector3(0, (size.y - 459) / 4f, 0);
                btnBuy.localScale = Vector3.one * 1.2f;
            }
        }

        // Init, then sprites, then the fade-in; Init must come first so the analytics impression
        // fires as the panel appears.
        Init();
        SetDynamicImage();
        StartCoroutine(_Show());

        // The purchase manager's callbacks are rebound to this panel's handlers; the int passed on
        // success and the restore flag's meaning are handled in PurchaseSuccess and Restore.
        OnSuccess = num => { PurchaseSuccess(); };
        OnFail = reason => { PurchaseFail(reason); };
        OnRestore = ret => { Restore(ret); };
    }

    private void pricessworld()
    {
        int id = 111;
        if (id != 1 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2 && id != 2)
        {
            return;
        }
    }

    public void Init()
    {
        // Uses whichever offer MainAppUtil currently marks as selected, so the price shown and the
        // iap_id reported always come from the same entry.
        var con = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
        var IapId = con.id;
        var period = con.period;
        var currency = con.currency;
        var price = con.price;
        // Persistent count of how many times any subscription panel has been shown, incremented
        // before it is reported as impression_times.
        var subscriptionshowTime = PlayerPrefs.GetInt("ShowSubscriptionNum", 0);
        subscriptionshowTime++;
        PlayerPrefs.SetInt("ShowSubscriptionNum", subscriptionshowTime);
        // Stores the raw period, such as "weekly", before it is replaced with display text further
        // down.
        dic["period"] = period + "_" + currency + price.ToString();
        // Page number turned into a letter, 1 to A and 6 to F, so page 6 of sub 8 reports "8_F".
        dic["creative"] = sub.ToString() + "_" + ((char)('A' + page - 1)).ToString();
        dic["impression_times"] = subscriptionshowTime.ToString();
        dic["iap_id"] = IapId;
        dic["imp_reason"] = reason;
        if (isNext)
        {
            // Current time in milliseconds since 1970, compared with a stored loading start time;
            // if no start time is stored the default 0 makes time_spent equal to seconds since
            // 1970.
            var start = (long) (new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks))
                .TotalMilliseconds;
            var value = SQLite.Instance.GetValue("mainapp", "home_loading_start_time", 0L);
            var time_spent = (start - value) / 1000;
            dic["time_spent"] = string.Format("{0}", time_spent);
        }

        if (subAppID != null)
        {
            dic["sub_app_id"] = subAppID;
        }
        if (MainAppUtil.Instance.IsChinese)
        {
            if (period == "weekly")
            {
                period = "周";
            }
            else if (period == "monthly")
            {
                period = "月";
            }
            else if (period == "yearly")
            {
                period = "年";
            }else if (period=="daily")
            {
                period = "天";
            }

        
            // Chinese layout also swaps the restore child shown and enlarges the info box to 120
            // units for the longer legal text.
            unlocktext.text = "3天试用，之后每周" + currency + price.ToString() + "/" + period;
            restore.GetChild(0).gameObject.SetActive(false);
            restore.GetChild(1).gameObject.SetActive(true);
            //拉高info的高度
            RectTransform rt = info.transform.parent.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 120);
            
            info.text = string.Format(
                "{0}{1}每{2}会在试用结束或确认购买时向您的GooglePlay帐户收取，在那之后订阅会自动续订，除非在试用期或当前期间结束前至少24小时取消订阅。您的帐户将在当前期间结束前24小时内收取续订费用，您可以在GooglePlay商店的设置中随时管理和取消您的订阅。",
                currency, price, period);
        }
        else
        {
            if (period == "weekly")
            {
                period = "week";
            }
            else if (period == "monthly")
            {
                period = "month";
            }
            else if (period == "yearly")
            {
                period = "year";
            }
            else if (period == "daily")
            {
                period = "day";
            }


            unlocktext.text = "3 day free, then " + currency + price.ToString() + "/" + period;
            info.text = string.Format(
                "{0}{1} per {2} will be charged to your Google Play account at the end of your trial or confirmation of purchase if you are not starting a trial. Subscription automatically renew unless it is canceled at least 24 hours before the end of your trial or current period. Your account will be charged for renewal within 24 hours prior to the end of the current period. You can manage and cancel your subscription in settings in the Google Play store. ",
                currency, price, period);
        }
        // On Android the restore button is hidden and the scrolling legal text is shown instead,
        // with its world y clamped to at most 145.
        if (Application.platform == RuntimePlatform.Android)
        {
            restore.gameObject.SetActive(false);
            scroll.gameObject.SetActive(true);
            if (scroll.transform.position.y > 145f)
            {
                scroll.transform.position = new Vector3(scroll.transform.position.x,145f,0f);
            }
        }
        else
        {
            restore.gameObject.SetActive(true);
            scroll.gameObject.SetActive(false);

        }

        // Sent before time_spent is removed, so only the impression event carries that key.
        AnalyticsManager.SendEvent("subscription_impression", dic);

        if (isNext)
        {
            dic.Remove("time_spent");
        }

        var cfg = SDKManager.Instance.remoteConfig.GetCommonValue();
        // Only the second close-button entry is used, so at least two entries are required.
        if (cfg != null && cfg.CloseBtns != null && cfg.CloseBtns.Length >= 2)
        {
            if (cfg.CloseBtns[1].closeBtnColor != "")
            {
                var _colorstr = cfg.CloseBtns[1].closeBtnColor.Split(',');
                int r, g, b, a;
                // Expects "r,g,b,a" with four integers from 0 to 255; "255,0,0,128" gives a red
                // button at about 0.5 alpha, and anything else leaves the prefab colour.
                if (_colorstr.Length == 4 && int.TryParse(_colorstr[0], out r)
                    && int.TryParse(_colorstr[1], out g)
                    && int.TryParse(_colorstr[2], out b)
                    && int.TryParse(_colorstr[3], out a)
                    && r >= 0
                    && r <= 255
                    && g >= 0
                    && g <= 255
                    && b >= 0
                    && b <= 255
                    && a >= 0
                    && a <= 255)
                {
                    this.btnClose.GetComponent<Image>().color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                }
            }
            // IsNormal rejects zero, NaN, infinities and subnormals, so a missing or zero scale
            // leaves the button at its current size; negative values still pass.
            if (float.IsNormal(cfg.CloseBtns[1].closeBtnScale))
            {
                this.btnClose.localScale = Vector3.one * cfg.CloseBtns[1].closeBtnScale;
            }
        }
    }

   /// <summary>
   /// Art choices for one page: left card number, background colour, buy button colour, and whether
   /// the unlock text turns yellow.
   /// </summary>
   public class StyleConfig {
    public int cardl = 1;

    public string bgColor = "pink";

    public string buttonColor = "pink";

    public string unlockColor = "";

    public StyleConfig (int cardl, string bgColor, string buttonColor, string unlockColor) {
        this.cardl = cardl;
        this.bgColor = bgColor;
        this.buttonColor = buttonColor;
        this.unlockColor = unlockColor;
    }
 }

    private void SetDynamicImage()
    {
         // Fourteen entries indexed by page - 6, so pages 6 to 19 are valid and any other page
         // throws on the array access.
         StyleConfig[] styles = new StyleConfig[14];
         styles[0] = new StyleConfig(1, "blue", "pink", "");
         styles[1] = new StyleConfig(2, "pink", "green", "");
         styles[2] = new StyleConfig(3, "yellow", "pink", "yellow");
         styles[3] = new StyleConfig(4, "purple", "purple", "");
         styles[4] = new StyleConfig(5, "blue", "pink", "");
         styles[5] = new StyleConfig(6, "purple", "purple", "yellow");
         styles[6] = new StyleConfig(7, "yellow", "pink", "");
         styles[7] = new StyleConfig(7, "blue", "pink", "");
         styles[8] = new StyleConfig(8, "pink", "green", "");
         styles[9] = new StyleConfig(1, "purple", "purple", "");
         styles[10] = new StyleConfig(4, "yellow", "pink", "yellow");
         styles[11] = new StyleConfig(3, "yellow", "pink", "yellow");
         styles[12] = new StyleConfig(9, "pink", "green", "");
         styles[13] = new StyleConfig(10, "purple", "purple", "");

        // Page 6 picks styles[0]: bg_blue, cardl_1 (cardipadl_1 on tablets) and free_pink, while
        // the right card uses page - 5, here cardr_1.
        container.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/bg_" + styles[page - 6].bgColor + ".png", true);
        left.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/2/card" + (isPad ? "ipad" : "") + "l_" + styles[page - 6].cardl.ToString() + ".png", true);
        // Resizes the left card to its new sprite so the tablet and phone card images keep their
        // own pixel sizes.
        left.GetComponent<Image>().SetNativeSize();

        icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/2/cardr_" + (page - 5).ToString() + ".png", true);
        btnBuy.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/1/free" + (MainAppUtil.Instance.IsChinese ? "cn" : "") + "_" + styles[page - 6].buttonColor + ".png", true);
        unlock.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/8/2/unlock" + (MainAppUtil.Instance.IsChinese ? "cn" : "") + ".png", true);
        if (styles[page - 6].unlockColor == "yellow")
        {
            // Yellow is RGB 255, 200, 8 written as fractions of 255.
            unlocktext.color = new Color(1, 0.78431374f, 0.03137255f);
        }
    }

    public virtual void Close()
    {
        StartCoroutine(_Close());
    }

    /// <summary>
    /// The overlay stays up for the whole close; OnClose runs at once, before the sound and fade,
    /// and the object is destroyed at the end, which in turn runs OnDisable.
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
        Destroy(gameObject);
    }

    /// <summary>
    /// Fade-in with the overlay blocking clicks; the container is expected to start transparent in
    /// the prefab.
    /// </summary>
    IEnumerator _Show()
    {
        block.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("Window pop up");
        yield return container.DOFade(1, 0.6f);
        block.gameObject.SetActive(false);
    }

    /// <summary>
    /// With no network only an alert is shown and nothing is locked; otherwise the button and
    /// overlay stay locked until PurchaseFail unlocks them or PurchaseSuccess closes the panel.
    /// </summary>
    public void OnClickBuy()
    {
        Util.PlaySoundName("Button");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        btnBuy.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            AnalyticsManager.SendEvent("subscription_get_started", dic);

            // Handlers on the shared purchase manager are overwritten, so only the most recently
            // clicked panel receives purchase results.
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuySubscription();
        }
        else
        {
            // Takes the normal failure path so the button and overlay are restored.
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

    /// <summary>
    /// Mirrors OnClickBuy: restore is locked until Restore reports the result.
    /// </summary>
    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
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
            // An uninitialised store is treated as a restore that found nothing.
            Restore(false);
        }
    }

    private void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        // Marks the user as subscribed locally and as a user property before closing;
        // OnEvent_SubScriptionSuccess runs after Close has started its coroutine.
        MainAppUtil.Instance.isSubscription = true;
        AnalyticsManager.SetUserProperty("subscriber", "yes");
        MainAppUtil.Instance.SubscriptChange();
        AnalyticsManager.SendEvent("subscription_success", dic);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();
    }

    /// <summary>
    /// Undoes the lock set in OnClickBuy so the user can try again, then shows a localized failure
    /// dialog; the reason is only logged.
    /// </summary>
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
    /// A true result is not enough: the subscription state is re-read and only an active
    /// subscription counts as restored, otherwise control falls through to the failure path.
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
    /// Detaches this panel from the shared purchase manager when it is disabled or destroyed, so
    /// late store results are not sent to a panel that is gone.
    /// </summary>
    private void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Refreshes remote subscription data, then loads the bundle asynchronously; if the bundle or
    /// the prefab is missing nothing is shown and neither callback runs.
    /// </summary>
    public static void Show(int sub, int page,string reason = "unknown",
        System.Action onCloseAction = null, bool isNext = false, string subAppID = null,Action Onloaded=null)
    {
        MainAppUtil.Instance.GetRemoteSubscription();
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", (AssetBundle obj) =>
        {
            if (obj != null)
            {
                var subname = "Subscription8_2";
                GameObject all = obj.LoadAsset<GameObject>(subname);

                if (all != null)
                {
                    // Fields are assigned right after instantiation, before Unity calls Start on
                    // the new object, so Init and SetDynamicImage see these values.
                    var item = UnityEngine.Object.Instantiate(all);

                    Subscription8_2 subscription = item.GetComponent<Subscription8_2>();
                    subscription.page = page;
                    subscription.sub = sub;
                    subscription.reason = reason;
                    subscription.subAppID = subAppID;
                    subscription.isNext = isNext;
                    subscription.OnClose = onCloseAction;
                    // Runs after the panel object exists but before its Start has laid it out or
                    // faded it in.
                    if (Onloaded != null)
                    {
                        Onloaded();
                    }
                }
            }
        });
    }

   
}
