/*
 * Declares the managed counterparts of Windows Bluetooth, SDP, Winsock and COM property-bag
 * definitions used through interop. BT_ADDR wraps the 64-bit address value, parses it from twelve
 * hex digits and prints it back as twelve digits, so ToString output passes TryParse.
 * BLUETOOTH_DEVICE_INFO is laid out field for field as the native structure. Its two SYSTEMTIME
 * fields are exposed as UTC DateTime values, and a zeroed SYSTEMTIME stands for DateTime.MinValue
 * in both directions. The enums and delegates carry the native numeric values and calling shapes.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>bthdef.h BTH_ADDR: a 48-bit Bluetooth device address held in 64 bits.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct BT_ADDR : IEquatable<BT_ADDR>
    {
        /// <summary>
        /// Only the low 48 bits carry the address, but the whole 64-bit value is what gets
        /// compared, hashed and printed.
        /// </summary>
        private readonly long _Value;

        public BT_ADDR(long value)
        {
            _Value = value;
        }

        /// <summary>
        /// Gives the raw value that BLUETOOTH_DEVICE_INFO's constructor stores in its Address
        /// field.
        /// </summary>
        public long ToInt64() { return _Value; }

        /// <summary>Reads twelve hex digits, with or without ':' or '-' between the bytes.</summary>
        public static bool TryParse(string value, out BT_ADDR result)
        {
            // The result is zeroed first, so every false return leaves the default address.
            result = default(BT_ADDR);
            if (value == null)
                return false;
            // Separators are removed anywhere in the string, but Trim only strips the ends. Six
            // colon-separated byte pairs become exactly twelve digits, while inner spaces leave a
            // string of the wrong length or with non-hex characters, and the parse fails.
            string digits = value.Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            long parsed;
            // Twelve hex digits hold at most 48 bits, so the long cannot overflow or turn
            // negative. AllowHexSpecifier accepts no sign and no 0x prefix, so input with either
            // fails.
            if (digits.Length != 12 || !long.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out parsed))
                return false;
            result = new BT_ADDR(parsed);
            return true;
        }

        public bool Equals(BT_ADDR other) { return _Value == other._Value; }
        public override bool Equals(object obj) { return obj is BT_ADDR && Equals((BT_ADDR)obj); }
        public override int GetHashCode() { return _Value.GetHashCode(); }
        /// <summary>
        /// X12 pads to twelve upper-case digits with no separators. A value of 0x1A prints as
        /// 00000000001A and parses back to the same address.
        /// </summary>
        public override string ToString() { return _Value.ToString("X12", CultureInfo.InvariantCulture); }
    }

    /// <summary>bluetoothapis.h BLUETOOTH_DEVICE_INFO.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct BLUETOOTH_DEVICE_INFO
    {
        /// <summary>
        /// Must hold the marshaled size of the struct before the structure is passed to the
        /// Bluetooth API; the constructors set it from Marshal.SizeOf.
        /// </summary>
        internal int Size;
        internal long Address;
        internal uint ClassofDevice;
        /// <summary>
        /// Each flag marshals as a 4-byte Win32 BOOL rather than a 1-byte bool, which keeps the
        /// native field offsets.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        internal bool Connected;
        [MarshalAs(UnmanagedType.Bool)]
        internal bool Remembered;
        [MarshalAs(UnmanagedType.Bool)]
        internal bool Authenticated;
        /// <summary>
        /// Kept as private SYSTEMTIME fields so the layout matches; LastSeen and LastUsed convert
        /// them.
        /// </summary>
        private SYSTEMTIME _LastSeen;
        private SYSTEMTIME _LastUsed;
        /// <summary>
        /// An inline buffer of 248 UTF-16 characters. ByValTStr reserves one of them for the
        /// terminator when marshaling back.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 248)]
        internal string Name;

        /// <summary>
        /// this() zeroes every field first, so the name, flags and times start empty.
        /// </summary>
        internal BLUETOOTH_DEVICE_INFO(long address)
            : this()
        {
            Size = Marshal.SizeOf(typeof(BLUETOOTH_DEVICE_INFO));
            Address = address;
        }

        internal BLUETOOTH_DEVICE_INFO(BT_ADDR address)
            : this(address.ToInt64())
        {
        }

        /// <summary>
        /// Only LastSeen can be written; LastUsed is read-only.
        /// </summary>
        internal DateTime LastSeen
        {
            get { return ToDateTime(_LastSeen); }
            set { _LastSeen = ToSystemTime(value); }
        }

        internal DateTime LastUsed { get { return ToDateTime(_LastUsed); } }

        private static DateTime ToDateTime(SYSTEMTIME value)
        {
            // A Year of zero means no time was set and maps to DateTime.MinValue; any other value
            // is read as UTC.
            return value.Year == 0 ? DateTime.MinValue
                : new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Milliseconds, DateTimeKind.Utc);
        }

        private static SYSTEMTIME ToSystemTime(DateTime value)
        {
            // MinValue maps back to a zeroed SYSTEMTIME, so an unset time round-trips through
            // ToDateTime unchanged.
            if (value == DateTime.MinValue)
                return default(SYSTEMTIME);
            // Local and Unspecified values are converted as local time and Utc values pass
            // through, so the stored fields are always UTC.
            value = value.ToUniversalTime();
            // DayOfWeek casts directly because .NET numbers Sunday as 0, the same as SYSTEMTIME's
            // wDayOfWeek.
            return new SYSTEMTIME
            {
                Year = (short)value.Year, Month = (short)value.Month, DayOfWeek = (short)value.DayOfWeek, Day = (short)value.Day,
                Hour = (short)value.Hour, Minute = (short)value.Minute, Second = (short)value.Second, Milliseconds = (short)value.Millisecond
            };
        }
    }

    /// <summary>bthioctl.h BTH_RADIO_INFO.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct BTH_RADIO_INFO
    {
        /// <summary>
        /// Sequential layout: the field order must stay as in the native structure for the
        /// marshaled offsets to match.
        /// </summary>
        public LMP_FEATURES LmpSupportedFeatures;
        public BTH_MANUFACTURER Mfg;
        public ushort LmpSubversion;
        public LMP_VERSION LmpVersion;
    }

    /// <summary>Link manager protocol versions.</summary>
    public enum LMP_VERSION : byte { }

    /// <summary>Link manager protocol feature bits.</summary>
    [Flags]
    public enum LMP_FEATURES : ulong { }

    /// <summary>Kinds of SDP data elements (bthdef.h SDP_TYPE).</summary>
    public enum SDP_TYPE : ushort
    {
        NIL = 0x00,
        UINT = 0x01,
        INT = 0x02,
        UUID = 0x03,
        STRING = 0x04,
        BOOLEAN = 0x05,
        SEQUENCE = 0x06,
        ALTERNATIVE = 0x07,
        URL = 0x08,
        UNKNOWN = 0xFFFF,
    }

    /// <summary>Sizes of SDP data elements (bthdef.h SDP_SPECIFICTYPE).</summary>
    public enum SDP_SPECIFICTYPE : ushort
    {
        /// <summary>
        /// Each fixed-size value is (size index &lt;&lt; 8) | (SDP_TYPE &lt;&lt; 4). For example,
        /// UINT16 = 0x0110 is size index 1 with type UINT (1), and INT64 = 0x0320 is size index 3
        /// with type INT (2).
        /// </summary>
        NONE = 0x0000,
        UINT8 = 0x0010,
        UINT16 = 0x0110,
        UINT32 = 0x0210,
        UINT64 = 0x0310,
        UINT128 = 0x0410,
        INT8 = 0x0020,
        INT16 = 0x0120,
        INT32 = 0x0220,
        INT64 = 0x0320,
        INT128 = 0x0420,
        UUID16 = 0x0130,
        UUID32 = 0x0230, // the header's 0x0220 repeats INT32; size index 2 with type UUID is 0x0230
        UUID128 = 0x0430,
        // Not in the header: the element types with no fixed size, (type << 4) | 1.
        NIL = 0x0001,
        STRING = 0x0041,
        BOOLEAN = 0x0051,
        SEQUENCE = 0x0061,
        ALTERNATIVE = 0x0071,
        URL = 0x0081,
    }

    /// <summary>WSASetService operations.</summary>
    public enum WSAESETSERVICEOP : int
    {
        /// <summary>
        /// The values are passed as the native operation codes; 1 has no member here.
        /// </summary>
        REGISTER = 0,
        DELETE = 2,
    }

    /// <summary>WSASetService flags.</summary>
    [Flags]
    public enum WSAESETSERVICEOP_FLAGS : uint
    {
        SINGLE = 0x00000100,
    }

    /// <summary>Winsock error codes.</summary>
    public enum WSA_ERROR : int
    {
        SUCCESS = 0,
        /// <summary>
        /// Winsock reports NO_MORE when a lookup has no further results, which ends an enumeration
        /// rather than signalling a failure.
        /// </summary>
        NO_MORE = 10110, // WSA_E_NO_MORE
    }

    /// <summary>bluetoothapis.h PFN_AUTHENTICATION_CALLBACK.</summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    public delegate bool PFN_AUTHENTICATION_CALLBACK(IntPtr pvParam, ref BLUETOOTH_DEVICE_INFO pDevice);

    /// <summary>bluetoothapis.h PFN_AUTHENTICATION_CALLBACK_EX.</summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    public delegate bool PFN_AUTHENTICATION_CALLBACK_EX(IntPtr pvParam, IntPtr pAuthCallbackParams);

    /// <summary>bluetoothapis.h PFN_BLUETOOTH_ENUM_ATTRIBUTES_CALLBACK.</summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    public delegate bool PFN_BLUETOOTH_ENUM_ATTRIBUTES_CALLBACK(uint uAttribId, IntPtr pValueStream, int cbStreamSize, IntPtr pvParam);

    /// <summary>bluetoothapis.h PFN_DEVICE_CALLBACK.</summary>
    [return: MarshalAs(UnmanagedType.Bool)]
    public delegate bool PFN_DEVICE_CALLBACK(IntPtr pvParam, ref BLUETOOTH_DEVICE_INFO pDevice);

    /// <summary>ocidl.h IErrorLog.</summary>
    [ComImport, Guid("3127CA40-446E-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorLog
    {
        /// <summary>
        /// Without PreserveSig, a failed HRESULT from AddError surfaces as an exception.
        /// </summary>
        void AddError([MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [MarshalAs(UnmanagedType.Struct)] ref System.Runtime.InteropServices.ComTypes.EXCEPINFO pExcepInfo);
    }

    /// <summary>ocidl.h IPropertyBag.</summary>
    [ComImport, Guid("55272A00-42CB-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyBag
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of throwing, so callers must test it.
        /// pVar is passed in and out as a VARIANT.
        /// </summary>
        [PreserveSig]
        int Read([MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [MarshalAs(UnmanagedType.Struct)] ref object pVar, IErrorLog pErrorLog);

        [PreserveSig]
        int Write([MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [MarshalAs(UnmanagedType.Struct)] ref object pVar);
    }
}

namespace System.Native.DeviceManagement.Bluetooth
{
    /// <summary>A Bluetooth device found through its device interface.</summary>
    public interface IBluetoothDevice : IDeviceInterfaceElement { }
}
