/*
 * Wraps a device file handle so the runtime releases it once, cancelling any pending I/O on the
 * handle before closing it.
 */
#region Using Directitves

using System.Native;
using Microsoft.Win32.SafeHandles;

#endregion

namespace System.Native
{
    internal class SafeDeviceFileHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        #region Fields

        private readonly string _Name;

        #endregion

        #region Constructors
        public SafeDeviceFileHandle(string name, IntPtr fileHandle, bool ownsHandle)
            : base(ownsHandle)
        {
            _Name = name;
            SetHandle(fileHandle);

            if (fileHandle != IntPtr.Zero && fileHandle != Win32.InvalidHandle)
            {
            }
        }


        #endregion

        protected override bool ReleaseHandle()
        {
            // CancelIoEx with a null OVERLAPPED pointer cancels every outstanding I/O request on
            // the handle; the version check skips it where the OS reports major version 5 or
            // lower.
            if (Environment.OSVersion.Version.Major > 5)
            {
                Win32.CancelIoEx(handle, IntPtr.Zero);
            }

            return Win32.CloseHandle(handle);
        }
    }
}
