/*
 * Names the 16-bit format tags of wave audio; the ushort backing keeps the enum the same size as
 * the native field, so WAVEFORMAT holds it directly as FormatTag. Values are sparse, so a tag read
 * from native data can fall between members, and then Enum.IsDefined is false and ToString prints
 * the number.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    WAVEFORMATEX: WAVE FORMAT
	// MANAGED:    WAVEFORMATEX FormatTag, enum
	// UNMANAGED:  WAVEFORMATEX FormatTag, ushort
	//----------------------
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]        // justification: in order to marshal it properly
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	public enum WAVE_FORMAT : ushort
	{
		/// <summary>
		/// UNKNOWN is 0, which is what a default-initialised WAVEFORMAT carries as FormatTag.
		/// </summary>
		UNKNOWN            = 0x0000,
		/// <summary>
		/// PCM is 1 and IEEE_FLOAT is 3; the value 4 has no member.
		/// </summary>
		PCM                = 0x0001,
		ADPCM              = 0x0002,
		IEEE_FLOAT         = 0x0003,
		IBM_CVSD           = 0x0005,
		ALAW               = 0x0006,
		MULAW              = 0x0007,
		OKI_ADPCM          = 0x0010,
		/// <summary>
		/// DVI_ADPCM and IMA_ADPCM share 0x11, so they compare equal, ToString on 0x11 returns one
		/// of the two names, and a switch cannot list both as case labels.
		/// </summary>
		DVI_ADPCM          = 0x0011,
		IMA_ADPCM          = 0x0011,
		MEDIASPACE_ADPCM   = 0x0012,
		SIERRA_ADPCM       = 0x0013,
		G723_ADPCM         = 0x0014,
		DIGISTD            = 0x0015,
		DIGIFIX            = 0x0016,
		DIALOGIC_OKI_ADPCM = 0x0017,
		MEDIAVISION_ADPCM  = 0x0018,
		YAMAHA_ADPCM       = 0x0020,
		SONARC             = 0x0021,
		DSPGROUP_TRUESPEECH = 0x0022,
		ECHOSC1            = 0x0023,
		AUDIOFILE_AF36     = 0x0024,
		APTX               = 0x0025,
		AUDIOFILE_AF10     = 0x0026,
		DOLBY_AC2          = 0x0030,
		GSM610             = 0x0031,
		MSNAUDIO           = 0x0032,
		ANTEX_ADPCME       = 0x0033,
		CONTROL_RES_VQLPC  = 0x0034,
		DIGIREAL           = 0x0035,
		DIGIADPCM          = 0x0036,
		CONTROL_RES_CR10   = 0x0037,
		NMS_VBXADPCM       = 0x0038,
		CS_IMAADPCM        = 0x0039,
		ECHOSC3            = 0x003A,
		ROCKWELL_ADPCM     = 0x003B,
		ROCKWELL_DIGITALK  = 0x003C,
		XEBEC              = 0x003D,
		G721_ADPCM         = 0x0040,
		G728_CELP          = 0x0041,
		MPEG               = 0x0050,
		MPEGLAYER3         = 0x0055,
		CIRRUS             = 0x0060,
		ESPCM              = 0x0061,
		VOXWARE            = 0x0062,
		CANOPUS_ATRAC      = 0x0063,
		G726_ADPCM         = 0x0064,
		G722_ADPCM         = 0x0065,
		DSAT               = 0x0066,
		DSAT_DISPLAY       = 0x0067,
		SOFTSOUND          = 0x0080,
		RHETOREX_ADPCM     = 0x0100,
		CREATIVE_ADPCM     = 0x0200,
		CREATIVE_FASTSPEECH8 = 0x0202,
		CREATIVE_FASTSPEECH10 = 0x0203,
		QUARTERDECK        = 0x0220,
		FM_TOWNS_SND       = 0x0300,
		BTV_DIGITAL        = 0x0400,
		OLIGSM             = 0x1000,
		OLIADPCM           = 0x1001,
		OLICELP            = 0x1002,
		OLISBC             = 0x1003,
		OLIOPR             = 0x1004,
		LH_CODEC           = 0x1100,
		/// <summary>
		/// This is the highest value; values rise with declaration order throughout, apart from the
		/// shared 0x11.
		/// </summary>
		NORRIS             = 0x1400, 
	}
}
