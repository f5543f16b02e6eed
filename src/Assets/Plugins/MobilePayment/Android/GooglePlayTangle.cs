/*
 * Same shape as the other tangle classes: a short base64 byte table, an order array and a key,
 * decoded through Data() on each call while IsPopulated is true.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        private static byte[] data = Convert.FromBase64String("UExBQ0VIT0xERVI=");
        private static int[] order = new int[] { 2,13,10,6,10,5,7,8,9,13,11,12,12,13,14 };
        private static int key = 110;

        public static readonly bool IsPopulated = true;


        public static byte[] Data() {
            if (IsPopulated == false)
                return null;

            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
