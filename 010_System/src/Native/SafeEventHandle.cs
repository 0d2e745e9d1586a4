/*
 * Owns a native event handle, treats 0 and -1 as invalid, and closes it with CloseHandle when
 * released.
 */
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    internal sealed class SafeEventHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeEventHandle(IntPtr handle) : base(true)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle() => Win32.CloseHandle(handle);
    }
}
