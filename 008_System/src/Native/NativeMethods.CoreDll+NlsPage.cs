using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using StringBuilder = System.Text.StringBuilder;

namespace System.Native
{
    /// <summary>
    /// Error handling functions provided by CoreDll.
    /// Documentation on MSDN: http://msdn.microsoft.com/en-us/library/aa924115.aspx
    /// Header files: winbase.h, Windows.h
    /// Library: coredll.lib, coredll.lib
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Clears the last error information.
        /// </summary>
        internal static void ClearLastError()
        {
            // Resetting to 0 keeps an earlier failure from being reported by code that reads the
            // last error afterwards.
            SetLastError(0);
        }

        /// <summary>
        /// Generates the error message on the specified error.
        /// </summary>
        /// <param name="error">Last error number recovered from set information.</param>
        /// <returns>Message describing the specified error.</returns>
        internal static string GetErrorMessage(int error)
        {
            // Zero means success, which has no error text, so it is rejected before any message
            // lookup.
            if (error == 0) throw new ArgumentException("Zero is not a valid error code", "error");

            var builder = new StringBuilder(0x100);
            // From MSDN:
            // When FORMAT_MESSAGE_FROM_STRING and FORMAT_MESSAGE_FROM_SYSTEM are not specified in dwFlags, 
            // FORMAT_MESSAGE_FROM_HMODULE is assumed if lpSource is set to NULL and FORMAT_MESSAGE_FROM_STRING otherwise.
            FORMAT_MESSAGE flags =
                FORMAT_MESSAGE.ARGUMENT_ARRAY |
                FORMAT_MESSAGE.FROM_SYSTEM |
                FORMAT_MESSAGE.IGNORE_INSERTS;

            // A zero return means no message text was found, so a hexadecimal fallback is built
            // instead.
            if (FormatMessage(flags,
                IntPtr.Zero,
                error,
                0, // FormatMessageW determines the message's language from the current thread's locale.
                builder,
                builder.Capacity + 1,
                IntPtr.Zero) == 0)
            {
                // For example, error 1234 gives "Unknown error (0x4d2)".
                return "Unknown error (0x" + Convert.ToString(error, 16) + ")";
            }
            else
            {
                // Winerror.h defines all error messages to be terminated by a period
                // and possibly followed by a new line or space; trim those trailing characters.
                int len = builder.Length;
                // Walks back over trailing periods, spaces and control characters, e.g. "Access is
                // denied.\r\n" becomes "Access is denied".
                while (len > 0)
                {
                    char ch = builder[len - 1];
                    if (ch > ' ' && ch != '.')
                        break;
                    len--;
                }

                return builder.ToString(0, len);
            }
        }

