/*
 * Win32 constants and P/Invoke declarations for user32, gdi32, kernel32 and shell32 used by window
 * controls, plus a small message pump built on WinForms Message. TryPeekMessage, TranslateMessage
 * and DispatchMessage each copy between a Message and the private native MSG struct around the raw
 * imports, so a control can run its own loop: peek, translate, then dispatch. LastCursorPoint
 * decodes the cursor position that GetMessagePos packs into one value. SHFILEINFO and SHGFI give
 * the layout and flags that SHGetFileInfo expects.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Native
{
    // Members the field app's controls call on Win32 that no part holds, with their SDK values and
    // signatures; LastCursorPoint follows 008's copy.
    public static partial class Win32
    {
        public const int WM_CREATE = 0x0001, WM_DESTROY = 0x0002, WM_ERASEBKGND = 0x0014, WM_SETFONT = 0x0030, WM_GETFONT = 0x0031, WM_PARENTNOTIFY = 0x0210;
        public const int DLGC_WANTARROWS = 0x0001;
        public const uint LB_GETCARETINDEX = 0x019F, LB_ITEMFROMPOINT = 0x01A9;
        /// <summary>
        /// Notification codes are negative because they arrive in NMHDR.code as a signed int, so
        /// compare them as int without casting to uint.
        /// </summary>
        public const int MCN_SELECT = -746, MCN_GETDAYSTATE = -747, MCN_SELCHANGE = -749, MCN_VIEWCHANGE = -750;

        [DllImport(User32)] public static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport(User32)] public static extern bool IsWindowEnabled(IntPtr hWnd);
        [DllImport(User32, SetLastError = true)] public static extern IntPtr GetDlgItem(IntPtr hDlg, int id);
        [DllImport(User32)] public static extern IntPtr SetFocus(IntPtr hWnd);
        [DllImport(User32)] public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport(User32)] public static extern bool InvalidateRgn(IntPtr hWnd, IntPtr hRgn, bool erase);
        /// <summary>
        /// An icon that SHGetFileInfo returns in hIcon under SHGFI.ICON belongs to the caller and
        /// must be released with DestroyIcon.
        /// </summary>
        [DllImport(User32, SetLastError = true)] public static extern bool DestroyIcon(IntPtr hIcon);
        [DllImport(User32, SetLastError = true)] public static extern bool SetLayeredWindowAttributes(IntPtr hWnd, uint crKey, byte alpha, LWA flags);
        [DllImport(User32)] public static extern int SetScrollInfo(IntPtr hWnd, SB bar, ref SCROLLINFO scrollInfo, bool redraw);
        [DllImport(Gdi32)] public static extern IntPtr SelectPalette(IntPtr hDC, IntPtr hPalette, int forceBackground);
        [DllImport(Gdi32)] public static extern uint RealizePalette(IntPtr hDC);
        [DllImport(Kernel32)] public static extern void RtlMoveMemory(IntPtr destination, IntPtr source, int length);
        /// <summary>
        /// The W entry point with CharSet.Unicode makes the SHFILEINFO strings marshal as UTF-16.
        /// fileInfoSize must be Marshal.SizeOf(typeof(SHFILEINFO)).
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfoW", CharSet = CharSet.Unicode)] public static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref SHFILEINFO fileInfo, uint fileInfoSize, SHGFI flags);
        /// <summary>
        /// The raw imports are private and end in an underscore so the public wrappers below can
        /// take the names and work with Message instead of MSG.
        /// </summary>
        [DllImport(User32, EntryPoint = "GetMessagePos")] static extern uint GetMessagePos_();
        [DllImport(User32, EntryPoint = "PeekMessageW")] static extern bool PeekMessage_(out MSG msg, IntPtr hWnd, int filterMin, int filterMax, PM remove);
        [DllImport(User32, EntryPoint = "TranslateMessage")] static extern bool TranslateMessage_(ref MSG msg);
        [DllImport(User32, EntryPoint = "DispatchMessageW")] static extern IntPtr DispatchMessage_(ref MSG msg);

        public static Point LastCursorPoint
        {
            get
            {
                uint dwRslt = GetMessagePos_();
                // GetMessagePos packs x in the low word and y in the high word, in screen
                // coordinates, for the last message taken from the queue. For example, 0x00C80064
                // gives (100, 200).
                return new Point((int)LOWORD(dwRslt), (int)HIWORD(dwRslt));
            }
        }

        /// <summary>Takes the next message of the thread queue, if any, into a WinForms Message.</summary>
        public static bool TryPeekMessage(IntPtr hWnd, int min, int max, PM removeMsg, ref Message result)
        {
            MSG msg;
            // When no message in the filter range is waiting, the call returns false and result is
            // left as the caller passed it.
            if (!PeekMessage_(out msg, hWnd, min, max, removeMsg))
                return false;
            // Message has no slots for the time and pt fields, so they are dropped.
            result = Message.Create(msg.hwnd, msg.message, msg.wParam, msg.lParam);
            return true;
        }

        public static bool TranslateMessage(ref Message message)
        {
            // time and pt stay zero because Message cannot supply them.
            var msg = new MSG { hwnd = message.HWnd, message = message.Msg, wParam = message.WParam, lParam = message.LParam };
            return TranslateMessage_(ref msg);
        }

        public static IntPtr DispatchMessage(ref Message message)
        {
            var msg = new MSG { hwnd = message.HWnd, message = message.Msg, wParam = message.WParam, lParam = message.LParam };
            // The window procedure's return is written into message.Result as well as returned,
            // and the ref parameter lets the caller see it.
            return message.Result = DispatchMessage_(ref msg);
        }

        /// <summary>winuser.h MSG.</summary>
        [StructLayout(LayoutKind.Sequential)]
        struct MSG
        {
            /// <summary>
            /// Sequential layout with fields in winuser.h order is what lets the native calls fill
            /// this struct directly.
            /// </summary>
            public IntPtr hwnd;
            public int message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public POINT pt;
        }
    }

    /// <summary>shellapi.h SHFILEINFOW.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SHFILEINFO
    {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        /// <summary>
        /// The fixed sizes of 260 and 80 characters are stored inline in the struct, matching the
        /// header's array lengths.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    }

    /// <summary>shellapi.h SHGetFileInfo flags.</summary>
    [Flags]
    public enum SHGFI : uint
    {
        /// <summary>
        /// LARGEICON is zero, so it applies whenever SMALLICON is not set, and a HasFlag test for
        /// it always succeeds.
        /// </summary>
        LARGEICON = 0x0, SMALLICON = 0x1, OPENICON = 0x2, SHELLICONSIZE = 0x4, USEFILEATTRIBUTES = 0x10,
        ICON = 0x100, LINKOVERLAY = 0x8000, SELECTED = 0x10000,
    }
}
