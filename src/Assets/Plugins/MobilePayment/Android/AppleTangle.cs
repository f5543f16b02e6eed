/*
 * Stores an encoded byte table together with an order array and an integer key. The decoded bytes
 * are exposed only through Data(), which hands those three fields to the static helper on its last
 * line.
 */
using System;

namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Converted from base64 by a static field initializer, so the conversion runs once per
        /// type initialization rather than on each Data() call.
        /// </summary>
        private static byte[] data = Convert.FromBase64String("9OtaGN3T8N3a3t7c2dnrWm3BWmjxXZNdLNba2t7e2+u56tDr0t3Yjtbd0vFdk10s1tra3t7b2Fna2tuHtb/7uLS1v7KvsrS1qPu0vfuuqL7d69Td2I7GyNraJN/e69ja2iTrxvf7uL6pr7K9sri6r777q7S3sriisr2yuLqvsrS1+5qur7O0qbKvouqJvreyurW4vvu0tfuvs7Ko+7i+qaHrWdqt69Xd2I7G1NraJN/f2NnaauuDN4Hf6VezaFTGBb6oJLyFvmei+7qoqK62vqj7uri4vquvurW4vlna293S8V2TXSy4v97a61op6/HdbMBmSJn/yfEc1MZtlkeFuBOQW8wSwqkuhtUOpIRAKf7YYY5UlobWKre++5K1uPXq/ev/3diO39DIxpqrnqXEl7CLTZpSH6+50MtYmlzoUVqkmnNDIgoRvUf/sMoLeGA/wPEYxN/dyNmOiOrI68rd2I7f0cjRmqurrKz1uqurt771uLS29Lqrq7e+uLpORaHXf5xQgA/N7OgQH9SWFc+yCnMHpfnuEf4OAtQNsA95//jKLHp3VKhaux3AgNL0SWkjn5Mru+NFzi5weKpJnIiOGnT0mmgjIDirFj14l6m6uK+yuL77qK+6r762vrWvqPXrxEoAxZyLMN42haJf9jDteYyXjjcbuOisLOHc940wAdT61QFhqMKUbtRG5ijwkvPBEyUVbmLVAoXHDRDmkgOtROjPvnqsTxL22dja29p4Wdr96//d2I7f0MjGmqurt777mL6pr7m3vvuor7q1v7qpv/uvvqm2qPu6UMJSBSKQty7ccPnr2TPD5SOL0gi/7vjOkM6CxmhPLC1HRRSLYRqDi27hdi/U1dtJ0Gr6zfWvDufWALnN6O2B67nq0OvS3diO393I2Y6I6sjT8N3a3t7c2drNxbOvr6uo4fT0rMReWF7AQuac7ClyQJtV9w9qS8kDW8/wC7KcT63SJS+wVvWbfSyclqTThetZ2srd2I7G+99Z2tPrWdrf6+7p6u/r6O2BzNbo7uvp6+Lp6u/r61nfYOtZ2Hh72Nna2dna2evW3dKvs7Spsq+i6s3rz93Yjt/YyNaaq6+yvbK4uq+++7mi+7q1ovuruqmvq7e++5i+qa+yvbK4uq+ytLX7mq68VNNv+ywQd/f7tKtt5NrrV2yYFN7b2Fna1NvrWdrR2Vna2ts/SnLS3diOxtXfzd/P8AuynE+t0iUvsFart777ibS0r/uYmuvFzNbr7evv6eb9vPtR6LEs1lkUBTB49CKIsYC/gnze0qfMm43Kxa8IbFD44Jx4DrT7tL37r7O++6+zvrX7uqurt7K4utw3puJYUIj7COMfamRBlNGwJPAnzevP3diO39jI1pqrq7e++4m0tK/tQpf2o2w2V0AHKKxAKa0JrOuUGvWbfSyclqTThevE3diOxvjfw+vNZS+oQDUJv9QQopTvA3nlIqMksBMC7aQaXI4CfEJi6ZkgAw6qRaV6if85MApsqwTUnjr8ESq2ozY8bszM68rd2I7f0cjRmqurt777krW49er7urW/+7i+qa+yvbK4uq+ytLX7q/uYmutZ2vnr1t3S8V2TXSzW2trai3FRDgE/JwvS3Oxrrq76");


        /// <summary>
        /// Neither order nor key is changed anywhere in this class; only Data() reads them.
        /// </summary>
        private static int[] order = new int[] { 37,1,47,43,29,44,11,38,28,26,40,34,59,19,43,25,17,47,36,36,54,55,24,46,25,57,57,27,40,42,47,54,46,40,35,49,46,40,38,40,44,44,42,55,55,47,49,56,52,55,51,59,52,54,59,58,59,57,59,59,60 };
        private static int key = 219;

        /// <summary>
        /// Public, so callers can check for a table before calling Data(). When it is false, Data()
        /// returns null instead of decoding.
        /// </summary>
        public static readonly bool IsPopulated = true;


        /// <summary>
        /// Decoding runs on every call, since nothing here caches the result.
        /// </summary>
        public static byte[] Data() {
            if (IsPopulated == false)
                return null;

            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
