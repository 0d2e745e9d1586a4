/*
 * Adds value details to a single-usage field: bit size and report count, logical and physical
 * bounds, units, and whether a null value is possible.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public interface IValueCapsNoRangeField : IUsageNoRangeField
    {
        ushort BitSize { get; }
        bool HasNull { get; }
        int LogicalMax { get; }
        int LogicalMin { get; }
        int PhysicalMax { get; }
        int PhysicalMin { get; }
        ushort ReportCount { get; }
        uint Units { get; }
        uint UnitsExp { get; }
    }
}
