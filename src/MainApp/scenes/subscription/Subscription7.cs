/*
 * Runs one subscription popup, from picking its creative to reporting the purchase result. The
 * static Show method picks a creative letter from a rotating list and loads the prefab from an
 * asset bundle. It fills the instance fields before Unity calls Start. Start sizes the layout,
 * then localises the labels and picks the asset folder, loads sprites for the chosen page and
 * sends an impression event built by Init. The shared dic dictionary carries the same analytics
 * fields into the get-started, close and success events. Buy and restore hand callbacks to the
 * in-app purchase object, and the popup fades out and destroys itself through _Close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using System.Timers;

/// <summary>
/// Behaviour on the popup prefab's root. Its RectTransform size drives all scaling, and an instance
/// is normally made by Show rather than placed in a scene.
/// </summary>
public class Subscription7: MonoBehaviour
{
    /// <summary>
    /// Faded from 0 to 1 on show and back to 0 on close. Its Image gets the page background sprite,
    /// and a child named Bottom switches on the Android scroll sizing.
    /// </summary>
    public CanvasGroup container;
    /// <summary>
    /// Link labels, the legal info text and the trial/price caption. getDirByLanguage rewrites
    /// their text and font settings per system language.
    /// </summary>
    public Text privacy,terms,restore,info,unlocktext;
    /// <summary>
    /// Overlay switched on to swallow input during fades and purchase calls. Its child "ani" is
    /// shown while a store request is pending.
    /// </summary>
    public Transform block;
    public Transform bg,icon,btnBuy,unlock,btnClose;
    /// <summary>
    /// Only used on Android, where its height is recomputed to fit the legal text. On other
    /// platforms it is hidden.
    /// </summary>
    public Transform scroll;

    [HideInInspector]
    public int sub = 0,page=0,creative=0;
    [HideInInspector]
    public string subAppID,reason;
    [HideInInspector]
    public bool isNext;
    [HideInInspector]
    public Action<int> OnSuccess;
    public Action<string> OnFail;
    public Action<bool> OnRestore;
    /// <summary>
    /// Set by Show from its caller. _Close calls it unless isPopSet, which OnClickClose sets when
    /// it forwards the callback to the follow-up popup.
    /// </summary>
    public Action OnClose;
    public Action OnScreenShot;
    /// <summary>
    /// Language asset folder such as "lan_en" or "lan_cn", returned by getDirByLanguage.
    /// SetDynamicImage and Init both read it, so it must be set first.
    /// </summary>
    string bgResPathDir;
    bool isPopSet;
	/// <summary>
	/// Unity calls Start after Show has filled sub, page, reason and the other fields. The order
	/// matters: the bg scale must exist before Init sizes the scroll, and bgResPathDir must exist
	/// before SetDynamicImage and Init read it.
	/// </summary>
	void Start () {
        // Close-button scale grows with screen dpi and canvas width, and shrinks with pixel width.
        // Example: dpi 320, width 1080, canvas width 1000 gives 320/1080*1.5*1 ≈ 0.44.
        float scale = Screen.dpi/Screen.width *1.5f * ((transform.GetComponent<RectTransform>().sizeDelta.x / 1000f));
        btnClose.GetComponent<RectTransform>().sizeDelta = btnClose.GetComponent<RectTransform>().sizeDelta * scale;
        // Gives an anchoredPosition of (100*scale+35, -100*scale-35). With scale 1 that is (135,
        // -135), so larger buttons sit further in from the corner.
        btnClose.GetComponent<RectTransform>().anchoredPosition =(new Vector3(1,-1,1)*100f * scale- new Vector3(-35f,35f,0));
        float scale2 = (float)(transform.GetComponent<RectTransform>()).sizeDelta.x / 1060f;
        float scale3 = (float)(transform.GetComponent<RectTransform>()).sizeDelta.y / 600f;
        // Fits the background design size of 1060x600 inside the canvas without distortion.
        // Example: a 2120x900 canvas gives min(2, 1.5) = 1.5.
        bg.localScale = Vector3.one * Mathf.Min(scale2,scale3);
        bgResPathDir = getDirByLanguage();
        SetDynamicImage();

    Init();
    StartCoroutine(_Show());
    // The int argument is ignored, and any success goes to PurchaseSuccess.
    OnSuccess = (int num) => {
        PurchaseSuccess();
    };
    OnFail = (string reason) => {
        PurchaseFail(reason);
    };
    OnRestore = (bool ret) => {
        Restore(ret);
    };
}
    /// <summary>
    /// Builds the analytics payload, writes the localised billing text, lays out platform-specific
    /// controls and applies the remote close-button style. It sends subscription_impression once
    /// per call, and Start calls it once per popup.
    /// </summary>
    public void Init()
    {
        // Only the first subscription config is used, for both the id and the price shown.
        MainAppUtil.SubscriptionConfig item = MainAppUtil.Instance.subscriptions[0];
        string name = item.id;
        string period = item.period;

        // Lifetime count of popup impressions kept in PlayerPrefs across sessions. It is sent as
        // impression_times, so the first show reports "1".
        int currentShowNum = PlayerPrefs.GetInt("ShowSubscriptionNum",0);
        currentShowNum += 1;
        PlayerPrefs.SetInt("ShowSubscriptionNum",currentShowNum);


        // Example: a period of "weekly" and a price of "$4.99" give "weekly_$4.99".
        dic["period"] = period+"_"+item.currencyPrice;
        // Turns the page index back into its creative letter: 0 gives "A" and 14 gives "O".
        dic["creative"] = ((char)(65+page)).ToString();
        dic["impression_times"] = currentShowNum.ToString();
        dic["iap_id"] = name;
        dic["imp_reason"] = reason;
        if(isNext)
        {
            // Milliseconds since the Unix epoch are compared with the stored home-loading start
            // time (default 0) and reported in whole seconds. Example: 65,400 ms elapsed gives
            // "65".
            TimeSpan ts = new TimeSpan(DateTime.UtcNow.Ticks-new DateTime(1970,1,1,0,0,0).Ticks);
            long longValue = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "home_loading_start_time", 0L);
            long spend = (long)ts.TotalMilliseconds - longValue;
            spend = spend/1000;
            dic["time_spent"] = string.Format("{0}", spend);
        }
        // sub_app_id is only present when a caller passed one, so events without it omit the key.
        if(subAppID!=null)
        {
            dic["sub_app_id"] = subAppID;
        }
        // Only the simplified-Chinese folder gets Chinese billing text. Every other language,
        // including traditional Chinese, gets the English text with the period word translated.
        if(bgResPathDir == "lan_cn")
        {
            if(period == "weekly") period = "周";
            else if(period == "monthly") period = "月";
            else if(period == "yearly") period = "年";
            else if(period == "daily") period = "天";

            // Fixes the parent of the info text at a height of 120 for the Chinese text. The
            // English branch keeps the prefab height.
            RectTransform rect = info.transform.parent.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.sizeDelta.x,120);
            info.text = string.Format("{0}每{1}会在试用结束或确认购买时向您的GooglePlay帐户收取，在那之后订阅会自动续订，除非在试用期或当前期间结束前至少24小时取消订阅。您的帐户将在当前期间结束前24小时内收取续订费用，您可以在GooglePlay商店的设置中随时管理和取消您的订阅。",item.currencyPrice,period);
        }else{
            if(period=="weekly") period = "week";
		    else if(period=="monthly") period = "month";
		    else if(period=="yearly") period = "year";
		    else if(period=="daily") period = "day";
            info.text = string.Format("{0} per {1} will be charged to your Google Play account at the end of your trial or confirmation of purchase if you are not starting a trial. Subscription automatically renew unless it is canceled at least 24 hours before the end of your trial or current period. Your account will be charged for renewal within 24 hours prior to the end of the current period. You can manage and cancel your subscription in settings in the Google Play store. ",item.currencyPrice,period );

        }
        // On Android the privacy, terms and restore links are hidden, and the scroll holding the
        // billing text is sized to the space left below the background.
        if(Application.platform == RuntimePlatform.Android)
        {
            privacy.gameObject.SetActive(false);
            terms.gameObject.SetActive(false);
            restore.gameObject.SetActive(false);
            Vector2 size = transform.GetComponent<RectTransform>().sizeDelta;
            // Aspect ratios below 1.5 keep the background centred. Wider screens raise it by 35
            // and give the scroll that 35 back.
            bool bScrollCenter = (size.x / size.y < 1.5f);
            if(container.transform.Find("Bottom"))
            {
                float off2 = 0;
                if(bScrollCenter)
                {
                    off2 = -5;
                }else{
                    bg.localPosition = new Vector3(0,35f,0);
                    off2 = 35f;
                }
                // The scroll gets half the canvas height minus half the scaled 575-unit
                // background, plus the offset. Example: height 900, bg scale 1.5, wide layout: 450
                // - (431.25 - 35) = 53.75.
                float h = size.y/2 -  (575f*bg.localScale.x/2 - off2 );
                scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(scroll.GetComponent<RectTransform>().sizeDelta.x,h);

            }
            
        }else{
            privacy.gameObject.SetActive(true);
            terms.gameObject.SetActive(true);
            restore.gameObject.SetActive(true);

            scroll.gameObject.SetActive(false);
        }
        // The last argument is false on every event this popup sends.
        AnalyticsManager.SendEvent("subscription_impression",dic,false);
        if(isNext)
        {
            // time_spent belongs only to the impression. Removing it keeps it out of the later
            // get_started, close and success events, which reuse dic.
            dic.Remove("time_spent");
        }

        // The second close-button entry of the remote config styles this popup, so at least two
        // entries are needed.
        RemoteConfigManager.CommonKey CommonValue = SDKManager.Instance.remoteConfig.GetCommonValue();
        if (CommonValue != null && CommonValue.CloseBtns != null && CommonValue.CloseBtns.Length >= 2)
        {
            if (CommonValue.CloseBtns[1].closeBtnColor != "")
            {
                // Expects "r,g,b,a" as integers from 0 to 255. Example: "255,0,0,128" becomes red
                // at about 50% alpha. A wrong count, a non-number or an out-of-range part leaves
                // the prefab colour.
                string[] rgb = CommonValue.CloseBtns[1].closeBtnColor.Split(',');
                int tempR, tempG, tempB, tempA;
                if (rgb.Length == 4 && int.TryParse(rgb[0], out tempR) && int.TryParse(rgb[1], out tempG) && int.TryParse(rgb[2], out tempB) && int.TryParse(rgb[3], out tempA) && tempR >= 0 && tempR <= 255 && tempG >= 0 && tempG <= 255 && tempB >= 0 && tempB <= 255 && tempA >= 0 && tempA <= 255)
                {
                    btnClose.GetComponent<Image>().color = new Color(tempR / 255f, tempG / 255f, tempB / 255f, tempA / 255f);
                }
            }
            // IsNormal rejects 0, NaN, infinities and subnormal values, so a missing or zero scale
            // keeps the prefab scale.
            if (float.IsNormal(CommonValue.CloseBtns[1].closeBtnScale))
            {
                btnClose.localScale = Vector3.one * CommonValue.CloseBtns[1].closeBtnScale;
            }
        }
    }
    /// <summary>
    /// Loads the background, card, buy-button and unlock sprites for the current page. The style
    /// row for page chooses the bg number and the button colours, and page must be below 19 or the
    /// array read throws.
    /// </summary>
    void SetDynamicImage()
    {
        // One row per creative letter, from 'A' at 0 to 'S' at 18. Through Show only the rows for
        // A, C, E, L and O (0, 2, 4, 11, 14) are reached.
        StyleConfig[] Styles = new StyleConfig[19];

        Styles[0] = new StyleConfig(1, "pink", "pink");
        Styles[1] = new StyleConfig(4, "yellow", "pink");
        Styles[2] = new StyleConfig(2, "green", "pink");
        Styles[3] = new StyleConfig(3, "blue", "blue");
        Styles[4] = new StyleConfig(5, "yellow", "pink");

        Styles[5] = new StyleConfig(1, "pink", "pink");
        Styles[6] = new StyleConfig(3, "blue", "blue");
        Styles[7] = new StyleConfig(4, "green", "pink");

        Styles[8] = new StyleConfig(1, "pink", "pink");
        Styles[9] = new StyleConfig(4, "pink", "pink");
        Styles[10] = new StyleConfig(2, "yellow", "pink");
        Styles[11] = new StyleConfig(5, "green", "pink");

        Styles[12] = new StyleConfig(1, "pink", "pink");

        Styles[13] = new StyleConfig(1, "pink", "pink");
        Styles[14] = new StyleConfig(3, "blue", "blue");
        Styles[15] = new StyleConfig(2, "pink", "pink");
        Styles[16] = new StyleConfig(1, "pink", "pink");

        Styles[17] = new StyleConfig(1, "pink", "pink");
        Styles[18] = new StyleConfig(4, "yellow", "pink");


        container.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/bg"+Styles[page].bg+".png", true);
        // Card sprites are numbered from 1, so page 14 ('O') loads card15.png.
        icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/card"+(page+1)+".png", true);
        // The language folder applies only to the two text-bearing buttons. The background and
        // card sprites are shared by all languages.
        if(bgResPathDir != null)
        {
            btnBuy.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/"+bgResPathDir+"/getall_"+Styles[page].buttonColor+".png", true);
            unlock.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/"+bgResPathDir+"/unlockall_"+Styles[page].unlockColor+".png", true);
            // Resizes the unlock image to its sprite, since sprite size differs by language
            // folder.
            unlock.GetComponent<Image>().SetNativeSize();
        }
    }
    void pricessworld()
    {
        int creativeHolder = 111;
        if(creativeHolder == 1 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2  || creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2|| creativeHolder == 2 || creativeHolder == 2 || creativeHolder == 2  || creativeHolder == 2 || creativeHolder == 2  || creativeHolder == 2 || creativeHolder == 2 )
            return;
    }
    /// <summary>
    /// Maps the device language to a sprite folder. On the way it sets the link labels, the trial
    /// caption and its font size and spacing, and for some languages nudges the restore label. The
    /// caption takes its price, free days and period from the first subscription config. A
    /// subscriptionIndex of 3 selects one-month trial wording in most languages.
    /// </summary>
    string getDirByLanguage()
    {
        MainAppUtil.SubscriptionConfig item = MainAppUtil.Instance.subscriptions[0];
        // Price string length, used by the Spanish and default branches to shrink the caption for
        // long prices.
        int charNum = item.currencyPrice.Length;
        string dir;
        switch(Application.systemLanguage)
        {
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese: 
                dir = "lan_cn";
                privacy.text = "隐私政策";
                terms.text = "使用条款";
                restore.text = "恢复购买";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   一个月免费，\n然后每年"+item.currencyPrice;
                }
                else
                {
                    // Shows "周" for any period other than "yearly". The other languages use the
                    // same two-way choice between year and week.
                    unlocktext.text = "  "+item.freeTime.ToString()+"天免费，\n然后每"+(item.period=="yearly"?"年":"周")+item.currencyPrice;
                }
                unlocktext.fontSize = 22;
            break;
                case SystemLanguage.ChineseTraditional: dir = "lan_traditional";
                privacy.text = "隱私權政策";
                terms.text = "使用條款";
                restore.text = "恢復購買";
                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   一個月免費，\n然後每年"+item.currencyPrice;
                }
                else
                {
                    unlocktext.text = "  "+item.freeTime.ToString()+"天免費，\n然後每"+(item.period=="yearly"?"年":"週")+item.currencyPrice;
                }
            break;
                case SystemLanguage.Japanese: dir = "lan_janpanese"; 
                privacy.text = "プライバシーポリシー";
                terms.text = "利用規約";
                restore.text = "購入の復元";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 か月の無料トライアル、\nその後は ";
                }
                else
                {
                    unlocktext.text = "  "+item.freeTime.ToString()+" 日間の無料トライアル、\nその後は ";
                }
                if(item.period=="yearly")
                {
                    unlocktext.text += item.currencyPrice+"/年";
                }
                else
                {
                    unlocktext.text += "週"+ item.currencyPrice;
                }
                unlocktext.fontSize = 18;
            break;
                case SystemLanguage.German: 
                dir = "lan_german";
                privacy.text = "Datenschutzrichtlinie";
                terms.text = "Nutzungsbedingungen";
                restore.text = "Kauf wiederherstellen";
                // On phones the long German restore label is moved to x = 92, keeping its y.
                // Tablets keep the prefab position.
                if(!InterfaceManager.isTablet())
                {
                    restore.GetComponent<RectTransform>().anchoredPosition = new Vector2(92,restore.GetComponent<RectTransform>().anchoredPosition.y);
                }
                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 Monat kostenlose\nTestversion,\ndann "+item.currencyPrice+"/Jahr";
                }
                else
                {
                    unlocktext.text = "  "+item.freeTime.ToString()+"-tägige kostenlose\nTestversion,\ndann "+item.currencyPrice+"/"+(item.period=="yearly"?"Jahr":"Woche");
                }
                unlocktext.fontSize = 17;
                unlocktext.lineSpacing = 0.9f;
            break;
                case SystemLanguage.Korean: 
                dir = "lan_korean";
                privacy.text = "개인정보 처리방침";
                terms.text = "이용약관";
                restore.text = "구매 복원";
                unlocktext.fontSize = 20;

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1개월 무료 체험\n후 "+item.currencyPrice+"/년";
                }
                else if(MainAppUtil.Instance.subscriptionIndex == 0)
                {
                        // Korean and Portuguese hard-code a 3-day trial when subscriptionIndex is
                        // 0, rather than reading freeTime.
                        unlocktext.text = "   3일 무료 평가판 이후에는\n주당 "+item.currencyPrice+"입니다";
                        unlocktext.fontSize = 18;
                }
                else
                {
                    unlocktext.text = "  "+item.freeTime.ToString()+"일 무료 평가판\n이후 "+item.currencyPrice+"/년";
                }
            break;
                case SystemLanguage.Russian: 
                dir = "lan_russian";
                privacy.text = "Политика конфиденциальности";
                terms.text = "Условия использования";
                restore.text = "Восстановить покупку";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 месяц бесплатной\nпробной версии, затем\n"+item.currencyPrice+" в год";
                }
                else
                {
                    unlocktext.text = "  "+item.freeTime.ToString()+"-дневная бесплатная\nпробная версия, затем\n"+item.currencyPrice+(item.period=="yearly"?" в год":" в неделю");
                }
                unlocktext.fontSize = 17;
                unlocktext.lineSpacing = 0.9f;
            break;
                case SystemLanguage.Spanish: 
                dir = "lan_spanish";
                privacy.text = "Política de privacidad";
                terms.text = "Términos de Uso";
                restore.text = "Restaurar compra";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mes de prueba gratis,\nluego "+item.currencyPrice+"/año";
                }
                else
                {
                    unlocktext.text = "  Prueba gratuita de "+item.freeTime.ToString()+" días,\nluego "+item.currencyPrice+"/"+(item.period=="yearly"?"año":"semana");
                }
                unlocktext.fontSize = 14;
                unlocktext.lineSpacing = 1.5f;
                if(charNum>9)
                {
                    unlocktext.fontSize = 13;
                }
            break;
                case SystemLanguage.Arabic: 
                dir = "lan_arabic";
                             
                // Each Arabic fragment goes through ArabicFixer.Fix before display, and the price
                // and free-time numbers are joined between the fixed fragments.
                privacy.text = ArabicSupport.ArabicFixer.Fix("سياسة الخصوصية");
                terms.text = ArabicSupport.ArabicFixer.Fix("شروط الاستخدام");
                restore.text = ArabicSupport.ArabicFixer.Fix("استعادة الشراء");
                // Arabic wording is chosen by subscriptionIndex 1, 2 and 3, with a weekly wording
                // for every other index.
                if(MainAppUtil.Instance.subscriptionIndex == 1)    
                {
                    unlocktext.text = ArabicSupport.ArabicFixer.Fix("دولارًا سنويًا")+item.currencyPrice+ ArabicSupport.ArabicFixer.Fix("أيام، ثم")+item.freeTime.ToString()+ArabicSupport.ArabicFixer.Fix("نسخة تجريبية مجانية لمدة"); 
                }else if(MainAppUtil.Instance.subscriptionIndex == 2)
                {
                    unlocktext.text = ArabicSupport.ArabicFixer.Fix("دولارًا سنويًا")+ item.currencyPrice+ArabicSupport.ArabicFixer.Fix("أيام، ثم")+item.freeTime.ToString()+ArabicSupport.ArabicFixer.Fix("نسخة تجريبية مجانية مدتها");
                }else if(MainAppUtil.Instance.subscriptionIndex == 3){
                    unlocktext.text = ArabicSupport.ArabicFixer.Fix("دولارًا سنويًا")+ item.currencyPrice+ArabicSupport.ArabicFixer.Fix("تجربة مجانية لمدة شهر واحد، ثم");
                }else{
                    unlocktext.text = ArabicSupport.ArabicFixer.Fix("دولارًا في الأسبوع")+item.currencyPrice+ArabicSupport.ArabicFixer.Fix("أيام، ثم")+item.freeTime.ToString()+ArabicSupport.ArabicFixer.Fix("خة تجريبية مجانية لمدة  ");
                }
                unlocktext.fontSize = 18;
                unlocktext.GetComponent<RectTransform>().sizeDelta = new Vector2(221,107);
                unlocktext.fontStyle = FontStyle.Bold;
                privacy.fontStyle = FontStyle.Bold;
                terms.fontStyle = FontStyle.Bold;
                restore.fontStyle = FontStyle.Bold;
            break;
                case SystemLanguage.French: 
                dir = "lan_french";
                privacy.text = "Politique de confidentialité";
                terms.text = "Conditions d'utilisation";
                restore.text = "Restaurer l'achat";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mois d'essai gratuit,\npuis "+item.currencyPrice+"/an";
                    unlocktext.fontSize = 17;
                }
                else
                {
                    unlocktext.text = "  Essai gratuit de "+item.freeTime.ToString()+" jours,\npuis "+item.currencyPrice+"/"+(item.period=="yearly"?"an":"semaine");
                    unlocktext.fontSize = 15;
                }
                unlocktext.lineSpacing = 1.3f;
            break;
                case SystemLanguage.Italian: 
                dir = "lan_italian";
                privacy.text = "Informativa sulla privacy";
                terms.text = "Termini di Utilizzo";
                restore.text = "Ripristina Acquisto";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mese di prova gratuita,\npoi "+item.currencyPrice+"/anno";
                }
                else
                {
                    unlocktext.text = "  Prova gratuita di "+item.freeTime.ToString()+" giorni,\npoi "+item.currencyPrice+"/"+(item.period=="yearly"?"anno":"settimana");
                }
                unlocktext.fontSize = 14;
                unlocktext.lineSpacing = 1.4f;
                break;
                case SystemLanguage.Portuguese: 
                dir = "lan_portuguese";
                privacy.text = "Política de Privacidade";
                terms.text = "Termos de Uso";
                restore.text = "Restaurar Compra";

                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1 mês de avaliação gratuita\ne depois " + item.currencyPrice+"/ano";
                    unlocktext.fontSize = 13;
                }else if(MainAppUtil.Instance.subscriptionIndex == 0){
                        unlocktext.text = "   Teste gratuito de 3 dias,\ndepois " + item.currencyPrice+"/semana";
                        unlocktext.fontSize = 14;
                }
                else
                {
                    unlocktext.text = "  Avaliação gratuita de "+item.freeTime.ToString()+" dias,\ndepois " + item.currencyPrice+"/ano";
                    unlocktext.fontSize = 13;
                }
                unlocktext.lineSpacing = 1.5f;
                break;
                case SystemLanguage.Turkish: 
                dir = "lan_turkish";
                privacy.text = "Gizlilik Politikası";
                terms.text = "Kullanım Şartları";
                restore.text = "Satın Alma İşlemini Geri Yükle";
                if(!InterfaceManager.isTablet())
                {
                    restore.GetComponent<RectTransform>().anchoredPosition = new Vector2(20,restore.GetComponent<RectTransform>().anchoredPosition.y);
                }
                // Turkish and Vietnamese read freePeriod, using month wording when it is "month"
                // and day wording otherwise, and ignore subscriptionIndex.
                unlocktext.text = "   "+item.freeTime.ToString()+" "+(item.freePeriod=="month"?"aylık":"günlük")+" ücretsiz deneme,\nardından "+(item.period=="yearly"?"yıllık":"haftada")+" "+item.currencyPrice;                
                unlocktext.fontSize = 14;
                unlocktext.lineSpacing = 1.5f;
                break;
                case SystemLanguage.Vietnamese: 
                dir = "lan_vietnamese";
                privacy.text = "Chính sách bảo mật";
                terms.text = "Điều khoản sử dụng";
                restore.text = "Khôi phục mua hàng";

                unlocktext.text = "    Dùng thử miễn phí "+item.freeTime.ToString()+" "+(item.freePeriod=="month"?"tháng":"ngày")+",\nsau đó "+item.currencyPrice+"/"+(item.period=="yearly"?"năm":"tuần");
                                unlocktext.fontSize = 15;
                unlocktext.lineSpacing = 1.4f;
                
                break;
            // Every language not listed, English included, uses "lan_en". Font size is only
            // touched here when the price string exceeds 9 characters.
            default:
                dir = "lan_en";
                if(MainAppUtil.Instance.subscriptionIndex == 3)
                {
                    unlocktext.text = "   1-month free trial,\nthen " + item.currencyPrice+"/year";
                }
                else
                {
                    unlocktext.text = "  "+item.freeTime.ToString()+"-day free trial,\nthen " + item.currencyPrice+"/"+(item.period=="yearly"?"year":"week");
                }
                if(charNum>9)
                {
                    // Drops 2 points per extra price character. Example: 10 characters give 20,
                    // and 16 characters give 8, which the clamp below raises to 10.
                    unlocktext.fontSize = 22 - (charNum - 9) * 2;
                }
            break;
        }
        // Floor shared by every branch, so no caption is set below size 10.
        if(unlocktext.fontSize < 10)
        {
            unlocktext.fontSize = 10;
        }
        return dir;
    }
    public virtual void Close()
    {
        StartCoroutine(_Close());
    }
    /// <summary>
    /// Input is blocked first. OnClose waits until the end of the frame, which gives OnClickClose
    /// time to set isPopSet after calling Close so the callback goes to the next popup instead.
    /// Then the fade starts and the object is destroyed.
    /// </summary>
    IEnumerator _Close()
    {
        block.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        if(!isPopSet && OnClose != null)
        {
            OnClose();
        }
        yield return new WaitForSeconds(0.1f);
        
        Util.PlaySoundName("popup close");
        // Fades the popup out over 0.6 s.
        yield return container.DOFade(0f,0.6f);
        block.gameObject.SetActive(false);
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Started once from Start. The block stops input while the container fades in from the
    /// transparency set in the prefab.
    /// </summary>
    IEnumerator _Show()
    {
        block.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        Util.PlaySoundName("Window pop up");
        yield return container.DOFade(1f,0.6f);
        block.gameObject.SetActive(false);
    }
    /// <summary>
    /// The button is disabled and the block with its "ani" child is shown until PurchaseSuccess
    /// closes the popup or PurchaseFail restores the controls.
    /// </summary>
    public void OnClickBuy()
    {
        Util.PlaySoundName("Button");
        if(!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        btnBuy.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if(MainAppUtil.Instance.initSubscription)
        {
            AnalyticsManager.SendEvent("subscription_get_started",dic,false);
            // Handlers are installed just before buying, so the purchase result reaches this
            // instance. OnDisable clears them again.
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuySubscription(); 
        }else{
            // Reuses the failure path when subscriptions are not initialised, which re-enables the
            // button and shows the failure alert.
            PurchaseFail("Subscription not init");
        }
    }
    /// <summary>
    /// The close event is sent with the current dic. When iap_type is "B", a Subscription6 popup is
    /// shown as this one closes, with the same reason, isNext, subAppID and close callback.
    /// </summary>
    public void OnClickClose()
    {
        Util.PlaySoundName("Hint");
        AnalyticsManager.SendEvent("subscription_close",dic,false);
        Close();
        if(Subscription.iap_type == "B")
        {
            isPopSet = true;
            Subscription6.Show(6,reason,OnClose,isNext,subAppID);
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
    /// Mirrors OnClickBuy. The restore button stays disabled until Restore decides the result.
    /// </summary>
    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if(!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        restore.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if(MainAppUtil.Instance.initSubscription)
        {
            MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = OnRestore;
            MainAppUtil.Instance.inAppPurchase.Restore();
        }else{
            // Without initialised subscriptions the restore is reported as failed straight away.
            Restore(false);
        }
    }
    /// <summary>
    /// Marks the user subscribed in app state and in the analytics user property, sends the success
    /// event with dic, then closes before notifying MainAppUtil.
    /// </summary>
    void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        MainAppUtil.Instance.isSubscription = true;
        AnalyticsManager.SetUserProperty("subscriber","yes");
        MainAppUtil.Instance.SubscriptChange();
        
        AnalyticsManager.SendEvent("subscription_success",dic,false);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();                
    }
    /// <summary>
    /// Hides the overlay and re-enables buy so the user can retry. The alert is in Chinese only
    /// when IsChinese is set.
    /// </summary>
    void PurchaseFail(string reason)
    {
        Debug.Log("Subscription PurchaseFail,reason:"+reason);
        btnBuy.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive(false);
        block.Find("ani").gameObject.SetActive(false);
        if(MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("购买失败。");
        }else{
            InterfaceManager.popAlertDialog("Purchases Fail.");
        }
    }
    /// <summary>
    /// ret alone is not enough. The subscription state is refreshed and must read as subscribed, or
    /// the method falls through to the failure path, which re-enables restore.
    /// </summary>
    void Restore(bool ret)
    {
        if(ret)
        {
            MainAppUtil.Instance.UpdateSubscription();
            if(MainAppUtil.Instance.isSubscription)
            {
                MainAppUtil.Instance.SubscriptChange();
                Debug.Log("Subscription RestoreSuccess");
                if(MainAppUtil.Instance.IsChinese)
                {
                    InterfaceManager.popAlertDialog("恢复购买成功！");
                }else{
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
        if(MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("没有恢复购买。");
        }else{
            InterfaceManager.popAlertDialog("No purchases were restored.");
        }
    }
    /// <summary>
    /// Clears all three purchase callbacks so the purchase object stops calling into this popup
    /// once it is disabled or destroyed.
    /// </summary>
    void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Chooses which creative letter to show, then loads and instantiates the prefab
    /// asynchronously. The instance's fields are set after Instantiate and before its Start runs.
    /// Onloaded fires only when both the bundle and the prefab load.
    /// </summary>
    public static void Show(int sub,string reason="unknown",Action onCloseAction = null,bool isNext = false,string subAppID = null,Action Onloaded = null)
    {
        // Candidate creative letters: only "O" by default, and five letters on Android.
        string onsale = "O";
        if(Application.platform == RuntimePlatform.Android)
        {
            onsale = "A,C,E,L,O";
        }
        RemoteConfigManager.CommonKey1 CommonKey = SDKManager.Instance.remoteConfig.GetCommonValue1();
        // A remote list replaces the default only if every comma-separated entry is exactly one of
        // A, C, E, L or O. Example: "A,E" is used as it stands, while "A,Z" or "AB" falls back to
        // the default.
        if (CommonKey!=null&&!string.IsNullOrEmpty(CommonKey.subscription_random))
        {
            string randoms = "A,C,E,L,O";
            string[] sr = CommonKey.subscription_random.Split(',');
            bool is_success = true;
            if(sr.Length>=1)
            {
                for(int i=0;i<sr.Length;i++)
                {
                    if(sr[i].Length != 1 || randoms.IndexOf(sr[i]) < 0)
                    {
                        is_success = false;
                        break;
                    }
                }
            }else{
                is_success = false;
            }
            if(is_success)
            {
                onsale = CommonKey.subscription_random;
            }
        }
        // A stored "dingyue" value holds the next index plus one, and rotation starts from a
        // random index. Example with 5 letters: a first pick of 2 stores 3. Later shows then pick
        // 3, 4 and, once the stored value reaches 5, wrap to 0.
        string[] Randoms = onsale.Split(',');
        int Random0 = UnityEngine.Random.Range(0, Randoms.Length);
        // The reset flag (default true) or a first open starts a new random rotation. The flag is
        // cleared so later shows rotate instead of re-rolling.
        if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue_needtoreset", true) || PlayerPrefs.GetInt("first_open_dingyue", 0) == 0)
        {
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue_needtoreset", false);
            Random0 = UnityEngine.Random.Range(0, Randoms.Length);
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue", Random0 + 1);
        }else if (SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue", 0) != 0)
        {
            Random0 = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue", 0);
            // Wraps to the first letter when the stored position is past the end, which also
            // covers a list that shrank between sessions.
            if(SQLiteExtension.SQLite.Instance.GetValue("mainapp", "dingyue", 0) >= Randoms.Length)
            {
                Random0 = 0;
            }
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "dingyue", Random0 + 1);
        }
        if(PlayerPrefs.GetInt("first_open_dingyue", 0) == 0)
        {
            PlayerPrefs.SetInt("first_open_dingyue", 1);
            
        }
        // Letter minus 'A' gives the page: A gives 0, C gives 2, E gives 4, L gives 11 and O gives
        // 14. These match rows in the style table.
        int Randomhinghlight = (Randoms[Random0]).ToString()[0]-65;
        
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d",(AssetBundle obj)=>
            {
                if(obj != null)
                {
                    // The prefab name comes from sub, for example "Subscription7" when sub is 7,
                    // and the prefab must carry a Subscription7 component.
                    string scene = "Subscription"+sub.ToString();
                    GameObject prefab = obj.LoadAsset<GameObject>(scene);
                    if(prefab != null)
                    {
                        Subscription7 slg = GameObject.Instantiate(prefab).GetComponent<Subscription7>();
                        slg.sub = sub;
                        slg.reason = reason;
                        slg.subAppID = subAppID;
                        slg.isNext = isNext;
                        slg.OnClose = onCloseAction;
                        slg.page = Randomhinghlight;
                        if(Onloaded != null)
                        {
                            Onloaded();
                        }
                    }
                }
            }, null);
    }
    /// <summary>
    /// Analytics fields shared by every event this instance sends. The initializer runs before
    /// Start, so Init can fill it.
    /// </summary>
    Dictionary<string,string> dic = new Dictionary<string,string>();

    /// <summary>
    /// Per-creative style row: the background sprite number and the colour suffixes for the buy and
    /// unlock button sprites.
    /// </summary>
    public class StyleConfig
    {
        public int bg = 1;
        public string buttonColor = "pink";
        public string unlockColor = "pink";
        public StyleConfig(int bg,string buttonColor,string unlockColor)
        {
            this.bg = bg;
            this.buttonColor = buttonColor;
            this.unlockColor = unlockColor;
        }
    }
}
