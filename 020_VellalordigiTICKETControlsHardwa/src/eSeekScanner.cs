namespace Vellalor.digiTICKET.Controls.Hardware.eSeek.Scanning
{
    using Commands;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Native.DeviceManagement.Usb;
    using System.Text;
    using System.Threading;
    using Utilities;

    /// <summary>
    /// Barcode scanner class for E-SEEK M200 model.
    /// </summary>
    internal class eSeekScanner : HardwareDeviceWithExistsBase, Hardware.Scanning.IScanner
    {
        #region Constants

        /// <summary>
        /// The name.
        /// </summary>
        internal const string DEVICE_NAME = "eSeekScanner";

        /// <summary>
        /// The product identifier.
        /// </summary>
        internal const int PRODUCT_ID = 0x6001;

        /// <summary>
        /// The vendor identifier.
        /// </summary>
        internal const int VENDOR_ID = 0x403;

        #endregion Constants

        #region Fields

        /// <summary>
        /// The command builder.
        /// </summary>
        private Commands.eSeekCommandBuilder _CommandBuilder;

        /// <summary>
        /// The serial port.
        /// </summary>
        private SerialPort _SerialPort;

        /// <summary>
        /// The Data Scanned event.
        /// </summary>
        public event EventHandler<Hardware.Scanning.DataScannedEventArgs> DataScanned;

        /// <summary>
        /// The initialization settings sent to.
        /// </summary>
        private static String _InitializationSettingsSentTo;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="eSeekScanner"/> class.
        /// </summary>
        /// <param name="portName">
        /// Name of the port.
        /// </param>
        public eSeekScanner(String portName)
            : base(HardwareStates.Enabled | HardwareStates.Exists)
        {
            // Every settings setter below appends its command to the builder as it runs, so the
            // builder must exist before BaudRate, Parity and the rest are assigned.
            _CommandBuilder = new Commands.eSeekCommandBuilder();
            _SerialPort = new SerialPort(portName);

            // These assignments go through the properties, so each one both configures the port
            // and appends another command line to the builder's settings text. Settings from the
            // builder's constructor are appended again here.
            BaudRate = 9600;            
            StopBits = System.IO.Ports.StopBits.One;
            Parity = System.IO.Ports.Parity.None;
            DataBits = 8;

            // With code identifiers on, every scan arrives with a two-character prefix such as
            // "]C", which OnDataReceived strips before reporting.
            IsAddCodeIdentifier = true;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each assignment appends a new volume command, even when the value is unchanged.
        /// </summary>
        internal Commands.SpeakerVolume SpeakerVolume
        {
            get { return _CommandBuilder.SpeakerVolume; }
            set { _CommandBuilder.SpeakerVolume = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mag track 3 enabled.
        /// </summary>
        public Boolean IsMagTrack3Enabled
        {
            get { return _CommandBuilder.ReadTrack3; }
            set { _CommandBuilder.ReadTrack3 = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether data bits.
        /// </summary>
        public Int32 DataBits
        {
            get { return _SerialPort.DataBits; }
            // The chained assignment sets the builder first; if the builder throws for a value
            // other than 7 or 8, the port keeps its old setting.
            set { _SerialPort.DataBits = _CommandBuilder.DataBits = value; }
        }

        /// <summary>
        /// Gets or sets the character delay.
        /// </summary>
        public Int16 CharacterDelay
        {
            get { return _CommandBuilder.CharacterDelay; }
            set { _CommandBuilder.CharacterDelay = value; }
        }

        /// <summary>
        /// Gets a value indicating whether device exists.
        /// </summary>
        protected override Boolean DeviceExists => _SerialPort.IsOpen || PortNames.Contains(_SerialPort.PortName, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets or sets is add code parameters.
        /// </summary>
        public Boolean IsAddCodeIdentifier
        {
            get { return _CommandBuilder.IsAddCodeIdentifier; }
            set { _CommandBuilder.IsAddCodeIdentifier = value; }
        }

        /// <summary>
        /// Gets or sets is add cr to suffix.
        /// </summary>
        public Boolean IsAddCrToSuffix
        {
            get { return _CommandBuilder.IsAddCrToSuffix; }
            set { _CommandBuilder.IsAddCrToSuffix = value; }
        }

        /// <summary>
        /// Gets a value indicating whether is listening.
        /// </summary>
        public Boolean IsListening => _SerialPort.IsOpen;

        /// <summary>
        /// Gets or sets is Code128 enabled.
        /// </summary>
        public Boolean IsCode128Enabled
        {
            get { return _CommandBuilder.IsCode128Enabled; }
            set { _CommandBuilder.IsCode128Enabled = value; }
        }

        /// <summary>
        /// Gets a value indicating whether must poll.
        /// </summary>
        public Boolean MustPoll => false;

        /// <summary>
        /// Gets or sets a value indicating whether is code 39 enabled.
        /// </summary>
        public Boolean IsCode39Enabled
        {
            get { return _CommandBuilder.IsCode39Enabled; }
            set { _CommandBuilder.IsCode39Enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is longitudinal redundancy check character enabled.
        /// </summary>
        public Boolean IsLongitudinalRedundancyCheckCharacterEnabled
        {
            get { return _CommandBuilder.IsLongitudinalRedundancyCheckCharacterEnabled; }
            set { _CommandBuilder.IsLongitudinalRedundancyCheckCharacterEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mag data raw.
        /// </summary>
        public Boolean IsMagDataRaw
        {
            get { return _CommandBuilder.IsMagDataRaw; }
            set { _CommandBuilder.IsMagDataRaw = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mag track 1 enabled.
        /// </summary>
        public Boolean IsMagTrack1Enabled
        {
            get { return _CommandBuilder.ReadTrack1; }
            set { _CommandBuilder.ReadTrack1 = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is mag track 2 enabled.
        /// </summary>
        public Boolean IsMagTrack2Enabled
        {
            get { return _CommandBuilder.ReadTrack2; }
            set { _CommandBuilder.ReadTrack2 = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is no read message enabled.
        /// </summary>
        public Boolean IsNoReadMessageEnabled
        {
            get { return _CommandBuilder.IsNoReadMessageEnabled; }
            set { _CommandBuilder.IsNoReadMessageEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is parameter beeps.
        /// </summary>
        public Boolean IsParameterBeeps
        {
            get { return _CommandBuilder.IsParameterBeeps; }
            set { _CommandBuilder.IsParameterBeeps = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is pdf417 enabled.
        /// </summary>
        public Boolean IsPdf417Enabled
        {
            get { return _CommandBuilder.IsPdf417Enabled; }
            set { _CommandBuilder.IsPdf417Enabled = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is power savings mode.
        /// </summary>
        public Boolean IsPowerSavingsMode
        {
            get { return _CommandBuilder.IsPowerSavingsMode; }
            set { _CommandBuilder.IsPowerSavingsMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is power up beeps.
        /// </summary>
        public Boolean IsPowerUpBeeps
        {
            get { return _CommandBuilder.IsPowerUpBeeps; }
            set { _CommandBuilder.IsPowerUpBeeps = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is show code 39 start stop char.
        /// </summary>
        public Boolean IsShowCode39StartStopChar
        {
            get { return _CommandBuilder.IsShowCode39StartStopChar; }
            set { _CommandBuilder.IsShowCode39StartStopChar = value; }
        }

        /// <summary>
        /// Gets the maximum allocation count.
        /// </summary>
        protected override Int32 MaxAllocationCount => 1;

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        public Encoding Encoding
        {
            get { return _SerialPort.Encoding; }
            set { _SerialPort.Encoding = value; }
        }

        /// <summary>
        /// Gets or sets parity.
        /// </summary>
        public Parity Parity
        {
            get { return _SerialPort.Parity; }
            // Parity values other than None, Odd or Even make the builder throw. The port is not
            // changed in that case.
            set { _SerialPort.Parity = _CommandBuilder.Parity = value; }
        }

        /// <summary>
        /// Gets the port name.
        /// </summary>
        public String PortName => _SerialPort.PortName;

        /// <summary>
        /// Gets the should send initialization settings.
        /// </summary>
        protected virtual Boolean ShouldSendInitializationSettings => !_SerialPort.PortName.Equals(_InitializationSettingsSentTo, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Gets or sets the stop bits.
        /// </summary>
        public StopBits StopBits
        {
            get { return _SerialPort.StopBits; }
            // The builder accepts only One and Two; any other value throws before the port is
            // changed.
            set { _SerialPort.StopBits = _CommandBuilder.StopBits = value; }
        }

        /// <summary>
        /// Gets or sets baud rate.
        /// </summary>
        public Int32 BaudRate
        {
            get { return _SerialPort.BaudRate; }
            // Any baud rate is formatted into the command as given; only the port itself can
            // reject a value.
            set { _SerialPort.BaudRate = _CommandBuilder.BaudRate = value; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public virtual String Name => DEVICE_NAME;

        /// <summary>
        /// Gets the port names.
        /// </summary>
        internal static IEnumerable<String> PortNames => UsbDeviceManager.GetUsbSerialPortNames(VENDOR_ID, PRODUCT_ID);

        #endregion Properties

        #region Methods

        /// <summary>
        /// The method is called when <see cref="IComparable{T}.CompareTo"/> makes the
        /// comparison and it must be able to determine if the other object is less than, equal than,
        /// or greater than this object.
        /// </summary>
        /// <param name="other">
        /// Other object of the comparison.
        /// </param>
        /// <returns>
        /// If the value is -1, the other object is less than this object, if is 0 both objects are
        /// equal and 1 if the other object is greater than this object.
        /// </returns>
        Int32 IComparable<Hardware.Scanning.IScanner>.CompareTo(Hardware.Scanning.IScanner other) => HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo<Hardware.Scanning.IScanner>(this, other);

        /// <summary>
        /// Starts and process this scanner data process.
        /// </summary>
        public void Start()
        {
            // A second Start while the port is open does nothing, so the handler is never attached
            // twice.
            if (IsListening == false)
            {
                // process....
                try
                {
                    DebugX.WriteLine("{0}.Start()", Name);
                    if (_SerialPort.IsOpen == false)
                    {
                        // The check runs before Open so a missing device gives a clear message
                        // instead of a port error.
                        if (DeviceExists == false)
                        {
                            // This exception, like any other failure in Start, is caught below and
                            // reported through DataScanned with null data. Start itself never
                            // throws.
                            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Device '{0}' has lost connection", Name));
                        }

                        DebugX.WriteLine("{0}.Start() SerialPortName: {1}", Name, _SerialPort.PortName);
                        _SerialPort.Open();

                        // Initialized is set before the settings are sent. If sending fails, the
                        // port stays open and the state stays set, but the data handler is never
                        // attached.
                        DeviceState |= HardwareStates.Initialized;

                        if (ShouldSendInitializationSettings)
                        {
                            SendInitializationSettings();
                        }

                        // The handler is attached after the settings are written, so a reply from
                        // the scanner to the settings may already be buffered when the first event
                        // fires.
                        _SerialPort.DataReceived += OnSerialPortDataReceived;
                    }
                }
                catch (Exception error)
                {
                    OnDataScanned(null, error);
                }
            }
        }

        /// <summary>
        /// Stops this scanner data process.
        /// </summary>
        public void Stop()
        {
            if (IsListening == true)
            {
                // stop the process....
                try
                {
                    // The handler is detached before Close so no read runs against a closing port.
                    _SerialPort.DataReceived -= OnSerialPortDataReceived;

                    _SerialPort.Close();
                }
                catch (Exception error)
                {
                    OnDataScanned(null, error);
                }
                finally
                {
                    // The state is cleared even if Close throws.
                    DeviceState &= (~HardwareStates.Initialized);
                }
            }
        }

        /// <summary>
        /// Called when [data received].
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        protected virtual void OnDataReceived(Byte[] data)
        {
            // A two-character code-type prefix is removed only for the known types; any other data
            // passes through unchanged.
            var dataToSend = eSeekScannerCommands.RemoveCodeIdentifier(data, Encoding);

            OnDataScanned(dataToSend, null);
        }

        /// <summary>
        /// Raises the on data scanned event on the data scanned handlers.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="error">
        /// The error.
        /// </param>
        private void OnDataScanned(Byte[] data, Exception error)
        {
            // The handler list is read once, so a handler removed at the same moment cannot cause
            // a null call. Errors go out as events with null data.
            DataScanned?.Invoke(this, new Hardware.Scanning.DataScannedEventArgs(data, error));
        }

        /// <summary>
        /// Serial port data received.
        /// </summary>
        /// <param name="sender">
        /// The object which triggered the event.
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        /// <remarks>
        /// The eSeek test says: While this works, it's not optimal. If the eSeek adds any
        /// sleep time between bytes received, this will break. You ought to open the port and set up
        /// the ReceivedDataEvent, with an event that gets fired every X characters or so (or use a
        /// timer to pull back the data).
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            category: "Microsoft.Design",
            checkId: "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "If status aren't read the scanner will crash.")]
        private void OnSerialPortDataReceived(Object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // The buffer size is ReadBufferSize, so a single Read never asks for more than the
                // port can hold.
                var buffer = new byte[_SerialPort.ReadBufferSize];

                // Get data from packet_b...
                Int32 bytesToRead;
                using (var stream = new MemoryStream())
                {
                    // The loop keeps reading while bytes remain. The 200 ms pause lets the rest of
                    // a scan arrive, so one scan becomes one event instead of several. A scan that
                    // pauses longer than that is still split.
                    while (_SerialPort.BytesToRead > 0 && (bytesToRead = _SerialPort.Read(buffer, 0, _SerialPort.BytesToRead)) > 0)
                    {
                        stream.Write(buffer, 0, bytesToRead);

                        //TIP: el eSeek si no se pone algo de sleep time va a salir en varios pedazos
                        Thread.Sleep(200);
                    }

                    var data = stream.ToArray();

                    // A single ACK byte from the scanner answering the settings is dropped, not
                    // reported as a scan. An empty read is dropped too.
                    if (data.Length > 0 && IsAcknowledgement(data) == false)
                    {
                        OnDataReceived(data);
                    }
                }
            }
            catch (Exception error)
            {
                // Every exception is caught and reported, because an exception on the port's event
                // thread would otherwise go unhandled.
                OnDataScanned(null, error);
            }
        }

        /// <summary>
        /// Sends the initialization settings.
        /// </summary>
        /// <remarks>
        /// Call is going to fail if no data is received for example for eSeek-M250, but everything
        /// works OK.
        /// </remarks>
        private void SendInitializationSettings()
        {
            if (_SerialPort.IsOpen == false)
            {
                throw new InvalidOperationException("Serial port is not open");
            }
            // All the accumulated settings text is written, including lines repeated from later
            // assignments. The scanner applies them in order, so the last value written for each
            // setting wins.
            _SerialPort.Write(_CommandBuilder.CommandText);
            // The port is recorded only after Write returns, so a failed write is retried on the
            // next Start.
            _InitializationSettingsSentTo = _SerialPort.PortName;
        }

        /// <summary>
        /// Tries to get port name.
        /// </summary>
        /// <param name="result">
        /// The result.
        /// </param>
        /// <returns>
        /// The boolean value.
        /// </returns>
        protected virtual bool TryGetPortName(out String result)
        {
            // Takes the first matching device. Null means none was found.
            result = PortNames.FirstOrDefault();
            return result != null;
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(Boolean disposing)
        {
            if (_SerialPort != null)
            {
                // Stop is called first to detach the handler and clear Initialized before the port
                // is disposed.
                if (_SerialPort.IsOpen)
                {
                    Stop();
                }
                _SerialPort.Dispose();
                // Setting the port to null makes a second Dispose skip this block.
                _SerialPort = null;
            }

            base.Dispose(disposing);
        }

        #endregion Methods

        /// <summary>
        /// The is acknowledgement.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <returns>
        /// The boolean value.
        /// </returns>
        private static bool IsAcknowledgement(byte[] data)
        {
            const byte ACK = 0x06;

            // Only a lone 0x06 counts; an ACK mixed in with other bytes is passed on as data.
            return data != null && data.Length == 1 && data[0] == ACK;
        }
    }
}
