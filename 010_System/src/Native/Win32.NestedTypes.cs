/*
 * Declares the Win32 enumerations, structures and callback delegate shapes for ComboBoxEx, month
 * calendar, hot key, IP address, property sheet, status bar, task dialog and trackbar controls,
 * plus an ordered list of operating-system versions. The enum values mirror Win32 header constants
 * and serve as message IDs, masks, styles, part selectors or notification codes. The structures
 * keep native field order so they can be marshaled to and from control messages. The notification
 * structures begin with an NMHDR. Nothing here runs on its own; it only defines layouts and
 * values.
 */
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Runtime.Versioning;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Authentication;
using System.Security.Permissions;
using System.Windows.Forms;
namespace System.Native
{
    public static partial class Win32
    {
        /// <summary>
        /// Bits for COMBOBOXEXITEM.mask saying which fields are valid; combine them with OR, for
        /// example TEXT | IMAGE = 0x3. DI_SETITEM, set when answering a display-info request, asks
        /// the control to keep the supplied values rather than ask again.
        /// </summary>
        public enum CBEIF : int
        {
            TEXT = 0x1,
            IMAGE = 0x2,
            SELECTEDIMAGE = 0x4,
            OVERLAY = 0x8,
            INDENT = 0x10,
            LPARAM = 0x20,
            DI_SETITEM = 0x10000000
        }

        /// <summary>
        /// Reasons an edit ended, as stored in NMCBEENDEDIT.iWhy.
        /// </summary>
        public enum CBENF : int
        {
            KILLFOCUS = 1,
            RETURN = 2,
            ESCAPE = 3,
            DROPDOWN = 4
        }

        /// <summary>
        /// iItem and lParam are pointer-sized, so the structure's size differs between 32- and
        /// 64-bit processes. pszText is a raw pointer, so the caller owns the text buffer, and
        /// cchTextMax gives its capacity in characters.
        /// </summary>
        public struct COMBOBOXEXITEM
        {
            public UInt32 mask;
            public IntPtr iItem;
            public IntPtr pszText;
            public Int32 cchTextMax;
            public Int32 iImage;
            public Int32 iSelectedImage;
            public Int32 iOverlay;
            public Int32 iIndent;
            public IntPtr lParam;
        }

        /// <summary>
        /// With Flags, GDTR_MIN | GDTR_MAX = 0x3 reports that both ends of a range are set.
        /// </summary>
        [Flags]
        public enum GDTR : int
        {
            GDTR_MAX = 0x2,
            GDTR_MIN = 0x1
        }

        /// <summary>
        /// Selects whether a month-range query counts only fully visible months or also partly
        /// shown ones.
        /// </summary>
        public enum GMR : int
        {
            VISIBLE = 0,
            DAYSTATE = 1
        }

        /// <summary>
        /// Each combination is its own bit, so several can be ORed into one set; for example, SC |
        /// CA = 0x50.
        /// </summary>
        public enum HKCOMB : int
        {
            NONE = 0x1,
            S = 0x2,
            C = 0x4,
            A = 0x8,
            SC = 0x10,
            SA = 0x20,
            CA = 0x40,
            SCA = 0x80
        }

        /// <summary>
        /// Modifier bits that combine with OR, for example SHIFT | ALT = 0x5.
        /// </summary>
        public enum HOTKEYF : int
        {
            SHIFT = 0x1,
            CONTROL = 0x2,
            ALT = 0x4,
            EXT = 0x8
        }

        /// <summary>
        /// Property sheet results asking the caller to restart Windows or reboot the system.
        /// </summary>
        public enum ID : int
        {
            PSRESTARTWINDOWS = 0x2,
            PSREBOOTSYSTEM = 0x3
        }

        private delegate bool IMCENUMPROC(Int32 HIMC, IntPtr lParam);

        /// <summary>
        /// Bits for MCGRIDINFO.dwFlags choosing which of the date, rectangle and name fields the
        /// control fills.
        /// </summary>
        public enum MCGIF : int
        {
            DATE = 0x1,
            RECT = 0x2,
            NAME = 0x4
        }

        /// <summary>
        /// Values for MCGRIDINFO.dwPart naming the grid part being queried; the row and cell parts
        /// also read iRow and iCol.
        /// </summary>
        public enum MCGIP : int
        {
            CALENDARCONTROL = 0,
            NEXT = 1,
            PREV = 2,
            FOOTER = 3,
            CALENDAR = 4,
            CALENDARHEADER = 5,
            CALENDARBODY = 6,
            CALENDARROW = 7,
            CALENDARCELL = 8
        }

