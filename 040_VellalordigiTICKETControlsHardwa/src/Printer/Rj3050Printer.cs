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
	internal class Rj3050Printer : BluetoothPrinterDeviceBase {
		private const string DEVICE_NAME = "Rj3050Printer";
		private const float WIDTH = 570;

		protected override BluetoothService ServiceType { get { return BluetoothService.SerialPort; } }

		public float Width { get { return WIDTH; } }

		public Rj3050Printer(CachedBluetoothDeviceInfo deviceInfo)
			: base(deviceInfo) {
		}

		public override string Name { get { return DEVICE_NAME; } }

		#region overrides

		/// <summary>
		/// The status check runs right after the link opens, so a printer reporting an error fails
		/// to open.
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
			// Waits up to five seconds for the status reply.
			var valueAsBytes = this.WriteAndReadResponse(data, 0, data.Length, TimeSpan.FromSeconds(5));
			// Marshal.SizeOf gives 32 here through the field's SizeConst, matching the count
			// TryParse requires.
			var requiredByteCount = Marshal.SizeOf(typeof(PrinterStatus));
			// No reply or a short one is reported as a timeout.
			if ((valueAsBytes == null) || (valueAsBytes.Length < requiredByteCount)) { throw new TimeoutException("Unable to get printer status"); }

			PrinterStatus status;
			// A reply that is long enough but fails the header checks is reported as a format
			// error.
			if (!PrinterStatus.TryParse(valueAsBytes, 0, requiredByteCount, out status)) { throw new FormatException("Unable to get printer status"); }

			// Only the lowest set error flag is raised, even when the printer reports several.
			var err = ErrorInformationExtends.GetErrors(status.ErrorInformation).FirstOrDefault();
			if (err != null) { throw err; }
		}

		protected override Int32 CompareTo(IPrinter other) {
			return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<IPrinter>(this, other);
		}
	}
}
