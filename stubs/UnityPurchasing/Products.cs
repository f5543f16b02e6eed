// Stand-in for Unity IAP's product types: Product, its definition and store metadata, and the controller's product collection.
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
        /// <summary>
        /// Always equal to the id here, whereas Unity IAP lets each store use its own id.
        /// </summary>
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
    }

    // Placeholder store data: the stand-in has no store to ask for real prices.
    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "$0.00";
        public string localizedTitle { get; }
        public string localizedDescription { get; } = "";
        public string isoCurrencyCode { get; } = "USD";
        public decimal localizedPrice { get; } = 0m;
        public ProductMetadata(string title) { localizedTitle = title; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Fixed at true, not taken from a store as in Unity IAP.
        /// </summary>
        public bool availableToPurchase { get; } = true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
        internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
    }

    public class ProductCollection
    {
        public Product[] all { get; }
        internal ProductCollection(Product[] products) { all = products; }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }
}
