/*
 * Describes one HID report as an indexed, read-only list of its fields, with the report ID, size
 * and report type, and lets callers find a field by instance or by Usage.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections
{
    public interface IHidReportDescriptor : IHidControl, IReadOnlyList<IReportField>, IEquatable<IHidReportDescriptor>
    {
        byte ReportId { get; }
        int ReportSize { get; }
        HIDP_REPORT_TYPE ReportType { get; }

        int IndexOf(IReportField value);
        int IndexOf(Usage usage);

        bool TryGetValue(Usage usage, out IReportField result);
    }
}