        /// <summary>
        /// cbSize must hold the marshaled size of this structure before it is sent, and dwPart and
        /// dwFlags select what gets filled in.
        /// </summary>
        public struct MCGRIDINFO
        {
            public UInt32 cbSize;
            public Int32 dwPart;
            public Int32 dwFlags;
            public Int32 iCalendar;
            public Int32 iRow;
            public Int32 iCol;
            public bool bSelected;
            public SYSTEMTIME stStart;
            public SYSTEMTIME stEnd;
            public RECT rc;

            public string pszName;

            /// <summary>
            /// Capacity of the name buffer in characters.
            /// </summary>
            public Int32 cchName;
        }

        /// <summary>
        /// szText is an inline array of exactly 260 chars, so the marshaler copies the whole fixed
        /// block and the text ends at the first NUL.
        /// </summary>
        public struct NMCBEDRAGBEGIN
        {
            public NMHDR hdr;
            public Int32 iItemid;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
            public char[] szText;
        }

        /// <summary>
        /// iWhy holds one of the CBENF reasons, fChanged tells whether the edit text changed, and
        /// iNewSelection is the chosen item index.
        /// </summary>
        public struct NMCBEENDEDIT
        {
            public NMHDR hdr;
            public bool fChanged;
            public Int32 iNewSelection;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
            public char[] szText;
            public Int32 iWhy;
        }

        /// <summary>
        /// Because NMHDR comes first, the same lParam can be read as NMHDR to check the code before
        /// the whole structure is read.
        /// </summary>
        public struct NMCOMBOBOXEX
        {
            public NMHDR hdr;
            public COMBOBOXEXITEM ceItem;
        }

        /// <summary>
        /// iField is the zero-based field of the address that changed, and iValue is its new value.
        /// </summary>
        public struct NMIPADDRESS
        {
            public NMHDR hdr;
            public Int32 iField;
            public Int32 iValue;
        }

        /// <summary>
        /// Values are only numerically ordered: every desktop entry lies above DESKTOP_START
        /// (65535), starting at WIN_95 = 65536 = 0x10000, while the early and mobile entries stay
        /// below it. A test such as value &gt;= WIN_7 therefore matches WIN_7 (65560) and every
        /// entry listed after it, such as WIN_10 (65569).
        /// </summary>
        internal enum OS_VERSION : int
        {
            UNKNOWN = 0,
            WIN_1_0 = 1,
            WIN_1_02 = 2,
            WIN_1_03 = 3,
            WIN_1_04 = 4,
            WIN_2_03 = 5,
            WIN_2_10 = 6,
            WIN_2_11 = 7,
            WIN_3_0 = 8,
            WIN_3_1 = 9,
            WIN_NT_3_1 = 10,
            WIN_FOR_WORKGROUPS_3_11 = 11,
            WIN_3_2 = 12,
            WIN_NT_3_5 = 13,
            WIN_NT_3_51 = 14,
            WIN_MOBILE_2003 = 15,
            WIN_MOBILE_2003_SE = 16,
            WIN_MOBILE_5_0 = 17,
            WIN_MOBILE6 = 18,
            WIN_MOBILE61 = 19,
            WIN_MOBILE614 = 20,
            WIN_MOBILE65 = 21,
            WIN_MOBILE653 = 22,
            DESKTOP_START = 65535,
            WIN_95 = 65536,
            WIN_95_SR1 = 65537,
            WIN_95_SR2 = 65538,
            WIN_NT_4 = 65539,
            WIN_95_SR21 = 65540,
            WIN_95_SR25 = 65541,
            WIN_98 = 65542,
            WIN_98_SE = 65543,
            WIN_2000 = 65544,
            WIN_ME = 65545,
            WIN_XP = 65546,
            WIN_XP_SP1 = 65547,
            WIN_XP_SP2 = 65548,
            WIN_XP_SP3 = 65549,
            WIN_SERVER_2003 = 65550,
            WIN_SERVER_2003_SP1 = 65551,
            WIN_SERVER_2003_SP2 = 65552,
            WIN_SERVER_2003_R2 = 65553,
            WIN_VISTA = 65554,
            WIN_VISTA_SP1 = 65555,
            WIN_VISTA_SP2 = 65556,
            WIN_SERVER_2008 = 65557,
            WIN_SERVER_2008_R2 = 65558,
            WIN_SERVER_2008_R2_SP1 = 65559,
            WIN_7 = 65560,
            WIN_7_SP1 = 65561,
            WIN_HOME_SERVER_2011 = 65562,
            WIN_SERVER_2012 = 65563,
            WIN_SERVER2012_R2 = 65564,
            WIN_8 = 65565,
            WIN_PHONE8 = 65566,
            WIN_8_1 = 65567,
            WIN_8_1_U1 = 65568,
            WIN_10 = 65569,
            WIN_10_NOV_UPDATE = 65570,
            WIN_10_ANNIVERSARY_UPDATE = 65571,
            WIN_10_CREATORS_UPDATE = 65572,
            WIN_10_FALL_CREATORS_UPDATE = 65573,
            WIN_10_APR_2018_UPDATE = 65574,
            WIN_10_OCT_2018_UPDATE = 65575,
            WIN_10_TBD_UPDATE = 65576,
            WIN_SERVER_2016 = 65577,
            WIN_SERVER_2016_SACR_1 = 65578,
            WIN_SERVER_2016_SACR_2 = 65579,
            WIN_SERVER_2019 = 65580
        }

