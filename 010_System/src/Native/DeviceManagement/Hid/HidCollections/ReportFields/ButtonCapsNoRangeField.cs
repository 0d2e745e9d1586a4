/*
 * Adapts a button capability with a single usage to the report field model: the base class
 * receives its non-range usage data, position and usage page, and the stored structure supplies
 * each flag property.
 */
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    internal class ButtonCapsNoRangeField : UsageNoRangeField, IButtonCapsNoRangeField
    {
        private readonly HIDP_BUTTON_CAPS _Caps;

        internal ButtonCapsNoRangeField(HIDP_BUTTON_CAPS caps, int index, int offset)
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
        /// A button field reports a size of one here, whatever the capability structure holds.
        /// </summary>
        public override ushort Size { get { return 1; } }
    }
}
