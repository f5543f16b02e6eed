/*
 * Drives a subscription popup prefab from load to close. Show or ShowScreenShot loads the asset
 * bundle, instantiates the prefab named after the variant number and sets its public fields. This
 * all happens before Start, which then picks the art page, sizes the close button, calls the
 * virtual Init (subclasses run base.Init first and then adjust the layout) and fades the popup in.
 * The buy and restore buttons hand this popup's callbacks to the shared in-app purchase object,
 * and OnDisable clears them again. The dic dictionary is built once in Init and reused as the
 * payload for the impression, get-started, close and success analytics events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SQLiteExtension;

public class SubscriptionBase : MonoBehaviour
{
    public CanvasGroup container;
    public Text text1;
    public Text text2;
    public Text privacy;
    public Text terms;
    public Text restore;
    public Text info;
    public Transform block;
    public Transform bg;
    public Transform title;
    public Transform icon;
    public Transform btnBuy;
    public Transform btnClose;
    public Transform scroll;

    /// <summary>
    /// sub is the prefab variant number. Init uses it for the analytics creative and for the
    /// safe-mode pricing text, and Start skips the page sprite for variant 3.
    /// </summary>
    [HideInInspector]
    public int sub;
    /// <summary>
    /// page is the art page, from 1 to Subscription.PageSum. It defaults to 12 in Start and decides
    /// both the icon sprite and the creative letter.
    /// </summary>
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
    /// These three purchase callbacks are reassigned in Start, so any value set before Start is
    /// replaced.
    /// </summary>
    [HideInInspector]
    public System.Action<int> OnSuccess;
    public System.Action<string> OnFail;
    public System.Action<bool> OnRestore;
    /// <summary>
    /// OnClose is set by Show and invoked by _Close before the fade-out starts.
    /// </summary>
    public System.Action OnClose;
    public System.Action OnScreenShot;

    /// <summary>
    /// This is the analytics payload, filled in Init. time_spent is removed after the impression
    /// event, so later events don't carry it.
    /// </summary>
    Dictionary<string, string> dic = new Dictionary<string, string>();

    void Start()
    {
        // Default page. A one-letter remote creative maps 'A' to 1 and 'C' to 3; any result
        // outside 1..PageSum keeps 12.
        page = 12;
        var ex = SDKManager.Instance.remoteConfig.GetCommonValue1();
        // The length check ensures char.Parse only ever gets a one-character string.
        if (ex != null && ex.subscription_creative.Length == 1)
        {
            int temp = (char.Parse(ex.subscription_creative) - 'A') + 1;
            if (temp > 0 && temp <= Subscription.PageSum)
            {
                page = temp;
            }
        }


        // The close button scales with screen density and popup height: dpi 320 on a 1080-wide
        // screen gives 320/1080 × 1.5 ≈ 0.44 at a height of 760.
        float scale = Screen.dpi / Screen.width * 1.5f * (transform.GetComponent<RectTransform>().sizeDelta.y / 760);
        btnClose.GetComponent<RectTransform>().sizeDelta = btnClose.GetComponent<RectTransform>().sizeDelta * scale;
        // This works out to (100s + 35, −100s − 35), which is (135, −135) at scale 1 and moves the
        // button inward from its corner anchor.
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector3(1, -1, 1) * 100 * scale - new Vector3(-35, 35, 0);

        // Variant 3 chooses its own icon sprite in its Init override.
        if (sub != 3)
        {
            icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/" + page + ".jpg", true);
        }

        // Init must run after page is settled, so the sprite and the analytics creative letter
        // agree.
        Init();

        StartCoroutine(_Show());

        OnSuccess = (num =>
        {
            PurchaseSuccess();
        });

        OnFail = (reason =>
        {
            PurchaseFail(reason);
        });

        OnRestore = (ret =>
        {
            Restore(ret);
        });

    }


    protected virtual void Init()
    {
        var conInfo = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
        string productId = conInfo.id;
        string p = conInfo.period;
        string c = conInfo.currency;
        float pInfo = conInfo.price;
        // This impression counter persists across sessions in PlayerPrefs and goes up by one on
        // each Init.
        int num = PlayerPrefs.GetInt("ShowSubscriptionNum", 0);
        num++;
        PlayerPrefs.SetInt("ShowSubscriptionNum", num);
        // The raw, untranslated period goes to analytics: "monthly" with currency "$" and price
        // 4.99 becomes "monthly_$4.99".
        dic["period"] = p + "_" + c + pInfo.ToString();
        // Builds the variant and page letter: sub 2 on page 3 gives "2_C".
        dic["creative"] = sub + "_" + (char)(65 + page - 1);
        dic["impression_times"] = num.ToString();
        dic["iap_id"] = productId;
        dic["imp_reason"] = reason;
        if (isNext)
        {
            // Takes the current milliseconds since the Unix epoch, subtracts the stored
            // home_loading_start_time and divides by 1000 to get whole seconds. If nothing was
            // stored, begin is 0 and the result is seconds since the epoch.
            System.DateTime nowTime = System.DateTime.UtcNow;
            System.TimeSpan nowTimeSpan = new System.TimeSpan(nowTime.Ticks);
            System.DateTime firstTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
            System.TimeSpan firstTimeSpan = new System.TimeSpan(firstTime.Ticks);
            System.TimeSpan during = nowTimeSpan.Subtract(firstTimeSpan).Duration();
            long begin = SQLite.Instance.GetValue("mainapp", "home_loading_start_time", (long)0);
            long time = ((long)during.TotalMilliseconds - begin) / 1000;
            dic["time_spent"] = string.Format("{0}", time);
        }
        if (subAppID != null)
        {
            dic["sub_app_id"] = subAppID;
        }
        // Localising p only changes the on-screen text, because dic already holds the raw period.
        if (MainAppUtil.Instance.IsChinese)
        {
            if (p == "weekly")
            {
                p = "周";
            }
            else if (p == "monthly")
            {
                p = "月";
            }
            else if (p == "yearly")
            {
                p = "年";
            }
            else if (p == "daily")
            {
                p = "天";
            }
            // The first title child is swapped for the second one in this branch.
            title.GetChild(0).gameObject.SetActive(false);
            title.GetChild(1).gameObject.SetActive(true);
            text1.font = MainAppUtil.Instance.m_ChineseFont;
            text1.text = "获得所有可爱的角色 解锁所有精彩房间 去掉广告";
            // In safe mode the sub 2 popup shows the plain price with no free-trial wording. Show
            // also loads the Subscription1 prefab for that case, while sub stays 2.
            if (MainAppUtil.Instance.safeMode && sub == 2)
            {
                text2.text = c + pInfo.ToString() + "每" + p;
            }
            else
            {
                text2.text = "3天免费试用，正式订阅后" + c + pInfo.ToString() + "每" + p;
            }
            text1.fontSize = 28;
            // The info panel's parent is set to 120 units tall in this branch; Subscription3 later
            // sets it to 170.
            RectTransform rt = info.transform.parent.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 120);

            info.text = string.Format("{0}{1}每{2}会在试用结束或确认购买时向您的GooglePlay帐户收取，在那之后订阅会自动续订，除非在试用期或当前期间结束前至少24小时取消订阅。您的帐户将在当前期间结束前24小时内收取续订费用，您可以在GooglePlay商店的设置中随时管理和取消您的订阅。", c, pInfo, p);
            btnBuy.Find("text").GetComponent<Text>().font = MainAppUtil.Instance.m_ChineseFont;
            btnBuy.Find("text").GetComponent<Text>().text = "开始游戏";
            btnBuy.Find("text").GetComponent<Text>().fontSize = 70;
            btnBuy.Find("text").localPosition = new Vector3(0, 5, 0);
            privacy.font = MainAppUtil.Instance.m_ChineseFont;
            privacy.text = "隐私政策";
            privacy.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 2);
            terms.font = MainAppUtil.Instance.m_ChineseFont;
            terms.text = "使用条款";
            terms.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 2);
            restore.font = MainAppUtil.Instance.m_ChineseFont;
            restore.text = "恢复购买";
            restore.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 2);
        }
        else
        {
            if (p == "weekly")
            {
                p = "week";
            }
            else if (p == "monthly")
            {
                p = "month";
            }
            else if (p == "yearly")
            {
                p = "year";
            }
            else if (p == "daily")
            {
                p = "day";
            }
            if (MainAppUtil.Instance.safeMode && sub == 2)
            {
                text2.text = c + pInfo.ToString() + "/" + p;
            }
            else
            {
                text2.text = "3-day free trial, then " + c + pInfo.ToString() + "/" + p;
            }
            info.text = string.Format("{0}{1} per {2} will be charged to your Google Play account at the end of your trial or confirmation of purchase if you are not starting a trial. Subscription automatically renew unless it is canceled at least 24 hours before the end of your trial or current period. Your account will be charged for renewal within 24 hours prior to the end of the current period. You can manage and cancel your subscription in settings in the Google Play store. ", c, pInfo, p);
        }
        // Android hides the privacy, terms and restore links and shows the scroll. It also caps
        // the scroll's world y position at 145.
        if (Application.platform == RuntimePlatform.Android)
        {
            privacy.gameObject.SetActive(false);//-android不显示隐私政策
            terms.gameObject.SetActive(false);
            restore.gameObject.SetActive(false);

            scroll.gameObject.SetActive(true);
            if (scroll.transform.position.y > 145)
                scroll.transform.position = new Vector3(scroll.transform.position.x, 145, 0);
        }
        else
        {
            privacy.gameObject.SetActive(true);
            terms.gameObject.SetActive(true);
            restore.gameObject.SetActive(true);
            scroll.gameObject.SetActive(false);
        }

        // Sends the impression event before time_spent is stripped, so only this event carries it.
        AnalyticsManager.SendEvent("subscription_impression", dic, false);
        if (isNext)
        {
            dic.Remove("time_spent");
        }
        {
            // Remote styling for the close button comes from the second CloseBtns entry, and only
            // when at least two entries exist.
            var ex = SDKManager.Instance.remoteConfig.GetCommonValue();
            if (ex != null)
            {
                if (ex.CloseBtns != null && ex.CloseBtns.Length >= 2)
                {
                    if (ex.CloseBtns[1].closeBtnColor != "")
                    {
                        // Expects "r,g,b,a" as integers from 0 to 255, so "255,0,0,128" gives red
                        // at about 50% alpha. A wrong count, a non-number or an out-of-range part
                        // leaves the colour unchanged.
                        string[] color = ex.CloseBtns[1].closeBtnColor.Split(',');
                        int r, g, b, a;
                        if (color.Length == 4 && int.TryParse(color[0], out r) && int.TryParse(color[1], out g) && int.TryParse(color[2], out b) && int.TryParse(color[3], out a)
                            && r >= 0 && r <= 255 && g >= 0 && g <= 255 && b >= 0 && b <= 255 && a >= 0 && a <= 255)
                        {
                            this.btnClose.GetComponent<Image>().color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                        }
                    }
                    // float.IsNormal rejects zero, NaN, infinities and subnormal values, so those
                    // leave the scale as it is.
                    if (float.IsNormal(ex.CloseBtns[1].closeBtnScale))
                    {
                        this.btnClose.localScale = Vector3.one * ex.CloseBtns[1].closeBtnScale;
                    }
                }
            }
        }
       
    }
    public virtual void Close()
    {
        StartCoroutine(_Close());
    }

    /// <summary>
    /// Activates block to absorb input, invokes OnClose, waits 0.1 s and starts a 0.6 s fade to 0.
    /// It then hides block and destroys the whole popup.
    /// </summary>
    IEnumerator _Close()
    {
        block.gameObject.SetActive(true);
        if (OnClose != null)
        {
            OnClose.Invoke();
        }
        yield return new WaitForSeconds(0.1f);

        Util.PlaySoundName("popup close", 1f, 0f, null);
        yield return container.DOFade(0, 0.6f);

        block.gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows block, waits 0.1 s and starts a 0.6 s fade to full opacity before hiding block again.
    /// </summary>
    IEnumerator _Show()
    {
        block.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("Window pop up", 1f, 0f, null);
        yield return container.DOFade(1, 0.6f);

        block.gameObject.SetActive(false);
    }

    #region 按钮事件
    public void OnClickBuy()
    {
        Util.PlaySoundName("Button", 1f, 0f, null);

        // With no network the method returns before anything is disabled, so the button stays
        // usable.
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }

        // The button is disabled and the spinner overlay shown to stop repeat taps. PurchaseFail
        // undoes both, and PurchaseSuccess closes the popup.
        btnBuy.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            AnalyticsManager.SendEvent("subscription_get_started", dic, false);
            // This popup's handlers go on the shared purchase object so that its result comes back
            // here; OnDisable clears them.
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuySubscription();
        }
        else
        {
            // If subscriptions are not initialised, the normal failure path runs, which re-enables
            // the UI and shows the alert.
            PurchaseFail("Subscription not init");
        }
    }

    public void OnClickClose()
    {
        Util.PlaySoundName("Hint", 1f, 0f, null);
        AnalyticsManager.SendEvent("subscription_close", dic, false);
        Close();
    }

    public void OnClickTerms()
    {
        Util.PlaySoundName("button_pop2", 1f, 0f, null);
        InterfaceManager.openUrlInAPP(MainAppUtil.TermsURL);
    }

    public void OnClickPrivacy()
    {
        Util.PlaySoundName("button_pop2", 1f, 0f, null);
        InterfaceManager.openUrlInAPP(MainAppUtil.Instance.PrivacyURL);
    }

    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1", 1f, 0f, null);

        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        // The same overlay handling as buy applies; Restore either closes the popup or re-enables
        // the restore button.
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
    #endregion

    /// <summary>
    /// The subscriber flag is set, the user property updated and the success event sent, all before
    /// closing the popup and raising the app-wide success event.
    /// </summary>
    private void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        MainAppUtil.Instance.isSubscription = true;
        AnalyticsManager.SetUserProperty("subscriber", "yes");
        MainAppUtil.Instance.SubscriptChange();
        AnalyticsManager.SendEvent("subscription_success", dic, false);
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
    /// Restore succeeds only if the store reported true and UpdateSubscription then leaves
    /// isSubscription set. Every other case falls through to the failure alert and re-enables the
    /// UI.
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
    /// Clears all three purchase callbacks so the shared purchase object no longer calls into a
    /// popup that is closing or destroyed.
    /// </summary>
    void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Refreshes the remote subscription data, then loads the bundle asynchronously. The fields are
    /// set right after Instantiate, before the new popup's Start runs, so Init sees them. Onloaded
    /// is invoked only if both the bundle and the prefab load.
    /// </summary>
    static public void Show(int oldSub, string reason = "unknown", System.Action onCloseAction = null, bool isNext = false, string subAppID = null, System.Action Onloaded = null)
    {
        int sub = oldSub;
        MainAppUtil.Instance.GetRemoteSubscription();
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", (obj) =>
        {
            if (obj != null)
            {
                string str = "Subscription" + sub;
                // Safe mode with sub 2 loads the Subscription1 prefab, but the sub field stays 2.
                if (MainAppUtil.Instance.safeMode && sub == 2)
                {
                    str = "Subscription" + 1;
                }
                GameObject pb = obj.LoadAsset<GameObject>(str);
                if (pb != null)
                {
                    SubscriptionBase com = GameObject.Instantiate(pb).GetComponent<SubscriptionBase>();
                    com.sub = sub;
                    com.reason = reason;
                    com.subAppID = subAppID;
                    com.isNext = isNext;
                    com.OnClose = onCloseAction;
                    if (Onloaded != null)
                    {
                        Onloaded.Invoke();
                    }
                }
            }
        });
    }

    /// <summary>
    /// Loads the prefab for the given style and names the instance "ScreenShot". It sets the reason
    /// to "ScreenShot" and isNext to false so that Init takes the plain path, and stores the action
    /// in OnScreenShot.
    /// </summary>
    static public void ShowScreenShot(int style, int page, System.Action action = null)
    {
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", (obj) =>
        {
            if (obj != null)
            {
                GameObject pb = obj.LoadAsset<GameObject>("Subscription" + style);
                if (pb != null)
                {
                    GameObject ge = GameObject.Instantiate(pb);
                    ge.name = "ScreenShot";
                    SubscriptionBase com = ge.GetComponent<SubscriptionBase>();
                    com.sub = style;
                    com.reason = "ScreenShot";
                    com.subAppID = "";
                    com.isNext = false;
                    com.OnScreenShot = action;
                }
            }
        });
    }
}
