/*
 * Extends a report field to cover a span of usages. Usages, data indexes, designators and strings
 * each get a minimum and a maximum, and Usages exposes the usage span.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public interface IUsageRangeFields : IReportField
    {
        ushort DataIndexMax { get; }
        ushort DataIndexMin { get; }
        ushort DesignatorMax { get; }
        ushort DesignatorMin { get; }
        ushort StringMax { get; }
        ushort StringMin { get; }
        ushort UsageMax { get; }
        ushort UsageMin { get; }
        UsageRange Usages { get; }
    }
}
