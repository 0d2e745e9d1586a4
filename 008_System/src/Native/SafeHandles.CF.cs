using System;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    /// <summary>
    /// Settings for one CryptAcquireContext call; PersistKeyInCsp and ReleaseProvider control what
    /// happens to the container and provider when this context is torn down.
    /// </summary>
    internal sealed class CRYPT_PROV_CTX
    {
        /// <summary>
        /// Cryptographic Flags to be used with the CryptAcquireContext function.
        /// </summary>
        public CRYPT Flags;

        /// <summary>
        /// Provider Type to be passed in with the dwProvType parameter of the CryptAcquireContext function.
        /// </summary>
        public PROV Type;

        /// <summary>
        /// HCRYPTPROV from the CryptAcquireContext call. This value is required for nearly all cryptographic functions.
        /// </summary>
        public IntPtr Handle;

        /// <summary>
        /// String identifying the key container to be used with the CryptAcquireContext function.
        /// </summary>
        public string Container;

        /// <summary>
        /// String identifying the cryptographic service provider to be used with the CryptAcquireContext function.
        /// </summary>
        public string Provider;

        /// <summary>
        /// Specifies whether we will persist our key container in the CSP when we destruct this object.
        /// </summary>
        /// <remarks>
        /// Default value is true.
        /// 
        /// If this is set to true, we will persist our key container in the CSP when we destruct this object.
        /// 
        /// If this is set to false, we will delete our key container in the CSP when we destruct this object.
        /// 
        /// When CRYPT_VERIFYCONTEXT or CRYPT_NEWKEYSET is used to generate a key, then these key should not be persisted.
        /// In this case, it is imperative that this is set to false. Otherwise, the high provider key generation time overhead
        /// would be incurred because the key would've been persisted before being destroyed.
        /// </remarks>
        public bool PersistKeyInCsp = true;

        /// <summary>
        /// Specifies whether this AcquireContext release the Provider when we dispose this object
        /// </summary>
        public bool ReleaseProvider = true;
    }

    /// <summary>
    /// Zero and minus one are invalid, so ReleaseHandle never runs for them; when ownsHandle is
    /// false the provider context is left open on dispose.
    /// </summary>
    internal sealed class SafeProviderHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeProviderHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            // Stores the raw value as-is; an invalid value makes IsInvalid true rather than
            // throwing.
            this.SetHandle(handle);
        }

        /// <summary>
        /// Returning false signals a failed release to the runtime.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return Win32.CryptReleaseContext(handle);
        }
    }

    /// <summary>
    /// A hash handle depends on its provider, so it should be disposed before the matching
    /// SafeProviderHandle.
    /// </summary>
    internal sealed class SafeHashHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeHashHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.CryptDestroyHash(handle);
        }
    }

    /// <summary>
    /// Same ownership rules as the other handles: destroyed only when owned and valid, and before
    /// its provider is released.
    /// </summary>
    internal sealed class SafeKeyHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeKeyHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.CryptDestroyKey(handle);
        }
    }
}
