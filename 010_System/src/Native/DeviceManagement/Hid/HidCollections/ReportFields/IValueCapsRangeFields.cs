/*
 * Adds to a field that spans a usage range the same value details as the single-usage form: bit
 * size, report count, logical and physical bounds, and units.
 */
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public interface IValueCapsRangeFields : IUsageRangeFields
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
