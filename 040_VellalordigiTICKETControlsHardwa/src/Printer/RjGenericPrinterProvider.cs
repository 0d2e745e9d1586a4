/*
 * Finds Brother RJ printers among Bluetooth devices and builds the matching printer object for
 * each one. IsDeviceValid filters by class of device and by the name in the serial-port service
 * record. CreateDevice then connects with a RjGenericPrinterBase probe, reads the model from its
 * status and picks a model-specific class. The probe connection is closed before the chosen object
 * is returned, so that object starts unopened.
 */
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Utilities.Attributes;
using System.Collections.Generic;
using System.Native;
using System.Net.Bluetooth;
using System.Text;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer
{
    [IsValidProvider(typeof(IsBrother))]
    public class RjGenericPrinterProvider: BluetoothItemsProvider<IPrinter>
    {
        private const int RJ_Generic_DEVICE_CLASS = 0x140680;
        private const string SPP_PRINTING_ATTRIBUTE_VALUE = "SPP Printing";
        private const string SERIAL_PORT_ATTRIBUTE_VALUE = "Serial Port";
        protected override bool IsDeviceValid(CachedBluetoothDeviceInfo deviceInfo, IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> serviceRecords)
        {
            var isDeviceValid = false;
            if (deviceInfo.ClassOfDevice == RJ_Generic_DEVICE_CLASS)
            {
                // Only the first serial-port record is checked, and it must carry a ServiceName
                // attribute.
                if (serviceRecords.TryGetValue(BluetoothService.SerialPort, out ServiceRecordCollection serialPortServiceRecords) && serialPortServiceRecords[0].ContainsAttribute(ServiceAttributeId.ServiceName))
                {
                    var serviceName = serialPortServiceRecords[0].GetAttributeById(ServiceAttributeId.ServiceName);
                    var bytes = serviceName.Value as byte[];
                    
                    // The name must be a raw byte array whose ASCII text exactly equals one of the
                    // two accepted names; any other value type leaves the device invalid.
                    isDeviceValid = bytes != null && (Encoding.ASCII.GetString(bytes, 0, bytes.Length) == SPP_PRINTING_ATTRIBUTE_VALUE || Encoding.ASCII.GetString(bytes, 0, bytes.Length) == SERIAL_PORT_ATTRIBUTE_VALUE);
                }
            }

            return isDeviceValid;
        }
        protected override BT_ADDR GetBluetoothAddress(IPrinter device)
        {
            return ((BluetoothPrinterDeviceBase)device).DeviceAddress;
        }
        protected override IPrinter CreateDevice(CachedBluetoothDeviceInfo deviceInfo)
        {
            IPrinter device = null;
            var rjGeneric = new RjGenericPrinterBase(deviceInfo);
            // If Open or GetModelStatus throws, the finally block still closes the probe and the
            // exception leaves CreateDevice before any device is built.
            try
            {
                ((IPrinter)rjGeneric).Open();
                var modelStatus = rjGeneric.GetModelStatus();

                // A model value that matches no case leaves device null, and CreateDevice returns
                // that null.
                switch (modelStatus)
                {
                    case BrotherModel.Rj4030:
                        device = new Rj4030Printer(deviceInfo);
                        break;
                    case BrotherModel.Rj4040:
                        break;
                    case BrotherModel.Rj3050:
                        device = new Rj3050Printer(deviceInfo);
                        break;
                    case BrotherModel.Rj4030Ai:
                        device = new Rj4030AiPrinter(deviceInfo);
                        break;
                    case BrotherModel.Rj4230:
                        device = new Rj4230Printer(deviceInfo);
                        break;
                }
            }
            finally
            {
                ((IPrinter)rjGeneric).Close();
            }
            return device;
        }
    }
}
