// Stand-in for Unity IAP's purchasing flow: ConfigurationBuilder, StandardPurchasingModule, UnityPurchasing.Initialize, the store controller and listener interfaces. Every purchase answers unpaid.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitializeFailed(InitializationFailureReason error, string message);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IDetailedStoreListener : IStoreListener
    {
        void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool, string> callback);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool, string> callback);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        // Test-only switch: the stand-in answers unpaid unless a test sets this (and resets it itself). No src/ or player/ code sets it.
        public static bool TestAnswersPaid;

        static readonly StandardPurchasingModule s_Instance = new StandardPurchasingModule();
        StandardPurchasingModule() { }
        public static StandardPurchasingModule Instance() { return s_Instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        ConfigurationBuilder() { }
        /// <summary>
        /// The modules are ignored; the builder keeps only the products added to it.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (products.All(p => p.id != id)) products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store answers on a later frame, as the app store does.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.products.Select(d => new Product(d)).ToArray());
            StoreDriver.Later(() => listener.OnInitialized(store, store));
        }
    }

    // The store the stand-in answers as: products with no receipt, purchases refused (unpaid), restores that find nothing.
    internal sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
    {
        readonly IStoreListener m_Listener;
        public ProductCollection products { get; }
        internal StandInStore(IStoreListener listener, Product[] all) { m_Listener = listener; products = new ProductCollection(all); }

        public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

        public void InitiatePurchase(string productId)
        {
            var product = products.WithID(productId);
            if (product == null) StoreDriver.Later(() => Fail(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable, "No product with this id was configured."));
            else InitiatePurchase(product);
        }

        public void InitiatePurchase(Product product)
        {
            StoreDriver.Later(() =>
            {
                if (!StandardPurchasingModule.TestAnswersPaid) { Fail(product, PurchaseFailureReason.PaymentDeclined, "The billing stand-in answers unpaid."); return; }
                product.transactionID = "test-" + Guid.NewGuid().ToString("N");
                product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"test\"}";
                // The returned PurchaseProcessingResult is not used, and this controller has no
                // ConfirmPendingPurchase, so a Pending answer keeps nothing open as it would in
                // Unity IAP.
                m_Listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        void Fail(Product product, PurchaseFailureReason reason, string message)
        {
            if (m_Listener is IDetailedStoreListener detailed) detailed.OnPurchaseFailed(product, new PurchaseFailureDescription(product.definition.id, reason, message));
            else m_Listener.OnPurchaseFailed(product, reason);
        }

        /// <summary>
        /// Reports success on a later frame with no transactions, on either extension; in Unity IAP
        /// a restore makes the store replay owned purchases through ProcessPurchase.
        /// </summary>
        public void RestoreTransactions(Action<bool, string> callback) { StoreDriver.Later(() => callback?.Invoke(true, null)); }
    }

    // The hidden object that runs the store's answers on a later frame.
    internal sealed class StoreDriver : MonoBehaviour
    {
        static StoreDriver s_Driver;
        readonly List<KeyValuePair<int, Action>> m_Queue = new List<KeyValuePair<int, Action>>();

        internal static void Later(Action answer)
        {
            if (s_Driver == null)
            {
                var go = new GameObject("[UnityPurchasing]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<StoreDriver>();
            }
            s_Driver.m_Queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
        }

        void Update()
        {
            foreach (var item in m_Queue.Where(q => q.Key < Time.frameCount).ToArray()) { m_Queue.Remove(item); item.Value(); }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }

    public class PurchaseFailureDescription
    {
        public string productId { get; }
        public PurchaseFailureReason reason { get; }
        public string message { get; }
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message) { this.productId = productId; this.reason = reason; this.message = message; }
    }
}
