/*
 * Base class for report fields that map to exactly one usage. It holds the HIDP_SINGLE_USAGE data
 * and exposes its string, designator and data indexes.
 */
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.Headers;
namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public abstract class UsageNoRangeField : ReportField
    {
        private readonly HIDP_SINGLE_USAGE _SingleUsage;
        private OnDemand<Usage> _Usage;
        public Usage Usage { get { return _Usage.Value; } }
        private OnDemand<IReadOnlyList<Usage>> _SupportedUsages;
        /// <summary>
        /// Builds a new one-element list holding the field's usage each time it is read.
        /// </summary>
        public override IReadOnlyList<Usage> SupportedUsages { get { return new[] { _Usage.Value }.AsReadOnlyList(); } }
        public ushort StringIndex { get { return _SingleUsage.StringIndex; } }
        public ushort DesignatorIndex { get { return _SingleUsage.DesignatorIndex; } }
        public ushort DataIndex { get { return _SingleUsage.DataIndex; } }
        internal UsageNoRangeField(HidReport parent, HIDP_SINGLE_USAGE singleUsage)
            : base(parent)
        {
            _SingleUsage = singleUsage;
            _Usage = new OnDemand<Usage>(GetUsage);
            _SupportedUsages = new OnDemand<IReadOnlyList<Usage>>(() => new[] { _Usage.Value }.AsReadOnlyList());
        }
        public override string ToString()
        {
            return string.Format("{0}, Size: {1}", Usage, Size);
        }
        /// <summary>
        /// Built lazily because UsagePage is supplied by the derived class, whose own fields are
        /// set only after this base constructor finishes. It combines UsagePage.Id with the single
        /// usage number.
        /// </summary>
        private Usage GetUsage()
        {
            return new Usage((HID_USAGE_PAGE)UsagePage.Id, _SingleUsage.Usage);
        }
    }
}
