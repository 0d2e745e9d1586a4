/*
 * Decides which discovered Bluetooth devices are RW420 printers and creates an Rw420Printer for
 * each one accepted. A device qualifies only when its class of device matches exactly and it
 * offers a serial-port service record. In addition, the service-name attribute of that record must
 * decode as ASCII to exactly "Serial Printer".
 */
using System.Collections.Generic;
using System.Native;
using System.Net.Bluetooth;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer
{
    [IsValidProvider(typeof(IsZebra))]
    public class Rw420PrinterProvider : BluetoothItemsProvider<IPrinter>
    {
        #region Constants

        private const int RW_420_DEVICE_CLASS = 0x040680;
        private const string RW_420_SERIAL_PORT_SERVICE_ATTRIBUTE_VALUE = "Serial Printer";

        // Service name attribute in the primary language.
        private const ServiceAttributeId RW_420_SERVICE_NAME_ATTRIBUTE_ID = (ServiceAttributeId)0x0100;

        #endregion Constants

        protected override bool IsDeviceValid(CachedBluetoothDeviceInfo deviceInfo, IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> serviceRecords)
        {
            var isValid = false;
            // The class of device is compared as a whole value, so no bits are masked off.
            if (deviceInfo.ClassOfDevice == RW_420_DEVICE_CLASS)
            {
                ServiceRecordCollection value;
                if (serviceRecords.TryGetValue(BluetoothService.SerialPort, out value))
                {
                    // Only the first serial-port record is examined; any other records are never
                    // checked.
                    if (value[0].ContainsAttribute(RW_420_SERVICE_NAME_ATTRIBUTE_ID))
                    {
                        ServiceAttribute serviceAttribute = value[0].GetAttributeById(RW_420_SERVICE_NAME_ATTRIBUTE_ID);
                        var value1 = serviceAttribute.Value as byte[];
                        // An attribute value that is not a byte array makes the device invalid.
                        isValid = value1 != null && (Encoding.ASCII.GetString(value1, 0, value1.Length) == RW_420_SERIAL_PORT_SERVICE_ATTRIBUTE_VALUE);
                    }
                }
            }
            return isValid;
        }

        protected override BT_ADDR GetBluetoothAddress(IPrinter device)
        {
            // The cast expects devices built by CreateDevice, which are Rw420Printer instances.
            return ((BluetoothPrinterDeviceBase)device).DeviceAddress;
        }

        protected override IPrinter CreateDevice(CachedBluetoothDeviceInfo deviceInfo)
        {
            return new Rw420Printer(deviceInfo);
        }
    }
}
