#region Using Directives

using System.Diagnostics.CodeAnalysis;

#endregion

namespace System.Native
{
	//----------------------
	// SECTION:    Wave Open flags
	// MANAGED:    Flags
	//----------------------
	[Flags]
	[SuppressMessage("Microsoft.Performance", "CA1008:EnumsShouldHaveZeroValue")]
	[SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
	internal enum WAVE_OPEN_FLAGS : uint
	{
		/// <summary>
		/// The query, sync, mapped and direct flags occupy the low bits and may be combined with
		/// exactly one CALLBACK_ value.
		/// </summary>
		WAVE_FORMAT_QUERY    = 0x0001,
		WAVE_ALLOWSYNC       = 0x0002,
		WAVE_MAPPED          = 0x0004,
		WAVE_FORMAT_DIRECT   = 0x0008,
		
		/// <summary>
		/// The callback kinds are values in a field, not independent bits; FUNCTION (0x30000)
		/// equals WINDOW | THREAD, so they must be compared by value and not with HasFlag.
		/// </summary>
		CALLBACK_NULL       = (0x00000000), // no callback
		CALLBACK_WINDOW     = (0x00010000), // dwCallback is a HWND
		CALLBACK_THREAD     = (0x00020000), // dwCallback is a THREAD ID
		CALLBACK_FUNCTION   = (0x00030000), // dwCallback is a FARPROC
		CALLBACK_EVENT      = (0x00050000), // dwCallback is an EVENT Handle

	}
}
