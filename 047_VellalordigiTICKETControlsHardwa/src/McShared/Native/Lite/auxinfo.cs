namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Layout passed to native scanner code; field order, types and the fixed ByValTStr lengths
	/// must match the native definition or later fields shift.
	/// </summary>
	internal struct SCAN_FINDINFO
	{
		/// <summary>
		/// Allocated and Used lead every struct here; they must stay the first two fields in this
		/// order.
		/// </summary>
		public int Allocated;
		public int Used;
		/// <summary>
		/// ByValTStr reserves exactly SizeConst characters inline, including the terminator, so at
		/// most 5 usable characters here.
		/// </summary>
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=6)]  public string DeviceName;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=6)]  public string PortName;
		/// <summary>
		/// 260 characters per string; changing any SizeConst changes the struct size and every
		/// following offset.
		/// </summary>
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)]  public string FriendlyName;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)]  public string szRegistryBasePath;
		public uint DeviceType;
		public uint dwDeviceModel;
	}

	/// <summary>
	/// Holds time, frequency and LED time for each feedback event, followed by a 260-character wave
	/// file path; keep the four-field groups intact and in order.
	/// </summary>
	internal struct SCAN_PARAMS
	{
		internal uint Allocated;
		internal uint Used;
		internal uint CodeIdType;
		/// <summary>
		/// An enum field marshals as its underlying type, so SCANNER_TYPE must stay 32-bit to keep
		/// the layout.
		/// </summary>
		internal SCANNER_TYPE ScanType;
		internal uint FeedbackType;
		internal uint DecodeBeepTime;
		internal uint DecodeBeepFrequency;
		internal uint DecodeLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string aveFile;
		internal uint StartBeepTime;
		internal uint StartBeepFrequency;
		internal uint StartLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string szStartWaveFile;
		internal uint IntermedBeepTime;
		internal uint IntermedBeepFrequency;
		internal uint IntermedLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string IntermedWaveFile;
		internal uint FatalBeepTime;
		internal uint FatalBeepFrequency;
		internal uint FatalLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string szFatalWaveFile;
		internal uint NonfatalBeepTime;
		internal uint NonfatalBeepFrequency;
		internal uint NonfatalLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string NonfatalWaveFile;
		internal uint ActivityBeepTime;
		internal uint ActivityBeepFrequency;
		internal uint ActivityLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string ActivityWaveFile;
		internal uint ReadBeepTime;
		internal uint ReadBeepFrequency;
		internal uint ReadLedTime;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst=260)] internal string ReadWaveFile;
	}

	/// <summary>
	/// Version fields are all uint and read back as whole values; any splitting into parts is left
	/// to the caller.
	/// </summary>
	internal struct SCAN_VERSION_INFO
	{
		internal uint Allocated;
		internal uint Used;
		public uint dwHardwareVersion;
		public uint dwDecoderVersion;
		public uint dwPddVersion;
		public uint dwMddVersion;
		public uint dwCAPIVersion;
		public uint dwDecoderBuildVersion;
	}

	internal enum SIGNATURE_IMAGE_FORMAT
	{
		/// <summary>
		/// Starts at 1, so an unset value of 0 matches no member.
		/// </summary>
		IMAGE_FORMAT_JPEG = 1
	}

	internal struct SIGNATURE_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		public ImageFormat ImageFormat;
		public int JpegImageQuality;
		public int JpegImageSize;
		public int ImageWidth;
		public int ImageHeight;
	}

	internal struct SSI_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public INTERFACE_TYPES Type;
		public int PowerSettlingTime;
		public int PowerOffSettlingTime;
		public int EstablishConnectionTime;
		public int ConnectionIdleTimeout;
		/// <summary>
		/// Marshalled as a 4-byte Win32 BOOL rather than a 1-byte value.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)] public bool BTDisconnectOnExit;
		[MarshalAs(UnmanagedType.Bool)] public bool DisplayBTAddressBarcode;
	}

	/// <summary>
	/// Values are implicit (Binary 0, Text 1); reordering changes what native code receives.
	/// </summary>
	internal enum ScanDataFormats
	{
		Binary,
		Text
	}

	/// <summary>
	/// Implicit values 0 to 3 follow declaration order.
	/// </summary>
	internal enum SecurityLevels
	{
		LEVEL0,
		LEVEL1,
		LEVEL2,
		LEVEL3
	}

	/// <summary>
	/// Members are numbered by position, None 0 through S_414_419_434_439 at 7; insert only at the
	/// end.
	/// </summary>
	internal enum SupplementalModes
	{
		None,
		Always,
		Auto,
		Smart,
		S_378_379,
		S_978_979,
		S_977,
		S_414_419_434_439
	}

	internal struct TLC39_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		public int MultiMode;
	}

	/// <summary>
	/// HARD 0, SOFT_ONCE 1, SOFT_ALWAYS 2 by position.
	/// </summary>
	internal enum TRIGGERMODES
	{
		HARD,
		SOFT_ONCE,
		SOFT_ALWAYS
	}

	internal struct TRIOPTIC39_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		[MarshalAs(UnmanagedType.Bool)] public bool Redundancy;
	}

	internal enum UCCLinkMode
	{
		NEVER,
		ALWAYS,
		AUTO
	}

	internal struct UKPOSTAL_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
	}

	internal struct UPCA_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		[MarshalAs(UnmanagedType.Bool)] public bool ReportCheckDigit;
		public PREAMBLE Preamble;
	}

	internal struct UPCE0_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		[MarshalAs(UnmanagedType.Bool)] public bool ReportCheckDigit;
		public PREAMBLE Preamble;
		/// <summary>
		/// Unlike ReportCheckDigit this has no MarshalAs, but the default bool marshalling in a
		/// struct is also a 4-byte BOOL.
		/// </summary>
		public bool ConvertToUPCA;
	}

	internal struct UPCE1_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		[MarshalAs(UnmanagedType.Bool)] public bool ReportCheckDigit;
		public PREAMBLE Preamble;
		public bool ConvertToUPCA;
	}

	internal struct UPC_EAN_PARAMS
	{
		internal uint Allocated;
		internal uint Used;
		/// <summary>
		/// The b-prefixed flags are int, not bool, so they carry 0 or nonzero exactly as native
		/// code reads them.
		/// </summary>
		public SecurityLevels dwSecurityLevel;
		public int bSupplemental2;
		public int bSupplemental5;
		public SupplementalModes dwSupplementalMode;
		public uint dwRetryCount;
		public int bRandomWeightCheckDigit;
		public int bLinearDecode;
		public int bBookland;
		public int bCoupon;
		public BOOKLAND_FORMAT dwBooklandFormat;
		public int bConvertRSSToUPCEAN;
		public COUPON_REPORT_MODES dwCouponReportMode;
	}

	internal struct US4STATE_FICS_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
	}

	internal struct US4STATE_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
	}

	internal struct USPLANET_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
	}

	internal struct USPOSTNET_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
	}

	internal enum VIEWFINDER_FEEDBACK
	{
		DISABLED,
		ENABLED,
		RETICLE
	}

	/// <summary>
	/// DISABLED 0, ENABLED 1, STATIC_RETICLE 2, DYNAMIC_RETICLE 3 by position.
	/// </summary>
	internal enum VIEWFINDER_MODE
	{
		DISABLED,
		ENABLED,
		STATIC_RETICLE,
		DYNAMIC_RETICLE
	}

	internal struct WEBCODE_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		[MarshalAs(UnmanagedType.Bool)] public bool GTWebcode;
	}
}
