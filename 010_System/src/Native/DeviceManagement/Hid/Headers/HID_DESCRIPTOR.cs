/*
 * HID class descriptor header packed with Pack = 1, so no padding goes between the byte fields and
 * bcdHID or the list.
 */
using System.Runtime.InteropServices;
using System.Native.DeviceManagement.Usb.Headers;

namespace System.Native.DeviceManagement.Hid.Headers
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HID_DESCRIPTOR
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        public ushort bcdHID;
        public HID_COUNTRY_CODE Country;
        public byte NumDescriptors;
        /// <summary>
        /// SizeConst = 1 marshals exactly one list entry. Entries beyond the first that
        /// NumDescriptors may count are not read into this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)] public HID_DESCRIPTOR_DESC_LIST[] DescriptorList;
    }
}
