using Microsoft.Win32.SafeHandles;

namespace System.Runtime.InteropServices
{
    /// <summary>
    /// Safe handle for native handles that do not have to be released.
    /// </summary>
    internal class SafeNoCleanupNecessaryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// The base class treats zero and minus one as invalid handles, so wrapping either leaves
        /// IsInvalid true.
        /// </summary>
        public SafeNoCleanupNecessaryHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        /// <summary>
        /// Defaults ownsHandle to false, so the runtime never calls ReleaseHandle for this wrapper.
        /// </summary>
        public SafeNoCleanupNecessaryHandle(IntPtr handle)
            : this(handle, false)
        { }

        /// <summary>
        /// Returning true without freeing anything means disposal never closes the native handle,
        /// whatever ownsHandle says.
        /// </summary>
        protected override bool ReleaseHandle()
        {
            return true;
        }
    }
}
