/*
 * Turns HID input reports from a barcode scanner into DataScanned events. Start waits under a lock
 * until the device is enabled, then subscribes to input reports and begins asynchronous reception.
 * Stop, and Dispose through it, unsubscribe and wait for reception to end. The shared _IsCanceling
 * flag lets Stop break Start's wait loop and makes the handlers drop data during shutdown. Each
 * report passes through a lazily created preprocessor, which can write output reports back to the
 * device through ExecuteCommands.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.OS.Scanning
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Native.DeviceManagement;
    using System.Native.DeviceManagement.Hid;
    using System.Native.DeviceManagement.Hid.HidCollections;
    using System.Threading;

    using Vellalor.digiTICKET.Controls.Hardware.Scanning;
    using Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public class HidBarcodeScanner : HardwareDeviceWithExistsBase, IScanner, IDeviceInterfaceHardwareDevice
    {
        #region Constants

        public const string DEVICE_NAME = "HidBarcodeScanner";

        #endregion

        #region Fields

        private IHidDevice _Device;
        private bool _IsCanceling;
        private ScanPreprocessorHandler _PreprocessorHandler;
        private IHidReportDescriptor _ReportDescriptor;
        private readonly object _SyncRoot = new object();

        #endregion

        #region Properties

        /// <summary>
        /// True only when the device is set and its state includes the Remove flag. IsConfigured
        /// runs the same test without the null check.
        /// </summary>
        protected override bool DeviceExists
        {
            get
            {
                return this._Device != null && HardwareDeviceStates.Remove == (HardwareDeviceStates.Remove & this._Device.Status.State);
            }
        }

        public DEVINST DevInst
        {
            // Returns the default DEVINST rather than throwing when no device is set.
            get { return this._Device == null ? default(DEVINST) : this._Device.DevInst; }
        }

        public bool IsConfigured
        {
            get { return HardwareDeviceStates.Remove == (HardwareDeviceStates.Remove & this._Device.Status.State); }
        }

        protected override int MaxAllocationCount
        {
            get { return 1; }
        }

        private ScanPreprocessorHandler PreprocessorHandler
        {
            get
            {
                // Builds the handler on first read, passing this scanner to it.
                this.EnsurePreprocessorHandler();
                return this._PreprocessorHandler;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both arguments are required, and nothing reassigns the fields, so both stay non-null for
        /// the object's lifetime.
        /// </summary>
        public HidBarcodeScanner([NotNull] IHidDevice device, [NotNull] IHidReportDescriptor reportDescriptor)
            : base(HardwareStates.None | HardwareStates.Available | HardwareStates.Enabled)
        {
            if ((object)device == null)
            {
                throw new ArgumentNullException("device");
            }

            if ((object)reportDescriptor == null)
            {
                throw new ArgumentNullException("reportDescriptor");
            }
            
            this._Device = device;
            this._ReportDescriptor = reportDescriptor;
        }

        #endregion

        #region Members: IComparable<IScanner>

        public int CompareTo(IScanner other)
        {
            return HardwareDeviceCompareHelper.DeviceIsNotFallbackCompareTo(this, other);
        }

        #endregion

        #region Members: IDeviceInterfaceHardwareDevice

        public IDeviceInterfaceElement DeviceInterface
        {
            get { return this._Device; }
        }

        #endregion

        #region Members: INamed

        public string Name
        {
            get { return DEVICE_NAME; }
        }

        #endregion

        #region Events

        public event EventHandler<DataScannedEventArgs> DataScanned;

        #endregion

        #region Properties

        public bool IsListening
        {
            get { return this._Device.IsReceivingInputReports; }
        }

        #endregion

        #region Members: IScanner

        /// <summary>
        /// Explicit IScanner member that returns the public settable MustPoll.
        /// </summary>
        bool IScanner.MustPoll
        {
            get { return this.MustPoll; }
        }

        public bool MustPoll { get; set; }

        /// <summary>
        /// Blocks the caller until the device is enabled or Stop sets _IsCanceling; calling it
        /// again while listening does nothing.
        /// </summary>
        public void Start()
        {
            lock (this._SyncRoot)
            {
                // IsListening follows the device's IsReceivingInputReports, so a second Start
                // while receiving does nothing.
                if (!this.IsListening)
                {
                    // Clears any earlier cancellation so that it does not abort this start
                    // immediately.
                    this._IsCanceling = false;

                    // Block until Enabled
                    while (!this._IsCanceling && !this._Device.IsEnabled)
                    {
                        // Polls once a second; the lock is released while waiting so Stop can run.
                        Monitor.Wait(this._SyncRoot, 1000);
                    }

                    if (!this._IsCanceling)
                    {
                        // The device is checked again because IsEnabled is read afresh after the
                        // wait loop.
                        if (!this._Device.IsEnabled)
                        {
                            throw new InvalidOperationException(string.Format("Device '{0}' is not enabled", this._Device.FriendlyName));
                        }

                        try
                        {
                            this._Device.InputReportReceived += this.OnInputReportReceived;
                            this._Device.BeginReceivingInputReportsAsync(this._ReportDescriptor);
                        }
                        catch
                        {
                            this._Device.InputReportReceived -= this.OnInputReportReceived;
                            this._Device.EndReceivingInputReports();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the lock, which Start gives up while it waits. When not listening, setting the
        /// flag ends Start's wait within about one second. The flag then stays set until the next
        /// Start, so Cancel does nothing here and no events are raised.
        /// </summary>
        public void Stop()
        {
            lock (this._SyncRoot)
            {
                if (!this.IsListening)
                {
                    this._IsCanceling = true;
                }

                this.Cancel();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs only while listening and not already canceling, and is called with the lock held.
        /// It detaches the handler, ends reception and polls every 100 ms until reception stops. It
        /// clears the flag afterwards even if an exception occurs.
        /// </summary>
        private void Cancel()
        {
            if (this.IsListening && !this._IsCanceling)
            {
                this._IsCanceling = true;
                try
                {
                    this._Device.InputReportReceived -= this.OnInputReportReceived;
                    this._Device.EndReceivingInputReports();

                    while (this.IsListening)
                    {
                        Thread.Sleep(100);
                    }
                }
                finally
                {
                    this._IsCanceling = false;
                }
            }
        }

        private void EnsurePreprocessorHandler()
        {
            if ((object)this._PreprocessorHandler == null)
            {
                this._PreprocessorHandler = new ScanPreprocessorHandler(this);
            }
        }

        /// <summary>
        /// Stops reception before base disposal so no reports arrive while the object is torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.IsListening)
            {
                this.Stop();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Throws if usage is not a Usage. It does nothing when the device has no output report for
        /// that usage. A null or empty command becomes a zero-filled buffer of ReportSize bytes
        /// with the report ID in byte 0. For ReportSize 8, that is eight bytes with ReportId first.
        /// Non-empty commands are written as given, with a ten-second timeout.
        /// </summary>
        public void ExecuteCommands(byte[] command, object usage)
        {
            IHidReportDescriptor reportDescriptor;

            Usage typedUsage = usage as Usage;

            if (typedUsage == null)
            {
                throw new NotSupportedException("HidBarcodeScanner expects type Usage");
            }

            if (this._Device.TryGetOutputReport(typedUsage, out reportDescriptor))
            {
                if (command == null || command.Length == 0)
                {
                    Array.Resize(ref command, reportDescriptor.ReportSize);
                    command[0] = reportDescriptor.ReportId;
                }

                Stream reportToWrite = new MemoryStream(command);

                this._Device.WriteReport(reportDescriptor, reportToWrite, TimeSpan.FromSeconds(10));
            }
        }

        private void OnDataScanned(byte[] data, Exception error)
        {
            if (!this._IsCanceling)
            {
                // Copies the delegate so a subscriber leaving between the check and the call
                // cannot cause a null invocation.
                var handler = this.DataScanned;
                if ((object)handler != null)
                {
                    handler(this, new DataScannedEventArgs(data, error));
                }
            }
        }

        private void OnInputReportReceived(object sender, HidReportEventArgs e)
        {
            if (!this._IsCanceling)
            {
                if (e.Error != null)
                {
                    var win32Exception = e.Error as Win32Exception;
                    // This one error code only refreshes the device state. Any other error reaches
                    // subscribers as an event with null data.
                    if (win32Exception != null && win32Exception.ErrorCode == -2147467259)
                    {
                        this.RefreshDeviceState();
                    }
                    else
                    {
                        this.OnDataScanned(null, e.Error);
                    }
                }
                else
                {
                    var scannedBytes = e.Report.Value;

                    // Empty reports are ignored.
                    if (scannedBytes.Length > 0)
                    {
                        try
                        {
                            IScanResult scanResult;

                            // Raises an event only when the preprocessor yields a result.
                            // ExecuteCommands is passed so the preprocessor can write output
                            // reports to the device.
                            if (this.PreprocessorHandler.TryGetScanData(scannedBytes, this.ExecuteCommands, out scanResult))
                            {
                                this.OnDataScanned(scanResult.ResultBytes.ToArray(), null);
                            }
                        }
                        catch
                        {
                            // Any exception from preprocessing is reported as data consisting of
                            // the single byte 1, with no error attached.
                            this.OnDataScanned(new byte[] {1}, null);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
