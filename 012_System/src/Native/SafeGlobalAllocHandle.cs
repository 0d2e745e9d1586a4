/*
 * Frees an owned global memory handle with Win32.GlobalFree; the release counts as successful only
 * when that call returns a null pointer.
 */
namespace System.Native
{
    using Microsoft.Win32.SafeHandles;

    internal class SafeGlobalAllocHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeGlobalAllocHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override Boolean ReleaseHandle()
        {
            return Win32.GlobalFree(handle) == IntPtr.Zero;
        }
    }
}
