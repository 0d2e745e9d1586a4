/*
 * Declares managed mirrors of Win32 structures, constants and hook callback signatures so they can
 * be passed to and from native code through P/Invoke. No methods or state are shared; each struct
 * is a plain layout in which field order and field widths must match the native definition,
 * because C# structs default to sequential layout and the marshaler copies fields in declaration
 * order. Many notification structs begin with an NMHDR field, so a notification pointer can be
 * read first as NMHDR and then as the specific struct.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace System.Native
{
    /// <summary>
    /// Passed by reference to a MouseProc callback, so reordering or resizing any field would
    /// misread the native data.
    /// </summary>
    public struct MOUSEHOOKSTRUCT
    {
        /// <summary>
        /// Contains the x- and y-coordinates of the cursor, in screen coordinates.
        /// </summary>
        public POINT pt;
        /// <summary>
        /// Handle to the window that will receive the mouse message corresponding to wParam.
        /// </summary>
        public IntPtr hWnd;
        /// <summary>
        /// Specifies where the cursor is.
        /// </summary>
        public uint HitTestCode;
        /// <summary>
        /// Specifies extra information associated with the message.
        /// </summary>
        public UIntPtr dwExtraInfo;
    }

    ///<summary>Contains MouseKeys accessibility option settings.</summary>
    public struct MOUSEKEYS
    {
        /// <summary>
        /// By Win32 convention this is set to the marshaled size, such as
        /// Marshal.SizeOf(typeof(MOUSEKEYS)), before the struct is handed to native code.
        /// </summary>
        public int cbSize;
        public MKF dwFlags;
        public int iMaxSpeed;
        public int iTimeToMaxSpeed;
        public int iCtrlSpeed;
        /// <summary>
        /// These private fields exist only to keep the struct's size and layout equal to the native
        /// one; removing them shrinks the marshaled size by 8 bytes.
        /// </summary>
        private int dwReserved1;
        private int dwReserved2;
    }

    public struct MPEG2VIDEOINFO
    {
        public VIDEOINFOHEADER2 hdr;
        public int dwStartTimeCode;
        public int cbSequenceHeader;
        public int dwProfile;
        public int dwLevel;
        public int dwFlags;
        /// <summary>
        /// The marshaler copies exactly one int inline here, while cbSequenceHeader holds the
        /// header's byte length, so bytes past the first four must be read from native memory after
        /// this field.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public int[] dwSequenceHeader;
    }

    /// <summary>
    /// Each value is a distinct bit, so states combine with OR; for example CTS_ON | DSR_ON is
    /// 0x30.
    /// </summary>
    [Flags]
    public enum MS
    {
        CTS_ON = 0x0010,
        DSR_ON = 0x0020,
        RING_ON = 0x0040,
        RLSD_ON = 0x0080
    }

    /// <summary>
    /// Apart from NONE, each value is a single bit meant to be OR-ed, so WAITALL | ALERTABLE yields
    /// 3, which has no named member.
    /// </summary>
    public enum MWMO
    {
        NONE = 0x00000000,
        WAITALL = 0x00000001,
        ALERTABLE = 0x00000002,
        INPUTAVAILABLE = 0x00000004
    }

    /// <summary>
    /// Serializable and an explicit sequential layout are set here, while the other structs rely on
    /// the default sequential layout.
    /// </summary>
    [Serializable, StructLayout(LayoutKind.Sequential)]
    public struct MSOCRINFOSTRUCT
    {
        public int cbSize;
        public int uIdleTimeInterval;
        public int grfcrf;
        public int grfcadvf;
    }

    /// <summary>
    /// The uint base type keeps the 32-bit width and allows the high value 32769 without going
    /// negative.
    /// </summary>
    public enum MSGF : uint
    {
        MSGF_DIALOGBOX = 0,
        MSGF_MENU = 2,
        MSGF_SCROLLBAR = 5,
        MSGF_DDEMGR = 32769
    }

    /// <summary>
    /// A delegate instance handed to native code as a hook must stay referenced from managed code
    /// for as long as the hook is installed, or the garbage collector may free it while native code
    /// still calls it.
    /// </summary>
    public delegate IntPtr MessageProc(MSGF code, IntPtr wParam, ref Message lParam);

    /// <summary>
    /// wParam carries the mouse message identifier and lParam is marshaled by reference, so the
    /// callback reads the native MOUSEHOOKSTRUCT directly.
    /// </summary>
    public delegate IntPtr MouseProc(HC nCode, int wParam, ref MOUSEHOOKSTRUCT lParam);

    /// <summary>
    /// A plain managed enum numbered 0, 1, 2 by declaration order; its values are not native
    /// constants.
    /// </summary>
    public enum MemoryAllocationType
    {
        Global,
        Local,
        CoMemTask
    }

    public struct NEWTEXTMETRICEX
    {
        public NEWTEXTMETRIC ntmTm;
        public FONTSIGNATURE ntmFontSig;
    }
    /// <summary>
    /// Style bits combine with OR; a bold italic face is Bold | Italic, which is 0x21.
    /// </summary>
    [FlagsAttribute]
    public enum NEWTEXTMETRIC_Flags
    {
        Italic = 0x1,
        Underscore = 0x2,
        Negative = 0x4,
        Outline = 0x8,
        Strikeout = 0x10,
        Bold = 0x20
    }
    public enum NF
    {
        QUERY = 3,
        REQUERY = 4
    }
    public enum NI
    {
        OPENCANDIDATE = 16,
        CLOSECANDIDATE = 17,
        SELECTCANDIDATESTR = 18,
        CHANGECANDIDATELIST = 19,
        FINALIZECONVERSIONRESULT = 20,
        COMPOSITIONSTR = 21,
        SETCANDIDATE_PAGESTART = 22,
        SETCANDIDATE_PAGESIZE = 23,
        IMEMENUSELECTED = 24
    }

    /// <summary>
    /// Bits 0x10 and 0x20 have no member, so a combined value can contain bits that name no flag.
    /// </summary>
    [FlagsAttribute]
    public enum NID
    {
        INTEGRATED_TOUCH = 0x1,
        EXTERNAL_TOUCH = 0x2,
        INTEGRATED_PEN = 0x4,
        EXTERNAL_PEN = 0x8,
        MULTI_INPUT = 0x40,
        READY = 0x80
    }

    public struct NMBCDROPDOWN
    {
        public NMHDR hdr;
        public RECT rcButton;
    }

    public struct NMBCHOTITEM
    {
        public NMHDR hdr;
        public uint dwFlags;
    }

    /// <summary>
    /// The field named nmcd holds the common NMHDR header, not a nested custom-draw struct.
    /// </summary>
    public struct NMCUSTOMDRAW
    {
        public NMHDR nmcd;
        public CDDS dwDrawStage;
        public IntPtr hdc;
        public RECT rc;
        public IntPtr dwItemSpec;
        public CDIS uItemState;
        public IntPtr lItemlParam;
    }

    public struct NMDATETIMECHANGE
    {
        public NMHDR nmhdr;
        public GDT dwFlags;
        public SYSTEMTIME st;
    }

    public struct NMDAYSTATE
    {
        public NMHDR nmhdr;
        public SYSTEMTIME stStart;
        public int cDayState;
        public IntPtr prgDayState;
    }

    /// <summary>
    /// Common header at the start of each notification struct; idFrom is IntPtr so its width
    /// follows the process's pointer size, and code is a signed int so negative notification codes
    /// fit.
    /// </summary>
    public struct NMHDR
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public int code;
    }

    public struct NMHEADER
    {
        public NMHDR nmhdr;
        public int iItem;
        public int iButton;
        public IntPtr pItem;
    }

    public struct NMLINK
    {
        public NMHDR hdr;
        public LITEM item;
    }

    public struct NMLVFINDITEM
    {
        public NMHDR hdr;
        public int iStart;
        public LVFINDINFO lvfi;
    }

    public struct NMLVKEYDOWN
    {
        public NMHDR hdr;
        public short wVKey;
        public uint flags;
    }

    public struct NMLVODSTATECHANGE
    {
        public NMHDR hdr;
        public int iFrom;
        public int iTo;
        public LVIS uNewState;
        public LVIS uOldState;
    }

    public struct NMPGCALCSIZE
    {
        public NMHDR hdr;
        public int dwFlag;
        public int iWidth;
        public int iHeight;
    }

    public struct NMPGHOTITEM
    {
        public NMHDR hdr;
        public int idOld;
        public int idNew;
        public int dwFlags;
    }

    public struct NMPGSCROLL
    {
        public NMHDR hdr;
        public short fwKeys;
        public RECT rcParent;
        public int iDir;
        public int iXpos;
        public int iYpos;
        public int iScroll;
    }

    public struct NMRBAUTOSIZE
    {
        public NMHDR hdr;
        /// <summary>
        /// A bool field in a marshaled struct defaults to a 4-byte Win32 BOOL, which keeps the
        /// rectangles that follow at their native offsets.
        /// </summary>
        public bool fChanged;
        public RECT rcTarget;
        public RECT rcActual;
    }

    public struct NMREBAR
    {
        public NMHDR hdr;
        public RBNM dwMask;
        public uint uBand;
        public uint fStyle;
        public uint wID;
        public IntPtr lParam;
    }

    public struct NMREBARAUTOBREAK
    {
        public NMHDR hdr;
        public uint uBand;
        public uint wID;
        public IntPtr lParam;
        public uint uMsg;
        public uint fStyleCurrent;
        public bool fAutoBreak;
    }

    public struct NMREBARCHEVRON
    {
        public NMHDR hdr;
        public uint uBand;
        public uint wID;
        public IntPtr lParam;
        public RECT rc;
        public IntPtr lParamNM;
    }

    public struct NMREBARCHILDSIZE
    {
        public NMHDR hdr;
        public uint uBand;
        public uint wID;
        public RECT rcChild;
        public RECT rcBand;
    }

    public struct NMREBARSPLITTER
    {
        public NMHDR hdr;
        public RECT rcSizing;
    }

    public struct NMSELCHANGE
    {
        public NMHDR nmhdr;
        public SYSTEMTIME stSelStart;
        public SYSTEMTIME stSelEnd;
    }

    public struct NMTREEVIEWW
    {
        public NMHDR hdr;
        public uint action;
        public TVITEM itemOld;
        public TVITEM itemNew;
        public POINT ptDrag;
    }

    public struct NMTTDISPINFO
    {
        public NMHDR hdr;
        public IntPtr lpszText;
        /// <summary>
        /// Marshaled as an inline buffer of 80 characters; because no CharSet is set, it uses the
        /// default Ansi width, one byte per character.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szText;
        public IntPtr hinst;
        public uint uFlags;
        public IntPtr lParam;
    }

    public struct NMTVGETINFOTIP
    {
        public NMHDR hdr;
        /// <summary>
        /// A string field here is marshaled as a pointer to text rather than an inline buffer, and
        /// cchTextMax gives the buffer's capacity in characters.
        /// </summary>
        public string pszText;
        public int cchTextMax;
        public IntPtr hItem;
        public IntPtr lParam;
    }

    public struct NMTVSTATEIMAGECHANGING
    {
        public NMHDR hdr;
        public IntPtr hti;
        public int iOldStateImageIndex;
        public int iNewStateImageIndex;
    }

    public struct NMVIEWCHANGE
    {
        public NMHDR nmhdr;
        public MCMV dwOldView;
        public MCMV dwNewView;
    }
    /// <summary>
    /// The native size includes iPaddedBorderWidth, so cbSize computed from this struct covers that
    /// last field.
    /// </summary>
    public struct NONCLIENTMETRICS
    {
        public int cbSize;
        public int iBorderWidth;
        public int iScrollWidth;
        public int iScrollHeight;
        public int iCaptionWidth;
        public int iCaptionHeight;
        /// <summary>
        /// Each LOGFONT is embedded inline by value, so its full size adds to the offsets of every
        /// later field.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public LOGFONT lfCaptionFont;
        public int iSmCaptionWidth;
        public int iSmCaptionHeight;
        [MarshalAs(UnmanagedType.Struct)]
        public LOGFONT lfSmCaptionFont;
        public int iMenuWidth;
        public int iMenuHeight;
        [MarshalAs(UnmanagedType.Struct)]
        public LOGFONT lfMenuFont;
        [MarshalAs(UnmanagedType.Struct)]
        public LOGFONT lfStatusFont;
        [MarshalAs(UnmanagedType.Struct)]
        public LOGFONT lfMessageFont;
        public int iPaddedBorderWidth;
    }

    /// <summary>
    /// Declared without an access modifier, so it is internal, unlike the public types above; its
    /// values are sparse, and gaps such as 4 or 7 to 9 have no member.
    /// </summary>
    enum NS
    {
        ALL = 0,
        SAP = 1,
        NDS = 2,
        PEER_BROWSE = 3,
        SLP = 5,
        DHCP = 6,
        TCPIP_LOCAL = 10,
        TCPIP_HOSTS = 11,
        DNS = 12,
        NETBT = 13,
        WINS = 14,
        NLA = 15,
        BTH = 16,
        NBP = 20,
        MS = 30,
        STDA = 31,
        NTDS = 32,
        X500 = 40,
        NIS = 41,
        NISPLUS = 42,
        WRQ = 50,
        NETDES = 60
    }
}
