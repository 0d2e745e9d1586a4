/*
 * Adapts a CoreScannerWrapper to the IScanner contract for a USB device matched by the vendor and
 * product IDs below. Start opens the wrapper and subscribes to its DataScanned event, and each
 * event it raises is re-raised from this object with this as the sender. Stop unsubscribes and
 * closes the wrapper. Disposing releases the wrapper and nulls the field, after which IsListening
 * reports false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Native.DeviceManagement;
using Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Usb;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Synchronization;
using scannerType = Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands.ScannerType;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning
{
	internal class MotorolaScanner : UsbItem, IScanner
	{
		#region Constant Strings Declarations

		internal const string DEVICE_NAME = "MotorolaScanner";

		#endregion

		#region Constant Variables Declarations

		internal const ushort PRODUCT_ID = 0x1300;
		internal const ushort VENDOR_ID = 0x5E0;

		#endregion

		#region Instance Variables Declarations

		private CoreScannerWrapper _CoreScanner;

		#endregion

		protected override int MaxAllocationCount
		{
			get { return 1; }
		}

		protected override ushort ProductId
		{
			get { return PRODUCT_ID; }
		}

		protected override ushort VendorId
		{
			get { return VENDOR_ID; }
		}

		/// <summary>
		/// Rejects a null wrapper, so _CoreScanner stays non-null until Dispose clears it.
		/// </summary>
		internal MotorolaScanner(CoreScannerWrapper coreScanner, string devicePath)
			: base(devicePath)
		{
			if (coreScanner == null)
				throw new ArgumentNullException("coreScanner");

			_CoreScanner = coreScanner;
		}

		int IComparable<IScanner>.CompareTo(IScanner other)
		{
			return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<IScanner>(this, other);
		}

		#region Public Members

		public string Name
		{
			get { return DEVICE_NAME; }
		}

		#endregion

		#region IScanner Members

		public event EventHandler<DataScannedEventArgs> DataScanned;

		/// <summary>
		/// Checks for null because Dispose sets _CoreScanner to null; true only while the wrapper
		/// reports itself open.
		/// </summary>
		public bool IsListening
		{
			get { return _CoreScanner != null && _CoreScanner.IsOpen; }
		}

		public bool MustPoll
		{
			get { return false; }
		}

		public void Start()
		{
			// The wrapper's Open catches its own failures and reports them as a DataScanned error
			// instead of throwing, so a caller checks IsListening to learn whether opening worked.
			_CoreScanner.Open();
			_CoreScanner.DataScanned += _CoreScanner_DataScanned;
		}

		public void Stop()
		{
			_CoreScanner.DataScanned -= _CoreScanner_DataScanned;
			_CoreScanner.Close();
		}

		private void _CoreScanner_DataScanned(object sender, DataScannedEventArgs e)
		{
			this.OnDataScanned(e);
		}

		private void OnDataScanned(DataScannedEventArgs eventArgs)
		{
			if (DataScanned != null)
			{
				DataScanned(this, eventArgs);
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Disposes the wrapper, which closes it first if it is open, before the base class
		/// releases its own resources; nulling the field keeps a second call from disposing the
		/// wrapper again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (_CoreScanner != null)
			{
				_CoreScanner.Dispose();
				_CoreScanner = null;
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
