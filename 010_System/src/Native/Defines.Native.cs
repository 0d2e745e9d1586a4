/*
 * Declares managed copies of native Windows structures and enums, plus one hook callback delegate.
 * They cover Bluetooth pairing and radio queries, button and combo box controls, common-control
 * custom draw, the file dialog, IME candidate and composition windows, serial port settings and
 * metafile color records. None of the types holds behaviour. Each struct's field order and
 * marshalling attributes set the byte layout that native code reads or writes. C# structs default
 * to sequential layout, so reordering, adding or retyping a field shifts every later offset. Enum
 * members hold the raw native numbers and are cast to and from integers where they cross into
 * native code.
 */
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Management;
using System.Security.Principal;
using System.Security.Permissions;
using System.Runtime.Remoting.Messaging;

namespace System.Native
{
    /// <summary>
    /// Fields are laid out in declaration order, so BlendOp must stay first and AlphaFormat last.
    /// As a byte, SourceConstantAlpha ranges from 0 to 255.
    /// </summary>
    public struct BLENDFUNCTION 
    {
        public AC BlendOp;                       
        public byte BlendFlags;                
        public byte SourceConstantAlpha;       
        public AC AlphaFormat;                 
    }

    // 1029
    internal struct BLUETOOTH_AUTHENTICATE_RESPONSE__NUMERIC_COMPARISON_PASSKEY_INFO
    {
        internal long AddressRemote; // BT_ADDR
        internal BLUETOOTH_AUTHENTICATION_METHOD AuthMethod;
        internal UInt32 NumericCompPasskey;
        /// <summary>
        /// The 28 padding bytes make passkey plus padding span 32 bytes. That equals
        /// BLUETOOTH_OOB_DATA_INFO (32), and BLUETOOTH_PIN_INFO (20) plus its 12 padding bytes, so
        /// NegativeResponse lands at the same offset in all three response variants.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        private byte[] Padding;
        internal Byte NegativeResponse;
    }

    // 1034
    internal struct BLUETOOTH_AUTHENTICATE_RESPONSE__OOB_DATA_INFO
    {
        /// <summary>
        /// OobInfo already fills the full 32 bytes, so this variant needs no padding before
        /// NegativeResponse.
        /// </summary>
        internal long AddressRemote; // BT_ADDR
        internal BLUETOOTH_AUTHENTICATION_METHOD AuthMethod;
        internal BLUETOOTH_OOB_DATA_INFO OobInfo;
        internal Byte NegativeResponse;
    }

    // bluetoothapis.h:1019
    internal struct BLUETOOTH_AUTHENTICATE_RESPONSE__PIN_INFO
    {
        internal long AddressRemote; // BT_ADDR
        internal BLUETOOTH_AUTHENTICATION_METHOD AuthMethod;
        internal BLUETOOTH_PIN_INFO PinInfo;
        /// <summary>
        /// BLUETOOTH_PIN_INFO is fixed at 20 bytes, and these 12 bytes bring it to the 32 that the
        /// other response variants use.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        private byte[] Padding;
        internal Byte NegativeResponse;
    }

    //1007
    internal struct BLUETOOTH_AUTHENTICATION_CALLBACK_PARAMS
    {
        internal BLUETOOTH_DEVICE_INFO DeviceInfo;
        /// <summary>
        /// These enum fields arrive as raw native numbers, and a C# enum can hold any value of its
        /// underlying type, so values with no declared member can still appear.
        /// </summary>
        internal BLUETOOTH_AUTHENTICATION_METHOD AuthenticationMethod;
        internal BLUETOOTH_IO_CAPABILITY IoCapability;
        internal BLUETOOTH_AUTHENTICATION_REQUIREMENTS AuthenticationRequirements;
        internal UInt32 NumericValuePasskey;
    }

    //1008
    internal enum BLUETOOTH_AUTHENTICATION_METHOD
    {
        /// <summary>
        /// Numbering starts at 1 and no member is 0, so default(BLUETOOTH_AUTHENTICATION_METHOD)
        /// matches none of the names.
        /// </summary>
        LEGACY = 0x001,
        OOB = 0x002,
        NUMERIC_COMPARISON = 0x003,
        PASSKEY_NOTIFICATION = 0x004,
        PASSKEY = 0x005
    }

