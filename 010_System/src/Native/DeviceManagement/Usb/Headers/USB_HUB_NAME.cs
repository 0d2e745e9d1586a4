/*
 * Hub name in a fixed inline UTF-16 buffer of 0x800 (2048) characters, so the struct marshals to 4
 * + 4096 = 4100 bytes.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
    internal struct USB_HUB_NAME
    {
        public int ActualLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x800)]
        public string HubName;
    }
}
