using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields;

/// <summary>
/// Wraps one value capability entry of a HID report, with its index and offset in the collection.
/// </summary>
internal class ValueCapsRangeFields(HIDP_VALUE_CAPS caps, int index, int offset) : UsageRangeFields(caps.Range, index, offset, caps.UsagePage), IValueCapsRangeFields
{
    private readonly HIDP_VALUE_CAPS _Caps = caps;

    public override ushort BitField => _Caps.BitField;

    public override bool IsAbsolute => _Caps.IsAbsolute;

    public override bool IsAlias => _Caps.IsAlias;

    public override bool IsDesignatorRange => _Caps.IsDesignatorRange;

    public override bool IsRange => _Caps.IsRange;

    public override bool IsStringRange => _Caps.IsStringRange;

    /// <summary>
    /// Size counts whole bytes per value, rounded up, times the report count.
    /// With ReportCount 3 and BitSize 12, that gives 3 * (19 / 8) = 3 * 2 = 6.
    /// A count above 65535 wraps in the ushort cast.
    /// </summary>
    public override ushort Size => (ushort)(_Caps.ReportCount * ((_Caps.BitSize + 7) / 8));
    public ushort BitSize => _Caps.BitSize;

    public bool HasNull => _Caps.HasNull;

    public int LogicalMax => _Caps.LogicalMax;

    public int LogicalMin => _Caps.LogicalMin;

    public int PhysicalMax => _Caps.PhysicalMax;

    public int PhysicalMin => _Caps.PhysicalMin;

    public ushort ReportCount => _Caps.ReportCount;

    public uint Units => _Caps.Units;

    public uint UnitsExp => _Caps.UnitsExp;
}