        private delegate int REGISTERWORDENUMPROC(string lpszReading, int value, string lpszString, IntPtr arg2);

        public static class StatusBar
        {
            /// <summary>
            /// Most message IDs are WM_USER (0x400) plus an offset, for example SETTEXT = 0x40B and
            /// GETTEXT = 0x40D. The Unicode-format and background-color messages use the
            /// common-control base 0x2000, so SETBKCOLOR = 0x2001.
            /// </summary>
            public enum SB : int
            {
                SETTEXT = 0x400 + 11,
                GETTEXT = 0x400 + 13,
                GETTEXTLENGTH = 0x400 + 12,
                SETPARTS = 0x400 + 4,
                GETPARTS = 0x400 + 6,
                GETBORDERS = 0x400 + 7,
                SETMINHEIGHT = 0x400 + 8,
                SIMPLE = 0x400 + 9,
                GETRECT = 0x400 + 10,
                ISSIMPLE = 0x400 + 14,
                SETICON = 0x400 + 15,
                SETTIPTEXT = 0x400 + 17,
                GETTIPTEXT = 0x400 + 19,
                GETICON = 0x400 + 20,
                SETUNICODEFORMAT = 0x2000 + 5,
                GETUNICODEFORMAT = 0x2000 + 6,
                SETBKCOLOR = 0x2000 + 1,
                /// <summary>
                /// SIMPLEID is not a message but the part index that targets the single pane shown
                /// in simple mode.
                /// </summary>
                SIMPLEID = 0xFF
            }
        }

        /// <summary>
        /// msg carries a TDN code, and lpRefData returns the reference value given when the dialog
        /// was created.
        /// </summary>
        private delegate IntPtr TASKDIALOGCALLBACK(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam, IntPtr lpRefData);

        /// <summary>
        /// pszButtonText is a raw pointer, so the string it points to must stay allocated while the
        /// dialog is shown.
        /// </summary>
        public struct TASKDIALOG_BUTTON
        {
            public int nButtonID;
            public IntPtr pszButtonText;
        }

        /// <summary>
        /// Selects which text element an update message targets.
        /// </summary>
        public enum TASKDIALOG_ELEMENTS : int
        {
            TDE_CONTENT = 0,
            TDE_EXPANDED_INFORMATION = 1,
            TDE_FOOTER = 2,
            TDE_MAIN_INSTRUCTION = 3
        }

        /// <summary>
        /// Each flag is a distinct bit combined with OR, for example TDF_ENABLE_HYPERLINKS |
        /// TDF_ALLOW_DIALOG_CANCELLATION = 0x9. TDF_SIZE_TO_CONTENT sits at 0x1000000, well above
        /// the run of bits ending at 0x10000.
        /// </summary>
        public enum TASKDIALOG_FLAGS : int
        {
            TDF_ENABLE_HYPERLINKS = 0x1,
            TDF_USE_HICON_MAIN = 0x2,
            TDF_USE_HICON_FOOTER = 0x4,
            TDF_ALLOW_DIALOG_CANCELLATION = 0x8,
            TDF_USE_COMMAND_LINKS = 0x10,
            TDF_USE_COMMAND_LINKS_NO_ICON = 0x20,
            TDF_EXPAND_FOOTER_AREA = 0x40,
            TDF_EXPANDED_BY_DEFAULT = 0x80,
            TDF_VERIFICATION_FLAG_CHECKED = 0x100,
            TDF_SHOW_PROGRESS_BAR = 0x200,
            TDF_SHOW_MARQUEE_PROGRESS_BAR = 0x400,
            TDF_CALLBACK_TIMER = 0x800,
            TDF_POSITION_RELATIVE_TO_WINDOW = 0x1000,
            TDF_RTL_LAYOUT = 0x2000,
            TDF_NO_DEFAULT_RADIO_BUTTON = 0x4000,
            TDF_CAN_BE_MINIMIZED = 0x8000,
            TDF_NO_SET_FOREGROUND = 0x10000,
            TDF_SIZE_TO_CONTENT = 0x1000000
        }

