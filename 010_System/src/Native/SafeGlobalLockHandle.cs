/*
 * Owns a pointer returned by a global memory lock, treats zero and -1 as invalid, and releases it
 * by calling GlobalUnlock on the same value.
 */
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    internal class SafeGlobalLockHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeGlobalLockHandle(IntPtr handle, bool ownsHandle)
            : base(ownsHandle)
        {
            // When ownsHandle is false, SafeHandle never calls ReleaseHandle, so the memory stays
            // locked.
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.GlobalUnlock(handle);
        }
    }
}
