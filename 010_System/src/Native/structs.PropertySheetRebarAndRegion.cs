/*
 * Managed copies of native records for property sheets, rebar controls, region data and OS version
 * queries, passed to and from unmanaged code through the interop marshaler. No struct here has
 * methods; each is a plain field list, and because C# structs default to sequential layout,
 * declaration order is memory order. Reordering or inserting fields therefore changes the layout.
 * The versioned header and page structs repeat the previous version's fields in the same order and
 * then append new ones.
 */
using System;

namespace System.Native
{
    using System.Runtime.InteropServices;

    #region Added Structs
    public struct PROPSHEETHEADER_V1
    {
        public int dwSize;
        /// <summary>
        /// Plain int, so flag enums such as PSH must be cast when stored here; for example,
        /// (int)(PSH.WIZARD | PSH.NOAPPLYNOW) is 0x20 | 0x80 = 0xA0.
        /// </summary>
        public int dwFlags;
        public IntPtr hwndParent;
        public IntPtr hInstance;

        public IntPtr hIcon;               /* Either hIcon or pszIcon can be used. */

        /// <summary>
        /// No MarshalAs and no CharSet on the struct, so the default Ansi setting applies and this
        /// string is marshaled as a pointer to an ANSI copy.
        /// </summary>
        public string pszIcon;
        /// <summary>
        /// Unlike pszIcon, this is a raw pointer, so the caller allocates the caption memory, keeps
        /// it alive during native use and frees it afterwards.
        /// </summary>
        public IntPtr pszCaption;

        public int nPages;
        public int nStartPage;             /* Either numeric index (nStartPage) or pszStartPage can be used. */

        public string pStartPage;
        public IntPtr ppsp;
        public IntPtr phpage;              /* Output buffer of all HPROPSHEETPAGEs created. Must be at least 64 elements long. */
    }

    /// <summary>
    /// Every field through phpage matches PROPSHEETHEADER_V1 in type and order, so the leading part
    /// of both layouts is identical; the watermark and header fields follow.
    /// </summary>
    public struct PROPSHEETHEADER_V2
    {
        public int dwSize;
        public int dwFlags;
        public IntPtr hwndParent;
        public IntPtr hInstance;

        public IntPtr hIcon;               /* Either hIcon or pszIcon can be used. */

        public string pszIcon;
        public IntPtr pszCaption;

        public int nPages;
        public int nStartPage;             /* Either numeric index (nStartPage) or pszStartPage can be used. */

        public string pStartPage;
        public IntPtr ppsp;
        public IntPtr phpage;              /* Output buffer of all HPROPSHEETPAGEs created. Must be at least 64 elements long. */

        public IntPtr hbmWatermark;        /* Either hbmWatermark or pszbmWatermark can be used. */

        public string pszbmWatermark;
        public IntPtr hplWatermark;

        public IntPtr hbmHeader;           /* Either hbmHeader or pszbmHeader should be used. */

        public string pszbmHeader;
    }

    /// <summary>
    /// The version 1 description of the property sheet page
    /// </summary>
    public struct PROPSHEETPAGE_V1
    {
        public int dwSize;
        /// <summary>
        /// Also a plain int; for example, (int)(PSP.USETITLE | PSP.USECALLBACK) is 0x08 | 0x80 =
        /// 0x88.
        /// </summary>
        public int dwFlags;
        public IntPtr hInstance;

        public string pszTemplate;

        public IntPtr pResource;
        public IntPtr hIcon;

        public string pszIcon;

        public string pszTitle;

        /// <summary>
        /// Holds a function pointer, so a managed delegate must be converted with
        /// Marshal.GetFunctionPointerForDelegate and kept referenced for as long as native code may
        /// call it, or the garbage collector can collect it.
        /// </summary>
        public IntPtr pfnDlgProc;
        public IntPtr lParam;

        public IntPtr pfnCallback;
        public int pcRefParent;
    }

    /// <summary>
    /// The version 2 description of the property sheet page
    /// </summary>
    public struct PROPSHEETPAGE_V2
    {
        public int dwSize;
        public int dwFlags;
        public IntPtr hInstance;

        public string pszTemplate;

        public IntPtr pResource;
        public IntPtr hIcon;

        public string pszIcon;

        public string pszTitle;

        public IntPtr pfnDlgProc;
        public IntPtr lParam;

        public IntPtr pfnCallback;
        public int pcRefParent;

        /// <summary>
        /// These two header strings are what V2 adds after V1's last field, pcRefParent.
        /// </summary>
        public string pszHeaderTitle;

        public string pszHeaderSubTitle;
    }

    /// <summary>
    /// The version 3 description of the property sheet page
    /// </summary>
    public struct PROPSHEETPAGE_V3
    {
        public int dwSize;
        public int dwFlags;
        public IntPtr hInstance;

        public string pszTemplate;

        public IntPtr pResource;
        public IntPtr hIcon;

        public string pszIcon;

        public string pszTitle;

        public IntPtr pfnDlgProc;
        public IntPtr lParam;

        public IntPtr pfnCallback;
        public int pcRefParent;

        public string pszHeaderTitle;

        public string pszHeaderSubTitle;

        /// <summary>
        /// The activation context handle is the only field V3 adds over V2.
        /// </summary>
        public IntPtr hActCtx;
    }

