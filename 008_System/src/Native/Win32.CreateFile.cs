/*
 * Converts managed FileMode, FileAccess and FileShare values into the Win32 flags and opens files
 * through the native CreateFile_, returning a SafeHandle. Each public overload first rejects a
 * null, empty or IsValidFileName-failing name. It then forwards to one of two CreateFileImp
 * variants: one takes a raw security-attributes pointer, using IntPtr.Zero when none is given, and
 * the other takes a ref SECURITY_ATTRIBUTES. Both variants call CreateFile_ with no template
 * handle, pass the result through MustNotEqual, and wrap it with ownership in
 * FileHandleToSafeHandle. The overloads that take managed enums map them through the Cast helpers
 * before any native call is made.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Native
{
    public static partial class Win32
    {
        #region Cast

        /// <summary>
        /// This is the reverse of the FileAccess mapping below. A value with neither Read nor Write
        /// set returns FileAccess 0, which is not a named FileAccess member.
        /// </summary>
        private static FileAccess Cast(FILE_DESIRED_ACCESS value)
        {
            // Only the Read and Write bits are mapped. Any other access bits are dropped.
            FileAccess access = (FileAccess)0;
            // The mask test requires every bit of the Write flag to be present, so a value
            // carrying only part of that flag's bits grants no write access.
            if ((value & FILE_DESIRED_ACCESS.Write) == FILE_DESIRED_ACCESS.Write)
                access |= FileAccess.Write;
            if ((value & FILE_DESIRED_ACCESS.Read) == FILE_DESIRED_ACCESS.Read)
                access |= FileAccess.Read;
            return access;
        }

        /// <summary>
        /// Each FileAccess bit is tested on its own. ReadWrite (Read | Write) sets both native
        /// flags, and FileAccess 0 leaves the result at None.
        /// </summary>
        private static FILE_DESIRED_ACCESS Cast(FileAccess value)
        {
            FILE_DESIRED_ACCESS retVal = FILE_DESIRED_ACCESS.None;
            if ((value & FileAccess.Write) == FileAccess.Write)
                retVal |= FILE_DESIRED_ACCESS.Write;
            if ((value & FileAccess.Read) == FileAccess.Read)
                retVal |= FILE_DESIRED_ACCESS.Read;
            return retVal;
        }

        /// <summary>
        /// Only Read and Write sharing are mapped. Other FileShare bits such as Delete are dropped.
        /// </summary>
        private static FILE_SHARE Cast(FileShare value)
        {
            // Starting from NONE means FileShare.None yields a share mode of zero, so the file is
            // opened for exclusive use.
            FILE_SHARE retVal = FILE_SHARE.NONE;
            if ((value & FileShare.Write) == FileShare.Write)
                retVal |= FILE_SHARE.WRITE;
            if ((value & FileShare.Read) == FileShare.Read)
                retVal |= FILE_SHARE.READ;
            return retVal;
        }

        /// <summary>
        /// Append and OpenOrCreate both map to OPEN_ALWAYS, so this mapping cannot be inverted. An
        /// undefined mode such as (FileMode)0 reaches the default case and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static FILE_CREATE_DISPOSITION Cast(FileMode value)
        {
            switch (value)
            {
                // Append maps to OPEN_ALWAYS, so the file is created if it does not exist. The handle is not
                // positioned at the end here.
                case FileMode.Append: return FILE_CREATE_DISPOSITION.OPEN_ALWAYS;
                // CREATE_ALWAYS overwrites an existing file, which matches the truncating
                // behaviour of FileMode.Create.
                case FileMode.Create: return FILE_CREATE_DISPOSITION.CREATE_ALWAYS;
                case FileMode.CreateNew: return FILE_CREATE_DISPOSITION.CREATE_NEW;
                case FileMode.Open: return FILE_CREATE_DISPOSITION.OPEN_EXISTING;
                case FileMode.OpenOrCreate: return FILE_CREATE_DISPOSITION.OPEN_ALWAYS;
                // TRUNCATE_EXISTING fails when the file does not exist, and the native call also
                // requires write access for it.
                case FileMode.Truncate: return FILE_CREATE_DISPOSITION.TRUNCATE_EXISTING;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        #endregion

        #region CreateFile

        /// <summary>
        /// Wrapper around the unmanaged CreateFile function.
        /// </summary>
        public static SafeHandle CreateFile(String fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
        {
            if (fileName == null) throw new ArgumentNullException("fileName");
            if (fileName == String.Empty) throw new ArgumentException("Value is empty", "fileName");
            // These checks run before any native call so that a bad name fails with
            // ArgumentException instead of a Win32 error.
            if (!IsValidFileName(fileName)) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            //---
            return CreateFileImp(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes);
        }

        /// <summary>
        /// Wrapper around the unmanaged CreateFile function.
        /// </summary>
        public static SafeHandle CreateFile(String fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
        {
            // The same checks as the overload above are repeated here because this overload calls
            // CreateFileImp directly. Passing IntPtr.Zero as the security pointer gives default
            // security and a handle that cannot be inherited.
            if (fileName == null) throw new ArgumentNullException("fileName");
            if (fileName == String.Empty) throw new ArgumentException("Value is empty", "fileName");
            if (!IsValidFileName(fileName)) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            //---
            return CreateFileImp(fileName, desiredAccess, shareMode, IntPtr.Zero, creationDisposition, attributes);
        }

        /// <summary>
        /// Wrapper around the unmanaged CreateFile function.
        /// </summary>
        public static SafeHandle CreateFile(String fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
        {
            // The caller's struct is passed by reference through CreateFileImp to the native call.
            // It is not checked or filled in here.
            if (fileName == null) throw new ArgumentNullException("fileName");
            if (fileName == String.Empty) throw new ArgumentException("Value is empty", "fileName");
            if (!IsValidFileName(fileName)) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            //---
            return CreateFileImp(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes);
        }

        /// <summary>
        /// Wrapper around the unmanaged CreateFile function.
        /// </summary>
        public static SafeHandle CreateFile(String fileName, FileMode mode, FileAccess access, FileShare share)
        {
            // Delegates with NORMAL flags, so this path also gets the full name validation and the
            // Cast mappings of the next overload.
            return CreateFile(fileName, mode, access, share, FILE_FLAGS_AND_ATTRIBUTES.NORMAL);
        }

        /// <summary>
        /// Wrapper around the unmanaged CreateFile function.
        /// </summary>
        public static SafeHandle CreateFile(String fileName, FileMode mode, FileAccess access, FileShare share, FILE_FLAGS_AND_ATTRIBUTES fileFlags)
        {
            // http://www.microsoft.com/msj/archive/S3F1.aspx

            if (fileName == null) throw new ArgumentNullException("fileName");
            if (fileName == String.Empty) throw new ArgumentException("Value is empty", "fileName");
            if (!IsValidFileName(fileName)) throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            //---
            FILE_CREATE_DISPOSITION fileMode = Cast(mode);
            // With FileAccess 0, the native access mask is None, which opens the file without read
            // or write rights.
            FILE_DESIRED_ACCESS fileAccess = Cast(access);
            FILE_SHARE fileShare = Cast(share);
            //---
            return CreateFileImp(fileName, fileAccess, fileShare, IntPtr.Zero, fileMode, fileFlags);
        }

        #endregion

        #region CreateFileImp

        private static SafeHandle CreateFileImp(String fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
        {
            // CreateFile can fail with either zero or the invalid handle value, so both are
            // treated as failure.
            var theHandle = MustNotEqual(CreateFile_(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero), IntPtr.Zero, InvalidHandle);
            // ownsHandle is true, so disposing or finalizing the returned wrapper closes the
            // native handle. The caller is responsible for disposing it.
            return FileHandleToSafeHandle(theHandle, true, fileName, flagsAndAttributes);
        }

        /// <summary>
        /// Same as the IntPtr variant, but hands the caller's SECURITY_ATTRIBUTES by reference to
        /// the matching CreateFile_ overload.
        /// </summary>
        private static SafeHandle CreateFileImp(String fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
        {
            var theHandle = MustNotEqual(CreateFile_(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero), IntPtr.Zero, InvalidHandle);
            return FileHandleToSafeHandle(theHandle, true, fileName, flagsAndAttributes);
        }

        /// <summary>
        /// ownsHandle is passed straight to the chosen wrapper. fileName is kept only by the device
        /// wrapper, and the SafeFileHandle branch ignores it.
        /// </summary>
        private static SafeHandle FileHandleToSafeHandle(IntPtr hFile, Boolean ownsHandle, String fileName, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
        {
            SafeHandle retVal;
            // The DEVICE flag selects a device handle wrapper that also keeps the file name. Every
            // other combination becomes a SafeFileHandle.
            if ((flagsAndAttributes & FILE_FLAGS_AND_ATTRIBUTES.DEVICE) != 0)
            {
                retVal = new SafeDeviceFileHandle(fileName, hFile, ownsHandle);
            }
            else // regular file
            {
                retVal = new SafeFileHandle(hFile, ownsHandle);
            }
            return retVal;
        }



        #endregion
    }
}
