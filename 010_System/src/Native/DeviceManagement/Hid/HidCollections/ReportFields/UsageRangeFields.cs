namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    using Collections.Generic;
    using Headers;
    using System.Globalization;

    /// <summary>
    /// Represents a logical collection's field's usages.
    /// </summary>
    internal abstract class UsageRangeFields : ReportField, IUsageRangeFields
    {
        /// <summary>
        /// Holds the raw range as passed in; every min/max property below reads straight from it
        /// and none is ever changed.
        /// </summary>
        private readonly HIDP_USAGE_RANGE _UsageRange;
        private OnDemand<UsageRange> _Usages;


        internal UsageRangeFields(HIDP_USAGE_RANGE usageRange, int index, int offset, HID_USAGE_PAGE usagePage)
            : base(index, offset, usagePage)
        {
            _UsageRange = usageRange;
            // The usage list is built on first read of Usages and then reused, so GetUsages runs
            // at most once per instance.
            _Usages = new OnDemand<UsageRange>(new Func<UsageRange>(GetUsages));
        }


        /// <summary>
        /// Gets a read-only list of one or more <see cref="HidManager.Usage"/> structures, each of which represents individual supported usages specified in the field.
        /// </summary>
        /// <returns>
        /// A read-only list of one or more <see cref="HidManager.Usage"/> structures, each of which represents individual supported usages specified in the field.
        /// </returns>
        public override IReadOnlyList<Usage> SupportedUsages
        {
            // Returns the same cached range object as Usages, so callers of either see one
            // instance.
            get { return Usages; }
        }


        /// <summary>
        /// Gets the data index maximum value.
        /// </summary>
        /// <value>
        /// The data index maximum value.
        /// </value>
        public ushort DataIndexMax
        {
            get { return _UsageRange.DataIndexMax; }
        }


        /// <summary>
        /// Gets the data index minimum value.
        /// </summary>
        /// <value>
        /// The data index minimum value.
        /// </value>
        public ushort DataIndexMin
        {
            get { return _UsageRange.DataIndexMin; }
        }


        /// <summary>
        /// Gets the designator maximum value.
        /// </summary>
        /// <value>
        /// The designator maximum value.
        /// </value>
        public ushort DesignatorMax
        {
            get { return _UsageRange.DesignatorMax; }
        }


        /// <summary>
        /// Gets the designator minimum value.
        /// </summary>
        /// <value>
        /// The designator minimum value.
        /// </value>
        public ushort DesignatorMin
        {
            get { return _UsageRange.DesignatorMin; }
        }


        /// <summary>
        /// Gets the string maximum value.
        /// </summary>
        /// <value>
        /// The string maximum value.
        /// </value>
        public ushort StringMax
        {
            get { return _UsageRange.StringMax; }
        }


        /// <summary>
        /// Gets the string minimum value.
        /// </summary>
        /// <value>
        /// The string minimum value.
        /// </value>
        public ushort StringMin
        {
            get { return _UsageRange.StringMin; }
        }


        /// <summary>
        /// Gets the usage maximum value.
        /// </summary>
        /// <value>
        /// The usage maximum value.
        /// </value>
        public ushort UsageMax
        {
            get { return _UsageRange.UsageMax; }
        }


        /// <summary>
        /// Gets the usage minimum value.
        /// </summary>
        /// <value>
        /// The usage minimum value.
        /// </value>
        public ushort UsageMin
        {
            get { return _UsageRange.UsageMin; }
        }


        /// <summary>
        /// Gets the usages.
        /// </summary>
        /// <value>
        /// The usages.
        /// </value>
        public UsageRange Usages
        {
            get { return _Usages.Value; }
        }


        /// <summary>
        /// Builds the range from this field's usage page and the UsageMin..UsageMax pair; other
        /// min/max pairs play no part in it.
        /// </summary>
        private UsageRange GetUsages()
        {
            return new UsageRange(UsagePage.Page, _UsageRange.UsageMin, _UsageRange.UsageMax);
        }


        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Invariant culture keeps the text the same on every machine locale; the usage list is
            // built here if nothing has read it yet.
            return string.Format(CultureInfo.InvariantCulture, "{0}, Size: {1}", Usages, Size);
        }
    }
}
