/*
 * Wraps Win32 calls for modules, events, mutexes, semaphores, waits, file I/O, the print dialog,
 * locale settings, combo boxes, keyboard state and hot keys behind argument-checked static
 * methods. Most overloads that take the target object as a SafeHandle reject a null or invalid
 * handle, unwrap the raw value and forward to an IntPtr overload or a native import. Native
 * results are passed through MustEqual or MustNotEqual with the success value, while Try methods
 * turn a zero handle into false and a null result. New handles come back wrapped in SafeHandle
 * subclasses. Hot-key registration draws ids from a shared, lock-guarded counter.
 */
namespace System.Native
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Threading;
	using System.Windows.Forms;
	using Microsoft.Win32.SafeHandles;

	public static partial class Win32
    {
		/// <summary>
		/// The IntPtr overload does no argument checks and passes the native BOOL result to
		/// MustEqual with true as the expected value. The SafeHandle overload below checks the
		/// handle first and then forwards here.
		/// </summary>
		public static void DisableThreadLibraryCalls(IntPtr hModule) { MustEqual(DisableThreadLibraryCalls_(hModule), true); }
        public static void DisableThreadLibraryCalls(SafeHandle hModule)
		{
			if (hModule == null) { throw new ArgumentNullException("hModule"); }
			if (hModule.IsInvalid) { throw new ArgumentException("Handle is invalid", "hModule"); }
			DisableThreadLibraryCalls(GetHandleOrZero(hModule));
		}

		/// <summary>
		/// Forwarded to by the SafeHandle overload and by LibraryExists. The native result goes to
		/// MustEqual with true as the expected value.
		/// </summary>
		public static void FreeLibrary(IntPtr hModule) { MustEqual(FreeLibrary_(hModule), true); }
        public static void FreeLibrary(SafeHandle hModule)
		{
			if (hModule == null) { throw new ArgumentNullException("hModule"); }
			if (hModule.IsInvalid) { throw new ArgumentException("Handle is invalid", "hModule"); }
			FreeLibrary(GetHandleOrZero(hModule));
		}

		/// <summary>
		/// Checks the handle and forwards the raw value with the exit code to the IntPtr overload.
		/// The Win32 function of this name does not return to its caller, because it ends the
		/// calling thread after the library is freed.
		/// </summary>
		public static void FreeLibraryAndExitThread(SafeHandle hModule, UInt32 exitCode)
		{
			if (hModule == null) { throw new ArgumentNullException("hModule"); }
			if (hModule.IsInvalid) { throw new ArgumentException("Handle is invalid", "hModule"); }
			FreeLibraryAndExitThread(GetHandleOrZero(hModule), exitCode);
		}

		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms683197.aspx
        public static string GetModuleFileName()
		{
			// The buffer is MAX_PATH characters long, sized in bytes as MAX_PATH * sizeof(char),
			// which is two bytes per UTF-16 character. A zero length from the native call means
			// failure and goes to MustNotEqual.
			string result;
			using (SafeHandle hMem = Alloc(MAX_PATH * sizeof(char)))
			{
				// GetModuleHandle_(null) yields the handle of the process's own executable, so the
				// path returned is that of the running program and not of this library. The string
				// is read before the using block disposes the buffer.
				MustNotEqual(GetModuleFileName(GetModuleHandle_(null), hMem.DangerousGetHandle(), MAX_PATH), 0);
				result = PtrToStringUni(hMem);
			}
			return result;
		}

        public static IntPtr GetModuleHandle(string moduleName)
		{
			// No null check is done here. A null name reaches the native call, which then returns
			// the executable's own module handle, and a zero result goes to MustNotEqual.
			IntPtr result = MustNotEqual(GetModuleHandle_(moduleName), IntPtr.Zero);
			return result;
		}

		public static IntPtr GetProcAddress(IntPtr hModule, string procedureName)
		{
			// A null or empty name is rejected before the native lookup. A zero address from the
			// lookup is passed to MustNotEqual.
			if (procedureName == null) { throw new ArgumentNullException("procedureName"); }
			if (procedureName == string.Empty) { throw new ArgumentException("Value is empty", "procedureName"); }
			return MustNotEqual(GetProcAddress_(hModule, procedureName), IntPtr.Zero);
		}
        public static IntPtr GetProcAddress(SafeHandle hModule, string procedureName)
		{
			if (hModule == null) { throw new ArgumentNullException("hModule"); }
			if (hModule.IsInvalid) { throw new ArgumentException("Handle is invalid", "hModule"); }
			if (procedureName == null) { throw new ArgumentNullException("procedureName"); }
			if (procedureName == string.Empty) { throw new ArgumentException("Value is empty", "procedureName"); }
			// This overload returns the raw address as it is, so a zero address reaches the caller
			// instead of going to MustNotEqual.
			return GetProcAddress_(GetHandleOrZero(hModule), procedureName);
		}

		public static bool LibraryExists(string fileName)
		{
			if (fileName == null) { throw new ArgumentNullException("fileName"); }
			if (fileName == string.Empty) { throw new ArgumentException("Value is empty", "fileName"); }
			// The same three checks, null, empty and IsValidFileName, come before every load in
			// LibraryExists, LoadLibrary and LoadLibraryEx.
			if (IsValidFileName(fileName) == false) { throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName"); }

			bool result = false;
			// Whether the library exists is tested by actually loading it, so the module's
			// initialisation runs. A zero handle means the load failed and gives false. A
			// successful load is freed again at once through the checked FreeLibrary overload.
			IntPtr hLibrary = LoadLibrary_(fileName);
			if (hLibrary != IntPtr.Zero)
			{
				FreeLibrary(hLibrary);
				result = true;
			}
			return result;
		}

        public static SafeHandle LoadLibrary(string fileName)
		{
			if (fileName == null) { throw new ArgumentNullException("fileName"); }
			if (fileName == string.Empty) { throw new ArgumentException("Value is empty", "fileName"); }
			if (IsValidFileName(fileName) == false) { throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName"); }

			// A zero handle is passed to MustNotEqual. The handle is then wrapped in a
			// SafeLibraryHandle built with true as its second argument.
			IntPtr valueptr = MustNotEqual(LoadLibrary_(fileName), IntPtr.Zero);
			return new SafeLibraryHandle(valueptr, true);
		}

		public static SafeHandle LoadLibraryEx(string fileName, LoadLibraryExFlags flags)
		{
			if (fileName == null) { throw new ArgumentNullException("fileName"); }
			if (fileName == string.Empty) { throw new ArgumentException("Value is empty", "fileName"); }
			if (IsValidFileName(fileName) == false) { throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName"); }

            // Same as LoadLibrary, except that LoadLibraryEx_ gets the flags and IntPtr.Zero for
            // its reserved file-handle argument.
            var valueptr = MustNotEqual(LoadLibraryEx_(fileName, IntPtr.Zero, flags), IntPtr.Zero);
			return new SafeLibraryHandle(valueptr, true);
		}

		public static SafeHandle CreateEvent(SafeHandle hSecurityAttributes, bool manualReset, bool initialState, string name)
		{
			// The security attributes travel as whatever GetHandleOrZero yields for the given
			// SafeHandle, and a null name gives an unnamed event. A zero handle goes to
			// MustNotEqual, and the rest is wrapped in a SafeEventHandle.
			IntPtr ptr = MustNotEqual(CreateEvent(GetHandleOrZero(hSecurityAttributes), manualReset, initialState, name), IntPtr.Zero);
			return new SafeEventHandle(ptr);
		}
		public static SafeHandle CreateEvent(bool manualReset, bool initialState, string name)
		{
            // Passes IntPtr.Zero for the security attributes, so the event gets default security.
            IntPtr ptr = MustNotEqual(CreateEvent(IntPtr.Zero, manualReset, initialState, name), IntPtr.Zero);
			return new SafeEventHandle(ptr);
		}
        public static SafeHandle CreateEvent(ref SECURITY_ATTRIBUTES eventAttributes, bool manualReset, bool initialState, string name)
		{
            // The structure goes by reference straight to the native call, so the caller fills it
            // in beforehand.
            var ptr = MustNotEqual(CreateEvent_(ref eventAttributes, manualReset, initialState, name), IntPtr.Zero);
			return new SafeEventHandle(ptr);
		}

		// http://stackoverflow.com/a/229567
		public static SafeHandle CreateEvent(bool manualReset, bool initialState)
		{ return CreateEvent((SafeHandle)null, manualReset, initialState, null); }

        /// <summary>
        /// The mutex is requested with initial ownership set to true. On success the caller owns
        /// the new mutex through the returned handle.
        /// </summary>
        public static bool TryCreateNewMutex(string name, out SafeHandle result)
		{
			IntPtr ptr = MustNotEqual(CreateMutex(IntPtr.Zero, true, name), IntPtr.Zero);

			// CreateMutex hands back a handle even when the named mutex already exists; only the
			// last error tells the two cases apart. SUCCESS means this call created it, and any
			// error other than SUCCESS, ALREADY_EXISTS or ACCESS_DENIED is raised.
			ERROR last = MustEqual((ERROR)Marshal.GetLastWin32Error(), ERROR.SUCCESS, ERROR.ALREADY_EXISTS, ERROR.ACCESS_DENIED);
			// Only SUCCESS gives a handle and true. ALREADY_EXISTS and ACCESS_DENIED both set
			// result to null and return false, so a caller cannot tell those two cases apart from
			// the return value.
			if (last == ERROR.SUCCESS)
			{ result = new SafeEventHandle(ptr); }
			else
			{ result = null; }
			return (result != null);
		}

		public static SafeHandle CreateSemaphore(int initialCount, int maximumCount, string name)
		{
            // Takes no security attributes. initialCount and maximumCount go unchecked to the
            // native call. The handle is wrapped in a SafeWaitHandle that owns it and closes it on
            // dispose.
            var ptr = MustNotEqual(CreateSemaphore_(IntPtr.Zero, initialCount, maximumCount, name), IntPtr.Zero);
            return new SafeWaitHandle(ptr, true);
        }

        // http://www.pinvoke.net/default.aspx/kernel32/GlobalLock.html
		public static SafeHandle GlobalLock(IntPtr hBuffer)
		{
            // A zero pointer, which GlobalLock gives on failure, goes to MustNotEqual. The locked
            // pointer is wrapped in a SafeGlobalLockHandle built with true as its second argument.
            // GetPrinterOutputPort disposes this wrapper before it frees the memory.
            var ptr = MustNotEqual(GlobalLock_(hBuffer), IntPtr.Zero);
			return new SafeGlobalLockHandle(ptr, true);
		}
        public static SafeHandle GlobalLock(SafeHandle hBuffer)
		{
			if (hBuffer == null) { throw new ArgumentNullException("hBuffer"); }
			if (hBuffer.IsInvalid) { throw new ArgumentException("Handle is invalid", "hBuffer"); }
			// The raw value is taken with DangerousGetHandle and not with GetHandleOrZero, after
			// the null and IsInvalid checks.
			return GlobalLock(hBuffer.DangerousGetHandle());
		}

		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms684314.aspx
		public static SafeHandle OpenSemaphore(SEMAPHORE_ACCESS desiredAccess, bool inheritHandle, string name)
		{
			if (name == null) { throw new ArgumentNullException("name"); }

            // A missing semaphore gives a zero handle, which goes to MustNotEqual.
            // TryOpenSemaphore below turns the same case into false.
            var ptr = MustNotEqual(OpenSemaphore_(desiredAccess, inheritHandle, name), IntPtr.Zero);
            return new SafeWaitHandle(ptr, true);
        }

		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms684314.aspx
        public static bool TryOpenSemaphore(SEMAPHORE_ACCESS desiredAccess, bool inheritHandle, string name, out SafeHandle result)
		{
			if (name == null) { throw new ArgumentNullException("name"); }

			// The zero check stands in for MustNotEqual here, so a failed open gives false and a
			// null result and raises nothing.
			IntPtr ptr = OpenSemaphore_(desiredAccess, inheritHandle, name);
			if (ptr != IntPtr.Zero)
			{ result = new SafeWaitHandle(ptr, true); }
			else
			{ result = null; }
			return (result != null);
		}

        /// <summary>
        /// The IntPtr overloads of PulseEvent, ResetEvent and SetEvent each pass the native result
        /// to MustEqual with true. Each SafeHandle overload validates the handle and forwards to
        /// them.
        /// </summary>
        public static void PulseEvent(IntPtr hEvent) { MustEqual(PulseEvent_(hEvent), true); }
        public static void PulseEvent(SafeHandle hEvent)
		{
			if (hEvent == null) { throw new ArgumentNullException("hEvent"); }
			if (hEvent.IsInvalid) { throw new ArgumentException("Handle is invalid", "hEvent"); }
			PulseEvent(hEvent.DangerousGetHandle());
		}

		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms685117.aspx
        internal static bool ReleaseSemaphore(SafeHandle hSemaphore, int releaseCount, out int previousCount)
		{
			if (hSemaphore == null) { throw new ArgumentNullException("hSemaphore"); }
			if (hSemaphore.IsInvalid) { throw new ArgumentException("Handle is invalid", "hSemaphore"); }
			// releaseCount must be at least 1. A count that would push the semaphore past its
			// maximum is left to the native call to reject, and the native result is returned
			// unchecked.
			if (releaseCount < 1) { throw new ArgumentOutOfRangeException("releaseCount"); }
			return ReleaseSemaphore(hSemaphore.DangerousGetHandle(), releaseCount, out previousCount);
		}

        public static void ResetEvent(IntPtr hEvent) { MustEqual(ResetEvent_(hEvent), true); }
        public static void ResetEvent(SafeHandle hEvent)
		{
			if (hEvent == null) { throw new ArgumentNullException("hEvent"); }
			if (hEvent.IsInvalid) { throw new ArgumentException("Handle is invalid", "hEvent"); }
			ResetEvent(hEvent.DangerousGetHandle());
		}

        public static void SetEvent(IntPtr hEvent) { MustEqual(SetEvent_(hEvent), true); }
        public static void SetEvent(SafeHandle hEvent)
		{
			if (hEvent == null) { throw new ArgumentNullException("hEvent"); }
			if (hEvent.IsInvalid) { throw new ArgumentException("Handle is invalid", "hEvent"); }
			SetEvent(hEvent.DangerousGetHandle());
		}

		public static WAIT WaitForMultipleObjects(Int32 count, SafeHandle hEvents, bool waitAll, TimeSpan timeout)
		{
			if (hEvents == null) { throw new ArgumentNullException("hEvents"); }
			if (hEvents.IsInvalid) { throw new ArgumentException("Handle is invalid", "hEvents"); }
			// The TimeSpan becomes whole milliseconds by truncation in every overload. For example
			// 1.9 ms gives 1 and 250 ms gives 250. A span beyond Int32 milliseconds, about 24.8
			// days, does not fit this cast.
			return WaitForMultipleObjects(count, GetHandleOrZero(hEvents), waitAll, (Int32)timeout.TotalMilliseconds);
		}
		public static WAIT WaitForMultipleObjects(Int32 count, SafeHandle[] hEvents, bool waitAll, TimeSpan timeout)
		{
			if (hEvents == null) { throw new ArgumentNullException("hEvents"); }
			// Only the first count entries are turned into raw handles. A count larger than the
			// array length makes ToHandles index past the end and throw IndexOutOfRangeException.
			return WaitForMultipleObjects(count, ToHandles(hEvents, count), waitAll, (Int32)timeout.TotalMilliseconds);
		}
		public static WAIT WaitForMultipleObjects(SafeHandle[] hEvents, bool waitAll, TimeSpan timeout)
		{
			if (hEvents == null) { throw new ArgumentNullException("hEvents"); }
			return WaitForMultipleObjects(hEvents.Length, ToHandles(hEvents, hEvents.Length), waitAll, (Int32)timeout.TotalMilliseconds);
		}
		public static WAIT WaitForMultipleObjects(IntPtr[] hEvents, bool waitAll, TimeSpan timeout)
		{
			if (hEvents == null) { throw new ArgumentNullException("hEvents"); }
			// An empty array is rejected here. The SafeHandle-array overloads do not check for an
			// empty array themselves.
			if (hEvents.Length == 0) { throw new ArgumentException("Value is empty", "hEvents"); }
			return WaitForMultipleObjects(hEvents.Length, hEvents, waitAll, (Int32)timeout.TotalMilliseconds);
		}

		/// <summary>
		/// The IntPtr overload converts the timeout the same way. The SafeHandle overload checks
		/// for null and invalid handles first.
		/// </summary>
		public static WAIT WaitForSingleObject(IntPtr hEvent, TimeSpan timeout) { return WaitForSingleObject(hEvent, (Int32)timeout.TotalMilliseconds); }
        public static WAIT WaitForSingleObject(SafeHandle hEvent, TimeSpan timeout)
		{
			if (hEvent == null) { throw new ArgumentNullException("hEvent"); }
			if (hEvent.IsInvalid) { throw new ArgumentException("Handle is invalid", "hEvent"); }
			return WaitForSingleObject(hEvent.DangerousGetHandle(), (Int32)timeout.TotalMilliseconds);
		}

		private static IntPtr[] ToHandles(SafeHandle[] hEvents, int count)
		{
			if (hEvents == null) { throw new ArgumentNullException("hEvents"); }
			// Builds a new array of raw handle values of exactly count items. A null item throws
			// ArgumentException, and items are not checked for IsInvalid.
			IntPtr[] ptrs = new IntPtr[count];
			for (int i = 0; i < count; ++i)
			{
				if (hEvents[i] == null) { throw new ArgumentException("Array contains null item", "hEvents"); }
				ptrs[i] = hEvents[i].DangerousGetHandle();
			}
			return ptrs;
		}

		/// <summary>
		/// The class constraint is needed for the as operator. If the marshalled delegate is not a
		/// T, the result is null and no exception is thrown.
		/// </summary>
		public static T GetDelegateForFunctionPointer<T>(IntPtr address) where T : class { return Marshal.GetDelegateForFunctionPointer(address, typeof(T)) as T; }

		/// <summary>
		/// Passes the message by reference and returns the native result as it is, without a check.
		/// </summary>
		public static bool CallMsgFilter(ref Message msg, int code) { return CallMsgFilter_(ref msg, code); }

		public static void CancelIoEx(IntPtr hFile, SafeHandle overlapped)
		{ MustEqual(CancelIoEx(hFile, GetHandleOrZero(overlapped)), true); }
		public static bool CancelIoEx(SafeHandle hFile, SafeHandle overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			return CancelIoEx(GetHandleOrZero(hFile), GetHandleOrZero(overlapped));
		}
		public static bool CancelIoEx(SafeHandle hFile, ref System.Threading.NativeOverlapped overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			return CancelIoEx(GetHandleOrZero(hFile), ref overlapped);
		}

		public static Stream CreateFileStream(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			IntPtr securityAttributes,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
			// The (SafeFileHandle) cast throws InvalidCastException if CreateFile gives any other
			// SafeHandle type. Cast maps the Win32 access flags to the FileAccess the FileStream
			// constructor needs.
			SafeHandle hFile = CreateFile(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess));
		}

		public static Stream CreateFileStream(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			IntPtr securityAttributes,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES attributes,
			Int32 bufferSize)
		{
			SafeHandle hFile = CreateFile(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, attributes);
			// Same as the overload above, with bufferSize passed on to FileStream. Every
			// CreateFileStream overload follows this pattern and differs only in how security
			// attributes are given and whether a buffer size is set.
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess), bufferSize);
		}

		public static Stream CreateFileStream(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
			// No security attributes argument is given, so the CreateFile overload called here
			// decides what is passed in their place.
			SafeHandle hFile = CreateFile(fileName, desiredAccess, shareMode, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess));
		}

		public static Stream CreateFileStream(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES attributes,
			Int32 bufferSize)
		{
			SafeHandle hFile = CreateFile(fileName, desiredAccess, shareMode, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess), bufferSize);
		}

		public static Stream CreateFileStream(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			ref SECURITY_ATTRIBUTES securityAttributes,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES attributes)
		{
			// The security attributes structure goes by reference through to CreateFile, so the
			// caller fills it in beforehand.
			SafeHandle hFile = CreateFile(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess));
		}

		public static Stream CreateFileStream(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			ref SECURITY_ATTRIBUTES securityAttributes,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES attributes,
			Int32 bufferSize)
		{
			SafeHandle hFile = CreateFile(fileName, desiredAccess, shareMode, ref securityAttributes, creationDisposition, attributes);
			return new FileStream((SafeFileHandle)hFile, Cast(desiredAccess), bufferSize);
		}

        private static bool ReadFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToRead, out UInt32 numberOfBytesRead, SafeHandle overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			if (buffer == null) { throw new ArgumentNullException("buffer"); }

			// The overlapped SafeHandle is unwrapped with GetHandleOrZero and not validated,
			// unlike hFile. The native BOOL is returned unchecked, and the same holds for every
			// ReadFile and WriteFile overload here.
			return ReadFile(GetHandleOrZero(hFile), buffer, numberOfBytesToRead, out numberOfBytesRead, GetHandleOrZero(overlapped));
		}

		public static bool ReadFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToRead, out UInt32 lpNumberOfBytesRead, IntPtr lpOverlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			if (buffer == null) { throw new ArgumentNullException("buffer"); }

			// The caller passes the overlapped pointer raw. IntPtr.Zero is the usual way to ask
			// for a synchronous read.
			return ReadFile(hFile.DangerousGetHandle(), buffer, numberOfBytesToRead, out lpNumberOfBytesRead, lpOverlapped);
		}

		public static bool ReadFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToRead, out UInt32 lpNumberOfBytesRead, ref NativeOverlapped overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			if (buffer == null) { throw new ArgumentNullException("buffer"); }

			// The NativeOverlapped goes by reference, so it must stay in place until an
			// asynchronous read completes.
			return ReadFile(hFile.DangerousGetHandle(), buffer, numberOfBytesToRead, out lpNumberOfBytesRead, ref overlapped);
		}

		private static bool WriteFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten, SafeHandle overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
            if (buffer == null) { throw new ArgumentNullException("buffer"); }

			// Mirrors the private ReadFile overload: only hFile and buffer are validated, and
			// numberOfBytesToWrite is not compared with buffer.Length.
			return WriteFile(GetHandleOrZero(hFile), buffer, numberOfBytesToWrite, out numberOfBytesWritten, GetHandleOrZero(overlapped));
		}

        public static bool WriteFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten, ref NativeOverlapped overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			if (buffer == null) { throw new ArgumentNullException("buffer"); }

			return WriteFile(GetHandleOrZero(hFile), buffer, numberOfBytesToWrite, out numberOfBytesWritten, ref overlapped);
		}
		public static bool WriteFile(SafeHandle hFile, byte[] buffer, uint numberOfBytesToWrite, ref NativeOverlapped overlapped)
		{
			if (hFile == null) { throw new ArgumentNullException("hFile"); }
			if (hFile.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFile"); }
			if (buffer == null) { throw new ArgumentNullException("buffer"); }

			uint numberOfBytesWritten;
			// The byte count comes back through a local that is thrown away. This suits overlapped
			// writes, where the count is read from the completion instead.
			return WriteFile(hFile, buffer, numberOfBytesToWrite, out numberOfBytesWritten, ref overlapped);
		}

		// http://support2.microsoft.com/kb/246772
        public static string GetPrinterOutputPort()
		{
			string result = null;

			PRINTDLG pd;
			// The dialog is shown with PD_RETURN.DEFAULT. If it reports failure, nothing is freed
			// and null is returned.
			if (TryShowDefaultPrintDialog(PD_RETURN.DEFAULT, out pd))
			{
				IntPtr lpDevNames = pd.hDevNames;
				// The DEVNAMES block is locked so ReadOneDevName can read the entry with index 2
				// from it. The using block ends before GlobalFree runs, so the lock wrapper is
				// released before the memory it points into is freed.
				using (SafeHandle hMem = GlobalLock(lpDevNames))
				{
					if (hMem.IsInvalid == false)
					{ result = ReadOneDevName(hMem, 2); }
				}
				// PrintDlg allocates both global blocks and leaves them to its caller, so both are
				// freed here once the port has been read.
				GlobalFree(pd.hDevNames);
				GlobalFree(pd.hDevMode);
			}
			return result;
		}

		// http://msdn.microsoft.com/en-us/netframework/ms646815.aspx
		public static bool TryShowDefaultPrintDialog(PD_RETURN value, out PRINTDLG result)
		{
			bool success;
			// PRINTDLG is packed differently on 32-bit and 64-bit, so each case uses its own
			// structure. The choice follows the process's bitness, not the operating system's
			// bitness.
			if (Environment.Is64BitProcess)
			{
				result = GetPrintDialog64(value);
				// The 64-bit layout is filled and passed straight to PrintDlg.
				success = PrintDlg(ref result);
			}
			else
			{
				PRINTDLGX86 pdx86 = GetPrintDialog32(value);
				success = PrintDlg(ref pdx86);
				// The 32-bit result is copied into the common PRINTDLG return type through an
				// assignment conversion from PRINTDLGX86 to PRINTDLG.
				result = pdx86;
			}
			return success;
		}

		public static PRINTDLG GetPrintDialog64(PD_RETURN flags)
		{
			//http://www.pinvoke.net/default.aspx/Enums/PrintDialogFlags.html
			PRINTDLG pd = new PRINTDLG();
			// Size must be the marshalled size of this very layout. That is why the 32-bit builder
			// below measures PRINTDLGX86 and not PRINTDLG.
			pd.Size = Marshal.SizeOf(typeof(PRINTDLG));
			pd.hwndOwner = IntPtr.Zero;
			pd.hDevMode = IntPtr.Zero;
			pd.hDevNames = IntPtr.Zero;
			pd.Flags = flags;
			pd.hDC = IntPtr.Zero;
			// The page range starts as 1 to 1, within allowed bounds 0 to 9999, with one copy. The
			// dialog has no owner window, hooks or templates.
			pd.FromPage = 1;
			pd.ToPage = 1;
			pd.MinPage = 0;
			pd.MaxPage = 9999;
			pd.Copies = 1;
			pd.hInstance = IntPtr.Zero;
			pd.CustData = IntPtr.Zero;
			pd.hPrintHook = IntPtr.Zero;
			pd.hSetupHook = IntPtr.Zero;
			pd.PrintTemplateName = null;
			pd.SetupTemplateName = null;
			pd.hPrintTemplate = IntPtr.Zero;
			pd.hSetupTemplate = IntPtr.Zero;
			return pd;
		}
		public static PRINTDLGX86 GetPrintDialog32(PD_RETURN flags)
		{
			//http://www.pinvoke.net/default.aspx/Enums/PrintDialogFlags.html
			PRINTDLGX86 pd = new PRINTDLGX86();
			// Same field values as GetPrintDialog64, but Size is measured from the 32-bit
			// structure so PrintDlg gets the length it expects.
			pd.Size = Marshal.SizeOf(typeof(PRINTDLGX86));
			pd.hwndOwner = IntPtr.Zero;
			pd.hDevMode = IntPtr.Zero;
			pd.hDevNames = IntPtr.Zero;
			pd.Flags = flags;
			pd.hDC = IntPtr.Zero;
			pd.FromPage = 1;
			pd.ToPage = 1;
			pd.MinPage = 0;
			pd.MaxPage = 9999;
			pd.Copies = 1;
			pd.hInstance = IntPtr.Zero;
			pd.CustData = IntPtr.Zero;
			pd.hPrintHook = IntPtr.Zero;
			pd.hSetupHook = IntPtr.Zero;
			pd.PrintTemplateName = null;
			pd.SetupTemplateName = null;
			pd.hPrintTemplate = IntPtr.Zero;
			pd.hSetupTemplate = IntPtr.Zero;
			return pd;
		}

		// http://msdn.microsoft.com/en-us/library/dd318144.aspx
        public static string GetLocaleInfo(Int32 localeId, LOCALE type)
		{
			StringBuilder buffer = new StringBuilder(256);
			// The count returned includes the terminating null character, so one is subtracted.
			// For example, a two-letter value returns 3, and Substring(0, 2) keeps the two
			// letters. A zero count, which means failure, goes to MustNotEqual, and values longer
			// than 256 characters do not fit the buffer.
			int numberOfCharactersCopied = MustNotEqual(GetLocaleInfo(localeId, type, buffer, buffer.Capacity), 0);
			return buffer.ToString().Substring(0, numberOfCharactersCopied - 1);
		}
		public static string GetLocaleInfo(System.Globalization.CultureInfo culture, LOCALE type)
		{
			if (culture == null) { throw new ArgumentNullException("culture"); }
			// The culture is reduced to its LCID, so this overload behaves exactly like the Int32
			// one.
			return GetLocaleInfo(culture.LCID, type);
		}

		// http://msdn.microsoft.com/en-us/library/dd319099.aspx
		[Obsolete("Use: System.Globalization.CultureInfo.CurrentCulture.LCID", true)]
		public static Int32 GetUserDefaultLCID() { return System.Globalization.CultureInfo.CurrentCulture.LCID; }

		public static void EnsureSystemDefaultLocationInfo(LOCALE type, string value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }
			if (value == string.Empty) { throw new ArgumentException("Value is empty", "value"); }

			// The system default is taken from the installed UI culture, while
			// EnsureUserDefaultLocationInfo uses the current culture's LCID.
			Int32 lcid = System.Globalization.CultureInfo.InstalledUICulture.LCID; // http://technet.microsoft.com/en-us/library/cc721887.aspx#XSLTsection128121120120
			EnsureLocationInfo(lcid, type, value);
		}
		public static void EnsureUserDefaultLocationInfo(LOCALE type, string value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }
			if (value == string.Empty) { throw new ArgumentException("Value is empty", "value"); }

			EnsureLocationInfo(System.Globalization.CultureInfo.CurrentCulture.LCID, type, value);
		}
		private static void EnsureLocationInfo(Int32 localeId, LOCALE type, string value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }
			if (value == string.Empty) { throw new ArgumentException("Value is empty", "value"); }

			// The locale must be installed, not merely supported. Otherwise MustEqual receives
			// false before any read or write happens.
			MustEqual(IsValidLocale(localeId, LCIDF.LCID_INSTALLED), true);
			string lcidValue = GetLocaleInfo(localeId, type);
			// Writes only when the current value, empty or not, differs from the new one.
			// Skipping unneeded writes avoids the system-wide broadcast that SetLocaleInfo sends.
			if (lcidValue != value)
			{ SetLocaleInfo(localeId, type, value); }
		}

		// http://msdn.microsoft.com/en-us/library/dd318101.aspx
        internal static bool IsValidLocale(Int32 localeId, LCIDF flags)
		{ return IsValidLocale_(localeId, flags); }
		/// <summary>
		/// Reduces the culture to its LCID and forwards to the internal overload, which returns the
		/// native result unchecked.
		/// </summary>
		public static bool IsValidLocale(System.Globalization.CultureInfo culture, LCIDF flags)
		{
			if (culture == null) { throw new ArgumentNullException("culture"); }
			return IsValidLocale(culture.LCID, flags);
		}

		// http://msdn.microsoft.com/en-us/library/dd318684.aspx
        public static void SetLocaleInfo(Int32 localeId, LOCALE type, string value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }
			if (value == string.Empty) { throw new ArgumentException("Value is empty", "value"); }

            // The write result is passed to MustEqual with true. Only after that is
            // WM.WININICHANGE broadcast, so other top-level windows reread their settings.
            MustEqual(SetLocaleInfo_(localeId, type, value), true);
			SendBroadcastMessage(WM.WININICHANGE);
		}
		public static void SetLocaleInfo(System.Globalization.CultureInfo culture, LOCALE type, string value)
		{
			if (culture == null) { throw new ArgumentNullException("culture"); }
			if (value == null) { throw new ArgumentNullException("value"); }
			if (value == string.Empty) { throw new ArgumentException("Value is empty", "value"); }

			// Checks the arguments once more and forwards the culture's LCID to the overload
			// above, which does the write and the broadcast.
			SetLocaleInfo(culture.LCID, type, value);
		}

		// http://msdn.microsoft.com/en-us/library/bb775823.aspx
		public static COMBOBOXINFO GetComboBoxInfo(ComboBox value)
		{
			if (value == null) { throw new ArgumentNullException("value"); }
			// Reading Handle on the control may create the native combo box window if it does not
			// exist yet.
			return GetComboBoxInfo(value.Handle);
		}
        public static COMBOBOXINFO GetComboBoxInfo(IntPtr hComboBox)
		{
			// http://msdn.microsoft.com/en-us/library/bb775821.aspx
			// http://msdn.microsoft.com/en-us/library/bb775823.aspx
			COMBOBOXINFO cbInfo = new COMBOBOXINFO { Size = Marshal.SizeOf(typeof(COMBOBOXINFO)) };
			COMBOBOXINFO result;
			// The structure, with Size already set, is handed to Alloc, and the filled result is
			// read back from that same buffer with PtrToStruct before the using block disposes it.
			using (SafeHandle buffer = Alloc(cbInfo, true))
			{
				// 356 is 0x0164, the combo box message that fills the COMBOBOXINFO at the buffer
				// address. The structure's Size field has to be set before the message is sent.
				SendMessage(hComboBox, 356u, (object)null, buffer);
				result = PtrToStruct<COMBOBOXINFO>(buffer);
			}
			return result;
		}

		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms646293.aspx
		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms646290.aspx
		public static ASYNC_KEY_STATES GetAsyncKeyState(Keys key) { return (ASYNC_KEY_STATES)(UInt16)(GetAsyncKeyState_(key) & 0x8001); }
        /// <summary>
        /// The mask 0x8001 keeps the high bit for key down and the low bit for toggled, such as
        /// Caps Lock on. IsKeyPressed and IsKeyToggled below test these bits.
        /// </summary>
        public static KEY_STATES GetKeyState(Keys key) { return (KEY_STATES)(GetKeyState_(key) & 0x8001); }
        public static MOD GetKeyModifiers(Keys key)
		{
			MOD result = MOD.NONE;
			if ((key & Keys.Alt) != Keys.None) { result |= MOD.ALT; }
			if ((key & Keys.Control) != Keys.None) { result |= MOD.CONTROL; }
			if ((key & Keys.Shift) != Keys.None) { result |= MOD.SHIFT; }
			// Bit 0x80000, above the Shift, Control and Alt bits of Keys, is mapped to MOD.WIN.
			// For example, Keys.Control | Keys.S (0x20053) gives MOD.CONTROL alone.
			if ((key & (Keys)0x80000) != Keys.None) { result |= MOD.WIN; }
			return result;
		}
		/// <summary>
		/// Keeps the low 16 bits, which hold the key code without modifiers. For example, 0x20053
		/// &amp; 0xFFFF gives 0x53 for S.
		/// </summary>
		public static VKF GetVirtualKeyCode(Keys key) { return (VKF)((UInt32)key & (UInt32)0x0000FFFF); }
		public static bool IsKeyPressed(Keys keys) { return (GetKeyState(keys) & KEY_STATES.Pressed) != 0; }
		public static bool IsKeyToggled(Keys keys) { return (GetKeyState(keys) & KEY_STATES.Toggled) != 0; }

		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms646309.aspx
		public static void RegisterHotKey(IntPtr hWnd, Int32 id, MOD modifiers, VKF vk)
		{ MustEqual(RegisterHotKey_(hWnd, id, modifiers, vk), true); }
        public static Int16 RegisterHotKey(IntPtr hWnd, Keys key)
		{
			Int16 id;
			// The id comes from a shared counter that is incremented under _HotKeyIdLock, so
			// concurrent callers get distinct ids. The first id handed out is the counter's
			// starting value plus one.
			lock (_HotKeyIdLock) { id = ++_CurrentHotKeyId; }
			RegisterHotKey(hWnd, id, GetKeyModifiers(key), GetVirtualKeyCode(key));
			// The caller must keep this id, because UnregisterHotKey needs the same window and id.
			return id;
		}
		// http://msdn.microsoft.com/en-us/library/windows/desktop/ms646327.aspx
        public static void UnregisterHotKey(IntPtr hWnd, Int32 id)
		{ MustEqual(UnregisterHotKey_(hWnd, id), true); }

		private static SafeHandle CreateFileImp(
			string fileName,
			FILE_DESIRED_ACCESS desiredAccess,
			FILE_SHARE shareMode,
			IntPtr securityAttributes,
			FILE_CREATE_DISPOSITION creationDisposition,
			FILE_FLAGS_AND_ATTRIBUTES flagsAndAttributes)
		{
			// The template-file argument is always IntPtr.Zero, and any security attributes arrive
			// as a raw pointer.
			IntPtr handleValue = MustNotEqual(CreateFile_(fileName, desiredAccess, shareMode, securityAttributes, creationDisposition, flagsAndAttributes, IntPtr.Zero), new IntPtr(-1));
			// The raw handle is checked only against the invalid handle value before it is
			// wrapped, keyed by the flags and the file name.
			return FileHandleToSafeHandle(handleValue, true, fileName, flagsAndAttributes);
		}
    }
}
