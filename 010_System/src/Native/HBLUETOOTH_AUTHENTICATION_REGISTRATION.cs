/*
 * Wraps a Bluetooth authentication registration handle: releasing it unregisters through
 * Win32.BluetoothUnregisterAuthentication, and it holds two caller-supplied objects until that
 * release.
 */
using Microsoft.Win32.SafeHandles;
namespace System.Native
{
    sealed class HBLUETOOTH_AUTHENTICATION_REGISTRATION
        : SafeHandleZeroOrMinusOneIsInvalid
    {
        // Ensure that the objectToKeepAlive is not freed before we free our handle.
        object _ObjectToKeepAlive;
        object _ObjectToKeepAlive2;

        public HBLUETOOTH_AUTHENTICATION_REGISTRATION()
            : base(true)
        {
        }

        protected override bool ReleaseHandle()
        {
            bool status = Win32.BluetoothUnregisterAuthentication(handle);

            // These are cleared only after the unregister call, so the kept objects stay
            // referenced for as long as the native registration exists.
            _ObjectToKeepAlive = null;
            _ObjectToKeepAlive2 = null;

            return status;
        }

        internal void SetObjectToKeepAlive(object objectToKeepAlive, object objectToKeepAlive2)
        {
            this._ObjectToKeepAlive = objectToKeepAlive;
            this._ObjectToKeepAlive2 = objectToKeepAlive2;
        }
    }
}
