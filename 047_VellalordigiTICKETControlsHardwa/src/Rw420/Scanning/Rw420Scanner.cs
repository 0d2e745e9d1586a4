/*
 * Reads magnetic cards through a reader attached to an Rw420Printer. Turning the reader on writes
 * a text command to the printer, using a timeout derived from ScannerStore's polling duration,
 * while turning it off sends nothing. The data returned per card has its "T1:", "T2:" and "T3:"
 * track labels and line breaks rewritten into '%', ';' and '?' sentinel characters, encoded with
 * the printer's encoding.
 */
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Scanning
{
   /// <summary>API for Zebra RW420 Scanners.</summary>
   internal class Rw420Scanner : BluetoothScannerAttachedToPrinterDeviceBase<Rw420Printer>
   {
      internal const string DEVICE_NAME = "Rw420Scanner";

      private bool _IsMultiSwipe;

      #region Implementation of DeviceBase

      protected override string Name { get { return DEVICE_NAME; } }

      #endregion

      #region Implementation of BluetoothScannerAttachedToPrinterDeviceBase<Rw420Printer>

      protected override bool TryNormalizeScanData(byte[] value, out byte[] result)
      {
         // Replacement order matters because the "\r\n" rule would otherwise consume the prefixes
         // of the track labels. For example, "T1:ABC\r\nT2:123\r\n" becomes "%ABC?;123?".
         // Normalization never fails, so the method always returns true.
         result = value.Replace("T1:", "%", Printer.Encoding)
            .Replace("\r\nT2:", "?;", Printer.Encoding)
            .Replace("\r\nT3:", "?%", Printer.Encoding)
            .Replace("\r\n", "?", Printer.Encoding);

         return true;
      }

      protected override int CompareTo(IScanner other)
      {
         return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo(this, other);
      }

      protected override void TurnMcrOn()
      {
         // The polling duration is truncated to whole milliseconds before GetTurnMcrOnCommand
         // scales it.
         Printer.Write(GetTurnMcrOnCommand((int)ScannerStore.PollingDuration.TotalMilliseconds));
      }

      protected override void TurnMcrOff()
      {
         //no need to take any action
      }

      #endregion

      #region Properties

      public bool IsMultiSwipe
      {
         get { return _IsMultiSwipe; }
         set { _IsMultiSwipe = value; }
      }

      #endregion

      #region Constructors

      public Rw420Scanner(Rw420Printer printer)
          : base(printer)
      {
         IsMultiSwipe = true;
      }

      #endregion

      private static string GetTurnMcrOnCommand(int timeoutMs)
      {
         // Scales milliseconds by 8/1000 with integer division; for example, 5000 ms gives 40, and
         // anything under 125 ms gives 0.
         return string.Format("! U1 MCR {0} T1 T2 T3\r\n", timeoutMs * 8 / 1000);
      }
   }
}
