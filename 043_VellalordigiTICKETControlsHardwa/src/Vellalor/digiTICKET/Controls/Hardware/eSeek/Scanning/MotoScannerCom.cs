/*
 * Reads barcode data from a scanner on a serial port and supplies such scanners to the hardware
 * framework. MotoScannerCom opens its SerialPort in Start and collects incoming bytes until the
 * port goes quiet. It drops a lone ACK byte and raises DataScanned with the rest. Failures in
 * start, stop or reading are raised through that same event with null data, not thrown.
 * MotoScannerComProvider builds one scanner from a configured port name. On USB device changes, it
 * maps the device to a COM port through its child device instances, then creates or finds the
 * scanner for that port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Native.DeviceManagement;
using System.Native.DeviceManagement.SerialAndParallelPort;
using System.Native.DeviceManagement.Usb;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning
{
    internal class MotoScannerCom : HardwareDeviceBase, IScanner
    {
        internal const int VENDOR_ID = 0x8087;
        internal const int PRODUCT_ID = 0x8008;
        internal const string DEVICE_NAME = "MototScannerCom";
        private SerialPort _SerialPort;
        public event EventHandler<DataScannedEventArgs> DataScanned;
        /// <summary>
        /// Shared by every instance, so reopening a port already marked skips initialization even
        /// from a new object. It is null until the first initialization, so the first Start always
        /// initializes.
        /// </summary>
        private static string _InitializationSettingsSentTo;
        
        public MotoScannerCom(string portName)
        {
            _SerialPort = new SerialPort(portName);
        }

        public virtual string Name
        {
            get { return DEVICE_NAME; }
        }
        public bool IsListening
        {
            get { return _SerialPort.IsOpen; }
        }

        public bool MustPoll
        {
            get { return false; }
        }
        public string PortName { get { return _SerialPort.PortName; }}
        protected virtual bool ShouldSendInitializationSettings
        {
            // The comparison ignores case using the current culture, so "COM3" and "com3" count as
            // the same port.
            get { return !_SerialPort.PortName.Equals(_InitializationSettingsSentTo, StringComparison.CurrentCultureIgnoreCase); }
        }

        public Encoding Encoding
        {
            get { return _SerialPort.Encoding; }
            set { _SerialPort.Encoding = value; }
        }

        /// <summary>
        /// Does nothing when the port is already open. Errors reach only DataScanned subscribers,
        /// so subscribe before calling Start to see them.
        /// </summary>
        public void Start()
        {
            if (!IsListening)
            {
                try
                {
                    DebugX.WriteLine(string.Format("{0}.Start()", Name ));
                    if (!_SerialPort.IsOpen)
                    {
                        DebugX.WriteLine("serialPortName " + _SerialPort.PortName);
                        _SerialPort.Open();
                        // Initialization must follow Open, because SendInitializationSettings
                        // throws on a closed port.
                        if (ShouldSendInitializationSettings)
                        {
                            SendInitializationSettings();
                        }
                        // The handler is attached only after Open succeeds, and Stop detaches it,
                        // so each open has at most one subscription.
                        _SerialPort.DataReceived += OnSerialPortDataReceived;
                    }
                }
                catch (Exception ex)
                {
                    OnDataScanned(null, ex);
                }
            }
        }

        public void Stop()
        {
            // The handler is detached before Close so no read runs against a closing port.
            // Failures go to DataScanned.
            if (IsListening)
            {
                try
                {
                    _SerialPort.DataReceived -= OnSerialPortDataReceived;
                    _SerialPort.Close();
                }
                catch (Exception ex)
                {
                    OnDataScanned(null, ex);
                }
            }
        }

        int IComparable<IScanner>.CompareTo(IScanner other)
        {
            return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo(this, other);
        }

        /// <summary>
        /// Reads what is waiting, pauses 200 ms after each chunk so the rest of a scan can arrive,
        /// and repeats until nothing is left. For example, 10 bytes then 5 more within the pause
        /// arrive as one 15-byte array; a longer gap yields two events.
        /// </summary>
        private void OnSerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                byte[] data;
                var buffer = new byte[_SerialPort.ReadBufferSize];
                using (var stream = new MemoryStream())
                {
                    int bytesRead;
                    while (_SerialPort.BytesToRead > 0
                        && (bytesRead = _SerialPort.Read(buffer, 0, _SerialPort.BytesToRead)) > 0)
                    {
                        stream.Write(buffer, 0, bytesRead);
                        System.Threading.Thread.Sleep(200);
                    }

                    data = stream.ToArray();
                    // Empty reads and a bare acknowledgement raise nothing.
                    if (data.Length > 0 && !IsAcknowledgement(data))
                    {
                        OnDataReceived(data);
                    }
                }
            }
            catch (Exception ex)
            {
                OnDataScanned(null, ex);
            }
        }

        protected virtual void OnDataReceived(byte[] data)
        {
            OnDataScanned(data, null);
        }

        /// <summary>
        /// With no subscribers, both data and errors are discarded silently.
        /// </summary>
        private void OnDataScanned(byte[] data, Exception error)
        {
            if (this.DataScanned != null)
            {
                this.DataScanned(this, new DataScannedEventArgs(data, error));
            }
        }
        /// <summary>
        /// Only records the port name as initialized; it still requires an open port.
        /// </summary>
        private void SendInitializationSettings()
        {
            if (!_SerialPort.IsOpen)
            {
                throw new InvalidOperationException("Serial port is not open");
            }
            _InitializationSettingsSentTo = _SerialPort.PortName;
        }

        /// <summary>
        /// Querying state calls Start, so it opens the port and begins listening as a side effect.
        /// If Start fails, the state stays None and the error goes through DataScanned.
        /// </summary>
        protected override HardwareStates GetCurrentState()
        {
            var states = HardwareStates.None;
            Start();
            if (_SerialPort.IsOpen)
            {
                states |= HardwareStates.Available;
            }
            return states;
        }

        /// <summary>
        /// Takes the first serial port registered for the matching USB ids; returns false when none
        /// is found.
        /// </summary>
        protected virtual bool TryGetPortName(out string result)
        {
            result = UsbDeviceManager.GetUsbSerialPortNames(
                VENDOR_ID,
                PRODUCT_ID
                ).FirstOrDefault();
            return (result != null);
        }
        /// <summary>
        /// Stops listening before the port is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(IsListening)
            {
                Stop();
            }
            _SerialPort.Dispose();
        }
        /// <summary>
        /// Matches exactly one byte 0x06; longer data that contains 0x06 still passes as scanned
        /// data.
        /// </summary>
        private static bool IsAcknowledgement(byte[] data)
        {
            return data != null
                && data.Length == 1 && data[0] == 0x06; //ACK
        }
    }

    public class MotoScannerComProvider : HardwareItemsProviderWitDeviceMessageMonitor<IScanner>
    {
        protected override string Name
        {
            get { return "MototScannerCom"; }
        }
        protected override bool IsReusable
        {
            get { return true; }
        }
        protected override bool IsValid
        {
            get { return false; }
        }
        private static string ConfiguredPortName
        {
            // Read anew on each access, so a changed parameter affects the next scanner created.
            get { return Parameter.Lookup("VIRTUAL", "COMPORT").Text; }
        }
        protected override IEnumerable<IScanner> CreateItems()
        {
            // Yields a single scanner for the configured port.
            yield return new MotoScannerCom(ConfiguredPortName);
        }
        protected override DeviceMessageMonitor CreateMonitor()
        {
            // The monitor watches for the same vendor and product ids that the scanner uses.
            return new UsbDeviceMessageMonitor(
                MotoScannerCom.VENDOR_ID,
                MotoScannerCom.PRODUCT_ID
                );
        }
        /// <summary>
        /// Creates a scanner only when a serial port is found and no existing device already uses
        /// it, ignoring case. Repeated arrival notices therefore add no duplicates.
        /// </summary>
        protected override bool TryCreateDevice(DeviceChangeEventArgs e, out IScanner result)
        {
            if (e.DeviceInst == 0)
                throw new ArgumentOutOfRangeException("e");

            result = null;

            string serialPortName;
            if (TryFindSerialPortName(e.DeviceInst, out serialPortName))
            {
                if (!Devices.Cast<MotoScannerCom>().Any(x => string.Equals(x.PortName, serialPortName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    result = new MotoScannerCom(serialPortName);
                }
            }
            return (result != null);
        }
        /// <summary>
        /// Returns the already-known scanner on the device's port; false when no port or no
        /// matching scanner exists.
        /// </summary>
        protected override bool TryFindDevice(DeviceChangeEventArgs e, out IScanner result)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            result = null;

            string portName;
            if (TryFindSerialPortName(e.DeviceInst, out portName))
            {
                result = Devices.Cast<MotoScannerCom>().FirstOrDefault(x => string.Equals(x.PortName, portName, StringComparison.InvariantCultureIgnoreCase));
            }
            return (result != null);
        }
        /// <summary>
        /// Compares each system serial port's device instance against the children of the USB
        /// device and takes the first match. Each enumerated port object is disposed, the match
        /// included, and ports after the match are not visited.
        /// </summary>
        private static bool TryFindSerialPortName(uint devInst, out string result)
        {
            var childDevInsts = DeviceManager.GetChildrenDevInsts(devInst);

            result = null;
            foreach (var serialPort in SystemDeviceInterfaces.SerialAndParallelPort.SerialPorts)
            {
                if (Array.IndexOf(childDevInsts, serialPort.DevInst) > -1)
                {
                    result = serialPort.PortName;
                    serialPort.Dispose();
                    break;
                }
                serialPort.Dispose();
            }
            return (result != null); ;
        }
    }
}
