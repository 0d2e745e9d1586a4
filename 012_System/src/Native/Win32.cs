using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Native
{
	/// <summary>
	/// Represents the Win32 API for native interop.
	/// </summary>
	public static partial class Win32
	{
		/// <summary>
		/// Creates the file imp.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="desiredAccess">The desired access.</param>
		/// <param name="shareMode">The share mode.</param>
		/// <param name="securityAttributes">A <see cref="System.Native.SECURITY_ATTRIBUTES"/> structure that determines whether or not the returned handle can be inherited by child processes.</param>
		/// <param name="creationDisposition">The creation disposition.</param>
		/// <param name="flagsAndAttributes">The flags and attributes.</param>
		/// <returns></returns>
		private static SafeHandle CreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
		{
			// An all-ones (-1) handle is treated as failure here.
			var result = MustNotEqual(CreateFile_(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero)
				, new IntPtr(-1));

			// The returned SafeHandle owns the native handle and closes it when disposed.
			return FileHandleToSafeHandle(result, true, fileName, flagsAndAttributes);
		}

		/// <summary>
		/// Creates a file or directory.
		/// </summary>
		/// <param name="fileName">Name of the file or directory to be created.</param>
		/// <param name="desiredAccess">The requested access to the file or device.</param>
		/// <param name="shareMode">The requested sharing mode of the file or device.</param>
        /// <param name="securityAttributes">A pointer to a <see cref="System.Native.SECURITY_ATTRIBUTES"/> structure that determines whether or not the returned handle can be inherited by child processes.</param>
		/// <param name="creationDisposition">An action to take on a file or device that exists or does not exis.</param>
		/// <param name="attributes">The file or device attributes and flags.</param>
		/// <returns>
		/// Returns a valid <see cref="SafeHandle"/>.
		/// </returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
        public static SafeHandle CreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			return CreateFileImp(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes);
		}

		/// <summary>
		/// Creates a file or directory.
		/// </summary>
		/// <param name="fileName">Name of the file or directory to be created.</param>
		/// <param name="desiredAccess">The requested access to the file or device.</param>
		/// <param name="shareMode">The requested sharing mode of the file or device.</param>
		/// <param name="creationDisposition">An action to take on a file or device that exists or does not exis.</param>
		/// <param name="attributes">The file or device attributes and flags.</param>
		/// <returns>
		/// Returns a valid <see cref="SafeHandle"/>.
		/// </returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
        public static SafeHandle CreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			return CreateFileImp(fileName, desiredAccess, shareMode, IntPtr.Zero, creationDisposition, attributes);
		}

		/// <summary>
		/// Creates a file or directory.
		/// </summary>
		/// <param name="fileName">Name of the file or directory to be created.</param>
		/// <param name="desiredAccess">The requested access to the file or device.</param>
		/// <param name="shareMode">The requested sharing mode of the file or device.</param>
        /// <param name="securityAttributes">A pointer to a <see cref="System.Native.SECURITY_ATTRIBUTES"/> structure that determines whether or not the returned handle can be inherited by child processes.</param>
		/// <param name="creationDisposition">An action to take on a file or device that exists or does not exis.</param>
		/// <param name="attributes">The file or device attributes and flags.</param>
		/// <returns>
		/// Returns a valid <see cref="SafeHandle"/>.
		/// </returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
        public static SafeHandle CreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			return CreateFileImp(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes);
		}

		/// <summary>
		/// Casts the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		private static FileAccess Cast(FILE_DESIRED_ACCESS value)
		{
			// Only the Read and Write bits are carried across; any other access bits are dropped.
			var result = (FileAccess)0;
			if ((value & FILE_DESIRED_ACCESS.Write) == FILE_DESIRED_ACCESS.Write)
				result |= FileAccess.Write;
			if ((value & FILE_DESIRED_ACCESS.Read) == FILE_DESIRED_ACCESS.Read)
				result |= FileAccess.Read;
			return result;
		}

		/// <summary>
		/// Casts the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		private static FILE_DESIRED_ACCESS Cast(FileAccess value)
		{
			var result = FILE_DESIRED_ACCESS.None;
			if ((value & FileAccess.Write) == FileAccess.Write)
				result |= FILE_DESIRED_ACCESS.Write;
			if ((value & FileAccess.Read) == FileAccess.Read)
				result |= FILE_DESIRED_ACCESS.Read;
			return result;
		}

		/// <summary>
		/// Casts the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		private static FILE_SHARE Cast(FileShare value)
		{
			// Only the Read, Write and Delete bits are mapped. Other FileShare bits, such as
			// Inheritable, are dropped.
			var result = FILE_SHARE.NONE;
			if ((value & FileShare.Write) == FileShare.Write)
				result |= FILE_SHARE.WRITE;
			if ((value & FileShare.Read) == FileShare.Read)
				result |= FILE_SHARE.READ;
			if ((value & FileShare.Delete) == FileShare.Delete)
				result |= FILE_SHARE.DELETE;
			return result;
		}

		/// <summary>
		/// Casts the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		private static FILE_CREATE_DISPOSITION Cast(FileMode value)
		{
			switch (value)
			{
				// Append maps to OPEN_ALWAYS, so the file is created if it does not exist. The
				// position is not moved to the end here.
				case FileMode.Append: return FILE_CREATE_DISPOSITION.OPEN_ALWAYS;
				case FileMode.Create: return FILE_CREATE_DISPOSITION.CREATE_ALWAYS;
				case FileMode.CreateNew: return FILE_CREATE_DISPOSITION.CREATE_NEW;
				case FileMode.Open: return FILE_CREATE_DISPOSITION.OPEN_EXISTING;
				case FileMode.OpenOrCreate: return FILE_CREATE_DISPOSITION.OPEN_ALWAYS;
				case FileMode.Truncate: return FILE_CREATE_DISPOSITION.TRUNCATE_EXISTING;
				// Any FileMode value outside the six named ones is rejected.
				default: throw new ArgumentOutOfRangeException("value");
			}
		}

		/// <summary>
		/// Creates the file.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="mode">The mode.</param>
		/// <param name="access">The access.</param>
		/// <param name="share">The share.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
        public static SafeHandle CreateFile(string fileName, FileMode mode, FileAccess access, FileShare share)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			var dispositiion = Cast(mode);
			var desiredAccess = Cast(access);
            var shareMode = Cast(share);
            // The .NET-style overload always uses NORMAL attributes and passes no security
            // attributes.
            return CreateFileImp(fileName, desiredAccess, shareMode, IntPtr.Zero, dispositiion, FILE_FLAGS_AND_ATTRIBUTES.NORMAL);
		}

		/// <summary>
		/// Files the handle to safe handle.
		/// </summary>
		/// <param name="hFile">The h file.</param>
		/// <param name="ownsHandle">if set to <c>true</c> [owns handle].</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="flagsAndAttributes">The flags and attributes.</param>
		/// <returns></returns>
		private static SafeHandle FileHandleToSafeHandle(IntPtr hFile, bool ownsHandle, string fileName, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
		{
			SafeHandle result;
			// With the DEVICE flag the handle is wrapped in SafeDeviceFileHandle, which also keeps
			// the file name. All other handles get a plain SafeFileHandle.
			if ((flagsAndAttributes & FILE_FLAGS_AND_ATTRIBUTES.DEVICE) != 0)
			{
				result = new SafeDeviceFileHandle(fileName, hFile, ownsHandle);
			}
			else
			{
				result = new Microsoft.Win32.SafeHandles.SafeFileHandle(hFile, ownsHandle);
			}
			return result;
		}


		/// <summary>
		/// Retrieves the first file name in a directory that matches the specified name by using a Win32 function to retrieve the information.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="data">The data.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
		public static SafeHandle FindFirstFile(string fileName, ref FIND_DATA data)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			var result = FindFirstFile_(fileName, ref data);
			// A return of -1 is the invalid handle. Only error 2 is let through, so a search that
			// finds nothing gives back an invalid SafeFindHandle instead of throwing. Callers must
			// check IsInvalid before calling FindNextFile, which rejects invalid handles.
			if (result == new IntPtr(-1) && Marshal.GetLastWin32Error() != 2)
			{
				// 2 means file not found; so ignore that result.
				throw new System.ComponentModel.Win32Exception();
			}
			return new SafeFindHandle(result, true);
		}

		/// <summary>
		/// Continues a file search from a previous call to the <see cref="FindFirstFile(string, ref FIND_DATA)"/> or <see cref="Native.Win32.FindNextFile(SafeHandle, out FIND_DATA)"/> functions.
		/// </summary>
		/// <param name="hFindFile">The h find file.</param>
		/// <param name="findFileData">The find file data.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static bool FindNextFile(SafeHandle hFindFile, out FIND_DATA findFileData)
		{
            if (hFindFile == null)
            {
                throw new ArgumentNullException("hFindFile");
            }
            if (hFindFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFindFile");
            }
			// GetHandleOrZero is called only after the handle has passed the null and invalid
			// checks.
			return FindNextFile(GetHandleOrZero(hFindFile), out findFileData);
		}

	    /// <summary>
		/// Flushes the buffers of a specified file and causes all buffered data to be written to the file.
		/// </summary>
		/// <param name="hFile">A <see cref="SafeHandle"/> to an open file.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static void FlushFileBuffers(SafeHandle hFile)
		{
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            MustEqual(FlushFileBuffers(GetHandleOrZero(hFile)), true);
		}

		/// <summary>
		/// Returns the appropriate <see cref="System.IO.FileAttributes"/> for the file or directory.
		/// </summary>
		/// <param name="fileName">The file or directory.</param>
		/// <returns>Returns the appropriate <see cref="System.IO.FileAttributes"/> for the file or directory.</returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
		public static FileAttributes GetFileAttributes(string fileName)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			// An all-ones return is the failure value and throws. Any other value is cast straight
			// to FileAttributes, so the attribute bits are assumed to share their values.
			return (FileAttributes)MustNotEqual(GetFileAttributes_(fileName), (FILE_ATTRIBUTE)uint.MaxValue);
		}

		/// <summary>
		/// Retrieves file system attributes for a specified name.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="infoLevelId">The information level identifier.</param>
		/// <returns></returns>
		/// <exception cref="System.ComponentModel.Win32Exception">Thrown if the platform invoke calls return null (indicating an error).</exception>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
		public static WIN32_FILE_ATTRIBUTE_DATA GetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS infoLevelId)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }

