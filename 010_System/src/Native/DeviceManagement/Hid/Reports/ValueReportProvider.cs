/*
 * Creates ValueReport instances from raw bytes, built with the provider's current report
 * descriptor.
 */
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.Reports {
  public class ValueReportProvider : ReportProviderBase<ValueReport> {
    public override Usage Usage {
      get { return ValueReport.ReportUsage; }
    }

    protected override ValueReport CreateReport(byte[] data) {
      return new ValueReport(data, this.ReportDescriptor);
    }

    protected override void OnReportChanged(IHidReportDescriptor oldValue, IHidReportDescriptor newValue) {
      base.OnReportChanged(oldValue, newValue);

      // Clearing the descriptor to null is allowed. Any other descriptor must carry ValueReport's
      // usage or InvalidOperationException is thrown, and the check runs only after the base
      // handler.
      if (newValue != null)
        if (!newValue.Usage.Equals(this.Usage))
          throw new InvalidOperationException();
    }
  }
}
