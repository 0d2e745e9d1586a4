/*
 * Declares the managed forms of native structs for the print dialog, spooler jobs and printers,
 * tooltips, window classes, display configuration and outline font metrics. Each layout is
 * sequential, so field order and types must match the native struct exactly for the marshaler to
 * read and write them. The print dialog comes in two layouts that differ only in packing, and an
 * explicit conversion turns the 32-bit one into the default one field by field. The raw outline
 * metrics hold name offsets; a wrapper class pairs a copy of that struct with four name strings
 * the caller has already read.
 */
using System.Runtime.InteropServices;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace System.Native
{
    /// <summary>commdlg.h PRINTDLG as laid out for 64-bit processes.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTDLG
    {
        /// <summary>
        /// Must be set to the marshaled size of the layout actually passed: 120 bytes for this
        /// default-packed struct in a 64-bit process, against 66 for PRINTDLGX86.
        /// </summary>
        public int Size;
        public IntPtr hwndOwner;
        public IntPtr hDevMode;
        public IntPtr hDevNames;
        public IntPtr hDC;
        public PD_RETURN Flags;
        /// <summary>
        /// These WORD page and copy values are held as signed shorts, so anything from 32768 to
        /// 65535 reads back as a negative number.
        /// </summary>
        public short FromPage;
        public short ToPage;
        public short MinPage;
        public short MaxPage;
        public short Copies;
        /// <summary>
        /// With default packing in a 64-bit process, Copies ends at byte 54 and the marshaler pads
        /// to 56 so this handle is 8-aligned; that padding is what separates this layout from
        /// PRINTDLGX86.
        /// </summary>
        public IntPtr hInstance;
        public IntPtr CustData;
        public IntPtr hPrintHook;
        public IntPtr hSetupHook;
        /// <summary>
        /// CharSet.Auto decides whether the template names go out as ANSI or Unicode pointers; the
        /// marshaler allocates that native memory for the call.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string PrintTemplateName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string SetupTemplateName;
        public IntPtr hPrintTemplate;
        public IntPtr hSetupTemplate;

        /// <summary>
        /// The two layouts cannot be reinterpreted over the same memory because their offsets
        /// differ after Copies, so each field is copied by name. Handles are copied as plain
        /// values, not duplicated, so both structs refer to the same device mode and device names
        /// memory.
        /// </summary>
        public static explicit operator PRINTDLG(PRINTDLGX86 value)
        {
            return new PRINTDLG
            {
                Size = value.Size, hwndOwner = value.hwndOwner, hDevMode = value.hDevMode, hDevNames = value.hDevNames,
                hDC = value.hDC, Flags = value.Flags, FromPage = value.FromPage, ToPage = value.ToPage,
                MinPage = value.MinPage, MaxPage = value.MaxPage, Copies = value.Copies, hInstance = value.hInstance,
                CustData = value.CustData, hPrintHook = value.hPrintHook, hSetupHook = value.hSetupHook,
                PrintTemplateName = value.PrintTemplateName, SetupTemplateName = value.SetupTemplateName,
                hPrintTemplate = value.hPrintTemplate, hSetupTemplate = value.hSetupTemplate
            };
        }
    }

    /// <summary>commdlg.h PRINTDLG as packed on 32-bit systems (1-byte packing).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto, Pack = 1)]
    public struct PRINTDLGX86
    {
        public int Size;
        public IntPtr hwndOwner;
        public IntPtr hDevMode;
        public IntPtr hDevNames;
        public IntPtr hDC;
        public PD_RETURN Flags;
        public short FromPage;
        public short ToPage;
        public short MinPage;
        public short MaxPage;
        /// <summary>
        /// With Pack = 1 nothing pads after Copies: in 32 bits, Copies sits at 32 and hInstance at
        /// 34 rather than 36, which makes the whole struct 66 bytes.
        /// </summary>
        public short Copies;
        public IntPtr hInstance;
        public IntPtr CustData;
        public IntPtr hPrintHook;
        public IntPtr hSetupHook;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string PrintTemplateName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string SetupTemplateName;
        public IntPtr hPrintTemplate;
        public IntPtr hSetupTemplate;
    }

    /// <summary>winspool.h JOB_INFO_1.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct JOB_INFO_1
    {
        /// <summary>
        /// When the struct is marshaled out of a spooler buffer, each LPTStr field is read through
        /// a pointer into that same buffer, so the buffer must stay allocated until the struct has
        /// been read.
        /// </summary>
        public uint JobId;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrinterName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pMachineName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pUserName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDocument;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDatatype;
        [MarshalAs(UnmanagedType.LPTStr)] public string pStatus;
        public uint Status;
        public uint Priority;
        public uint Position;
        public uint TotalPages;
        public uint PagesPrinted;
        public SYSTEMTIME Submitted;
    }

    /// <summary>winspool.h JOB_INFO_2.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct JOB_INFO_2
    {
        public uint JobId;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrinterName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pMachineName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pUserName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDocument;
        [MarshalAs(UnmanagedType.LPTStr)] public string pNotifyName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDatatype;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrintProcessor;
        [MarshalAs(UnmanagedType.LPTStr)] public string pParameters;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDriverName;
        /// <summary>
        /// Left as a raw pointer, not marshaled; it points into the same spooler buffer and is no
        /// longer valid once that buffer is freed.
        /// </summary>
        public IntPtr pDevMode;
        [MarshalAs(UnmanagedType.LPTStr)] public string pStatus;
        public IntPtr pSecurityDescriptor;
        public uint Status;
        public uint Priority;
        public uint Position;
        public uint StartTime;
        public uint UntilTime;
        public uint TotalPages;
        public uint Size;
        public SYSTEMTIME Submitted;
        public uint Time;
        public uint PagesPrinted;
    }

    /// <summary>winspool.h JOB_INFO_3.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct JOB_INFO_3
    {
        public uint JobId;
        public uint NextJobId;
        public uint Reserved;
    }

    /// <summary>winspool.h PRINTER_INFO_1.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_INFO_1
    {
        public uint Flags;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDescription;
        [MarshalAs(UnmanagedType.LPTStr)] public string pName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pComment;
    }

    /// <summary>winspool.h PRINTER_INFO_2.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_INFO_2
    {
        /// <summary>
        /// The string fields and the two pointers that follow are all pointer-sized, so the uint
        /// fields start at an offset that changes between 32-bit and 64-bit processes; the order
        /// here must not change.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)] public string pServerName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrinterName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pShareName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPortName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDriverName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pComment;
        [MarshalAs(UnmanagedType.LPTStr)] public string pLocation;
        public IntPtr pDevMode;
        [MarshalAs(UnmanagedType.LPTStr)] public string pSepFile;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrintProcessor;
        [MarshalAs(UnmanagedType.LPTStr)] public string pDatatype;
        [MarshalAs(UnmanagedType.LPTStr)] public string pParameters;
        public IntPtr pSecurityDescriptor;
        public uint Attributes;
        public uint Priority;
        public uint DefaultPriority;
        public uint StartTime;
        public uint UntilTime;
        /// <summary>
        /// Typed as the flags enum, yet any status bit without a named member still arrives as its
        /// raw value and can be tested with a mask.
        /// </summary>
        public PRINTER_STATUS Status;
        public uint cJobs;
        public uint AveragePPM;
    }

    /// <summary>winspool.h PRINTER_INFO_3.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_INFO_3
    {
        /// <summary>
        /// Raw pointer to a self-relative security descriptor owned by the buffer it was read from.
        /// </summary>
        public IntPtr pSecurityDescriptor;
    }

    /// <summary>winspool.h PRINTER_INFO_4.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_INFO_4
    {
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrinterName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pServerName;
        public uint Attributes;
    }

    /// <summary>winspool.h PRINTER_INFO_5.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_INFO_5
    {
        [MarshalAs(UnmanagedType.LPTStr)] public string pPrinterName;
        [MarshalAs(UnmanagedType.LPTStr)] public string pPortName;
        public uint Attributes;
        public uint DeviceNotSelectedTimeout;
        public uint TransmissionRetryTimeout;
    }

    /// <summary>winspool.h PRINTER_INFO_6.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_INFO_6
    {
        /// <summary>
        /// The same status flags as PRINTER_INFO_2, given on their own for SetPrinter and
        /// GetPrinter at level 6.
        /// </summary>
        public PRINTER_STATUS dwStatus;
    }

    /// <summary>winspool.h PRINTER_INFO_7.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct PRINTER_INFO_7
    {
        [MarshalAs(UnmanagedType.LPTStr)] public string pszObjectGUID;
        public uint dwAction;
    }

    /// <summary>winspool.h PRINTER_INFO_8 (global DEVMODE).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_INFO_8
    {
        /// <summary>
        /// Points to a native DEVMODE whose size comes from its own size fields, so it is read or
        /// copied by hand rather than marshaled here.
        /// </summary>
        public IntPtr pDevMode;
    }

    /// <summary>winspool.h PRINTER_INFO_9 (per-user DEVMODE).</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PRINTER_INFO_9
    {
        public IntPtr DevMode;
    }

    /// <summary>commctrl.h TOOLINFO as the tooltip control reads it.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct TOOLINFO_TOOLTIP
    {
        /// <summary>
        /// Must be set to the marshaled size of this struct before the struct is sent to the
        /// tooltip control.
        /// </summary>
        public int cbSize;
        public TTF uFlags;
        public IntPtr hwnd;
        public IntPtr uId;
        public RECT rect;
        public IntPtr hinst;
        /// <summary>
        /// Kept as a raw pointer, so the caller allocates and frees the text and must keep it alive
        /// while the control may read it.
        /// </summary>
        public IntPtr lpszText;
        public IntPtr lParam;
        public IntPtr lpReserved;
    }

    /// <summary>winuser.h WNDCLASS with a managed window procedure delegate, passed by value.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class WNDCLASS_D
    {
        public uint Style;
        /// <summary>
        /// Marshaled as a native function pointer; the delegate object must stay referenced for as
        /// long as the window class can call it, or the garbage collector may free it while native
        /// code still holds its address.
        /// </summary>
        public WndProc WndProc;
        public int ClsExtra;
        public int WndExtra;
        public IntPtr Instance;
        public IntPtr Icon;
        public IntPtr Cursor;
        public IntPtr Background;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string MenuName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string ClassName;
    }

    /// <summary>winuser.h WNDCLASS with the window procedure as a raw pointer.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct WNDCLASS_PTR
    {
        public uint Style;
        /// <summary>
        /// A function pointer obtained elsewhere, for example from
        /// Marshal.GetFunctionPointerForDelegate, in which case the same lifetime rule applies to
        /// the delegate behind it.
        /// </summary>
        public IntPtr WndProc;
        public int ClsExtra;
        public int WndExtra;
        public IntPtr Instance;
        public IntPtr Icon;
        public IntPtr Cursor;
        public IntPtr Background;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string MenuName;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string ClassName;
    }

    /// <summary>wingdi.h DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY.</summary>
    public enum DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY : uint { }

    /// <summary>wingdi.h DISPLAYCONFIG_PATH_TARGET_INFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DISPLAYCONFIG_PATH_TARGET_INFO
    {
        /// <summary>
        /// The adapter LUID together with id identifies the target; id alone is only unique within
        /// one adapter.
        /// </summary>
        public LUID adapterId;
        public uint id;
        /// <summary>
        /// Index into the mode array returned with the path array, not into the path array itself.
        /// </summary>
        public uint modeInfoIdx;
        public DISPLAYCONFIG_VIDEO_OUTPUT_TECHNOLOGY outputTechnology;
        public DISPLAYCONFIG_ROTATION rotation;
        public uint scaling;
        public DISPLAYCONFIG_RATIONAL refreshRate;
        public DISPLAYCONFIG_SCANLINE_ORDERING scanLineOrdering;
        /// <summary>
        /// Marshaled as a 4-byte Win32 BOOL, so any nonzero value reads as true.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool targetAvailable;
        public uint statusFlags;
    }

    /// <summary>wingdi.h DISPLAYCONFIG_VIDEO_SIGNAL_INFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DISPLAYCONFIG_VIDEO_SIGNAL_INFO
    {
        /// <summary>
        /// The only 64-bit field here, so the marshaler aligns the struct to 8 bytes.
        /// </summary>
        public ulong pixelRate;
        public DISPLAYCONFIG_RATIONAL hSyncFreq;
        public DISPLAYCONFIG_RATIONAL vSyncFreq;
        public DISPLAYCONFIG_2DREGION activeSize;
        public DISPLAYCONFIG_2DREGION totalSize;
        public uint videoStandard;
        public DISPLAYCONFIG_SCANLINE_ORDERING scanLineOrdering;
    }

    /// <summary>wingdi.h OUTLINETEXTMETRIC as read from unmanaged memory; the name fields are byte offsets.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct _OUTLINETEXTMETRIC
    {
        public uint Size;
        public TEXTMETRIC TextMetrics;
        /// <summary>
        /// Filler and the ten PANOSE bytes take 11 bytes, so the marshaler inserts one byte of
        /// padding before Selection to keep it 4-aligned, as the native layout does.
        /// </summary>
        public byte Filler;
        public PANOSE PanoseNumber;
        public uint Selection;
        public uint Type;
        public int CharSlopeRise;
        public int CharSlopeRun;
        public int ItalicAngle;
        public uint EMSquare;
        public int Ascent;
        public int Descent;
        public uint LineGap;
        public uint CapEmHeight;
        public uint XHeight;
        public RECT FontBox;
        public int MacAscent;
        public int MacDescent;
        public uint MacLineGap;
        public uint MinimumPPEM;
        public POINT SubscriptSize;
        public POINT SubscriptOffset;
        public POINT SuperscriptSize;
        public POINT SuperscriptOffset;
        public uint StrikeoutSize;
        public int StrikeoutPosition;
        public int UnderscoreSize;
        public int UnderscorePosition;
        /// <summary>
        /// This and the next three fields are offsets from the start of the buffer the metrics were
        /// read from; a name is read by adding its offset to that buffer's address, e.g. an offset
        /// of 232 means the string starts 232 bytes past the buffer's start.
        /// </summary>
        public uint FamilyName;
        public uint FaceName;
        public uint StyleName;
        public uint FullName;
    }

    /// <summary>wingdi.h PANOSE.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PANOSE
    {
        public byte FamilyType;
        public byte SerifStyle;
        public byte Weight;
        public byte Proportion;
        public byte Contrast;
        public byte StrokeVariation;
        public byte ArmStyle;
        public byte Letterform;
        public byte Midline;
        public byte XHeight;
    }

    /// <summary>The outline metrics of a font with its four names read out.</summary>
    public class OUTLINETEXTMETRIC
    {
        /// <summary>
        /// Assigning the ref argument copies the whole struct into Metric, so the caller's
        /// unmanaged buffer can be freed once the four names have been read out of it.
        /// </summary>
        public OUTLINETEXTMETRIC(ref _OUTLINETEXTMETRIC metric, string familyName, string faceName, string styleName, string fullName)
        {
            Metric = metric;
            FamilyName = familyName;
            FaceName = faceName;
            StyleName = styleName;
            FullName = fullName;
        }

        /// <summary>
        /// Setters are private, so the metrics and names cannot be changed from outside after
        /// construction.
        /// </summary>
        public _OUTLINETEXTMETRIC Metric { get; private set; }
        public string FamilyName { get; private set; }
        public string FaceName { get; private set; }
        public string StyleName { get; private set; }
        public string FullName { get; private set; }
    }
}
