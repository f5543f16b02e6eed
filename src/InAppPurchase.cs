/*
 * Wraps Unity IAP for the app: on Start it registers every subscription and non-consumable product
 * listed in MainAppUtil.Instance with the store. Once the store reports success, it keeps the
 * controller and the platform extension, sets MainAppUtil.Instance.initSubscription and copies
 * localized prices back into those lists. Purchases, restores and subscription checks all go
 * through the stored controller, so they depend on initialization having finished first. Results
 * reach the rest of the app through the three public Action callbacks, and a failed initialization
 * is retried after ten seconds.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using System;
using System.Collections;

public class InAppPurchase:MonoBehaviour, IDetailedStoreListener {

	/// <summary>
	/// Set only in OnInitialized, so it stays null until the store has initialized.
	/// </summary>
	public IStoreController m_StoreController;        
	/// <summary>
	/// Only one of the two extension fields is filled, chosen by platform in OnInitialized, and
	/// Restore makes the same platform choice.
	/// </summary>
	private IAppleExtensions m_AppleExtensions;
	private IGooglePlayStoreExtensions m_GooglePlayStoreExtensions;
	/// <summary>
	/// Receives iapIndex, the index last passed to BuyIap, not an index derived from the purchased
	/// product.
	/// </summary>
	public System.Action<int> OnPurchaseSuccessEvent;
	public System.Action<string> OnPurchaseFailEvent;
	public System.Action<bool> OnRestoreEvent;
	private int iapIndex;

	void Start (){
		// Keeps this object, and so the store listener, alive across scene loads.
		DontDestroyOnLoad (this.gameObject);
		InitializePurchasing();
	}

	void InitializePurchasing()
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		// Subscriptions and iaps are registered with different product types, and the store
		// handles each product according to its type.
		for(int i = 0; i < MainAppUtil.Instance.subscriptions.Count; i++) {
            builder.AddProduct(MainAppUtil.Instance.subscriptions[i].id, ProductType.Subscription);
		}
		for(int i = 0; i < MainAppUtil.Instance.iaps.Count; i++) {
            builder.AddProduct(MainAppUtil.Instance.iaps[i].id, ProductType.NonConsumable);
		}
		// Asynchronous: the store answers through OnInitialized or OnInitializeFailed on this
		// object.
		UnityPurchasing.Initialize (this, builder);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Debug.Log ("In-App Purchasing successfully initialized");
		m_StoreController = controller;
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			m_AppleExtensions = extensions.GetExtension<IAppleExtensions> ();
		} else {
			m_GooglePlayStoreExtensions = extensions.GetExtension<IGooglePlayStoreExtensions>();
		}
		MainAppUtil.Instance.initSubscription = true;
		// Prices are read only after m_StoreController is set, because SetCurrency queries its
		// product list.
		SetCurrency ();
	}

	public void SetCurrency()
	{
		// On the editor and other platforms, the prices already stored in MainAppUtil.Instance are
		// left unchanged.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
            for (int i = 0; i < MainAppUtil.Instance.subscriptions.Count; i++) {
				Product subscriptionProduct = m_StoreController.products.WithID(MainAppUtil.Instance.subscriptions[i].id);
				// Only a CNY price replaces the currency symbol and the numeric price, but every
				// subscription still gets the store's formatted price string.
				if(subscriptionProduct.metadata.isoCurrencyCode == "CNY"){
					MainAppUtil.Instance.subscriptions[i].currency = "¥";
					MainAppUtil.Instance.subscriptions[i].price = (float)subscriptionProduct.metadata.localizedPrice;
				}
				MainAppUtil.Instance.subscriptions [i].currencyPrice = subscriptionProduct.metadata.localizedPriceString;
				Debug.Log("SetCurrency1 "+i+","+MainAppUtil.Instance.subscriptions[i].id+","+subscriptionProduct.metadata.localizedPriceString);
			}
			for (int i = 0; i < MainAppUtil.Instance.iaps.Count; i++) {
				Product iapProduct = m_StoreController.products.WithID(MainAppUtil.Instance.iaps[i].id);
				MainAppUtil.Instance.iaps [i].currencyPrice = iapProduct.metadata.localizedPriceString;
				Debug.Log("SetCurrency2 "+i+","+MainAppUtil.Instance.iaps[i].currencyPrice);
			}
		}

	}

    public void Restore()
    {
		// Any non-iPhone platform uses the Google Play extension, matching the choice made in
		// OnInitialized.
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			m_AppleExtensions.RestoreTransactions(OnRestore);
		} else {
			m_GooglePlayStoreExtensions.RestoreTransactions(OnRestore);
		}
    }

	void OnRestore(bool success,string error)
	{
		var message = "";
		if (success)
		{
			message = "Restore Successful";
		}
		else
		{
			message = "Restore Failed with error: " + error;
		}
		// Listeners get only the success flag, and the error text is only logged.
		if (OnRestoreEvent != null)
			OnRestoreEvent (success);

		Debug.Log(message);
	}

	public void BuySubscription()
	{
        Debug.Log("BuySubscription "+MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex].id);
		m_StoreController.InitiatePurchase(MainAppUtil.Instance.subscriptions[MainAppUtil.Instance.subscriptionIndex].id);
	}

	public void BuyIap(int index)
	{
        Debug.Log("BuyIap "+MainAppUtil.Instance.iaps[index].id);
		// Stored because ProcessPurchase reports this index instead of looking it up from the
		// purchased product.
		this.iapIndex = index;
		if(m_StoreController!=null)
			m_StoreController.InitiatePurchase(MainAppUtil.Instance.iaps[index].id);
	}
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product product = args.purchasedProduct;

		// Success is reported with the stored iapIndex whatever product was bought, and returning
		// Complete tells the store the purchase is finished.
		if (OnPurchaseSuccessEvent != null)
			OnPurchaseSuccessEvent (iapIndex);
		
		Debug.Log(string.Format("Processing Purchase: {0}", product.definition.id));
		return PurchaseProcessingResult.Complete;
	}

    public void OnInitializeFailed(InitializationFailureReason error)
    {
       // Forwards to the overload with no details, so both failure callbacks share the same
       // logging and retry.
       OnInitializeFailed(error, null);
    }

    public void OnInitializeFailed (InitializationFailureReason error, string message) {
        var errorMessage = $"Purchasing failed to initialize. Reason: {error}.";

        if (message != null) {
            errorMessage += $" More details: {message}";
        }

        Debug.Log(errorMessage);
		// ReInit waits 10 seconds and rebuilds the whole configuration, and each further failure
		// schedules another retry.
		StartCoroutine (ReInit ());
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log(string.Format("Purchase failed - Product: '{0}', PurchaseFailureReason: {1}", product.definition.id, failureReason));
        if (OnPurchaseFailEvent != null)
            OnPurchaseFailEvent(failureReason.ToString());
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription)
	{
		Debug.Log("Purchase failed - Product: '" + product.definition.id + "'," +
			string.Format(" Purchase failure reason: {0},", failureDescription.reason) +
			" Purchase failure details: " + failureDescription.message);
		
        if (OnPurchaseFailEvent != null)
            OnPurchaseFailEvent(failureDescription.reason.ToString());
	}

	public bool IsIapSubscribed(int index)
	{
		// Requires initialization, because m_StoreController is used here without a null check.
		Product product = m_StoreController.products.WithID(MainAppUtil.Instance.iaps[index].id);

		return product != null && product.hasReceipt;
	}

	public bool IsSubscribedTo()
	{
		bool subscribed = false;
		// Stops at the first subscription the store reports as active.
		for(int i = 0; i < MainAppUtil.Instance.subscriptions.Count; i++) {
			if (IsSubscribedTo (m_StoreController.products.WithID (MainAppUtil.Instance.subscriptions [i].id))) {
				subscribed = true;
				break;
			}
		}
		return subscribed;
	}

	public bool IsSubscribedTo(string id, bool isOnce = false)
	{
        // Returns false instead of querying the store before initialization.
        return null != m_StoreController && IsSubscribedTo(m_StoreController.products.WithID(id), isOnce);
	}

	private static bool IsSubscribedTo(Product product, bool isOnce = false)
	{
		// A missing product or a missing receipt both count as not subscribed.
		if (product?.receipt == null)
			return false;
		// isOnce only checks that a receipt exists, so expiry is not examined.
		if (isOnce)
			return product != null && product.hasReceipt;

		// SubscriptionManager parses the receipt, and only Result.True counts, so False or
		// Unsupported results give false.
		return new SubscriptionManager(product, null).getSubscriptionInfo().isSubscribed()== Result.True;
	}

	IEnumerator ReInit() {
		yield return new WaitForSeconds (10);
		InitializePurchasing ();
	}
}
