// Stand-in for the game's download client (sub-app downloads and hot updates): the download server is not rebuilt, so with no server reachable every download and update reports failure through its callbacks on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HotUpdateAndDownload : MonoBehaviour
{
    /// <summary>
    /// The text that every failure callback receives and that every log line here ends with.
    /// </summary>
    const string NoServer = "network unreachable";
    static HotUpdateAndDownload s_Instance;

    /// <summary>
    /// Callers set these before starting a download; the methods below report through OnFail
    /// (single downloads and updates) or OnBackFail (background downloads, with the project name).
    /// </summary>
    public Action<string> OnComplete;
    public Action<string> OnFail;
    public Action<float> OnProgress;
    public Action OnNoUpdate;
    public Action<string> OnBackComplete;
    public Action<string> OnBackFail;
    public Action<float> OnBackProgress;

    /// <summary>
    /// Created on first use, on its own object kept across scene loads, so reports still pending
    /// survive a scene change.
    /// </summary>
    public static HotUpdateAndDownload Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[HotUpdateAndDownload]");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<HotUpdateAndDownload>();
            }
            return s_Instance;
        }
    }

    public void DownloadSonApp(string app, int version)
    {
        Debug.Log("[Download] " + app + " version " + version + ": " + NoServer);
        // The failure comes one frame later, never inside this call, so a caller that sets OnFail
        // just after calling still receives it.
        StartCoroutine(Later(() => OnFail?.Invoke(NoServer)));
    }

    public void UpdateGame(string app, int version)
    {
        Debug.Log("[Download] update " + app + " version " + version + ": " + NoServer);
        StartCoroutine(Later(() => OnFail?.Invoke(NoServer)));
    }

    public void BackDownloadSonApp(List<SubAppConfig> apps, int parallel)
    {
        // Each app in the list gets its own failure report on the next frame, in list order; an
        // empty list reports nothing.
        foreach (SubAppConfig app in apps)
        {
            Debug.Log("[Download] background " + app._ProjectName + " version " + app._Version + ": " + NoServer);
            // The closure keeps this string rather than the config object, so a later change to
            // _ProjectName does not change the reported name.
            string name = app._ProjectName;
            StartCoroutine(Later(() => OnBackFail?.Invoke(name)));
        }
    }

    public void CancelDownload()
    {
        // Stops any report not yet delivered, so after a cancel no pending OnFail or OnBackFail
        // fires.
        StopAllCoroutines();
    }

    IEnumerator Later(Action report)
    {
        yield return null;
        report();
    }

    public class SubAppConfig
    {
        public string _ProjectName;
        public int _Version;

        public SubAppConfig(string projectName, int version)
        {
            _ProjectName = projectName;
            _Version = version;
        }
    }
}
