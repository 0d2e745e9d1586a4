/*
 * Always owns its device-notification handle and releases it through
 * Win32.UnregisterDeviceNotification. Release reports success whatever that call returns, so a
 * failed unregister is never reported as a release failure.
 */
using Microsoft.Win32.SafeHandles;

using Err = System.Native.Win32Error;

namespace System.Native
{
    internal sealed class SafeNotifyHandle
        : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeNotifyHandle(nint hNotify)
            : base(true)
        {
            SetHandle(hNotify);
        }

        protected override bool ReleaseHandle()
        {
            if (handle != IntPtr.Zero)
            {
                Win32.UnregisterDeviceNotification(handle);
            }
            return true;
        }
    }
}
