/*
 * Mirrors the native HID structures, status codes and usage tables so they can be marshalled to
 * and from Windows HID calls. The capability structs HIDP_BUTTON_CAPS and HIDP_VALUE_CAPS pin each
 * field to a fixed byte offset. Both overlay a usage range and a single usage on the same tail
 * bytes, and IsRange tells which view to read. The descriptor structs use one-byte packing to
 * follow the raw descriptor bytes. The enums name report types, item tags, status codes and usage
 * values, each sized to the width of the field that carries it.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    using System.Native.DeviceManagement.Usb.Headers;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The fields add up to 10 bytes, but sequential layout aligns the struct to its uint, so
    /// Marshal.SizeOf gives 12. That is the value Size should carry when the struct is handed to
    /// the native side.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ]
    internal struct HIDD_ATTRIBUTES 
    {
        public uint  Size;                          
        public ushort VendorID;                     
        public ushort ProductID;                    
        public ushort VersionNumber;                
    }

    internal struct HIDD_CONFIGURATION 
    {
        public SafeHandle cookie;
        public uint size;
        public uint RingBufferSize;
    }

    /// <summary>
    /// Offsets are explicit so each managed field lands where the native struct puts it. The flags
    /// fill bytes 12 to 15, ten reserved uints fill bytes 16 to 55, and the usage data starts at
    /// 56.
    /// </summary>
    [ StructLayout (LayoutKind.Explicit) ] 
    internal struct HIDP_BUTTON_CAPS 
    {
        [ FieldOffset (0) ] 
        public HID_USAGE_PAGE UsagePage;            
        [ FieldOffset (2) ] 
        public byte ReportID;                       
        /// <summary>
        /// U1 marshals each of these flags as a single byte, which the one-byte steps at offset 3
        /// and from 12 to 16 require. The default four-byte BOOL would run into the next field.
        /// </summary>
        [ FieldOffset (3) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsAlias;                        
        [ FieldOffset (4) ] 
        public ushort BitField;                     
        [ FieldOffset (6) ] 
        public ushort LinkCollection;               
        [ FieldOffset (8) ] 
        public ushort LinkUsage;                    
        [ FieldOffset (10) ] 
        public HID_USAGE_PAGE LinkUsagePage;        
        [ FieldOffset (12) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsRange;                        
        [ FieldOffset (13) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsStringRange;                  
        [ FieldOffset (14) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsDesignatorRange;              
        [ FieldOffset (15) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsAbsolute;                     
        /// <summary>
        /// SizeConst 10 makes the array take 40 bytes in place, and 16 plus 40 gives the offset 56
        /// where Range and NotRange begin.
        /// </summary>
        [ FieldOffset (16) ] 
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 10) ] 
        private uint[] Reserved;                    //reserved for future use
        /// <summary>
        /// Range and NotRange share bytes 56 to 71. Both are 16 bytes, so writing one overwrites
        /// the other. Read Range when IsRange is set and NotRange otherwise.
        /// </summary>
        [ FieldOffset (56) ] 
        public HIDP_USAGE_RANGE Range;              //for a Usage Range
        [ FieldOffset (56) ] 
        public HIDP_SINGLE_USAGE NotRange;          //for a Not a Range
    }

    /// <summary>
    /// The Number counts tell how many HIDP_BUTTON_CAPS and HIDP_VALUE_CAPS entries to allocate for
    /// each report type. The report byte lengths give the buffer size for input, output and feature
    /// reports.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct HIDP_CAPS 
    {
        public ushort Usage;                        
        public HID_USAGE_PAGE UsagePage;            
        public ushort InputReportByteLength;        
        public ushort OutputReportByteLength;       
        public ushort FeatureReportByteLength;      
        /// <summary>
        /// The 17 reserved ushorts sit inline, taking 34 bytes between FeatureReportByteLength and
        /// NumberLinkCollectionNodes. Changing SizeConst shifts every count that follows.
        /// </summary>
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 17) ] 
        private ushort[] Reserved;                  
        public ushort NumberLinkCollectionNodes;    
        public ushort NumberInputButtonCaps;        
        public ushort NumberInputValueCaps;         
        public ushort NumberInputDataIndices;       
        public ushort NumberOutputButtonCaps;       
        public ushort NumberOutputValueCaps;        
        public ushort NumberOutputDataIndices;      
        public ushort NumberFeatureButtonCaps;      
        public ushort NumberFeatureValueCaps;       
        public ushort NumberFeatureDataIndices;     
    }

    /// <summary>
    /// Byte-backed codes for collection kinds, numbered 0x00 to 0x06 without gaps, in the order of
    /// the data values of the HID collection item.
    /// </summary>
    internal enum HIDP_COLLECTION_TYPE : byte 
    {
        Physical                = 0x00,
        Application             = 0x01,
        Logical                 = 0x02,
        Report                  = 0x03,
        NamedArray              = 0x04,
        UsageSwitch             = 0x05,
        UsageModifier           = 0x06,
    }

    /// <summary>
    /// Takes eight bytes: a data index, a reserved pad, then a four-byte value at offset 4. That
    /// value is read as RawValue for value usages or through On for buttons.
    /// </summary>
    [ StructLayout (LayoutKind.Explicit) ] 
    internal struct HIDP_DATA 
    {
        [ FieldOffset(0) ] 
        public ushort DataIndex;                    
        [ FieldOffset(2) ] 
        private ushort Reserved;                    
        [ FieldOffset(4) ] 
        public uint RawValue;                       
        /// <summary>
        /// On overlays only the lowest byte of RawValue. U1 marshals it as one byte at offset 4,
        /// and the layout is little-endian, so a RawValue of 1 reads as On true and 0 reads as
        /// false.
        /// </summary>
        [ FieldOffset(4) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool On;                             
    }

    /// <summary>
    /// The marshalled size is the four header bytes, then a pointer whose width follows the process
    /// bitness, then the inline token array.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct HIDP_EXTENDED_ATTRIBUTES 
    {
        public byte NumGlobalUnknowns;              
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 3) ] 
        public byte[] Reserved;                     
        /// <summary>
        /// This field is a pointer, followed by an inline array of 100 tokens.
        /// </summary>
        public IntPtr GlobalUnknowns;   
        /// <summary>
        /// Always marshals 100 HIDP_UNKNOWN_TOKEN entries of 8 bytes each, which is 800 bytes
        /// inline.
        /// </summary>
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 100) ] 
        public HIDP_UNKNOWN_TOKEN[] Data;           
    }

    /// <summary>
    /// Global item tags from 0x00 to 0x0B with no gaps, byte-backed so a tag fits a single byte
    /// field.
    /// </summary>
    internal enum HIDP_GLOBAL_ITEM_TYPE : byte 
    {
        UsagePage               = 0x00,
        LogicalMinimum          = 0x01,
        LogicalMaximum          = 0x02,
        PhysicalMinimum         = 0x03,
        PhysicalMaximum         = 0x04,
        UnitExponent            = 0x05,
        Unit                    = 0x06,
        ReportSize              = 0x07,
        ReportId                = 0x08,
        ReportCount             = 0x09,
        Push                    = 0x0A,
        Pop                     = 0x0B
    }

    /// <summary>
    /// Values 0 to 3 cover every value of a two-bit field, so any two bits taken from an item
    /// prefix map to a member.
    /// </summary>
    internal enum HIDP_ITEM_TYPE : byte 
    {
        Main                    = 0,
        Global                  = 1,
        Local                   = 2,
        Reserved                = 3
    }

    /// <summary>
    /// The tag 0x06 has no member, so casting that value gives an unnamed enum value rather than an
    /// error.
    /// </summary>
    public enum HIDP_LOCAL_ITEM_TYPE : byte 
    {
        Usage =                 0x00,
        UsageMinimum    =       0x01,
        UsageMaximum    =       0x02,
        DesignatorIndex =       0x03,
        DesignatorMinimum =     0x04,
        DesignatorMaximum =     0x05,
        StringIndex     =       0x07,
        StringMinimum   =       0x08,
        StringMaximum   =       0x09,
        Delimiter               = 0x0A, 
    }

    /// <summary>
    /// Each bit pairs with a zero member for its cleared state, so VARIABLE | RELATIVE is 0x06 and
    /// still counts as DATA, CONSTANT-free, ARRAY-free and NO_WRAP. Test a pair by masking its set
    /// bit. HasFlag on any zero member is true for every value.
    /// </summary>
    [ Flags ] 
    internal enum HIDP_MAIN_ITEM_FLAGS : ushort 
    {
        DATA                    = 0x00,     // Data v Constant
        CONSTANT                = 0x01,     // Data v Constant

        ARRAY                   = 0x00,     // Array v Variable
        VARIABLE                = 0x02,     // Array v Variable

        ABSOLUTE                = 0x00,     // Relative v Absolute
        RELATIVE                = 0x04,     // Relative v Absolute

        NO_WRAP                 = 0x00,     // Wrap v NoWrap
        WRAP                    = 0x08,     // Wrap v NoWrap

        LINEAR                  = 0x00,     // Non Linear v Linear
        NON_LINEAR              = 0x10,     // Non Linear v Linear

        PREFERRED_STATE         = 0x00,     // Preferred State v No Preferred
        NO_PREFERRED_STATE      = 0x20,     // Preferred State v No Preferred

        NO_NULL_POSITION        = 0x00,     // Null State v No Null Pos
        NULLSTATE               = 0x40,     // Null State v No Null Pos

        NON_VOLATILE            = 0x00,     // Non Volatile v Volatile
        VOLATILE                = 0x80,     // Non Volatile v Volatile

        BITFIELD                = 0x00,     // Bit Field vs. Buffered Bytes
        /// <summary>
        /// This is the only bit above the low byte, which is why the enum needs a ushort backing.
        /// </summary>
        BUFFERED_BYTES          = 0x100
    }

    /// <summary>
    /// Main item tags run from 8 to 12. Collection at 10 and EndCollection at 12 bracket a
    /// collection.
    /// </summary>
    internal enum HIDP_MAIN_ITEM_TYPE : byte 
    {
        Input                   = 8,
        Output                  = 9,
        Collection              = 10,
        Feature                 = 11,
        EndCollection           = 12,
    }

    /// <summary>
    /// Int-backed with implicit values: Input 0, Output 1 and Feature 2. Inserting a member ahead
    /// of any of them would shift every value after it.
    /// </summary>
    internal enum HIDP_REPORT_TYPE : int 
    {
        Input,
        Output,
        Feature
    }

    /// <summary>
    /// Each used ushort is followed by a reserved one, which puts Usage, StringIndex,
    /// DesignatorIndex and DataIndex at offsets 0, 4, 8 and 12. The total of 16 bytes matches
    /// HIDP_USAGE_RANGE, which is what lets the two overlay each other in the caps structs.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct HIDP_SINGLE_USAGE 
    {
        public ushort Usage;                        
        private ushort Reserved1;                   
        public ushort StringIndex;                  
        private ushort Reserved2;                   
        public ushort DesignatorIndex;              
        private ushort Reserved3;                   
        public ushort DataIndex;                    
        private ushort Reserved4;                   
    }

    /// <summary>
    /// Each code packs a severity nibble into bits 28 to 31 and 0x11 into bits 16 to 27, above a
    /// low code. For example, SUCCESS is 0x00110000, NULL is 0x80110001 and INVALID_PREPARSED_DATA
    /// is 0xC0110001. So NULL and INVALID_PREPARSED_DATA share the low code 1 and differ only in
    /// severity.
    /// </summary>
    internal enum HIDP_STATUS : uint 
    {
        SUCCESS                  = ((0x0u << 28) | (0x11u << 16) | 0u),
        NULL                     = ((0x8u << 28) | (0x11u << 16) | 1u),   // HidP_GetData, non-existent report ID, no data
        INVALID_PREPARSED_DATA   = ((0xCu << 28) | (0x11u << 16) | 1u),
        INVALID_REPORT_TYPE      = ((0xCu << 28) | (0x11u << 16) | 2u),
        INVALID_REPORT_LENGTH    = ((0xCu << 28) | (0x11u << 16) | 3u),
        USAGE_NOT_FOUND          = ((0xCu << 28) | (0x11u << 16) | 4u),
        VALUE_OUT_OF_RANGE       = ((0xCu << 28) | (0x11u << 16) | 5u),
        BAD_LOG_PHY_VALUES       = ((0xCu << 28) | (0x11u << 16) | 6u),
        BUFFER_TOO_SMALL         = ((0xCu << 28) | (0x11u << 16) | 7u),   // not all requested data returned
        INTERNAL_ERROR           = ((0xCu << 28) | (0x11u << 16) | 8u),   // see driver code to see where it can occur
        I8042_TRANS_UNKNOWN      = ((0xCu << 28) | (0x11u << 16) | 9u),
        INCOMPATIBLE_REPORT_ID   = ((0xCu << 28) | (0x11u << 16) | 0xAu), // asked for data with report ID that doesn't exist on this TLC
        NOT_VALUE_ARRAY          = ((0xCu << 28) | (0x11u << 16) | 0xBu),
        IS_VALUE_ARRAY           = ((0xCu << 28) | (0x11u << 16) | 0xCu),
        DATA_INDEX_NOT_FOUND     = ((0xCu << 28) | (0x11u << 16) | 0xDu),
        DATA_INDEX_OUT_OF_RANGE  = ((0xCu << 28) | (0x11u << 16) | 0xEu),
        BUTTON_NOT_PRESSED       = ((0xCu << 28) | (0x11u << 16) | 0xFu),  // trying to unpress something that wasn't pressed
        REPORT_DOES_NOT_EXIST    = ((0xCu << 28) | (0x11u << 16) | 0x10u),
        /// <summary>
        /// Uses the low code 0x20, leaving 0x11 to 0x1F without a member.
        /// </summary>
        NOT_IMPLEMENTED          = ((0xCu << 28) | (0x11u << 16) | 0x20u),
    }

    /// <summary>
    /// Packs to 8 bytes: one token byte, three reserved bytes, then a uint at offset 4.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct HIDP_UNKNOWN_TOKEN 
    {
        private byte Token;         
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 3) ] 
        private byte[] Reserved;                    
        private uint BitField;      
    }

    /// <summary>
    /// Eight ushorts in min/max pairs, 16 bytes, the same size as HIDP_SINGLE_USAGE. Each pair
    /// bounds an inclusive span, so UsageMin 4 and UsageMax 7 cover four usages.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct HIDP_USAGE_RANGE 
    {
        public ushort UsageMin, UsageMax;           
        public ushort StringMin, StringMax;         
        public ushort DesignatorMin, DesignatorMax; 
        public ushort DataIndexMin, DataIndexMax;   
    }

    /// <summary>
    /// Shares the layout of bytes 0 to 15 with HIDP_BUTTON_CAPS. It then fills the space the button
    /// struct reserves with value details, before the same usage overlay at 56.
    /// </summary>
    [ StructLayout (LayoutKind.Explicit) ] 
    internal struct HIDP_VALUE_CAPS 
    {
        [ FieldOffset (0) ] 
        public HID_USAGE_PAGE UsagePage;            
        [ FieldOffset (2) ] 
        public byte ReportID;                       
        [ FieldOffset (3) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsAlias;                        
        [ FieldOffset (4) ] 
        public ushort BitField;                     
        [ FieldOffset (6) ] 
        public ushort LinkCollection;               
        [ FieldOffset (8) ] 
        public ushort LinkUsage;                    
        [ FieldOffset (10) ] 
        public HID_USAGE_PAGE LinkUsagePage;        
        [ FieldOffset (12) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsRange;                        
        [ FieldOffset (13) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsStringRange;                  
        [ FieldOffset (14) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsDesignatorRange;              
        [ FieldOffset (15) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool IsAbsolute;                     
        /// <summary>
        /// HasNull takes one byte at 16, and the reserved byte at 17 keeps BitSize on the even
        /// offset 18.
        /// </summary>
        [ FieldOffset (16) ] 
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool HasNull;                        
        [ FieldOffset (17) ] 
        private byte Reserved;                      
        /// <summary>
        /// BitSize times ReportCount gives the bits this entry takes in a report. For example, 8
        /// bits with a count of 3 takes 24 bits.
        /// </summary>
        [ FieldOffset (18) ] 
        public ushort BitSize;                      
        [ FieldOffset (20) ] 
        public ushort ReportCount;                  
        /// <summary>
        /// Five reserved ushorts cover bytes 22 to 31, so UnitsExp starts aligned at 32.
        /// </summary>
        [ FieldOffset (22) ] 
        private ushort Reserved2_1;                 
        [ FieldOffset (24) ] 
        private ushort Reserved2_2;                 
        [ FieldOffset (26) ] 
        private ushort Reserved2_3;                 
        [ FieldOffset (28) ] 
        private ushort Reserved2_4;                 
        [ FieldOffset (30) ] 
        private ushort Reserved2_5;                 
        [ FieldOffset (32) ] 
        public uint UnitsExp;                       
        [ FieldOffset (36) ] 
        public uint Units;                          
        /// <summary>
        /// The logical and physical bounds are signed ints across bytes 40 to 55, ending exactly
        /// where the usage overlay begins at 56.
        /// </summary>
        [ FieldOffset (40) ] 
        public int LogicalMin;
        [ FieldOffset (44) ] 
        public int LogicalMax;
        [ FieldOffset (48) ] 
        public int PhysicalMin;
        [ FieldOffset (52) ] 
        public int PhysicalMax;
        /// <summary>
        /// As in HIDP_BUTTON_CAPS, Range and NotRange share bytes 56 to 71, and IsRange picks the
        /// one to read.
        /// </summary>
        [ FieldOffset (56) ] 
        public HIDP_USAGE_RANGE Range;              
        [ FieldOffset (56) ] 
        public HIDP_SINGLE_USAGE NotRange;          
    }

    /// <summary>
    /// Uses the default sequential layout: DescriptorSize at 0, Polled at 4, the reserved byte at
    /// 5, then VendorID, ProductID and VersionNumber at 6, 8 and 10, for 12 bytes in all.
    /// </summary>
    internal struct HID_COLLECTION_INFORMATION 
    {
        public uint DescriptorSize;                 
        /// <summary>
        /// U1 keeps Polled to one byte, so the reserved byte and the ushorts after it stay at
        /// offsets 5 and 6.
        /// </summary>
        [ MarshalAs (UnmanagedType.U1) ] 
        public bool Polled;                         
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 1) ] 
        public byte[] Reserved1;                    
        public ushort VendorID;
        public ushort ProductID;
        public ushort VersionNumber;
    }

    /// <summary>
    /// Int-backed values counting up from 0 without gaps, as are the two other usage type enums
    /// below.
    /// </summary>
    internal enum HID_COLLECTION_USAGE_TYPE : int 
    {
        NAry = 0,
        CA = 1,
        CL = 2,
        CP = 3,
        US = 4,
        UM = 5
    }

    internal enum HID_CONTROL_USAGE_TYPE : int 
    {
        LC = 0,
        OOC = 1,
        MC = 2,
        OSC = 3,
        RTC = 4
    }

    /// <summary>
    /// Byte-backed so it fills the single Country byte of HID_DESCRIPTOR. Values run from 0x00,
    /// Unsupported, to 0x23 with no gaps.
    /// </summary>
    internal enum HID_COUNTRY_CODE : byte 
    {
        Unsupported = (0x00),
        Arabic = (0x01),
        Belgian = (0x02),
        CanadianBilingual = (0x03),
        CanadianFrench = (0x04),
        CzechRepublic = (0x05),
        Danish = (0x06),
        Finnish = (0x07),
        French = (0x08),
        German = (0x09),
        Greek = (0x0a),
        Hebrew = (0x0b),
        Hungary = (0x0c),
        ISO = (0x0d),
        Italian = (0x0e),
        Katakana = (0x0f),
        Korean = (0x10),
        LatinAmerican = (0x11),
        Dutch = (0x12),
        Norwegian = (0x13),
        Farsi = (0x14),
        Poland = (0x15),
        Portuguese = (0x16),
        Russia = (0x17),
        Slovakia = (0x18),
        Spanish = (0x19),
        Swedish = (0x1A),
        SwissFrench = (0x1B),
        SwissGerman = (0x1C),
        Switzerland = (0x1D),
        Taiwan = (0x1E),
        TurkishQ = (0x1F),
        UK = (0x20),
        US = (0x21),
        Yugoslavia = (0x22),
        TurkishF = (0x23)
    }

    internal enum HID_DATA_USAGE_TYPE : int 
    {
        Sel = 0,
        SV = 1,
        SF = 2,
        DV = 3,
        DF = 4
    }

    /// <summary>
    /// Pack = 1 leaves no padding between fields, so each field follows the one before it byte for
    /// byte, as in the raw descriptor.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential, Pack = 1) ] 
    internal struct HID_DESCRIPTOR 
    {
        public byte Length;                         
        public USB_DESCRIPTOR_TYPE DescriptorType;                     
        public ushort bcdHID;                       
        public HID_COUNTRY_CODE Country;                     
        public byte NumDescriptors;                 
        /// <summary>
        /// SizeConst 1 marshals only the first entry of the descriptor list, whatever
        /// NumDescriptors says.
        /// </summary>
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 1) ] 
        public HID_DESCRIPTOR_DESC_LIST[] DescriptorList;              
    }

    /// <summary>
    /// The report type is one byte in the descriptor, so the entry takes 3 bytes.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential, Pack = 1) ]
    internal struct HID_DESCRIPTOR_DESC_LIST 
    {
        public byte ReportType;                     
        public ushort ReportLength;                 
    }

    internal struct HID_DRIVER_CONFIG 
    {
        public uint Size;
        public uint RingBufferSize;
    }

    /// <summary>
    /// Value always marshals as 4096 bytes, which makes the struct 4100 bytes in unmanaged form.
    /// Length tells how many of those bytes are filled.
    /// </summary>
    internal struct HID_RAW_REPORT_DESCRIPTOR 
    {
        public uint Length;                         
        [ MarshalAs (UnmanagedType.ByValArray, SizeConst = 4096) ] 
        public byte[] Value;                        
    }

    /// <summary>
    /// ushort-backed to match the Usage fields. The values skip 0x03 to 0x1F, 0x4E to 0x7F, 0x82
    /// and 0x89, so those usages cast to unnamed values.
    /// </summary>
    internal enum HID_USAGE_ALPHANUMERIC_DISPLAY : ushort 
    {
        UNDEFINED                   = 0x0,
        ALPHANUMERIC_DISPLAY        = 0x1,
        BITMAPPED_DISPLAY           = 0x2,
        DISPLAY_ATTRIBUTES_REPORT   = 0x20,
        ASCII_CHARACTER_SET         = 0x21,
        DATA_READ_BACK              = 0x22,
        FONT_READ_BACK              = 0x23,
        DISPLAY_CONTROL_REPORT      = 0x24,
        CLEAR_DISPLAY               = 0x25,
        DISPLAY_ENABLE              = 0x26,
        SCREEN_SAVER_DELAY_SV_OR    = 0x27,
        SCREEN_SAVER_ENABLE         = 0x28,
        VERTICAL_SCROLL_SF_OR       = 0x29,
        HORIZONTAL_SCROLL_SF_OR     = 0x2A,
        CHARACTER_REPORT            = 0x2B,
        DISPLAY_DATA                = 0x2C,
        DISPLAY_STATUS              = 0x2D,
        STAT_NOT_READY              = 0x2E,
        STAT_READY                  = 0x2F,
        ERR_NOT_A_LOADABLE_CHARACTER = 0x30,
        ERR_FONT_DATA_CANNOT_BE_READ = 0x31,
        CURSOR_POSITION_REPORT      = 0x32,
        ROW                         = 0x33,
        COLUMN                      = 0x34,
        ROWS                        = 0x35,
        COLUMNS                     = 0x36,
        CURSOR_PIXEL_POSITIONING    = 0x37,
        CURSOR_MODE                 = 0x38,
        CURSOR_ENABLE               = 0x39,
        CURSOR_BLINK                = 0x3A,
        FONT_REPORT                 = 0x3B,
        FONT_DATA_BUFFERED_BYTE     = 0x3C,
        CHARACTER_WIDTH             = 0x3D,
        CHARACTER_HEIGHT            = 0x3E,
        CHARACTER_SPACING_HORIZONTAL = 0x3F,
        CHARACTER_SPACING_VERTICAL  = 0x40,
        UNICODE_CHARACTER_SET       = 0x41,
        FONT_SEGMENT_7              = 0x42,
        SEGMENT_7_DIRECT_MAP        = 0x43,
        FONT_14_SEGMENT             = 0x44,
        SEGMENT_14_DIRECT_MAP       = 0x45,
        DISPLAY_BRIGHTNESS          = 0x46,
        DISPLAY_CONTRAST            = 0x47,
        CHARACTER_ATTRIBUTE         = 0x48,
        ATTRIBUTE_READBACK          = 0x49,
        ATTRIBUTE_DATA              = 0x4A,
        CHAR_ATTR_ENHANCE           = 0x4B,
        CHAR_ATTR_UNDERLINE         = 0x4C,
        CHAR_ATTR_BLINK             = 0x4D,
        BITMAP_SIZE_X               = 0x80,
        BITMAP_SIZE_Y               = 0x81,
        BIT_DEPTH_FORMAT            = 0x83,
        DISPLAY_ORIENTATION         = 0x84,
        PALETTE_REPORT              = 0x85,
        PALETTE_DATA_SIZE           = 0x86,
        PALETTE_DATA_OFFSET         = 0x87,
        PALETTE_DATA_BUFFERED_BYTES = 0x88,
        BLIT_REPORT                 = 0x8A,
        BLIT_RECTANGLE_X1           = 0x8B,
        BLIT_RECTANGLE_Y1           = 0x8C,
        BLIT_RECTANGLE_X2           = 0x8D,
        BLIT_RECTANGLE_Y2           = 0x8E,
        BLIT_DATA_BUFFERED_BYTES    = 0x8F,
        SOFT_BUTTON                 = 0x90,
        SOFT_BUTTON_ID              = 0x91,
        SOFT_BUTTON_SIDE            = 0x92,
        SOFT_BUTTON_OFFSET_1        = 0x93,
        SOFT_BUTTON_OFFSET_2        = 0x94,
        SOFT_BUTTON_REPORT          = 0x95,
    }

    /// <summary>
    /// ushort-backed like the other usage tables. After WATCHDOG_TIMER at 0x0003 the values resume
    /// at 0x0030, and 0x003A to 0x003F have no member.
    /// </summary>
    internal enum HID_USAGE_ARCADE : ushort 
    {
        UNDEFINED                   = 0x0000,
        GENERAL_PURPOSE_IO_CARD     = 0x0001,
        COIN_DOOR                   = 0x0002,
        WATCHDOG_TIMER              = 0x0003,
        GENERAL_PURPOSE_ANALOG_INPUT_STATE = 0x0030,
        GENERAL_PURPOSE_DIGITAL_INPUT_STATE = 0x0031,
        GENERAL_PURPOSE_OPTICAL_INPUT_STATE = 0x0032,
        GENERAL_PURPOSE_DIGITAL_OUTPUT_STATE = 0x0033,
        NUMBER_OF_COIN_DOORS        = 0x0034,
        COIN_DRAWER_DROP_COUNT      = 0x0035,
        COIN_DRAWER_START           = 0x0036,
        COIN_DRAWER_SERVICE         = 0x0037,
        COIN_DRAWER_TILT            = 0x0038,
        COIN_DOOR_TEST              = 0x0039,
        COIN_DOOR_LOCKOUT           = 0x0040,
        WATCHDOG_TIMEOUT            = 0x0041,
        WATCHDOG_ACTION             = 0x0042,
        WATCHDOG_REBOOT             = 0x0043,
        WATCHDOG_RESTART            = 0x0044,
        ALARM_INPUT                 = 0x0045,
        COIN_DOOR_COUNTER           = 0x0046,
        IO_DIRECTION_MAPPING        = 0x0047,
        SET_IO_DIRECTION            = 0x0048,
        EXTENDED_OPTICAL_INPUT_STATE = 0x0049,
        PIN_PAD_INPUT_STATE         = 0x004A,
        PIN_PAD_STATUS              = 0x004B,
        PIN_PAD_OUTPUT              = 0x004C,
        PIN_PAD_COMMAND             = 0x004D,
    }
}
