/*
 * Abstract report field that covers a run of usages described by a HIDP_USAGE_RANGE. The min and
 * max bounds for usages, strings, designators and data indexes are read straight from the stored
 * range. A UsageRange is built on first use from the subclass's UsagePage plus UsageMin and
 * UsageMax. SupportedUsages and ToString both go through that one cached object.
 */
using System;
using System.Collections.Generic;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.HidCollections.ReportFields
{
    public abstract class UsageRangeFields : ReportField
    {
        #region Fields

        private readonly HIDP_USAGE_RANGE _UsageRange;

        /// <summary>
        /// Built on first access to Usages, SupportedUsages or ToString, not in the constructor.
        /// </summary>
        private OnDemand<UsageRange> _Usages;

        #endregion

        public UsageRange Usages
        {
            get
            {
                return _Usages.Value;
            }
        }

        public override IReadOnlyList<Usage> SupportedUsages
        {
            get
            {
                // Returns the cached range itself, so the compiler requires UsageRange to be an
                // IReadOnlyList<Usage>.
                return Usages;
            }
        }

        #region Properties

        public ushort UsageMin
        {
            get
            {
                return _UsageRange.UsageMin;
            }
        }

        public ushort UsageMax
        {
            get
            {
                return _UsageRange.UsageMax;
            }
        }

        public ushort StringMin
        {
            get
            {
                return _UsageRange.StringMin;
            }
        }

        public ushort StringMax
        {
            get
            {
                return _UsageRange.StringMax;
            }
        }

        public ushort DesignatorMin
        {
            get
            {
                return _UsageRange.DesignatorMin;
            }
        }

        public ushort DesignatorMax
        {
            get
            {
                return _UsageRange.DesignatorMax;
            }
        }

        public ushort DataIndexMin
        {
            get
            {
                return _UsageRange.DataIndexMin;
            }
        }

        public ushort DataIndexMax
        {
            get
            {
                return _UsageRange.DataIndexMax;
            }
        }

        #endregion

        #region Constructors

        internal UsageRangeFields(HidReport parent, HIDP_USAGE_RANGE usageRange)
            : base(parent)
        {
            _UsageRange = usageRange;

            // Building the range later matters. GetUsages reads the virtual UsagePage, and
            // ButtonCapsRangeFields sets its page only after this base constructor returns, so
            // building it here would read an unset value.
            _Usages = new OnDemand<UsageRange>(new Func<UsageRange>(GetUsages));
        }

        #endregion

        #region Methods

        UsageRange GetUsages()
        {
            // The usage page id is cast to HID_USAGE_PAGE, and the range is paired with this
            // field's own min and max.
            return new UsageRange((HID_USAGE_PAGE)this.UsagePage.Id, this.UsageMin, this.UsageMax);
        }

        public override string ToString()
        {
            // Forces the lazy range to be built, and uses the subclass's Size.
            return string.Format("{0}, Size: {1}", Usages, Size);
        }

        #endregion
    }
}
