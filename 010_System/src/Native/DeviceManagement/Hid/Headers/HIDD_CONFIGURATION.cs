using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    /// <summary>
    /// Field order must match the native layout; cookie is opaque and reserved for the driver.
    /// </summary>
    internal struct HIDD_CONFIGURATION
    {
        public IntPtr     cookie;           // For this driver's use only
        public int        size;             // Size of structure
        public uint       RingBufferSize;   // Size of internal ring buffer.
    }
}
