/*
 * USB scanner for a device with fixed vendor and product IDs, whose commands are built by
 * RasterCommands and encoded as ASCII. It gives the base class an open command that turns the card
 * reader on, using IsMultiSwipe and the timeout, and a close command that turns it off. Returned
 * scan data is checked for the timeout text and stripped of its track prefixes.
 */
using System;
using System.Text;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Scanning
{
	internal class Rj4030Scanner : UsbScanner
	{
		#region Fields

		#region Public fields
			internal const string DEVICE_NAME = "Rj4030Scanner";
			/// <summary>
			/// Rj4030ScannerProvider uses these IDs too, so device matching and the scanner always
			/// agree.
			/// </summary>
			internal const ushort PRODUCT_ID = 0x2045; // 8,261;
			internal const ushort VENDOR_ID = 0x4F9; // 1,273;
		#endregion

		#region Private fields
			private bool _IsMultiSwipe;
			#endregion (Private)

		#endregion

		#region Constructors

		#region Public constructors
			public Rj4030Scanner(string devicePath) : base(devicePath)
			{
			}
		#endregion

		#endregion

		#region Properties

		#region Public properties
		protected override Encoding Encoding
		{
			get { return Encoding.ASCII; }
		}

		public bool IsMultiSwipe
		{
			get { return _IsMultiSwipe; }
			set { _IsMultiSwipe = value; }
		}

		protected override int MaxAllocationCount
		{
			get { return 1; }
		}

		public override bool MustPoll
		{
			get { return true; }
		}

		public override string Name
		{
			get { return DEVICE_NAME; }
		}
		
		protected override byte[] OnCloseCommand
		{
			get { return Encoding.GetBytes(RasterCommands.Dynamic.GetTurnMcrOff()); }
		}

		protected override byte[] OnDataReadCommand
		{
			get { return null; }
		}

		protected override byte[] OnOpenCommand
		{
			// Uses base.ReadMcrTimeout rather than the override, so the reader is given a timeout
			// 2 seconds shorter than ReadMcrTimeout reports: a 30 s base sends 30 while the
			// property returns 32. IsMultiSwipe is read each time this property is evaluated.
			get { return Encoding.GetBytes(RasterCommands.Dynamic.GetTurnMcrOn(IsMultiSwipe, base.ReadMcrTimeout)); }
		}

		protected override ushort ProductId
		{
			get { return PRODUCT_ID; }
		}

		protected override TimeSpan ReadMcrTimeout
		{
			get { return base.ReadMcrTimeout.Add(TimeSpan.FromSeconds(2)); }
		}


		protected override ushort VendorId
		{
			get { return VENDOR_ID; }
		}
		#endregion (Public)
		#endregion (Properties)

		#region Methods

		/// <summary>
		/// Any occurrence of the timeout text throws TimeoutException. Otherwise the T1:, T2: and
		/// T3: prefixes are removed and empty tracks are dropped.
		/// </summary>
		protected override byte[] NormalizeScanData(byte[] value)
		{
			if (value.Contains(RasterCommands.Dynamic.MCR_TIME_OUT_MESSAGE, Encoding))
				throw new TimeoutException();

			return MagStripeDataNormalizer.RemoveTrackPrfixes(value, "T1:", "T2:", "T3:", FormatTracksOptions.RemoveEmptyTracks | FormatTracksOptions.FormatAll, Encoding);
		}
		#endregion
	}
}
