// Stand-in for the Bluetooth serial-port link to a paired printer: the printer that PrinterStore
// lists as "Rw420Printer", whose byte stream runs over a loopback TCP socket to
// Rw420PrinterHost instead of an RFCOMM channel. Port names the host to reach.
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Stubs.Rw420Printer
{
    public class LoopbackPrinterLinkProvider : HardwareDeviceProvider<IPrinter>
    {
        public static int Port { get; set; }

        protected override bool TryCreateDevices(out IEnumerable<IPrinter> result)
        {
            result = new IPrinter[] { new LoopbackPrinterLink() };
            return Port != 0;
        }
    }

    internal class LoopbackPrinterLink : PrinterBase
    {
        private TcpClient _Client;
        private NetworkStream _Stream;

        public LoopbackPrinterLink()
            : base(HardwareStates.Configured | HardwareStates.CanAllocate)
        {
        }

        public override string Name => "Rw420Printer";

        public override string PrinterName => "RW420 on 127.0.0.1:" + LoopbackPrinterLinkProvider.Port;

        public override Encoding Encoding => Encoding.ASCII;

        protected override bool DeviceExists => true;

        protected override void Open()
        {
            _Client = new TcpClient("127.0.0.1", LoopbackPrinterLinkProvider.Port);
            _Stream = _Client.GetStream();
        }

        protected override void Close()
        {
            _Stream.Dispose();
            _Client.Close();
            _Stream = null;
            _Client = null;
        }

        protected override int Read(byte[] buffer, int offset, int count) => _Stream.DataAvailable ? _Stream.Read(buffer, offset, count) : 0;

        protected override void Write(byte[] buffer, int offset, int count) => _Stream.Write(buffer, offset, count);

        protected override int CompareTo(IPrinter other) => this.DeviceIsPrimaryCompareTo(other);
    }
}
