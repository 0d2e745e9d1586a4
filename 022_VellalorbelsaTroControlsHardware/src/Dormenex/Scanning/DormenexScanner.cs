/*
 * Wraps one vendor BarcodeScanner as an IScanner. Start enables the device and subscribes to its
 * read event. Each read is copied, trimmed by NormalizeScannedData and raised as DataScanned, and
 * Stop reverses the subscription. IsListening and the Operating flag of DeviceState are set
 * together in Start and cleared together in Stop. Dispose stops a listening scanner before
 * releasing the vendor object.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Lorvolin.Dormenex.Scanning {
    using System;
    using System.Linq;
    using global::Lorvolin.Dormenex.BCR;
    using Vellalor.digiTICKET.Controls.Hardware.Scanning;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    internal class DormenexScanner : HardwareDeviceWithExistsBase, IScanner {
        public const string DEVICE_NAME = "DormenexScanner";
        private string _DeviceName;
        private BarcodeScanner _Scanner;
        private bool _IsListening;

        /// <summary>
        /// The device name is captured here so DeviceExists can still match this scanner after Dispose
        /// has released _Scanner.
        /// </summary>
        public DormenexScanner([NotNull] BarcodeScanner scanner) : base(HardwareStates.Initialized) {
            if (scanner == null) {
                throw new ArgumentNullException("scanner");
            }
            _Scanner = scanner;
            _DeviceName = _Scanner.DeviceName;
        }

        public int CompareTo(IScanner other) {
            return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<IScanner>(this, other);
        }

        #region IScanner Members

        public event EventHandler<DataScannedEventArgs> DataScanned;

        public bool IsListening {
            get { return _IsListening; }
        }

        /// <summary>
        /// False because reads are pushed by the vendor library through ScannerReadEvent, so
        /// callers need not poll.
        /// </summary>
        public bool MustPoll {
            get { return false; }
        }

        public string Name {
            get { return DEVICE_NAME; }
        }

        public void Start() {
            if (IsListening) {
                throw new InvalidOperationException("Scanner already open");
            } else {
                try {
                    // Enable runs before the handler is attached and the flags are set. If Enable
                    // or the subscription throws, _IsListening is still false, so the Stop in the
                    // catch returns without touching the device and the original exception is
                    // rethrown.
                    _Scanner.Enable();
                    _Scanner.ScannerReadEvent += OnScannerReadEvent;
                    _IsListening = true;
                    DeviceState |= HardwareStates.Operating;
                } catch {
                    if (_Scanner != null) {
                        Stop();
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Unsubscribes before disabling. Clearing _IsListening makes IsListening false,
        /// so a second Stop or the Stop in Dispose does nothing.
        /// </summary>
        public void Stop() {
            if (IsListening) {
                _Scanner.ScannerReadEvent -= OnScannerReadEvent;
                _Scanner.Disable();
                _IsListening = false;
                DeviceState &= ~HardwareStates.Operating;
            }
        }

        #endregion

        protected override bool DeviceExists {
            // Queries the vendor library's scanner list on every access and compares names
            // exactly, case-sensitively.
            get { return BarcodeScanner.GetBarcodeScanners().Any(x => x.DeviceName == _DeviceName); }
        }

        private void OnDataScanned(byte[] data, Exception error) {
            // The handler is read into a local once, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            EventHandler<DataScannedEventArgs> tmp = DataScanned;
            if (tmp != null) {
                tmp(this, new DataScannedEventArgs(data, error));
            }
        }

        private void OnScannerReadEvent(object sender, ScanDataEventArgs e) {
            Exception exception = null;
            byte[] data = null;
            try {
                // Only the first DataLength bytes of BinaryData are taken. An exception from
                // copying or normalizing is caught and handed to subscribers in the event args
                // instead of escaping the vendor callback. If normalizing fails, data is still the
                // raw copied buffer.
                data = new byte[e.DataLength];
                Array.Copy(e.BinaryData, data, e.DataLength);
                data = NormalizeScannedData(data);
            } catch (Exception x) {
                exception = x;
            }
            OnDataScanned(data, exception);
        }

        protected override void Dispose(bool disposing) {
            // Stopping first detaches the handler and disables the device while _Scanner is still
            // set. Nulling _Scanner afterwards makes a repeated Dispose skip the release.
            if (IsListening) {
                Stop();
            }
            if (_Scanner != null) {
                _Scanner.Dispose();
                _Scanner = null;
            }
            base.Dispose(disposing);
        }

        protected override int MaxAllocationCount {
            get { return 1; }
        }

        private static byte[] NormalizeScannedData(byte[] scannedData) {
            byte[] data = scannedData;
            // Detect CR/LF Suffix.
            if ((data.Length > 2) && data[data.Length - 2] == 13 && data[data.Length - 1] == 10) {
                Array.Resize(ref data, data.Length - 2);
            }
            data = data.SubArray(3); // Right now, just cut out the first three items, they are the scanner prefix thing..
            return data;
        }
    }
}
