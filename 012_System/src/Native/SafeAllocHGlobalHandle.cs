/*
 * Owns a global heap block that is freed with Marshal.FreeHGlobal on release. Any exception thrown
 * while freeing is caught and reported as a failed release by returning false.
 */
namespace System.Native
{
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.InteropServices;

    internal class SafeAllocHGlobalHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeAllocHGlobalHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override Boolean ReleaseHandle()
        {
            try
            {
                Marshal.FreeHGlobal(handle);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
