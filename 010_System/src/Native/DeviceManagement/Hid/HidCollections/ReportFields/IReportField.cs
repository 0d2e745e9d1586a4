/*
 * Describes one field of a HID report: its position and size, its usage page and the usages it
 * supports, and flags that say whether it is a range or an alias.
 */
using System.Collections.Generic;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public interface IReportField : IEquatable<IReportField>
    {
        ushort BitField { get; }
        bool IsAbsolute { get; }
        bool IsAlias { get; }
        bool IsDesignatorRange { get; }
        bool IsRange { get; }
        bool IsStringRange { get; }
        int Offset { get; }
        ushort Size { get; }
        IReadOnlyList<Usage> SupportedUsages { get; }
        UsagePage UsagePage { get; }
    }
}
