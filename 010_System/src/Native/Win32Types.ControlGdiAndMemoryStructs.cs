/*
 * Declares Win32 structures, enums, delegates and handle classes for common controls, menus,
 * windows, GDI, memory status and printing, each laid out sequentially so P/Invoke passes its
 * fields in the header's order. The structs with a leading size field (cbSize, cb, Length, nSize,
 * caSize) leave it for the caller to set before the call; DRAWTEXTPARAMS, a class, sets its own.
 * SafeDcHandle and InputContext wrap native handles and, when they own them, release each through
 * the call that matches how it was obtained, keeping the window that release needs.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace System.Native
{
    /// <summary>File attributes (winnt.h FILE_ATTRIBUTE_*).</summary>
    [Flags]
    public enum FILE_ATTRIBUTE : uint
    {
        /// <summary>
        /// Directories carry this bit alongside others such as read-only, so test it with a mask
        /// rather than comparing the whole attribute value.
        /// </summary>
        DIRECTORY = 0x00000010,
    }

    /// <summary>commctrl.h TVITEM.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct TVITEM
    {
        /// <summary>
        /// The mask tells the control which of the following fields to read or fill; fields without
        /// a flag are ignored.
        /// </summary>
        public TVIF mask;
        public IntPtr hItem;
        public TVIS state;
        public TVIS stateMask;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszText;
        public int cchTextMax;
        public int iImage;
        public int iSelectedImage;
        public int cChildren;
        public IntPtr lParam;
    }

    /// <summary>commctrl.h TVINSERTSTRUCT.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct TV_INSERTSTRUCT
    {
        public IntPtr hParent;
        public IntPtr hInsertAfter;
        /// <summary>
        /// The item is held inline, so its fields follow the parent and insert-after handles in one
        /// block of memory.
        /// </summary>
        public TVITEM item;
    }

    /// <summary>commctrl.h TVSORTCB.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TVSORTCB
    {
        public IntPtr hParent;
        /// <summary>
        /// A pointer to the comparison function; a delegate turned into this pointer has to stay
        /// referenced until the sort returns, and lParam is handed to it on each comparison.
        /// </summary>
        public IntPtr lpfnCompare;
        public IntPtr lParam;
    }

    /// <summary>commctrl.h LVITEM.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct LVITEM
    {
        public uint mask;
        public int iItem;
        public int iSubItem;
        public LVIS state;
        public LVIS stateMask;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszText;
        public int cchTextMax;
        public int iImage;
        public IntPtr lParam;
        public int iIndent;
        public int iGroupId;
        public uint cColumns;
        public IntPtr puColumns;
        public IntPtr piColFmt;
        public int iGroup;
    }

    /// <summary>commctrl.h LVFINDINFO.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct LVFINDINFO
    {
        /// <summary>
        /// The LVFI bits in flags choose what the search matches: the string in psz, the value in
        /// lParam, or the nearest item from pt and vkDirection.
        /// </summary>
        public uint flags;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string psz;
        public IntPtr lParam;
        public POINT pt;
        public uint vkDirection;
    }

    /// <summary>commctrl.h HDITEM.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct HDITEM
    {
        /// <summary>
        /// As in the other item structs, mask selects which fields count; cxy is a width or a
        /// height depending on the header's orientation.
        /// </summary>
        public uint mask;
        public int cxy;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public int fmt;
        public IntPtr lParam;
        public int iImage;
        public int iOrder;
        public uint type;
        public IntPtr pvFilter;
        public uint state;
    }

    /// <summary>commctrl.h HDHITTESTINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HDHITTESTINFO
    {
        public POINT pt;
        public uint flags;
        public int iItem;
    }

    /// <summary>commctrl.h HDLAYOUT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HDLAYOUT
    {
        /// <summary>
        /// Both point to memory the caller allocates: the header reads and shrinks the RECT at prc
        /// and writes its own position and size into the WINDOWPOS at pwpos.
        /// </summary>
        public IntPtr prc;
        public IntPtr pwpos;
    }

    /// <summary>commctrl.h TCHITTESTINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct TCHITTESTINFO
    {
        public POINT pt;
        public uint flags;
    }

    /// <summary>commctrl.h MONTHDAYSTATE: one bit per day of a month.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public partial struct MONTHDAYSTATE
    {
        /// <summary>
        /// Bit n-1 stands for day n, so a month with only the 5th marked has Value 0x10.
        /// </summary>
        public uint Value;
    }

    /// <summary>winuser.h SCROLLBARINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCROLLBARINFO
    {
        public int cbSize;
        public RECT rcScrollBar;
        public int dxyLineButton;
        public int xyThumbTop;
        public int xyThumbBottom;
        public int reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public STATE_SYSTEM[] rgstate;

        /// <summary>
        /// Entry 0 of rgstate describes the scroll bar as a whole; a default instance has no array
        /// yet and then reads as 0, meaning no state bits.
        /// </summary>
        public STATE_SYSTEM ScrollBarState { get { return rgstate == null ? 0 : rgstate[0]; } }
    }

    /// <summary>winuser.h MENUITEMINFO.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct MENUITEMINFO
    {
        public uint cbSize;
        public uint fMask;
        public uint fType;
        public uint fState;
        public uint wID;
        public IntPtr hSubMenu;
        public IntPtr hbmpChecked;
        public IntPtr hbmpUnchecked;
        public IntPtr dwItemData;
        /// <summary>
        /// dwTypeData is a raw pointer, so the caller owns the text buffer and gives its length in
        /// characters in cch.
        /// </summary>
        public IntPtr dwTypeData;
        public uint cch;
        public IntPtr hbmpItem;
    }

    /// <summary>winuser.h WINDOWPOS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndInsertAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        /// <summary>
        /// With WM_WINDOWPOSCHANGING the window gets this struct by pointer, and changes written to
        /// it alter the move that follows.
        /// </summary>
        public SWP flags;
    }

    /// <summary>winuser.h GUITHREADINFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct GUITHREADINFO
    {
        /// <summary>
        /// cbSize must hold the struct's marshaled size before GetGUIThreadInfo, which fails
        /// otherwise.
        /// </summary>
        public int cbSize;
        public uint flags;
        public IntPtr hwndActive;
        public IntPtr hwndFocus;
        public IntPtr hwndCapture;
        public IntPtr hwndMenuOwner;
        public IntPtr hwndMoveSize;
        public IntPtr hwndCaret;
        public RECT rcCaret;
    }

    /// <summary>winuser.h DRAWTEXTPARAMS.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class DRAWTEXTPARAMS
    {
        /// <summary>
        /// Each new instance carries its own size, so callers need not set it; being a class, it is
        /// passed to native code by reference.
        /// </summary>
        public int cbSize = Marshal.SizeOf(typeof(DRAWTEXTPARAMS));
        public int iTabLength;
        public int iLeftMargin;
        public int iRightMargin;
        public int uiLengthDrawn;
    }

    /// <summary>sysinfoapi.h MEMORYSTATUSEX.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MEMORYSTATUSEX
    {
        /// <summary>
        /// Length must hold the marshaled size before GlobalMemoryStatusEx fills the remaining
        /// fields.
        /// </summary>
        public int Length;
        public uint dwMemoryLoad;
        public ulong ullTotalPhys;
        public ulong ullAvailPhys;
        public ulong ullTotalPageFile;
        public ulong ullAvailPageFile;
        public ulong TotalVirtual;
        public ulong AvailVirtual;
        public ulong ullAvailExtendedVirtual;
    }

    /// <summary>wingdi.h ABC.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ABC
    {
        /// <summary>
        /// abcA and abcC are signed because a glyph can overhang its cell and give negative
        /// spacing; abcB, the inked width, cannot be negative.
        /// </summary>
        public int abcA;
        public uint abcB;
        public int abcC;
    }

    /// <summary>wingdi.h DISPLAY_DEVICE.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DISPLAY_DEVICE
    {
        /// <summary>
        /// cb must hold the marshaled size before EnumDisplayDevices; with CharSet.Auto the fixed
        /// strings are Unicode on NT-based Windows, so DeviceName holds 32 characters, not bytes.
        /// </summary>
        public int cb;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceString;
        public DISPLAY_DEVICE_STATE StateFlags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceID;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string DeviceKey;
    }

    /// <summary>wingdi.h EXTLOGFONTW.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct EXTLOGFONT
    {
        public LOGFONT elfLogFont;
        /// <summary>
        /// Fixed inline arrays of 64 and 32 Unicode characters, as the struct's CharSet sets.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string elfFullName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string elfStyle;
        public uint elfVersion;
        public uint elfStyleSize;
        public uint elfMatch;
        public uint elfReserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] elfVendorId;
        public uint elfCulture;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] elfPanose;
    }

    /// <summary>wingdi.h EXTLOGPEN32.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EXTLOGPEN32
    {
        public uint elpPenStyle;
        public uint elpWidth;
        public uint elpBrushStyle;
        public COLORREF elpColor;
        public uint elpHatch;
        public uint elpNumEntries;
        /// <summary>
        /// Only the first style entry belongs to this layout; when elpNumEntries is larger, the
        /// rest follow it in native memory and are not read into this array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public uint[] elpStyleEntry;
    }

    /// <summary>wingdi.h PIXELFORMATDESCRIPTOR.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PIXELFORMATDESCRIPTOR
    {
        /// <summary>
        /// nSize takes the struct size, 40 bytes (8 for the first three fields, 20 single bytes, 12
        /// for the three masks), and nVersion is 1.
        /// </summary>
        public ushort nSize;
        public ushort nVersion;
        public uint dwFlags;
        public byte iPixelType;
        public byte cColorBits;
        public byte cRedBits;
        public byte cRedShift;
        public byte cGreenBits;
        public byte cGreenShift;
        public byte cBlueBits;
        public byte cBlueShift;
        public byte cAlphaBits;
        public byte cAlphaShift;
        public byte cAccumBits;
        public byte cAccumRedBits;
        public byte cAccumGreenBits;
        public byte cAccumBlueBits;
        public byte cAccumAlphaBits;
        public byte cDepthBits;
        public byte cStencilBits;
        public byte cAuxBuffers;
        public byte iLayerType;
        public byte bReserved;
        public uint dwLayerMask;
        public uint dwVisibleMask;
        public uint dwDamageMask;
    }

    /// <summary>wingdi.h COLORADJUSTMENT.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COLORADJUSTMENT
    {
        /// <summary>
        /// caSize must hold the struct's size; its twelve 2-byte fields make 24 bytes.
        /// </summary>
        public ushort caSize;
        public ushort caFlags;
        public ushort caIlluminantIndex;
        public ushort caRedGamma;
        public ushort caGreenGamma;
        public ushort caBlueGamma;
        public ushort caReferenceBlack;
        public ushort caReferenceWhite;
        public short caContrast;
        public short caBrightness;
        public short caColorfulness;
        public short caRedGreenTint;
    }

    /// <summary>wingdi.h AXESLISTW with its 16 AXISINFOW entries inline.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct AXESLIST
    {
        public uint axlReserved;
        public uint axlNumAxes;
        /// <summary>
        /// Each AXISINFOW is a 4-byte minimum, a 4-byte maximum and a 16-character Unicode name of
        /// 32 bytes, 40 bytes in all, so 16 entries take 640 bytes; entry i starts at offset i *
        /// 40, and only the first axlNumAxes are meaningful.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16 * (4 + 4 + 16 * 2))]
        public byte[] axlAxisInfo;
    }

    /// <summary>winspool.h DOC_INFO_1.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct DOC_INFO_1
    {
        /// <summary>
        /// Passed to StartDocPrinter; a null pOutputFile sends the job to the printer's port, and
        /// pDatatype names the spool format, such as RAW.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pDocName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pOutputFile;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pDatatype;
    }

    /// <summary>winuser.h WM_SETICON icon kinds.</summary>
    public enum ICON : int { }

    /// <summary>EnumFontFamilies callback.</summary>
    public delegate int EnumFontFamProc(ref ENUMLOGFONT lpelf, ref NEWTEXTMETRIC lpntm, FONTTYPE fontType, IntPtr lParam);
    /// <summary>EnumFontFamiliesEx callback.</summary>
    public delegate int EnumFontFamExProc(ref ENUMLOGFONTEX lpelfe, ref NEWTEXTMETRICEX lpntme, FONTTYPE fontType, IntPtr lParam);

    /// <summary>A device context handle, released or deleted as it was obtained.</summary>
    public sealed class SafeDcHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Zero unless the window constructor set it; ReleaseDC needs the window the context came
        /// from.
        /// </summary>
        private readonly IntPtr _Window;
        private readonly bool _Created;

        /// <summary>A context from CreateDC or CreateCompatibleDC when created is true.</summary>
        public SafeDcHandle(IntPtr handle, bool created, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
            // _Window stays zero here, so when created is false the release calls ReleaseDC with
            // no window.
            _Created = created;
        }

        /// <summary>A context from GetDC or GetWindowDC of the given window.</summary>
        public SafeDcHandle(IntPtr handle, IntPtr hWnd, bool ownsHandle)
            : base(ownsHandle)
        {
            SetHandle(handle);
            _Window = hWnd;
        }

        protected override bool ReleaseHandle()
        {
            // SafeHandle calls this only for an owned handle that is neither 0 nor -1; DeleteDC
            // undoes CreateDC or CreateCompatibleDC, while ReleaseDC returns 1 on success, so any
            // non-zero result counts as released.
            return _Created ? DeleteDC(handle) : ReleaseDC(_Window, handle) != 0;
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }

    /// <summary>An input method context of a window, released with ImmReleaseContext.</summary>
    public sealed class InputContext : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly IntPtr _Window;

        /// <summary>
        /// hWnd must be the window the context was taken from with ImmGetContext, since
        /// ImmReleaseContext needs that same pair.
        /// </summary>
        public InputContext(IntPtr hWnd, IntPtr hIMC, bool ownsHandle)
            : base(ownsHandle)
        {
            _Window = hWnd;
            SetHandle(hIMC);
        }

        protected override bool ReleaseHandle()
        {
            return ImmReleaseContext(_Window, handle);
        }

        [DllImport("imm32.dll")]
        private static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);
    }
}
