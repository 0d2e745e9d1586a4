/*
 * Carries a HID device's vendor ID, product ID and version number after a leading int Size field.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HIDD_ATTRIBUTES
    {
        public int    Size;
        public ushort VendorID;
        public ushort ProductID;
        public ushort VersionNumber;
    }
}
