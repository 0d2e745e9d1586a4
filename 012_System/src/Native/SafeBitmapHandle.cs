/*
 * Wraps a bitmap handle. When ownsHandle is true, releasing it calls Win32.DeleteObject. A zero or
 * -1 handle counts as invalid.
 */
using Microsoft.Win32.SafeHandles;


namespace System.Native
{
    internal class SafeBitmapHandle
        : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeBitmapHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
        }

        protected override bool ReleaseHandle()
        {
            return Win32.DeleteObject(handle);
        }
    }
}
