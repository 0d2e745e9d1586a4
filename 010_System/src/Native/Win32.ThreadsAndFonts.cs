/*
 * Wraps Win32 thread, thread-local-storage, cross-thread window invocation, GDI text and font,
 * shape drawing and cursor calls behind managed signatures. Most public methods follow one path:
 * they reject null or invalid SafeHandles and null or empty strings, convert managed values such
 * as Rectangle, Color and Point into RECT, COLORREF and POINT, call the native entry point, and
 * pass its result to MustEqual or MustNotEqual with the value that call returns on failure. Thread
 * overloads resolve the managed Thread to a native handle with GetThreadHandle and delegate to the
 * IntPtr overload. TLS values live in unmanaged buffers that each thread tracks in _TlsSafeHandles
 * under the _SyncRoot lock. The Invoke methods run delegates on a window's thread by temporarily
 * replacing its window procedure.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
namespace System.Native
{
    /// <summary>
    ///   Provides access to some Win32 APIs for platform invocation.
    /// </summary>
    public static partial class Win32
    {
        /// <summary>
        /// 0x7fffffff is THREAD_PRIORITY_ERROR_RETURN, the value the native call gives on failure.
        /// Any other value is passed back as the priority.
        /// </summary>
        public static int GetThreadPriority(System.IntPtr hThread)
        {
            return MustNotEqual(GetThreadPriority_(hThread), unchecked((int)0x7fffffff));
        }
        /// <summary>
        /// A null thread throws before any native call. Otherwise the thread's native handle from
        /// GetThreadHandle goes to the IntPtr overload. The other Thread overloads in this class
        /// follow the same pattern.
        /// </summary>
        public static int GetThreadPriority(System.Threading.Thread thread)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }
            return GetThreadPriority(Win32.GetThreadHandle(thread));
        }
        /// <summary>
        /// Creation and exit times are converted to local DateTime, kernel and user time as UTC so no
        /// time-zone offset is applied. Kernel and user time are
        /// durations stored as FILETIME, so as DateTime they only carry meaning as offsets from the
        /// FILETIME epoch.
        /// </summary>
        public static void GetThreadTimes(System.IntPtr hThread, out DateTime creationTime, out DateTime exitTime, out DateTime kernelTime, out DateTime userTime)
        {
            System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTimeP;
            System.Runtime.InteropServices.ComTypes.FILETIME ftExitTimeP;
            System.Runtime.InteropServices.ComTypes.FILETIME ftKernelTimeP;
            System.Runtime.InteropServices.ComTypes.FILETIME ftUserTimeP;
            // The four FILETIME values are converted only after the native call has been checked
            // for success.
            MustEqual(GetThreadTimes_(hThread, out ftCreationTimeP, out ftExitTimeP, out ftKernelTimeP, out ftUserTimeP), true);
            creationTime = System.Runtime.InteropServices.ComTypes.FILETIMEExtends.ToDateTimeLocal(ftCreationTimeP);
            exitTime = System.Runtime.InteropServices.ComTypes.FILETIMEExtends.ToDateTimeLocal(ftExitTimeP);
            kernelTime = System.Runtime.InteropServices.ComTypes.FILETIMEExtends.ToDateTimeUtc(ftKernelTimeP);
            userTime = System.Runtime.InteropServices.ComTypes.FILETIMEExtends.ToDateTimeUtc(ftUserTimeP);
        }
        /// <summary>
        /// Resolves the managed thread to a native handle and reuses the IntPtr overload, so both
        /// overloads convert the times the same way.
        /// </summary>
        public static void GetThreadTimes(System.Threading.Thread thread, out DateTime creationTime, out DateTime exitTime, out DateTime kernelTime, out DateTime userTime)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }
            GetThreadTimes(Win32.GetThreadHandle(thread), out creationTime, out exitTime, out kernelTime, out userTime);
        }
        /// <summary>
        /// Returns true when the delegate ran. On the UI thread it runs inline and always returns
        /// true. From any other thread it returns false after the one-second wait instead of
        /// throwing, unlike the generic overloads.
        /// </summary>
        public static bool InvokeOnUiThread(System.Action method)
        {
            bool retVal;
            System.IntPtr hWnd = Win32.GetMainWindowHandle();
            // A zero handle means no main window was found. The call fails here, before thread ids
            // are compared.
            if (hWnd == System.IntPtr.Zero)
            {
                throw new InvalidOperationException("Unable to locate handle");
            }
            int processId;
            // The UI thread is taken to be the thread that owns the main window, as reported by
            // GetWindowThreadProcessId.
            int threadId = GetWindowThreadProcessId(hWnd, out processId);
            int currThreadId = GetCurrentThreadId();
            if (threadId == currThreadId)
            {
                method.Invoke();
                retVal = true;
            }
            else
            {
                object _;
                // The Action is wrapped as a Func returning null so it can use the generic helper.
                // The result is thrown away and only the success flag is kept.
                retVal = Win32.TryInvokeUsingWndProcDangerous(Win32.GetMainWindowHandle(), () => { method.Invoke(); return null; }, TimeSpan.FromSeconds(1), out _);
            }
            return retVal;
        }
        /// <summary>
        /// Picks the target thread with GetMessageLoopThreadId instead of the window's owner. If
        /// the delegate has not run within one second it throws, so a returned value always came
        /// from func.
        /// </summary>
        public static T InvokeOnUiThread<T>(System.Func<T> func)
        {
            T retVal;
            int messageLoopThreadId = Win32.GetMessageLoopThreadId();
            int currThreadId = GetCurrentThreadId();
            if (messageLoopThreadId == currThreadId)
            {
                retVal = func.Invoke();
            }
            else
            {
                // Only when the current thread is not the message-loop thread: hooks the main
                // window's procedure and waits up to one second.
                if (!Win32.TryInvokeUsingWndProcDangerous(Win32.GetMainWindowHandle(), func, TimeSpan.FromSeconds(1), out retVal))
                {
                    throw new InvalidOperationException("Unable to invoke delegate in window process");
                }
            }
            return retVal;
        }
        /// <summary>
        /// Like the generic InvokeOnUiThread, but for any window: the delegate runs on the thread
        /// that created hWnd.
        /// </summary>
        public static T InvokeOnWindowThread<T>(System.IntPtr hWnd, System.Func<T> func)
        {
            T retVal;
            int threadId = GetWindowThreadId(hWnd);
            int currThreadId = GetCurrentThreadId();
            if (threadId == currThreadId)
            {
                retVal = func.Invoke();
            }
            else
            {
                if (!Win32.TryInvokeUsingWndProcDangerous(hWnd, func, TimeSpan.FromSeconds(1), out retVal))
                {
                    throw new InvalidOperationException("Unable to invoke delegate in window process");
                }
            }
            return retVal;
        }
        /// <summary>
        /// Always returns false, so any caller that branches on it takes the not-dying path.
        /// </summary>
        internal static bool IsCurrentProcessDying()
        {
            return false;
        }
        public static System.IntPtr OpenProcess(int flags, bool inherit, int processId)
        {
            // A zero handle is the failure value. The raw handle is returned, not a SafeHandle, so
            // closing it is left to the caller.
            return MustNotEqual(OpenProcess_(flags, inherit, processId), System.IntPtr.Zero);
        }
        public static void ResumeThread(System.IntPtr hThread)
        {
            // 0xffffffff is the (DWORD)-1 failure return. The previous suspend count that the call
            // reports is discarded.
            MustNotEqual(ResumeThread_(hThread), unchecked((int)0xffffffff));
        }
        public static void ResumeThread(System.Threading.Thread thread)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }
            Win32.ResumeThread(Win32.GetThreadHandle(thread));
        }
        public static void SetThreadPriority(System.IntPtr hThread, int priority)
        {
            // The priority is passed to the native call unchecked, so only the native call decides
            // whether it is accepted.
            MustEqual(SetThreadPriority_(hThread, priority), true);
        }
        public static void SetThreadPriority(System.Threading.Thread thread, int priority)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }
            Win32.SetThreadPriority(Win32.GetThreadHandle(thread), priority);
        }
        public static void Sleep(System.TimeSpan duration)
        {
            // TotalMilliseconds is truncated toward zero by the int cast. For example, 1.9 ms
            // sleeps 1 ms and 0.5 ms sleeps 0 ms.
            Sleep((int)duration.TotalMilliseconds);
        }
        public static void SuspendThread(System.IntPtr hThread)
        {
            // Same failure value as ResumeThread. The suspend count the native call returns is
            // discarded.
            MustNotEqual(SuspendThread_(hThread), unchecked((int)0xffffffff));
        }
        public static void SuspendThread(System.Threading.Thread thread)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }
            Win32.SuspendThread(Win32.GetThreadHandle(thread));
        }
        public static void TerminateProcess(System.IntPtr hProcess, int exitCode)
        {
            // The exit code is handed to the process unchanged. Success is checked, and nothing
            // else is returned.
            MustEqual(TerminateProcess_(hProcess, exitCode), true);
        }
        public static void TerminateThread(System.IntPtr hThread, uint exitCode)
        {
            // Same shape as TerminateProcess, for a single thread. The exit code here is unsigned.
            MustEqual(TerminateThread_(hThread, exitCode), true);
        }
        public static void TerminateThread(System.Threading.Thread thread, uint exitCode)
        {
            if (thread == null)
            {
                throw new ArgumentNullException("thread");
            }
            Win32.TerminateThread(Win32.GetThreadHandle(thread), exitCode);
        }
        /// <summary>
        ///   Allocate a thread local storage index.
        /// </summary>
        public static uint TlsAlloc()
        {
            uint retVal = default(uint);
            // uint.MaxValue is TLS_OUT_OF_INDEXES, the value TlsAlloc returns when no index is
            // left.
            retVal = MustNotEqual(TlsAlloc_(), uint.MaxValue);
            return retVal;
        }
        /// <summary>
        ///   Free thread local storage index.
        /// </summary>
        public static void TlsFree(uint tlsIndex)
        {
            // The native index is freed before the managed buffer is released. A failure here
            // throws and leaves the buffer in _TlsSafeHandles. Only this thread's buffer is
            // released; another thread's goes when that thread sets the index again or ends.
            MustEqual(TlsFree_(tlsIndex), true);
            lock (Win32._SyncRoot)
            {
                bool closed;
                System.Runtime.InteropServices.SafeHandle safehandle;
                // The map comes from _TlsSafeHandles.Value, so it only holds buffers this thread
                // created for this index. If there is none, the method ends without error.
                closed = Win32._TlsSafeHandles.Value.TryGetValue(tlsIndex, out safehandle);
                if (closed)
                {
                    // The buffer is disposed before its entry is removed. Both steps run under
                    // _SyncRoot, so ValueToPtr on the same map never sees a disposed handle still
                    // listed.
                    safehandle.Dispose();
                    Win32._TlsSafeHandles.Value.Remove(tlsIndex);
                }
            }
        }
        /// <summary>
        ///   Gets the data value for thread local storage.
        /// </summary>
        internal static T TlsGetValue<T>(uint tlsIndex)
        {
            // A zero pointer counts as failure. An index never set on this thread, whose slot
            // still holds zero, fails here instead of yielding default(T).
            IntPtr ptrValue = MustNotEqual(TlsGetValue_(tlsIndex), System.IntPtr.Zero);
            // The T is read from the buffer that TlsSetValue stored through ValueToPtr on this
            // thread.
            return MarshalIntPtr.ToStruct<T>(ptrValue);
        }
        /// <summary>
        ///   Sets the data value for thread local storage.
        /// </summary>
        public static void TlsSetValue<T>(uint tlsIndex, T value)
        {
            // The buffer is owned by _TlsSafeHandles, not by the caller. It stays alive until this
            // thread's next set on this index or its TlsFree.
            IntPtr ptrValue = ValueToPtr<T>(tlsIndex, value);
            // By the time the slot is written, ValueToPtr has already swapped this thread's buffer
            // in the map. A failed native set therefore leaves the new buffer in _TlsSafeHandles.
            MustEqual(TlsSetValue_(tlsIndex, ptrValue), true);
        }
        public static bool TryGetExitCodeThread(System.IntPtr hThread, out int result)
        {
            // The native success flag is returned without checking. result only means something
            // when it is true; a thread still running reports STILL_ACTIVE (259).
            return GetExitCodeThread_(hThread, out result);
        }
        public static bool TryGetMessageLoopThreadId(out int threadId)
        {
            // threadId is set to zero first, so it has a defined value when the main-window lookup
            // fails and the second call is skipped.
            threadId = default(int);
            int processId;
            IntPtr hWnd;
            // Short-circuits: the window thread is queried only when a main window handle was
            // found.
            return TryGetMainWindowHandle(out hWnd)
                       && TryGetWindowThreadProcessId(hWnd, out threadId, out processId);
        }
        /// <summary>
        /// Runs method on the thread that owns hWnd. It installs a replacement window procedure,
        /// posts WM_NULL (message 0) with wParam zero, and polls from the calling thread until the
        /// procedure reports the call or the timeout passes. The original procedure is reinstalled
        /// in every case. On timeout it returns false and result is default(T).
        /// </summary>
        private static bool TryInvokeUsingWndProcDangerous<T>(System.IntPtr hWnd, System.Func<T> method, System.TimeSpan timeout, out T result)
        {
            DateTime dtTimeOut;
            bool retVal = false;
            T tempResult = default(T);
            // The current procedure is kept as a delegate for two uses: the replacement forwards
            // every message to it through CallWindowProc, and the finally block puts it back.
            WndProc origWndProc = (WndProc)Marshal.GetDelegateForFunctionPointer(Win32.GetWndProc(hWnd), typeof(WndProc));
            try
            {
                // The deadline uses UTC, so a local clock change such as a daylight-saving shift
                // does not stretch or cut the wait.
                dtTimeOut = DateTime.UtcNow.Add(timeout);
                SetWndProc(hWnd, (hWnd2, uMsg, wParam, lParam) =>
                                            {
                                                switch (uMsg)
                                                {
                                                    case 0:
                                                        {
                                                            // Only a WM_NULL with wParam zero runs the delegate.
                                                            // That is the message posted below, handled on the
                                                            // window's thread.
                                                            if (wParam == System.IntPtr.Zero) // wParam=(bool)bSync
                                                            {
                                                                try
                                                                {
                                                                    tempResult = method();
                                                                }
                                                                finally
                                                                {
                                                                    // retVal is set in finally, so a delegate that
                                                                    // throws still stops the polling loop. The exception
                                                                    // itself is raised on the window's thread, not the
                                                                    // caller's.
                                                                    retVal = true;
                                                                }
                                                                // The message is answered here and not forwarded to
                                                                // the original procedure.
                                                                return new IntPtr(1);
                                                            }
                                                            else
                                                            {
                                                                // A WM_NULL with nonzero wParam is reposted with
                                                                // wParam 1 and also forwarded to the original
                                                                // procedure.
                                                                PostMessage(hWnd2, 0, new IntPtr(1), System.IntPtr.Zero);
                                                            }
                                                        } break;
                                                }
                                                // Every other message goes to the original procedure
                                                // unchanged, so the window works normally while the
                                                // hook is installed.
                                                return Win32.CallWindowProc(origWndProc, hWnd2, uMsg, wParam,
                                                                              lParam);
                                            });
                // Posted, not sent, so the caller is not blocked. The delegate runs only when the
                // window's message loop dispatches this message.
                Win32.PostMessage(hWnd, 0, System.IntPtr.Zero, System.IntPtr.Zero);
                while (!retVal && DateTime.UtcNow < dtTimeOut)
                {
                    // Polls every 20 ms. With the one-second timeout the Invoke methods use, that
                    // is about 50 checks before giving up.
                    System.Threading.Thread.Sleep(20);
                }
            }
            finally
            {
                // Runs even when the wait timed out. If the posted message arrives later, it
                // reaches the original procedure and the delegate never runs.
                Win32.SetWndProc(hWnd, origWndProc);
            }
            result = tempResult;
            return retVal;
        }
        /// <summary>
        /// At most one managed buffer is kept per index for each thread, so setting a value on one
        /// thread leaves the buffer another thread's slot points at alone.
        /// </summary>
        private static System.IntPtr ValueToPtr<T>(uint tlsIndex, T value)
        {
            System.Runtime.InteropServices.SafeHandle safehandle;
            lock (Win32._SyncRoot)
            {
                bool existingItem;
                // A thread that sets the same index twice keeps only the newest buffer. The older
                // one is disposed first, so repeated sets do not pile up allocations.
                existingItem = Win32._TlsSafeHandles.Value.TryGetValue(tlsIndex, out safehandle);
                if (existingItem)
                {
                    safehandle.Dispose();
                }
                // Alloc(value) produces the SafeHandle whose address the TLS slot will hold. It is
                // stored under the index so TlsFree or the next set can dispose it.
                safehandle = Alloc(value);
                Win32._TlsSafeHandles.Value[tlsIndex] = safehandle;
            }
            // The raw pointer is taken outside the lock; only this thread's own set or free on
            // the index disposes this buffer.
            return safehandle.DangerousGetHandle();
        }
        internal static void AdjustLogFont(ref LOGFONT logFont, System.Runtime.InteropServices.SafeHandle hDC)
        {
            // Reads the vertical DPI of the device context and hands it to the float overload.
            // That overload scales both height and width by this one value.
            AdjustLogFont(ref logFont, System.Native.Win32.GetDpiY(hDC));
        }
        internal static void AdjustLogFont(ref LOGFONT logFont, float dpiY)
        {
            // The size is scaled by dpiY / 96 and the result is truncated to int. For example,
            // at 144 DPI the size grows by half.
            logFont.lfHeight = (int)(logFont.lfHeight * dpiY / 96F);
            // Width uses the vertical DPI too. An lfWidth of 0 stays 0. With negative heights the
            // sign is kept and truncation goes toward zero: -13 at 120 DPI becomes -16.25, then
            // -16.
            logFont.lfWidth = (int)(logFont.lfWidth * dpiY / 96F);
        }
        public static System.Drawing.Font CreateFont(ref LOGFONT logFont)
        {
            // ref only avoids copying the struct; logFont is not changed. Font.FromLogFont builds
            // a GDI+ Font from the description.
            return System.Drawing.Font.FromLogFont(logFont);
        }
        public static System.Drawing.Font CreateFont(ref LOGFONT logFont, System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Same as the previous overload, but Font.FromLogFont also gets the device context
            // handle. Null and invalid handles are rejected first.
            return System.Drawing.Font.FromLogFont(logFont, hDC.DangerousGetHandle());
        }
        public static System.Drawing.Font CreateFont(System.Runtime.InteropServices.SafeHandle hFont)
        {
            if (hFont == null)
            {
                throw new ArgumentNullException("hFont");
            }
            if (hFont.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFont");
            }
            // The caller keeps the font handle. It is only read through DangerousGetHandle and is
            // not disposed here.
            return System.Drawing.Font.FromHfont(hFont.DangerousGetHandle());
        }
        public static System.Runtime.InteropServices.SafeHandle CreateFontIndirect(ref LOGFONT logFont)
        {
            System.IntPtr hFont;
            using (System.Runtime.InteropServices.SafeHandle safehandle = Alloc(logFont))
            {
                // The LOGFONT is copied into a temporary unmanaged buffer only for the native
                // call. The buffer is freed when the using block ends, while the returned font
                // handle lives on.
                hFont = MustNotEqual(CreateFontIndirect(safehandle.DangerousGetHandle()), System.IntPtr.Zero);
            }
            // The font handle goes back to the caller inside a SafeFontHandle, so it can be
            // released through the SafeHandle.
            return new SafeFontHandle(hFont, true);
        }
        internal static System.IntPtr CreateFontIndirect_(ref LOGFONT logFont)
        {
            System.IntPtr hFont;
            using (System.Runtime.InteropServices.SafeHandle safehandle = Alloc(logFont))
            {
                // Same steps as CreateFontIndirect, but the raw handle is returned. Releasing the
                // font is left to the caller.
                hFont = MustNotEqual(CreateFontIndirect(safehandle.DangerousGetHandle()), System.IntPtr.Zero);
            }
            return hFont;
        }
        public static int DrawText(System.Runtime.InteropServices.SafeHandle hDC, string text, System.Drawing.Rectangle bounds, DT format)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            // Empty text is rejected before the native call, so the length passed is always at
            // least 1.
            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "text");
            }
            RECT rectP = (RECT)bounds;
            // DrawText returns the text height, and zero means failure. The RECT is a local copy,
            // so changes the native call makes to it, for example with DT_CALCRECT, are lost here.
            return MustNotEqual(DrawText(GetHandleOrZero(hDC), text, text.Length, ref rectP, format), 0);
        }
        public static int DrawText(System.Runtime.InteropServices.SafeHandle hDC, string text, ref System.Drawing.Rectangle bounds, DT format)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "text");
            }
            RECT rectP = (RECT)bounds;
            int retVal = MustNotEqual(DrawText(GetHandleOrZero(hDC), text, text.Length, ref rectP, format), 0);
            // Copies the RECT back, so with DT_CALCRECT the caller receives the measured bounds.
            bounds = (System.Drawing.Rectangle)rectP;
            return retVal;
        }
        public static bool EnumFontFamilies(System.Runtime.InteropServices.SafeHandle hDC, string family, EnumFontFamProc enumFontFamProc, System.Runtime.InteropServices.SafeHandle param)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Passes the caller's callback and the param handle straight through and returns the
            // native result. The callback decides when enumeration stops.
            return EnumFontFamilies(GetHandleOrZero(hDC), family, enumFontFamProc, GetHandleOrZero(param));
        }
        public static LOGFONT_FAMILY_ITEM[] EnumFontFamilies(System.Runtime.InteropServices.SafeHandle hDC, string family)
        {
            System.Collections.Generic.List<LOGFONT_FAMILY_ITEM> list;
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            list = new System.Collections.Generic.List<LOGFONT_FAMILY_ITEM>();
            // Every item is added to the list and the callback always returns true, so enumeration
            // runs to the end. The native result is ignored.
            EnumFontFamilies(GetHandleOrZero(hDC), family, (item) =>
                                                                {
                                                                    list.Add(item);
                                                                    return true;
                                                                }, System.IntPtr.Zero);
            return list.ToArray();
        }
        public static bool EnumFontFamiliesEx(System.Runtime.InteropServices.SafeHandle hDC, ref LOGFONT logFont, EnumFontFamExProc enumFontFamExProc, System.Runtime.InteropServices.SafeHandle param)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // The trailing 0 is the flags argument of the native call, which takes no options
            // here. logFont selects which faces and character sets are enumerated.
            return EnumFontFamiliesEx(GetHandleOrZero(hDC), ref logFont, enumFontFamExProc, GetHandleOrZero(param), 0);
        }
        public static LOGFONT_FAMILY_ITEM[] EnumFontFamiliesEx(System.Runtime.InteropServices.SafeHandle hDC, ref LOGFONT logFont)
        {
            System.Collections.Generic.List<LOGFONT_FAMILY_ITEM> list;
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            list = new System.Collections.Generic.List<LOGFONT_FAMILY_ITEM>();
            // Collects every enumerated item, like the EnumFontFamilies overload above, with the
            // same LOGFONT filter and flags of 0.
            EnumFontFamiliesEx(GetHandleOrZero(hDC), ref logFont, (item) =>
                                                                          {
                                                                              list.Add(item);
                                                                              return true;
                                                                          }, System.IntPtr.Zero, 0);
            return list.ToArray();
        }
        internal static ABC[] GetCharABCWidths(System.Runtime.InteropServices.SafeHandle hDC, char first, char last)
        {
            ABC[] lpabcPtr = default(ABC[]);
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // One entry per character, both ends included. 'A' to 'Z' gives 26 entries. If last
            // comes before first, the size is negative and allocating the array throws
            // OverflowException.
            lpabcPtr = new ABC[last - first + 1];
            MustEqual(GetCharABCWidths(GetHandleOrZero(hDC), first, last, lpabcPtr), true);
            return lpabcPtr;
        }
        public static int[] GetCharWidth32(System.Runtime.InteropServices.SafeHandle hDC, char first, char last)
        {
            int[] lpBufferPtr = default(int[]);
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Sized the same way as GetCharABCWidths: last - first + 1 ints, one width per
            // character.
            lpBufferPtr = new int[last - first + 1];
            MustEqual(GetCharWidth32(GetHandleOrZero(hDC), first, last, lpBufferPtr), true);
            return lpBufferPtr;
        }
        public static System.Drawing.SizeF GetFontAutoScaleDimensions(System.Drawing.Font font)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }

            SizeF retVal = SizeF.Empty;

            // A temporary DC created with null, so the font can be measured without a
            // caller-supplied device.
            using (System.Runtime.InteropServices.SafeHandle hDC = CreateCompatibleDC(null))
            {
                using (System.Runtime.InteropServices.SafeHandle hFont = GetFontHandle(font))
                {
                    using (System.Runtime.InteropServices.SafeHandle hOld = SelectObject(hDC, hFont))
                    {
                        try
                        {
                            TEXTMETRIC textinfo = GetTextMetrics(hDC);
                            retVal.Height = textinfo.tmHeight;
                            // When the low bit of tmPitchAndFamily is set, the font is
                            // variable-pitch. For such fonts tmAveCharWidth is replaced by a
                            // measured average.
                            if ((byte)((byte)textinfo.tmPitchAndFamily & 1) != 0)
                            {
                                // Measures the 52-letter alphabet and divides by 52, rounding to
                                // the nearest integer. For example, 365 px / 52 = 7.02, giving 7.
                                retVal.Width = (int)Math.Round((float)System.Windows.Forms.TextRenderer.MeasureText("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ", font).Width/"abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".Length);
                            }
                            else
                            {
                                retVal.Width = textinfo.tmAveCharWidth;
                            }
                        }
                        finally
                        {
                            // The previous object is put back into the DC before the using blocks
                            // dispose hOld and then hFont, so the DC no longer has the font
                            // selected when its handle is disposed.
                            SelectObject(hDC, hOld);
                        }
                    }
                }
            }
            return retVal;
        }
        public static System.Runtime.InteropServices.SafeHandle GetFontHandle(System.Drawing.Font font)
        {
            IntPtr hFont;
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            // Font.ToHfont creates a new GDI font each time. A zero result is the failure value.
            hFont = MustNotEqual(font.ToHfont(), System.IntPtr.Zero);
            // Wrapped so callers can dispose it. The methods in this class that measure fonts do
            // this with using blocks.
            return new SafeFontHandle(hFont, true);
        }
        public static LOGFONT GetLogFont(System.Drawing.Font font, System.Drawing.Graphics graphics)
        {
            LOGFONT retVal;
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }
            retVal = new LOGFONT();
            // Uses the Font.ToLogFont overload that takes a Graphics, so the description is
            // produced for that device.
            font.ToLogFont(retVal, graphics);
            return retVal;
        }
        public static LOGFONT GetLogFont(System.Drawing.Font font, System.Runtime.InteropServices.SafeHandle hDC)
        {
            LOGFONT retVal;
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            // hDC is checked only for null here, not IsInvalid. The temporary Graphics made from
            // it is disposed once the LOGFONT is produced.
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            retVal = new LOGFONT();
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHdc(hDC.DangerousGetHandle()))
            {
                font.ToLogFont(retVal, graphics);
            }
            return retVal;
        }
        public static LOGFONT GetLogFont(System.Drawing.Font font)
        {
            LOGFONT retVal;
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            retVal = new LOGFONT();
            // Uses the Font.ToLogFont overload that takes no Graphics or DC.
            font.ToLogFont(retVal);
            return retVal;
        }
        public static LOGFONT GetLogFont(System.Runtime.InteropServices.SafeHandle hFont)
        {
            if (hFont == null)
            {
                throw new ArgumentNullException("hFont");
            }
            if (hFont.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFont");
            }
            // Reads the font's LOGFONT from the handle with GetObject. No DPI adjustment is
            // applied; the overload that also takes a DC does that.
            return GetObject<LOGFONT>(hFont);
        }
        public static LOGFONT GetLogFont(System.Runtime.InteropServices.SafeHandle hFont, System.Runtime.InteropServices.SafeHandle hDC)
        {
            LOGFONT logFont;
            if (hFont == null)
            {
                throw new ArgumentNullException("hFont");
            }
            if (hFont.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFont");
            }
            logFont = GetObject<LOGFONT>(hFont);
            // Scales height and width by the DC's DPI over 96. At 96 DPI the values stay as they
            // are. hDC is not validated before this call.
            AdjustLogFont(ref logFont, hDC);
            return logFont;
        }
        public static OUTLINETEXTMETRIC GetOutlineTextMetrics(System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // First call with size 0 and no buffer asks for the required byte count. Zero means
            // failure.
            uint size = MustNotEqual(GetOutlineTextMetrics(GetHandleOrZero(hDC), 0, System.IntPtr.Zero), 0u);
            _OUTLINETEXTMETRIC ptr_OUTLINETEXTMETRIC;
            string familyName, faceName, styleName, fullName;
            using (System.Runtime.InteropServices.SafeHandle ptr = Alloc(size))
            {
                // Second call fills a buffer of exactly that size.
                MustNotEqual(GetOutlineTextMetrics(GetHandleOrZero(hDC), size, ptr.DangerousGetHandle()), 0u);
                ptr_OUTLINETEXTMETRIC = MarshalSafe.ToStruct<_OUTLINETEXTMETRIC>(ptr);
                // The name fields of the structure hold byte offsets from the start of the buffer,
                // not pointers. Each string is read at buffer + offset, and all four are read
                // before the using block frees the buffer.
                familyName = MarshalSafe.ToStringAnsi(ptr.Add(((IntPtr)ptr_OUTLINETEXTMETRIC.FamilyName).ToInt32()));
                faceName = MarshalSafe.ToStringAnsi(ptr.Add(((IntPtr)ptr_OUTLINETEXTMETRIC.FaceName).ToInt32()));
                styleName = MarshalSafe.ToStringAnsi(ptr.Add(((IntPtr)ptr_OUTLINETEXTMETRIC.StyleName).ToInt32()));
                fullName = MarshalSafe.ToStringAnsi(ptr.Add(((IntPtr)ptr_OUTLINETEXTMETRIC.FullName).ToInt32()));
            }
            return new OUTLINETEXTMETRIC(ref ptr_OUTLINETEXTMETRIC, familyName, faceName, styleName, fullName);
        }
        public static System.Drawing.Font GetRotatedFont(System.Drawing.Font font, float angleInDegrees)
        {
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            // Uses the device-independent LOGFONT. Rotation only changes escapement and
            // orientation, and a new Font is returned while the original stays as it was.
            LOGFONT logFont = GetLogFont(font);
            Win32.RotateLogFont(ref logFont, angleInDegrees);
            return Win32.CreateFont(ref logFont);
        }
        public static TA GetTextAlign(System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // 0xffffffff is GDI_ERROR, the failure return for text alignment.
            return MustNotEqual(GetTextAlign(GetHandleOrZero(hDC)), unchecked((TA)0xffffffff));
        }
        public static int GetTextCharacterExtra(System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // 0x8000000 is the failure return of GetTextCharacterExtra. Any other value is the
            // spacing.
            return MustNotEqual(GetTextCharacterExtra(GetHandleOrZero(hDC)), unchecked((int)0x08000000));
        }
        public static System.Drawing.Color GetTextColor(System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Once the handle has been validated, delegates to the IntPtr overload.
            return GetTextColor(GetHandleOrZero(hDC));
        }
        public static System.Drawing.Color GetTextColor(System.IntPtr hDC)
        {
            // COLORREF.Invalid is the failure return. The COLORREF is then converted to a Color.
            return (Color)MustNotEqual(GetTextColor_(hDC), COLORREF.Invalid);
        }
        public static System.Drawing.Size GetTextExtentPoint32(System.Runtime.InteropServices.SafeHandle hDC, string text)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "text");
            }
            SIZE sizeP;
            // Empty text is rejected first. The extent is measured for the font currently selected
            // into the DC and returned as a Size.
            MustEqual(GetTextExtentPoint32_(GetHandleOrZero(hDC), text, text.Length, out sizeP), true);
            return (Size)sizeP;
        }
        /// <summary>
        /// Validates only the text. The raw DC handle is passed to the native call as it is.
        /// </summary>
        public static System.Drawing.Size GetTextExtentPoint32(System.IntPtr hDC, string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (text == string.Empty)
            {
                throw new ArgumentException("Value is empty", "text");
            }
            SIZE sizeP;
            MustEqual(GetTextExtentPoint32_(hDC, text, text.Length, out sizeP), true);
            return (Size)sizeP;
        }
        public static string GetTextFace(System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Calling with a zero count and no buffer returns the face-name length, including its
            // terminating null, which sets the builder's capacity.
            int charCount = MustNotEqual(GetTextFace(GetHandleOrZero(hDC), 0, null), 0);
            System.Text.StringBuilder lpBufferStr = new System.Text.StringBuilder(charCount);
            // Second call copies the name into the builder. Zero from either call counts as
            // failure.
            MustNotEqual(GetTextFace(GetHandleOrZero(hDC), charCount, lpBufferStr), 0);
            return lpBufferStr.ToString();
        }
        public static TEXTMETRIC GetTextMetric(System.Drawing.Font font)
        {
            TEXTMETRIC textinfo;
            if (font == null)
            {
                throw new ArgumentNullException("font");
            }
            using (System.Runtime.InteropServices.SafeHandle hDC = CreateCompatibleDC(null))
            {
                using (System.Runtime.InteropServices.SafeHandle hFont = GetFontHandle(font))
                {
                    // The font is selected only for the measurement and the previous object is
                    // restored in finally. Unlike GetFontAutoScaleDimensions, hOld is not disposed
                    // here.
                    System.Runtime.InteropServices.SafeHandle hOld = SelectObject(hDC, hFont);
                    try
                    {
                        textinfo = GetTextMetrics(hDC);
                    }
                    finally
                    {
                        SelectObject(hDC, hOld);
                    }
                }
            }
            return textinfo;
        }
        public static TEXTMETRIC GetTextMetric(System.Runtime.InteropServices.SafeHandle hDC, System.Runtime.InteropServices.SafeHandle hFont)
        {
            TEXTMETRIC textinfo;
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            if (hFont == null)
            {
                throw new ArgumentNullException("hFont");
            }
            if (hFont.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hFont");
            }
            // The caller's DC gets the font only while metrics are read. The finally restores the
            // previous object even when GetTextMetrics throws.
            System.Runtime.InteropServices.SafeHandle hOld = SelectObject(hDC, hFont);
            try
            {
                textinfo = GetTextMetrics(hDC);
            }
            finally
            {
                SelectObject(hDC, hOld);
            }
            return textinfo;
        }
        public static TEXTMETRIC GetTextMetrics(System.Runtime.InteropServices.SafeHandle hDC)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            TEXTMETRIC textinfo;
            // Reads metrics for whatever font is currently selected into the DC.
            MustEqual(GetTextMetrics(GetHandleOrZero(hDC), out textinfo), true);
            return textinfo;
        }
        public static TEXTMETRIC GetTextMetrics(System.IntPtr hDC)
        {
            TEXTMETRIC textinfo;
            // Same as the SafeHandle overload, without any handle validation.
            MustEqual(GetTextMetrics(hDC, out textinfo), true);
            return textinfo;
        }
        /// <summary>
        ///   Removes the fonts in the specified file from the system font table.
        /// </summary>
        public static void RemoveFontResource(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            if (fileName == string.Empty)
            {
                throw new ArgumentException("Value is empty", "fileName");
            }
            // Null, empty and file names rejected by IsValidFileName all throw
            // ArgumentException-type errors before the native call.
            if (!Win32.IsValidFileName(fileName))
            {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture, "'{0} is an invalid file name.", fileName), "fileName");
            }
            MustEqual(RemoveFontResource_(fileName), true);
        }
        public static void RotateLogFont(ref LOGFONT logFont, float angleInDegrees)
        {
            // A default LOGFONT is treated as missing and throws ArgumentNullException.
            if (logFont.Equals(default(LOGFONT)))
            {
                throw new ArgumentNullException("logFont");
            }
            // Degrees become tenths of a degree, truncated. The angle is added to the current
            // escapement, so rotations add up: 900 plus 45.5 degrees gives 1355. Orientation is
            // then set to the same value.
            logFont.lfEscapement += (int)(angleInDegrees * 10); // (tenths)
            logFont.lfOrientation = logFont.lfEscapement;
        }
        public static void SetTextAlign(System.Runtime.InteropServices.SafeHandle hDC, TA mode)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // GDI_ERROR (0xffffffff) is the failure return. The previous alignment that the call
            // returns is discarded.
            MustNotEqual(SetTextAlign(GetHandleOrZero(hDC), mode), unchecked((TA)0xffffffff));
        }
        public static void SetTextCharacterExtra(System.Runtime.InteropServices.SafeHandle hDC, int charExtra)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // 0x80000000 is the failure return of SetTextCharacterExtra. The previous spacing is
            // discarded.
            MustNotEqual(SetTextCharacterExtra(GetHandleOrZero(hDC), charExtra), 0x80000000);
        }
        public static void SetTextColor(System.Runtime.InteropServices.SafeHandle hDC, System.Drawing.Color color)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // The Color is converted to COLORREF. A return of COLORREF.Invalid means failure, and
            // the previous color is discarded.
            MustNotEqual(SetTextColor(GetHandleOrZero(hDC), (COLORREF)color), COLORREF.Invalid);
        }
        public static void SetTextColor(System.IntPtr hDC, System.Drawing.Color color)
        {
            // Same as the SafeHandle overload, without validating the handle.
            MustNotEqual(SetTextColor(hDC, (COLORREF)color), COLORREF.Invalid);
        }
        public static void Ellipse(System.Runtime.InteropServices.SafeHandle hDC, int left, int top, int right, int bottom)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // The four coordinates are the bounding rectangle of the ellipse, drawn with the DC's
            // current pen and brush.
            MustEqual(Ellipse(GetHandleOrZero(hDC), left, top, right, bottom), true);
        }
        public static void Polygon(System.Runtime.InteropServices.SafeHandle hDC, Point[] points)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            POINT[] lpPoints = Win32.PointsToPOINTs(points);
            // The vertex count comes from the converted array, so it always matches the data
            // passed in.
            MustEqual(Polygon(GetHandleOrZero(hDC), lpPoints, lpPoints.Length), true);
        }
        public static void Rectangle(System.Runtime.InteropServices.SafeHandle hDC, int left, int top, int right, int bottom)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Draws with the DC's current pen and brush. Success is checked, and nothing is
            // returned.
            MustEqual(Rectangle(GetHandleOrZero(hDC), left, top, right, bottom), true);
        }
        public static void RoundRect(System.Drawing.Graphics graphics, int left, int top, int right, int bottom, int cornerDiameter)
        {
            // Gets a DC handle from the Graphics for one drawing call. The handle is disposed when
            // the using block ends.
            using (System.Runtime.InteropServices.SafeHandle hDC = Win32.GetDC(graphics))
            {
                Win32.RoundRect(hDC, left, top, right, bottom, cornerDiameter);
            }
        }
        public static void RoundRect(System.Runtime.InteropServices.SafeHandle hDC, int left, int top, int right, int bottom, int cornerDiameter)
        {
            // Uses the diameter for both corner width and height, so the corners are circular.
            RoundRect(hDC, left, top, right, bottom, cornerDiameter, cornerDiameter);
        }
        public static void RoundRect(System.Runtime.InteropServices.SafeHandle hDC, int left, int top, int right, int bottom, int cornerWidth, int cornerHeight)
        {
            if (hDC == null)
            {
                throw new ArgumentNullException("hDC");
            }
            if (hDC.IsInvalid)
            {
                throw new ArgumentException("Handle is invalid", "hDC");
            }
            // Same validation as the other drawing wrappers. The corner ellipse's width and height
            // go through unchanged.
            MustEqual(RoundRect(GetHandleOrZero(hDC), left, top, right, bottom, cornerWidth, cornerHeight), true);
        }
        public static void ClipCursor(System.Drawing.Rectangle rectangle)
        {
            // The rectangle is converted to RECT. The cursor is confined to it in screen
            // coordinates.
            RECT rectP = (RECT)rectangle;
            MustEqual(ClipCursor(ref rectP), true);
        }
        public static System.Runtime.InteropServices.SafeHandle CreateCursor(System.IntPtr hInstance, int xHotspot, int yHotspot, System.Runtime.InteropServices.SafeHandle hSourceBitmap, System.Drawing.Color transparentColor)
        {
            IntPtr hCursor;
            System.Runtime.InteropServices.SafeHandle hMask;
            System.Runtime.InteropServices.SafeHandle hMaskInv;
            System.Drawing.Size bitmapSize = Win32.GetBitmapSize(hSourceBitmap);
            // The mask bitmaps are built from the pixels matching transparentColor. The cursor
            // takes its size from the source bitmap. The native CreateCursor takes raw mask bits,
            // not bitmaps, so the cursor is made from the two mask bitmaps by CreateIconIndirect.
            CreateCursorMaskBitmaps(hSourceBitmap, bitmapSize, (COLORREF)transparentColor, out hMask, out hMaskInv);
            // fIcon = false makes CreateIconIndirect build a cursor using the given hotspot. The
            // mask goes into hbmMask and the inverted mask into hBitmapColor.
            ICONINFO iconInfo = new ICONINFO { fIcon = false, xHotspot = xHotspot, yHotspot = yHotspot, hbmMask = hMask.DangerousGetHandle(), hBitmapColor = hMaskInv.DangerousGetHandle() };
            // A zero handle from CreateIconIndirect is the failure value. The cursor is returned
            // wrapped in a SafeCursorHandle.
            hCursor = MustNotEqual(CreateIconIndirect(ref iconInfo), System.IntPtr.Zero);
            return new SafeCursorHandle(hCursor, true);
        }
    }
}
