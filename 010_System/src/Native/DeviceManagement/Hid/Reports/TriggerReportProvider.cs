/*
 * Creates TriggerReport instances from raw bytes, using the provider's current report descriptor.
 */
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.Reports {
  internal class TriggerReportProvider : ReportProviderBase<TriggerReport> {
    public override Usage Usage {
      get { return TriggerReport.ReportUsage; }
    }

    protected override TriggerReport CreateReport(byte[] data) {
      return new TriggerReport(data, this.ReportDescriptor);
    }

    protected override void OnReportChanged(IHidReportDescriptor oldValue, IHidReportDescriptor newValue) {
      base.OnReportChanged(oldValue, newValue);

      // A null descriptor is accepted. A new descriptor whose usage is not the trigger usage
      // throws InvalidOperationException, but only after the base handler has already run.
      if (newValue != null)
        if (!newValue.Usage.Equals(this.Usage))
          throw new InvalidOperationException();
    }
  }
}
