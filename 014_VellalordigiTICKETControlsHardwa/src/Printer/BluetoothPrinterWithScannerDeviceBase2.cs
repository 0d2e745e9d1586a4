using System;
using System.Runtime.CompilerServices;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Threading;
using System.Threading;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    /// <summary>
    /// Printer and scanner share one connection, so IsListening is simply IsOpen, and stopping the
    /// scanner closes the printer link too.
    /// </summary>
    public abstract class BluetoothPrinterWithScannerDeviceBase2 : BluetoothPrinterDeviceBase, IScanner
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

        protected abstract string ScannerName { get; }

        /// <summary>
        /// Constructor require the presence of a bluetooth device info
        /// </summary>
        /// <param name="deviceInfo"></param>
        protected BluetoothPrinterWithScannerDeviceBase2(CachedBluetoothDeviceInfo deviceInfo)
            : base(deviceInfo)
        {
            _ScanTimeoutTimer = new SafeTimer(OnScanTimeoutTimerAlert, null);
        }

        string INamed.Name
        {
            get { return ScannerName; }
        }

        public bool IsListening
        {
            // Any open print connection makes the scanner report that it is listening, and makes
            // Start do nothing.
            get { return IsOpen; }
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
            if (!IsListening)
            {
                try
                {
                    ((IPrinter)this).Open();
                    TurnMcrOn();
                    // The timeout is armed before the loop is queued so that a silent reader still
                    // produces a TimeoutException event.
                    _ScanTimeoutTimer.StartSingle(ScannerStore.PollingDuration);
                    _ScanTimerIsRunning = true;
                    ThreadPool.QueueUserWorkItem(x => ListenForScan());
                }
                catch (Exception ex)
                {
                    StopScanner();
                    // Connection and MCR failures reach subscribers through DataScanned instead of
                    // being thrown.
                    OnDataScanned(null, GetPrinterError(ex));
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

        protected abstract bool TryReadScannedData(out byte[] result);
        protected abstract int CompareTo(IScanner other);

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

            base.Dispose(disposing);
        }

        /// <summary>
        /// When the timeout timer alerts we stop listening and fire an exception
        /// </summary>
        private void OnScanTimeoutTimerAlert(object state)
        {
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
                _ScanTimeoutTimer.Stop();
                _ScanTimerIsRunning = false;

                // Turn off the MCR
                TurnMcrOff();

                // Close the printer connection
                Close();
            }
        }

        protected virtual void ListenForScan()
        {
            try
            {
                // The loop exits once the timeout clears the flag or OnDataScanned stops the
                // scanner.
                while (_ScanTimerIsRunning)
                {
                    byte[] data;
                    if (TryReadScannedData(out data))
                    {
                        OnDataScanned(data, null);
                    }
                    else
                    {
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
            // The scanner stops before handlers run, so a handler may start a new scan right away.
            StopScanner();
            var d = _DataScanned;
            if (d != null)
            {
                d(this, new DataScannedEventArgs(data, error));
            }
        }
    }
}
