using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    /// <summary>
    /// One entry giving a report type and the length of that report. The report type is one byte
    /// in the descriptor, so the entry takes 3 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HID_DESCRIPTOR_DESC_LIST
    {
        public byte ReportType;
        public ushort ReportLength;
    }
}
