#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Waveform-Audio Output Device Capabilities
	// TYPE:       struct: WAVEOUTCAPS
	// DESCRIPTION: 
	// MEMBERS:      
	//    WORD   wMid
	//    WORD   wPid
	//    MMVERSION  vDriverVersion
	//    TCHAR  szPname[MAXPNAMELEN]
	//    DWORD dwFormats
	//    WORD  wChannels
	//    WORD  wReserved1 
	//    DWORD  dwSupport 
	//----------------------
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]		// justification: on purpose: it is allocated by pinvoke calls
	[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	[SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
	internal struct WAVEOUTCAPS
	{
		/// <summary>
		/// The layout is the same as WAVEINCAPS followed by the Support field, which is the only
		/// output-specific member.
		/// </summary>
		public WAVE_MANUFACTURER_ID ManufacturerId;
		public WAVE_PRODUCT_ID ProductId;
		public MMVERSION DriverVersion;
		/// <summary>
		/// The name is 32 ANSI characters, and a device name may be shorter and padded with NUL
		/// characters.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
		public char[/* MAXPNAMELEN */] ProductName;
		public AUDIO_FORMAT Formats;
		public CHANNELS Channels;
		/// <summary>
		/// The padding word keeps Support at the offset that native code writes to.
		/// </summary>
		private ushort Reserved;
		/// <summary>
		/// Support is only meaningful when the flags are tested individually; a driver may set bits
		/// that have no name here.
		/// </summary>
		public WAVECAPS Support; 
	}
}
