namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.IO;
  using System.IO.Ports;
  using System.Threading;
  using Vellalor.digiTICKET.Controls.Hardware.Scanning;
  using Vellalor.digiTICKET.Utilities;
  using Vellalor.digiTICKET.Utilities.Attributes;

  /// <summary>
  /// Provides an external com-port connected Motorola scanner.
  /// </summary>
  /// <!-- Community:Class -->
  /// <!-- Motorola:Class -->
  internal class MotoScannerCom : HardwareDeviceWithExistsBase, IScanner
  {
    #region Constants
    /// <summary>
    /// The friendly name for this type of scanner - "MotoScannerCom".
    /// </summary>   
    internal const string DEVICE_NAME = "MotoScannerCom";

    /// <summary>
    /// The received data must be longer than this to be treated as a scan.
    /// </summary>
    private const int MOTO_BARCODE_HEADER_LENGTH = 4;
    #endregion


    private SerialPort _SerialPort;


    /// <summary>
    /// Initializes a new instance of the MotoScannerCom class.
    /// </summary>
    /// <param name="portName">the name of the COM port that the scanner is attached to.</param>
    public MotoScannerCom(string portName) : base(HardwareStates.Allocated) 
    {
      // The port is only named here; it is opened in Start and closed in Stop.
      _SerialPort = new SerialPort(portName);
    }


    /// <summary>
    /// DataScanned indicates that data has been scanned, and is available in the event argument.
    /// </summary>
    /// <!-- Community:Event -->
    /// <!-- Motorola:Event -->
    public event EventHandler<DataScannedEventArgs> DataScanned;


    /// <summary>
    /// Gets whether listening is turned on or off.
    /// </summary>   
    /// <returns>True if listening for scanned data, false otherwise.</returns>
    public bool IsListening
    {
      // Listening state follows the open state of the port, not the DeviceState flags.
      get { return _SerialPort.IsOpen; }
    }


    /// <summary>
    /// Gets a value indicating whether the device must be polled.
    /// </summary>
    /// <returns>True if the device must be polled, or false if it is reactive.</returns>
    public bool MustPoll
    {
      get { return false; }
    }


    /// <summary>
    /// Gets the value indicating whether the device exists.
    /// </summary>
    /// <value>Always returns true.</value>
    protected override bool DeviceExists
    {
      get { return true; }
    }


    /// <summary>
    /// Gets the name of this device as saved in the database.
    /// </summary>
    /// <returns>
    /// The name of the device.
    /// </returns>
    public string Name
    {
      get { return DEVICE_NAME; }
    }


    /// <summary>
    /// Gets whether this device requires initialization after it is selected.
    /// </summary>
    /// <value>Always returns false.</value>
    protected bool ShouldSendInitializationSettings
    {
      get { return false; }
    }


    /// <summary>
    /// Gets a value that is the maximum allocation count for this device.
    /// </summary>
    /// <returns>Always returns 1.</returns>
    /// <remarks>This is because this application does not delegate device access.</remarks>
    protected override int MaxAllocationCount
    {
      get { return 1; }
    }
    #region Start Listening


    /// <summary>
    /// Starts listening for scans to the configured port.
    /// </summary>
    public void Start()
    {
      // Calling Start while already open does nothing, so the handler is never attached twice.
      if (!this.IsListening)
      {
        try
        {
          DebugX.WriteLine("{0}.Start()", this.Name);

          // DeviceExists always returns true here, so this branch never throws and Start always
          // goes on to open the port.
          if (!_SerialPort.IsOpen && !this.DeviceExists)
          {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Device '{0}' has lost connection", this.Name));
          }
          else
          {
            DebugX.WriteLine("{0}.Start() SerialPortName: {1}", this.Name, _SerialPort.PortName);

            _SerialPort.Open();
            // The Listening flag is set before the handler is attached; if a later step throws,
            // the port stays open and the flag stays set.
            this.DeviceState |= HardwareStates.Listening;

            // Send initialization command
            if (this.ShouldSendInitializationSettings)
            {
              this.SendInitializationSettings();
            }

            // The handler is attached only after Open succeeds, so a failed open leaves no
            // subscription for Stop to remove.
            _SerialPort.DataReceived += new SerialDataReceivedEventHandler(OnSerialPortDataReceived);
          }
        }
        catch (Exception ex)
        {
          // Errors are reported through DataScanned with null data instead of being thrown, so
          // callers must check the error on every event.
          OnDataScanned(null, ex);
        }
      }
    }
    #endregion


    #region Stop Listening


    /// <summary>
    /// Stops listening for scans to the configured port.
    /// </summary>
    public void Stop()
    {
      // Calling Stop while closed does nothing.
      if (this.IsListening)
      {
        try
        {
          // A new delegate over the same method and target compares equal, so this removes the
          // handler added in Start.
          _SerialPort.DataReceived -= new SerialDataReceivedEventHandler(OnSerialPortDataReceived);
          _SerialPort.Close();
        }
        catch (Exception ex)
        {
          OnDataScanned(null, ex);
        }
        finally
        {
          // The Listening flag is cleared even when closing fails, so DeviceState can disagree
          // with IsListening.
          this.DeviceState &= ~HardwareStates.Listening;
        }
      }
    }
    #endregion


    #region IComparable<IScanner> Implementation


    /// <summary>
    /// Compares this instance to the specified object according to the default rules.
    /// </summary>
    /// <param name="other">The object to compare to the current instance.</param>
    /// <returns>A signed number indicating the relative values of this instance and value.</returns>
    /// <remarks>
    /// Consumes the <see cref="HardwareDeviceCompareHelper"/> to provide a default implementations of "CompareTo" based solely on a 
    /// device's early binding interfaces and its <see cref="IsPrimaryDeviceAttribute"/>.
    /// </remarks>
    /// <!-- Community:Method -->
    /// <!-- Motorola:Method -->
    [ExcludeFromCodeCoverage]
    int IComparable<IScanner>.CompareTo(IScanner other)
    {
      return HardwareDeviceCompareHelper.DeviceIsPrimaryCompareTo(this, other);
    }
    #endregion


    #region Check for Barcode Data


    /// <summary>
    /// Receives the data scanned by the scanner.
    /// </summary>
    /// <param name="data">The data that was scanned by the scanner.</param>
    protected void OnDataReceived(byte[] data)
    {
      Log.Add("(MotoScannerCom)OnDataReceived", LogMessageType.Debug);

      // if there is valid scanned data then raise the Data Scanned event:
      if ((null != data) && (data.Length > MOTO_BARCODE_HEADER_LENGTH))
      {
        OnDataScanned(data, null);
      }
    }
    #endregion


    #region Trigger Data Scanned Event


    /// <summary>
    /// The event to trigger when data arrives.
    /// </summary>
    /// <param name="data">The data read from the port.</param>
    /// <param name="error">If populated, the exception that caused this situation.</param>
    private void OnDataScanned(byte[] data, Exception error)
    {
      // Copying the delegate first means a handler removed on another thread between the check and
      // the call cannot leave a null to invoke.
      EventHandler<DataScannedEventArgs> handler = this.DataScanned;

      if (handler != null)
      {
        handler(this, new DataScannedEventArgs(data, error));
      }
    }
    #endregion


    #region Serial Port Data Received Event Handler


    /// <summary>
    /// The event that is triggered when data is received on the serial port.
    /// </summary>
    /// <param name="sender">The object that sent the event.</param>
    /// <param name="e">The arguments associated the event that was received.</param>
    private void OnSerialPortDataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      try
      {
        // Get the data from the port:
        byte[] chunk = new byte[_SerialPort.ReadBufferSize];
        using (MemoryStream memoryStream = new MemoryStream())
        {
          int inputBuffCount;

          // The loop ends when the port reports no pending bytes, so a pause of 200 ms between
          // blocks lets the rest of a barcode arrive and be joined into one buffer; a longer gap
          // splits it into two reads.
          while (_SerialPort.BytesToRead > 0 && (inputBuffCount = _SerialPort.Read(chunk, 0, _SerialPort.BytesToRead)) > 0)
          {
            memoryStream.Write(chunk, 0, inputBuffCount);

            // The data may arrive in several blocks, so wait between reads
            // to collect the whole barcode before passing it on.
            Thread.Sleep(200);
          }

          // An empty result is ignored below, so a read that returns no bytes raises no event.
          byte[] data = memoryStream.ToArray();

          // if the data is not an acknowledgement then the data should be returned:
          if (data.Length > 0 && !IsAcknowledgement(data))
          {
            this.OnDataReceived(data);
          }
        }
      }
      catch (Exception ex)
      {
        // This runs on the serial port's own thread, so exceptions are turned into events rather
        // than allowed to escape.
        OnDataScanned(null, ex);
      }
    }
    #endregion


    #region Scanner Device Initialization


    /// <summary>
    /// Sends the device initialization settings.
    /// </summary>
    private void SendInitializationSettings()
    {
    }
    #endregion


    #region Retrieve Port Settings


    /// <summary>
    /// Retrieves the port settings for the COM port.
    /// </summary>
    /// <param name="result">The port name to use.</param>
    /// <returns>True if available, false otherwise.</returns>
    protected bool TryGetPortName(out string result)
    {
      result = IsMotoScannerComAttribute.ConfiguredPortName;
      // An empty setting counts as not configured, the same rule the provider attribute uses.
      return !string.IsNullOrEmpty(result);
    }
    #endregion


    #region Check for Acknowledgement


    /// <summary>
    /// Gets whether the data passed is an acknowledgement.
    /// </summary>
    /// <param name="data">The data received.</param>
    /// <returns>True if the data is an acknowledgement, false otherwise.</returns>
    private static bool IsAcknowledgement(byte[] data)
    {
      // A single byte of value 6 is treated as an acknowledgement and dropped; longer data
      // starting with 6 is passed on.
      return data != null && data.Length == 1 && data[0] == 6;
    }
    #endregion
  }
}
