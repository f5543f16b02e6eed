/*
 * Shows a localized full-screen purchase offer for the first configured in-app product and reports
 * each showing and outcome to analytics. The static Show picks a creative letter from a platform
 * or remote rule list, loads the prefab from an asset bundle, and fills the hidden fields before
 * Unity calls Start. Start then sizes the layout, localizes the labels, picks sprites for the
 * page, sends the impression event and fades the panel in. Buy and restore hand this object's
 * callbacks to the shared purchase service, and OnDisable clears them again. The dic field carries
 * the same analytics parameters into every later event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Subscription9 : MonoBehaviour {
	public CanvasGroup container;
	public Text privacy;
	public Text terms;
	public Text restore;
	public Text unlocktext;
	public Transform block;
	public Transform bg;
	public Transform icon;
	public Transform btnBuy;
	public Transform unlock;
	public Transform btnClose;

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

    [HideInInspector]
    public System.Action<int> OnSuccess;
    public System.Action<string> OnFail;
    public System.Action<bool> OnRestore;
    public System.Action OnClose;
	public System.Action OnScreenShot;

	private string bgResPathDir;
	private bool isPopSet = false;

	void Start () {
		// The close button grows with screen density relative to width, then with panel width over
		// 1000; dpi 300, width 1500 and a 1000-wide panel give 300/1500*1.5*1 = 0.3.
		float scale = (Screen.dpi / Screen.width * 1.5f) * (transform.GetComponent<RectTransform> ().sizeDelta.x/1000);
		btnClose.GetComponent<RectTransform> ().sizeDelta = btnClose.GetComponent<RectTransform> ().sizeDelta * scale;
		// This works out to (100s+35, -100s-35, 100s), so a scale of 0.3 puts the button at (65,
		// -65).
		btnClose.GetComponent<RectTransform> ().anchoredPosition = new Vector3 (1, -1, 1) * 100 * scale - new Vector3 (-35, 35, 0);
		// Fits a 1060 by 600 design inside the panel by taking the smaller ratio; a 2120 by 900
		// panel gives min(2, 1.5) = 1.5.
		float scalex =  transform.GetComponent<RectTransform> ().sizeDelta.x / 1060;
		float scaley =  transform.GetComponent<RectTransform> ().sizeDelta.y / 600;
		bg.localScale = Vector3.one * Mathf.Min(scalex, scaley);




        // Must run before SetDynamicImage, which reads bgResPathDir to build the language-specific
        // sprite paths; it also writes the localized label text.
        bgResPathDir = getDirByLanguage();

       SetDynamicImage();
        Init();
		StartCoroutine (_Show());

		// These wrappers are handed to the purchase service only when the user taps buy or
		// restore.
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

    /// <summary>
    /// Filled once in Init and reused for the get-started, close and success events.
    /// </summary>
    Dictionary<string, string> dic = new Dictionary<string, string>();
	public void Init()
	{
		// Always the first entry in iaps; getDirByLanguage and PurchaseSuccess use the same entry.
		var iapConfig = MainAppUtil.Instance.iaps[0];
		var iapKey = iapConfig.id;
		// Persistent count of showings across sessions, incremented on every Init, so the first
		// showing reports 1.
		int value2 = PlayerPrefs.GetInt("ShowSubscriptionNum", 0);
		value2++;
		PlayerPrefs.SetInt("ShowSubscriptionNum", value2);
		dic["period"] = iapConfig.currencyPrice;
		// Page 11 becomes "L", reversing the letter-to-index step in Show.
		dic["creative"] = ((char)('A' + page)).ToString();
		dic["impression_times"] = value2.ToString();
		dic["iap_id"] = iapKey;
		dic["imp_reason"] = reason;
		if(isNext)
		{
			// Milliseconds since the Unix epoch minus the stored start value, integer-divided to
			// seconds; 125400 ms elapsed reports "125".
			var ts= new System.TimeSpan(System.DateTime.UtcNow.Ticks - new System.DateTime(1970, 1, 1, 0, 0, 0).Ticks);
			var startTime = SQLiteExtension.SQLite.Instance.GetValue<long>("mainapp","home_loading_start_time",0);
			var time = ((long)ts.TotalMilliseconds-startTime)/1000;
			dic["time_spent"] =  string.Format("{0}",time);
		}
		if (subAppID != null) {
			dic["sub_app_id"] = subAppID;
		}
         AnalyticsManager.SendEvent("iap_impression",dic);


		// Removed after sending so the later events that reuse dic carry no stale duration.
		if(isNext)
		{
			dic.Remove("time_spent");
		}

		// Close-button styling is read from the second CloseBtns entry; with no config the
		// prefab's look stays.
		var commonKey = SDKManager.Instance.remoteConfig.GetCommonValue ();
		if (commonKey != null && commonKey.CloseBtns != null && commonKey.CloseBtns.Length >= 2) {
			if (commonKey.CloseBtns [1].closeBtnColor != "") {
				// Expects "r,g,b,a" with each integer in 0..255, such as "255,255,255,128" for
				// alpha about 0.5; a wrong count, a parse failure or an out-of-range part keeps
				// the current color.
				string [] color = commonKey.CloseBtns [1].closeBtnColor.Split (',');
				if (color.Length == 4) {
					int r;
					int g = 0;
					int b = 0;
					int a = 0;
					bool result = int.TryParse (color [0], out r) && int.TryParse (color [1], out g) && 
						int.TryParse (color [2], out b) && int.TryParse (color [3], out a);
					if (result && r>=0 && r<=255 && g>=0 && g<=255 && b>=0 && b<=255 && a>=0 && a<=255) {
						btnClose.GetComponent<Image> ().color = new Color (r / 255f, g / 255f, b / 255f, a / 255f);
					}
				}
			}
			// IsNormal rejects zero, NaN, infinity and subnormal values, so an unset scale of 0
			// leaves the button size alone.
			if (float.IsNormal (commonKey.CloseBtns [1].closeBtnScale)) {
				btnClose.localScale = Vector3.one * commonKey.CloseBtns [1].closeBtnScale;
			}
		}
	}
    void SetDynamicImage()
    {
        // One style per page, indexed by the number from Show; the letters A, C, E, L, O map to
        // indices 0, 2, 4, 11 and 14, so L picks bg5 with a green buy button.
        StyleConfig[] configs = new StyleConfig[]
        {
            new StyleConfig(1, "pink", "pink"),
            new StyleConfig(4, "yellow", "pink"),
            new StyleConfig(2, "green", "pink"),

            new StyleConfig(3, "blue", "blue"),
            new StyleConfig(5, "yellow", "pink"),
            new StyleConfig(1, "pink", "pink"),

            new StyleConfig(3, "blue", "blue"),
            new StyleConfig(4, "green", "pink"),
            new StyleConfig(1, "pink", "pink"),

            new StyleConfig(4, "pink", "pink"),
            new StyleConfig(2, "yellow", "pink"),
            new StyleConfig(5, "green", "pink"),

            new StyleConfig(1, "pink", "pink"),
            new StyleConfig(1, "pink", "pink"),
            new StyleConfig(3, "blue", "blue"),

            new StyleConfig(2, "pink", "pink"),
            new StyleConfig(1, "pink", "pink"),
            new StyleConfig(1, "pink", "pink"),

            new StyleConfig(4, "yellow", "pink"),
        };


        container.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/bg" + configs[page].bg + ".png");
        // Card files are numbered from 1, so page 0 loads card1.png.
        icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/card" + (page + 1) + ".png");

        if (bgResPathDir != null)
        {
            // Buy and unlock art come from the language folder, with color suffixes from the
            // page's style.
            btnBuy.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/" + bgResPathDir + "/getall_" + configs[page].buttonColor + ".png");
            unlock.GetComponent<Image>().sprite = MainAppUtil.LoadSprite("mainappraw/story/7/" + bgResPathDir + "/unlockall_" + configs[page].unlockColor + ".png");
            // Resizes the unlock image to the loaded sprite's pixel size, since the art can differ
            // between language folders.
            unlock.GetComponent<Image>().SetNativeSize();
        }
    }

	/// <summary>
	/// Returns the sprite folder for the device language and, as a side effect, writes the link
	/// labels and the lifetime price text; unlisted languages fall to lan_en and keep the prefab's
	/// link labels.
	/// </summary>
	private string getDirByLanguage()
	{
		var iapConfig = MainAppUtil.Instance.iaps[0];
		var language = Application.systemLanguage;
		string dir;
		switch (language) {
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			dir = "lan_cn";


			privacy.text = "隐私政策";
			terms.text = "使用条款";
			restore.text = "恢复购买";
			unlocktext.text = iapConfig.currencyPrice+"/永久使用";
			unlocktext.fontSize = 22;
			break;
        case SystemLanguage.ChineseTraditional:
            privacy.text = "隱私權政策";
            terms.text = "使用條款";
            restore.text = "恢復購買";
            unlocktext.text = iapConfig.currencyPrice+"/永久使用";
            dir = "lan_traditional";
            // Only the three link labels switch to Unity's built-in LegacyRuntime font; the price
            // label keeps its font.
            Font defaultFont = Resources.GetBuiltinResource<Font>("LegacyRuntime.ttf");
            privacy.font = defaultFont;
            terms.font = defaultFont;
            restore.font = defaultFont;
            break;
		case SystemLanguage.Japanese:
			privacy.text = "プライバシーポリシー";
			terms.text = "利用規約";
			restore.text = "購入の復元";
			unlocktext.text = iapConfig.currencyPrice +"/一生";


			dir = "lan_janpanese";
			break;
		case SystemLanguage.German:
			privacy.text = "Datenschutzrichtlinie";
			terms.text = "Nutzungsbedingungen";
			restore.text = "Kauf wiederherstellen";
			unlocktext.text =  iapConfig.currencyPrice +"/Lebensdauer";
			unlocktext.fontSize = 20;
			dir = "lan_german";
			break;

		case SystemLanguage.Korean:
			privacy.text = "개인정보 처리방침";
			terms.text = "이용약관";
			restore.text = "구매 복원";
			unlocktext.text =  iapConfig.currencyPrice +"/일생";

			dir = "lan_korean";
			break;
		case SystemLanguage.Russian:
			privacy.text = "Политика конфиденциальности";
			terms.text = "Условия использования";
			restore.text = "Восстановить покупку";
			unlocktext.text = iapConfig.currencyPrice +"/Продолжительность жизни";
			unlocktext.fontSize = 20;

			dir = "lan_russian";
			break;
		case SystemLanguage.Spanish:
			privacy.text = "Política de privacidad";
			terms.text = "Términos de Uso";
			restore.text = "Restaurar compra";
			unlocktext.text =  iapConfig.currencyPrice +"/Toda la vida";
			unlocktext.fontSize = 20;

			dir = "lan_spanish";
			break;
		case SystemLanguage.Arabic:
			// Arabic strings pass through ArabicFixer.Fix before assignment, and the price is kept
			// outside the fixed text.
			privacy.text = ArabicSupport.ArabicFixer.Fix("سياسة الخصوصية");
			terms.text = ArabicSupport.ArabicFixer.Fix("شروط الاستخدام");
			restore.text = ArabicSupport.ArabicFixer.Fix("استعادة الشراء");
			privacy.fontStyle = FontStyle.Bold;
			terms.fontStyle = FontStyle.Bold;
			restore.fontStyle = FontStyle.Bold;
			unlocktext.text = iapConfig.currencyPrice +"/ "+ArabicSupport.ArabicFixer.Fix("حياة");
			unlocktext.fontSize = 19;


			dir = "lan_arabic";
			break;
		case SystemLanguage.French:
			privacy.text = "Politique de confidentialité";
			terms.text = "Conditions d'utilisation";
			restore.text = "Restaurer l'achat";
			unlocktext.text = iapConfig.currencyPrice +"/Durée de vie";

			dir = "lan_french";
			break;
		case SystemLanguage.Italian:
			privacy.text = "Informativa sulla privacy";
			terms.text = "Termini di Utilizzo";
			restore.text = "Ripristina Acquisto";
			unlocktext.text =iapConfig.currencyPrice +"/Tutta la vita";
			unlocktext.fontSize = 27;

			dir = "lan_italian";
			break;
		case SystemLanguage.Portuguese:
			privacy.text = "Política de Privacidade";
			terms.text = "Termos de Uso";
			restore.text = "Restaurar Compra";
			unlocktext.text = iapConfig.currencyPrice +"/Vida";
			unlocktext.fontSize = 22;

			dir = "lan_portuguese";
			break;
		case SystemLanguage.Turkish:
			privacy.text = "Gizlilik Politikası";
			terms.text = "Kullanım Şartları";
			restore.text = "Satın Alma İşlemini Geri Yükle";
			unlocktext.text = iapConfig.currencyPrice +"/Ömür";
			unlocktext.fontSize = 19;

			dir = "lan_turkish";
			break;
		case SystemLanguage.Vietnamese:
			privacy.text = "Chính sách bảo mật";
			terms.text = "Điều khoản sử dụng";
			restore.text = "Khôi phục mua hàng";
			unlocktext.text = iapConfig.currencyPrice +"/Cả đời";
			unlocktext.fontSize = 24;

			dir = "lan_vietnamese";
			break;

		default:
			dir = "lan_en";
			unlocktext.text = iapConfig .currencyPrice+"/Lifetime";
			unlocktext.fontSize =22;
			break;
		}
		return dir;
	}
    
	/// <summary>
	/// Every close in this class goes through here: the close button, purchase success and restore
	/// success.
	/// </summary>
	public virtual void Close()
	{
		StartCoroutine(_Close());
	}

	IEnumerator _Close(){
		// The blocker stops further input while the panel closes.
		block.gameObject.SetActive(true);
		// Waiting to the end of the frame lets OnClickClose, which calls Close before opening
		// IapSet, set isPopSet before it is read below.
		yield return new WaitForEndOfFrame();
		// OnClose is skipped only when isNext is set, iapType is 3 and IapSet was opened, since
		// IapSet.Show received the same callback.
		if (!isNext || MainAppUtil.Instance.iapType != 3 || !isPopSet) {
			if (OnClose != null) {
				OnClose ();
			}
		}
		yield return new WaitForSeconds(0.1f);
		Util.PlaySoundName("popup close");
        yield return container.DOFade(0, 0.6f);
		block.gameObject.SetActive(false);
		// Destroying the object disables it, so OnDisable clears the purchase callbacks.
		Destroy(this.gameObject);
	}

	IEnumerator _Show(){
		// Saves the blocker's earlier state so the show animation leaves it as it found it.
		var isblock = block.gameObject.activeSelf;
		block.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		Util.PlaySoundName("Window pop up");
		yield return container.DOFade(1, 0.6f);
		block.gameObject.SetActive(isblock);
	}

    public void OnClickBuy()
	{
		Util.PlaySoundName("Button");
		// Offline taps show an alert and leave the button usable.
		if (!InterfaceManager.netAvailable) 
		{ 
			MainAppUtil.Instance.ShowAlert (AlertController.AlertType.NoInternet);
			return;
		}
		// Button stays disabled and the blocker with its spinner visible until PurchaseFail
		// restores them or success closes the panel.
		btnBuy.GetComponent<Button>().enabled = false;
		block.gameObject.SetActive(true);
		block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
			AnalyticsManager.SendEvent("iap_get_started",dic);
            // Assigning replaces any listener already on the shared service instead of adding to
            // it.
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuyIap(0);
        }
        else {
            // Uses the same failure path so the button and blocker are restored.
            PurchaseFail("Subscription not init");
        }
	}
	public void OnClickClose()
	{
		Util.PlaySoundName("Hint");
		AnalyticsManager.SendEvent("iap_close", dic);
		 // Close starts first, so its coroutine reaches the end of the frame only after isPopSet
		 // below is set.
		 Close ();
		if (!isNext || MainAppUtil.Instance.iapType == 3) {
			// Opens IapSet only when the reason is not click_locked_unlock_all and no IapSet clone
			// is already in the scene, passing OnClose along.
			if (reason != "click_locked_unlock_all" && GameObject.Find ("IapSet(Clone)") == null) {
				isPopSet = true;
				IapSet.Show (reason, this.OnClose, false, subAppID);
			}
		}
		return;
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
		if(!InterfaceManager.netAvailable)
		{
			MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
			return;
		}
		// Mirrors OnClickBuy: the restore button stays disabled and the blocker visible until
		// Restore decides.
		restore.GetComponent<Button>().enabled = false;
		block.gameObject.SetActive(true);
		block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = OnRestore;
            MainAppUtil.Instance.inAppPurchase.Restore();
        }
        else {
            // Without an initialized service the restore counts as failed at once.
            Restore(false);
        }
	}

    /// <summary>
    /// Marks the user subscribed, reports success, closes the panel, then removes a SceneLock
    /// overlay if one is open.
    /// </summary>
    void PurchaseSuccess()
    {
        Debug.Log("Subscription PurchaseSuccess");
        MainAppUtil.Instance.isSubscription = true;
        MainAppUtil.Instance.iaps[0].isIaped = true;
        AnalyticsManager.SetUserProperty("subscriber", "yes");
        MainAppUtil.Instance.SubscriptChange();
        AnalyticsManager.SendEvent("iap_success", dic);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();

        // The lock is found by its clone name; its tween is killed before it is destroyed, and
        // GameUI, if present, refreshes its subscription state.
        SceneLock sceneLock = GameObject.Find("SceneLock(Clone)")?.GetComponent<SceneLock>();
        if (sceneLock != null && MainAppUtil.Instance.isSubscription)
        {
            if (sceneLock.content != null){
                sceneLock.content.DOKill();
            }
            if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
            {
                GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription();
            }
            Destroy(sceneLock.gameObject);
        }
    }
    /// <summary>
    /// Re-enables buy, hides the blocker and spinner, then shows a failure dialog in Chinese or
    /// English only.
    /// </summary>
    void PurchaseFail(string reason)
    {
        Debug.Log("Subscription PurchaseFail,reason:"+ reason);
        btnBuy.GetComponent<Button>().enabled = true;
        block.gameObject.SetActive (false);
        block.Find ("ani").gameObject.SetActive (false);
        if (MainAppUtil.Instance.IsChinese)
        {
            InterfaceManager.popAlertDialog("购买失败。");
        }
        else{
            InterfaceManager.popAlertDialog("Purchases Fail.");
        }
    }
    /// <summary>
    /// A restore counts only when the service reports true and isSubscription is set after
    /// UpdateSubscription; every other case falls through to the failure UI below.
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
    /// Clears all three callbacks on the shared purchase service so a result arriving later finds
    /// no handler from this panel.
    /// </summary>
    void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

	/// <summary>
	/// Art choices for one page: the background number and the color suffixes for the buy and
	/// unlock sprites.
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

	/// <summary>
	/// Static entry point; sub selects the prefab named Subscription plus sub, and the panel
	/// appears only after the asset bundle loads.
	/// </summary>
	public static void Show(int sub, string reason="unknown", System.Action onCloseAction =null, bool isNext = false, string subAppID = null, System.Action Onloaded = null)
	{
		// Outside iOS the default allows only O, which is page 14.
		string RandomRules = "O";
		if(Application.platform==RuntimePlatform.IPhonePlayer)
		{
			RandomRules = "A,C,E,L,O";
		}
		var commonKey1 = SDKManager.Instance.remoteConfig.GetCommonValue1 ();
		// A remote list is adopted only if every comma-separated entry is one letter from A, C, E,
		// L, O; "A,L" is accepted, while "A,B" or "AC" keeps the default, because illegal stays
		// true only in the accepted case.
		if (commonKey1 != null && !string.IsNullOrEmpty (commonKey1.subscription_random)) {
			string placeStr = "A,C,E,L,O";
			string[] perStr = commonKey1.subscription_random.Split (',');
			bool illegal = true;
			if (perStr.Length >= 1) {
				for (int i = 0; i < perStr.Length; i++) {
					if (perStr [i].Length != 1 || placeStr.IndexOf(perStr[i]) <0) {
						illegal = false;
						break;
					}
				}
			} else {
				illegal = false;
			}
			if (illegal) {
				RandomRules = commonKey1.subscription_random;
			}
		}

		var RandomRulesArray = RandomRules.Split (',');
		var resultIndex = Random.Range (0, RandomRulesArray.Length);
		// With two or more rules the draw repeats until it differs from the last stored index, so
		// one position is not shown twice in a row; a single rule is always reused.
		var preIndex = PlayerPrefs.GetInt ("IAP_LAST_BG_INDEX", -1);
		while(preIndex == resultIndex && RandomRulesArray.Length>1)
		{
			resultIndex = Random.Range (0, RandomRulesArray.Length);
		}
		PlayerPrefs.SetInt ("IAP_LAST_BG_INDEX", resultIndex);
		// Letter code minus 65, the code of 'A': "L" gives 76 - 65 = 11.
		var creative = ((int)RandomRulesArray [resultIndex] [0]) - 65;

		AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_subscription.unity3d", (AssetBundle obj) => {
			if (obj != null)
			{
				string name = "Subscription" + sub;
				GameObject prefab = obj.LoadAsset<GameObject>(name);
				if (prefab != null)
				{
					// Fields are set right after Instantiate and before Start runs on this object,
					// so Start and Init see them; the drawn number goes into page.
					var iap = GameObject.Instantiate (prefab).GetComponent<Subscription9> ();
					iap.sub = sub;
					iap.reason = reason;
					iap.subAppID = subAppID;
					iap.isNext = isNext;
					iap.OnClose = onCloseAction;
					iap.page = creative;
					// Onloaded fires only when the prefab was found and instantiated; a missing
					// bundle or prefab shows nothing and calls neither callback.
					if (Onloaded != null) {
						Onloaded ();
					}
				}
			}
		});
	}
}
