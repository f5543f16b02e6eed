// Stand-in for the SDK facade (ads, remote config, store version check): no ad is ever shown and no update is found; answers come on a later frame.
using System;
using System.Collections;
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    static SDKManager s_Instance;
    public RemoteConfigManager remoteConfig = new RemoteConfigManager();

    public static SDKManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[SDKManager]");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<SDKManager>();
            }
            return s_Instance;
        }
    }

    public void ShowAds(ApplovinManager.AdsType type, string placement, Action<bool> callback = null)
    {
        Debug.Log("[SDK] ShowAds " + type + " " + placement + ": not shown");
        StartCoroutine(Answer(callback, false));
    }

    public void CheckVersion(Action<bool> callback)
    {
        Debug.Log("[SDK] CheckVersion: no update");
        StartCoroutine(Answer(callback, false));
    }

    IEnumerator Answer(Action<bool> callback, bool value)
    {
        yield return null;
        callback?.Invoke(value);
    }
}