        /// <summary>
        /// Gets a message which describes the latest error raised by Windows CE functions.
        /// </summary>
        public static string LastErrorMessage
        {
            get
            {
                // GetLastWin32Error holds the value only for P/Invoke declared with SetLastError;
                // if the last error is 0, GetErrorMessage throws.
                return GetErrorMessage(
                    Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Plays a waveform sound of the specified type.
        /// </summary>
        /// <param name="type">The sound type.</param>
        public static void MessageBeep(MB type)
        {
            // A false result from the native beep is raised as an exception instead of being
            // ignored.
            MustEqual(MessageBeep_(type), true);
        }

        /// <summary>
        /// Device IOControl standard macro to define codes with.
        /// </summary>
        /// <param name="deviceType">Device type</param>
        /// <param name="function">Function code</param>
        /// <param name="transferType">Transfer type</param>
        /// <param name="access">Access type</param>
        /// <returns>Code which specifies the operation to perform.</returns>
        public static uint CTL_CODE(uint deviceType, uint function, uint transferType, uint access)
        {
            // Packs the fields into one control code: device type in bits 16 and up, access at bit
            // 14, function at bit 2, transfer type in the low bits. For example, (0x22, 1, 0, 0)
            // gives 0x220004.
            return ((deviceType << 16) | ((access) << 14) | ((function) << 2) | (transferType));
        }

        /// <summary>
        /// The buffers and overlapped may be null and are then sent as zero pointers; failure comes
        /// back as false, not as an exception.
        /// </summary>
        public static bool DeviceIoControl(SafeHandle hDevice, uint controlCode,
            SafeHandle inBuffer, int inBufferSize,
            SafeHandle outBuffer, int outBufferSize,
            out int bytesReturned, SafeHandle overlapped)
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            return DeviceIoControl(hDevice.DangerousGetHandle(), controlCode,
                GetHandleOrZero(inBuffer), inBufferSize,
                GetHandleOrZero(outBuffer), outBufferSize,
                out bytesReturned, GetHandleOrZero(overlapped));
        }

        public static bool DeviceIoControl(SafeHandle hDevice, IOCTL controlCode,
            SafeHandle inBuffer, int inBufferSize,
            SafeHandle outBuffer, int outBufferSize,
            out int bytesReturned, SafeHandle overlapped)
        {
            return DeviceIoControl(hDevice, (uint)controlCode, inBuffer, inBufferSize, outBuffer, outBufferSize, out bytesReturned, overlapped);
        }

        /// <summary>
        /// Sends a control code directly to a specified device driver, causing the corresponding device to perform the
        /// corresponding operation.
        /// </summary>
        /// <param name="hDevice">
        /// A handle to the device on which the operation is to be performed. You typically obtain the device handle by
        /// using the CreateFile function.
        /// </param>
        /// <param name="controlCode">
        /// The control code for the operation. This value identifies the specific operation to be performed and the type
        /// of device on which to perform it.
        /// </param>
        /// <param name="inBuffer">
        /// A pointer to the input buffer that contains the data required to perform the operation.
        /// </param>
        /// <param name="inBufferSize">
        /// The size of the input buffer, in bytes.
        /// </param>
        /// <param name="outBuffer">
        /// A pointer to the output buffer that is to receive the data returned by the operation.
        /// </param>
        /// <param name="outBufferSize">
        /// The size of the output buffer, in bytes.
        /// </param>
        /// <param name="overlapped">
        /// A pointer to an OVERLAPPED structure. If hDevice was opened with FILE_FLAG_OVERLAPPED, lpOverlapped must point
        /// to a valid OVERLAPPED structure that contains a handle to an event object. Otherwise, lpOverlapped can be NULL.
        /// </param>
        /// <returns>
        /// The number of bytes placed in the output buffer.
        /// </returns>
        /// <exception cref="Win32Exception">If DeviceIoControl fails</exception>
        public static int DeviceIoControl(SafeHandle hDevice, uint controlCode,
            SafeHandle inBuffer, int inBufferSize,
            SafeHandle outBuffer, int outBufferSize,
            SafeHandle overlapped)
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");
            int bytesReturned;
            MustEqual(DeviceIoControl(hDevice.DangerousGetHandle(), controlCode,
                GetHandleOrZero(inBuffer), inBufferSize,
                GetHandleOrZero(outBuffer), outBufferSize,
                out bytesReturned, GetHandleOrZero(overlapped)), true);
            return bytesReturned;
        }

        /// <summary>
        /// One unmanaged buffer of sizeof(T) serves as both the input and the output, and the
        /// result is read back from it after the call.
        /// </summary>
        internal static T DeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode)
            where T : struct
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            T result;
            int size = Marshal.SizeOf(typeof(T));
            using (SafeHandle buffer = Alloc(size))
            {
                int bytesReturned;
                MustEqual(DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, buffer.DangerousGetHandle(), size, buffer.DangerousGetHandle(), size, out bytesReturned, IntPtr.Zero), true);
                result = MarshalSafe.ToStruct<T>(buffer);
            }
            return result;
        }

        /// <summary>
        /// The buffer is first filled with initialValue, so the driver reads that input and writes
        /// its output over the same memory.
        /// </summary>
        internal static T DeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T initialValue)
            where T : struct
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            T result;
            int size = Marshal.SizeOf(typeof(T));

            using (SafeHandle buffer = Alloc(initialValue, size, true))
            {
                int bytesReturned;
                MustEqual(DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, buffer.DangerousGetHandle(), size, buffer.DangerousGetHandle(), size, out bytesReturned, IntPtr.Zero), true);
                result = MarshalSafe.ToStruct<T>(buffer);
            }
            return result;
        }

        /// <summary>
        /// Sends a control code directly to a specified device driver, causing the corresponding device to perform the
        /// corresponding operation.
        /// </summary>
        /// <param name="hDevice">
        /// A handle to the device on which the operation is to be performed. You typically obtain the device handle by
        /// using the CreateFile function.
        /// </param>
        /// <param name="controlCode">
        /// The control code for the operation. This value identifies the specific operation to be performed and the type
        /// of device on which to perform it.
        /// </param>
        /// <param name="inBuffer">
        /// A pointer to the input buffer that contains the data required to perform the operation.
        /// </param>
        /// <param name="inBufferSize">
        /// The size of the input buffer, in bytes.
        /// </param>
        /// <param name="outBuffer">
        /// A pointer to the output buffer that is to receive the data returned by the operation.
        /// </param>
        /// <param name="outBufferSize">
        /// The size of the output buffer, in bytes.
        /// </param>
        /// <param name="overlapped">
        /// A pointer to an OVERLAPPED structure. If hDevice was opened with FILE_FLAG_OVERLAPPED, lpOverlapped must point
        /// to a valid OVERLAPPED structure that contains a handle to an event object. Otherwise, lpOverlapped can be NULL.
        /// </param>
        /// <returns>
        /// The number of bytes placed in the output buffer.
        /// </returns>
        /// <exception cref="Win32Exception">If DeviceIoControl fails</exception>
        public static int DeviceIoControl(SafeHandle hDevice, IOCTL controlCode,
            SafeHandle inBuffer, int inBufferSize,
            SafeHandle outBuffer, int outBufferSize,
            SafeHandle overlapped)
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");
            int bytesReturned;
            MustEqual(DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode,
                GetHandleOrZero(inBuffer), inBufferSize,
                GetHandleOrZero(outBuffer), outBufferSize,
                out bytesReturned, GetHandleOrZero(overlapped)), true);
            return bytesReturned;
        }

        /// <summary>
        /// Returns false on driver failure and leaves result at default(T) instead of throwing.
        /// </summary>
        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, out T result)
            where T : struct
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            bool succeeded = false;
            result = default(T);
            int size = Marshal.SizeOf(typeof(T));

            using (SafeHandle buffer = Alloc(size))
            {
                int bytesReturned;
                if (DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, buffer.DangerousGetHandle(), size, buffer.DangerousGetHandle(), size, out bytesReturned, IntPtr.Zero))
                {
                    result = MarshalSafe.ToStruct<T>(buffer);
                    succeeded = true;
                }
            }

            return succeeded;
        }

        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T value, out T result)
            where T : struct
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            bool succeeded = false;
            result = default(T);
            int size = Marshal.SizeOf(typeof(T));

            using (SafeHandle buffer = Alloc(value, size, true))
            {
                int bytesReturned;
                if (DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, buffer.DangerousGetHandle(), size, buffer.DangerousGetHandle(), size, out bytesReturned, IntPtr.Zero))
                {
                    result = MarshalSafe.ToStruct<T>(buffer);
                    succeeded = true;
                }
            }

            return succeeded;
        }

        internal static bool TryDeviceIoControl(SafeHandle hDevice, IOCTL controlCode, SafeHandle hBuffer, int bufferSize, out int bytesReturned)
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            if (hBuffer == null) throw new ArgumentNullException("hBuffer");
            if (hBuffer.IsInvalid) throw new ArgumentException("Handle is invalid", "hBuffer");

            // Common case: zero initialize the input/output buffer.
            ZeroMemory(hBuffer, bufferSize);

            return DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, hBuffer.DangerousGetHandle(), bufferSize, hBuffer.DangerousGetHandle(), bufferSize, out bytesReturned, IntPtr.Zero);
        }

        /// <summary>
        /// The value must fit in the buffer; the buffer is zeroed first so any bytes past the
        /// struct reach the driver as zero.
        /// </summary>
        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T value, SafeHandle hBuffer, int bufferSize, out int bytesReturned)
        {
            if (hDevice == null) throw new ArgumentNullException("hDevice");
            if (hDevice.IsInvalid) throw new ArgumentException("Handle is invalid", "hDevice");

            if (hBuffer == null) throw new ArgumentNullException("hBuffer");
            if (hBuffer.IsInvalid) throw new ArgumentException("Handle is invalid", "hBuffer");

            var valueSize = Marshal.SizeOf(value);
            if (valueSize > bufferSize) throw new ArgumentException("Size of value is greater than buffer size");

            // Common case: zero initialize the input/output buffer before getting/setting value content.
            ZeroMemory(hBuffer, bufferSize);

            // Copying the structure value into the buffer handle memory.
            MarshalSafe.StructToPtr(value, hBuffer, true);

            return DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, hBuffer.DangerousGetHandle(), bufferSize, hBuffer.DangerousGetHandle(), bufferSize, out bytesReturned, IntPtr.Zero);
        }
    }
}
