/*
 * Pairs a report field's layout with the raw bytes read for that field.
 */
using System.Native.DeviceManagement.Hid.HidCollections.ReportFields;

namespace System.Native.DeviceManagement.Hid.Reports
{
    public interface IReportFieldValue : IReportField
    {
        byte[] Value { get; }
    }
}
