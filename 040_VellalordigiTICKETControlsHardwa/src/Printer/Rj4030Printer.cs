/*
 * A Bluetooth serial-port printer that will not open unless the device answers a status request
 * with no errors. Open first lets the base class connect, then EnsureStatus sends the request and
 * parses the reply into PrinterStatus. Any failure comes out of Open as an exception. Ordering
 * among printers is handed to DeviceIsPrimaryCompareTo.
 */
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using System;
using System.Linq;
using System.Net.Bluetooth;
using System.Runtime.InteropServices;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer
{
    class Rj4030Printer : BluetoothPrinterDeviceBase
    {
        private const string DEVICE_NAME = "Rj4030Printer";
        const float WIDTH = 830;
        protected override BluetoothService ServiceType => BluetoothService.SerialPort;
        public float Width { get { return WIDTH; } }
        public Rj4030Printer(CachedBluetoothDeviceInfo deviceInfo) : base(deviceInfo)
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

            var structSize = Marshal.SizeOf(typeof(PrinterStatus));

            if (byteBuffer == null || byteBuffer.Length < structSize)
                throw new TimeoutException("Unable to get printer status");

            if (!PrinterStatus.TryParse(byteBuffer, 0, structSize, out PrinterStatus printerStatus))
                throw new FormatException("Unable to get printer status");

            // Only the first reported error is thrown, so a status that flags both NoMedia and
            // CoverOpen surfaces just one of them.
            var error = printerStatus.ErrorInformation.GetErrors().FirstOrDefault();
            if (error != null)
                throw error;
        }


        protected override int CompareTo(IPrinter other)
        {
            return ((IPrinter)this).DeviceIsPrimaryCompareTo(other);
        }
    }
}