    // 1016
    internal enum BLUETOOTH_AUTHENTICATION_REQUIREMENTS
    {
        /// <summary>
        /// For values 0 through 5, the low bit tells whether MITM protection is required: 0x03
        /// (0b11) is required with bonding, while 0x04 (0b100) is not required with general
        /// bonding. Check NotDefined (0xff) first, because its low bit is also set.
        /// </summary>
        MITMProtectionNotRequired = 0x00,
        MITMProtectionRequired = 0x01,
        MITMProtectionNotRequiredBonding = 0x02,
        MITMProtectionRequiredBonding = 0x03,
        MITMProtectionNotRequiredGeneralBonding = 0x04,
        MITMProtectionRequiredGeneralBonding = 0x05,
        MITMProtectionNotDefined = 0xff,
    }

    //516
    internal struct BLUETOOTH_COD_PAIRS
    {
        public UInt32 CODMask;

        /// <summary>
        /// LPWStr marshals the description as a pointer to a UTF-16 string, not inline characters,
        /// so a pointer-sized field follows CODMask.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pcszDescription;
    }

    // 1036
    internal struct BLUETOOTH_FIND_RADIO_PARAMS
    {
        /// <summary>
        /// The only field is the record's own byte count, so a caller filling it with the
        /// marshalled size would pass 4.
        /// </summary>
        public Int32 Size;
    }

    //1010
    internal enum BLUETOOTH_IO_CAPABILITY
    {
        /// <summary>
        /// Values 0 to 3 are real capabilities, and UNDEFINED sits apart at 0xff (255), so range
        /// checks must treat it separately.
        /// </summary>
        DISPLAYONLY = 0x00,
        DISPLAYYESNO = 0x01,
        KEYBOARDONLY = 0x02,
        NOINPUTNOOUTPUT = 0x03,
        UNDEFINED = 0xff,
    }

    //747
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct BLUETOOTH_LOCAL_SERVICE_INFO
    {
        /// <summary>
        /// UnmanagedType.Bool makes this a 4-byte integer, where 0 reads as false and any non-zero
        /// value as true.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool Enabled;
        public BT_ADDR Addr;
        /// <summary>
        /// With CharSet.Unicode, each ByValTStr buffer holds 256 UTF-16 characters inline (512
        /// bytes), so Name and DeviceString add 1024 bytes after Addr. Longer strings are cut to
        /// fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Name;  
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DeviceString;
    }

    //1019
    [StructLayout(LayoutKind.Sequential, Size = 32)]
    internal struct BLUETOOTH_OOB_DATA_INFO
    {
        /// <summary>
        /// The two inline 16-byte arrays account for all 32 bytes of the declared Size.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        internal byte[] C;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        internal byte[] R;
    }

