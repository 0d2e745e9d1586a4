#region Using Directives

using System.Runtime.InteropServices;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Waveform-Audio Format Structure
	// TYPE:       struct: WAVEFORMAT
	// MEMBERS:      
	//        WORD  wFormatTag
	//        WORD  nChannels
	//        DWORD nSamplesPerSec
	//        DWORD nAvgBytesPerSec
	//        WORD  nBlockAlign
	//----------------------
	[StructLayout(LayoutKind.Sequential)]
	internal struct WAVEFORMAT
	{
		/// <summary>
		/// FormatTag is a ushort enum so that it occupies exactly one WORD. Widening the enum would
		/// shift every later field.
		/// </summary>
		public  WAVE_FORMAT    FormatTag;
		public  ushort         Channels;
		public  uint           SamplesPerSec;
		public  uint           AvgBytesPerSec;
		/// <summary>
		/// BlockAlign is bytes per sample frame; for 16-bit stereo PCM it is 2 * 16 / 8 = 4, and
		/// AvgBytesPerSec = 44100 * 4 = 176400.
		/// </summary>
		public  ushort         BlockAlign;
	} 
}
