/*
 * Reads a serial GPS receiver in the background. Open creates the port once and opens it. Each
 * GetLocationAsync queues a single thread-pool worker that drains incoming bytes into a buffer and
 * re-parses the whole buffer after every read, until a position is found, Timeout passes, the port
 * closes or a read throws. The worker reports through OnGetLocationCompleted only while the port
 * is still open. _IsOpening, _IsClosing and _IsPolling are plain, unsynchronized flags that stop
 * re-entrant open, close and poll calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Location
{
    /// <summary>
    /// Location provider that reads NMEA text from a serial GPS receiver and takes position from
    /// the latest complete $GPRMC sentence.
    /// </summary>
    internal class SerialGpsDevice : LocationProviderBase
    {
        internal const string NAME = "SerialGpsDevice";

        private bool _IsClosing;
        private bool _IsOpening;
        /// <summary>
        /// Set before the worker is queued and cleared by the worker before it reports, so poll
        /// requests made while one is running are ignored.
        /// </summary>
        private bool _IsPolling;
        private SerialPort _SerialPort;

        protected override bool IsOpen
        {
            get { return _SerialPort != null && _SerialPort.IsOpen; }
        }

        protected override int MaxAllocationCount
        {
            get { return 1; }
        }

        private string PortName
        {
            get;
            set;
        }

        public SerialGpsDevice(string portName)
            : base(Hardware.HardwareStates.Attached | Hardware.HardwareStates.Enabled)
        {
            PortName = portName;
            // Default upper bound for one poll; GetLocationThread turns it into a deadline when it
            // starts.
            Timeout = TimeSpan.FromMinutes(5);
        }

        protected override void Close()
        {
            if (IsOpen && !_IsClosing)
            {
                _IsClosing = true;
                try
                {
                    // Only closes the port; the SerialPort object is kept so a later Open reuses
                    // it.
                    _SerialPort.Close();
                }
                finally
                {
                    _IsClosing = false;
                }
            }
        }

        public override int CompareTo(ILocationProvider other)
        {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo(this, other);
        }

        protected override void GetLocationAsync()
        {
            if (!_IsPolling)
            {
                _IsPolling = true;
                // The lambda reads _SerialPort when the work item runs, not when it is queued.
                ThreadPool.QueueUserWorkItem(x => GetLocationThread(_SerialPort));
            }
        }

        private void GetLocationThread(SerialPort serialPort)
        {
            var latitude = 0.0;
            var longitude = 0.0;

            Exception exception = null;
            var timeout = DateTime.UtcNow.Add(Timeout);
            var data = new byte[serialPort.ReadBufferSize];
            var succeeded = false;
            // Holds every byte read during this poll, so a sentence split across reads parses once
            // its tail arrives.
            using (var memoryStream = new MemoryStream())
            {
                int count;
                while (!succeeded && timeout > DateTime.UtcNow && serialPort.IsOpen && exception == null)
                {
                    try
                    {
                        if (serialPort.BytesToRead > 0)
                        {
                            while (serialPort.BytesToRead > 0 && (count = serialPort.Read(data, 0, data.Length)) > 0)
                            {
                                memoryStream.Write(data, 0, count);
                            }
                            succeeded = TryParseGpsCoordinates(memoryStream, out latitude, out longitude);
                        }
                        else
                        {
                            // With nothing waiting, sleeps a second before checking the deadline
                            // and the port again.
                            Thread.Sleep(1000);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A read error ends the loop and is passed to the completion handler, with
                        // the coordinates left at zero.
                        exception = ex;
                    }
                }
            }
            // Cleared before reporting, so a completion handler can start the next poll.
            _IsPolling = false;
            // If the port was closed meanwhile, the result, including any exception, is dropped.
            if (IsOpen)
            {
                OnGetLocationCompleted(latitude, longitude, exception);
            }
        }

        protected override void Open()
        {
            if (!IsOpen && !_IsOpening)
            {
                _IsOpening = true;
                try
                {
                    if (_SerialPort == null)
                    {
                        // The port object is created on the first open and reused afterwards.
                        _SerialPort = CreateSerialPort(PortName);
                    }
                    _SerialPort.Open();
                }
                finally
                {
                    _IsOpening = false;
                }
            }
        }

        public override void RefreshDeviceState()
        {
            // Attached reflects only whether a port name is set; the port itself is not probed.
            if (string.IsNullOrEmpty(PortName))
            {
                DeviceState &= ~Hardware.HardwareStates.Attached;
            }
            else
            {
                DeviceState |= Hardware.HardwareStates.Attached;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (IsOpen)
            {
                Close();
            }
            if (_SerialPort != null)
            {
                _SerialPort.Dispose();
                _SerialPort = null;
            }
            base.Dispose(disposing);
        }

        private static SerialPort CreateSerialPort(string portName)
        {
            // 4800 baud, no parity, 8 data bits and one stop bit: the usual NMEA 0183 serial
            // settings.
            return new SerialPort(portName, 4800, Parity.None, 8, StopBits.One);
        }

        private static bool IsValidResponse(byte[] data)
        {
            var response = Encoding.ASCII.GetString(data, 0, data.Length);
            // True when the ASCII text contains a $GPRMC tag anywhere.
            return !string.IsNullOrEmpty(response) && response.Contains("$GPRMC", StringComparison.Ordinal);
        }

        private static bool TryParseGpsCoordinates(Stream stream, out double latitude, out double longitude)
        {
            var result = false;
            latitude = longitude = 0;
            if (stream != null)
            {
                var array = stream.ToByteArray();
                var stringIn = Encoding.ASCII.GetString(array);
                if (!string.IsNullOrEmpty(stringIn))
                {
                    // Starts from the newest $GPRMC tag. In "$GPRMC,...*6A\r\n$GPRMC,12" the last
                    // tag has no '*' after it yet, so the search steps back to the one before it.
                    // A tag at index 0 is never stepped back from.
                    var rmcIndex = stringIn.LastIndexOf("$GPRMC", StringComparison.Ordinal);
                    if (rmcIndex > 0 && stringIn.IndexOf('*', rmcIndex) < 0)
                    {
                        rmcIndex = stringIn.LastIndexOf("$GPRMC", rmcIndex - 1, StringComparison.Ordinal);
                    }
                    if (rmcIndex > -1)
                    {
                        var checksumIndex = stringIn.IndexOf('*', rmcIndex);
                        if (checksumIndex > -1)
                        {
                            // The sentence ends before '*', so the checksum is dropped and not
                            // checked.
                            var sentence = stringIn.Substring(rmcIndex, checksumIndex - rmcIndex);
                            try
                            {
                                DebugX.WriteLine("{0}.TryParseGpsCoordinates - Got rmc sentence", typeof(SerialGpsDevice).Name);
                                // The split fields follow the RMC layout: 0 tag, 1 time, 2 status,
                                // 3 latitude, 4 N/S, 5 longitude, 6 E/W.
                                var sArray = sentence.Split(',');
                                var latitudeText = sArray[3];
                                var latitudeHemisphere = sArray[4];
                                var longitudeText = sArray[5];
                                var longitudeHemisphere = sArray[6];
                                DebugX.WriteLine("{0}.TryParseGpsCoordinates - Got fields", typeof(SerialGpsDevice).Name);
                                // Latitude is ddmm.mmmm. "4807.038" gives 48 degrees, 7 minutes
                                // and .038 × 60 = 2.28 seconds, passed with the hemisphere letter
                                // to ConvertToDecimal.
                                latitude = ConvertToDecimal(latitudeHemisphere, Convert.ToUInt32(latitudeText.Substring(0, 2)), Convert.ToUInt32(latitudeText.Substring(2, 2)),
                                    Convert.ToDouble(latitudeText.Substring(4), CultureInfo.InvariantCulture)*60);
                                DebugX.WriteLine("{0}.TryParseGpsCoordinates - latitude: {1}", typeof(SerialGpsDevice).Name, latitude);
                                // Longitude has three degree digits: "01131.000" gives 11 degrees,
                                // 31 minutes and 0 seconds.
                                longitude = ConvertToDecimal(longitudeHemisphere, Convert.ToUInt32(longitudeText.Substring(0, 3)), Convert.ToUInt32(longitudeText.Substring(3, 2)),
                                    Convert.ToDouble(longitudeText.Substring(5), CultureInfo.InvariantCulture)*60);
                                DebugX.WriteLine("{0}.TryParseGpsCoordinates - longitude: {1}", typeof(SerialGpsDevice).Name, longitude);
                                result = true;
                            }
                            catch
                            {
                                // Empty fields, as sent while the receiver has no fix, make
                                // Substring or Convert throw, so the parse fails and the caller
                                // keeps reading.
                                result = false;
                            }
                        }
                    }
                }
            }
            return result;
        }
    }
}
