// Stand-in for Unity IAP's receipt helpers: SubscriptionManager (reads the stand-in's own receipts) and Security.Obfuscator (un-tangles the tangle classes' bytes).
namespace UnityEngine.Purchasing
{
    public enum Result { True, False, Unsupported }

    public class SubscriptionInfo
    {
        readonly bool m_Subscribed;
        internal SubscriptionInfo(bool subscribed) { m_Subscribed = subscribed; }
        public Result isSubscribed() { return m_Subscribed ? Result.True : Result.False; }
    }

    // A subscription exists only where the stand-in issued a receipt for a subscription product (never, unless a test switched it to paid).
    public class SubscriptionManager
    {
        readonly Product m_Product;
        public SubscriptionManager(Product product, string intro_json) { m_Product = product; }
        public SubscriptionInfo getSubscriptionInfo()
        {
            return new SubscriptionInfo(m_Product != null && m_Product.hasReceipt && m_Product.definition.type == ProductType.Subscription);
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public static class Obfuscator
    {
        // Undoes the listed swaps (last first, pairs outside the data skipped), then XORs each byte with the key.
        public static byte[] DeObfuscate(byte[] data, int[] order, int key)
        {
            var res = (byte[])data.Clone();
            for (int i = order.Length - 1; i >= 0; i--)
            {
                int j = order[i];
                if (i >= res.Length || j < 0 || j >= res.Length) continue;
                byte t = res[i]; res[i] = res[j]; res[j] = t;
            }
            for (int i = 0; i < res.Length; i++) res[i] = (byte)(res[i] ^ key);
            return res;
        }
    }
}
