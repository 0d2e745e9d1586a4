using System.Runtime.InteropServices;
using System.Threading;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace System.Native
{
    /// <summary>minwinbase.h WIN32_FIND_DATA.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct WIN32_FIND_DATA
    {
        public FILE_ATTRIBUTE dwFileAttributes;
        public FILETIME ftCreationTime;
        public FILETIME ftLastAccessTime;
        public FILETIME ftLastWriteTime;
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string cFileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string cAlternateFileName;

        /// <summary>The "." and ".." entries a folder search returns first.</summary>
        public bool IsDots { get { return cFileName == "." || cFileName == ".."; } }
        public bool IsFolder() { return (dwFileAttributes & FILE_ATTRIBUTE.DIRECTORY) != 0; }
    }

    /// <summary>fileapi.h WIN32_FILE_ATTRIBUTE_DATA.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WIN32_FILE_ATTRIBUTE_DATA
    {
        public FILE_ATTRIBUTE dwFileAttributes;
        public FILETIME ftCreationTime;
        public FILETIME ftLastAccessTime;
        public FILETIME ftLastWriteTime;
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
    }

    /// <summary>winuser.h ACCESSTIMEOUT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ACCESSTIMEOUT
    {
        public int cbSize;
        public ATF dwFlags;
        public int iTimeOutMSec;
    }

    /// <summary>winuser.h FILTERKEYS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FILTERKEYS
    {
        public int cbSize;
        public FKF dwFlags;
        public int iWaitMSec;
        public int iDelayMSec;
        public int iRepeatMSec;
        public int iBounceMSec;
    }

    /// <summary>winuser.h HIGHCONTRAST.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct HIGHCONTRAST
    {
        public int cbSize;
        public HCF dwFlags;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszDefaultScheme;
    }

    /// <summary>winuser.h ICONMETRICS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct ICONMETRICS
    {
        public int cbSize;
        public int iHorzSpacing;
        public int iVertSpacing;
        public int iTitleWrap;
        public LOGFONT lfFont;
    }

    /// <summary>winuser.h ANIMATIONINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ANIMATIONINFO
    {
        public int cbSize;
        public int iMinAnimate;
    }

    /// <summary>wingdi.h TEXTMETRIC.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct TEXTMETRIC
    {
        public int tmHeight;
        public int tmAscent;
        public int tmDescent;
        public int tmInternalLeading;
        public int tmExternalLeading;
        public int tmAveCharWidth;
        public int tmMaxCharWidth;
        public int tmWeight;
        public int tmOverhang;
        public int tmDigitizedAspectX;
        public int tmDigitizedAspectY;
        public char tmFirstChar;
        public char tmLastChar;
        public char tmDefaultChar;
        public char tmBreakChar;
        public byte tmItalic;
        public byte tmUnderlined;
        public byte tmStruckOut;
        public byte tmPitchAndFamily;
        public byte tmCharSet;
    }

    /// <summary>wingdi.h NEWTEXTMETRIC.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct NEWTEXTMETRIC
    {
        public int tmHeight;
        public int tmAscent;
        public int tmDescent;
        public int tmInternalLeading;
        public int tmExternalLeading;
        public int tmAveCharWidth;
        public int tmMaxCharWidth;
        public int tmWeight;
        public int tmOverhang;
        public int tmDigitizedAspectX;
        public int tmDigitizedAspectY;
        public char tmFirstChar;
        public char tmLastChar;
        public char tmDefaultChar;
        public char tmBreakChar;
        public byte tmItalic;
        public byte tmUnderlined;
        public byte tmStruckOut;
        public byte tmPitchAndFamily;
        public byte tmCharSet;
        public uint ntmFlags;
        public uint ntmSizeEM;
        public uint ntmCellHeight;
        public uint ntmAvgWidth;
    }

    /// <summary>wingdi.h XFORM.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct XFORM
    {
        public float eM11;
        public float eM12;
        public float eM21;
        public float eM22;
        public float eDx;
        public float eDy;
    }

    /// <summary>windef.h POINTS: a point with 16-bit coordinates.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINTS
    {
        public short x;
        public short y;
    }

    /// <summary>wingdi.h FIXED: a 16.16 fixed-point number.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FIXED
    {
        public ushort fract;
        public short value;
    }

    /// <summary>wingdi.h POINTFX.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct POINTFX
    {
        public FIXED x;
        public FIXED y;
    }

    /// <summary>wingdi.h PALETTEENTRY.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PALETTEENTRY
    {
        public byte peRed;
        public byte peGreen;
        public byte peBlue;
        public byte peFlags;
    }

    /// <summary>wingdi.h HANDLETABLE.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HANDLETABLE
    {
        public IntPtr objectHandle;
    }

    /// <summary>winuser.h ICONINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ICONINFO
    {
        [MarshalAs(UnmanagedType.Bool)]
        public bool fIcon;
        public int xHotspot;
        public int yHotspot;
        public IntPtr hbmMask;
        public IntPtr hBitmapColor;
    }

    /// <summary>winuser.h SCROLLINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCROLLINFO
    {
        public int cbSize;
        public SIF fMask;
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;
        public int nTrackPos;
    }

    /// <summary>winuser.h WNDCLASS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct WNDCLASS
    {
        public uint style;
        public WndProc lpfnWndProc;
        public int cbClsExtra;
        public int cbWndExtra;
        public IntPtr Instance;
        public IntPtr hIcon;
        public IntPtr hCursor;
        public IntPtr hbrBackground;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszMenuName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszClassName;
    }

    /// <summary>WNDCLASS with the window procedure and the class name kept as pointers.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WNDCLASS_I
    {
        public uint style;
        public IntPtr lpfnWndProc;
        public int cbClsExtra;
        public int cbWndExtra;
        public IntPtr Instance;
        public IntPtr hIcon;
        public IntPtr hCursor;
        public IntPtr hbrBackground;
        public IntPtr lpszMenuName;
        public IntPtr lpszClassName;
    }

    /// <summary>timezoneapi.h TIME_ZONE_INFORMATION, with the US zones the code converts to.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TIME_ZONE_INFORMATION
    {
        public int Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public SYSTEMTIME StandardDate;
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public SYSTEMTIME DaylightDate;
        public int DaylightBias;

        // US rules: standard time from the first Sunday of November at 2:00, daylight time from
        // the second Sunday of March at 2:00 (Day is the week of the month, DayOfWeek 0 = Sunday).
        private static readonly SYSTEMTIME UsStandardDate = new SYSTEMTIME { Month = 11, DayOfWeek = 0, Day = 1, Hour = 2 };
        private static readonly SYSTEMTIME UsDaylightDate = new SYSTEMTIME { Month = 3, DayOfWeek = 0, Day = 2, Hour = 2 };

        private static TIME_ZONE_INFORMATION Create(int bias, string standardName, string daylightName, bool daylight)
        {
            return new TIME_ZONE_INFORMATION
            {
                Bias = bias,
                StandardName = standardName,
                StandardDate = daylight ? UsStandardDate : default(SYSTEMTIME),
                DaylightName = daylightName,
                DaylightDate = daylight ? UsDaylightDate : default(SYSTEMTIME),
                DaylightBias = daylight ? -60 : 0,
            };
        }

        public static readonly TIME_ZONE_INFORMATION HAWAII = Create(600, "Hawaiian Standard Time", "Hawaiian Daylight Time", false);
        public static readonly TIME_ZONE_INFORMATION PACIFIC = Create(480, "Pacific Standard Time", "Pacific Daylight Time", true);
        public static readonly TIME_ZONE_INFORMATION MOUNTAIN = Create(420, "Mountain Standard Time", "Mountain Daylight Time", true);
        public static readonly TIME_ZONE_INFORMATION MOUNTAIN_NO_DST = Create(420, "US Mountain Standard Time", "US Mountain Daylight Time", false);
        public static readonly TIME_ZONE_INFORMATION CENTRAL = Create(360, "Central Standard Time", "Central Daylight Time", true);
        public static readonly TIME_ZONE_INFORMATION EASTERN = Create(300, "Eastern Standard Time", "Eastern Daylight Time", true);
        public static readonly TIME_ZONE_INFORMATION UTC = Create(0, "Coordinated Universal Time", "Coordinated Universal Time", false);
    }

    /// <summary>winspool.h FORM_INFO_1.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct FORM_INFO_1
    {
        public FORM Flags;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string Name;
        public SIZE Size;
        public RECT ImageableArea;
    }

    /// <summary>winspool.h FORM_INFO_2.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct FORM_INFO_2
    {
        public FORM Flags;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string Name;
        public SIZE Size;
        public RECT ImageableArea;
        [MarshalAs(UnmanagedType.LPStr)]
        public string Keyword;
        public uint StringType;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string MuiDll;
        public uint ResourceId;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string DisplayName;
        public ushort LangId;
    }

    /// <summary>Info levels of EnumForms and GetForm.</summary>
    public enum FORM_INFO_LEVEL : uint
    {
        FORM_INFO_1 = 1,
        FORM_INFO_2 = 2,
    }

    /// <summary>Info levels of GetPrinter and SetPrinter.</summary>
    public enum PRINTER_INFO_LEVEL : uint
    {
        PRINTER_INFO_1 = 1,
        PRINTER_INFO_2 = 2,
        PRINTER_INFO_3 = 3,
        PRINTER_INFO_4 = 4,
        PRINTER_INFO_5 = 5,
        PRINTER_INFO_6 = 6,
        PRINTER_INFO_7 = 7,
        PRINTER_INFO_8 = 8,
        PRINTER_INFO_9 = 9,
    }

    /// <summary>SetPrinter commands.</summary>
    public enum PRINTER_CONTROL : uint
    {
        NA = 0,
        PAUSE = 1,
        RESUME = 2,
        PURGE = 3,
        SET_STATUS = 4,
    }

    /// <summary>Printer status flags.</summary>
    [Flags]
    public enum PRINTER_STATUS : uint
    {
        None = 0x00000000,
        OFFLINE = 0x00000080,
    }

    /// <summary>winspool.h PRINTER_DEFAULTS.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_DEFAULTS
    {
        [MarshalAs(UnmanagedType.LPTStr)]
        public string DataType;
        public IntPtr DevMode;
        public PRINTER_ACCESS DesiredAccess;
    }

    /// <summary>winuser.h message-range constants of the common controls.</summary>
    public static class CommonControlMessages
    {
        public const int CCM_SETUNICODEFORMAT = 0x2005;
        public const int CCM_GETUNICODEFORMAT = 0x2006;
    }

    /// <summary>Accessibility timeout flags.</summary>
    [Flags] public enum ATF : uint { }
    /// <summary>Filter keys flags.</summary>
    [Flags] public enum FKF : uint { }
    /// <summary>High contrast flags.</summary>
    [Flags] public enum HCF : uint { }
    /// <summary>Sticky keys flags.</summary>
    [Flags] public enum SKF : uint { }
    /// <summary>Pen visualization flags.</summary>
    [Flags] public enum PENVISUALIZATION : uint { }
    /// <summary>Gesture visualization flags.</summary>
    [Flags] public enum GESTUREVISUALIZATION : uint { }
    /// <summary>System color indexes (COLOR_*).</summary>
    public enum COLOR : int { }
    /// <summary>Date time picker result flags (GDT_*).</summary>
    public enum GDT : int { }
    /// <summary>Minimized window arrangement flags (ARW_*).</summary>
    [Flags] public enum ARW : int { }
    /// <summary>Memory protection flags (PAGE_*).</summary>
    [Flags] public enum PAGE : uint { }
    /// <summary>DrawText formats (DT_*).</summary>
    [Flags] public enum DT : uint { }
    /// <summary>DrawEdge border flags (BF_*).</summary>
    [Flags] public enum BF : uint { }
    /// <summary>DrawEdge edge types (BDR_*).</summary>
    [Flags] public enum BDR : uint { }
    /// <summary>Standard cursors (IDC_*).</summary>
    public enum IDC : int { }
    /// <summary>Standard icons (IDI_*).</summary>
    public enum IDI : int { }
    /// <summary>Month calendar color parts (MCSC_*).</summary>
    public enum MCSC : int { }
    /// <summary>GetStockObject objects.</summary>
    public enum StockObject : int { }
    /// <summary>ImageList_Draw styles (ILD_*).</summary>
    [Flags] public enum ILD : uint
    {
        TRANSPARENT = 0x00000001,
    }
    /// <summary>Semaphore access rights.</summary>
    [Flags] public enum SEMAPHORE_ACCESS : uint { }
    /// <summary>DrawFrameControl states (DFCS_*).</summary>
    [Flags] public enum DFCS : uint { }
    /// <summary>RIP_INFO error types (SLE_*).</summary>
    public enum SLE : uint { }
    /// <summary>Comm events (EV_*).</summary>
    [Flags] public enum EV : uint { }
    /// <summary>Animation control styles (ACS_*).</summary>
    [Flags] public enum ACS : uint { }
    /// <summary>Hatch styles (HS_*).</summary>
    public enum HS : int { }
    /// <summary>SYSTEM_POWER_STATUS AC line status.</summary>
    public enum AC_LINE : byte { }
    /// <summary>SYSTEM_POWER_STATUS battery flags.</summary>
    [Flags] public enum BATTERY_FLAG : byte { }
    /// <summary>Font weights (FW_*).</summary>
    public enum FW : int { }
    /// <summary>Character sets (*_CHARSET).</summary>
    public enum CHARSET : byte { }
    /// <summary>Output precisions (OUT_*_PRECIS).</summary>
    public enum OUT_PRECIS : byte { }
    /// <summary>Font families (FF_*).</summary>
    public enum FF : byte { }
    /// <summary>EnumFontFamilies font types.</summary>
    [Flags] public enum FONTTYPE : int { }
    /// <summary>Privilege attributes (SE_PRIVILEGE_*).</summary>
    [Flags] public enum SE_PRIVILEGE : uint { }
    /// <summary>mouse_event flags.</summary>
    [Flags] public enum MOUSEEVENTF : uint { }
    /// <summary>GetAsyncKeyState result bits.</summary>
    [Flags] public enum ASYNC_KEY_STATES : short { }
    /// <summary>CBT hook codes (HCBT_*).</summary>
    public enum HCBT : int { }
    /// <summary>Combo box messages (CB_*).</summary>
    public enum CB : uint { }
    /// <summary>Rich edit messages beyond the edit control ones.</summary>
    public enum _EM : uint { }
    /// <summary>List view messages (LVM_*).</summary>
    public enum LVM : uint { }
    /// <summary>DiInstallDevice flags.</summary>
    [Flags] public enum DIBCI : uint { }
    /// <summary>Stretch blt modes.</summary>
    public enum SBLT_MODE : int { }
    /// <summary>COMMPROP provider capabilities (PCF_*).</summary>
    [Flags] public enum PCF : uint { }
    /// <summary>COMMPROP settable parameters (SP_*).</summary>
    [Flags] public enum SP : uint { }
    /// <summary>COMMPROP stop bits and parity settings.</summary>
    [Flags] public enum STOP_PARITY : ushort { }
    /// <summary>COMMPROP baud rates (BAUD_*).</summary>
    [Flags] public enum BAUD : uint { }
    /// <summary>DCB parity.</summary>
    public enum PARITY : byte { }
    /// <summary>BTH_DEVICE_INFO flags (BDIF_*).</summary>
    [Flags] public enum BDIF : uint { }
    /// <summary>Bluetooth manufacturer ids.</summary>
    public enum BTH_MANUFACTURER : ushort { }

    /// <summary>Completion routine of ReadFileEx and WriteFileEx.</summary>
    public delegate void FileIOCompletionRoutine(uint dwErrorCode, uint dwNumberOfBytesTransfered, ref NativeOverlapped lpOverlapped);
    /// <summary>List view group comparer.</summary>
    public delegate int FNLVGROUPCOMPARE(int group1Id, int group2Id, IntPtr pvData);
    /// <summary>List view item comparer.</summary>
    public delegate int FNLVCOMPARE(IntPtr lParam1, IntPtr lParam2, IntPtr lParamSort);
    /// <summary>Window procedure.</summary>
    public delegate IntPtr WndProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    /// <summary>EnumWindows callback; return false to stop.</summary>
    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);
    /// <summary>Hook procedure of SetWindowsHookEx.</summary>
    public delegate IntPtr HookProc(int code, IntPtr wParam, IntPtr lParam);
    /// <summary>Print job abort procedure.</summary>
    public delegate bool AbortProc(IntPtr hdc, int iError);
}
