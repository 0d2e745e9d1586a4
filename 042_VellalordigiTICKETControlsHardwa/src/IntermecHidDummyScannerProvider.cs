/*
 * Supplies one polling scanner. When started, it writes the trigger command to its device, then
 * stops itself after ten seconds and raises DataScanned with empty data. Attach takes the device
 * by reflection from the first scanner of an IntermecHidBarcodeScannersProvider and stores it in a
 * static field. Attach therefore has to run before TryCreateDevices for the new scanner to get a
 * device. Start, Stop and Dispose share the timer and the reentrancy flags.
 */
using System;
using System.Collections.Generic;

using System.Reflection;

using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.HidCollections;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Intermec.FZM1
{
    [IsValidProvider(typeof(IsEA30Scanner))]
    public class IntermecHidDummyScannerProvider
        : HardwareDeviceProvider<IScanner>
    {
        #region Fields (1)

        /// <summary>
        /// Static, so every scanner this provider creates gets the device last read by Attach; it
        /// stays null if Attach never found the field.
        /// </summary>
        private static IHidDevice _Device;

        #endregion Fields

        #region Methods (2)

        // Protected Methods (1) 

        protected override bool TryCreateDevices(out IEnumerable<IScanner> result)
        {
            // Always succeeds with exactly one scanner, even when _Device is null.
            result = new IScanner[] { new IntermecHidDummyScanner(_Device) };

            return true;
        }

        // Public Methods (1) 

        public static void Attach(IntermecHidBarcodeScannersProvider m)
        {
            // Indexes the provider's first scanner. It reads the private instance field _Device
            // declared on the base type of that scanner's runtime type. If there is no base type
            // or no such field, the static field is left unchanged.
            Type type = m[0].GetType();
            Type _Type = type.BaseType;

            if (_Type != null)
            {
                var _FieldInfo = _Type.GetField("_Device", BindingFlags.NonPublic | BindingFlags.Instance);

                if (_FieldInfo != null)
                {
                    _Device = (IHidDevice)_FieldInfo.GetValue(m[0]);
                }
            }
        }

        #endregion Methods
    }

    internal class IntermecHidDummyScanner : HardwareDeviceBase, IScanner
    {
        #region Constants (1)

        internal const string NAME = "IntermecHidDummyScanner";

        #endregion Constants

        #region Fields (4)

        /// <summary>
        /// Serves both as the auto-stop interval of the timer and as the write timeout in
        /// ExecuteCommands.
        /// </summary>
        private readonly TimeSpan _Timeout = TimeSpan.FromSeconds(10);
        private bool _IsStarting;
        private bool _IsStopping;
        private System.Timers.Timer _Timer;

        #endregion Fields

        #region Events (1)

        public event EventHandler<DataScannedEventArgs> DataScanned;

        #endregion Events

        #region Properties (5)

        public IHidDevice Device { get; set; }
        
        protected override int MaxAllocationCount
        {
            get
            {
                return 1;
            }
        }

        public string Name { get { return NAME; } }

        public bool IsListening { get; private set; }

        public bool MustPoll { get { return true; } }

        #endregion Properties

        #region Constructors (1)

        public IntermecHidDummyScanner(IHidDevice device)
            : base(HardwareStates.ReadyToUse)
        {
            this.Device = device;
        }

        #endregion Constructors

        #region Methods (7)

        // Public Methods (4)

        public int CompareTo(IScanner other)
        {
            return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<IScanner>(this, other);
        }

        public override void RefreshDeviceState()
        {
        }

        public void Start()
        {
            // Stops Start from re-entering itself. The flag is reset in finally; if the write
            // throws, ActiveMonitoring is not set and no timer starts.
            if (!_IsStarting)
            {
                _IsStarting = true;
                try
                {
                    // With a null command, ExecuteCommands sends a report made of the report ID
                    // only; page BARCODE_SCANNER with usage 20 is the same pair as
                    // IntermecTriggerReport.ReportUsage.
                    ExecuteCommands(null, new Usage((ushort)HID_USAGE_PAGE.BARCODE_SCANNER, 20));

                    DeviceState |= HardwareStates.ActiveMonitoring;

                    if (_Timer != null)
                    {
                        _Timer.Dispose();
                    }
                    // Any previous timer is replaced, so a second Start restarts the ten-second
                    // window. Elapsed fires on a thread-pool thread, so the Stop it triggers can
                    // raise DataScanned off the caller's thread.
                    _Timer = new System.Timers.Timer() { Interval = _Timeout.TotalMilliseconds };
                    _Timer.Elapsed += new System.Timers.ElapsedEventHandler(_Timer_Elapsed);
                    _Timer.Start();
                }
                finally
                {
                    _IsStarting = false;
                }
            }
        }

        public void Stop()
        {
            if (!_IsStopping)
            {
                _IsStopping = true;
                try
                {
                    DeviceState &= ~HardwareStates.ActiveMonitoring;
                }
                finally
                {
                    if (_Timer != null)
                    {
                        _Timer.Stop();
                    }

                    // Raised with null arguments on every Stop that runs, whether called directly,
                    // by the timer or from Dispose.
                    var handler = DataScanned;
                    if (handler != null)
                    {
                        handler(this, new DataScannedEventArgs(null, null));
                    }

                    _IsStopping = false;
                }
            }
        }

        // Private Methods (1) 

        private void _Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Stop();
        }

        #endregion Methods

        /// <summary>
        /// The command is an array of bytes with or without Report ID (byte[0] = ID)
        /// </summary>
        public void ExecuteCommands(byte[] command, object usage)
        {
            var usageReport = usage as Usage;
            if (usageReport == null)
            {
                throw new NotSupportedException("HidBarcodeScanner expects type Usage");

            }

            IHidReportDescriptor report;
            // If the device has no output report for this usage, nothing is written and no error
            // is raised.
            if (Device.TryGetOutputReport(usageReport, out report))
            {
                //Insert byte[0] (Report ID) if necessary
                if ((command == null)
                    || (command.Length == 0))
                {
                    // Example: with ReportSize 8 and ReportId 3, a null command becomes eight
                    // bytes, 3 followed by seven zeros; a non-empty command is written as given.
                    Array.Resize(ref command, report.ReportSize);
                    command[0] = report.ReportId;
                }
                var stream = new System.IO.MemoryStream(command);
                Device.WriteReport(report, stream, _Timeout);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Stop runs on both dispose paths, so subscribers still receive a final DataScanned
            // during disposal.
            this.Stop();

            if (disposing && _Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }

            base.Dispose(disposing);
        }
    }
}
