/*
 * On release, calls Win32.GlobalUnlock on the handle rather than freeing it, and returns that
 * call's result as the outcome.
 */
namespace System.Native
{
    using Microsoft.Win32.SafeHandles;

    internal class SafeGlobalLockHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeGlobalLockHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override Boolean ReleaseHandle()
        {
            return Win32.GlobalUnlock(handle);
        }
    }
}
