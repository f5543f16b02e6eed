/*
 * Acts as a persistent app-wide hub that holds purchase configuration and state, shows bundled
 * popups and lock badges, paces ads and rating prompts, and switches between sub-apps. The first
 * access to Instance creates a host GameObject. Adding the component runs Awake, which fills the
 * subscription and IAP lists and detects the language; Init then builds the DetailConfig and the
 * InAppPurchase component. UpdateSubscription copies purchase state from InAppPurchase into
 * isSubscription and into each IapConfig.isIaped, and the lock, popup and ad methods read those
 * flags. Most UI work loads an asset bundle through AssetBundleManager and acts in its callback,
 * so results appear asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class MainAppUtil : MonoBehaviour {
    public string PrivacyURL = "https://www.privacypolicygenerator.info/live.php?token=YOUR_PRIVACY_POLICY_TOKEN";
    public static string TermsURL = "https://www.apple.com/legal/internet-services/itunes/dev/stdeula/";
    public static string ContactURL = "https://www.welvato.com/contact";

    /// <summary>
    /// Assigned only by the Instance getter in this class.
    /// </summary>
    private static MainAppUtil m_Instance;

    /// <summary>
    /// Index into subscriptions of the plan in use; GetRemoteSubscription moves it to the entry
    /// whose id matches the remote config.
    /// </summary>
    public int subscriptionIndex = 0;

    public List<SubscriptionConfig> subscriptions = new List<SubscriptionConfig>();
    public List<IapConfig> iaps = new List<IapConfig>();
    public int iapType = 1;

    /// <summary>
    /// Latch so the remote subscription choice is applied at most once; it is set only when a
    /// non-empty remote id arrives while initSubscription is true.
    /// </summary>
    public bool getRemoteSubscription = false;

    public bool IsChinese = false;

    /// <summary>
    /// Starts true, and Awake clears it on every platform other than Android.
    /// </summary>
    public bool safeMode = true;


    public Font m_ChineseFont;

    public InAppPurchase inAppPurchase;

    /// <summary>
    /// True for an active subscription or for owning iaps[0], as computed by UpdateSubscription;
    /// the lock, ad-pacing and button methods all read it.
    /// </summary>
    public bool isSubscription = false;
    /// <summary>
    /// Gate for GetRemoteSubscription and UpdateSubscription: both do nothing while it is false.
    /// </summary>
    public bool initSubscription = false;
    public DetailConfig detailConfig = new DetailConfig();

    public event Action SubScriptionSuccess;
    public event Action BuyPinchPersonIAPSuccess;
    public event Action BuyPinchPersonIAPFail;
    public event Action OnOpenPinchPersonUI;
    public event Action OnClosePinchPersonUI;

    /// <summary>
    /// Lazily creates the host object. AddComponent runs Awake at once, so the lists and language
    /// are set before Init creates DetailConfig and the purchase component.
    /// </summary>
    public static MainAppUtil Instance {
        get {
            if (m_Instance == null) {
                GameObject goInstance = new GameObject();
                goInstance.name = "MainAppUtil";
                m_Instance = goInstance.AddComponent<MainAppUtil>();
                m_Instance.Init();
            }
            return m_Instance;
        }
    }

    public Language Language {
        get {
            if (!IsChinese) {
                return global::Language.English;
            }
            return global::Language.Chinese;
        }
    }

    /// <summary>
    /// DontDestroyOnLoad keeps the hub and its state across scene loads. Non-Android builds get one
    /// subscription plan, and Android gets two plans whose ids depend on AppConst.DebugMode.
    /// </summary>
    private void Awake(){
        DontDestroyOnLoad(gameObject);
        if (Application.platform != RuntimePlatform.Android) {
            safeMode = false;
            subscriptions.Add(new SubscriptionConfig("princess.life.daycare.games.weekly.4.99", "weekly", 4.99f, 3, "day"));
        } else {
            if (AppConst.DebugMode) {
                subscriptions.Add(new SubscriptionConfig("com.eltelor.app110.weekly.2.99", "weekly", 2.99f, 3, "day"));
                subscriptions.Add(new SubscriptionConfig("com.eltelor.app110.weekly.1.99.3days", "weekly", 1.99f, 3, "day"));
            } else {
                subscriptions.Add(new SubscriptionConfig("princess.life.daycare.games.weekly.2.99", "weekly", 2.99f, 3, "day"));
                subscriptions.Add(new SubscriptionConfig("princess.life.daycare.games.weekly.1.99.3days", "weekly", 1.99f, 3, "day"));
            }
        }

        // In the editor the platform choice is discarded and replaced by the two debug plans.
        if(Application.isEditor) {
            subscriptions.Clear();
            subscriptions.Add(new SubscriptionConfig("com.eltelor.app110.weekly.2.99", "weekly", 2.99f, 3, "day"));
            subscriptions.Add(new SubscriptionConfig("com.eltelor.app110.weekly.1.99.3days", "weekly", 1.99f, 3, "day"));
        }
        InitIap();
        // Any Chinese system-language variant switches Language to Chinese and starts an async
        // font load; m_ChineseFont stays null until that callback runs and finds the asset.
        string systemLanguage = Application.systemLanguage.ToString();
        if (systemLanguage == "ChineseSimplified" || systemLanguage == "ChineseTraditional" || systemLanguage == "Chinese") {
            IsChinese = true;
            AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_chinesefont.unity3d", (bundleObj) => {
                if (bundleObj != null) {
                    m_ChineseFont = bundleObj.LoadAsset<Font>("chineseFont");
                }
            });
        }

        // Runs after detection, so the editor always reports English even when the font load was
        // already started.
        if (Application.isEditor) {
            IsChinese = false;
        }
    }

    /// <summary>
    /// Builds 58 entries in a fixed order: index 0 is the all-content item priced $59.99, indices 1
    /// to 53 get suffixes .1 to .53, and indices 54 to 57 are outfit items .1 to .4, all prefixed
    /// with Application.identifier. UpdateSubscription passes each list index to IsIapSubscribed,
    /// so reordering changes which purchase each entry reflects.
    /// </summary>
    private void InitIap() {
        iaps.Add(new IapConfig(Application.identifier + ".all.content.59.99"));
        iaps[0].currencyPrice = "$59.99";
        for (int i = 0; i < 53; i++) {
            iaps.Add(new IapConfig(Application.identifier + ".2.99." + (i+1)));
        }
        for (int i = 0; i < 4; i++) {
            iaps.Add(new IapConfig(Application.identifier + ".outfit.character.2.99." + (i + 1)));
        }
    }

    /// <summary>
    /// Resetting CheckUpdate to 0 lets CheckUpdate show the upgrade alert again after each creation
    /// of the hub.
    /// </summary>
    private void Init(){
        detailConfig.Init();
        AddPurchase();
        PlayerPrefs.SetInt("CheckUpdate", 0);
    }

    public static void CreateStoryPage(Action callback,string reason) {
        GameObject es = GameObject.Find("EventSystem");
        if(es != null) {
            es.SetActive(false);
        }
    }

    /// <summary>
    /// Returns early while an object named [Alert] is in the scene. The loaded instance gets that
    /// name, so later calls find it and stop.
    /// </summary>
    public void ShowAlert(AlertController.AlertType type, Action<int> callback = null) {
        if (GameObject.Find("[Alert]")) return;
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_alerts.unity3d", (bundleObj) => {
            if (bundleObj != null) {
                //load asset form bundle
                GameObject go = bundleObj.LoadAsset<GameObject>("Alert");
                if (go != null) {
                    GameObject inst = Instantiate(go);
                    inst.name = "[Alert]";
                    inst.transform.localPosition = Vector3.zero;
                    inst.transform.localScale = Vector3.one;
                    inst.GetComponent<AlertController>().type = type;
                    inst.GetComponent<AlertController>().callback = callback;
                }
            }
        });
    }

    /// <summary>
    /// Does nothing once applied, or until initSubscription is true and the remote config supplies
    /// a non-empty id. If the id matches no entry, subscriptionIndex keeps its value but the latch
    /// is still set, so later calls do not retry. Example: a remote id equal to subscriptions[1].id
    /// sets the index to 1 before SetCurrency runs.
    /// </summary>
    public void GetRemoteSubscription(){
        if(!getRemoteSubscription) {
            string remoteSubID = "";
            RemoteConfigManager.subscription_remote remoteData = SDKManager.Instance.remoteConfig.GetRemoteSubscription();
            if(remoteData != null) {
                remoteSubID = remoteData.subscription_id;
            }
            if (!string.IsNullOrEmpty(remoteSubID) && initSubscription) {
                getRemoteSubscription = true;
                for (int i = 0; i < subscriptions.Count; i++) {
                    if (remoteSubID == subscriptions[i].id) {
                        subscriptionIndex = i;
                    }
                }
                inAppPurchase.SetCurrency();
            }
        }
    }

    /// <summary>
    /// BuySubscription, BuyIap, UpdateSubscription and GetRemoteSubscription all go through the
    /// component stored here, so it must exist before they run; Init creates it on first Instance
    /// access.
    /// </summary>
    public void AddPurchase(){
        GameObject go = new GameObject();
        go.name = "InAppPurchase";
        inAppPurchase = go.AddComponent<InAppPurchase>();
    }

    public void BuySubscription(){
        inAppPurchase.BuySubscription();
    }

    public void BuyIap(int index){
        inAppPurchase.BuyIap(index);
    }

    /// <summary>
    /// Refreshes the flags from InAppPurchase, but only after initSubscription is set. Owning
    /// iaps[0], the all-content item, counts as a subscription: it forces isSubscription to true
    /// and sends the subscriber property again as yes.
    /// </summary>
    public void UpdateSubscription() {
        if (initSubscription) {
            isSubscription = inAppPurchase.IsSubscribedTo();
            AnalyticsManager.SetUserProperty("subscriber", isSubscription ? "yes" : "no");
            Debug.Log("IsSubscription " + isSubscription);
            for (int i = 0; i < iaps.Count; i++) {
                iaps[i].isIaped = inAppPurchase.IsIapSubscribed(i);
                if (i == 0 && iaps[0].isIaped) {
                    isSubscription = iaps[0].isIaped;
                    AnalyticsManager.SetUserProperty("subscriber", isSubscription ? "yes" : "no");
                }
                Debug.Log("IsIapSubscript " + iaps[i].id + ":" + iaps[i].isIaped);
            }
        }
    }

    /// <summary>
    /// Hides [MoreGameButton] for subscribers or owners of iaps[0] and shows it otherwise.
    /// GameObject.Find returns only active objects, so this reaches the button only while it is
    /// visible.
    /// </summary>
    public void SubscriptChange() {
        if(GameObject.Find("[MoreGameButton]") != null) {
            GameObject.Find("[MoreGameButton]").SetActive(!isSubscription && !iaps[0].isIaped);
        }
    }

    /// <summary>
    /// Instantiates the named prefab from the bundle at the origin and passes the instance to
    /// callback. When the bundle or asset is missing nothing is created and callback is not called.
    /// </summary>
    public void ShowPopup(string bundleUrl, string name, Action<GameObject> callback = null) {
        AssetBundleManager.Instance.LoadAsset(bundleUrl, (bundleObj) => {
            if (bundleObj != null) {
                //load asset form bundle
                GameObject go = bundleObj.LoadAsset<GameObject>(name);
                if (go != null) {
                    GameObject inst = Instantiate(go);
                    inst.transform.localPosition = Vector3.zero;
                    if(callback!= null) {
                        callback(inst);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Looks in persistentDataPath first and falls back to streamingAssetsPath, so a downloaded
    /// file wins over a shipped one with the same relative path; returns null when neither exists.
    /// The 2x2 texture is a placeholder that LoadImage resizes to the image. readOnly is passed as
    /// LoadImage's markNonReadable, and the sprite covers the whole texture with a centred pivot.
    /// </summary>
    public static Sprite LoadSprite(string path, bool readOnly = true) {
        string filePath = Application.persistentDataPath + "/" + path;
        if (!File.Exists(filePath)) {
            filePath = Application.streamingAssetsPath + "/" + path;
        }
        if (File.Exists(filePath)) {
            byte[] fileData = File.ReadAllBytes(filePath);
            
            Texture2D tex = new Texture2D(2, 2, TextureFormat.ARGB32, false, true);
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.LoadImage(fileData, readOnly);
            return Sprite.Create( tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f) );
        }
        return null;
    }

    public void BackToMainApp(){
        EnterApp("mainapp", "mainapp/mainapp_mainpage.unity3d", "MainApp_MainPage", -1);
    }

    /// <summary>
    /// Stores the target under the nextApp keys in PlayerPrefs so it outlives the scene change,
    /// then loads MainApp_LoadingPage once its bundle has loaded. If that bundle fails, the keys
    /// are written but the scene does not change.
    /// </summary>
    public void EnterApp(string appId, string bundleUrl, string sceneName, int version) {
        PlayerPrefs.SetString("nextApp", appId);
        PlayerPrefs.SetString("nextAppBundleName", bundleUrl);
        PlayerPrefs.SetString("nextAppSceneName", sceneName);
        PlayerPrefs.SetInt("nextAppVersion", version);
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_loadingpage.unity3d", (bundleObj) => {
            if (bundleObj != null) {
                SceneManager.LoadScene("MainApp_LoadingPage");
            }
        });
    }

    /// <summary>
    /// Names the instance [loadingMask] so that DestoryloadingMask can find it by name.
    /// </summary>
    public void loadingMask(){
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_loadingmask.unity3d", (bundleObj) => {
            if (bundleObj != null) {
                //load asset form bundle
                GameObject go = bundleObj.LoadAsset<GameObject>("loadingMask");
                if (go != null) {
                    GameObject inst = Instantiate(go);
                   inst.name = "[loadingMask]";
                }
            }
        });
    }

    public void DestoryloadingMask(){
        StartCoroutine(DelayDestoryloadingMask());
    }

    /// <summary>
    /// The lookup runs after a 0.1 s wait; if no mask exists by then, nothing is destroyed.
    /// </summary>
    IEnumerator DelayDestoryloadingMask(){
        yield return new WaitForSeconds(0.1f);
        if (GameObject.Find("[loadingMask]")){
            Destroy(GameObject.Find("[loadingMask]").gameObject);
        }
    }


    /// <summary>
    /// Runs callback after time seconds (1 by default) on this persistent hub's coroutine, so it
    /// still fires after scene loads; a null callback throws when the wait ends.
    /// </summary>
    public void DelayCallback(Action callback, float time = 1f){
        StartCoroutine(DelayDoCallback(callback, time));
    }

    IEnumerator DelayDoCallback(Action callback, float time){
        yield return new WaitForSeconds(time);
        callback();
    }


    /// <summary>
    /// An item is locked until UnLockAds stores true for its key in the mainapp table. The default
    /// of false means an unknown key reads as locked.
    /// </summary>
    public bool IsLock(string key){
        return !SQLiteExtension.SQLite.Instance.GetValue("mainapp", key, false);
    }

    //sub锁
    public void AddSubscripLock(Transform parent, Action callback = null) {
        if (isSubscription) {
            if (callback != null) {
                callback();
            }
        } else {
            AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_itemlocked.unity3d", (bundleObj) => {
                if (bundleObj != null) {
                    GameObject go = bundleObj.LoadAsset<GameObject>("ItemSubscripLock");
                    if (go != null) {
                        GameObject inst = Instantiate(go);
                        inst.name = "ItemSubscripLock";
                        inst.transform.SetParent(parent);
                        inst.transform.localScale = Vector3.one * 0.5f;
                        inst.transform.localPosition = Vector3.zero;
                    }
                }
                if (callback != null) {
                    callback();
                }
            }, () => {
                if (callback != null) {
                    callback();
                }
            });
        }
    }

    //ads锁
    public void AddAdsLock(Transform parent, string key, Action callback = null) {
        if (isSubscription || !IsLock(key)) {
            if (callback != null) {
                callback();
            }
        } else {
            AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_itemlocked.unity3d", (bundleObj) => {
                if (bundleObj != null) {
                    GameObject go = bundleObj.LoadAsset<GameObject>("ItemAdsLock");
                    if (go != null) {
                        GameObject inst = Instantiate(go);
                        inst.name = "ItemAdsLock";
                        inst.transform.SetParent(parent);
                        inst.transform.localScale = Vector3.one * 0.5f;
                        inst.transform.localPosition = Vector3.zero;
                    }
                }
                if (callback != null) {
                    callback();
                }
            }, () => {
                if (callback != null) {
                    callback();
                }
            });
        }
    }

    /// <summary>
    /// Shows a rewarded ad. On success it stores the key as unlocked, sends ads_unlock with button
    /// set to eventValue (the key when empty), and plays particles under parent that are destroyed
    /// after one second. On failure it shows a localized failure dialog. callback gets the ad
    /// result either way, and this method does not remove any lock badge.
    /// </summary>
    public void UnLockAds(Transform parent, string key, Action<bool> callback = null, string eventValue = "") {
        Debug.Log("LockTest: In AdsLock Unlock");
        if (string.IsNullOrEmpty(eventValue)) {
            eventValue = key;
        }
        SDKManager.Instance.ShowAds(ApplovinManager.AdsType.REWARD, "unlock_item", (ret) => {
            if (ret) {
                SQLiteExtension.SQLite.Instance.SetValue("mainapp", key, true);
                Debug.Log("LockTest: Start AdsLock Unlock");
                string eventName = "ads_unlock";
                Dictionary<string, string> paras = new Dictionary<string, string>();
                paras.Add("button", eventValue);
                AnalyticsManager.SendEvent(eventName, paras, false);
                AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_itemlocked.unity3d", (bundleObj) => {
                    if (bundleObj != null) {
                        GameObject go = bundleObj.LoadAsset<GameObject>("ItemLockedParticles");
                        if (go != null) {
                            GameObject inst = Instantiate(go);
                            Util.PlaySoundName("Shiny");
                            inst.transform.SetParent(parent);
                            inst.transform.localScale = Vector3.one;
					        inst.transform.localPosition = Vector3.zero;
                            StartCoroutine(DelayDestoryParticle(inst));
                        }
                    }
                });

            } else {
                string systemLanguage = Application.systemLanguage.ToString();
                if (systemLanguage == "ChineseSimplified" || systemLanguage == "ChineseTraditional" || systemLanguage == "Chinese") {
                    InterfaceManager.popAlertDialog("广告加载失败，请稍后再试。");
                } else {
                    InterfaceManager.popAlertDialog("Ad failed to load, please try again later.");
                }
            }
            if(callback != null) {
                callback(ret);
            }
        });
    }

    IEnumerator DelayDestoryParticle(GameObject particle){
        yield return new WaitForSeconds(1f);
        Destroy(particle);
    }

    /// <summary>
    /// Runs only while the CheckUpdate flag is 0, and Init resets that flag each time the hub is
    /// created. On Android the flag is set after the async check whatever its result. On other
    /// platforms it is set only when an update is reported, so a negative result lets the next call
    /// check again.
    /// </summary>
    public void CheckUpdate() {
        if(PlayerPrefs.GetInt("CheckUpdate",0) == 0) {
            if (Application.platform == RuntimePlatform.Android) {
                SDKManager.Instance.CheckVersion((flag) => {
                    PlayerPrefs.SetInt("CheckUpdate", 1);
                    if (flag) {
                        ShowAlert(AlertController.AlertType.Upgrade);
                    }
                });
            } else {
                if (InterfaceManager.getUpdateStatus()) {
                    PlayerPrefs.SetInt("CheckUpdate", 1);
                    ShowAlert(AlertController.AlertType.Upgrade);
                }
            }

        }
    }

    /// <summary>
    /// Counts operations in OperateTimes, and the third call only triggers the system rating
    /// prompt. For non-subscribers every tenth call bumps show_ads_times; the bump that makes it 3
    /// opens the subscription UI and every other tenth call shows an interstitial. Example: calls
    /// 10 and 20 show ads, call 30 opens the subscription UI, and calls 40 onward show ads again.
    /// </summary>
    public void CheckRateUs() {
        int rateusTimes = PlayerPrefs.GetInt("OperateTimes", 0);
        rateusTimes++;
        PlayerPrefs.SetInt("OperateTimes", rateusTimes);
        if (rateusTimes == 3) {
            AnalyticsManager.SendEvent("system_rate_us");
            Debug.Log("system rateus");
            StartCoroutine(ShowSysRateus());
            return;
        }
        if (!isSubscription && rateusTimes % 10 == 0) {
            PlayerPrefs.SetInt("show_ads_times", PlayerPrefs.GetInt("show_ads_times", 0) + 1);
            if (PlayerPrefs.GetInt("show_ads_times", 0) == 3) {
                Subscription.OpenUI("third_ads_show", () => {
                    // If isSubscription is true when this callback runs, every object tagged
                    // SubscripLock or AdsLock is destroyed so the locked items open at once.
                    if (Instance.isSubscription) {
                        GameObject[] subscripObjs = GameObject.FindGameObjectsWithTag("SubscripLock");
                        GameObject[] adsObjs = GameObject.FindGameObjectsWithTag("AdsLock");
                        for (int i = 0; i < subscripObjs.Length; i++) {
                            Destroy(subscripObjs[i]);
                        }
                        for (int i = 0; i < adsObjs.Length; i++) {
                            Destroy(adsObjs[i]);
                        }
                    }

                });
            } else {
                SDKManager.Instance.ShowAds(ApplovinManager.AdsType.INTERSTITIAL, "subapp_middle");
            }
        }
    }

    private IEnumerator ShowSysRateus() {
        InterfaceManager.autoRateUs();
        yield return new WaitForEndOfFrame();
    }

    public void ShowRateus(Action<int> callback = null) {
        ShowPopup("mainapp/mainapp_rateus.unity3d", "LikeGamePopController", (obj) => {
            obj.GetComponent<LikeGameController>().closeBack = callback;
        });
    }

    /// <summary>
    /// Counts calls in InterstitialTimes and skips only the third, which reports false to callback.
    /// Example: calls 1 and 2 show ads, call 3 is skipped, and call 4 and later show ads.
    /// </summary>
    public void ShowInterstitial(string reason, Action<bool> callback = null) {
        int times = PlayerPrefs.GetInt("InterstitialTimes", 0);
        times++;
        PlayerPrefs.SetInt("InterstitialTimes", times);
        if (times != 3) {
            SDKManager.Instance.ShowAds(ApplovinManager.AdsType.INTERSTITIAL, reason, callback);
        } else if (callback != null) {
            callback(false);
        }
    }


    /// <summary>
    /// Queues sub-apps from six fixed appList indices, skipping the current app and closed entries,
    /// so appList needs at least 35 entries. The first pass adds apps never installed (stored
    /// version 0). The second adds installed apps whose stored version is below the config version,
    /// so fresh installs come before updates. Example: stored 2 and config 3 queues an update,
    /// while stored 3 is skipped.
    /// </summary>
    public void StartBackgroundDownload() {
        // Replaces room with level in the stored id before comparing it with appList names.
        string curApp = PlayerPrefs.GetString("sub_app_id", "").Replace("room", "level");
        List<HotUpdateAndDownload.SubAppConfig> downloadList = new List<HotUpdateAndDownload.SubAppConfig>();
        int[] downloadOrder = new int[6] { 34, 17, 2, 33, 14, 32 };
        for (int i = 0; i < downloadOrder.Length; i++) {
            var j = downloadOrder[i];
            if (detailConfig.appList[j].name != curApp) {
                if (detailConfig.appList[j].isOpen) {
                    int version = PlayerPrefs.GetInt("install_app_" + detailConfig.appList[j].name, 0);
                    if (version == 0) {
                        downloadList.Add(new HotUpdateAndDownload.SubAppConfig(detailConfig.appList[j].name, detailConfig.appList[j].version));
                    }
                }
            }
        }
        for (int i = 0; i < downloadOrder.Length; i++) {
            var j = downloadOrder[i];
            if (detailConfig.appList[j].name != curApp) {
                if (detailConfig.appList[j].isOpen) {
                    int version = PlayerPrefs.GetInt("install_app_" + detailConfig.appList[j].name, 0);
                    if (version != 0 && version < detailConfig.appList[j].version) {
                        downloadList.Add(new HotUpdateAndDownload.SubAppConfig(detailConfig.appList[j].name, detailConfig.appList[j].version));
                    }
                }
            }
        }
        if (downloadList.Count > 0) {
            for (int i = 0; i < downloadList.Count; i++) {
                Debug.Log("download--------App:" + i + " " + downloadList[i]._ProjectName + " Version:" + downloadList[i]._Version);
            }
            HotUpdateAndDownload.Instance.BackDownloadSonApp(downloadList, 2);
        } else {
            Debug.Log("download--------None");
        }
    }

    /// <summary>
    /// Builds a slash-separated path from the root down to the parent, leaving out the transform's
    /// own name. Example: Button under Canvas/Panel yields Canvas/Panel, and a root transform
    /// yields an empty string.
    /// </summary>
    public static string GetFullPath(Transform tran) {
        string s = "";
        while (tran.parent != null) {
            if (String.IsNullOrEmpty(s)) {
                s = tran.parent.name;
            } else {
                s = tran.parent.name + "/" + s;
            }
            tran = tran.parent;
        }
        return s;
    }

	public void Temp() { }

    /// <summary>
    /// These raisers call the matching event, and the ?. call skips it when no handler is attached.
    /// </summary>
    public void OnEvent_SubScriptionSuccess() {
        SubScriptionSuccess?.Invoke();
    }

    public void OnEvent_BuyPinchPersonIAPSuccess() {
        BuyPinchPersonIAPSuccess?.Invoke();
    }

    public void OnEvent_BuyPinchPersonIAPFail() {
        BuyPinchPersonIAPFail?.Invoke();
    }

    public void OnEvent_OnOpenPinchPersonUI() {
        OnOpenPinchPersonUI?.Invoke();
    }

    public void OnEvent_OnClosePinchPersonUI() {
        OnClosePinchPersonUI?.Invoke();
    }

    /// <summary>
    /// currencyPrice is built once in the constructor from currency and price, so 4.99f gives
    /// $4.99; later changes to price or currency do not update it.
    /// </summary>
    public class SubscriptionConfig{
        public string id = "";
        public string period = "";
        public float price = 0f;
        public string currency = "$";
        public string currencyPrice = "";
        public int freeTime = 3;
        public string freePeriod = "day";
        public SubscriptionConfig(string id, string period, float price, int freeTime = 3, string freePeriod = "day"){
            this.id = id;
            this.period = period;
            this.price = price;
            this.freeTime = freeTime;
            this.freePeriod = freePeriod;
            currencyPrice = currency + price;
        }
    }

    /// <summary>
    /// currencyPrice defaults to $2.99 and InitIap overrides it only for the first entry;
    /// UpdateSubscription refreshes isIaped.
    /// </summary>
    public class IapConfig {
        public string id = "";
        public string currencyPrice = "$2.99";
        public bool isIaped = false;
        public IapConfig(string id) {
            this.id = id;
        }
    }

    public bool NeedStartShowPinchPersonInRoom = false;
}
