/*
 * Specialises InterfaceStream for USB interfaces by fixing both read and write buffer sizes at 64;
 * the handle and access mode go straight to the base.
 */
namespace System.Native.DeviceManagement.Usb
{
    using System.IO;
    using System.Runtime.InteropServices;

    internal class UsbInterfaceStream : InterfaceStream
    {
        protected override Int32 ReadBufferSize
        {
            get { return 64; }
        }

        protected override Int32 WriteBufferSize
        {
            get { return 64; }
        }

        public UsbInterfaceStream(SafeHandle handle, FileAccess fileAccess)
            : base(handle, fileAccess)
        {
        }
    }
}
