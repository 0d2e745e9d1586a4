/*
 * Native layout of the USB configuration power descriptor, read as raw bytes; with default
 * sequential layout the fields fall at offsets 0 through 17, giving 18 bytes with no padding.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    internal struct USB_CONFIGURATION_POWER_DESCRIPTOR
    {
        public byte Length;
        public byte DescriptorType;
        /// <summary>
        /// Marshaled inline as exactly three bytes at offsets 2 to 4, between DescriptorType and
        /// PowerSummaryId.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public byte[] SelfPowerConsumedD0;
        public byte PowerSummaryId;
        public byte BusPowerSavingD1;
        public byte SelfPowerSavingD1;
        public byte BusPowerSavingD2;
        public byte SelfPowerSavingD2;
        public byte BusPowerSavingD3;
        public byte SelfPowerSavingD3;
        public ushort TransitionTimeFromD1;
        public ushort TransitionTimeFromD2;
        public ushort TransitionTimeFromD3;
    }
}
