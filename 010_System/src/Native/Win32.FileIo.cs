/*
 * Wraps Win32 file calls (CreateFile, FindFirstFile and FindNextFile, ReadFile and ReadFileEx,
 * WriteFile, and attribute, size, pointer and path queries) in .NET methods of a static partial
 * class. Most throwing variants check their arguments, call the native import and pass the result
 * to MustEqual, MustNotEqual or MustBeGreaterThan. The Try variants report failure as false
 * instead. Raw handles from CreateFile_ are wrapped by FileHandleToSafeHandle and search handles
 * by SafeFindHandle, so callers own and dispose them. Directory searches split a full path into
 * folder and pattern, then list the start folder and, for AllDirectories, every subfolder found by
 * the recursive FindSubFolderPaths.
 */
using Microsoft.Win32.SafeHandles;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.Native
{
	public static partial class Win32
	{
		#region CreateFile
		/// <summary>
		/// Opens the file with no template handle (the last argument), treats both IntPtr.Zero and
		/// InvalidHandle as failure through MustNotEqual, and wraps the raw handle with ownsHandle
		/// set to true.
		/// </summary>
		private static SafeHandle CreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
		{
			var hFile = MustNotEqual(
				CreateFile_(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero),
				IntPtr.Zero, InvalidHandle);
			return FileHandleToSafeHandle(hFile, true, fileName, flagsAndAttributes);
		}

		/// <summary>
		/// Same as the overload above, but the security attributes structure goes to CreateFile_ by
		/// reference instead of as a pointer.
		/// </summary>
		private static SafeHandle CreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
		{
			var hFile = MustNotEqual(
				CreateFile_(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero),
				IntPtr.Zero, InvalidHandle);
			return FileHandleToSafeHandle(hFile, true, fileName, flagsAndAttributes);
		}

		/// <summary>
		/// The handle from CreateFile must be a SafeFileHandle for the cast to succeed. The
		/// FileStream's access mode comes from Cast(desiredAccess), and the stream uses its default
		/// buffer size.
		/// </summary>
		public static Stream CreateFileStream(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
			var hFile = CreateFile(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess));
		}

		/// <summary>
		/// As the overload above, with bufferSize handed to the FileStream constructor.
		/// </summary>
		public static Stream CreateFileStream(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, int bufferSize)
		{
			var hFile = CreateFile(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess), bufferSize);
		}

		/// <summary>
		/// Uses the CreateFile overload without security attributes; disposing the returned stream
		/// closes the handle.
		/// </summary>
		public static Stream CreateFileStream(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
			var hFile = CreateFile(fileName, desiredAccess, shareMode, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess));
		}

		/// <summary>
		/// Same as above, with bufferSize passed to the FileStream.
		/// </summary>
		public static Stream CreateFileStream(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, int bufferSize)
		{
			var hFile = CreateFile(fileName, desiredAccess, shareMode, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess), bufferSize);
		}

		/// <summary>
		/// Passes the security attributes by reference through to CreateFile; the stream uses the
		/// default buffer size.
		/// </summary>
		public static Stream CreateFileStream(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
			var hFile = CreateFile(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess));
		}

		/// <summary>
		/// Same as above, with an explicit bufferSize for the FileStream.
		/// </summary>
		public static Stream CreateFileStream(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, int bufferSize)
		{
			var hFile = CreateFile(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess), bufferSize);
		}

		/// <summary>
		/// Chooses the wrapper from the flags. When the DEVICE bit is set, the handle goes to
		/// SafeDeviceFileHandle together with fileName; otherwise it becomes a plain
		/// SafeFileHandle. ownsHandle is passed through unchanged, and every caller here passes
		/// true.
		/// </summary>
		private static SafeHandle FileHandleToSafeHandle(IntPtr hFile, bool ownsHandle, string fileName, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
		{
			if ((flagsAndAttributes & FILE_FLAGS_AND_ATTRIBUTES.DEVICE) != 0)
			{
				return new SafeDeviceFileHandle(fileName, hFile, ownsHandle);
			}
			return new SafeFileHandle(hFile, ownsHandle);
		}
		#endregion
		#region FindFirstFiles

		/// <summary>
		/// Lazily yields a DirectoryInfo for each found entry whose attributes contain the
		/// DIRECTORY bit, built from the string key of each pair.
		/// </summary>
		public static IEnumerable<DirectoryInfo> FindDirectoryInfos(string fullPath, SearchOption searchOption)
		{
			var query = FindFilesWithDirectoryNames(fullPath, searchOption)
				.Where(x => (x.Value.dwFileAttributes & FILE_ATTRIBUTE.DIRECTORY) > 0)
				.Select(x => new DirectoryInfo(x.Key));
			foreach (var x in query)
			{
				yield return x;
			}
		}

		/// <summary>
		/// Maps each name from FindFileNames to a FileInfo as it is enumerated. The argument checks
		/// happen at the call, because FindFileNames returns an iterator instead of being one.
		/// </summary>
		public static IEnumerable<FileInfo> FindFileInfos(string fullPath, SearchOption searchOption)
		{
			return FindFileNames(fullPath, searchOption)
				.Select(x => new FileInfo(x));
		}

		/// <summary>
		/// Splits a full path with a wildcard into folder and pattern; for example, "C:\data\*.txt"
		/// becomes "C:\data" and "*.txt". A trailing separator gets "*" appended first, so
		/// "C:\data\" lists everything in "C:\data" instead of giving an empty pattern. The null
		/// and empty checks run at the call, since this method is not an iterator.
		/// </summary>
		public static IEnumerable<string> FindFileNames(string fullPath, SearchOption searchOption)
		{
			if (fullPath == null)
				throw new ArgumentNullException("fullPath");
			if (fullPath == String.Empty)
				throw new ArgumentException("fullPath");
			char last = fullPath[fullPath.Length - 1];
			if (last == Path.DirectorySeparatorChar
				|| last == Path.AltDirectorySeparatorChar
				|| last == Path.VolumeSeparatorChar)
			{
				fullPath += '*';
			}
			string folder = Path.GetDirectoryName(fullPath);
			string searchPattern = Path.GetFileName(fullPath);
			return FindFileNames(folder, searchPattern, searchOption);
		}
		/// <summary>
		/// Picks the walk from searchOption. TopDirectoryOnly lists just folder. Any other value
		/// lists folder and then its whole subtree, one folder at a time.
		/// </summary>
		private static IEnumerable<string> FindFileNames(string folder, string searchPattern, SearchOption searchOption)
		{
			if (searchOption == SearchOption.TopDirectoryOnly)
			{
				foreach (var x in FindTopFileNames(folder, searchPattern))
				{
					yield return x;
				}
			}
			else
			{
				// The empty name stands for the start folder itself, so its files come first.
				// FindSubFolderPaths yields the paths of all subfolders relative to the start
				// folder, so AllDirectories here covers the whole tree below it.
				var folders = new[] { string.Empty }.Concat(FindSubFolderPaths(folder));
				foreach (var sub in folders)
				{
					// Path.Combine with the empty entry returns folder itself, so the first pass
					// searches the start folder.
					string temp = Path.Combine(folder, sub);
					foreach (var x in FindTopFileNames(temp, searchPattern))
					{
						yield return x;
					}
				}
			}
		}

		/// <summary>
		/// Walks the tree depth first and yields each subfolder before its own subfolders, as paths
		/// relative to folder. For a folder holding "a\b" and "c", it yields "a", "a\b", "c", in
		/// the order FindSubFolderNames returns the names. Each level keeps its find handle open
		/// while the level below is listed, so the number of open handles grows with the depth of
		/// the tree.
		/// </summary>
		private static IEnumerable<string> FindSubFolderPaths(string folder)
		{
			foreach (var name in FindSubFolderNames(folder))
			{
				yield return name;
				// The recursion returns paths relative to the child folder, so they are prefixed
				// with name here to make them relative to folder.
				foreach (var x in FindSubFolderPaths(Path.Combine(folder, name)))
				{
					yield return Path.Combine(name, x);
				}
			}
		}

		/// <summary>
		/// Same path split as FindFileNames, but it yields the WIN32_FIND_DATA records instead of
		/// names, so callers can read dwFileAttributes and the other fields.
		/// </summary>
		public static IEnumerable<WIN32_FIND_DATA> FindFiles(string fullPath, SearchOption searchOption)
		{
			if (fullPath == null)
				throw new ArgumentNullException("fullPath");
			if (fullPath == String.Empty)
				throw new ArgumentException("fullPath");
			char last = fullPath[fullPath.Length - 1];
			if (last == Path.DirectorySeparatorChar
				|| last == Path.AltDirectorySeparatorChar
				|| last == Path.VolumeSeparatorChar)
			{
				fullPath += '*';
			}
			string folder = Path.GetDirectoryName(fullPath);
			string searchPattern = Path.GetFileName(fullPath);
			return FindFiles(folder, searchPattern, searchOption);
		}
		/// <summary>
		/// TopDirectoryOnly searches folder alone; any other option also searches every subfolder
		/// found by FindSubFolderPaths.
		/// </summary>
		private static IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern, SearchOption searchOption)
		{
			if (searchOption == SearchOption.TopDirectoryOnly)
			{
				foreach (var x in FindFiles(folder, searchPattern))
				{
					yield return x;
				}
			}
			else
			{
				// The empty entry searches the start folder first. The others are the paths of all
				// its subfolders relative to it, joined to the folder below.
				var folders = new[] { string.Empty }.Concat(FindSubFolderPaths(folder));
				foreach (var sub in folders)
				{
					string temp = Path.Combine(folder, sub);
					foreach (var x in FindFiles(temp, searchPattern))
					{
						yield return x;
					}
				}
			}
		}
		/// <summary>
		/// Lists the entries of one folder that match searchPattern, skipping records flagged by
		/// IsDots. The first record comes from TryFindFirstFile outside the loop, so it gets its
		/// own IsDots check. The using block disposes the find handle at the normal end and also
		/// when the consumer stops enumerating early, since disposing the iterator runs it.
		/// </summary>
		private static IEnumerable<WIN32_FIND_DATA> FindFiles(string folder, string searchPattern)
		{
			// Path.Combine of "C:\data" and "*.txt" gives "C:\data\*.txt", the pattern form that
			// FindFirstFile takes.
			string path = Path.Combine(folder, searchPattern);
			WIN32_FIND_DATA data = new WIN32_FIND_DATA();
			SafeHandle hFindFile;
			// A folder with no match for the pattern (ERROR_FILE_NOT_FOUND) yields nothing, so a
			// search through subfolders skips it; any other failure is thrown.
			if (!TryFindFirstFile(path, ref data, out hFindFile))
			{
				if ((ERROR)Marshal.GetLastWin32Error() == ERROR.FILE_NOT_FOUND)
					yield break;
				throw new Win32Exception();
			}
			using (hFindFile)
			{
				if (!data.IsDots)
					yield return data;
				// FindNextFile returns false both at the end of the list and on failure, so the
				// loop ends either way and the last error below tells the two cases apart.
				while (FindNextFile(hFindFile, out data))
				{
					if (!data.IsDots)
						yield return data;
				}
				// Only ERROR_NO_MORE_FILES means the whole folder was listed; any other code is
				// thrown as a Win32Exception carrying that code.
				int lastError = Marshal.GetLastWin32Error();
				const int ERROR_NO_MORE_FILES = 0x0012;
				if (lastError != ERROR_NO_MORE_FILES)
					throw new Win32Exception(lastError);
			}
		}

		/// <summary>
		/// Like FindFiles, but pairs each record with a string key, which FindDirectoryInfos turns
		/// into a DirectoryInfo.
		/// </summary>
		private static IEnumerable<KeyValuePair<string, WIN32_FIND_DATA>> FindFilesWithDirectoryNames(string fullPath, SearchOption searchOption)
		{
			if (fullPath == null)
				throw new ArgumentNullException("fullPath");
			if (fullPath == String.Empty)
				throw new ArgumentException("fullPath");
			char last = fullPath[fullPath.Length - 1];
			if (last == Path.DirectorySeparatorChar
				|| last == Path.AltDirectorySeparatorChar
				|| last == Path.VolumeSeparatorChar)
			{
				fullPath += '*';
			}
			string folder = Path.GetDirectoryName(fullPath);
			string searchPattern = Path.GetFileName(fullPath);
			if (searchOption == SearchOption.TopDirectoryOnly)
			{
				foreach (var x in FindFilesWithDirectoryNames(folder, searchPattern))
				{
					yield return x;
				}
			}
			else
			{
				// Same walk as in FindFiles: the start folder, then every subfolder below it.
				// Because this is an iterator, the argument checks above run only when enumeration
				// starts, not at the call.
				var folders = new[] { string.Empty }.Concat(FindSubFolderPaths(folder));
				foreach (var sub in folders)
				{
					string temp = Path.Combine(folder, sub);
					foreach (var x in FindFilesWithDirectoryNames(temp, searchPattern))
					{
						yield return x;
					}
				}
			}
		}

		/// <summary>
		/// Throwing counterpart of TryFindFirstFile. Arguments are checked the same way, but an
		/// InvalidHandle result raises a Win32Exception built from the last Win32 error. A pattern
		/// with no match therefore throws here, whereas FindFiles yields nothing for it. The
		/// returned SafeFindHandle owns the search handle, and data holds the first match.
		/// </summary>
		public static SafeHandle FindFirstFile(string fileName, out WIN32_FIND_DATA data)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (fileName == string.Empty)
				throw new ArgumentException("Value is empty", "fileName");
			if (!IsValidFileName(fileName))
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName),
					"fileName");
			var hFilFind = FindFirstFile_(fileName, out data);
			if (hFilFind == InvalidHandle)
				throw new Win32Exception();

			return new SafeFindHandle(hFilFind, true);
		}

		/// <summary>
		/// With TopDirectoryOnly the result is just folder, unchecked and without touching the
		/// disk.
		/// </summary>
		public static IEnumerable<string> FindFolders(string folder, SearchOption searchOption)
		{
			if (searchOption == SearchOption.TopDirectoryOnly)
			{
				yield return folder;
			}
			else
			{
				// The start folder comes first, then all folders below it, as paths relative to it
				// and not full paths.
				foreach (var temp in new[] { folder }.Concat(FindSubFolderPaths(folder)))
				{
					yield return temp;
				}
			}
		}

		/// <summary>
		/// Checks the handle, then calls the native FindNextFile with the raw value from
		/// GetHandleOrZero. Callers here read Marshal.GetLastWin32Error right after a false result
		/// to tell the end of the list from a failure, so no other native call may come in between.
		/// </summary>
		public static bool FindNextFile(SafeHandle hFindFile, out WIN32_FIND_DATA findFileData)
		{
			if (hFindFile == null)
				throw new ArgumentNullException("hFindFile");
			if (hFindFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFindFile");
			return FindNextFile(GetHandleOrZero(hFindFile), out findFileData);
		}
		/// <summary>
		/// Yields the bare names of the direct subfolders of folder. Unlike FindFiles, it opens the
		/// search with the throwing FindFirstFile, so a folder that cannot be listed raises a
		/// Win32Exception in the middle of the walk in FindSubFolderPaths.
		/// </summary>
		private static IEnumerable<string> FindSubFolderNames(string folder)
		{
			// The "*" pattern is handed to FindFirstFile as is. Entries are then kept only when
			// they are folders and not "." or "..".
			string path = Path.Combine(folder, "*");
			WIN32_FIND_DATA data;
			using (SafeHandle hFindFile = FindFirstFile(path, out data))
			{
				if (data.IsFolder())
					if (!data.IsDots)
						yield return data.cFileName;
				while (FindNextFile(hFindFile, out data))
				{
					if (data.IsFolder())
						if (!data.IsDots)
							yield return data.cFileName;
				}
				// As in FindFiles, ERROR_NO_MORE_FILES marks a complete listing, and any other
				// last error is thrown.
				int lastError = Marshal.GetLastWin32Error();
				const int ERROR_NO_MORE_FILES = 0x0012;
				if (lastError != ERROR_NO_MORE_FILES)
					throw new Win32Exception(lastError);
			}
		}
		#endregion
		#region FlushFileBuffers
		/// <summary>
		/// Asks the system to write buffered data for the handle to the device; the native boolean
		/// result is checked by MustEqual against true.
		/// </summary>
		public static void FlushFileBuffers(SafeHandle hFile)
		{
			if (hFile == null)
				throw new ArgumentNullException("hFile");
			if (hFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFile");
			MustEqual(FlushFileBuffers(GetHandleOrZero(hFile)), true);
		}
		#endregion
		#region GetFileAttributes
		/// <summary>
		/// GetFileAttributes_ returns uint.MaxValue (INVALID_FILE_ATTRIBUTES) on failure, so
		/// MustNotEqual rejects that value. Any other result is cast to FileAttributes with its
		/// bits unchanged.
		/// </summary>
		public static FileAttributes GetFileAttributes(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (fileName == string.Empty)
				throw new ArgumentException("Value is empty", "fileName");
			if (!IsValidFileName(fileName))
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName),
					"fileName");
			return (FileAttributes)MustNotEqual(
				GetFileAttributes_(fileName),
				(FILE_ATTRIBUTE)uint.MaxValue);
		}
		#endregion
		#region GetFileAttributesEx
		/// <summary>
		/// Fills a WIN32_FILE_ATTRIBUTE_DATA through the native overload at the given info level,
		/// and checks the native boolean result with MustEqual against true before returning the
		/// struct.
		/// </summary>
		public static WIN32_FILE_ATTRIBUTE_DATA GetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS infoLevelId)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (fileName == string.Empty)
				throw new ArgumentException("Value is empty", "fileName");
			if (!IsValidFileName(fileName))
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName),
					"fileName");
			WIN32_FILE_ATTRIBUTE_DATA result;
			MustEqual(GetFileAttributesEx(fileName, infoLevelId, out result), true);
			return result;
		}
		#endregion
		#region GetFileAttributesEx
		/// <summary>
		/// Repeats the name checks, then uses the Standard info level, which is the level that
		/// fills this struct.
		/// </summary>
		public static WIN32_FILE_ATTRIBUTE_DATA GetFileAttributesEx(string fileName)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (fileName == string.Empty)
				throw new ArgumentException("Value is empty", "fileName");
			if (!IsValidFileName(fileName))
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName),
					"fileName");
			return GetFileAttributesEx(fileName, GET_FILEEX_INFO_LEVELS.Standard);
		}
		#endregion
		#region GetFileSize
		/// <summary>
		/// The native call returns the low 32 bits of the size and writes the high 32 bits through
		/// dwFileSizeHigh. A low part of UInt32.MaxValue counts as failure only when the high part
		/// is 0; with a nonzero high part it is taken as part of a size. MAKEQWORD then joins the
		/// low and high parts into the ulong result.
		/// </summary>
		public static ulong GetFileSize(SafeHandle hFile)
		{
			if (hFile == null)
				throw new ArgumentNullException("hFile");
			if (hFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFile");
			UInt32 dwFileSizeHigh = 0;
			UInt32 dwFileSizeLow = GetFileSize(hFile.DangerousGetHandle(), ref dwFileSizeHigh);
			if (dwFileSizeLow == UInt32.MaxValue && dwFileSizeHigh == 0)
				throw new Win32Exception();
			return MAKEQWORD(dwFileSizeLow, dwFileSizeHigh);
		}
		#endregion
		#region GetLongPathName
		/// <summary>
		/// Uses the two-call pattern. The first call, with no buffer and length 0, returns the size
		/// needed including the terminating null; for example, a 20-character long path returns 21.
		/// The StringBuilder is created with that capacity, and the second call fills it. Both
		/// results go to MustBeGreaterThan with 0, since 0 is the native failure value.
		/// </summary>
		public static string GetLongPathName(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");
			if (path == string.Empty)
				throw new ArgumentException("Value is empty", "path");
			int len = MustBeGreaterThan(GetLongPathName(path, null, 0), 0);
			var sb = new StringBuilder(len);
			MustBeGreaterThan(GetLongPathName(path, sb, len), 0);
			return sb.ToString();

		}
		#endregion
		#region GetTempFileName
		/// <summary>
		/// Has the native GetTempFileName build a name from the folder, the prefix and the unique
		/// number into a 1024-character buffer. When unique is 0, the Win32 function also creates
		/// an empty file to reserve the name.
		/// </summary>
		public static string GetTempFileName(string tempDirName, string prefixName, int unique)
		{
			var sb = new StringBuilder(1024);
			GetTempFileName(tempDirName, prefixName, unique, sb);
			return sb.ToString();
		}

		/// <summary>
		/// Same as above, with the folder taken from Path.GetTempPath.
		/// </summary>
		public static string GetTempFileName(string prefixName, int unique)
		{
			string temp = System.IO.Path.GetTempPath();
			return GetTempFileName(temp, prefixName, unique);
		}
		#endregion
		#region IsValidFileName
		/// <summary>
		/// Rejects only characters from Path.GetInvalidPathChars, so directory separators and the
		/// wildcards "*" and "?" pass; the search patterns depend on this. Callers must rule out
		/// null first, because IndexOfAny is called on fileName directly.
		/// </summary>
		private static bool IsValidFileName(string fileName)
		{
			return fileName.IndexOfAny(Path.GetInvalidPathChars()) == -1;
		}
		#endregion
		#region ReadFile
		/// <summary>
		/// Synchronous read with no overlapped structure. A bad offset or count surfaces as
		/// ArgumentOutOfRangeException from the private TryReadFile, and a false native result goes
		/// to MustEqual. The returned count can be smaller than count, and 0 means the file pointer
		/// was already at the end.
		/// </summary>
		public static int ReadFile(SafeHandle hFile, byte[] buffer, int offset, int count)
		{
			if (hFile == null)
				throw new ArgumentNullException("hFile");
			if (hFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFile");
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			Int32 sizeOfBytesRead;
			MustEqual(TryReadFile(hFile.DangerousGetHandle(), buffer, offset, count, out sizeOfBytesRead, IntPtr.Zero), true);
			return sizeOfBytesRead;
		}
		#endregion
		#region SetEndOfFile
		/// <summary>
		/// Sets the file length to the current file pointer, so the usual order is SetFilePointerEx
		/// to the wanted length and then this call. hFile must be non-null, since
		/// DangerousGetHandle is called on it directly.
		/// </summary>
		internal static void SetEndOfFile(SafeHandle hFile)
		{
			MustEqual(SetEndOfFile(hFile.DangerousGetHandle()), true);
		}
		#endregion
		#region SetFilePointerEx
		/// <summary>
		/// The SeekOrigin values Begin, Current and End are 0, 1 and 2, which match FILE_BEGIN,
		/// FILE_CURRENT and FILE_END, so a plain cast gives the move method. The new absolute
		/// position is returned; for example, moving -10 from End on a 100-byte file gives 90.
		/// </summary>
		internal static Int64 SetFilePointerEx(IntPtr hFile, Int64 liDistanceToMove, SeekOrigin moveMethod)
		{
			Int64 lpNewFilePointer;
			MustEqual(SetFilePointerEx(hFile, liDistanceToMove, out lpNewFilePointer, (UInt32)moveMethod), true);
			return lpNewFilePointer;
		}
		/// <summary>
		/// Unwraps the handle without validation, so hFile must be non-null and open.
		/// </summary>
		internal static Int64 SetFilePointerEx(SafeHandle hFile, Int64 liDistanceToMove, SeekOrigin moveMethod)
		{
			return SetFilePointerEx(hFile.DangerousGetHandle(), liDistanceToMove, moveMethod);
		}
		#endregion
		#region TryCreateFile
		/// <summary>
		/// A null, empty or invalid name makes this return false before any native call, with
		/// result left null. Only a name that passes both checks reaches TryCreateFileImp, through
		/// the short-circuit &amp;&amp;.
		/// </summary>
		public static bool TryCreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, out SafeHandle result)
		{
			result = null;

			return
			   !string.IsNullOrEmpty(fileName)
				&& IsValidFileName(fileName)
				&& TryCreateFileImp(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes, out result);
		}

		/// <summary>
		/// Same checks, with IntPtr.Zero for the security attributes, which gives the file a
		/// default security descriptor.
		/// </summary>
		public static bool TryCreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, out SafeHandle result)
		{
			result = null;

			return
			   !string.IsNullOrEmpty(fileName)
				&& IsValidFileName(fileName)
				&& TryCreateFileImp(fileName, desiredAccess, shareMode, IntPtr.Zero, creationDisposition, attributes, out result);
		}

		/// <summary>
		/// Same checks, passing the security attributes by reference.
		/// </summary>
		public static bool TryCreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, out SafeHandle result)
		{
			result = null;

			return
			   !string.IsNullOrEmpty(fileName)
				&& IsValidFileName(fileName)
				&& TryCreateFileImp(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes, out result);
		}

		/// <summary>
		/// Uses FILE_FLAGS_AND_ATTRIBUTES.NORMAL as the flags.
		/// </summary>
		public static bool TryCreateFile(string fileName, FileMode mode, FileAccess access, FileShare share, out SafeHandle result)
		{
			return TryCreateFile(fileName, mode, access, share, FILE_FLAGS_AND_ATTRIBUTES.NORMAL, out result);
		}

		/// <summary>
		/// Translates the .NET FileMode, FileAccess and FileShare values into their Win32
		/// counterparts through the Cast overloads before the name is checked, then opens the file
		/// with default security.
		/// </summary>
		public static bool TryCreateFile(string fileName, FileMode mode, FileAccess access, FileShare share, FILE_FLAGS_AND_ATTRIBUTES fileFlags, out SafeHandle result)
		{
			FILE_CREATE_DISPOSITION creationDisposition = Cast(mode);
			FILE_DESIRED_ACCESS desiredAccess = Cast(access);
			FILE_SHARE shareMode = Cast(share);
			result = null;

			return
			   !string.IsNullOrEmpty(fileName)
				&& IsValidFileName(fileName)
				&& TryCreateFileImp(fileName, desiredAccess, shareMode, IntPtr.Zero, creationDisposition, fileFlags, out result);
		}

		/// <summary>
		/// Treats IntPtr.Zero and InvalidHandle as failure and reports it as false with a null
		/// result instead of throwing. On success the handle is wrapped as owned, as in
		/// CreateFileImp.
		/// </summary>
		private static bool TryCreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes, out SafeHandle result)
		{
			IntPtr hFile = CreateFile_(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero);
			result = (hFile == IntPtr.Zero || hFile == InvalidHandle)
				? null
				: FileHandleToSafeHandle(hFile, true, fileName, flagsAndAttributes);
			return result != null;
		}

		/// <summary>
		/// Same as above, with the security attributes passed by reference.
		/// </summary>
		private static bool TryCreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes, out SafeHandle result)
		{
			IntPtr hFile =
				CreateFile_(
					fileName,
					desiredAccess,
					shareMode,
					ref securityAttributes,
					creationDisposition,
					flagsAndAttributes,
					IntPtr.Zero);
			result = (hFile == IntPtr.Zero || hFile == InvalidHandle)
				? null
				: FileHandleToSafeHandle(hFile, true, fileName, flagsAndAttributes);
			return result != null;
		}
		#endregion
		#region TryFindFirstFile
		/// <summary>
		/// Problems with the arguments still throw; only a native InvalidHandle result returns
		/// false, with result null. FindFiles reads Marshal.GetLastWin32Error right after such a
		/// false result to tell a pattern with no match from other failures. data is ref here but
		/// passed as out to FindFirstFile_, so its incoming value is ignored.
		/// </summary>
		public static bool TryFindFirstFile(string fileName, ref WIN32_FIND_DATA data, out SafeHandle result)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (fileName == string.Empty)
				throw new ArgumentException("Value is empty", "fileName");
			if (!IsValidFileName(fileName))
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName),
					"fileName");
			var hFilFind = FindFirstFile_(fileName, out data);
			result = hFilFind == InvalidHandle ? null : new SafeFindHandle(hFilFind, true);
			return result != null;
		}
		#endregion
		#region TryGetFileAttributesEx
		/// <summary>
		/// Problems with the name throw; the native call's boolean result is returned unchanged.
		/// </summary>
		public static bool TryGetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS fileInfoLevel, out WIN32_FILE_ATTRIBUTE_DATA result)
		{
			if (fileName == null)
				throw new ArgumentNullException("fileName");
			if (fileName == string.Empty)
				throw new ArgumentException("Value is empty", "fileName");
			if (!IsValidFileName(fileName))
				throw new ArgumentException(
					string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName),
					"fileName");
			return GetFileAttributesEx(fileName, fileInfoLevel, out result);
		}
		#endregion
		#region ReadFile
		#region TryReadFile
		/// <summary>
		/// Synchronous core of the throwing ReadFile. A negative offset, a negative count or a
		/// range past the buffer end each raise ArgumentOutOfRangeException named "count". With
		/// offset 0 the bytes go straight into buffer; otherwise a temporary array of count bytes
		/// is read and then copied in, so offset 4 and count 8 fill buffer[4] through buffer[11].
		/// The overlapped pointer is passed through unchanged.
		/// </summary>
		private static bool TryReadFile(IntPtr hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesRead, IntPtr overlapped)
		{
			bool toReturn;

			// Comparing count with buffer.Length - offset keeps the check free of the overflow
			// that offset + count could hit for large values.
			if (offset < 0 || count < 0 || count > buffer.Length - offset)
				throw new ArgumentOutOfRangeException("count");
			byte[] bytes = (offset == 0)
				? buffer
				: new byte[count];
			UInt32 read;
			if (ReadFile(hFile, bytes, (UInt32)count, out read, overlapped))
			{
				if (offset != 0)
					Array.Copy(bytes, 0, buffer, offset, count);
				numberOfBytesRead = (Int32)read;
				toReturn = true;
			}
			else
			{
				numberOfBytesRead = 0;
				toReturn = false;
			}
			return toReturn;
		}

		/// <summary>
		/// Handle and buffer problems throw here, and range problems throw in the private overload.
		/// Only a false native result returns false, with numberOfBytesRead 0.
		/// </summary>
		public static bool TryReadFile(SafeHandle hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesRead)
		{
			if (hFile == null)
				throw new ArgumentNullException("hFile");
			if (hFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFile");
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			return TryReadFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesRead, IntPtr.Zero);
		}

		/// <summary>
		/// Variant for a caller-supplied NativeOverlapped that returns false instead of throwing
		/// for bad arguments or a failed native read, with numberOfBytesRead 0. Unlike its public
		/// callers, it requires offset to be strictly below buffer.Length, so an offset equal to
		/// the length is rejected even when count is 0.
		/// </summary>
		private static bool TryReadFile(IntPtr hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesRead, ref NativeOverlapped overlapped)
		{
			bool toReturn = false;
			numberOfBytesRead = 0;
			if (buffer != null
				&& offset > -1
				// This prevents two arguments from exceptioning in the Copy call.
				&& offset < buffer.Length
				&& count > -1
				// Make sure we don't read more bytes than we have had allocated.
				&& offset + count <= buffer.Length)
			{
				byte[] bytes = (offset == 0)
				 ? buffer
				 : new byte[count];
				UInt32 read;
				if (ReadFile(hFile, bytes, (UInt32)count, out read, ref overlapped))
				{
					if (offset != 0)
						Array.Copy(bytes, 0, buffer, offset, count);
					numberOfBytesRead = (Int32)read;
					toReturn = true;
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Reads into the unmanaged memory that buffer wraps, starting offset bytes in. buffer must
		/// be non-null, since its raw handle is taken directly.
		/// </summary>
		private static bool TryReadFile(IntPtr hFile, SafeHandle buffer, int offset, int count, out Int32 numberOfBytesRead, ref NativeOverlapped overlapped)
		{
			return TryReadFile(hFile, buffer.DangerousGetHandle(), offset, count, out numberOfBytesRead, ref overlapped);
		}

		/// <summary>
		/// Rejects only a negative offset or count, because the size of the memory behind buffer is
		/// unknown here; the caller must ensure it holds offset + count bytes. The target address
		/// is Add(buffer, offset).
		/// </summary>
		private static bool TryReadFile(IntPtr hFile, IntPtr buffer, int offset, int count, out Int32 numberOfBytesRead, ref NativeOverlapped overlapped)
		{
			bool toReturn = false;
			numberOfBytesRead = 0;
			if (offset > -1
				&& count > -1)
			{
				UInt32 read;
				if (ReadFile(hFile, Add(buffer, offset), (UInt32)count, out read, ref overlapped))
				{
					numberOfBytesRead = (Int32)read;
					toReturn = true;
				}
			}

			return toReturn;
		}
		/// <summary>
		/// Public read that does not throw: a null or invalid handle, a null buffer or a bad range
		/// all return false with numberOfBytesRead 0. offset may equal buffer.Length only when
		/// count is 0, since offset + count must not pass the end. The overlapped handle is
		/// unwrapped by GetHandleOrZero before the call.
		/// </summary>
		public static bool TryReadFile(SafeHandle hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesRead, SafeHandle overlapped)
		{
			numberOfBytesRead = 0;

			return
				(
					hFile != null
					&& !hFile.IsInvalid
					&& buffer != null
					&& offset > -1
					&& offset <= buffer.Length
					&& count > -1
					&& offset + count <= buffer.Length
					&& TryReadFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesRead, GetHandleOrZero(overlapped))
				);
		}

		/// <summary>
		/// Same checks as above, then the private ref overload, which also rejects an offset equal
		/// to buffer.Length.
		/// </summary>
		public static bool TryReadFile(SafeHandle hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesRead, ref NativeOverlapped overlapped)
		{
			numberOfBytesRead = 0;

			return
				(
					hFile != null
					&& !hFile.IsInvalid
					&& buffer != null
					&& offset > -1
					&& offset <= buffer.Length
					&& count > -1
					&& offset + count <= buffer.Length
					&& TryReadFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesRead, ref overlapped)
				);
		}
		#endregion
		#region TryReadFileEx
		/// <summary>
		/// Starts an asynchronous ReadFileEx and returns true once the read is queued.
		/// completionRoutine runs later on this thread, when it enters an alertable wait. A null
		/// buffer, a bad range or a null completionRoutine return false without a native call.
		/// </summary>
		internal static bool TryReadFileEx(IntPtr hFile, byte[] buffer, int offset, int count, SafeHandle cancelEventArgs, FileIOCompletionRoutine completionRoutine)
		{
			bool toReturn = false;

			// Points to verify that arguments are valid. Otherwise they'd throw an exception.
			// http://msdn.microsoft.com/library/aa364218.aspx
			if (buffer != null
				&& offset > -1
				// Offset can be at the end of the buffer since a new array may be created.
				// Copy will still complain if the array isn't big enough for offset + the size of the other array (count).
				&& offset <= buffer.Length
				&& count > -1
				// Make sure we don't read more bytes than we have had allocated.
				&& offset + count <= buffer.Length
				&& completionRoutine != null)
			{
				// A fresh overlapped structure is used for each call. The read completes after this
				// call returns, so it lives in a pinned one-element array, not on the stack, until
				// completionRoutine has run. If an event handle was given, its raw handle goes in
				// EventHandle. The SafeHandle has to stay alive until the read completes.
				NativeOverlapped[] overlapped = new NativeOverlapped[1];
				if (cancelEventArgs != null)
				{
					overlapped[0].EventHandle = cancelEventArgs.DangerousGetHandle();
				}
				GCHandle pinnedOverlapped = GCHandle.Alloc(overlapped, GCHandleType.Pinned);
				// The wrapper calls completionRoutine first and frees the pin afterwards, so
				// lpOverlapped still points at pinned memory while completionRoutine runs.
				toReturn = TryReadFileEx(hFile, buffer, offset, count, ref overlapped[0], delegate (uint errorCode, uint numberOfBytesTransfered, ref NativeOverlapped lpOverlapped)
				{
					completionRoutine(errorCode, numberOfBytesTransfered, ref lpOverlapped);
					pinnedOverlapped.Free();
				});
				// A false result means no completion will be queued, so the pin must be released
				// here or it would never be freed.
				if (!toReturn)
				{
					pinnedOverlapped.Free();
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Returns true only when ReadFileEx has queued the read; every rejected argument gives
		/// false without a native call.
		/// </summary>
		private static bool TryReadFileEx(IntPtr hFile, byte[] buffer, int offset, int count, ref NativeOverlapped overlapped, FileIOCompletionRoutine completionRoutine)
		{
			bool toReturn = false;

			// Points to verify that arguments are valid. Otherwise they'd throw an exception.
			// http://msdn.microsoft.com/library/aa364235.aspx
			// http://msdn.microsoft.com/library/aa364218.aspx
			if (buffer != null
				&& offset > -1
				// Offset can be at the end of the buffer since a new array may be created.
				// Copy will still complain if the array isn't big enough for offset + the size of the other array (count).
				&& offset <= buffer.Length
				&& count > -1
				// Make sure we don't read more bytes than we have had allocated.
				&& offset + count <= buffer.Length
				&& completionRoutine != null)
			{
				byte[] bytes =
					(offset == 0)
					? buffer
					: new byte[count];
				// ReadFileEx completes asynchronously through completionRoutine. The array read into
				// stays pinned, and the routine handed to it alive, until then; when offset is nonzero,
				// the bytes read are copied into buffer there, before completionRoutine runs.
				GCHandle pinnedBytes = GCHandle.Alloc(bytes, GCHandleType.Pinned);
				// keptRoutine starts as default so the delegate below can capture it before
				// GCHandle.Alloc assigns it; the delegate reads the assigned value when it runs.
				GCHandle keptRoutine = default(GCHandle);
				// Frees both handles first, then copies numberOfBytesTransfered bytes into buffer
				// at offset, so after a short read the rest of that range keeps its old contents.
				FileIOCompletionRoutine copyAndComplete = delegate (uint errorCode, uint numberOfBytesTransfered, ref NativeOverlapped lpOverlapped)
				{
					pinnedBytes.Free();
					keptRoutine.Free();
					if (offset != 0)
					{
						Array.Copy(bytes, 0, buffer, offset, numberOfBytesTransfered);
					}
					completionRoutine(errorCode, numberOfBytesTransfered, ref lpOverlapped);
				};
				// The GCHandle keeps the delegate reachable while native code holds only its
				// function pointer; without it, the collector could reclaim the delegate before
				// the read completes.
				keptRoutine = GCHandle.Alloc(copyAndComplete);
				if (ReadFileEx(hFile, bytes, (UInt32)count, ref overlapped, copyAndComplete))
				{
					toReturn = true;
				}
				else
				{
					// No completion will be queued after a failed call, so both handles are
					// released here.
					pinnedBytes.Free();
					keptRoutine.Free();
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Overload for a caller-owned NativeOverlapped. The structure is passed by reference and
		/// is not pinned here, so it must stay at a fixed address until completionRoutine runs.
		/// Invalid arguments, including a null or invalid handle, return false.
		/// </summary>
		internal static bool TryReadFileEx(SafeHandle hFile, byte[] buffer, int offset, int count, ref NativeOverlapped overlapped, FileIOCompletionRoutine completionRoutine)
		{
			bool toReturn = false;

			// Points to verify that arguments are valid. Otherwise they'd throw an exception.
			// http://msdn.microsoft.com/library/aa364235.aspx
			if (hFile != null
				&& !hFile.IsInvalid
				&& buffer != null
				&& offset > -1
				// Offset can be at the end of the buffer since a new array may be created.
				// Copy will still complain if the array isn't big enough for offset + the size of the other array (count).
				&& offset <= buffer.Length
				&& count > -1
				// Make sure we don't read more bytes than we have had allocated.
				&& offset + count <= buffer.Length
				&& completionRoutine != null)
			{
				toReturn = TryReadFileEx(hFile.DangerousGetHandle(), buffer, offset, count, ref overlapped, completionRoutine);
			}
			return toReturn;
		}

		/// <summary>
		/// Entry point for reads with an optional event handle. A null cancelEventArgs leaves
		/// EventHandle at zero in the overlapped structure built by the IntPtr overload.
		/// </summary>
		internal static bool TryReadFileEx(SafeHandle hFile, byte[] buffer, int offset, int count, SafeHandle cancelEventArgs, FileIOCompletionRoutine completionRoutine)
		{
			bool toReturn = false;

			// Points to verify that arguments are valid. Otherwise they'd throw an exception.
			// http://msdn.microsoft.com/library/aa364218.aspx
			if (buffer != null
				&& offset > -1
				// Offset can be at the end of the buffer since a new array may be created.
				// Copy will still complain if the array isn't big enough for offset + the size of the other array (count).
				&& offset <= buffer.Length
				&& count > -1
				// Make sure we don't read more bytes than we have had allocated.
				&& offset + count <= buffer.Length)
			{
				// The handle is checked before its raw value is taken. The IntPtr overload builds
				// the overlapped structure and keeps it pinned until completionRoutine has run;
				// unlike this level, it checks completionRoutine and returns false for null.
				toReturn = hFile != null
					&& !hFile.IsInvalid
					&& TryReadFileEx(hFile.DangerousGetHandle(), buffer, offset, count, cancelEventArgs, completionRoutine);
			}

			return toReturn;
		}
		#endregion
		#endregion
		#region WriteFile
		#region TryWriteFile
		/// <summary>
		/// Synchronous core of the throwing writes. At offset 0 the buffer array is handed over
		/// directly with count as the length. Otherwise the count bytes starting at offset are
		/// copied into a new array first; for example, offset 2 and count 3 send buffer[2] through
		/// buffer[4].
		/// </summary>
		private static bool TryWriteFile(IntPtr hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesWritten, IntPtr overlapped)
		{
			bool toReturn;
			byte[] data;
			if (offset == 0)
			{
				data = buffer;
			}
			else
			{
				data = new byte[count];
				Array.Copy(buffer, offset, data, 0, count);
			}

			UInt32 written;
			if (WriteFile(hFile, data, (UInt32)count, out written, overlapped))
			{
				numberOfBytesWritten = (Int32)written;
				toReturn = true;
			}
			else
			{
				numberOfBytesWritten = 0;
				toReturn = false;
			}
			return toReturn;
		}

		/// <summary>
		/// Throws for a null or invalid handle or a null buffer. A false native result returns
		/// false with numberOfBytesWritten 0. The overlapped handle is unwrapped through
		/// GetHandleOrZero.
		/// </summary>
		public static bool TryWriteFile(SafeHandle hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesWritten, SafeHandle overlapped)
		{
			if (hFile == null)
				throw new ArgumentNullException("hFile");
			if (hFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFile");
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			return TryWriteFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesWritten, GetHandleOrZero(overlapped));
		}

		/// <summary>
		/// Passes null as the overlapped SafeHandle to the overload above, which repeats the handle
		/// and buffer checks.
		/// </summary>
		public static bool TryWriteFile(SafeHandle hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesWritten)
		{
			if (hFile == null)
				throw new ArgumentNullException("hFile");
			if (hFile.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hFile");
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			return TryWriteFile(hFile, buffer, offset, count, out numberOfBytesWritten, null);
		}

		/// <summary>
		/// Core for a caller-supplied NativeOverlapped that does not throw: bad arguments and a
		/// failed native write both return false with numberOfBytesWritten 0. offset may equal
		/// buffer.Length only when count is 0.
		/// </summary>
		private static bool TryWriteFile(IntPtr hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesWritten, ref NativeOverlapped overlapped)
		{
			bool toReturn = false;
			numberOfBytesWritten = 0;
			if (buffer != null
				&& offset > -1
				// Offset can equal buffer count since the Copy method will still throw if the underlying array isn't big enough for the index + count.
				&& offset <= buffer.Length
				&& count > -1
				&& offset + count <= buffer.Length)
			{
				byte[] data;
				if (offset == 0)
				{
					data = buffer;
				}
				else
				{
					data = new byte[count];
					Array.Copy(buffer, offset, data, 0, count);
				}

				UInt32 written;
				if (WriteFile(hFile, data, (UInt32)count, out written, ref overlapped))
				{
					numberOfBytesWritten = (Int32)written;
					toReturn = true;
				}
			}

			return toReturn;
		}

		/// <summary>
		/// Adds the handle checks in front of the private overload, so any bad argument gives false
		/// rather than an exception.
		/// </summary>
		public static bool TryWriteFile(SafeHandle hFile, byte[] buffer, int offset, int count, out Int32 numberOfBytesWritten, ref NativeOverlapped overlapped)
		{
			bool toReturn = false;
			numberOfBytesWritten = 0;
			if (hFile != null
				&& !hFile.IsInvalid
				&& buffer != null
				&& offset > -1
				// offset can equal buffer count to allow for opening a file and appending to it;
				// as in, set the pointer on the file to the end. Otherwise, Array.Copy will throw
				// when the arary isn't big enough for index + count.
				&& offset <= buffer.Length
				&& count > -1
				&& offset + count <= buffer.Length)
			{
				toReturn = TryWriteFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesWritten, ref overlapped);
			}

			return toReturn;
		}

		/// <summary>
		/// For callers that do not need the byte count; the count written to the local is dropped.
		/// </summary>
		public static bool TryWriteFile(SafeHandle hFile, byte[] buffer, int offset, int count, ref NativeOverlapped overlapped)
		{
			int numberOfBytesWritten;
			return TryWriteFile(hFile, buffer, offset, count, out numberOfBytesWritten, ref overlapped);
		}
		#endregion
		#endregion
	}
}
