using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;

namespace System.Native
{
    // http://msdn.microsoft.com/en-us/library/aa930777.aspx
    public static partial class Win32
    {
        #region Process and Thread Functions

        /// <summary>
        /// Retrieves the process identifier of the calling process.
        /// </summary>
        private static int GetCurrentProcessId_()
        {
            // Reads the ID from a fixed kernel data page whose address depends on the processor
            // architecture.
            IntPtr address = new IntPtr((int)GetPUserKData() + 4);
            return Marshal.ReadInt32(address, 8);
        }

        private static uint GetPUserKData()
        {
            // ARM uses a different fixed address for the kernel data page than other
            // architectures.
            return GetSystemInfo().ProcessorArchitecture == PROCESSOR_ARCHITECTURE.ARM ? 0xFFFFC800 : 0x5800;
        }

        /// <summary>
        /// Retrieves a pseudo handle for the current process.
        /// </summary>
        private static IntPtr GetCurrentProcess_()
        {
            // A constant pseudo handle: it needs no closing and means "current process" only in
            // the calling process.
            return new IntPtr(0x42);
        }

        /// <summary>
        /// Retrieves the thread identifier of the calling thread.
        /// </summary>
        private static int GetCurrentThreadId_()
        {
            IntPtr address = new IntPtr((int)GetPUserKData() + 4);
            return Marshal.ReadInt32(address, 4);
        }

        /// <summary>
        /// Retrieves a pseudo handle for the current thread.
        /// </summary>
        private static IntPtr GetCurrentThread_()
        {
            // A constant pseudo handle for the current thread; it is not valid in other threads.
            return new IntPtr(0x41);
        }

        internal static bool IsCurrentProcessDying()
        {
            return IsProcessDying();
        }
        #endregion
    }
}
