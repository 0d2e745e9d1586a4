/*
 * Exposes a USB device as a Stream by wrapping a buffered Win32 file stream opened on its device
 * path. The constructor first checks that the path matches one of the enumerated USB device
 * interfaces and only then opens the handle, so an unknown path fails before any file call is
 * made. Every other member forwards to the inner stream, so capabilities, timeouts, position,
 * length and the async Begin/End pairs all behave exactly as the inner stream does.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Native;
using System.Native.DeviceManagement;
using System.Native.DeviceManagement.Usb;

namespace System.Net.Usb
{
    public class UsbStream : Stream
    {
        /// <summary>
        /// Buffer size in bytes passed to Win32.CreateFileStream for the inner stream.
        /// </summary>
        const int DEFAULT_FILE_STREAM_BUFFER_SIZE = 4096;
        /// <summary>
        /// Assigned once by the constructor and set to null by Dispose; every override reads and
        /// writes through this reference.
        /// </summary>
        Stream _UnderlyingStream;

        public override bool CanRead
        {
            get
            {
                return _UnderlyingStream.CanRead;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return _UnderlyingStream.CanSeek;
            }
        }

        public override bool CanTimeout
        {
            get
            {
                return _UnderlyingStream.CanTimeout;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return _UnderlyingStream.CanWrite;
            }
        }

        public override Int64 Length
        {
            get
            {
                return _UnderlyingStream.Length;
            }
        }

        public override Int64 Position
        {
            get
            {
                return _UnderlyingStream.Position;
            }
            set
            {
                _UnderlyingStream.Position = value;
            }
        }

        public override Int32 ReadTimeout
        {
            get
            {
                return _UnderlyingStream.ReadTimeout;
            }
            set
            {
                _UnderlyingStream.ReadTimeout = value;
            }
        }

        public override Int32 WriteTimeout
        {
            get
            {
                return _UnderlyingStream.WriteTimeout;
            }
            set
            {
                _UnderlyingStream.WriteTimeout = value;
            }
        }


        public UsbStream(string usbDevicePath)
        {
            // A null path is rejected up front, because the existence check below calls Replace on
            // it.
            if (usbDevicePath == null)
            {
                throw new ArgumentNullException(nameof(usbDevicePath));
            }

            // The comparison swaps the "\\.\" prefix for "\\?\" and ignores case, so a caller may
            // pass either form. For example, "\\.\X" is compared as "\\?\X" against each
            // enumerated DevicePath.
            if (!SystemDeviceInterfaces.Usb.Devices.Any(x => string.Equals(x.DevicePath, usbDevicePath.Replace("\\\\.\\", "\\\\?\\"), StringComparison.OrdinalIgnoreCase)))
            {
                // The message uses the invariant culture, so it is formatted the same way whatever
                // the current culture is.
                throw new System.IO.IOException(string.Format(CultureInfo.InvariantCulture, "USB device path '{0}' does not exist", usbDevicePath));
            }

            // The path as given, not the normalized one, is what gets opened, with read/write
            // access and a sequential-scan hint. Other openers are allowed shared read access
            // only. Any exception from CreateFileStream propagates out of the constructor.
            _UnderlyingStream = 
                Win32
                .CreateFileStream(
                    usbDevicePath,
                    FILE_DESIRED_ACCESS.ReadWrite,
                    FILE_SHARE.READ,
                    FILE_CREATE_DISPOSITION.OPEN_ALWAYS,
                    FILE_FLAGS_AND_ATTRIBUTES.NORMAL | FILE_FLAGS_AND_ATTRIBUTES.SEQUENTIAL_SCAN,
                    DEFAULT_FILE_STREAM_BUFFER_SIZE
                );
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
        /// Closes only the inner stream; this wrapper's own state is released through Dispose.
        /// </summary>
        public override void Close()
        {
            _UnderlyingStream.Close();
        }

        public override Int32 EndRead(IAsyncResult asyncResult)
        {
            return _UnderlyingStream.EndRead(asyncResult);
        }

        public override void EndWrite(IAsyncResult asyncResult)
        {
            _UnderlyingStream.EndWrite(asyncResult);
        }

        public override void Flush()
        {
            _UnderlyingStream.Flush();
        }

        /// <summary>
        /// Returns the inner stream's lifetime service object instead of one for this wrapper.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return _UnderlyingStream.InitializeLifetimeService();
        }

        public override Int32 Read(byte[] buffer, Int32 offset, Int32 count)
        {
            return _UnderlyingStream.Read(buffer, offset, count);
        }

        public override Int32 ReadByte()
        {
            return _UnderlyingStream.ReadByte();
        }

        public override Int64 Seek(Int64 offset, SeekOrigin origin)
        {
            return _UnderlyingStream.Seek(offset, origin);
        }

        public override void SetLength(Int64 value)
        {
            _UnderlyingStream.SetLength(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            _UnderlyingStream.Write(buffer, offset, count);
        }

        public override void WriteByte(byte value)
        {
            _UnderlyingStream.WriteByte(value);
        }
        /// <summary>
        /// The null check and the reset to null mean the inner stream is disposed at most once, so
        /// repeated Dispose calls only reach the base implementation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_UnderlyingStream != null)
            {
                _UnderlyingStream.Dispose();
                _UnderlyingStream = null;
            }

            base.Dispose(disposing);
        }
    }
}
