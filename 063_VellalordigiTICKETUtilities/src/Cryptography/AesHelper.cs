/*
 * Encrypts and decrypts byte arrays and streams with transformers built from a user name and
 * password. Each public call builds a key from the credentials and the direction, then takes a
 * transformer from a short-lived cache guarded by one lock, creating one when none is cached. Any
 * CryptographicException thrown during the transform is wrapped in an InvalidOperationException.
 * An encryptor is only handed out after a trial round trip: it encrypts a fixed 4097-byte pattern,
 * and a decryptor built from the same inputs must read it back without throwing, within three
 * attempts.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using Vellalor.digiTICKET.Utilities.Caching;

namespace Vellalor.digiTICKET.Utilities.Cryptography
{
    public static class AesHelper
    {
        /// <summary>
        /// Hands cache lookups to TransformerKey's own equality and hash. Two null keys count as
        /// unequal, and hashing a null key throws ArgumentNullException.
        /// </summary>
        private class TransformerKeyEqualityComparer : IEqualityComparer<TransformerKey>
        {
            public bool Equals(TransformerKey x, TransformerKey y)
            {
                return x != null && y != null && x.Equals(y);
            }

            public int GetHashCode(TransformerKey obj)
            {
                if (obj == null) throw new ArgumentNullException("obj");

                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Cache key made of the credentials and the direction. GetOrCreateTransformer rejects null
        /// or empty credentials before it builds a key, so the string hashing in GetHashCode does
        /// not see null on that path.
        /// </summary>
        private class TransformerKey : IEquatable<TransformerKey>
        {
            private readonly string _UserName;
            private readonly string _Password;
            private readonly CryptoStreamMode _Mode;

            public TransformerKey(string userName, string password, CryptoStreamMode mode)
            {
                _UserName = userName;
                _Mode = mode;
                _Password = password;
            }

            public bool Equals(TransformerKey other)
            {
                return other != null
                    && _UserName == other._UserName
                    && _Password == other._Password
                    && _Mode == other._Mode;
            }
            ICryptoTransformer CreateTransformer()
            {
                return AesHelper.CreateTransformer(_Mode, _UserName, _Password);
            }

            public override int GetHashCode()
            {
                // Multiplication binds tighter than XOR, so this computes (user hash * 397) ^
                // (password hash * 397) ^ mode hash. Two keys with the user name and password
                // swapped hash alike, and Equals tells them apart.
                return _UserName.GetHashCode() * 397 ^ _Password.GetHashCode() * 397 ^ _Mode.GetHashCode();
            }

            /// <summary>
            /// Static wrapper that lets the private instance factory be passed to the cache's
            /// GetOrAdd as a method group.
            /// </summary>
            internal static ICryptoTransformer CreateTransformer(TransformerKey key)
            {
                return key.CreateTransformer();
            }
        }

        internal const string DEFAULT_INITIALIZATION_VECTOR = "ds/$8WNt{cZkF?!C";
        internal const byte DEFAULT_ITERATIONS = 1;
        internal const short DEFAULT_KEY_SIZE = 256;
        const int MAX_TRIES = 3;

        // Cached transformers expire after 5 seconds.
        static object _TransformerCacheLock = new object();
        static IValueCache<TransformerKey, ICryptoTransformer> _TransformerCache = new ExpiringValueCache<TransformerKey, ICryptoTransformer>(TimeSpan.FromSeconds(5), new TransformerKeyEqualityComparer());

        internal static readonly byte[] DefaultInitializationVectorBytes = Encoding.UTF8.GetBytes(DEFAULT_INITIALIZATION_VECTOR);

        /// <summary>
        /// Only CryptographicException is rewrapped. Argument exceptions for empty credentials, and
        /// any other exceptions, pass through unchanged.
        /// </summary>
        public static byte[] Decrypt(string userName, string password, byte[] value)
        {
            try
            {
                return GetOrCreateTransformer(CryptoStreamMode.Read, userName, password).Transform(value);
            }
            catch (CryptographicException cex)
            {
                throw new InvalidOperationException("Unable to decrypt value", cex);
            }
        }

        public static Stream Decrypt(string userName, string password, Stream value)
        {
            var result = new MemoryStream();
            try
            {
                GetOrCreateTransformer(CryptoStreamMode.Read, userName, password).Transform(value, result);
                // Rewinds the filled output so the caller reads the result from its first byte
                // rather than from the end.
                result.Seek(0, SeekOrigin.Begin);
            }
            catch (CryptographicException cex)
            {
                throw new InvalidOperationException("Unable to decrypt value", cex);
            }

            return result;
        }

        static readonly byte[] _ValidationBytes = CreateValidationBytes();

        public static byte[] Encrypt(string userName, string password, byte[] value)
        {
            try
            {
                return GetOrCreateTransformer(CryptoStreamMode.Write, userName, password).Transform(value);
            }
            catch (CryptographicException cex)
            {
                throw new InvalidOperationException("Unable to encrypt value", cex);
            }
        }

        public static Stream Encrypt(string userName, string password, Stream value)
        {
            var result = new MemoryStream();
            try
            {
                GetOrCreateTransformer(CryptoStreamMode.Write, userName, password).Transform(value, result);
                result.Seek(0, SeekOrigin.Begin);
            }
            catch (CryptographicException cex)
            {
                throw new InvalidOperationException("Unable to encrypt value", cex);
            }

            return result;
        }

        #region Transformers
        /// <summary>
        /// Calls with an equal user name, password and direction get the cached transformer while
        /// it is still in the cache, instead of building and revalidating a new one.
        /// </summary>
        static ICryptoTransformer GetOrCreateTransformer(CryptoStreamMode mode, string userName, string password)
        {
            if (string.IsNullOrEmpty(userName)) throw new ArgumentNullException("userName");
            if (string.IsNullOrEmpty(password)) throw new ArgumentNullException("password");

            var key = new TransformerKey(userName, password, mode);
            ICryptoTransformer result;
            lock (_TransformerCacheLock)
            {
                // The lock makes each lookup-or-add run one at a time, so concurrent callers do
                // not use the cache at the same moment.
                result = _TransformerCache.GetOrAdd(key, TransformerKey.CreateTransformer);
            }
            return result;
        }

        /// <summary>
        /// Passes the user name's UTF-8 bytes to the parameter named password and the password's
        /// bytes to the one named salt. It adds one iteration, the default vector bytes and a key
        /// size of 256.
        /// </summary>
        static ICryptoTransformer CreateTransformer(CryptoStreamMode mode, string userName, string password)
        {
            if (string.IsNullOrEmpty(userName)) throw new ArgumentNullException("userName");
            if (string.IsNullOrEmpty(password)) throw new ArgumentNullException("password");

            // Function created to centralize encryption block constants
            return CreateTransformer(mode
                                    , Encoding.UTF8.GetBytes(userName)
                                    , Encoding.UTF8.GetBytes(password)
                                    , DEFAULT_ITERATIONS
                                    , DefaultInitializationVectorBytes
                                    , DEFAULT_KEY_SIZE);
        }

        /// <summary>
        /// Read mode returns a decryptor at once. Write mode keeps the first encryptor that passes
        /// a round-trip check, and any other mode value throws ArgumentOutOfRangeException.
        /// </summary>
        static ICryptoTransformer CreateTransformer(CryptoStreamMode mode, byte[] password, byte[] salt, byte passwordIterations, byte[] initialVector, short keySize)
        {
            ICryptoTransformer result;
            switch (mode)
            {
                case CryptoStreamMode.Read:
                    result = new CryptoTransformer(mode, password, salt, passwordIterations, initialVector, keySize);
                    break;

                case CryptoStreamMode.Write:

                    result = null;

                    // One decryptor built from the same inputs serves every attempt, and it is
                    // disposed when the loop ends, whether or not an encryptor passed.
                    using (ICryptoTransformer validationTransformer = new CryptoTransformer(CryptoStreamMode.Read, password, salt, passwordIterations, initialVector, keySize))
                    {
                        for (int ii = 0; ii < MAX_TRIES; ii++)
                        {
                            result = new CryptoTransformer(CryptoStreamMode.Write, password, salt, passwordIterations, initialVector, keySize);
                            try
                            {
                                // The check passes when encrypting the validation bytes and then
                                // decrypting the output both finish without an exception. The
                                // decrypted bytes are not compared with the input.
                                validationTransformer.Transform(result.Transform(_ValidationBytes));
                                break;
                            }
                            catch (Exception ex)
                            {
                                // A failed encryptor is disposed and set to null so the test below
                                // can detect that all three attempts failed. Each failure is
                                // logged with its attempt number, for example Try #2/3.
                                result.Dispose();
                                result = null;
                                Log.Add(ex, string.Format("Failed to create valid encryptor.  Try #{0}/{1}", ii + 1, MAX_TRIES));
                            }
                        }
                    }

                    if (result == null)
                    {
                        throw new InvalidOperationException("Unable to create valid encryptor");
                    }

                    break;


                default: throw new ArgumentOutOfRangeException("mode");
            }

            return result;
        }

        /// <summary>
        /// Produces 0x1001 (4097) bytes that cycle from 0 to 255. Index 255 holds 255, index 256
        /// wraps to 0, and the last index, 4096, holds 0.
        /// </summary>
        private static byte[] CreateValidationBytes()
        {
            var result = new byte[0x1001];
            for (int ii = 0; ii < result.Length; ii++)
            {
                result[ii] = (byte)(ii % 0x100);
            }
            return result;
        }
        #endregion
    }
}
