/*
 * Creates IntermecTriggerReport objects from raw data using the provider's current descriptor. It
 * accepts only a descriptor whose usage equals the trigger report usage; a null descriptor is
 * allowed.
 */
using System;

using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Reports;
using System.Native.DeviceManagement.Hid.HidCollections;

using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Intermec.FZM1
{
    [IsValidProvider(typeof(IsEA30Scanner))]
    internal class IntermecTriggerReportProvider
        : ReportProviderBase<IntermecTriggerReport>
    {
        public override Usage Usage
        {
            get
            {
                return IntermecTriggerReport.ReportUsage;
            }
        }

        protected override IntermecTriggerReport CreateReport(byte[] data)
        {
            return new IntermecTriggerReport(data, ReportDescriptor);
        }

        protected override void OnReportChanged(IHidReportDescriptor oldValue, IHidReportDescriptor newValue)
        {
            base.OnReportChanged(oldValue, newValue);

            if (newValue != null)
            {
                // Any other usage throws InvalidOperationException, after the base handler has
                // already processed the change.
                if (!newValue.Usage.Equals(this.Usage))
                {
                    throw new InvalidOperationException();
                }
            }
        }
    }
}
