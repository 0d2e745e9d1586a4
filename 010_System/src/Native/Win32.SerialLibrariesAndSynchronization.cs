/*
 * Wraps native Windows calls for serial-port setup, module loading, events, mutexes, semaphores,
 * overlapped file I/O, waits, power status and keyboard state behind argument checks and
 * SafeHandle overloads. Most SafeHandle overloads reject a null or invalid handle, then pass
 * DangerousGetHandle or GetHandleOrZero down to an IntPtr form. The plain forms send native
 * results through MustEqual or MustNotEqual, while the Try forms hand back the native flag or an
 * out error instead. Each overlapped read and write creates its own manual-reset event, issues the
 * call, then lets TryOverlappedOperation wait on that event and an optional cancel event, cancel
 * on failure and collect the byte count. TimeSpan timeouts are truncated to whole milliseconds
 * before every native wait.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.Win32.SafeHandles;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region Serial Port

        /// <summary>
        /// Reads the port's current DCB, calling the native GetCommState up to retries + 1 times
        /// with a 100 ms sleep after each failure, and stopping at the first success. With retries
        /// = 3 and every call failing, the condition tests 0&lt;3, 1&lt;3, 2&lt;3 and then 3&lt;3,
        /// so there are four calls and three sleeps, about 300 ms; zero or negative retries give a
        /// single call. The returned flag is the last native result.
        /// </summary>
        public static bool GetCommState(SafeHandle hFile, int retries, out DCB serialDevice)
        {
            if (null == hFile)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            // The size field is set to the marshalled size of DCB before the native call fills in
            // the rest, and a fresh struct means no earlier contents are passed in.
            serialDevice = new DCB { Size = Marshal.SizeOf(typeof(DCB)) };

            bool result;
            int retryCount = 0;

            // The && short-circuits, so retryCount only advances after a failed call, and result
            // is reassigned on every pass.
            while (!(result = Win32.GetCommState(hFile.DangerousGetHandle(), ref serialDevice)) && retryCount++ < retries)
            {
                // Supposedly there is a lag between closing a handle and
                // the device being available, so lets retry a few times
                // if an error occurs.

                Thread.Sleep(100);
            }

            return result;
        }

        /// <summary>
        /// Turns a COM port name into the path used to open it. Names must start with COM in any
        /// case, and a colon is appended if absent. A five-character result is returned as is (COM1
        /// becomes COM1:), while any other length gets the \\.\ prefix: COM10 becomes COM10: and
        /// then \\.\COM10:.
        /// </summary>
        private static string GetSerialPortPath(string portName)
        {
            if (null == portName)
                throw new ArgumentNullException("portName");

            if (portName == string.Empty) 
                throw new ArgumentException("Value is empty", "portName");

            if (!portName.StartsWith("COM", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(String.Format(
                    CultureInfo.InvariantCulture, "Invalid Serial Port '{0}'", portName), "portName");
            }

            // Testing the last character keeps an already suffixed name such as com3: from getting
            // a second colon.
            if (portName[portName.Length - 1] != ':')
            {
                portName = portName + ":";
            }

            // The length is measured on the colon-terminated form, so single-digit ports stay
            // short and two- or three-digit ports such as COM100: (seven characters) get the
            // prefix.
            if (portName.Length == 5)
            {
                return portName;
            }

            return "\\\\.\\" + portName;
        }

        /// <summary>
        /// Checks the handle and returns the native flag unchanged; a failed call is neither
        /// retried nor turned into an exception.
        /// </summary>
        public static bool SetCommBreak(SafeHandle hFile)
        {
            if (null == hFile)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            return Win32.SetCommBreak(hFile.DangerousGetHandle());
        }

        /// <summary>
        /// evtMask selects the serial events the handle reports; the native flag is passed back as
        /// is.
        /// </summary>
        public static bool SetCommMask(SafeHandle hFile, EV evtMask)
        {
            if (null == hFile)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            return Win32.SetCommMask(hFile.DangerousGetHandle(), evtMask);
        }

        /// <summary>
        /// A single attempt, unlike the overload taking retries below.
        /// </summary>
        public static bool SetCommState(SafeHandle hFile, ref DCB dcb)
        {
            if (null == hFile)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            return Win32.SetCommState(hFile.DangerousGetHandle(), ref dcb);
        }

        /// <summary>
        /// Applies a DCB with the same scheme as GetCommState: up to retries + 1 calls with a 100
        /// ms sleep after each failure. serialDevice is taken by value, so the ref in the loop
        /// refers to this method's own copy and the caller's variable is not changed.
        /// </summary>
        public static bool SetCommState(SafeHandle hFile, int retries, DCB serialDevice)
        {
            if (null == hFile)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            bool result;
            int retryCount = 0;

            while (!(result = Win32.SetCommState(hFile.DangerousGetHandle(), ref serialDevice)) && retryCount++ < retries)
            {
                // Supposedly there is a lag between closing a handle and
                // the device being available, so lets retry a few times
                // if an error occurs.

                Thread.Sleep(100);
            }

            return result;
        }

        /// <summary>
        /// Same checks as the other serial wrappers; the timeouts structure goes to the native call
        /// by reference and its flag is returned.
        /// </summary>
        public static bool SetCommTimeouts(SafeHandle hFile, ref COMMTIMEOUTS commTimeouts)
        {
            if (null == hFile)
                throw new ArgumentNullException("hFile");

            if (hFile.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFile");

            return Win32.SetCommTimeouts(hFile.DangerousGetHandle(), ref commTimeouts);
        }
        #endregion

        #region Library

        /// <summary>
        /// The native result must be true; what happens otherwise is decided by MustEqual.
        /// </summary>
        public static void DisableThreadLibraryCalls(IntPtr hModule)
        {
            MustEqual(DisableThreadLibraryCalls_(hModule), true);
        }

        /// <summary>
        /// Validates the handle, then converts it through GetHandleOrZero so the IntPtr overload
        /// performs the MustEqual check.
        /// </summary>
        public static void DisableThreadLibraryCalls(SafeHandle hModule)
        {
            if (null == hModule)
                throw new ArgumentNullException("hModule");

            if (hModule.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hModule");

            DisableThreadLibraryCalls(GetHandleOrZero(hModule));
        }

        /// <summary>
        /// A false native result goes to MustEqual rather than being returned.
        /// </summary>
        public static void FreeLibrary(IntPtr hModule)
        {
            MustEqual(FreeLibrary_(hModule), true);
        }

        /// <summary>
        /// Frees through the raw value; the SafeHandle object itself is neither disposed nor marked
        /// closed here.
        /// </summary>
        public static void FreeLibrary(SafeHandle hModule)
        {
            if (hModule == null)
                throw new ArgumentNullException("hModule");

            if (hModule.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hModule");

            FreeLibrary(GetHandleOrZero(hModule));
        }

        /// <summary>
        /// Validates the handle and forwards its raw value and exit code to the IntPtr form; unlike
        /// FreeLibrary, no result is checked at this level.
        /// </summary>
        public static void FreeLibraryAndExitThread(SafeHandle hModule, uint exitCode)
        {
            if (hModule == null)
                throw new ArgumentNullException("hModule");

            if (hModule.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hModule");

            FreeLibraryAndExitThread(GetHandleOrZero(hModule), exitCode);
        }

        /// <summary>
        /// Allocates MAX_PATH * 2 bytes because the path comes back as UTF-16, two bytes per
        /// character, while the native call is given the size in characters, 260. A zero return,
        /// the native failure value, goes to MustNotEqual; the string is built from the buffer
        /// before the using block releases it.
        /// </summary>
        public static string GetModuleFileName(IntPtr hModule)
        {
            string fileName;

            const int MAX_PATH = 260;

            using (var buffer = Alloc(MAX_PATH * 2))
            {
                MustNotEqual(GetModuleFileName(hModule, buffer.DangerousGetHandle(), MAX_PATH), 0);

                fileName = MarshalSafe.ToStringUni(buffer);
            }

            return fileName;
        }

        /// <summary>
        /// A null module name makes the native GetModuleHandle return the module that created the
        /// process, so this yields the executable's path.
        /// </summary>
        public static string GetModuleFileName()
        {
            return GetModuleFileName(GetModuleHandle_(null));
        }

        /// <summary>
        /// The native call adds no reference to the module, so the handle is returned raw rather
        /// than wrapped for freeing; a zero result goes to MustNotEqual.
        /// </summary>
        public static IntPtr GetModuleHandle(string moduleName)
        {
            return MustNotEqual(GetModuleHandle_(moduleName), IntPtr.Zero);
        }

        /// <summary>
        /// Null and empty names are rejected before the lookup, and a zero address goes to
        /// MustNotEqual.
        /// </summary>
        public static IntPtr GetProcAddress(IntPtr hModule, string procedureName)
        {
            if (procedureName == null)
                throw new ArgumentNullException("procedureName");

            if (procedureName == string.Empty)
                throw new ArgumentException("Value is empty", "procedureName");

            return MustNotEqual(GetProcAddress_(hModule, procedureName), IntPtr.Zero);
        }

        /// <summary>
        /// Unlike the IntPtr overload, the native result is returned without the MustNotEqual
        /// check, so a missing export comes back as IntPtr.Zero.
        /// </summary>
        public static IntPtr GetProcAddress(SafeHandle hModule, string procedureName)
        {
            if (hModule == null)
                throw new ArgumentNullException("hModule");

            if (hModule.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hModule");

            if (procedureName == null)
                throw new ArgumentNullException("procedureName");

            if (procedureName == string.Empty)
                throw new ArgumentException("Value is empty", "procedureName");

            return GetProcAddress_(GetHandleOrZero(hModule), procedureName);
        }

        /// <summary>
        /// Validates the name and defers to GetProcAddressAsDelegateImp, which does the zero check
        /// and conversion.
        /// </summary>
        public static T GetProcAddressAsDelegate<T>(IntPtr hModule, string procedureName) where T : class
        {
            if (procedureName == null)
                throw new ArgumentNullException("procedureName");

            if (procedureName == string.Empty)
                throw new ArgumentException("Value is empty", "procedureName");

            return GetProcAddressAsDelegateImp<T>(hModule, procedureName);
        }

        /// <summary>
        /// Same as the IntPtr overload after the handle checks; the raw value comes from
        /// DangerousGetHandle rather than GetHandleOrZero.
        /// </summary>
        public static T GetProcAddressAsDelegate<T>(SafeHandle hModule, string procedureName) where T : class
        {
            if (hModule == null)
                throw new ArgumentNullException("hModule");

            if (hModule.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hModule");

            if (procedureName == null)
                throw new ArgumentNullException("procedureName");

            if (procedureName == string.Empty)
                throw new ArgumentException("Value is empty", "procedureName");

            return GetProcAddressAsDelegateImp<T>(hModule.DangerousGetHandle(), procedureName);
        }

        /// <summary>
        /// Resolves the export with the zero check, then turns the non-zero address into T with
        /// GetDelegateForFunctionPointer.
        /// </summary>
        private static T GetProcAddressAsDelegateImp<T>(IntPtr hModule, string procedureName) where T : class
        {
            IntPtr pFunc = MustNotEqual(GetProcAddress_(hModule, procedureName), IntPtr.Zero);

            return GetDelegateForFunctionPointer<T>(pFunc);
        }

        /// <summary>
        /// Tests for a loadable library by really loading it with LoadLibrary_ and, on success,
        /// freeing it at once through the checked FreeLibrary; a zero handle gives false instead of
        /// an exception. Because the module actually loads, its load-time code runs during the
        /// check. A name failing IsValidFileName throws rather than returning false.
        /// </summary>
        public static bool LibraryExists(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            if (fileName == string.Empty)
                throw new ArgumentException("Value is empty", "fileName");

            if (!IsValidFileName(fileName))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");

            var libraryExists = false;
            var hModule = LoadLibrary_(fileName);

            if (hModule != IntPtr.Zero)
            {
                FreeLibrary(hModule);

                libraryExists = true;
            }

            return libraryExists;
        }

        /// <summary>
        /// Same name checks as LibraryExists, but a failed load goes to MustNotEqual; the handle is
        /// returned wrapped in a SafeLibraryHandle with true as its second argument.
        /// </summary>
        public static SafeHandle LoadLibrary(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            if (fileName == string.Empty)
                throw new ArgumentException("Value is empty", "fileName");

            if (!IsValidFileName(fileName))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");

            var hModule = MustNotEqual(LoadLibrary_(fileName), IntPtr.Zero);

            return new SafeLibraryHandle(hModule, true);
        }

        /// <summary>
        /// Same checks as LoadLibrary; IntPtr.Zero fills the native call's reserved middle argument
        /// and flags pass through unchanged.
        /// </summary>
        public static SafeHandle LoadLibraryEx(string fileName, LoadLibraryExFlags flags)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            if (fileName == string.Empty)
                throw new ArgumentException("Value is empty", "fileName");

            if (!IsValidFileName(fileName))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");

            var hModule = MustNotEqual(LoadLibraryEx_(fileName, IntPtr.Zero, flags), IntPtr.Zero);

            return new SafeLibraryHandle(hModule, true);
        }

        #endregion

        #region Synchronization

        /// <summary>
        /// The security attributes come from the SafeHandle via GetHandleOrZero, and a null name
        /// creates an unnamed event; a zero handle goes to MustNotEqual before wrapping in
        /// SafeEventHandle.
        /// </summary>
        public static SafeHandle CreateEvent(SafeHandle hSecurityAttributes, bool manualReset, bool initialState, string name)
        {
            var hEvent = MustNotEqual(CreateEvent(GetHandleOrZero(hSecurityAttributes), manualReset, initialState, name), IntPtr.Zero);

            return new SafeEventHandle(hEvent);
        }

        /// <summary>
        /// manualReset true keeps the event signaled until it is reset, false releases one waiter
        /// and resets it; initialState sets whether it starts signaled.
        /// </summary>
        public static SafeHandle CreateEvent(bool manualReset, bool initialState, string name)
        {
            return CreateEvent(null, manualReset, initialState, name);
        }

        /// <summary>
        /// Takes SECURITY_ATTRIBUTES by reference and calls CreateEvent_, otherwise checking and
        /// wrapping like the SafeHandle overload.
        /// </summary>
        public static SafeHandle CreateEvent(ref SECURITY_ATTRIBUTES eventAttributes, bool manualReset, bool initialState, string name)
        {
            var hEvent = MustNotEqual(CreateEvent_(ref eventAttributes, manualReset, initialState, name), IntPtr.Zero);

            return new SafeEventHandle(hEvent);
        }

        /// <summary>
        /// Anonymous event with default security; the overlapped read and write methods call it
        /// with true and false, so their event starts unsignaled and stays signaled once the I/O
        /// completes.
        /// </summary>
        public static SafeHandle CreateEvent(bool manualReset, bool initialState)
        {
            return CreateEvent(null, manualReset, initialState, null);
        }

        /// <summary>
        /// When a mutex with this name already exists the native call opens it instead of failing,
        /// so a non-zero handle does not prove a new mutex; TryCreateNewMutex tells the cases apart
        /// by the last error.
        /// </summary>
        public static SafeHandle CreateMutex(bool initialOwner, string name)
        {
            var hMutex = MustNotEqual(CreateMutex(IntPtr.Zero, initialOwner, name), IntPtr.Zero);

            return new SafeWaitHandle(hMutex, true);
        }

        /// <summary>
        /// Both counts go unchecked to the native call, which decides which ranges it accepts; a
        /// zero handle goes to MustNotEqual.
        /// </summary>
        public static SafeHandle CreateSemaphore(int initialCount, int maximumCount, string name)
        {
            var hSemaphore = MustNotEqual(CreateSemaphore_(IntPtr.Zero, initialCount, maximumCount, name), IntPtr.Zero);

            return new SafeWaitHandle(hSemaphore, true);
        }

        /// <summary>
        /// The wrapper holds the memory address GlobalLock produced, not hBuffer itself.
        /// </summary>
        public static SafeHandle GlobalLock(IntPtr hBuffer)
        {
            var buffer = MustNotEqual(GlobalLock_(hBuffer), IntPtr.Zero);

            return new SafeGlobalLockHandle(buffer, true);
        }

        public static SafeHandle GlobalLock(SafeHandle hBuffer)
        {
            if (hBuffer == null)
                throw new ArgumentNullException("hBuffer");

            if (hBuffer.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hBuffer");

            return GlobalLock(hBuffer.DangerousGetHandle());
        }

        /// <summary>
        /// Any value other than the pending one counts as completed, including a failure status, so
        /// true means finished, not succeeded.
        /// </summary>
        public static bool HasOverlappedIoCompleted(ref NativeOverlapped overlapped)
        {
            // The internal status stays pending (259) until the I/O has completed.

            return overlapped.InternalLow != (IntPtr)259;
        }

        /// <summary>
        /// Both overloads forward to _InterlockedExchangeAdd64 with the same arguments, one for
        /// unsigned and one for signed 64-bit counters.
        /// </summary>
        static ulong InterlockedExchangeAdd64(ref ulong addend, ulong value)
        {
            return _InterlockedExchangeAdd64(ref addend, value);
        }

        static long InterlockedExchangeAdd64(ref long addend, long value)
        {
            return _InterlockedExchangeAdd64(ref addend, value);
        }

        /// <summary>
        /// Unlike OpenSemaphore, the native result is wrapped without a zero check, so a failed
        /// open gives a SafeEventHandle around zero instead of an exception or null.
        /// </summary>
        internal static SafeHandle  OpenEvent(EVENT_ACCESS desiredAccess, bool inheritHandle, string name)
        {
            return new SafeEventHandle(OpenEvent_(desiredAccess, inheritHandle, name));
        }

        /// <summary>
        /// A null name is rejected but an empty one is passed on; a zero handle goes to
        /// MustNotEqual, while TryOpenSemaphore reports the same failure as false.
        /// </summary>
        public static SafeHandle OpenSemaphore(SEMAPHORE_ACCESS desiredAccess, bool inheritHandle, string name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            var hSemaphore = MustNotEqual(OpenSemaphore_(desiredAccess, inheritHandle, name), IntPtr.Zero);

            return new SafeWaitHandle(hSemaphore, true);
        }

        /// <summary>
        /// A false native result goes to MustEqual.
        /// </summary>
        public static void PulseEvent(IntPtr hEvent)
        {
            MustEqual(PulseEvent_(hEvent), true);
        }

        /// <summary>
        /// Validates, then uses the IntPtr overload so its MustEqual check applies.
        /// </summary>
        public static void PulseEvent(SafeHandle hEvent)
        {
            if (hEvent == null)
                throw new ArgumentNullException("hEvent");

            if (hEvent.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hEvent");

            PulseEvent(hEvent.DangerousGetHandle());
        }

        /// <summary>
        /// No argument checks here: a null handle throws NullReferenceException at
        /// DangerousGetHandle, and the native flag is returned rather than checked.
        /// </summary>
        public static bool ReleaseMutex(SafeHandle hMutex)
        {
            return ReleaseMutex(hMutex.DangerousGetHandle());
        }

        /// <summary>
        /// releaseCount must be at least 1. previousCount receives the count from before the
        /// release: a semaphore at 2 released by 3 reports 2 and moves to 5, provided 5 is within
        /// its maximum.
        /// </summary>
        internal static bool ReleaseSemaphore(SafeHandle hSemaphore, int releaseCount, out int previousCount)
        {
            if (hSemaphore == null)
                throw new ArgumentNullException("hSemaphore");

            if (hSemaphore.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hSemaphore");

            if (releaseCount < 1)
                throw new ArgumentOutOfRangeException("releaseCount");

            return ReleaseSemaphore(hSemaphore.DangerousGetHandle(), releaseCount, out previousCount);
        }

        /// <summary>
        /// A false native result goes to MustEqual.
        /// </summary>
        public static void ResetEvent(IntPtr hEvent)
        {
            MustEqual(ResetEvent_(hEvent), true);
        }

        /// <summary>
        /// Validates, then uses the IntPtr overload so its MustEqual check applies.
        /// </summary>
        public static void ResetEvent(SafeHandle hEvent)
        {
            if (hEvent == null)
                throw new ArgumentNullException("hEvent");

            if (hEvent.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hEvent");

            ResetEvent(hEvent.DangerousGetHandle());
        }

        /// <summary>
        /// waitHandle must not be null: the as cast yields null and the else branch then reads
        /// SafeWaitHandle from it, throwing NullReferenceException.
        /// </summary>
        public static void SetEvent(WaitHandle waitHandle)
        {
            // An event the runtime made is set through it (the same SetEvent on Windows; the only
            // way under Mono, where its handle is the runtime's own).
            var eventWaitHandle = waitHandle as EventWaitHandle;
            if (eventWaitHandle != null)
                eventWaitHandle.Set();
            else
                SetEvent(waitHandle.SafeWaitHandle);
        }

        /// <summary>
        /// A false native result goes to MustEqual.
        /// </summary>
        public static void SetEvent(IntPtr hEvent)
        {
            MustEqual(SetEvent_(hEvent), true);
        }

        /// <summary>
        /// Validates, then uses the IntPtr overload so its MustEqual check applies.
        /// </summary>
        public static void SetEvent(SafeHandle hEvent)
        {
            if (hEvent == null)
                throw new ArgumentNullException("hEvent");

            if (hEvent.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hEvent");

            SetEvent(hEvent.DangerousGetHandle());
        }

        /// <summary>
        /// Copies raw values of the first count entries, so a smaller count ignores later entries,
        /// a larger one throws IndexOutOfRangeException, a negative one throws OverflowException
        /// when the array is created, and a null entry throws ArgumentException. The raw values
        /// stay usable only while their SafeHandles remain open.
        /// </summary>
        private static IntPtr[] ToHandles(SafeHandle[] hEvents, int count)
        {
            if (hEvents == null)
                throw new ArgumentNullException("hEvents");

            var handles = new IntPtr[count];

            for (var i = 0; i < count; i++)
            {
                if (hEvents[i] == null)
                    throw new ArgumentException("Array contains null item", "hEvents");

                handles[i] = hEvents[i].DangerousGetHandle();
            }

            return handles;
        }

        /// <summary>
        /// Creates an event without throwing: a zero handle leaves result null and returns false.
        /// The last error is read on both paths, so a success can report ERROR.ALREADY_EXISTS when
        /// a named event was opened rather than created.
        /// </summary>
        internal static bool TryCreateEvent(SafeHandle hSecurityAttributes, bool manualReset, bool initialState, string name, out SafeHandle result, out ERROR error)
        {
            var h = CreateEvent(GetHandleOrZero(hSecurityAttributes), manualReset, initialState, name);

            if (h == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                result = new SafeEventHandle(h);
            }
            
            // Note: avoid locking-in CLI exception

            error = (ERROR)Marshal.GetLastWin32Error();

            return !(result == null);
        }

        internal static bool TryCreateEvent(bool manualReset, bool initialState, string name, out SafeHandle result, out ERROR error)
        {
            return TryCreateEvent(null, manualReset, initialState, name, out result, out error);
        }

        /// <summary>
        /// Here the last error is read only on failure and a success always reports ERROR.SUCCESS,
        /// so an existing named event is not told apart from a new one.
        /// </summary>
        internal static bool TryCreateEvent(ref SECURITY_ATTRIBUTES eventAttributes, bool manualReset, bool initialState, string name, out SafeHandle result, out ERROR error)
        {
            var hEvent = CreateEvent_(ref eventAttributes, manualReset, initialState, name);

            if (hEvent == IntPtr.Zero)
            {
                result = null;

                // Note: avoid locking-in CLI exception

                error = (ERROR)Marshal.GetLastWin32Error();
            }
            else
            {
                result = new SafeEventHandle(hEvent);
                
                error = ERROR.SUCCESS;
            }

            return !(result == null);
        }

        /// <summary>
        /// Unnamed event with default security; delegates to the SafeHandle overload with null for
        /// both.
        /// </summary>
        internal static bool TryCreateEvent(bool manualReset, bool initialState, out SafeHandle result, out ERROR error)
        {
            return TryCreateEvent(null, manualReset, initialState, null, out result, out error);
        }

        /// <summary>
        /// Requests a mutex owned by the calling thread and returns true only when it is newly
        /// created: SUCCESS wraps the handle, while ALREADY_EXISTS or ACCESS_DENIED give null and
        /// false.
        /// </summary>
        public static bool TryCreateNewMutex(string name, out SafeHandle result)
        {
            var hMutex = MustNotEqual(CreateMutex(IntPtr.Zero, true, name), IntPtr.Zero);
            // The last error must be read straight after CreateMutex, before another native call
            // can replace it; errors outside the three listed go to MustEqual.
            var error = MustEqual((ERROR)Marshal.GetLastWin32Error(), ERROR.SUCCESS, ERROR.ALREADY_EXISTS, ERROR.ACCESS_DENIED);

            if (error == ERROR.SUCCESS)
            {
                result = new SafeEventHandle(hMutex);
            }
            else
            {
                result = null;
            }

            return !(result == null);
        }

        /// <summary>
        /// wait true blocks until the operation finishes; with false a still-running operation
        /// makes the native call fail. The count is cast from uint to int, and a failure reports 0
        /// bytes whatever the native call wrote.
        /// </summary>
        private static bool TryGetOverlappedResult(IntPtr hFile, ref NativeOverlapped overlapped, out int bytesTransferred, bool wait)
        {
            uint ret;

            bool result;

            if (GetOverlappedResult(hFile, ref overlapped, out ret, wait))
            {
                bytesTransferred = (int)ret;
                result = true;
            }
            else
            {
                bytesTransferred = 0;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same as above for an OVERLAPPED held in unmanaged memory and passed by address.
        /// </summary>
        private static bool TryGetOverlappedResult(IntPtr hFile, IntPtr overlapped, out int bytesTransferred, bool wait)
        {
            uint ret;

            bool result;

            if (GetOverlappedResult(hFile, overlapped, out ret, wait))
            {
                bytesTransferred = (int)ret;
                result = true;
            }
            else
            {
                bytesTransferred = 0;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A null or invalid file handle returns false with 0 bytes and makes no native call;
        /// nothing is thrown.
        /// </summary>
        public static bool TryGetOverlappedResult(SafeHandle hFile, ref NativeOverlapped overlapped, out int bytesTransferred, bool wait)
        {
            bytesTransferred = 0;

            return (hFile != null && !hFile.IsInvalid) ?
                 TryGetOverlappedResult(hFile.DangerousGetHandle(), ref overlapped, out bytesTransferred, wait) :
                 false;
        }

        /// <summary>
        /// The overlapped block comes from a SafeHandle resolved through GetHandleOrZero.
        /// </summary>
        public static bool TryGetOverlappedResult(SafeHandle hFile, SafeHandle overlapped, out int bytesTransferred, bool wait)
        {
            bytesTransferred = 0;

            return (hFile != null && !hFile.IsInvalid) ?
                TryGetOverlappedResult(hFile.DangerousGetHandle(), GetHandleOrZero(overlapped), out bytesTransferred, wait) :
                false;
        }

        /// <summary>
        /// A null name is rejected; a zero native handle leaves result null and returns false
        /// instead of throwing.
        /// </summary>
        public static bool TryOpenSemaphore(SEMAPHORE_ACCESS desiredAccess, bool inheritHandle, string name, out SafeHandle result)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            var hSemaphore = OpenSemaphore_(desiredAccess, inheritHandle, name);

            if (hSemaphore == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                result = new SafeWaitHandle(hSemaphore, true);
            }

            return !(result == null);
        }

        /// <summary>
        /// Finishes an overlapped read or write already issued on hFile, returning true only when
        /// error is left null. It reads the thread's last error to learn whether the I/O is
        /// pending, so it has to run straight after the read or write call. A synchronous
        /// completion is collected at once, a pending one is waited on with the timeout, and
        /// argument problems are returned in error instead of thrown.
        /// </summary>
        private static bool TryOverlappedOperation(SafeHandle hFile, SafeHandle cancelEventHandle, TimeSpan timeout, bool completedSynchronously, ref NativeOverlapped overlapped, out int bytesTransferred, out Exception error)
        {
            error = null;
            bytesTransferred = 0;

            if (null == hFile)
            {
                error = new ArgumentNullException("hFile");
            }
            else if (hFile.IsInvalid)
            {
                error = new ArgumentException("Handle is invalid", "hFile");
            }
            else
            {
                bool result;

                if (completedSynchronously)
                {
                    // Even a synchronous completion goes through GetOverlappedResult so
                    // bytesTransferred comes from the OVERLAPPED block.
                    result = TryGetOverlappedResult(hFile, ref overlapped, out bytesTransferred, true);
                }
                else if (Marshal.GetLastWin32Error() == ERROR_IO_PENDING)
                {
                    WAIT waitResult;

                    // A missing or invalid cancel handle falls back to a plain wait on the I/O
                    // event.
                    if (null == cancelEventHandle || cancelEventHandle.IsInvalid)
                    {
                        waitResult = WaitForSingleObject(overlapped.EventHandle, timeout);
                    }
                    else
                    {
                        // The I/O event is first in the array, so OBJECT_0 means the I/O finished
                        // and OBJECT_1 means the cancel event fired; when both are signaled the
                        // lower index is reported.
                        waitResult = WaitForMultipleObjects(new IntPtr[] { overlapped.EventHandle, cancelEventHandle.DangerousGetHandle() }, false, timeout);
                    }

                    switch (waitResult)
                    {
                        case WAIT.OBJECT_0:
                            result = TryGetOverlappedResult(hFile, ref overlapped, out bytesTransferred, true);
                            break;
                        case WAIT.OBJECT_1:
                            // the cancel event was signaled
                            result = false;
                            break;
                        // Timeout or failed wait: the exception takes the current last error, and
                        // the cancel step below still runs.
                        default:
                            error = new Win32Exception();
                            result = false;
                            break;
                    }
                }
                else
                {
                    // The issue call failed outright with nothing pending. result stays true so
                    // the cancel step is skipped, and the method still returns false because error
                    // is set.
                    error = new Win32Exception();
                    result = true;
                }

                // Any unsuccessful wait cancels the request with CancelIoEx. Unless the cancel
                // failed with error 2, the following check waits until the request has finished
                // either way, so the OVERLAPPED and the buffer are no longer in use when the
                // caller releases them; a true result there means the I/O completed during the
                // cancel.
                if (!result)
                {
                    if (CancelIoEx(hFile, ref overlapped) || Marshal.GetLastWin32Error() != 2)
                    { 
                        // This is in case we actually completed while doing the cancel
                        result = TryGetOverlappedResult(hFile, ref overlapped, out bytesTransferred, true);
                    }

                    // Runs on every path that reached the cancel step, even when the late
                    // completion check succeeded.
                    bytesTransferred = 0; // This should discard any inaccurately reported # of bytes read.
                }

                // A cancel-event wake leaves error null; if the check after cancelling also fails,
                // the exception is built here from that check's last error, and if it succeeded
                // the method returns true with 0 bytes.
                if (!result && error == null)
                {
                    error = new Win32Exception();
                }
            }

            return (error == null);
        }

        /// <summary>
        /// Returns the native flag without MustEqual.
        /// </summary>
        public static bool TryPulseEvent(IntPtr hEvent)
        {
            return PulseEvent_(hEvent);
        }

        /// <summary>
        /// No null or validity check; the raw value goes straight to the IntPtr form.
        /// </summary>
        public static bool TryPulseEvent(SafeHandle hEvent)
        {
            return TryPulseEvent(hEvent.DangerousGetHandle());
        }

        /// <summary>
        /// Reads into the buffer from index 0.
        /// </summary>
        public static bool TryReadFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, int count, TimeSpan timeout, out int bytesTransferred, out Exception error)
        {
            return TryReadFileOverlapped(hFile, cancelEventHandle, buffer, 0, count, timeout, out bytesTransferred, out error);
        }

        /// <summary>
        /// Validates into error instead of throwing, then reads with a fresh manual-reset event per
        /// call. offset must lie inside the buffer, so an empty buffer always fails with an offset
        /// error even for count 0; with a 10-byte buffer, offset 8 and count 3 give 11 &gt; 10 and
        /// a count error. A negative count is not rejected here.
        /// </summary>
        public static bool TryReadFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, int offset, int count, TimeSpan timeout, out int bytesTransferred, out Exception error)
        {
            bool result = false;
            bytesTransferred = 0;

            if (null == hFile)
            {
                error = new ArgumentNullException("hFile");
            }
            else if (hFile.IsInvalid)
            {
                error = new ArgumentException("Handle is invalid", "hFile");
            }
            else if (null == buffer)
            {
                error = new ArgumentNullException("buffer");
            }
            else if (offset < 0 || offset >= buffer.Length)
            {
                error = new ArgumentOutOfRangeException("offset");
            }
            else if ((offset + count) > buffer.Length)
            {
                error = new ArgumentOutOfRangeException("count");
            }
            else
            {
                // The OVERLAPPED refers to this event's raw handle, so the event is disposed only
                // after TryOverlappedOperation has returned.
                using (var overlappedEventHandle = Win32.CreateEvent(true, false))
                {
                    var overlapped = new NativeOverlapped() { EventHandle = overlappedEventHandle.DangerousGetHandle() };

                    // Pinning stops the garbage collector from moving the buffer while the kernel
                    // writes into it; the pin has to enclose TryOverlappedOperation, which waits
                    // for or cancels the I/O before returning.
                    using (var pinnedBuffer = DisposableGCHandle.Alloc(buffer, GCHandleType.Pinned))
                    {
                        int readCount;

                        // TryReadFile gets the pinned address with offset and count, and its flag
                        // becomes completedSynchronously; a false value leaves the
                        // pending-or-failed decision to the last error read inside
                        // TryOverlappedOperation.
                        bool completedSynchronously = Win32.TryReadFile(hFile.DangerousGetHandle(), pinnedBuffer.AddrOfPinnedObject(), offset, count, out readCount, ref overlapped);

                        result = Win32.TryOverlappedOperation(hFile, cancelEventHandle, timeout, completedSynchronously, ref overlapped, out bytesTransferred, out error);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the native flag without MustEqual.
        /// </summary>
        public static bool TryResetEvent(IntPtr hEvent)
        {
            return ResetEvent_(hEvent);
        }

        /// <summary>
        /// No null or validity check before DangerousGetHandle.
        /// </summary>
        public static bool TryResetEvent(SafeHandle hEvent)
        {
            return TryResetEvent(hEvent.DangerousGetHandle());
        }

        /// <summary>
        /// Goes through SafeWaitHandle, unlike SetEvent(WaitHandle), which uses EventWaitHandle.Set
        /// when it can.
        /// </summary>
        public static bool TryResetEvent(WaitHandle hEvent)
        {
            return TryResetEvent(hEvent.SafeWaitHandle);
        }

        /// <summary>
        /// Returns the native flag without MustEqual.
        /// </summary>
        public static bool TrySetEvent(IntPtr hEvent)
        {
            return SetEvent_(hEvent);
        }

        /// <summary>
        /// No null or validity check before DangerousGetHandle.
        /// </summary>
        public static bool TrySetEvent(SafeHandle hEvent)
        {
            return TrySetEvent(hEvent.DangerousGetHandle());
        }

        /// <summary>
        /// Goes through SafeWaitHandle, so an EventWaitHandle is set natively here rather than
        /// through its Set method.
        /// </summary>
        public static bool TrySetEvent(WaitHandle hEvent)
        {
            return TrySetEvent(hEvent.SafeWaitHandle);
        }

        /// <summary>
        /// Same validation and event handling as the read; the array itself, offset and count go to
        /// TryWriteFile rather than a pinned address.
        /// </summary>
        public static bool TryWriteFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, byte[] buffer, int offset, int count, TimeSpan timeout, out int bytesTransferred, out Exception error)
        {
            bool result = false;
            bytesTransferred = 0;

            if (null == hFile)
            {
                error = new ArgumentNullException("hFile");
            }
            else if (hFile.IsInvalid)
            {
                error = new ArgumentException("Handle is invalid", "hFile");
            }
            else if (null == buffer)
            {
                error = new ArgumentNullException("buffer");
            }
            else if (offset < 0 || offset >= buffer.Length)
            {
                error = new ArgumentOutOfRangeException("offset");
            }
            else if ((offset + count) > buffer.Length)
            {
                error = new ArgumentOutOfRangeException("count");
            }
            else
            {
                using (var overlappedEventHandle = Win32.CreateEvent(true, false))
                {
                    var overlapped = new NativeOverlapped() { EventHandle = overlappedEventHandle.DangerousGetHandle() };

                    bool completedSynchronously = Win32.TryWriteFile(hFile, buffer, offset, count, ref overlapped);

                    result = Win32.TryOverlappedOperation(hFile, cancelEventHandle, timeout, completedSynchronously, ref overlapped, out bytesTransferred, out error);
                }
            }

            return result;
        } 

        /// <summary>
        /// With a raw pointer the length is unknown, so only a zero pointer and a negative offset
        /// or count are rejected; the memory has to stay valid and fixed until this returns.
        /// </summary>
        public static bool TryWriteFileOverlapped(SafeHandle hFile, SafeHandle cancelEventHandle, IntPtr buffer, int offset, int count, TimeSpan timeout, out int bytesTransferred, out Exception error)
        {
            bool result = false;
            bytesTransferred = 0;

            if (null == hFile)
            {
                error = new ArgumentNullException("hFile");
            }
            else if (hFile.IsInvalid)
            {
                error = new ArgumentException("Handle is invalid", "hFile");
            }
            else if (buffer == IntPtr.Zero)
            {
                error = new ArgumentNullException("buffer");
            }
            else if (offset < 0)
            {
                error = new ArgumentOutOfRangeException("offset");
            }
            else if (count < 0)
            {
                error = new ArgumentOutOfRangeException("count");
            }
            else
            {
                using (var overlappedEventHandle = Win32.CreateEvent(true, false))
                {
                    var overlapped = new NativeOverlapped() { EventHandle = overlappedEventHandle.DangerousGetHandle() };

                    bool completedSynchronously = Win32.TryWriteFile(hFile, buffer, offset, count, ref overlapped);

                    result = Win32.TryOverlappedOperation(hFile, cancelEventHandle, timeout, completedSynchronously, ref overlapped, out bytesTransferred, out error);
                }
            }

            return result;
        } 

        /// <summary>
        /// Passes one handle's raw value with the caller's count to the native form; count is not
        /// compared against anything here.
        /// </summary>
        public static WAIT WaitForMultipleObjects(int count, SafeHandle hEvents, bool waitAll, TimeSpan timeout)
        {
            if (hEvents == null)
                throw new ArgumentNullException("hEvents");

            if (hEvents.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hEvents");

            return WaitForMultipleObjects(count, GetHandleOrZero(hEvents), waitAll, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// Only the first count handles are converted, so count also bounds what ToHandles copies.
        /// </summary>
        public static WAIT WaitForMultipleObjects(int count, SafeHandle[] hEvents, bool waitAll, TimeSpan timeout)
        {
            if (hEvents == null)
                throw new ArgumentNullException("hEvents");

            return WaitForMultipleObjects(count, ToHandles(hEvents, count), waitAll, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// No check that count fits the array length.
        /// </summary>
        public static WAIT WaitForMultipleObjects(int count, IntPtr[] hEvents, bool waitAll, TimeSpan timeout)
        {
            if (hEvents == null)
                throw new ArgumentNullException("hEvents");

            return WaitForMultipleObjects(count, hEvents, waitAll, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// Waits on the whole array; an empty one goes to ToHandles and the native call as a zero
        /// count.
        /// </summary>
        public static WAIT WaitForMultipleObjects(SafeHandle[] hEvents, bool waitAll, TimeSpan timeout)
        {
            if (hEvents == null)
                throw new ArgumentNullException("hEvents");

            return WaitForMultipleObjects(hEvents.Length, ToHandles(hEvents, hEvents.Length), waitAll, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// An empty array is rejected here, unlike the overloads that take a count.
        /// </summary>
        public static WAIT WaitForMultipleObjects(IntPtr[] hEvents, bool waitAll, TimeSpan timeout)
        {
            if (hEvents == null)
                throw new ArgumentNullException("hEvents");

            if (hEvents.Length == 0)
                throw new ArgumentException("Value is empty", "hEvents");

            return WaitForMultipleObjects(hEvents.Length, hEvents, waitAll, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// The TimeSpan is truncated to whole milliseconds: 1.9 ms waits 1 ms, and anything under 1
        /// ms becomes a zero-length poll.
        /// </summary>
        public static WAIT WaitForSingleObject(IntPtr hEvent, TimeSpan timeout)
        {
            return WaitForSingleObject(hEvent, (int)timeout.TotalMilliseconds);
        }

        /// <summary>
        /// Same truncation after the null and validity checks.
        /// </summary>
        public static WAIT WaitForSingleObject(SafeHandle hEvent, TimeSpan timeout)
        {
            if (hEvent == null)
                throw new ArgumentNullException("hEvent");

            if (hEvent.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hEvent");

            return WaitForSingleObject(hEvent.DangerousGetHandle(), (int)timeout.TotalMilliseconds);
        }

        #endregion

        #region Power

        /// <summary>
        /// Fills a default SYSTEM_POWER_STATUS by reference; a false native result goes to
        /// MustEqual.
        /// </summary>
        internal static SYSTEM_POWER_STATUS GetSystemPowerStatus()
        {
            SYSTEM_POWER_STATUS systemPowerStatus = default(SYSTEM_POWER_STATUS);

            MustEqual(GetSystemPowerStatus(ref systemPowerStatus), true);

            return systemPowerStatus;
        }

        #endregion

        #region User Experience

        /// <summary>
        /// GetKeyState returns a short whose high bit marks a held key, so a negative value means
        /// down. Shift, Control and Alt are tested separately and ORed together, so holding Shift
        /// and Control gives Keys.Shift | Keys.Control. Keys.Menu is the Alt key's virtual key.
        /// </summary>
        public static Keys ModifierKeys
        {
            get
            {
                var modifierKeys = Keys.None;

                if (Win32.GetKeyState(Keys.ShiftKey) < 0)
                {
                    modifierKeys |= Keys.Shift;
                }
                if (Win32.GetKeyState(Keys.ControlKey) < 0)
                {
                    modifierKeys |= Keys.Control;
                }
                if (Win32.GetKeyState(Keys.Menu) < 0)
                {
                    modifierKeys |= Keys.Alt;
                }

                return modifierKeys;
            }
        }

        /// <summary>
        /// Masking with 0x8001 keeps only the top and bottom bits of the native 16-bit result
        /// before the cast to ASYNC_KEY_STATES; every other bit is dropped.
        /// </summary>
        public static ASYNC_KEY_STATES GetAsyncKeyState(Keys key)
        {
            return (ASYNC_KEY_STATES)((ushort)(Win32.GetAsyncKeyState_(key) & 0x8001));
        }

        #endregion
    }
}
