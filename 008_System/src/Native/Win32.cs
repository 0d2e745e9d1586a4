/*
 * Wraps Windows API calls for Winsock service lookup, locale settings, GDI drawing and brushes,
 * fonts, processes and threads, thread-local storage and window messages. Each wrapper checks its
 * managed arguments, calls the matching native entry point and passes the result through MustEqual
 * or MustNotEqual against the success or failure value; owned native handles come back wrapped in
 * SafeHandle subclasses. The message methods turn object parameters into native words through
 * GetParam, which may allocate unmanaged memory for strings, arrays and structures, and
 * PostMessage and PostThreadMessage leave that memory allocated once a message is posted.
 * Cross-thread invocation swaps a window's procedure for a hook and posts WM_NULL to it. TLS
 * values are kept alive in per-thread TlsEntry objects keyed by slot index.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region Win32 Functions

        /// <summary>
        /// Fills a MAX_PATH-sized buffer with the folder path and passes no owner window; a nonzero
        /// create value asks the shell to create the folder if it does not yet exist.
        /// </summary>
        internal static string GetSpecialFolderPath(CSIDL folder, int create)
        {
            StringBuilder pszPath = new StringBuilder(MAX_PATH);
            SHGetSpecialFolderPath(IntPtr.Zero, pszPath, folder, create);
            return pszPath.ToString();
        }


        /// <summary>
        /// Forwards to the native call and requires MustEqual to see true.
        /// </summary>
        public static void SHDoneButton(IntPtr hwndRequester, SHDB state)
        {
            MustEqual(SHDoneButton_(hwndRequester, state), true);
        }

        #region WSALookupService 

        /// <summary>
        /// Starts a Winsock namespace lookup from a query set already laid out in unmanaged memory.
        /// The returned lookup handle is wrapped with true, so the SafeWSALookupHandle owns it and
        /// the caller disposes the wrapper to end the lookup.
        /// </summary>
        internal static SafeWSALookupHandle WSALookupServiceBegin(SafeHandle querySet, LUP flags)
        {
            if (querySet == null)
                throw new ArgumentNullException("querySet");

            IntPtr hLookup;
            MustEqual(WSALookupServiceBegin(querySet.DangerousGetHandle(), flags, out hLookup), WSA_ERROR.SUCCESS);
            return new SafeWSALookupHandle(hLookup, true);
        }

        /// <summary>
        /// Same as the SafeHandle overload, but the WSAQUERYSET struct is marshalled by reference
        /// for the duration of the call.
        /// </summary>
        internal static SafeWSALookupHandle WSALookupServiceBegin(ref WSAQUERYSET querySet, LUP flags)
        {
            IntPtr hLookup;
            MustEqual(WSALookupServiceBegin(ref querySet, flags, out hLookup), WSA_ERROR.SUCCESS);
            return new SafeWSALookupHandle(hLookup, true);
        }

        /// <summary>
        /// bufferLength is passed by ref so the native call can read the buffer size and write back
        /// a length. Both SUCCESS and NO_MORE pass MustEqual, and the method turns them into true
        /// (a result was written to buffer) and false (the lookup is exhausted), so callers loop
        /// until false.
        /// </summary>
        internal static bool WSALookupServiceNext(SafeHandle hLookup, LUP flags, ref int bufferLength, SafeHandle buffer)
        {
            if (hLookup == null)
                throw new ArgumentNullException("hLookup");

            WSA_ERROR hRslt = MustEqual(WSALookupServiceNext(hLookup.DangerousGetHandle(), flags, ref bufferLength, buffer.DangerousGetHandle()), WSA_ERROR.SUCCESS, WSA_ERROR.NO_MORE);
            return hRslt == WSA_ERROR.SUCCESS;
        }

        /// <summary>
        /// Registers or removes a service according to essOperation; only SUCCESS passes MustEqual.
        /// </summary>
        internal static void WSASetService(ref WSAQUERYSET regInfo, WSAESETSERVICEOP essOperation, WSAESETSERVICEOP_FLAGS controlFlags)
        {
            MustEqual(WSASetService_(ref regInfo, essOperation, controlFlags), WSA_ERROR.SUCCESS);
        }
        #endregion

        #region Locale Functions 

        /// <summary>
        /// Reads into a 256-character buffer, and the native return value counts the terminating
        /// null, which is why one is subtracted. Example: the value "English" yields 8, and
        /// Substring(0, 7) returns "English". A zero return means failure and is rejected by
        /// MustNotEqual before the subtraction, so dwRet - 1 is never negative here.
        /// </summary>
        public static string GetLocaleInfo(int localeId, LOCALE type)
        {
            var lpLocaleData = new StringBuilder(256);
            int dwRet = MustNotEqual(GetLocaleInfo(localeId, type, lpLocaleData, lpLocaleData.Capacity), 0);
            return lpLocaleData.ToString().Substring(0, dwRet - 1);
        }

        public static string GetLocaleInfo(CultureInfo culture, LOCALE type)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");

            return GetLocaleInfo(culture.LCID, type);
        }

        /// <summary>
        /// The true argument to Obsolete makes any call a compile error; the body only shows the
        /// replacement.
        /// </summary>
        [Obsolete("Use: System.Globalization.CultureInfo.CurrentCulture.LCID", true)]
        public static int GetUserDefaultLCID()
        {
            return CultureInfo.CurrentCulture.LCID;
        }

        /// <summary>
        /// Targets the system default locale returned by GetSystemDefaultLCID.
        /// </summary>
        public static void EnsureSystemDefaultLocationInfo(LOCALE type, string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value == string.Empty)
                throw new ArgumentException("Value is empty", "value");

            var syslocaleId = GetSystemDefaultLCID();
            EnsureLocationInfo(syslocaleId, type, value);
        }

        /// <summary>
        /// CultureInfo.CurrentCulture belongs to the calling thread, so the locale written follows
        /// that thread's culture.
        /// </summary>
        public static void EnsureUserDefaultLocationInfo(LOCALE type, string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value == string.Empty)
                throw new ArgumentException("Value is empty", "value");

            EnsureLocationInfo(CultureInfo.CurrentCulture.LCID, type, value);
        }

        /// <summary>
        /// The value is written only if the locale is installed and its current value, empty or
        /// not, differs. This skips the broadcast that SetLocaleInfo sends when nothing would
        /// change.
        /// </summary>
        private static void EnsureLocationInfo(int localeId, LOCALE type, string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value == string.Empty)
                throw new ArgumentException("Value is empty", "value");

            // The locale must be installed (LCID_INSTALLED) before it is read or written; reading
            // the old value goes through GetLocaleInfo, which applies its own MustNotEqual check.
            MustEqual(IsValidLocale(localeId, LCIDF.LCID_INSTALLED), true);
            string oldValue = GetLocaleInfo(localeId, type);
            // The string comparison is ordinal and case-sensitive, so a value that differs only in
            // case is still written and broadcast.
            if (oldValue != value)
                SetLocaleInfo(localeId, type, value);
        }

        /// <summary>
        /// The flags choose which validity check applies, for example LCID_INSTALLED as used by
        /// EnsureLocationInfo.
        /// </summary>
        internal static bool IsValidLocale(int localeId, LCIDF flags)
        {
            return IsValidLocale_(localeId, flags);
        }

        public static bool IsValidLocale(CultureInfo culture, LCIDF flags)
        {
            if(culture == null)
                throw new ArgumentNullException("culture");

            return IsValidLocale(culture.LCID, flags);
        }

        /// <summary>
        /// After a successful write, WM_WININICHANGE is broadcast so running top-level windows can
        /// reload locale settings. The broadcast goes through SendNotifyMessage, so this method
        /// does not wait for other applications to handle it, and each call broadcasts even when
        /// the value was already the same.
        /// </summary>
        public static void SetLocaleInfo(int localeId, LOCALE type, string value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            if (value == string.Empty)
                throw new ArgumentException("Value is empty", "value");

            MustEqual(SetLocaleInfo_(localeId, type, value), true);
            SendBroadcastMessage(WM.WININICHANGE);
        }

        /// <summary>
        /// Delegates to the LCID overload with the culture's LCID; the value checks run again
        /// there.
        /// </summary>
        public static void SetLocaleInfo(CultureInfo culture, LOCALE type, string value)
        {
            if (culture == null)
                throw new ArgumentNullException("culture");

            if (value == null)
                throw new ArgumentNullException("value");

            if (value == string.Empty)
                throw new ArgumentException("Value is empty", "value");

            SetLocaleInfo(culture.LCID, type, value);
        }
        #endregion

        #region GDI Functions 

        /// <summary>
        /// Each GDI drawing wrapper here rejects a null or invalid device context before reaching
        /// native code and requires a true result. Ellipse draws inside the bounding box left, top,
        /// right, bottom with the DC's current pen and brush.
        /// </summary>
        public static void Ellipse(SafeHandle hDC, int left, int top, int right, int bottom)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(Ellipse(GetHandleOrZero(hDC), left, top, right, bottom), true);
        }

        public static void Polygon(SafeHandle hDC, Point[] points)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // PointsToPOINTs converts the managed points to native POINTs, and the count passed is
            // the converted array's length.
            var lpPoints = PointsToPOINTs(points);
            MustEqual(Polygon(GetHandleOrZero(hDC), lpPoints, lpPoints.Length), true);
        }

        public static void Rectangle(SafeHandle hDC, int left, int top, int right, int bottom)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(Rectangle(GetHandleOrZero(hDC), left, top, right, bottom), true);
        }

        /// <summary>
        /// The device context from GetDC exists only inside the using block and is disposed before
        /// the method returns, even if drawing fails.
        /// </summary>
        public static void RoundRect(Graphics graphics, int left, int top, int right, int bottom, int cornerDiameter)
        {
            using (SafeHandle hDC = GetDC(graphics))
                RoundRect(hDC, left, top, right, bottom, cornerDiameter);
        }

        /// <summary>
        /// A single diameter gives circular corners, because the corner ellipse gets equal width
        /// and height: 10 produces a 10 by 10 rounding.
        /// </summary>
        public static void RoundRect(SafeHandle hDC, int left, int top, int right, int bottom, int cornerDiameter)
        {
            RoundRect(hDC, left, top, right, bottom, cornerDiameter, cornerDiameter);
        }

        public static void RoundRect(SafeHandle hDC, int left, int top, int right, int bottom, int cornerWidth, int cornerHeight)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(RoundRect(GetHandleOrZero(hDC), left, top, right, bottom, cornerWidth, cornerHeight), true);                     
        }
        #endregion

        #region BRUSH 

        /// <summary>
        /// The new brush tiles the bitmap. Its handle is wrapped with true so the wrapper owns it,
        /// while hBitmap is not disposed here and stays with the caller.
        /// </summary>
        public static SafeHandle CreatePatternBrush(SafeHandle hBitmap)
        {
            if (hBitmap == null)
                throw new ArgumentNullException("hBitmap");

            IntPtr hRslt = MustNotEqual(CreatePatternBrush(hBitmap.DangerousGetHandle()), IntPtr.Zero);
            return new SafeBrushHandle(hRslt, true);
        }

        /// <summary>
        /// Unlike CreateSolidBrushUnsafe, the handle is wrapped at once with true, where
        /// GetSysColorBrush passes false for a handle that needs no deletion.
        /// </summary>
        public static SafeHandle CreateSolidBrush(Color color)
        {
            return new SafeBrushHandle(CreateSolidBrushUnsafe(color), true);
        }

        /// <summary>
        /// Returns the raw brush handle with no wrapper, so releasing it is left to the caller. The
        /// Color goes through the COLORREF conversion first.
        /// </summary>
        public static IntPtr CreateSolidBrushUnsafe(Color color)
        {
            return MustNotEqual(CreateSolidBrush((COLORREF)color), IntPtr.Zero);
        }

        /// <summary>
        /// Reads the brush origin currently set in the device context and converts it from POINT to
        /// Point.
        /// </summary>
        public static Point GetBrushOrgEx(SafeHandle hDC)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            POINT lppt;
            MustEqual(GetBrushOrgEx(hDC.DangerousGetHandle(), out lppt), true);
            return (Point)lppt;
        }

        public static SafeHandle GetSysColorBrush(COLOR color)
        {
            IntPtr hRslt = MustNotEqual(GetSysColorBrush_(color), IntPtr.Zero);

            // There is no need to delete this handle.
            return new SafeBrushHandle(hRslt, false);
        }

        /// <summary>
        /// The previous origin written to lppt is discarded.
        /// </summary>
        public static void SetBrushOrgEx(SafeHandle hDC, int xOrg, int yOrg)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            POINT lppt;
            MustEqual(SetBrushOrgEx(hDC.DangerousGetHandle(), xOrg, yOrg, out lppt), true);
        }
        #endregion

        #region PROCESS/THREAD Functions 

        /// <summary>
        /// The native exit does not return, so nothing after this call in the calling method runs.
        /// </summary>
        public static void ExitProcess(int exitCode)
        {
            ExitProcess_(exitCode);
        }

        /// <summary>
        /// The pointer refers to the process's own command-line string, so it is only copied into a
        /// managed string and never freed here.
        /// </summary>
        public static string GetCommandLine()
        {
            IntPtr lpCmdLine = MustNotEqual(GetCommandLine_(), IntPtr.Zero);
            return MarshalIntPtr.ToStringUni(lpCmdLine);
        }

        /// <summary>
        /// The native call returns a pseudo-handle for the current process, which is nonzero and
        /// needs no closing.
        /// </summary>
        public static IntPtr GetCurrentProcess()
        {
            return MustNotEqual(GetCurrentProcess_(), IntPtr.Zero);
        }

        public static int GetCurrentProcessId()
        {
            return GetCurrentProcessId_();
        }

        /// <summary>
        /// Like GetCurrentProcess, this yields a pseudo-handle that refers to whichever thread uses
        /// it.
        /// </summary>
        public static IntPtr GetCurrentThread()
        {
            return MustNotEqual(GetCurrentThread_(), IntPtr.Zero);
        }

        /// <summary>
        /// A thread id of zero is treated as failure.
        /// </summary>
        public static int GetCurrentThreadId()
        {
            return MustNotEqual(GetCurrentThreadId_(), 0);
        }

        /// <summary>
        /// For a process that is still running, the native call succeeds and reports STILL_ACTIVE
        /// (259), so a result of 259 does not prove the process has ended.
        /// </summary>
        public static int GetExitCodeProcess(IntPtr hProcess)
        {
            int lpExitCode;
            MustEqual(GetExitCodeProcess(hProcess, out lpExitCode), true);
            return lpExitCode;
        }

        /// <summary>
        /// The same STILL_ACTIVE rule as for GetExitCodeProcess applies to a running thread.
        /// </summary>
        public static int GetExitCodeThread(IntPtr hThread)
        {
            int lpExitCode;
            MustEqual(GetExitCodeThread_(hThread, out lpExitCode), true);
            return lpExitCode;
        }

        public static int GetExitCodeThread(Thread thread)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");

            return GetExitCodeThread(GetThreadHandle(thread));
        }

        /// <summary>
        /// Finds the thread that created the main window, which is the thread running its message
        /// loop. The process id output is ignored, and a zero thread id fails MustNotEqual.
        /// </summary>
        public static int GetMessageLoopThreadId()
        {
            int processId;
            return MustNotEqual(GetWindowThreadProcessId(Win32.GetMainWindowHandle(), out processId), 0);
        }

        /// <summary>Return the Platform version from a processId.</summary>
        public static Version GetProcessVersion(int processId)
        {
            // The high word holds the major version and the low word the minor: 0x00050001 becomes
            // Version 5.1. A zero result counts as failure.
            uint hRslt = MustNotEqual(GetProcessVersion_(processId), 0u);
            return new Version((int)HIWORD(hRslt), (int)LOWORD(hRslt));
        }

        /// <summary>
        /// THREAD_PRIORITY_ERROR_RETURN is the native failure value, so any other value, negative
        /// priorities included, is passed through.
        /// </summary>
        public static int GetThreadPriority(IntPtr hThread)
		{
            return MustNotEqual(GetThreadPriority_(hThread), THREAD_PRIORITY_ERROR_RETURN);
		}

        public static int GetThreadPriority(Thread thread)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");

            return GetThreadPriority(GetThreadHandle(thread));
        }

        /// <summary>
        /// All four FILETIME values come from one native call and are converted only after it
        /// succeeds.
        /// </summary>
        public static void GetThreadTimes(IntPtr hThread, out DateTime creationTime, out DateTime exitTime, out DateTime kernelTime, out DateTime userTime)
        {
            FILETIME lpCreationTime;
            FILETIME lpExitTime;
            FILETIME lpKernelTime;
            FILETIME lpUserTime;
            MustEqual(GetThreadTimes_(hThread, out lpCreationTime, out lpExitTime, out lpKernelTime, out lpUserTime), true);

            // Convert FILETIME structures into DateTime local time; kernel and user time are
            // durations, so they are converted as UTC, with no time-zone offset
            creationTime = lpCreationTime.ToDateTimeLocal();
            exitTime = lpExitTime.ToDateTimeLocal();
            kernelTime = lpKernelTime.ToDateTimeUtc();
            userTime = lpUserTime.ToDateTimeUtc();
        }

        public static void GetThreadTimes(Thread thread, out DateTime creationTime, out DateTime exitTime, out DateTime kernelTime, out DateTime userTime)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");

            GetThreadTimes(GetThreadHandle(thread), out creationTime, out exitTime, out kernelTime, out userTime);
        }

        /// <summary>
        /// Returns true at once when the caller is already on the main window's thread. Otherwise
        /// the result is whatever TryInvokeUsingWndProcDangerous reports after waiting up to one
        /// second, so false means the delegate had not finished by then; unlike the generic
        /// overload, a timeout is returned rather than thrown.
        /// </summary>
        public static bool InvokeOnUiThread(Action method)
        {
            // This function takes a delegate and calls that delegate on the main UI thread, making it safe to call any
            // functions regardless which thread they're called from. If the delegate already is on that thread, then just
            // call it directly, otherwise use PostMessage to forward the request to the UI thread

            // Locate message loop thread
            IntPtr hWnd = Win32.GetMainWindowHandle();
            if (hWnd == IntPtr.Zero)
                throw new InvalidOperationException("Unable to locate handle");

            int processId;
            // The window's owning thread id is compared with the caller's; equal ids mean the
            // delegate can run directly without touching the window procedure.
            int threadId = GetWindowThreadProcessId(hWnd, out processId);

            // Invoke if needed
            if (threadId == GetCurrentThreadId())
            {
                // Already called on message pump thread, just pass it directly
                method();
                return true;
            }

            // Not on the message loop thread, use hack
            object dummy;
            // The Action is wrapped as a Func returning null so the generic helper can be reused,
            // and its dummy result is discarded.
            return TryInvokeUsingWndProcDangerous<object>(Win32.GetMainWindowHandle(), () =>
            {
                method();
                return null;
            }, TimeSpan.FromSeconds(1), out dummy);
        }

        /// <summary>
        /// Runs func directly on the message-loop thread, and otherwise through the
        /// window-procedure hook with a one-second limit. A timeout throws
        /// InvalidOperationException instead of returning a default value.
        /// </summary>
        public static T InvokeOnUiThread<T>(Func<T> func)
        {
            T result;
            int threadId = GetMessageLoopThreadId();
            if (threadId == GetCurrentThreadId())
            {
                // Already called on message pump thread, use safe invoke to call function
                result = func();
            }
            else
            {
                // Not on the message loop thread, use hack
                if(!TryInvokeUsingWndProcDangerous<T>(Win32.GetMainWindowHandle(), func, TimeSpan.FromSeconds(1), out result))
                    throw new InvalidOperationException("Unable to invoke delegate in window process");
            }
            return result;
        }

        /// <summary>
        /// Follows the same pattern as InvokeOnUiThread&lt;T&gt;, but for any window: the thread
        /// that owns hWnd decides whether func runs directly or through that window's hooked
        /// procedure.
        /// </summary>
        public static T InvokeOnWindowThread<T>(IntPtr hWnd, Func<T> func)
        {
            T result;
            int threadId = GetWindowThreadId(hWnd);
            if(threadId == GetCurrentThreadId())
            {
                // Already called in the window process, use safe invoke to call function
                result = func();
            }
            else
            {
                // Not on the message loop thread, use hack
                if(!TryInvokeUsingWndProcDangerous<T>(hWnd, func, TimeSpan.FromSeconds(1), out result))
                    throw new InvalidOperationException("Unable to invoke delegate in window process");
            }
            return result;
        }

        /// <summary>
        /// flags are the requested access rights; the returned handle is raw and left for the
        /// caller to close.
        /// </summary>
        public static IntPtr OpenProcess(int flags, bool inherit, int processId)
        {
            return MustNotEqual(OpenProcess_(flags, inherit, processId), IntPtr.Zero);
        }

        /// <summary>
        /// The native call returns the previous suspend count, or -1 on failure, and the count is
        /// discarded. A thread runs again only when its count reaches zero, so it may need one
        /// resume for each earlier suspension.
        /// </summary>
        public static void ResumeThread(IntPtr hThread)
        {
            MustNotEqual(ResumeThread_(hThread), -1);
        }

        public static void ResumeThread(Thread thread)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");

            ResumeThread(GetThreadHandle(thread));
        }

		public static void SetThreadPriority(IntPtr hThread, int priority)
		{
            MustEqual(SetThreadPriority_(hThread, priority), true);
		}

		public static void SetThreadPriority(Thread thread, int priority)
		{
            if (thread == null)
                throw new ArgumentNullException("thread");

			 SetThreadPriority(GetThreadHandle(thread), priority);
		}

        /// <summary>Sleep for a specified time.</summary>
        /// <param name="duration">The amount of time to sleep.</param>
        public static void Sleep(TimeSpan duration)
        {
            // The cast truncates fractions, so 1.9 ms sleeps for 1 ms and anything under 1 ms
            // becomes 0.
            Sleep((int)duration.TotalMilliseconds);
        }

        /// <summary>
        /// The native call returns the previous suspend count; only -1, the failure value, is
        /// rejected.
        /// </summary>
        public static void SuspendThread(IntPtr hThread)
        {
            MustNotEqual(SuspendThread_(hThread), -1);
        }

        public static void SuspendThread(Thread thread)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");

            SuspendThread(GetThreadHandle(thread));
        }

        /// <summary>
        /// The exit code given here is what GetExitCodeProcess later reports for that process.
        /// </summary>
        public static void TerminateProcess(IntPtr hProcess, int exitCode)
        {
            MustEqual(TerminateProcess_(hProcess, exitCode), true);
        }

        /// <summary>
        /// The exit code given here is what GetExitCodeThread later reports for that thread.
        /// </summary>
        public static void TerminateThread(IntPtr hThread, uint exitCode)
        {
            MustEqual(TerminateThread_(hThread, exitCode), true);
        }

        public static void TerminateThread(Thread thread, uint exitCode)
        {
            if (thread == null)
                throw new ArgumentNullException("thread");

            TerminateThread(GetThreadHandle(thread), exitCode);
        }

        /// <summary>
        /// Registers a managed TlsEntry for the new index on this thread (other threads get theirs on
        /// their first set) so values stored through TlsSetValue have an owner that TlsFree can
        /// dispose.
        /// </summary>
        public static uint TlsAlloc()
        {
            // UInt32.MaxValue is the native out-of-indexes failure value. A valid index gets a
            // fresh TlsEntry in this thread's dictionary.
            uint hRslt = MustNotEqual(TlsAlloc_(), UInt32.MaxValue);
            _TlsEntries.Value[hRslt] = new TlsEntry();
            return hRslt;
        }

        public static void TlsFree(uint tlsIndex)
        {
            // The native slot is freed first. Only the calling thread's TlsEntry is removed and
            // disposed; entries that other threads created for this index stay in their own
            // dictionaries.
            MustEqual(TlsFree_(tlsIndex), true);

            // Cleanup this thread's entry so that any orphaned data is removed from memory
            TlsEntry data;
            if(_TlsEntries.Value.TryGetValue(tlsIndex, out data))
            {
                _TlsEntries.Value.Remove(tlsIndex);
                data.Dispose();
            }
        }

        internal static T TlsGetValue<T>(uint tlsIndex)
        {
            // A zero pointer, which is what an unset slot holds, is rejected, so this thread must
            // store a value with TlsSetValue before reading it; the pointer is then read back as T
            // by ToStruct.
            var hRslt = MustNotEqual(TlsGetValue_(tlsIndex), IntPtr.Zero);
            return hRslt.ToStruct<T>();
        }

        /// <summary>
        /// ValueToPtr keeps the value in this thread's TlsEntry and returns the pointer that entry
        /// hands out, and only that pointer goes into the native slot. The entry has to outlive any
        /// later read through TlsGetValue.
        /// </summary>
        public static void TlsSetValue<T>(uint tlsIndex, T value)
        {
            // must use pointer directly, since we are storing strings, structs, etc.
            IntPtr hPtr = ValueToPtr(tlsIndex, value);
            
            MustEqual(TlsSetValue_(tlsIndex, hPtr), true);
        }

        /// <summary>
        /// threadId is set to zero first so it has a defined value when no main window is found,
        /// and the &amp;&amp; skips the thread query once TryGetMainWindowHandle fails.
        /// </summary>
        public static bool TryGetMessageLoopThreadId(out int threadId)
        {
            threadId = 0;
            IntPtr hWnd;
            int processId;
            return    TryGetMainWindowHandle(out hWnd)
                   && TryGetWindowThreadProcessId(hWnd, out threadId, out processId);
        }

        /// <summary>
        /// Replaces the window procedure of hWnd with a hook for a while, posts WM_NULL to it, and
        /// polls every 20 ms until the hook has run method or the timeout passes. The hook runs on
        /// the window's own thread when that thread dispatches the posted message, and every other
        /// message goes to the original procedure through CallWindowProc. retVal and tempResult are
        /// captured by the lambda and shared between the two threads.
        /// </summary>
        private static bool TryInvokeUsingWndProcDangerous<T>(IntPtr hWnd, Func<T> method, TimeSpan timeout, out T result)
        {
            // Check for success with continuous polling until timeout has expired
			// This is dangerous if something happens to the C# Thread, the caller will block for timeout duration, there is no
			// way of rechecking for success since hWnd will always have an innacurate state. This probably unlikely should happen
			// since no one is crazy enough to call Thread.Suspend because it produces too many deadlock bugs to be used anywhere.
            DateTime maxTime;
            WndProc wndProcHook = null;

            // Set output object in case of dangerous bomb
            result = default(T);

            bool retVal = false;

            // Verify
            if(method == null)
                return retVal;

            T tempResult = default(T);
            // The original procedure is saved before hooking so the hook can forward to it and the
            // finally block can put it back.
            IntPtr origWndProc = GetWndProc(hWnd);

            try
            {
                maxTime = DateTime.UtcNow.Add(timeout);

                // Hook this window
                SetWndProc(hWnd, wndProcHook = (hWndData, msg, wParam, lParam) =>
                                                {
                                                    // WM_NULL is used as the trigger. Once retVal is
                                                    // set, any later WM_NULL is answered with 0 and
                                                    // method does not run a second time.
                                                    if(msg == WM.NULL)
                                                    {
                                                        if(retVal) // block re-entry
                                                            return 0;

                                                        tempResult = method();
                                                        retVal = true;
                                                        return 0;
                                                    }

                                                    return CallWindowProc(origWndProc, hWndData, msg, wParam, lParam);
                                                });

                // Posting rather than sending leaves this thread free to poll and enforce the
                // timeout.
                PostMessage(hWnd, WM.NULL, null, null);

                // With the one-second timeout the callers use, the loop wakes about 50 times
                // before giving up.
                while(!retVal && DateTime.UtcNow < maxTime)
                {
                    Thread.Sleep(20);
                }
            }
            finally
            {
                // Ensure cleanup
                SetWndProc(hWnd, origWndProc);
            }

            // Update result param
            result = tempResult;
            // If the timeout passed first, retVal is false and result holds default(T). The hook
            // has already been removed by then, so a WM_NULL handled later reaches the original
            // procedure.
            return retVal;
        }

        /// <summary>
        /// Creates an entry on demand, covering indexes allocated outside TlsAlloc and threads
        /// other than the allocating one. Entries are kept for each thread, keyed by index, so
        /// threads neither share a buffer nor a dictionary.
        /// </summary>
        private static IntPtr ValueToPtr<T>(uint tlsIndex, T value)
        {
            // verify storage is allocated for index
            TlsEntry data;
            // Only this thread's dictionary is consulted, so a missing entry means this thread has
            // stored nothing under the index yet.
            if(!_TlsEntries.Value.TryGetValue(tlsIndex, out data))
            {
                data = new TlsEntry();
                _TlsEntries.Value[tlsIndex] = data;
            }

            // Set value of entry with any object, pointer will be returned if it is unmanaged
            return data.SetValue((object)value);
        }
        #endregion 

        #region USER Functions 

        /// <summary>
        /// The message is registered on first read, with -1 in _WmUnSubclass marking that it is not
        /// yet registered. Registering the same string returns the same number for the session, so
        /// two threads that both register it get the same value.
        /// </summary>
        public static int WM_UIUNSUBCLASS
        {
            get
            {
                if(_WmUnSubclass == -1)
                    _WmUnSubclass = RegisterWindowMessage("UnSubclassMe");
                return _WmUnSubclass;
            }
        }

        /// <summary>
        /// Blocks until a message arrives. The native call returns false when it retrieves WM_QUIT,
        /// so MustEqual treats reaching WM_QUIT as failure, while TryGetMessage returns false
        /// instead.
        /// </summary>
        public static Message GetMessage(IntPtr hWnd, uint min, uint max)
        {
            Message lpMsg;
            MustEqual(GetMessage(out lpMsg, hWnd, min, max), true);
            return lpMsg;
        }

        public static bool TryGetMessage(IntPtr hWnd, uint min, uint max, out Message result)
        {
            return GetMessage(out result, hWnd, min, max);
        }

        /// <summary>
        /// Zero for both min and max means no range filter, so any message for hWnd is taken.
        /// </summary>
        public static Message GetMessage(IntPtr hWnd)
        {
            return GetMessage(hWnd, 0, 0);
        }

        public static bool TryGetMessage(IntPtr hWnd, out Message result)
        {
            return TryGetMessage(hWnd, 0, 0, out result);
        }

        /// <summary>
        /// The packed value holds x in the low word and y in the high word: 0x00C80064 gives (100,
        /// 200). It is the cursor position recorded with the last message retrieved, not the
        /// cursor's current position.
        /// </summary>
        public static Point LastCursorPoint
        {
            get
            {
                uint dwRslt = GetMessagePos_();
                return new Point((int)LOWORD(dwRslt), (int)HIWORD(dwRslt));
            }
        }

        /// <summary>
        /// Fails through MustEqual when no message is waiting, where TryPeekMessage returns false
        /// instead. removeMsg decides whether the message stays in the queue.
        /// </summary>
        public static Message PeekMessage(IntPtr hWnd, int min, int max, PM removeMsg)
        {
            Message lpMsg;
            MustEqual(PeekMessage(out lpMsg, hWnd, min, max, removeMsg), true);
            return lpMsg;
        }

        public static bool TryPeekMessage(IntPtr hWnd, int min, int max, PM removeMsg, out Message result)
        {
            return PeekMessage(out result, hWnd, min, max, removeMsg);
        }

        public static Message PeekMessage(IntPtr hWnd, PM removeMsg)
        {
            return PeekMessage(hWnd, 0, 0, removeMsg);
        }
        
        /// <summary>
        /// The message is handled after PostMessage returns, so once it is posted a string or
        /// array parameter's memory is left allocated for the receiver and is not freed here.
        /// </summary>
        public static IntPtr PostMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
        {
            // GetParam turns each argument into a SafeHandle or null, and GetHandleOrZero reads
            // null as zero. If posting fails, the using block disposes both handles and frees any
            // memory they own.
            using(SafeHandle wParamHndl = GetParam(wParam),
                             lParamHndl = GetParam(lParam))
            {
                IntPtr hRslt = PostMessage(hWnd, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl));
                if (hRslt != IntPtr.Zero)
                {
                    // Marking the handles invalid keeps the Dispose at the end of the using block
                    // from releasing memory the receiver still has to read.
                    KeepParam(wParamHndl);
                    KeepParam(lParamHndl);
                }
                return hRslt;
            }
        }

        /// <summary>
        /// SetHandleAsInvalid stops the SafeHandle from releasing its native resource on Dispose;
        /// null handles from null parameters are skipped.
        /// </summary>
        private static void KeepParam(SafeHandle handle)
        {
            if (handle != null)
                handle.SetHandleAsInvalid();
        }

        public static IntPtr PostMessage(IntPtr hWnd, WM msg, object wParam, object lParam)
        {
            return PostMessage(hWnd, (uint)msg, wParam, lParam);
        }

        /// <summary>
        /// The message's IntPtr fields go through GetParam's IntPtr branch, so nothing is
        /// allocated. Result receives the native return, which is nonzero on success.
        /// </summary>
        public static void PostMessage(ref Message msg)
        {
            msg.Result = PostMessage(msg.HWnd, (uint)msg.Msg, msg.WParam, msg.LParam);
        }

        /// <summary>
        /// Posts WM_QUIT to the calling thread's queue with exitCode; GetMessage then returns false
        /// once it reaches that message.
        /// </summary>
        public static void PostQuitMessage(uint exitCode)
        {
            PostQuitMessage_(exitCode);
        }

        /// <summary>
        /// Same lifetime rule as PostMessage: once posted, the marshalled parameter memory is left
        /// allocated for the target thread and is not freed here.
        /// </summary>
        public static void PostThreadMessage(uint threadId, uint msg, object wParam, object lParam)
        {
            // KeepParam runs only after MustEqual has returned, so parameter memory is kept only
            // for a message that was actually posted.
            using (SafeHandle wParamHndl = GetParam(wParam),
                              lParamHndl = GetParam(lParam))
            {
                MustEqual(PostThreadMessage(threadId, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl)), true);
                KeepParam(wParamHndl);
                KeepParam(lParamHndl);
            }
        }

        public static int RegisterWindowMessage(string msg)
        {
            if (msg == null)
                throw new ArgumentNullException("msg");

            if (msg == string.Empty)
                throw new ArgumentException("Value is empty", "msg");

            // Zero means registration failed; any other value is the registered message number.
            return MustNotEqual(RegisterWindowMessage_(msg), 0);
        }

        public static void SendBroadcastMessage(WM msg)
        {
            // SendNotifyMessage to HWND_BROADCAST reaches top-level windows without waiting on
            // windows of other threads, and its result is not checked.
            SendNotifyMessage_(HWND_BROADCAST, (uint)msg, IntPtr.Zero, IntPtr.Zero);
        }

        public static int SendBroadcastMessageTimeout(int msg, SMTO flags, TimeSpan timeout)
        {
            IntPtr lpdwResult;
            // The timeout becomes whole milliseconds, so 2.5 s gives 2500. Only the reply written
            // to lpdwResult is returned, converted with ToInt32.
            SendMessageTimeout_(HWND_BROADCAST, msg, IntPtr.Zero, IntPtr.Zero, flags, (int)timeout.TotalMilliseconds, out lpdwResult);
            return lpdwResult.ToInt32();
        }

        public static int SendBroadcastMessageTimeout(WM message, SMTO flags, TimeSpan timeout)
        {
            return SendBroadcastMessageTimeout((int)message, flags, timeout);
        }

        public static int SendMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
        {
            // SendMessage waits until the target has handled the message, so the using block can
            // free marshalled parameter memory as soon as it returns. The native result is
            // converted with ToInt32.
            using (SafeHandle wParamHndl = GetParam(wParam),
                              lParamHndl = GetParam(lParam))
                return SendMessage_(hWnd, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl)).ToInt32();
        }

        public static int SendMessage(IntPtr hWnd, WM msg, object wParam, object lParam)
        {
            return SendMessage(hWnd, (uint)msg, wParam, lParam);
        }

        public static int SendMessage(Control control, uint msg, object wParam, object lParam)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            return SendMessage(control.Handle, msg, wParam, lParam);
        }

        public static int SendMessage(Control control, WM msg, object wParam, object lParam)
        {
            if (control == null)
                throw new ArgumentNullException("control");

            return SendMessage(control.Handle, (uint)msg, wParam, lParam);
        }

        /// <summary>
        /// Uses the message's own fields directly, so no parameters are marshalled.
        /// </summary>
        public static void SendMessage(ref Message msg)
        {
            msg.Result = SendMessage_(msg.HWnd, (uint)msg.Msg, msg.WParam, msg.LParam);
        }

        public static IntPtr SendMessageTimeout(IntPtr hWnd, int msg, object wParam, object lParam, SMTO flags, TimeSpan timeout)
        {
            using (SafeHandle wParamHndl = GetParam(wParam),
                              lParamHndl = GetParam(lParam))
            {
                IntPtr lpdwResult;
                // A zero return means the call failed or timed out, and MustNotEqual rejects it;
                // the target window's reply comes back through lpdwResult.
                MustNotEqual(SendMessageTimeout_(hWnd, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl), flags, (int)timeout.TotalMilliseconds, out lpdwResult), IntPtr.Zero);
                return lpdwResult;
            }
        }

        /// <summary>
        /// Requires a true result, and the marshalled parameters are released when the using block
        /// ends.
        /// </summary>
        public static void SendNotifyMessage(IntPtr hWnd, uint msg, object wParam, object lParam)
        {
            using (SafeHandle wParamHndl = GetParam(wParam),
                              lParamHndl = GetParam(lParam))
                MustEqual(SendNotifyMessage_(hWnd, msg, GetHandleOrZero(wParamHndl), GetHandleOrZero(lParamHndl)), true);
        }

        /// <summary>
        /// Maps a managed argument onto a native word. Integral values and existing handles are
        /// wrapped with no cleanup; strings become Unicode copies and arrays become unmanaged
        /// copies owned by the returned handle. Other IConvertible values go through ToInt32, and
        /// anything else is copied by Alloc. For example, 5 becomes 0x5, a short -1 becomes -1 and
        /// true becomes 1.
        /// </summary>
        private static SafeHandle GetParam(object param)
        {
            if (param == null)
                return null;
            if (param is IntPtr)
                return new SafeNoCleanupNecessaryHandle((IntPtr)param);
            if (param is UIntPtr)
                return new SafeNoCleanupNecessaryHandle(new IntPtr(((UIntPtr)param).ToUInt32()));
            if (param is int)
                return new SafeNoCleanupNecessaryHandle((IntPtr)(int)param);
            if (param is uint)
                return new SafeNoCleanupNecessaryHandle(new IntPtr((uint)param));
            if (param is long)
                return new SafeNoCleanupNecessaryHandle(new IntPtr((long)param));
            // Convert.ToInt64 throws OverflowException for values above Int64.MaxValue.
            if (param is ulong)
                return new SafeNoCleanupNecessaryHandle(new IntPtr(Convert.ToInt64((ulong)param)));
            if (param is short)
                return new SafeNoCleanupNecessaryHandle((IntPtr)(short)param);
            if (param is ushort)
                return new SafeNoCleanupNecessaryHandle((IntPtr)(ushort)param);

            SafeHandle handle;
            // Only the SafeHandle's raw value is borrowed, so the caller's handle keeps ownership
            // and remains the one that releases it.
            if ((handle = param as SafeHandle) != null)
                return new SafeNoCleanupNecessaryHandle(handle.DangerousGetHandle());

            string @string;
            var array = param as Array;
            IConvertible convert;
            // The string test has to come before the IConvertible test because string also
            // implements IConvertible and would otherwise reach ToInt32; for the same reason the
            // integral types above are matched before it.
            if ((@string = param as string) != null)
                return MarshalSafe.StringToPtr(@string, Encoding.Unicode);
            else if (array != null)
                return MarshalSafe.ArrayToPtr(array);
            else if ((convert = param as IConvertible) != null)
                return new SafeNoCleanupNecessaryHandle((IntPtr)convert.ToInt32(null));

            // This must always stay at the bottom of if-else branch!
            return Alloc(param, true);
        }
        #endregion 


        #region Interop.FallbackImpl 

        /// <summary>
        /// Draws from the DC's current position to (x, y) and makes (x, y) the new current
        /// position.
        /// </summary>
        public static void LineTo(SafeHandle hDC, int x, int y)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            MustEqual(LineTo(GetHandleOrZero(hDC), x, y), true);
        }

        /// <summary>
        /// Sets the current position that LineTo starts from and returns the previous position
        /// through prevPoint.
        /// </summary>
        public static void MoveToEx(SafeHandle hDC, int x, int y, out Point prevPoint)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            // Create buffer to house previous coordinates reference
            POINT lpPoint;
            MustEqual(MoveToEx(GetHandleOrZero(hDC), x, y, out lpPoint), true);
            prevPoint = (Point)lpPoint;
        }

        /// <summary>
        /// The previous position is read and discarded.
        /// </summary>
        public static void MoveToEx(SafeHandle hDC, int x, int y)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            Point lpPoint;
            MoveToEx(hDC, x, y, out lpPoint);
        }

        /// <summary>
        /// Unlike LineTo, Polyline neither uses nor updates the current position.
        /// </summary>
        public static void Polyline(SafeHandle hDC, Point[] points)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            var nativePoints = PointsToPOINTs(points);
            MustEqual(Polyline(GetHandleOrZero(hDC), nativePoints, nativePoints.Length), true);
        }
        #endregion 

        #region FONT Functions 

        /// <summary>
        /// GetDpiY supplies the vertical DPI of hDC for the scaling below.
        /// </summary>
        internal static void AdjustLogFont(ref LOGFONT logFont, SafeHandle hDC)
        {
            AdjustLogFont(ref logFont, GetDpiY(hDC));
        }

        /// <summary>
        /// Scales from 96 DPI, and the cast truncates toward zero: lfHeight -12 gives -18 at 144
        /// DPI and -15 at 120 DPI, while -13 at 120 DPI gives -16.25 and so -16. The width is
        /// scaled by the same vertical DPI.
        /// </summary>
        internal static void AdjustLogFont(ref LOGFONT logFont, float dpiY)
        {
            logFont.lfHeight = (int)(logFont.lfHeight * dpiY / 96f);
            logFont.lfWidth = (int)(logFont.lfWidth * dpiY / 96f);
        }

        /// <summary>
        /// Hands a local copy of the struct to FontCF.FromLogFont.
        /// </summary>
        public static Font CreateFont(ref LOGFONT logFont)
        {
            var logFontCopy = logFont;
            return FontCF.FromLogFont(logFontCopy);
        }

        public static Font CreateFont(ref LOGFONT logFont, SafeHandle hDC)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");
            return FontCF.FromLogFont(logFont, hDC.DangerousGetHandle());
        }

		/// <summary>
		/// The Font is built from the handle with Font.FromHfont, and hFont is not disposed here,
		/// so it stays with the caller.
		/// </summary>
		public static Font CreateFont(SafeHandle hFont)
		{
            if (hFont == null)
                throw new ArgumentNullException("hFont");

            if (hFont.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hFont");
            return Font.FromHfont(hFont.DangerousGetHandle());
		}

        /// <summary>
        /// Alloc copies the LOGFONT into unmanaged memory, which is released when the using block
        /// ends, right after the native call has read it. The returned font handle is wrapped with
        /// true so the wrapper owns it.
        /// </summary>
        public static SafeHandle CreateFontIndirect(ref LOGFONT logFont)
        {
            IntPtr hRslt;
            using (var logFontHndl = Alloc(logFont))
            {
                hRslt = MustNotEqual(CreateFontIndirect(logFontHndl.DangerousGetHandle()), IntPtr.Zero);
            }
            return new SafeFontHandle(hRslt, true);
        }
        #endregion 

        #region GDI Text Functions 

        public static int DrawText(SafeHandle hDC, string text, Rectangle bounds, DT format)
        {
            if (hDC == null)
                throw new ArgumentNullException("hDC");

            if (hDC.IsInvalid)
                throw new ArgumentException("Handle is invalid", "hDC");

            if (text == null)
                throw new ArgumentNullException("text");

            if (text == string.Empty)
                throw new ArgumentException("Value is empty", "text");

            // The rectangle is copied into a local RECT, so a rectangle that DrawText writes back
            // is not returned to the caller.
            RECT lpRect = (RECT)bounds;
            // The native result is the text height in logical units, and zero counts as failure;
            // empty text has already been rejected above.
            return MustNotEqual(DrawText(GetHandleOrZero(hDC), text, text.Length, ref lpRect, format), 0);
        }
        #endregion 
        #endregion
    }
}
