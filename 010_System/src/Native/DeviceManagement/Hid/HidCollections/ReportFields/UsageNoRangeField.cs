/*
 * Serves as the base for report fields that carry one usage, exposing the data, designator and
 * string indexes from the single-usage structure.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    internal abstract class UsageNoRangeField : ReportField, IUsageNoRangeField
    {
        private readonly HIDP_SINGLE_USAGE _SingleUsage;
        private Usage _Usage;

        /// <summary>
        /// Builds a fresh one-item list on each read, holding the same Usage object.
        /// </summary>
        public override IReadOnlyList<Usage> SupportedUsages { get { return new[] { Usage }.AsReadOnlyList(); } }

        internal UsageNoRangeField(HIDP_SINGLE_USAGE singleUsage, int index, int offset, HID_USAGE_PAGE usagePage)
            : base(index, offset, usagePage)
        {
            _SingleUsage = singleUsage;
        }

        public ushort DataIndex { get { return _SingleUsage.DataIndex; } }
        public ushort DesignatorIndex { get { return _SingleUsage.DesignatorIndex; } }
        public ushort StringIndex { get { return _SingleUsage.StringIndex; } }
        
        /// <summary>
        /// Combines the field's usage page with the raw usage id on first read and reuses that
        /// object afterwards.
        /// </summary>
        public Usage Usage { get { return _Usage ?? (_Usage = new Usage(UsagePage.Page, _SingleUsage.Usage)); } }

        /// <summary>
        /// For a button field the text ends in ", Size: 1".
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "{0}, Size: {1}",
                Usage,
                Size);
        }
    }
}