    // 1023
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    internal struct BLUETOOTH_PIN_INFO
    {
        /// <summary>
        /// Size = 20 is the 16-byte Pin array plus the 4-byte PinLength, with no gap between them.
        /// </summary>
        internal const Int32 BTH_MAX_PIN_SIZE = 16;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = BTH_MAX_PIN_SIZE)]
        internal byte[] Pin;
        internal Int32 PinLength;
    }

    // 235
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct BLUETOOTH_RADIO_INFO
    {
        internal Int32 Size;
        internal Int64 Address;
        /// <summary>
        /// CharSet.Unicode makes Name 248 UTF-16 characters inline (496 bytes). The U2 attribute
        /// below forces Manufacturer to a 2-byte unsigned value, whatever BTH_MANUFACTURER's own
        /// underlying type is.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 248)]
        internal string Name;
        internal UInt32 ClassOfDevice;
        internal UInt16 Subversion;
        [MarshalAs(UnmanagedType.U2)]
        internal BTH_MANUFACTURER Manufacturer;
    }

    //497
    internal struct BLUETOOTH_SELECT_DEVICE_PARAMS
    {
        public Int32 Size;
        public UInt32 NumOfClasses;

        public BLUETOOTH_COD_PAIRS[] ClassOfDevices;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string Info;

        public IntPtr hwndParent;

        /// <summary>
        /// Each of the six bool fields marshals as a 4-byte BOOL through UnmanagedType.Bool, not as
        /// a single byte.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool ForceAuthentication;

        [MarshalAs(UnmanagedType.Bool)]
        public bool ShowAuthenticated;

        [MarshalAs(UnmanagedType.Bool)]
        public bool ShowRemembered;

        [MarshalAs(UnmanagedType.Bool)]
        public bool ShowUnknown;

        [MarshalAs(UnmanagedType.Bool)]
        public bool AddNewDeviceWizard;

        [MarshalAs(UnmanagedType.Bool)]
        public bool SkipServicesPage;
        
        public PFN_DEVICE_CALLBACK pfnDeviceCallback;
        public IntPtr Param;
        public UInt32 NumDevices;

        public BLUETOOTH_DEVICE_INFO[] Devices;
    }

    /// <summary>
    /// Button message codes form the consecutive block 0x00F0 to 0x00F7. They are sent as single
    /// message numbers, never combined.
    /// </summary>
    public enum BM
    {
        GETCHECK   = 0x00F0,
        SETCHECK   = 0x00F1,
        GETSTATE   = 0x00F2,
        SETSTATE   = 0x00F3,
        SETSTYLE   = 0x00F4,
        CLICK      = 0x00F5,
        GETIMAGE   = 0x00F6,
        SETIMAGE   = 0x00F7,

    }

    /// <summary>
    /// PUSHED, UNPUSHED and DBLCLK equal HILITE (2), UNHILITE (3) and DOUBLECLICKED (5), so
    /// comparisons treat each pair alike, and ToString on such a value may return either name.
    /// </summary>
    public enum BN       // Button control notification codes
    {
        CLICKED      =     ( 0 ),
        PAINT        =     ( 1 ),
        HILITE       =     ( 2 ),
        UNHILITE     =     ( 3 ),
        DISABLE      =     ( 4 ),
        DOUBLECLICKED=     ( 5 ),
        PUSHED       =     BN.HILITE,
        UNPUSHED     =     BN.UNHILITE,
        DBLCLK       =     BN.DOUBLECLICKED,
        SETFOCUS     =     ( 6 ),
        KILLFOCUS    =     ( 7 ),

    }

    /// <summary>
    /// HOLLOW and NULL share the value 1. The styles run from 0 to 9 and are used as single values,
    /// not flags.
    /// </summary>
    public enum BRUSH_STYLE : uint
    {
        SOLID = 0,
        HOLLOW = 1,
        NULL = 1,
        HATCHED = 2,
        PATTERN = 3,
        INDEXED = 4,
        DIBPATTERN = 5,
        DIBPATTERNPT = 6,
        PATTERN8X8 = 7,
        DIBPATTERN8X8 = 8,
        MONOPATTERN = 9,
    }


    /// <summary>
    /// Despite [Flags], the low four bits hold one button type from 0 to 11, so mask with TYPEMASK
    /// and compare. AUTOCHECKBOX (3) would also pass HasFlag(CHECKBOX) and HasFlag(DEFPUSHBUTTON).
    /// PUSHBUTTON and TEXT are 0, so HasFlag on them is always true.
    /// </summary>
    [Flags]
    public enum BS : long        // Button Control Styles
    {
        PUSHBUTTON     = 0x00000000L,
        DEFPUSHBUTTON  = 0x00000001L,
        CHECKBOX       = 0x00000002L,
        AUTOCHECKBOX   = 0x00000003L,
        RADIOBUTTON    = 0x00000004L,
        THREEDSTATE    = 0x00000005L,
        AUTO3STATE     = 0x00000006L,
        GROUPBOX       = 0x00000007L,
        USERBUTTON     = 0x00000008L,
        AUTORADIOBUTTON= 0x00000009L,
        PUSHBOX        = 0x0000000AL,
        OWNERDRAW      = 0x0000000BL,
        TYPEMASK       = 0x0000000FL,
        LEFTTEXT       = 0x00000020L,
        TEXT           = 0x00000000L,
        ICON           = 0x00000040L,
        BITMAP         = 0x00000080L,
        LEFT           = 0x00000100L,
        RIGHT          = 0x00000200L,
        /// <summary>
        /// CENTER (0x300) is LEFT | RIGHT and VCENTER (0xC00) is TOP | BOTTOM, so test alignment by
        /// comparing the masked pair of bits, not one bit.
        /// </summary>
        CENTER         = 0x00000300L,
        TOP            = 0x00000400L,
        BOTTOM         = 0x00000800L,
        VCENTER        = 0x00000C00L,
        PUSHLIKE       = 0x00001000L,
        MULTILINE      = 0x00002000L,
        NOTIFY         = 0x00004000L,
        FLAT           = 0x00008000L,
        RIGHTBUTTON    =     LEFTTEXT,

    }


    /// <summary>
    /// UNCHECKED is 0, so HasFlag(UNCHECKED) is true for every value; test it by equality. CHECKED
    /// and INDETERMINATE are separate bits.
    /// </summary>
    [Flags]
    public enum BST      // Button States
    {
        UNCHECKED      = 0x0000,
        CHECKED        = 0x0001,
        INDETERMINATE  = 0x0002,
        PUSHED         = 0x0004,
        FOCUS          = 0x0008,
    }

    /// <summary>
    /// The status bits sit in the upper 16 bits, so Connected | Authenticated is 0x50000. None
    /// means no bit is set.
    /// </summary>
    [Flags]
    internal enum BTHNS_RESULT
    {
        None = 0,

        Connected = 0x00010000,
        Remembered = 0x00020000,
        Authenticated = 0x00040000,
    }

    //312
    internal struct BTH_DEVICE_INFO
    {
        internal BDIF Flags;
        internal Int64 Address;
        internal UInt32 ClassOfDevice;

        /// <summary>
        /// Name is 248 raw bytes rather than a string, so turning it into text is left to whoever
        /// reads the struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 248)]
        internal byte[] Name;
    }

    /// <summary>
    /// Backed by byte, so it takes a single byte when embedded in a native record.
    /// </summary>
    public enum BTH_MODE : byte
    {
        ACTIVE = 0x00,       // actual mode is Active 
        HOLD = 0x01,       // actual mode is Hold 
        SNIFF = 0x02,       // actual mode is Sniff 
        PARK = 0x03        // actual mode is Park 
    }

    //700
    internal struct BTH_RADIO_IN_RANGE
    {
        internal BTH_DEVICE_INFO DeviceInfo;
        internal BDIF PreviousDeviceFlags;
    }

    internal struct BTH_RADIO_OUT_OF_RANGE
    {
        /// <summary>
        /// Carries only the 64-bit device address, with no other device details.
        /// </summary>
        internal Int64 DeviceAddress;
    }

    public struct BUTTON_SPLITINFO
    {
        /// <summary>
        /// mask selects which of the following fields are meaningful for a get or set.
        /// </summary>
        public UInt32 mask;
        public IntPtr himlGlyph;
        public UInt32 uSplitStyle;
        public SIZE size;
    }


    /// <summary>
    /// Error (0) is not a mode to set; it is the value that reports failure when the previous mode
    /// is returned.
    /// </summary>
    public enum BkMode
    {
        Error = 0,
        Transparent = 1,
        Opaque = 2,
    }

    public enum BootType
    {
        Normal = 0,
        SafeMode = 1,
        SafeModeWithNetwork = 2,
    }


    public struct CANDIDATEFORM
    {
        /// <summary>
        /// dwIndex and dwStyle are plain Int32 here, unlike COMPOSITIONFORM.dwStyle, which is typed
        /// as CFS. Cast CFS values to int when filling this struct.
        /// </summary>
        public Int32 dwIndex;
        public Int32 dwStyle;
        public POINT ptCurrentPos;
        public RECT rcArea;
    }

    public struct CANDIDATELIST
    {
        public Int32 dwSize;
        public Int32 dwStyle;                  // IME candidate list style
        public Int32 dwCount;                  // total number of candidate strings in list
        public Int32 dwSelection;              // current selection from first
        public Int32 dwPageStart;              // start of the current showing candidates
                                               // only valid if dwStyle is IME_CAND_READ (see dwPageSize)
        public Int32 dwPageSize;               // size of candidate strings to be shown
        /// <summary>
        /// SizeConst = 1 copies only the first offset. The other offsets and the candidate strings
        /// that follow in native memory, counted by dwCount, are not reached through this field and
        /// must be read from the raw buffer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public Int32[] dwOffset;               // start of the candidates followed by strings
    }

    /// <summary>
    /// The values are single bits (1, 2, 4), but without [Flags] OR-ed combinations still work as
    /// numbers while ToString prints the number instead of names.
    /// </summary>
    public enum CAP
    {
        COMPSTR = 0x1,
        MAKEREAD = 0x2,
        SETRECONVERTSTRING = 0x4,
    }

    // from commctrl.h:6064
    public enum CBEM 
    {
        /// <summary>
        /// GETEXSTYLE and GETEXTENDEDSTYLE both equal 0x0409. The three CCM-derived members reuse
        /// the common-control codes 0x2005, 0x2006 and 0x200B through int casts.
        /// </summary>
        INSERTITEMA     = 0x0401,
        SETIMAGELIST    = 0x0402,
        GETIMAGELIST    = 0x0403,
        DELETEITEM      = 0x0144,
        GETCOMBOCONTROL = 0x0406,
        GETEDITCONTROL  = 0x0407,
        SETEXSTYLE      = 0x0408, // use SETEXTENDEDSTYLE instead
        SETEXTENDEDSTYLE = 0x040E, // lParam == style, wParam == mask (0 for all bits)
        GETEXSTYLE      = 0x0409, // use GETEXTENDEDSTYLE instead
        GETEXTENDEDSTYLE = 0x0409,
        SETUNICODEFORMAT = (int)CCM.SETUNICODEFORMAT,
        GETUNICODEFORMAT = (int)CCM.GETUNICODEFORMAT,
        HASEDITCHANGED  = 0x040A, // Use to determine if the user modified the contents of the edit box.
        INSERTITEM      = 0x040B,
        SETITEM         = 0x040C,
        GETITEM         = 0x040D,
        SETWINDOWTHEME  = (int)CCM.SETWINDOWTHEME,
    }

    public enum CBEN : int
    {
        /// <summary>
        /// Notification codes are negative and count down from -801. -803 and -805 have no member,
        /// so a switch over them needs a default branch.
        /// </summary>
        INSERTITEM      = -801,
        DELETEITEM      = -802,
        BEGINEDIT       = -804,
        ENDEDIT         = -806,
        GETDISPINFO     = -807,
        DRAGBEGIN       = -809,
    }

    public enum CBES_EX : int
    {
        /// <summary>
        /// Each extended style is a single bit from 0x01 to 0x20, so styles combine with |.
        /// </summary>
        NOEDITIMAGE              = 0x00000001,
        NOEDITIMAGEINDENT        = 0x00000002,      // Text is not indented when no image is displayed
        PATHWORDBREAKPROC        = 0x00000004,
        NOSIZELIMIT              = 0x00000008,      // Combo-box doesn't set its size limit
        CASESENSITIVE            = 0x00000010,      // auto-completion is case-sensitive
        TEXTENDELLIPSIS          = 0x000000020      // when the text is too long to be displayed in the edit
                                                    //   control, it is truncated in the middle and shows an ellipsis
                                                    //   to indicate that. This is a global setting and affects
                                                    //   auto-completion and normal control mode.
                                                    //   NOTE that using this style will override the normal ES_ECODE
                                                    //   edit control style when the user sets focus to the edit control
                                                    //   and so will prevent editing the text in the control. (when the
                                                    //   control loses focus the style will be applied and the ellipsis, if any,
                                                    //   will be shown; this is to ensure getting the correct value of the
                                                    //   text when the user tries to edit it)
    }

    /// <summary>
    /// Each member's value equals its rate, e.g. (uint)CBR.Cbr9600 is 9600, so members can be
    /// compared or printed directly as numbers.
    /// </summary>
    internal enum CBR : uint
    {
        Cbr110 = 110,
        Cbr300 = 300,
        Cbr600 = 600,
        Cbr1200 = 1200,
        Cbr2400 = 2400,
        Cbr4800 = 4800,
        Cbr9600 = 9600,
        Cbr14400 = 14400,
        Cbr19200 = 19200,
        Cbr38400 = 38400,
        Cbr56000 = 56000,
        Cbr57600 = 57600,
        Cbr115200 = 115200,
        Cbr128000 = 128000,
        Cbr256000 = 256000,
    }

    /// <summary>
    /// SIMPLE (1), DROPDOWN (2) and DROPDOWNLIST (3) share the low two bits, so read the box type
    /// as style &amp; 3 and compare. DROPDOWNLIST would also pass HasFlag(SIMPLE) and
    /// HasFlag(DROPDOWN). The other members are independent bits.
    /// </summary>
    [Flags]
    internal enum CBS : uint
    {
        SIMPLE = 0x0001,
        DROPDOWN = 0x0002,
        DROPDOWNLIST = 0x0003,
        AUTOHSCROLL = 0x0040,
        OEMCONVERT = 0x0080,
        SORT = 0x0100,
        HASSTRINGS = 0x0200,
        NOINTEGRALHEIGHT = 0x0400,
        DISABLENOSCROLL = 0x0800,
        UPPERCASE = 0x2000,
        LOWERCASE = 0x4000,
        TABSTOP = 0x10000,
    }

    // hook procs
    public delegate IntPtr CBTProc(HCBT nCode, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Common-control messages are offsets from 0x2000 (8192), and LAST (0x2200) marks the top of
    /// that block. For example, SETWINDOWTHEME is 0x2000 + 0xB = 0x200B.
    /// </summary>
    public enum CCM
    {
        LAST           = (0x2000+0x200),
        SETBKCOLOR     = (0x2000+1),                 // lParam is bkColor
        SETCOLORSCHEME = (0x2000+2),                 // lpcs is new color scheme
        GETCOLORSCHEME = (0x2000+3),                // fills in COLORSCHEME pointed to by lParam
        GETDROPTARGET  = (0x2000+4),
        SETUNICODEFORMAT = (0x2000+5),
        GETUNICODEFORMAT = (0x2000+6),
        SETVERSION     =(0x2000+0x7),
        GETVERSION     =(0x2000+0x8),
        SETNOTIFYWINDOW=(0x2000+0x9),                   // wParam == hwndParent.
        SETWINDOWTHEME =(0x2000+0xb),
        DPISCALE       = (0x2000+0xc),                    // wParam == TRUE if PerMonitor V2.
    }

    /// <summary>
    /// TOP (1), NOMOVEY (2) and BOTTOM (3) overlap in the low two bits. LEFT, RIGHT and NOMOVEX add
    /// VERT (0x80), giving 0x81, 0x83 and 0x82. HasFlag(TOP) is therefore true for BOTTOM, LEFT and
    /// RIGHT, so compare masked values instead.
    /// </summary>
    [Flags]
    internal enum CCS : long
    {
        TOP = 0x00000001,
        NOMOVEY = 0x00000002,
        BOTTOM = 0x00000003,
        NORESIZE = 0x00000004,
        NOPARENTALIGN = 0x00000008,
        ADJUSTABLE = 0x00000020,
        NODIVIDER = 0x00000040,
        VERT = 0x00000080,
        LEFT = VERT + TOP,
        RIGHT = VERT + BOTTOM,
        NOMOVEX = VERT + NOMOVEY,
    }

    /// <summary>
    /// The low word holds one drawing stage as a value, and PREERASE (3) contains the bits of
    /// PREPAINT and POSTPAINT, so compare stages by equality. ITEM (0x10000) and SUBITEM (0x20000)
    /// sit above that, e.g. ITEMPREPAINT is 0x10001.
    /// </summary>
    [Flags]
    public enum CDDS     // this mask describes the 'what' and 'when' 
                        // notification codes.
    {
        PREPAINT     = 0x00000001,
        POSTPAINT    = 0x00000002,
        PREERASE     = 0x00000003,
        POSTERASE    = 0x00000004,
    // the 0x000010000 bit means it's individual item specific
        ITEM         = 0x00010000,
        ITEMPREPAINT = (ITEM | PREPAINT),           // or these with the above flags
        ITEMPOSTPAINT= (ITEM | POSTPAINT),          // or these with the above flags
        ITEMPREERASE = (ITEM | PREERASE),           // or these with the above flags
        ITEMPOSTERASE= (ITEM | POSTERASE),          // or these with the above flags
        SUBITEM      = 0x00020000,                 // valid if supporting subselect.

        // these are the extended flags.
        SUBITEMPREPAINT = ( SUBITEM | ITEMPREPAINT ),
        /// <summary>
        /// These members combine both upper bits, e.g. SUBITEMPOSTPAINT is 0x20000 | 0x10000 | 0x2
        /// = 0x30002.
        /// </summary>
        SUBITEMPOSTPAINT = ( SUBITEM | ITEMPOSTPAINT ),
        SUBITEMPREERASE = ( SUBITEM | ITEMPREERASE ),
        SUBITEMPOSTERASE = ( SUBITEM | ITEMPOSTERASE ),
    }

    /// <summary>
    /// Item state bits, each a single power of two from 0x1 to 0x200, so several may be set at once
    /// for one item.
    /// </summary>
    [Flags]
    public enum CDIS
    {
        SELECTED = 0x0001,
        GRAYED = 0x0002,
        DISABLED = 0x0004,
        CHECKED = 0x0008,
        FOCUS = 0x0010,
        DEFAULT = 0x0020,
        HOT = 0x0040,
        MARKED = 0x0080,
        INDETERMINATE = 0x0100,
        SHOWKEYBOARDCUES = 0x0200,
    }

    /// <summary>
    /// Dialog messages are offsets 100 to 106 above WM.USER, computed through an int cast because
    /// WM is another enum.
    /// </summary>
    public enum CDM
    {
        GETSPEC = ((int)WM.USER + 100),
        GETFILEPATH = ((int)WM.USER + 101),
        GETFOLDERPATH = ((int)WM.USER + 102),
        GETFOLDERIDLIST = ((int)WM.USER + 103),
        SETCONTROLTEXT = ((int)WM.USER + 104),
        HIDECONTROL = ((int)WM.USER + 105),
        SETDEFEXT = ((int)WM.USER + 106),
    }

    /// <summary>
    /// Codes count downward from -601, so INITDONE is -601 and TYPECHANGE is -601 - 6 = -607.
    /// </summary>
    public enum CDN
    {
        INITDONE        = (-601 - 0x0000),
        SELCHANGE       = (-601 - 0x0001),
        FOLDERCHANGE    = (-601 - 0x0002),
        SHAREVIOLATION  = (-601 - 0x0003),
        HELP            = (-601 - 0x0004),
        FILEOK          = (-601 - 0x0005),
        TYPECHANGE      = (-601 - 0x0006),
    }

    /// <summary>
    /// NOTIFYSUBITEMDRAW and NOTIFYITEMDRAW share 0x20, so a value cannot tell them apart.
    /// DODEFAULT is 0, so HasFlag(DODEFAULT) is always true.
    /// </summary>
    [Flags]
    public enum CDRF     // custom draw return flags
                        // (the low word can be the current item state)
    {
        DODEFAULT          = 0x00000000,
        NEWFONT            = 0x00000002,
        SKIPDEFAULT        = 0x00000004,
        DOERASE            = 0x00000008,
        NOTIFYPOSTPAINT    = 0x00000010,
        NOTIFYITEMDRAW     = 0x00000020,
        NOTIFYPOSTERASE    = 0x00000040,
        NOTIFYSUBITEMDRAW  = 0x00000020,
        SKIPPOSTPAINT      = 0x00000100,
    }

    /// <summary>
    /// DYNAMIC is 0, meaning no other bit is set, so HasFlag cannot detect it. RESET (0x40000000)
    /// and NORESET (0x10000000) are high bits kept apart from the low option bits.
    /// </summary>
    [Flags]
    public enum CDS : uint
    {
        UPDATEREGISTRY  = 0x00000001,
        TEST            = 0x00000002,
        FULLSCREEN      = 0x00000004,
        GLOBAL          = 0x00000008,
        SET_PRIMARY     = 0x00000010,
        VIDEOPARAMETERS = 0x00000020,
        RESET           = 0x40000000,
        NORESET         = 0x10000000,

        DYNAMIC = 0,
        ENABLE_UNSAFE_MODES = 0x00000100,
        DISABLE_UNSAFE_MODES = 0x00000200,
    }

    /// <summary>
    /// Error bits accumulate, so one value may report several at once, e.g. OVERRUN | FRAME is
    /// 0x000A.
    /// </summary>
    [Flags]
    public enum CE       // link error codes
    {
        RXOVER          = 0x0001,
        OVERRUN         = 0x0002,
        RXPARITY        = 0x0004,
        FRAME           = 0x0008,
        BREAK           = 0x0010,
        TxQueueFull     = 0x0100,
        LptTimeout      = 0x0200,
        LptIoError      = 0x0400,
        DeviceNotSelected = 0x0800,
        LptOutOfPaper   = 0x1000,
        ModeNotSupported  = 0x8000,
    }


    /// <summary>
    /// DEFAULT is 0 and the other members are single bits. COMPOSITIONFORM.dwStyle takes this type
    /// directly.
    /// </summary>
    public enum CFS
    {
        DEFAULT = 0,
        RECT = 0x0001,
        POINT = 0x0002,
        FORCE_POSITION = 0x0020,
        CANDIDATEPOS = 0x0040,
        EXCLUDE = 0x0080,
    }

    /// <summary>
    /// Backed by ushort, so it fits a 16-bit channel-count field.
    /// </summary>
    public enum CHANNELS : ushort
    {
        MONO = 1,
        STEREO = 2,
    }

    public struct CIEXYZ
    {
        public UInt32 ciexyzX;
        public UInt32 ciexyzY;
        public UInt32 ciexyzZ;
    }

    /// <summary>
    /// Three CIEXYZ values of three UInt32 each make 36 bytes, laid out red, green, blue in that
    /// order.
    /// </summary>
    public struct CIEXYZTRIPLE
    {
        public CIEXYZ ciexyzRed;
        public CIEXYZ ciexyzGreen;
        public CIEXYZ ciexyzBlue;
    }

    public enum CLIP_PRECIS : byte
    {
        DEFAULT = 0,
        CHARACTER = 1,
        STROKE = 2,
    }

    /// <summary>
    /// unchecked casts are needed because both hex literals exceed int.MaxValue. NONE becomes -1
    /// (all 32 bits set) and DEFAULT becomes -16777216.
    /// </summary>
    public enum CLR
    {
        NONE       =   unchecked((int)0xFFFFFFFF),
        DEFAULT    =   unchecked((int)0xFF000000), 
    }

    public struct COLORCORRECTPALETTE
    {
        /// <summary>
        /// The EMR record header comes first, so the struct maps onto a metafile record that starts
        /// with that header, followed by four Int32 fields.
        /// </summary>
        public EMR emr;
        public Int32 ihPalette;
        public Int32 nFirstEntry;
        public Int32 nPalEntries;
        public Int32 nReserved;

    }

    public struct COLORMATCHTOTARGET
    {
        public EMR emr;
        public Int32 dwAction;
        public Int32 dwFlags;
        public Int32 cbName;
        public Int32 cbData;

        /// <summary>
        /// SizeConst = 1 copies only the first data byte, so the rest of the record must be read
        /// from raw memory.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] Data;
    }


    public struct COMBOBOXINFO
    {
        public int Size;                     // IN: sizeof(COMBOBOXINFO)
        public RECT Item;                    // OUT: bounding rectangle of an item in the combo box client area
        public RECT Button;                  // OUT: bounding rectangle of the button scroll 
        public STATE_SYSTEM StateButton;     // OUT: button state
        public IntPtr ComboHandle;           // OUT: handle of the combobox
        public IntPtr ItemHandle;            // OUT: handle of the item
        public IntPtr ListHandle;            // OUT: handle of the list of the combobox
    }

    public struct COMMPROP
    {
        public UInt16 PacketLength;
        public UInt16 PacketVersion;
        public Int32 ServiceMask;
        /// <summary>
        /// Reserved1 is private but must stay in place; removing it would shift MaxTxQueue and
        /// every later field back by four bytes.
        /// </summary>
        private Int32 Reserved1;            
        public Int32 MaxTxQueue;            
        public Int32 MaxRxQueue;            
        public BAUD MaxBaud;             
        public PST ProvSubtype;           
        public PCF ProvCapabilities;      
        public SP SettableParams;         
        public BAUD SettableBaud;        
        public DATABITS SettableData;        
        public STOP_PARITY SettableStopParity; 
        public Int32 CurrentTxQueue;       
        public Int32 CurrentRxQueue;       
        public Int32 ProvSpec1;            
        public Int32 ProvSpec2;            
        public char ProvChar;             
    }

    public struct COMMTIMEOUTS
    {
        /// <summary>
        /// A read's total timeout in milliseconds is ReadTotalTimeoutMultiplier times the bytes
        /// requested plus ReadTotalTimeoutConstant, so 10 and 100 on a 50-byte read give 600 ms.
        /// Writes use the two Write fields the same way.
        /// </summary>
        public Int32 ReadIntervalTimeout;
        public Int32 ReadTotalTimeoutMultiplier;
        public Int32 ReadTotalTimeoutConstant;
        public Int32 WriteTotalTimeoutMultiplier;
        public Int32 WriteTotalTimeoutConstant;
    }

    public struct COMPAREITEMSTRUCT
    {
        public Int32 CtlType;
        public Int32 CtlID;
        /// <summary>
        /// hwndItem, itemData1 and itemData2 are IntPtr: 4 bytes in a 32-bit process and 8 in a
        /// 64-bit one. The offsets of itemID1, itemID2 and dwLocaleId therefore depend on process
        /// bitness, and the private fields only hold those slots.
        /// </summary>
        private IntPtr hwndItem;
        public Int32 itemID1;
        private IntPtr itemData1;
        public Int32 itemID2;
        private IntPtr itemData2;
        public Int32 dwLocaleId;
    }

    public struct COMPOSITIONFORM
    {
        public CFS dwStyle;
        public POINT ptCurrentPos;
        public RECT rcArea;
    }

    public struct COMSTAT
    {
        /// <summary>
        /// One 32-bit value holds the packed status bits, so each state must be masked out of it.
        /// </summary>
        public UInt32 Flags;
        public UInt32 InQueue;
        public UInt32 OutQueue;
    }

    /// <summary>
    /// Members take the implicit values OFF = 0, ON = 1 and PRESENTATIONMODE = 2.
    /// </summary>
    public enum CONTACTVISUALIZATION : int
    {
        OFF,
        ON,
        PRESENTATIONMODE,
    }

    public enum CP    // codepage
    {
        CP_ACP        = 0,
        CP_MACCP      = 2,
        CP_OEMCP      = 1,
        CP_SYMBOL     = 42,
        CP_THREAD_ACP = 3,
        CP_UTF7       = 65000,
        CP_UTF8       = 65001
    }

    /// <summary>
    /// Action codes 1 to 4 are single values, not combinable bits: CONVERT (2) | COMPLETE (1) would
    /// read as REVERT (3).
    /// </summary>
    public enum CPS
    {
        COMPLETE = 0x0001,
        CONVERT = 0x0002,
        REVERT = 0x0003,
        CANCEL = 0x0004,
    }

    /// <summary>
    /// hThread and lpThreadLocalBase are pointer-sized, so lpStartAddress sits at offset 8 in a
    /// 32-bit process and 16 in a 64-bit one.
    /// </summary>
    public struct CREATE_THREAD_DEBUG_INFO {
        public IntPtr hThread;
        public IntPtr lpThreadLocalBase;
        public PTHREAD_START_ROUTINE lpStartAddress;
    }

}
