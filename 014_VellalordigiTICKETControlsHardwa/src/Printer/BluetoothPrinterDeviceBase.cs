using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net.Bluetooth;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Utilities.Threading;
using System.Native;
using System.Native.DeviceManagement.Bluetooth;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    /// <summary>
    /// This base class handles discovery and streaming of bluetooth devices
    /// </summary>
    public abstract class BluetoothPrinterDeviceBase : PrinterBase
    {
        /// <summary>
        /// The native windows error code description for a connection refused
        /// </summary>
        private const int CONNECTION_REFUSED_NATIVE_ERROR_CODE = 10061;
        /// <summary>
        /// Ten thousand and sixty-one is the Winsock connection-refused code. TryConnect retries
        /// only on that error.
        /// </summary>
        protected static readonly BluetoothService SerialPortServiceType = BluetoothService.SerialPort;

        private CachedBluetoothDeviceInfo _DeviceInfo;
        private IBluetoothClient _Client;
        private NetworkStream _Stream;
        
        protected abstract BluetoothService ServiceType { get; }

        /// <summary>
        /// The bluetooth low-level address of the device
        /// </summary>
        public BT_ADDR DeviceAddress
        {
            get { return _DeviceInfo.DeviceAddress; }
        }

        public virtual bool IsConfigured
        {
            get { return true; }
        }

        public override bool IsOpen
        {
            // The client being non-null is the open flag; Close resets it and _Stream together.
            get { return _Client != null; }
        }

        /// <summary>
        /// The device name in Bluetooth manager
        /// </summary>
        public override string PrinterName
        {
            get { return _DeviceInfo.DeviceName; }
        }

        /// <summary>
        /// Managed devices only support UTF8 encoding
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        /// <summary>
        /// Will be true if data is available to be read
        /// </summary>
        public bool DataAvailable 
        {
            get
            {
                EnsureIsOpen();
                return _Stream.DataAvailable;
            }

        }

        /// <summary>
        /// The number of bytes to read at a time before checking if there is more
        /// data available to continue reading
        /// </summary>
        public virtual int ReadBufferSize
        {
            get { return 1024; }
        }

        /// <summary>
        /// The number of bytes that can safely be written across the stream.  
        /// BluetoothStreams have memory constraints so we can't just write an
        /// entire 6000 byte string
        /// </summary>
        public virtual int WriteBufferSize 
        {
            get { return 1024; }
        }

        protected override bool DeviceExists
        {
            // Membership is checked by device address against the live paired list, so a device
            // that is unpaired stops existing here.
            get { return BluetoothDeviceMonitor.Default.AuthenticatedDevices.Contains(_DeviceInfo, new CachedBluetoothDeviceInfoEqualityComparer()); }
        }

        /// <summary>
        /// Constructor requires the device info as the parameter
        /// </summary>
        /// <param name="deviceInfo"></param>
        /// <exception cref="ArgumentNullException">Thrown if the device info is null</exception>
        protected BluetoothPrinterDeviceBase(CachedBluetoothDeviceInfo deviceInfo)
            : base(HardwareStates.Configured | HardwareStates.CanAllocate)
        {
            if (deviceInfo == null)
            {
                throw new ArgumentNullException("deviceInfo");
            }

            _DeviceInfo = deviceInfo;
        }

        protected override void Open()
        {
            if (!IsOpen)
            {
                if (!BluetoothDeviceManager.IsRadioEnabled)
                {
                    throw new ValidationException("The Bluetooth is currently turned off on your device.  Please turn it on before continuing");
                }

                var serviceEndPoint = new BluetoothEndPoint(_DeviceInfo.DeviceAddress, ServiceType);
                if (!TryConnect(serviceEndPoint, out _Client))
                {
                    throw new IOException("Unable to connect to device");
                }

                // The stream is taken only after a successful connect, so IsOpen being true
                // implies _Stream is set.
                _Stream = _Client.Stream;
            }
        }

        protected override void Close()
        {
            if (IsOpen)
            {
                // The stream is flushed and closed before the client so buffered bytes are sent
                // while the socket is still connected.
                _Stream.Flush();
                _Stream.Close();
                _Stream.Dispose();
                _Stream = null;
                _Client.Close();
                _Client.Dispose();
                _Client = null;
            }
        }

        /// <summary>
        /// Read data from the printer
        /// </summary>
        /// <param name="buffer">The byte buffer to fill</param>
        /// <param name="offset">The 0-based offset to start writing</param>
        /// <param name="count">The number of bytes to read</param>
        /// <returns>The number of bytes read to the buffer</returns>
        protected override int Read(byte[] buffer, int offset, int count)
        {
            EnsureIsOpen();

            if (!_Stream.CanRead)
            {
                throw new IOException("Cannot read");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // Unlike Write, offset must be strictly less than the buffer length, so an empty
            // buffer always throws here.
            if (offset < 0 || offset >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            var result = 0;
            if (count > 0)
            {
                // Reading stops as soon as no more data is waiting, so fewer than count bytes may
                // be returned. With 2500 requested and 1024-byte chunks, up to three reads happen,
                // 1024, 1024 and 452, with a 100 ms pause after each short total.
                while (DataAvailable && result < count)
                {
                    var thisCount = Math.Min(ReadBufferSize, count - result);
                    result += _Stream.Read(buffer, offset + result, thisCount);
                    if (result < count)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Write data to the printer
        /// </summary>
        /// <param name="buffer">The buffer to take data from</param>
        /// <param name="offset">The offset to start reading</param>
        /// <param name="count">The number of bytes to write</param>
        protected override void Write(byte[] buffer, int offset, int count)
        {
            EnsureIsOpen();

            if (!_Stream.CanWrite)
            {
                throw new IOException("Cannot write");
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // Here offset may equal the buffer length, which allows a zero-length write at the
            // end.
            if (offset < 0 || offset > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || offset + count > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count > 0)
            {
                var written = 0;
                while (written < count)
                {
                    // The data is split into WriteBufferSize pieces. For example, 6000 bytes goes
                    // out as five writes of 1024 and one of 880.
                    var writeCount = Math.Min(WriteBufferSize, count - written);
                    _Stream.Write(buffer, offset + written, writeCount);
                    written += writeCount;
                }
            }
        }

        /// <summary>
        /// Send a command to the underlying printer and then read its response
        /// </summary>
        /// <param name="command">The command to send</param>
        /// <param name="timeout">How long to wait for a response</param>
        /// <returns>The text read from the printer</returns>
        public byte[] WriteAndReadResponse(byte[] command, int offset, int count, TimeSpan timeout)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Because offset must be below the length, an empty command always throws.
            if (offset < 0 || offset >= command.Length)
            {
                throw new ArgumentOutOfRangeException("offset");
            }

            if (count < 0 || offset + count > command.Length)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (timeout.TotalSeconds < 0)
            {
                throw new ArgumentOutOfRangeException("timeout");
            }

            EnsureIsOpen();
            
            // Send the request
            ((IPrinter)this).Write(command, offset, count);

            // Wait a bit in case the report hasn't returned yet
            Thread.Sleep(300);

            // Poll for a response
            var end = DateTime.UtcNow.Add(timeout);
            // Polls every 200 ms until data arrives or the timeout passes, so the real wait can
            // overrun by up to about 200 ms.
            while (!DataAvailable && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
            }

            byte[] result = null;
            using (var memoryStream = new MemoryStream())
            {
                // Returns null rather than an empty array when no reply arrived in time.
                if (TryReadResponse(memoryStream))
                {
                    result = memoryStream.ToArray();
                }
            }

            return result;
        }

        protected bool TryReadResponse(Stream outputStream)
        {
            var result = false;
            if (DataAvailable)
            {
                var buffer = new byte[ReadBufferSize];
                int read;
                // Reads keep going until one finds nothing waiting, so a reply that pauses partway
                // may be cut short.
                while ((read = ((IPrinter)this).Read(buffer, 0, buffer.Length)) > 0)
                {
                    outputStream.Write(buffer, 0, read);
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Send a command to the underlying printer and then read its response
        /// </summary>
        /// <param name="command">The command to send</param>
        /// <param name="timeout">How long to wait for a response</param>
        /// <returns>The text read from the printer</returns>
        public string WriteAndReadResponse(string command, TimeSpan timeout)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            var commandBytes = Encoding.GetBytes(command);
            var resultBytes = WriteAndReadResponse(commandBytes, 0, commandBytes.Length, timeout);
            // A null result passes through as null rather than an empty string.
            return resultBytes != null ? Encoding.GetString(resultBytes, 0, resultBytes.Length) : null;
        }
        
        /// <summary>
        /// Try to connect to the bluetooth
        /// </summary>
        private static bool TryConnect(BluetoothEndPoint endPoint, out IBluetoothClient result)
        {
            var connected = false;
            var retryAllowed = true;
            var retryCount = 0;
            result = null;
            do
            {
                try
                {
                    // The first try and three retries give at most four attempts. Only a refused
                    // connection keeps retryAllowed set.
                    retryAllowed = retryCount++ < 3;
                    result = BluetoothClient.Create();
                    result.Connect(endPoint);
                    connected = result.Connected;
                }
                catch (SocketException sex)
                {
                    if (sex.NativeErrorCode != CONNECTION_REFUSED_NATIVE_ERROR_CODE)
                    {
                        retryAllowed = false;
                    }
                }
                catch (Exception)
                {
                    retryAllowed = false;
                }

                // A client that did not connect is disposed each time, so no failed socket is kept
                // between attempts.
                if (!connected && result != null)
                {
                    result.Dispose();
                    result = null;

                    if (retryAllowed)
                    {
                        // Retries are spaced two seconds apart, so a device that keeps refusing
                        // adds about six seconds of waiting.
                        Thread.Sleep(2000);
                    }
                }
            } while (!connected && retryAllowed);

            return connected;
        }
    }
}
