/*
 * Builds the trigger report on the barcode scanner usage page (usage 0x14). The constructor pads
 * or truncates the incoming bytes to the descriptor's report size, sets byte 1 to 0x04 and keeps a
 * copy as Value.
 */
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid.Reports {
  internal class TriggerReport : HidReportBase {
    internal static Usage ReportUsage {
      get { return new Usage(HID_USAGE_PAGE.BARCODE_SCANNER, 0x14); }
    }

    #region Constructors
    public TriggerReport(byte[] data, IHidReportDescriptor reportDescriptor)
      : base(data, reportDescriptor) {

      // When the size already matches, Array.Resize keeps the same array, so the next write also
      // changes the caller's buffer. A report size below 2 makes that write throw.
      Array.Resize(ref data, reportDescriptor.ReportSize);
      data[1] = 0x04;
      this._Value = new byte[data.Length];
      data.CopyTo(this._Value, 0);
    }
    #endregion


    #region Properties
    /// <summary>
    /// Returns false for every instance.
    /// </summary>
    public override bool Continue {
      get { return false; }
    }

    public override Usage Usage {
      get { return ReportUsage; }
    }

    public override byte[] Value {
      get { return this._Value; }
    }

    private byte[] _Value;
    #endregion
  }
}
