// Stand-in for the list of paired Bluetooth devices that Windows keeps (bthprops), which the
// Bluetooth printer providers and drivers read and Linux does not have: while Paired holds a
// device, PrinterStore lists the project's own RW420 driver for it (and ScannerStore its card
// reader), and that device counts as paired. The driver reaches the printer through the project's
// BluetoothClient, whose stack BluetoothFactory.Factory names (e.g. Stubs.BluetoothLoopback to
// Rw420PrinterHost). Beside digiTICKET.exe (in the Rw420Printer stand-in), the exe's appSetting
// Rw420PrinterPort pairs it and puts the loopback stack to that port of this machine in force.
using System.Collections.Generic;
using System.Configuration;
using System.Native;
using System.Net.Bluetooth.Stacks;
using Stubs.BluetoothLoopback;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer;
using Driver = Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Rw420Printer;

namespace Stubs.Rw420Printer
{
    public class PairedPrinterProvider : Rw420PrinterProvider
    {
        public static readonly BT_ADDR_COD Rw420 = new BT_ADDR_COD { Address = new BT_ADDR(0x0080251A2B3C), COD = 0x040680 };

        public static BT_ADDR_COD? Paired { get; set; }

        protected override IEnumerable<IPrinter> CreateItems()
        {
            int port;
            if (Paired == null && int.TryParse(ConfigurationManager.AppSettings["Rw420PrinterPort"], out port))
            {
                BluetoothFactory.Factory = new LoopbackBluetoothFactory(port);
                Paired = Rw420;
            }
            return Paired == null ? new IPrinter[0] : new IPrinter[] { new PairedRw420(new CachedBluetoothDeviceInfo(Paired.Value)) };
        }

        private sealed class PairedRw420 : Driver
        {
            public PairedRw420(CachedBluetoothDeviceInfo deviceInfo) : base(deviceInfo) { }

            protected override bool DeviceExists => true;
        }
    }
}
