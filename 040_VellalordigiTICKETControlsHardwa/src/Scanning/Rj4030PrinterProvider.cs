using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.Net.Bluetooth;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Scanning {
	/// <summary>
	/// A provider for <see cref="IPrinter"/>s detected via bluetooth to be specifically <see cref="Rj4030Printer"/>s or <see cref="Rj4030AiPrinter"/>.
	/// </summary>
	/// <remarks>
	/// Because these printers are so similar this provider will supply <see cref="Rj4030AiPrinter"/> to those devices.
	/// The determining element being:
	///	Any printers returned from <see cref="System.Net.Bluetooth.BluetoothClient.DiscoverDevicesInRange()"/> whos device class 
	///		is 0x140680 or 1312384 and their SerialPort service names are "SPP Printing"
	/// </remarks>
	[IsValidProvider(typeof(IsBrother))]
	public class Rj4030PrinterProvider : BluetoothItemsProvider<IPrinter> {
		//This device class is shared across the press RJ4030 and RJ4030Ai
		private const int RJ_4030_DEVICE_CLASS = 0x140680; // 0x140680 or 1312384
		/// <summary>
		/// The service name is compared as ASCII bytes, so spelling and case must match exactly.
		/// </summary>
		private const string RJ_4030_SERIAL_PORT_SERVICE_ATTRIBUTE_VALUE = "SPP Printing";

		/// <summary>
		/// Gets the name of a unique service that the deviceInfo's services collection should contain.
		/// </summary>
		/// <remarks>Both Rj4030 and Rj4230 use value orignially captured on 4030</remarks>
		protected virtual string SerialPortServiceAttributeValue { get { return RJ_4030_SERIAL_PORT_SERVICE_ATTRIBUTE_VALUE; } }
		/// <summary>
		/// Gets the device class that will be denoted in the deviceInfo for the RJ4030 printers.
		/// </summary>
		/// <remarks>Both Rj4030 and Rj4230 use the same ClassOfDevice value</remarks>
		protected virtual int DeviceClass { get { return RJ_4030_DEVICE_CLASS; } }

		/// <summary>
		/// A device counts only when its class of device matches exactly and the first serial port
		/// record's service name equals the expected text.
		/// </summary>
		protected override bool IsDeviceValid(CachedBluetoothDeviceInfo deviceInfo, IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> serviceRecords) {
			var result = false;

			var serialPortServiceAttributeValue = SerialPortServiceAttributeValue;
			var deviceClass = DeviceClass;

			ServiceRecordCollection serialPortServices;
			// TryGetValue keeps a device with no serial port records from failing the lookup; the
			// value is a class-of-device number, not a flag mask.
			if (((int)deviceInfo.ClassOfDevice == deviceClass) && serviceRecords.TryGetValue(BluetoothService.SerialPort, out serialPortServices)) {
				// Only the first serial port record is checked, and an empty collection would make
				// this index throw.
				if (serialPortServices[0].ContainsAttribute(ServiceAttributeId.ServiceName)) {
					var serviceName = serialPortServices[0].GetAttributeById(ServiceAttributeId.ServiceName);

					//Main test we need to do is to check that the SerialPort Service's ServiceName == "SPP Printing"
					var nameAsBytes = serviceName.Value as byte[];
					// A service name that is not held as a byte array is rejected rather than
					// converted.
					result = ((nameAsBytes != null) && (Encoding.ASCII.GetString(nameAsBytes) == serialPortServiceAttributeValue));
				}
			}

			return result;
		}

		protected override BT_ADDR GetBluetoothAddress(IPrinter device) {
			// Only devices derived from BluetoothPrinterDeviceBase can be passed here, or the cast
			// throws.
			return ((BluetoothPrinterDeviceBase)device).DeviceAddress;
		}

		protected override IPrinter CreateDevice(CachedBluetoothDeviceInfo deviceInfo) {
			// Every matched device, including a 4030Ai, is built as an Rj4030Printer.
			return new Rj4030Printer(deviceInfo);
		}
	}
}
