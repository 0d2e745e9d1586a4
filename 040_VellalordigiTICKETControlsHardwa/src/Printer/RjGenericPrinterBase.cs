/*
 * A temporary Bluetooth serial-port printer used to find out which model is connected before a
 * model-specific class is chosen. Open connects and runs the same status check as Rj4030Printer,
 * throwing on a short reply, a reply that cannot be parsed, or any reported error. GetModelStatus
 * repeats that exchange and returns the model byte from the parsed PrinterStatus. It therefore
 * needs an open connection and costs a second round trip.
 */
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using System;
using System.Linq;
using System.Net.Bluetooth;
using System.Runtime.InteropServices;
using System.Text;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer
{
    class RjGenericPrinterBase : BluetoothPrinterDeviceBase
    {
        internal const string DEVICE_NAME = "RjGenericPrinter";

        protected override BluetoothService ServiceType => BluetoothService.SerialPort;

        public RjGenericPrinterBase(CachedBluetoothDeviceInfo deviceInfo) : base(deviceInfo)
        {
        }

        /// <summary>
        /// Gets the device name.
        /// </summary>
        /// <value>
        /// The device name.
        /// </value>
        public override string Name => DEVICE_NAME;

        protected override void Open()
        {
            base.Open();

            EnsureStatus();
        }

        private void EnsureStatus()
        {
            var messageBytes = this.Encoding.GetBytes("^SR");
            //Status response
            var byteBuffer = base.WriteAndReadResponse(messageBytes, 0, messageBytes.Length, TimeSpan.FromSeconds(5));

            // The reply must cover at least the marshalled size of PrinterStatus. Longer replies
            // are parsed from offset zero for exactly that many bytes, and the rest is ignored.
            var structSize = Marshal.SizeOf(typeof(PrinterStatus));

            if (byteBuffer == null || byteBuffer.Length < structSize)
                throw new TimeoutException("Unable to get printer status");

            if (!PrinterStatus.TryParse(byteBuffer, 0, structSize, out PrinterStatus printerStatus))
                throw new FormatException("Unable to get printer status");

            var error = printerStatus.ErrorInformation.GetErrors().FirstOrDefault();
            if (error != null)
                throw error;
        }

        public BrotherModel GetModelStatus()
        {
            var messageBytes = this.Encoding.GetBytes("^SR");
            //Status response
            var byteBuffer = base.WriteAndReadResponse(messageBytes, 0, messageBytes.Length, TimeSpan.FromSeconds(5));

            var structSize = Marshal.SizeOf(typeof(PrinterStatus));

            if (byteBuffer == null || byteBuffer.Length < structSize)
                throw new TimeoutException("Unable to get printer status");

            if (!PrinterStatus.TryParse(byteBuffer, 0, structSize, out PrinterStatus printerStatus))
                throw new FormatException("Unable to get printer status");

            // Errors are checked before the model is returned, so a printer reporting any error
            // gives an exception instead of a model.
            var error = printerStatus.ErrorInformation.GetErrors().FirstOrDefault();
            if (error != null)
                throw error;

            // Model may hold a byte with no named BrotherModel member; the provider's switch then
            // matches no case.
            return printerStatus.Model;
        }

        protected override int CompareTo(IPrinter other)
        {
            return ((IPrinter)this).DeviceIsPrimaryCompareTo(other);
        }
    }
}