    /// <summary>
    /// The version 4 description of the property sheet page
    /// </summary>
    public struct PROPSHEETPAGE_V4
    {
        public int dwSize;
        public int dwFlags;
        public IntPtr hInstance;

        public string pszTemplate;

        public IntPtr pResource;
        public IntPtr hIcon;

        public string pszIcon;

        public string pszTitle;

        public IntPtr pfnDlgProc;
        public IntPtr lParam;

        public IntPtr pfnCallback;
        public int pcRefParent;

        public string pszHeaderTitle;

        public string pszHeaderSubTitle;

        public IntPtr hActCtx;

        /// <summary>
        /// V4 appends this header bitmap and the pszbmHeader string after hActCtx.
        /// </summary>
        public IntPtr hbmHeader;

        public string pszbmHeader;
    }

    public struct PSFEATURE_CUSTPAPER
    {
        public int lOrientation;
        public int lWidth;
        public int lHeight;
        public int lWidthOffset;
        public int lHeightOffset;
    }

    public struct PSFEATURE_OUTPUT
    {
        /// <summary>
        /// A bool in a struct marshals by default as a 4-byte Win32 BOOL, so this struct takes 8
        /// bytes natively, not 2.
        /// </summary>
        public bool bPageIndependent;
        public bool bSetPageDevice;
    }

    public struct PSHNOTIFY
    {
        public NMHDR hdr;
        public IntPtr lParam;
    }

    public struct PSINJECTDATA
    {
        public int DataBytes;
        /// <summary>
        /// One int and two ushorts pack to 4 + 2 + 2 = 8 bytes with no padding.
        /// </summary>
        public ushort InjectionPoint;
        public ushort PageNumber;
    }

    public struct RASTERIZER_STATUS
    {
        /// <summary>
        /// Three 16-bit fields, 6 bytes in total.
        /// </summary>
        public short nSize;
        public short wFlags;
        public short nLanguageID;
    }

    public struct RBHITTESTINFO
    {
        public POINT pt;
        public uint flags;
        public int iBand;
    }

    public struct REBARBANDINFO
    {
        public uint cbSize;
        /// <summary>
        /// Unsigned mask, so int flag enums such as RBBIM need a cast; for example,
        /// (uint)(RBBIM.TEXT | RBBIM.CHILD | RBBIM.SIZE) is 0x04 | 0x10 | 0x40 = 0x54.
        /// </summary>
        public uint fMask;
        public uint fStyle;
        public COLORREF clrFore;
        public COLORREF clrBack;
        /// <summary>
        /// Raw pointer: the caller owns the text buffer and must keep it valid while native code
        /// reads or writes it.
        /// </summary>
        public IntPtr lpText;
        public uint cch;
        public int iImage;
        public HWND hwndChild;
        public uint cxMinChild;
        public uint cyMinChild;
        public uint cx;
        public IntPtr hbmBack;
        public uint wID;
        public uint cyChild;
        public uint cyMaxChild;
        public uint cyIntegral;
        public uint cxIdeal;
        public IntPtr lParam;
        public uint cxHeader;
    }

    public struct REBARINFO
    {
        public uint cbSize;
        public uint fMask;
        public IntPtr himl;
    }

    /// <summary>
    /// Eight 32-bit fields, 32 bytes in declaration order.
    /// </summary>
    public struct RECONVERTSTRING
    {
        private int dwSize;
        private int dwVersion;
        private int dwStrLen;
        private int dwStrOffset;
        private int dwCompStrLen;
        private int dwCompStrOffset;
        private int dwTargetStrLen;
        private int dwTargetStrOffset;
    }

    public struct REGISTERWORD
    {
        public string lpReading;
        public string lpWord;
    }

    public struct RGBTRIPLE
    {
        /// <summary>
        /// Stored in Blue, Green, Red order, so the three bytes 0xFF, 0x00, 0x00 mean pure blue,
        /// not red.
        /// </summary>
        public byte Blue;
        public byte Green;
        public byte Red;
    }

    public struct RGNDATA
    {
        public RGNDATAHEADER rdh;
        /// <summary>
        /// SizeConst = 1 makes the marshaler copy exactly one element inline after the header; any
        /// data beyond that element is not carried by this struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public char[] Buffer;
    }

    public struct RGNDATAHEADER
    {
        public int dwSize;
        public int iType;
        public int nCount;
        public int nRgnSize;
        public RECT rcBound;
    }

    public struct RIP_INFO
    {
        public uint dwError;
        public SLE dwType;
    }

    /// <summary>
    /// CharSet.Unicode makes the ByValTStr field below a fixed inline buffer of 128 UTF-16
    /// characters, which is 256 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct RTL_OSVERSIONINFOEX
    {
        public int dwOSVersionInfoSize;
        public uint dwMajorVersion;
        public uint dwMinorVersion;
        public uint dwBuildNumber;
        public VER_PLATFORM dwPlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public ushort wServicePackMajor;
        public ushort wServicePackMinor;
        public VER_SUITE wSuiteMask;
        public VER_NT wProductType;
        /// <summary>
        /// Private and unused in managed code, but still declared so it takes its byte in the
        /// marshaled layout after wProductType.
        /// </summary>
        private byte wReserved;
    }
    #endregion
}
