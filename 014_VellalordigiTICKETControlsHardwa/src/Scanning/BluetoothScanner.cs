using System.IO;
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Bluetooth;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Utilities;
using configX = Vellalor.digiTICKET.Configuration.Configuration;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    /// <summary>
    /// Abstract base class for bluetooth-based magnetic stripe scanners
    /// </summary>
    public abstract class BluetoothScanner : BluetoothItem, IScanner
    {
        #region Static Members

        /// <summary>
        /// Read once from configuration when the type is first used, and shared by every scanner
        /// that does not override ReadMcrTimeout.
        /// </summary>
        private static readonly TimeSpan _Timeout = TimeSpan.FromMilliseconds(configX.Current.Laptop.Hardware.Scanning.MagStripeScanner.TotalPollingTimeInMs);

        #endregion

        #region Fields

        private Stream _BluetoothStream;

        private bool _Cancel;

        private bool _Restart;

        #endregion

        #region Abstract Members

        protected abstract Encoding Encoding
        {
            get;
        }

        /// <summary>
        /// Gets the command, in bytes, to send on stream close
        /// </summary>
        /// <value>
        /// The on close command.
        /// </value>
        protected abstract byte[] OnCloseCommand
        {
            get;
        }

        /// <summary>
        /// Gets the command, in bytes, to send on data read, after stream open but before the data is read
        /// </summary>
        protected abstract byte[] OnDataReadCommand
        {
            get;
        }

        /// <summary>
        /// Gets the command, in bytes, to send on stream open
        /// </summary>
        protected abstract byte[] OnOpenCommand
        {
            get;
        }

        protected abstract ushort ProductId
        {
            get;
        }

        protected abstract ushort VendorId
        {
            get;
        }

        public abstract string Name
        {
            get;
        }

        public abstract bool MustPoll
        {
            get;
        }

        /// <summary>
        /// Old implementations may scan a swipe differently than new ones (different obfuscation chars and such).
        /// This method abstracts the normalization of that data so higher level components always get data in the
        /// same format regardless of the device that was swiped.
        /// </summary>
        /// <param name="value">The bytes to normalize.</param>
        /// <returns>A normalized version of the input bytes.</returns>
        protected abstract byte[] NormalizeScanData(byte[] value);

        #endregion

        protected virtual TimeSpan ReadMcrTimeout
        {
            get
            {
                return _Timeout;
            }
        }

        #region Construction

        protected BluetoothScanner(BluetoothAddress bluetoothAddress, BluetoothService bluetoothService)
            : base(bluetoothAddress, bluetoothService)
        { }

        #endregion /Construction

        #region Methods

        #region Public

        public int CompareTo(IScanner other)
        {
            return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo(this, other);
        }
        #endregion

        #endregion

        #region Event Members

        #region Events

        #region DataScanned

        /// <summary>
        /// Occurs after the scanner has been opened, the data has been read, and the scanner has been closed.
        /// </summary>
        public event EventHandler<DataScannedEventArgs> DataScanned;

        #endregion

        #endregion

        #endregion

        #region IScanner Members

        #region Properties

        #region IsListening

        private bool _IsListening;

        /// <summary>
        /// Represents whether the scanner is ready to receive and read swiped data.
        /// </summary>
        public bool IsListening
        {
            get
            {
                return _IsListening;
            }
            private set
            {
                _IsListening = value;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Puts the scanner in a state where it is ready to accept and read swipes.
        /// </summary>
        public void Start()
        {
            DebugX.WriteLine("{0}.Start()", Name);
            if (IsListening && _Cancel)
            {
                // A stopped listen is still finishing; a new listen is queued once it ends.
                _Restart = true;
            }
            else if (!IsListening)
            {
                // Reset so that an earlier Stop does not suppress the result of this new listen.
                _Cancel = false;
                if (!DeviceExists)
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Device '{0}' has lost connection", Name));
                }
                // Set before the work item is queued so that a second Start during a read does not
                // queue a second Listen.
                IsListening = true;
                // The read blocks, so it runs on a pool thread. DataScanned is therefore raised on
                // that thread, and Windows Forms handlers must marshal to the UI themselves.
                ThreadPool.QueueUserWorkItem((x) => Listen());
            }
        }

        /// <summary>
        /// Cancels any on-going listening, and puts the scanner in a state where it no longer listens for swipes
        /// </summary>
        public void Stop()
        {
            DebugX.WriteLine("{0}.Stop()", Name);
            //clear out my private BT stream
            _Cancel = true;
            _Restart = false;
            if (_BluetoothStream != null)
            {
                // Closing from the caller's thread is what interrupts the pending read. Listen's
                // using block disposes the stream again afterwards.
                _BluetoothStream.Close();
            }
        }
        #endregion

        #endregion /Methods

        #endregion

        #region Event Handling Members

        #region Event Handlers

        #region Event Raisers

        #region OnDataScanned

        /// <summary>
        /// Raises the <see cref="DataScanned"/> event.
        /// </summary>
        /// <param name="dataScannedEventArgs">
        /// A <see cref="DataScannedEventArgs"/> that contains the event data.
        /// </param>
        private void OnDataScanned(DataScannedEventArgs dataScannedEventArgs)
        {
            DebugX.WriteLine("{0}.OnDataScanned()", Name);
            var dataScanned = DataScanned;
            if (dataScanned != null)
            {
                dataScanned(this, dataScannedEventArgs);
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #region Methods

        #region Non-Event

        private void Listen()
        {
            DebugX.WriteLine("{0}.Listen()", Name);
            byte[] buffer = null;
            Exception ex = null;
            try
            {
                // Kept in a field so that Stop can close it from another thread while
                // ReadRawMcrData is blocked.
                using (_BluetoothStream = new BluetoothStream(BluetoothAddress, BluetoothService))
                {
                    buffer = ReadRawMcrData(_BluetoothStream);
                    buffer = NormalizeScanData(buffer);
                }
            }
            catch (ValidationException invalidScanException)
            {
                buffer = null;
                ex = invalidScanException;
            }
            catch (TimeoutException)
            {
                buffer = null;
                ex = new ValidationException("Did not receive any data from scanner");
            }
            catch (Exception e)
            {
                DebugX.WriteLine("{0}.Exception {1}", Name, e.Message);
                buffer = null;
                ex = new ValidationException("Invalid Scan", e);
            }
            finally
            {
                // Cleared before IsListening drops, so a following Start never sees the stream
                // from this read.
                _BluetoothStream = null;
                if (_Cancel && _Restart)
                {
                    // Start was called after Stop while this listen was finishing; listen again
                    // without raising an event for the cancelled read.
                    _Restart = false;
                    _Cancel = false;
                    ThreadPool.QueueUserWorkItem((x) => Listen());
                }
                else
                {
                    IsListening = false;
                    // When the listen was cancelled, no event is raised, whether the read succeeded or
                    // failed.
                    if (!_Cancel)
                    {
                        OnDataScanned(new DataScannedEventArgs(buffer, ex));
                    }
                }
            }
        }

        private byte[] ReadRawMcrData(Stream stream)
        {
            byte[] buffer;
            try
            {
                WriteCommand(stream, OnOpenCommand);
                if (stream.TryReadAll(ReadMcrTimeout, out buffer))
                {
                    WriteCommand(stream, OnDataReadCommand);
                }
            }
            finally
            {
                WriteCommand(stream, OnCloseCommand);
            }
            return buffer;
        }

        /// <summary>
        /// Stops an active listen first, so that no event is raised from a disposed scanner.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (IsListening)
                Stop();
            base.Dispose(disposing);
        }

        #endregion

        #region Static Members

        private static void WriteCommand(Stream stream, byte[] command)
        {
            // A null or empty command means the device needs nothing sent at that step.
            if (command != null && command.Length > 0)
                stream.Write(command, 0, command.Length);
        }

        #endregion

        #endregion
    }
}
