using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Usb
{
    /// <summary>
    /// Represents the base class for all USB interface stream specifications.
    /// </summary>
    internal class UsbInterfaceStream : InterfaceStream
    {
        /// <summary>
        /// Gets the size of read buffer.
        /// </summary>
        /// <value>The size of the read buffer.</value>
        protected override int ReadBufferSize
        {
            // Each device transfer moves at most 64 bytes; longer requests are split into 64-byte
            // chunks by the base class.
            get { return 64; }
        }

        /// <summary>
        /// Gets the size of write buffer.
        /// </summary>
        /// <value>The size of the write buffer.</value>
        protected override int WriteBufferSize
        {
            get { return 64; }
        }

        public UsbInterfaceStream(SafeHandle handle, IO.FileAccess fileAccess)
            : base(handle, fileAccess)
        {
        }
    }
}
