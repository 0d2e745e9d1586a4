/*
 * Wraps a native library handle so that disposing or finalizing it frees the library through
 * Win32.FreeLibrary_, with zero and minus one counted as invalid.
 */
using System.Native;
using Microsoft.Win32.SafeHandles;
using System.Security;

namespace System.Native
{
    internal sealed class SafeLibraryHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeLibraryHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
        {
            this.SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.FreeLibrary_(this.handle);
        }
    }
}
