/*
 * SafeNotifyHandle wraps a device-notification handle so that releasing it calls
 * Win32.UnregisterDeviceNotification; the base class treats zero and -1 as invalid.
 */
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
  internal sealed class SafeNotifyHandle : SafeHandleZeroOrMinusOneIsInvalid
  {
    public SafeNotifyHandle(IntPtr hNotify)
      : base(true)
    {
      base.SetHandle(hNotify);
    }


    protected override bool ReleaseHandle()
    {
      if (base.handle != IntPtr.Zero)
      {
        Native.Win32.UnregisterDeviceNotification(base.handle);
      }
      return true;
    }
  }
}
