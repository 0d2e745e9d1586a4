/*
 * Defines named constants for native Windows calls: MIME type strings and the values of list view,
 * month calendar, menu, keyboard, mouse, memory and library-loading flags, messages and
 * notification codes, plus the shapes of callbacks handed to native code. Nothing here runs.
 * Callers combine [Flags] members with bitwise OR, compare enum values against what native calls
 * return, and cast members to the integer width a native signature expects. MFS and MFT are
 * defined from MF members, so converting between them keeps the same bits.
 */
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    public static class MIME_TYPE
    {
        public const string ALL = IMAGE + "*";
        public const string BMP = IMAGE + "bmp";
        public const string EXCEL = "application/excel";
        public const string GIF = IMAGE + "gif";
        public const string HPIMAGE = IMAGE + "hpimage"; // HP PCL Image
        public const string HTML = "text/html";
        public const string IMAGE = "image/";
        public const string JPEG = IMAGE + "jpeg";
        public const string PCLM = "application/PCLm"; // PCLm (PDF)
        public const string PDF = "application/pdf";
        public const string PNG = IMAGE + "png";
        public const string PPM = IMAGE + "x-portable-pixmap";
        public const string PPT = "application/powerpoint";
        public const string PS = "application/postscript";
        public const string PWG = IMAGE + "pwg-raster"; // CUPS/IPP Image
        public const string TIFF = IMAGE + "tiff";
        public const string TXT = "text/plain";
        public const string WORD = "application/msword";
    }

    #region Enum

    /// <summary>
    /// State bits sit in the low byte and direction bits in 0x0F00, so SELECTED | FOCUSED is
    /// 0x0003. ALL is 0 and adds no filter bit when ORed in.
    /// </summary>
    [Flags]
    public enum LVNI : ushort
    {
        ALL = 0x0000,
        FOCUSED = 0x0001,
        SELECTED = 0x0002,
        CUT = 0x0004,
        DROPHILITED = 0x0008,
        ABOVE = 0x0100,
        BELOW = 0x0200,
        TOLEFT = 0x0400,
        TORIGHT = 0x0800
    }

    /// <summary>
    /// These are negative sentinels passed in place of a pixel width; any non-negative width is an
    /// ordinary column width.
    /// </summary>
    public enum LVSCW
    {
        AUTOSIZE = -1,
        AUTOSIZE_USEHEADER = -2
    }

    public enum LVSIL
    {
        NORMAL,
        SMALL,
        STATE
    }

    /// <summary>
    /// Every member is a single bit and members are combined with OR, for example GRIDLINES |
    /// FULLROWSELECT | DOUBLEBUFFER = 0x00010021.
    /// </summary>
    [Flags]
    public enum LVS_EX
    {
        GRIDLINES = 0x01,
        SUBITEMIMAGES = 0x02,
        CHECKBOXES = 0x04,
        TRACKSELECT = 0x08,
        HEADERDRAGDROP = 0x10,
        FULLROWSELECT = 0x20,
        ONECLICKACTIVATE = 0x40,
        TWOCLICKACTIVATE = 0x80,
        INFOTIP = 0x00000400,
        UNDERLINEHOT = 0x00000800,
        DOUBLEBUFFER = 0x00010000,
        NOFOCUSRECT = 0x1000000,
        NOHSCROLL = 0x10000000,
        GRADIENT = 0x20000000,
        DISJOINTFOCUS = 0x40000000,
    }

    /// <summary>
    /// Not a [Flags] enum, but FIXEDSIZE (3) equals FIXEDWIDTH | FIXEDHEIGHT numerically.
    /// </summary>
    public enum LVTVIF
    {
        AUTOSIZE = 0,
        FIXEDWIDTH = 1,
        FIXEDHEIGHT = 2,
        FIXEDSIZE = 3,
        EXTENDED = 4,
    }

    [Flags]
    public enum LVTVIM
    {
        TILESIZE = 1,
        COLUMNS = 2,
        LABELMARGIN = 4,
    }

    public enum LWA : uint
    {
        COLORKEY = 0x1,
        ALPHA = 0x2
    }

    public enum LWS
    {
        TRANSPARENT = 0x01,
        IGNORERETURN = 0x02,
        NOPREFIX = 0x04,
        USEVISUALSTYLE = 0x08,
        USECUSTOMTEXT = 0x10,
        RIGHT = 0x20
    }

    public enum MA
    {
        ACTIVATE = 1,
        ACTIVATEANDEAT = 2,
        NOACTIVATE = 3,
        NOACTIVATEANDEAT = 4
    }

    /// <summary>
    /// SIMPLE is -1, outside the non-negative style values; cast to uint it becomes 0xFFFFFFFF.
    /// </summary>
    public enum MB
    {
        OK = 0x00000000,
        QUESTION = 0x00000020,
        EXCLAMATION = 0x00000030,
        ASTERISK = 0x00000040,
        SIMPLE = -1,
    }

    /// <summary>
    /// The high word picks the area (TITLE 0x1, CALENDAR 0x2, TODAYLINK 0x3), the low word the part
    /// within it, and NEXT or PREV is added on top. For example TITLEBTNNEXT = 0x01000000 +
    /// 0x00010000 + 3 = 0x01010003. TITLEBK and CALENDARBK repeat TITLE and CALENDAR, so ToString
    /// on those values may return either name.
    /// </summary>
    public enum MCHT
    {
        NOWHERE = 0,
        TITLE = 0x00010000,
        TITLEBK = TITLE,
        TITLEMONTH = 0x00010001,
        TITLEYEAR = 0x00010002,
        TITLEBTNNEXT = 0x01000000 + TITLE + 3,
        TITLEBTNPREV = 0x02000000 + TITLE + 3,

        CALENDAR = 0x00020000,
        CALENDARBK = CALENDAR,
        CALENDARDATE = 0x00020001,
        CALENDARDATENEXT = 0x01000000 + CALENDAR + 1,
        CALENDARDATEPREV = 0x02000000 + CALENDAR + 1,
        CALENDARDAY = 0x00020002,
        CALENDARWEEKNUM = 0x00020003,
        CALENDARDATEMIN = 0x00020004,
        CALENDARDATEMAX = 0x00020005,

        TODAYLINK = 0x00030000,
        CALENDARCONTROL = 0x00100000,
        NEXT = 0x01000000,
        PREV = 0x02000000
    }

    /// <summary>
    /// Most messages run upward from 0x1001. The two Unicode-format messages sit at 0x2005 and
    /// 0x2006, and the members are not declared in numeric order.
    /// </summary>
    public enum MCM
    {
        GETCURSEL = 0x1001,
        SETCURSEL = 0x1002,
        GETMAXSELCOUNT = 0x1003,
        SETMAXSELCOUNT = 0x1004,
        GETSELRANGE = 0x1005,
        SETSELRANGE = 0x1006,
        GETMONTHRANGE = 0x1007,
        SETDAYSTATE = 0x1008,
        GETMINREQRECT = 0x1009,
        SETCOLOR = 0x100a,
        GETCOLOR = 0x100b,
        SETTODAY = 0x100c,
        GETTODAY = 0x100d,
        HITTEST = 0x100e,
        SETFIRSTDAYOFWEEK = 0x100f,
        GETFIRSTDAYOFWEEK = 0x1010,
        GETRANGE = 0x1011,
        SETRANGE = 0x1012,
        GETMONTHDELTA = 0x1013,
        SETMONTHDELTA = 0x1014,
        GETMAXTODAYWIDTH = 0x1015,
        SETUNICODEFORMAT = 0x2005,
        GETUNICODEFORMAT = 0x2006,
        GETCURRENTVIEW = 0x1016,
        GETCALENDARCOUNT = 0x1017,
        GETCALENDARGRIDINFO = 0x1018,
        GETCALID = 0x101b,
        SETCALID = 0x101c,
        SIZERECTTOMIN = 0x101d,
        SETCALENDARBORDER = 0x101e,
        GETCALENDARBORDER = 0x101f,
        SETCURRENTVIEW = 0x1020
    }

    /// <summary>
    /// MAX repeats CENTURY (3), so a view value is valid when it lies between MONTH and MAX
    /// inclusive.
    /// </summary>
    public enum MCMV
    {
        MONTH = 0,
        YEAR = 1,
        DECADE = 2,
        CENTURY = 3,
        MAX = CENTURY
    }

    /// <summary>
    /// Notification codes are negative and are compared as signed ints.
    /// </summary>
    public enum MCN
    {
        SELECT = -746,
        GETDAYSTATE = -747,
        SELCHANGE = -749,
        VIEWCHANGE = -750
    }

    /// <summary>
    /// Each member is one bit. 0x0020 is not defined here.
    /// </summary>
    [Flags]
    public enum MCS
    {
        DAYSTATE = 0x0001,
        MULTISELECT = 0x0002,
        WEEKNUMBERS = 0x0004,
        NOTODAYCIRCLE = 0x0008,
        NOTODAY = 0x0010,
        NOTRAILINGDATES = 0x0040,
        SHORTDAYSOFWEEK = 0x0080,
        NOSELCHANGEONNAV = 0x0100
    }

    [Flags]
    enum MEM : uint
    {
        COMMIT = 0x00001000,
        RESERVE = 0x00002000,
        DECOMMIT = 0x00004000,
        RELEASE = 0x00008000,
        FREE = 0x00010000,
        PRIVATE = 0x00020000,
        MAPPED = 0x00040000,
        RESET = 0x00080000,
        TOP_DOWN = 0x00100000,
        AUTO_COMMIT = 0x00200000,
        FOUR_MB_PAGES = 0x80000000
    }

    /// <summary>
    /// ENABLED, UNCHECKED and UNHILITE are all 0. GRAYED and DISABLED are both 3, which equals
    /// MF.GRAYED | MF.DISABLED.
    /// </summary>
    public enum MFS : uint
    {
        ENABLED = (uint)MF.UNCHECKED,
        UNCHECKED = (uint)MF.UNCHECKED,
        UNHILITE = (uint)MF.UNCHECKED,
        GRAYED = 3,
        DISABLED = 3,
        CHECKED = (uint)MF.CHECKED,
        HILITE = 128,
        DEFAULT = (uint)MF.DEFAULT
    }

    [Flags]
    public enum MF : uint
    {
        BYCOMMAND = 0x00000000,
        REMOVE = 0x00001000,
        BYPOSITION = 0x00000400,
        ENABLED = 0x00000000,
        GRAYED = 0x00000001,
        DISABLED = 0x00000002,
        BITMAP = 0x00000004,
        CHECKED = 0x00000008,
        MENUBARBREAK = 0X00000020,
        MENUBREAK = 0X00000040,
        HILITE = 0x00000080,
        OWNERDRAW = 0x00000100,
        POPUP = 0x00000010,
        SEPARATOR = 0x00000800,
        STRING = 0x00000000,
        UNCHECKED = 0x00000000,
        UNHILITE = UNCHECKED,
        DEFAULT = 0x00001000,
        RIGHTJUSTIFY = 0x00004000
    }

    /// <summary>
    /// Shared members copy their MF values, so casting between MF and MFT keeps the same bits.
    /// RADIOCHECK and RIGHTORDER exist only here.
    /// </summary>
    public enum MFT : uint
    {
        STRING = (uint)MF.STRING,
        BITMAP = (uint)MF.BITMAP,
        MENUBARBREAK = (uint)MF.MENUBARBREAK,
        MENUBREAK = (uint)MF.MENUBREAK,
        OWNERDRAW = (uint)MF.OWNERDRAW,
        RADIOCHECK = 0x00000200,
        RIGHTJUSTIFY = (uint)MF.RIGHTJUSTIFY,
        RIGHTORDER = 0x00002000,
        SEPARATOR = (uint)MF.SEPARATOR
    }

    [Flags]
    public enum MIIM : uint
    {
        NONE = 0x00000000,
        STATE = 0x00000001,
        ID = 0x00000002,
        SUBMENU = 0x00000004,
        CHECKMARKS = 0x00000008,
        TYPE = 0x00000010,
        DATA = 0x00000020,
        STRING = 0x00000040,
        BITMAP = 0x00000080,
        FTYPE = 0x00000100
    }

    /// <summary>
    /// The type is uint because APPLYTOSUBMENUS uses the top bit. The enum has no [Flags], but
    /// every member is a distinct bit meant to be ORed.
    /// </summary>
    public enum MIM : uint
    {
        MAXHEIGHT = 0x00000001,
        BACKGROUND = 0x00000002,
        HELPID = 0x00000004,
        MENUDATA = 0x00000008,
        STYLE = 0x00000010,
        APPLYTOSUBMENUS = 0x80000000,
    }

    /// <summary>
    /// Members are listed out of order, but their values cover 0 through 5 with no gaps.
    /// </summary>
    public enum MISC
    {
        BACKGROUND = 0,
        MONTHBK = 4,
        TEXT = 1,
        TITLEBK = 2,
        TITLETEXT = 3,
        TRAILINGTEXT = 5,
    }

    [Flags]
    public enum MK
    {
        LBUTTON = 0x0001,
        RBUTTON = 0x0002,
        SHIFT = 0x0004,
        CONTROL = 0x0008,
        MBUTTON = 0x0010,
        XBUTTON1 = 0x0020,
        XBUTTON2 = 0x0040
    }

    /// <summary>
    /// The type is uint because MOUSEMODE sets bit 31.
    /// </summary>
    public enum MKF : uint
    {
        MOUSEKEYSON = 0x00000001,  // Enable MouseKeys
        AVAILABLE = 0x00000002,  // Accessibility Features: Info only - do not try to set
        HOTKEYACTIVE = 0x00000004,  // Hot key set and active
        CONFIRMHOTKEY = 0x00000008,  // Confirm on hot key active change
        HOTKEYSOUND = 0x00000010,  // Hot key enable/disable sound
        INDICATOR = 0x00000020,  // Show a continuous MouseKeys icon in the system tray
        MODIFIERS = 0x00000040,  // Use modifier keys with mouse movement/button click
        REPLACENUMBERS = 0x00000080,  // Use number keys for mouse movement

        LEFTBUTTONDOWN = 0x01000000,  // Left button is down for MouseKeys - internal
        RIGHTBUTTONDOWN = 0x02000000,  // Right button is down for MouseKeys - internal
        LEFTBUTTONSEL = 0x10000000,  // Simulated left button select
        RIGHTBUTTONSEL = 0x20000000,  // Simulated right button select
        MOUSEMODE = 0x80000000,  // MouseKeys mode (always on as of Windows 2000) - internal
    }

    public enum MNS : uint
    {
        CHECKORBMP = 0x04000000,
        NOTIFYBYPOS = 0x08000000,
        AUTODISMISS = 0x10000000,
        DRAGDROP = 0x20000000,
        MODELESS = 0x40000000,
        NOCHECK = 0x80000000
    }

    /// <summary>
    /// Members are ORed to form a modifier set, for example CONTROL | SHIFT = 0x6. NONE (0) means
    /// no modifier.
    /// </summary>
    [Flags]
    public enum MOD : uint
    {
        NONE = 0,
        ALT = 0x0001,
        CONTROL = 0x0002,
        SHIFT = 0x0004,
        WIN = 0x0008
    }

    #endregion Enum

    #region Delegate

    /// <summary>
    /// Returns a signed comparison of the two items' lParam values. Any delegate instance handed to
    /// native code must stay referenced for as long as native code can call it, or the garbage
    /// collector may reclaim it.
    /// </summary>
    public delegate int ListViewCompareCallback(IntPtr lParam1, IntPtr lParam2, IntPtr lParamSort);

    /// <summary>
    /// The hook structure is passed by ref, so the handler reads the caller's struct in place. As
    /// with every delegate handed to native code, the instance must stay referenced while the hook
    /// is installed.
    /// </summary>
    public delegate IntPtr LowLevelKeyboardProc(HC code, KBDLLHOOKTYPE wParam, ref KBDLLHOOKSTRUCT lParam);

    public delegate int MFENUMPROC(IntPtr hdc, HANDLETABLE lpht, METARECORD lpMR, int nObj, IntPtr param);

    #endregion Delegate

    /// <summary>
    /// Members are bits combined with OR, declared out of numeric order; for example
    /// LOAD_LIBRARY_SEARCH_DLL_LOAD_DIR | LOAD_LIBRARY_SEARCH_SYSTEM32 = 0x900.
    /// </summary>
    [Flags]
    public enum LoadLibraryExFlags : int
    {
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
        LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010,
        LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
        LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
        LOAD_LIBRARY_AS_DATAFILE_EXCLUSIVE = 0x00000040,
        LOAD_LIBRARY_AS_IMAGE_RESOURCE = 0x00000020,
        LOAD_LIBRARY_SEARCH_DEFAULT_DIRS = 0x00001000,
        LOAD_LIBRARY_SEARCH_DLL_LOAD_DIR = 0x00000100,
        LOAD_LIBRARY_SEARCH_SYSTEM32 = 0x00000800,
        LOAD_LIBRARY_SEARCH_USER_DIRS = 0x00000400
    }
}
