namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning
{
    using Configuration;
    using System;
    using System.Collections.Generic;
    using Utilities;

    /// <summary>
    /// Provider of the split port eSeek scanner.
    /// </summary>
    [IseSeekSplitPortScanner]
    public class eSeekSplitPortScannerProvider : Providers.HardwareDeviceProvider<Hardware.Scanning.IScanner>
    {
        #region Methods

        /// <summary>
        /// Tries to create devices.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The boolean value.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            category: "Microsoft.Design",
            checkId: "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "It is a barcode device provider.")]
        protected override Boolean TryCreateDevices(out IEnumerable<Hardware.Scanning.IScanner> result)
        {
            // A device is always created and true is always returned. A bad port name shows up
            // only when Start is called.
            result = new Hardware.Scanning.IScanner[]
            {
                new eSeekSplitPortScanner(
                    IseSeekSplitPortScannerAttribute.ConfiguredPortName)
            };

            return true;
        }

        #endregion Methods
    }
}
