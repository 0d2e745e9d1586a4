namespace System.Native
{
	//----------------------
	// SECTION:    The WAVEFORMATEXTENSIBLE structure
	// TYPE:       WAVEFORMATEXTENSIBLE 
	// DESCRIPTION: The WAVEFORMATEXTENSIBLE structure defines the format of waveform-audio data for formats having more than two channels or higher sample resolutions than allowed by WAVEFORMATEX.
	// MEMBERS:       
	//        WAVEFORMATEX       Format
	//        USHORT wUnionSamples
	//        DWORD dwChannelMask
	//        GUID SubFormat
	//----------------------
	public struct WAVEFORMATEXTENSIBLE
	{
		/// <summary>
		/// The fields are declared in native order and no StructLayout is given; the struct relies
		/// on the sequential default for structs and must keep this order.
		/// </summary>
		private WAVEFORMATEX Format;
		private ushort wUnionSamples;
		/// <summary>
		/// The channel mask is a set of speaker position bits stored where the native structure has
		/// its DWORD.
		/// </summary>
		private DirectShow.SPEAKER dwChannelMask;
		private Guid SubFormat;
	}
}
