namespace System.Native.DeviceManagement.Headers
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Layout must match the native SetupAPI structure field for field. Sequential layout keeps the
    /// declared order, so the private fields must not be reordered or removed, because removing
    /// them would change the marshaled size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SP_DEVINFO_DATA
    {
        /// <summary>
        /// Size of the structure, in bytes.  Callers must set this field to sizeof(SP_DEVINFO_DATA).
        /// </summary>
        public Int32 Size;

        /// <summary>
        /// The GUID of the device's setup class.
        /// </summary>
        public Guid ClassGuid;

        /// <summary>
        /// The DevInst field is an inherent part of SP_DEVINFO_DATA, but developers should consider it unusable externally.
        /// </summary>
        private DEVINST _DevInst;

        /// <summary>
        /// The DevInst field is an inherent part of SP_DEVINFO_DATA, but developers should consider it unusable externally.
        /// </summary>
        public DEVINST DevInst
        {
            // Exposed read-only, so managed code can pass the handle on but cannot alter what
            // SetupAPI filled in.
            get { return _DevInst; }
        }

        /// <summary>
        /// Reserved for internal use.
        /// </summary>
        private IntPtr Reserved;
    }
}
