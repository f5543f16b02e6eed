/*
 * Drives a loading screen that reads a target app from PlayerPrefs, downloads a sub-app when
 * needed, animates a progress bar and then switches to the target scene. Start reads the target
 * and calls StartLoad, which either loads at once or goes through DownloadApp, whose callback
 * records the installed version before loading. The back button sets isPause; while it is set,
 * LoadAppAssets only marks isLoadedReady, and the alert callback later resumes, retries or
 * switches to the main app. EnterApp fills the bar and loads the bundle, and LoadScene waits up to
 * about five seconds for the completion animation before changing scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class LoadingPage : MonoBehaviour
{
    public CanvasGroup loadingBarGroup;
    public Image progress;
    public RectTransform cursor;

    /// <summary>
    /// Target app id, bundle path, scene name and expected version; the PlayerPrefs defaults in
    /// Start point at the main app.
    /// </summary>
    string nextApp;
    string nextAppBundleName;
    string nextAppSceneName;
    int nextAppVersion;
    public Transform backBtn;

    public Transform ani;

    /// <summary>
    /// Set by ShowNetworkError; the resume branch of the back-button alert restarts loading only
    /// when it is true.
    /// </summary>
    bool networkError = false;
    /// <summary>
    /// True while the cancel alert is open; LoadAppAssets, ShowNetworkError and DelayRestartLoad
    /// check it.
    /// </summary>
    bool isPause = false;
    /// <summary>
    /// Marks that loading finished while paused, so the resume branch can enter the app.
    /// </summary>
    bool isLoadedReady = false;

    bool isTimeOut = false;
    bool isDownloadMode = false;
    /// <summary>
    /// Installed state before the version check, so the timeout can still fall back to an outdated
    /// local copy.
    /// </summary>
    bool isInstalledSub = false;
    /// <summary>
    /// Set by the completion animation callback and polled by LoadScene.
    /// </summary>
    bool aniFinish = false;

    /// <summary>
    /// Handle of TimeoutEnterSub so StopTimeout can cancel it.
    /// </summary>
    Coroutine timeCoroutine;

    void Start()
    {
        nextApp = PlayerPrefs.GetString("nextApp", "mainapp");
        nextAppBundleName = PlayerPrefs.GetString("nextAppBundleName", "mainapp/mainapp_mainpage.unity3d");
        nextAppSceneName = PlayerPrefs.GetString("nextAppSceneName", "MainApp_MainPage");
        nextAppVersion = PlayerPrefs.GetInt("nextAppVersion", AppConst.wrapVersion);

        backBtn.gameObject.SetActive(true);
        StartLoad();

        // Scales the back button to canvas height: a height of 1280 gives rate 2.22, so position
        // (111, -111) and size about 159.8.
        float rate = 2.22f * GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta.y / 1280;
        backBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -50) * rate;
        backBtn.GetComponent<RectTransform>().sizeDelta = Vector2.one * 72 * rate;

        Util.PlayBGM("loading");
        MainAppUtil.Instance.DestoryloadingMask();
    }

    public void OnClickBackBtn()
    {
        isPause = true;
        MainAppUtil.Instance.ShowAlert(AlertController.AlertType.DownloadCancel, (int index) =>
        {
            // Index 1 confirms the cancel: the download is dropped and loading restarts toward the
            // main app. Any other index resumes the current load.
            if (index == 1)
            {                  
                if (isDownloadMode)
                {
                    AnalyticsManager.SendEvent("download_cancel",
                        new Dictionary<string, string> { { "app_id", PlayerPrefs.GetString("sub_app_id", "") } }
                    );
                }
                else
                {
                    AnalyticsManager.SendEvent("update_cancel",
                        new Dictionary<string, string> { { "app_id", PlayerPrefs.GetString("sub_app_id", "") } }
                    );
                }

                HotUpdateAndDownload.Instance.CancelDownload();
                backBtn.gameObject.SetActive(false);

                nextApp = "mainapp";
                nextAppBundleName = "mainapp/mainapp_mainpage.unity3d";
                nextAppSceneName = "MainApp_MainPage";
                // StartLoad takes the main-app branch because nextApp is "mainapp", so this
                // version is never compared.
                nextAppVersion = -1;
                isPause = false;
                isLoadedReady = false;
                StartLoad();
            }
            else
            {
                backBtn.gameObject.SetActive(true);

                if (isLoadedReady)
                {
                    isPause = false;
                    isLoadedReady = false;
                    EnterApp();
                }
                else
                {
                    isPause = false;                    
                    // Without a network error the download keeps running and its callbacks
                    // continue the flow.
                    if (networkError)
                    {
                        StartLoad();
                    }
                }
            }
        });
    }

    /// <summary>
    /// Kills running tweens so a new value replaces the old one; a killed fill tween does not run
    /// its OnComplete. The cursor x follows the fill, e.g. 0.5 moves it to 225.
    /// </summary>
    void SetProgress(float pst, float time, Action OnComplete = null)
    {
        progress.DOKill();
        progress.DOFillAmount(pst, time).OnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
        });

        cursor.DOKill();
        cursor.DOAnchorPosX(pst * 450, time);
    }

    void StartLoad()
    {
        StopTimeout();
        networkError = false;

        // The main app, the editor, or update mode being off skips all install checks.
        if (nextApp == "mainapp" || Application.isEditor || !AppConst.UpdateMode)
        {
            LoadAppAssets();
        }
        else
        {
            AnalyticsManager.SendEvent("subapp_load_start",
                new Dictionary<string, string>
                {
                    {"sub_app_id", PlayerPrefs.GetString("sub_app_id", "")},
                    {"status", PlayerPrefs.GetString("sub_app_status", "")},
                    {"times", PlayerPrefs.GetInt("subapp_click_times", 0).ToString()},
                }
            );

            // Milliseconds since the Unix epoch, stored as the load start time.
            TimeSpan ts = new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks);
            Int64 loadStart = (Int64)ts.TotalMilliseconds;
            SQLiteExtension.SQLite.Instance.SetValue("mainapp", "sub_loading_start_time", loadStart);

            PlayerPrefs.SetInt("subapp_enter_timeout", 0);

            bool isInstalled = IsAppIsInstalled(nextApp);
            // Defaults to 1 when no version was ever recorded.
            int currentVersion = PlayerPrefs.GetInt("install_app_" + nextApp, 1);
            
            PlayerPrefs.SetInt("subapp_enter_exist", isInstalled ? 1 : 0);
            // Reports 0 on any non-mobile platform, even when a network is present.
            PlayerPrefs.SetInt("subapp_enter_netAvailable", Application.isMobilePlatform && InterfaceManager.netAvailable ? 1: 0);

            isInstalledSub = isInstalled;
            Debug.Log("Installed status "+isInstalledSub+" "+currentVersion+" "+nextAppVersion);

            if (isInstalled)
            {
                // A local copy with a different version counts as not installed, so it is
                // downloaded again.
                if (currentVersion != nextAppVersion)
                {
                    isInstalled = false;
                }
            }

            PlayerPrefs.SetInt("subapp_enter_newversion", isInstalled ? 1: 0);

            // An outdated local copy is still used when the device reports no network.
            if (isInstalled || (isInstalledSub && PlayerPrefs.GetInt("subapp_enter_netAvailable", 1) == 0) )
            {
                isDownloadMode = false;
                LoadAppAssets();
            }
            else
            {
                isDownloadMode = true;

                DownloadApp(() =>
                {
                    // Recording the version here lets the next visit skip the download.
                    PlayerPrefs.SetInt("install_app_" + nextApp, nextAppVersion);
                    LoadAppAssets();
                });
            }
        }
    }

    void DownloadApp(Action callback = null)
    {
        // Clears a fail handler left from an earlier attempt before new handlers are installed.
        HotUpdateAndDownload.Instance.OnFail = null;

        HotUpdateAndDownload.Instance.OnComplete = (string app) =>
        {
            HotUpdateAndDownload.Instance.OnComplete = null;
            HotUpdateAndDownload.Instance.OnFail = null;
            HotUpdateAndDownload.Instance.OnBackComplete = null;
            HotUpdateAndDownload.Instance.OnBackFail = null;
            HotUpdateAndDownload.Instance.OnBackProgress = null;

            if (callback != null)
            {
                callback();
            }
        };

        HotUpdateAndDownload.Instance.OnProgress = (float pro) =>
        {
            // Download progress fills only 70% of the bar, e.g. 0.5 becomes 0.35; EnterApp fills
            // the rest.
            SetProgress(pro * 0.7f, 0.2f);
        };

        HotUpdateAndDownload.Instance.OnNoUpdate = () =>
        {
            HotUpdateAndDownload.Instance.OnComplete = null;
            HotUpdateAndDownload.Instance.OnProgress = null;
            HotUpdateAndDownload.Instance.OnNoUpdate = null;
            HotUpdateAndDownload.Instance.OnFail = null;

            if (callback != null)
            {
                callback();
            }
        };

        HotUpdateAndDownload.Instance.OnFail = (string a) =>
        {
            HotUpdateAndDownload.Instance.OnFail = null;
            HotUpdateAndDownload.Instance.CancelDownload();
            ShowNetworkError();
        };

        HotUpdateAndDownload.Instance.DownloadSonApp(nextApp, nextAppVersion);

        // Started after the download begins; StopTimeout cancels it whenever loading starts
        // sooner.
        timeCoroutine = StartCoroutine(TimeoutEnterSub());
    }

    void UpdateApp(Action callback = null)
    {
        // On completion the update is requested again; OnNoUpdate or OnFail then runs the
        // callback, so a failed update still leads into loading.
        HotUpdateAndDownload.Instance.OnComplete = (string app) =>
        {
            HotUpdateAndDownload.Instance.UpdateGame(nextApp, nextAppVersion);
        };

        HotUpdateAndDownload.Instance.OnProgress = (float pro) =>
        {
            SetProgress(pro * 0.7f, 0.2f);
        };

        HotUpdateAndDownload.Instance.OnNoUpdate = () =>
        {
            HotUpdateAndDownload.Instance.OnComplete = null;
            HotUpdateAndDownload.Instance.OnProgress = null;
            HotUpdateAndDownload.Instance.OnNoUpdate = null;
            HotUpdateAndDownload.Instance.OnFail = null;

            if (callback != null)
            {
                callback();
            }
        };

        HotUpdateAndDownload.Instance.OnFail = (string a) =>
        {            
            HotUpdateAndDownload.Instance.OnComplete = null;
            HotUpdateAndDownload.Instance.OnProgress = null;
            HotUpdateAndDownload.Instance.OnNoUpdate = null;
            HotUpdateAndDownload.Instance.OnFail = null;

            HotUpdateAndDownload.Instance.CancelDownload();

            if (callback != null)
            {
                callback();
            }
        };

        HotUpdateAndDownload.Instance.UpdateGame(nextApp, nextAppVersion);
    }

    IEnumerator TimeoutEnterSub()
    {
        isTimeOut = false;
        yield return new WaitForSeconds(5f); 

        timeCoroutine = null;
        isTimeOut = true;

        // After five seconds an installed older copy is loaded instead of waiting; without one the
        // download simply continues.
        if (isInstalledSub)
        {
            HotUpdateAndDownload.Instance.CancelDownload();
            PlayerPrefs.SetInt("subapp_enter_timeout", 1);
            LoadAppAssets();
        }       
    }  

    void ShowNetworkError()
    {
        networkError = true;
        // While paused only the flag is set; the resume branch of the back-button alert restarts
        // loading.
        if (isPause)
        {
            return;
        }

        MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet, (int index) =>
        {
            // Any button on the alert retries after a one-second delay.
            StartCoroutine(DelayRestartLoad());
        });
    }

    IEnumerator DelayRestartLoad()
    {
        yield return new WaitForSeconds(1);
        if (!isPause)
        {
            StartLoad();
        }            
    }

    bool IsAppIsInstalled(string app)
    {
        string dir = Application.persistentDataPath + "/" + app;
        // An app counts as installed only when both the marker file "<app>.txt" and the "<app>"
        // directory exist.
        return System.IO.File.Exists(dir + ".txt") && System.IO.Directory.Exists(dir);
    }

    void StopTimeout()
    {
        if (timeCoroutine != null)
        {
            StopCoroutine(timeCoroutine);
            timeCoroutine = null;
        }
    }

    void LoadAppAssets()
    {
        StopTimeout();
        isLoadedReady = true;
        // When paused, entering is deferred to the back-button alert through isLoadedReady.
        if (!isPause)
        {
            isLoadedReady = false;
            EnterApp();
        }
    }

    void EnterApp()
    {
        // The main app hides the back button at once; a sub-app keeps it until the bar is full.
        if (nextApp == "mainapp")
        {
            backBtn.gameObject.SetActive(false);
        }
        SetProgress(1, 0.5f, () =>
        {
            backBtn.gameObject.SetActive(false);

            AssetBundleManager.Instance.LoadAsset(nextAppBundleName, (obj) =>
            {
                if (obj != null)
                {
                    StartCoroutine(LoadScene());
                }
            });
        });

        StartCoroutine(PlayAni());
    }

    IEnumerator PlayAni()
    {
        // Short delay before the completion animation plays alongside the final fill.
        yield return new WaitForSeconds(0.1f);

        ani.GetComponent<LoadingAnim>().PlayCompleteAni(()=>
        {
            aniFinish = true;
        });
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForEndOfFrame();

        // At most 50 polls of 0.1 s, so the scene loads after about five seconds even if the
        // animation never reports completion.
        for (int i = 0; i < 50; i++)
        {
            if (aniFinish)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }

        SceneManager.LoadScene(nextAppSceneName);
    }
}
