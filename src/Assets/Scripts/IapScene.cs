/*
 * A full-screen Unity offer panel for one in-app purchase, chosen by a "room" or "cloth" type and
 * a numeric level. Show loads the prefab from an asset bundle and fills type, level, reason and
 * OnClose; Start then sizes the close button, applies remote styling and calls Init. Init styles
 * the panel, resolves the purchase entry, logs an impression and loads bundled or downloaded
 * artwork. Update reacts to scrolling by popping a second buy button and sending one-time page
 * impressions. Buy and restore results arrive through handlers placed on the shared purchase
 * service, which OnDisable clears.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IapScene : MonoBehaviour
{
    public Transform container;
    public Transform content;
    public Transform icon;
    public Transform labelName;
    public Transform evaluate;
    public Transform btnBuy1;
    public Transform btnBuy2;
    public Transform btnClose;
    public Transform restore;
    public Transform privacy;
    public Transform terms;
    public Transform block;
    /// <summary>
    /// Page images; entry i loads "&lt;level&gt;_&lt;i+1&gt;.png" and its first-seen flag is
    /// labelEvent[i].
    /// </summary>
    public Transform[] label;
    /// <summary>
    /// Indices 0–2 are the Chinese restore, privacy and terms images, 3 is the Chinese btnBuy2
    /// image, and btnBuy1 uses 4–7 otherwise or 8–11 in Chinese.
    /// </summary>
    public Sprite[] sprites;

    [HideInInspector]
    public string subAppID;

    [HideInInspector]
    public string reason;
    [HideInInspector]
    public string type;
    [HideInInspector]
    public string level;

    /// <summary>
    /// Start assigns the first three handlers to private methods; OnClose comes from Show and may
    /// be null.
    /// </summary>
    public System.Action<int> OnSuccess;
    public System.Action<string> OnFail;
    public System.Action<bool> OnRestore;
    public System.Action OnClose;

    /// <summary>
    /// Derived from level in Init; cloth levels are shifted by 53 before indexing
    /// MainAppUtil.Instance.iaps and passing to BuyIap.
    /// </summary>
    int iapIndex;
    
    float lastContentY;
    /// <summary>
    /// True while btnBuy2 is scaled down; Update flips it on scroll thresholds.
    /// </summary>
    bool buyHide = true;
    /// <summary>
    /// Slots record which impression events were already sent; slot 4 also records the "bottom"
    /// event.
    /// </summary>
    bool[] labelEvent = new bool[5];

    /// <summary>
    /// Analytics parameters built once in Init and reused for the impression, start, close and
    /// success events.
    /// </summary>
    Dictionary<string, string> dic = new Dictionary<string, string>();
    // Start is called before the first frame update
    void Start()
    {
        transform.GetComponent<Canvas>().worldCamera = Camera.main;
        transform.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        // Scale factor from screen density and canvas width; e.g. dpi 460, screen width 1170,
        // canvas width 1000 gives 460/1170*1.5*1 ≈ 0.59.
        float size = (Screen.dpi / Screen.width * 1.5f) * (transform.GetComponent<RectTransform>().sizeDelta.x / 1000);
        btnClose.GetComponent<RectTransform>().sizeDelta *= size;
        // Anchored inward from the corner: with size 0.59 each axis is -100*0.59-47 ≈ -106; z is
        // dropped when stored as a 2D position.
        btnClose.GetComponent<RectTransform>().anchoredPosition = new Vector3(-1,-1,1)*100* size-new Vector3(47,47,0);
        // Init needs type and level, which Show sets right after Instantiate and before Start
        // runs.
        Init();
        // These delegates are what OnClickBuy and OnClickRestore hand to the purchase service.
        OnSuccess = (num) => {
            PurchaseSuccess(num);
        };
        OnFail = (reason) => {
            PurchaseFail(reason);
        };
        OnRestore = (ret) => {
            Restore(ret);
        };
        RemoteConfigManager.CommonKey com = SDKManager.Instance.remoteConfig.GetCommonValue();
        // Only the second CloseBtns entry styles this panel, so at least two entries are required.
        if (com!=null&& com.CloseBtns!=null&& com.CloseBtns.Length>= 2)
        {
            if(com.CloseBtns[1].closeBtnColor!=""){
                string[] c = com.CloseBtns[1].closeBtnColor.Split(',');
                int r, g, b, a;
                // Expects exactly four comma-separated integers "r,g,b,a", e.g. "255,255,255,128"
                // gives half alpha; any bad part keeps the prefab color.
                if(c.Length==4&&int.TryParse(c[0],out r)&& int.TryParse(c[1], out g)&& int.TryParse(c[2], out b)&& int.TryParse(c[3], out a)){
                    if(r>=0&&r<=255&&g>=0&&g<=255 && b >= 0 && b <= 255 && a >= 0 && a <= 255)
                        btnClose.GetComponent<Image>().color = new Color(r/255f, g/255f, b/255f, a/255f);
                }
            }
            // IsNormal rejects 0, NaN, infinities and subnormals, so a missing or zero scale
            // leaves the button unchanged.
            if(float.IsNormal(com.CloseBtns[1].closeBtnScale)){
                btnClose.localScale = Vector3.one * com.CloseBtns[1].closeBtnScale ;
            }
        }
    }

    void Init()
    {
        // int.Parse throws if level is not an integer, which stops the rest of Init.
        iapIndex = int.Parse(level);
        bool isNew = false;
        // isNew items use artwork bundled under mainappraw; others fetch it through
        // IapImageManger. The check uses the level before the cloth offset.
        if (type == "cloth" || (iapIndex >= 30 && iapIndex <= 36)|| iapIndex == 18|| iapIndex == 39|| iapIndex == 4 || iapIndex == 40)
        {
            isNew = true;
        }
        //背景颜色
        if ((type == "cloth" && level == "1")
            || (type == "room" && (level == "2" || level == "9" || level == "12" || level == "19" || level == "22" || level == "29" || level == "32" || level == "39" || level == "42" || level == "51")))
        {
            // Each background branch lists the levels sharing one tint; unlisted levels keep the
            // prefab color.
            transform.GetComponent<Image>().color = new Color(236 / 255f, 227 / 255f, 1f);//浅紫
        }
        else if ((type == "cloth" && level == "2")
            || (type == "room" && (level == "4" || level == "5" || level == "8" || level == "14" || level == "15" || level == "18" || level == "24" || level == "25" || level == "28" || level == "34" || level == "35" || level == "38" || level == "45" || level == "48")))
        {
            transform.GetComponent<Image>().color = new Color(212 / 255f, 243 / 255f, 254 / 255f);//浅蓝
        }
        else if ((type == "cloth" && level == "3")
            || (type == "room" && (level == "3" || level == "6" || level == "13" || level == "16"|| level == "23" || level == "33" || level == "36" || level == "43" || level == "46")))
        {
            transform.GetComponent<Image>().color = new Color(1f, 230 / 255f, 153 / 255f); ;//浅黄
        }
        else if ((type == "cloth" && level == "4")
            || (type == "room" && (level == "1" || level == "7" || level == "10" || level == "11" || level == "17" || level == "20" || level == "21" || level == "27" || level == "30" || level == "31" || level == "40" || level == "41"|| level == "47"|| level == "52" || level == "53")))
        {
            transform.GetComponent<Image>().color = new Color(1f, 230 / 255f, 239 / 255f);//浅粉
        }
        if (type == "cloth")
        {
            // Cloth entries follow the room entries, e.g. cloth level 2 uses iaps[55].
            iapIndex += 53;
        }
        MainAppUtil.IapConfig ic = MainAppUtil.Instance.iaps[iapIndex];
        string id = ic.id;
        // A persistent counter that grows every time any offer panel opens, reported as
        // impression_times.
        int num = PlayerPrefs.GetInt("IapNum", 0);
        num++;
        PlayerPrefs.SetInt("IapNum", num);
        dic["period"] = ic.currencyPrice;
        dic["creative"] = "";
        dic["impression_times"] = num.ToString();
        dic["iap_id"] = id;
        dic["imp_reason"] = reason;
        if (type == "room")
        {
            // Only room offers add sub_app_id, e.g. "room12".
            dic["sub_app_id"] = type+ level;
        }
        AnalyticsManager.SendEvent("iap_impression", dic);
        // Range with int bounds excludes the maximum, so color is 0 or 1; it picks both the mask
        // tint and the sprite variant.
        int color = UnityEngine.Random.Range(0, 2);
        int start = 4;
        int mutiple = 0;
        if (color == 0)
        {
            btnBuy1.Find("mask").GetComponent<Image>().color = new Color(1f, 162 / 255f, 204 / 255f);
        }
        else
        {
            btnBuy1.Find("mask").GetComponent<Image>().color = new Color(253 / 255f, 156 / 255f, 191 / 255f);
        }
        btnBuy1.Find("mask/price").GetComponent<Text>().text = ic.currencyPrice;
        if (type == "cloth")
        {
            // Cloth offers use the second pair of button sprites.
            mutiple = 2;
        }
        if (MainAppUtil.Instance.IsChinese)
        {
            restore.GetComponent<Image>().sprite = sprites[0];
            restore.GetComponent<Image>().SetNativeSize();
            privacy.GetComponent<Image>().sprite = sprites[1];
            privacy.GetComponent<Image>().SetNativeSize();
            terms.GetComponent<Image>().sprite = sprites[2];
            terms.GetComponent<Image>().SetNativeSize();
            btnBuy2.GetComponent<Image>().sprite = sprites[3];
            start = 8;
        }
        // e.g. Chinese cloth with color 1 uses sprites[8+2+1] = sprites[11]; English room with
        // color 0 uses sprites[4].
        btnBuy1.GetComponent<Image>().sprite = sprites[start + mutiple + color];
        // Counts AddFile calls that returned true and is passed to each later call.
        int downloadNum = 0;
        // 内置必用图片
        if (isNew)
        {
            string s = "mainappraw/iap/icon/" + type + "/" + level + ".png";
            icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(s);
            icon.parent.gameObject.SetActive(true);
        }
        else
        {
            string path = "extraraw/iap/icon/" + type + "/" + level + ".png";
            // The callback may run after the panel is destroyed, when Unity's overloaded == makes
            // icon compare equal to null, so it exits early.
            if (IapImageManger.Instance.AddFile(path, "in_icon", "room" + level, () =>
            {
                if (icon == null)
                {
                    return;
                }
                icon.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path);
                icon.parent.gameObject.SetActive(true);
            }, downloadNum))
            {
                downloadNum++;
            }
        }
        // 非必用
        if (type == "cloth")
        {
            // Cloth offers have no decoration image, so labelName is moved into its place.
            evaluate.gameObject.SetActive(false);
            labelName.SetLocalPosY(0);
        }
        else if (isNew)
        {
            string s = "mainappraw/iap/iap/decoration/" + level + ".png";
            evaluate.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(s);
            evaluate.gameObject.SetActive(true);
        }
        else
        {
            string path = "extraraw/iap/iap/decoration/" + level + ".png";
            if (IapImageManger.Instance.AddFile(path, "", "", () =>
            {
                if (evaluate==null)
                {
                    return;
                }
                evaluate.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path);
                evaluate.gameObject.SetActive(true);
            }, downloadNum))
            {
                downloadNum++;
            }
        }
        if (isNew)
        {
            // Title artwork has separate Chinese and English folders.
            string s = "mainappraw/iap/iap/text/" + type + "/" + (MainAppUtil.Instance.IsChinese ? "cn/" : "en/") + level + ".png";
            labelName.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(s);
            labelName.gameObject.SetActive(true);
            labelName.GetComponent<Image>().SetNativeSize();
        }
        else
        {
            string path = "extraraw/iap/iap/text/" + type + "/" + (MainAppUtil.Instance.IsChinese ? "cn/" : "en/") + level + ".png";
            if (IapImageManger.Instance.AddFile(path, "", "", () =>
            {
                if (labelName == null)
                {
                    return;
                }
                labelName.GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path);
                labelName.gameObject.SetActive(true);
                labelName.GetComponent<Image>().SetNativeSize();
            }, downloadNum))
            {
                downloadNum++;
            }
        }
        for (int i = 0; i < label.Length; i++)
        {
            // Copies i so each callback keeps its own index instead of the loop's final value.
            int index = i;
            string path = "extraraw/iap/iap/" + type + "/" + level +"_"+ (index + 1) + ".png";
            if (IapImageManger.Instance.AddFile(path, "page" + (index + 1), (type == "room" ? "room" : "character") + level, () =>
             {
                 if (label[index] == null)
                 {
                     return;
                 }
                 label[index].GetComponent<Image>().sprite = MainAppUtil.LoadSprite(path);
             }, downloadNum))
            {
                downloadNum++;
            }
        }
        // Page 1 is visible on open, so it is logged here and flagged so Update never resends it.
        labelEvent[0] = true;
        string an = "otp_page_impression";
        Dictionary<string, string> de = new Dictionary<string, string>();
        de.Add("module", "page" + 1);
        de.Add("page", (type == "room" ? "room" : "character") + level);
        AnalyticsManager.SendEvent(an, de);//曝光埋点
    }
    // Update is called once per frame
    void Update()
    {
        // Separate show (above 210) and hide (below 150) thresholds keep the button from
        // flickering when the scroll sits near one value.
        if (buyHide && content.localPosition.y > 210)
        {
            buyHide = false;
            // Stops the running tween so the new scale does not compete with an old loop.
            btnBuy2.DOKill();
            btnBuy2.DOScale(0.75f, 0.3f).OnComplete(() => {
                // Loops between 0.75 and 0.65 until the next DOKill.
                btnBuy2.DOScale(0.65f, 1f).SetLoops(-1, LoopType.Yoyo);
            });
        }
        else if (!buyHide && content.localPosition.y < 150)
        {
            buyHide = true;
            btnBuy2.DOKill();
            btnBuy2.DOScale(0, 0.3f);
        }
        // Impressions are checked only while the pointer or a touch is held.
        if (Input.GetMouseButton(0))
        {
            for (int i = 0; i < label.Length; i++)
            {
                // A page counts as seen once its offset below the scrolled top is under the canvas
                // height, e.g. content y 0, page y -800, height 1334: 800 < 1334.
                if (!labelEvent[i] && -content.localPosition.y - label[i].localPosition.y < transform.GetComponent<RectTransform>().sizeDelta.y)
                {
                    labelEvent[i] = true;
                    string an = "otp_page_impression";
                    Dictionary<string, string> de = new Dictionary<string, string>();
                    de.Add("module", "page" + (i + 1));
                    de.Add("page", (type == "room" ? "room" : "character") + level);
                    AnalyticsManager.SendEvent(an, de);//曝光埋点
                }
                // Bottom is reached when under 20 units of scroll remain, e.g. content 3000, view
                // 1334, scroll 1670 gives -4.
                if (!labelEvent[4] && content.GetComponent<RectTransform>().sizeDelta.y - transform.GetComponent<RectTransform>().sizeDelta.y - content.localPosition.y < 20)
                {
                    labelEvent[4] = true;
                    string an = "otp_page_impression";
                    Dictionary<string, string> de = new Dictionary<string, string>();
                    de.Add("module", "bottom");
                    de.Add("page", (type == "room" ? "room" : "character") + level);
                    AnalyticsManager.SendEvent(an, de);//曝光埋点
                }
            }
        }
    }


    public void Close()
    {
        StartCoroutine(_Close());
    }
    /// <summary>
    /// block stops input during the half-second before the panel is destroyed; OnClose runs first,
    /// at the start of that wait.
    /// </summary>
    IEnumerator _Close()
    {
        block.gameObject.SetActive(true);
        if (OnClose!=null)
        {
            OnClose();
        }
        yield return new WaitForSeconds(0.5f);
        block.gameObject.SetActive(false);
        Destroy(gameObject);
    }

    /// <summary>
    /// Both buy buttons and the overlay are locked until a result arrives; PurchaseFail is the only
    /// path that unlocks them.
    /// </summary>
    public void OnClickBuy()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        btnBuy1.GetComponent<Button>().enabled = false;
        btnBuy2.GetComponent<Button>().enabled = false;
        block.gameObject.SetActive(true);
        block.Find("ani").gameObject.SetActive(true);
        if (MainAppUtil.Instance.initSubscription)
        {
            AnalyticsManager.SendEvent("iap_get_started", dic);
            // The purchase service holds one handler of each kind, so assigning routes the result
            // of this purchase back to this panel.
            MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
            MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
            MainAppUtil.Instance.BuyIap(iapIndex);
        }
        else
        {
            // Runs the failure path at once so the locked buttons and overlay are released.
            PurchaseFail("Subscription not init");
        }
    }
    public void OnClickClose()
    {
        Util.PlaySoundName("button_next1");
        AnalyticsManager.SendEvent("iap_close", dic);
        Close();
        // After closing, the IapSet offer opens unless the panel was opened for "subapp_enter" or
        // an IapSet is already present; OnClose is handed on to it.
        if (reason != "subapp_enter" && GameObject.Find("IapSet(Clone)") == null)
        {
            // The "mainapp" value selects the shorter overload; any other stored id is passed
            // through.
            if (PlayerPrefs.GetString("sub_app_id", "") == "mainapp")
            {
                IapSet.Show(this.reason, this.OnClose);
            }
            else
            {
                IapSet.Show(this.reason, this.OnClose, false, PlayerPrefs.GetString("sub_app_id", ""));
            }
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
    public void OnClickRestore()
    {
        Util.PlaySoundName("Cute Fun Buttons 1");
        if (!InterfaceManager.netAvailable)
        {
            MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
            return;
        }
        // Restore stays locked until Restore(bool) reports a failure; success closes the panel
        // instead.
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

    void PurchaseSuccess(int num)
    {
        Debug.Log("Subscription PurchaseSuccess " + num);
        // num is the index the purchase service reports, which marks that iaps entry as bought.
        MainAppUtil.Instance.iaps[num].isIaped = true;
        AnalyticsManager.SendEvent("iap_success", dic);
        Close();
        MainAppUtil.Instance.OnEvent_SubScriptionSuccess();
    }
    void PurchaseFail(string reason)
    {
        Debug.Log("Subscription PurchaseFail,reason:" + reason);
        btnBuy1.GetComponent<Button>().enabled = true;
        btnBuy2.GetComponent<Button>().enabled = true;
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
    /// ret alone is not enough: the subscription state is refreshed and must be active, otherwise
    /// the failure path runs even when ret is true.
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
    /// Clears the shared purchase handlers so late results do not reach a disabled or destroyed
    /// panel; it clears them even if this panel never set them.
    /// </summary>
    private void OnDisable()
    {
        MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
        MainAppUtil.Instance.inAppPurchase.OnRestoreEvent = null;
    }

    /// <summary>
    /// Loads the prefab asynchronously; if the bundle or prefab is missing, nothing is shown and
    /// neither onCloseAction nor Onloaded runs.
    /// </summary>
    public static void Show(string type, string level, string reason="unknown", System.Action onCloseAction = null, bool isNext=false, string subAppID = null, System.Action Onloaded = null)
    {
        AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_iap.unity3d", (obj) =>
        {
            if (obj != null)
            {
                string assetName = "IapScene";
                GameObject prefab = obj.LoadAsset<GameObject>(assetName);
                if (prefab != null)
                {
                    // Fields are filled right after Instantiate, which is before the new panel's
                    // Start, so Init sees them.
                    IapScene iap = Instantiate(prefab).GetComponent<IapScene>();
                    iap.type = type;
                    iap.level = level;
                    iap.reason = reason;
                    iap.OnClose = onCloseAction;
                    if (Onloaded != null)
                    {
                        Onloaded();
                    }
                }
            }
        }, null);
    }
}