// ReSharper disable RedundantAssignment
		    WIN32_FILE_ATTRIBUTE_DATA data;
// ReSharper restore RedundantAssignment
		    MustEqual(GetFileAttributesEx(fileName, infoLevelId, out data), true);
			return data;
		}

		public static WIN32_FILE_ATTRIBUTE_DATA GetFileAttributesEx(string fileName)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
			// The Standard info level fills WIN32_FILE_ATTRIBUTE_DATA.
			return GetFileAttributesEx(fileName, GET_FILEEX_INFO_LEVELS.Standard);
		}

		/// <summary>
		/// Retrieves the size of the specified file, in bytes.
		/// </summary>
		/// <param name="hFile">Safe handle to an open file.</param>
		/// <returns>Returns size of the specified file.</returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static ulong GetFileSize(SafeHandle hFile)
		{
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            uint high = 0;
            var low = GetFileSize(hFile.DangerousGetHandle(), ref high);
            // Failure can only be told apart here when low is all ones and high is zero; a real
            // size whose low part is all ones has a nonzero high part. MAKEQWORD joins the two
            // halves, e.g. high 1 and low 0 give 4294967296.
            if (low == uint.MaxValue && high == 0U)
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return MAKEQWORD(low, high);
		}

        /// <summary>
        /// Retrieves the long path associated with the specified path.
        /// </summary>
        /// <param name="path">Specifies path.</param>
        /// <returns>Returns the long path.</returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the path is empty.</exception>
        public static string GetLongPathName(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            if (path == string.Empty)
            {
                throw new ArgumentException("Value is empty", "path");
            }
            // The first call with no buffer returns the length needed, including the terminator.
            // The second call fills a builder of that capacity. A result of 0 means failure in
            // either call.
            var length = MustBeGreaterThan(GetLongPathName(path, null, 0), 0);
            // The builder capacity comes from the first call, so if the path changes between the
            // two calls the second result can differ.
            var builder = new System.Text.StringBuilder(length);
            MustBeGreaterThan(GetLongPathName(path, builder, length), 0);
            return builder.ToString();
        }

		/// <summary>
		/// Checks if the given file name is valid.
		/// </summary>
        /// <param name="fileName">Name of the file to check for validity.</param>
		/// <returns>
		/// Returns "<c>true</c>" if the file name is valid; else "<c>false</c>".
		/// </returns>
		private static bool IsValidFileName(string fileName)
		{
			// Only characters from Path.GetInvalidPathChars are rejected here. Wildcards such as
			// '*' are not in that set, so search patterns still pass.
			return fileName.IndexOfAny(Path.GetInvalidPathChars()) == -1;
		}

		/// <summary>
		/// Reads data from the specified file.
		/// </summary>
		/// <param name="hFile">Safe handle to the device (that's what all supported file systems return for their <see cref="Microsoft.Win32.SafeHandles" /> safe create handle functions).</param>
		/// <param name="buffer">Target buffer.</param>
		/// <param name="numberOfBytesToRead">Number of bytes to read from file</param>
		/// <param name="numberOfBytesRead">Number of bytes read.</param>
		/// <returns>Returns "<c>true</c>" if reading the requested number of bytes completes successfully; else "<c>false</c>".</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static bool ReadFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToRead, out uint numberOfBytesRead)
		{
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            // Reads are synchronous, with no OVERLAPPED structure. Nothing checks that
            // numberOfBytesToRead fits within buffer.Length.
            return ReadFile(hFile.DangerousGetHandle(), buffer, numberOfBytesToRead, out numberOfBytesRead, IntPtr.Zero);
		}

        /// <summary>
        /// Reads data from the specified file.
        /// </summary>
        /// <param name="hFile">Safe handle to the device (that's what all supported file systems return for their <see cref="Microsoft.Win32.SafeHandles" /> safe create handle functions).</param>
        /// <param name="buffer">Target buffer.</param>
        /// <param name="numberOfBytesToRead">Number of bytes to read from file</param>
        /// <returns>Bytes read.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
        public static uint ReadFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToRead)
        {
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

// ReSharper disable RedundantAssignment
		    uint numberOfBytesRead;
// ReSharper restore RedundantAssignment
		    MustEqual(ReadFile(hFile.DangerousGetHandle(), buffer, numberOfBytesToRead, out numberOfBytesRead, IntPtr.Zero), true);
		    return numberOfBytesRead;
        }

		/// <summary>
        /// Retrieves file system attributes for a specified file or directory.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="fileInfoLevel">The file information level.</param>
		/// <param name="result">The result.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if file name invalid or empty.</exception>
		public static bool TryGetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS fileInfoLevel, out WIN32_FILE_ATTRIBUTE_DATA result)
		{
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            if (!IsValidFileName(fileName))
            {
                throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName");
            }
            // Unlike GetFileAttributesEx, a failed native call gives false here instead of
            // throwing. Argument checks still throw.
            return GetFileAttributesEx(fileName, fileInfoLevel, out result);
		}

	    /// <summary>
		/// Writes data to the specified file.
		/// </summary>
		/// <param name="hFile">Safe handle to the device (that's what all supported file systems return for their <see cref="Microsoft.Win32.SafeHandles" /> safe create handle functions).</param>
		/// <param name="buffer">Source buffer.</param>
		/// <param name="numberOfBytesToWrite">Number of bytes to write to the file.</param>
		/// <returns>Number of bytes written.</returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static uint WriteFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToWrite)
		{
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

// ReSharper disable RedundantAssignment
		    uint numberOfBytesWritten;
// ReSharper restore RedundantAssignment
		    MustEqual(WriteFile(hFile.DangerousGetHandle(), buffer, numberOfBytesToWrite, out numberOfBytesWritten, IntPtr.Zero), true);
			return numberOfBytesWritten;
		}


		/// <summary>
		/// Writes data to the specified file or input/output (I/O) device.
		/// </summary>
		/// <param name="hFile">Safe handle to a file or a I/O device.</param>
		/// <param name="buffer">Source buffer.</param>
		/// <param name="numberOfBytesToWrite">Number of bytes to write to the file.</param>
		/// <param name="numberOfBytesWritten">Number of bytes written.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static bool WriteFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten)
		{
            if (hFile == null)
            {
                throw new ArgumentNullException("hFile");
            }
            if (hFile.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFile");
            }
            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
			// Nothing checks that numberOfBytesToWrite fits within buffer.Length.
			return WriteFile(hFile.DangerousGetHandle(), buffer, numberOfBytesToWrite, out numberOfBytesWritten, IntPtr.Zero);
		}

		/// <summary>
		/// Starts a service search by calling <see cref="System.Native.Win32.WSALookupServiceBegin(ref WSAQUERYSET, LUP)" />
		/// </summary>
		/// <param name="querySet">The <see cref="WSAQUERYSET" /> for the service.</param>
		/// <param name="flags">The flags.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
		internal static SafeWSALookupHandle WSALookupServiceBegin(SafeHandle querySet, LUP flags)
		{
            if (querySet == null)
            {
                throw new ArgumentNullException("querySet");
            }
			IntPtr handle;
			// The query set is read straight from the SafeHandle's pointer, so that memory must
			// hold a WSAQUERYSET for the duration of the call.
			MustEqual(WSALookupServiceBegin(querySet.DangerousGetHandle(), flags, out handle), WSA_ERROR.SUCCESS);
			return new SafeWSALookupHandle(handle, true);
		}

		/// <summary>
		/// Starts a service search. The caller must specify the search parameters such as the service class type and the service instance name in a WSAQUERYSET structure and specify any optional flags.
		/// </summary>
		/// <param name="querySet"> A reference to a <see cref="WSAQUERYSET"/> struct that specifies the service instance for which a client is searching.</param>
		/// <param name="flags"> The range of service instance information the client may retrieve. Note that for all cases, data is returned in the <see cref="WSAQUERYSET"/> structure specified by the lpRecord buffer.</param>
		/// <returns>A <see cref="SafeHandle"/>. Once finished the handle should be released.</returns>
		internal static SafeWSALookupHandle WSALookupServiceBegin(ref WSAQUERYSET querySet, LUP flags)
		{
			IntPtr handle;
			MustEqual(WSALookupServiceBegin(ref querySet, flags, out handle), WSA_ERROR.SUCCESS);
			return new SafeWSALookupHandle(handle, true);
		}

		/// <summary>
		/// Continues a service search that was begun by <see cref="System.Native.Win32.WSALookupServiceBegin(System.IntPtr, System.Native.LUP)" />.
		/// </summary>
		/// <param name="hLookup">The h lookup.</param>
		/// <param name="flags">The flags.</param>
		/// <param name="bufferLength">Length of the buffer.</param>
		/// <param name="buffer">The buffer.</param>
		/// <returns><c>true</c> if succeeded otherwise <c>false</c>.</returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
		internal static bool WSALookupServiceNext(SafeHandle hLookup, LUP flags, ref int bufferLength, SafeHandle buffer)
		{
            if (hLookup == null)
            {
                throw new ArgumentNullException("hLookup");
            }
			// NO_MORE is accepted along with SUCCESS, so the end of the result set gives false
			// instead of an exception. Any other error code throws.
			var error = MustEqual(WSALookupServiceNext(hLookup.DangerousGetHandle(), flags, ref bufferLength, buffer.DangerousGetHandle()), WSA_ERROR.SUCCESS, WSA_ERROR.NO_MORE);
			return error == WSA_ERROR.SUCCESS;
		}

		/// <summary>
		/// Registers or deregisters a service instance within one or all name spaces.
		/// </summary>
		/// <param name="regInfo">The registration information.</param>
		/// <param name="essOperation">The function operation for which the service instance is registered.</param>
		/// <param name="controlFlags">The controls the registration or deregistration of the service instance within a given name space.</param>
		internal static void WSASetService(ref WSAQUERYSET regInfo, WSAESETSERVICEOP essOperation, WSAESETSERVICEOP_FLAGS controlFlags)
		{
			MustEqual(WSASetService_(ref regInfo, essOperation, controlFlags), WSA_ERROR.SUCCESS);
		}

		/// <summary>
		/// Abort an in-progress print job.
		/// </summary>
		/// <param name="hPrinter">The print handle.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static void AbortPriner(SafeHandle hPrinter)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			MustEqual(AbortPrinter(hPrinter.DangerousGetHandle()), true);
		}

        /// <summary>
        /// Defines or replaces a user form with the given name and size on the named printer, then
        /// makes it the printer's default form. The name must not be null or empty.
        /// </summary>
        public static void AddCustomPaperSize(string printerName, string paperName, System.Drawing.SizeF size, System.Drawing.GraphicsUnit unit)
        {
            if (printerName == null)
            {
                throw new ArgumentNullException("printerName");
            }
            if (printerName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "printerName");
            }
            if (paperName == null)
            {
                throw new ArgumentNullException("paperName");
            }
            if (paperName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "paperName");
            }
            var prindExtra = new PRINTER_DEFAULTS
            {
                DataType = null,
                DevMode = IntPtr.Zero,
                DesiredAccess = PRINTER_ACCESS.ADMINISTER | PRINTER_ACCESS.USE
            };

            IntPtr printerHandle;
            // OpenPrinter asks for ADMINISTER as well as USE, because adding and deleting forms
            // and setting printer defaults need administer rights. The handle is wrapped right
            // away so it is closed on every exit path.
            MustEqual(OpenPrinter(printerName, out printerHandle, ref prindExtra), true);
            using (var hPrinter = new SafePrinterHandle(printerHandle, true))
            {
                // The form is deleted before it is added, so calling this again with the same
                // paper name replaces the earlier size. The result of the delete call is ignored,
                // so a name that does not exist yet is not an error.
                DeleteForm(hPrinter.DangerousGetHandle(), paperName);
                var myPaper = CreatePrintForm(paperName, size, unit, FORM.USER);
                AddForm(hPrinter, ref myPaper);
        
                var extraSize = GetDocumentPropertiesSize(IntPtr.Zero, hPrinter, printerName);
                // The DEVMODE buffer gets 100 bytes on top of the size the driver reports, as
                // slack for driver-specific data.
                using (var pDevMode = AllocImpl(extraSize + 100, MemoryAllocationType.CoMemTask))
                {
                    // With OUT_BUFFER the driver fills pDevMode with its current settings; a
                    // negative return is treated as failure.
                    MustBeGreaterThan(DocumentProperties(IntPtr.Zero, hPrinter, printerName, pDevMode, null, DM_MODE.OUT_BUFFER), -1);
           
                    var devmode = PtrToStruct<DEVMODE>(pDevMode);
                        // Fields is set to FORMNAME alone, so only the form name is marked as
                        // changed in this DEVMODE.
                        devmode.Fields = DM_Fields.FORMNAME;
                        devmode.FormName = paperName;
                        // The edited structure has to be copied back into unmanaged memory,
                        // because the driver and SetPrinter read the buffer and not the managed
                        // copy.
                        StructToPtr(devmode, pDevMode, true);
            
                    // This second call passes no buffers, so the edited DEVMODE in pDevMode is not
                    // handed to it; only the return code is checked.
                    MustBeGreaterThan(DocumentProperties(IntPtr.Zero, hPrinter, printerName, null, null, DM_MODE.OUT_BUFFER | DM_MODE.IN_BUFFER), -1);
            
                    int bytesNeeded;
                    // The first GetPrinter call only asks for the size of PRINTER_INFO_9.
                    // Its return value is ignored, because the size query answers false with an
                    // insufficient-buffer error.
                    GetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, null, 0, out bytesNeeded);
                    using (var pPrinterInfo = AllocImpl(bytesNeeded + 100, MemoryAllocationType.CoMemTask))
                    {
                        // bytesNeeded is used as both the buffer length and the out value, so
                        // after this call it holds the size the spooler reports.
                        MustEqual(GetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, pPrinterInfo, bytesNeeded, out bytesNeeded), true);
                        var intop = PtrToStruct<PRINTER_INFO_9>(pPrinterInfo);
                            // PRINTER_INFO_9 is pointed at the DEVMODE buffer, so pDevMode must
                            // stay allocated until SetPrinter returns. That is why the using
                            // blocks are nested this way.
                            intop.DevMode = pDevMode.DangerousGetHandle();
                            StructToPtr(intop, pPrinterInfo, true);

                        // The return value of SetPrinter is not checked, so a failure here does
                        // not raise an exception.
                        SetPrinter(hPrinter, PRINTER_INFO_LEVEL.PRINTER_INFO_9, pPrinterInfo, PRINTER_CONTROL.NA);
                    }
                }
                // Settings changes are broadcast so other applications reload printer settings;
                // the one-second timeout keeps a hung window from blocking this method.
                SendBroadcastMessageTimeout(WM.WININICHANGE, SMTO.NORMAL, TimeSpan.FromSeconds(1d));
            }
        }

        public static void AddCustomPaperSizeToDefaultPrinter(string paperName, System.Drawing.SizeF size, System.Drawing.GraphicsUnit unit)
        {
            if (paperName == null)
            {
                throw new ArgumentNullException("paperName");
            }
            if (paperName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "paperName");
            }
            using (var pDoc = new System.Drawing.Printing.PrintDocument())
            {
                // The default printer name is read from a fresh PrintDocument's settings. The
                // document is disposed once the name has been passed on.
                AddCustomPaperSize(pDoc.PrinterSettings.PrinterName, paperName, size, unit);
            }
        }

        /// <summary>
        /// Adds a new form to the list of forms supported by the spooler.
        /// </summary>
		/// <param name="hPrinter">The print handle.</param>
        /// <param name="form">New paper size.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
        public static void AddForm(SafeHandle hPrinter, ref FORM_INFO_1 form)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
            MustEqual(AddForm(hPrinter, FORM_INFO_LEVEL.FORM_INFO_1, ref form), true);
        }

        /// <summary>
        /// Adds a new form to the list of forms supported by the spooler.
        /// </summary>
		/// <param name="hPrinter">The print handle.</param>
        /// <param name="form">New paper size.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
        public static void AddForm(SafeHandle hPrinter, ref FORM_INFO_2 form)
        {
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
            MustEqual(AddForm(hPrinter, FORM_INFO_LEVEL.FORM_INFO_2, ref form), true);
        }

        /// <summary>
        /// Adds a new print job to the queue of print jobs waiting to be scheduled.
		/// </summary>
		/// <param name="hPrinter">Safe handle to printer object.</param>
		/// <param name="level">Specifies information on adding print jobs.</param>
		/// <param name="hBuffer">Buffer where information about adding print job is stored (See <see cref="ADD_JOB_INFO_1" />).</param>
		/// <param name="bufferSize">The number of bytes of data stored in the pData buffer.</param>
		/// <param name="sizeNeeded">Bytes, if successful, returned by the print provider.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if one or more handles are invalid.</exception>
		public static void AddJob(SafeHandle hPrinter, JOB_INFO_LEVEL level, SafeHandle hBuffer, uint bufferSize, out uint sizeNeeded)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
            if (hBuffer == null)
            {
                throw new ArgumentNullException("hBuffer");
            }
            if (hBuffer.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hBuffer");
            }
			// A null or invalid buffer handle is rejected before the call, so GetHandleOrZero
			// always sees a valid handle here.
			MustEqual(AddJob(hPrinter.DangerousGetHandle(), level, GetHandleOrZero(hBuffer), bufferSize, out sizeNeeded), true);
		}
		

		/// <summary>
		/// Closes the specified spool file handle.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="hSpoolFile">The h spool file.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static void CloseSpoolFileHandle(SafeHandle hPrinter, IntPtr hSpoolFile)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			MustEqual(CloseSpoolFileHandle(hPrinter.DangerousGetHandle(), hSpoolFile), true);
		}

		/// <summary>
		/// Writes spool data to a file.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="hSpoolFile"> Reference to spool file handle returned by <see cref="StartSpoolWriteFile" />.</param>
		/// <param name="commit">Specifies whether the spool data has been committed. Use the following value: <c>0x00000002</c> - Spool data is committed.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static void CommitSpoolData(SafeHandle hPrinter, ref IntPtr hSpoolFile, uint commit)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			// An invalid handle of -1 is treated as failure. On success the caller's handle is
			// replaced with the new one, so the old value must not be used after this call.
			var newHandle = MustNotEqual(CommitSpoolData(hPrinter.DangerousGetHandle(), hSpoolFile, commit), new IntPtr(-1));
			hSpoolFile = newHandle;
		}


		/// <summary>
		/// Creates the print form.
		/// </summary>
		/// <param name="formName">Name of the form.</param>
		/// <param name="size">The size.</param>
		/// <param name="unit">The unit.</param>
		/// <param name="flags">The flags.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if one or more arguments are empty.</exception>
		public static FORM_INFO_1 CreatePrintForm(string formName, System.Drawing.SizeF size, System.Drawing.GraphicsUnit unit, FORM flags)
		{
            if (formName == null)
            {
                throw new ArgumentNullException("formName");
            }
            if (formName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "formName");
            }
			// The size is first brought into millimetres whatever unit the caller used, so inches
			// and points end up on the same scale.
			var sizeInMM = System.Drawing.GraphicsUnitConverter.Convert(size, unit, System.Drawing.GraphicsUnit.Millimeter);
			// Multiplying by 1000 turns millimetres into thousandths of a millimetre; e.g. 210 mm
			// wide gives 210000. The cast to int drops any fraction below one thousandth.
			var sizeInMM2 = new System.Drawing.SizeF(sizeInMM.Width * 1000, sizeInMM.Height * 1000);
			return new FORM_INFO_1
			{
				Flags = flags
				,
				Name = formName
				,
				Size = new SIZE((int)sizeInMM2.Width, (int)sizeInMM2.Height)
				,
				ImageableArea = new RECT(0, 0, (int)sizeInMM2.Width, (int)sizeInMM2.Height)
			};
		}

		/// <summary>
		/// Deletes the form.
		/// </summary>
		/// <param name="hPrinter">The print handle.</param>
		/// <param name="name">The form name.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid or one or more arguments are empty.</exception>
		public static void DeleteForm(SafeHandle hPrinter, string name)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name == string.Empty)
            {
                throw new ArgumentException("Value is empty", "name");
            }
			MustEqual(DeleteForm(hPrinter.DangerousGetHandle(), name), true);
		}

		/// <summary>
		/// Deletes printer object.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static void DeletePrinter(SafeHandle hPrinter)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			MustEqual(DeletePrinter(hPrinter.DangerousGetHandle()), true);
		}

		/// <summary>
		/// Deletes the printer data.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="valueName">Name of the value.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
		public static void DeletePrinterData(SafeHandle hPrinter, string valueName)
		{
			if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            // These printer-data calls return an error code instead of a BOOL, so SUCCESS is what
            // MustEqual expects. Only the printer handle is checked for null.
            MustEqual(DeletePrinterData(hPrinter.DangerousGetHandle(), valueName), ERROR.SUCCESS);
		}

		/// <summary>
		/// Deletes the printer data ex.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="keyName">Name of the key.</param>
		/// <param name="valueName">Name of the value.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
		public static void DeletePrinterDataEx(SafeHandle hPrinter, string keyName, string valueName)
		{
			if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            MustEqual(DeletePrinterDataEx(hPrinter.DangerousGetHandle(), keyName, valueName), ERROR.SUCCESS);
		}

		/// <summary>
		/// Deletes the printer key.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="keyName">Name of the key.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
		public static void DeletePrinterKey(SafeHandle hPrinter, string keyName)
		{
			if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            MustEqual(DeletePrinterKey(hPrinter.DangerousGetHandle(), keyName), ERROR.SUCCESS);
		}

		/// <summary>
		/// Disables the printer.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		public static void DisablePrinter(SafeHandle hPrinter)
		{
			// Disabling sets the status to OFFLINE. EnablePrinter clears the status back to 0.
			SetPrinterStatus(hPrinter, PRINTER_STATUS.OFFLINE);
		}

		/// <summary>
		/// Performs printer-specific tasks for a document.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="hDC">The h dc.</param>
		/// <param name="eventType">Type of the event.</param>
		/// <param name="inputBufferSize">Size of the input buffer.</param>
		/// <param name="hInputBuffer">The h input buffer.</param>
		/// <param name="outputBufferSize"> Specifies the size, in bytes, of the buffer pointed to by the pOutputBuffer parameter</param>
		/// <param name="hOutputBuffer">The h output buffer.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if one or more handles are invalid.</exception>
		public static int DocumentEvent(SafeHandle hPrinter, SafeHandle hDC, DOCUMENTEVENT eventType, uint inputBufferSize, IntPtr hInputBuffer, uint outputBufferSize, [System.Runtime.InteropServices.Out] IntPtr hOutputBuffer)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
			return DocumentEvent(hPrinter.DangerousGetHandle(), hDC.DangerousGetHandle(), eventType, inputBufferSize, hInputBuffer, outputBufferSize, hOutputBuffer);
		}

		/// <summary>
		/// Retrieves or modifies printer initialization information or the printer initialization information for a specific printer.
		/// </summary>
		/// <param name="hWnd">Parent window.</param>
		/// <param name="hPrinter">The h printer.</param>
		/// <param name="deviceName">Name of the device.</param>
		/// <param name="devModeOutput">The dev mode output.</param>
		/// <param name="devModeInput">The dev mode input.</param>
		/// <param name="mode">The mode.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid or one or more arguments are empty.</exception>
		public static int DocumentProperties(IntPtr hWnd, SafeHandle hPrinter, string deviceName, SafeHandle devModeOutput, SafeHandle devModeInput, DM_MODE mode)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
            if (deviceName == null)
            {
                throw new ArgumentNullException("deviceName");
            }
            if (deviceName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "deviceName");
            }
            // A null devmode handle is passed as zero, which lets DocumentProperties be called
            // with no input or output buffer.
            return DocumentProperties(hWnd, hPrinter.DangerousGetHandle(), deviceName, GetHandleOrZero(devModeOutput), GetHandleOrZero(devModeInput), mode);
		}

		/// <summary>
		/// Enables the printer.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		public static void EnablePrinter(SafeHandle hPrinter)
		{
			// A status of 0 clears OFFLINE and any other status bits that were set.
			SetPrinterStatus(hPrinter, 0);
		}

		/// <summary>
		/// Informs the print spooler that the document is ending.
		/// </summary>
		/// <param name="hPrinter">The print handle.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static void EndDocPrinter(SafeHandle hPrinter)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			MustEqual(EndDocPrinter(hPrinter.DangerousGetHandle()), true);
		}

		/// <summary>
		/// Informs the spooler that the calling application is finished writing to a page.
		/// </summary>
		/// <param name="hPrinter">The print handle.</param>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
        public static void EndPagePrinter(SafeHandle hPrinter)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			MustEqual(EndPagePrinter(hPrinter.DangerousGetHandle()), true);
		}

		/// <summary>
		/// Enumerates the forms supported by a printer.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static FORM_INFO_1[] EnumForms1(SafeHandle hPrinter)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			FORM_INFO_1[] result;
			int bytesExpected = 0;
			int count = 0;
			// The first call only asks for the needed byte count. Its return value is ignored,
			// because the size query answers false with an insufficient-buffer error.
			EnumForms(hPrinter.DangerousGetHandle(), FORM_INFO_LEVEL.FORM_INFO_1, IntPtr.Zero, 0, ref bytesExpected, ref count);
		    using (var ptr = Alloc(bytesExpected))
		    {
		        MustEqual(EnumForms(hPrinter.DangerousGetHandle(), FORM_INFO_LEVEL.FORM_INFO_1, ptr.DangerousGetHandle(), bytesExpected, ref bytesExpected, ref count), true);
		        // The structures are copied out before the buffer is freed, so the result stays
		        // valid after the using block ends.
		        result = PtrToArray<FORM_INFO_1>(ptr, count);
		    }
		    return result;
		}

		/// <summary>
		/// Enumerates the forms supported by a printer.
		/// </summary>
		/// <param name="hPrinter">The h printer.</param>
		/// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown if one or more arguments are null.</exception>
        /// <exception cref="ArgumentException">Thrown if the handle is invalid.</exception>
		public static FORM_INFO_2[] EnumForms2(SafeHandle hPrinter)
		{
            if (hPrinter == null)
            {
                throw new ArgumentNullException("hPrinter");
            }
            if (hPrinter.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hPrinter");
            }
			FORM_INFO_2[] result;
			int bytesExpected = 0;
			int count = 0;
			// The same two-call sizing pattern as EnumForms1 is used here, at FORM_INFO_2 level.
			EnumForms(hPrinter.DangerousGetHandle(), FORM_INFO_LEVEL.FORM_INFO_2, IntPtr.Zero, 0, ref bytesExpected, ref count);
            using (var ptr = Alloc(bytesExpected))
            {
		        MustEqual(EnumForms(hPrinter.DangerousGetHandle(), FORM_INFO_LEVEL.FORM_INFO_2, ptr.DangerousGetHandle(), bytesExpected, ref bytesExpected, ref count), true);
		        result = PtrToArray<FORM_INFO_2>(ptr, count);
            }
            return result;
		}

        /// <summary>
        /// Enumerates the installed printer names.
        /// </summary>
        /// <returns></returns>
        [Obsolete("Not fully implemented", true)]
        public static IEnumerable<string> EnumInstalledPrinterNames()
        {
            var result = new List<string>();
            var flags = PRINTER_ENUM.NAME;
            int bytesNeeded, entriesRead;
            // The size query's return value is ignored; only bytesNeeded is used to decide whether
            // to go on.
            EnumPrinters(flags, null, 1, IntPtr.Zero, 0, out bytesNeeded, out entriesRead);
            if (bytesNeeded > 0)
            {
                using (var ptr = Alloc(bytesNeeded))
                {
                    MustEqual(EnumPrinters(flags, null, 1, ptr.DangerousGetHandle(), bytesNeeded, out bytesNeeded, out entriesRead), true);
                    var offset = 0;
                    for (var x = 0; x < entriesRead; x++)
                    {
                        var temp = PtrToStringAnsi(ptr, offset);
                        // Each entry is read as a null-terminated ANSI string, and the offset
                        // moves past the string and its terminator; e.g. "HP" moves the offset by
                        // 3 bytes.
                        offset += temp.Length + 1;
                        result.Add(temp);
                    }
                }
            }
            return result;
        }
	}
}
