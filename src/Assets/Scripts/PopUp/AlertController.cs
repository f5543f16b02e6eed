/*
 * Configures a shared confirmation popup for one of seven alert kinds and turns the chosen button
 * into an action once the popup has closed. BasePopUp calls OnStart after its mask fade. OnStart
 * fills in the localized title, message and button labels and registers one close listener for the
 * current type. A button handler stores its index through OnClickBtn and starts Close. BasePopUp's
 * close coroutine then raises onCloseEvent after the exit animation, so each listener reads the
 * stored index to decide whether to quit, return to the map, open settings or the store, or call
 * callback.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AlertController : BasePopUp
{
    public enum AlertType
    {
        QuitGame,
        ReturnMap,
        DownloadCancel,
        NoInternet,
        Notification,
        Upgrade,
        Reset,
    }

    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject middleBtn;
    public GameObject closeBtn;

    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text info;
    public UnityEngine.UI.Text leftText;
    public UnityEngine.UI.Text rightText;
    public UnityEngine.UI.Text middleText;
    /// <summary>
    /// Must be set before OnStart runs, since OnStart reads it once to choose texts, buttons and
    /// the close listener; a later change has no effect.
    /// </summary>
    public AlertType type;
    /// <summary>
    /// Receives the stored button index from the DownloadCancel, NoInternet and Reset listeners;
    /// null is allowed and is then skipped.
    /// </summary>
    public System.Action<int> callback;

    /// <summary>
    /// Written by OnClickBtn and read by the close listeners; it stays 0 when the popup closes
    /// without OnClickBtn, which matches no index check, though DownloadCancel and NoInternet still
    /// pass 0 to callback.
    /// </summary>
    int index;
    /// <summary>
    /// Runs from BasePopUp.PreLoadComplete after the mask fade; base.OnStart first raises
    /// onStartEvent.
    /// </summary>
    protected override void OnStart()
    {
        base.OnStart();
        // Chinese fonts and layout offsets are applied before the switch, so any per-type font
        // size set below comes afterwards and wins.
        if (MainAppUtil.Instance.IsChinese)
        {
            title.font = MainAppUtil.Instance.m_ChineseFont;
            info.font = MainAppUtil.Instance.m_ChineseFont;
            leftText.font = MainAppUtil.Instance.m_ChineseFont;
            rightText.font = MainAppUtil.Instance.m_ChineseFont;
            middleText.font = MainAppUtil.Instance.m_ChineseFont;
            title.fontSize = 45;
            title.transform.localPosition = new Vector3(0f, 152f, 0f);
            leftText.transform.localPosition = Vector3.zero;
            rightText.transform.localPosition = Vector3.zero;
            middleText.transform.localPosition = Vector3.zero;
        }
        // Each case registers one listener on onCloseEvent per OnStart call, so a close triggers
        // only the current type's action.
        switch (type)
        {
            case AlertType.QuitGame:
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "退出游戏";
                    info.text = $"你确定要退出游戏吗？";
                    leftText.text = "退出";
                    rightText.text = "继续";
                }
                else
                {
                    title.text = "QUIT GAME";
                    info.text = "Are you sure you want to quit this game?";
                    leftText.text = "YES";
                    rightText.text = "NO";
                }
                // Index 1 quits; any other index just lets the popup close.
                onCloseEvent.AddListener(delegate
                {
                    if (index == 1)
                    {
                        InterfaceManager.QuitGame();
                    }
                });
                break;
            case AlertType.ReturnMap:
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "退出";
                    info.text = $"当前进度将被清除。\n你确定要退出吗？";
                    leftText.text = "退出";
                    rightText.text="继续";
                }
                else
                {
                    title.text = "STOP NOW";
                    info.text = "Your current progress will be deleted.\nAre you sure you want to stop now?";
                    leftText.text = "YES";
                    rightText.text = "NO";
                }
                // Index 1 leaves the sub app: it logs an analytics event, records the reason and
                // returns to the main app; other indices only close the popup.
                onCloseEvent.AddListener(delegate
                {
                    if (index == 1)
                    {
                        // Reported as "show" and saved to subapp_backmap_reason; it stays "none"
                        // on the first return and for subscribers.
                        string show = "none";
                        // A value of 1 marks the first return; setting it to 2 makes later returns
                        // take the else branch.
                        if (PlayerPrefs.GetInt("first_enter_room", 0) == 1)
                        {
                            PlayerPrefs.SetInt("first_enter_room", 2);
                            string eventName = "first_subapp_back_to_map";
                            var dict = new Dictionary<string, string>();
                            dict.Add("sub_app_id", PlayerPrefs.GetString("sub_app_id", ""));
                            dict.Add("placement", "map_button");
                            dict.Add("show", show);
                            AnalyticsManager.SendEvent(eventName, dict, false);

                            // Milliseconds since the Unix epoch in UTC, stored in the SQLite store
                            // under mainapp / first_loading_start_time.
                            TimeSpan ts = new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks);
                            long fromBootUpSeconds = (long)ts.TotalMilliseconds;
                            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "first_loading_start_time", fromBootUpSeconds);
                        }
                        else
                        {
                            if (!MainAppUtil.Instance.isSubscription)
                            {
                                // Counts returns by non-subscribers and is never reset here, so
                                // the equality test matches only the third return. Counts 1 and 2
                                // give "ads", 3 gives "subscription" when iapType is 1 and "iap"
                                // otherwise, and 4 or more give "ads" again.
                                PlayerPrefs.SetInt("show_ads_times", PlayerPrefs.GetInt("show_ads_times", 0) + 1);
                                if (PlayerPrefs.GetInt("show_ads_times", 0) == 3)
                                {
                                    show = MainAppUtil.Instance.iapType == 1 ? "subscription" : "iap";
                                }
                                else
                                {
                                    show = "ads";
                                }
                            }
                            // Later returns also report sub_app_status and subapp_click_times,
                            // read from PlayerPrefs with empty and 0 defaults.
                            string eventName = "subapp_back_to_map";
                            var dict = new Dictionary<string, string>();
                            dict.Add("sub_app_id", PlayerPrefs.GetString("sub_app_id", ""));
                            dict.Add("placement", "map_button");
                            dict.Add("show", show);
                            dict.Add("status", PlayerPrefs.GetString("sub_app_status", ""));
                            dict.Add("times", PlayerPrefs.GetInt("subapp_click_times", 0).ToString());
                            AnalyticsManager.SendEvent(eventName, dict, false);
                        }

                        // Stored before BackToMainApp so the reason is already in PlayerPrefs when
                        // control moves to the main app.
                        PlayerPrefs.SetString("subapp_backmap_reason", show);
                        MainAppUtil.Instance.BackToMainApp();
                    }
                });
                break;
            case AlertType.DownloadCancel:
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "取消下载";
                    info.text = "你确定要取消下载吗？";
                    leftText.text = "取消";
                    rightText.text ="继续";
                }
                else
                {
                    title.text = "CANCEL NOW";
                    info.text = "Are you sure to cancel download?";
                    leftText.text = "YES";
                    rightText.text = "NO";
                }
                // callback gets whatever index was stored, so the caller decides what each button,
                // or a close without a click (index 0), means.
                onCloseEvent.AddListener(delegate
                {
                    if (callback != null)
                    {
                        callback(index);
                    }
                });
                break;
            case AlertType.NoInternet:
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "没有网络";
                    info.text = "当前无法连接网络。\n请检查你的网络连接并再试一次。";
                    leftText.text = "重试";
                    rightText.text = "设置";
                }
                else
                {
                    title.text = "NO INTERNET";
                    info.text = "Cannot connect to Internet. \nPlease check your internet connection and try again.";
                    leftText.text = "RETRY";
                    rightText.text = "SETTINGS";
                    // Only the English right label is resized.
                    rightText.fontSize = 27;
                }
                // Index 2 calls goNetworkSetting first; callback then gets every index, so retry
                // handling stays with the caller.
                onCloseEvent.AddListener(delegate
                {
                    if (index == 2)
                    {
                        InterfaceManager.goNetworkSetting();
                    }
                    if (callback != null)
                    {
                        callback(index);
                    }
                });
                break;
            case AlertType.Notification:
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "通知";
                    info.text = "打开通知功能，接受游戏最新更新资讯！";
                    leftText.text = "忽略";
                    rightText.text = "打开";
                    
                }
                else
                {
                    title.text = "notifications";
                    info.text = "Enable notifications to get notofied of games updates.";
                    leftText.text = "NO";
                    rightText.text = "YES";
                }
                // Index 2 opens notification settings; other indices simply close.
                onCloseEvent.AddListener(delegate
                {
                    if (index == 2)
                    {
                        InterfaceManager.goToNotificationSettings();
                    }
                });
                break;
            case AlertType.Upgrade:
                // Upgrade and Reset replace the two-button row with the middle and close buttons;
                // their listeners act only on index 3.
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
                middleBtn.SetActive(true);
                closeBtn.SetActive(true);
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "新版本";
                    info.text = "新版本已经更新到商店。下载最新游戏，获得我们的新功能和内容吧！";
                    middleText.text = "去更新";
                    middleText.fontSize = 35;
                }
                else
                {
                    title.text = "NEW VERSION";
                    info.text = "A new version is available. Update the app for latest features and content!";
                    middleText.text = "GO tO UPDATE";
                }
                onCloseEvent.AddListener(delegate
                {
                    if (index == 3)
                    {
                        InterfaceManager.goToAppStore();
                    }

                });
                break;
            case AlertType.Reset:
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
                middleBtn.SetActive(true);
                closeBtn.SetActive(true);
                if (MainAppUtil.Instance.IsChinese)
                {
                    title.text = "确认重置";
                    info.text = "房间里的角色和物品将会被还原到初始位置。";
                    middleText.text = "重置";
                    middleText.fontSize = 35;
                }
                else
                {
                    title.text = "Confirm Reset";
                    info.text = "All characters and items in the room will be restored to their original positions.";
                    middleText.text = "Reset";
                    title.fontSize = 38;
                    middleText.fontSize = 40;
                }
                onCloseEvent.AddListener(delegate
                {
                    // Unlike DownloadCancel and NoInternet, callback runs here only for index 3,
                    // so a close with any other index reports nothing.
                    if (index == 3)
                    {
                        if (callback != null)
                        {
                            callback(index);
                        }
                    }
                });
                break;
        }
    }

    /// <summary>
    /// The index must be stored before Close, because the listeners read it only after the exit
    /// animation, when onCloseEvent fires.
    /// </summary>
    public void OnClickBtn(int idx)
    {
        index = idx;
        Close();
    }
}
