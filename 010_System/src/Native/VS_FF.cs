/*
 * Combinable bits, one per bit from 0x01 to 0x20, joined with | and tested with a mask such as (v
 * & VS_FF.DEBUG) != 0; a value of 0 means no flag and has no name.
 */
#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//------------------------------
	// SECTION: Enum: VS_FF
	//------------------------------
	[Flags]
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	internal enum VS_FF: int
	{
		DEBUG        = 0x00000001,
		PRERELEASE   = 0x00000002,
		PATCHED      = 0x00000004,
		PRIVATEBUILD = 0x00000008,
		INFOINFERRED = 0x00000010,
		SPECIALBUILD = 0x00000020
	}
}
