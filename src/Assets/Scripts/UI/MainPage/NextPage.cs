/*
 * Ends the loading screen. It logs the loading time and waits up to about five seconds for
 * subscription setup. Subscribers, or users for whom remote config removes the subscription, get
 * the main page bundle and scene loaded at once. Everyone else sees the subscription UI while the
 * scene loads in the background. asyncOperation and activateRequested let the two UI callbacks
 * arrive in either order.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class NextPage : MonoBehaviour
{
	private string bundleName = "mainapp/mainapp_mainpage.unity3d";
	private string sceneName = "MainApp_MainPage";

	private AsyncOperation asyncOperation;
	private bool activateRequested = false;

	void Start()
	{
		// Reads the singleton so its Instance getter has run before Show uses it.
		MainAppUtil.Instance.GetType();
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		PlayerPrefs.SetInt("send_loading_finish_event", 1);
		PlayerPrefs.SetString("subapp_backmap_reason", "none");
		// The current time in milliseconds since the Unix epoch, minus the stored start time in
		// milliseconds, divided by 1000, gives whole seconds; for example, 12,500 ms elapsed
		// reports 12.
		TimeSpan ts = new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks);
		long startTime = SQLiteExtension.SQLite.Instance.GetValue("mainapp", "home_loading_start_time", (long)0);
		long timeSpent = ((long)ts.TotalMilliseconds - startTime) / 1000;

		AnalyticsManager.SendEvent("home_loading_finish", new Dictionary<string, string>() { { "time_spent", string.Format("{0}", timeSpent) } });

		bool aniFinish = false;
		GameObject.Find("ani").GetComponent<LoadingAnim>().PlayCompleteAni(() =>
		{
			aniFinish = true;
		});

		// Polls 50 times at 0.1 s, so it waits at most about 5 s; UpdateSubscription runs only if
		// setup finishes within that window.
		for (int i = 0; i < 50; i++)
        {
			yield return new WaitForSeconds(0.1f);
			if (MainAppUtil.Instance.initSubscription)
			{
				MainAppUtil.Instance.UpdateSubscription();
				break;
			}
		}

		bool isRemoveSub = false;
		var commonValue = SDKManager.Instance.remoteConfig.GetCommonValue();
		if (commonValue != null)
			isRemoveSub = commonValue.RemoveSubscription;

		PlayerPrefs.SetInt("send_map_event", 0);

		if (MainAppUtil.Instance.isSubscription || isRemoveSub)
		{
			AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_person_texture.unity3d", null);
			AssetBundleManager.Instance.LoadAsset(bundleName, (AssetBundle obj) =>
			{
				if (obj != null)
				{
					SceneManager.LoadScene(sceneName);
				}
			});
		}
		else
		{
			// Waits up to another 5 s for the completion animation before opening the subscription
			// UI.
			for (int i = 0; i < 50; i++)
			{
				if (aniFinish)
					break;
				yield return new WaitForSeconds(0.1f);
			}
			// If the background load has already started, the first callback allows activation
			// directly; otherwise the flag it sets is copied onto the operation when
			// LoadSceneAsync creates it.
			Subscription.OpenUI("next", () =>
			{
				activateRequested = true;
				if (asyncOperation != null)
					asyncOperation.allowSceneActivation = true;
			}, true,null,()=> {
				AssetBundleManager.Instance.LoadAsset("mainapp/mainapp_person_texture.unity3d", null);
				AssetBundleManager.Instance.LoadAsset(bundleName, (AssetBundle obj) =>
				{
					if (obj != null)
					{
						asyncOperation = SceneManager.LoadSceneAsync(sceneName);
						asyncOperation.allowSceneActivation = activateRequested;
					}
				});
			});
		}
	}

}
