using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace System.Native
{
	public static partial class Win32
	{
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

			// A false result from the native flush throws with the last system error.
			MustEqual(FlushFileBuffers(GetHandleOrZero(hFile)), true);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="fileName"/> is not valid or is empty</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="fileName"/> is null</exception>
		public static FileAttributes GetFileAttributes(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			if (fileName == String.Empty)
			{
				throw new ArgumentException("Value is empty", "fileName");
			}
			if (!IsValidFileName(fileName))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
			}

			// GetFileAttributes_ signals failure by returning all bits set, so that value throws
			// instead of being read as a set of flags.
			return (FileAttributes)MustNotEqual(GetFileAttributes_(fileName), unchecked((FILE_ATTRIBUTE)UInt32.MaxValue));

		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="fileName"/> is not valid or is empty</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="fileName"/> is null</exception>
		public static WIN32_FILE_ATTRIBUTE_DATA GetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS infoLevelId)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			if (fileName == String.Empty)
			{
				throw new ArgumentException("Value is empty", "fileName");
			}
			if (!IsValidFileName(fileName))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
			}

			WIN32_FILE_ATTRIBUTE_DATA data;
			// A false result throws, so the returned data has always been filled.
			MustEqual(GetFileAttributesEx(fileName, infoLevelId, out data), true);

			return data;
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="fileName"/> is not valid or is empty</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="fileName"/> is null</exception>
		public static WIN32_FILE_ATTRIBUTE_DATA GetFileAttributesEx(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			if (fileName == String.Empty)
			{
				throw new ArgumentException("Value is empty", "fileName");
			}
			if (!IsValidFileName(fileName))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
			}

			// Uses the standard info level, which fills WIN32_FILE_ATTRIBUTE_DATA.
			return GetFileAttributesEx(fileName, GET_FILEEX_INFO_LEVELS.Standard);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hFile"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFile"/> is null</exception>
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

			UInt32 size, high = 0;
			size = GetFileSize(hFile.DangerousGetHandle(), ref high);

			// An all-ones low part is ambiguous, because it is also a valid low half of a large
			// file's size. It is treated as failure only when the high part is zero; a non-zero
			// high part means the call succeeded.
			if (size == UInt32.MaxValue && high == 0)
			{
				throw new Win32Exception();
			}

			// The low and high 32-bit halves from the native call are combined into one 64-bit
			// size, so files over 4 GB report their full length.
			return MAKEQWORD(size, high);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="path"/> is empty</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="path"/> is null</exception>
		public static string GetLongPathName(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			if (path == String.Empty)
			{
				throw new ArgumentException("Value is empty", "path");
			}

			// The first call passes no buffer and gets back the length the long path needs. A
			// result of zero means failure and throws.
			int length = MustBeGreaterThan(GetLongPathName(path, null, 0), 0);
			// The builder is sized from the first call so the second call has room to fill it.
			var builder = new System.Text.StringBuilder(length);
			// The second call does the actual fill. The path can change between the two calls, so
			// this result is checked for zero again.
			MustBeGreaterThan(GetLongPathName(path, builder, length), 0);

			return builder.ToString();
		}

		private static bool IsValidFileName(string fileName)
		{
			// Only the characters the platform lists as invalid for paths are rejected.
			return fileName.IndexOfAny(Path.GetInvalidPathChars()) == -1;
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hFile"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFile"/> is null</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="buffer"/> is null</exception>
		/// <exception cref="OverflowException"> <paramref name="offset"/> is not 0, <paramref name="count"/> does not fit in uint</exception>
		public static int ReadFile(SafeHandle hFile, byte[] buffer, int offset, int count)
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

			int numberOfBytesRead;
			// The reading helper returns false on failure, and that becomes an exception here.
			MustEqual(TryReadFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesRead, IntPtr.Zero), true);
			return numberOfBytesRead;
		}

		public static bool TryCreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, out SafeHandle result)
		{
			// The out parameter must be assigned before the short-circuit test. A null or invalid
			// name therefore returns false with result null, and never throws.
			result = null;
			return !String.IsNullOrEmpty(fileName) && IsValidFileName(fileName) && TryCreateFileImp(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes, out result);
		}

		public static bool TryCreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, out SafeHandle result)
		{
			result = null;
            return !String.IsNullOrEmpty(fileName) && IsValidFileName(fileName) && TryCreateFileImp(fileName, desiredAccess, shareMode, IntPtr.Zero, creationDisposition, attributes, out result);
		}
		public static bool TryCreateFile(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES attributes, out SafeHandle result)
		{
			result = null;
			return !String.IsNullOrEmpty(fileName) && IsValidFileName(fileName) && TryCreateFileImp(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes, out result);
		}

		public static bool TryCreateFile(string fileName, FileMode mode, FileAccess access, FileShare share, out SafeHandle result)
		{
			return TryCreateFile(fileName, mode, access, share, FILE_FLAGS_AND_ATTRIBUTES.NORMAL, out result);
		}

		public static bool TryCreateFile(string fileName, FileMode mode, FileAccess access, FileShare share, FILE_FLAGS_AND_ATTRIBUTES fileFlags, out SafeHandle result)
		{
			var creationDisposition = Cast(mode);
			var desiredAcess = Cast(access);
			var shareMode = Cast(share);
			// Same contract as the other overloads. The FileMode, FileAccess and FileShare values
			// are mapped to native flags before validation, and the security attributes are zero.
			result = null;
            return !String.IsNullOrEmpty(fileName) && IsValidFileName(fileName) && TryCreateFileImp(fileName, desiredAcess,
shareMode, IntPtr.Zero, creationDisposition, fileFlags, out result);
		}

		private static bool TryCreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, IntPtr securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes, out SafeHandle result)
		{
			var hFile = CreateFile_(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero);
			// CreateFile_ can report failure as either zero or the invalid-handle value, and both
			// are rejected here. Only a real handle gets wrapped, with ownership passed to the
			// wrapper, which is told the file name and flags.
			result = hFile != IntPtr.Zero && hFile != InvalidHandle ? FileHandleToSafeHandle(hFile, true, fileName, flagsAndAttributes) : null;
			return result != null;
		}
		private static bool TryCreateFileImp(string fileName, FILE_DESIRED_ACCESS desiredAccess, FILE_SHARE shareMode, ref SECURITY_ATTRIBUTES securityAttributes, FILE_CREATE_DISPOSITION creationDisposition, FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes, out SafeHandle result)
		{
			var hFile = CreateFile_(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero);
			result = hFile != IntPtr.Zero && hFile != InvalidHandle ? FileHandleToSafeHandle(hFile, true, fileName, flagsAndAttributes) : null;
			return result != null;
		}

		/// <exception cref="ArgumentException"> <paramref name="fileName"/> is not valid or is empty</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="fileName"/> is null</exception>
		public static bool TryFindFirstFile(string fileName, ref WIN32_FIND_DATA data, out SafeHandle result)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			if (fileName == String.Empty)
			{
				throw new ArgumentException("Value is empty", "fileName");
			}
			if (!IsValidFileName(fileName))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
			}

			var hFile = FindFirstFile_(fileName, ref data);

			// FindFirstFile_ reports failure only through the invalid-handle value. A find handle
			// is closed by its own wrapper type, not by the file-handle close.
			result = hFile != InvalidHandle ? new SafeFindHandle(hFile, true) : null;
			return result != null;
		}




		/// <exception cref="ArgumentException"> <paramref name="fileName"/> is not valid or is empty</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="fileName"/> is null</exception>
		public static bool TryGetFileAttributesEx(string fileName, GET_FILEEX_INFO_LEVELS fileInfoLevel, out WIN32_FILE_ATTRIBUTE_DATA result)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}

			if (fileName == String.Empty)
			{
				throw new ArgumentException("Value is empty", "fileName");
			}
			if (!IsValidFileName(fileName))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
			}


			// Unlike the throwing overload, a failed native call here just returns false; only bad
			// arguments throw.
			return GetFileAttributesEx(fileName, fileInfoLevel, out result);
		}

		static bool TryReadFile(IntPtr hFile, byte[] buffer, int offset, int count, out int numberOfBytesRead, IntPtr overlapped)
		{
			// With offset zero the native call reads straight into the caller's array. Otherwise
			// it reads into a temporary array of count bytes, because the native call always
			// writes from index 0.
			var copyToOriginal = offset == 0;
			byte[] internalBuffer = copyToOriginal ? buffer : new byte[count];
			uint nNumberOfBytesRead;
			bool result;
			if (ReadFile(hFile, internalBuffer, (uint)count, out nNumberOfBytesRead, overlapped))
			{
				if (!copyToOriginal)
				{
					// Moves the temporary bytes to the requested offset in the caller's array. It
					// copies count bytes, whatever number was actually read.
					Array.Copy(internalBuffer, 0, buffer, offset, count);
				}
				numberOfBytesRead = (int)nNumberOfBytesRead;
				result = true;
			}
			else
			{
				// On failure the out value is zero, so callers never see a stale count.
				numberOfBytesRead = 0;
				result = false;
			}
			return result;
		}

		/// <exception cref="ArgumentException"> <paramref name="hFile"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFile"/> is null</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="buffer"/> is null</exception>
		public static bool TryReadFile(SafeHandle hFile, byte[] buffer, int offset, int count, out int numberOfBytesRead)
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

			return TryReadFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesRead, IntPtr.Zero);
		}

		static bool TryWriteFile(IntPtr hFile, byte[] buffer, int offset, int count, out int numberOfBytesWritten, IntPtr overlapped)
		{
			byte[] internalBuffer;
			// The native call always reads from index 0. A slice that starts elsewhere is first
			// copied into a temporary array of count bytes.
			if (offset == 0)
			{
				internalBuffer = buffer;
			}
			else
			{
				internalBuffer = new byte[count];
				Array.Copy(buffer, offset, internalBuffer, 0, count);
			}
			uint nNumberOfBytesWritten;
			if (WriteFile(hFile, internalBuffer, (uint)count, out nNumberOfBytesWritten, overlapped))
			{
				numberOfBytesWritten = (int)nNumberOfBytesWritten;
				return true;
			}
			else
			{
				numberOfBytesWritten = 0;
				return false;
			}
		}

		/// <exception cref="ArgumentException"> <paramref name="hFile"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFile"/> is null</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="buffer"/> is null</exception>
		public static bool TryWriteFile(SafeHandle hFile, byte[] buffer, int offset, int count, out int numberOfBytesWritten, SafeHandle overlapped)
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
            return TryWriteFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesWritten, GetHandleOrZero(overlapped));
		}

		/// <exception cref="ArgumentException"> <paramref name="hFile"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFile"/> is null</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="buffer"/> is null</exception>
		public static bool TryWriteFile(SafeHandle hFile, byte[] buffer, int offset, int count, out int numberOfBytesWritten)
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

			// Forwards to the overload that takes an overlapped handle, passing null.
			return TryWriteFile(hFile, buffer, offset, count, out numberOfBytesWritten, null);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hFile"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFile"/> is null</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="buffer"/> is null</exception>
		/// <exception cref="OverflowException"> <paramref name="count"/> does not fit in uint</exception>
		public static int WriteFile(SafeHandle hFile, byte[] buffer, int offset, int count)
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

			int numberOfBytesWritten;
			// A failed write throws here, unlike TryWriteFile, which only returns false.
			MustEqual(TryWriteFile(hFile.DangerousGetHandle(), buffer, offset, count, out numberOfBytesWritten, IntPtr.Zero), true);
			return numberOfBytesWritten;
		}


		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static void ChangeDisplaySettingsEx(string deviceName, ref DEVMODE devMode, CDS flags, SafeHandle lParam)
		{
			// The window argument is reserved and passed as zero. Only a successful change result
			// passes; every other result throws.
			MustEqual(ChangeDisplaySettingsEx(deviceName, ref devMode, new IntPtr(0), flags, GetHandleOrZero(lParam)), DISP.CHANGE_SUCCESSFUL);
		}


		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		public static SafeHandle CreateCompatibleDC(SafeHandle hDC)
		{
			// A null or empty source handle becomes zero, which asks for a memory DC compatible
			// with the screen.
			var hdcCompatible = MustNotEqual(CreateCompatibleDC(GetHandleOrZero(hDC)), IntPtr.Zero);
			return new SafeDcHandle(hdcCompatible, true, true);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle CreateDC(string driver, string device, ref DEVMODE devMode)
		{
			// No output-device argument is passed; the device is picked by driver and device name
			// with the given mode.
			var idc = MustNotEqual(CreateDC_(driver, device, null, ref devMode), IntPtr.Zero);
			return new SafeDcHandle(idc, true, true);
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static void DeleteBrush(SafeHandle hBrush)
		{
			// Throws if GDI refuses to delete the brush.
			MustEqual(DeleteObject(hBrush.DangerousGetHandle()), true);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hfont"/> is null</exception>
		public static void DeleteFont(SafeHandle hfont)
		{
			if (hfont == null)
			{
				throw new ArgumentNullException("hfont");
			}

			// Throws if GDI refuses to delete the font.
			MustEqual(DeleteObject(hfont.DangerousGetHandle()), true);
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static void DeletePen(SafeHandle hPen)
		{
			// Throws if GDI refuses to delete the pen.
			MustEqual(DeleteObject(hPen.DangerousGetHandle()), true);
		}

		public static bool EnumDisplayDevices(string devName, uint devNum, ref DISPLAY_DEVICE displayDevice, DISPLAY_DEVICE_STATE flags)
		{
			return EnumDisplayDevices_(devName, devNum, ref displayDevice, flags);
		}

		public static bool EnumDisplaySettings(string deviceName, DEVMODE_ENUM modeNum, ref DEVMODE devMode)
		{
			return EnumDisplaySettings_(deviceName, modeNum, ref devMode);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDC"/> is null</exception>
		public static SafeHandle GetCurrentObject(SafeHandle hDC, OBJ objectType)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}
			var currentObject = MustNotEqual(GetCurrentObject(hDC.DangerousGetHandle(), objectType), IntPtr.Zero);
			// The current object still belongs to the DC. It is wrapped without ownership so that
			// disposing the wrapper never deletes it.
			return new SafeObjectHandle(currentObject, false);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle GetDC(IntPtr hWnd)
		{
			var hdc = MustNotEqual(GetDC_(hWnd), IntPtr.Zero);
			// The window handle is kept with the DC, because a DC from GetDC_ is released against
			// the window it came from.
			return new SafeDcHandle(hdc, hWnd, true);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="graphics"/> is null</exception>
		public static SafeHandle GetDC(System.Drawing.Graphics graphics)
		{
			if (graphics == null)
			{
				throw new ArgumentNullException("graphics");
			}

			var hdc = MustNotEqual(graphics.GetHdc(), IntPtr.Zero);
			// A DC taken from a Graphics must be handed back to that same Graphics, so the wrapper
			// keeps it.
			return new SafeGraphicsDcHandle(hdc, graphics, true);
		}


		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle GetDC()
		{
			// A zero window handle asks for the DC of the whole screen.
			return GetDC(IntPtr.Zero);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeDcHandle GetDCEx(IntPtr hWnd, SafeHandle clipRegionHandle, DCX flags)
		{

			var hdc = MustNotEqual(GetDCEx_(hWnd, GetHandleOrZero(clipRegionHandle), flags), IntPtr.Zero);
			return new SafeDcHandle(hdc, hWnd, true);
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeDcHandle GetDCEx(IntPtr hWnd, IntPtr hRegion, DCX flags)
		{

            var hdc = MustNotEqual(GetDCEx_(hWnd, hRegion, flags), IntPtr.Zero);
			return new SafeDcHandle(hdc, hWnd, true);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDC"/> is null</exception>
		public static int GetDeviceCaps(SafeHandle hDC, DEVICE_CAPS index)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}

			// The handle was already checked as non-null and valid, so this always passes the real
			// handle.
			return GetDeviceCaps(GetHandleOrZero(hDC), index);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static Size GetDpi()
		{
			// The screen DC is released when the using block ends, after both DPI values are read.
			using (var hdc = GetDC())
			{
				return GetDpi(hdc);
			}
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static Size GetDpi(IntPtr hDC)
		{

			int dpiX = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSX);
			int dpiY = GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSY);
			return new Size(dpiX, dpiY);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static Size GetDpi(SafeHandle hDC)
		{
			return GetDpi(GetHandleOrZero(hDC));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int GetDpiY()
		{
			using (var hdc = GetDC())
			{
				return GetDpiY(hdc);
			}
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int GetDpiY(SafeHandle hDC)
		{
			// A null handle falls back to a temporary screen DC rather than failing.
			return hDC == null ? GetDpiY() : GetDeviceCaps(hDC.DangerousGetHandle(), DEVICE_CAPS.LOGPIXELSY);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int GetDpiY(IntPtr hDC)
		{
			// A zero handle falls back to a temporary screen DC rather than failing.
			return hDC == IntPtr.Zero ? GetDpiY() : (int)GetDeviceCaps(hDC, DEVICE_CAPS.LOGPIXELSY);
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDC"/> is null</exception>
		public static LAYOUT GetLayout(SafeHandle hDC)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}

			// GetLayout reports failure as all bits set, which is never a valid layout
			// combination.
			return MustNotEqual(GetLayout(GetHandleOrZero(hDC)), unchecked((LAYOUT)UInt32.MaxValue));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static void GetObject(IntPtr hGdiObj, int bufferSize, IntPtr hBuffer)
		{
			MustNotEqual(GetObject_(hGdiObj, bufferSize, hBuffer), 0);
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hBuffer"/> or <paramref name="hGdiObj"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hGdiObj"/> is null</exception>
		public static void GetObject(SafeHandle hGdiObj, int bufferSize, SafeHandle hBuffer)
		{
			if (hGdiObj == null)
			{
				throw new ArgumentNullException("hGdiObj");
			}

			if (hGdiObj.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hGdiObj");
			}

			GetObject(hGdiObj.DangerousGetHandle(), bufferSize, GetHandleOrZero(hBuffer));
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static object GetObject(SafeHandle hGdiObj)
		{
			if (hGdiObj == null)
			{
				throw new ArgumentNullException("hGdiObj");
			}

			if (hGdiObj.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hGdiObj");
			}

			var objectType = GetObjectType(hGdiObj);
			switch (objectType)
			{
				case OBJ.BITMAP:
					int size = GetObjectSize(hGdiObj);
					// A bitmap handle can hold either a plain bitmap or a DIB section. The byte
					// count GDI reports tells the two apart, and any other size throws.
					if (size == Marshal.SizeOf(typeof(BITMAP)))
					{
						return GetObject<BITMAP>(hGdiObj);
					}
					else if (size == Marshal.SizeOf(typeof(DIBSECTION)))
					{
						return GetObject<DIBSECTION>(hGdiObj);
					}
					else
					{
						throw new InvalidOperationException("Invalid size returned for bitmap object");
					}
				case OBJ.BRUSH:
					return GetObject<LOGBRUSH>(hGdiObj);
				case OBJ.FONT:
					return GetObject<LOGFONT>(hGdiObj);
				case OBJ.PAL:
					throw new NotSupportedException();
				case OBJ.PEN:
					// A pen may have been created as a plain or an extended pen. Only an exact
					// plain-pen size is read as LOGPEN; every other size is read as EXTLOGPEN.
					int penSize = GetObjectSize(hGdiObj);
					if (penSize == Marshal.SizeOf(typeof(LOGPEN)))
					{
						return GetObject<LOGPEN>(hGdiObj);
					}
					else
					{
						return GetObject<EXTLOGPEN>(hGdiObj);
					}
				case OBJ.REGION:
					throw new NotSupportedException();
				case OBJ.DC:
					throw new NotSupportedException();
				case OBJ.METADC:
					throw new NotSupportedException();
				case OBJ.MEMDC:
					throw new NotSupportedException();
				case OBJ.METAFILE:
					throw new NotSupportedException();
				case OBJ.EXTPEN:
					return GetObject<EXTLOGPEN>(hGdiObj);
				case OBJ.ENHMETADC:
					throw new NotSupportedException();
				case OBJ.ENHMETAFILE:
					throw new NotSupportedException();
				case OBJ.COLORSPACE:
					throw new NotSupportedException();
				default:
					throw new InvalidOperationException();
			}
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		static T GetObject<T>(IntPtr hGdiObj)
		{
			T obj;
			// The unmanaged buffer is exactly the size of T. It is converted to a managed struct
			// before the using block frees it.
			using (var buffer = Alloc<T>())
			{
				GetObject(hGdiObj, Marshal.SizeOf(typeof(T)), buffer.DangerousGetHandle());
				obj = buffer.ToStruct<T>();
			}
			return obj;

		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hGdiObj"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hGdiObj"/> is null</exception>
		internal static T GetObject<T>(SafeHandle hGdiObj)
		{
			if (hGdiObj == null)
			{
				throw new ArgumentNullException("hGdiObj");
			}

			if (hGdiObj.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hGdiObj");
			}

			return GetObject<T>(hGdiObj.DangerousGetHandle());
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int GetObjectSize(IntPtr hGdiObj)
		{
			// Calling with a zero size and no buffer asks GDI for the needed byte count. Zero
			// means the handle is not a GDI object, or the call failed.
			return MustNotEqual(GetObject_(hGdiObj, 0, IntPtr.Zero), 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hGdiObj"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hGdiObj"/> is null</exception>
		public static int GetObjectSize(SafeHandle hGdiObj)
		{
			if (hGdiObj == null)
			{
				throw new ArgumentNullException("hGdiObj");
			}

			if (hGdiObj.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hGdiObj");
			}

			return GetObjectSize(hGdiObj.DangerousGetHandle());
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static OBJ GetObjectType(IntPtr hGdiObj)
		{
			// An object type of zero is GDI's failure value, so it throws instead of reaching the
			// switch in GetObject.
			return MustNotEqual(GetObjectType_(hGdiObj), (OBJ)0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hGdiObj"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hGdiObj"/> is null</exception>
		public static OBJ GetObjectType(SafeHandle hGdiObj)
		{
			if (hGdiObj == null)
			{
				throw new ArgumentNullException("hGdiObj");
			}

			if (hGdiObj.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hGdiObj");
			}

			return GetObjectType(hGdiObj.DangerousGetHandle());
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle GetStockBrush(StockBrush pen)
		{
			return GetStockObject((StockObject)pen);
		}



		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle GetStockFont(StockFont font)
		{
			return GetStockObject((StockObject)font);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle GetStockObject(StockObject type)
		{
			var hGdiObj = MustNotEqual(GetStockObject_(type), IntPtr.Zero);
			// Stock objects belong to the system and must never be deleted, so the wrapper does
			// not own them.
			return new SafeObjectHandle(hGdiObj, false);
		}

		internal static IntPtr GetStockObjectPtr(StockObject type)
		{
			var hGdiObj = MustNotEqual(GetStockObject_(type), IntPtr.Zero);
			// Returns the raw pointer with no wrapper. Callers must not delete it.
			return hGdiObj;
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle GetStockPen(StockPen pen)
		{
			return GetStockObject((StockObject)pen);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static void ResetDC(IntPtr hDC, ref DEVMODE devMode)
		{
			// ResetDC returns the same DC on success, so any other value counts as failure.
			MustEqual(ResetDC_(hDC, ref devMode), hDC);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDC"/> is null</exception>
		public static void ResetDC(SafeHandle hDC, ref DEVMODE devMode)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}

			ResetDC(hDC.DangerousGetHandle(), ref devMode);
		}
		public static int SaveDC(IntPtr hDC)
		{
			// Returns the saved-state number for restoring later. No error check is made here.
			return SaveDC_(hDC);
		}
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDC"/> is null</exception>
		public static int SaveDC(SafeHandle hDC)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}

			return SaveDC(hDC.DangerousGetHandle());
		}


		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle SelectBrush(SafeHandle hDc, SafeHandle hBrush)
		{
			return SelectObject(hDc, hBrush);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hFont"/> is invalid</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDc"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hFont"/> is null</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDc"/> is null</exception>
		public static SafeHandle SelectFont(SafeHandle hDc, SafeHandle hFont)
		{
			return SelectObject(hDc, hFont);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDc"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDc"/> or <paramref name="font"/> is null</exception>
		public static SafeHandle SelectFont(SafeHandle hDc, System.Drawing.Font font)
		{
			var hFont = GetFontHandle(font);

			// The font handle belongs to the Font object. Disposing the returned wrapper clears
			// the handle to zero, so the Font's handle is not freed along with the wrapper.
			return new WrappedSafeHandle(SelectFont(hDc, hFont), null, () => hFont.SetHandle(IntPtr.Zero));
		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static IntPtr SelectObject(IntPtr hDC, IntPtr hObject)
		{
			// Zero is treated as failure and throws.
			return MustNotEqual(SelectObject_(hDC, hObject), IntPtr.Zero);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle SelectObject(SafeHandle hDC, SafeHandle hObject)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}

			if (hObject == null)
			{
				throw new ArgumentNullException("hObject");
			}

			if (hObject.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hObject");
			}

			// SelectObject returns the object that was selected before. It is wrapped with no
			// cleanup because it still belongs to whoever created it; callers select it back to
			// restore the DC.
			return new SafeNoCleanupNecessaryHandle(SelectObject(GetHandleOrZero(hDC), GetHandleOrZero(hObject)));
		}


		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static SafeHandle SelectPen(SafeHandle hDc, SafeHandle hPen)
		{
			return SelectObject(hDc, hPen);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static LAYOUT SetLayout(IntPtr hDC, LAYOUT layout)
		{
			// SetLayout returns the previous layout on success, and all bits set on failure.
			return MustNotEqual(SetLayout_(hDC, layout), unchecked((LAYOUT)UInt32.MaxValue));

		}
		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		/// <exception cref="ArgumentException"> <paramref name="hDC"/> is invalid</exception>
		/// <exception cref="ArgumentNullException"> <paramref name="hDC"/> is null</exception>
		public static LAYOUT SetLayout(SafeHandle hDC, LAYOUT layout)
		{
			if (hDC == null)
			{
				throw new ArgumentNullException("hDC");
			}

			if (hDC.IsInvalid)
			{
				throw new ArgumentException("Handle is invalid", "hDC");
			}

			return SetLayout(GetHandleOrZero(hDC), layout);
		}

		////////////////////////////////////////////////////////////////////////////


		private static LVIS INDEXTOSTATEIMAGEMASK(int i)
		{
			// The state-image index sits in bits 12 to 15 of the item state. For example, 2
			// shifted by 12 gives 0x2000.
			return (LVIS)(i << 12);
		}


		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int ListView_ApproximateViewRect(IntPtr hwnd, int iWidth, int iHeight, int iCount)
		{
			// Width goes in the low word and height in the high word. Each is cut to 16 bits, so
			// values outside 0 to 65535 wrap.
			return (int)(SNDMSG(hwnd, LVM.APPROXIMATEVIEWRECT, (object)iCount, (object)MAKELPARAM((ushort)iWidth, (ushort)iHeight)));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_Arrange(IntPtr hwndLV, uint code)
		{
			return ((int)(SNDMSG(hwndLV, LVM.ARRANGE, (object)code, null)) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static IntPtr ListView_CreateDragImage(IntPtr hwnd, int i, System.Drawing.Point upperLeft)
		{
			var pupr = (POINT)upperLeft;
			// The drag-image handle comes back as the message result, and the upper-left point is
			// passed as a POINT.
			return new IntPtr((int)(SNDMSG(hwnd, LVM.CREATEDRAGIMAGE, (object)i, (object)pupr)));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_DeleteAllItems(IntPtr hwnd)
		{
			return ((int)(SNDMSG(hwnd, LVM.DELETEALLITEMS, null, null)) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_DeleteColumn(IntPtr hwnd, int iCol)
		{
			return ((int)(SNDMSG(hwnd, LVM.DELETECOLUMN, (object)iCol, null)) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_DeleteItem(IntPtr hwnd, int i)
		{
			return ((int)(SNDMSG(hwnd, LVM.DELETEITEM, (object)i, null)) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static IntPtr ListView_EditLabel(IntPtr hwndLV, int i)
		{
			return new IntPtr((int)(SNDMSG(hwndLV, LVM.EDITLABELW, (object)i, null)));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int ListView_EnableGroupView(IntPtr hwnd, bool fEnable)
		{
			// The message takes the flag as an integer, 1 for enable and 0 for disable.
			return (int)(SNDMSG(hwnd, LVM.ENABLEGROUPVIEW, (object)(int)(fEnable ? 1 : 0), null));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_EnsureVisible(IntPtr hwndLV, int i, bool fPartialOK)
		{
			// fPartialOK travels as 1 or 0 in the low word; the high word is zero.
			return ((int)(SNDMSG(hwndLV, LVM.ENSUREVISIBLE, (object)i, (object)(MAKELPARAM((ushort)(fPartialOK ? 1 : 0), 0)))) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static int ListView_FindItem(IntPtr hwnd, int iStart, ref LV_FINDINFO plvfi)
		{
			// Returns the index of the found item, or -1 when none matches.
			return (int)(SNDMSG(hwnd, LVM.FINDITEMW, (object)iStart, (object)plvfi));
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static System.Drawing.Color ListView_GetBkColor(IntPtr hwnd)
		{
			// The message number of the background-color query is the list-view base message
			// itself. The COLORREF result is converted to a Color.
			return (System.Drawing.Color)(COLORREF)(uint)SNDMSG(hwnd, LVM.FIRST, null, null);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_GetBkImage(IntPtr hwnd, IntPtr plvbki)
		{
			return ((int)(SNDMSG(hwnd, LVM.GETBKIMAGEW, null, (object)plvbki)) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_GetCallbackMask(IntPtr hwnd)
		{
			// Only reports whether any callback bits are set, not which ones.
			return ((int)(SNDMSG(hwnd, LVM.GETCALLBACKMASK, null, null)) != 0);
		}

		/// <exception cref="Win32Exception">Fails if can't be done</exception>
		public static bool ListView_GetCheckState(IntPtr hwndLV, int i)
		{
			// Takes the state-image index out of bits 12 and up and subtracts one. Image 1 gives
			// 0, which reads as unchecked; image 2 gives 1, which reads as checked. An item with
			// no state image gives -1, which also reads as non-zero.
			return ((int)((SNDMSG(hwndLV, LVM.GETITEMSTATE, (object)i, (object)LVIS.STATEIMAGEMASK) >> 12) - 1) != 0);
		}
	}
}
