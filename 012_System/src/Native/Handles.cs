/*
 * Defines safe handles for Bluetooth resources, each choosing the Win32 call that frees its
 * handle: unregistering an authentication, closing a radio handle, or ending a radio search. All
 * three derive from SafeHandleZeroOrMinusOneIsInvalid, so a handle of 0 or -1 is treated as
 * invalid and not released.
 */
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace System.Native
{
    #region HBLUETOOTH_AUTHENTICATION_REGISTRATION
    internal sealed class HBLUETOOTH_AUTHENTICATION_REGISTRATION : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Fields
        private object _ObjectToKeepAlive;
        private object _ObjectToKeepAlive2;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Parameterless so the interop marshaler can create the object and fill in the handle. It
        /// always owns that handle.
        /// </summary>
        public HBLUETOOTH_AUTHENTICATION_REGISTRATION()
            : base(true)
        { }
        #endregion Constructors

        #region Methods
        protected override bool ReleaseHandle()
        {
            bool result = Win32.BluetoothUnregisterAuthentication(handle);
            return result;
        }

        /// <summary>
        /// Holding these references in fields keeps both objects reachable for as long as this
        /// handle object is, so they cannot be collected while the registration is alive.
        /// </summary>
        internal void SetObjectToKeepAlive(object objectToKeepAlive, object objectToKeepAlive2)
        {
            _ObjectToKeepAlive = objectToKeepAlive;
            _ObjectToKeepAlive2 = objectToKeepAlive2;
        }

        #endregion Methods
    }
    #endregion HBLUETOOTH_AUTHENTICATION_REGISTRATION

    # region SafeBluetoothRadioHandle
    internal class SafeBluetoothRadioHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Constructors
        /// <summary>
        /// With ownsHandle false, ReleaseHandle is not run, and CloseHandle is left to whoever owns
        /// the handle.
        /// </summary>
        public SafeBluetoothRadioHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }
        #endregion Constructors

        #region Methods

        #region Overrides of SafeHandle
        protected override bool ReleaseHandle()
        {
            bool fClose = Win32.CloseHandle(handle);
            return fClose;
        }
        #endregion
        #endregion Methods
    }
    #endregion SafeBluetoothRadioHandle

    # region SafeBluetoothFindRadioHandle
    internal sealed class SafeBluetoothFindRadioHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Constructors
        /// <summary>
        /// Sets no handle, for use where the handle is assigned later, for example by the interop
        /// marshaler.
        /// </summary>
        public SafeBluetoothFindRadioHandle(bool ownsHandle)
            : base(ownsHandle)
        {
        }

        public SafeBluetoothFindRadioHandle(nint handle, bool ownsHandle)
            : base(ownsHandle)
        {
            this.SetHandle(handle);
        }
        #endregion Constructors

        #region Methods

        #region Overrides of SafeHandle
        protected override bool ReleaseHandle()
        {
            // A search handle is closed with BluetoothFindRadioClose, not with CloseHandle as
            // SafeBluetoothRadioHandle does.
            bool fClose = Win32.BluetoothFindRadioClose(handle);
            return fClose;
        }
        #endregion
        #endregion Methods
    }
    #endregion SafeBluetoothFindRadioHandle
}
