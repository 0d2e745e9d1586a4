/*
 * Covers scanning into an open ticket. A stub RW420 printer, reached over a loopback Bluetooth
 * factory, swipes a card carrying the VIN on track 1. The session's polling scanner should put it
 * in txtVIN, and writing the ticket with no vehicle must then clear it. A second test parses a
 * Honeywell image-ship command and then its modifiers from the same stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Native;
using System.Net.Bluetooth.Stacks;
using System.Text;
using System.Threading;
using Stubs.BluetoothLoopback;
using Stubs.Rw420Printer;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;
using Xunit;

namespace Modules.Tests
{
    [Collection("session")]
    public class ScanTests
    {
        private const string VIN = "1G1ZT53826F109149";
        private readonly SessionFixture _Fixture;

        public ScanTests(SessionFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>An RW420 whose card reader, once turned on, reads a card with a VIN on track 1 (it leaves "~HS" unanswered).</summary>
        private sealed class SwipedRw420 : Rw420PrinterHost
        {
            /// <summary>
            /// Track 1 data is "T1:", the VIN and CRLF, in ASCII.
            /// </summary>
            public SwipedRw420() : base("! U1 MCR", Encoding.ASCII.GetBytes("T1:" + VIN + "\r\n")) { }
        }

        [Fact]
        public void VinReadByTheRw420CardReaderFillsTheOpenTicket()
        {
            using (var printer = new SwipedRw420())
            {
                // Bluetooth connections now reach the stub printer's port.
                BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
                PairedPrinterProvider.Paired = PairedPrinterProvider.Rw420;
                TicketTests.UsePages(ReissueTests.Pages);
                var session = _Fixture.Session;
                var manager = (TicketModuleManager)session.ModuleManagers.Single();
                Exception error;
                // With a null callback, EndCreateModule waits for the module and reports any
                // failure through error.
                var module = manager.EndCreateModule(manager.BeginCreateModule(null, null), out error);
                // Kept so the finally block can restore the selected controller.
                var summary = session.SelectedController;
                // Opened as the summary list opens a ticket.
                module.SetParent(session);
                session.SelectedController = module;
                // The scanner manager starts and stops its scanners on the UI thread: here, in place.
                UiThread.SynchronizationContext = new SynchronizationContext();
                try
                {
                    session.Scanner.Start(ScannerTypes.Polling);
                    IInputElement vin;
                    Assert.True(((Module<Incident>)module).TryGetInputElement("txtVIN", out vin));
                    // Polls up to 150 times at 100 ms, about 15 seconds, for the swipe to reach
                    // the field.
                    for (var i = 0; i < 150 && vin.Value != VIN; i++) Thread.Sleep(100);
                    Assert.Equal(VIN, vin.Value);
                    // Written with no vehicle involved: the ticket drops its vehicle, and the VIN is left.
                    var ticket = (Module<Incident>)module;
                    // BeginWrite is reached through IModule, and EndWrite waits for the write to
                    // finish.
                    ticket.EndWrite(((IModule)ticket).BeginWrite(null, null), out error);
                    Assert.Null(error);
                    Assert.Null(ticket.DataObject.Vehicle);
                    // Reloaded from its own data object, so the field shows what was written.
                    ticket.Load(ticket.DataObject);
                    Assert.Null(vin.Value);
                }
                finally
                {
                    // Cleared so later tests in the collection do not post to this context.
                    UiThread.SynchronizationContext = null;
                    session.SelectedController = summary;
                }
            }
        }

        [Fact]
        public void HoneywellImageShipSetsHistogramStretchApartFromHistogramShip()
        {
            // "1H" turns the histogram stretch on; histogram shipping ("W") stays off.
            var stream = new MemoryStream(Encoding.ASCII.GetBytes("IMGSHP1H"));
            IHoneywellCommand command;
            // TryParse reads "IMGSHP" from the stream. TrySetModifier then reads the rest, so the
            // two calls must come in this order on the same stream.
            Assert.True(ImagingCommand.TryParse(stream, out command));
            var ship = (ImageShipCommand)command;
            Assert.True(ship.TrySetModifier(stream));
            Assert.True(ship.HistogramStretchEnabled);
            Assert.False(ship.ShipHistogram);
        }
    }
}
