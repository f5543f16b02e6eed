/*
 * Builds and runs one subscription paywall dialog. The static Show picks a creative letter, loads
 * the dialog prefab from an asset bundle, instantiates it and fills its fields. Start then lays
 * out the UI, calls Init to pick a background image and fill the billing text, and fades the
 * dialog in. Init collects analytics parameters into dic, which the impression, get-started, close
 * and success events all reuse. Buy and restore clicks hand this dialog's callbacks to the shared
 * in-app purchase object. Their handlers update subscription state, show alerts and close through
 * a coroutine that fades and destroys the object, and OnDisable clears those callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins;
using ArabicSupport;
using Newtonsoft.Json;
using Spine.Unity;

public class Subscription6 : MonoBehaviour
{
    public CanvasGroup container;
    public Text privacy, terms, restore, info, unlocktext;
    public Transform block, bg, icon, btnBuy, unlock, btnClose, scroll;
    public SkeletonGraphic anim;

    /// <summary>
    /// sub is the prefab number Show loaded. page indexes the StyleConfig table in SetDynamicImage
    /// and is set by Show from the chosen creative letter.
    /// </summary>
    [HideInInspector]
    public int sub, page, creative;
    [HideInInspector]
    public string subAppID;
    [HideInInspector]
    public string reason;
    /// <summary>
    /// When true, Init adds a time_spent parameter to the impression event only.
    /// </summary>
    [HideInInspector]
    public bool isNext;
    /// <summary>
    /// Start assigns these purchase callbacks after Init; OnClickBuy and OnClickRestore pass them
    /// to the in-app purchase object, and OnDisable detaches them there.
    /// </summary>
    [HideInInspector]
    public Action<int> OnSuccess;
    public Action<string> OnFail;
    public Action<bool> OnRestore;
    public Action OnClose;
    public Action OnScreenShot;

    /// <summary>
    /// Kept in a field so the handler can unsubscribe itself, which makes the completion reaction
    /// run once.
    /// </summary>
    private Spine.AnimationState.TrackEntryDelegate aniComplete;
    private string bgResPathDir;
    private bool isPopSet;
    /// <summary>
    /// Analytics parameters built once in Init and sent with each subscription event from this
    /// dialog.
    /// </summary>
    private Dictionary<string, string> dic = new Dictionary<string, string>();

    void Start()
    {
        // Close-button scale grows with screen density and dialog width. Example: dpi 320, screen
        // width 1080, dialog width 1000 gives 320/1080*1.5*1 ≈ 0.444.
        float scale = (Screen.dpi / Screen.width) * 1.5f * (transform.GetComponent<RectTransform>().sizeDelta.x / 1000);
        btnClose.GetComponent<RectTransform>().sizeDelta *= scale;
        // Offsets the button from the corner by 100 units times scale plus 35. With scale 0.444
        // the position is about (79.4, -79.4).
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector3(1, -1, 1) * 100 * scale - new Vector3(-35, 35, 0);
        // The background was laid out for 1060x600; using the smaller ratio fits it inside the
        // dialog. Example: a 2120x900 dialog gives min(2, 1.5) = 1.5.
        float scalex = transform.GetComponent<RectTransform>().sizeDelta.x / 1060;
        float scaley = transform.GetComponent<RectTransform>().sizeDelta.y / 600;
        bg.localScale = Vector3.one * Mathf.Min(scalex, scaley);
        // Both tests together reduce to height/width >= 0.67. A 1024x768 screen (0.75) gets the
        // resized buy button; a 1280x800 screen (0.625) keeps the prefab size.
        if (!((float)Screen.height / Screen.width < 0.5f) && !((float)Screen.height / Screen.width < 0.67f))
        {
            btnBuy.GetComponent<RectTransform>().sizeDelta = new Vector2(506.25f, 124.375f);
        }
        Util.PlaySoundName("level-up-22268");
        // Hides the animation's parent object the first time the Spine animation completes, then
        // removes itself so later completions do nothing.
        aniComplete = (s) =>
        {
            anim.AnimationState.Complete -= aniComplete;
            anim.transform.parent.gameObject.SetActive(false);
        };
        anim.AnimationState.Complete += aniComplete;
        // Init runs before the fade-in so text, image and analytics are ready when the dialog
        // becomes visible.
        Init();
        StartCoroutine(_Show());

        OnSuccess = (num) => { PurchaseSuccess(); };
        OnFail = (reason) => { PurchaseFail(reason); };
        OnRestore = (ret) => { Restore(ret); };
    }

    /// <summary>
    /// Fills the dialog from the subscription at index 1 and from stored rotation state. It sets
    /// the background story image, writes the localized billing disclosure, arranges
    /// platform-specific links or scroll text, sends the impression event and applies the remote
    /// close-button style. Show must set reason, isNext and subAppID beforehand, because Init reads
    /// them.
    /// </summary>
    public void Init()
    {

        var currency = MainAppUtil.Instance.subscriptions[1];
        string productId = currency.id;
        string period = currency.period;
        // This local shadows the creative field; it stays 1 when neither branch below runs.
        int creative = 1;
       
        int ran = 1;
        // The first time the reset flag is set, a random image from 1 to 6 is chosen (Range's
        // upper bound is exclusive). The flag is then cleared so later shows rotate in order.
        if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue1_needtoreset", true))
        {
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue1_needtoreset", false);
            ran = UnityEngine.Random.Range(1, 7);
            bg.Find("image").GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/6/" + ran + ".png", true);
            creative = ran;
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue1", ran);
        }
        else if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue1", 0) != 0)
        {
            if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue1", 0) == 6)
            {
                SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue1", 0);
            }
            bg.Find("image").GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/6/" + (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue1", 0) + 1) + ".png", true);
            creative = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue1", 0) + 1;
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue1", SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue1", 0) + 1);
        }
        // The count is read with default 0 and reported as impression_times.
        int impr = PlayerPrefs.GetInt("ShowSubscriptionNum", 0);
        PlayerPrefs.SetInt("ShowSubscriptionNum", impr);

        dic["period"] = period + "_" + currency.currencyPrice;
        // Maps creative 1..6 to the letters A..F, e.g. creative 4 becomes "D".
        dic["creative"] = ((char)('A' + creative - 1)).ToString() + "";
        dic["impression_times"] = impr.ToString();
        dic["iap_id"] = productId;
        dic["imp_reason"] = reason;

        if (isNext)
        {
            // Milliseconds since the Unix epoch minus the stored loading start, divided by 1000,
            // gives whole seconds. Example: a start 12,000 ms ago yields 12.
            TimeSpan ts = DateTime.UtcNow.ToUniversalTime() - new DateTime(1970, 1, 1);
            long loadingtime = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "home_loading_start_time", (long)0);
            long timeSpent = ((long)ts.TotalMilliseconds - loadingtime) / 1000;
            dic["time_spent"] = string.Format("{0}", timeSpent);
        }
        if (subAppID != null)
        {
            dic["sub_app_id"] = subAppID;
        }
        // Chooses the Chinese or English disclosure. Known period keys are replaced by a display
        // word, and any other period value is inserted unchanged.
        if (bgResPathDir == "lan_cn")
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
            }
            else if (period == "daily")
            {
                period = "天";
            }
            RectTransform rt = info.transform.parent.GetComponent<RectTransform>();
            // The Chinese disclosure gets its parent box set to height 120.
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 120);
            info.text = string.Format("{0}每{1}会在试用结束或确认购买时向您的GooglePlay帐户收取，在那之后订阅会自动续订，除非在试用期或当前期间结束前至少24小时取消订阅。您的帐户将在当前期间结束前24小时内收取续订费用，您可以在GooglePlay商店的设置中随时管理和取消您的订阅。", currency.currencyPrice, period);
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
            info.text = string.Format("{0} per {1} will be charged to your Google Play account at the end of your trial or confirmation of purchase if you are not starting a trial. Subscription automatically renew unless it is canceled at least 24 hours before the end of your trial or current period. Your account will be charged for renewal within 24 hours prior to the end of the current period. You can manage and cancel your subscription in settings in the Google Play store. ", currency.currencyPrice, period);
        }
        restore.transform.position = new Vector3((terms.transform.position.x - privacy.transform.position.x) / 2, restore.transform.position.y, restore.transform.position.z);
        // On Android the privacy, terms and restore links are hidden, and the scroll showing the
        // disclosure is sized. Other platforms show the links and hide the scroll.
        if (Application.platform == RuntimePlatform.Android)
        {
            privacy.gameObject.SetActive(false);
            terms.gameObject.SetActive(false);
            restore.gameObject.SetActive(false);

            Vector2 bSize = transform.GetComponent<RectTransform>().sizeDelta;
            // isMin means aspect ratio under 1.5, e.g. a 1000x800 dialog (1.25).
            bool isMin = bSize.x / bSize.y < 1.5f;
            if (container.transform.Find("Bottom"))
            {
                float offsetY = 0;
                if (isMin)
                {
                    offsetY = -5;
                }
                else
                {
                    bg.localPosition = new Vector3(0, 35, 0);
                    offsetY = 35;
                }
                // Scroll height is half the dialog height minus half the scaled 575-unit
                // background, plus offsetY. Example: a 1060x600 dialog with scale 1 (not isMin,
                // offsetY 35) gives 300 - (287.5 - 35) = 47.5.
                float height = (bSize.y) / 2 - ((575 * bg.localScale.x) / 2 - offsetY);
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll.GetComponent<RectTransform>().sizeDelta.x, height);
            }
        }
        else
        {
            privacy.gameObject.SetActive(true);
            terms.gameObject.SetActive(true);
            restore.gameObject.SetActive(true);
            scroll.gameObject.SetActive(false);
        }
        AnalyticsManager.SendEvent("subscription_impression", dic);

        // time_spent belongs only to the impression event. Removing it keeps it out of the
        // get-started, close and success events that reuse dic.
        if (isNext)
        {
            dic.Remove("time_spent");
        }

        var rcc = SDKManager.Instance.remoteConfig.GetCommonValue();
        // Only the second remote close-button entry is used, so the array needs at least two
        // elements.
        if (rcc != null && rcc.CloseBtns != null && rcc.CloseBtns.Length >= 2)
        {
            if (rcc.CloseBtns[1].closeBtnColor != "")
            {
                string[] ss = rcc.CloseBtns[1].closeBtnColor.Split(',');
                // Expects "r,g,b,a" with each part an integer from 0 to 255. Example:
                // "255,128,0,255" becomes (1, 0.502, 0, 1). Any malformed or out-of-range string
                // leaves the color unchanged.
                if (ss.Length == 4 && int.TryParse(ss[0], out int r)
                    && int.TryParse(ss[1], out int g)
                    && int.TryParse(ss[2], out int b)
                    && int.TryParse(ss[3], out int a)
                    && (r >= 0 && r <= 255)
                    && (g >= 0 && g <= 255)
                    && (b >= 0 && b <= 255)
                    && (a >= 0 && a <= 255))
                {
                    btnClose.GetComponent<Image>().color = new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)a / 255);
                }
            }
            // float.IsNormal rejects zero, NaN, infinities and subnormal values, so such a remote
            // scale leaves the prefab scale.
            if (float.IsNormal(rcc.CloseBtns[1].closeBtnScale))
            {
                btnClose.localScale = Vector3.one * rcc.CloseBtns[1].closeBtnScale;
            }
        }
    }
    /// <summary>
    /// Styles the dialog by page: bgN.png for the container, card(page+1).png for the icon and,
    /// when a resource directory is set, colored buy and unlock images from that language folder.
    /// The table has 19 entries, so page must be 0..18. The letters Show allows map to 0, 2, 4, 11
    /// and 14.
    /// </summary>
    void SetDynamicImage()
    {
        StyleConfig[] c = new StyleConfig[] {
            new StyleConfig(1, "pink", "pink"),
             new StyleConfig(4,"yellow","pink"),
              new StyleConfig(2,"green","pink"),
               new StyleConfig(3,"blue","blue"),
                new StyleConfig(5,"yellow","pink"),
                new StyleConfig(1, "pink", "pink"),
               new StyleConfig(3,"blue","blue"),
                 new StyleConfig(4,"green","pink"),
                  new StyleConfig(1, "pink", "pink"),
              new StyleConfig(4,"pink","pink"),
               new StyleConfig(2,"yellow","pink"),
                new StyleConfig(5,"green","pink"),
                  new StyleConfig(1, "pink", "pink"),
                   new StyleConfig(1, "pink", "pink"),
               new StyleConfig(3,"blue","blue"),
                 new StyleConfig(2,"pink","pink"),
                  new StyleConfig(1, "pink", "pink"),
                   new StyleConfig(1, "pink", "pink"),
               new StyleConfig(4,"yellow","pink"),
        };

        container.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/bg" + c[page].bg + ".png", true);
        icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/card" + (page + 1) + ".png", true);
        if (bgResPathDir != null)
        {
            btnBuy.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/" + bgResPathDir + "/getall_" + c[page].buttonColor + ".png", true);
            unlock.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/" + bgResPathDir + "/unlockall_" + c[page].unlockColor + ".png", true);
            unlock.GetComponent<Image>().SetNativeSize();
        }
    }
    void pricessworld()
    {
    }
    /// <summary>
    /// Picks the language resource folder from the system language and writes localized labels and
    /// unlock text from the subscription at index 1. subscriptionIndex chooses a one-month wording
    /// (3) or a few fixed variants; otherwise freeTime and period are inserted. The default English
    /// case leaves the privacy, terms and restore labels as they are in the prefab.
    /// </summary>
    string getDirByLanguage()
    {
        var currency = MainAppUtil.Instance.subscriptions[1];
        int priceLength = currency.currencyPrice.Length;
        string bgDir;
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                bgDir = "lan_cn";
                privacy.text = "隐私政策";
                terms.text = "使用条款";
                restore.text = "恢复购买";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   一个月免费，\n然后每年" + currency.currencyPrice;
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + "天免费，\n然后每" + (currency.period == "yearly" ? "年" : "周") + currency.currencyPrice;
                }
                unlocktext.fontSize = 22;
                break;
            case SystemLanguage.ChineseTraditional:
                bgDir = "lan_traditional";
                privacy.text = "隱私權政策";
                terms.text = "使用條款";
                restore.text = "恢復購買";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   一個月免費，\n然後每年" + currency.currencyPrice;
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + "天免費，\n然後每" + (currency.period == "yearly" ? "年" : "週") + currency.currencyPrice;
                }
                break;
            case SystemLanguage.Japanese:
                bgDir = "lan_janpanese";
                privacy.text = "プライバシーポリシー";
                terms.text = "利用規約";
                restore.text = "購入の復元";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 か月の無料トライアル、\nその後は ";
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + " 日間の無料トライアル、\nその後は ";
                }
                if (currency.period == "yearly")
                {
                    unlocktext.text += currency.currencyPrice + "/年";
                }
                else
                {
                    unlocktext.text += "週" + currency.currencyPrice;
                }
                unlocktext.fontSize = 18;
                break;
            case SystemLanguage.German:
                bgDir = "lan_german";
                privacy.text = "Datenschutzrichtlinie";
                terms.text = "Nutzungsbedingungen";
                restore.text = "Kauf wiederherstellen";
                InterfaceManager.isTablet();
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 Monat kostenlose\nTestversion,\ndann " + currency.currencyPrice + "/Jahr";
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + "-tägige kostenlose\nTestversion,\ndann " + currency.currencyPrice + "/" + (currency.period == "yearly" ? "Jahr" : "Woche");
                }
                unlocktext.fontSize = 17;
                unlocktext.lineSpacing = 0.9f;
                break;
            case SystemLanguage.Korean:
                bgDir = "lan_korean";
                privacy.text = "개인정보 처리방침";
                terms.text = "이용약관";
                restore.text = "구매 복원";
                unlocktext.fontSize = 20;
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1개월 무료 체험\n후 " + currency.currencyPrice + "/년";
                }
                else if (MainAppUtil.Instance.subscriptionIndex == 0)
                {
                    unlocktext.text = "   3일 무료 평가판 이후에는\n주당 " + currency.currencyPrice + "입니다";
                    unlocktext.fontSize = 18;
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + "일 무료 평가판\n이후 " + currency.currencyPrice + "/년";
                }
                break;
            case SystemLanguage.Russian:
                bgDir = "lan_russian";
                privacy.text = "Политика конфиденциальности";
                terms.text = "Условия использования";
                restore.text = "Восстановить покупку";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 месяц бесплатной\nпробной версии, затем\n" + currency.currencyPrice + " в год";
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + "-дневная бесплатная\nпробная версия, затем\n" + currency.currencyPrice + (currency.period == "yearly" ? " в год" : " в неделю");
                }
                unlocktext.fontSize = 17;
                unlocktext.lineSpacing = 0.9f;
                break;
            case SystemLanguage.Spanish:
                bgDir = "lan_spanish";
                privacy.text = "Política de privacidad";
                terms.text = "Términos de Uso";
                restore.text = "Restaurar compra";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mes de prueba gratis,\nluego " + currency.currencyPrice + "/año";
                }
                else
                {
                    unlocktext.text = "  Prueba gratuita de " + currency.freeTime + " días,\nluego " + currency.currencyPrice + "/" + (currency.period == "yearly" ? "año" : "semana");
                }
                unlocktext.fontSize = 14;
                unlocktext.lineSpacing = 1.5f;
                if (priceLength > 9)
                {
                    unlocktext.fontSize = 13;
                }
                break;
            case SystemLanguage.Arabic:
                bgDir = "lan_arabic";
                // Each Arabic segment goes through ArabicFixer.Fix separately. The price and free
                // time are concatenated raw between those segments.
                privacy.text = ArabicFixer.Fix("سياسة الخصوصية");
                terms.text = ArabicFixer.Fix("شروط الاستخدام");
                restore.text = ArabicFixer.Fix("استعادة الشراء");
                if (MainAppUtil.Instance.subscriptionIndex == 1)
                {
                    unlocktext.text = ArabicFixer.Fix("دولارًا سنويًا") + currency.currencyPrice + ArabicFixer.Fix("أيام، ثم") + currency.freeTime + ArabicFixer.Fix("نسخة تجريبية مجانية لمدة");
                }
                else if (MainAppUtil.Instance.subscriptionIndex == 2)
                {
                    unlocktext.text = ArabicFixer.Fix("دولارًا سنويًا") + currency.currencyPrice + ArabicFixer.Fix("أيام، ثم") + currency.freeTime + ArabicFixer.Fix("نسخة تجريبية مجانية مدتها");
                }
                else if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = ArabicFixer.Fix("دولارًا سنويًا") + currency.currencyPrice + ArabicFixer.Fix("تجربة مجانية لمدة شهر واحد، ثم");
                }
                else
                {
                    unlocktext.text = ArabicFixer.Fix("دولارًا في الأسبوع") + currency.currencyPrice + ArabicFixer.Fix("أيام، ثم") + currency.freeTime + ArabicFixer.Fix("خة تجريبية مجانية لمدة  ");
                }
                unlocktext.fontSize = 18;
                unlocktext.GetComponent<RectTransform>().sizeDelta = new Vector2(221f, 107f);
                unlocktext.fontStyle = FontStyle.Bold;

                privacy.fontStyle = FontStyle.Bold;
                terms.fontStyle = FontStyle.Bold;
                restore.fontStyle = FontStyle.Bold;
                break;
            case SystemLanguage.French:
                bgDir = "lan_french";
                privacy.text = "Politique de confidentialité";
                terms.text = "Conditions d'utilisation";
                restore.text = "Restaurer l'achat";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mois d'essai gratuit,\npuis " + currency.currencyPrice + "/an";
                    unlocktext.fontSize = 17;
                }
                else
                {
                    unlocktext.text = "  Essai gratuit de " + currency.freeTime + " jours,\npuis " + currency.currencyPrice + "/" + (currency.period == "yearly" ? "an" : "semaine");
                    unlocktext.fontSize = 15;
                }
                unlocktext.lineSpacing = 1.3f;
                break;
            case SystemLanguage.Italian:
                bgDir = "lan_italian";
                privacy.text = "Informativa sulla privacy";
                terms.text = "Termini di Utilizzo";
                restore.text = "Ripristina Acquisto";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mese di prova gratuita,\npoi " + currency.currencyPrice + "/anno";
                }
                else
                {
                    unlocktext.text = "  Prova gratuita di " + currency.freeTime + " giorni,\npoi " + currency.currencyPrice + "/" + (currency.period == "yearly" ? "anno" : "settimana");
                }
                unlocktext.fontSize = 14;
                unlocktext.lineSpacing = 1.4f;
                break;
            case SystemLanguage.Portuguese:
                bgDir = "lan_portuguese";
                privacy.text = "Política de Privacidade";
                terms.text = "Termos de Uso";
                restore.text = "Restaurar Compra";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mês de avaliação gratuita\ne depois " + currency.currencyPrice + "/ano";
                    unlocktext.fontSize = 13;
                }
                else if (MainAppUtil.Instance.subscriptionIndex == 0)
                {
                    unlocktext.text = "   Teste gratuito de 3 dias,\ndepois " + currency.currencyPrice + "/semana";
                    unlocktext.fontSize = 14;
                }
                else
                {
                    unlocktext.text = "  Avaliação gratuita de " + currency.freeTime + " dias,\ndepois " + currency.currencyPrice + "/ano";
                    unlocktext.fontSize = 13;
                }
                unlocktext.lineSpacing = 1.5f;
                break;
            case SystemLanguage.Turkish:
                bgDir = "lan_turkish";
                privacy.text = "Gizlilik Politikası";
                terms.text = "Kullanım Şartları";
                restore.text = "Satın Alma İşlemini Geri Yükle";
                InterfaceManager.isTablet();
                // Turkish and Vietnamese build the trial length from freeTime and freePeriod,
                // using the month word only when freePeriod is "month".
                unlocktext.text = "   " + currency.freeTime.ToString() + " "
                    + (currency.freePeriod == "month" ? "aylık" : "günlük")
                    + " ücretsiz deneme,\nardından "
                    + (currency.period == "yearly" ? "yıllık" : "haftada") + " " + currency.currencyPrice;
                unlocktext.fontSize = 14;
                unlocktext.lineSpacing = 1.5f;
                break;
            case SystemLanguage.Vietnamese:
                bgDir = "lan_vietnamese";
                privacy.text = "Chính sách bảo mật";
                terms.text = "Điều khoản sử dụng";
                restore.text = "Khôi phục mua hàng";
                unlocktext.text = "    Dùng thử miễn phí " + currency.freeTime.ToString() + " " + (currency.freePeriod == "month" ? "tháng" : "ngày") +
                    ",\nsau đó " + currency.currencyPrice + "/" + (currency.period == "yearly" ? "năm" : "tuần");
                unlocktext.fontSize = 15;
                unlocktext.lineSpacing = 1.4f;
                break;
            default:
                bgDir = "lan_en";
                if (MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1-month free trial,\nthen " + currency.currencyPrice + "/year";
                }
                else
                {
                    unlocktext.text = "  " + currency.freeTime + "-day free trial,\nthen " + currency.currencyPrice + "/" + (currency.period == "yearly" ? "year" : "week");
                }
                // Shrinks the font by 2 per character beyond 9. A 12-character price gives 22 - 6
                // = 16; a 16-character price gives 8, which the clamp below raises to 10.
                if (priceLength > 9)
                {
                    unlocktext.fontSize = 22 - (priceLength - 9) * 2;
                }
                break;
        }
        // Floor that keeps any language's computed font size at 10 or more.
        if (unlocktext.fontSize < 10)
        {
            unlocktext.fontSize = 10;
        }
        return bgDir;
    }
    public virtual void Close()
    {
        StartCoroutine(_Close());
    }
    /// <summary>
    /// The block is shown first so no clicks land during closing. OnClose is called after one frame
    /// unless isPopSet is true. After 0.1 s the close sound plays and a 0.6 s fade to transparent
    /// is started, then the block is hidden and the dialog object is destroyed.
    /// </summary>
    IEnumerator _Close()
    {
        block.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        if (!isPopSet && OnClose != null)
        {
            OnClose();
        }
        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("popup close");
        yield return container.DOFade(0, .6f);
        block.gameObject.SetActive(false);
        Destroy(gameObject);
    }
    /// <summary>
    /// Blocks input while the dialog fades in: the pop-up sound plays after 0.1 s, then a 0.6 s
    /// fade to opaque is started.
    /// </summary>
    IEnumerator _Show()
    {
        block.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("Window pop up");
        yield return container.DOFade(1, .6f);
        block.gameObject.SetActive(false);
    }
    /// <summary>
    /// Without network only an alert is shown. Otherwise the buy button is disabled and the block
    /// with its spinner is shown until PurchaseSuccess closes the dialog or PurchaseFail undoes
    /// both. Callbacks are set on the purchase object before BuySubscription so its result reaches
    /// this dialog.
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
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuySubscription();
        }
        else
        {
            // An uninitialized subscription system goes through the same failure path as a failed
            // purchase.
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
    /// Mirrors OnClickBuy for restoring. The restore button and spinner stay locked until
    /// Restore(bool) reports, and an uninitialized system is treated as an unsuccessful restore.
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
            Restore(false);
        }
    }
    /// <summary>
    /// Marks the user as subscribed, records it in analytics and closes the dialog.
    /// OnEvent_SubScriptionSuccess is notified after Close starts its coroutine.
    /// </summary>
    void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        MainAppUtil.Instance.isSubscription = true;
        AnalyticsManager.SetUserProperty("subscriber", "yes");
        MainAppUtil.Instance.SubscriptChange();
        AnalyticsManager.SendEvent("subscription_success", dic);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();
    }
    /// <summary>
    /// Re-enables buying and hides the block and spinner, then shows a Chinese or English failure
    /// alert depending on IsChinese.
    /// </summary>
    void PurchaseFail(string reason)
    {
        Debug.Log("Subscription PurchaseFail,reason:" + reason);
        btnBuy.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese)
            InterfaceManager.popAlertDialog("购买失败。");
        else
            InterfaceManager.popAlertDialog("Purchases Fail.");
    }
    /// <summary>
    /// A true result counts only if UpdateSubscription leaves isSubscription set. In that case the
    /// change is propagated, a success alert is shown and the dialog closes. Every other case
    /// re-enables restore and reports that nothing was restored.
    /// </summary>
    void Restore(bool ret)
    {
        if (ret)
        {
            MainAppUtil.Instance.UpdateSubscription();
            if (MainAppUtil.Instance.isSubscription)
            {
                MainAppUtil.Instance.SubscriptChange();
                Debug.Log("Subscription RestoreSuccess");
                if (MainAppUtil.Instance.IsChinese)
                    InterfaceManager.popAlertDialog("恢复购买成功！");
                else
                    InterfaceManager.popAlertDialog("Restore successfully!");
                Close();
                return;
            }
        }
        Debug.Log("Subscription RestoreFail");
        restore.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
        if (MainAppUtil.Instance.IsChinese)
            InterfaceManager.popAlertDialog("没有恢复购买。");
        else
            InterfaceManager.popAlertDialog("No purchases were restored.");
    }
    /// <summary>
    /// Detaches all three callbacks from the shared purchase object, so purchase results arriving
    /// after this dialog is disabled are not delivered to it.
    /// </summary>
    void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Opens subscription prefab "Subscription"+sub. It chooses a creative letter, then loads the
    /// bundle asynchronously and configures the new instance before its Start runs. If the bundle
    /// or asset is missing, nothing is shown and Onloaded is not called.
    /// </summary>
    public static void Show(int sub, string reason = "unknown", System.Action onCloseAction = null, bool isNext = false, string subAppID = null, System.Action Onloaded = null)
    {
        // Non-Android platforms use only "O"; Android allows A, C, E, L and O.
        string creativeRandomStr = "O";
        if (Application.platform == RuntimePlatform.Android)
        {
            creativeRandomStr = "A,C,E,L,O";
        }
        var rcc1 = SDKManager.Instance.remoteConfig.GetCommonValue1();
        // A remote list replaces the default only if every comma-separated element is a single
        // character found in "A,C,E,L,O". Example: "A,L" is accepted, while "A,B" falls back to
        // the platform default.
        if (rcc1 != null && !string.IsNullOrEmpty(rcc1.subscription_random))
        {
            string lastRes = "A,C,E,L,O";
            string[] eles = rcc1.subscription_random.Split(',');
            bool offAtLeast = true;
            if (eles.Length >= 1)
            {
                for (int i = 0; i < eles.Length; i++)
                {
                    var ele = eles[i];
                    if (ele.Length != 1 || lastRes.IndexOf(ele) < 0)
                    {
                        offAtLeast = false;
                        break;
                    }
                }
            }
            else
            {
                offAtLeast = false;
            }
            if (offAtLeast)
            {
                creativeRandomStr = rcc1.subscription_random;
            }
        }
        string[] creativeCharList = creativeRandomStr.Split(',');
        int randomIdx = UnityEngine.Random.Range(0, creativeCharList.Length);
        // Rerolls while the index matches the one stored by the previous show, so consecutive
        // shows differ whenever there is more than one option. The comparison is by index, not by
        // letter.
        int lastIdx = UnityEngine.PlayerPrefs.GetInt("IAP_LAST_BG_INDEX", -1);
        while (lastIdx == randomIdx && creativeCharList.Length > 1)
        {
            randomIdx = UnityEngine.Random.Range(0, creativeCharList.Length);
        }
        UnityEngine.PlayerPrefs.SetInt("IAP_LAST_BG_INDEX", randomIdx);
        // Converts the letter to a zero-based page by subtracting 'A' (65): A→0, C→2, E→4, L→11,
        // O→14.
        var creative = creativeCharList[randomIdx][0] - 65;
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", (AssetBundle obj) =>
        {
            if (obj != null)
            {
                string assetName = "Subscription" + sub;
                var asset = obj.LoadAsset<GameObject>(assetName);
                if (asset != null)
                {
                    // These fields are set right after Instantiate, before Start and Init run,
                    // which is why Init can rely on reason, isNext and subAppID.
                    var dialog = UnityEngine.Object.Instantiate(asset).GetComponent<Subscription6>();
                    dialog.sub = sub;
                    dialog.reason = reason;
                    dialog.subAppID = subAppID;
                    dialog.isNext = isNext;
                    dialog.OnClose = onCloseAction;
                    dialog.page = creative;
                    if (Onloaded != null)
                    {
                        Onloaded();
                    }
                }
            }
        }
            );
    }
    /// <summary>
    /// One row of the page style table. bg picks the container background number, and the two
    /// colors pick the getall and unlockall image variants.
    /// </summary>
    public class StyleConfig
    {
        public int bg = 1;
        public string buttonColor = "pink";
        public string unlockColor = "pink";
        public StyleConfig(int bg, string buttonColor, string unlockColor)
        {
            this.bg = bg;
            this.buttonColor = buttonColor;
            this.unlockColor = unlockColor;
        }
    }
}
