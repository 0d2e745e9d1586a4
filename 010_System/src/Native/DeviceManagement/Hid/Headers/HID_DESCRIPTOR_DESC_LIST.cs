namespace System.Native.DeviceManagement.Hid.Headers
{
    /// <summary>
    /// One entry giving a report type and the length of that report.
    /// </summary>
    internal struct HID_DESCRIPTOR_DESC_LIST
    {
        public HIDP_REPORT_TYPE ReportType;
        public ushort ReportLength;
    }
}
