/*
 * Wraps a HID preparsed-data pointer so that releasing the handle frees it with
 * HidD_FreePreparsedData. Each instance takes a sequence number from a lock-protected static
 * counter. That number is used only to tag the debug output written when the handle is opened and
 * closed.
 */
using System.Native.DeviceManagement.Hid.Headers;
using Microsoft.Win32.SafeHandles;
using System.Diagnostics;
using System.Threading;

namespace System.Native.DeviceManagement.Hid
{
    internal class SafePreparsedDataHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private static volatile uint _IdCounter;
        private static object _SycnRoot = new Object();

        private uint _Id = GetId();

        private static uint GetId()
        {
            uint ret;
            bool lockWasTaken = false;
            // The lockWasTaken pattern ensures Monitor.Exit runs only if Enter actually acquired
            // the lock, even if an exception interrupts the increment.
            try
            {
                Monitor.Enter(_SycnRoot, ref lockWasTaken);
                _IdCounter++;
                ret = _IdCounter;
            }
            finally
            {
                if (lockWasTaken)
                {
                    Monitor.Exit(_SycnRoot);
                }
            }

            return ret;
        }

        public SafePreparsedDataHandle(IntPtr preexistingHandle, Boolean ownsHandle)
            : base(ownsHandle)
        {
            // Opening is logged only for owned handles, because SafeHandle calls ReleaseHandle,
            // and so logs the close, only when it owns the handle.
            if (ownsHandle)
            {
                Debug.WriteLine("Opening: PreparsedData" + _Id.ToString("x"));
            }
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            Debug.WriteLine("Closing: PreparsedData" + _Id.ToString("x"));
            // The result of the native free is returned as the release outcome that SafeHandle
            // reports.
            return hidsdi.HidD_FreePreparsedData(handle);
        }
    }
}
