// Stand-in for the list of paired Bluetooth devices that Windows keeps (bthprops), which the
// Bluetooth printer providers and drivers read and Linux does not have: while Paired holds a
// device, PrinterStore lists the project's own RW420 driver for it, and that device counts as
// paired. The driver reaches the printer through the project's BluetoothClient, whose stack
// BluetoothFactory.Factory names (e.g. Stubs.BluetoothLoopback to Rw420PrinterHost).
using System.Collections.Generic;
using System.Native;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Driver = Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Rw420Printer;

namespace Stubs.Rw420Printer
{
    public class PairedPrinterProvider : HardwareDeviceProvider<IPrinter>
    {
        public static readonly BT_ADDR_COD Rw420 = new BT_ADDR_COD { Address = new BT_ADDR(0x0080251A2B3C), COD = 0x040680 };

        public static BT_ADDR_COD? Paired { get; set; }

        protected override bool TryCreateDevices(out IEnumerable<IPrinter> result)
        {
            result = Paired == null ? null : new IPrinter[] { new PairedRw420(new CachedBluetoothDeviceInfo(Paired.Value)) };
            return result != null;
        }

        private sealed class PairedRw420 : Driver
        {
            public PairedRw420(CachedBluetoothDeviceInfo deviceInfo) : base(deviceInfo) { }

            protected override bool DeviceExists => true;
        }
    }
}
