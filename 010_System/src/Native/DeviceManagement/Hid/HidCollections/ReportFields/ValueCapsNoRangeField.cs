/*
 * Presents one HID value capability in its non-range form as a report field. The base class
 * receives the NotRange data, the index, the offset and the usage page. Every other property reads
 * straight from the HIDP_VALUE_CAPS stored at construction.
 */
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
	internal class ValueCapsNoRangeField : UsageNoRangeField, IValueCapsNoRangeField
	{
		private readonly HIDP_VALUE_CAPS _Caps;

		internal ValueCapsNoRangeField(HIDP_VALUE_CAPS caps, int index, int offset)
			: base(caps.NotRange, index, offset, caps.UsagePage)
		{
			_Caps = caps;
		}

		public override ushort BitField { get { return _Caps.BitField; } }
		public override bool IsAbsolute { get { return _Caps.IsAbsolute; } }
		public override bool IsAlias { get { return _Caps.IsAlias; } }
		public override bool IsDesignatorRange { get { return _Caps.IsDesignatorRange; } }
		public override bool IsRange { get { return _Caps.IsRange; } }
		public override bool IsStringRange { get { return _Caps.IsStringRange; } }
		/// <summary>
		/// Size is in bytes: the report count times the bit size rounded up to whole bytes. For
		/// example, ReportCount 3 with BitSize 12 gives 3 * 2 = 6. The result is cast to ushort, so
		/// a product above 65535 wraps.
		/// </summary>
		public override ushort Size { get { return (ushort)(_Caps.ReportCount * ((_Caps.BitSize + 7) / 8)); } }

		#region IValueCapsNoRangeField Members

		public ushort BitSize { get { return _Caps.BitSize; } }
		public bool HasNull { get { return _Caps.HasNull; } }
		public int LogicalMax { get { return _Caps.LogicalMax; } }
		public int LogicalMin { get { return _Caps.LogicalMin; } }
		public int PhysicalMax { get { return _Caps.PhysicalMax; } }
		public int PhysicalMin { get { return _Caps.PhysicalMin; } }
		public ushort ReportCount { get { return _Caps.ReportCount; } }
		public uint Units { get { return _Caps.Units; } }
		public uint UnitsExp { get { return _Caps.UnitsExp; } }
		#endregion
	}
}
