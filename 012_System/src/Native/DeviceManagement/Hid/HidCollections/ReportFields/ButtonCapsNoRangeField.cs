/*
 * Describes a HID button field that covers a single usage rather than a range. Its flags are read
 * from the stored HIDP_BUTTON_CAPS, and the caps' NotRange part is passed to the base class as its
 * single usage.
 */
using System.Native.DeviceManagement.Hid.Headers;
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public class ButtonCapsNoRangeField : UsageNoRangeField
    {
        private readonly HIDP_BUTTON_CAPS _Caps;
        public override Usage UsagePage { get { return _UsagePage; } }
        private Usage _UsagePage;
        public override bool IsAlias { get { return _Caps.IsAlias; } }
        public override ushort BitField { get { return _Caps.BitField; } }
        public override bool IsRange { get { return _Caps.IsRange; } }
        public override bool IsStringRange { get { return _Caps.IsStringRange; } }
        public override bool IsDesignatorRange { get { return _Caps.IsDesignatorRange; } }
        public override bool IsAbsolute { get { return _Caps.IsAbsolute; } }

        /// <summary>
        /// This field counts as one unit when ReportField.Offset sums the sizes of earlier fields.
        /// </summary>
        internal override ushort Size { get { return 1; } }
        internal ButtonCapsNoRangeField(HidReport parent, HIDP_BUTTON_CAPS caps)
            : base(parent, caps.NotRange)
        {
            _Caps = caps;
            // Wrapped once here, so UsagePage returns the same Usage on every read.
            _UsagePage = new Usage(_Caps.UsagePage);
        }
    }
}
