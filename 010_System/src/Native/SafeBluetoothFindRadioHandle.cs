/*
 * Owns a Bluetooth radio enumeration handle and closes it with Win32.BluetoothFindRadioClose when
 * released; values of zero and -1 count as invalid and are not released.
 */
using System;
using Microsoft.Win32.SafeHandles;
namespace System.Native
{
    sealed class SafeBluetoothFindRadioHandle
        : SafeHandleZeroOrMinusOneIsInvalid
    {
        public SafeBluetoothFindRadioHandle(bool ownsHandle) : base(ownsHandle)
        {
        }
        public SafeBluetoothFindRadioHandle(IntPtr handle, Boolean ownsHandle) : base(ownsHandle)
        {
            this.SetHandle(handle);
        }
        protected override bool ReleaseHandle()
        {
            return Win32.BluetoothFindRadioClose(this.handle);
        }
    }
}
