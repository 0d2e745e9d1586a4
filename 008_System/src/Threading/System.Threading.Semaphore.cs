/*
 * Wraps a native counting semaphore obtained through Win32 calls, optionally named so other
 * handles can share it. The public constructors validate the counts and the name length before
 * creating the native object. The private constructor adopts a handle returned by OpenExisting or
 * TryOpenExisting. Release passes a positive count to the native call and returns the count held
 * before the release.
 */
using System;
using System.Native;
using System.Runtime.InteropServices;

namespace System.Threading
{
    [ComVisible(false)]
    public sealed class Semaphore : WaitHandle
    {
        /// <summary>
        /// Names longer than this many characters are rejected before they reach the native call.
        /// </summary>
        private const int MAX_PATH = 260;
        /// <summary>
        /// Compared against the last Win32 error after creation to tell whether a semaphore with
        /// this name already existed.
        /// </summary>
        private const int ERROR_ALREADY_EXISTS = 183;
        private SafeHandle _SafeWaitHandle;

        public Semaphore(int initialCount, int maximumCount)
            : this(initialCount, maximumCount, null)
        {
        }

        public Semaphore(int initialCount, int maximumCount, string name)
        {
            if (initialCount < 0)
            {
                throw new ArgumentOutOfRangeException("initialCount");
            }

            if (maximumCount < 1)
            {
                throw new ArgumentOutOfRangeException("maximumCount");
            }

            // Counts must satisfy 0 <= initialCount <= maximumCount with maximumCount >= 1; for
            // example, (3, 2) passes the two earlier checks but fails here.
            if (initialCount > maximumCount)
            {
                throw new ArgumentOutOfRangeException("initialCount");
            }

            if (name != null && name.Length > MAX_PATH)
            {
                throw new ArgumentException("WaitHandle name too long");
            }

            _SafeWaitHandle = Win32.CreateSemaphore(initialCount, maximumCount, name);
        }

        public Semaphore(int initialCount, int maximumCount, string name, out bool createdNew)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (initialCount < 0)
            {
                throw new ArgumentOutOfRangeException("initialCount");
            }

            if (maximumCount < 1)
            {
                throw new ArgumentOutOfRangeException("maximumCount");
            }

            if (initialCount > maximumCount)
            {
                throw new ArgumentOutOfRangeException("initialCount");
            }

            if (name.Length > MAX_PATH)
            {
                throw new ArgumentException("WaitHandle name too long");
            }

            _SafeWaitHandle = Win32.CreateSemaphore(initialCount, maximumCount, name);
            // The last error is read right after creation because a later native call could
            // overwrite it; if the name already existed, createdNew is false.
            createdNew = Marshal.GetLastWin32Error() != ERROR_ALREADY_EXISTS;
        }

        private Semaphore(SafeHandle handle)
        {
            _SafeWaitHandle = handle;
        }

        public int Release()
        {
            return Release(1);
        }

        public int Release(int releaseCount)
        {
            if (releaseCount < 1)
            {
                throw new ArgumentOutOfRangeException("releaseCount");
            }

            int previousCount;

            // Any false result from the native release is reported as the semaphore being full,
            // for example releasing 2 when the count is 4 of a maximum 5.
            if (Win32.ReleaseSemaphore(_SafeWaitHandle, releaseCount, out previousCount) == false)
            {
                throw new InvalidOperationException("Semaphore is full");
            }

            return previousCount;
        }

        public static bool TryOpenExisting(string name, out Semaphore result)
        {
            result = null;

            SafeHandle handle;
            // On failure no exception is thrown: result stays null, and the return value only
            // reports whether a handle was obtained.
            if (Win32.TryOpenSemaphore(SEMAPHORE_ACCESS.MODIFY_STATE | SEMAPHORE_ACCESS.SYNCHRONIZE, false, name, out handle))
            {
                result = new Semaphore(handle);
            }

            return result != null;
        }

        public static Semaphore OpenExisting(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name.Length == 0)
            {
                throw new ArgumentException("name");
            }
            if (name != null && MAX_PATH < name.Length)
            {
                throw new ArgumentException("Wait handle name too long");
            }
            return new Semaphore(Win32.OpenSemaphore(SEMAPHORE_ACCESS.MODIFY_STATE | SEMAPHORE_ACCESS.SYNCHRONIZE, false, name));
        }
    }
}
