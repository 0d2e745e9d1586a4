/*
 * Owns a block from the COM task allocator and frees it with Marshal.FreeCoTaskMem on release,
 * which always reports success; zero and -1 count as invalid.
 */
namespace System.Native
{
    using Microsoft.Win32.SafeHandles;
    using System.Runtime.InteropServices;

    internal class SafeAllocCoTaskMemHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeAllocCoTaskMemHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override Boolean ReleaseHandle()
        {
            Marshal.FreeCoTaskMem(handle);
            return true;
        }
    }
}
