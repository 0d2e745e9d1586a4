using System.Native.DeviceManagement.Hid.HidCollections;

namespace System.Native.DeviceManagement.Hid.Reports {
  /// <summary>Makes the barcode scanner's scanned-data reports, as TriggerReportProvider makes trigger reports.</summary>
  internal class ScannedDataReportProvider : ReportProviderBase<ScannedDataReport> {
    public override Usage Usage {
      get { return ScannedDataReport.ReportUsage; }
    }

    protected override ScannedDataReport CreateReport(byte[] data) {
      return new ScannedDataReport(data, this.ReportDescriptor);
    }
  }
}
