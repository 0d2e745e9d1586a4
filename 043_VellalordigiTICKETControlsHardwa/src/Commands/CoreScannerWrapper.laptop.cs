using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
	/// <summary>
	/// A wrapper for the Motorola barcode scanner implementation for .NET.
	/// </summary>
	/// <remarks>
	///     This wrapper provides basic implementations for Motorola barcode scanners that make use of the Symbol Core SDK V4.
	/// </remarks>
	internal partial class CoreScannerWrapper : IDisposable
	{
		#region Constant Integer Declarations

		/// <summary>
		/// Event type value that marks a successful decode; any other value is reported as a decode
		/// failure.
		/// </summary>
		private const short SCANNER_DECODE_GOOD = 0x01;

		#endregion

		#region Instance Variables Declarations

		private CoreScanner.CCoreScannerClass _Scanner;

		private ScannerType _ScannerType;
		private SubscriptionType _SubscriptionType;

		#endregion

		#region Public Events Declarations

		/// <summary>
		/// Raised for both successful scans and failures; failures carry the exception and no data.
		/// </summary>
		public event EventHandler<DataScannedEventArgs> DataScanned;

		#endregion

		#region Public Properties Declarations

		public bool IsOpen { get; private set; }

		public ScannerType ScannerType
		{
			get { return _ScannerType; }
			private set { _ScannerType = value; }
		}

		public SubscriptionType SubscriptionType
		{
			get { return _SubscriptionType; }
			private set { _SubscriptionType = value; }
		}

		public string Version
		{
			get
			{
				return _Scanner.GetVersion();
			}
		}

		#endregion

		/// <summary>
		/// Defaults to the Snapi scanner type with barcode events.
		/// </summary>
		private CoreScannerWrapper()
			: this(ScannerType.Snapi, SubscriptionType.Barcode)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="CoreScannerWrapper"/> class.
		/// </summary>
		/// <param name="scannerType">The type of scanner to open.</param>
		/// <param name="subscriptionType">The type of events to subscribe to.</param>
		/// <exception cref="System.ArgumentException">
		///     <paramref name="subscriptionType"/> is <see cref="SubscriptionType.Other"/>.
		/// </exception>
		public CoreScannerWrapper(ScannerType scannerType, SubscriptionType subscriptionType)
		{
			if (subscriptionType == SubscriptionType.Other)
			{
				throw new ArgumentException("Other is not supported");
			}

			// Instantiate an object of ICoreScanner from CLSID_CoreScanner. 
			_Scanner = new CoreScanner.CCoreScannerClass();
			this.IsOpen = false;
			this.ScannerType = scannerType;
			this.SubscriptionType = subscriptionType;
		}

		#region IDisposable Members

		/// <summary>
		///     Closes the scanner if it is open and releases the scanner API instance. </summary>
		public void Dispose()
		{
			if (this.IsOpen)
			{
				this.Close();
			}

			// The scanner object is released without a close call when the wrapper is not open.
			_Scanner = null;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Closes this scanner instance.
		/// </summary>
		public void Close()
		{
			// Close never throws to the caller apart from errors in the reporting path; failures
			// other than COM errors are reported through DataScanned.
			try
			{
				if (this.IsOpen == false)
				{
					throw new System.IO.IOException("Scanner is not open");
				}

				// Handlers are removed before closing, so no barcode events arrive during or after
				// the close.
				this.RemoveEventHandlers();

				if (_Scanner.TryClose() == false)
				{
					throw new System.IO.IOException("Unable to close scanner");
				}

				this.IsOpen = false;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// Mark the scanner as closed when the device reports an error during closure.
				this.IsOpen = false;
			}
			catch (Exception e)
			{
				// This includes closing when not open and a failed close, in which case IsOpen
				// stays true.
				this.OnDataScanned(e);
			}
		}

		#endregion

		#region Methods and Events

		#region OnBarcodeEvent
		/// <summary>
		/// <para>
		/// Gets a scanner generated Barcode event's data.
		/// </para>
		/// </summary>
		/// <param name="eventType">
		/// <para>
		/// Type of scanner event.
		/// </para>
		/// <para>
		/// This event may have 
		/// these values:
		/// </para>
		/// <list type="">
		/// <item>
		/// <para>
		/// 1. SCANNER_EXCEPTION_EVENT
		/// </para>
		/// <para>
		/// 2. SCANNER_DECODE_DATA
		/// </para>
		/// </item>
		/// </list>
		/// </param>
		/// <param name="scanData">
		/// <para>
		/// Scanned Barcode data.
		/// </para>
		/// <para>
		/// This event may have these possible values:
		/// </para>
		/// <list type="bullet">
		/// <item>
		/// <para>
		/// 1. Scanned Bar Code Data.
		/// </para>
		/// </item>
		/// <item>
		/// <para>
		/// 2. Exception Message.
		/// </para>
		/// </item>
		/// </list>
		/// </param>
		/// <returns>
		/// <para>
		/// Void.
		/// </para>
		/// </returns>
		private void OnBarcodeEvent(short eventType, ref string scanData)
		{
			// NOT_APP and null data are the values used whenever the event carries an error.
			SymbologyType symbologyType = SymbologyType.NOT_APP;
			byte[] scannedData = null;
			Exception error = null;

			try
			{
				if (eventType == SCANNER_DECODE_GOOD)
				{
					// Parse the event's data into the symbology and the raw barcode bytes.
					if (MetaDataParser.TryParseBarcodeData(scanData, out symbologyType, out scannedData) == false)
					{
						error = new ValidationException("Unable to parse barcode");
					}
				}
				else
				{
					error = new InvalidOperationException("Unable to decode barcode");
				}
			}
			catch (Exception ex)
			{
				error = ex;
			}

			if (error == null)
			{
				// The symbology is passed but not put into the event arguments; only the bytes and
				// error reach listeners.
				this.OnDataScanned(symbologyType, scannedData, null);
			}
			else
			{
				this.OnDataScanned(error);
			}

		}

		#endregion

		private void OnDataScanned(Exception error)
		{
			OnDataScanned(SymbologyType.NOT_APP, null, error);
		}

		private void OnDataScanned(SymbologyType symbologyType, byte[] scannedData, Exception error)
		{
			if (DataScanned != null)
			{
				DataScanned(this, new DataScannedEventArgs(scannedData, error));
			}
		}

		#region Open
		/// <summary>
		/// Opens this scanner instance for listening.
		/// </summary>
		public void Open()
		{
			// Open never throws to the caller apart from errors in the reporting path; calling it
			// twice or a failed open raises DataScanned with the exception instead.
			try
			{
				if (this.IsOpen == true)
				{
					throw new System.IO.IOException("Scanner is already open");
				}

				this.IsOpen = _Scanner.TryOpen(this.ScannerType.AsEnumerable());

				if (this.IsOpen == false)
				{
					throw new System.IO.IOException("Unable to open scanner");
				}

				// Handlers are attached only after a successful open, so a failed open leaves no
				// subscriptions behind.
				this.AddEventHandlers();
			}
			catch (Exception e)
			{
				this.OnDataScanned(e);
			}
		}
		#endregion

		#region TryExecuteCommand
		/// <summary>
		/// <para>
		/// Attempts to execute a command and returns the response.
		/// </para>
		/// </summary>
		/// <param name="command">
		/// The command to execute.
		/// </param>
		/// <param name="args">
		/// <para>
		/// Command input in XML format.
		/// </para>
		/// </param>
		/// <param name="result">
		/// <para>
		/// Scanner response in XML format.
		/// </para>
		/// </param>
		/// <returns>
		/// <para>
		/// <c>true</c> if the command was executed; otherwise <c>false</c>.
		/// </para>
		/// </returns>
		public bool TryExecuteCommand(CommandCode command, string args, out string result)
		{
			return _Scanner.TryExecuteCommand(command, args, out result);
		}
		#endregion
		#endregion

		#region Internal Methods

		/// <summary>
		/// Opens a temporary API session only to list connected scanners, and returns one unopened
		/// wrapper per scanner found. Returns an empty array, never null, when none are found or
		/// the API fails.
		/// </summary>
		internal static IEnumerable<CoreScannerWrapper> DiscoverScanners()
		{
			IEnumerable<CoreScannerWrapper> results;

			CoreScanner.CCoreScannerClass coreScanner;

			try
			{
				coreScanner = new CoreScanner.CCoreScannerClass();
				if (coreScanner.TryOpen(ScannerType.Snapi.AsEnumerable()) == false)
				{
					throw new InvalidOperationException("Unable to open the Motorola scanner API");
				}
				ScannerType[] scannerTypes = coreScanner.GetScannersInformation()
					.Select(x => x.ScannerType)
					.ToArray();
				// The temporary session is closed before the wrappers are built, since each
				// wrapper opens its own session.
				coreScanner.TryClose();

				if (scannerTypes.Length > 0)
				{
					results = scannerTypes.Select(x => new CoreScannerWrapper(x, SubscriptionType.Barcode)).ToArray();
				}
				else
				{
					results = new CoreScannerWrapper[0];
				}
			}
			catch (COMException)
			{
				// COM errors mean the scanner API is unavailable and are treated as no scanners,
				// without reporting.
				results = new CoreScannerWrapper[0];
			}
			catch (Exception ex)
			{
				results = new CoreScannerWrapper[0];
				ExceptionHandler.Handle(ex);
			}

			return results;
		}

		#endregion
	}
}
