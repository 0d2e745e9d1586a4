using System;
using System.Runtime.CompilerServices;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;
using System.IO;
using System.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    /// <summary>
    /// This is a base class we can use for bluetooth devices that have a Magnetic Stripe Reader but
    /// don't have a print connection
    /// </summary>
    public abstract class BluetoothScannerAttachedToPrinterDeviceBase<TPrinter> : HardwareDeviceBase, IScanner where TPrinter : BluetoothPrinterDeviceBase
    {
        /// <summary>
        /// A timer used to respond to a timeout while listening for a scan
        /// </summary>
        private SafeTimer _ScanTimeoutTimer;

        /// <summary>
        /// Allows us to know when we have been notified of a timeout
        /// </summary>
        private bool _ScanTimerIsRunning;

        /// <summary>
        /// The event fired when data is scanned
        /// </summary>
        private EventHandler<DataScannedEventArgs> _DataScanned;

        protected abstract string Name { get; }

        /// <summary>
        /// Only one allocation is allowed for this device
        /// </summary>
        protected sealed override int MaxAllocationCount
        {
            // With at most one allocation, only one caller at a time can own the shared printer
            // connection.
            get { return 1; }
        }

        /// <summary>
        /// The wrapped printer that this scanner is attached to
        /// </summary>
        protected TPrinter Printer { get; private set; }

        /// <summary>
        /// Constructor we can use in our implementations.  Only one printer device
        /// can ever be allocated so we use the that pattern
        /// </summary>
        protected BluetoothScannerAttachedToPrinterDeviceBase(TPrinter printer)
            : base(HardwareStates.Configured | HardwareStates.CanAllocate)
        {
            Printer = printer;
            printer.DeviceStateChanged += OnPrinterDeviceStateChanged;
            // The scanner starts with the printer's current state and then follows it through
            // OnPrinterDeviceStateChanged.
            DeviceState = printer.DeviceState;
            _ScanTimeoutTimer = new SafeTimer(OnScanTimeoutTimerAlert, null);
        }

        /// <summary>
        /// Refresh the underlying printer which will subsequently refresh this device
        /// </summary>
        public override void RefreshDeviceState()
        {
            Printer.RefreshDeviceState();
        }

        string INamed.Name
        {
            get { return Name; }
        }

        public bool IsListening
        {
            // Listening means the printer connection is open, so opening the printer for any other
            // reason also makes this report true.
            get { return Printer != null && Printer.IsOpen; }
        }

        bool IScanner.MustPoll
        {
            get { return true; }
        }

        public event EventHandler<DataScannedEventArgs> DataScanned
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _DataScanned += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _DataScanned -= value; }
        }

        void IScanner.Start()
        {
            // While the connection is open, a second Start does nothing, so only one listener loop
            // runs.
            if (!IsListening)
            {
                try
                {
                    ((IPrinter)Printer).Open();
                    TurnMcrOn();
                    // The timeout is armed before the loop is queued, so a reader that never
                    // returns data still ends with a TimeoutException event.
                    _ScanTimeoutTimer.StartSingle(ScannerStore.PollingDuration);
                    _ScanTimerIsRunning = true;
                    ThreadPool.QueueUserWorkItem(x => ListenForScan());
                }
                catch (Exception ex)
                {
                    StopScanner();
                    // Open and TurnMcrOn failures are reported through the DataScanned event
                    // instead of being thrown to the caller.
                    OnDataScanned(null, PrinterBase.GetPrinterError(ex));
                }
            }
        }
        
        void IScanner.Stop()
        {
            StopScanner();
        }

        protected abstract void TurnMcrOn();
        protected abstract void TurnMcrOff();

        int IComparable<IScanner>.CompareTo(IScanner other)
        {
            return CompareTo(other);
        }

        protected abstract int CompareTo(IScanner other);

        protected virtual bool TryReadScannedData(out byte[] result)
        {
            result = null;
            if (Printer.DataAvailable)
            {
                // One poll takes at most 4096 bytes; bytes beyond that are left for the next poll.
                var data = new byte[4096];
                var read = ((IPrinter)Printer).Read(data, 0, data.Length);
                // Only the bytes read are normalized; a read of zero bytes leaves result null.
                Array.Resize(ref data, read);
                if (read > 0 && !TryNormalizeScanData(data, out result))
                {
                    result = null;
                }
            }

            return result != null ;
        }

        protected virtual bool TryNormalizeScanData(byte[] value, out byte[] result)
        {
            result = value;
            return true;
        }

        private void OnPrinterDeviceStateChanged(object sender, ValueChangedFromEventArgs<HardwareStates> e)
        {
            DeviceState = Printer.DeviceState;
        }

        protected override void Dispose(bool disposing)
        {
            // The scanner is stopped before the timer is disposed, because StopScanner still calls
            // Stop on it.
            if (IsListening)
            {
                StopScanner();
            }

            if (_ScanTimeoutTimer != null)
            {
                _ScanTimeoutTimer.Dispose();
                _ScanTimeoutTimer = null;
            }

            if (Printer != null)
            {
                Printer.DeviceStateChanged -= OnPrinterDeviceStateChanged;
                Printer = null;
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// When the timeout timer alerts we stop listening and fire an exception
        /// </summary>
        private void OnScanTimeoutTimerAlert(object state)
        {
            // The flag is cleared first so the listening loop exits on its next pass.
            _ScanTimerIsRunning = false;
            OnDataScanned(null, new TimeoutException());
        }

        /// <summary>
        /// Centralize the stopping so we can use it in multiple places.
        /// </summary>
        private void StopScanner()
        {
            // Stop the timer
            if (IsListening)
            {
                // Guarded by IsListening, so repeated calls after the connection closes do
                // nothing.
                _ScanTimeoutTimer.Stop();
                _ScanTimerIsRunning = false;

                // Turn off the MCR
                TurnMcrOff();

                // Close the printer connection
                ((IPrinter)Printer).Close();
            }
        }

        protected virtual void EnsureIsOpen()
        {
            if (!Printer.IsOpen)
            {
                throw new IOException("Connection is not open");
            }
        }

        protected virtual void ListenForScan()
        {
            try
            {
                // The loop runs until the timeout fires or a scan is delivered; OnDataScanned
                // clears the flag through StopScanner.
                while (_ScanTimerIsRunning)
                {
                    byte[] data;
                    if (TryReadScannedData(out data))
                    {
                        OnDataScanned(data, null);
                    }
                    else
                    {
                        // A 300 ms pause between polls when no data has arrived.
                        Thread.Sleep(300);
                    }
                }
            }
            // We should never get an exception but if we do, we need to fire the event
            // so the command won't freeze the application
            catch (Exception ex)
            {
                OnDataScanned(null, ex);
            }
        }

        protected void OnDataScanned(byte[] data, Exception error)
        {
            // The scanner is stopped before subscribers run, so a handler sees the connection
            // closed and may call Start again.
            StopScanner();
            // The delegate is copied to a local so a handler removed on another thread cannot null
            // it between the check and the call.
            var d = _DataScanned;
            if (d != null) 
            { 
                d(this, new DataScannedEventArgs(data, error)); 
            }
        }
    }
}
