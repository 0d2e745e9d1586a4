/*
 * Wraps a Bluetooth radio handle and closes it with Win32.CloseHandle when released if owned; zero
 * and -1 count as invalid.
 */
using System;
using Microsoft.Win32.SafeHandles;
namespace System.Native
{
    class SafeBluetoothRadioHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeBluetoothRadioHandle(IntPtr handle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }
        override protected Boolean ReleaseHandle()
        {
            return Win32.CloseHandle(this.handle);
        }
    }
}
