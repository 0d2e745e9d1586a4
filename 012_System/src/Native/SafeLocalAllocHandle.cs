/*
 * Frees an owned local memory handle with Win32.LocalFree; a null pointer means success, and any
 * other return reports a failed release.
 */
namespace System.Native
{
    using Microsoft.Win32.SafeHandles;

    internal class SafeLocalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeLocalAllocHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override Boolean ReleaseHandle()
        {
            return Win32.LocalFree(handle) == IntPtr.Zero;
        }
    }
}
