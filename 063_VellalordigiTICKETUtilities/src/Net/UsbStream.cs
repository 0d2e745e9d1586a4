/*
 * Wraps a stream opened on a USB device path and forwards each overridden Stream member to it. The
 * constructor first checks the path against the currently enumerated USB device interfaces, then
 * opens the device through a Win32 file-stream helper. All later reads, writes, timeouts,
 * positioning and disposal act on that one wrapped stream, held in a private field that only the
 * constructor sets.
 */
using System;
using System.IO;
using System.Native;
using System.Native.DeviceManagement;
using System.Native.DeviceManagement.Usb;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Net
{
	public class UsbStream : Stream
    {
        #region CONSTANTS

        /// <summary>
        /// Buffer size in bytes handed to the file-stream helper when the device is opened.
        /// </summary>
        private const int DEFAULT_FILE_STREAM_BUFFER_SIZE = 4096;

        #endregion

        #region CONSTRUCTION

        public UsbStream(string usbDevicePath)
        {
            // A null path is rejected before enumeration, because the validation query calls
            // Replace on it.
            if (usbDevicePath == null)
            {
                throw new ArgumentNullException(nameof(usbDevicePath));
            }

            // Validate the USB device path
            if (!SystemDeviceInterfaces.Usb.Devices.Any(x => string.Equals(x.DevicePath, usbDevicePath.Replace("\\\\.\\", "\\\\?\\"), StringComparison.CurrentCultureIgnoreCase)))
            {
                throw new IOException($"USB device path \"{usbDevicePath}\" does not exist");
            }

            // Opens the device for both reading and writing while letting others only read, with
            // OPEN_ALWAYS disposition and a sequential-scan hint. The caller's original path is
            // opened, not the rewritten form used for validation.
            _UnderlyingStream = Win32.CreateFileStream(usbDevicePath,
                FILE_DESIRED_ACCESS.GENERIC_READ | FILE_DESIRED_ACCESS.GENERIC_WRITE,
                FILE_SHARE.FILE_SHARE_READ,
                FILE_CREATE_DISPOSITION.OPEN_ALWAYS,
                FILE_FLAGS_AND_ATTRIBUTES.FILE_FLAG_SEQUENTIAL_SCAN | FILE_FLAGS_AND_ATTRIBUTES.FILE_ATTRIBUTE_NORMAL,
                DEFAULT_FILE_STREAM_BUFFER_SIZE);
        }

        #endregion

        #region PROPERTIES

        public override bool CanTimeout => _UnderlyingStream.CanTimeout;

        public override int ReadTimeout
        {
            get { return _UnderlyingStream.ReadTimeout; }
            set { _UnderlyingStream.ReadTimeout = value; }
        }

        public override int WriteTimeout
        {
            get { return _UnderlyingStream.WriteTimeout; }
            set { _UnderlyingStream.WriteTimeout = value; }
        }

        #endregion

        #region OVERRIDES

        public override bool CanRead => _UnderlyingStream.CanRead;

        public override bool CanSeek => _UnderlyingStream.CanSeek;

        public override bool CanWrite => _UnderlyingStream.CanWrite;

        public override long Length => _UnderlyingStream.Length;

        public override long Position
        {
            get { return _UnderlyingStream.Position; }
            set { _UnderlyingStream.Position = value; }
        }

        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return _UnderlyingStream.BeginRead(buffer, offset, count, callback, state);
        }

        public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return _UnderlyingStream.BeginWrite(buffer, offset, count, callback, state);
        }   

        /// <summary>
        /// Closes only the wrapped stream; the base Stream.Close is not called here.
        /// </summary>
        public override void Close()
        {
            _UnderlyingStream.Close();
        }

        /// <summary>
        /// Disposes the wrapped stream first, then lets the base Stream finish its own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _UnderlyingStream.Dispose();
            base.Dispose(disposing);
        }

        public override int EndRead(IAsyncResult asyncResult)
        {
            return _UnderlyingStream.EndRead(asyncResult);
        }

        public override void EndWrite(IAsyncResult asyncResult)
        {
            _UnderlyingStream.EndWrite(asyncResult);
        }

        public override object InitializeLifetimeService()
        {
            return _UnderlyingStream.InitializeLifetimeService();
        }

        public override int ReadByte()
        {
            return _UnderlyingStream.ReadByte();
        }

        public override void WriteByte(byte value)
        {
            _UnderlyingStream.WriteByte(value);
        }

        public override void Flush()
        {
            _UnderlyingStream.Flush();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            return _UnderlyingStream.Seek(offset, origin);
        }

        public override void SetLength(long value)
        {
            _UnderlyingStream.SetLength(value);
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _UnderlyingStream.Read(buffer, offset, count);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _UnderlyingStream.Write(buffer, offset, count);
        }

        #endregion

        private Stream _UnderlyingStream;
    }
}
