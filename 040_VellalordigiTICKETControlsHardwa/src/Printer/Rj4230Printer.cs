using System;
using System.Linq;
using System.Native;
using System.Net.Bluetooth;
using System.Runtime.InteropServices;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer {
	internal class Rj4230Printer : BluetoothPrinterDeviceBase {
		private const string DEVICE_NAME = "Rj4230Printer";
		private const float WIDTH = 830;

		#region IBluetoothPrinterDevice Members

		public override int ReadBufferSize { get { return 512; } }

		public override int WriteBufferSize { get { return 512; } }

		#endregion

		protected override BluetoothService ServiceType { get { return BluetoothService.SerialPort; } }

		public float Width { get { return WIDTH; } }

		public Rj4230Printer(CachedBluetoothDeviceInfo deviceInfo) : base(deviceInfo) {
		}

		public override string Name { get { return DEVICE_NAME; } }

		#region overrides
		/// <summary>
		/// Opening fails when the printer reports an error or does not answer the status request.
		/// </summary>
		protected override void Open() {
			base.Open();

			EnsureStatus();
		}

		#endregion

		private void EnsureStatus() {
			//Assertion:  ^SR needs to be sent otherwise a strange random error will be initially thrown
			//with no explanation of GetLastError failure of access denied.
			//Note:  This only needs to be ran when the printer is starting up, thus why it is not within
			//a Sr() method
			var data = Encoding.GetBytes("^SR");
			// Waits up to five seconds for the status reply; a longer reply is parsed from its
			// first 32 bytes.
			var valueAsBytes = this.WriteAndReadResponse(data, 0, data.Length, TimeSpan.FromSeconds(5));

			// Gives 32 because of the field's SizeConst, the only count TryParse accepts.
			var requiredByteCount = Marshal.SizeOf(typeof(PrinterStatus));
			// A missing or short reply is raised as a timeout, not a format error.
			if ((valueAsBytes == null) || (valueAsBytes.Length < requiredByteCount)) { throw new TimeoutException("Unable to get printer status"); }

			PrinterStatus status;
			if (!PrinterStatus.TryParse(valueAsBytes, 0, requiredByteCount, out status)) { throw new FormatException("Unable to get printer status"); }

			// Only the first error in flag order is thrown; the rest are dropped.
			var err = ErrorInformationExtends.GetErrors(status.ErrorInformation).FirstOrDefault();
			if (err != null) { throw err; }
		}

		#region IPrinter Members

		protected override Int32 CompareTo(IPrinter other) {
			return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<IPrinter>(this, other);
		}

		#endregion
	}
}
