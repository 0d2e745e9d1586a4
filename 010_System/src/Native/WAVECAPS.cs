/*
 * Combinable capability bits tested with a mask, e.g. (caps & WAVECAPS.VOLUME) != 0; WAVEOUTCAPS
 * stores them in its Support field.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Wave Output/Input Capabilities
	// TYPE:       Enum: WAVECAPS
	// MANAGED:    Flags (set of bits)
	//----------------------
	[Flags]
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	internal enum WAVECAPS : uint
	{
		PITCH          = 0x00000001,
		PLAYBACKRATE   = 0x00000002,
		VOLUME         = 0x00000004,
		LRVOLUME       = 0x00000008,
		/// <summary>
		/// No member holds 0x10; the bits jump from 0x08 to 0x20.
		/// </summary>
		SAMPLEACCURATE = 0x00000020,
		DIRECTSOUND    = 0x00000040,
	}
}
