/*
 * Tests the Bluetooth layer without real hardware. One test swaps the factory for a loopback to a
 * local printer host and checks that a command and its reply travel through BluetoothStream.
 * Another checks that with no stack there is no radio and no stream. Two more feed hand-built
 * service-record bytes to ServiceRecordCollection and check that the service name is read whole
 * and that a truncated record is dropped.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Bluetooth;
using System.Net.Bluetooth.Stacks;
using System.Native.DeviceManagement.Bluetooth;
using System.Text;
using Stubs.BluetoothLoopback;
using Stubs.Rw420Printer;
using Xunit;

namespace System.Tests
{
    public class BluetoothTests
    {
        [Fact]
        public void StreamReachesPairedPrinterThroughTheStack()
        {
            using (var printer = new Rw420PrinterHost())
            {
                // Every stack lookup now goes to a loopback on the printer host's port.
                BluetoothFactory.Factory = new LoopbackBluetoothFactory(printer.Port);
                try
                {
                    Assert.True(BluetoothDeviceManager.IsRadioEnabled);
                    using (var stream = new BluetoothStream("00:80:25:1A:2B:3C", BluetoothService.SerialPort))
                    {
                        var request = Encoding.ASCII.GetBytes("~HS");
                        stream.Write(request, 0, request.Length);
                        // A read timeout keeps the test from hanging if no reply arrives.
                        stream.ReadTimeout = 5000;
                        var reply = new byte[64];
                        var read = stream.Read(reply, 0, reply.Length);
                        Assert.StartsWith("\x02" + "030,0,0", Encoding.ASCII.GetString(reply, 0, read));
                    }
                }
                finally
                {
                    // Clearing the factory leaves no stack for the next test.
                    BluetoothFactory.Factory = null;
                }
            }
        }

        [Fact]
        public void WithoutAStackTheRadioIsOffAndNoStreamOpens()
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                return;

            Assert.Null(BluetoothRadio.PrimaryRadio);
            Assert.False(BluetoothDeviceManager.IsRadioEnabled);
            // With no stack, opening a stream fails with IOException.
            Assert.Throws<IOException>(() => new BluetoothStream("0080251A2B3C", BluetoothService.SerialPort));
        }

        [Fact]
        public void ServiceRecordsYieldTheServiceNameAndDropABrokenRecord()
        {
            var name = Encoding.ASCII.GetBytes("Serial Printer\0");
            // The record is 13 header bytes plus the 15-byte name with its null, 28 bytes in all.
            var record = new byte[] { 0x09, 0x00, 0x01, 0x35, 0x03, 0x19, 0x11, 0x01, 0x09, 0x01, 0x00, 0x25, (byte)name.Length }.Concat(name).ToArray();
            // Two nested length-prefixed headers wrap the record: the inner one gives 28 and the
            // outer one 30, counting the inner header's two bytes, so raw is 32 bytes.
            var raw = new byte[] { 0x35, (byte)(record.Length + 2), 0x35, (byte)record.Length }.Concat(record).ToArray();

            var records = new ServiceRecordCollection(raw);
            Assert.True(records[0].ContainsAttribute(ServiceAttributeId.ServiceName));
            // The trailing null is not part of the name read back.
            Assert.Equal("Serial Printer", Encoding.ASCII.GetString((byte[])records[0].GetAttributeById(ServiceAttributeId.ServiceName).Value));

            // Cutting the last 4 bytes leaves the record shorter than its stated length, and the
            // collection then holds no records rather than a partial one.
            Assert.Empty(new ServiceRecordCollection(raw.Take(raw.Length - 4).ToArray()));
        }

        [Fact]
        public void AServiceNameWithoutATerminatingNullKeepsItsLastCharacter()
        {
            var name = Encoding.ASCII.GetBytes("Serial Printer");
            // Here the record is 5 header bytes plus 14 name bytes, 19 in all, and the name ends
            // on its last letter.
            var record = new byte[] { 0x09, 0x01, 0x00, 0x25, (byte)name.Length }.Concat(name).ToArray();
            var raw = new byte[] { 0x35, (byte)(record.Length + 2), 0x35, (byte)record.Length }.Concat(record).ToArray();

            var records = new ServiceRecordCollection(raw);
            // Without a null the final r must still be there.
            Assert.Equal("Serial Printer", Encoding.ASCII.GetString((byte[])records[0].GetAttributeById(ServiceAttributeId.ServiceName).Value));
        }
    }
}
