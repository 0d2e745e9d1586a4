/*
 * Driver version query result; three uints, two one-byte bools and a ushort lay out in 16 bytes.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    internal struct USB_DRIVER_VERSION_PARAMETERS
    {
        public uint DriverTrackingCode;
        public uint USBDI_Version;
        public uint USBUSER_Version;
        /// <summary>
        /// U1 marshals each bool as one byte instead of the four-byte Win32 BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool CheckedPortDriver;
        [MarshalAs(UnmanagedType.U1)]
        public bool CheckedMiniportDriver;
        public ushort USB_Version;
    }
}
