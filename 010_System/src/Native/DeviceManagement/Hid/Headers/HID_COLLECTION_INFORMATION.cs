/*
 * Collection information: descriptor size, a one-byte Polled flag, one reserved byte, then vendor,
 * product and version IDs.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HID_COLLECTION_INFORMATION
    {
        public UInt32 DescriptorSize;
        [MarshalAs(UnmanagedType.U1)] public Boolean Polled;
        /// <summary>
        /// This single reserved byte follows the one-byte Polled flag and puts the IDs at offset 6.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)] public byte[] Reserved1;
        public UInt16 VendorID;
        public UInt16 ProductID;
        public UInt16 VersionNumber;
    }
}
