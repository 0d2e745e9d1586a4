using System.IO;
using System.Runtime;
using System.Runtime.Versioning;
using System.Security;

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Sets the volume label of a file system volume.
        /// </summary>
        /// <param name="drive">Drive path (for example: \NandFlash, \SD Memory Card).</param>
        /// <param name="volumeName">String to be set as the volume label.</param>
        /// <exception cref="Win32Exception">If SetVolumeLabel invocation fails.</exception>
        /// <remarks>
        /// File protocol is not supported with this method.
        /// </remarks>
        public static void SetVolumeLabel(string drive, string volumeName)
        {
            if (drive == null) throw new ArgumentNullException("drive");
            // An empty path is rejected here before the native call; volumeName is passed as it
            // is.
            if (drive == string.Empty) throw new ArgumentException("Value is empty", "drive");
            MustEqual(SetVolumeLabel_(drive, volumeName), true);
        }

        /// <summary>
        /// Gets the drive type.
        /// </summary>
        /// <param name="drive">
        /// A root path of a drive. A trailing backslash is required. 
        /// </param>
        /// <returns>A <see cref="DriveType"/> enum value.</returns>
        public static DriveType GetDriveType(string drive)
        {
            if (drive == null) throw new ArgumentNullException("drive");
            if (drive == string.Empty) throw new ArgumentException("Value is empty", "drive");

            // The path is passed through unchanged, so the trailing backslash is the caller's job.
            return GetDriveType_(drive);
        }
    }
}
