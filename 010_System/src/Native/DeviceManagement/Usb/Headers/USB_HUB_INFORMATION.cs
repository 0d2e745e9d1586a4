/*
 * Hub descriptor followed by a bus-power indicator.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    internal struct USB_HUB_INFORMATION
    {
        public USB_HUB_DESCRIPTOR HubDescriptor;
        /// <summary>
        /// Marshaled as one byte, not a four-byte BOOL.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool HubIsBusPowered;
    }
}
