/*
 * Represents the RW420 as a Bluetooth serial-port printer. Opening it runs the base Open, then
 * sends ~HS and throws a PrinterException when the parsed status reports paper, hardware or buffer
 * problems. An explicit IZebraPrinter.WriteAndReadResponse forwards to the base implementation.
 * Comparison with other printers uses the primary-device ordering.
 */
using System;
using System.Net.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Zpl;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer
{
    /// <summary>
    /// Zebra Model RW420 Printer device implementation of <see cref="IPrinter"/>.
    /// </summary>
    internal class Rw420Printer : BluetoothPrinterDeviceBase, IZebraPrinter
    {
        #region Fields

        internal const string DEVICE_NAME = "Rw420Printer";

        protected override BluetoothService ServiceType => BluetoothService.SerialPort;

        #endregion Fields

        #region Constructors

        public Rw420Printer(CachedBluetoothDeviceInfo deviceInfo)
            : base(deviceInfo)
        {
        }

        #region INamed<string> Implementations

        public override string Name => DEVICE_NAME;

        /// <summary>
        /// Exposes the base write-and-read through IZebraPrinter, so that code holding only that
        /// interface can query the printer.
        /// </summary>
        string IZebraPrinter.WriteAndReadResponse(string command, TimeSpan timeout)
        {
            return base.WriteAndReadResponse(command, timeout);
        }

        protected override void Open()
        {
            base.Open();
            // The status check runs after base.Open because it needs the link already open to send
            // ~HS and read the reply.
            this.EnsureStatus();
        }

        private void EnsureStatus()
        {
            var response = WriteAndReadResponse("~HS", TimeSpan.FromSeconds(5));
            PrinterStatus status;
            // A reply that does not parse raises no error, and Open completes normally. The checks
            // run in order, so paper-out is reported even when other faults are also set.
            if (PrinterStatus.TryParse(response, out status))
            {
                if (status.PaperOut)
                {
                    throw new PrinterException("Printer is out of paper.  Please load paper and try again.");
                }
                else if (status.RibbonOut || status.CorruptRam || status.PrintHeadUp || status.OverTemperature || status.UnderTemperature)
                {
                    throw new PrinterException("Printer error.  Please reset the printer and try again.");
                }
                else if (status.ReceiveBufferFull)
                {
                    throw new PrinterException("Printer buffer is full.  Please reset the printer and try again.");
                }
            }
        }

        private PrinterDirectoryListing GetPrinterDirectoryListing(PrinterDrive location, string searchPattern)
        {
            char driveLetter;
            if (!PrinterCommands.TryParsePrinterDrive(location, out driveLetter))
                throw new FormatException();

            // For example, drive letter E and pattern "*.PCX" give "^XA^HWE:*.PCX^XZ".
            var printerCommand = string.Format("^XA^HW{0}:{1}^XZ", driveLetter, searchPattern);
            var response = WriteAndReadResponse(printerCommand, TimeSpan.FromSeconds(5));

            PrinterDirectoryListing directoryListing;
            // A FormatException is thrown both for a drive with no letter and for a reply that
            // cannot be parsed as a listing.
            if (!PrinterDirectoryListing.TryParse(response, out directoryListing))
                throw new FormatException();

            return directoryListing;
        }

        protected override int CompareTo(IPrinter other)
        {
            return this.DeviceIsPrimaryCompareTo(other);
        }

        #endregion INamed<string> Implementations

        #endregion Constructors
    }
}
