/*
 * Tracks the scanners in the hardware scanner store, allocating each one as it appears and
 * releasing it when it leaves the store or stops being available. Start and Stop switch polling or
 * listening on and off by scanner type and record the running modes in ScannerStates, which also
 * records which kinds of scanner exist. Every change raises StateChanged and re-evaluates whether
 * the start-polling command is enabled. Subscribing, starting and stopping individual scanners is
 * done synchronously on the UI thread. Scanned data is decoded and reported through ScanCompleted
 * as either decoded objects or an error. The scanner list and the states are built lazily, under
 * _SyncRoot, on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.Scanning
{
	public class ScannerManager : Disposable, IScannerManager
	{
		#region Fields

		private IList<IScanner> _Scanners;
		/// <summary>
		/// Holds the scanners that have been started and are subscribed to DataScanned. Matching is
		/// by reference, so each instance is tracked separately even if its type overrides
		/// equality.
		/// </summary>
		private readonly HashSet<IScanner> _ActiveScanners = new HashSet<IScanner>(ReferenceEqualsComparer<IScanner>.Default);
		private readonly EnableableCommand _StartPollingCommand;

		private ScannerStates _States;
		/// <summary>
		/// Guards the one-time lazy computation of _States in EnsureStatesSet.
		/// </summary>
		private bool _StatesSet;

		private readonly Object _SyncRoot;

		#endregion

		#region Properties

		/// <summary>
		/// Reading this builds the list from the hardware store on first use and subscribes to
		/// later store changes.
		/// </summary>
		private IEnumerable<IScanner> Scanners
		{
			get
			{
				EnsureScanners();
				return _Scanners;
			}
		}

		#endregion

		#region Construction

		public ScannerManager()
		{
			_SyncRoot = new Object();
			// Starts disabled and is enabled only once the states show that a polling scanner
			// exists and polling is not running.
			_StartPollingCommand = new EnableableCommand(() => Start(ScannerTypes.Polling), false);
		}

		#endregion

		#region IScannerManager Members

		public event EventHandler<ResultEventArgs<IEnumerable<IDecodedObject>>> ScanCompleted;
		public event EventHandler<ValueChangedFromEventArgs<ScannerStates>> StateChanged;

		public virtual ICommand StartPollingCommand
		{
			get {return _StartPollingCommand;}
		}

		public ScannerStates States
		{
			get
			{
				EnsureStatesSet();
				return _States;
			}
			private set
			{
				// Computes the existence flags first, so the comparison below is not made against
				// an uninitialised value.
				EnsureStatesSet();

				// StateChanged is raised only when the flags actually differ; setting IsPolling
				// when it is already set does nothing.
				if (_States != value)
				{
					var oldStates = _States;
					_States = value;

					OnStateChanged(oldStates, value);
				}
			}
		}

		public void Start(ScannerTypes scannerTypes)
		{
			if (scannerTypes != ScannerTypes.None)
			{
				var candidateStates = default(ScannerStates);

				if ((scannerTypes & ScannerTypes.Listening) != 0)
					candidateStates |= ScannerStates.IsListening;

				if ((scannerTypes & ScannerTypes.Polling) != 0)
					candidateStates |= ScannerStates.IsPolling;

				// The mode flags are set before any scanner starts, so Add already starts new
				// listening scanners. For example, Start(Polling) sets IsPolling, which disables
				// the start-polling command.
				States |= candidateStates;

				lock (_SyncRoot)
				{
					// Only matching scanners that are not already active are started, so a
					// repeated Start never reaches the "already started" exception.
					IScanner[] scanners = Scanners.Where(x => IsMatch(x, scannerTypes) && !_ActiveScanners.Contains(x)).ToArray();

					if (scanners.Length > 0)
						foreach (IScanner scanner in scanners)
							Start(scanner);
				}
			}
		}

		public void Stop(ScannerTypes scannerTypes)
		{
			if (scannerTypes != ScannerTypes.None)
			{
				lock (_SyncRoot)
				{
					// Scanners are stopped only when the matching mode flag is set. The flags are
					// cleared below either way.
					if ((scannerTypes & ScannerTypes.Polling) != 0 && (States & ScannerStates.IsPolling) != 0 ||
						 (scannerTypes & ScannerTypes.Listening) != 0 && (States & ScannerStates.IsListening) != 0)
					{
						IScanner[] scanners = _ActiveScanners.Where(x => IsMatch(x, scannerTypes)).ToArray();

						if (scanners.Length > 0)
							foreach (IScanner scanner in scanners)
								Stop(scanner);
					}
				}

				var candidateStates = default(ScannerStates);

				if ((scannerTypes & ScannerTypes.Listening) != 0)
					candidateStates |= ScannerStates.IsListening;

				if ((scannerTypes & ScannerTypes.Polling) != 0)
					candidateStates |= ScannerStates.IsPolling;

				States &= ~candidateStates;
			}
		}

		/// <summary>
		/// Stops or restarts the active scanners' hardware only. The active set, the event
		/// subscriptions and States are left unchanged.
		/// </summary>
		public void Pause(Boolean value)
		{
			if (value)
				// ReSharper disable ImplicitlyCapturedClosure
				_ActiveScanners.ForEach(x => x.Stop());
			else
				_ActiveScanners.ForEach(x => x.Start());
		}

		#endregion

		#region Private Methods

		private static Boolean IsMatch(IScanner scanner, ScannerTypes scannerTypes)
		{
			// Scanners that must poll match Polling, and every other scanner matches Listening.
			return scanner.MustPoll ? (scannerTypes & ScannerTypes.Polling) != 0 : (scannerTypes & ScannerTypes.Listening) != 0;
		}

		private void Add(IScanner scanner)
		{
			// A scanner that cannot be allocated is ignored and never tracked.
			if (scanner.TryAllocate())
			{
				_Scanners.Add(scanner);
				scanner.DeviceStateChanged += OnDeviceStateChanged;

				// A newly added listening scanner starts at once if listening is on. A polling
				// scanner waits for an explicit Start.
				if (!scanner.MustPoll && (States & ScannerStates.IsListening) != 0)
					Start(scanner);
			}
		}

		private void AddRange(IEnumerable<IScanner> scanners)
		{
			foreach (IScanner scanner in scanners)
				Add(scanner);
		}

		private void EnsureScanners()
		{
			EnsureNotDisposed();

			// Double-checked, so that concurrent first accesses build the list and subscribe to
			// the store only once.
			if (_Scanners == null)
				lock (_SyncRoot)
					if (_Scanners == null)
					{
						_Scanners = new List<IScanner>();
						AddRange(HardwareStores.Scanner);
						HardwareStores.Scanner.CollectionChanged += OnScannerStoreCollectionChanged;
					}
		}

		private void EnsureStatesSet()
		{
			EnsureNotDisposed();

			if (!_StatesSet)
				lock (_SyncRoot)
					if (!_StatesSet)
					{
						ScannerStates candidateStates = 0;

						foreach (IScanner scanner in Scanners)
						{
							if (scanner.MustPoll)
								candidateStates |= ScannerStates.PollingExists;
							else
								candidateStates |= ScannerStates.ListeningExists;

							// Both existence flags are found, so the remaining scanners cannot
							// change the result.
							if (candidateStates == (ScannerStates.PollingExists|ScannerStates.ListeningExists))
								break;
						}

						_States = candidateStates;
						UpdateStartPollingCommand(candidateStates);

						_StatesSet = true;
					}
		}

		private void OnDataScanned(Object sender, DataScannedEventArgs e)
		{
			// Any data event while polling stops every polling scanner. When a polling scanner
			// exists, this re-enables the start-polling command.
			if ((States & ScannerStates.IsPolling) != 0)
				Stop(ScannerTypes.Polling);

			// A result that is empty or null and has no error is dropped without raising
			// ScanCompleted.
			if (e.Error == null && (e.Result == null || e.Result.Length == 0))
				return;

			using (BusyHandler.Default.CreateHandler("OnScan"))
				OnDataScanned(e);
		}

		private void OnDataScanned(DataScannedEventArgs e)
		{
			IEnumerable<IDecodedObject> decodedObjects = null;

			// A successful decode gives objects with a null error, and an undecodable result
			// becomes a ValidationException. A decoder exception is passed through, a timeout is
			// wrapped in a ValidationException, and any other scanner error is passed on
			// unchanged.
			Exception error = e.Error;
			if (error == null)
			{
				try
				{
					if (DecoderManager.TryDecode(e.Result, digiTICKETEncoding.Default, out decodedObjects))
						Log.Add("Data Scanned and decoded.", LogMessageType.Information);
					else
						error = new ValidationException("Unknown scan type");
				}
				catch (Exception exception)
				{
					error = exception;
				}
			}
			else if (error is TimeoutException)
				error = new ValidationException("Unable to retrieve data from scanner.", error);

			OnScanCompleted(decodedObjects, error);
		}

		private void OnDeviceStateChanged(Object sender, ValueChangedFromEventArgs<HardwareStates> e)
		{
			// A scanner that loses IsAvailable is stopped, unallocated and dropped from the list.
			if (!e.Value.HasFlag(HardwareStates.IsAvailable))
				Remove((IScanner)sender);
		}

		private void OnScanCompleted(IEnumerable<IDecodedObject> decodedObjects, Exception error)
		{
			var handler = ScanCompleted;
			if (handler != null)
				handler(this, new ResultEventArgs<IEnumerable<IDecodedObject>>(decodedObjects, error));
		}

		private void OnScannerStoreCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			lock (_SyncRoot)
			{
				if (e.OldItems != null)
					RemoveRange(e.OldItems.Cast<IScanner>());

				if (e.NewItems != null)
					AddRange(e.NewItems.Cast<IScanner>());
			}

			// The existence flags are recomputed from the current scanners, while the running-mode
			// flags are kept.
			ScannerStates candidateStates = States;

			if (Scanners.Any(x => x.MustPoll))
				candidateStates |= ScannerStates.PollingExists;
			else
				candidateStates &= ~ScannerStates.PollingExists;

			if (Scanners.Any(x => !x.MustPoll))
				candidateStates |= ScannerStates.ListeningExists;
			else
				candidateStates &= ~ScannerStates.ListeningExists;

			States = candidateStates;
		}

		private void OnStateChanged(ScannerStates oldValue, ScannerStates newValue)
		{
			var handler = StateChanged;
			if (handler != null)
				handler(this, new ValueChangedFromEventArgs<ScannerStates>(newValue, oldValue));

			UpdateStartPollingCommand(newValue);
		}

		private Boolean Remove(IScanner scanner)
		{
			Boolean removed = false;

			// Returns false for a scanner that is not tracked. If unallocation fails, it throws
			// after the scanner has already been removed and stopped.
			if (_Scanners.Remove(scanner))
			{
				if (_ActiveScanners.Contains(scanner))
					Stop(scanner);

				if (!scanner.TryUnallocate())
					throw new InvalidOperationException("Unable to unallocate scanner");

				scanner.DeviceStateChanged -= OnDeviceStateChanged;

				removed = true;
			}

			return removed;
		}

		private void RemoveRange(IEnumerable<IScanner> scanners)
		{
			foreach (IScanner scanner in scanners)
				Remove(scanner);
		}

		private void Start(IScanner scanner)
		{
			UiThread.SynchronizationContext.InvokeSync(new Action<IScanner>(StartUiThread), scanner);
		}

		private void StartUiThread(IScanner scanner)
		{
			// Starting an active scanner twice throws.
			if (_ActiveScanners.Contains(scanner))
				throw new InvalidOperationException("Scanner already started");

			scanner.DataScanned += OnDataScanned;
			_ActiveScanners.Add(scanner);

			// The hardware is started only when it is not already listening.
			if (!scanner.IsListening)
				scanner.Start();
		}

		private void Stop(IScanner scanner)
		{
			UiThread.SynchronizationContext.InvokeSync(new Action<IScanner>(StopUiThread), scanner);
		}

		private void StopUiThread(IScanner scanner)
		{
			// Throws for a scanner that was not started through StartUiThread.
			if (!_ActiveScanners.Remove(scanner))
				throw new InvalidOperationException("'{0} is not an active scanner".FormatInvariant(scanner));

			scanner.DataScanned -= OnDataScanned;

			if (scanner.IsListening)
				scanner.Stop();
		}

		private void UpdateStartPollingCommand(ScannerStates value)
		{
			// Enabled only while a polling scanner exists and polling is not running.
			_StartPollingCommand.IsEnabled = (value & ScannerStates.PollingExists) != 0 && (value & ScannerStates.IsPolling) == 0;
		}

		protected override void Dispose(Boolean disposing)
		{
			// Runs only if the list was ever built. The store subscription is removed first, so
			// store changes cannot re-add scanners while they are being released.
			if (_Scanners != null)
			{
				HardwareStores.Scanner.CollectionChanged -= OnScannerStoreCollectionChanged;
				// Iterates over a copy, because Remove changes _Scanners.
				RemoveRange(_Scanners.ToArray());
				_Scanners = null;
			}

			base.Dispose(disposing);

			ScanCompleted = null;
			StateChanged = null;
		}

		#endregion
	}
}
