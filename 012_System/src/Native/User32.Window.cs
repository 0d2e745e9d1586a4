using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region WINDOW STUFF
        // Included in Winbase.h:
        [SuppressUnmanagedCodeSecurity, DllImport("Kernel32.dll", CallingConvention = CallingConvention.StdCall, ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool GetOverlappedResult(nint hFile, ref NativeOverlapped lpOverlapped, out uint lpNumberOfBytesTransferred, bool bWait);

        /// <summary>
        /// The GetOverlappedResult function returns the results of an overlapped operation on the specified file, named pipe, or communications device.
        /// </summary>
        /// <param name="hFile">A handle to the file, named pipe, or communications device.</param>
        /// <param name="overlapped">Pointer to an OVERLAPPED structure that was specified when the overlapped operation was started.</param>
        /// <param name="bytesTransferred">Pointer to a 32-bit variable that receives the number of bytes that were actually transferred by a read or write operation.</param>
        /// <param name="wait">Specifies whether the function should wait until the recent overlapped operation has completed.</param>
        /// <returns>If the function succeeds, the return value is nonzero and the variable pointed to by lpNumberOfBytesTransferred contains the number of bytes that were actually transferred.</returns>
        public static bool GetOverlappedResult(SafeHandle hFile, ref NativeOverlapped overlapped, out uint bytesTransferred, bool wait)
        {
            if (hFile == null) throw new ArgumentNullException("hFile");
            if (hFile.IsInvalid) throw new ArgumentException("Handle is invalid", "hFile");

            // Null and invalid handles are rejected before the raw value is used.
            return GetOverlappedResult(GetHandleOrZero(hFile), ref overlapped, out bytesTransferred, wait);
        }

        /// <summary>
        /// Determines whether overlapped I/O has completed. 
        /// </summary>
        /// <param name="overlapped">The overlapped structure to examine.</param>
        /// <returns><c>true</c> if the overlapped I/O has completed successfully; otherwise <c>false</c>.</returns>
        /// <remarks>This is a convenient way to determine the overlapped I/O has completed (or failed) without checking GetLastError. A return value of <c>true</c> indicates that overlapped operation has failed or completed. For a return value of <c>false</c>, check GetLastError for the value ERROR_IO_PENDING. If the error is ERROR_IO_PENDING, the overlapped I/O has not completed; call HasOverlappedIoCompleted again later. Any other error value indicates that the overlapped operation has failed.</remarks>
        public static bool HasOverlappedIoCompleted(ref NativeOverlapped overlapped)
        {
            // The status field stays at STATUS_PENDING until the I/O finishes, so this test needs
            // no last-error lookup.
            return overlapped.InternalLow != (nint)STATUS_PENDING;
        }

        /// <summary>
        /// Reads data from the specified file or input/output (I/O) device asynchronously, with the capability to be cancelled.
        /// </summary>
        /// <param name="hFile">A valid file handle that was created with the FILE_FLAG_OVERLAPPED flag.</param>
        /// <param name="cancelEventHandle">An event that could stop the operation</param>
        /// <param name="buffer">The buffer that receives the data read from the file or device.</param>
        /// <param name="count">Number of bytes to be read</param>
        /// <param name="timeout">Wait timeout</param>
        /// <param name="bytesTransferred">Receives the number of bytes written to <paramref name="buffer"/>.</param>
        /// <param name="error">Receives the exception if result is <c>false</c>.</param>
        /// <returns>true if the operations completes, otherwise false.</returns>
        public static bool TryReadFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, uint count, TimeSpan timeout, out uint bytesTransferred, out Exception error)
        {
            // A manual-reset event, created unsignaled, is what the wait in TryOverlappedOperation
            // watches.
            using (var event1 = CreateEvent(true, false))
            {
                var overlapped = new NativeOverlapped { EventHandle = event1.DangerousGetHandle() };
                uint bytesRead;
                // The result and last error are read straight after this call, before any other
                // native call can replace them.
                var completedSynchronously = ReadFile(hFile, buffer, count, out bytesRead, ref overlapped);
                return TryOverlappedOperation(hFile, cancelEventHandle, timeout, completedSynchronously, ref overlapped, out bytesTransferred, out error);
            }
        }

        /// <summary>
        /// Reads data from the specified file or input/output (I/O) device asynchronously, with the capability to be cancelled.
        /// </summary>
        /// <param name="hFile">A valid file handle that was created with the FILE_FLAG_OVERLAPPED flag.</param>
        /// <param name="cancelEventHandle">An event that could stop the operation</param>
        /// <param name="buffer">The buffer that receives the data read from the file or device.</param>
        /// <param name="offset">Index of byte to read from the <paramref name="buffer"/>.</param>
        /// <param name="count">Number of bytes to be read</param>
        /// <param name="timeout">Wait timeout</param>
        /// <param name="bytesTransferred">Receives the number of bytes written to <paramref name="buffer"/>.</param>
        /// <param name="error">Receives the exception if result is <c>false</c>.</param>
        /// <returns>true if the operations completes, otherwise false.</returns>
        /// <remarks><c>bytesTransferred</c> will not exceed <c>count</c>, even if <c>offset</c> is non-zero.</remarks>
        public static bool TryReadFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, uint offset, uint count, TimeSpan timeout, out uint bytesTransferred, out Exception error)
        {
            bool result;
            if (offset == 0)
            {
                result = TryReadFileOverlapped(hFile, cancelEventHandle, buffer, count, timeout, out bytesTransferred, out error);
            }
            else
            {
                // The data is read into a temporary buffer and copied to the offset, so no more
                // than count bytes land in the caller's buffer.
                var newBuffer = new byte[count];
                if (TryReadFileOverlapped(hFile, cancelEventHandle, newBuffer, count, timeout, out bytesTransferred, out error))
                {
                    // Only the bytes actually transferred are copied; a short read leaves the rest
                    // of buffer unchanged.
                    Array.Copy(newBuffer, 0, buffer, offset, bytesTransferred);
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes data to the specified file or input/output (I/O) device.
        /// </summary>
        /// <param name="hFile">A valid file handle that was created with the FILE_FLAG_OVERLAPPED flag.</param>
        /// <param name="cancelEventHandle">An event that could stop the operation</param>
        /// <param name="buffer">The buffer containing the data to write to the file or device.</param>
        /// <param name="count">Number of bytes to be written</param>
        /// <param name="timeout">Wait timeout</param>
        /// <param name="bytesTransferred">Receives the number of bytes written to <paramref name="buffer"/>.</param>
        /// <param name="error">Receives the exception if result is <c>false</c>.</param>
        /// <returns>true if the operations completes, otherwise false.</returns>
        public static bool TryWriteFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, uint count, TimeSpan timeout, out uint bytesTransferred, out Exception error)
        {
            // The event must outlive the operation, so the wait and any cancel finish inside this
            // using block.
            using (var event1 = CreateEvent(true, false))
            {
                var overlapped = new NativeOverlapped { EventHandle = event1.DangerousGetHandle() };
                var completedSynchronously = WriteFile(hFile, buffer, count, ref overlapped);
                return TryOverlappedOperation(hFile, cancelEventHandle, timeout, completedSynchronously, ref overlapped, out bytesTransferred, out error);
            }
        }

        /// <summary>
        /// Writes data to the specified file or input/output (I/O) device.
        /// </summary>
        /// <param name="hFile">A valid file handle that was created with the FILE_FLAG_OVERLAPPED flag.</param>
        /// <param name="cancelEventHandle">An event that could stop the operation</param>
        /// <param name="buffer">The buffer containing the data to write to the file or device.</param>
        /// <param name="offset">Index of byte to read from the <paramref name="buffer"/>.</param>
        /// <param name="count">Number of bytes to be written</param>
        /// <param name="timeout">Wait timeout</param>
        /// <param name="bytesTransferred">Receives the number of bytes written to <paramref name="buffer"/>.</param>
        /// <param name="error">Receives the exception if result is <c>false</c>.</param>
        /// <returns>true if the operations completes, otherwise false.</returns>
        /// <remarks><c>bytesTransferred</c> will not exceed <c>count</c>, even if <c>offset</c> is non-zero.</remarks>
        public static bool TryWriteFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, uint offset, uint count, TimeSpan timeout, out uint bytesTransferred, out Exception error)
        {
            bool result;
            if (offset == 0)
            {
                result = TryWriteFileOverlapped(hFile, cancelEventHandle, buffer, count, timeout, out bytesTransferred, out error);
            }
            else
            {
                var newBuffer = new byte[count];
                // The slice is copied out first so the native write always starts at index zero.
                Array.Copy(buffer, offset, newBuffer, 0, count);
                result = TryWriteFileOverlapped(hFile, cancelEventHandle, newBuffer, count, timeout, out bytesTransferred, out error);
            }
            return result;
        }

        private static bool TryOverlappedOperation(SafeHandle hFile, SafeHandle cancelEventHandle, TimeSpan timeout, bool completedSynchronously, ref NativeOverlapped overlapped, out uint bytesTransferred, out Exception error)
        {
            bytesTransferred = 0;
            error = null;
            bool result = false;

            // A synchronous completion still reads the byte count through GetOverlappedResult.
            if (completedSynchronously)
            {
                result = GetOverlappedResult(hFile, ref overlapped, out bytesTransferred, true);
            }
            else if (Marshal.GetLastWin32Error() == ERROR_IO_PENDING)
            {
                WAIT wait;
                if (cancelEventHandle == null || cancelEventHandle.IsInvalid)
                {
                    wait = WaitForSingleObject(overlapped.EventHandle, timeout);
                }
                else
                {
                    // The I/O event comes first in the array, so WAIT.OBJECT_0 means the I/O
                    // event and WAIT.OBJECT_1 the cancel event, as the case labels below read them.
                    wait = WaitForMultipleObjects(new nint[] { overlapped.EventHandle, cancelEventHandle.DangerousGetHandle() }, false, timeout);
                }

                switch (wait)
                {
                    // I/O operation finished:
                    case WAIT.OBJECT_0:
                        result = GetOverlappedResult(hFile, ref overlapped, out bytesTransferred, true);
                        break;

                    // cancel event fired:
                    case WAIT.OBJECT_1:
                        break;

                    default:
                    // Timeouts, failures and abandoned waits all record the current last error.
                    case WAIT.FAILED:
                    case WAIT.TIMEOUT:
                    case WAIT.ABANDONED_0:
                        error = new Win32Exception();
                        break;
                }
            }
            else
            {
                // result is set so the cancel path below is skipped; the error is still reported.
                error = new Win32Exception();
                result = true;
            }

            if (!result)
            {
                // Whether the cancel succeeds or fails, the pending operation is completed before
                // the stack-held overlapped structure and the event go out of scope. The only
                // failure that skips this is error 2.
                if (CancelIoEx(hFile, ref overlapped) || Marshal.GetLastWin32Error() != 2)
                {
                    result = GetOverlappedResult(hFile, ref overlapped, out bytesTransferred, true);
                }
                bytesTransferred = 0; // If requested by Dispose cancelled operations can't be relied upon
            }

            // A failure without a recorded error still yields an exception, so the caller always
            // gets one with a false return.
            if (!result && error == null)
                error = new Win32Exception();

            return error == null;
        }

        /// <summary>
        /// Gets a handle to the HKEY_CLASSES_ROOT registry key.
        /// </summary>
        internal static SafeHandle HKEY_CLASSES_ROOT { get { return new SafeRegistryHandle(HKEY_CLASSES_ROOT_PTR, false); } }

        /// <summary>
        /// Gets a handle to the HKEY_CURRENT_USER registry key.
        /// </summary>
        internal static SafeHandle HKEY_CURRENT_USER { get { return new SafeRegistryHandle(HKEY_CURRENT_USER_PTR, false); } }
        #endregion // WINDOW STUFF
    }
}
