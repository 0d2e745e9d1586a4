namespace Vellalor.digiTICKET.Controls.Hardware.Lorvolin.Dormenex.Scanning {
    using System.Collections.Generic;
    using System.Linq;
    using global::Lorvolin.Dormenex.BCR;
    using Vellalor.digiTICKET.Controls.Hardware.Providers;
    using Vellalor.digiTICKET.Controls.Hardware.Scanning;
    using Vellalor.digiTICKET.Utilities.Attributes;

    /// <summary>
    /// Gates this provider on the manufacturer check, so the vendor scanner library is used only on
    /// machines that pass IsLorvolin.
    /// </summary>
    [IsValidProvider(typeof(IsLorvolin))]
    public class DormenexScannerProvider : HardwareDeviceProvider<IScanner> {
        protected override bool TryCreateDevices(out IEnumerable<IScanner> result) {
            BarcodeScanner[] scanners = BarcodeScanner.GetBarcodeScanners();
            // Null when no scanners are found, so the method returns false. Select is lazy: each
            // enumeration of result builds new DormenexScanner wrappers.
            result = (scanners.Length > 0) ? scanners.Select(x => new DormenexScanner(x)) : null;
            return result != null;
        }
    }
}
