/*
 * Declares managed mirrors of Windows structures and constant sets for platform invoke. The
 * structs use sequential layout so that each field lands at its native offset. ByValTStr strings
 * are inline fixed-length character arrays whose width follows the struct's CharSet. POINT and
 * SYSTEMTIME add conversions to and from Point and DateTime, so managed values can go straight
 * into native calls. The enums give typed names to flag bits, indexes and message numbers, with
 * underlying types sized to the native parameters.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>windef.h POINT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;

        public POINT(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Point and POINT both hold two ints, so both directions convert implicitly without loss.
        /// A Size needs an explicit cast, and its Width and Height become X and Y.
        /// </summary>
        public static implicit operator POINT(Point value) { return new POINT(value.X, value.Y); }
        public static explicit operator POINT(Size value) { return new POINT(value.Width, value.Height); }
        public static implicit operator Point(POINT value) { return new Point(value.X, value.Y); }

        /// <summary>
        /// Doubled braces are literal braces in string.Format, so the point (3, 4) prints as
        /// {X=3,Y=4}.
        /// </summary>
        public override string ToString() { return string.Format("{{X={0},Y={1}}}", X, Y); }
    }

    /// <summary>minwinbase.h SYSTEMTIME.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEMTIME
    {
        public short Year;
        public short Month;
        public short DayOfWeek;
        public short Day;
        public short Hour;
        public short Minute;
        public short Second;
        public short Milliseconds;

        /// <summary>
        /// Each DateTime part is narrowed to short, which holds every value DateTime allows (years
        /// 1 to 9999). DayOfWeek keeps the .NET numbering with Sunday as 0. The DateTime's Kind is
        /// not carried over.
        /// </summary>
        public static explicit operator SYSTEMTIME(DateTime value)
        {
            return new SYSTEMTIME { Year = (short)value.Year, Month = (short)value.Month, DayOfWeek = (short)value.DayOfWeek, Day = (short)value.Day,
                Hour = (short)value.Hour, Minute = (short)value.Minute, Second = (short)value.Second, Milliseconds = (short)value.Millisecond };
        }

        /// <summary>
        /// The result's Kind is Unspecified. Call ToDateTime directly to state local or UTC
        /// instead.
        /// </summary>
        public static explicit operator DateTime(SYSTEMTIME value) { return value.ToDateTime(DateTimeKind.Unspecified); }

        /// <summary>
        /// DayOfWeek is ignored here. Fields outside DateTime's ranges make the constructor throw
        /// ArgumentOutOfRangeException; a default SYSTEMTIME, with Year 0 and Month 0, is one such
        /// case.
        /// </summary>
        public DateTime ToDateTime(DateTimeKind kind) { return new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds, kind); }
    }

    /// <summary>wingdi.h LOGFONT.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct LOGFONT
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        /// <summary>
        /// With CharSet.Auto, the face name is 32 characters of platform width held inline, and
        /// that count includes the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }

    /// <summary>minwinbase.h SECURITY_ATTRIBUTES. Length must be set to the marshalled size.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SECURITY_ATTRIBUTES
    {
        /// <summary>
        /// Fill this with Marshal.SizeOf(typeof(SECURITY_ATTRIBUTES)). In a 64-bit process that is
        /// 24 bytes: int 4, padding 4, pointer 8, bool 4, padding 4. In a 32-bit process it is 12.
        /// </summary>
        public int Length;
        public IntPtr SecurityDescriptor;
        /// <summary>
        /// UnmanagedType.Bool marshals the flag as a 4-byte integer, 0 for false and nonzero for
        /// true.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool InheritHandle;
    }

    /// <summary>wingdi.h DEVMODE (printer and display settings).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DEVMODE
    {
        /// <summary>
        /// CharSet.Auto makes DeviceName and FormName 32 platform-width characters each, so the
        /// offset of every later field depends on that width.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        public short SpecVersion;
        public short DriverVersion;
        /// <summary>
        /// Size gives the native side the byte count of the fixed part. DriverExtra counts
        /// driver-private bytes that follow it, and this struct does not hold those bytes.
        /// </summary>
        public short Size;
        public short DriverExtra;
        public DM_Fields Fields;
        public DMORIENT Orientation;
        public short PaperSize;
        public short PaperLength;
        public short PaperWidth;
        public short Scale;
        public short Copies;
        public short DefaultSource;
        public short PrintQuality;
        public short Color;
        public short Duplex;
        public short YResolution;
        public short TTOption;
        public short Collate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string FormName;
        public short LogPixels;
        public int BitsPerPel;
        public int PelsWidth;
        public int PelsHeight;
        public int DisplayFlags;
        public int DisplayFrequency;
        public int ICMMethod;
        public int ICMIntent;
        public int MediaType;
        public int DitherType;
        /// <summary>
        /// The two private reserved fields keep PanningWidth and PanningHeight at their native
        /// offsets. Removing them would shift both.
        /// </summary>
        private int Reserved1;
        private int Reserved2;
        public int PanningWidth;
        public int PanningHeight;
    }

    /// <summary>CreateFile flags and attributes.</summary>
    [Flags]
    public enum FILE_FLAGS_AND_ATTRIBUTES : uint
    {
        NONE = 0x00000000,
        DEVICE = 0x00000040,
        NORMAL = 0x00000080,
        SEQUENTIAL_SCAN = 0x08000000,
        /// <summary>
        /// These aliases carry the same values as NORMAL and SEQUENTIAL_SCAN, so either name gives
        /// the same bits.
        /// </summary>
        FILE_ATTRIBUTE_NORMAL = NORMAL,
        FILE_FLAG_SEQUENTIAL_SCAN = SEQUENTIAL_SCAN,
    }

    /// <summary>CreateFile access rights.</summary>
    [Flags]
    public enum FILE_DESIRED_ACCESS : uint
    {
        None = 0x00000000,
        Read = 0x80000000,
        Write = 0x40000000,
        /// <summary>
        /// ReadWrite is 0xC0000000, both generic access bits together.
        /// </summary>
        ReadWrite = Read | Write,
        GENERIC_READ = Read,
        GENERIC_WRITE = Write,
    }

    /// <summary>CreateFile share modes.</summary>
    [Flags]
    public enum FILE_SHARE : uint
    {
        NONE = 0x00000000,
        READ = 0x00000001,
        WRITE = 0x00000002,
        DELETE = 0x00000004,
        /// <summary>
        /// READ_WRITE is 0x3. DELETE is not part of it and must be ORed in separately.
        /// </summary>
        READ_WRITE = READ | WRITE,
        FILE_SHARE_READ = READ,
    }

    /// <summary>CreateFile creation dispositions.</summary>
    public enum FILE_CREATE_DISPOSITION : uint
    {
        /// <summary>
        /// This enum has no [Flags] because these are single choices from 1 to 5, and ORing them
        /// yields another member. For example, CREATE_NEW | CREATE_ALWAYS gives 3, which is
        /// OPEN_EXISTING.
        /// </summary>
        CREATE_NEW = 1,
        CREATE_ALWAYS = 2,
        OPEN_EXISTING = 3,
        OPEN_ALWAYS = 4,
        TRUNCATE_EXISTING = 5,
    }

    /// <summary>GlobalAlloc flags.</summary>
    [Flags]
    public enum GMEM : uint
    {
        /// <summary>
        /// FIXED is zero, so HasFlag(GMEM.FIXED) is true for any value.
        /// </summary>
        FIXED = 0x0000,
    }

    /// <summary>Standard access rights (winnt.h).</summary>
    [Flags]
    public enum RIGHTS : uint
    {
        STANDARD_READ = 0x00020000,
        STANDARD_REQUIRED = 0x000F0000,
        SYNCHRONIZE = 0x00100000,
    }

    /// <summary>SetWindowPos insert-after handles.</summary>
    public enum HWND : int
    {
        /// <summary>
        /// NULL, TOP and Top all share 0, so Enum.ToString on 0 may print any one of them. Compare
        /// by value, not by name.
        /// </summary>
        NULL = 0,
        TOP = 0,
        Top = 0,
        Bottom = 1,
    }

    /// <summary>Window styles (winuser.h WS_*).</summary>
    [Flags]
    public enum WS : uint
    {
        /// <summary>
        /// The uint base lets POPUP use the top bit 0x80000000 without a negative literal.
        /// </summary>
        NONE = 0x00000000,
        TABSTOP = 0x00010000,
        SIZEBOX = 0x00040000,
        DLGFRAME = 0x00400000,
        BORDER = 0x00800000,
        CLIPSIBLINGS = 0x04000000,
        DISABLED = 0x08000000,
        VISIBLE = 0x10000000,
        CHILD = 0x40000000,
        POPUP = 0x80000000,
    }

    /// <summary>Extended window styles (winuser.h WS_EX_*).</summary>
    [Flags]
    public enum WS_EX : uint
    {
        NONE = 0x00000000,
        /// <summary>
        /// LEFT equals NONE, so it adds no bit when ORed into a style.
        /// </summary>
        LEFT = 0x00000000,
        TOPMOST = 0x00000008,
        TRANSPARENT = 0x00000020,
        CLIENTEDGE = 0x00000200,
        CONTROLPARENT = 0x00010000,
        LAYERED = 0x00080000,
        LAYOUTRTL = 0x00400000,
        NOACTIVATE = 0x08000000,
    }

    /// <summary>GetWindowLong indexes.</summary>
    public enum GWL : int
    {
        /// <summary>
        /// Negative indexes select system-defined window data rather than bytes in a window's extra
        /// memory.
        /// </summary>
        WNDPROC = -4,
        HWNDPARENT = -8,
        STYLE = -16,
        EXSTYLE = -20,
    }

    /// <summary>GetClassLong indexes.</summary>
    public enum GCL : int
    {
        STYLE = -26,
    }

    /// <summary>Window class styles.</summary>
    [Flags]
    public enum CS : uint
    {
        DROPSHADOW = 0x00020000,
    }

    /// <summary>Hook codes passed to hook procedures (HC_*).</summary>
    public enum HC : int
    {
    }

    /// <summary>ShowWindow commands.</summary>
    public enum SW : int
    {
        HIDE = 0,
        SHOWNOACTIVATE = 4,
    }

    /// <summary>GetWindow relationships.</summary>
    public enum GW : uint
    {
        HWNDNEXT = 2,
        OWNER = 4,
        CHILD = 5,
    }

    /// <summary>Standard object ids (winuser.h OBJID_*).</summary>
    public enum OBJID : int
    {
        /// <summary>
        /// The members are not in numeric order. CLIENT is -4, and the scroll bar ids are -5 and
        /// -6.
        /// </summary>
        VSCROLL = -5,
        HSCROLL = -6,
        CLIENT = -4,
    }

    /// <summary>SCROLLINFO masks.</summary>
    [Flags]
    public enum SIF : uint
    {
        RANGE = 0x0001,
        PAGE = 0x0002,
        POS = 0x0004,
        TRACKPOS = 0x0010,
        /// <summary>
        /// ALL is 0x17 (1 | 2 | 4 | 0x10). Bit 0x8 is not included.
        /// </summary>
        ALL = RANGE | PAGE | POS | TRACKPOS,
    }

    /// <summary>Bitmap compressions (wingdi.h BI_*).</summary>
    public enum BI : uint
    {
        /// <summary>
        /// RGB (0) means uncompressed pixels. BITFIELDS (3) means color masks follow the bitmap
        /// header.
        /// </summary>
        RGB = 0,
        BITFIELDS = 3,
    }

    /// <summary>Object states (oleacc.h STATE_SYSTEM_*).</summary>
    [Flags]
    public enum STATE_SYSTEM : uint
    {
        INVISIBLE = 0x00008000,
    }

    /// <summary>COM class contexts.</summary>
    [Flags]
    public enum CLSCTX : uint
    {
        INPROC_SERVER = 0x1,
    }

    /// <summary>Owner-draw control types.</summary>
    public enum ODT : uint
    {
        COMBOBOX = 3,
    }

    /// <summary>Owner-draw actions.</summary>
    [Flags]
    public enum ODA : uint
    {
        DRAWENTIRE = 0x0001,
    }

    /// <summary>Owner-draw states.</summary>
    [Flags]
    public enum ODS : uint
    {
        SELECTED = 0x0001,
        FOCUS = 0x0010,
        COMBOBOXEDIT = 0x1000,
    }

    /// <summary>BLENDFUNCTION operation and format values.</summary>
    public enum AC : byte
    {
        /// <summary>
        /// The byte base matches the one-byte BlendOp and AlphaFormat fields. SRC_OVER and
        /// SRC_ALPHA go into different fields even though they share this enum.
        /// </summary>
        SRC_OVER = 0x00,
        SRC_ALPHA = 0x01,
    }

    /// <summary>NTSTATUS codes.</summary>
    public enum NTSTATUS : uint
    {
        /// <summary>
        /// The uint base holds codes with the top bits set, such as 0xC0000059, which an int enum
        /// could only take through an unchecked cast.
        /// </summary>
        SUCCESS = 0x00000000,
        REVISION_MISMATCH = 0xC0000059,
    }

    /// <summary>GetDeviceCaps indexes.</summary>
    public enum DEVICE_CAPS : int
    {
        /// <summary>
        /// Each value picks one capability to query, not a bit, so these values are never combined.
        /// </summary>
        HORZRES = 8,
        VERTRES = 10,
        LOGPIXELSX = 88,
        LOGPIXELSY = 90,
        DESKTOPVERTRES = 117,
        DESKTOPHORZRES = 118,
    }

    /// <summary>PRINTDLG flags.</summary>
    [Flags]
    public enum PD_RETURN : uint
    {
        DEFAULT = 0x00000400,
    }

    /// <summary>Form kinds of FORM_INFO_1.</summary>
    public enum FORM : uint
    {
        USER = 0x00000000,
    }

    /// <summary>PeekMessage options.</summary>
    [Flags]
    public enum PM : uint
    {
        Remove = 0x0001,
    }

    /// <summary>FindMimeFromData flags.</summary>
    [Flags]
    public enum FMFD : uint
    {
        DEFAULT = 0x00000000,
    }

    /// <summary>GetFileAttributesEx information levels.</summary>
    public enum GET_FILEEX_INFO_LEVELS : int
    {
        Standard = 0,
    }

    /// <summary>WideCharToMultiByte and MultiByteToWideChar flags.</summary>
    [Flags]
    public enum WideCharToMultiByteConversionType : uint
    {
        Default = 0,
    }
    /// <summary>Edit control messages (winuser.h EM_*).</summary>
    public enum EM : uint
    {
        /// <summary>
        /// The numbers have gaps: 0xB5, 0xBC to 0xC0, 0xC3, 0xCA, 0xD0, 0xD1 and 0xD5 have no
        /// member. Code must not loop over the range as if every value were a message.
        /// </summary>
        GETSEL = 0xB0,
        SETSEL = 0xB1,
        GETRECT = 0xB2,
        SETRECT = 0xB3,
        SETRECTNP = 0xB4,
        LINESCROLL = 0xB6,
        SCROLLCARET = 0xB7,
        GETMODIFY = 0xB8,
        SETMODIFY = 0xB9,
        GETLINECOUNT = 0xBA,
        LINEINDEX = 0xBB,
        LINELENGTH = 0xC1,
        REPLACESEL = 0xC2,
        GETLINE = 0xC4,
        LIMITTEXT = 0xC5,
        CANUNDO = 0xC6,
        UNDO = 0xC7,
        FMTLINES = 0xC8,
        LINEFROMCHAR = 0xC9,
        SETTABSTOPS = 0xCB,
        SETPASSWORDCHAR = 0xCC,
        EMPTYUNDOBUFFER = 0xCD,
        GETFIRSTVISIBLELINE = 0xCE,
        SETREADONLY = 0xCF,
        GETPASSWORDCHAR = 0xD2,
        SETMARGINS = 0xD3,
        GETMARGINS = 0xD4,
        POSFROMCHAR = 0xD6,
        CHARFROMPOS = 0xD7,
    }

    /// <summary>Progress bar messages (commctrl.h PBM_*).</summary>
    public enum PBM : uint
    {
        /// <summary>
        /// These messages run from 0x0401 to 0x0408 with no gaps, just above 0x0400.
        /// </summary>
        SETRANGE = 0x0401,
        SETPOS = 0x0402,
        DELTAPOS = 0x0403,
        SETSTEP = 0x0404,
        STEPIT = 0x0405,
        SETRANGE32 = 0x0406,
        GETRANGE = 0x0407,
        GETPOS = 0x0408,
    }

    /// <summary>Tab control messages (commctrl.h TCM_*, Unicode forms).</summary>
    public enum TCM : uint
    {
        /// <summary>
        /// Each member repeats the TCM_ prefix, so references read TCM.TCM_GETITEM. The last two
        /// members sit apart from the rest, at 0x2005 and 0x2006.
        /// </summary>
        TCM_GETIMAGELIST = 0x1302,
        TCM_SETIMAGELIST = 0x1303,
        TCM_GETITEMCOUNT = 0x1304,
        TCM_DELETEITEM = 0x1308,
        TCM_DELETEALLITEMS = 0x1309,
        TCM_GETITEMRECT = 0x130A,
        TCM_GETCURSEL = 0x130B,
        TCM_SETCURSEL = 0x130C,
        TCM_HITTEST = 0x130D,
        TCM_SETITEMEXTRA = 0x130E,
        TCM_ADJUSTRECT = 0x1328,
        TCM_SETITEMSIZE = 0x1329,
        TCM_REMOVEIMAGE = 0x132A,
        TCM_SETPADDING = 0x132B,
        TCM_GETROWCOUNT = 0x132C,
        TCM_GETTOOLTIPS = 0x132D,
        TCM_SETTOOLTIPS = 0x132E,
        TCM_GETCURFOCUS = 0x132F,
        TCM_SETCURFOCUS = 0x1330,
        TCM_SETMINTABWIDTH = 0x1331,
        TCM_DESELECTALL = 0x1332,
        TCM_HIGHLIGHTITEM = 0x1333,
        TCM_SETEXTENDEDSTYLE = 0x1334,
        TCM_GETEXTENDEDSTYLE = 0x1335,
        TCM_GETITEM = 0x133C,
        TCM_SETITEM = 0x133D,
        TCM_INSERTITEM = 0x133E,
        TCM_SETUNICODEFORMAT = 0x2005,
        TCM_GETUNICODEFORMAT = 0x2006,
    }

    /// <summary>DeviceCapabilities capabilities (wingdi.h DC_*).</summary>
    public enum DC : ushort
    {
        /// <summary>
        /// The ushort base matches the 16-bit capability parameter of DeviceCapabilities.
        /// </summary>
        FIELDS = 1,
        PAPERS = 2,
        PAPERSIZE = 3,
        MINEXTENT = 4,
        MAXEXTENT = 5,
        BINS = 6,
        DUPLEX = 7,
        SIZE = 8,
        EXTRA = 9,
        VERSION = 10,
        DRIVER = 11,
        BINNAMES = 12,
        ENUMRESOLUTIONS = 13,
        FILEDEPENDENCIES = 14,
        TRUETYPE = 15,
        PAPERNAMES = 16,
        ORIENTATION = 17,
        COPIES = 18,
        BINADJUST = 19,
        EMF_COMPLIANT = 20,
        DATATYPE_PRODUCED = 21,
        COLLATE = 22,
        MANUFACTURER = 23,
        MODEL = 24,
        PERSONALITY = 25,
        PRINTRATE = 26,
        PRINTRATEUNIT = 27,
        PRINTERMEM = 28,
        MEDIAREADY = 29,
        STAPLE = 30,
        PRINTRATEPPM = 31,
        COLORDEVICE = 32,
        NUP = 33,
        MEDIATYPENAMES = 34,
        MEDIATYPES = 35,
    }

    /// <summary>GetObjectType results (wingdi.h OBJ_*).</summary>
    public enum OBJ : uint
    {
        /// <summary>
        /// Each value is one object kind, numbered 1 to 14 without gaps. DC, MEMDC, METADC and
        /// ENHMETADC are separate kinds.
        /// </summary>
        PEN = 1,
        BRUSH = 2,
        DC = 3,
        METADC = 4,
        PAL = 5,
        FONT = 6,
        BITMAP = 7,
        REGION = 8,
        METAFILE = 9,
        MEMDC = 10,
        EXTPEN = 11,
        ENHMETADC = 12,
        ENHMETAFILE = 13,
        COLORSPACE = 14,
    }
}
