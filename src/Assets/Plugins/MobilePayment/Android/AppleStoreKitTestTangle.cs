/*
 * Holds a fixed encoded byte table with its order array and integer key, and returns the decoded
 * bytes through Data(). The tangle classes here share this shape and differ only in their stored
 * values.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class AppleStoreKitTestTangle
    {
        /// <summary>
        /// The base64 text becomes bytes in a static field initializer, so this happens once, when
        /// the type is initialized.
        /// </summary>
        private static byte[] data = Convert.FromBase64String("tAKBKdK/fUW0XCzpdChxA5xN4XCkqri4Rr28ibq4uEaJt7+67KS2uN6cABLVitwUYXsjwfG2UHV4nrR/m4m0v7CTP/E/TrS4uLi8ubo7uLZqz6lLSdBVdNsgyEDZMz3xgX0EMurN1svc8tDNiaeutIuJiY2JiIiOBHlvpPkn7gCBKc7P62sR8snXAd7xP060uLC4r7HqzdbL3PLQzYk7uJXMX/UIq2pEWqbntMQB4W4ZxV3GMhVMJgmwgRrXwnKf6bOjWDBoy899ELIKdtu2Qg0FTmI955FS/rRIVDVYyGLz/EqUoC+67zgf/VfMzuLqvbq1serN1svc8tDNiKiJtr+67L08wfF3eXyrqNO2tReWvHPWw93GmXbdhdQ54Io1c4+/k6iiNPB3sUbf2hIuI5J6k2FpC1hs47SAotbekRDyKgKzQRiYh3HYYJ1x56bMh2MqYm5dwREWEdQeeGPRlN91dpCy6ZVazYioiba/uuy9s7Wx6s3Wy9zy0M277OqIromsv7CTP/E/TrS4sLivsYijKDkABly1coUCt/3bn0O9kA/wdsEV5AOH5umS5ZA1ZHtuk65mmw2Js7+xkr+4vLy+urqJtL+wkz/xP4yLiozjrrSNiYmKi46IjoyLiozjuEa9vbq7uz2Jr7+67KScuLhGvbWIqIm2v7rsvbK1serN1svc8tDNiLO1serN1svc8tDNiKiJtr+67L2yqzpvPsHUIATnCrNZIXdPU3o31NC5iTu4s7s7uLi5YsYphZXKtmIun9nPjutVRhWg5LWsljO2TDBxbpKkieaIqIm2v7rsvbq1serN1svc8tCJO7rNiTu75Rm6u7i7u7i4ibS/sPgcx7A0A4SEdMnuYVRWbGPOcSq9pVawMcHcdzhLNMtevqPXn6tOiwiygPVy9td5CuYOLAMAEeTzzRJW1pM/8T9OtLi4sry5ieaIqIm2v7rssomwv7rsvb+qu+zqiK6JrL+wkz97Ql/mq3i7uri5uBqCiYCJtr+67Hn+kfJS43iSsO+VHBOwusKLiGVRTrS4uLK8ubo7uLi5C7lZhUhRUNu1serN1svc8tDNiLKJsL+67L2/ql7WWaJftNF0nNd6z7FM87IXw82FIEIKM+wmVqSRAeaTaMomjP6OAv9SDvk4hD6EyehofeQ0HGXG0+GjZ6dVkii8HoT2");


        private static int[] order = new int[] { 23,28,35,13,34,6,32,12,39,19,18,24,35,38,36,40,40,26,19,32,40,25,30,35,29,32,38,41,36,43,39,35,32,39,40,36,43,41,41,43,40,41,43,43,44 };
        private static int key = 185;

        public static readonly bool IsPopulated = true;


        /// <summary>
        /// IsPopulated is a readonly true, so execution reaches the return. Each call passes the
        /// same data, order and key to the static helper and returns what it gives back.
        /// </summary>
        public static byte[] Data() {
            if (IsPopulated == false)
                return null;

            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
