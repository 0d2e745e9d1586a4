/*
 * Extends a report field with a single usage and its single data, designator and string indexes.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public interface IUsageNoRangeField : IReportField
    {
        ushort DataIndex { get; }
        ushort DesignatorIndex { get; }
        ushort StringIndex { get; }
        Usage Usage { get; }
    }
}
