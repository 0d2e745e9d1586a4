using System.Runtime.InteropServices;
namespace System.Native {
    public static partial class Win32 {
        /// <summary>Cancels all pending I/O operations that were issued by the calling thread for the specified file handle.</summary>
        internal static void CancelIo(SafeHandle hFile) {
            // No null or validity check is made here, so a null handle throws
            // NullReferenceException.
            MustEqual(CancelIo(hFile.DangerousGetHandle()), true);
        }
        /// <summary>The CancelIoEx function attempts to cancel all pending I/O operations that were issued for the specified file handle, regardless of the thread that created the I/O operation.</summary>
        public static void CancelIoEx(IntPtr hFile, SafeHandle overlapped) {
            MustEqual(
                CancelIoEx(hFile, GetHandleOrZero(overlapped)),
                true);
        }

        /// <summary>The CancelIoEx function attempts to cancel all pending I/O operations that were issued for the specified file handle, regardless of the thread that created the I/O operation.</summary>
        /// <returns>
        /// <see langword="true"/> if the function succeeds; otherwise, false.</returns>
        public static Boolean CancelIoEx(SafeHandle hFile, SafeHandle overlapped) {
            if(null == hFile) {
                throw new ArgumentNullException("hFile");
            }
            if(hFile.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            return
                CancelIoEx(
                    GetHandleOrZero(hFile),
                    GetHandleOrZero(overlapped));
        }

        /// <summary>The CancelIoEx function attempts to cancel all pending I/O operations that were issued for the specified file handle, regardless of the thread that created the I/O operation.</summary>
        /// <returns>
        /// <see langword="true"/> if the function succeeds; otherwise, false.</returns>
        public static Boolean CancelIoEx(SafeHandle hFile, ref System.Threading.NativeOverlapped overlapped) {
            if(null == hFile) {
                throw new ArgumentNullException("hFile");
            }
            if(hFile.IsInvalid) {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            return CancelIoEx(GetHandleOrZero(hFile), ref overlapped);
        }
        /// <summary>Casts the specified FILE_DESIRED_ACCESS value to the corresponding System.IO.FileAccess value.</summary>
        /// <returns>The corresponding System.IO.FileAccess value.</returns>
        private static System.IO.FileAccess Cast(FILE_DESIRED_ACCESS value) {
            // Bits other than read and write are dropped, so an access value with neither maps to
            // zero.
            System.IO.FileAccess result = (System.IO.FileAccess)0;
            if((value & FILE_DESIRED_ACCESS.Write) == FILE_DESIRED_ACCESS.Write) {
                result |= System.IO.FileAccess.Write;
            }
            if((value & FILE_DESIRED_ACCESS.Read) == FILE_DESIRED_ACCESS.Read) {
                result |= System.IO.FileAccess.Read;
            }
            return result;
        }
        /// <summary>Casts the specified System.IO.FileAccess value to the corresponding FILE_DESIRED_ACCESS value.</summary>
        /// <returns>The corresponding FILE_DESIRED_ACCESS value.</returns>
        private static FILE_DESIRED_ACCESS Cast(System.IO.FileAccess value) {
            FILE_DESIRED_ACCESS result = FILE_DESIRED_ACCESS.None;
            if((value & System.IO.FileAccess.Write) == System.IO.FileAccess.Write) {
                result |= FILE_DESIRED_ACCESS.Write;
            }
            if((value & System.IO.FileAccess.Read) == System.IO.FileAccess.Read) {
                result |= FILE_DESIRED_ACCESS.Read;
            }
            return result;
        }
        /// <summary>Casts the specified System.IO.FileShare value to the corresponding FILE_SHARE value.</summary>
        /// <returns>The corresponding FILE_SHARE value.</returns>
        private static FILE_SHARE Cast(System.IO.FileShare value) {
            // FileShare.Inheritable has no counterpart here and is dropped.
            FILE_SHARE result = FILE_SHARE.NONE;
            if((value & System.IO.FileShare.Write) == System.IO.FileShare.Write) {
                result |= FILE_SHARE.WRITE;
            }
            if((value & System.IO.FileShare.Read) == System.IO.FileShare.Read) {
                result |= FILE_SHARE.READ;
            }
            if((value & System.IO.FileShare.Delete) == System.IO.FileShare.Delete) {
                result |= FILE_SHARE.DELETE;
            }
            return result;
        }
        /// <summary>Casts the specified System.IO.FileMode value to the corresponding FILE_CREATE_DISPOSITION value.</summary>
        /// <returns>The corresponding FILE_CREATE_DISPOSITION value.</returns>
        /// <exception cref="T:System.ArgumentOutOfRangeException" />
        private static FILE_CREATE_DISPOSITION Cast(System.IO.FileMode value) {
            FILE_CREATE_DISPOSITION result;
            switch(value) {
                // Append is mapped to opening the file, created if it does not exist; the FileMode
                // overload of CreateFile then seeks to the end.
                case System.IO.FileMode.Append:// CreateFile on Windows doesn't support Append, but it can be emulated by specifying OpenOrCreate and then seeking to the end
                    result = FILE_CREATE_DISPOSITION.OPEN_ALWAYS;
                    break;
                case System.IO.FileMode.Create:
                    result = FILE_CREATE_DISPOSITION.CREATE_ALWAYS;
                    break;
                case System.IO.FileMode.CreateNew:
                    result = FILE_CREATE_DISPOSITION.CREATE_NEW;
                    break;
                case System.IO.FileMode.Open:
                    result = FILE_CREATE_DISPOSITION.OPEN_EXISTING;
                    break;
                case System.IO.FileMode.OpenOrCreate:
                    result = FILE_CREATE_DISPOSITION.OPEN_ALWAYS;
                    break;
                case System.IO.FileMode.Truncate:
                    result = FILE_CREATE_DISPOSITION.TRUNCATE_EXISTING;
                    break;
                default:
                    // Undefined FileMode values are rejected rather than passed to the system.
                    throw new ArgumentOutOfRangeException("value");
            }
            return result;
        }

        public static SafeHandle CreateFile(
            String fileName,
            FILE_DESIRED_ACCESS desiredAccess,
            FILE_SHARE shareMode,
            IntPtr securityAttributes,
            FILE_CREATE_DISPOSITION creationDisposition,
            FILE_FLAGS_AND_ATTRIBUTES attributes) {
            if(null == fileName) {
                throw new ArgumentNullException("fileName");
            }
            if(fileName == String.Empty) {
                throw new ArgumentException("Value is empty", "fileName");
            }
            // The file name is validated before any handle is created, so a bad name never reaches
            // the system.
            if(!IsValidFileName(fileName)) {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            }
            return
                CreateFileImp(
                    fileName,
                    desiredAccess,
                    shareMode,
                    securityAttributes,
                    creationDisposition,
                    attributes);
        }
        public static SafeHandle CreateFile(
            String fileName,
            FILE_DESIRED_ACCESS desiredAccess,
            FILE_SHARE shareMode,
            FILE_CREATE_DISPOSITION creationDisposition,
            FILE_FLAGS_AND_ATTRIBUTES attributes) {
            if(null == fileName) {
                throw new ArgumentNullException("fileName");
            }
            if(fileName == String.Empty) {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if(!IsValidFileName(fileName)) {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            }
            return
                CreateFileImp(
                    fileName,
                    desiredAccess,
                    shareMode,
                    IntPtr.Zero,
                    creationDisposition,
                    attributes);
        }

        public static SafeHandle CreateFile(
            String fileName,
            FILE_DESIRED_ACCESS desiredAccess,
            FILE_SHARE shareMode,
            ref SECURITY_ATTRIBUTES securityAttributes,
            FILE_CREATE_DISPOSITION creationDisposition,
            FILE_FLAGS_AND_ATTRIBUTES attributes) {
            if(null == fileName) {
                throw new ArgumentNullException("fileName");
            }
            if(fileName == String.Empty) {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if(!IsValidFileName(fileName)) {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            }
            return
                CreateFileImp(
                    fileName,
                    desiredAccess,
                    shareMode,
                    ref securityAttributes,
                    creationDisposition,
                    attributes);
        }
        public static SafeHandle CreateFile(
            String fileName,
            System.IO.FileMode mode,
            System.IO.FileAccess access,
            System.IO.FileShare share) {
            // Defaults to normal attributes with no extra flags.
            return CreateFile(fileName, mode, access, share, FILE_FLAGS_AND_ATTRIBUTES.NORMAL);
        }
        public static SafeHandle CreateFile(
            String fileName,
            System.IO.FileMode mode,
            System.IO.FileAccess access,
            System.IO.FileShare share,
            FILE_FLAGS_AND_ATTRIBUTES fileFlags) {
            if(null == fileName) {
                throw new ArgumentNullException("fileName");
            }
            if(fileName == String.Empty) {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if(!IsValidFileName(fileName)) {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            }
            // All three conversions run before the file is opened, so an unknown FileMode throws
            // without touching the file.
            var dForm = Cast(mode);
            var dAccess = Cast(access);
            var dShare = Cast(share);
            var handle =
                CreateFileImp(
                    fileName,
                    dAccess,
                    dShare,
                    IntPtr.Zero,
                    dForm,
                    fileFlags);
            if(mode == System.IO.FileMode.Append) {
                SetFilePointerEx(handle, 0, System.IO.SeekOrigin.End);
            }
            return handle;
        }
    }
}
