/*
 * Serves as the base for HID report fields built from button or value capability structures. The
 * static Create methods pick a range or single-usage subclass from the structure's IsRange flag.
 * Subclasses then supply the flags, size and usages. This class holds the validated index, offset
 * and usage page, and compares fields by value.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    internal abstract class ReportField : IReportField
    {
        /// <summary>
        /// Button capabilities with IsRange set become a range field; all others become a
        /// single-usage field.
        /// </summary>
        internal static IReportField Create(HIDP_BUTTON_CAPS caps, int index, int offset)
        {
            if (caps.IsRange) return new ButtonCapsRangeFields(caps, index, offset);
            return new ButtonCapsNoRangeField(caps, index, offset);
        }

        internal static IReportField Create(HIDP_VALUE_CAPS caps, int index, int offset)
        {
            if (caps.IsRange) return new ValueCapsRangeFields(caps, index, offset);
            return new ValueCapsNoRangeField(caps, index, offset);
        }

        #region ReportField IEquatable Implementation

        public abstract ushort BitField { get; }
        public abstract bool IsAbsolute { get; }
        public abstract bool IsAlias { get; }
        public abstract bool IsDesignatorRange { get; }
        public abstract bool IsRange { get; }
        public abstract bool IsStringRange { get; }
        public abstract ushort Size { get; }
        public abstract IReadOnlyList<Usage> SupportedUsages { get; }

        /// <summary>
        /// Two fields are equal when every flag, the usage page, the offset, the size and the usage
        /// lists match item by item. Index is not compared, so identical fields at different
        /// positions still match. A null argument yields false.
        /// </summary>
        public bool Equals(IReportField other)
        {
            return
                other != null &&
                BitField == other.BitField &&
                IsAbsolute == other.IsAbsolute &&
                IsAlias == other.IsAlias &&
                IsDesignatorRange == other.IsDesignatorRange &&
                IsRange == other.IsRange &&
                IsStringRange == other.IsStringRange &&
                UsagePage.Equals(other.UsagePage) &&
                Offset == other.Offset &&
                Size == other.Size &&
                SupportedUsages.EquatableItemsEquals(other.SupportedUsages);
        }
        #endregion

        private int _Index;

        protected int Index
        {
            get { return _Index; }
            private set { _Index = value; }
        }

        /// <summary>
        /// A negative index or offset throws before any state is set, so a constructed field always
        /// has both values at zero or above.
        /// </summary>
        internal ReportField(int index, int offset, HID_USAGE_PAGE usagePage)
        {
            if (index < 0) throw new ArgumentOutOfRangeException("index");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset");
            {
                Index = index;
                Offset = offset;
                UsagePage = new UsagePage(usagePage);
            }
        }

        public int Offset
        {
            get { return _Offset; }
            private set { _Offset = value; }
        }

        public UsagePage UsagePage
        {
            get { return _UsagePage; }
            private set { _UsagePage = value; }
        }

        private int _Offset;
        private UsagePage _UsagePage;
    }
}