        /// <summary>
        /// Selects whether an icon update applies to the main icon or the footer icon.
        /// </summary>
        public enum TASKDIALOG_ICON_ELEMENTS : int
        {
            TDIE_ICON_MAIN = 0,
            TDIE_ICON_FOOTER = 1
        }

        /// <summary>
        /// Identifies which trackbar part a custom-draw notification is about: tick marks, thumb or
        /// channel.
        /// </summary>
        public enum TBCD : int
        {
            TICS = 0x1,
            THUMB = 0x2,
            CHANNEL = 0x3
        }

        /// <summary>
        /// HORZ, BOTTOM and RIGHT are 0, so they are the defaults and a bit test cannot detect
        /// them. TOP and LEFT share 0x4, whose meaning depends on VERT: VERT | LEFT = 0x6 puts
        /// ticks on the left of a vertical bar, while 0x4 alone puts them on top of a horizontal
        /// one. BOTH (0x8) puts ticks on both sides.
        /// </summary>
        public enum TBS : int
        {
            AUTOTICKS = 0x1,
            VERT = 0x2,
            HORZ = 0x0,
            TOP = 0x4,
            BOTTOM = 0x0,
            LEFT = 0x4,
            RIGHT = 0x0,
            BOTH = 0x8,
            NOTICKS = 0x10,
            ENABLESELRANGE = 0x20,
            FIXEDLENGTH = 0x40,
            NOTHUMB = 0x80,
            TOOLTIPS = 0x100,
            REVERSED = 0x200,
            DOWNISLEFT = 0x400,
            NOTIFYBEFOREMOVE = 0x800,
            TRANSPARENTBKGND = 0x1000
        }

        /// <summary>
        /// The side on which the trackbar's tooltip appears.
        /// </summary>
        public enum TBTS : int
        {
            TOP = 0,
            LEFT = 1,
            BOTTOM = 2,
            RIGHT = 3
        }

        /// <summary>
        /// Notification codes passed as msg to TASKDIALOGCALLBACK; BUTTON_CLICKED and
        /// RADIO_BUTTON_CLICKED carry the button ID in wParam.
        /// </summary>
        public enum TDN : int
        {
            CREATED = 0,
            NAVIGATED = 1,
            BUTTON_CLICKED = 2,
            HYPERLINK_CLICKED = 3,
            TIMER = 4,
            DESTROYED = 5,
            RADIO_BUTTON_CLICKED = 6,
            DIALOG_CONSTRUCTED = 7,
            VERIFICATION_CLICKED = 8,
            HELP = 9,
            EXPANDO_BUTTON_CLICKED = 10
        }

        /// <summary>
        /// Sent before the thumb moves when the NOTIFYBEFOREMOVE style is set; dwPos is the
        /// proposed position and nReason is one of the Trackbar.TB codes.
        /// </summary>
        public struct TRBTHUMBPOSCHANGING
        {
            public NMHDR hdr;
            public Int32 dwPos;
            public Int32 nReason;
        }

        public static class Trackbar
        {
            /// <summary>
            /// Scroll codes carried in the low word of wParam of WM_HSCROLL or WM_VSCROLL from a
            /// trackbar, and in TRBTHUMBPOSCHANGING.nReason. THUMBTRACK repeats while dragging, and
            /// ENDTRACK follows the end of a move.
            /// </summary>
            public enum TB : int
            {
                LINEUP = 0,
                LINEDOWN = 1,
                PAGEUP = 2,
                PAGEDOWN = 3,
                THUMBPOSITION = 4,
                THUMBTRACK = 5,
                TOP = 6,
                BOTTOM = 7,
                ENDTRACK = 8
            }
        }
    }
}
