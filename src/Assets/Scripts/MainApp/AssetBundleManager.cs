// Stand-in for the game's asset-bundle loader: loads a bundle through the engine's AssetBundle on a later frame; a missing bundle goes to the failure callback, or gives the callback null.
using System;
using System.Collections;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    static AssetBundleManager s_Instance;

    public static AssetBundleManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject("[AssetBundleManager]");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<AssetBundleManager>();
            }
            return s_Instance;
        }
    }

    public void LoadAsset(string bundleName, Action<AssetBundle> callback, Action failCallback = null)
    {
        StartCoroutine(Load(bundleName, callback, failCallback));
    }

    IEnumerator Load(string bundleName, Action<AssetBundle> callback, Action failCallback)
    {
        yield return null;
        AssetBundle bundle = AssetBundle.LoadFromFile(bundleName);
        if (bundle == null)
        {
            Debug.LogWarning("AssetBundleManager: bundle not found: " + bundleName);
            if (failCallback != null)
            {
                failCallback();
                yield break;
            }
        }
        callback?.Invoke(bundle);
    }
}
