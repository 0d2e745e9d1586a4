/*
 * Wraps Win32 calls for device control, threads, thread-local storage, processes, network
 * reachability and GDI fonts and text in checked managed methods. Most wrappers validate their
 * arguments, call a private or underscored native entry point, and pass the result through
 * MustEqual or MustNotEqual against that call's failure value, returning the checked value. The
 * Thread overloads resolve a native handle through reflection and then delegate to the IntPtr
 * overloads. TLS values are copied into unmanaged allocations that this class tracks per thread
 * and per index under _SyncRoot, so a pointer stored in a slot stays valid until it is replaced or
 * freed. The font helpers select a font into a device context, read its metrics and restore the
 * previous selection in a finally block.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace System.Native
{
    public static partial class Win32
    {
        #region Public Methods

        /// <summary>
        /// Uses one buffer as both the input and the output of the control call. It is zeroed
        /// first, so the driver sees no stale bytes and any bytes it does not write come back as
        /// zero. A zero overlapped pointer makes the call synchronous. bytesReturned receives the
        /// number of output bytes the driver wrote.
        /// </summary>
        internal static bool TryDeviceIoControl(SafeHandle hDevice, IOCTL controlCode, SafeHandle hBuffer, uint bufferSize, out uint bytesReturned)
        {
            if (hDevice == null) { throw new ArgumentNullException("hDevice"); }
            if (hDevice.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDevice"); }
            if (hBuffer == null) { throw new ArgumentNullException("hBuffer"); }
            if (hBuffer.IsInvalid) { throw new ArgumentException("Handle is invalid", "hBuffer"); }
            ZeroMemory(hBuffer, bufferSize);
            return DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, hBuffer.DangerousGetHandle(), bufferSize, hBuffer.DangerousGetHandle(), bufferSize, out bytesReturned, default(IntPtr));
        }

        /// <summary>
        /// Marshals value into the start of the zeroed buffer before the call, so the driver reads
        /// it as input and writes its reply over the same memory. The size check keeps the
        /// marshalled struct from running past bufferSize. For example, a 12-byte struct with an
        /// 8-byte buffer throws here, before any memory is written.
        /// </summary>
        internal static bool TryDeviceIoControl<T>(SafeHandle hDevice, IOCTL controlCode, T value, SafeHandle hBuffer, uint bufferSize, out uint bytesReturned)
        {
            if (hDevice == null) { throw new ArgumentNullException("hDevice"); }
            if (hDevice.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDevice"); }
            if (hBuffer == null) { throw new ArgumentNullException("hBuffer"); }
            if (hBuffer.IsInvalid) { throw new ArgumentException("Handle is invalid", "hBuffer"); }
            var sizeofT = Marshal.SizeOf(value);
            if (sizeofT > bufferSize)
            {
                throw new ArgumentException("Size of value is greater than buffer size");
            }
            ZeroMemory(hBuffer, bufferSize);
            StructToPtr(value, hBuffer, true);
            return DeviceIoControl(hDevice.DangerousGetHandle(), (uint)controlCode, hBuffer.DangerousGetHandle(), bufferSize, hBuffer.DangerousGetHandle(), bufferSize, out bytesReturned, IntPtr.Zero);
        }

        public static void SetVolumeLabel(string drive, string volumeName)
        {
            if (drive == null) { throw new ArgumentNullException("drive"); }
            if (drive == string.Empty) { throw new ArgumentException("Value is empty", "drive"); }

            // volumeName is passed through unchecked, so a null name reaches the native call as it
            // is.
            MustEqual(SetVolumeLabel_(drive, volumeName), true);
        }

        public static DriveType GetDriveType(string drive)
        {
            if (drive == null) { throw new ArgumentNullException("drive"); }
            if (drive == string.Empty) { throw new ArgumentException("Value is empty", "drive"); }

            // The native result is returned unchecked, because every DriveType value, including
            // the unknown and no-root cases, is a valid answer.
            return GetDriveType_(drive);
        }

        public static IntPtr GetCurrentThread()
        {
            // The result is a pseudo-handle to the calling thread, not a handle to the Thread
            // object that requested it.
            return MustNotEqual(GetCurrentThread_(), IntPtr.Zero);
        }

        public static int GetCurrentThreadId()
        {
            return MustNotEqual(GetCurrentThreadId_(), 0);
        }

        public static uint GetExitCodeThread(IntPtr hThread)
        {
            uint exitCode;
            // The native call reports success or failure separately from the exit code, so the
            // code is read from the out parameter only after the success flag is checked.
            MustEqual(GetExitCodeThread_(hThread, out exitCode), true);
            return exitCode;
        }

        public static uint GetExitCodeThread(Thread thread)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            return GetExitCodeThread(GetThreadHandle(thread));
        }

        public static int GetMessageLoopThreadId()
        {
            int processId;
            // The message-loop thread is taken to be the thread that owns the main window. The
            // process id returned alongside it is not used.
            return MustNotEqual(GetWindowThreadProcessId(GetMainWindowHandle(), out processId), 0);
        }

        public static bool TryGetMessageLoopThreadId(out int threadId)
        {
            threadId = 0;
            IntPtr mainWindowHandle;
            int processId;
            // Short-circuit evaluation skips the thread lookup when no main window handle is
            // found. threadId then keeps the 0 assigned above and the method returns false.
            return TryGetMainWindowHandle(out mainWindowHandle) && TryGetWindowThreadProcessId(mainWindowHandle, out threadId, out processId);
        }

        public static int GetThreadPriority(IntPtr hThread)
        {
            // THREAD_PRIORITY_ERROR_RETURN is the failure value for this call, because any other
            // int can be a real priority.
            return MustNotEqual(GetThreadPriority_(hThread), THREAD_PRIORITY_ERROR_RETURN);
        }

        public static int GetThreadPriority(Thread thread)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            return GetThreadPriority(GetThreadHandle(thread));
        }

        public static void GetThreadTimes(IntPtr hThread, out DateTime creationTime, out DateTime exitTime, out DateTime kernelTime, out DateTime userTime)
        {
            System.Runtime.InteropServices.ComTypes.FILETIME lpCreationTime, lpExitTime, lpKernelTime, lpUserTime;
            MustEqual(GetThreadTimes_(hThread, out lpCreationTime, out lpExitTime, out lpKernelTime, out lpUserTime), true);
            // Creation and exit are moments in time and go through the local conversion. Kernel
            // and user times are amounts of CPU time and go through the UTC conversion instead.
            creationTime = ConvertToDateTimeLocal(lpCreationTime);
            exitTime = ConvertToDateTimeLocal(lpExitTime);
            kernelTime = ConvertToDateTimeUtc(lpKernelTime);
            userTime = ConvertToDateTimeUtc(lpUserTime);
        }

        public static void GetThreadTimes(Thread thread, out DateTime creationTime, out DateTime exitTime, out DateTime kernelTime, out DateTime userTime)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            GetThreadTimes(GetThreadHandle(thread), out creationTime, out exitTime, out kernelTime, out userTime);
        }

        public static void ResumeThread(IntPtr hThread)
        {
            // The native call returns the previous suspend count. Only -1 is treated as failure,
            // so a thread that was not suspended, with a count of 0, is not an error.
            MustNotEqual(ResumeThread_(hThread), -1);
        }

        public static void ResumeThread(Thread thread)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            ResumeThread(GetThreadHandle(thread));
        }

        public static void SetThreadPriority(IntPtr hThread, int priority)
        {
            MustEqual(SetThreadPriority_(hThread, priority), true);
        }

        public static void SetThreadPriority(Thread thread, int priority)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            SetThreadPriority(GetThreadHandle(thread), priority);
        }

        public static void Sleep(TimeSpan duration)
        {
            // The cast truncates fractional milliseconds, so a duration of 1.9 ms sleeps for 1 ms.
            Sleep((int)duration.TotalMilliseconds);
        }

        public static void SuspendThread(IntPtr hThread)
        {
            // Like ResumeThread, only -1 marks failure. Any other value is the thread's suspend
            // count before this call.
            MustNotEqual(SuspendThread_(hThread), -1);
        }

        public static void SuspendThread(Thread thread)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            SuspendThread(GetThreadHandle(thread));
        }

        /// <summary>
        /// Calls Thread's non-public GetNativeHandle method and reads the m_ptr field of the object
        /// it returns, throwing InvalidOperationException if the runtime lacks either member. The
        /// result is the raw pointer held by that object, not a newly opened handle.
        /// </summary>
        private static IntPtr GetThreadHandle(Thread thread)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            var getNativeHandleMethod = typeof(Thread).GetMethod("GetNativeHandle", BindingFlags.NonPublic | BindingFlags.Instance);
            if (getNativeHandleMethod == null) { throw new InvalidOperationException(); }
            var safeHandle = getNativeHandleMethod.Invoke(thread, new object[] { });
            var ptrField = safeHandle.GetType().GetField("m_ptr", BindingFlags.NonPublic | BindingFlags.Instance);
            if (ptrField == null) { throw new InvalidOperationException(); }
            return (IntPtr)ptrField.GetValue(safeHandle);
        }

        public static void TerminateThread(IntPtr hThread, uint exitCode)
        {
            MustEqual(TerminateThread_(hThread, exitCode), true);
        }

        public static void TerminateThread(Thread thread, uint exitCode)
        {
            if (thread == null) { throw new ArgumentNullException("thread"); }
            TerminateThread(GetThreadHandle(thread), exitCode);
        }

        public static uint TlsAlloc()
        {
            // uint.MaxValue is the native out-of-indexes result, so a successful index is always
            // smaller than it.
            var tlsIndex = MustNotEqual(TlsAlloc_(), uint.MaxValue);
            return tlsIndex;
        }

        /// <summary>
        /// The slot is released first, then this thread's allocation tracked for it is disposed and
        /// forgotten. If TlsFree_ fails, MustEqual throws and the allocation stays tracked.
        /// </summary>
        public static void TlsFree(uint tlsIndex)
        {
            MustEqual(TlsFree_(tlsIndex), true);
            SafeHandle safeHandle;
            lock (_SyncRoot)
            {
                if (_TlsSafeHandles.Value.TryGetValue(tlsIndex, out safeHandle))
                {
                    safeHandle.Dispose();
                    _TlsSafeHandles.Value.Remove(tlsIndex);
                }
            }
        }

        internal static T TlsGetValue<T>(uint tlsIndex)
        {
            // A zero pointer is rejected, so the slot must first be filled by TlsSetValue on this
            // thread. The value is read back from the unmanaged copy that ValueToPtr stored for
            // that thread.
            var hHeap = MustNotEqual(TlsGetValue_(tlsIndex), IntPtr.Zero);
            return PtrToStruct<T>(hHeap);
        }

        public static void TlsSetValue<T>(uint tlsIndex, T value)
        {
            // ValueToPtr keeps the allocation tracked after this method returns, so the pointer
            // stored in the slot stays valid. If the native set fails, the new allocation still
            // stays tracked for this index.
            var hHeap = ValueToPtr(tlsIndex, value);
            MustEqual(TlsSetValue_(tlsIndex, hHeap), true);
        }

        /// <summary>
        /// Keeps one unmanaged allocation per TLS index for each thread in _TlsSafeHandles. The
        /// thread's previous allocation for the index is disposed before the new one is stored, so
        /// only its latest value stays alive. The lock serialises this against TlsFree.
        /// </summary>
        private static IntPtr ValueToPtr<T>(uint tlsIndex, T value)
        {
            SafeHandle safeHandle;
            lock (_SyncRoot)
            {
                if (_TlsSafeHandles.Value.TryGetValue(tlsIndex, out safeHandle))
                {
                    safeHandle.Dispose();
                }
                safeHandle = Alloc(value);
                _TlsSafeHandles.Value[tlsIndex] = safeHandle;
            }
            // The raw pointer is taken after the lock is released. It remains valid because the
            // SafeHandle stays in the per-thread dictionary until TlsFree or the next set on this
            // thread disposes it.
            return safeHandle.DangerousGetHandle();
        }

        public static void ExitProcess(int exitCode)
        {
            // The result is not checked, because the native call ends the process and does not
            // return to this code.
            ExitProcess_(exitCode);
        }

        public static string GetCommandLine()
        {
            var ptr = MustNotEqual(GetCommandLine_(), IntPtr.Zero);
            // The native string belongs to the process, so it is copied into a managed string
            // rather than freed.
            return Marshal.PtrToStringUni(ptr);
        }

        public static IntPtr GetCurrentProcess()
        {
            return MustNotEqual(GetCurrentProcess_(), IntPtr.Zero);
        }

        public static int GetCurrentProcessId()
        {
            // Unlike its neighbours, this result is not checked against a failure value.
            return GetCurrentProcessId_();
        }

        public static int GetExitCodeProcess(IntPtr hProcess)
        {
            int exitCode;
            // This calls the two-argument overload, which reports success separately. exitCode is
            // returned only after that flag is checked.
            MustEqual(GetExitCodeProcess(hProcess, out exitCode), true);
            return exitCode;
        }

        public static Version GetProcessVersion(int processId)
        {
            var version = MustNotEqual(GetProcessVersion_(processId), 0U);
            // The packed version holds the major number in the high word and the minor number in
            // the low word. For example, 0x00060002 becomes version 6.2.
            return new Version((int)HIWORD(version), (int)LOWORD(version));
        }

        public static IntPtr OpenProcess(int flags, bool inherit, int processId)
        {
            return MustNotEqual(OpenProcess_(flags, inherit, processId), IntPtr.Zero);
        }

        public static void TerminateProcess(IntPtr hProcess, int exitCode)
        {
            MustEqual(TerminateProcess_(hProcess, exitCode), true);
        }

        public static bool NetInternetCheckConnection(Uri uri)
        {
            // Any failure during lookup or connect is caught below and mapped to this value, so
            // the method never throws for network errors. Only a null uri throws.
            const bool returnOnError = false;
            if (uri == null) { throw new ArgumentNullException("uri"); }

            try
            {
                // The address comes from a literal IPv4 host when one parses, otherwise from DNS.
                // The connect uses the uri's port, and the socket is disposed whether or not the
                // connect succeeds.
                var addr = NetGetIpAddress(uri);
                using (var socket = new Socket(addr.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
                {
                    var endPoint = new IPEndPoint(addr, uri.Port);
                    socket.Connect(endPoint);
                    var ret = socket.Connected;
                    return ret;
                }
            }
            catch
            {
                return returnOnError;
            }
        }

        public static IPAddress NetGetIpAddress(Uri uri)
        {
            if (uri == null) { throw new ArgumentNullException("uri"); }
            IPAddress ret;
            // TryParseIpv4 also accepts short and numeric IPv4 forms, so hosts such as "10.1" skip
            // DNS.
            if (!TryParseIpv4(uri.Host, out ret))
            {
                // Only the first DNS address is used, and it can be of either address family. An
                // empty address list yields null, which the check below turns into an exception.
                ret = Dns.GetHostEntry(uri.Host).AddressList.FirstOrDefault();
            }
            if (ret == null)
            {
                throw new InvalidOperationException("Unable to determine IP address");
            }
            return ret;
        }

        /// <summary>
        /// Parses one dotted component in hex, octal or decimal form. "0x1F" becomes 1 &lt;&lt; 4 |
        /// 15 = 31, and "017" becomes 1 * 8 + 7 = 15. A lone "0" runs the octal loop zero times and
        /// yields 0. Input that is empty or starts with a non-digit returns false.
        /// </summary>
        private static bool TryParseSubnet(string subnet, out long value)
        {
            var ret = true;
            if (subnet.Length > 0 && char.IsDigit(subnet[0]))
            {
                if (subnet[0] == '0')
                {
                    // Only one or two hex digits are accepted after the prefix. "0x" alone has
                    // length 2 and falls into the octal loop, where 'x' fails the digit test.
                    if ((subnet.Length == 4 || subnet.Length == 3) && char.ToUpper(subnet[1], System.Globalization.CultureInfo.InvariantCulture) == 'X')
                    {
                        if (subnet.Length == 3)
                        {
                            // Uri.FromHex throws on a character that is not a hex digit. That
                            // exception is not caught here and reaches the catch block in
                            // TryParseIpv4.
                            value = (byte)Uri.FromHex(subnet[2]);
                        }
                        else
                        {
                            value = (byte)(Uri.FromHex(subnet[2]) << 4 | Uri.FromHex(subnet[3]));
                        }
                    }
                    else
                    {
                        value = 0;
                        for (var i = 1; i < subnet.Length; i++)
                        {
                            if (subnet[i] < '0' || subnet[i] > '7')
                            {
                                ret = false;
                                break;
                            }
                            value = value * 8 + subnet[i] - '0';
                        }
                    }
                }
                else
                {
                    // A leading non-zero digit means decimal. NumberStyles.None rejects signs,
                    // spaces and separators, and any exception from the parse is caught by the
                    // caller.
                    value = long.Parse(subnet, System.Globalization.NumberStyles.None);
                }
            }
            else
            {
                value = 0;
                ret = false;
            }
            return ret;
        }

        private static bool TryParseIpv4(string ip, out IPAddress value)
        {
            var ret = true;
            value = null;
            try
            {
                // Everything from the first space onwards is dropped before parsing.
                var port = ip.IndexOf(' ');
                if (port != -1)
                {
                    ip = ip.Substring(0, port);
                }
                // Empty input and a trailing dot are rejected here. They leave value null, so the
                // parse reports failure and the caller falls back to DNS.
                if (ip.Length > 0 && ip[ip.Length - 1] != '.')
                {
                    var components = ip.Split('.');
                    // One to four components are allowed. A value of five or more fails this check
                    // and leaves value null.
                    if (components.Length < 5)
                    {
                        Int64 address = 0;
                        for (var i = 0; i < components.Length; i++)
                        {
                            long currValue;
                            if (!TryParseSubnet(components[i], out currValue))
                            {
                                ret = false;
                                break;
                            }
                            // The last component may span several bytes, as in inet_aton. Its
                            // limit depends on its position: a second component must stay below
                            // 2^24, a third below 65536 and a fourth below 256.
                            if (i == components.Length - 1)
                            {
                                // last component fills the remainder of the address
                                if (i != 0 && currValue >= 256 << ((3 - i) * 8))
                                {
                                    ret = false;
                                    break;
                                }
                                if (currValue > (0xFFFFFFFFL << 2) + 0x2)
                                {
                                    ret = false;
                                    break;
                                }

                                // jump out of loop after current iteration
                                i = 3;
                            }
                            else
                            {
                                if (currValue >= 256)
                                {
                                    ret = false;
                                    break;
                                }
                            }
                            // Each low byte of currValue is ORed into byte position i - j, where
                            // position 0 is the first octet. For a single component 3232235777
                            // (0xC0A80101), the bytes 01, 01, A8 and C0 land in positions 3, 2, 1
                            // and 0, giving 192.168.1.1.
                            for (var j = 0; currValue > 0; j++)
                            {
                                // add value to current position in address
                                address |= ((currValue & 0xFF) << ((i - j) << 3));

                                // next section
                                currValue >>= 8;
                            }
                        }
                        if (ret)
                        {
                            // IPAddress(long) takes the first octet from the lowest byte, which
                            // matches the positions used above. So "10.1" builds 0x0100000A and
                            // becomes 10.0.0.1.
                            value = new IPAddress(address);
                        }
                    }
                }
            }
            catch (Exception)
            {
                ret = false;
            }
            // Returns true only when parsing finished without error and an address was built.
            // Exceptions from the component parsers, including an empty component such as in
            // "1..2", also end here as false.
            return ret && value != null;
        }

        public static SafeHandle CreateFontIndirect(LOGFONT logFont)
        {
            IntPtr hFont;
            // The LOGFONT copy in unmanaged memory is needed only for the duration of the call, so
            // it is freed as soon as the font handle comes back.
            using (var pLogFont = Alloc(logFont))
            {
                hFont = MustNotEqual(CreateFontIndirect(pLogFont.DangerousGetHandle()), IntPtr.Zero);
            }
            return new SafeFontHandle(hFont, true);
        }

        public static int DrawText(SafeHandle hDC, string text, Rectangle bounds, DT format)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            if (text == string.Empty) { throw new ArgumentException("Value is empty", "text"); }
            RECT textArea = (RECT)bounds;
            // The rectangle is converted to RECT and passed by ref, so the native call can use or
            // update it. A returned height of 0 marks failure.
            int height = MustNotEqual(DrawText(GetHandleOrZero(hDC), text, text.Length, ref textArea, format), 0);
            return height;
        }

        public static bool EnumFontFamilies(SafeHandle hDC, string family, EnumFontFamProc enumFontFamProc, SafeHandle param)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            return EnumFontFamilies(GetHandleOrZero(hDC), family, enumFontFamProc, GetHandleOrZero(param));
        }

        public static LOGFONT_FAMILY_ITEM[] EnumFontFamilies(SafeHandle hDC, string family)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            var retVal = new List<LOGFONT_FAMILY_ITEM>();
            // Enumeration is synchronous, so the list is complete when the call returns. The
            // callback returns 1, a nonzero value, to keep the enumeration going. The call's own
            // result is not checked.
            EnumFontFamilies(GetHandleOrZero(hDC), family, (item, metric, type, param) =>
                {
                    retVal.Add(new LOGFONT_FAMILY_ITEM(item, metric, type));
                    return 1;
                }, IntPtr.Zero);
            return retVal.ToArray();
        }

        public static bool EnumFontFamiliesEx(SafeHandle hDC, ref LOGFONT logFont, EnumFontFamExProc enumFontFamExProc, SafeHandle param)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            return EnumFontFamiliesEx(GetHandleOrZero(hDC), ref logFont, enumFontFamExProc, GetHandleOrZero(param), 0);
        }

        public static LOGFONT_FAMILY_ITEM[] EnumFontFamiliesEx(SafeHandle hDC, ref LOGFONT logFont)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            var retVal = new List<LOGFONT_FAMILY_ITEM>();
            // The trailing 0 is the flags argument. As with EnumFontFamilies, each callback
            // appends an item and returns 1 to continue.
            EnumFontFamiliesEx(GetHandleOrZero(hDC), ref logFont,
                (ref LOGFONT item, ref TEXTMETRIC metric, FontType type, IntPtr param) =>
                {
                    retVal.Add(new LOGFONT_FAMILY_ITEM(item, metric, type));
                    return 1;
                }, IntPtr.Zero, 0);
            return retVal.ToArray();
        }

        public static ABC[] GetCharABCWidths(SafeHandle hDC, char first, char last)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // The array holds one entry per character from first to last inclusive, so 'A' to 'Z'
            // gives 26 entries. If last is before first, the length is negative and creating the
            // array throws OverflowException.
            var abc = new ABC[last - first + 1];
            MustEqual(GetCharABCWidths(GetHandleOrZero(hDC), first, last, abc), true);
            return abc;
        }

        public static int[] GetCharWidth32(SafeHandle hDC, char first, char last)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // Sized the same way as GetCharABCWidths: last - first + 1 widths, one per character.
            var widths = new int[last - first + 1];
            MustEqual(GetCharWidth32(GetHandleOrZero(hDC), first, last, widths), true);
            return widths;
        }

        public static Font CreateFont(ref LOGFONT logFont)
        {
            var ret = Font.FromLogFont(logFont);
            return ret;
        }

        public static Font CreateFont(ref LOGFONT logFont, SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            var ret = Font.FromLogFont(logFont, hDC.DangerousGetHandle());
            return ret;
        }

        public static Font CreateFont(ref LOGFONT logFont, Graphics graphics)
        {
            if (graphics == null) { throw new ArgumentNullException("graphics"); }
            Font ret;
            // The font is built while the device context from GetDC is still open. The DC is
            // released when the using block ends.
            using (var hDC = GetDC(graphics))
            {
                ret = CreateFont(ref logFont, hDC);
            }
            return ret;
        }

        public static Font CreateFont(SafeHandle hFont)
        {
            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }
            return Font.FromHfont(hFont.DangerousGetHandle());
        }

        public static SizeF GetFontAutoScaleDimensions(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            var ret = SizeF.Empty;
            // The font handle comes from GetFontHandle and is disposed after the previous
            // selection is restored. The restore in the finally block runs first, so the font is
            // never freed while it is still selected into the memory DC.
            using (var hDC = CreateCompatibleDC(null))
            {
                using (var fontHandle = GetFontHandle(font))
                {
                    using (var hFontSel = SelectObject(hDC, fontHandle))
                    {
                        try
                        {
                            var textMetrics = GetTextMetrics(hDC);
                            ret.Height = textMetrics.Height;
                            // In TEXTMETRIC, a set low bit of the pitch-and-family byte marks a
                            // variable-pitch font. Such fonts get a measured average width;
                            // fixed-pitch fonts use AveCharWidth.
                            if (((byte)textMetrics.PitchAndFamily & 1) != 0)
                            {
                                // Measures the 52 letters and rounds the mean width. For example,
                                // a measured width of 364 pixels gives 364 / 52 = 7.
                                ret.Width = (int)Math.Round((float)TextRenderer.MeasureText("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ", font).Width / "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ".Length);
                            }
                            else
                            {
                                ret.Width = textMetrics.AveCharWidth;
                            }
                        }
                        finally
                        {
                            SelectObject(hDC, hFontSel);
                        }
                    }
                }
            }
            return ret;
        }

        public static SafeHandle GetFontHandle(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            // ToHfont creates a new GDI font object. It is wrapped here so that disposing the
            // returned handle releases it.
            var hFont = MustNotEqual(font.ToHfont(), IntPtr.Zero);
            return new SafeFontHandle(hFont, true);
        }

        public static LOGFONT GetLogFont(Font font, Graphics graphics)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }
            var logFont = new LOGFONT();
            font.ToLogFont(logFont, graphics);
            return logFont;
        }

        public static LOGFONT GetLogFont(Font font, SafeHandle hDC)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            var logFont = new LOGFONT();
            // The Graphics created over the DC lives only for the conversion, so the LOGFONT
            // reflects that DC's settings.
            using (var graphics = Graphics.FromHdc(hDC.DangerousGetHandle()))
            {
                font.ToLogFont(logFont, graphics);
            }
            return logFont;
        }

        public static LOGFONT GetLogFont(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            var logFont = new LOGFONT();
            font.ToLogFont(logFont);
            return logFont;
        }

        public static LOGFONT GetLogFont(SafeHandle hFont)
        {
            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }
            // Reads the LOGFONT stored in the GDI font object itself, with no DPI scaling.
            return GetObject<LOGFONT>(hFont);
        }

        public static LOGFONT GetLogFont(SafeHandle hFont, SafeHandle hDC)
        {
            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }
            var logFont = GetObject<LOGFONT>(hFont);
            // Scales the stored size to the vertical DPI of hDC. hDC is not null-checked here.
            AdjustLogFont(ref logFont, hDC);
            return logFont;
        }

        internal static void AdjustLogFont(ref LOGFONT logFont, SafeHandle hDC)
        {
            AdjustLogFont(ref logFont, GetDpiY(hDC));
        }

        internal static void AdjustLogFont(ref LOGFONT logFont, float dpiY)
        {
            // Both sizes scale by dpiY / 96 and are truncated toward zero. For example, a height
            // of -16 at 144 DPI becomes -24.
            logFont.Height = (int)((logFont.Height * dpiY) / 96f);
            logFont.Width = (int)((logFont.Width * dpiY) / 96f);
        }

        public static Font GetRotatedFont(Font font, float angleInDegrees)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            var logFont = GetLogFont(font);
            // Works on a LOGFONT copy and builds a new Font, so the Font passed in is not changed.
            RotateLogFont(ref logFont, angleInDegrees);
            return CreateFont(ref logFont);
        }

        public static OUTLINETEXTMETRIC GetOutlineTextMetrics(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // The first call, with a zero-size buffer, returns the number of bytes the full
            // structure and its strings need. The second call fills a buffer of that size.
            var cbData = MustNotEqual(GetOutlineTextMetrics(GetHandleOrZero(hDC), 0, default(IntPtr)), 0U);
            _OUTLINETEXTMETRIC metric;
            string lpszFamilyName, lpszFaceName, lpszStyleName, lpszFullName;
            using (var lpOutlineTextmetric = Alloc(cbData))
            {
                MustNotEqual(GetOutlineTextMetrics(GetHandleOrZero(hDC), cbData, lpOutlineTextmetric.DangerousGetHandle()), 0U);
                metric = PtrToStruct<_OUTLINETEXTMETRIC>(lpOutlineTextmetric);
                // The four name members hold byte offsets from the start of the buffer, not
                // pointers. Each string is read at buffer + offset before the using block frees
                // the buffer.
                var ptr = lpOutlineTextmetric.DangerousGetHandle().ToInt64();
                lpszFamilyName = PtrToStringAnsi(new IntPtr(ptr + metric.FamilyName.ToInt32()));
                lpszFaceName = PtrToStringAnsi(new IntPtr(ptr + metric.FaceName.ToInt32()));
                lpszStyleName = PtrToStringAnsi(new IntPtr(ptr + metric.StyleName.ToInt32()));
                lpszFullName = PtrToStringAnsi(new IntPtr(ptr + metric.FullName.ToInt32()));
            }
            return new OUTLINETEXTMETRIC(ref metric, lpszFamilyName, lpszFaceName, lpszStyleName, lpszFullName);
        }

        public static TA GetTextAlign(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // uint.MaxValue is the GDI error result, so it is rejected as an alignment value.
            return MustNotEqual(GetTextAlign(GetHandleOrZero(hDC)), (TA)uint.MaxValue);
        }

        public static int GetTextCharacterExtra(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            return MustNotEqual(GetTextCharacterExtra(GetHandleOrZero(hDC)), 0x8000000);
        }

        public static Color GetTextColor(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // COLORREF.Invalid is the failure result and is rejected before the conversion to
            // Color.
            return (Color)MustNotEqual(GetTextColor(GetHandleOrZero(hDC)), COLORREF.Invalid);
        }

        public static Size GetTextExtentPoint32(SafeHandle hDC, string text)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            // An empty string is rejected before the native call, so the call never measures zero
            // characters.
            if (text == string.Empty) { throw new ArgumentException("Value is empty", "text"); }
            SIZE size;
            MustEqual(GetTextExtentPoint32(GetHandleOrZero(hDC), text, text.Length, out size), true);
            return (Size)size;
        }

        public static string GetTextFace(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // The first call, with no buffer, returns the length to allocate, and that length
            // includes the terminating null. The second call fills a StringBuilder of that
            // capacity.
            var bufferLength = MustNotEqual(GetTextFace(GetHandleOrZero(hDC), 0, null), 0);
            var buffer = new StringBuilder(bufferLength);
            MustNotEqual(GetTextFace(GetHandleOrZero(hDC), bufferLength, buffer), 0);
            return buffer.ToString();
        }

        public static TEXTMETRIC GetTextMetrics(SafeHandle hDC)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            TEXTMETRIC lptm;
            MustEqual(GetTextMetrics(GetHandleOrZero(hDC), out lptm), true);
            return lptm;
        }

        public static TEXTMETRIC GetTextMetric(Font font)
        {
            if (font == null) { throw new ArgumentNullException("font"); }
            TEXTMETRIC ret;
            using (var hDC = CreateCompatibleDC(null))
            {
                using (var hFont = GetFontHandle(font))
                {
                    // The previous font is restored in the finally block before the using block
                    // disposes hFont, so the DC never holds a freed font.
                    var hPrevFont = SelectObject(hDC, hFont);
                    try
                    {
                        ret = GetTextMetrics(hDC);
                    }
                    finally
                    {
                        SelectObject(hDC, hPrevFont);
                    }
                }
            }
            return ret;
        }

        public static TEXTMETRIC GetTextMetric(SafeHandle hDC, SafeHandle hFont)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            if (hFont == null) { throw new ArgumentNullException("hFont"); }
            if (hFont.IsInvalid) { throw new ArgumentException("Handle is invalid", "hFont"); }
            TEXTMETRIC ret;
            // The caller keeps ownership of hFont. Only the temporary selection into hDC is undone
            // here.
            var hFontSel = SelectObject(hDC, hFont);
            try
            {
                ret = GetTextMetrics(hDC);
            }
            finally
            {
                SelectObject(hDC, hFontSel);
            }
            return ret;
        }

        public static void RemoveFontResource(string fileName)
        {
            if (fileName == null) { throw new ArgumentNullException("fileName"); }
            if (fileName == string.Empty) { throw new ArgumentException("Value is empty", "fileName"); }
            // The name must pass IsValidFileName before it reaches the native call.
            if (!IsValidFileName(fileName)) { throw new ArgumentException(string.Format("'{0} is an invalid file name.", fileName), "fileName"); }
            MustEqual(RemoveFontResource_(fileName), true);
        }

        public static void RotateLogFont(ref LOGFONT logFont, float angleInDegrees)
        {
            if (Equals(logFont, null)) { throw new ArgumentNullException("logFont"); }
            // Escapement is in tenths of a degree and is added to the current value, so repeated
            // calls accumulate. For example, 45.5 degrees adds 455. Orientation is set to the same
            // angle so each glyph turns with the baseline.
            logFont.Escapement += (int)(angleInDegrees * 10);
            logFont.Orientation = logFont.Escapement;
        }

        public static void SetTextAlign(SafeHandle hDC, TA mode)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            MustNotEqual(SetTextAlign(GetHandleOrZero(hDC), mode), (TA)uint.MaxValue);
        }

        public static void SetTextCharacterExtra(SafeHandle hDC, int charExtra)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // The previous spacing is cast to uint and compared with 0x80000000U, the failure
            // value for this call.
            MustNotEqual((uint)SetTextCharacterExtra(GetHandleOrZero(hDC), charExtra), 0x80000000U);
        }

        public static void SetTextColor(SafeHandle hDC, Color color)
        {
            if (hDC == null) { throw new ArgumentNullException("hDC"); }
            if (hDC.IsInvalid) { throw new ArgumentException("Handle is invalid", "hDC"); }
            // The previous colour is returned by the call, and only COLORREF.Invalid is treated as
            // failure.
            MustNotEqual(SetTextColor(GetHandleOrZero(hDC), (COLORREF)color), COLORREF.Invalid);
        }

        #endregion
    }
}
