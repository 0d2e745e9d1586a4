/*
 * Product codes held as ushort so the enum matches the 16-bit fields where WAVEINCAPS and
 * WAVEOUTCAPS store ProductId. Values run from 1 to 38 and 0 has no member, so a zeroed struct
 * shows ProductId as the number 0.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    WAVE PRODUCT_ID
	// TYPE:       Enum: WAVE_PRODUCT_ID
	// MANAGED:    ENUM WAVE_PRODUCT_ID
	// UNMANAGED:  WORD (ushort)
	//----------------------
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]      // justification: in order to marshal it properly
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	internal enum WAVE_PRODUCT_ID: ushort
	{
		MIDI_MAPPER              = 1,
		WAVE_MAPPER              = 2,
		SNDBLST_MIDIOUT          = 3,
		SNDBLST_MIDIIN           = 4,
		SNDBLST_SYNTH            = 5,
		SNDBLST_WAVEOUT          = 6,
		SNDBLST_WAVEIN           = 7,
		/// <summary>
		/// The values jump from 7 to 9, so code that builds members from an index must skip 8.
		/// </summary>
		ADLIB                    = 9,
		MPU401_MIDIOUT           = 10,
		MPU401_MIDIIN            = 11,
		PC_JOYSTICK              = 12,
		PCSPEAKER_WAVEOUT        = 13,
		MSFT_WSS_WAVEIN          = 14,
		MSFT_WSS_WAVEOUT         = 15,
		MSFT_WSS_FMSYNTH_STEREO  = 16,
		MSFT_WSS_MIXER           = 17,
		MSFT_WSS_OEM_WAVEIN      = 18,  
		MSFT_WSS_OEM_WAVEOUT     = 19,  
		MSFT_WSS_OEM_FMSYNTH_STEREO = 20,  
		MSFT_WSS_AUX             = 21,
		MSFT_WSS_OEM_AUX         = 22,  
		MSFT_GENERIC_WAVEIN      = 23,
		MSFT_GENERIC_WAVEOUT     = 24,
		MSFT_GENERIC_MIDIIN      = 25,
		MSFT_GENERIC_MIDIOUT     = 26,
		MSFT_GENERIC_MIDISYNTH   = 27,
		MSFT_GENERIC_AUX_LINE    = 28,
		MSFT_GENERIC_AUX_MIC     = 29,
		MSFT_GENERIC_AUX_CD      = 30,
		MSFT_WSS_OEM_MIXER       = 31,
		MSFT_MSACM               = 32,
		MSFT_ACM_MSADPCM         = 33,
		MSFT_ACM_IMAADPCM        = 34,
		MSFT_ACM_MSFILTER        = 35,
		MSFT_ACM_GSM610          = 36,
		MSFT_ACM_G711            = 37,
		/// <summary>
		/// 38 is the highest; a larger value is stored unchanged but prints as a number.
		/// </summary>
		MSFT_ACM_PCM             = 38,
	}
}
