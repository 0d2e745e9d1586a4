using System;
using System.IO;

namespace System.Native
{
    partial class Win32
    {
        /// <summary>
        /// 	Sets a file's attributes.
        /// </summary>
        /// <param name="fileName">The name of the file whose attributes to set.</param>
        /// <param name="fileAttributes">The file attributes to set for the file.</param>
        /// <exception cref="System.ArgumentException">Invalid value specified.</exception>
        /// <exception cref="System.ArgumentNullException">value parameter is null.</exception>
        /// <exception cref="System.ComponentModel.Win32Exception">
        /// If function's value is null, the return value is zero and check Win32.GetLastError
        /// </exception>
        // ReSharper disable once InconsistentNaming
        public static void SetFileAttributes(string fileName, FileAttributes fileAttributes)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            // Empty is rejected separately so that the error message differs from that of an
            // invalid name.
            if (fileName == string.Empty)
                throw new ArgumentException("Value is empty", "fileName");
            if (!IsValidFileName(fileName))
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            // Calls the native overload; overload resolution picks that one because of its
            // differing parameter types.
            SetFileAttributes(fileName, fileAttributes).MustEqual<bool>(true);
        }
    }
}
