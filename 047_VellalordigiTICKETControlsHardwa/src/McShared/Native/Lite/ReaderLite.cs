/*
 * Wraps one native barcode reader handle, opened at construction and released in Dispose, behind
 * enable/disable, trigger-mode, aim-type and asynchronous scan operations. Settings are read from
 * the device lazily and cached, and setters push changes to the device before updating the cache.
 * ScanAsync queues ScanAsyncThread on the thread pool, which fills a native scan buffer, waits for
 * the read event and hands the result to the caller's callback. Cancel and Disable coordinate with
 * that worker through the shared running flag and request id. Enable and Disable use Interlocked
 * flags so that calls overlapping on other threads return without acting.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
    using System;
    using System.Native;
    using System.Runtime.InteropServices;
    using System.Threading;

    internal class ReaderLite : Vellalor.digiTICKET.Utilities.Disposable
    {
        private int _ScanDataSize;
        private ScanDataFormats _ScanDataFormat;
        private bool _IsEnabled;
        /// <summary>
        /// Set by the worker thread for the whole read; Cancel and Disable poll it to learn when
        /// the worker has finished.
        /// </summary>
        private bool _AsyncScanRunning;
        /// <summary>
        /// Non-zero while a read is pending: the native read writes the id straight into this field
        /// through a ref parameter, and the worker resets it to 0 when done.
        /// </summary>
        private uint _AsyncScanRequestId;
        /// <summary>
        /// Ints rather than bools so Interlocked.CompareExchange can switch them between 0 and 1
        /// atomically.
        /// </summary>
        private int _IsChangingEnabled;
        private int _IsDisableInProgress;
        private SafeHandle _Handle;
        private bool _TriggerModeKnown;
        private TRIGGERMODES _TriggerMode;
        /// <summary>
        /// Holds a boxed reader or interface parameter struct whose concrete type depends on the
        /// device; null means it has not been fetched yet.
        /// </summary>
        private object _ReaderParams;
        private object _InterfaceParams;
        private bool _GotScannerParams;
        private SCAN_PARAMS _ScannerParams;

        /// <summary>
        /// Uses the first entry of the supported device list as the default device.
        /// </summary>
        public ReaderLite() : this(Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.Devices.SupportedDevices[0].DeviceName)
        {
        }

        public ReaderLite(Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.Device scannerDevice) : this(scannerDevice.DeviceName)
        {
        }

        public ReaderLite(DEVICETYPES deviceType) : this(Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.GetDeviceName(deviceType))
        {
        }

        public ReaderLite(string deviceName)
        {
            this._Handle = Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.Open(deviceName);
        }

        public void Disable()
        {
            // The CompareExchange lets only one caller past; any overlapping Disable returns at
            // once, and ScanAsync refuses new scans while the flag is 1.
            if (this.IsEnabled && (Interlocked.CompareExchange(ref this._IsDisableInProgress, 1, 0) == 0))
            {
                try
                {
                    if (this._AsyncScanRunning)
                    {
                        // A pending read is cancelled before the native disable; Cancel blocks
                        // until the worker thread has cleared its running flag.
                        this.Cancel();
                    }
                    Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.Disable(this._Handle);
                    this.IsEnabled = false;
                }
                finally
                {
                    Interlocked.Exchange(ref this._IsDisableInProgress, 0);
                }
            }
        }

        public virtual void Enable()
        {
            base.EnsureNotDisposed();
            // If another thread is already enabling, this call returns without waiting, so the
            // reader may not yet be enabled when it returns.
            if (Interlocked.CompareExchange(ref this._IsChangingEnabled, 1, 0) == 0)
            {
                try
                {
                    if (!this.IsEnabled)
                    {
                        Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.Enable(this._Handle);
                        this.IsEnabled = true;
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref this._IsChangingEnabled, 0);
                }
            }
        }

        private void EnsureTriggerMode()
        {
            if (!this._TriggerModeKnown)
            {
                if (!this.IsEnabled)
                {
                    // The trigger state is only queried from an enabled reader, so reading
                    // TriggerMode can enable the device as a side effect.
                    this.Enable();
                }
                // The device reports only soft or hard, so a cached SOFT_ONCE is never recovered
                // from the device; a soft trigger is always reported as SOFT_ALWAYS.
                this._TriggerMode = Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.GetSoftTrigger(this._Handle) ? TRIGGERMODES.SOFT_ALWAYS : TRIGGERMODES.HARD;
                this._TriggerModeKnown = true;
            }
        }

        private void EnsureInterfaceParams()
        {
            if (this._InterfaceParams == null)
            {
                this._InterfaceParams = Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.GetInterfaceParams(this._Handle);
            }
        }

        public void ScanAsync(Action<Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.ScanData> onScanCallback, uint timeout)
        {
            if (this._IsDisableInProgress == 1)
            {
                throw new InvalidOperationException("Disable in progress");
            }
            if (this._AsyncScanRequestId != 0)
            {
                throw new InvalidOperationException("Scan already in progress");
            }
            // Zero is accepted; any other timeout must lie between 1000 and 300000 inclusive, e.g.
            // 500 is rejected and 1000 is accepted.
            if ((timeout != 0) && ((timeout < 0x3e8) || (timeout > 0x493e0)))
            {
                throw new InvalidOperationException(Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.GetMessage(Results.INVALID_TIMEOUT));
            }
            // Passing the field by ref lets the native call store the request id directly where
            // Cancel and the next ScanAsync check it.
            ThreadPool.QueueUserWorkItem(x => this.ScanAsyncThread(this._Handle, ref this._AsyncScanRequestId, onScanCallback, timeout));
        }

        public void Cancel()
        {
            if (this._AsyncScanRunning)
            {
                // Cancels by the id that the worker's native read stored, then polls every 100 ms
                // until the worker's finally block clears the running flag; this waits as long as
                // the worker does.
                Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.CancelRead(this._Handle, this._AsyncScanRequestId);
                while (this._AsyncScanRunning)
                {
                    Thread.Sleep(100);
                }
            }
        }

        private void EnsureScannerParams()
        {
            if (!this._GotScannerParams)
            {
                this._ScannerParams = Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.GetScanParameters(this._Handle);
                this._GotScannerParams = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Nulling the handle afterwards makes a second Dispose do nothing.
            if (this._Handle != null)
            {
                if (this.IsEnabled)
                {
                    this.Disable();
                }
                this._Handle.Dispose();
                this._Handle = null;
            }
        }

        private void EnsureReaderParams()
        {
            if (this._ReaderParams == null)
            {
                this._ReaderParams = Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.GetReaderParams(this._Handle);
            }
        }

        internal void ScanAsyncThread(SafeHandle barcodeHandle, ref uint asyncScanRequestId, Action<Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.ScanData> onScanCallback, uint timeout)
        {
            if (onScanCallback == null)
            {
                throw new ArgumentNullException("onScanCallback");
            }
            Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.ScanData data = null;
            if (this._AsyncScanRunning)
            {
                throw new InvalidOperationException();
            }
            try
            {
                this._AsyncScanRunning = true;
                uint allocSize = 0;
                // The buffer is created as text when ScanDataFormat is Text, sized from
                // ScanDataSize, and its actual size is written back into allocSize.
                using (SafeHandle handle = PInvokes.CreateScanBuffer(this.ScanDataFormat == ScanDataFormats.Text, this.ScanDataSize, ref allocSize))
                {
                    using (SafeHandle eventHandle = Win32.CreateEvent(true, false))
                    {
                        switch (Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.ReadLabelEvent(barcodeHandle, handle, eventHandle, timeout, ref asyncScanRequestId))
                        {
                            case Results.SUCCESS:
                            {
                                // A negative one millisecond span is passed, so the wait does not
                                // time out; it relies on the event being signalled when the read
                                // completes or is cancelled.
                                WAIT wait = Win32.WaitForSingleObject(eventHandle, TimeSpan.FromMilliseconds(-1.0));
                                data = new Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.ScanData(handle);
                                // A read that ends as cancelled yields no data, so the callback is
                                // skipped.
                                if (data.Result == Results.CANCELED)
                                {
                                    data = null;
                                }
                                break;
                            }
                            // Any other result code leaves data null, so no callback is raised and
                            // the worker just ends.
                            case Results.CANCELED:
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Reset happens before the callback runs, so the callback itself may start a new
                // ScanAsync without hitting the in-progress checks.
                asyncScanRequestId = 0;
                this._AsyncScanRunning = false;
            }
            if (data != null)
            {
                onScanCallback(data);
            }
        }

        /// <summary>
        /// Unboxes value when it holds a T and returns null otherwise, including when value is
        /// null; e.g. a boxed LASER_READER_PARAMS gives null for IMAGER_READER_PARAMS.
        /// </summary>
        private static T? IsOrDefault<T>(object value) where T  : struct
        {
            return (value is T) ? new T?((T) value) : null;
        }

        public int ScanDataSize
        {
            get
            {
                return this._ScanDataSize;
            }
            set
            {
                this._ScanDataSize = value;
            }
        }

        public Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.ScanDataFormats ScanDataFormat
        {
            get
            {
                return this._ScanDataFormat;
            }
            set
            {
                this._ScanDataFormat = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this._IsEnabled;
            }
            private set
            {
                this._IsEnabled = value;
            }
        }

        public TRIGGERMODES TriggerMode
        {
            get
            {
                this.EnsureTriggerMode();
                return this._TriggerMode;
            }
            set
            {
                this.EnsureTriggerMode();
                // Setting the mode that is already cached makes no device call; SOFT_ONCE and
                // SOFT_ALWAYS both turn the soft trigger on and differ only in the cached value.
                if (this._TriggerMode != value)
                {
                    if (!this.IsEnabled)
                    {
                        this.Enable();
                    }
                    switch (value)
                    {
                        case TRIGGERMODES.HARD:
                            Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.SetSoftTrigger(this._Handle, false);
                            break;

                        case TRIGGERMODES.SOFT_ONCE:
                        case TRIGGERMODES.SOFT_ALWAYS:
                            Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.SetSoftTrigger(this._Handle, true);
                            break;

                        default:
                            // Any value other than the three listed modes throws before the cache
                            // is changed.
                            throw new InvalidOperationException();
                    }
                    this._TriggerMode = value;
                }
            }
        }

        public Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.AIM_TYPE AimType
        {
            // Whichever of the imager or laser structs the cached reader parameters hold supplies
            // the aim type; if they hold neither, the getter throws.
            get
            {
                Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.IMAGER_READER_PARAMS? imagerReaderParams = this.ImagerReaderParams;
                if (imagerReaderParams.HasValue)
                {
                    imagerReaderParams = this.ImagerReaderParams;
                    return imagerReaderParams.Value.AimType;
                }
                Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.LASER_READER_PARAMS? laserReaderParams = this.LaserReaderParams;
                if (laserReaderParams.HasValue)
                {
                    laserReaderParams = this.LaserReaderParams;
                    return laserReaderParams.Value.AimType;
                }
                throw new InvalidOperationException();
            }
            set
            {
                Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.IMAGER_READER_PARAMS? imagerReaderParams = this.ImagerReaderParams;
                if (imagerReaderParams.HasValue)
                {
                    // The struct is a copy, so after changing it the code must both send it to the
                    // device and store the boxed copy back into the cache for later reads to see
                    // it.
                    Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.IMAGER_READER_PARAMS imagerParams = this.ImagerReaderParams.Value;
                    if (imagerParams.AimType != value)
                    {
                        imagerParams.AimType = value;
                        Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.SetReaderParams(this._Handle, imagerParams);
                        this._ReaderParams = imagerParams;
                    }
                }
                else
                {
                    Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.LASER_READER_PARAMS? laserReaderParams = this.LaserReaderParams;
                    if (laserReaderParams.HasValue)
                    {
                        Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.LASER_READER_PARAMS laserParams = this.LaserReaderParams.Value;
                        if (laserParams.AimType != value)
                        {
                            laserParams.AimType = value;
                            Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.SetReaderParams(this._Handle, laserParams);
                            this._ReaderParams = laserParams;
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
        }

        private object ReaderParams
        {
            get
            {
                this.EnsureReaderParams();
                return this._ReaderParams;
            }
        }

        private Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.IMAGER_READER_PARAMS? ImagerReaderParams
        {
            get
            {
                return IsOrDefault<Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.IMAGER_READER_PARAMS>(this.ReaderParams);
            }
        }

        private Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.LASER_READER_PARAMS? LaserReaderParams
        {
            get
            {
                return IsOrDefault<Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.LASER_READER_PARAMS>(this.ReaderParams);
            }
        }

        private object InterfaceParams
        {
            get
            {
                this.EnsureInterfaceParams();
                return this._InterfaceParams;
            }
        }

        private Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.CAMSCAN_PARAMS? CamScanParams
        {
            get
            {
                return IsOrDefault<Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.CAMSCAN_PARAMS>(this.InterfaceParams);
            }
        }

        private Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.SSI_PARAMS? SsiParams
        {
            get
            {
                return IsOrDefault<Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.SSI_PARAMS>(this.InterfaceParams);
            }
        }

        /// <summary>
        /// The setter updates the cache first, then sends the value to the device by reference and
        /// marks the parameters as fetched, so a later get uses the cache without reading the
        /// device.
        /// </summary>
        private Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.SCAN_PARAMS ScannerParams
        {
            get
            {
                this.EnsureScannerParams();
                return this._ScannerParams;
            }
            set
            {
                this._ScannerParams = value;
                Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite.PInvokes.SetScanParameters(this._Handle, ref value);
                this._GotScannerParams = true;
            }
        }
    }
}
