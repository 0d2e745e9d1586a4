/*
 * Defines the common shape of a field inside a HidReport: a usage page, supported usages, HID
 * capability flags and a size. It also has factory methods that use the caps' IsRange flag to pick
 * the range or single-usage subclass, for both button caps and value caps.
 */
using System.Linq;
using System.Native.DeviceManagement.Hid.Headers;
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public abstract class ReportField : HidControl
    {
        public abstract Usage UsagePage { get; }
        public abstract System.Collections.Generic.IReadOnlyList<Usage> SupportedUsages { get; }
        public abstract bool IsAlias { get; }

        public abstract ushort BitField { get; }

        public abstract bool IsRange { get; }

        public abstract bool IsStringRange { get; }

        public abstract bool IsDesignatorRange { get; }
        public abstract bool IsAbsolute { get; }
        internal abstract ushort Size { get; }

        internal HidReport Parent { get; private set; }
        /// <summary>
        /// Sums the sizes of the fields that come before this one in the parent report and adds 1;
        /// with earlier sizes of 1 and 1, the offset is 3. Throws InvalidOperationException when
        /// the field is not in its parent.
        /// </summary>
        internal uint Offset
        {
            get
            {
                int index = Parent.IndexOf(this);
                if (index < 0)
                    throw new InvalidOperationException();
                return Convert.ToUInt32(Parent.Take(index).Sum(x => x.Size) + 1);
            }
        }
        internal ReportField(HidReport parent)
        {
            Parent = parent;
        }

        internal static ReportField Create(HidReport parent, HIDP_BUTTON_CAPS caps)
        {
            if (caps.IsRange)
                return new ButtonCapsRangeFields(parent, caps);
            return new ButtonCapsNoRangeField(parent, caps);
        }
        internal static ReportField Create(HidReport parent, HIDP_VALUE_CAPS caps)
        {
            if (caps.IsRange)
                return new ValueCapsRangeFields(parent, caps);
            return new ValueCapsNoRangeField(parent, caps);
        }
    }
}
