/*
 * Declares value-type layouts meant for passing to native scanner code. Each struct uses default
 * sequential layout, so field order and field width fix the byte offsets the native side reads,
 * and reordering or retyping a field shifts every later offset. Every struct opens with two uint
 * fields, Allocated and Used. Most decoder structs then carry a DecoderTypes Type and
 * MinLength/MaxLength bounds, followed by settings specific to one symbology.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Holds scan feedback settings. For each event (decode, start, intermediate, fatal, nonfatal,
	/// activity and read) it stores a beep time, a beep frequency, an LED time and an inline
	/// wave-file name, in that repeating order.
	/// </summary>
	internal struct SCAN_PARAMS
	{
		internal uint Allocated;
		internal uint Used;
		internal uint CodeIdType;
		internal SCANNER_TYPE ScanType;
		internal uint FeedbackType;
		internal uint DecodeBeepTime;
		internal uint DecodeBeepFrequency;
		internal uint DecodeLedTime;
		/// <summary>
		/// ByValTStr embeds the string as a fixed 260-character buffer inside the struct rather
		/// than as a pointer. With the default Ansi character set each buffer takes 260 bytes, and
		/// a longer value cannot fit whole.
		/// </summary>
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
	/// Holds signature-decoder settings: length bounds plus the captured image's format, JPEG
	/// quality and size, and pixel width and height.
	/// </summary>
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

	/// <summary>
	/// Holds interface settings: power-on and power-off settling times, connection establishment
	/// and idle timeouts, and two Bluetooth behaviour flags.
	/// </summary>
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
		/// MarshalAs Bool sends the flag as a 4-byte Win32 BOOL, so each flag occupies four bytes
		/// in the native layout, not one.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)] public bool BTDisconnectOnExit;
		[MarshalAs(UnmanagedType.Bool)] public bool DisplayBTAddressBarcode;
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

	internal struct TRIOPTIC39_PARAMS
	{
		public uint Allocated;
		public uint Used;
		public DecoderTypes Type;
		public int MinLength;
		public int MaxLength;
		[MarshalAs(UnmanagedType.Bool)] public bool Redundancy;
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
		/// This field has no MarshalAs attribute, but a bool struct field still marshals as a
		/// 4-byte BOOL by default, so it takes the same width as ReportCheckDigit.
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

	/// <summary>
	/// Carries no DecoderTypes tag and no length bounds. After the header it mixes int fields with
	/// enum-typed security, supplemental, bookland-format and coupon-report settings and a uint
	/// retry count.
	/// </summary>
	internal struct UPC_EAN_PARAMS
	{
		internal uint Allocated;
		internal uint Used;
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

	/// <summary>
	/// US4STATE_FICS, US4STATE, USPLANET and USPOSTNET share the same five-field layout as
	/// UKPOSTAL, so one can be filled in the same way as another.
	/// </summary>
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

	/// <summary>
	/// Adds a single 4-byte BOOL flag after the usual length bounds.
	/// </summary>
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
