/*
 * A variant of Rj4030Printer that keeps its Bluetooth serial-port connection, its status check on
 * Open and its comparison. It only changes the device name and sets both the read and write buffer
 * sizes to 512.
 */
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using System.Net.Bluetooth;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer
{
    class Rj4030AiPrinter : Rj4030Printer
    {
        private const string DEVICE_NAME = "Rj4030AiPrinter";
        public override int ReadBufferSize => 512;

        public override int WriteBufferSize => 512;

        public override string Name => DEVICE_NAME;

        public Rj4030AiPrinter(CachedBluetoothDeviceInfo deviceInfo) : base(deviceInfo)
        {
        }
    }
}
