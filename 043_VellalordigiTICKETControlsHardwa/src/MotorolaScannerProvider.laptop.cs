/*
 * Supplies Motorola scanners as IScanner devices on USB, matched by the vendor and product IDs
 * held on MotorolaScanner. CreateDevice runs discovery through the wrapper and wraps the first
 * scanner found, or returns null when there is none. Device-change notices come from a monitor
 * built on the UI thread. Each arrival reaches the base handler on a pool thread after a delay.
 */
using System;
using System.Linq;
using System.Native.DeviceManagement;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning
{
	[IsComComponentRegistered(typeof(CoreScanner.CCoreScanner))]
	public class MotorolaScannerProvider : Providers.Usb.UsbDeviceProvider<global::Vellalor.digiTICKET.Controls.Hardware.Scanning.IScanner>
	{
		#region Instance Variables Declarations

		private bool _IsDeviceArrivedThread;

		#endregion

		#region Overriden Properties

		protected override ushort ProductId
		{
			get { return MotorolaScanner.PRODUCT_ID; }
		}

		protected override ushort VendorId
		{
			get { return MotorolaScanner.VENDOR_ID; }
		}

		#endregion

		#region Overriden Methods

		protected override IScanner CreateDevice(string devicePath)
		{
			IScanner result = null;

			// The device path does not pick the wrapper; discovery failures give an empty
			// sequence, so FirstOrDefault yields null and no device is created.
			Commands.CoreScannerWrapper coreScanner = Commands.CoreScannerWrapper.DiscoverScanners().FirstOrDefault();
			if (coreScanner != null)
			{
				result = new MotorolaScanner(coreScanner, devicePath);
			}

			return result;
		}

		protected override DeviceMessageMonitor CreateMonitor()
		{
			return (DeviceMessageMonitor)UiThread.SynchronizationContext
				.InvokeSync(new Func<DeviceInterfaceMessageMonitor>(() => new DeviceInterfaceMessageMonitor(SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_DEVICE)));
		}

		protected override void OnDeviceArrived(object sender, DeviceChangeEventArgs e)
		{
			// While one delayed arrival is pending, further arrivals are dropped; the flag is
			// cleared only after the base handler returns.
			if (_IsDeviceArrivedThread == false)
			{
				_IsDeviceArrivedThread = true;
				ThreadPool.QueueUserWorkItem(x => this.OnDeviceArrivedThread(sender, e));
			}
		}

		private void OnDeviceArrivedThread(object sender, DeviceChangeEventArgs e)
		{
			Thread.Sleep(5000);	// Wait for the device driver to properly initiate on the host
			base.OnDeviceArrived(sender, e);
			_IsDeviceArrivedThread = false;
		}

		#endregion
	}
}
