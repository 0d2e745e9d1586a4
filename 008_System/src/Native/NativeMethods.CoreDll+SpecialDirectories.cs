using System.Runtime;
using System.Runtime.Versioning;
using System.Security;

namespace System.Native
{
    /// <summary>
    /// FileSystem functions provided by CoreDll
    /// Documentation on MSDN: http://msdn.microsoft.com/en-us/library/aa926893.aspx
    /// Header files: Windows.h, Storemgr.h, Fsioctl.h, Ifsextn.h, altlibfuncs.h
    /// Library: coredll.lib, storemgr.lib
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// Gets information about the amount of space that is available on a disk volume.
        /// </summary>
        /// <param name="directoryName">directory on the disk to query.</param>
        /// <param name="freeBytesAvailable">receives the total number of free bytes on the disk that are available to the user associated with the calling thread.</param>
        /// <param name="totalNumberOfBytes">receives the total number of bytes on the disk.</param>
        /// <param name="totalNumberOfFreeBytes">receives the total number of free bytes on the disk.</param>
        public static void GetDiskFreeSpaceEx(string directoryName, out UInt64 freeBytesAvailable, out UInt64 totalNumberOfBytes,
            out UInt64 totalNumberOfFreeBytes)
        {
            // Throws on failure, so the out values are meaningful only when the call returns
            // normally.
            MustEqual(GetDiskFreeSpaceEx_(directoryName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes), true);
        }

        /// <summary>
        /// Gets information about the amount of space that is available on a disk volume.
        /// </summary>
        /// <param name="directoryName">directory on the disk to query.</param>
        /// <returns>Returns the total number of free bytes on the disk that are available to the user associated with the calling thread.</returns>
        public static UInt64 GetDiskFreeSpaceAvailable(string directoryName)
        {
            UInt64 freeBytesAvailable, totalNumberOfBytes, totalNumberOfFreeBytes;
            // Only the figure for the calling user is returned; free space may be smaller than the
            // volume total because of quotas.
            MustEqual(GetDiskFreeSpaceEx_(directoryName, out freeBytesAvailable, out totalNumberOfBytes, out totalNumberOfFreeBytes), true);
            return freeBytesAvailable;
        }
    }
}
