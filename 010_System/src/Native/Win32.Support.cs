using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    // Members the Win32 partial files call that no part holds, written from their callers.
    public static partial class Win32
    {
        [DllImport(Kernel32, SetLastError = true)] public static extern IntPtr LocalFree(IntPtr hMem);
        [DllImport(Kernel32)] static extern void Sleep(int milliseconds);
        [DllImport(Winspool, SetLastError = true)] internal static extern bool ClosePrinter(IntPtr hPrinter);
        [DllImport(User32)] internal static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc enumFunc, IntPtr lParam);
        [DllImport(Gdi32, EntryPoint = "EnumFontFamiliesExW", CharSet = CharSet.Unicode)] static extern bool EnumFontFamiliesEx(IntPtr hDC, ref LOGFONT logFont, EnumFontFamProc proc, IntPtr lParam, int flags);

        /// <summary>Enumerates with a callback that takes the three values as one item; returning false stops it.</summary>
        static bool EnumFontFamilies(IntPtr hDC, string family, Func<LOGFONT_FAMILY_ITEM, bool> callback, IntPtr lParam)
        {
            return EnumFontFamilies(hDC, family, FontFamilyCallback(callback), lParam);
        }

        static bool EnumFontFamiliesEx(IntPtr hDC, ref LOGFONT logFont, Func<LOGFONT_FAMILY_ITEM, bool> callback, IntPtr lParam, int flags)
        {
            // ENUMLOGFONTEX and NEWTEXTMETRICEX begin with ENUMLOGFONT and NEWTEXTMETRIC, so the
            // callback reads the leading parts.
            return EnumFontFamiliesEx(hDC, ref logFont, FontFamilyCallback(callback), lParam, flags);
        }

        static EnumFontFamProc FontFamilyCallback(Func<LOGFONT_FAMILY_ITEM, bool> callback)
        {
            return (ref ENUMLOGFONT lpelf, ref NEWTEXTMETRIC lpntm, FONTTYPE fontType, IntPtr lParam) =>
                callback(new LOGFONT_FAMILY_ITEM { EnumLogFont = lpelf, NewTextMetric = lpntm, FontType = fontType }) ? 1 : 0;
        }

        static IntPtr CreateWindow(string className, string windowName, WS style, int x, int y, int width, int height, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr param)
        {
            // winuser.h defines CreateWindow as CreateWindowEx with no extended style.
            return CreateWindowEx(0, className, windowName, style, x, y, width, height, hWndParent, hMenu, hInstance, param);
        }

        private static IEnumerable<string> FindTopFileNames(string folder, string searchPattern)
        {
            return FindFiles(folder, searchPattern).Where(x => !x.IsFolder()).Select(x => Path.Combine(folder, x.cFileName));
        }

        private static IEnumerable<KeyValuePair<string, WIN32_FIND_DATA>> FindFilesWithDirectoryNames(string folder, string searchPattern)
        {
            return FindFiles(folder, searchPattern).Select(x => new KeyValuePair<string, WIN32_FIND_DATA>(Path.Combine(folder, x.cFileName), x));
        }

        /// <summary>Adds value to addend as one atomic step and returns the value addend had before.</summary>
        private static unsafe ulong _InterlockedExchangeAdd64(ref ulong addend, ulong value)
        {
            fixed (ulong* p = &addend)
                return unchecked((ulong)(Threading.Interlocked.Add(ref *(long*)p, (long)value) - (long)value));
        }

        private static long _InterlockedExchangeAdd64(ref long addend, long value)
        {
            return Threading.Interlocked.Add(ref addend, value) - value;
        }

        [StructLayout(LayoutKind.Sequential)]
        struct BLUETOOTH_DEVICE_SEARCH_PARAMS
        {
            public int dwSize;
            public bool fReturnAuthenticated, fReturnRemembered, fReturnUnknown, fReturnConnected, fIssueInquiry;
            public byte cTimeoutMultiplier;
            public IntPtr hRadio;
        }

        [DllImport(Bthprops, SetLastError = true)] static extern IntPtr BluetoothFindFirstDevice(ref BLUETOOTH_DEVICE_SEARCH_PARAMS searchParams, ref BLUETOOTH_DEVICE_INFO deviceInfo);
        [DllImport(Bthprops, SetLastError = true)] static extern bool BluetoothFindNextDevice(IntPtr hFind, ref BLUETOOTH_DEVICE_INFO deviceInfo);
        [DllImport(Bthprops, SetLastError = true)] static extern bool BluetoothFindDeviceClose(IntPtr hFind);

        /// <summary>
        /// The desktop stack searches by inquiry: the inquiry access code is the stack's own, so
        /// lap is not passed on; maxDevices is left to the caller, which stops reading.
        /// </summary>
        internal static IEnumerable<BT_ADDR> BthEnumerateAddresses(uint lap, TimeSpan queryDuration, int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            var search = new BLUETOOTH_DEVICE_SEARCH_PARAMS
            {
                dwSize = Marshal.SizeOf(typeof(BLUETOOTH_DEVICE_SEARCH_PARAMS)),
                fReturnAuthenticated = authenticated, fReturnRemembered = remembered, fReturnUnknown = unknown,
                fReturnConnected = !discoverableOnly, fIssueInquiry = unknown || discoverableOnly,
                // The inquiry timeout is counted in units of 1.28 seconds.
                cTimeoutMultiplier = (byte)Math.Min(48, Math.Ceiling(queryDuration.TotalSeconds / 1.28)),
            };
            var info = new BLUETOOTH_DEVICE_INFO(0);
            IntPtr hFind = BluetoothFindFirstDevice(ref search, ref info);
            if (hFind == IntPtr.Zero)
                yield break;
            try
            {
                var count = 0;
                do
                {
                    yield return new BT_ADDR(info.Address);
                    info = new BLUETOOTH_DEVICE_INFO(0);
                } while (++count < maxDevices && BluetoothFindNextDevice(hFind, ref info));
            }
            finally
            {
                BluetoothFindDeviceClose(hFind);
            }
        }
    }

    /// <summary>The child windows of a window, all levels down, as EnumChildWindows lists them.</summary>
    internal sealed class WindowDescendantIterator : IEnumerable<IntPtr>
    {
        private readonly IntPtr _HWnd;

        public WindowDescendantIterator(IntPtr hWnd) { _HWnd = hWnd; }

        public IEnumerator<IntPtr> GetEnumerator()
        {
            var result = new List<IntPtr>();
            Win32.EnumChildWindows(_HWnd, (hWnd, lParam) => { result.Add(hWnd); return true; }, IntPtr.Zero);
            return result.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A GDI object (font, pen, brush, bitmap) released with DeleteObject.</summary>
    internal class SafeObjectHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafeObjectHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) { SetHandle(handle); }
        protected override bool ReleaseHandle() { return Win32.DeleteObject(handle); }
    }

    internal class SafeFontHandle : SafeObjectHandle
    {
        internal SafeFontHandle(IntPtr handle, bool ownsHandle) : base(handle, ownsHandle) { }
    }

    /// <summary>A device context taken from a Graphics object and given back to it.</summary>
    internal class SafeGraphicsDcHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly Graphics _Graphics;
        internal SafeGraphicsDcHandle(IntPtr handle, Graphics graphics, bool ownsHandle) : base(ownsHandle) { SetHandle(handle); _Graphics = graphics; }
        protected override bool ReleaseHandle() { _Graphics.ReleaseHdc(handle); return true; }
    }

    internal class SafePrinterHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        internal SafePrinterHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle) { SetHandle(handle); }
        protected override bool ReleaseHandle() { return Win32.ClosePrinter(handle); }
    }

    /// <summary>A registered window class atom, unregistered from its module on release.</summary>
    internal class SafeClassAtomHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly IntPtr _HInstance;
        internal SafeClassAtomHandle(short atom, IntPtr hInstance, bool ownsHandle) : base(ownsHandle) { SetHandle((IntPtr)(ushort)atom); _HInstance = hInstance; }
        protected override bool ReleaseHandle() { return Win32.UnregisterClass((uint)handle.ToInt32(), _HInstance); }
    }

    /// <summary>
    /// Subclasses a window: the procedure given sees each message first and, when it returns true,
    /// its result is used instead of the original procedure's. Releasing puts the original back.
    /// </summary>
    internal class SafeOverrideWndProc : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly IntPtr _HWnd;
        private readonly WndProc _WndProc; // kept alive while the window calls it

        internal SafeOverrideWndProc(IntPtr hWnd, TryWndProc value) : base(true)
        {
            _HWnd = hWnd;
            _WndProc = (h, msg, w, l) =>
            {
                IntPtr result;
                return value(h, msg, w, l, out result) ? result : Win32.CallWindowProc_(handle, h, msg, w, l);
            };
            SetHandle(Win32.SetWindowLongPtr_(hWnd, GWL.WNDPROC, _WndProc));
        }

        protected override bool ReleaseHandle()
        {
            Win32.SetWindowLongPtr_(_HWnd, GWL.WNDPROC, handle);
            return true;
        }
    }

    /// <summary>Subclasses a window so the procedure given sees each message before the original one.</summary>
    internal class SafeInterceptWndProc : SafeOverrideWndProc
    {
        internal SafeInterceptWndProc(IntPtr hWnd, InterceptWndProc value)
            : base(hWnd, (IntPtr h, int msg, IntPtr w, IntPtr l, out IntPtr result) => { value(h, msg, w, l); result = IntPtr.Zero; return false; })
        { }
    }
}

namespace System.Runtime.InteropServices.ComTypes
{
    public static class FILETIMEExtends
    {
        public static DateTime ToDateTimeLocal(this FILETIME fileTime) { return DateTime.FromFileTime(ToInt64(fileTime)); }
        public static DateTime ToDateTimeUtc(this FILETIME fileTime) { return DateTime.FromFileTimeUtc(ToInt64(fileTime)); }
        private static long ToInt64(FILETIME fileTime) { return ((long)(uint)fileTime.dwHighDateTime << 32) | (uint)fileTime.dwLowDateTime; }
    }
}

namespace System.Windows.Forms
{
    /// <summary>ContentAlignment masks, as the framework's internal WindowsFormsUtils defines them.</summary>
    internal static class WindowsFormsUtils
    {
        public const ContentAlignment AnyTopAlign = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
        public const ContentAlignment AnyMiddleAlign = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
        public const ContentAlignment AnyBottomAlign = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
    }
}

namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>The name of an input method, the default value of its CLSID key; null when there is none.</summary>
        public static string SipGetIMName(Guid clsid)
        {
            using (var key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid.ToString("B")))
                return key == null ? null : key.GetValue(null) as string;
        }
    }
}
