/*
 * Locks a sub-app scene behind a purchase. Start sets the purchase handlers, starts scrolling the
 * content of "GameUI/BG/Scroll View" and, after 2 s, opens either the subscription UI (iapType 1)
 * or a per-room IAP screen. If that UI returns without an active subscription or a bought item,
 * the lock fills dic with analytics fields, shows a dimmed mask and the lock image, and brings the
 * home, store and more-games buttons to the front. OnClickBuy starts a purchase with OnSuccess and
 * OnFail placed on the shared inAppPurchase. Success unlocks and destroys the lock, failure lets
 * the player retry, and OnDisable clears the handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class SceneLock : MonoBehaviour
{
	public Transform mask;
	public Transform lockImg;
	public Transform label;
	public Transform countDown;
	public Transform loading;
	public Text time;
	[HideInInspector]
	public RectTransform content;
	/// <summary>
	/// Seconds left in TimeCountDown, shown as "00:ss".
	/// </summary>
	int timing = 15;
	[HideInInspector]
	public int sub = 1;

	public Action<int> OnSuccess;
	public Action<string> OnFail;

	/// <summary>
	/// Analytics payload shared by every purchase event; only Show's callbacks fill it, so it stays
	/// empty until one of them reaches the locked branch.
	/// </summary>
	Dictionary<string, string> dic = new Dictionary<string, string>();

	private void Start()
	{
		// Both handlers ignore their argument and forward to PurchaseSuccess or PurchaseFail.
		OnSuccess = (int num) => { PurchaseSuccess(); };
		OnFail = (string reason) => { PurchaseFail(reason); };

		content = GameObject.Find("GameUI/BG/Scroll View").GetComponent<ScrollRect>().content.GetComponent<RectTransform>();
		MoveContent();
		StartCoroutine(Show());
	}

	IEnumerator Show()
	{
		yield return new WaitForSeconds(2f);

		// Looks up sub_app_id with "room" replaced by "level"; only a positive result replaces
		// sub, so a missing id keeps the default of 1.
		int newIndex = MainAppUtil.Instance.detailConfig.GetIndexByName(PlayerPrefs.GetString("sub_app_id", "").Replace("room", "level"));
		if (newIndex > 0)
			sub = newIndex;

		if (MainAppUtil.Instance.iapType == 1)
		{
			// When the UI returns and a subscription is active, the scroll tween is stopped,
			// UIController is refreshed and the lock removed; otherwise the lock is shown.
			Subscription.OpenUI("subapp_enter", () => {
				if (MainAppUtil.Instance.isSubscription)
				{
					if (content != null)
						content.DOKill();
					if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
					{
						GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription();
					}
					Destroy(gameObject);
				}
				else
				{
					var subscription = MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex];
					var subscriptionId = subscription.id;
					var period = subscription.period;
					dic["period"] = period + "_" + subscription.currencyPrice;
					dic["impression_times"] = PlayerPrefs.GetInt("ShowSubscriptionNum", 0).ToString();
					dic["iap_id"] = subscriptionId;
					dic["imp_reason"] = "multiplely_click_in_subapp";
					dic["sub_app_id"] = PlayerPrefs.GetString("sub_app_id", "");

					mask.GetComponent<Image>().color = new Color(0, 0, 0, 0.35f);
					mask.GetComponent<Button>().enabled = true; ;
					lockImg.gameObject.SetActive(true);

					// Moving these to the last sibling draws them after the lock and mask, so they
					// stay on top.
					if (transform.parent.Find("home") != null)
					{
						transform.parent.Find("home").transform.SetAsLastSibling();
					}

					if (transform.parent.Find("store") != null)
					{
						transform.parent.Find("store").transform.SetAsLastSibling();
					}

					if (transform.parent.Find("[MoreGameButton]") != null)
					{
						transform.parent.Find("[MoreGameButton]").transform.SetAsLastSibling();
					}
				}
			}, false, PlayerPrefs.GetString("sub_app_id", ""));
		}
		else
		{
			IapScene.Show("room", sub.ToString(), "subapp_enter", () => {

				if (MainAppUtil.Instance.isSubscription)
				{
					if (content != null)
						content.DOKill();
					if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
					{
						GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription();
					}
					Destroy(gameObject);
				}
				else
				{
					// A purchase of this single item also unlocks, but unlike the subscription
					// path it does not refresh UIController.
					if (MainAppUtil.Instance.iaps[sub].isIaped)
					{
						if (content != null)
							content.DOKill();
						Destroy(gameObject);
					}
					else
					{
						var subscription = MainAppUtil.Instance.iaps[sub];
						var subscriptionId = subscription.id;
						dic["period"] = subscription.currencyPrice;
						dic["impression_times"] = PlayerPrefs.GetInt("IapNum", 0).ToString();
						dic["iap_id"] = subscriptionId;
						dic["imp_reason"] = "multiplely_click_in_subapp";
						dic["sub_app_id"] = PlayerPrefs.GetString("sub_app_id", "");

						mask.GetComponent<Image>().color = new Color(0, 0, 0, 0.35f);
						mask.GetComponent<Button>().enabled = true; ;
						lockImg.gameObject.SetActive(true);

						if (transform.parent.Find("home") != null)
						{
							transform.parent.Find("home").transform.SetAsLastSibling();
						}

						if (transform.parent.Find("store") != null)
						{
							transform.parent.Find("store").transform.SetAsLastSibling();
						}

						if (transform.parent.Find("[MoreGameButton]") != null)
						{
							transform.parent.Find("[MoreGameButton]").transform.SetAsLastSibling();
						}
					}
				}
				
			}, false);
		}

		

	}

	public void OnClickBuy()
	{
		Util.PlaySoundName("Button");
		// With no network, the player only sees an alert and the mask keeps its button.
		if(!InterfaceManager.netAvailable)
        {
			MainAppUtil.Instance.ShowAlert(AlertController.AlertType.NoInternet);
			return;
        }
		// The mask button is disabled while a purchase runs, so repeated taps cannot start another
		// one.
		mask.GetComponent<Button>().enabled = false;
		if (MainAppUtil.Instance.initSubscription)
		{
			MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = OnSuccess;
			MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = OnFail;
			loading.gameObject.SetActive(true);
			if (MainAppUtil.Instance.iapType == 1)
			{
				AnalyticsManager.SendEvent("subscription_impression", dic);

				AnalyticsManager.SendEvent("subscription_get_started", dic);
				MainAppUtil.Instance.BuySubscription();
			}
			else
			{
				AnalyticsManager.SendEvent("iap_impression", dic);

				AnalyticsManager.SendEvent("iap_get_started", dic);

				MainAppUtil.Instance.BuyIap(sub);
			}
		}
		else
		{
			// Without purchasing set up, this goes straight to the failure path, which re-enables
			// the mask.
			PurchaseFail("Subscription not init");
		}
	}

	void PurchaseSuccess()
	{
		Debug.Log("Subscription PurchaseSuccess");
		// A subscription sets the global flag and the user property; an IAP marks only the item at
		// sub as bought.
		if (MainAppUtil.Instance.iapType == 1)
		{
			MainAppUtil.Instance.isSubscription = true;
			AnalyticsManager.SetUserProperty("subscriber", "yes");
			MainAppUtil.Instance.SubscriptChange();
			AnalyticsManager.SendEvent("subscription_success", dic);
			if (GameObject.Find("GameUI") && GameObject.Find("GameUI").GetComponent<UIController>() != null)
			{
				GameObject.Find("GameUI").GetComponent<UIController>().RefreshSubscription();
			}
		}
		else
		{
			MainAppUtil.Instance.iaps[sub].isIaped = true;
			AnalyticsManager.SendEvent("iap_success", dic);
		}

		if (content != null)
			content.DOKill();
		// Swaps the closed lock for the open one, fades it out over 1 s, then destroys the lock.
		lockImg.Find("open").gameObject.SetActive(true);
		lockImg.Find("close").gameObject.SetActive(false);
		loading.gameObject.SetActive(false);

		lockImg.GetComponent<CanvasGroup>().DOFade(0, 1).OnComplete(() =>
		{
			Destroy(gameObject);
		});

	}

	void PurchaseFail(string reason)
	{
		Debug.Log("Subscription PurchaseFail,reason:" + reason);
		// The mask button is enabled again so the player can retry.
		mask.GetComponent<Button>().enabled = true;
		loading.gameObject.SetActive(false);
		if (MainAppUtil.Instance.IsChinese)
			InterfaceManager.popAlertDialog("购买失败。");
		else
			InterfaceManager.popAlertDialog("Purchases Fail.");

		if (MainAppUtil.Instance.iapType == 1)
		{
			AnalyticsManager.SendEvent("subscription_close", dic);
		}
		else
		{
			AnalyticsManager.SendEvent("iap_close", dic);
		}
	}

	void OnDisable()
    {
		// Clearing the shared handlers stops purchase results that arrive after this lock is
		// disabled from reaching it.
		MainAppUtil.Instance.inAppPurchase.OnPurchaseSuccessEvent = null;
		MainAppUtil.Instance.inAppPurchase.OnPurchaseFailEvent = null;
	}

	/// <summary>
	/// Scrolls left at 233 units per second: from x 0 the trip to -1165 takes 1165/233 = 5 s. After
	/// that it restarts endlessly from -1165 to 1165 over 10 s, which is 2330/10, the same speed.
	/// </summary>
	void MoveContent()
	{
		if (content != null)
		{
			var cPos = content.anchoredPosition.x;
			content.DOAnchorPosX(-1165, (cPos+1165)/233).SetEase(Ease.Linear).OnComplete(() => {
				content.DOAnchorPosX(1165, 10).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
			});
		}
	}

	void RefreshStore()
	{
		// The store button is shown only to non-subscribers.
		Transform store = transform.parent.Find("store");
		if (store != null)
		{
			store.gameObject.SetActive(!MainAppUtil.Instance.isSubscription);
		}
	}

	IEnumerator TimeCountDown()
	{
		// Counts down once per second and updates the label. One second after it reaches 0, the
		// lock is reset to its closed state, the mask is shown, the create button is re-enabled
		// and scrolling starts again.
		while (timing > 0)
		{
			yield return new WaitForSeconds(1);
			timing--;
			time.text = string.Format("00:{0:D2}", timing);
		}
		yield return new WaitForSeconds(1);

		lockImg.Find("StarBurst2D").gameObject.SetActive(false);
		countDown.gameObject.SetActive(false);
		lockImg.gameObject.SetActive(true);
		mask.gameObject.SetActive(true);
		mask.GetComponent<Button>().enabled = true;
		lockImg.Find("open").gameObject.SetActive(false);
		lockImg.Find("close").gameObject.SetActive(true);
		lockImg.GetComponent<CanvasGroup>().alpha = 1;

		if (GameObject.Find("GameUI/Menu/BtnCreateNPC") != null)
		{
			GameObject.Find("GameUI/Menu/BtnCreateNPC").gameObject.SetActive(true);
		}
		MoveContent();
	}
}
