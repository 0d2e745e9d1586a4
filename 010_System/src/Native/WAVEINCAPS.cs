#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Waveform-Audio Input Device Capabilities
	// TYPE:       struct: WAVEINCAPS
	// DESCRIPTION: 
	// MEMBERS:      
	//    WORD   wMid
	//    WORD   wPid
	//    MMVERSION  vDriverVersion
	//    TCHAR  szPname[MAXPNAMELEN]
	//    DWORD dwFormats
	//    WORD  wChannels
	//    WORD  wReserved1 
	//----------------------
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]		// justification: on purpose: it is allocated by pinvoke calls
	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	[SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
	internal struct WAVEINCAPS
	{
		/// <summary>
		/// The manufacturer and product IDs are ushort enums that match the native WORD fields;
		/// values outside the named set can still come back from a driver.
		/// </summary>
		public WAVE_MANUFACTURER_ID ManufacturerId;
		public WAVE_PRODUCT_ID ProductId;
		public MMVERSION DriverVersion;
		/// <summary>
		/// With CharSet.Ansi and ByValArray, the name is 32 single-byte characters converted to
		/// char. The text ends at the first NUL, so trailing characters must be trimmed before use.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public char[/* MAXPNAMELEN */] ProductName;
		public AUDIO_FORMAT Formats;
		public CHANNELS Channels;
		/// <summary>
		/// Reserved pads the structure to match the native layout and must not be removed.
		/// </summary>
		private ushort Reserved; 
	}
}
