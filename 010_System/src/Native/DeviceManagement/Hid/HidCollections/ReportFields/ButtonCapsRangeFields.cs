using System.Native.DeviceManagement.Hid.Headers;

// ReSharper disable CheckNamespace
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
// ReSharper restore CheckNamespace
{
    /// <summary>Specific information about a range of button usages in a top-level collection.</summary>
    /// <remarks>
    /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff536652(v=vs.85).aspx
    /// </remarks>
    internal class ButtonCapsRangeFields
        : UsageRangeFields, IButtonCapsRangeFields
    {
        /// <summary>
        /// The native caps structure is kept so each override can read straight from it.
        /// </summary>
        private readonly HIDP_BUTTON_CAPS _Caps;

        /// <summary>
        /// The range, index and offset are handed to the base class, and the usage page is taken
        /// from the caps.
        /// </summary>
        internal ButtonCapsRangeFields(HIDP_BUTTON_CAPS caps, int index, int offset)
            : base(caps.Range, index, offset, caps.UsagePage)
        {
            _Caps = caps;
        }

        /// <summary>Bit-field attribute.</summary>
        /// <returns>Indicates how the data that lie in the button-array bit field should be interpreted.</returns>
        public override ushort BitField { get { return _Caps.BitField; } }

        /// <summary>Indicates that the hardware takes on a set of absolute states, expressed as numeric values.</summary>
        public override bool IsAbsolute { get { return _Caps.IsAbsolute; } }

        /// <summary>
        /// Shows whether these caps are an alias of another usage.
        /// </summary>
        public override bool IsAlias { get { return _Caps.IsAlias; } }

        /// <summary>
        /// Shows whether the designators are given as a range.
        /// </summary>
        public override bool IsDesignatorRange { get { return _Caps.IsDesignatorRange; } }

        /// <summary>Indicates that the usages are listed as a range of values.</summary>
        public override bool IsRange { get { return _Caps.IsRange; } }

        /// <summary>
        /// Shows whether the string indices are given as a range.
        /// </summary>
        public override bool IsStringRange { get { return _Caps.IsStringRange; } }

        /// <summary>
        /// A button occupies a single bit in the report, so the size is always 1.
        /// </summary>
        public override ushort Size { get { return 1; } }
    }
}
