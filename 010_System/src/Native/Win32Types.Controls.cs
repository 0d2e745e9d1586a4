/*
 * Names Win32 hit-test, notification, reflected-message and style codes as enums, and wraps native
 * calls so their results are checked: SHDoneButton's through MustEqual, the theme and desktop
 * window manager HRESULTs through Marshal.ThrowExceptionForHR. IsCompositionEnabled instead turns
 * a missing dwmapi.dll or export into false, so callers can probe it before using the other DWM
 * wrappers.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>winuser.h WM_NCHITTEST results (HT*).</summary>
    public enum HT
    {
        /// <summary>
        /// ERROR and TRANSPARENT are negative because the hit-test result is a signed value;
        /// TRANSPARENT hands the hit test to the window beneath in the same thread.
        /// </summary>
        ERROR = -2, TRANSPARENT = -1, NOWHERE = 0, CLIENT = 1, CAPTION = 2, SYSMENU = 3, GROWBOX = 4, MENU = 5, HSCROLL = 6,
        VSCROLL = 7, MINBUTTON = 8, MAXBUTTON = 9, LEFT = 10, RIGHT = 11, TOP = 12, TOPLEFT = 13, TOPRIGHT = 14, BOTTOM = 15,
        BOTTOMLEFT = 16, BOTTOMRIGHT = 17, BORDER = 18, CLOSE = 20, HELP = 21,
    }

    /// <summary>commctrl.h list view notifications (LVN_*, Unicode forms).</summary>
    public enum LVN
    {
        /// <summary>
        /// LVN_FIRST is -100 and each code is -100 minus its offset, e.g. LVN_GETDISPINFOW = -100 -
        /// 77 = -177.
        /// </summary>
        LVN_ITEMCHANGING = -100, LVN_ITEMCHANGED = -101, LVN_INSERTITEM = -102, LVN_DELETEITEM = -103, LVN_DELETEALLITEMS = -104,
        LVN_COLUMNCLICK = -108, LVN_BEGINDRAG = -109, LVN_BEGINRDRAG = -111, LVN_ODCACHEHINT = -113, LVN_ITEMACTIVATE = -114,
        LVN_ODSTATECHANGED = -115, LVN_HOTTRACK = -121, LVN_KEYDOWN = -155, LVN_MARQUEEBEGIN = -156, LVN_GETINFOTIPW = -158,
        LVN_INCREMENTALSEARCHW = -163, LVN_COLUMNDROPDOWN = -164, LVN_COLUMNOVERFLOWCLICK = -166, LVN_BEGINLABELEDITW = -175,
        LVN_ENDLABELEDITW = -176, LVN_GETDISPINFOW = -177, LVN_SETDISPINFOW = -178, LVN_ODFINDITEMW = -179, LVN_BEGINSCROLL = -180,
        LVN_ENDSCROLL = -181, LVN_LINKCLICK = -184, LVN_GETEMPTYMARKUP = -187,
    }

    /// <summary>commctrl.h common control notifications (NM_*).</summary>
    public enum NM
    {
        NM_OUTOFMEMORY = -1, NM_CLICK = -2, NM_DBLCLK = -3, NM_RETURN = -4, NM_RCLICK = -5, NM_RDBLCLK = -6, NM_SETFOCUS = -7,
        NM_KILLFOCUS = -8, NM_CUSTOMDRAW = -12, NM_HOVER = -13, NM_NCHITTEST = -14, NM_KEYDOWN = -15, NM_RELEASEDCAPTURE = -16,
        NM_SETCURSOR = -17, NM_CHAR = -18, NM_TOOLTIPSCREATED = -19, NM_LDOWN = -20, NM_RDOWN = -21, NM_THEMECHANGED = -22,
        /// <summary>
        /// This one comes from the button range: BCN_FIRST is -1250, plus 3 gives -1247.
        /// </summary>
        NM_FONTCHANGED = -23, NM_CUSTOMTEXT = -24, NM_GETCUSTOMSPLITRECT = -1247,
    }

    /// <summary>olectl.h reflected control messages (OCM_*, OCM__BASE = WM_USER + 0x1C00).</summary>
    public enum OCM
    {
        /// <summary>
        /// OCM__BASE is 0x400 + 0x1C00 = 0x2000 and each code adds the plain message, e.g.
        /// WM_NOTIFY 0x4E gives 0x204E.
        /// </summary>
        OCM_DRAWITEM = 0x202B, OCM_MEASUREITEM = 0x202C, OCM_DELETEITEM = 0x202D, OCM_VKEYTOITEM = 0x202E, OCM_CHARTOITEM = 0x202F,
        /// <summary>
        /// COMMAND is a second name for 0x2111, so turning that value into text may give either
        /// name.
        /// </summary>
        OCM_COMPAREITEM = 0x2039, OCM_NOTIFY = 0x204E, OCM_COMMAND = 0x2111, COMMAND = OCM_COMMAND, OCM_HSCROLL = 0x2114,
        OCM_VSCROLL = 0x2115, OCM_CTLCOLORMSGBOX = 0x2132, OCM_CTLCOLOREDIT = 0x2133, OCM_CTLCOLORLISTBOX = 0x2134,
        OCM_CTLCOLORBTN = 0x2135, OCM_CTLCOLORDLG = 0x2136, OCM_CTLCOLORSCROLLBAR = 0x2137, OCM_CTLCOLORSTATIC = 0x2138,
        OCM_PARENTNOTIFY = 0x2210,
    }

    /// <summary>winuser.h scroll bar control styles (SBS_*).</summary>
    [Flags]
    public enum SBS : uint { HORZ = 0x0, VERT = 0x1 }

    /// <summary>winuser.h WM_PRINT options (PRF_*).</summary>
    [Flags]
    public enum PRF { CHECKVISIBLE = 0x1, NONCLIENT = 0x2, Client = 0x4, ERASEBKGND = 0x8, CHILDREN = 0x10, OWNED = 0x20 }

    /// <summary>aygshell.h SHDoneButton states (Windows CE shell).</summary>
    public enum SHDB { Show = 1, Hide = 2 }

    public static partial class Win32
    {
        /// <summary>
        /// The trailing underscore frees the API's name for the public wrapper, while EntryPoint
        /// keeps the export name.
        /// </summary>
        [DllImport("aygshell.dll", EntryPoint = "SHDoneButton")] static extern bool SHDoneButton_(IntPtr hwndRequester, SHDB state);

        public static void SHDoneButton(IntPtr hwndRequester, SHDB state)
        {
            MustEqual(SHDoneButton_(hwndRequester, state), true);
        }
    }

    /// <summary>uxtheme.dll functions the controls call.</summary>
    public static class UxTheme
    {
        [DllImport("uxtheme.dll")] static extern int DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT rect);

        public static void DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, RECT rect)
        {
            // rect arrives as a copy, so only the local is passed by reference and the caller's
            // value stays untouched; a failing HRESULT throws and success does nothing.
            Marshal.ThrowExceptionForHR(DrawThemeParentBackground(hWnd, hdc, ref rect));
        }
    }

    /// <summary>dwmapi.dll functions the forms call.</summary>
    public static class DesktopWindowManager
    {
        /// <summary>
        /// Values run from 0 to 3 in declaration order, matching the native enum.
        /// </summary>
        public enum DWMNCRENDERINGPOLICY { USEWINDOWSTYLE, DISABLED, ENABLED, LAST }

        [StructLayout(LayoutKind.Sequential)]
        public struct MARGINS
        {
            /// <summary>
            /// A negative value on any side extends the frame over the whole client area.
            /// </summary>
            public int cxLeftWidth, cxRightWidth, cyTopHeight, cyBottomHeight;
        }

        const int DWMWA_NCRENDERING_POLICY = 2;

        [DllImport("dwmapi.dll")] static extern int DwmIsCompositionEnabled(out bool enabled);
        [DllImport("dwmapi.dll")] static extern int DwmSetWindowAttribute(IntPtr hWnd, int attribute, ref int value, int size);
        [DllImport("dwmapi.dll", EntryPoint = "DwmExtendFrameIntoClientArea")] static extern int DwmExtendFrameIntoClientArea_(IntPtr hWnd, ref MARGINS margins);

        /// <summary>False where the desktop window manager is not there (before Vista, or not on Windows).</summary>
        public static bool IsCompositionEnabled
        {
            get
            {
                bool enabled;
                // True needs both S_OK and the flag set; the out bool marshals as a 4-byte BOOL,
                // matching the API.
                try { return DwmIsCompositionEnabled(out enabled) == 0 && enabled; }
                catch (DllNotFoundException) { return false; }
                catch (EntryPointNotFoundException) { return false; }
            }
        }

        public static void DwmSetWindowAttribute(IntPtr hWnd, DWMNCRENDERINGPOLICY policy)
        {
            var value = (int)policy;
            // The policy goes as a 4-byte int, and sizeof(int) tells the call how many bytes to
            // read.
            Marshal.ThrowExceptionForHR(DwmSetWindowAttribute(hWnd, DWMWA_NCRENDERING_POLICY, ref value, sizeof(int)));
        }

        public static void DwmExtendFrameIntoClientArea(IntPtr hWnd, ref MARGINS margins)
        {
            Marshal.ThrowExceptionForHR(DwmExtendFrameIntoClientArea_(hWnd, ref margins));
        }
    }
}
