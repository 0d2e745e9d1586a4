/*
 * Base for keyed hash algorithms that owns a key buffer. The key is cloned on both get and set, so
 * callers of Key never share the stored array. The old buffer is zeroed when it is replaced and
 * again on disposal or finalization.
 */
using System;
using System.Security.Cryptography;

namespace System.Security.Cryptography
{
    public abstract class KeyedHashAlgorithm: HashAlgorithm
    {
        protected byte[] KeyValue;

        public virtual byte[] Key
        {
            get
            {
                return (byte[])KeyValue.Clone();
            }
            set
            {
                // The key cannot be changed while State is non-zero. The new value must be
                // non-null because it is cloned.
                if(State!=0)
                {
                    throw new CryptographicException("Key can't be changed at this state.");
                }
                if(KeyValue!=null)
                {
                    Array.Clear(KeyValue,0,KeyValue.Length);
                }
                KeyValue=(byte[])value.Clone();
            }
        }

        ~KeyedHashAlgorithm()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clearing the buffer and then nulling the reference makes a second Dispose call skip the
        /// clear.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if(KeyValue!=null)
            {
                Array.Clear(KeyValue,0,KeyValue.Length);
                KeyValue=null;
            }
            base.Dispose(disposing);
        }

        public static KeyedHashAlgorithm Create()
        {
            return Create("System.Security.Cryptography.KeyedHashAlgorithm");
        }

        /// <summary>
        /// Resolves the name through CryptoConfig, so an unregistered name yields null rather than
        /// an instance.
        /// </summary>
        public static KeyedHashAlgorithm Create(String algName)
        {
            return (KeyedHashAlgorithm)CryptoConfig.CreateFromName(algName);
        }
    }
}
