/*
 * Driver configuration: a uint size field and a uint ring buffer size.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HID_DRIVER_CONFIG
    {
        public uint Size;
        public uint RingBufferSize;
    }
}
